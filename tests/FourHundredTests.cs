/*
 * Plays the 400 m, through typed commands from the main menu or on a scene loaded as the menu
 * would load it. It checks the runner's state and clock, the stat manager's ScoreTotal, the
 * scores, the screen's lines and the saved best. It waits on conditions rather than fixed times:
 * ToTheBlocks taps once each state has settled, and RaceToTheLine swipes off at the gun, then
 * strokes or jogs until post game has settled. Drag feeds a finger in frame by frame to show which
 * strokes count.
 */
using System.Linq;
using Common.InGame;
using Common.InGameInterfaces;
using FourHundredEvent;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class FourHundredTests : EngineTest
	{
		private static GameManagerBase Game { get { return (GameManagerBase)CommonSingletonManager.GetGameManager(); } }

		private static IFourHundredPlayerManager Runner { get { return SingletonManager.GetPlayerManager(); } }

		/// <summary>Whether a line of the screen starts so.</summary>
		private static bool ShownStarting(string start) { return GameHost.ScreenLines().Any(l => l.StartsWith(start)); }

		/// <summary>The 400m loaded as the main menu loads it (New Game, players, Single Event, 400m,
		/// an athlete each).</summary>
		private static void Enter(PlayerMode players) { LoadEvent(EventEnum.FourHundredMetres, players, "Four Hundred Scene"); }

		/// <summary>From the flythrough (or post game) through selection and the countdown to the
		/// blocks: a touch once the flythrough runs and once the athlete is ready.</summary>
		private static void ToTheBlocks()
		{
			// The first tap comes once PreGame has settled (JustChangedState false), and the
			// second once the countdown has settled and the starting animations are done; after it
			// the runner is ReadyToSet.
			Until(() => Game.CurrentGameState == GameState.PreGame && !Game.JustChangedState);
			Run("tap 500 400");
			Until(() => Game.CurrentGameState == GameState.Countdown && Runner.StartingAnimationsFinished && !Game.JustChangedState);
			Run("tap 500 400");
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
		}

		private static void StartSwipe() { Run("swipe 100 400 700 400"); }

		private static void Stroke() { Run("swipe 500 200 500 500 0.1"); }

		/// <summary>Strokes (or none) until the runner is over the line and the game is in post game.</summary>
		private static float RaceToTheLine(bool stroking)
		{
			Until(() => Runner.PlayerState == PlayerStateEnum.WaitingToStart);
			StartSwipe();
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			while (stroking && Runner.PlayerState <= PlayerStateEnum.Running) Stroke();
			Until(() => Game.CurrentGameState == GameState.PostGame && !Game.JustChangedState);
			return Runner.GetAttempt();
		}

		[Fact]
		public void RaceFromTheStartIsTimedScoredKeptAsBestShownAsBadgeNextTimeAndLeadsBackToTheMenu()
		{
			GameHost.Start();
			ChooseSingleEvent("400m", "Four Hundred Scene");
			Run("wait 1");
			Transform camera = GameObject.FindWithTag("MainCamera").transform;
			Vector3 before = camera.position;
			Run("wait 0.5");
			Assert.NotEqual(before, camera.position);
			Assert.True(ShownStarting("guitexture Pictures \"pictures_touch_to_continue\""));
			ToTheBlocks();
			Assert.True(ShownStarting("guitexture Tutorial \"tutorial_swipe_to_start\""));
			Run("wait 3");
			StartSwipe();
			Run("tap 27 22");
			float clock = Runner.RaceTime;
			Run("wait 2");
			// The tap at 27 22 pauses: the Quit Game button is drawn and the clock stays still
			// over 2 s; the tap at 514 684 resumes.
			Assert.True(Game.Paused && ShownStarting("button [10,590 426x168] \"Quit Game\""));
			Assert.Equal(clock, Runner.RaceTime);
			Run("tap 514 684");
			Assert.False(Game.Paused);
			while (Runner.PlayerState <= PlayerStateEnum.Running) Stroke();
			Until(() => Game.CurrentGameState == GameState.PostGame && !Game.JustChangedState);
			float first = Runner.GetAttempt();
			Run("tap 500 400");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.True(ShownStarting(string.Format("label [420,284 120x30] \"Race Time {0:0.00}s\"", first)));
			Assert.Equal(first, SaveLoadManager.LoadPBForEvent(EventEnum.FourHundredMetres));

			RunUnchecked("click Play Again");
			Until(() => Game.CurrentGameState == GameState.PreGame && !Game.JustChangedState);
			Run("tap 500 400");
			// On the next run's selection screen, the badge sprite and a PB label with the first
			// time are shown.
			Assert.True(ShownStarting("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)"));
			Assert.True(ShownStarting(string.Format("label [0,95 50x15] \"PB:{0:0.00}s\"", first)));
			Until(() => Game.CurrentGameState == GameState.Countdown && Runner.StartingAnimationsFinished && !Game.JustChangedState);
			Run("tap 500 400");
			float second = RaceToTheLine(false);
			// Without strokes the run is over 10 s slower, and the saved best stays the first
			// time.
			Assert.True(second > first + 10f, first + " then " + second);
			Assert.Equal(first, SaveLoadManager.LoadPBForEvent(EventEnum.FourHundredMetres));
			Run("tap 500 400");
			RunUnchecked("click Exit");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.True(Drawn("New Game"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheTimeScoredIsTheClockAtTheLineAndPointsGrowAsTheTimeFalls()
		{
			Enter(PlayerMode.SinglePlayer);
			ToTheBlocks();
			Until(() => Runner.PlayerState == PlayerStateEnum.WaitingToStart);
			StartSwipe();
			Until(() => Runner.PlayerState == PlayerStateEnum.CrossLine);
			float atTheLine = Runner.RaceTime;
			Until(() => Game.CurrentGameState == GameState.PostGame && !Game.JustChangedState);
			// The clock runs on past the line by over 1 s, but the attempt and the stored time are
			// the clock at CrossLine.
			Assert.True(Runner.RaceTime > atTheLine + 1f);
			Assert.Equal(atTheLine, Runner.GetAttempt());
			IScoreManager score = CommonSingletonManager.GetScoreManager();
			Assert.Equal(atTheLine, score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne]);
			Run("tap 500 400");
			// Points are (int)(0.03768 × (480 − t)^1.85); a 50 s time gives 0.03768 × 430^1.85 ≈
			// 0.03768 × 74,460 ≈ 2805.
			Assert.Equal((int)(0.03768f * Mathf.Pow(480f - atTheLine, 1.85f)), score.PlayerOneScoreTotal);
			Assert.True(ShownStarting("label [460,454 120x30] \"Total Score: " + score.PlayerOneScoreTotal + "\""));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ASwipeBeforeTheGunDoesNotStartTheRunnerAndTheClockRunsFromTheGun()
		{
			Enter(PlayerMode.SinglePlayer);
			ToTheBlocks();
			Run("wait 1");
			StartSwipe();
			// A swipe 1 s into the countdown is refused: the runner stays ReadyToSet and this
			// sprite is drawn.
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
			Assert.True(ShownStarting("sprite GUISprite uv(35,760,267,246)"));
			Until(() => Runner.PlayerState == PlayerStateEnum.WaitingToStart);
			// At the gun the clock reads 0 to one decimal place.
			Assert.Equal(0f, Runner.RaceTime, 1);
			Run("wait 1");
			StartSwipe();
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			// Started 1 s after the gun, the clock reads 1 to 1.3 s, so it counts from the gun.
			Assert.InRange(Runner.RaceTime, 1f, 1.3f);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>Moves one finger through the given screen points (top-left origin), a frame each.</summary>
		private static void Drag(params float[] ys)
		{
			for (int i = 0; i < ys.Length; i++)
			{
				// Touch y counts from the bottom, so y from the top becomes height − y. The delta
				// is the move from the last point in the same space; the first point is Began with
				// zero delta, the last Ended, and the rest Moved.
				Vector2 p = new Vector2(500, UnityEngine.Screen.height - ys[i]);
				Vector2 d = i == 0 ? Vector2.zero : p - new Vector2(500, UnityEngine.Screen.height - ys[i - 1]);
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == ys.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
				Input.SetTouches(new Touch(0, p, d, Engine.FrameTime, phase));
				Engine.Frame();
			}
			// No touches and one more frame, so no finger stays down into the next call.
			Input.SetTouches();
			Engine.Frame();
		}

		[Fact]
		public void OnlyADownwardStrokeOfOver60PixelsWithNoQuickUpwardJerkRaisesTheRunnersSpeedWhichFallsBackWithout()
		{
			Enter(PlayerMode.SinglePlayer);
			ToTheBlocks();
			Until(() => Runner.PlayerState == PlayerStateEnum.WaitingToStart);
			StartSwipe();
			FourHundredPlayerStatManager stats = FourHundredPlayerStatManager.Instance;
			// 300 to 358 is 58 pixels down, under 60, so there is no gain.
			Drag(300, 330, 355, 358, 358);
			Drag(500, 400, 300, 200, 200);
			// A 40-pixel rise in one frame before 300 pixels down rules the stroke out.
			Drag(300, 260, 360, 460, 560, 560);
			Assert.Equal(FourHundredConstants.MinimumScoreForPlayer, stats.ScoreTotal);
			// 160 pixels down at 40 a frame counts.
			Drag(300, 340, 380, 420, 460, 460);
			Assert.True(stats.ScoreTotal > FourHundredConstants.MinimumScoreForPlayer);
			// 4 s without strokes takes the score back to the minimum.
			Run("wait 4");
			Assert.Equal(FourHundredConstants.MinimumScoreForPlayer, stats.ScoreTotal);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TwoPlayersRunOneRaceEachAndTheSummaryShowsBothTimes()
		{
			Enter(PlayerMode.MultiplayerLocal);
			ToTheBlocks();
			float one = RaceToTheLine(true);
			// From player one's result, the tap goes straight to player two's countdown.
			Run("tap 500 400");
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.Equal(CurrentPlayerEnum.PlayerTwo, Game.CurrentPlayer);
			Until(() => Game.CurrentGameState == GameState.Countdown && Runner.StartingAnimationsFinished && !Game.JustChangedState);
			Run("tap 500 400");
			float two = RaceToTheLine(false);
			Run("tap 500 400");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			IScoreManager score = CommonSingletonManager.GetScoreManager();
			Assert.Equal(one, score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne]);
			Assert.Equal(two, score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerTwo]);
			// Player one's stroked run outscores player two's jog.
			Assert.True(score.PlayerOneScoreTotal > score.PlayerTwoScoreTotal);
			Assert.True(Drawn(string.Format("Race Time {0:0.00}s", one)) && Drawn(string.Format("Race Time {0:0.00}s", two)));
			Assert.Empty(Engine.Exceptions);
		}
	}
}

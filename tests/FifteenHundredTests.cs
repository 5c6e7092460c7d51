/*
 * Plays the 1500 m through the host, both by typed commands from the main menu and by direct taps,
 * swipes, waits and hand-made touch frames on a scene loaded as the menu would load it. It checks
 * the runner's state and clock, the stat manager's ScoreTotal, the scores and the saved best.
 * OnTheBlocks loads the scene and calls NextTurnToTheBlocks to tap into play; Race then swipes off
 * at the gun, strokes or jogs to the line and returns the timed attempt.
 */
using Common.InGame;
using FifteenHundredEvent;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class FifteenHundredTests : EngineTest
	{
		private static FifteenHundredGameManager Game { get { return Tagged<FifteenHundredGameManager>("Managers"); } }
		private static FifteenHundredPlayerManager Runner { get { return Tagged<FifteenHundredPlayerManager>("Player"); } }
		private static FifteenHundredScoreManager Scores { get { return Tagged<FifteenHundredScoreManager>("Managers"); } }

		/// <summary>The 1500m loaded as the main menu loads it, past the flythrough to the countdown.</summary>
		private static void OnTheBlocks(PlayerMode mode)
		{
			LoadEvent(EventEnum.FifteenHundred, mode, "Fifteen Hundred Scene");
			GameHost.Wait(1);
			NextTurnToTheBlocks();
		}

		/// <summary>From the flythrough or the post-game screen: tap on to the countdown, wait for the
		/// athlete to get ready, tap to go in game.</summary>
		private static void NextTurnToTheBlocks()
		{
			GameHost.Tap(500, 400);
			GameHost.Wait(2);
			GameHost.Tap(500, 400);
			Assert.Equal(GameState.InGame, Game.CurrentGameState);
		}

		private static void SwipeOff() { GameHost.Swipe(100, 400, 700, 400, 0.3f); }

		private static void StrokeDown() { GameHost.Swipe(500, 200, 500, 600, 0.2f); }

		/// <summary>One frame of a finger at (500, y), top-left origin, moved by dy since the last frame.</summary>
		private static void Finger(TouchPhase phase, float y, float dy)
		{
			// Touch positions count from the bottom, so y from the top becomes height − y, and a
			// move of dy down becomes a delta of −dy; each call is one frame of FrameTime.
			Input.SetTouches(new Touch(0, new Vector2(500, UnityEngine.Screen.height - y), new Vector2(0, -dy), Engine.FrameTime, phase));
			Engine.Frame();
		}

		/// <summary>Off at the gun, then strokes until the line (none: the runner jogs home).</summary>
		private static float Race(bool stroking)
		{
			// 3.1 s puts the swipe just past the gun: a swipe at 1 s is refused, and the runner
			// waits at the line by 3 s.
			GameHost.Wait(3.1f);
			SwipeOff();
			while (stroking && Runner.PlayerState != PlayerStateEnum.CrossLine && Game.CurrentGameState == GameState.InGame) StrokeDown();
			// A jogging runner needs 80 to 90 s, so 120 s of frames leaves room.
			RunUntil(() => Game.CurrentGameState != GameState.InGame, 120);
			Assert.Equal(GameState.PostGame, Game.CurrentGameState);
			GameHost.Wait(1);
			return Runner.GetAttempt();
		}

		/// <summary>
		/// Fewer seconds give more points: 30 s gives 0.03768 × 450^1.85, about 3050, and 85 s
		/// gives about 2400.
		/// </summary>
		private static int Points(float time) { return (int)(0.03768f * Mathf.Pow(480f - time, 1.85f)); }

		[Fact]
		public void TheJobThroughTheHost()
		{
			GameHost.Start();
			ChooseSingleEvent("1500m", "Fifteen Hundred Scene");

			Run("wait 1");
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", RunUnchecked("screen"));
			Run("tap 500 400");
			Run("wait 2");
			Run("tap 500 400");
			// A swipe during the countdown brings up the tutorial picture and leaves the runner
			// ReadyToSet.
			Run("swipe 100 400 700 400 0.3");
			Assert.Contains("guitexture Tutorial \"TutorialSwipetoStart\"", RunUnchecked("screen"));
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
			Run("wait 3");
			Run("swipe 100 400 700 400 0.3");
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			Run("tap 27 20");
			float stopped = Runner.RaceTime;
			Run("wait 2");
			Assert.Contains("\"Quit Game\"", RunUnchecked("screen"));
			// After the tap at 27 20 pauses the game, the race clock stays still over 2 s; the tap
			// at 514 684 resumes.
			Assert.Equal(stopped, Runner.RaceTime);
			Run("tap 514 684");
			// With no strokes, 100 s lets the runner jog home.
			Run("wait 100");
			Run("tap 500 400");
			Run("wait 0.5");
			string summary = RunUnchecked("screen");
			float time = Scores.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne];
			Assert.Contains(string.Format("\"Race Time {0:0.00}s\"", time), summary);
			Assert.Contains("\"Total Score: " + Points(time) + "\"", summary);

			RunUnchecked("click Play Again");
			Run("wait 1");
			Run("tap 500 400");
			Run("wait 0.5");
			string next = RunUnchecked("screen");
			// The next run shows this time as PB along with the badge sprite, and the time is
			// saved as the best.
			Assert.Contains(string.Format("\"PB:{0:0.00}s\"", time), next);
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", next);
			Assert.Equal(time, SaveLoadManager.LoadPBForEvent(EventEnum.FifteenHundred));
			Run("tap 27 20");
			RunUnchecked("click Quit Game");
			Assert.Contains("\"New Game\"", RunUnchecked("screen"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void StrokingDownTheScreenRunsTheLapFasterScoresMoreAndKeepsTheBetterTime()
		{
			OnTheBlocks(PlayerMode.SinglePlayer);
			float jogged = Race(false);
			GameHost.Tap(500, 400);
			Assert.Equal(Points(jogged), Scores.PlayerOneScoreTotal);
			Assert.True(GameHost.Click("Play Again"));
			GameHost.Wait(1);
			NextTurnToTheBlocks();
			float stroked = Race(true);
			GameHost.Tap(500, 400);

			Assert.InRange(jogged, 80f, 90f);
			Assert.InRange(stroked, 25f, 40f);
			Assert.Equal(Points(stroked), Scores.PlayerOneScoreTotal);
			Assert.True(Points(stroked) > Points(jogged));
			// The faster stroked time replaces the jog as the saved best.
			Assert.Equal(stroked, SaveLoadManager.LoadPBForEvent(EventEnum.FifteenHundred));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AFalseStartInTheCountdownIsRefusedAndTheClockRunsOnUntilARealStart()
		{
			OnTheBlocks(PlayerMode.SinglePlayer);
			GameHost.Wait(1);
			SwipeOff();
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
			GameHost.Wait(2);
			Assert.Equal(PlayerStateEnum.WaitingToStart, Runner.PlayerState);
			GameHost.Wait(2);
			Assert.Equal(PlayerStateEnum.WaitingToStart, Runner.PlayerState);
			SwipeOff();
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			// The clock runs from the gun, not from the refused swipe; the real swipe comes 2 s
			// after the runner was seen waiting, so it reads 2 to 3 s.
			Assert.InRange(Runner.RaceTime, 2f, 3f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OnlyDownwardStrokesOfMoreThanSixtyPixelsWithNoFastRiseSpeedTheRunner()
		{
			OnTheBlocks(PlayerMode.SinglePlayer);
			GameHost.Wait(3.1f);
			SwipeOff();
			StrokeDown();
			StrokeDown();
			float raised = FifteenHundredPlayerStatManager.Instance.ScoreTotal;
			// Two strokes lift ScoreTotal above 0.35, and 4 s without strokes brings it back to
			// 0.3.
			Assert.True(raised > 0.35f);
			GameHost.Wait(4);
			Assert.Equal(0.3f, FifteenHundredPlayerStatManager.Instance.ScoreTotal);

			GameHost.Swipe(500, 600, 500, 200, 0.2f);
			// An upward swipe and a 50-pixel downward stroke, under 60, do not count.
			GameHost.Swipe(500, 200, 500, 250, 0.2f);
			Finger(TouchPhase.Began, 300, 0);
			Finger(TouchPhase.Moved, 250, -50);
			// A 450-pixel stroke that comes right after a 50-pixel rise in one frame is refused
			// too.
			Finger(TouchPhase.Moved, 700, 450);
			Finger(TouchPhase.Ended, 700, 0);
			Assert.Equal(0.3f, FifteenHundredPlayerStatManager.Instance.ScoreTotal);
			StrokeDown();
			Assert.True(FifteenHundredPlayerStatManager.Instance.ScoreTotal > 0.3f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void EachLocalPlayerRunsOnceTimedAtTheLineThenTheSummaryRanksBoth()
		{
			OnTheBlocks(PlayerMode.MultiplayerLocal);
			float first = Race(true);
			// The clock runs on past the line by over 1 s, yet the attempt is the time at the
			// line.
			Assert.True(Runner.RaceTime > first + 1f);
			// The tap from player one's result hands the next run to player two, who then goes
			// through the countdown.
			GameHost.Tap(500, 400);
			Assert.Equal(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.CurrentPlayer);
			GameHost.Wait(2);
			GameHost.Tap(500, 400);
			float second = Race(false);
			GameHost.Tap(500, 400);

			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Equal(first, Scores.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne]);
			Assert.Equal(second, Scores.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerTwo]);
			Assert.Equal(Points(first), Scores.PlayerOneScoreTotal);
			Assert.Equal(Points(second), Scores.PlayerTwoScoreTotal);
			Assert.True(GameHost.Click("Exit"));
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

/*
 * Drives the 100m event with scripted host commands from the main menu and checks the race's
 * states, timing, scoring and stored personal best. Start100m loads the event, ToTheBlocks taps
 * past the flythrough and walk to the blocks until the runner is ReadyToSet, StrokeToTheLine sends
 * downward strokes until the line is crossed, and ToTheSummary waits for PostGame and taps on to
 * the summary. After "Play Again" the second test calls ToTheBlocks again, which needs the race to
 * return to its pre-game taps. Game, Score and Runner call Tagged on every read rather than
 * keeping a reference.
 */
using System.Linq;
using Common.InGame;
using HundredMetresEvent;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class HundredMetresTests : EngineTest
	{
		/// <summary>
		/// A 600-pixel drag to the right over 0.3 seconds; the same swipe is used for both a
		/// refused false start and a proper start.
		/// </summary>
		private const string StartSwipe = "swipe 100 400 700 400 0.3";

		private static HundredMetresGameManager Game { get { return Tagged<HundredMetresGameManager>("Managers"); } }
		private static HundredMetresScoreManager Score { get { return Tagged<HundredMetresScoreManager>("Managers"); } }
		private static HundredMetresPlayerManager Runner { get { return Tagged<HundredMetresPlayerManager>("Player"); } }

		/// <summary>Whether a line of the screen holds the text.</summary>
		private static bool OnScreen(string text) { return GameHost.ScreenLines().Any(l => l.Contains(text)); }

		/// <summary>From the main menu: one player, single event, 100m, an athlete.</summary>
		private void Choose100m() { ChooseSingleEvent("100m", "One Hundred Scene"); }

		private void Start100m()
		{
			GameHost.Start();
			Choose100m();
		}

		/// <summary>Past the flythrough and the walk to the blocks: the countdown runs.</summary>
		private void ToTheBlocks()
		{
			Run("wait 1", "tap 512 400", "wait 2", "tap 512 400");
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
		}

		/// <summary>Downward strokes, each a swipe over the given seconds, until the line is crossed.</summary>
		private void StrokeToTheLine(float seconds)
		{
			// Strokes go on while the state is ordered below CrossLine; the cap of 200 ends the
			// loop if the line is never reached.
			for (int i = 0; i < 200 && Runner.PlayerState < PlayerStateEnum.CrossLine; i++)
				Run("swipe 500 200 500 600 " + seconds);
		}

		/// <summary>Past the finish to the summary; the time scored there.</summary>
		private float ToTheSummary()
		{
			RunUntil(() => Game.CurrentGameState == GameState.PostGame);
			Run("wait 0.6", "tap 512 400");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			// This event stores one value per player, and the return value is that stored race
			// time.
			return Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne];
		}

		[Fact]
		public void ARaceFromTheMenuIsTimedScoredKeptAsPersonalBestAndShownOnTheNextTry()
		{
			Start100m();
			Transform camera = GameObject.FindWithTag("MainCamera").transform;
			Vector3 flying = camera.position;
			Run("wait 1");
			Assert.Equal(GameState.PreGame, Game.CurrentGameState);
			Assert.NotEqual(flying, camera.position);
			Run("tap 512 400", "wait 0.2");
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.False(OnScreen("PB:"));
			Run("wait 2", "tap 512 400", "wait 0.2");
			Assert.True(OnScreen("\"PicturesSwipeToStart\"") && OnScreen("\"TutorialSwipetoStart\""));
			Run("tap 27 20", "wait 1");
			Assert.True(Game.Paused && OnScreen("\"Quit Game\""));
			float countdown = Runner.StartingTimer;
			Run("tap 514 684");
			Assert.False(Game.Paused);
			// Pausing froze the countdown: after resuming, the start timer matches its paused
			// value to one decimal place.
			Assert.Equal(countdown, Runner.StartingTimer, 1);
			Run("wait 3", StartSwipe);
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			StrokeToTheLine(0.2f);
			float time = ToTheSummary();
			Assert.InRange(time, 8f, 10f);
			Assert.True(OnScreen(string.Format("\"Race Time {0:0.00}s\"", time)) && OnScreen("\"Total Score: " + Score.PlayerOneScoreTotal + "\""));
			Run("click Exit");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);

			Choose100m();
			Run("wait 1", "tap 512 400", "wait 0.2");
			Assert.True(OnScreen(string.Format("\"PB:{0:0.00}s\"", time)) && OnScreen("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)"));
			Assert.Equal(time, SaveLoadManager.LoadPBForEvent(EventEnum.HundredMetres));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void QuickerStrokesRunAFasterTimeWhichIsTakenAtTheLineAndScoresMorePoints()
		{
			Start100m();
			float[] times = new float[2];
			int[] points = new int[2];
			for (int i = 0; i < 2; i++)
			{
				ToTheBlocks();
				Run("wait 3.2", StartSwipe);
				StrokeToTheLine(i == 0 ? 0.2f : 0.4f);
				float atTheLine = Runner.RaceTime;
				times[i] = ToTheSummary();
				points[i] = Score.PlayerOneScoreTotal;
				// The time is taken at the line, so it is at most 0.5 seconds below RaceTime as
				// read just after crossing, while RaceTime itself keeps running to more than a
				// second past it.
				Assert.InRange(times[i], atTheLine - 0.5f, atTheLine);
				Assert.True(Runner.RaceTime > times[i] + 1f);
				// Points are 25.4347 * (18 - time) ^ 1.81, truncated: a 9.50 s race gives 25.4347
				// * 8.5 ^ 1.81, about 1224.
				Assert.Equal((int)(25.4347f * Mathf.Pow(18f - times[i], 1.81f)), points[i]);
				Run("click Play Again");
			}
			Assert.True(times[0] + 1f < times[1]);
			Assert.True(points[0] > points[1]);
			Assert.Equal(times[0], SaveLoadManager.LoadPBForEvent(EventEnum.HundredMetres));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OnlyLongDownwardStrokesAfterTheStartDriveTheRunner()
		{
			Start100m();
			ToTheBlocks();
			// A downward stroke during the countdown leaves the runner waiting; only the start
			// swipe begins the race.
			Run("wait 3.2", "swipe 500 200 500 600 0.2");
			Assert.Equal(PlayerStateEnum.WaitingToStart, Runner.PlayerState);
			Run(StartSwipe);
			float speed = HundredMetresPlayerStatManager.Instance.ScoreTotal;
			// A 50-pixel stroke and an upward swipe do not add speed; the full downward stroke
			// after them does.
			Run("swipe 500 200 500 250 0.2", "swipe 500 600 500 200 0.2");
			Assert.True(HundredMetresPlayerStatManager.Instance.ScoreTotal <= speed);
			Run("swipe 500 200 500 600 0.2");
			Assert.True(HundredMetresPlayerStatManager.Instance.ScoreTotal > speed + 0.03f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AFalseStartIsRefusedTheClockRunsFromTheEndOfTheCountdownAndTheRaceIsOneAttempt()
		{
			Start100m();
			ToTheBlocks();
			// One second into the countdown the start swipe is refused, the runner stays
			// ReadyToSet and the clock still reads below zero.
			Run("wait 1", StartSwipe);
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
			Assert.True(Runner.RaceTime < 0f);
			Run("wait 2.5");
			Assert.Equal(PlayerStateEnum.WaitingToStart, Runner.PlayerState);
			Run("wait 1", StartSwipe);
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			// The clock began when the countdown ended, so about 2 to 2.5 seconds have already
			// passed at this start.
			Assert.InRange(Runner.RaceTime, 2f, 2.5f);
			StrokeToTheLine(0.2f);
			ToTheSummary();
			Run("click Play Again", "wait 1");
			Assert.Equal(GameState.PreGame, Game.CurrentGameState);
			// Play Again returns to PreGame with the attempt count back at 0, since a race is a
			// single attempt.
			Assert.Equal(0, Game.GameAttempt);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

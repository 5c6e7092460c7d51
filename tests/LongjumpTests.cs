using Common.InGame;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class LongjumpTests : EngineTest
	{
		private static LongjumpPlayerManager Player { get { return FindOfType<LongjumpPlayerManager>(); } }
		private static LongjumpScoreManager Score { get { return FindOfType<LongjumpScoreManager>(); } }
		private static LongjumpGameManager Game { get { return FindOfType<LongjumpGameManager>(); } }

		/// <summary>Into the scene as the main menu loads it, on to the opening flythrough.</summary>
		private static void EnterEvent()
		{
			LoadEvent(EventEnum.Longjump, PlayerMode.SinglePlayer, "Longjump Scene");
			GameHost.Wait(1f);
		}

		/// <summary>From PreGame, Selection or PostGame to the athlete waiting on the runway.</summary>
		private static void NextAttempt()
		{
			Until(() => !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Until(() => Game.CurrentGameState == GameState.Countdown && !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.Waiting && !Game.JustChangedState);
		}

		private static ValueSuccessAttempt Attempt(int number) { return Score.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][number]; }

		private static void StrokeDown() { GameHost.Swipe(500, 200, 500, 600, 0.2f); }

		[Fact]
		public void TheJobFromTheMainMenu()
		{
			GameHost.Start();
			ChooseSingleEvent("Long Jump", "Longjump Scene");
			GameHost.Wait(1f);
			Assert.True(Shown("guitexture Pictures \"PicturesTouchToContinue\""));

			// A run-up sped by strokes, then the jump swipe when the jump prompt shows.
			NextAttempt();
			Assert.True(Shown("guitexture Tutorial \"TutorialSwipetoStart\""));
			GameHost.Swipe(100, 400, 700, 400, 0.3f);
			GameHost.Wait(1f);
			for (int i = 0; i < 6; i++) StrokeDown();
			// The pause button stops the run-up; the play button goes on with it.
			GameHost.Tap(27, 20);
			float timer = Player.PlayerPathTimer;
			GameHost.Wait(1f);
			Assert.True(Drawn("Quit Game"));
			Assert.Equal(timer, Player.PlayerPathTimer);
			GameHost.Tap(514, 684);
			Assert.False(Player.Paused);
			for (int i = 0; i < 50 && !Shown("guitexture Pictures \"PicturesSwipetoJump\""); i++) StrokeDown();
			GameHost.Swipe(300, 600, 700, 200, 0.1f);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			string distance = string.Format("{0:0.00}m", Attempt(1).Value);
			Assert.True(Attempt(1).Value > 4f && Drawn(distance), distance);

			// The next try shows the personal best; a run-up without a jump is a foul.
			NextAttempt();
			GameHost.Swipe(100, 400, 700, 400, 0.3f);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			Assert.True(Drawn("Foul"));
			Until(() => !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Assert.True(Drawn("PB:" + distance));
			Assert.Contains(GameHost.ScreenLines(), l => l.StartsWith("sprite GUISprite uv(836,549,152,66) frame(250,58,"));

			// So is a jump long before the board.
			Until(() => !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.Waiting && !Game.JustChangedState);
			GameHost.Swipe(100, 400, 700, 400, 0.3f);
			Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.Running);
			GameHost.Swipe(300, 600, 700, 200, 0.1f);
			Until(() => Game.CurrentGameState == GameState.PostGame);

			Until(() => !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Assert.True(Drawn("Jump 1 - " + distance) && Drawn("Jump 2 - Foul") && Drawn("Jump 3 - Foul"));
			Assert.True(Drawn("Total Score: " + Score.PlayerOneScoreTotal) && Score.PlayerOneScoreTotal > 0);
			Assert.True(GameHost.Click("Exit"));
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TouchesStartTheRunUpSpeedItUpAndAFlatterTakeOffSwipeJumpsFarther()
		{
			EnterEvent();
			float[] distances = new float[2];
			foreach (int attempt in new[] { 1, 2 })
			{
				NextAttempt();
				// The run-up starts once the rightward swipes add up to more than 426 pixels.
				GameHost.Swipe(100, 400, 400, 400, 0.2f);
				Assert.Equal(LongjumpEvent.PlayerStateEnum.Waiting, Player.PlayerState);
				GameHost.Swipe(100, 400, 400, 400, 0.2f);
				Assert.Equal(LongjumpEvent.PlayerStateEnum.ReadyToRun, Player.PlayerState);
				// Downward strokes raise the speed from its floor of 0.3.
				Until(() => Player.PlayerPathTimer > 0.6f);
				for (int i = 0; i < 6; i++) StrokeDown();
				Assert.True(Player.PlayerScore > 0.8f, "speed " + Player.PlayerScore);
				Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.Running && Player.PlayerPathTimer > 0.85f);
				// A fast swipe up and to the right jumps at the swipe's angle: 63 degrees, then 27.
				if (attempt == 1) GameHost.Swipe(300, 600, 550, 100, 0.1f);
				else GameHost.Swipe(300, 600, 800, 350, 0.1f);
				Assert.Equal(LongjumpEvent.PlayerStateEnum.Jumping, Player.PlayerState);
				Until(() => Game.CurrentGameState == GameState.PostGame);
				Assert.True(Attempt(attempt).Success);
				distances[attempt - 1] = Attempt(attempt).Value;
				Assert.True(Drawn(string.Format("{0:0.00}m", distances[attempt - 1])));
			}
			Assert.True(distances[1] > distances[0] + 1f, distances[0] + " then " + distances[1]);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AJumpBeforeTheBoardOrNoJumpIsAFoulAndTheTotalComesFromTheBestValidJump()
		{
			EnterEvent();
			LongjumpPlayerStatManager stats = LongjumpPlayerStatManager.Instance;

			// A take-off at 0.8 of the run-up is the first valid one; the distance is measured from
			// the start of the sand pit, 2 m past it, to the landing.
			NextAttempt();
			Player.NewSwipeInput();
			Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.Running);
			Player.PlayerPathTimer = 0.8f;
			GameHost.Frames(1);
			stats.ScoreTotal = 1f;
			Player.NewJumpInput(45f);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			float expected = 10.8f * Mathf.Cos(45f * Mathf.Deg2Rad) - 2f;
			Assert.True(Attempt(1).Success);
			Assert.InRange(Attempt(1).Value, expected - 0.3f, expected + 0.05f);

			// Just before it, the jump is early: a foul of no distance.
			NextAttempt();
			Player.NewSwipeInput();
			Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.Running);
			Player.PlayerPathTimer = 0.79f;
			Player.NewJumpInput(45f);
			Assert.Equal(LongjumpEvent.PlayerStateEnum.JumpEarly, Player.PlayerState);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			Assert.Equal("Foul", Player.DistanceAttemptString);
			Assert.False(Attempt(2).Success);
			Assert.Equal(0f, Attempt(2).Value);

			// Running off the end of the run-up without a jump is a foul too.
			NextAttempt();
			Player.NewSwipeInput();
			Until(() => Player.PlayerState == LongjumpEvent.PlayerStateEnum.NoJump);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			Assert.False(Attempt(3).Success);
			Assert.Equal(0f, Attempt(3).Value);

			// After the third attempt the summary; points grow from 220 cm: 0.14354 (cm - 220)^1.4.
			Until(() => !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Equal((int)(0.14354f * Mathf.Pow(Attempt(1).Value * 100f - 220f, 1.4f)), Score.PlayerOneScoreTotal);
			Assert.True(Drawn("Jump 2 - Foul") && Drawn("Jump 3 - Foul"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}

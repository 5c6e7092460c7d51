using System;
using System.IO;
using System.Linq;
using Common.InGame;
using FifteenHundredEvent;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class FifteenHundredTests : EngineTest
	{
		private static FifteenHundredGameManager Game { get { return GameObject.FindWithTag("Managers").GetComponent<FifteenHundredGameManager>(); } }
		private static FifteenHundredPlayerManager Runner { get { return GameObject.FindWithTag("Player").GetComponent<FifteenHundredPlayerManager>(); } }
		private static FifteenHundredScoreManager Scores { get { return GameObject.FindWithTag("Managers").GetComponent<FifteenHundredScoreManager>(); } }

		/// <summary>The 1500m loaded as the main menu loads it, past the flythrough to the countdown.</summary>
		private static void OnTheBlocks(PlayerMode mode)
		{
			GameHost.Start();
			GameModeSingleton.Instance.CurrentEvent = EventEnum.FifteenHundred;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = mode;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Brutus, "Brutus");
			GameModeSingleton.Instance.PlayerTwoStats = new CharacterStatistics(CharacterModel.Chick1, "Chick");
			Engine.LoadLevelNow("Fifteen Hundred Scene");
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
			Input.SetTouches(new Touch(0, new Vector2(500, Screen.height - y), new Vector2(0, -dy), Engine.FrameTime, phase));
			Engine.Frame();
		}

		private static void RunOn(float seconds)
		{
			for (int i = 0; i < seconds / Engine.FrameTime && Game.CurrentGameState == GameState.InGame; i++) GameHost.Frames(1);
		}

		/// <summary>Off at the gun, then strokes until the line (none: the runner jogs home).</summary>
		private static float Race(bool stroking)
		{
			GameHost.Wait(3.1f);
			SwipeOff();
			while (stroking && Runner.PlayerState != PlayerStateEnum.CrossLine && Game.CurrentGameState == GameState.InGame) StrokeDown();
			RunOn(120);
			Assert.Equal(GameState.PostGame, Game.CurrentGameState);
			GameHost.Wait(1);
			return Runner.GetAttempt();
		}

		private static int Points(float time) { return (int)(0.03768f * Mathf.Pow(480f - time, 1.85f)); }

		[Fact]
		public void TheJobThroughTheHost()
		{
			StringWriter screen = new StringWriter();
			Func<string, string> run = line => { screen.GetStringBuilder().Clear(); GameHost.Run(line, screen); return screen.ToString(); };
			GameHost.Start();
			foreach (string button in new[] { "New Game", "1 Player", "Single Event", "1500m", "iPad_05_Pectorius" })
				Assert.Equal("", run("click " + button));
			Assert.Equal("Fifteen Hundred Scene", Engine.LoadedLevel);

			run("wait 1");
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", run("screen"));
			run("tap 500 400");
			run("wait 2");
			run("tap 500 400");
			run("swipe 100 400 700 400 0.3");
			Assert.Contains("guitexture Tutorial \"TutorialSwipetoStart\"", run("screen"));
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
			run("wait 3");
			run("swipe 100 400 700 400 0.3");
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			run("tap 27 20");
			float stopped = Runner.RaceTime;
			run("wait 2");
			Assert.Contains("\"Quit Game\"", run("screen"));
			Assert.Equal(stopped, Runner.RaceTime);
			run("tap 514 684");
			run("wait 100");
			run("tap 500 400");
			run("wait 0.5");
			string summary = run("screen");
			float time = Scores.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne];
			Assert.Contains(string.Format("\"Race Time {0:0.00}s\"", time), summary);
			Assert.Contains("\"Total Score: " + Points(time) + "\"", summary);

			run("click Play Again");
			run("wait 1");
			run("tap 500 400");
			run("wait 0.5");
			string next = run("screen");
			Assert.Contains(string.Format("\"PB:{0:0.00}s\"", time), next);
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", next);
			Assert.Equal(time, SaveLoadManager.LoadPBForEvent(EventEnum.FifteenHundred));
			run("tap 27 20");
			run("click Quit Game");
			Assert.Contains("\"New Game\"", run("screen"));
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
			Assert.True(raised > 0.35f);
			GameHost.Wait(4);
			Assert.Equal(0.3f, FifteenHundredPlayerStatManager.Instance.ScoreTotal);

			GameHost.Swipe(500, 600, 500, 200, 0.2f);
			GameHost.Swipe(500, 200, 500, 250, 0.2f);
			Finger(TouchPhase.Began, 300, 0);
			Finger(TouchPhase.Moved, 250, -50);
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
			Assert.True(Runner.RaceTime > first + 1f);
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

using System.IO;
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
		private static HundredMetresGameManager Game { get { return (HundredMetresGameManager)Object.FindObjectOfType(typeof(HundredMetresGameManager)); } }

		private static HundredMetresPlayerManager Runner { get { return (HundredMetresPlayerManager)Object.FindObjectOfType(typeof(HundredMetresPlayerManager)); } }

		private static HundredMetresScoreManager Score { get { return (HundredMetresScoreManager)Object.FindObjectOfType(typeof(HundredMetresScoreManager)); } }

		private static void Run(params string[] commands)
		{
			foreach (string c in commands) Assert.True(GameHost.Run(c, TextWriter.Null));
		}

		private static bool Shown(string line) { return GameHost.ScreenLines().Any(l => l.Contains(line)); }

		/// <summary>The main menu's choice of one player, single event, 100m and an athlete.</summary>
		private static void Load()
		{
			GameHost.Start();
			GameModeSingleton.Instance.CurrentEvent = EventEnum.HundredMetres;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = PlayerMode.SinglePlayer;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Brutus, "Brutus");
			Engine.LoadLevelNow("One Hundred Scene");
			GameHost.Frames(1);
		}

		/// <summary>Past the flythrough and the athlete's walk to the blocks: the countdown runs.</summary>
		private static void ToTheBlocks()
		{
			Run("wait 1", "tap 512 400", "wait 2", "tap 512 400");
			Assert.Equal(PlayerStateEnum.ReadyToSet, Runner.PlayerState);
		}

		/// <summary>Downward strokes, each a swipe over the given seconds, until the line is crossed.</summary>
		private static void StrokeToTheLine(float seconds)
		{
			for (int i = 0; i < 200 && Runner.PlayerState < PlayerStateEnum.CrossLine; i++)
				Run("swipe 500 200 500 600 " + seconds);
		}

		[Fact]
		public void ARaceFromTheBlocksIsTimedScoredKeptAsPersonalBestAndShownOnTheNextTry()
		{
			Load();
			Transform camera = GameObject.FindWithTag("MainCamera").transform;
			Vector3 flying = camera.position;
			Run("wait 1");
			Assert.Equal(GameState.PreGame, Game.CurrentGameState);
			Assert.NotEqual(flying, camera.position);
			Run("tap 512 400", "wait 0.2");
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.False(Shown("PB:"));
			Run("wait 2", "tap 512 400", "wait 0.2");
			Assert.True(Shown("guitexture Pictures [249,200 526x107] \"PicturesSwipeToStart\"") && Shown("guitexture Tutorial [291,600 442x68] \"TutorialSwipetoStart\""));
			Run("tap 27 20", "wait 1");
			Assert.True(Game.Paused && Shown("button [10,590 426x168] \"Quit Game\""));
			float countdown = Runner.StartingTimer;
			Run("tap 514 684");
			Assert.False(Game.Paused);
			Assert.Equal(countdown, Runner.StartingTimer, 1);
			Run("wait 3", "swipe 100 400 700 400 0.3");
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			StrokeToTheLine(0.2f);
			Run("wait 4");
			Assert.Equal(GameState.PostGame, Game.CurrentGameState);
			Run("tap 512 400", "wait 0.5");
			float time = Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne];
			Assert.InRange(time, 8f, 10f);
			Assert.True(Shown(string.Format("\"Race Time {0:0.00}s\"", time)) && Shown("\"Total Score: " + Score.PlayerOneScoreTotal + "\""));
			Run("click Exit");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);

			NewRun();
			Load();
			Run("wait 1", "tap 512 400", "wait 0.2");
			Assert.True(Shown(string.Format("\"PB:{0:0.00}s\"", time)) && Shown("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)"));
			Assert.Equal(time, SaveLoadManager.LoadPBForEvent(EventEnum.HundredMetres));
		}

		[Fact]
		public void QuickerStrokesRunAFasterTimeWhichIsTakenAtTheLineAndScoresMorePoints()
		{
			float[] times = new float[2];
			int[] points = new int[2];
			for (int i = 0; i < 2; i++)
			{
				Load();
				ToTheBlocks();
				Run("wait 3.2", "swipe 100 400 700 400 0.3");
				StrokeToTheLine(i == 0 ? 0.2f : 0.6f);
				float atTheLine = Runner.RaceTime;
				Run("wait 4", "tap 512 400", "wait 0.5");
				times[i] = Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne];
				points[i] = Score.PlayerOneScoreTotal;
				Assert.InRange(times[i], atTheLine - 0.2f, atTheLine);
				Assert.True(Runner.RaceTime > times[i] + 1f);
				Assert.Equal((int)(25.4347f * Mathf.Pow(18f - times[i], 1.81f)), points[i]);
			}
			Assert.True(times[0] + 1f < times[1]);
			Assert.True(points[0] > points[1]);
			Assert.Equal(times[0], SaveLoadManager.LoadPBForEvent(EventEnum.HundredMetres));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OnlyLongDownwardStrokesAfterTheStartDriveTheRunner()
		{
			Load();
			ToTheBlocks();
			Run("wait 3.2");
			Run("swipe 500 200 500 600 0.2");
			Assert.Equal(PlayerStateEnum.WaitingToStart, Runner.PlayerState);
			Run("swipe 100 400 700 400 0.3");
			float speed = HundredMetresPlayerStatManager.Instance.ScoreTotal;
			Run("swipe 500 200 500 250 0.2", "swipe 500 600 500 200 0.2");
			Assert.True(HundredMetresPlayerStatManager.Instance.ScoreTotal <= speed);
			Run("swipe 500 200 500 600 0.2");
			Assert.True(HundredMetresPlayerStatManager.Instance.ScoreTotal > speed + 0.03f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AFalseStartInTheCountdownCostsTwiceTheCountdownLeftAndTheRaceIsOneAttempt()
		{
			Load();
			ToTheBlocks();
			Run("wait 1.5", "swipe 100 400 700 400 0.3");
			Assert.Equal(PlayerStateEnum.StartingToRun, Runner.PlayerState);
			float left = Runner.StartingTimer;
			Assert.InRange(left, 1f, 1.5f);
			StrokeToTheLine(0.2f);
			float atTheLine = Runner.RaceTime;
			Run("wait 4", "tap 512 400", "wait 0.5");
			Assert.InRange(Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne] - 2 * left, atTheLine - 0.2f, atTheLine);
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Run("click Play Again", "wait 1");
			Assert.Equal(GameState.PreGame, Game.CurrentGameState);
			Assert.Equal(0, Game.GameAttempt);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

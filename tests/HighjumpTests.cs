using System.Collections.Generic;
using System.Linq;
using Common.InGame;
using HighjumpEvent;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	/// <summary>The high jump: the athlete's pelvis over the bar or into it, and onto the mat.</summary>
	public class HighjumpTests : EngineTest
	{
		private static HighjumpGameManager Game { get { return FindOfType<HighjumpGameManager>(); } }

		private static HighjumpPlayerManager Athlete { get { return FindOfType<HighjumpPlayerManager>(); } }

		private static HighjumpEquipmentManager Equipment { get { return FindOfType<HighjumpEquipmentManager>(); } }

		private static Dictionary<int, ValueSuccessAttempt> Attempts(CurrentPlayerEnum player) { return Game.GetComponent<HighjumpScoreManager>().AttemptsDictionaryMulti[player]; }

		/// <summary>The scene as the main menu leaves it for one player, tapped on to the height selection.</summary>
		private static void ToSelection()
		{
			Scenes.Register();
			GameModeSingleton.Instance.CurrentEvent = EventEnum.Highjump;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = PlayerMode.SinglePlayer;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Pectorius, "Pectorius");
			Engine.LoadLevelNow("Highjump Scene");
			GameHost.Wait(1f);
			GameHost.Tap(500, 400);
			Assert.Equal(GameState.Selection, Game.CurrentGameState);
		}

		private static void BarUp(int steps) { for (int i = 0; i < steps; i++) GameHost.Tap(923, 221); }

		private static void BarDown(int steps) { for (int i = 0; i < steps; i++) GameHost.Tap(923, 321); }

		/// <summary>OK on the height selection, a tap past the countdown, the swipe that starts the run.</summary>
		private static void StartRun()
		{
			GameHost.Tap(928, 615);
			GameHost.Wait(1f);
			GameHost.Tap(500, 400);
			GameHost.Wait(1f);
			GameHost.Swipe(100, 400, 700, 400, 0.3f);
			Assert.Equal(PlayerStateEnum.Starting, Athlete.PlayerState);
			Until(() => Athlete.PlayerState == PlayerStateEnum.Running, 2f);
		}

		private static void Stroke() { GameHost.Swipe(500, 200, 500, 600, 0.2f); }

		/// <summary>Strokes down the screen until the run-up timer reaches the point.</summary>
		private static void RunTo(float timer)
		{
			while (Athlete.PlayerState == PlayerStateEnum.Running && Athlete.PlayerPathTimer < timer - 0.1f) Stroke();
			Until(() => Athlete.PlayerPathTimer >= timer, 3f);
		}

		/// <summary>A fast swipe up the screen: the jump.</summary>
		private static void Jump() { GameHost.Swipe(500, 600, 500, 200, 0.2f); }

		private static void TapOn() { GameHost.Wait(0.6f); GameHost.Tap(500, 400); }

		/// <summary>Strokes to the end of the run-up, then a quick jump in its last 0.03.</summary>
		private static void GoodRunUpAndJump()
		{
			RunTo(0.9f);
			Until(() => Athlete.PlayerPathTimer > 0.97f, 1f);
			GameHost.Swipe(500, 600, 500, 200, 0.04f);
		}

		/// <summary>No strokes: the score drains to its least; the jump as the window opens.</summary>
		private static void PoorRunUpAndJump()
		{
			Until(() => Athlete.PlayerPathTimer >= 0.86f, 10f);
			Jump();
		}

		private static string Results() { return string.Join(" ", Attempts(CurrentPlayerEnum.PlayerOne).Values.Select(a => a.Value.ToString("0.00") + " " + a.Success)); }

		[Fact]
		public void JobFromTheMainMenuAPoorRunUpFailsAGoodOneClears130AndKeepsThePBButNot210()
		{
			GameHost.Start();
			ChooseSingleEvent("High Jump", "Highjump Scene");
			GameHost.Wait(1f);
			Assert.Contains("guitexture Pictures \"InstructionTouchToContinue\"", GameHost.ScreenLines());
			GameHost.Tap(500, 400);

			// A poor run-up fails even the lowest bar: the pelvis knocks it off its pegs.
			BarDown(5);
			Assert.Contains(GUI.Drawn, r => r.Text == "1.30m");
			StartRun();
			GameHost.Tap(27, 20);
			Assert.True(Athlete.Paused);
			Assert.Contains(GUI.Drawn, r => r.Text == "Quit Game");
			GameHost.Tap(514, 684);
			Assert.False(Athlete.Paused);
			PoorRunUpAndJump();
			Assert.Equal(PlayerStateEnum.ReadyToJump, Athlete.PlayerState);
			Until(() => Game.CurrentGameState == GameState.PostGame, 8f);
			Assert.True(Equipment.BarHasBeenTouchedByPlayer);
			Assert.DoesNotContain(Equipment.GetComponentsInChildren(typeof(BoxCollider)), c => c.name == "Peg");
			TapOn();

			// The bar is back on its pegs, at rest, and a good run-up clears it.
			Assert.Equal(2, Equipment.GetComponentsInChildren(typeof(BoxCollider)).Count(c => c.name == "Peg"));
			StartRun();
			GoodRunUpAndJump();
			Until(() => Game.CurrentGameState == GameState.PostGame, 8f);
			Assert.Equal("1.30 False 1.30 True", Results());
			Assert.Equal(1.3f, SaveLoadManager.LoadPBForEvent(EventEnum.Highjump), 3);
			TapOn();
			Assert.Contains(GUI.Drawn, r => r.Text == "PB:1.30m");
			Assert.Contains(GameHost.ScreenLines(), l => l.StartsWith("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)"));

			// The same run-up can't carry the pelvis over 2.10 m.
			BarUp(40);
			StartRun();
			GoodRunUpAndJump();
			Until(() => Game.CurrentGameState == GameState.PostGame, 8f);
			TapOn();
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Equal("1.30 False 1.30 True 2.10 False", Results());
			// The heat scores its highest cleared height: 0.8465 * (130 - 75) ^ 1.42.
			Assert.Contains(GUI.Drawn, r => r.Text == "Total Score: " + (int)(0.8465f * Mathf.Pow(55f, 1.42f)));
			Assert.True(GameHost.Click("Exit"));
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void GoingUnderTheBarRunsIntoTheFrontOfTheMatAndFailsThoughTheBarStaysUp()
		{
			ToSelection();
			BarUp(55);
			StartRun();
			GoodRunUpAndJump();
			Until(() => Athlete.PlayerState == PlayerStateEnum.Landing, 3f);
			Assert.True(Athlete.HasRunIntoMat);
			Assert.False(Equipment.HasBarFallenOff());
			Until(() => Athlete.PlayerState == PlayerStateEnum.LandFailure, 3f);
			Until(() => Game.CurrentGameState == GameState.PostGame, 8f);
			Assert.Equal("2.50 False", Results());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AJumpBeforeTheLastStretchIsEarlyAndFailsAtOnceAJumpJustAfterTheRunUpStillCountsAndNoJumpCrashes()
		{
			ToSelection();
			StartRun();
			Stroke();
			Jump();
			Assert.Equal(PlayerStateEnum.EarlyJump, Athlete.PlayerState);
			Assert.False(Attempts(CurrentPlayerEnum.PlayerOne)[1].Success);
			Until(() => Game.CurrentGameState == GameState.PostGame, 5f);
			Assert.Single(Attempts(CurrentPlayerEnum.PlayerOne));
			TapOn();

			// Within the first 0.15 of the crash after the run-up a jump is still taken.
			StartRun();
			RunTo(0.9f);
			Until(() => Athlete.PlayerState == PlayerStateEnum.Crashing, 2f);
			Jump();
			Assert.Equal(PlayerStateEnum.ReadyToJump, Athlete.PlayerState);
			Until(() => Game.CurrentGameState == GameState.PostGame, 8f);
			TapOn();

			// No jump at all: the run ends in a crash, recorded once as a failure.
			StartRun();
			Until(() => Athlete.PlayerState == PlayerStateEnum.Crashing, 12f);
			Until(() => Athlete.PlayerPathTimer > 0.2f, 2f);
			Jump();
			Assert.Equal(PlayerStateEnum.Crashing, Athlete.PlayerState);
			Until(() => Game.CurrentGameState == GameState.PostGame, 8f);
			Assert.Equal(3, Attempts(CurrentPlayerEnum.PlayerOne).Count);
			Assert.False(Attempts(CurrentPlayerEnum.PlayerOne)[3].Success);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheBarStartsAt140AndMovesInStepsOf2CmBetween130And250OnlyInTheSelection()
		{
			ToSelection();
			Assert.Equal(1.40f, Equipment.CurrentBarHeight, 3);
			BarUp(2);
			Assert.Equal(1.44f, Equipment.CurrentBarHeight, 3);
			Assert.Equal(1.44f, GameObject.Find("Bar").transform.position.y, 3);
			// A slow swipe up in the selection area: its one move of 15 pixels gives (int)(15 / 3) + 1
			// bar steps.
			GameHost.Swipe(500, 600, 500, 570, 0.04f);
			Assert.Equal(1.56f, Equipment.CurrentBarHeight, 3);
			GameHost.Swipe(500, 600, 500, 100, 0.2f);
			Assert.Equal(2.50f, Equipment.CurrentBarHeight, 3);
			GameHost.Swipe(500, 250, 500, 700, 0.2f);
			BarDown(1);
			Assert.Equal(1.30f, Equipment.CurrentBarHeight, 3);
			GameHost.Tap(928, 615);
			GameHost.Swipe(500, 600, 500, 100, 0.2f);
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.Equal(1.30f, Equipment.CurrentBarHeight, 3);
		}

		[Fact]
		public void TheRunUpScoreRaisesTheJumpAndAJumpInTheLastStretchAddsABonus()
		{
			float[] score = new float[2];
			float[] rise = new float[2];
			for (int run = 0; run < 2; run++)
			{
				NewRun();
				ToSelection();
				StartRun();
				// The first run strokes to the end of the run-up and jumps in its last 0.03; the
				// second lets the score drain to its least and jumps as the window opens.
				if (run == 0) { RunTo(0.9f); Until(() => Athlete.PlayerPathTimer > 0.96f, 1f); }
				else Until(() => Athlete.PlayerPathTimer >= 0.85f, 10f);
				float before = Athlete.ScoreTotal;
				GameHost.Swipe(500, 600, 500, 200, 0.04f);
				Assert.InRange(Athlete.ScoreTotal - before, run == 0 ? 0.28f : 0f, run == 0 ? 0.3f : 0f);
				Until(() => Athlete.PlayerState == PlayerStateEnum.JumpingUp, 1f);
				score[run] = Athlete.ScoreTotal;
				BezierWaypoint[] waypoints = GameObject.Find("JumpUpCurve").GetComponentsInChildren<BezierWaypoint>();
				rise[run] = waypoints[1].CurrentPosition.y - waypoints[0].CurrentPosition.y - 0.3f;
			}
			// The jump-up curve is raised by (score - 0.3) * 0.8 * Leap over its base.
			Assert.Equal((score[0] - 0.3f) * 0.8f, rise[0], 3);
			Assert.True(rise[0] > 0.7f);
			Assert.Equal(0.3f, score[1], 3);
			Assert.Equal(0f, rise[1], 3);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

using System;
using System.Linq;
using Common.InGame;
using Host;
using ShotputEvent;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class ShotputTests : EngineTest
	{
		// The finger goes down in the middle and up into the start box (Phase1), then round the
		// centre: three quarters anticlockwise (Phase1), two and a bit clockwise (Phase2), two
		// anticlockwise (into Phase3). A hold at the top lets the spin run on into the release
		// window, and letting go there throws straight ahead.
		private const string StartSpin = "swipe 512 400 512 150 0.3";
		private static readonly string[] BriskSpin =
		{
			StartSpin,
			"swipe 512 150 278 384 0.1", "swipe 278 384 512 618 0.1", "swipe 512 618 746 384 0.1",
			"swipe 746 384 512 618 0.1", "swipe 512 618 278 384 0.1", "swipe 278 384 512 150 0.1",
			"swipe 512 150 278 384 0.1", "swipe 278 384 512 618 0.1",
			"hold 512 150 1.2"
		};

		private static ShotputPlayerManager Player { get { return Tagged<ShotputPlayerManager>("Player"); } }
		private static ShotputGameManager Game { get { return Tagged<ShotputGameManager>("Managers"); } }
		private static ShotputScoreManager Score { get { return Tagged<ShotputScoreManager>("Managers"); } }

		/// <summary>From the main menu: one player, single event, shot put, an athlete.</summary>
		private void ChooseShotput() { ChooseSingleEvent("Shot Put", "ShotPut Scene"); }

		/// <summary>From the start of the program past the flythrough and the countdown into the
		/// circle, where the athlete waits for the spin.</summary>
		private void IntoTheCircle()
		{
			GameHost.Start();
			ChooseShotput();
			FromTheFlythrough();
		}

		/// <summary>Past the flythrough and the countdown into the circle, where the athlete waits
		/// for the spin.</summary>
		private void FromTheFlythrough()
		{
			Run("wait 1", "tap 500 400", "wait 2", "tap 500 400", "wait 0.5");
			Assert.Equal(PlayerStateEnum.Waiting, Player.PlayerState);
		}

		/// <summary>Plays the attempt through to the post-game screen and returns its result.</summary>
		private ValueSuccessAttempt Throw(params string[] commands)
		{
			Run(commands);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			return Player.GetAttempt();
		}

		/// <summary>On from the post-game screen: the next attempt's countdown, then into the circle.</summary>
		private void NextAttempt()
		{
			Run("wait 0.5", "tap 500 400", "wait 2", "tap 500 400", "wait 0.5");
			Assert.Equal(PlayerStateEnum.Waiting, Player.PlayerState);
		}

		[Fact]
		public void ThrowsFromTheStartAreMeasuredScoredKeptAsBestAndShownOnTheNextTry()
		{
			GameHost.Start();
			ChooseShotput();
			Run("wait 1");
			Assert.Equal(GameState.PreGame, Game.CurrentGameState);
			Run("tap 500 400", "wait 2");
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", Screen());
			Run("tap 500 400", "wait 0.5");
			Assert.Contains("guitexture Tutorial \"TutorialSlideUpToStart\"", Screen());

			// The spin's clock stands still while paused.
			Run(StartSpin, "tap 27 20");
			Assert.True(Game.Paused);
			float timer = Player.PlayerPathTimer;
			Run("wait 1");
			Assert.Equal(timer, Player.PlayerPathTimer);
			Run("tap 514 684");
			Assert.False(Game.Paused);
			ValueSuccessAttempt brisk = Throw(BriskSpin.Skip(1).ToArray());
			Assert.True(brisk.Success);
			Assert.InRange(brisk.Value, 8f, 12f);
			Assert.Contains(string.Format("\"{0:0.00}m\"", brisk.Value), Screen());

			// A spin left to creep on its own throws a short way.
			NextAttempt();
			ValueSuccessAttempt idle = Throw(StartSpin, "hold 512 150 8");
			Assert.True(idle.Success);
			Assert.InRange(idle.Value, 0.5f, 2f);

			NextAttempt();
			Throw(BriskSpin);
			float best = Math.Max(brisk.Value, Player.DistanceAttempt);
			Run("wait 0.5", "tap 500 400", "wait 0.5");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Contains(string.Format("\"Throw 2 - {0:0.00}m\"", idle.Value), Screen());
			Assert.Contains("\"Total Score: " + (int)(51.39f * Mathf.Pow(best - 1.5f, 1.05f)) + "\"", Screen());
			Assert.Equal(best, SaveLoadManager.LoadPBForEvent(EventEnum.Shotput));

			Run("click Exit", "wait 0.1");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);

			ChooseShotput();
			Run("wait 1", "tap 500 400", "wait 0.5");
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.Contains(string.Format("\"PB:{0:0.00}m\"", best), Screen());
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", Screen());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void LettingGoBeforeTheWindowAfterItOrOffTheLineIsAFoulThatScoresNothing()
		{
			IntoTheCircle();
			// Let go while still winding up (the pre-throw phase): no shot is measured.
			Assert.False(Throw(StartSpin, "hold 512 150 7").Success);
			Assert.Equal(ThrowResult.Early, Player.CurrentThrowResult);
			Assert.Equal(0f, Player.DistanceAttempt);

			// Spun on past the release window without letting go.
			NextAttempt();
			Assert.False(Throw(StartSpin, "hold 512 150 12").Success);
			Assert.Equal(ThrowResult.Late, Player.CurrentThrowResult);
			Assert.Equal(0f, Player.DistanceAttempt);

			// Let go in the window but 55 degrees round from straight up: thrown and measured, a foul.
			NextAttempt();
			ValueSuccessAttempt wide = Throw(StartSpin, "hold 704 250 8");
			Assert.Equal(ThrowResult.Foul, Player.CurrentThrowResult);
			Assert.False(wide.Success);
			Assert.True(wide.Value > 0f);

			Run("wait 0.5", "tap 500 400", "wait 0.5");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Contains("\"Throw 1 - Foul\"", Screen());
			Assert.Contains("\"Total Score: 0\"", Screen());
			Assert.Equal(0f, SaveLoadManager.LoadPBForEvent(EventEnum.Shotput));

			// 45 degrees round is inside the line, on either side.
			Run("click Play Again");
			FromTheFlythrough();
			Assert.True(Throw(StartSpin, "hold 677 219 8").Success);
			NextAttempt();
			Assert.True(Throw(StartSpin, "hold 347 219 8").Success);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>Registers the three attempts as the game manager does, one a turn, and plays on
		/// to the summary, where the points are counted.</summary>
		private int Points(params ValueSuccessAttempt[] attempts)
		{
			foreach (ValueSuccessAttempt attempt in attempts)
			{
				Until(() => Game.CurrentGameState == GameState.InGame);
				Score.RegisterNewAttemptMulti(Game.GameAttempt, attempt, CurrentPlayerEnum.PlayerOne);
				Game.TransitionGameState();
				Game.TransitionGameState();
				if (Game.CurrentGameState == GameState.Selection)
				{
					Until(() => Game.CurrentGameState == GameState.Countdown);
					Game.TransitionGameState();
				}
			}
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			int points = Score.PlayerOneScoreTotal;
			Run("wait 0.1", "click Play Again");
			FromTheFlythrough();
			return points;
		}

		[Fact]
		public void BestGoodThrowScoresOnTheShotPutTableAndIsTheOnlyOneKeptAsBest()
		{
			IntoTheCircle();
			Assert.Equal(882, Points(new ValueSuccessAttempt(16.5f, true), new ValueSuccessAttempt(17.2f, false), new ValueSuccessAttempt(12f, true)));
			Assert.Equal(16.5f, SaveLoadManager.LoadPBForEvent(EventEnum.Shotput));
			Assert.Equal(0, Points(new ValueSuccessAttempt(21f, false), new ValueSuccessAttempt(0f, false), new ValueSuccessAttempt(0f, false)));
			Assert.Equal(1225, Points(new ValueSuccessAttempt(22f, true), new ValueSuccessAttempt(0f, false), new ValueSuccessAttempt(8f, true)));
			Assert.Equal(22f, SaveLoadManager.LoadPBForEvent(EventEnum.Shotput));
			Assert.Empty(Engine.Exceptions);
		}
	}
}

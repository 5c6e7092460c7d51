/*
 * Drives the pole vault scene end to end through GameHost input, either by direct calls such as
 * Tap, Swipe and RunUntil or by typed command strings passed to Run, and checks the game, score,
 * player and equipment managers found by tag. The helpers chain in a set order: ToTheBar or
 * TypedToTheBar reaches the bar height selection, Go confirms the height and starts the run, Vault
 * or TypedVault carries the run-up into the jump, and Land taps on from the post-game screen. Each
 * test then asserts states, bar positions, screen texts, scores and the stored personal best, and
 * ends by requiring an empty engine exception list.
 */
using System;
using Common.InGame;
using Host;
using PolevaultEvent;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class PolevaultTests : EngineTest
	{
		/// <summary>
		/// The game and score managers share the "Managers" tag; each property calls Tagged on
		/// every read rather than keeping the result.
		/// </summary>
		private static PolevaultGameManager Game { get { return Tagged<PolevaultGameManager>("Managers"); } }
		private static PolevaultScoreManager Scores { get { return Tagged<PolevaultScoreManager>("Managers"); } }
		private static PolevaultPlayerManager Vaulter { get { return Tagged<PolevaultPlayerManager>("Player"); } }
		private static PolevaultEquipmentManager Equipment { get { return Tagged<PolevaultEquipmentManager>("Equipment"); } }

		/// <summary>The pole vault loaded as the main menu loads it, past the flythrough to the bar
		/// height selection.</summary>
		private static void ToTheBar(PlayerMode mode)
		{
			// LoadEvent takes the event, the player mode and the scene name; the one-second wait
			// and the tap then get past the flythrough before the state check.
			LoadEvent(EventEnum.Polevault, mode, "Pole Vault Scene");
			GameHost.Wait(1);
			GameHost.Tap(500, 400);
			GameHost.Wait(0.6f);
			Assert.Equal(GameState.Selection, Game.CurrentGameState);
		}

		// The sprite buttons of the bar height selection, at their frames' centres.
		private static void Up() { GameHost.Tap(923, 221); }
		/// <summary>
		/// Up and Down share one column 100 pixels apart; each tap moves the bar one 2 cm step, as
		/// the selection test shows with three Ups and a Down taking 5.50 m to 5.54 m.
		/// </summary>
		private static void Down() { GameHost.Tap(923, 321); }
		private static void Ok() { GameHost.Tap(928, 615); }

		/// <summary>From the selection: OK, then a tap through the countdown, then the swipe that
		/// starts the run.</summary>
		private static void Go()
		{
			Ok();
			GameHost.Wait(0.6f);
			GameHost.Tap(500, 400);
			GameHost.Wait(0.6f);
			Assert.Equal(GameState.InGame, Game.CurrentGameState);
			// The left-to-right swipe starts the run-up, and the athlete is expected to be in
			// IdelToReady right after it.
			GameHost.Swipe(100, 400, 700, 400, 0.3f);
			Assert.Equal(PlayerStateEnum.IdelToReady, Vaulter.PlayerState);
		}

		/// <summary>
		/// A quick downward stroke; repeated ones speed the run-up, which the stroke test measures
		/// in frames.
		/// </summary>
		private static void StrokeDown() { GameHost.Swipe(500, 200, 500, 600, 0.1f); }

		/// <summary>
		/// The upward swipe is the jump; where the path timer stands when it lands decides early,
		/// in the window, or late.
		/// </summary>
		private static void SwipeUp() { GameHost.Swipe(500, 600, 500, 200, 0.1f); }

		/// <summary>Runs on until the pole is down and the path timer has reached that point of it.</summary>
		private static void ToThePoleAt(float timer)
		{
			// The timer is only counted once the state is RunningPole, so the stop point lies
			// along the pole stage; the assert fails the test if the loop ended in another state.
			RunUntil(() => Vaulter.PlayerState == PlayerStateEnum.RunningPole && Vaulter.PlayerPathTimer >= timer);
			Assert.Equal(PlayerStateEnum.RunningPole, Vaulter.PlayerState);
		}

		/// <summary>Runs on to the end of the vault, then taps on from the post-game screen.</summary>
		private static void Land()
		{
			// After PostGame the taps move on to the next attempt's selection or, after the last
			// attempt, to the event summary.
			RunUntil(() => Game.CurrentGameState == GameState.PostGame);
			GameHost.Wait(0.6f);
			GameHost.Tap(500, 400);
			GameHost.Wait(0.6f);
		}

		/// <summary>A contact delivered by hand: the athlete's bone collider entering one of the bar's
		/// triggers.</summary>
		private static void BoneEnters(string trigger)
		{
			// Sending OnTriggerEnter with the trigger's collider to the first BoneColliderUnit
			// delivers the contact without waiting for the physics to produce it.
			GameObject bone = ((Component)Vaulter.GetComponentsInChildren(typeof(BoneColliderUnit))[0]).gameObject;
			bone.SendMessage("OnTriggerEnter", GameObject.Find(trigger).collider);
		}

		/// <summary>A vault in the take-off window after a jogged run-up, or one stroked all the way;
		/// then what is done, if anything, as the athlete goes over.</summary>
		private static void Vault(bool stroked = false, Action over = null)
		{
			// When stroked, each StrokeDown both advances the run and speeds it, so the loop
			// checks the same stop point ToThePoleAt uses after every stroke.
			if (stroked) while (!(Vaulter.PlayerState == PlayerStateEnum.RunningPole && Vaulter.PlayerPathTimer >= 0.6f)) StrokeDown();
			else ToThePoleAt(0.6f);
			SwipeUp();
			// The callback runs only once the athlete is in JumpOver, so any contact it sends
			// falls within this vault.
			RunUntil(() => Vaulter.PlayerState == PlayerStateEnum.JumpOver);
			if (over != null) over();
			Land();
		}

		/// <summary>
		/// The expected points: 0.2797 × (height in centimetres − 100)^1.35, truncated to int; for
		/// 5.54 m the base is 454.
		/// </summary>
		private static int Points(float height) { return (int)(0.2797f * Mathf.Pow(height * 100 - 100, 1.35f)); }

		/// <summary>From the main menu by typed commands, to the bar height selection.</summary>
		private static void TypedToTheBar()
		{
			GameHost.Start();
			ChooseSingleEvent("Pole Vault", "Pole Vault Scene");
			Run("wait 1");
			// RunUnchecked returns the screen as text, and the checks look for named GUI textures
			// in it: the touch-to-continue picture at the flythrough, the bar height tutorial
			// after the tap.
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", RunUnchecked("screen"));
			Run("tap 500 400");
			Run("wait 1");
			Assert.Contains("guitexture Tutorial \"TutorialChangeBarHeight\"", RunUnchecked("screen"));
		}

		/// <summary>Typed: OK, past the countdown, the run started; strokes down the screen all the
		/// way if stroked; the jump swipe when the take-off picture shows; on until the vault is
		/// decided.</summary>
		private static void TypedVault(bool stroked)
		{
			Run("tap 928 615", "wait 1", "tap 500 400", "wait 0.6", "swipe 100 400 700 400 0.3");
			while (!RunUnchecked("screen").Contains("PicturesSwipetoJump")) Run(stroked ? "swipe 500 200 500 600 0.1" : "wait 0.1");
			Run("swipe 500 600 500 200 0.1");
			Assert.Equal(PlayerStateEnum.StartJump, Vaulter.PlayerState);
			// Three seconds lets the vault be decided as JumpSuccess or JumpFail before the
			// callers check.
			Run("wait 3");
		}

		[Fact]
		public void AVaultHighEnoughFromTypedInputClearsTheBarScoresAndKeepsThePersonalBest()
		{
			TypedToTheBar();
			// Two Up taps from the starting 5.50 m give 5.54 m.
			Run("tap 923 221", "tap 923 221");
			Assert.Contains("\"5.54m\"", RunUnchecked("screen"));
			Run("tap 928 615", "wait 1", "tap 500 400", "wait 0.6");
			Assert.Contains("guitexture Tutorial \"TutorialSwipetoStart\"", RunUnchecked("screen"));
			Run("swipe 100 400 700 400 0.3");
			Run("wait 4.5");
			Assert.Contains("guitexture Tutorial \"TutorialSwipeToRun\"", RunUnchecked("screen"));
			// The tap in the top-left corner pauses the run and brings up the Quit Game screen.
			Run("tap 27 20");
			float stopped = Vaulter.PlayerPathTimer;
			Run("wait 2");
			Assert.Contains("\"Quit Game\"", RunUnchecked("screen"));
			// The path timer must not move during the two paused seconds.
			Assert.Equal(stopped, Vaulter.PlayerPathTimer);
			// This tap leaves the pause screen and the run goes on from the stopped timer.
			Run("tap 514 684");
			while (!RunUnchecked("screen").Contains("PicturesSwipetoJump")) Run("swipe 500 200 500 600 0.1");
			Run("swipe 500 600 500 200 0.1");
			Assert.Equal(PlayerStateEnum.StartJump, Vaulter.PlayerState);
			Run("wait 3");
			Assert.Equal(PlayerStateEnum.JumpSuccess, Vaulter.PlayerState);
			Run("wait 5");
			Assert.Equal(GameState.PostGame, Game.CurrentGameState);
			Assert.Contains("sprite GUISprite uv(331,223,32,32) frame(60,3,32,32)", RunUnchecked("screen"));

			// Attempts 2 and 3 start their runs but never send a jump swipe; 30 s lets each run
			// out, and the last is listed as a foul.
			for (int attempt = 2; attempt <= 3; attempt++)
			{
				Run("tap 500 400", "wait 1", "tap 928 615", "wait 1", "tap 500 400", "wait 0.6", "swipe 100 400 700 400 0.3");
				Run("wait 30");
			}
			Run("tap 500 400", "wait 0.5");
			string summary = RunUnchecked("screen");
			Assert.Contains("\"Jump 1 - 5.54m\"", summary);
			Assert.Contains("\"Jump 3 - Foul\"", summary);
			// Only the cleared 5.54 m counts toward the total.
			Assert.Contains("\"Total Score: " + Points(5.54f) + "\"", summary);
			Assert.Equal(5.54f, SaveLoadManager.LoadPBForEvent(EventEnum.Polevault), 3);
			Run("click Play Again", "wait 1", "tap 500 400", "wait 0.6");
			string next = RunUnchecked("screen");
			Assert.Contains("\"PB:5.54m\"", next);
			// The personal best is shown on the next visit to the selection after Play Again.
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", next);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AVaultTooLowFromTypedInputGoesUnderOrIntoTheBarAndFails()
		{
			// The bar at 7 m, higher than the best run-up reaches: the pelvis passes under it.
			TypedToTheBar();
			// A 400-pixel upward drag takes the bar to its 7 m limit.
			Run("swipe 500 500 500 100 0.2");
			Assert.Contains("\"7.00m\"", RunUnchecked("screen"));
			TypedVault(true);
			Assert.Equal(PlayerStateEnum.JumpFail, Vaulter.PlayerState);
			Assert.Equal(7f, GameObject.Find("Bar").transform.position.y, 3);

			// At 5.30 m a jogged run-up carries the pelvis into the bar and knocks it off.
			Run("wait 5", "tap 500 400", "wait 1", "swipe 500 300 500 700 0.2");
			Assert.Contains("\"5.30m\"", RunUnchecked("screen"));
			TypedVault(false);
			Assert.Equal(PlayerStateEnum.JumpFail, Vaulter.PlayerState);
			// A bar knocked off its pegs ends below 5.2 m.
			Assert.True(GameObject.Find("Bar").transform.position.y < 5.2f);

			// The bar is back on its pegs for the next vault, which a good run-up clears.
			Run("wait 5", "tap 500 400", "wait 1");
			TypedVault(true);
			Assert.Equal(PlayerStateEnum.JumpSuccess, Vaulter.PlayerState);
			// After a clear, the bar sits exactly where it was set.
			Assert.Equal(new Vector3(0, 5.3f, 0), GameObject.Find("Bar").transform.position);
			Run("wait 5", "tap 500 400", "wait 0.5");
			string summary = RunUnchecked("screen");
			Assert.Contains("\"Jump 1 - Foul\"", summary);
			Assert.Contains("\"Jump 2 - Foul\"", summary);
			Assert.Contains("\"Jump 3 - 5.30m\"", summary);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheBarMovesInStepsOfTwoCentimetresBetweenFiveThirtyAndSevenMetresOnlyWhileSelecting()
		{
			ToTheBar(PlayerMode.SinglePlayer);
			// The selection opens at 5.50 m.
			Assert.Equal(5.5f, Equipment.CurrentBarHeight, 3);
			Up();
			Up();
			Up();
			Down();
			Assert.Equal(5.54f, Equipment.CurrentBarHeight, 3);
			// A drag moves it yChange / 3 + 1 steps a frame: nine frames of 10 pixels up give 36.
			GameHost.Swipe(500, 400, 500, 300, 0.2f);
			Assert.Equal(6.26f, Equipment.CurrentBarHeight, 3);
			Assert.Equal(6.26f, GameObject.Find("Bar").transform.position.y, 3);
			// A longer drag stops at the 7 m limit instead of going past it.
			GameHost.Swipe(500, 500, 500, 100, 0.2f);
			Assert.Equal(7f, Equipment.CurrentBarHeight, 3);
			// The downward drag stops at the 5.30 m floor.
			GameHost.Swipe(500, 300, 500, 700, 0.2f);
			Assert.Equal(5.3f, Equipment.CurrentBarHeight, 3);
			Up();
			Ok();
			// After OK the game is in Countdown, where the drag and the Up tap leave the 5.32 m
			// set before OK unchanged.
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			GameHost.Swipe(500, 400, 500, 300, 0.2f);
			Up();
			Assert.Equal(5.32f, Equipment.CurrentBarHeight, 3);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AJumpSwipeBeforeTheTakeOffWindowIsEarlyNoneIsLateAndEitherIsAFoul()
		{
			ToTheBar(PlayerMode.SinglePlayer);
			Go();
			// 0.3 along the pole is before the window, so the swipe gives JumpEarly, and a second
			// swipe leaves it there.
			ToThePoleAt(0.3f);
			SwipeUp();
			Assert.Equal(PlayerStateEnum.JumpEarly, Vaulter.PlayerState);
			SwipeUp();
			Assert.Equal(PlayerStateEnum.JumpEarly, Vaulter.PlayerState);
			Land();
			Assert.False(Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][1].Success);

			Go();
			ToThePoleAt(0.9f);
			RunUntil(() => Vaulter.PlayerState != PlayerStateEnum.RunningPole);
			// With no swipe by 0.9 the game turns to JumpLate on its own, and a swipe after that
			// changes nothing.
			Assert.Equal(PlayerStateEnum.JumpLate, Vaulter.PlayerState);
			SwipeUp();
			Assert.Equal(PlayerStateEnum.JumpLate, Vaulter.PlayerState);
			Land();
			Assert.False(Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][2].Success);

			Go();
			// 0.56 is inside the window, so the jump starts, yet this jogged attempt is still
			// recorded with a value of 0.
			ToThePoleAt(0.56f);
			SwipeUp();
			Assert.Equal(PlayerStateEnum.StartJump, Vaulter.PlayerState);
			Land();
			Assert.Equal(0f, Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][3].Value);
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Contains(GUI.Drawn, d => d.Text == "Jump 1 - Foul");
			Assert.Contains(GUI.Drawn, d => d.Text == "Jump 2 - Foul");
			Assert.Equal(0, Scores.PlayerOneScoreTotal);
			// With only fouls, no personal best is stored.
			Assert.Equal(0f, SaveLoadManager.LoadPBForEvent(EventEnum.Polevault));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AVaultOverTheOverBarTriggerStillFailsIfTheBoneAlsoWentUnderTheBarOrTheBarFell()
		{
			ToTheBar(PlayerMode.SinglePlayer);
			Go();
			// The bone reaching the under-bar trigger during the clearance fails the vault even
			// though the athlete went over.
			Vault(true, () => BoneEnters("underBarCollider"));
			Assert.False(Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][1].Success);

			Go();
			// The same trigger contact sent to the Bar object fails the attempt as well.
			Vault(true, () => GameObject.Find("Bar").SendMessage("OnTriggerEnter", GameObject.Find("underBarCollider").collider));
			Assert.False(Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][2].Success);

			Go();
			// With no extra contact, a stroked vault clears 5.50 m.
			Vault(true);
			Assert.True(Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne][3].Success);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void StrokesDownTheScreenSpeedTheRunUpAndRaiseTheJump()
		{
			ToTheBar(PlayerMode.SinglePlayer);
			Go();
			RunUntil(() => Vaulter.PlayerState == PlayerStateEnum.Running);
			// Frames are counted from Running to the 0.6 point of the pole stage.
			int start = Engine.FrameCount;
			ToThePoleAt(0.6f);
			int jogged = Engine.FrameCount - start;
			SwipeUp();
			Assert.Equal(0.75f, Vaulter.DistanceToAlterCurves, 3);
			Land();

			Go();
			RunUntil(() => Vaulter.PlayerState == PlayerStateEnum.Running);
			start = Engine.FrameCount;
			while (!(Vaulter.PlayerState == PlayerStateEnum.RunningPole && Vaulter.PlayerPathTimer >= 0.6f)) StrokeDown();
			int stroked = Engine.FrameCount - start;
			SwipeUp();
			// Stroking must cut those frames to under half the jogged count and raise
			// DistanceToAlterCurves above the jogged 0.75.
			Assert.True(stroked < jogged / 2);
			Assert.True(Vaulter.DistanceToAlterCurves > 2f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void EachLocalPlayerVaultsThreeTimesInTurnThenTheSummaryScoresEachOnHisBestClearance()
		{
			ToTheBar(PlayerMode.MultiplayerLocal);
			for (int round = 1; round <= 3; round++)
			{
				Assert.Equal(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.CurrentPlayer);
				Go();
				// Player one jogs every round and fails; player two jogs in round 1, and in rounds
				// 2 and 3 strokes at the bar raised one step to 5.52 m before player two's round 2
				// vault.
				Vault();
				Assert.Equal(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.CurrentPlayer);
				// The second athlete's object must exist once the turn passes to player two.
				Assert.NotNull(GameObject.Find("PlayerTwo"));
				if (round == 2) Up();
				Go();
				Vault(round != 1);
			}

			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Equal(3, Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count);
			Assert.Equal(3, Scores.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerTwo].Count);
			Assert.Equal(5.52f, Scores.GetHighestHeightForHeat(CurrentPlayerEnum.PlayerTwo), 3);
			Assert.Equal(0, Scores.PlayerOneScoreTotal);
			Assert.Equal(Points(5.52f), Scores.PlayerTwoScoreTotal);
			// Click returns true when the Exit button was hit, and it loads the main menu.
			Assert.True(GameHost.Click("Exit"));
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

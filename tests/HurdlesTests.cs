/*
 * Drives the hurdles event through the host's typed touch and wait commands and checks race
 * timing, pausing, jumps, hurdle contacts, scoring and the saved personal best. Each test starts
 * the host afresh and walks the menus with ChooseHurdles. ToTheLine and Race then take the athlete
 * from the flythrough to the start line and through a whole race, returning the attempt time.
 * Points skips the racing, registering a time directly and forcing the game on to the summary to
 * read its total.
 */
using Common.InGame;
using Host;
using HurdlesEvent;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class HurdlesTests : EngineTest
	{
		/// <summary>
		/// Coordinates run from the top left: StartSwipe drags right, Stroke drags down, and
		/// JumpSwipe drags quickly up and to the right.
		/// </summary>
		private const string StartSwipe = "swipe 100 400 700 400 0.3";
		private const string Stroke = "swipe 500 300 500 600 0.2";
		private const string JumpSwipe = "swipe 400 600 600 300 0.1";

		/// <summary>
		/// These are looked up by tag on every read rather than kept, so they find the objects of
		/// whichever scene is loaded after Exit or Play Again.
		/// </summary>
		private static HurdlesPlayerManager Player { get { return Tagged<HurdlesPlayerManager>("Player"); } }
		private static HurdlesGameManager Game { get { return Tagged<HurdlesGameManager>("Managers"); } }
		private static HurdlesScoreManager Score { get { return Tagged<HurdlesScoreManager>("Managers"); } }

		/// <summary>From the main menu: one player, single event, hurdles, an athlete.</summary>
		private void ChooseHurdles() { ChooseSingleEvent("110m Hurdles", "Hurdles Scene"); }

		private void StartHurdles()
		{
			GameHost.Start();
			ChooseHurdles();
		}

		/// <summary>Through the flythrough and the countdown to the line, where the start is allowed.</summary>
		private void ToTheLine()
		{
			Run("wait 1", "tap 500 400", "wait 2", "tap 500 400");
			// The start swipe only counts from WaitingToStart, so every caller of Race waits here
			// first.
			Until(() => Player.PlayerState == PlayerStateEnum.WaitingToStart);
		}

		/// <summary>Starts, strokes the given number of times and runs to the end of the race.</summary>
		private float Race(int strokes)
		{
			Run(StartSwipe);
			for (int i = 0; i < strokes; i++) Run(Stroke);
			// Even with no strokes the race reaches PostGame, which gives the timing test its
			// baseline.
			Until(() => Game.CurrentGameState == GameState.PostGame);
			return Player.GetAttempt();
		}

		[Fact]
		public void RaceFromTheStartIsTimedScoredKeptAsBestAndShownOnTheNextTry()
		{
			StartHurdles();
			Run("wait 1");
			Assert.Equal(GameState.PreGame, Game.CurrentGameState);
			Run("tap 500 400", "wait 2");
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", Screen());
			Run("tap 500 400", "wait 1");
			Assert.Contains("guitexture Tutorial \"TutorialSwipetoStart\"", Screen());
			// The tap at (27,20) is the pause button; the race clock must stand still for the
			// whole second that follows.
			Run("wait 2.2", StartSwipe, "wait 0.5", "tap 27 20");
			Assert.True(Game.Paused);
			float clock = Player.RaceTime;
			Run("wait 1");
			Assert.Equal(clock, Player.RaceTime);
			// The play button resumes the race.
			Run("tap 514 684");
			Assert.False(Game.Paused);
			// Thirty strokes and five seconds are expected to finish the race in 8 to 20 seconds.
			for (int i = 0; i < 30; i++) Run(Stroke);
			Run("wait 5");
			Assert.Equal(GameState.PostGame, Game.CurrentGameState);
			float time = Player.GetAttempt();
			Assert.InRange(time, 8f, 20f);
			Run("tap 500 400", "wait 0.5");
			Assert.Contains(string.Format("\"Race Time {0:0.00}s\"", time), Screen());
			// The personal best is stored as exactly the attempt's float, not the rounded
			// two-decimal text.
			Assert.Equal(time, SaveLoadManager.LoadPBForEvent(EventEnum.Hurdles));

			Run("click Exit", "wait 0.1");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);

			// After Exit the scene is chosen again from the main menu, and the countdown screen
			// shows the stored best.
			ChooseHurdles();
			Run("wait 1", "tap 500 400", "wait 0.5");
			Assert.Equal(GameState.Countdown, Game.CurrentGameState);
			Assert.Contains(string.Format("\"PB:{0:0.00}s\"", time), Screen());
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", Screen());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TimeRunsFromTheCountdownsEndSoALateStartCostsAndStrokesShortenTheRace()
		{
			StartHurdles();
			// A start swipe made during the countdown only readies the athlete; it does not start
			// the race.
			Run("wait 1", "tap 500 400", "wait 2", "tap 500 400", "wait 1", StartSwipe);
			Assert.Equal(PlayerStateEnum.ReadyToSet, Player.PlayerState);
			Until(() => Player.PlayerState == PlayerStateEnum.WaitingToStart);
			float idle = Race(0);

			Run("wait 0.5", "tap 500 400", "click Play Again");
			ToTheLine();
			Run("wait 1");
			// Waiting one second at the line before the start swipe should cost about that one
			// second.
			float late = Race(0);
			// The second start also lacks the tail of the swipe made in the countdown, which the
			// input manager kept counting towards the first start (four frames).
			Assert.InRange(late - idle, 1f, 1.1f);

			Run("wait 0.5", "tap 500 400", "click Play Again");
			ToTheLine();
			float stroked = Race(20);
			// Twenty strokes should shorten the race by more than five seconds.
			Assert.True(stroked < idle - 5f, stroked + " against " + idle);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void JumpIsTakenOnlyWhileRunningBeforeTheLastTenthAndLandsAgain()
		{
			StartHurdles();
			ToTheLine();
			// A jump straight after the start swipe is ignored while the athlete is still starting
			// to run.
			Run(StartSwipe, JumpSwipe);
			Assert.Equal(PlayerStateEnum.StartingToRun, Player.PlayerState);
			Assert.Equal(PlayerJumpingStateEnum.Running, Player.PlayerJumpingState);

			while (Player.PlayerState != PlayerStateEnum.Running) Run(Stroke);
			for (int i = 0; i < 10; i++) Run(Stroke);
			Run(JumpSwipe);
			// The jump lasts longer than 0.3 s but is over within 1.3 s.
			Assert.Equal(PlayerJumpingStateEnum.Jumping, Player.PlayerJumpingState);
			Run("wait 0.3");
			Assert.Equal(PlayerJumpingStateEnum.Jumping, Player.PlayerJumpingState);
			Run("wait 1");
			Assert.Equal(PlayerJumpingStateEnum.Running, Player.PlayerJumpingState);
			// After landing the stride animation runs on.
			AnimationState stride = ((HurdlesAnimationManager)Player.GetComponentInChildren(typeof(HurdlesAnimationManager))).animation["sprint_loop"];
			float stridePoint = stride.normalizedTime;
			Run("wait 0.1");
			Assert.NotEqual(stridePoint, stride.normalizedTime);

			// Past 0.9 of the path, the jump swipe is ignored.
			Until(() => Player.PlayerPathTimer > 0.9f);
			Run(JumpSwipe);
			Assert.Equal(PlayerJumpingStateEnum.Running, Player.PlayerJumpingState);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void HurdleHitHardByTheAthleteCostsSpeedAndTheHurdleIsStoodUpForTheNextRace()
		{
			StartHurdles();
			ToTheLine();
			Run(StartSwipe);
			for (int i = 0; i < 15; i++) Run(Stroke);
			Until(() => Player.PlayerState == PlayerStateEnum.Running);
			float before = Player.PlayerScore;

			// The engine's contact report from the hurdle's collider: only the athlete's bones
			// count, and only when struck harder than 0.1.
			GameObject hurdle = GameObject.Find("Hurdle1");
			Vector3 stands = hurdle.transform.position;
			// The brush's force has a magnitude of 0.08, under the 0.1 mark; the ball is struck
			// hard but is not named as one of the athlete's bones.
			Collision brush = new Collision { collider = new GameObject("Bip01 L Calf").AddComponent<CapsuleCollider>(), impactForceSum = new Vector3(0f, 0f, 0.08f) };
			Collision ball = new Collision { collider = new GameObject("Ball").AddComponent<SphereCollider>(), impactForceSum = new Vector3(0f, 0f, 0.5f) };
			hurdle.SendMessage("OnCollisionEnter", brush);
			hurdle.SendMessage("OnCollisionEnter", ball);
			Assert.Equal(before, Player.PlayerScore);
			// This force's magnitude is sqrt(0.3² + 0.4²) = 0.5, the exact speed lost.
			Collision hit = new Collision { collider = brush.collider, impactForceSum = new Vector3(0f, 0.3f, 0.4f) };
			hurdle.SendMessage("OnCollisionEnter", hit);
			Assert.Equal(before - 0.5f, Player.PlayerScore, 3);
			hurdle.SendMessage("OnCollisionEnter", hit);
			// A second identical hit is expected to leave the score at exactly 0.3, not at before
			// minus 1.
			Assert.Equal(0.3f, Player.PlayerScore);

			// The hurdle is displaced so the next race can be checked for standing it back where
			// it was, with physics active again.
			hurdle.transform.position += new Vector3(0f, -0.5f, 1f);
			Until(() => Game.CurrentGameState == GameState.PostGame);
			Run("wait 0.5", "tap 500 400", "click Play Again", "wait 1", "tap 500 400");
			Assert.Equal(stands, hurdle.transform.position);
			Assert.False(hurdle.rigidbody.isKinematic);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>Registers the time as the attempt at the start of a race and plays on to the
		/// summary, where the points are counted.</summary>
		private int Points(float time)
		{
			Run("wait 1");
			Score.RegisterNewAttemptSingle(time, CurrentPlayerEnum.PlayerOne);
			Run("tap 500 400", "wait 0.1");
			// Two forced transitions move the game on without a race being run; the tap that
			// follows then reaches the summary.
			Game.TransitionGameState();
			Game.TransitionGameState();
			Run("wait 0.5", "tap 500 400");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			int points = Score.PlayerOneScoreTotal;
			Run("click Play Again");
			return points;
		}

		[Fact]
		public void TimeScoresOnTheEventsCurveAndMedalsGoStrictlyUnderTheirMarks()
		{
			StartHurdles();
			// 12.9 s scores 1121 points, 21.2 s scores 261, and 30 s scores nothing; the best
			// stays 12.9, since slower times do not replace it.
			Assert.Equal(1121, Points(12.9f));
			Assert.Equal(261, Points(21.2f));
			Assert.Equal(0, Points(30f));
			Assert.Equal(12.9f, SaveLoadManager.LoadPBForEvent(EventEnum.Hurdles));

			// Each mark is strict: 11 s is already silver, and 13 s earns no medal.
			Assert.Equal(GameCenterSupport.AchievementEnum.Gold, Score.IsAchievementSingle(10.99f));
			Assert.Equal(GameCenterSupport.AchievementEnum.Silver, Score.IsAchievementSingle(11f));
			Assert.Equal(GameCenterSupport.AchievementEnum.Bronze, Score.IsAchievementSingle(12.99f));
			Assert.Equal(GameCenterSupport.AchievementEnum.None, Score.IsAchievementSingle(13f));
			Assert.Empty(Engine.Exceptions);
		}
	}
}

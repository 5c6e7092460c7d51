/*
 * Plays the discus event through the host's typed commands, from the main menu through three
 * throws to the summary, and checks the thrower's state, the discus position, player one's
 * attempts, the screen and the saved personal best. ToThrowingCircle taps past the flythrough or
 * last result and then the countdown, a spin makes the throw, and WaitForPostGame runs frames
 * until the result. Game, Thrower and Attempts look their objects up on every use, so they follow
 * whichever scene is loaded.
 */
using System.Collections.Generic;
using Common.InGame;
using DiscusEvent;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class DiscusTests : EngineTest
	{
		// Screen points (top-left origin): where a spin starts (in the start area), and release
		// points 200 pixels from the centre of the screen (512, 384); a throw counts when released
		// within 25 degrees of straight up.
		private const string SpinStart = "512 250";
		private const string StraightUp = "512 200";
		/// <summary>
		/// 68 pixels right and 188 up from the centre: atan(68/188) is about 19.9 degrees, inside
		/// the limit.
		/// </summary>
		private const string TwentyDegreesRight = "580 196";
		/// <summary>
		/// 100 pixels left and 173 up: atan(100/173) is about 30 degrees, past the limit, so a
		/// release here is a foul.
		/// </summary>
		private const string ThirtyDegreesLeft = "412 211";

		private static DiscusGameManager Game { get { return Tagged<DiscusGameManager>("Managers"); } }
		private static DiscusPlayerManager Thrower { get { return Tagged<DiscusPlayerManager>("Player"); } }
		/// <summary>
		/// Keyed by attempt number, 1 to 3.
		/// </summary>
		private static Dictionary<int, ValueSuccessAttempt> Attempts { get { return CommonSingletonManager.GetScoreManager().AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne]; } }

		/// <summary>From the program's start: one player, single event, discus, the first athlete.</summary>
		private static void StartDiscus()
		{
			GameHost.Start();
			ChooseSingleEvent("Discus", "Discus Scene");
		}

		/// <summary>From the scene's start or a finished throw: touches past the flythrough or the
		/// result, then past the countdown.</summary>
		private static string ToThrowingCircle()
		{
			// The output is left unchecked so callers can search the screen dump, taken between
			// the two taps, for the countdown's pictures or the PB badge.
			return RunUnchecked("wait 1", "tap 500 500", "wait 0.5", "screen", "tap 500 500", "wait 0.5");
		}

		private static void WaitForPostGame()
		{
			RunUntil(() => Game.CurrentGameState == GameState.PostGame);
		}

		/// <summary>A spin with the finger held still (the spin then creeps on by itself), released
		/// at the given point after the given time.</summary>
		private static void HeldSpin(string release, float seconds)
		{
			// The spin creeps on while the finger is held, so the hold's length alone decides the
			// release: in these tests 16 s lets go early, 18 s gives a counted throw and 22 s
			// spins past the throw.
			Run("hold " + SpinStart + " 0.1", "wait 0.02", "hold " + release + " " + seconds);
		}

		[Fact]
		public void ThrowsAreScoredKeptAsPersonalBestAndSummedUpAfterThreeAttempts()
		{
			StartDiscus();
			string countdown = ToThrowingCircle();
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", countdown);
			Assert.Contains("\"PicturesSlideUpToStart\"", RunUnchecked("screen"));

			EventPlay.Spin(0.1f, StraightUp);
			Assert.Equal(PlayerStateEnum.Throwing, Thrower.PlayerState);
			// The tap at 27 20 pauses and the one at 514 684 resumes; the discus's z staying the
			// same over a further second of frames shows the throw is frozen.
			Run("tap 27 20", "wait 1");
			Assert.True(Game.Paused);
			float frozen = Thrower.DiscusCurrentPosition.position.z;
			Run("wait 1");
			Assert.Equal(frozen, Thrower.DiscusCurrentPosition.position.z);
			Run("tap 514 684", "wait 0.5");
			Assert.False(Game.Paused);
			Assert.True(Thrower.DiscusCurrentPosition.position.z > frozen);
			// The discus is frozen as well after the throw, while it is still in the air.
			Until(() => Thrower.PlayerState == PlayerStateEnum.AfterThrow);
			Run("tap 27 20", "wait 1");
			frozen = Thrower.DiscusCurrentPosition.position.z;
			Run("wait 1");
			Assert.Equal(frozen, Thrower.DiscusCurrentPosition.position.z);
			Run("tap 514 684", "wait 0.5");
			Assert.False(Thrower.DiscusHasLanded);
			WaitForPostGame();
			float brisk = Attempts[1].Value;
			Assert.True(Attempts[1].Success);
			// Counted, 40 to 70 m out, shown to two decimals and saved as the best.
			Assert.InRange(brisk, 40f, 70f);
			Assert.Contains(string.Format("\"{0:0.00}m\"", brisk), RunUnchecked("screen"));
			Assert.Equal(brisk, SaveLoadManager.LoadPBForEvent(EventEnum.Discus));

			string nextTry = ToThrowingCircle();
			Assert.Contains(string.Format("\"PB:{0:0.00}m\"", brisk), nextTry);
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", nextTry);
			HeldSpin(SpinStart, 18f);
			WaitForPostGame();
			Assert.True(Attempts[2].Success);
			// The slow held spin counts but lands at most a quarter as far, so the best stays
			// throw 1.
			Assert.InRange(Attempts[2].Value, 1f, brisk / 4f);

			ToThrowingCircle();
			HeldSpin(SpinStart, 16f);
			WaitForPostGame();
			string summary = RunUnchecked("wait 1", "tap 500 500", "wait 0.5", "screen");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Contains(string.Format("\"Throw 1 - {0:0.00}m\"", brisk), summary);
			Assert.Contains("\"Throw 3 - Foul\"", summary);
			// Score is (int)(12.91 × (best − 4)^1.1); a 50 m best gives 12.91 × 67.46 ≈ 870.9,
			// truncated to 870.
			Assert.Contains("\"Total Score: " + (int)(12.91f * Mathf.Pow(brisk - 4f, 1.1f)) + "\"", summary);
			Assert.Equal(brisk, SaveLoadManager.LoadPBForEvent(EventEnum.Discus));

			RunUnchecked("click Exit", "wait 0.1");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OnlyAReleaseWithin25DegreesOfStraightUpCountsEvenWhenAFoulFliesFarther()
		{
			StartDiscus();
			ToThrowingCircle();
			EventPlay.Spin(0.2f, TwentyDegreesRight);
			WaitForPostGame();
			Assert.Equal(ThrowResult.Success, Thrower.CurrentThrowResult);
			float counted = Attempts[1].Value;

			ToThrowingCircle();
			EventPlay.Spin(0.1f, ThirtyDegreesLeft);
			WaitForPostGame();
			Assert.Equal(ThrowResult.Foul, Thrower.CurrentThrowResult);
			Assert.False(Attempts[2].Success);
			// Throw 2 flies more than 20 m farther yet is a foul: its distance is shown but not
			// kept as the best.
			Assert.True(Attempts[2].Value > counted + 20f);
			Assert.Contains(string.Format("\"{0:0.00}m\"", Attempts[2].Value), RunUnchecked("screen"));
			Assert.Equal(counted, SaveLoadManager.LoadPBForEvent(EventEnum.Discus));

			ToThrowingCircle();
			EventPlay.Spin(0.2f, TwentyDegreesRight);
			WaitForPostGame();
			Run("wait 1", "tap 500 500", "wait 0.5");
			float best = Mathf.Max(counted, Attempts[3].Value);
			// Only counted throws enter the best, so the far foul of throw 2 is left out.
			Assert.Equal((int)(12.91f * Mathf.Pow(best - 4f, 1.1f)), CommonSingletonManager.GetScoreManager().PlayerOneScoreTotal);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void LettingGoBeforeTheThrowOrSpinningPastItIsAFoulWithNoDistanceEvenAfterAGoodThrow()
		{
			StartDiscus();
			ToThrowingCircle();
			HeldSpin(SpinStart, 18f);
			WaitForPostGame();
			Assert.True(Attempts[1].Success);

			ToThrowingCircle();
			HeldSpin(SpinStart, 16f);
			// A 16 s hold lets go before the throw: ThrowEarly with the discus already released, a
			// foul of 0 m.
			Assert.Equal(PlayerStateEnum.ThrowEarly, Thrower.PlayerState);
			Assert.True(Thrower.DiscusHasBeenReleased);
			WaitForPostGame();
			Assert.False(Attempts[2].Success);
			Assert.Equal(0f, Attempts[2].Value);

			ToThrowingCircle();
			HeldSpin(SpinStart, 22f);
			// A 22 s hold spins past the throw without a release: a Late result, also 0 m.
			Assert.Equal(ThrowResult.Late, Thrower.CurrentThrowResult);
			Assert.False(Thrower.DiscusHasBeenReleased);
			WaitForPostGame();
			Assert.False(Attempts[3].Success);
			Assert.Equal(0f, Attempts[3].Value);

			string summary = RunUnchecked("wait 1", "tap 500 500", "wait 0.5", "screen");
			Assert.Contains("\"Throw 2 - Foul\"", summary);
			Assert.Contains("\"Throw 3 - Foul\"", summary);
			Assert.Equal(Attempts[1].Value, SaveLoadManager.LoadPBForEvent(EventEnum.Discus));
			Assert.Empty(Engine.Exceptions);
		}
	}
}

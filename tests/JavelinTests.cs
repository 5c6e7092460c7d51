using System.Collections.Generic;
using Common.InGame;
using Host;
using JavelinEvent;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class JavelinTests : EngineTest
	{
		// Typed touches (top-left origin): a drag to the right starts the run-up, a drag down is a
		// running stroke, a quick drag up and to the right (45 degrees) is the throw.
		private const string StartRunUp = "swipe 100 400 900 400 0.3";
		private const string Stroke = "swipe 500 200 500 600 0.2";
		private const string Flick = "swipe 300 600 700 200 0.1";

		private static JavelinGameManager Game { get { return Tagged<JavelinGameManager>("Managers"); } }
		private static JavelinPlayerManager Thrower { get { return Tagged<JavelinPlayerManager>("Player"); } }
		private static Dictionary<int, ValueSuccessAttempt> Attempts { get { return CommonSingletonManager.GetScoreManager().AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne]; } }

		/// <summary>From the program's start: one player, single event, javelin, the first athlete.</summary>
		private static void StartJavelin()
		{
			GameHost.Start();
			ChooseSingleEvent("Javelin", "Javelin Scene");
		}

		/// <summary>From the flythrough or a finished throw: a touch to go on, then the athlete gets
		/// ready and waits for the start of the run-up.</summary>
		private static string ToRunUp()
		{
			return RunUnchecked("wait 1", "tap 500 400", "wait 2", "screen");
		}

		private static void FlickAt(float runUpTimer)
		{
			RunUntil(() => Thrower.PlayerPathTimer >= runUpTimer);
			Run(Flick);
		}

		private static void WaitForPostGame()
		{
			RunUntil(() => Game.CurrentGameState == GameState.PostGame);
		}

		[Fact]
		public void ThrowsAreMeasuredKeptAsPersonalBestAndScoredAfterThreeAttempts()
		{
			StartJavelin();
			Assert.Contains("guitexture Pictures \"PicturesTouchToContinue\"", RunUnchecked("screen"));
			Assert.Contains("guitexture Pictures \"PicturesSwipeToStart\"", ToRunUp());

			// A brisk run-up: strokes raise the speed, the throw goes in the last part of it.
			Run(StartRunUp);
			for (int i = 0; i < 14; i++) Run(Stroke);
			FlickAt(0.7f);
			Assert.Equal(PlayerStateEnum.ThrowNormal, Thrower.PlayerState);
			Run("wait 1", "tap 27 20", "wait 0.1");
			Assert.True(Game.Paused);
			Vector3 frozen = Thrower.RealJavelinManager.transform.position;
			Run("wait 1");
			Assert.Equal(frozen, Thrower.RealJavelinManager.transform.position);
			Run("tap 514 684", "wait 0.1");
			Assert.False(Game.Paused);
			Assert.True(Thrower.RealJavelinManager.transform.position.z > frozen.z);
			WaitForPostGame();
			float brisk = Attempts[1].Value;
			Assert.True(Attempts[1].Success);
			Assert.True(Thrower.RealJavelinManager.transform.position.y < 0.1f);
			Assert.Equal(Vector3.Distance(GameObject.Find("PlayerEnd").transform.position, Thrower.RealJavelinManager.transform.position), brisk);
			Assert.InRange(brisk, 50f, 70f);
			Assert.Contains(string.Format("\"{0:0.00}m\"", brisk), RunUnchecked("screen"));
			Assert.Equal(brisk, SaveLoadManager.LoadPBForEvent(EventEnum.Javelin));

			// No strokes: the slowest run-up throws much shorter; the best throw stays the PB.
			string nextTry = ToRunUp();
			Assert.Contains(string.Format("\"PB:{0:0.00}m\"", brisk), nextTry);
			Assert.Contains("sprite GUISprite uv(836,549,152,66) frame(250,58,340,72)", nextTry);
			Run(StartRunUp);
			FlickAt(0.7f);
			WaitForPostGame();
			Assert.True(Attempts[2].Success);
			Assert.InRange(Attempts[2].Value, 7f, brisk / 2f);
			Assert.Equal(brisk, SaveLoadManager.LoadPBForEvent(EventEnum.Javelin));

			// No throw at all: the run-up runs out, a late foul.
			ToRunUp();
			Run(StartRunUp);
			WaitForPostGame();
			string summary = RunUnchecked("wait 1", "tap 500 400", "wait 0.5", "screen");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
			Assert.Contains(string.Format("\"Throw 1 - {0:0.00}m\"", brisk), summary);
			Assert.Contains(string.Format("\"Throw 2 - {0:0.00}m\"", Attempts[2].Value), summary);
			Assert.Contains("\"Throw 3 - Foul\"", summary);
			Assert.Contains("\"Total Score: " + (int)(10.14f * Mathf.Pow(brisk - 7f, 1.08f)) + "\"", summary);

			RunUnchecked("click Exit", "wait 0.1");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AThrowTooSoonInTheRunUpIsIgnoredThenAnEarlyFoulAndNoThrowIsALateFoulAllScoringNothing()
		{
			StartJavelin();
			ToRunUp();
			Run(StartRunUp);
			FlickAt(0.3f);
			Assert.Equal(PlayerStateEnum.RunUp, Thrower.PlayerState);
			Assert.False(Thrower.HasThrown);
			FlickAt(0.5f);
			Assert.Equal(PlayerStateEnum.ThrowEarly, Thrower.PlayerState);
			Assert.Equal(0f, Attempts[1].Value);
			Assert.False(Attempts[1].Success);
			// Left alone, the early throw runs on into a failure after the game has moved on; the
			// foul is not recorded a second time.
			RunUntil(() => Thrower.PlayerState == PlayerStateEnum.ThrowFailure);
			Assert.Single(Attempts);

			for (int attempt = 2; attempt <= 3; attempt++)
			{
				RunUntil(() => Game.CurrentGameState == GameState.PostGame || Thrower.PlayerState == PlayerStateEnum.Waiting);
				ToRunUp();
				Run(StartRunUp);
				RunUntil(() => Thrower.PlayerState != PlayerStateEnum.RunUp);
				Assert.Equal(PlayerStateEnum.ThrowLate, Thrower.PlayerState);
				WaitForPostGame();
				Assert.Equal(0f, Attempts[attempt].Value);
				Assert.False(Attempts[attempt].Success);
			}

			string summary = RunUnchecked("wait 1", "tap 500 400", "wait 0.5", "screen");
			Assert.Contains("\"Throw 1 - Foul\"", summary);
			Assert.Contains("\"Throw 3 - Foul\"", summary);
			Assert.Contains("\"Total Score: 0\"", summary);
			Assert.Equal(0f, SaveLoadManager.LoadPBForEvent(EventEnum.Javelin));
			Assert.Empty(Engine.Exceptions);
		}
	}
}

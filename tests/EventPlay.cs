using System;
using System.Collections.Generic;
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;
using Xunit;
using static Games.Tests.EngineTest;

namespace Games.Tests
{
	/// <summary>Turns of the events in the build played as typed commands, for the jobs that span
	/// events (a pentathlon, two players on one device).</summary>
	internal static class EventPlay
	{
		public static IGameManager Game { get { return CommonSingletonManager.GetGameManager(); } }
		public static IScoreManager Score { get { return CommonSingletonManager.GetScoreManager(); } }

		private static T Player<T>() where T : Component { return Tagged<T>("Player"); }

		/// <summary>From the flythrough or the last turn's result, taps on through the countdown
		/// into the turn.</summary>
		public static void ToTurn()
		{
			for (int i = 0; i < 40 && Game.CurrentGameState != GameState.InGame; i++) Run("tap 512 400", "wait 0.3");
			Assert.Equal(GameState.InGame, Game.CurrentGameState);
		}

		/// <summary>From the last turn's result, a tap on to the event's summary.</summary>
		public static void ToSummary()
		{
			Until(() => !Game.JustChangedState);
			Run("tap 512 400");
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
		}

		private static void Strokes(int count) { for (int i = 0; i < count && Game.CurrentGameState == GameState.InGame; i++) Run("swipe 500 200 500 600 0.2"); }

		/// <summary>Once the runner waits at the line, off with the starting swipe and on with strokes.</summary>
		private static void Race(Func<bool> atTheLine, int strokes)
		{
			Until(atTheLine);
			Run("swipe 100 400 700 400 0.3");
			Strokes(strokes);
		}

		/// <summary>One turn of the event, a good one or a poor one, up to its result.</summary>
		public static void Turn(EventEnum e, bool good)
		{
			ToTurn();
			switch (e)
			{
				case EventEnum.HundredMetres:
					Race(() => Player<HundredMetresPlayerManager>().PlayerState == HundredMetresEvent.PlayerStateEnum.WaitingToStart, good ? 200 : 5);
					break;
				case EventEnum.Hurdles:
					Race(() => Player<HurdlesPlayerManager>().PlayerState == HurdlesEvent.PlayerStateEnum.WaitingToStart, good ? 30 : 5);
					break;
				case EventEnum.FifteenHundred:
					Race(() => Player<FifteenHundredPlayerManager>().PlayerState == FifteenHundredEvent.PlayerStateEnum.WaitingToStart, good ? 200 : 0);
					break;
				case EventEnum.Longjump:
					// The run-up sped by strokes, the jump when the jump picture shows; a poor
					// turn runs off the end of the run-up without a jump, a foul.
					Until(() => Player<LongjumpPlayerManager>().PlayerState == LongjumpEvent.PlayerStateEnum.Waiting && !Game.JustChangedState);
					Run("swipe 100 400 700 400 0.3", "wait 1");
					if (good)
					{
						for (int i = 0; i < 50 && !Shown("guitexture Pictures \"PicturesSwipetoJump\""); i++) Strokes(1);
						Run("swipe 300 600 700 200 0.1");
					}
					break;
				case EventEnum.Discus:
					// Quarter turns round the middle of the screen, then the finger held at the
					// release point: brisk turns let go straight up, or slow ones 20 degrees right.
					Spin(good ? 0.1f : 0.2f, good ? "512 200" : "580 196");
					break;
				default:
					throw new ArgumentException("no turn written for " + e);
			}
			Until(() => Game.CurrentGameState == GameState.PostGame);
		}

		/// <summary>A discus spin of quarter turns round the middle of the screen, each swiped in the
		/// given time (three anticlockwise, four clockwise, eight anticlockwise), then the finger
		/// held at the release point until it has spun on into the throw.</summary>
		public static void Spin(float quarterSeconds, string release)
		{
			string[] round = { "512 184", "712 384", "512 584", "312 384" };
			List<string> lines = new List<string> { "hold 512 250 0.1" };
			int at = 0;
			foreach (int turns in new[] { -3, 4, -8 })
				for (int i = 0; i < Math.Abs(turns); i++)
				{
					int next = (at + (turns < 0 ? 3 : 1)) % 4;
					lines.Add("swipe " + round[at] + " " + round[next] + " " + quarterSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
					lines.Add("wait 0.02");
					at = next;
				}
			lines.Add("hold " + release + " 4.2");
			Run(lines.ToArray());
		}
	}
}

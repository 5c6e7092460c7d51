using System;
using System.Linq;
using Common.InGame;
using Host;
using JavelinEvent;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class JavelinTests : EngineTest
	{
		static JavelinGameManager gm; static JavelinPlayerManager pm;
		static void S(string m) { Console.WriteLine("== " + m + ": " + gm.CurrentGameState + " " + pm.PlayerState + " t=" + pm.PlayerPathTimer.ToString("0.00") + " " + pm.DistanceAttemptString); }
		static void Until(Func<bool> c, float max = 20) { for (float t = 0; t < max && !c(); t += 0.1f) GameHost.Wait(0.1f); }
		static void Screen() { foreach (var l in GameHost.ScreenLines()) Console.WriteLine("   " + l); }
		[Fact]
		public void Scratch()
		{
			GameHost.Start();
			GameModeSingleton.Instance.CurrentEvent = EventEnum.Javelin;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = PlayerMode.SinglePlayer;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Pectorius, "Pec");
			Engine.LoadLevelNow("Javelin Scene");
			GameHost.Wait(1);
			gm = (JavelinGameManager)UnityEngine.Object.FindObjectOfType(typeof(JavelinGameManager));
			pm = (JavelinPlayerManager)UnityEngine.Object.FindObjectOfType(typeof(JavelinPlayerManager));
			S("pregame"); Screen();
			GameHost.Tap(500, 400);
			GameHost.Wait(2);
			S("waiting"); Screen();
			GameHost.Swipe(100, 400, 900, 400, 0.3f);
			S("run");
			// no strokes: throw at 0.75
			Until(() => pm.PlayerPathTimer >= 0.75f);
			GameHost.Swipe(300, 600, 700, 200, 0.1f);
			S("thrown");
			Until(() => gm.CurrentGameState != GameState.InGame);
			GameHost.Wait(0.6f);
			S("post"); Screen();
			GameHost.Tap(500, 400);
			GameHost.Wait(2);
			S("attempt2 waiting"); Screen();
			GameHost.Tap(27, 20);
			S("paused"); Screen();
			GameHost.Tap(514, 684);
			S("resumed"); Screen();
			Until(() => pm.PlayerState == PlayerStateEnum.Waiting); GameHost.Wait(0.6f);
			GameHost.Swipe(100, 400, 900, 400, 0.3f);
			Until(() => pm.PlayerPathTimer >= 0.5f);
			GameHost.Swipe(300, 600, 700, 200, 0.1f);
			S("early");
			GameHost.Wait(1.5f);
			S("early later");
			GameHost.Tap(500, 400);
			GameHost.Wait(2);
			S("attempt3 waiting"); Screen();
			GameHost.Swipe(100, 400, 900, 400, 0.3f);
			Until(() => pm.PlayerState != PlayerStateEnum.RunUp);
			S("late");
			Until(() => gm.CurrentGameState != GameState.InGame);
			GameHost.Wait(0.6f);
			S("post3"); Screen();
			GameHost.Tap(500, 400);
			GameHost.Wait(0.5f);
			S("summary"); Screen();
			GameHost.Click("Exit"); GameHost.Wait(0.1f);
			Console.WriteLine("LEVEL " + Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

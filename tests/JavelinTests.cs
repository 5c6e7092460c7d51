using System;
using System.Linq;
using Common.InGame;
using Host;
using JavelinEvent;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Games.Tests
{
	public class JavelinTests : EngineTest
	{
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
			var gm = (JavelinGameManager)UnityEngine.Object.FindObjectOfType(typeof(JavelinGameManager));
			var pm = (JavelinPlayerManager)UnityEngine.Object.FindObjectOfType(typeof(JavelinPlayerManager));
			Console.WriteLine("STATE " + gm.CurrentGameState);
			GameHost.Tap(500, 400);
			GameHost.Wait(2);
			Console.WriteLine("STATE " + gm.CurrentGameState + " " + pm.PlayerState);
			GameHost.Swipe(100, 400, 900, 400, 0.3f);
			Console.WriteLine("STATE " + gm.CurrentGameState + " " + pm.PlayerState);
			for (int i = 0; i < 40 && pm.PlayerPathTimer < 0.75f; i++) { GameHost.Swipe(500, 200, 500, 600, 0.2f); Console.WriteLine("t " + pm.PlayerPathTimer + " s " + JavelinPlayerStatManager.Instance.ScoreTotal); }
			GameHost.Swipe(300, 600, 700, 200, 0.1f);
			Console.WriteLine("STATE " + gm.CurrentGameState + " " + pm.PlayerState);
			for (int i = 0; i < 20; i++) { GameHost.Wait(0.5f); Console.WriteLine("STATE " + gm.CurrentGameState + " " + pm.PlayerState + " " + (pm.RealJavelinManager == null ? "" : pm.RealJavelinManager.transform.position.ToString()) + " " + pm.DistanceAttemptString); }
			foreach (var l in GameHost.ScreenLines()) Console.WriteLine(l);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Common.InGame;
using FourHundredEvent;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Games.Tests
{
	public class FourHundredTests : EngineTest
	{
		private readonly ITestOutputHelper output;
		public FourHundredTests(ITestOutputHelper output) { this.output = output; }

		private static GameState State
		{
			get { return ((GameManagerBase)CommonSingletonManager.GetGameManager()).CurrentGameState; }
		}

		private static IFourHundredPlayerManager Runner { get { return SingletonManager.GetPlayerManager(); } }

		[Fact]
		public void Explore()
		{
			GameHost.Start();
			GameModeSingleton.Instance.CurrentEvent = EventEnum.FourHundredMetres;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = PlayerMode.SinglePlayer;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Brutus, "Brutus");
			Engine.LoadLevelNow("Four Hundred Scene");
			StringWriter w = new StringWriter();
			for (int i = 0; i < 40; i++)
			{
				GameHost.Wait(0.5f);
				w.WriteLine("t=" + Time.time + " " + State + " " + Runner.PlayerState);
				if (State == GameState.PreGame || State == GameState.Countdown || State == GameState.PostGame) GameHost.Tap(500, 400);
				if (Runner.PlayerState == PlayerStateEnum.WaitingToStart) GameHost.Swipe(100, 400, 700, 400, 0.2f);
				if (Runner.PlayerState == PlayerStateEnum.StartingToRun || Runner.PlayerState == PlayerStateEnum.Running) for (int k = 0; k < 5; k++) GameHost.Swipe(500, 200, 500, 500, 0.1f);
			}
			foreach (string s in GameHost.ScreenLines()) w.WriteLine(s);
			output.WriteLine(w.ToString());
			Assert.Empty(Engine.Exceptions);
		}
	}
}

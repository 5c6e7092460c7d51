using System;
using System.IO;
using System.Linq;
using Common.InGame;
using Host;
using HurdlesEvent;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class HurdlesTests : EngineTest
	{
		static void StartHurdles()
		{
			GameHost.Start();
			GameModeSingleton.Instance.CurrentEvent = EventEnum.Hurdles;
			GameModeSingleton.Instance.CurrentGameMode = GameMode.SingleEvent;
			GameModeSingleton.Instance.CurrentPlayerMode = PlayerMode.SinglePlayer;
			GameModeSingleton.Instance.PlayerOneStats = new CharacterStatistics(CharacterModel.Pectorius, "P");
			Engine.LoadLevelNow("Hurdles Scene");
		}

		static void Say(string l) { Console.WriteLine(">>> " + l); GameHost.Run(l, Console.Out); }

		[Fact]
		public void Explore()
		{
			StartHurdles();
			foreach (string l in File.ReadAllLines("/tmp/hx/cmds.txt")) Say(l);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

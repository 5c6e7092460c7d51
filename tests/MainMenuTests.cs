using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class MainMenuTests : EngineTest
	{
		private static void Click(string text) { Assert.True(GameHost.Click(text), "nothing drawn with the text " + text); }

		private static bool Drawn(string text) { return GUI.Drawn.Any(r => r.Text == text); }

		[Fact]
		public void NewGameSingleEventChoosesTheEventAndTheAthleteAndLoadsTheEventScene()
		{
			GameHost.Start();
			Engine.Scenes["Javelin Scene"] = () => { };
			Click("New Game");
			Click("1 Player");
			Click("Single Event");
			Click("Javelin");
			GameHost.Tap(946, 390);
			Click("iPad_05_Dashydakis");
			Assert.Equal("Javelin Scene", Engine.LoadedLevel);
			Assert.Equal(EventEnum.Javelin, GameModeSingleton.Instance.CurrentEvent);
			Assert.Equal(GameMode.SingleEvent, GameModeSingleton.Instance.CurrentGameMode);
			Assert.Equal(CharacterModel.Chick1, GameModeSingleton.Instance.PlayerOneStats.Model);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

/*
 * Drives the main menu through the host by clicks and screen taps, and checks both what is drawn
 * and the state the choices leave in GameModeSingleton and GameOptionsSingleton. Each test starts
 * the game with GameHost.Start and follows one path: single event, pentathlon, training, options,
 * high scores, leaderboard calls, credits and a carried-back error. Options and high scores are
 * checked across runs, because what the menu writes must still be there after a quit and a new
 * start.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class MainMenuTests : EngineTest
	{
		/// <summary>
		/// A tap at a fixed screen point; every test here uses it to go back one screen.
		/// </summary>
		private static void Back() { GameHost.Tap(79, 687); }

		[Fact]
		public void NewGameSingleEventChoosesTheEventAndTheAthleteAndLoadsTheEventScene()
		{
			GameHost.Start();
			// An empty body under the scene's name lets the load finish, so the choice shows in
			// Engine.LoadedLevel.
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

		[Fact]
		public void PentathlonForTwoPlayersTakesFiveEventsInOrderAndAnAthleteForEachPlayer()
		{
			GameHost.Start();
			Engine.Scenes["Discus Scene"] = () => { };
			Click("New Game");
			Click("2 Player");
			Click("Pentathlon");
			// Five events fill the pentathlon, so the sixth pick, High Jump, is drawn as off and
			// is not added.
			foreach (string e in new[] { "Discus", "100m", "Javelin", "Shot Put", "Pole Vault" }) Click(e);
			Click("High Jump");
			Assert.True(Drawn("High Jump [off]"));
			Click("Continue");
			Assert.True(Drawn("Player One"));
			Click("iPad_05_Pectorius");
			Assert.True(Drawn("Player Two"));
			GameHost.Tap(946, 390);
			GameHost.Tap(946, 390);
			Click("iPad_05_Thickilakis");
			Assert.Equal("Discus Scene", Engine.LoadedLevel);
			// EventList keeps the order of the clicks, not the order of the buttons on the screen.
			Assert.Equal(new[] { EventEnum.Discus, EventEnum.HundredMetres, EventEnum.Javelin, EventEnum.Shotput, EventEnum.Polevault }, GameModeSingleton.Instance.EventList);
			Assert.Equal(GameMode.Pentathlon, GameModeSingleton.Instance.CurrentGameMode);
			Assert.Equal(CharacterModel.Pectorius, GameModeSingleton.Instance.PlayerOneStats.Model);
			Assert.Equal(CharacterModel.Grandpa, GameModeSingleton.Instance.PlayerTwoStats.Model);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TrainingPicksAnEventInTrainingModeAndGoesBackToTheMainMenu()
		{
			GameHost.Start();
			Click("New Game");
			Click("1 Player");
			Click("Training");
			Assert.True(Drawn("Training"));
			Back();
			Assert.True(Drawn("Credits"));
			Click("New Game");
			Click("1 Player");
			Click("Training");
			Click("High Jump");
			Click("iPad_05_Pectorius");
			Assert.Equal(GameMode.Training, GameModeSingleton.Instance.CurrentGameMode);
			Assert.Equal(EventEnum.Highjump, GameModeSingleton.Instance.CurrentEvent);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OptionsAreKeptForTheNextRun()
		{
			GameHost.Start();
			Click("Options");
			Click("Off");
			GameHost.Tap(270, 135);
			GameHost.Tap(270, 205);
			GameHost.Tap(640, 278);
			// The lower half of the sound volume slider takes a touch too.
			GameHost.Tap(390, 150);
			Back();
			// A quit, then a new run: the values read below can only come from what the options
			// screen saved.
			GameHost.Run("quit", TextWriter.Null);
			NewRun();
			GameHost.Start();
			GameOptionsSingleton o = GameOptionsSingleton.Instance;
			// Tutorials, sound and music must all read off after the restart.
			Assert.Equal(new object[] { false, false, false }, new object[] { o.TutorialsOn, o.SoundEnabled, o.MusicEnabled });
			// The slider tap set the music volume to 0.49, and the sound volume stays at 0.5; both
			// are compared to two decimal places.
			Assert.Equal(0.49f, o.MusicVolume, 2);
			Assert.Equal(0.5f, o.SoundVolume, 2);
			Click("Options");
			Assert.True(Drawn("Off [on]"));
			Assert.Contains(GameHost.ScreenLines(), l => l.StartsWith("slider [505,250 275x56] \"0.49\""));
			Assert.Contains(GameHost.ScreenLines(), l => l.StartsWith("sprite GUISpriteToggleButton uv(100,200,40,40) selected"));
		}

		[Fact]
		public void HighScoresListTheKeptScoresPerEventAndThePentathlonAndNothingWhenEmpty()
		{
			// Each prefs line is key, type and value, split by tabs: one kept Discus score with
			// its text, and one pentathlon total.
			File.WriteAllText(PrefsFile, "Discus - 0 - TotalScore\tint\t5512\nDiscus - 0 - ScoreString\tstring\t55.12m\n"
				+ "Pentathlon 0 -  - TotalScore\tint\t3120\nPentathlon 0 - EventString\tstring\tDISCUS \n");
			GameHost.Start();
			Click("High Scores");
			Click("Single Events");
			Assert.True(Drawn("HIGH JUMP"));
			// Rows in CreditsFontStyle are score rows, and the first event page has no kept
			// scores, so none are drawn.
			Assert.DoesNotContain(GUI.Drawn, r => r.Style == "CreditsFontStyle");
			// This tap moves to the next event's page, which is the Discus page with the one kept
			// score.
			GameHost.Tap(946, 390);
			Assert.True(Drawn("DISCUS") && Drawn(" 1st: 5512  - 55.12m"));
			Back();
			Click("Pentathlon");
			Assert.True(Drawn(" 1st: 3120"));
			Back();
			Back();
			Assert.True(Drawn("Credits"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AchievementsAndHighScoresAskTheLeaderboardServiceToShow()
		{
			// The leaderboard calls show up only as console lines, so output is caught here and
			// restored in finally even when a click throws.
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				GameHost.Start();
				Click("Achievements");
				Assert.True(Drawn("Credits"));
				Click("High Scores");
			}
			finally { Console.SetOut(console); }
			Assert.Contains("GameCenter: showAchievements", output.ToString());
			Assert.Contains("GameCenter: showLeaderboardWithTimeScope AllTime", output.ToString());
		}

		[Fact]
		public void CreditsHoldThenScrollAndGoBack()
		{
			GameHost.Start();
			Click("Credits");
			GUIRecord credits = GUI.Drawn.Single(r => r.Text.Contains("Game Designer"));
			// The credits first stand at y 192; after 3 seconds of frames they have moved up to
			// between 150 and 160.
			Assert.Equal(192f, credits.Rect.y);
			GameHost.Wait(3f);
			Assert.InRange(GUI.Drawn.Single(r => r.Text.Contains("Game Designer")).Rect.y, 150f, 160f);
			Back();
			Assert.True(Drawn("New Game"));
		}

		[Fact]
		public void AnErrorCarriedBackToTheMenuIsShownOnceThenTheMenu()
		{
			// Both fields are set before Start, so the menu opens on the error; going back clears
			// ReturnToErrorScreen so the error shows only once.
			GameModeSingleton.Instance.ErrorMessageToShow = "Disconnected from other player.";
			GameModeSingleton.Instance.ReturnToErrorScreen = true;
			GameHost.Start();
			Assert.True(Drawn("Disconnected from other player."));
			Back();
			Assert.True(Drawn("New Game"));
			Assert.False(GameModeSingleton.Instance.ReturnToErrorScreen);
		}
	}
}

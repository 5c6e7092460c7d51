/*
 * These tests start the program, choose an event through the menu's buttons and play it with
 * scripted touches. Each then quits in the middle of the event, starts a new run, loads the game
 * from the New Game screen and checks that the scene, player mode, athletes, attempts, whose turn
 * it is and pentathlon points came back. Play then goes on to the summary. The static properties
 * are looked up again on each read, so after QuitAndLoad they give the reloaded run's objects and
 * not ones held from before the quit. Every test ends by asserting that the engine logged no
 * exceptions.
 */
using System.Collections.Generic;
using Common.InGame;
using Common.InGameInterfaces;
using Host;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	/// <summary>A game left mid-event (the program quit) is saved, and the next run of the program
	/// loads it from the main menu's New Game screen.</summary>
	public class SaveGameTests : EngineTest
	{
		/// <summary>
		/// Found by type on every read. QuitAndLoad tests it against null before reading its state.
		/// </summary>
		private static GameManagerBase Game { get { return FindOfType<GameManagerBase>(); } }
		private static IScoreManager Score { get { return CommonSingletonManager.GetScoreManager(); } }
		private static GameModeSingleton Mode { get { return GameModeSingleton.Instance; } }
		/// <summary>
		/// Attempts are keyed by attempt number from 1, so [1] is a player's first try.
		/// </summary>
		private static Dictionary<int, ValueSuccessAttempt> Attempts(CurrentPlayerEnum player) { return Score.AttemptsDictionaryMulti[player]; }

		/// <summary>From the start of the program through the menu's buttons.</summary>
		private static void FromTheMenu(params string[] buttons)
		{
			GameHost.Start();
			foreach (string button in buttons) Click(button);
		}

		/// <summary>Quits and starts the program again, on to the New Game screen.</summary>
		private static void QuitToNewGame()
		{
			// The save has to outlast both the quit and NewRun for the New Game screen to offer
			// Load Game afterwards.
			Run("quit");
			NewRun();
			FromTheMenu("New Game");
		}

		/// <summary>Quits, starts the program again and loads the saved game.</summary>
		private static void QuitAndLoad()
		{
			QuitToNewGame();
			Click("Load Game");
			// The null check comes first and short-circuits, so the state is read only once the
			// loaded level has its manager.
			Until(() => Game != null && Game.CurrentGameState == GameState.PreGame);
		}

		/// <summary>Touches on from the flythrough or the last result to the athlete's turn.</summary>
		private static void ToTheTurn()
		{
			// PreGame is the flythrough before the first attempt and PostGame is a shown result.
			// Waiting for JustChangedState to clear comes before the tap that leads into the
			// countdown.
			Until(() => !Game.JustChangedState && (Game.CurrentGameState == GameState.PreGame || Game.CurrentGameState == GameState.PostGame));
			GameHost.Tap(500, 400);
			Until(() => Game.CurrentGameState == GameState.Countdown && !Game.JustChangedState);
			// The InGame assertion just after the second tap shows that the tap alone starts the
			// turn.
			GameHost.Wait(2);
			GameHost.Tap(500, 400);
			Assert.Equal(GameState.InGame, Game.CurrentGameState);
			Until(() => !Game.JustChangedState);
		}

		private static void ToTheSummary()
		{
			// The tap reaches EventSummary only after the last attempt. Had an attempt remained,
			// the assertion would fail.
			Until(() => Game.CurrentGameState == GameState.PostGame && !Game.JustChangedState);
			GameHost.Tap(500, 400);
			Assert.Equal(GameState.EventSummary, Game.CurrentGameState);
		}

		/// <summary>A long jump run-up without a jump: a foul.</summary>
		private static void RunThrough()
		{
			// A flat left-to-right swipe is the run-up with no jump gesture, which the summary
			// records as a foul.
			Run("swipe 100 400 700 400 0.3");
			Until(() => Game.CurrentGameState == GameState.PostGame);
		}

		/// <summary>A held discus spin released as it comes round (18 s: a throw) or early (16 s: a
		/// foul).</summary>
		private static void Throw(float seconds)
		{
			Run("hold 512 250 0.1", "wait 0.02", "hold 512 250 " + seconds);
			Until(() => Game.CurrentGameState == GameState.PostGame);
		}

		/// <summary>The 1500m jogged from the gun to the line.</summary>
		private static void Jog()
		{
			Run("swipe 100 400 700 400 0.3", "wait 3", "swipe 100 400 700 400 0.3");
			Until(() => Game.CurrentGameState == GameState.PostGame);
		}

		[Fact]
		public void TheJobThroughTheHost()
		{
			FromTheMenu("New Game");
			// Nothing has been saved yet in this run's store, so Load Game is absent.
			Assert.DoesNotContain("\"Load Game\"", RunUnchecked("screen"));
			// The athlete chosen here comes back after the reload as CharacterModel.Chick1.
			RunUnchecked("click 1 Player", "click Single Event", "click Long Jump", "tap 946 390", "click iPad_05_Dashydakis");
			Assert.Equal("Longjump Scene", Engine.LoadedLevel);

			// A jump, then the program quit on the runway before the second.
			ToTheTurn();
			Run("swipe 100 400 700 400 0.3", "wait 1");
			// Swipes down repeatedly, at most 60 times, until the screen shows the swipe-to-jump
			// picture. The diagonal swipe that follows is the jump.
			for (int i = 0; i < 60 && !RunUnchecked("screen").Contains("\"PicturesSwipetoJump\""); i++) Run("swipe 500 200 500 600 0.2");
			Run("swipe 300 600 700 200 0.1");
			Until(() => Game.CurrentGameState == GameState.PostGame);
			ValueSuccessAttempt jump = Attempts(CurrentPlayerEnum.PlayerOne)[1];
			Assert.True(jump.Success);
			// Formatted to two decimals, to match the summary's "Jump 1 - " line.
			string distance = string.Format("{0:0.00}m", jump.Value);
			// This leads into the second attempt's turn, where the program quits.
			ToTheTurn();
			Assert.Empty(Engine.Exceptions);

			QuitAndLoad();
			Assert.Equal("Longjump Scene", Engine.LoadedLevel);
			Assert.Equal(CharacterModel.Chick1, Mode.PlayerOneStats.Model);
			Assert.Equal(PlayerMode.SinglePlayer, Mode.CurrentPlayerMode);
			// Only the first jump is restored. The unfinished second leaves no entry.
			Assert.Equal(new[] { 1 }, Attempts(CurrentPlayerEnum.PlayerOne).Keys);
			Assert.Equal(jump.Value, Attempts(CurrentPlayerEnum.PlayerOne)[1].Value);

			// The second and third jumps, then the summary with all three.
			ToTheTurn();
			RunThrough();
			ToTheTurn();
			RunThrough();
			ToTheSummary();
			string summary = RunUnchecked("screen");
			int total = Score.PlayerOneScoreTotal;
			Assert.True(total > 0);
			// One kept distance, two fouls from RunThrough, and the total.
			foreach (string line in new[] { "Jump 1 - " + distance, "Jump 2 - Foul", "Jump 3 - Foul", "Total Score: " + total })
				Assert.Contains("\"" + line + "\"", summary);
			RunUnchecked("click Exit");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			// Exiting records the event's score. With this run's only long jump result, it is
			// entry 0 of the table.
			Assert.Equal(total, SaveLoadManager.GetScoresForEvent(EventEnum.Longjump)[0].TotalScore);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OnlyAGameWithATurnStillToPlayIsSavedAndOnlyASavedGameIsOffered()
		{
			// Leaving from the menu saves nothing.
			FromTheMenu("New Game");
			// The quit comes before any event is chosen.
			QuitToNewGame();
			Assert.DoesNotContain("\"Load Game\"", RunUnchecked("screen"));

			// Nor does leaving a single player's event after its last turn.
			RunUnchecked("click 1 Player", "click Single Event", "click 1500m", "click iPad_05_Pectorius");
			ToTheTurn();
			// A single-player 1500m has one turn, so once it is jogged and summarised nothing is
			// left to save.
			Jog();
			ToTheSummary();
			QuitToNewGame();
			Assert.DoesNotContain("\"Load Game\"", RunUnchecked("screen"));

			// Leaving before the line does.
			RunUnchecked("click 1 Player", "click Single Event", "click 1500m", "click iPad_05_Pectorius");
			ToTheTurn();
			QuitToNewGame();
			// The quit fell inside the only turn, so this time the game was saved.
			Assert.Contains("\"Load Game\"", RunUnchecked("screen"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ARaceLeftBeforeTheLineIsRunAgainFromTheStartAndItsTimeKept()
		{
			FromTheMenu("New Game", "1 Player", "Single Event", "1500m", "iPad_05_Pectorius");
			ToTheTurn();
			// The wait leaves the runner mid-race, and the next assertion checks that the state is
			// still InGame when the program quits.
			Run("swipe 100 400 700 400 0.3", "wait 3", "swipe 100 400 700 400 0.3", "wait 20");
			Assert.Equal(GameState.InGame, Game.CurrentGameState);

			QuitAndLoad();
			Assert.Equal("Fifteen Hundred Scene", Engine.LoadedLevel);
			ToTheTurn();
			Jog();
			ToTheSummary();
			float time = Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne];
			Assert.InRange(time, 80f, 90f);
			Assert.Contains(string.Format("\"Race Time {0:0.00}s\"", time), RunUnchecked("screen"));
			Assert.Equal(time, SaveLoadManager.LoadPBForEvent(EventEnum.FifteenHundred));
			// One table entry: the abandoned race added no score of its own.
			Assert.Single(SaveLoadManager.GetScoresForEvent(EventEnum.FifteenHundred));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TwoPlayersComeBackWithTheirAthletesAndThrowsAndTheTurnGoesToTheOneWhoseItIs()
		{
			FromTheMenu("New Game", "2 Player", "Single Event", "Discus", "iPad_05_Pectorius");
			RunUnchecked("tap 946 390", "click iPad_05_Dashydakis");
			ToTheTurn();
			Throw(18f);
			ToTheTurn();
			Throw(16f);
			ToTheTurn();
			// So far: player one's first throw is good (18 s), player two's first is a foul (16 s)
			// and player one's second is good. These are the values checked after the reload.
			Throw(18f);
			// Left after player one's second throw: the next turn is player two's.
			Assert.Equal(CurrentPlayerEnum.PlayerOne, Game.CurrentPlayer);
			float first = Attempts(CurrentPlayerEnum.PlayerOne)[1].Value;

			QuitAndLoad();
			Assert.Equal("Discus Scene", Engine.LoadedLevel);
			Assert.Equal(PlayerMode.MultiplayerLocal, Mode.CurrentPlayerMode);
			Assert.Equal(CharacterModel.Pectorius, Mode.PlayerOneStats.Model);
			Assert.Equal(CharacterModel.Chick1, Mode.PlayerTwoStats.Model);
			Assert.Equal(CurrentPlayerEnum.PlayerTwo, Game.CurrentPlayer);
			Assert.Equal(first, Attempts(CurrentPlayerEnum.PlayerOne)[1].Value);
			Assert.True(Attempts(CurrentPlayerEnum.PlayerOne)[2].Success);
			Assert.False(Attempts(CurrentPlayerEnum.PlayerTwo)[1].Success);

			// Player two's second throw, then the third round of both.
			ToTheTurn();
			Throw(18f);
			Assert.True(Attempts(CurrentPlayerEnum.PlayerTwo)[2].Success);
			// Third round: each player's turn comes in order, and each throw is a foul.
			foreach (CurrentPlayerEnum player in new[] { CurrentPlayerEnum.PlayerOne, CurrentPlayerEnum.PlayerTwo })
			{
				ToTheTurn();
				Assert.Equal(player, Game.CurrentPlayer);
				Throw(16f);
			}
			ToTheSummary();
			Assert.Equal(3, Attempts(CurrentPlayerEnum.PlayerOne).Count);
			Assert.Equal(3, Attempts(CurrentPlayerEnum.PlayerTwo).Count);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void APentathlonComesBackAtItsEventWithThePointsSoFarAndGoesOnToTheNextEvent()
		{
			// The pentathlon's events are clicked in order: 1500m, Long Jump, Discus, 100m, 400m.
			// Then Continue and an athlete.
			FromTheMenu("New Game", "1 Player", "Pentathlon", "1500m", "Long Jump", "Discus", "100m", "400m", "Continue", "iPad_05_Pectorius");
			ToTheTurn();
			Jog();
			ToTheSummary();
			// The 1500m points become the first entry of PentathlonScoresPlayerOne, as the
			// assertion after the reload checks.
			int points = Score.PlayerOneScoreTotal;
			RunUnchecked("click Continue", "click Next Event", "wait 0.1");
			Assert.Equal("Longjump Scene", Engine.LoadedLevel);
			ToTheTurn();
			RunThrough();
			// The program quits at the second long jump attempt's turn, with one foul kept.
			ToTheTurn();

			QuitAndLoad();
			Assert.Equal("Longjump Scene", Engine.LoadedLevel);
			Assert.Equal(GameMode.Pentathlon, Mode.CurrentGameMode);
			Assert.Equal(new List<float> { points }, Mode.PentathlonScoresPlayerOne);
			Assert.Single(Attempts(CurrentPlayerEnum.PlayerOne));

			ToTheTurn();
			RunThrough();
			ToTheTurn();
			RunThrough();
			ToTheSummary();
			RunUnchecked("click Continue");
			// The standings text: 1500m points, 0 for three long jump fouls, dashes for the three
			// events not yet played, then the total, which equals the 1500m points.
			Assert.Contains("\"Player 1\n" + points + "\n0\n-\n-\n-\n" + points + "\"", RunUnchecked("screen"));
			RunUnchecked("click Next Event", "wait 0.1");
			Assert.Equal("Discus Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void EachOfTwoPlayersGetsBackTheirOwnPentathlonPoints()
		{
			GameHost.Start();
			// The menu is bypassed: the mode, players, event list and one first-event score per
			// player are set directly.
			Mode.CurrentGameMode = GameMode.Pentathlon;
			Mode.CurrentPlayerMode = PlayerMode.MultiplayerLocal;
			Mode.EventList = new List<EventEnum> { EventEnum.FifteenHundred, EventEnum.Longjump, EventEnum.Discus, EventEnum.HundredMetres, EventEnum.Hurdles };
			Mode.SetUpForPentathlon();
			Mode.PlayerOneStats = new CharacterStatistics(CharacterModel.Brutus, "Brutus");
			Mode.PlayerTwoStats = new CharacterStatistics(CharacterModel.Chick2, "Chick");
			Mode.PentathlonScoresPlayerOne.Add(2385f);
			Mode.PentathlonScoresPlayerTwo.Add(1900f);
			// Moves from the 1500m to the second event in the list, the long jump, as the
			// assertion after the reload checks.
			Mode.MoveToNextEvent();
			GameHost.Frames(1);
			Until(() => Game.CurrentGameState == GameState.PreGame);

			QuitAndLoad();
			Assert.Equal("Longjump Scene", Engine.LoadedLevel);
			Assert.Equal(new List<float> { 2385f }, Mode.PentathlonScoresPlayerOne);
			Assert.Equal(new List<float> { 1900f }, Mode.PentathlonScoresPlayerTwo);
			Assert.Equal(CharacterModel.Chick2, Mode.PlayerTwoStats.Model);
			Assert.Empty(Engine.Exceptions);
		}
	}
}

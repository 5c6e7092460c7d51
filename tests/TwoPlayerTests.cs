/*
 * Plays two-player single events from the main menu. Turn, Shown, Drawn, ToTurn and ToSummary come
 * from EventPlay through the static import. The discus test checks the athlete each player picks,
 * alternating turns, per-player attempt counts and the two-column summary. The hurdles test checks
 * that each new game starts again with player one: after Play Again, and after leaving from the
 * menu during player two's turn. Both tests end on an empty exception list.
 */
using System.Linq;
using Common.InGame;
using Host;
using UnityEngine;
using Xunit;
using static Games.Tests.EventPlay;

namespace Games.Tests
{
	public class TwoPlayerTests : EngineTest
	{
		/// <summary>
		/// Starts from the main menu and reaches that player count's athlete choice for the event.
		/// </summary>
		private static void Choose(string players, string eventButton)
		{
			Run("click New Game", "click " + players, "click Single Event", "click " + eventButton);
		}

		[Fact]
		public void BothPlayersChooseAnAthleteThenThrowInTurnAndTheSummaryShowsBothAndTheBetter()
		{
			GameHost.Start();
			Choose("2 Player", "Discus");
			Assert.True(Drawn("Player One"));
			Click("iPad_05_Pectorius");
			Assert.True(Drawn("Player Two"));
			// Player two's pick comes back as CharacterModel.Chick1.
			Run("tap 946 390", "click iPad_05_Dashydakis");
			Assert.Equal("Discus Scene", Engine.LoadedLevel);
			Assert.Equal(CharacterModel.Pectorius, GameModeSingleton.Instance.PlayerOneStats.Model);
			Assert.Equal(CharacterModel.Chick1, GameModeSingleton.Instance.PlayerTwoStats.Model);

			// Three rounds, player one then player two; each throw is kept under its thrower's
			// attempt number, and the result names whose throw it was.
			for (int round = 1; round <= 3; round++)
				foreach (CurrentPlayerEnum player in new[] { CurrentPlayerEnum.PlayerOne, CurrentPlayerEnum.PlayerTwo })
				{
					// The second argument is true on player one's turns.
					Turn(EventEnum.Discus, player == CurrentPlayerEnum.PlayerOne);
					Assert.True(Shown(player == CurrentPlayerEnum.PlayerOne ? "label [914,-3 50x15] \"PLAYER 1\"" : "label [914,-3 50x15] \"PLAYER 2\""));
					Assert.Equal(round, Score.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count);
					// In round 2, after player one's turn, the counts are 2 and 1. After player
					// two's, they are 2 and 2.
					Assert.Equal(player == CurrentPlayerEnum.PlayerOne ? round - 1 : round, Score.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerTwo].Count);
					Assert.True(Score.AttemptsDictionaryMulti[player][round].Success);
				}
			ToSummary();
			float one = Score.GetHighestHeightForHeat(CurrentPlayerEnum.PlayerOne), two = Score.GetHighestHeightForHeat(CurrentPlayerEnum.PlayerTwo);
			// The message carries both heights if the assertion fails.
			Assert.True(one > two + 10f, one + " against " + two);
			string[] screen = GameHost.ScreenLines().ToArray();
			Assert.Contains("label [227,144 100x50] \"Player 1\"", screen);
			Assert.Contains("label [655,144 100x50] \"Player 2\"", screen);
			Assert.Contains(string.Format("label [237,246 100x30] \"Throw 1 - {0:0.00}m\"", one), screen);
			Assert.Contains(string.Format("label [665,246 100x30] \"Throw 1 - {0:0.00}m\"", two), screen);
			Assert.Contains("label [247,454 120x30] \"Total Score: " + Score.PlayerOneScoreTotal + "\"", screen);
			Assert.Contains("label [675,454 120x30] \"Total Score: " + Score.PlayerTwoScoreTotal + "\"", screen);
			Assert.True(Score.PlayerOneScoreTotal > Score.PlayerTwoScoreTotal);
			Click("Exit");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void EveryNewGameStartsWithPlayerOneEvenAfterOneLeftInPlayerTwosTurn()
		{
			GameHost.Start();
			Choose("2 Player", "110m Hurdles");
			// The same athlete button is clicked once for each player.
			Run("click iPad_05_Pectorius", "click iPad_05_Pectorius");
			Turn(EventEnum.Hurdles, true);
			Turn(EventEnum.Hurdles, false);
			ToSummary();
			float first = Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerOne], second = Score.AttemptsDictionarySingle[CurrentPlayerEnum.PlayerTwo];
			// Player one's time is more than 5 s lower yet scores more, so the lower time scores
			// higher.
			Assert.True(first + 5f < second && Score.PlayerOneScoreTotal > Score.PlayerTwoScoreTotal, first + " against " + second);
			Assert.True(Drawn(string.Format("Race Time {0:0.00}s", first)) && Drawn(string.Format("Race Time {0:0.00}s", second)));

			// Play again: player one runs first, with a clean sheet.
			Click("Play Again");
			ToTurn();
			Assert.Equal(CurrentPlayerEnum.PlayerOne, Game.CurrentPlayer);
			// Play Again clears the earlier game's times.
			Assert.Empty(Score.AttemptsDictionarySingle);
			Turn(EventEnum.Hurdles, true);
			Assert.True(Shown("label [914,-3 50x15] \"PLAYER 1\""));
			Assert.Equal(new[] { CurrentPlayerEnum.PlayerOne }, Score.AttemptsDictionarySingle.Keys);

			// Left for the main menu in player two's turn; the next game, for one player, is
			// player one's: kept under player one and over after the one race.
			ToTurn();
			// After player one's race, the next turn belongs to player two, and the game is left
			// from there.
			Assert.Equal(CurrentPlayerEnum.PlayerTwo, Game.CurrentPlayer);
			Run("tap 27 20", "wait 0.5", "click Quit Game");
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			Choose("1 Player", "110m Hurdles");
			Click("iPad_05_Pectorius");
			Turn(EventEnum.Hurdles, true);
			Assert.True(Shown("label [914,-3 50x15] \"PLAYER 1\""));
			// In the one-player game only player one's key exists, and ToSummary follows directly
			// after the single race.
			Assert.Equal(new[] { CurrentPlayerEnum.PlayerOne }, Score.AttemptsDictionarySingle.Keys);
			ToSummary();
			Assert.Empty(Engine.Exceptions);
		}
	}
}

/*
 * Plays whole pentathlons through the host with EventPlay's turns, and checks each event's points
 * against the summary columns, the final event list, the saved high-score table and the
 * leaderboard reports. One player plays all five events; two players play two events and then
 * leave; a table seeded with eleven totals checks what is kept and how it is ordered. Points are
 * read from Score after ToSummary, and NewRun with a fresh Start shows what survives a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.InGame;
using Host;
using UnityEngine;
using Xunit;
using static Games.Tests.EventPlay;

namespace Games.Tests
{
	public class PentathlonTests : EngineTest
	{
		/// <summary>A player's column of the pentathlon summary: the points of each event played so
		/// far, a dash for each event still to come, and the running total.</summary>
		private static string Column(string player, List<int> points)
		{
			string s = player;
			for (int i = 0; i < 5; i++) s += Environment.NewLine + (i < points.Count ? points[i].ToString() : "-");
			return s + Environment.NewLine + points.Sum();
		}

		/// <summary>
		/// Discus and long jump take three turns per player; every other event takes one.
		/// </summary>
		private static int Turns(EventEnum e) { return e == EventEnum.Discus || e == EventEnum.Longjump ? 3 : 1; }

		private static void Choose(string players, IEnumerable<string> events)
		{
			Run("click New Game", "click " + players, "click Pentathlon");
			foreach (string e in events) Click(e);
			Click("Continue");
		}

		[Fact]
		public void FiveEventsPlayedOneAfterTheOtherAddUpToAPentathlonScoreKeptShownAndReported()
		{
			EventEnum[] events = { EventEnum.HundredMetres, EventEnum.Longjump, EventEnum.Discus, EventEnum.Hurdles, EventEnum.FifteenHundred };
			List<int> points = new List<int>();
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				GameHost.Start();
				Choose("1 Player", new[] { "100m", "Long Jump", "Discus", "110m Hurdles", "1500m" });
				Click("iPad_05_Pectorius");
				for (int i = 0; i < 5; i++)
				{
					// The scene that loads must be the one GetEventSceneString gives for the next
					// chosen event.
					Assert.Equal(GameModeSingleton.Instance.GetEventSceneString(events[i]), Engine.LoadedLevel);
					for (int t = 0; t < Turns(events[i]); t++) Turn(events[i], true);
					ToSummary();
					points.Add(Score.PlayerOneScoreTotal);
					Assert.True(points[i] > 0 && Drawn("Total Score: " + points[i]), events[i] + " " + points[i]);
					Click("Continue");
					Assert.True(Drawn(Column("Player 1", points)));
					// Next Event is offered after the first four summaries only, and the fifth
					// summary goes on to the final table.
					Assert.Equal(i < 4, Drawn("Next Event"));
					if (i < 4) Click("Next Event");
				}
				Assert.True(Drawn("    Event" + Environment.NewLine + "1. 100m" + Environment.NewLine + "2. LONG JUMP" + Environment.NewLine
					+ "3. DISCUS" + Environment.NewLine + "4. HURDLES" + Environment.NewLine + "5. 1500m" + Environment.NewLine + "    Total"));
				Click("Main Menu");
				Click("High Scores");
				Click("Pentathlon");
			}
			finally { Console.SetOut(console); }
			int total = points.Sum();
			Assert.True(Drawn(" 1st: " + total));
			// The total is reported times 100; a total of 3120 is sent as 312000.
			Assert.Contains("GameCenter: reportScore " + total * 100 + " Pentathlon", output.ToString());
			// Above 4500 earns gold and above 3500 silver, so a total of 4000 gives
			// Pentathlon_Silver; anything lower gives bronze.
			string medal = total > 4500 ? "Gold" : total > 3500 ? "Silver" : "Bronze";
			Assert.Contains("GameCenter: reportAchievement Pentathlon_" + medal + " 100", output.ToString());
			Assert.Empty(Engine.Exceptions);

			NewRun();
			GameHost.Start();
			Run("click High Scores", "click Pentathlon");
			Assert.True(Drawn(" 1st: " + total));
		}

		[Fact]
		public void TwoPlayersKeepTheirOwnPointsEventByEventAndALeftPentathlonKeepsNothing()
		{
			EventEnum[] events = { EventEnum.HundredMetres, EventEnum.Discus };
			List<int> one = new List<int>(), two = new List<int>();
			GameHost.Start();
			Choose("2 Player", new[] { "100m", "Discus", "110m Hurdles", "Long Jump", "1500m" });
			Run("click iPad_05_Pectorius", "tap 946 390", "click iPad_05_Dashydakis");
			for (int i = 0; i < 2; i++)
			{
				// Player one has the good turns, player two the poor ones; each event starts with
				// player one.
				for (int t = 0; t < Turns(events[i]); t++)
				{
					Turn(events[i], true);
					// After a turn, CurrentPlayer still names the player whose turn just ended.
					Assert.Equal(CurrentPlayerEnum.PlayerOne, Game.CurrentPlayer);
					Turn(events[i], false);
					Assert.Equal(CurrentPlayerEnum.PlayerTwo, Game.CurrentPlayer);
				}
				ToSummary();
				one.Add(Score.PlayerOneScoreTotal);
				two.Add(Score.PlayerTwoScoreTotal);
				Assert.True(one[i] > two[i], events[i] + ": " + one[i] + " against " + two[i]);
				Click("Continue");
				Assert.True(Drawn(Column("Player 1", one)) && Drawn(Column("Player 2", two)));
				Click(i == 0 ? "Next Event" : "Main Menu");
			}
			Assert.Equal("Main Menu Scene", Engine.LoadedLevel);
			// Going to Main Menu after the second of five events saves no pentathlon score.
			Assert.Empty(SaveLoadManager.GetScoresForPentathlon());

			// A new pentathlon starts again at its own first event, with no points carried over.
			Choose("1 Player", new[] { "Javelin", "Discus", "100m", "Long Jump", "1500m" });
			Click("iPad_05_Pectorius");
			Assert.Equal("Javelin Scene", Engine.LoadedLevel);
			Assert.Empty(GameModeSingleton.Instance.PentathlonScoresPlayerOne);
			Assert.False(GameModeSingleton.Instance.IsLastEvent);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ThePentathlonTableKeepsTheTenHighestTotalsOfWholePointsHighestFirst()
		{
			List<EventEnum> events = new List<EventEnum> { EventEnum.HundredMetres, EventEnum.Longjump, EventEnum.Discus, EventEnum.Hurdles, EventEnum.FifteenHundred };
			// For i from 1 to 11, (i*7)%11+1 runs 8, 4, 11, 7, 3, 10, 6, 2, 9, 5, 1, so the first
			// event scores 100 to 1100 plus 0.9, saved out of order.
			for (int i = 1; i <= 11; i++)
				SaveLoadManager.SavePentathalonScores(new List<float> { 100f * ((i * 7) % 11 + 1) + 0.9f, 50.5f, 0f, 0f, 0f }, events);
			NewRun();
			GameHost.Start();
			Run("click High Scores", "click Pentathlon");
			string[] rows = GUI.Drawn.Where(r => r.Style == "CreditsFontStyle").Select(r => r.Text).ToArray();
			Assert.Equal(10, rows.Length);
			// The fractions are dropped event by event, so 1100.9 and 50.5 count as 1100 and 50,
			// giving 1150; the eleventh total, 150, falls off the table.
			Assert.Equal(" 1st: 1150", rows[0]);
			Assert.Equal(" 2nd: 1050", rows[1]);
			Assert.Equal("10th: 250", rows[9]);
		}
	}
}

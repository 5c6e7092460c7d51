/*
 * Checks that personal bests and the per-event high-score table persist across NewRun. Times keep
 * the lower value, distances the higher, and the table keeps ten entries.
 */
using System.Linq;
using Common.InGame;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class ScoreKeepingTests : EngineTest
	{
		[Fact]
		public void PersonalBestKeepsTheFasterTimeAndTheLongerDistanceAcrossRuns()
		{
			SaveLoadManager.SavePBforEventSingle(11.2f, EventEnum.HundredMetres);
			// The slower 12.5 does not replace 11.2, and the shorter 5.2 does not replace 6.1.
			SaveLoadManager.SavePBforEventSingle(12.5f, EventEnum.HundredMetres);
			SaveLoadManager.SavePBforEventMulti(6.1f, EventEnum.Longjump);
			SaveLoadManager.SavePBforEventMulti(5.2f, EventEnum.Longjump);
			NewRun();
			Assert.Equal(11.2f, SaveLoadManager.LoadPBForEvent(EventEnum.HundredMetres));
			Assert.Equal(6.1f, SaveLoadManager.LoadPBForEvent(EventEnum.Longjump));
			// An event never saved reads 0.
			Assert.Equal(0f, SaveLoadManager.LoadPBForEvent(EventEnum.Javelin));
		}

		[Fact]
		public void HighScoreTableKeepsTheTopTenHighestFirstWithOlderTiesAhead()
		{
			// Scores of 100 to 1100 make eleven entries, then a tying 1100. Keeping ten drops 100
			// and 200, so the last entry is 300. The older 1100 stays ahead of the tie.
			for (int i = 1; i <= 11; i++) SaveLoadManager.SaveGameHighScore(i * 100, "run " + i, EventEnum.Discus);
			SaveLoadManager.SaveGameHighScore(1100, "tie", EventEnum.Discus);
			NewRun();
			var table = SaveLoadManager.GetScoresForEvent(EventEnum.Discus);
			Assert.Equal(10, table.Count);
			Assert.Equal(new[] { "run 11", "tie", "run 10" }, table.Take(3).Select(e => e.HighScorestring));
			Assert.Equal(300, table.Last().TotalScore);
		}
	}
}

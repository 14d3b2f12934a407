/*
 * Tests CScore's stored best times after a fresh install. Stored loads the list keyed 5 with as
 * many places as COptions gives. Each test adds, saves, reloads or deletes times and reads them
 * back by rank.
 */
using System.Linq;
using Xunit;

namespace JeuDeTaquin.Tests
{
	public class ScoreTests : FreshInstall
	{
		CScore Stored()
		{
			CScore score = new CScore();
			score.Load(5, new COptions().GetMaxScores());
			return score;
		}

		[Fact]
		public void AFreshInstallRecordsTheSuggestedNumberOfTimes()
		{
			Assert.Equal((int)COptions.MaxScore.MaxScoresSuggested, new COptions().GetMaxScores());
		}

		[Fact]
		public void StoredTimesComeBackInOrderWithTheirNames()
		{
			CScore score = Stored();
			score.AddScore(90, "Bob");
			score.AddScore(30, "Ann");
			score.Save();
			score = Stored();
			score.AddScore(60, "Cid");
			score.Save();

			score = Stored();
			// Times come back sorted ascending across separate saves. An unused place has an empty
			// name and 0, which gives " 0".
			Assert.Equal(new[] { "Ann 30", "Cid 60", "Bob 90", " 0" },
				Enumerable.Range(0, 4).Select(i => score.GetScore(i).strName + " " + score.GetScore(i).iScore));
		}

		[Fact]
		public void ALevelWithFewerTimesShowsNoneOfTheLevelLoadedBefore()
		{
			CScore score = Stored();
			score.AddScore(10, "Ann");
			score.AddScore(20, "Bob");
			score.Save();
			score = new CScore();
			// A second list, keyed 10, with room for 8 times.
			score.Load(10, 8);
			score.AddScore(30, "Cid");
			score.Save();

			// one CScore for both, as the Best Times tabs use it
			score = Stored();
			score.Load(10, 8);
			Assert.Equal(new[] { "Cid", "" }, Enumerable.Range(0, 2).Select(i => score.GetScore(i).strName));
		}

		[Fact]
		public void DeleteRemovesTheChosenTimeAndKeepsTheOthers()
		{
			CScore score = Stored();
			score.AddScore(10, "Ann");
			score.AddScore(20, "Bob");
			score.AddScore(30, "Cid");
			score.Save();

			// DeleteScore on a freshly loaded copy persists by itself, as the next Stored shows.
			// Rank 1 was Bob's 20.
			Stored().DeleteScore(1);
			score = Stored();
			Assert.Equal(new[] { "Ann", "Cid", "" }, Enumerable.Range(0, 3).Select(i => score.GetScore(i).strName));
		}
	}
}

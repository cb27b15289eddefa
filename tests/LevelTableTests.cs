/*
 * Checks the level table that GLDManager draws from: which segment designs each level offers, the
 * run speed per level, the tutorial override and the weighted draw in PercentGroup. The GLDManager
 * singleton is shared, so each test sets CurrentLevel itself before it reads anything.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTableTests : SceneTest
{
	/// <summary>
	/// Keeps the distinct ids from 500 draws, so even a rarely drawn segment is very likely to show
	/// up in the set.
	/// </summary>
	private static HashSet<string> SegmentIds(GLDManager gld)
	{
		return new HashSet<string>(Enumerable.Range(0, 500).Select(i => gld.GetRandomSegment().Id));
	}

	[Fact]
	public void EachLevelDrawsItsOwnDesignAndSpeed()
	{
		GLDManager gld = TTUSingleton<GLDManager>.Instance;
		// Level 0 is the start value, as Reset confirms below, and it offers only these two
		// segments at speed 5.6.
		Assert.Equal(new[] { "CurveSegment3", "StrightLineSegment" }, SegmentIds(gld).OrderBy(s => s));
		Assert.Equal(5.6f, gld.GetCurrentSpeed());

		gld.CurrentLevel = 12;
		Assert.Contains("ObstaclesSegmentHard2", SegmentIds(gld));
		Assert.Equal(6.8f, gld.GetCurrentSpeed());

		// Tutorial mode overrides the level's design with the straight segment alone, and asking
		// that segment for an obstacle throws.
		gld.IsTutorial = true;
		Assert.Equal(new[] { "StrightLineSegment" }, SegmentIds(gld));
		Assert.Throws<System.NullReferenceException>(() => gld.GetRandomSegment().GetRandomObsticle());
		gld.IsTutorial = false;

		gld.Reset();
		Assert.Equal(0, gld.CurrentLevel);
	}

	[Fact]
	public void PastTheTableTheLastDesignStaysAndSpeedRisesToEight()
	{
		GLDManager gld = TTUSingleton<GLDManager>.Instance;
		// Level 12 is the last design row, so level 15 gets back the very same object. Speed goes
		// from 6.8 at 12 to 7.1 at 15, which is 0.1 per level. At that rate level 40 would be 9.6,
		// so the 8 asserted there shows the rise stops at 8.
		gld.CurrentLevel = 12;
		LevelDesign last = gld.GetCurrentLevelDesign();
		gld.CurrentLevel = 15;
		Assert.Same(last, gld.GetCurrentLevelDesign());
		Assert.Equal(7.1f, gld.GetCurrentSpeed(), 3);
		gld.CurrentLevel = 40;
		Assert.Equal(8f, gld.GetCurrentSpeed());
	}

	[Fact]
	public void PercentGroupDrawsByWeightAndNullPastTheWeights()
	{
		// The weights 20 and 60 cover 80 of 100, and GetRandom returns null for the remaining 20.
		// Over 10000 draws the expected counts are 2000, 6000 and 2000, with a margin allowed
		// around each.
		PercentGroup<string> group = new PercentGroup<string>();
		group.AddPercent(20, "a");
		group.AddPercent(60, "b");
		string[] draws = Enumerable.Range(0, 10000).Select(i => group.GetRandom()).ToArray();
		Assert.InRange(draws.Count(d => d == "a"), 1800, 2200);
		Assert.InRange(draws.Count(d => d == "b"), 5700, 6300);
		Assert.InRange(draws.Count(d => d == null), 1800, 2200);
	}
}

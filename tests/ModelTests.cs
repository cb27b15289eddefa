/*
 * Checks SinglePlayerModel's score, high score, credits and experience targets. It also confirms
 * that DORMEZOSingleton and TTUSingleton hand out the same instance.
 */
using UnityEngine;
using Xunit;

public class ModelTests : SceneTest
{
	[Fact]
	public void ScoreKeepsTheHighScoreAndTellsWhenItIsNew()
	{
		SinglePlayerModel model = DORMEZOSingleton<SinglePlayerModel>.Instance;
		Assert.Same(model, TTUSingleton<SinglePlayerModel>.Instance);
		// The first 120 is a new high score. Setting 120 again only equals it, so it is not new,
		// and 50 leaves the high score at 120. NewGame then zeroes Score alone.
		model.Score = 120;
		Assert.True(model.IsNewHighScore);
		model.Score = 120;
		Assert.False(model.IsNewHighScore);
		model.Score = 50;
		Assert.Equal(120, model.HighScore);
		model.NewGame();
		Assert.Equal(0, model.Score);
		Assert.Equal(120, model.HighScore);
	}

	[Fact]
	public void CreditsAreKept()
	{
		SinglePlayerModel model = TTUSingleton<SinglePlayerModel>.Instance;
		Assert.Equal(0, model.Credits);
		model.Credits += 3;
		model.Credits++;
		Assert.Equal(4, model.Credits);
	}

	[Fact]
	public void ExperienceTargetsGrowPerLevel()
	{
		SinglePlayerModel model = TTUSingleton<SinglePlayerModel>.Instance;
		// The target for level -1 is 0, and levels 0 to 4 give 1000, 4000, 10000, 20000 and 30000.
		// At level 2 the band runs from TragetExperience(1) to TragetExperience(2), which is 4000
		// to 10000.
		Assert.Equal(new[] { 0, 1000, 4000, 10000, 20000, 30000 },
			new[] { model.TragetExperience(-1), model.TragetExperience(0), model.TragetExperience(1),
				model.TragetExperience(2), model.TragetExperience(3), model.TragetExperience(4) });
		model.Level = 2;
		Assert.Equal(4000, model.MinCurrentLvlXp);
		Assert.Equal(10000, model.MaxCurrentLvlXp);
	}
}

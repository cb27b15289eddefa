/*
 * Round-trips each match message through BaseDto, checking that the concrete type and its field
 * come back from the bytes alone. It also runs the experience bar's fill animation to check what
 * the bar reports once the score passes its maximum.
 */
using UnityEngine;
using Xunit;

public class MatchMessageTests : SceneTest
{
	[Fact]
	public void EachMessageIsReadBackAsItsOwnType()
	{
		ChangeDirDto dir = (ChangeDirDto)BaseDto.Deserialize(new ChangeDirDto { dir = 2 }.Serialize());
		Assert.Equal(2, dir.dir);
		Assert.IsType<DieDto>(BaseDto.Deserialize(new DieDto().Serialize()));
		GameOverDto over = (GameOverDto)BaseDto.Deserialize(new GameOverDto { score = 70000 }.Serialize());
		Assert.Equal(70000, over.score);
		// An empty GameOverDto serializes to exactly 5 bytes.
		Assert.Equal(5, new GameOverDto().Serialize().Length);
	}

	[Fact]
	public void ExperienceBarReportsTheScoreBeyondItsMax()
	{
		ExperienceProgressBar bar = new GameObject("Bar").AddComponent<ExperienceProgressBar>();
		bar.fill = bar.gameObject.AddComponent<UI2DSprite>();
		int reached = -1, rest = -1;
		bar.onAnimCompleteEvent += (r, s) => { reached = r; rest = s; };
		// Init(500, 0, 1000) fills the bar halfway. Adding 800 aims at 1300, so after about a
		// second the bar stops full at 1000 and reports 300 left over. Then Init(1000, 1000, 4000)
		// plus 300 stays under 4000, so it reports 1300 reached and 0 left.
		bar.Init(500, 0, 1000);
		Assert.Equal(0.5f, bar.fill.fillAmount);
		bar.AddScore(800);
		Run(1.1f);
		Assert.Equal(1000, reached);
		Assert.Equal(300, rest);
		Assert.Equal(1f, bar.fill.fillAmount);

		bar.Init(1000, 1000, 4000);
		bar.AddScore(300);
		Run(1.1f);
		Assert.Equal(1300, reached);
		Assert.Equal(0, rest);
	}
}

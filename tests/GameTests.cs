/*
 * Tests that load the game's scenes, drive them with Run, Cmd and single EngineHost frames, and
 * check the result through what can be seen: label texts, which panels are active, the runner's
 * lane, the line's private _speed, saved prefs and the entries TTUSocial reported. Most tests
 * start from Play, which marks the tutorial as done so that the first touch starts the run.
 * CrashIntoTheContinueWindow builds on Play by dropping an obstacle onto the runner. Tests that
 * need long stretches of play first call Explode on the runner and then step frames one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
	private static GameObject Runner { get { return EngineHost.FindAny("Player"); } }

	private static float LineSpeed
	{
		get
		{
			LineMoveController line = Find<LineMoveController>("Game");
			// Reads the private field by reflection. If it is renamed or made static, GetField
			// returns null and this getter throws NullReferenceException.
			return (float)typeof(LineMoveController).GetField("_speed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(line);
		}
	}

	/// <summary>A game after the tutorial: the first touch starts play.</summary>
	private static void Play()
	{
		// This must be set before Load, because the tutorial check happens when the scene starts.
		TTUSingleton<SinglePlayerModel>.Instance.DidTutorial = true;
		Load("Game");
		Run(0.1f);
		Cmd("touch left");
		Run(0.1f);
		// The touch is held for 0.1 s before it is released, so the game sees it on at least one
		// frame.
		Cmd("touch none");
	}

	/// <summary>Puts a collidable prefab where the runner is.</summary>
	private static GameObject PlaceOnRunner(string id, float ahead = 0f)
	{
		GameObject placed = Object.Instantiate(Resources.Load("Collidables/" + id)) as GameObject;
		// The prefab is placed ahead along the runner's up vector. With ahead 0 it overlaps the
		// runner at once, and 1.2 gives the runner a moment to reach it.
		placed.transform.position = Runner.transform.position + Runner.transform.up * ahead;
		placed.transform.up = Runner.transform.up;
		return placed;
	}

	/// <summary>Plays half a second, then crashes and waits for the continue window.</summary>
	private static void CrashIntoTheContinueWindow()
	{
		Play();
		Run(0.5f);
		PlaceOnRunner("ObstacleCenter");
		// The crash test below finds the line stopped 1.3 s after the hit (0.1 + 1.2), so 1.5 s is
		// enough for the continue window to be up.
		Run(1.5f);
	}

	private static string[] Popups()
	{
		// Because FindObjectsOfType only looks at active objects, this lists just the popups that
		// are still showing.
		return Object.FindObjectsOfType<PlayerShadowOSF>().Select(p => p.GetComponent<UILabel>().text).ToArray();
	}

	[Fact]
	public void FirstGameTeachesTheThreeHoldsThenPlays()
	{
		Load("Game");
		Run(0.2f);
		Cmd("touch left");
		Run(0.1f);
		Assert.False(EngineHost.FindAny("TouchToStart").activeSelf);
		Assert.True(EngineHost.FindAny("TutorialStep0").activeSelf);
		// The tutorial timeline is: step 0 on the first touch, step 1 about 1.3 s later, step 2
		// 1.3 s after the right touch, and after the release the label is empty at 1.1 s and shows
		// LET'S GO! by 1.3 s.
		Run(1.3f);
		Assert.True(EngineHost.FindAny("TutorialStep1").activeSelf);
		Cmd("touch right");
		Run(1.3f);
		Assert.True(EngineHost.FindAny("TutorialStep2").activeSelf);
		Cmd("touch none");
		Run(1.1f);
		Assert.Equal(string.Empty, Text("CenterLabel"));
		Run(0.2f);
		Assert.Equal("LET'S GO!", Text("CenterLabel"));
		Assert.False(EngineHost.FindAny("TutorialStep2").activeSelf);
		Assert.False(EngineHost.FindAny("Indicator").activeInHierarchy);
		Assert.True(TTUSingleton<SinglePlayerModel>.Instance.DidTutorial);

		// The second load checks that DidTutorial persisted, so this game skips straight to play.
		Load("Game");
		Run(0.1f);
		Cmd("touch left");
		Run(0.1f);
		Assert.Equal("LET'S GO!", Text("CenterLabel"));
		Assert.False(EngineHost.FindAny("TutorialStep0").activeSelf);
	}

	[Fact]
	public void TouchesSteerBetweenLanesAndTheScoreRisesEightASecond()
	{
		Play();
		Cmd("touch left");
		Run(0.5f);
		Assert.Equal(-1f, Runner.transform.localPosition.x);
		Cmd("touch right");
		Run(0.5f);
		Assert.Equal(1f, Runner.transform.localPosition.x);
		Cmd("touch both");
		Run(0.5f);
		Assert.Equal(0f, Runner.transform.localPosition.x);
		// At eight points a second, the three half-second runs give 1.5 × 8 = 12, and the lower
		// bound of 11 allows for frame timing.
		Assert.InRange(int.Parse(Text("Score")), 11, 12);
		// This is compared exactly. It is the level 1 speed, which the level-up test raises by
		// 0.1.
		Assert.Equal(5.6f, LineSpeed);
	}

	[Fact]
	public void TheTrackIsLaidAheadFromTheLevelDesignAndBendsBackUp()
	{
		Play();
		Runner.GetComponent<GamePlayer>().Explode();
		Transform path = EngineHost.FindAny("PathRoot").transform;
		HashSet<Transform> seen = new HashSet<Transform>();
		HashSet<string> collidables = new HashSet<string>();
		int bends = 0;
		// The track runs for 2400 single frames, which is far longer than any other test.
		for (int frame = 0; frame < 60 * 40; frame++)
		{
			EngineHost.Frame(Program.FrameTime);
			for (int i = 0; i < path.childCount; i++)
			{
				Transform segment = path.GetChild(i);
				Assert.Contains(segment.name, new[] { "StrightLineSegment(Clone)", "CurveSegment3(Clone)" });
				Vector3 fromRunner = segment.position - Runner.transform.position;
				// Every segment stays within 25 units of the runner, so segments are both added
				// ahead and removed behind.
				Assert.True(System.Math.Abs(fromRunner.x) < 25f && System.Math.Abs(fromRunner.y) < 25f);
				// Each segment is checked only on the first frame it appears.
				if (!seen.Add(segment)) continue;
				for (int c = 0; c < segment.childCount; c++) collidables.Add(segment.GetChild(c).name);
				LineSegmentBase previous = i > 0 ? path.GetChild(i - 1).GetComponent<LineSegmentBase>() : null;
				// Only a segment that follows one heading downward (next direction y below -0.01)
				// is checked. It must be a curve and turn the direction back up.
				if (previous == null || previous.GetNextDiraction().y >= -0.01f) continue;
				Assert.Equal("CurveSegment3(Clone)", segment.name);
				Assert.True(segment.GetComponent<LineSegmentBase>().GetNextDiraction().y > previous.GetNextDiraction().y);
				bends++;
			}
		}
		Assert.True(seen.Count > 30);
		Assert.True(bends > 0);
		// Every collidable name must come from this set, and at least the left obstacle must have
		// appeared.
		Assert.Subset(new HashSet<string> { "PickUps(Clone)", "LifePickup(Clone)", "ObstacleCenter(Clone)", "ObstacleBothSides(Clone)", "ObstacleLeft(Clone)", "ObstacleRight(Clone)" }, collidables);
		Assert.Contains("ObstacleLeft(Clone)", collidables);
	}

	[Fact]
	public void PickupsGiveScoreWithAComboPopupAndLifeGivesACredit()
	{
		Play();
		Run(1f);
		int before = int.Parse(Text("Score"));
		PlaceOnRunner("PickUps", 1.2f);
		Run(1f);
		// The expected gain is the 36 shown in the popup plus 7 to 9 points from one second of
		// running at eight a second.
		Assert.InRange(int.Parse(Text("Score")) - before, 36 + 7, 36 + 9);
		Assert.Contains("+36", Popups());

		PlaceOnRunner("LifePickup");
		Run(0.1f);
		Assert.Equal(1, TTUSingleton<SinglePlayerModel>.Instance.Credits);
		Assert.Contains("+1 LIFE", Popups());
	}

	[Fact]
	public void AThousandPointsLevelUp()
	{
		Play();
		Runner.GetComponent<GamePlayer>().Explode();
		// A thousand points at eight a second take 125 s, so the loop allows 130 s of frames and
		// stops as soon as the Level label leaves 1.
		for (int frame = 0; frame < 60 * 130 && Text("Level") == "1"; frame++) EngineHost.Frame(Program.FrameTime);
		Assert.All(GameObject.FindGameObjectsWithTag("Obstacle").Concat(GameObject.FindGameObjectsWithTag("Pickup")), o => Assert.True(o.renderer.isVisible));
		// CurrentLevel is already 1 when the label first changes, and the LEVEL 2 banner follows
		// 1.8 s later.
		Assert.Equal(1, TTUSingleton<GLDManager>.Instance.CurrentLevel);
		Run(1.8f);
		Assert.Equal("LEVEL 2", Text("CenterLabel"));
		Assert.Contains("YOUR_ACHIEVEMENT_ID_1 100", TTUSocial.reported);
		Run(2f);
		// The speed is 0.1 above level 1's 5.6, compared to three decimal places.
		Assert.Equal(5.7f, LineSpeed, 3);
		Assert.Equal(Find<GameMain>("Game").levelBgColors[1].r, Camera.main.backgroundColor.r, 3);
	}

	[Fact]
	public void ACrashOffersTwoContinuesThenEndsTheGame()
	{
		Play();
		// The first two crashes offer a continue and the third ends the game, which is why the
		// loop breaks at crash 2.
		for (int crash = 0; crash < 3; crash++)
		{
			Run(1f);
			GameObject obstacle = PlaceOnRunner("ObstacleCenter");
			Run(0.1f);
			Assert.False(Runner.renderer.enabled);
			Assert.True(LineSpeed > 0);
			Run(1.2f);
			Assert.Equal(0f, LineSpeed);
			// The high score is saved as the current score on each crash.
			Assert.Equal(int.Parse(Text("Score")), TTUSingleton<SinglePlayerModel>.Instance.HighScore);
			if (crash == 2) break;
			Assert.True(EngineHost.FindAny("ContinuePanel").activeSelf);
			Cmd("send ContinuePanel OnContinue");
			// Continuing deactivates the first child of the obstacle that was hit.
			Assert.False(obstacle.transform.GetChild(0).gameObject.activeSelf);
			Assert.True(Runner.renderer.enabled);
			Assert.Equal("CONTINUE!!!", Text("CenterLabel"));
			Run(0.5f);
			Assert.False(EngineHost.FindAny("ContinuePanel").activeSelf);
		}
		Assert.False(EngineHost.FindAny("ContinuePanel").activeSelf);
		Assert.True(EngineHost.FindAny("GameEndPanel").activeSelf);
	}

	[Fact]
	public void TheEndButtonOpensTheGameEndWindow()
	{
		CrashIntoTheContinueWindow();
		Cmd("send ContinuePanel OnEndGame");
		Run(0.5f);
		Assert.False(EngineHost.FindAny("ContinuePanel").activeSelf);
		Assert.True(EngineHost.FindAny("GameEndPanel").activeSelf);
	}

	[Fact]
	public void ResumingOverTheContinueWindowKeepsItOpen()
	{
		CrashIntoTheContinueWindow();
		Cmd("send PauseBtn OnClick");
		Run(0.5f);
		Cmd("send ResumeBtn OnClick");
		Run(1f);
		Assert.True(EngineHost.FindAny("ContinuePanel").activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndATapWhilePausedStartsNothing()
	{
		Load("Game");
		Run(0.1f);
		Cmd("send PauseBtn OnClick");
		// This touch stays down through the resume. Once the game is resumed the held touch starts
		// it, so TouchToStart goes away.
		Cmd("touch left");
		Run(0.5f);
		Assert.True(EngineHost.FindAny("TouchToStart").activeSelf);
		Cmd("send ResumeBtn OnClick");
		Run(0.1f);
		Assert.False(EngineHost.FindAny("TouchToStart").activeSelf);

		Play();
		Run(1f);
		Cmd("pause on");
		string score = Text("Score");
		Run(1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(score, Text("Score"));
		Cmd("pause off");
		// Turning off pause on its own is not enough; the score only moves again after the resume
		// button is clicked.
		Cmd("send ResumeBtn OnClick");
		Run(1f);
		Assert.NotEqual(score, Text("Score"));
	}

	[Fact]
	public void TheSelectedMusicPlaysAndHomeGoesToTheMenu()
	{
		Play();
		Run(1f);
		// With no selection saved, m01 is the music that plays.
		Assert.True(DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.IsPlayingClip(Resources.Load("Sounds/Music/m01") as AudioClip));
		Cmd("send Game OnHome");
		Run(0.1f);
		Assert.Equal("MainMenu", EngineHost.currentScene);

		PlayerPrefs.SetString("ShopSettings_SelectedMusic", "m02");
		Load("Game");
		Assert.Equal("Music clip Sounds/Music/m02 Can't be loaded", EngineHost.errors.Single().Message);
		// The expected load error is cleared so that it does not stay in EngineHost.errors.
		EngineHost.errors.Clear();
	}
}

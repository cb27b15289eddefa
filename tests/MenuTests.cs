/*
 * Covers the main menu and its side panels. It tests startup through the Loading scene, the
 * background runner, Facebook login, the leaderboard, score posting, invites, sharing, the
 * reminder box, language switching, the daily bonus and the credits label. Facebook state is set
 * up and read through FB and the "fb" commands. Credits and the high score are read from the
 * SinglePlayerModel singleton.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	private static FBHighScorePanel Leaderboard { get { return Find<FBHighScorePanel>("FBHighScorePanel"); } }

	private static int Credits { get { return TTUSingleton<SinglePlayerModel>.Instance.Credits; } }

	private static void OpenLeaderboard()
	{
		// Jumps straight to MainMenu without passing through Loading.
		Cmd("scene MainMenu");
		Cmd("send LeaderboardBtn OnClick");
		Run(0.1f);
	}

	[Fact]
	public void StartupCountsTheSessionSignsInAndOpensTheMenu()
	{
		// Each load of Loading adds one to sessionNumber, signs in, initializes FB and reaches
		// MainMenu within 0.05 seconds.
		Load("Loading");
		Run(0.05f);
		Assert.Equal("MainMenu", EngineHost.currentScene);
		Assert.Equal(1, Loading.sessionNumber);
		Assert.True(Social.localUser.authenticated);
		Assert.True(Logged("Loading.OnSocialComplete True"));
		Assert.True(FB.IsInitialized);
		Load("Loading");
		Run(0.05f);
		Assert.Equal("MainMenu", EngineHost.currentScene);
		Assert.Equal(2, Loading.sessionNumber);
	}

	[Fact]
	public void TheMenuRunnerChangesLanesOnAnObstacleFreeLine()
	{
		Load("MainMenu");
		Run(0.02f);
		GameObject runner = EngineHost.FindAny("BgPlayer");
		Vector3 last = runner.transform.position;
		float travelled = 0f;
		HashSet<float> lanes = new HashSet<float>();
		// The loop runs 60 * 20 frames. Lanes are read from the runner's local x, and distance is
		// read from its parent, which moves forward while the runner shifts sideways.
		for (int frame = 0; frame < 60 * 20; frame++)
		{
			EngineHost.Frame(Program.FrameTime);
			lanes.Add(runner.transform.localPosition.x);
			travelled += Vector3.Distance(last, runner.transform.parent.position);
			last = runner.transform.parent.position;
		}
		// Only lanes -1, 0 and 1 may appear, travel must land between 90 and 100, and the menu
		// line must hold no obstacles or pickups.
		Assert.Subset(lanes, new HashSet<float> { -1f, 0f, 1f });
		Assert.InRange(travelled, 90f, 100f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Obstacle").Concat(GameObject.FindGameObjectsWithTag("Pickup")));
	}

	[Fact]
	public void TheFacebookButtonIsHalfSeenUntilItLogsIn()
	{
		Load("MainMenu");
		Run(0.1f);
		// The button stays at half alpha until the click logs in.
		Assert.Equal(0.5f, Find<UI2DSprite>("FBButton").alpha);
		Cmd("send FBButton OnClick");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(1f, Find<UI2DSprite>("FBButton").alpha);
	}

	[Fact]
	public void TheLeaderboardLogsInAndListsTheFriendsHighestFirst()
	{
		// Each command gives an id, a name and a score. Entry 1, Player, is the player's own
		// entry, and its 100 becomes HighScore below.
		Cmd("fb friend 2 Alice 900");
		Cmd("fb friend 3 Bob 300");
		Cmd("fb friend 1 Player 100");
		OpenLeaderboard();
		// Logging in offline shows the overlay message and leaves the list empty.
		Cmd("net off");
		Cmd("send FBHighScorePanel LoginToFacebook");
		Assert.True(Logged("Overlay: No Internet Connection!"));
		Assert.False(FB.IsLoggedIn);
		Assert.Empty(Leaderboard.scrollViewButtons);

		Cmd("net on");
		Cmd("send FBHighScorePanel LoginToFacebook");
		Run(0.1f);
		// Rows come sorted by score from highest to lowest, each active and with a picture.
		Assert.Equal(new[] { "Alice 900", "Bob 300", "Player 100" },
			Leaderboard.scrollViewButtons.Select(r => r.userNameLabel.text + " " + r.userScoreLabel.text));
		Assert.All(Leaderboard.scrollViewButtons, r => Assert.True(r.gameObject.activeSelf && r.userPicturel.mainTexture != null));
		Assert.Equal(100, TTUSingleton<SinglePlayerModel>.Instance.HighScore);
	}

	[Fact]
	public void AHigherLocalHighScoreIsPostedAndSoIsANewOneAtGameOver()
	{
		Cmd("fb friend 1 Player 100");
		// The local 500 beats the posted 100, so logging in posts 500.
		TTUSingleton<SinglePlayerModel>.Instance.HighScore = 500;
		OpenLeaderboard();
		Cmd("send FBHighScorePanel LoginToFacebook");
		Assert.Equal(500, FB.ScoreOf(FB.PlayerId));

		// A high score of 5 makes the crash game's score new, and that score is posted after game
		// over.
		TTUSingleton<SinglePlayerModel>.Instance.HighScore = 5;
		TTUSingleton<SinglePlayerModel>.Instance.DidTutorial = true;
		Load("Game");
		Run(0.1f);
		Cmd("touch left");
		Run(3f);
		Crash("Player");
		Run(1.2f);
		Assert.Equal(int.Parse(Text("Score")), FB.ScoreOf(FB.PlayerId));
	}

	[Fact]
	public void FriendsInvitedForTheFirstTimeGiveOneCreditEachOnce()
	{
		Cmd("fb friend 2 Alice");
		Cmd("fb friend 3 Bob");
		Cmd("fb friend 4 Carol");
		OpenLeaderboard();
		Cmd("fb pick 2 3");
		// Picking friends 2 and 3 for the first time gives two credits. After the integration
		// manager is destroyed, picking 2, 3 and 4 adds just one more for Carol. So the record of
		// invited friends outlives that object.
		Cmd("send FBHighScorePanel FBInvite");
		Assert.Equal(2, Credits);

		UnityEngine.Object.Destroy(TTUSingleton<FBIntegrationMngr>.Instance.gameObject);
		Cmd("fb pick 2 3 4");
		Cmd("send FBHighScorePanel FBInvite");
		Assert.Equal(3, Credits);

		// An empty pick logs 0, and an offline pick logs -1; neither adds a credit.
		Cmd("fb pick");
		Cmd("send FBHighScorePanel FBInvite");
		Assert.Equal(3, Credits);
		Assert.True(Logged("HandleInvite 0"));

		Cmd("net off");
		Cmd("fb pick 4");
		Cmd("send FBHighScorePanel FBInvite");
		Assert.Equal(3, Credits);
		Assert.True(Logged("HandleInvite -1"));
	}

	[Fact]
	public void SharingAHighScoreGivesACreditAndNotSharingOnlyGoesBack()
	{
		Load("MainMenu");
		Run(0.1f);
		// Share gives one credit and one feed post, then closes the panel. NoShare only closes it.
		Cmd("send ShareBtn OnClick");
		Cmd("send HiScoreSharePanel Share");
		Assert.Equal(1, Credits);
		Assert.Single(FB.feeds);
		Assert.False(EngineHost.FindAny("HiScoreSharePanel").activeSelf);
		Cmd("send ShareBtn OnClick");
		Cmd("send HiScoreSharePanel NoShare");
		Assert.Equal(1, Credits);
		Assert.False(EngineHost.FindAny("HiScoreSharePanel").activeSelf);
	}

	[Fact]
	public void TheReminderFadesInOnceADayFromTheSecondSession()
	{
		// Storing 1 makes this load session 2. By 1.7 seconds the box has slid to the origin at
		// full alpha, and a click logs in and destroys it within 0.6 seconds. A second load the
		// same day leaves the box off-centre.
		PlayerPrefs.SetInt("sessionNumber", 1);
		Load("Loading");
		Run(1.7f);
		GameObject box = EngineHost.FindAny("FBReminderBox");
		Assert.Equal(Vector3.zero, box.transform.localPosition);
		Assert.Equal(Vector3.zero, EngineHost.FindAny("Box").transform.position);
		Assert.Equal(1f, Find<UIWidget>("Box").alpha);

		Cmd("send FBReminderBox OnClickSocial");
		Assert.True(FB.IsLoggedIn);
		Run(0.6f);
		Assert.True(box == null);

		Load("Loading");
		Run(1.5f);
		Assert.NotEqual(Vector3.zero, EngineHost.FindAny("FBReminderBox").transform.localPosition);
	}

	[Fact]
	public void TickingAnotherLanguageSwitchesItAndClosesThePanel()
	{
		Load("MainMenu");
		Run(0.1f);
		Cmd("send LanguageBtn OnClick");
		Assert.True(Find<UIToggle>("English").value);
		// Ticking French switches the language and unticks English. The panel is still open after
		// 0.2 seconds and closed by 0.7.
		Cmd("send French OnClick");
		Assert.Equal("French", I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.False(Find<UIToggle>("English").value);
		Run(0.2f);
		Assert.True(EngineHost.FindAny("LanguagePanel").activeSelf);
		Run(0.5f);
		Assert.False(EngineHost.FindAny("LanguagePanel").activeSelf);
	}

	[Fact]
	public void TheDailyBonusComesAtTwentyOClockWhateverTheLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// NextTime is written under de-DE and read under en-US, and the culture is restored in the
		// finally block. The date must still read back at 20:00, between 48 and 72 hours ahead.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Load("Loading");
		Assert.True(PlayerPrefs.HasKey("DailyBonusModelNextTime"));
		DailyBonusModel bonus = TTUSingleton<DailyBonusModel>.Instance;
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		DateTime next;
		try { next = bonus.NextTime; }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(20, next.Hour);
		Assert.InRange((next - DateTime.Now).TotalHours, 48, 72);
		Assert.False(bonus.HasDailBonus);
		bonus.NextTime = DateTime.Now.AddMinutes(-1);
		Assert.True(bonus.HasDailBonus);
		// After a reset the next bonus is again at 20:00, now within 24 hours.
		bonus.ResetDailyBonusCount();
		Assert.Equal(20, bonus.NextTime.Hour);
		Assert.InRange((bonus.NextTime - DateTime.Now).TotalHours, 0, 24);
	}

	[Fact]
	public void ATapOnTheToggleSwapsItsViews()
	{
		Load("MainMenu");
		Run(0.05f);
		Assert.True(EngineHost.FindAny("ToggleEnabled").activeSelf);
		Cmd("send ToggleBtn OnClick");
		Assert.False(EngineHost.FindAny("ToggleEnabled").activeSelf);
		Assert.True(EngineHost.FindAny("ToggleDisabled").activeSelf);
	}

	[Fact]
	public void TheCreditsLabelFollowsTheStoredCredits()
	{
		// The label picks up a change to Credits within 0.05 seconds, without a reload.
		TTUSingleton<SinglePlayerModel>.Instance.Credits = 4;
		Load("MainMenu");
		Run(0.05f);
		Assert.Equal("4", Text("Credits"));
		TTUSingleton<SinglePlayerModel>.Instance.Credits = 9;
		Run(0.05f);
		Assert.Equal("9", Text("Credits"));
	}
}

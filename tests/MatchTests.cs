/*
 * Drives the multiplayer flow end to end through scene loads and text commands. It covers choosing
 * quick match or invite, the pre-game countdown, steering, crashing and the game-over panel's
 * replay, new game, share and opponent-leave paths. Outgoing messages are read back from
 * RealTimeService.sent, and connection state from the MultiPlayerModel singleton. StartMatch
 * leaves the three-second countdown running, and Race waits past it so both runners are already
 * moving.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : SceneTest
{
	private static RealTimeService Server { get { return TTUSingleton<RealTimeService>.Instance; } }

	private static MultiPlayerModel Model { get { return TTUSingleton<MultiPlayerModel>.Instance; } }

	/// <summary>
	/// Uses the hierarchy-wide active state, so a child of an inactive panel reads as false.
	/// </summary>
	private static bool Active(string name) { return EngineHost.FindAny(name).activeInHierarchy; }

	private static void StartMatch()
	{
		// Order matters here. The menu button opens the panel before the quick-match choice, and a
		// join only starts the match once a match was requested. The short runs let each scene
		// switch settle.
		Load("Loading");
		Run(0.1f);
		Cmd("send MultiplayerBtn OnClick");
		Cmd("send AndroidMultiplayerPanel MultiplayerQuickMatch");
		Cmd("opponent join Bob");
		Run(0.1f);
	}

	private static void Race()
	{
		StartMatch();
		// 3.1 seconds covers the 3, 2, 1 countdown with a small margin.
		Run(3.1f);
	}

	[Fact]
	public void TheChosenButtonSpinsUntilBackOrSignedOutAndAJoinStartsTheMatch()
	{
		Load("Loading");
		Run(0.1f);
		Cmd("send MultiplayerBtn OnClick");
		Cmd("send AndroidMultiplayerPanel MultiplayerQuickMatch");
		Run(0.5f);
		// The chosen button spins, so after half a second its up vector lies near the x axis while
		// the other button stays upright.
		Assert.True(EngineHost.FindAny("QuickMatchBtn").transform.up.x > 0.9f);
		Assert.Equal(Vector3.up, EngineHost.FindAny("InviteBtn").transform.up);
		Cmd("send BackBtn OnClick");
		Assert.Equal(Vector3.up, EngineHost.FindAny("QuickMatchBtn").transform.up);
		// After Back a join no longer starts anything, and the scene stays MainMenu.
		Cmd("opponent join Bob");
		Run(0.1f);
		Assert.Equal("MainMenu", EngineHost.currentScene);

		Cmd("send MultiplayerBtn OnClick");
		Cmd("send AndroidMultiplayerPanel MultiplayerInvite");
		Run(0.5f);
		Assert.True(EngineHost.FindAny("InviteBtn").transform.up.x > 0.9f);
		// Signing out and then resuming stops the invite spinner within 0.7 seconds.
		Cmd("signin off");
		Cmd("pause off");
		Run(0.7f);
		Assert.Equal(Vector3.up, EngineHost.FindAny("InviteBtn").transform.up);

		Cmd("send MultiplayerBtn OnClick");
		Cmd("send AndroidMultiplayerPanel MultiplayerInvite");
		// A fresh invite request puts the service in invite mode, and a join then opens
		// MultiplayerGame with the model connected.
		Assert.True(Server.IsInvite);
		Cmd("opponent join Carol");
		Run(0.1f);
		Assert.Equal("MultiplayerGame", EngineHost.currentScene);
		Assert.True(Model.IsConnected);
	}

	[Fact]
	public void PreGameShowsBothNamesAndCountsDownToTheRace()
	{
		StartMatch();
		Assert.False(Active("Connecting"));
		Assert.Equal("Player", Text("PreGameMeName"));
		Assert.Equal("Bob", Text("PreGameHimName"));
		// The counter drops by one each second from 3. The panel hides after the third second, and
		// then the runner container starts moving.
		Assert.Equal("3", Text("Counter"));
		Run(1f);
		Assert.Equal("2", Text("Counter"));
		Run(1f);
		Assert.Equal("1", Text("Counter"));
		Assert.True(Active("PreGamePanel"));
		Run(1.1f);
		Assert.False(Active("PreGamePanel"));
		Vector3 at = EngineHost.FindAny("PlayerContainer").transform.position;
		Run(0.5f);
		Assert.NotEqual(at, EngineHost.FindAny("PlayerContainer").transform.position);
	}

	[Fact]
	public void OwnTouchesAreSentAndTheOpponentsTurnsSteerItsRunner()
	{
		Race();
		Cmd("touch left");
		Run(0.5f);
		// A left touch puts the player's runner in lane -1 and sends a direction of 2. An incoming
		// dir of -1 moves only the opponent's runner, which lands at x 1.
		Assert.Equal(-1f, EngineHost.FindAny("Player").transform.localPosition.x);
		Assert.Equal(2, ((ChangeDirDto)BaseDto.Deserialize(Server.sent.Last())).dir);
		Cmd("opponent dir -1");
		Run(0.5f);
		Assert.Equal(1f, EngineHost.FindAny("Opponent").transform.localPosition.x);
		Assert.Equal(-1f, EngineHost.FindAny("Player").transform.localPosition.x);
	}

	[Fact]
	public void CrashingFirstLosesAndShowsAnInterstitial()
	{
		Race();
		Run(1f);
		Crash("Player");
		Run(0.1f);
		// An own crash sends DieDto and then GameOverDto carrying the player's score, and a loss
		// adds no experience.
		Assert.IsType<DieDto>(BaseDto.Deserialize(Server.sent[Server.sent.Count - 2]));
		Assert.Equal(Model.MyData.Score, ((GameOverDto)BaseDto.Deserialize(Server.sent.Last())).score);
		Assert.True(Active("MultiPlayerGameOverPanel"));
		Assert.True(Active("Lose"));
		Assert.False(Active("Win"));
		Assert.Equal("Bob", Text("GameOverHimName"));
		Assert.Equal(Model.MyData.Score.ToString(), Text("GameOverMeScore"));
		Assert.True(Logged("Ads: interstitial shown"));
		Assert.Equal(0, TTUSingleton<SinglePlayerModel>.Instance.Experience);
	}

	[Fact]
	public void AWinAddsTheScoreAsExperienceWithALevelAndCreditPerLevelPassed()
	{
		// 990 experience plus the match score passes 1000, the target for level 0, so a win raises
		// Level to 1 and grants one credit. The overlay covers the roughly two seconds the award
		// takes.
		TTUSingleton<SinglePlayerModel>.Instance.Experience = 990;
		Race();
		Run(2f);
		// "opponent die 12" reports the opponent dead with score 12, which hides its renderer and
		// shows Win.
		Cmd("opponent die 12");
		Assert.False(EngineHost.FindAny("Opponent").GetComponent<Renderer>().enabled);
		Assert.True(Active("Win"));
		Assert.Equal("12", Text("GameOverHimScore"));
		Assert.True(Active("Overlay"));
		Run(2.1f);
		SinglePlayerModel model = TTUSingleton<SinglePlayerModel>.Instance;
		Assert.Equal(990 + Model.MyData.Score, model.Experience);
		Assert.Equal(1, model.Level);
		Assert.Equal(1, model.Credits);
		Assert.False(Active("Overlay"));
		Assert.True(Logged("Ads: interstitial shown"));
	}

	[Fact]
	public void ReplayNewGameShareAndTheOpponentLeaving()
	{
		Race();
		Crash("Player");
		// Replay keeps the same opponent and restarts the countdown, during which the container
		// holds still.
		Cmd("send MultiPlayerGameOverPanel OnReplay");
		Assert.True(Active("PreGamePanel"));
		Assert.False(Active("MultiPlayerGameOverPanel"));
		Vector3 at = EngineHost.FindAny("PlayerContainer").transform.position;
		Run(1f);
		Assert.Equal(at, EngineHost.FindAny("PlayerContainer").transform.position);
		Run(2.1f);
		Assert.False(Active("PreGamePanel"));
		Crash("Player");

		// New game disconnects and shows Connecting until another opponent joins.
		Cmd("send MultiPlayerGameOverPanel OnNewGame");
		Assert.False(Model.IsConnected);
		Assert.True(Active("Connecting"));
		Cmd("opponent join Dan");
		Run(0.1f);
		Assert.Equal("Dan", Text("PreGameHimName"));
		Run(3.1f);
		Crash("Player");

		// Share posts one feed naming the opponent, disconnects and dims ReadyBtn1 to half alpha.
		Cmd("send MultiPlayerGameOverPanel OnShare");
		Assert.Contains("I just beat Dan!", FB.feeds.Single());
		Assert.False(Model.IsConnected);
		Assert.Equal(0.5f, Find<UIWidget>("ReadyBtn1").alpha);

		Cmd("send MultiPlayerGameOverPanel OnNewGame");
		Cmd("opponent join Eve");
		Run(3.2f);
		Crash("Player");
		Assert.True(Find<Collider>("ReadyBtn2").enabled);
		// When the opponent leaves, both ready buttons lose their colliders.
		Cmd("opponent leave");
		Assert.False(Find<Collider>("ReadyBtn1").enabled);
		Assert.False(Find<Collider>("ReadyBtn2").enabled);
	}
}

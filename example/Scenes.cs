/*
 * Builds each of the four scenes in code and registers every builder under its scene name with
 * EngineHost. Obj creates a named object with an optional parent and components, and the other
 * helpers build on it to make labels, runners, fading windows, profiles, menu buttons and the
 * panel switcher. Every builder adds a camera and then wires component fields to the objects it
 * has just made, as a scene file's references would. The PanelSwitcher's type list and window list
 * are paired by position.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

/// <summary>
/// The host's part: builds the four scenes in code with the objects, components and fields a scene
/// file would hold. Buttons are the objects their taps are sent to.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("Loading", Loading);
		EngineHost.RegisterScene("MainMenu", MainMenu);
		EngineHost.RegisterScene("Game", Game);
		EngineHost.RegisterScene("MultiplayerGame", MultiplayerGame);
	}

	#region Helpers

	/// <summary>
	/// The parent is set before the components are added, and the components are added in the order
	/// given.
	/// </summary>
	private static GameObject Obj(string name, GameObject parent = null, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (System.Type type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Each call makes a new object, so every component added this way sits on its own object named
	/// as given.
	/// </summary>
	private static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	private static UILabel Label(string name, GameObject parent = null) { return Add<UILabel>(name, parent); }

	/// <summary>
	/// A clip that carries only its name, enough for fields that expect a sound.
	/// </summary>
	private static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	private static void Camera()
	{
		// The camera is tagged MainCamera and placed 10 units back on z, looking at the plane
		// where the scene's objects sit.
		GameObject cam = Obj("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>A runner in its container; depth keeps a second runner out of the first one's contacts.</summary>
	private static PlayerContainer Runner(string name, float depth)
	{
		PlayerContainer container = Add<PlayerContainer>(name + "Container");
		// GamePlayer.Explode and Reset switch this Renderer and Collider, and its trigger contacts
		// come through this Collider, so all three go on the same object.
		GameObject runner = Obj(name, container.gameObject, typeof(GamePlayer), typeof(Renderer), typeof(Collider));
		runner.GetComponent<Collider>().radius = 0.3f;
		// The depth goes on the local z of the runner, under a container that is otherwise left at
		// its defaults; MultiplayerGame gives the opponent 3 and the player 0.
		runner.transform.localPosition = new Vector3(0, 0, depth);
		return container;
	}

	private static AnimatedPanel Window(string name)
	{
		AnimatedPanel panel = Add<AnimatedPanel>(name);
		// The fade is a child with a widget and a 0.3 second alpha tween, under a panel left at
		// its defaults.
		TweenAlpha fade = Obj("Fade", panel.gameObject, typeof(UIWidget), typeof(TweenAlpha)).GetComponent<TweenAlpha>();
		fade.duration = 0.3f;
		return panel;
	}

	private static GuiProfileData Profile(string name, GameObject parent)
	{
		GuiProfileData profile = Add<GuiProfileData>(name, parent);
		// Both labels are children of the profile object that GuiProfileData.UpdateData writes to.
		profile.nameLbl = Label(name + "Name", profile.gameObject);
		profile.scoreLbl = Label(name + "Score", profile.gameObject);
		return profile;
	}

	private static void Switcher(GamePanelType[] types, params ShowableWindow[] windows)
	{
		PanelSwitcher switcher = Add<PanelSwitcher>("PanelSwitcher");
		// PanelSwitcher looks up the index of a type in types and shows windows at that index, so
		// the i-th type opens the i-th window, and a type missing from the list is ignored.
		switcher.types = types;
		switcher.windows = windows;
	}

	private static void MenuButton(string name, GamePanelType type)
	{
		Add<MenuButton>(name).type = type;
	}

	#endregion

	public static void Loading()
	{
		Camera();
		// The Loading component gets the default button sound.
		Add<Loading>("Loading").defaultBtnSound = Clip("button");
		GameObject splash = Obj("SplashImage", null, typeof(UI2DSprite));
		splash.AddComponent<SplashImage>().isAndroid = true;
		Add<DailyBonusModel>("DailyBonusModel");
	}

	public static void MainMenu()
	{
		Camera();
		GameObject bg = Obj("BgGame", null, typeof(LineMoveController));
		bg.GetComponent<LineMoveController>().playerContainer = Runner("BgPlayer", 0);
		// GetComponentsInChildren finds the runner that Runner made under BgPlayerContainer, so
		// BgGame drives the same runner as the line controller.
		bg.AddComponent<BgGame>().player = bg.GetComponent<LineMoveController>().playerContainer.GetComponentsInChildren<GamePlayer>()[0];

		Obj("Credits", null, typeof(UILabel), typeof(CreditsStaticLable));
		Obj("FBButton", null, typeof(UI2DSprite), typeof(FBButton));

		AnimatedPanel leaderboard = Window("FBHighScorePanel");
		// The leaderboard window also carries the score panel; its one Row under the ScrollView is
		// both a scene object and the prefab for new rows.
		FBHighScorePanel scores = leaderboard.gameObject.AddComponent<FBHighScorePanel>();
		scores.scrollView = Add<UIScrollView>("ScrollView", leaderboard.gameObject);
		FBScoreBoardItem row = Add<FBScoreBoardItem>("Row", scores.scrollView.gameObject);
		row.userPicturel = Add<UITexture>("Picture", row.gameObject);
		row.userNameLabel = Label("Name", row.gameObject);
		row.userScoreLabel = Label("Score", row.gameObject);
		scores.scoreBoardItemPrefab = row;

		FBReminderBox reminder = Add<FBReminderBox>("FBReminderBox");
		// The reminder starts 2000 units up, with its box fully transparent and its tween
		// disabled; the tween's finish calls OnAnimationFinished.
		reminder.transform.localPosition = new Vector3(0, 2000, 0);
		TweenAlpha reminderFade = Obj("Box", reminder.gameObject, typeof(UIWidget), typeof(TweenAlpha), typeof(PanelPositionReset)).GetComponent<TweenAlpha>();
		reminderFade.GetComponent<UIWidget>().alpha = 0;
		reminderFade.duration = 0.5f;
		reminderFade.enabled = false;
		EventDelegate.Add(reminderFade.onFinished, reminder.OnAnimationFinished);

		AnimatedPanel languages = Window("LanguagePanel");
		foreach (string language in new[] { "English", "French", "Spanish" })
			Add<UIToggle>(language, languages.gameObject).group = 1;
		languages.gameObject.AddComponent<LanguagePanel>();

		HiScoreSharePanel share = Add<HiScoreSharePanel>("HiScoreSharePanel");

		AndroidMultiplayerPanel multiplayer = Add<AndroidMultiplayerPanel>("AndroidMultiplayerPanel");
		multiplayer.quickMatchButton = Add<UI2DSprite>("QuickMatchBtn", multiplayer.gameObject);
		multiplayer.inviteButton = Add<UI2DSprite>("InviteBtn", multiplayer.gameObject);
		Obj("AndroidBtn", null, typeof(AndroidBtn));
		ToggleBtn toggle = Add<ToggleBtn>("ToggleBtn");
		// ToggleBtn gets two child objects for its two states.
		toggle.enabled = Obj("ToggleEnabled", toggle.gameObject);
		toggle.disabled = Obj("ToggleDisabled", toggle.gameObject);

		MenuButton("LeaderboardBtn", GamePanelType.Leaderboard);
		MenuButton("LanguageBtn", GamePanelType.Language);
		MenuButton("MultiplayerBtn", GamePanelType.Multiplayer);
		MenuButton("ShareBtn", GamePanelType.HiScoreShare);
		// BackBtn asks for BackButton, which closes the top window and shows the one before it.
		MenuButton("BackBtn", GamePanelType.BackButton);
		// Leaderboard opens the leaderboard window, Language the languages window, Multiplayer the
		// multiplayer panel and HiScoreShare the share panel.
		Switcher(new[] { GamePanelType.Leaderboard, GamePanelType.Language, GamePanelType.Multiplayer, GamePanelType.HiScoreShare },
			leaderboard, languages, multiplayer, share);
	}

	public static void Game()
	{
		Camera();
		// One object holds the line controller, the tutorial manager and, further down, GameMain.
		GameObject game = Obj("Game", null, typeof(LineMoveController), typeof(TutorialManager));
		LineMoveController line = game.GetComponent<LineMoveController>();
		line.playerContainer = Runner("Player", 0);

		TutorialPanel tutorial = Add<TutorialPanel>("TutorialPanel");
		tutorial.gameObject.AddComponent<TweenAlpha>();
		tutorial.steps = new UIWidget[3];
		// Three tutorial steps are made, and the indication button sits under the first of them.
		for (int i = 0; i < 3; i++) tutorial.steps[i] = Add<UIWidget>("TutorialStep" + i, tutorial.gameObject);
		game.GetComponent<TutorialManager>().tutorialPanel = tutorial;
		TutorialIndicationBtn indication = Add<TutorialIndicationBtn>("TutorialIndicationBtn", tutorial.steps[0].gameObject);
		indication.indicator = Obj("Indicator", indication.gameObject);

		GameObject popup = Obj("Popup", null, typeof(UILabel), typeof(PlayerShadowOSF));
		// The popup starts inactive and becomes osfPrefab; PlayerShadowOSF deactivates it again
		// when its animation ends.
		popup.SetActive(false);

		GameMain main = game.AddComponent<GameMain>();
		// The runner GameMain uses is the one inside the line controller's container.
		main.player = line.playerContainer.GetComponentsInChildren<GamePlayer>()[0];
		main.scoreUI = Label("Score");
		main.levelUI = Label("Level");
		main.levelProgressUI = Add<UISlider>("LevelProgress");
		main.centerLebel = Obj("CenterLabel", null, typeof(UILabel), typeof(ShowAnimLabel)).GetComponent<ShowAnimLabel>();
		main.touchToStart = Add<UIWidget>("TouchToStart");
		main.pauseCont = Add<PauseController>("PauseController");
		main.osfPrefab = popup;
		// Five background colours are given.
		main.levelBgColors = new[] { new Color(0.1f, 0.1f, 0.3f), new Color(0.3f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.1f), new Color(0.3f, 0.3f, 0.1f), new Color(0.2f, 0.1f, 0.3f) };
		main.menuMusicSnd = Clip("menu");
		main.deathSnd = Clip("death");
		main.levelUpSnd = Clip("levelUp");
		main.pickUpsSnd = Clip("pickUps");
		main.startGameSnd = Clip("startGame");
		main.continueSnd = Clip("continue");
		main.comboSnd = Clip("combo");

		AnimatedPanel continuePanel = Window("ContinuePanel");
		continuePanel.gameObject.AddComponent<ContinuePanelButtons>();
		AnimatedPanel gameEnd = Window("GameEndPanel");
		MenuButton("PauseBtn", GamePanelType.Pause);
		// ResumeBtn sends BackButton, which hides the pause window.
		MenuButton("ResumeBtn", GamePanelType.BackButton);
		// ContinueGame opens the continue window, Pause the PauseController and GameEnd the
		// game-end window.
		Switcher(new[] { GamePanelType.ContinueGame, GamePanelType.Pause, GamePanelType.GameEnd }, continuePanel, main.pauseCont, gameEnd);
	}

	public static void MultiplayerGame()
	{
		Camera();
		GameObject game = Obj("MultiplayerGame", null, typeof(LineMoveController));
		LineMoveController line = game.GetComponent<LineMoveController>();
		line.playerContainer = Runner("Player", 0);
		// The opponent's runner is set 3 units deeper than the player's.
		line.playerContainer2 = Runner("Opponent", 3);

		PreGamePanel preGame = Add<PreGamePanel>("PreGamePanel");
		preGame.counterLbl = Label("Counter", preGame.gameObject);
		preGame.counterFill = Add<UI2DSprite>("CounterFill", preGame.gameObject);
		preGame.connectingLbl = Label("Connecting", preGame.gameObject);
		// The connecting label starts with its text already filled in.
		preGame.connectingLbl.text = "Connecting...";
		preGame.connectedWidget = Add<UIWidget>("Connected", preGame.gameObject);
		// Both pre-game profiles sit under the Connected widget.
		preGame.myProfile = Profile("PreGameMe", preGame.connectedWidget.gameObject);
		preGame.hisProfile = Profile("PreGameHim", preGame.connectedWidget.gameObject);

		MultiPlayerGameOverPanel gameOver = Add<MultiPlayerGameOverPanel>("MultiPlayerGameOverPanel");
		GameObject panel = gameOver.gameObject;
		gameOver.myProfile = Profile("GameOverMe", panel);
		gameOver.hisProfile = Profile("GameOverHim", panel);
		// Each ready button gets a widget and a collider before its ReadyBtn component.
		gameOver.readyBtn1 = Obj("ReadyBtn1", panel, typeof(UIWidget), typeof(Collider)).AddComponent<ReadyBtn>();
		gameOver.readyBtn2 = Obj("ReadyBtn2", panel, typeof(UIWidget), typeof(Collider)).AddComponent<ReadyBtn>();
		gameOver.winWidget = Add<UIWidget>("Win", panel);
		gameOver.loseWidget = Add<UIWidget>("Lose", panel);
		gameOver.bar = Add<ExperienceProgressBar>("ExperienceBar", panel);
		gameOver.bar.fill = Add<UI2DSprite>("ExperienceFill", gameOver.bar.gameObject);
		gameOver.overlay = Obj("Overlay", panel);
		// Result starts with its tween disabled and is listed in stuffToResetOnShow.
		GameObject result = Obj("Result", panel, typeof(UIWidget), typeof(TweenAlpha));
		result.GetComponent<TweenAlpha>().enabled = false;
		gameOver.stuffToResetOnShow = new List<GameObject> { result };

		// MultiplayerGameMain's Awake subscribes to events on preGamePanel and player, and its
		// Update steers player and opponent, so these fields have to carry the scene's own
		// objects.
		MultiplayerGameMain main = game.AddComponent<MultiplayerGameMain>();
		main.player = line.playerContainer.GetComponentsInChildren<GamePlayer>()[0];
		main.opponent = line.playerContainer2.GetComponentsInChildren<GamePlayer>()[0];
		main.preGamePanel = preGame;
		// PreGameMP opens the pre-game panel and MultiplayerGameOver the game-over panel, which
		// MultiplayerGameMain asks for when a race ends.
		Switcher(new[] { GamePanelType.PreGameMP, GamePanelType.MultiplayerGameOver }, preGame, gameOver);
	}
}

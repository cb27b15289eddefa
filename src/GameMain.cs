/*
 * Runs one single-player round: it waits in a pre-game state for the first touch, runs the
 * tutorial if it has not been done, then plays. During play it scores by time and by pickups and
 * levels up every 1000 points. Player collision and pickup events, the tutorial end event and
 * EventManager's continue event change _state, which Update reads each frame to choose what to
 * run. A collision slows the line to a stop, then a continue panel is offered while continues
 * remain, otherwise the end panel. Listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

using Game;

public class GameMain : MonoBehaviour {

    //Constants
    private const int POINTS_PER_LVL = 1000;
    private const float TIME_PER_POINT = 0.125f;
    private const int POINTS_PER_PICKUP = 12;
    private const int COMBO_AMT = 1;
    private const int COUNTINUES_PER_GAME = 2;

	public GamePlayer player;

	//Refs
	private LineMoveController _lineMoveController;
	/// <summary>
	/// Remaining continues; each ContinueGame spends one, and ShowGameOverPanel shows the end panel
	/// once this reaches 0.
	/// </summary>
	private int _numOfContinue = COUNTINUES_PER_GAME;
	private TutorialManager _tutorial;
	
	//Data
	private States _state;
	private int _score;
	/// <summary>
	/// Points earned toward the next level; AddScore keeps it below POINTS_PER_LVL by subtracting
	/// that amount on each level up.
	/// </summary>
	private int _lvlScore;
	private float _scoreTimeCounter;
	/// <summary>
	/// Score pickups taken in the current combo window; ComboEnd shows their total and clears it.
	/// </summary>
	private int _comboCounter;

	//UI
	public UILabel scoreUI;
	public UILabel levelUI;
	public UISlider levelProgressUI;
	public ShowAnimLabel centerLebel;
	public UIWidget touchToStart;
	public PauseController pauseCont;

	//SOUND FX
    private AudioClip gameMusicSnd;
    public AudioClip menuMusicSnd;
	public AudioClip deathSnd;
	public AudioClip levelUpSnd;


	public AudioClip pickUpsSnd;
    public AudioClip startGameSnd;
    public AudioClip continueSnd;
    public AudioClip comboSnd;

	public GameObject osfPrefab;
	private AudioSource _pickUpsAudio;


	private enum States { 
        PreGame, 
        Tutorial, 
        InGame, 
        Die,
		LevelUp,
		GameOver

    };

	/// <summary>
	/// Runs before Start, so the level data is reset and the game music is loaded before Start
	/// reads CurrentLevel and before StartGame plays gameMusicSnd.
	/// </summary>
	private void Awake () {
		DORMEZOSingleton<GLDManager>.Instance.Reset();
		DORMEZOSingleton<GLDManager>.Instance.IsTutorial = !DORMEZOSingleton<SinglePlayerModel>.Instance.DidTutorial;

		_lineMoveController = GetComponent<LineMoveController>();
		_tutorial = GetComponent<TutorialManager>();

        LoadCurrentMusic();
	}

	private void Start () {
        Debug.Log("GameMain.Start");
        // Five pooled copies back the floating text that CreatePlayerShadowOSF spawns for combos
        // and extra lives.
        DORMEZOSingleton<ObjectPool>.Instance.AddToPool(osfPrefab, 5);

        DORMEZOAdsManagerSc.HideBanner();

		// A dedicated looping source lets a run of pickups keep one sound going, paused and
		// resumed by TakeScorePickup rather than restarted for every pickup.
		_pickUpsAudio = gameObject.AddComponent<AudioSource>();
		_pickUpsAudio.clip = pickUpsSnd;
		_pickUpsAudio.loop = true;

        // Start menu music:
        if (!DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.IsPlayingClip(menuMusicSnd))
        {
            DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Play(menuMusicSnd, true);
        }

        DORMEZOSingleton<SinglePlayerModel>.Instance.NewGame();

		Application.targetFrameRate = 60;
		Camera.main.backgroundColor = GetLevelColor(DORMEZOSingleton<GLDManager>.Instance.CurrentLevel);
		_lineMoveController.Init();
		// Obstacles stay off during PreGame and Tutorial; StartGame and ContinueGame switch them
		// on.
		_lineMoveController.CanAddCollidables = false;
		_lineMoveController.CanGiveLifePickUp = true;

		UpdateScoreUI();
		UpdateLevelUI();

		// Done last, after _tutorial is fetched in Awake and the line controller is initialised,
		// so no event arrives before setup is complete.
		AddEventListeners();
	}

	private void AddEventListeners () {
		EventManager.OnGameContinue += ContinueGame;
		player.OnCollideEvent += OnPlayerCollide;
		player.OnPickupEvent += OnPickup;
		_tutorial.OnTutorialEndEvent += OnTutorialEnd;
	}

	/// <summary>
	/// Mirrors AddEventListeners; without it EventManager would keep calling ContinueGame on this
	/// destroyed component.
	/// </summary>
	private void RemoveEventListeners () {
		EventManager.OnGameContinue -= ContinueGame;
		player.OnCollideEvent -= OnPlayerCollide;
		player.OnPickupEvent -= OnPickup;
		_tutorial.OnTutorialEndEvent -= OnTutorialEnd;
	}

	private void OnPreGameTouch () {
		touchToStart.gameObject.SetActive(false);
		if(!DORMEZOSingleton<SinglePlayerModel>.Instance.DidTutorial){
			StarTutorial();
		} else	{
		    StartGame();
		}
	}

	private void StarTutorial () {
		_state = States.Tutorial;
		_lineMoveController.CanAddCollidables = false;
		_tutorial.StartTutorial();
        _lineMoveController.ChangeSpeed(DORMEZOSingleton<GLDManager>.Instance.GetCurrentSpeed());
	}

	private void OnTutorialEnd () {
		DORMEZOSingleton<GLDManager>.Instance.IsTutorial = false;
		DORMEZOSingleton<SinglePlayerModel>.Instance.DidTutorial = true;
		_tutorial.Hide();
		StartGame();
	}

	private void StartGame (string title = "LET'S GO!") {
		_state = States.InGame;
		centerLebel.Show(title);
		_lineMoveController.CanAddCollidables = true;
		if(!DORMEZOSingleton<SettingsModel>.Instance.IsMute){
			AudioSource.PlayClipAtPoint(startGameSnd, Vector3.zero);
		}

        _lineMoveController.ChangeSpeed(DORMEZOSingleton<GLDManager>.Instance.GetCurrentSpeed());

        DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.PlayDelay(gameMusicSnd, 0.648f, true);
	}

	private void UpdateScoreUI () {
		scoreUI.text = _score.ToString();
	}

	private void UpdateLevelUI(){
		levelUI.text = string.Empty + (DORMEZOSingleton<GLDManager>.Instance.CurrentLevel + 1);
	}

	private void Update () {
		// The pause check stops a touch on the pause UI from also starting the round.
		if(_state == States.PreGame && DORMEZOSingleton<GameInputManager>.Instance.IsAnyInput() && !pauseCont.IsPaused){
			OnPreGameTouch();
		}

		// During LevelUp the player still steers and earns time points; only obstacle spawning is
		// off.
		if(_state == States.InGame || _state == States.LevelUp) {
			UpdateByInput();
			UpdateScoreByTime();
		}

		if(_state == States.Tutorial){
			UpdateByInput();
		}
	}

	/// <summary>
	/// Adds at most one point per frame and carries the remainder: at 60 fps each frame adds about
	/// 0.0167 s, so a point lands about every 8 frames, close to 8 points per second.
	/// </summary>
	private void UpdateScoreByTime () {
		_scoreTimeCounter += Time.deltaTime;
		if(_scoreTimeCounter >= TIME_PER_POINT) {
				AddScore(1);
				_scoreTimeCounter -= TIME_PER_POINT;
		}
	}

		

	/// <summary>
	/// A positive direction calls StrifeLeft and a negative one StrifeRight; zero recentres the
	/// player on every frame without input.
	/// </summary>
	private void UpdateByInput () {
		int moveDir = DORMEZOSingleton<GameInputManager>.Instance.GetMoveDir();
		if(moveDir > 0){
			player.StrifeLeft();
		} else if (moveDir < 0) {
			player.StrifeRight();
		} else {
			player.StrifeCenter();
		}
	}

	/// <summary>
	/// Type strings other than these two are ignored.
	/// </summary>
	private void OnPickup (string type) {
		switch (type) {
		case "ScorePickup":
			TakeScorePickup();
			break;
		case "LifePickup":
			TakeLifePickup();
			break;
		}
	}

	private void TakeLifePickup () {
		if(!DORMEZOSingleton<SettingsModel>.Instance.IsMute){
			AudioSource.PlayClipAtPoint(comboSnd, Vector3.zero);
		}
		DORMEZOSingleton<SinglePlayerModel>.Instance.Credits++;
		CreatePlayerShadowOSF("+1 LIFE");
	}


	/// <summary>
	/// Each pickup restarts two timers: the loop sound pauses 0.1 s after the last pickup and the
	/// combo closes 0.3 s after it. Pickups less than 0.3 s apart add to one combo; three in a row
	/// end as a "+36" label.
	/// </summary>
	private void TakeScorePickup () {
		_comboCounter++;
		if(!_pickUpsAudio.isPlaying && !DORMEZOSingleton<SettingsModel>.Instance.IsMute) {
			_pickUpsAudio.Play();
		}

		CancelInvoke("PausePickUpSnd");
		Invoke("PausePickUpSnd", 0.1f);

		CancelInvoke("ComboEnd");
		Invoke("ComboEnd", 0.3f);

		AddScore(POINTS_PER_PICKUP);
	}

	private void PausePickUpSnd () {
		_pickUpsAudio.Pause();
	}

	private void ComboEnd () {
		// With COMBO_AMT at 1, any closed combo shows its label.
		if(_comboCounter >= COMBO_AMT) {
			if(!DORMEZOSingleton<SettingsModel>.Instance.IsMute){
				AudioSource.PlayClipAtPoint(comboSnd, Vector3.zero);
			}
			CreatePlayerShadowOSF("+" + (_comboCounter * POINTS_PER_PICKUP).ToString());
			_comboCounter = 0;
		}

		_pickUpsAudio.Stop();
	}

	/// <summary>
	/// Keeps the pooled object's own z and copies only x and y from the player, so it draws at its
	/// own depth.
	/// </summary>
	private void CreatePlayerShadowOSF (string str) {
		GameObject osfObj = DORMEZOSingleton<ObjectPool>.Instance.Allocate(osfPrefab);
		PlayerShadowOSF osf = osfObj.GetComponent<PlayerShadowOSF>();
		osf.DoAnim(str);
		Vector3 shadowPos = player.transform.position;
		shadowPos.z = osf.transform.position.z;
		osf.transform.position = shadowPos;
	}

	/// <summary>
	/// One call levels up at most once: with _lvlScore at 995, a 12-point pickup gives 1007,
	/// LevelUp runs and 7 carries into the next level.
	/// </summary>
	private void AddScore (int val) {
		_score += val;
		_lvlScore += val;

		UpdateScoreUI();

		if(_lvlScore >= POINTS_PER_LVL) {
			_lvlScore -= POINTS_PER_LVL;
			LevelUp();
		}
	}
	
	private void LevelUp () {
		// Started by name so Die can stop it with StopCoroutine("LevelUpCoro"), which only stops
		// coroutines started by string.
		StartCoroutine("LevelUpCoro");
	}

	private IEnumerator LevelUpCoro () {
		_lineMoveController.CanAddCollidables = false;

		// Only off-screen obstacles and pickups are disabled, so nothing the player can see
		// vanishes.
		GameObject[] obs = GameObject.FindGameObjectsWithTag("Obstacle");
		for (int i = 0; i < obs.Length; i++) {
			if(!obs[i].renderer.isVisible){
				obs[i].SetActive(false);
			}
		}

		obs = GameObject.FindGameObjectsWithTag("Pickup");
		for (int i = 0; i < obs.Length; i++) {
			if(!obs[i].renderer.isVisible){
				obs[i].SetActive(false);
			}
		}

		DORMEZOSingleton<GLDManager>.Instance.CurrentLevel++;
        UpdateLevelUI();

		// LevelUp keeps Update scoring and steering while spawning is paused for the 1.7 s wait.
		_state = States.LevelUp;

		yield return new WaitForSeconds(1.7f);

		// Passes the new zero-based level, one less than the number shown in the level label.
		SinglePlayerServices.HandleLevelUp(DORMEZOSingleton<GLDManager>.Instance.CurrentLevel);

		_state = States.InGame;
		_lineMoveController.CanAddCollidables = true;

		StartCoroutine("SwitchColorCoro");

		centerLebel.Show("LEVEL " + (DORMEZOSingleton<GLDManager>.Instance.CurrentLevel + 1));

		_lineMoveController.ChangeSpeed(DORMEZOSingleton<GLDManager>.Instance.GetCurrentSpeed(), 1);

		yield return new WaitForSeconds(0.2f);
		if(!DORMEZOSingleton<SettingsModel>.Instance.IsMute){
			AudioSource.PlayClipAtPoint(levelUpSnd, Vector3.zero);
		}
	}

	/// <summary>
	/// Steps t by 0.01 every 0.01 s, about 100 steps, so the fade takes at least a second, and
	/// longer when frames run slower than the wait.
	/// </summary>
	private IEnumerator SwitchColorCoro () {
		Color fromColor = GetLevelColor(DORMEZOSingleton<GLDManager>.Instance.CurrentLevel - 1);
		Color toColor = GetLevelColor(DORMEZOSingleton<GLDManager>.Instance.CurrentLevel);

		float t = 0f;
		while(t <= 1){
			yield return new WaitForSeconds(0.01f);
			Camera.main.backgroundColor = Color.Lerp(fromColor, toColor, t);
			t += 0.01f;
		}
	}

	public Color[] levelBgColors;
	/// <summary>
	/// Wraps the level around the colour array: with 4 colours, level 5 uses index 1.
	/// </summary>
	private Color GetLevelColor (int level) {
		return levelBgColors[level % levelBgColors.Length];
	}

	private void OnPlayerCollide () {
		player.Explode();
		Die();
	}

	private void Die () {
		StopCoroutine("LevelUpCoro");

		if(!DORMEZOSingleton<SettingsModel>.Instance.IsMute){
			AudioSource.PlayClipAtPoint(deathSnd, Vector3.zero);
		}

		if(DORMEZOSingleton<SettingsModel>.Instance.IsVibrate){
			Handheld.Vibrate();
		}

		_state = States.Die;
		// GameOver is handed to ChangeSpeed as a callback rather than called here, so the
		// game-over work follows the slowdown to speed 0.
		_lineMoveController.ChangeSpeed(0, 1, GameOver);
	}

	private void GameOver () {
        Debug.Log("GameMain.GameOver");
        DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.PlayCrossFade(menuMusicSnd, 0.5f, true);

		_state = States.GameOver;

		// Must be set before IsNewHighScore is read, because the Score setter is what updates
		// HighScore and that flag.
		DORMEZOSingleton<SinglePlayerModel>.Instance.Score = _score;

		if(DORMEZOSingleton<SinglePlayerModel>.Instance.IsNewHighScore){
			DORMEZOSingleton<FBIntegrationMngr>.Instance.SubmitScore();
		}
		DORMEZOSingleton<SinglePlayerModel>.Instance.GameColor = Camera.main.backgroundColor;

		SinglePlayerServices.SetPlayerScore(_score);

		//Delay it so the calculation would be right
		LeanTween.delayedCall(0.15f, ShowGameOverPanel);
	}

	private void ShowGameOverPanel () {
		DORMEZOAdsManagerSc.ShowBanner();
		// With 2 continues, and a continue taken after each death, the first two deaths offer a
		// continue and the third reaches the end panel.
		if(_numOfContinue == 0){
			EventManager.GameEnd();
			EventManager.ShowGamePanel(GamePanelType.GameEnd);
		} else {
		    EventManager.ShowGamePanel(GamePanelType.ContinueGame);
		}
	}

	/// <summary>
	/// Unlike LevelUpCoro, this disables the obstacles that are visible, clearing the screen around
	/// the player before the run resumes.
	/// </summary>
	private void ContinueGame () {
		_numOfContinue--;
		GameObject[] obs = GameObject.FindGameObjectsWithTag("Obstacle");
		for (int i = 0; i < obs.Length; i++) {
			if(obs[i].renderer.isVisible){
				obs[i].SetActive(false);
			}
		}

		DORMEZOAdsManagerSc.HideBanner();

		centerLebel.Show("CONTINUE!!!");

		if(!DORMEZOSingleton<SettingsModel>.Instance.IsMute){
			AudioSource.PlayClipAtPoint(continueSnd, Vector3.zero);
		}

		_state = States.InGame;
		_lineMoveController.CanAddCollidables = true;
        _lineMoveController.ChangeSpeed(DORMEZOSingleton<GLDManager>.Instance.GetCurrentSpeed());

        DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.PlayDelay(gameMusicSnd, 0.648f, true);

		player.Reset();
	}

	public void OnHome () {
		Application.LoadLevel("MainMenu");
	}

	private void OnApplicationPause (bool pauseStatus) {
		// Only during active play; pausing in pre-game, the tutorial or after death shows no
		// panel.
		if(pauseStatus && (_state == States.InGame || _state == States.LevelUp)){
			EventManager.ShowGamePanel(GamePanelType.Pause);
		}
	}

	private void OnDestroy () {
        DORMEZOSingleton<ObjectPool>.Instance.Clean();
		RemoveEventListeners();
	}

    /// <summary>
    /// Takes the first selected shop component among "m01" to "m06" and loads its clip from
    /// Resources under Sounds/Music as the game track.
    /// </summary>
    private void LoadCurrentMusic()
    {
        string clipPath = string.Empty;
        for (int i = 1; i <= 6; i++)
        {
            PlayerComponentProt comp = ShopSettings.GetComponentState("m0" + i);
            if (comp.isSelected)
            {
                clipPath = "Sounds/Music/" + comp.componentId;
                break;
            }
        }
        AudioClip clip = Resources.Load(clipPath) as AudioClip;
        if (clip == null)
        {
            // LoadCurrentMusic is called from Awake, so a clip that cannot be loaded stops setup
            // before the round can start.
            throw new System.Exception("Music clip " + clipPath + " Can't be loaded");
        }
        gameMusicSnd = clip;
    }
}

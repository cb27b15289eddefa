/*
 * Drives one multiplayer match. It waits for the server's match start, fills both names, then
 * resets the line and runners and hands off to the pre-game countdown. While racing it reads local
 * input, sends direction changes as bytes and steers both runners, one from local input and one
 * from the opponent's messages. A local crash sends Die and GameOver and ends the race as lost,
 * and a received GameOver ends it as won. Replay and new-match events, raised elsewhere, restart
 * the countdown or look for a new match.
 */
using UnityEngine;
using Game;

/// <summary>
/// Runs the MultiplayerGame scene: connecting, both profiles and the count-down, then the race on
/// one line with the opponent's runner steered by its messages; the first to crash loses.
/// </summary>
public class MultiplayerGameMain : MonoBehaviour {

	/// <summary>
	/// One point is earned every 0.125 seconds, which makes 8 points a second.
	/// </summary>
	private const float TIME_PER_POINT = 0.125f;

	public GamePlayer player;
	public GamePlayer opponent;
	public PreGamePanel preGamePanel;

	private LineMoveController _lineMoveController;
	private RealTimeService _server;
	private MultiPlayerModel _model;
	private bool _isRacing;
	private int _myDir;
	private int _hisDir;
	private int _score;
	private float _scoreTimeCounter;

	private void Awake () {
		_server = TTUSingleton<RealTimeService>.Instance;
		_model = TTUSingleton<MultiPlayerModel>.Instance;
		_lineMoveController = GetComponent<LineMoveController>();

		// Every subscription here is removed in OnDestroy, so the singletons and the static hub
		// hold no handler of a destroyed scene.
		_server.OnMatchStartedEvent += OnMatchStarted;
		_server.OnBytesReceivedEvent += OnBytesReceived;
		preGamePanel.OnCountDownCompleteEvent += StartRace;
		player.OnCollideEvent += OnPlayerCollide;
		EventManager.OnReplayMatchMP += StartCountDown;
		EventManager.OnNewMatchGameMP += NewMatch;
	}

	private void OnDestroy () {
		_server.OnMatchStartedEvent -= OnMatchStarted;
		_server.OnBytesReceivedEvent -= OnBytesReceived;
		preGamePanel.OnCountDownCompleteEvent -= StartRace;
		player.OnCollideEvent -= OnPlayerCollide;
		EventManager.OnReplayMatchMP -= StartCountDown;
		EventManager.OnNewMatchGameMP -= NewMatch;
	}

	private void Start () {
		TTUSingleton<GLDManager>.Instance.Reset();
		TTUSingleton<GLDManager>.Instance.IsTutorial = false;
		_lineMoveController.Init();
		_lineMoveController.CanAddCollidables = false;
		preGamePanel.ShowConnecting();
	}

	private void OnMatchStarted () {
		_model.MyData.Name = _server.PlayerName;
		_model.HisData.Name = _server.OpponentName;
		preGamePanel.UpdateProfiles();
		StartCountDown();
	}

	private void StartCountDown () {
		_isRacing = false;
		_score = 0;
		_scoreTimeCounter = 0;
		_myDir = _hisDir = 0;
		// A replay resets both stored scores along with the local count.
		_model.MyData.Score = _model.HisData.Score = 0;
		_lineMoveController.Init();
		_lineMoveController.CanAddCollidables = false;
		// The line stands still until StartRace sets the speed for the countdown's end.
		_lineMoveController.ChangeSpeed(0);
		player.Reset();
		opponent.Reset();
		preGamePanel.StartCountDown();
	}

	private void StartRace () {
		preGamePanel.Hide();
		_isRacing = true;
		_lineMoveController.CanAddCollidables = true;
		_lineMoveController.ChangeSpeed(TTUSingleton<GLDManager>.Instance.GetCurrentSpeed());
	}

	private void Update () {
		if (!_isRacing) return;

		int dir = DORMEZOSingleton<GameInputManager>.Instance.GetMoveDir();
		// A direction is sent only when it changes, as -1, 0 or 1 plus one: a left-only touch
		// gives 1 and goes as byte 2.
		if (dir != _myDir) {
			_myDir = dir;
			ChangeDirDto dto = new ChangeDirDto();
			dto.dir = (byte)(dir + 1);
			_server.SendBytes(dto.Serialize());
		}
		Steer(player, _myDir);
		Steer(opponent, _hisDir);

		_scoreTimeCounter += Time.deltaTime;
		// The counter keeps its remainder, but at most one point is added per frame: a 0.3 second
		// frame adds one point and leaves 0.175.
		if (_scoreTimeCounter >= TIME_PER_POINT) {
			_score++;
			_scoreTimeCounter -= TIME_PER_POINT;
		}
	}

	private void Steer (GamePlayer runner, int dir) {
		if (dir > 0) runner.StrifeLeft();
		else if (dir < 0) runner.StrifeRight();
		else runner.StrifeCenter();
	}

	private void OnPlayerCollide () {
		// After the race has ended, further collisions are ignored.
		if (!_isRacing) return;
		player.Explode();
		// Die goes out before GameOver, so the opponent's side can explode this runner before it
		// ends the race.
		_server.SendBytes(new DieDto().Serialize());
		GameOverDto gameOver = new GameOverDto();
		gameOver.score = _score;
		_server.SendBytes(gameOver.Serialize());
		EndRace(false);
	}

	private void OnBytesReceived (byte[] data) {
		BaseDto dto = BaseDto.Deserialize(data);
		if (dto is ChangeDirDto) {
			// The byte is decoded back to -1, 0 or 1 by subtracting one.
			_hisDir = ((ChangeDirDto)dto).dir - 1;
		} else if (dto is DieDto) {
			opponent.Explode();
		} else if (dto is GameOverDto) {
			_model.HisData.Score = ((GameOverDto)dto).score;
			// The opponent's score is stored in every case, but it counts as a win only while this
			// side is still racing.
			if (_isRacing) EndRace(true);
		}
	}

	private void EndRace (bool won) {
		_isRacing = false;
		// The line is slowed to zero instead of being stopped at once.
		_lineMoveController.ChangeSpeed(0, 1);
		_model.IsWon = won;
		_model.MyData.Score = _score;
		EventManager.ShowGamePanel(GamePanelType.MultiplayerGameOver);
	}

	private void NewMatch () {
		_server.Disconnect();
		preGamePanel.ShowConnecting();
		_server.FindMatch(2, 2, false);
	}
}

/*
 * Runs a main-menu background game. It resets level state to level 1, starts the line movement one
 * second in, and each frame may pick a random strafe direction for the player until Stop ramps the
 * speed to zero.
 */
using UnityEngine;
using Game;

//logic for MainMenu background game

public class BgGame : MonoBehaviour {

	private LineMoveController _lineMoveController;
	public GamePlayer player;

	void Start () 
	{
		InitBgGame ();
		LeanTween.delayedCall(gameObject,1f,StartMove);//wait this time before start
	}
	
	public void Stop(float time)
	{
		_isRunning = false;
		_lineMoveController.ChangeSpeed (0, time);
	}
	
	private void InitBgGame()
	{
		TTUSingleton<GLDManager>.Instance.Reset();
		TTUSingleton<GLDManager>.Instance.CurrentLevel = 1;

		_lineMoveController = GetComponent<LineMoveController> ();
		_lineMoveController.Init ();
		_lineMoveController.CanAddCollidables = false;//dont add collidable, only background

	}

	private void StartMove()
	{
		_isRunning = true;
		
		_lineMoveController.ChangeSpeed (5f, 0.7f);
	}

	private int _dir;
	private bool _isRunning;
	void Update()
	{
		if (!_isRunning) return;
		// The roll gives 0–99, so only 99 passes: about a 1% chance per frame of a new direction,
		// drawn from -1, 0 or 1.
		if (Random.Range (0, 100) > 98)
		{
			_dir = Random.Range(-1,2); 
		}
		if (_dir > 0) player.StrifeLeft();
		else if (_dir < 0) player.StrifeRight();
		else player.StrifeCenter();
	}

	void OnDestroy()
	{
		LeanTween.cancel (gameObject);
	}
}

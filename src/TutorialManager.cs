/*
 * Walks the player through three steps: hold a positive move direction, then a negative one, then
 * none, each for 1.2 seconds. Update measures how long the direction has stayed unchanged and
 * calls the current step's handler, which advances only if the held direction matches. The last
 * step hides the panel and raises OnTutorialEndEvent.
 */
using UnityEngine;
using System;

public class TutorialManager : MonoBehaviour {

	public event Action OnTutorialEndEvent;
	
	public TutorialPanel tutorialPanel;

	private int _prevDir;
	private float _timeHeld;
	private Action _onHoldComplete;

	private void Awake () {
	
	}

	private void Start () {
	
	}

	public void StartTutorial () {
		ShowRightTutorial();
	}

	private void ShowRightTutorial () {
		tutorialPanel.ShowStep(0);
		_onHoldComplete = OnRightHoldComplete;
	}

	private void OnRightHoldComplete () {
		if(_prevDir > 0){
			ShowLeftTutorial();
		}
	}

	private void ShowLeftTutorial () {
		tutorialPanel.ShowStep(1);
		_onHoldComplete = OnLeftHoldComplete;
	}

	private void OnLeftHoldComplete () {
		if(_prevDir < 0){
			ShowMiddleTutorial();
		}
	}

	private void ShowMiddleTutorial (){
		tutorialPanel.ShowStep(2);
		_onHoldComplete = OnMiddleHoldComplete;
	}

	private void OnMiddleHoldComplete () {
		if(_prevDir == 0) {
			EndTutorial();
		}
	}

	private void EndTutorial () {
		_onHoldComplete = null;
		Hide();

		if(OnTutorialEndEvent != null){
			OnTutorialEndEvent();
		}		
	}

	public void Hide () {
		tutorialPanel.Hide();
	}

	private void Update () {
		int moveDir = DORMEZOSingleton<GameInputManager>.Instance.GetMoveDir();
		// _prevDir still holds last frame's value here, so any change of direction restarts the
		// count; it is updated only at the end.
		if(_prevDir == moveDir){
			_timeHeld += Time.deltaTime;
		} else {
			_timeHeld = 0;
		}

		if(_timeHeld >= 1.2f){
			if(_onHoldComplete != null){
				_onHoldComplete();
			}
			// Cleared after each completed hold, so a direction that does not match is checked
			// again only after another 1.2 s.
			_timeHeld = 0;
		}

		_prevDir = moveDir;
	}
}

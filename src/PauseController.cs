/*
 * Pauses and resumes the game through Time.timeScale, and restores normal time when destroyed.
 */
using UnityEngine;

public class PauseController : ShowableWindow {

	public override void Show () {
		Time.timeScale = 0;
	}

	public override void Hide () {
		Time.timeScale = 1;
	}

	public bool IsPaused {
		get { 
			return Time.timeScale == 0;
		}
	}

	private void OnDestroy () {
		Time.timeScale = 1;
	}
}

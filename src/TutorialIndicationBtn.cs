/*
 * Shows a hint indicator after two seconds without a press; every press hides it and restarts the
 * wait.
 */
using UnityEngine;

public class TutorialIndicationBtn : MonoBehaviour {

	public GameObject indicator;

	private void Start () {
		StartWait();
	}

	private void StartWait () {
		CancelInvoke("ShowIndicator");
		indicator.SetActive(false);

		Invoke("ShowIndicator", 2f);
	}

	private void ShowIndicator () {
		indicator.SetActive(true);
	}

	private void OnPress (bool isPressed) {
		if(isPressed){
			StartWait();
		}
	}
}

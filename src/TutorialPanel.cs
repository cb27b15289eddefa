/*
 * Shows one tutorial step widget at a time and replays the panel's show tween each time a step is
 * shown.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {

	public UIWidget[] steps;
	private UITweener _showAnim;
	/// <summary>
	/// -1 means no step has been shown yet, which makes Hide do nothing.
	/// </summary>
	private int _currentStep = -1;

	private void Awake () {
		_showAnim = GetComponent<UITweener>();
	}

	private void Start () {
		_showAnim.enabled = false;
		for (int i = 0; i < steps.Length; i++) {
			steps[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// i must be a valid index into steps; the previous step is hidden first.
	/// </summary>
	public void ShowStep (int i) {
		Hide();

		_currentStep = i;
		steps[_currentStep].gameObject.SetActive(true);

		_showAnim.enabled = true;
		_showAnim.ResetToBeginning();
		_showAnim.PlayForward();
	}

	public void Hide () {
		if(_currentStep == -1){
			return;
		}
		steps[_currentStep].gameObject.SetActive(false);
	}
}

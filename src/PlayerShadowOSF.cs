using UnityEngine;

/// <summary>
/// Popup text over the runner: shows, floats up and fades, then goes back to the pool inactive.
/// </summary>
public class PlayerShadowOSF : MonoBehaviour {

	private const float ANIM_TIME = 0.8f;
	private const float FLOAT_DISTANCE = 1.5f;

	private UILabel _label;
	private float _progress;

	private void Awake () {
		_label = GetComponent<UILabel>();
	}

	public void DoAnim (string text) {
		_label.text = text;
		_label.alpha = 1;
		_progress = 0;
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, UpdateAnim, 0f, 1f, ANIM_TIME).setOnComplete(OnAnimComplete);
	}

	private void UpdateAnim (float progress) {
		transform.position += Vector3.up * FLOAT_DISTANCE * (progress - _progress);
		_progress = progress;
		_label.alpha = 1 - progress;
	}

	private void OnAnimComplete () {
		gameObject.SetActive(false);
	}
}

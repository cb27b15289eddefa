using UnityEngine;

/// <summary>
/// Centre label that shows a text at once and fades it out.
/// </summary>
public class ShowAnimLabel : MonoBehaviour {

	private const float SHOW_TIME = 1.5f;

	private UILabel _label;

	private void Awake () {
		_label = GetComponent<UILabel>();
	}

	public void Show (string text) {
		_label.text = text;
		_label.alpha = 1;
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, UpdateAlpha, 1f, 0f, SHOW_TIME).setEase(LeanTweenType.easeInOutCubic);
	}

	private void UpdateAlpha (float alpha) {
		_label.alpha = alpha;
	}

	private void OnDestroy () {
		LeanTween.cancel(gameObject);
	}
}

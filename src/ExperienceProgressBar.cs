using System;
using UnityEngine;

/// <summary>
/// Fills towards the level's maximum experience; a score past the maximum stops the fill there and
/// is reported back as the rest.
/// </summary>
public class ExperienceProgressBar : MonoBehaviour {

	private const float ANIM_TIME = 1f;

	/// <summary>
	/// The experience reached and the score beyond the maximum, 0 when none.
	/// </summary>
	public event Action<int, int> onAnimCompleteEvent;

	public UI2DSprite fill;

	private int _current;
	private int _min;
	private int _max;

	public void Init (int current, int min, int max) {
		_current = current;
		_min = min;
		_max = max;
		fill.fillAmount = GetFill(current);
	}

	public void AddScore (int score) {
		int reached = Math.Min(_current + score, _max);
		int rest = _current + score - reached;
		LeanTween.value(gameObject, UpdateFill, GetFill(_current), GetFill(reached), ANIM_TIME).setOnComplete(() => {
			_current = reached;
			if (onAnimCompleteEvent != null) onAnimCompleteEvent(reached, rest);
		});
	}

	private float GetFill (int experience) {
		if (_max <= _min) return 1f;
		return (float)(experience - _min) / (_max - _min);
	}

	private void UpdateFill (float val) {
		fill.fillAmount = val;
	}
}

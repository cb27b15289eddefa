/*
 * Two-state button that shows either its enabled or disabled object, starts enabled and flips
 * state on each click, with Start and OnClick open to overrides.
 */
using UnityEngine;

public class ToggleBtn : MonoBehaviour {

	public GameObject enabled,disabled;
	bool _isEnabled = true;
	public bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
			UpdateViews();
		}
	}

	protected virtual void Start()
	{
		IsEnabled = true;
	}

	protected virtual void OnClick()
	{
		IsEnabled = !IsEnabled;
	}

	private void UpdateViews()
	{
		if (enabled != null) enabled.SetActive(_isEnabled);
		if (disabled != null) disabled.SetActive(!_isEnabled);
	}
}

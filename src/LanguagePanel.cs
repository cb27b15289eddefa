/*
 * Lets the player choose a language from child toggles named after languages. The toggle matching
 * the current language starts checked, and checking another one switches the localization language
 * and hides the panel 0.3 s later.
 */
using UnityEngine;
using I2.Loc;

public class LanguagePanel : MonoBehaviour {

	private AnimatedPanel _panel;
	private UIToggle[] _toggles;

	void Awake ()
	{
		_panel = GetComponent<AnimatedPanel> ();
		Init ();
	}

	void Start () 
	{
	}

	private void Init()
	{
		_toggles = GetComponentsInChildren<UIToggle> ();

		for (int i = 0; i < _toggles.Length; i++) 
		{
			EventDelegate.Add(_toggles[i].onChange, OnValueChange);
			if (_toggles[i].name == LocalizationManager.CurrentLanguage)
			{
				_toggles[i].value = true;
			}
		}
	}

	public void OnValueChange()
	{
		// onChange also fires for the toggle being unchecked; only the newly checked one goes on.
		if (GetActive.value == false)
		{
			return;
		}
		if (LocalizationManager.CurrentLanguage == GetActive.name)
		{
			return;
		}
		Debug.Log ("LanguagePanel.OnValueChange " + GetActive.name);
		LocalizationManager.CurrentLanguage = GetActive.name;
		LeanTween.delayedCall(0.3f, _panel.Hide);
	}

	public UIToggle GetActive
	{
		get
		{
			return UIToggle.current;
		}
	}

	void OnDestroy ()
	{
		for (int i = 0; i < _toggles.Length; i++) 
		{
			EventDelegate.Remove(_toggles[i].onChange, OnValueChange);
		}
	}
}

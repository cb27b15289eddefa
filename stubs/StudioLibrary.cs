// Stand-in for the studio's utility library, which ships under two prefixes, TTU and DORMEZO: each
// class is written once under TTU and the DORMEZO name is a one-line subclass, so both names reach
// the same singletons and prefs. Ads, Game Center, billing and the overlay are plain stand-ins that
// log what they are asked; billing answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Instance creates the behaviour on first use and keeps it across scenes.</summary>
public class TTUSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		if (_instance == null) _instance = this as T;
	}
}

public class DORMEZOSingleton<T> : TTUSingleton<T> where T : MonoBehaviour { }

/// <summary>Strings, ints and bools over PlayerPrefs; a bool is kept as 1 or 0.</summary>
public class TTUPlayerPrefsWrapperSc
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static string GetValue(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static int GetValue(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static bool GetValue(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
	public static void SetValue(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static void SetValue(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static void SetValue(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
}

public class DORMEZOPlayerPrefsWrapperSc : TTUPlayerPrefsWrapperSc { }

public class TTUAdsManagerSc
{
	public static void ShowBanner() { Debug.Log("Ads: banner shown"); }
	public static void HideBanner() { Debug.Log("Ads: banner hidden"); }
	public static void ShowInterstitial(Action onClosed) { Debug.Log("Ads: interstitial shown"); }
}

public class DORMEZOAdsManagerSc : TTUAdsManagerSc { }

/// <summary>Game Center: signing in succeeds; scores and achievements are only written down.</summary>
public class TTUSocial : TTUSingleton<TTUSocial>
{
	public static readonly List<string> reported = new List<string>();
	public event Action<bool> onAuthenticateEvent;

	public void Authenticate()
	{
		Social.localUser.authenticated = true;
		if (onAuthenticateEvent != null) onAuthenticateEvent(true);
	}

	public void SetPlayerScore(string leaderboardId, long score, Action<bool> callback)
	{
		reported.Add(leaderboardId + " " + score);
		Debug.Log("Social: score " + score + " to " + leaderboardId);
	}

	public void ReportProgress(string achievementId, double progress)
	{
		reported.Add(achievementId + " " + progress);
		Debug.Log("Social: achievement " + achievementId + " " + progress);
	}
}

public class DORMEZOSocial : TTUSocial { }

/// <summary>One looping music source.</summary>
public class DORMEZOBgMusicMng : DORMEZOSingleton<DORMEZOBgMusicMng>
{
	private AudioSource _source;

	private AudioSource Source
	{
		get
		{
			if (_source == null) _source = gameObject.AddComponent<AudioSource>();
			return _source;
		}
	}

	public void Play(AudioClip clip, bool loop)
	{
		LeanTween.cancel(gameObject);
		Source.clip = clip;
		Source.loop = loop;
		Source.Play();
	}

	public void PlayDelay(AudioClip clip, float delay, bool loop)
	{
		LeanTween.cancel(gameObject);
		LeanTween.delayedCall(gameObject, delay, () => Play(clip, loop));
	}

	public void PlayCrossFade(AudioClip clip, float time, bool loop) { Play(clip, loop); }

	public bool IsPlayingClip(AudioClip clip) { return clip != null && Source.isPlaying && Source.clip == clip; }
}

public class TTUNetworkCheck : TTUSingleton<TTUNetworkCheck>
{
	public void Init() { }

	public static bool HasInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}

public class TTUOverLayMsg : TTUSingleton<TTUOverLayMsg>
{
	public event Action OnOverlayDismissed;

	public void Show(string text, bool showOkButton)
	{
		Debug.Log("Overlay: " + text);
	}
}

/// <summary>Billing: nothing is ever bought here.</summary>
public class TTUInAppBiller : TTUSingleton<TTUInAppBiller>
{
	public void Init() { Debug.Log("Billing: no store here, nothing is paid"); }
}

/// <summary>Remote settings: none are fetched, so every value is its default.</summary>
public class TTUConfig
{
	private static readonly TTUConfig _config = new TTUConfig();
	public static TTUConfig Instance() { return _config; }
	public void Init() { }
	public string GetValue(string key, string defaultValue) { return defaultValue; }
}

public class ShareManager : TTUSingleton<ShareManager>
{
	public void Init(string storeLink) { }
}

public class TTUButtonPressedAnimSc : MonoBehaviour
{
	public static AudioClip defaultSound;
	public static void SetDefaultSound(AudioClip clip) { defaultSound = clip; }
}

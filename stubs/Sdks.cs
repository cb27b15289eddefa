// Stand-ins for the platform SDK (PsdkStartupListnerService reports ready on its first frame) and
// for I2 Localization (the current language only).
using System;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	/// <summary>Created in the current scene on first use; a new scene makes a new one.</summary>
	public class PsdkSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return _instance;
			}
		}
	}

	public class PsdkStartupListnerService : PsdkSingleton<PsdkStartupListnerService>
	{
		public event Action onPsdkReady;
		private bool _ready;

		private void Update()
		{
			if (_ready) return;
			_ready = true;
			if (onPsdkReady != null) onPsdkReady();
		}
	}
}

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static string CurrentLanguage = "English";
	}
}

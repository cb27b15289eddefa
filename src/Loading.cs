/*
 * Runs the loading scene. It counts sessions in preferences, starts Facebook, billing, the network
 * check, config, sharing, social sign-in and the real-time service, and loads the main menu once
 * the PSDK reports ready. Social sign-in is recorded when it finishes but does not hold up the
 * scene change.
 */
using UnityEngine;
using TabTale;
using TabTale.Plugins.PSDK;

public class Loading : MonoBehaviour
{
	public AudioClip defaultBtnSound;

	void Awake ()
	{
		// Incremented and saved on every launch, so the first launch is 1; FBReminderBox reads
		// this value.
		sessionNumber = PlayerPrefs.GetInt("sessionNumber",0)+1;
		PlayerPrefs.SetInt("sessionNumber",sessionNumber);
		PsdkSingleton<PsdkStartupListnerService>.Instance.onPsdkReady += OnPSDKComplete;
		FB.Init(()=>{});
	}

	public static int sessionNumber = 1;
	//Load data first
	void Start ()
	{
		Debug.Log ("Loading.Start" + TimeStr ());
		Application.targetFrameRate = 60;
		TTUSingleton<TTUInAppBiller>.Instance.Init ();
		TTUSingleton<TTUNetworkCheck>.Instance.Init ();
		TTUConfig.Instance ().Init ();

		// The store link is read from config, so config must be initialised first.
		TTUSingleton<ShareManager>.Instance.Init (TTUConfig.Instance ().GetValue ("storeLink", string.Empty));
		AddNotifications ();

		if (defaultBtnSound != null)
		{
			TTUButtonPressedAnimSc.SetDefaultSound(defaultBtnSound);
		}
			
		TTUSingleton<TTUSocial>.Instance.onAuthenticateEvent += OnSocialComplete;
		TTUSingleton<TTUSocial>.Instance.Authenticate ();
		TTUSingleton<RealTimeService>.Instance.Init ("MultiplayerGame");
	}
	private void OnPSDKComplete()
	{
		Debug.Log ("Loading.OnPSDKComplete " + TimeStr ());
		// Each handler unsubscribes itself, so it fires at most once per load.
		PsdkSingleton<PsdkStartupListnerService>.Instance.onPsdkReady -= OnPSDKComplete;
		_isPSDKComplete = true;
		CheckTasksComplete ();
	}
	private bool _isSocailComplete;
	private void OnSocialComplete(bool success)
	{
		Debug.Log ("Loading.OnSocialComplete " + success + TimeStr ());
		TTUSingleton<TTUSocial>.Instance.onAuthenticateEvent -= OnSocialComplete;
		_isSocailComplete = true;
		CheckTasksComplete ();
	}
	private bool _isPSDKComplete;
	private void CheckTasksComplete()
	{
		if (_isPSDKComplete) 
		{
			LoadNextLevel();
		}
	}
	private void LoadNextLevel()
	{
		Debug.Log ("Loading.LoadNextLevel" + TimeStr ());
		Application.LoadLevel("MainMenu");
	}

	private void AddNotifications ()
	{
	}

	void OnDestroy()
	{
		PsdkSingleton<PsdkStartupListnerService>.Instance.onPsdkReady -= OnPSDKComplete;

		TTUSingleton<TTUSocial>.Instance.onAuthenticateEvent -= OnSocialComplete;
	}

	private string TimeStr()
	{
		return " == Time:" + System.DateTime.Now.ToString();
	}
}

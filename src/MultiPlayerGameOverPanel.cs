/*
 * Shows the multiplayer result: the win or lose widget, both players' profiles and, after a win,
 * an animated experience award. It also handles replay, new match and share. Listeners on the
 * real-time service and the experience bar are attached in Awake and removed in OnDestroy, so they
 * stay live while the panel is hidden. The isUpdatePending flag limits the award or ad to once per
 * match: Show clears it, and replay, new match and match start set it again.
 */
using System.Collections.Generic;
using UnityEngine;
using IFacebook.API;
using IFacebook.Common;

public class MultiPlayerGameOverPanel : ShowableWindow {
    public GuiProfileData myProfile;
    public GuiProfileData hisProfile;
    public ReadyBtn readyBtn1, readyBtn2;
    public UIWidget winWidget;
    public UIWidget loseWidget;
	public ExperienceProgressBar bar;
	public GameObject overlay;
    public List<GameObject> stuffToResetOnShow;

    private MultiPlayerModel _multiModel;
    private SinglePlayerModel _singleModel;
    private RealTimeService _server;

    private bool isUpdatePending = true;
    private void Awake() {
        _multiModel = TTUSingleton<MultiPlayerModel>.Instance;
        _singleModel = TTUSingleton<SinglePlayerModel>.Instance;
        _server = TTUSingleton<RealTimeService>.Instance;

        AddEventListeners();
    }

    private void Start () {
        // Awake has already run, so hiding here leaves the service and bar listeners attached.
        Hide();
    }
        
    private void AddEventListeners() {
        _server.OnMatchStartedEvent += OnMatchStarted;
        _server.OnPlayerDisconnectedEvent += OnRealTimePlayerDisconnected;
        bar.onAnimCompleteEvent += OnBarAnimcomplete;
    }
	private void RemoveEventListeners() {
        _server.OnMatchStartedEvent -= OnMatchStarted;
        _server.OnPlayerDisconnectedEvent -= OnRealTimePlayerDisconnected;
		bar.onAnimCompleteEvent -= OnBarAnimcomplete;
	}

    public override void Show() {
        gameObject.SetActive(true);
		overlay.SetActive(false);
        // The ready buttons are enabled only when connected; otherwise they keep their previous
        // state.
        if (_multiModel.IsConnected) {
            readyBtn1.Enable();
            readyBtn2.Enable();
        } 

        winWidget.gameObject.SetActive(_multiModel.IsWon);
        loseWidget.gameObject.SetActive(!_multiModel.IsWon);

        UpdateProfiles();
        PlayAnims();

		if (isUpdatePending) {
			if (_multiModel.IsWon) {
				overlay.SetActive(true);
				// The overlay stays up while the bar animates from the current experience within
				// this level's bounds. Each completion comes back to OnBarAnimcomplete.
				bar.Init(_singleModel.Experience, _singleModel.MinCurrentLvlXp, _singleModel.MaxCurrentLvlXp);
				bar.AddScore(_multiModel.MyData.Score);
			} else {
				// A loss adds no experience, so the ad shows at once instead of after the bar
				// animation.
				TTUAdsManagerSc.ShowInterstitial(null);
			}

			isUpdatePending = false;
		}
    }
	/// <summary>
	/// A positive excessScore gains one level and one credit, then animates that leftover against
	/// the new level's bounds. The chain ends on the first round with none left, which clears the
	/// overlay and shows the ad.
	/// </summary>
	private void OnBarAnimcomplete(int current, int excessScore) {
		// Saved first so that the next round's Init starts from the value the bar ended on.
		_singleModel.Experience = current;

		if (excessScore > 0) {
			_singleModel.Level++;
			_singleModel.Credits++;

			bar.Init(_singleModel.Experience, _singleModel.MinCurrentLvlXp, _singleModel.MaxCurrentLvlXp);
			bar.AddScore(excessScore);
		} else {
			overlay.SetActive(false);
			TTUAdsManagerSc.ShowInterstitial(null);
        }
    }
    private void ResetAnims() {
        // Rewinds every UITweener under the listed objects, so the next PlayAnims in Show plays
        // them from the start.
        foreach(GameObject go in stuffToResetOnShow) {
            UITweener[] tweeners = go.GetComponentsInChildren<UITweener>();
            for(int i = 0; i < tweeners.Length; i++) {
                tweeners[i].ResetToBeginning();
            }
        }
    }
    private void PlayAnims() {
        foreach (GameObject go in stuffToResetOnShow) {
            UITweener[] tweeners = go.GetComponentsInChildren<UITweener>();
            for (int i = 0; i < tweeners.Length; i++) {
                tweeners[i].PlayForward();
            }
        }
    }
    public override void Hide() {
        gameObject.SetActive(false);	
	}

    private void UpdateProfiles() {
        myProfile.UpdateData(_multiModel.MyData);
        hisProfile.UpdateData(_multiModel.HisData);
    }
    public void OnReplay() {
        // With no connection a replay can't start, so the buttons are disabled and isUpdatePending
        // is left as it is.
        if(!_multiModel.IsConnected) {
            readyBtn1.Disable();
            readyBtn2.Disable();
            return;
        }
        isUpdatePending = true;
        EventManager.ReplayMatchMP();
    }
    public void OnNewGame() {
        readyBtn1.Disable();
        readyBtn2.Disable();
        isUpdatePending = true;
        EventManager.NewMatchGameMP();
    }
    public void OnShare() {
        TTUSingleton<FBIntegrationMngr>.Instance.StartMultiFacebookShare(_multiModel.MyData.Score, _multiModel.HisData.Name);
        
        // On Android, sharing also ends the match: the disconnect handler disables the buttons,
        // then the service disconnects.
        if(Application.platform == RuntimePlatform.Android) {
            OnRealTimePlayerDisconnected(string.Empty);
            _server.Disconnect();
        }
    }
  
    private void OnMatchStarted() {
        readyBtn1.Enable();
        readyBtn2.Enable();
        isUpdatePending = true;
        ResetAnims();
    }
    private void OnRealTimePlayerDisconnected(string player) {
        readyBtn1.Disable();
        readyBtn2.Disable();
    }
    private void OnDestroy() {
        RemoveEventListeners();
    }
}

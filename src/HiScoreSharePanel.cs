/*
 * Offers a Facebook share of the single-player score and grants one credit when the share
 * succeeds. Share starts the request, and the result returns through the static OnShareEvent.
 * Whether the player shares or declines, the panel ends by showing the back-button panel.
 */
using UnityEngine;
using IFacebook.API;
using IFacebook.Common;
using System;

public class HiScoreSharePanel : ShowableWindow {

    public Action OnClose;

    private void OnEnable() {
        // Subscribed only while enabled, so a share result that arrives while the panel is
        // inactive adds no credit.
        FBIntegrationMngr.OnShareEvent += ShareHandler;
    }
    private void OnDisable() {
        FBIntegrationMngr.OnShareEvent -= ShareHandler;
    }

    public void Start() {
        gameObject.SetActive(false);
    }
    public void Share() {
        TTUSingleton<FBIntegrationMngr>.Instance.StartSingleFacebookShare(TTUSingleton<SinglePlayerModel>.Instance.Score);
    }
    public void NoShare() {
        EventManager.ShowGamePanel(GamePanelType.BackButton);
    }
    private void ShareHandler(bool success) {
        if (success) {
            TTUSingleton<SinglePlayerModel>.Instance.Credits++;
            Debug.Log("=~= Added life for share");
        } else {
            Debug.Log("=~= FAILED to add life from share");
        }
          
        EventManager.ShowGamePanel(GamePanelType.BackButton);
    }

    public override void Hide() {
        if (OnClose != null) OnClose();
        gameObject.SetActive(false);
    }
    public override void Show() {
        gameObject.SetActive(true);
    }
}

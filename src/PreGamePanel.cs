/*
 * Runs the multiplayer pre-game panel: a connecting label, then both players' profiles from the
 * cached MultiPlayerModel singleton, then a three-second countdown. StartCountDown resets the
 * counter and chains one-second tweens that drain the fill sprite from 1 to 0. Each tween's
 * completion decrements the seconds and either starts the next tween or raises
 * OnCountDownCompleteEvent.
 */
using System;
using UnityEngine;

public class PreGamePanel : ShowableWindow {
	public UILabel counterLbl;
	public UI2DSprite counterFill;
	public GuiProfileData myProfile;
	public GuiProfileData hisProfile;
	public UIWidget connectedWidget;
	public UILabel connectingLbl;
	
	public event Action OnCountDownCompleteEvent;
	
	private MultiPlayerModel _model;
	private int _secLeft = 3;
	
	private void Awake() {
		_model = TTUSingleton<MultiPlayerModel>.Instance;
	}
	
	private void Start() {
		connectedWidget.gameObject.SetActive(true);
		connectedWidget.gameObject.SetActive(false);
		counterLbl.text = _secLeft.ToString();
	}
	
	public void ShowConnecting() {
		EventManager.ShowGamePanel(GamePanelType.PreGameMP);
		connectingLbl.gameObject.SetActive(true);
		connectedWidget.gameObject.SetActive(false);
	}
	
	public void UpdateProfiles() {
		myProfile.UpdateData(_model.MyData);
		hisProfile.UpdateData(_model.HisData);
		
		connectingLbl.gameObject.SetActive(false);
		connectedWidget.gameObject.SetActive(true);
	}
		
	public override void Show() {
		gameObject.SetActive(true);
	}
	
	public override void Hide() {
		gameObject.SetActive(false);
	}
	
	//--- Three Second Count Down ---//
	public void StartCountDown() {
		EventManager.ShowGamePanel(GamePanelType.PreGameMP);
		_secLeft = 3;
		counterLbl.text = _secLeft.ToString();
		CountDown1Sec();
	}
	
	private void CountDown1Sec() {
		// Each tween lasts one second and is bound to gameObject, so OnDestroy's cancel stops any
		// pending step.
		LeanTween.value(gameObject, UpdateFill, 1f, 0f, 1f).setOnComplete(OnFillCountComplete);
	}
	
	private void UpdateFill(float val) {
		counterFill.fillAmount = val;
	}
	
	private void OnFillCountComplete() {
		_secLeft--;
		counterLbl.text = _secLeft.ToString();
		// Starting at 3, the label reads 2, 1, 0, and the event fires after the third tween.
		if (_secLeft > 0) {
			CountDown1Sec();
		} else {
			OnCountDownComplete();
		}
	}
	
	private void OnCountDownComplete() {
		if (OnCountDownCompleteEvent != null) OnCountDownCompleteEvent();
	}
	
	private void OnDestroy() {
		LeanTween.cancel(gameObject);
	}
}

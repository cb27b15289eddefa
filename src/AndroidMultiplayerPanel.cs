/*
 * Lets the player start a two-player real-time match, either a quick match or an invite, through
 * RealTimeService.FindMatch, and spins the button of the pending request each frame while it
 * waits. Any BackButton panel event resets the panel: the service is disconnected, the state
 * returns to Idle and both buttons are straightened. Resuming the app raises that same event if
 * the local user is no longer authenticated after a short wait. The event handler is attached in
 * Awake and detached in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using PelneRio;
using com.ootii.Geometry;

public class AndroidMultiplayerPanel : ShowableWindow
{
	/// <summary>
	/// Update spins a button only in the two waiting states; Idle leaves both still.
	/// </summary>
	private MPState mpState = MPState.Idle;
	private const float rotationSpeed = 3;

	public UI2DSprite quickMatchButton;
	public UI2DSprite inviteButton;
	
	private RealTimeService _server;

	private void Awake()
	{
		_server = TTUSingleton<RealTimeService>.Instance;

		EventManager.OnShowGamePanel += TryToReset;
	}
	
	private void OnDestroy()
	{
		_server = TTUSingleton<RealTimeService>.Instance;

		EventManager.OnShowGamePanel -= TryToReset;
	}

	private void OnApplicationPause(bool isPause)
	{
		Debug.Log ("AndroidMultiplayerPanel.OnApplicationPause = " + isPause + " && Social.localUser.authenticated = " + Social.localUser.authenticated);
		if ( !isPause )
			StartCoroutine (ResetIfDisconnected ());
	}

	private IEnumerator ResetIfDisconnected()
	{
		// Authentication is checked 0.6 s after resume rather than at once. A failed check raises
		// the BackButton event, so the reset happens through TryToReset like any other back
		// action.
		yield return new WaitForSeconds(0.6f);
		Debug.Log ("AndroidMultiplayerPanel.ResetIfDisconnected => Social.localUser.authenticated = " + Social.localUser.authenticated);
		if ( !Social.localUser.authenticated ) {
			EventManager.ShowGamePanel (GamePanelType.BackButton);
		}
	}

	private void Update()
	{
		//	only rotate if we are waiting for a match
		if (mpState == AndroidMultiplayerPanel.MPState.WaitingForQuickMatch) {
			rotateButton(quickMatchButton);
		}
		else if (mpState == AndroidMultiplayerPanel.MPState.WaitingForInvite) {
			rotateButton(inviteButton);
		}
	}

	public void TryToReset(GamePanelType pGamePanelType)
	{
		// Other panel types leave the panel and the connection as they are.
		if ( pGamePanelType == GamePanelType.BackButton ) {
			Reset();
		}
	}
	
	private void Reset()
	{
		Debug.Log("Resetting multiplayer panel");

		_server.Disconnect();
		mpState = AndroidMultiplayerPanel.MPState.Idle;
		ResetButtons();
	}
	
	public void ResetButtons()
	{
		quickMatchButton.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		inviteButton.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
	}

	public void MultiplayerQuickMatch()
	{
		// Resetting first disconnects any earlier search before the new request goes out. Both
		// buttons pass the same first two numbers to FindMatch and differ only in the last flag.
		Reset ();
		mpState = AndroidMultiplayerPanel.MPState.WaitingForQuickMatch;
		_server.FindMatch (2, 2, false);
	}
	
	public void MultiplayerInvite()
	{
		Reset();
		mpState = AndroidMultiplayerPanel.MPState.WaitingForInvite;

		_server.FindMatch (2, 2, true);
	}
	
	private void rotateButton(UI2DSprite button)
	{
		// The button turns by 3 units per second of frame time. ResetButtons undoes the turn by
		// setting the rotation back to identity.
		button.transform.RotateAround(Vector3.forward, -rotationSpeed * Time.deltaTime);
	}

	public override void Show ()
	{
		// Clears the state and the button rotation but, unlike Reset, does not disconnect the
		// service.
		mpState = MPState.Idle;
		Debug.Log("Multiplayer panel: resetting buttons");
		ResetButtons();
	}

	public override void Hide ()
	{
		ResetButtons ();
	}
	
	private enum MPState {
		Idle, WaitingForQuickMatch, WaitingForInvite
	}
}

// Stand-in for the real-time match service (a game's server): two seats, the player's and one
// opponent's that the host takes through the members under "Host side" (not service API). With
// both seats taken it loads the scene given to Init and raises OnMatchStartedEvent.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RealTimeService : TTUSingleton<RealTimeService>
{
	public event Action OnMatchStartedEvent;
	public event Action<string> OnPlayerDisconnectedEvent;
	public event Action<byte[]> OnBytesReceivedEvent;

	private string _sceneName;
	private bool _searching;
	private bool _opponentWaiting;

	public bool IsConnected { get; private set; }
	public bool IsInvite { get; private set; }
	public string OpponentName { get; private set; }
	public string PlayerName { get { return Social.localUser.userName; } }

	public void Init(string sceneName) { _sceneName = sceneName; }

	public void FindMatch(int minPlayers, int maxPlayers, bool invite)
	{
		Debug.Log("RealTimeService.FindMatch invite=" + invite);
		IsInvite = invite;
		_searching = true;
		TryStart();
	}

	public void Disconnect()
	{
		if (IsConnected) Debug.Log("RealTimeService: the opponent hears that " + PlayerName + " left");
		_searching = false;
		_opponentWaiting = false;
		IsConnected = false;
	}

	public void SendBytes(byte[] data)
	{
		if (!IsConnected) return;
		Debug.Log("RealTimeService: sent " + BitConverter.ToString(data));
		sent.Add(data);
	}

	#region Host side

	/// <summary>What the player sent to the opponent.</summary>
	public readonly List<byte[]> sent = new List<byte[]>();

	public void OpponentJoin(string name)
	{
		OpponentName = name;
		_opponentWaiting = true;
		TryStart();
	}

	public void OpponentSend(byte[] data)
	{
		if (IsConnected && OnBytesReceivedEvent != null) OnBytesReceivedEvent(data);
	}

	public void OpponentLeave()
	{
		_opponentWaiting = false;
		if (!IsConnected) return;
		IsConnected = false;
		if (OnPlayerDisconnectedEvent != null) OnPlayerDisconnectedEvent(OpponentName);
	}

	#endregion

	private void TryStart()
	{
		if (!_searching || !_opponentWaiting) return;
		_searching = false;
		IsConnected = true;
		Application.LoadLevel(_sceneName);
		StartCoroutine(RaiseMatchStarted());
	}

	/// <summary>Waits for the scene to load, so its objects hear the start.</summary>
	private IEnumerator RaiseMatchStarted()
	{
		yield return null;
		yield return null;
		if (IsConnected && OnMatchStartedEvent != null) OnMatchStartedEvent();
	}
}

/*
 * Shows a Facebook leaderboard in a scroll view. A login or score pull goes through the
 * integration manager, and when its data-fetched event fires the panel is shown with one row per
 * fetched user. Existing rows are reused, and the hidden prefab is cloned for any extras. Invites
 * reported while the panel is enabled add one credit per newly invited friend.
 */
using UnityEngine;
using System.Collections.Generic;


public class FBHighScorePanel : MonoBehaviour {

	public List<FBScoreBoardItem> scrollViewButtons;
	public UIScrollView scrollView;
	public FBScoreBoardItem scoreBoardItemPrefab;
	AnimatedPanel animPanel;

	void Awake()
	{
		animPanel = GetComponent<AnimatedPanel>();
		scoreBoardItemPrefab.gameObject.SetActive(false);
		scrollViewButtons = new List<FBScoreBoardItem>();
		// Subscribed from Awake until OnDestroy, so a fetch that arrives while the panel is hidden
		// still shows it.
		FBIntegrationMngr.OnDataFetched += PopulateScreen;
	}

	public void LoginToFacebook()
	{
		if (!TTUNetworkCheck.HasInternetConnection()) {
			Debug.Log ("FBHighScorePanel.LoginToFacebook No Internet Connection!");
			TTUSingleton<TTUOverLayMsg>.Instance.Show("No Internet Connection!", true);
			return;
		}
		StartFBLogin ();
	}

	public void StartFBLogin()
	{
		// Drops any registration on the overlay's dismissal event, so this login is not started
		// again when the overlay closes.
		TTUSingleton<TTUOverLayMsg>.Instance.OnOverlayDismissed -= StartFBLogin;
		if (!FB.IsLoggedIn) 
		{
			TTUSingleton<FBIntegrationMngr>.Instance.FBLogin();
		} 
		else 
		{
			TTUSingleton<FBIntegrationMngr>.Instance.PullScore();
		}
	}
	
	private void PopulateScreen()
	{
		animPanel.Show();
		for (int i = 0; i < TTUSingleton<FBIntegrationMngr>.Instance.gameUsers.Count; i++) 
		{
			FBGameUser user = TTUSingleton<FBIntegrationMngr>.Instance.gameUsers[i];
			// Reuses existing rows first; extra rows from an earlier longer list are hidden below.
			if (i < scrollViewButtons.Count)
			{
				scrollViewButtons[i].Init(user);
			} 
			else 
			{
				CreateNewButton(user);
			}

		}

		for (int i = 0; i< scrollViewButtons.Count; i++)
		{
			// Row i sits 225·i units below the prefab, e.g. row 2 is 450 units lower.
			Vector3 position = scoreBoardItemPrefab.transform.localPosition - 225f*(Vector3.up*i);
			scrollViewButtons[i].transform.localPosition = position;
			// Rows beyond the current user count stay hidden rather than destroyed.
			scrollViewButtons[i].gameObject.SetActive(i < TTUSingleton<FBIntegrationMngr>.Instance.gameUsers.Count);
		}
	}


	private void CreateNewButton(FBGameUser user)
	{
		GameObject newButton = NGUITools.AddChild(scrollView.gameObject, scoreBoardItemPrefab.gameObject);
		FBScoreBoardItem item = newButton.GetComponent<FBScoreBoardItem>();
		item.Init(user);
		scrollViewButtons.Add(item);
	}

	public void FBInvite()
	{
		TTUSingleton<FBIntegrationMngr>.Instance.StartFacebookInvite ();
	}


	void OnEnable()
	{
		FBIntegrationMngr.OnInviteEvent += HandleInvite;
	}
	
	void OnDisable()
	{
		FBIntegrationMngr.OnInviteEvent -= HandleInvite;
	}

	private void HandleInvite (int numOfInvited)
	{
		Debug.Log ("FBHighScorePanel.HandleInvite " + numOfInvited);
		// A failed invite (-1) and an invite with no new friends (0) both add nothing.
		if (numOfInvited > 0)
		{
			TTUSingleton<SinglePlayerModel>.Instance.Credits += numOfInvited;
		}
	}

	void OnDestroy()
	{
		FBIntegrationMngr.OnDataFetched -= PopulateScreen;
	}
}

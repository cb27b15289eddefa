/*
 * Wraps the Facebook SDK for the game: guarded login, feed shares and app invites that first
 * ensure login, and a leaderboard pulled from the app's scores endpoint. Pulled scores become
 * gameUsers, sorted highest first and reconciled with the local high score in either direction.
 * They are then announced through OnDataFetched, followed by profile picture downloads cached in
 * gameUserPictures. Outcomes leave through the static action fields, raised via EventManager.
 * Invited friend ids persist as a JSON list in preferences, so each friend counts toward invite
 * totals once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class FBIntegrationMngr : TTUSingleton<FBIntegrationMngr> {

    public List<FBGameUser> gameUsers;
    public Dictionary<string, Texture2D> gameUserPictures;
    public static Action<bool> OnShareEvent;
    public static Action<int> OnInviteEvent;
    public static Action OnDataFetched;
    public static Action<string> OnPlayerPictureLoaded;
    private string permissions = "public_profile,user_friends,publish_actions";

	protected override void Awake ()
	{
		base.Awake ();
		gameUsers = new List<FBGameUser> ();
		gameUserPictures = new Dictionary<string, Texture2D> ();
		if (FB.IsInitialized == false) 
		{
			// Starts initialisation if needed; until it completes, FBLogin reports failure.
			FB.Init(()=>{});
		}
		DeserializeInvitedUserIds ();
	}
	
	private List<string> invitedUserIds;
	private void DeserializeInvitedUserIds()
	{
		invitedUserIds = new List<string>();
		if (!TTUPlayerPrefsWrapperSc.HasKey ("FBIntegrationMngr_InvitedUserIds"))
		{
			return;
		}
		string raw = TTUPlayerPrefsWrapperSc.GetValue("FBIntegrationMngr_InvitedUserIds",string.Empty);
		// The stored text is the JSON array of id strings written by SerializeInvitedUserIds.
		List<object> arr = Facebook.MiniJSON.Json.Deserialize(raw) as List<object>;
		for (int i = 0; i < arr.Count; i++)
		{
			invitedUserIds.Add((string)arr[i]);
		}
	}

	private void SerializeInvitedUserIds()
	{
		string json = Facebook.MiniJSON.Json.Serialize (invitedUserIds);
		TTUPlayerPrefsWrapperSc.SetValue ("FBIntegrationMngr_InvitedUserIds", json);
	}

    private bool inInit;

    public void FBLogin(Action<bool> callback = null)
    {
		// Calls during a login in progress return at once, and their callback is never invoked.
		if (inLogIn)
		{
			return;
		}
		inLogIn = true;
        Debug.Log ("FBIntegrationMngr.FBLogin");
        if (FB.IsLoggedIn)
        {
			// Already logged in: success is reported right away, with no new login or score pull.
			EventManager.RaiseAction (callback, true);
			inLogIn = false;
            return;
        }

        // If Facebook is not yet initialised, no login starts and the attempt reports failure.
        if (!FB.IsLoggedIn && FB.IsInitialized)
        {
			FB.Login(permissions, (FBResult result)=>FacebookLoginCallback(result, callback));
        }
        else
        {
			inLogIn = false;
			EventManager.RaiseAction (callback, false);
        }
    }

	private bool inLogIn;
	private void FacebookLoginCallback(FBResult result, Action<bool> callback)
	{
		// The guard is cleared before the callback runs, so the callback may start another login.
		inLogIn = false;
		// Success means no error text and a logged-in user; a cancelled login reports false.
		EventManager.RaiseAction(callback, string.IsNullOrEmpty(result.Error) && FB.IsLoggedIn);
		// The leaderboard is pulled after every login attempt, successful or not.
		PullScore ();
	}

	public void StartSingleFacebookShare(float score)
	{
		// The share runs only if login succeeds; a failed login leaves OnShareEvent unraised.
		FBLogin (isLoggedIn =>{if (isLoggedIn) FacebookFeedShare(score);});
	}
	public void StartMultiFacebookShare(float score,string opponentName)
	{
		FBLogin (isLoggedIn =>{if (isLoggedIn) FacebookMultiFeedShare(score,opponentName);});
	}
	public void StartFacebookInvite()
	{
		FBLogin (isLoggedIn =>{if (isLoggedIn) FacebookInvite();});
	}

    public void SubmitScore()
    {
        float score = TTUSingleton<SinglePlayerModel>.Instance.HighScore;
        if (FB.IsLoggedIn)
        {
            // The score is sent as a whole number, e.g. 1234.6 becomes "1235".
            FB.API("/me/scores", Facebook.HttpMethod.POST, SubmitScoreCallback, new Dictionary<string, string> { { "score", score.ToString("0") } });
        }
    }

    private void SubmitScoreCallback(FBResult rslt)
    {
        if (string.IsNullOrEmpty(rslt.Error))
        {
            Debug.Log("Successfully Submited score to Facebook");
            // Reloads the leaderboard only after a successful submit, so a failing one is not
            // synced and sent again.
            PullScore();
        }
        else
        {
            Debug.Log("Failed to submit score to facebook with error:" + rslt.Error);
        }
    }

	public void PullScore()
	{
		// Failed requests are dropped, leaving gameUsers unchanged and OnDataFetched unraised.
		FB.API ("/" + FB.AppId + "/scores", Facebook.HttpMethod.GET, (FBResult rslt) =>
		           {
						if (string.IsNullOrEmpty(rslt.Error)) 
						{
							DecodePlayers(rslt.Text);
						}
				   }, (Dictionary<string, string>)null);
	}

	private void DecodePlayers(string pRawJson)
	{
		// A new list is built each time, so readers must fetch gameUsers again after
		// OnDataFetched.
		gameUsers = new List<FBGameUser>();
		Dictionary<string, object> rootData = Facebook.MiniJSON.Json.Deserialize(pRawJson) as Dictionary<string, object>;
		List<object> scoreArray = rootData["data"] as List<object>;
		foreach (object scoreItem in scoreArray)
		{
			Dictionary<string, object> scoreData = scoreItem as Dictionary<string, object>;
			Dictionary<string, object> user = scoreData["user"] as Dictionary<string, object>;
			FBGameUser newUser = new FBGameUser();
			newUser.playerId = (string)user["id"];
			newUser.playerName = (string)user["name"];
			// MiniJSON yields whole numbers as long, and the value passes through float on its way
			// to int.
			newUser.score = Mathf.FloorToInt((long)scoreData["score"]);
			gameUsers.Add(newUser);
			Debug.Log(" data fetched for user " + newUser.playerName);
			// Only the logged-in user's own entry is reconciled with the local high score.
			if (newUser.playerId == FB.UserId)
			{
				SyncModelScore(newUser);
			}
		}
		// Uses FBGameUser.CompareTo, so the highest score comes first.
		gameUsers.Sort();
		EventManager.RaiseAction(OnDataFetched);
		// Pictures start loading after listeners have built their rows, and each row picks up its
		// picture through OnPlayerPictureLoaded.
		LoadPictures ();
	}


	private void SyncModelScore(FBGameUser fbUser)
	{
		Debug.Log ("Starting Score Sync! FB~Local = " + fbUser.score + "~" + TTUSingleton<SinglePlayerModel>.Instance.HighScore);
		// Local 500 vs Facebook 300: the entry becomes 500 and is resubmitted, and the pull that
		// follows finds them equal. Facebook 700 vs local 500: the local high score becomes 700.
		if (TTUSingleton<SinglePlayerModel>.Instance.HighScore > fbUser.score)
		{
			Debug.Log("Score FB <<<< Local: " + TTUSingleton<SinglePlayerModel>.Instance.HighScore);
			fbUser.score = TTUSingleton<SinglePlayerModel>.Instance.HighScore;
			SubmitScore();
		} 
		else if (TTUSingleton<SinglePlayerModel>.Instance.HighScore < fbUser.score)
		{
			Debug.Log("Score FB >>>> Local: " + fbUser.score);
			TTUSingleton<SinglePlayerModel>.Instance.HighScore = fbUser.score;
		}
		else
		{
			Debug.Log("Score Up To Date " + fbUser.score);
		}
	}

	private void LoadPictures()
	{
		if (gameUserPictures == null) 
		{
			gameUserPictures = new Dictionary<string, Texture2D>();
		}
		foreach (FBGameUser user in gameUsers)
		{
			// Users whose picture is already cached are skipped.
			if (!gameUserPictures.ContainsKey(user.playerId))
			{
				// The loader is not stored; the pending API callback holds it until the reply
				// arrives.
				new PlayerPictureLoader(user);
			}
		}
	}

	class PlayerPictureLoader
	{
		FBGameUser user;
		public PlayerPictureLoader(FBGameUser gameUser)
		{
			user = gameUser;
			FB.API("/" + user.playerId + "/picture?redirect=true&width=150&height=150", Facebook.HttpMethod.GET, LoadSpecificPicture);
		}
		
		void LoadSpecificPicture(FBResult result)
	    {
			if (string.IsNullOrEmpty(result.Error))
			{
				// Keeps the first picture stored when two loaders for one user both succeed.
				if (!TTUSingleton<FBIntegrationMngr>.Instance.gameUserPictures.ContainsKey(user.playerId))
				{
					TTUSingleton<FBIntegrationMngr>.Instance.gameUserPictures.Add(user.playerId, result.Texture);
				}
				// Raised even if an earlier picture was kept, so rows waiting on this id still
				// check the cache.
				EventManager.RaiseAction(OnPlayerPictureLoaded, user.playerId);
				Debug.Log("Loaded picture for user " + user.playerName);
			}
	    }
	}
	
	private void FacebookFeedShare(float score)
	{
		FB.Feed (
			string.Empty,
			"http://play.google.com/store/apps/details?id=com.example.linebound",
			"Play Now 4 Free",
			"Can you beat my highest score" + score.ToString("0"),
			"Extreme, Challenging Game! \n Engaging Multiplayer Mode!",
			"http://content.example/linebound/BorderLineWinnerSP.jpg",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			(result)=>{EventManager.RaiseAction(OnShareEvent, string.IsNullOrEmpty(result.Error));});

	}

	private void FacebookMultiFeedShare(float score, string opponent)
	{
		FB.Feed (
			string.Empty,
			"http://play.google.com/store/apps/details?id=com.example.linebound",
			"I just beat " + opponent + "!",
			"Can you beat my highest score" + score.ToString("0"),
			"Challenge your friends today!",
			"http://content.example/linebound/BorderLineWinnerMP.jpg",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			(result)=>{EventManager.RaiseAction(OnShareEvent, string.IsNullOrEmpty(result.Error));});
	}

	public void FacebookInvite()
	{
		Debug.Log ("FBIntegrationMngr.FacebookInvite");
		FB.AppRequest ("Check this cool game",null,null,null,null,string.Empty,string.Empty,FBInviteCallBack);
	}

	private void FBInviteCallBack(FBResult rslt)
	{
		Debug.Log ("FBIntegrationMngr.FBInviteCallBack " + rslt.Error + " " + rslt.Text);
		if (!string.IsNullOrEmpty (rslt.Error))
		{
		    // -1 tells listeners the request failed, as distinct from 0 for no new recipients.
		    EventManager.RaiseAction(OnInviteEvent, -1);
			return;
		}
		Dictionary<string, object> resultData = Facebook.MiniJSON.Json.Deserialize(rslt.Text) as Dictionary<string, object>;
		// A cancelled dialog answers with no recipient list: nobody was invited.
		List<object> ids = resultData.ContainsKey("to") ? (List<object>)resultData["to"] : new List<object>();
		int numOfInvited = 0;
		for (int i = 0; i < ids.Count; i++)
		{
			string id = ids[i].ToString();
			// Only ids never invited before count, e.g. inviting A and B when A is already stored
			// gives 1.
			if (!invitedUserIds.Contains(id))
			{
				numOfInvited++;
				invitedUserIds.Add(id);
			}
		}
		// Preferences are written only when the list grew.
		if (numOfInvited > 0) SerializeInvitedUserIds ();
		EventManager.RaiseAction(OnInviteEvent, numOfInvited);
	}
}

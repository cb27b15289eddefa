/*
 * One leaderboard row showing a user's name, whole-number score and, once the integration manager
 * has cached it, their picture.
 */
using UnityEngine;

public class FBScoreBoardItem : MonoBehaviour {

	public FBGameUser user;
	public UITexture userPicturel;
	public UILabel userNameLabel;
	public UILabel userScoreLabel;
	public bool isPicloaded;

	public  void Init(FBGameUser pUser)
	{
		user = pUser;
		userNameLabel.text = pUser.playerName;
		userScoreLabel.text = pUser.score.ToString("0");
	}

	void OnEnable()
	{
		LoadPlayerPicture();
		FBIntegrationMngr.OnPlayerPictureLoaded += LoadPlayerPicture;
	}
	
	void OnDisable()
	{
		FBIntegrationMngr.OnPlayerPictureLoaded -= LoadPlayerPicture;	
	}
	private void LoadPlayerPicture(string pPlayerId = null)
	{
		if (!isPicloaded && user != null) 
		{
			// A null id, as passed from OnEnable, checks the cache for this row's user; otherwise
			// only the event for this row's user applies.
			if (user.playerId == pPlayerId || string.IsNullOrEmpty(pPlayerId)) 
			{
				if (TTUSingleton<FBIntegrationMngr>.Instance.gameUserPictures.ContainsKey (user.playerId)) 
				{
					userPicturel.mainTexture = TTUSingleton<FBIntegrationMngr>.Instance.gameUserPictures [user.playerId];
					isPicloaded = true;
				}
			}
		}
	}
}

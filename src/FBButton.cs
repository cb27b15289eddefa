/*
 * Dims a Facebook button to half opacity while logged out and full opacity when logged in,
 * refreshing after initialisation and after each login started by a click.
 */
using UnityEngine;

public class FBButton : MonoBehaviour {

	UI2DSprite sprite;

	void Awake()
	{
		sprite = GetComponent<UI2DSprite> ();
		if (FB.IsInitialized == false) 
		{
			FB.Init(()=>{AfterLogin(null);});
		}
		else 
		{
			AfterLogin(null);
		}
	}

	void AfterLogin(FBResult result)
	{
		if (sprite != null)
		{
			Color col = sprite.color;
			col.a = (FB.IsLoggedIn) ? 1f : 0.5f;
			sprite.color = col;
		}
	}

	void OnClick()
	{
		FB.Login ("user_friends", AfterLogin);
	}
}

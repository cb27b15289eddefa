/*
 * Keeps a label showing the player's credit count, set at start and refreshed every frame.
 */
using Game;
using UnityEngine;

public class CreditsStaticLable : MonoBehaviour {

	UILabel _lable;

	void Start () {
		_lable = gameObject.GetComponent<UILabel>();
		_lable.text = TTUSingleton<SinglePlayerModel>.Instance.Credits.ToString ();
	}

	void Update()
	{
		_lable.text = TTUSingleton<SinglePlayerModel>.Instance.Credits.ToString ();
	}

}

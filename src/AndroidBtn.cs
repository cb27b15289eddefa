/*
 * Hides its game object on iOS, leaving the button shown elsewhere.
 */
using UnityEngine;

public class AndroidBtn : MonoBehaviour {

	void Awake () 
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			gameObject.SetActive(false);
		}
	}
}

/*
 * Keeps the splash image only when marked as Android, deactivating it at start otherwise.
 */
using UnityEngine;

public class SplashImage : MonoBehaviour {

	public Sprite iPadSprite,iPhone4Sprite,iPhone5Sprite,defaultSprite;
	public bool isAndroid;
	UI2DSprite _sprite;

	void Start () 
	{
		_sprite = GetComponent<UI2DSprite> ();
		if (!isAndroid) {
			gameObject.SetActive(false);
		}
	}
}

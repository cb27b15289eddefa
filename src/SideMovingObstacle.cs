/*
 * Swings local x to its mirror and back, 3 s each way, with cubic easing.
 */
using UnityEngine;

public class SideMovingObstacle : MonoBehaviour {

	private void Start () {
		LeanTween.moveLocalX(gameObject, -1f * gameObject.transform.localPosition.x, 3).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
	}
}

/*
 * Tweens local x to its mirror over 3 s along the curve, repeating endlessly.
 */
using UnityEngine;

public class SideMovingCurveObstacle : MonoBehaviour {

	public AnimationCurve curve;

	private void Start () {
		LeanTween.moveLocalX(gameObject, -1f * gameObject.transform.localPosition.x, 3).setEase(curve).setRepeat(-1);
	}
}

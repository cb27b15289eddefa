using UnityEngine;

/// <summary>
/// Carries a runner along the line, facing the way it goes.
/// </summary>
public class PlayerContainer : MonoBehaviour {

	public void MoveTowards (Vector3 dest, float step) {
		transform.position = Vector3.MoveTowards(transform.position, dest, step);
	}

	public void RotateTowards (Vector3 dir) {
		if (dir.magnitude > 0.0001f) {
			transform.up = dir;
		}
	}
}

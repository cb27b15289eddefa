using UnityEngine;

/// <summary>
/// Reads the touches: the left half of the screen steers left, the right half right.
/// </summary>
public class GameInputManager : DORMEZOSingleton<GameInputManager> {

	/// <summary>
	/// +1 while only the left half is touched, -1 while only the right half is, 0 otherwise.
	/// </summary>
	public int GetMoveDir () {
		bool left = false;
		bool right = false;
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.touches[i].position.x < Screen.width / 2f) {
				left = true;
			} else {
				right = true;
			}
		}
		if (left && !right) return 1;
		if (right && !left) return -1;
		return 0;
	}

	public bool IsAnyInput () {
		return Input.touchCount > 0;
	}
}

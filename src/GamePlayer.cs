using System;
using UnityEngine;

namespace Game {

	/// <summary>
	/// The runner inside its container: keeps to the lane left of, right of or on the line, relative
	/// to the heading, and reports what it touches.
	/// </summary>
	public class GamePlayer : MonoBehaviour {

		private const float LANE_OFFSET = 1f;
		private const float STRIFE_SPEED = 8f;

		public event Action OnCollideEvent;
		public event Action<string> OnPickupEvent;

		private float _laneX;

		public void StrifeLeft () {
			_laneX = -LANE_OFFSET;
		}

		public void StrifeRight () {
			_laneX = LANE_OFFSET;
		}

		public void StrifeCenter () {
			_laneX = 0;
		}

		private void Update () {
			Vector3 pos = transform.localPosition;
			pos.x = Mathf.MoveTowards(pos.x, _laneX, STRIFE_SPEED * Time.deltaTime);
			transform.localPosition = pos;
		}

		/// <summary>
		/// Hidden and without collisions until Reset.
		/// </summary>
		public void Explode () {
			renderer.enabled = false;
			collider.enabled = false;
		}

		public void Reset () {
			renderer.enabled = true;
			collider.enabled = true;
		}

		private void OnTriggerEnter (Collider other) {
			if (other.tag == "Obstacle") {
				if (OnCollideEvent != null) OnCollideEvent();
			} else if (other.tag == "Pickup") {
				other.gameObject.SetActive(false);
				if (OnPickupEvent != null) OnPickupEvent(other.name);
			}
		}
	}
}

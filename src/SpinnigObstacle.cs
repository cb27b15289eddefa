/*
 * Starts at a random 180 to 359 degrees, then spins 45 degrees per second about z.
 */
using UnityEngine;

public class SpinnigObstacle : MonoBehaviour {

	private void Start () {
		transform.Rotate(new Vector3(0, 0, Random.Range(180, 360)));
	}

	private void Update () {
		transform.Rotate(new Vector3(0,0,45) * Time.deltaTime);
	}
}

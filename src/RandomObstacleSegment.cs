/*
 * Disables each listed obstacle at start with chance-in-100 odds: 0 keeps all, 100 removes all.
 */
using UnityEngine;

public class RandomObstacleSegment : MonoBehaviour {

	public GameObject[] obstacles;
	public int chance;

	private void Start () {
		for (int i = 0; i < obstacles.Length; i++) {
			if(Random.Range(0, 100) < chance){
				obstacles[i].SetActive(false);
			}
		}
	}
}

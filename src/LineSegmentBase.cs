using UnityEngine;

/// <summary>
/// One piece of the line: its points are laid out turning counter-clockwise, and mirrored to turn
/// clockwise when Init is asked to change the direction.
/// </summary>
public class LineSegmentBase : MonoBehaviour {

	/// <summary>
	/// Percent of pickup groups that come as a life pickup, when one may be given.
	/// </summary>
	private const int LIFE_PICKUP_CHANCE = 10;

	public Vector3[] points;

	private Vector3[] _positions;

	public void Init (bool changeArrayDir) {
		_positions = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++) {
			Vector3 point = points[i];
			if (changeArrayDir) point.x = -point.x;
			_positions[i] = transform.TransformPoint(point);
		}
	}

	public Vector3[] Positions {
		get {
			return _positions;
		}
	}

	public Vector3 GetLastPos () {
		return _positions[_positions.Length - 1];
	}

	/// <summary>
	/// The heading at the segment's end.
	/// </summary>
	public Vector3 GetNextDiraction () {
		return (GetLastPos() - _positions[_positions.Length - 2]).normalized;
	}

	/// <summary>
	/// Places Collidables/id at the middle of the segment, facing along it; null places nothing.
	/// </summary>
	public void AddCollidable (string id, bool canGiveLifePickUp) {
		if (id == null) return;
		if (id == "PickUps" && canGiveLifePickUp && Random.Range(0, 100) < LIFE_PICKUP_CHANCE) {
			id = "LifePickup";
		}

		int mid = _positions.Length / 2;
		GameObject collidable = Instantiate(Resources.Load("Collidables/" + id)) as GameObject;
		collidable.transform.position = _positions[mid];
		collidable.transform.up = _positions[mid + 1] - _positions[mid - 1];
		collidable.transform.parent = transform;
	}
}

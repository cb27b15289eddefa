using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of a prefab; an inactive copy is free to be allocated again.
/// </summary>
public class ObjectPool : DORMEZOSingleton<ObjectPool> {

	private Dictionary<GameObject, List<GameObject>> _pool = new Dictionary<GameObject, List<GameObject>>();

	public void AddToPool (GameObject prefab, int count) {
		List<GameObject> copies = GetCopies(prefab);
		for (int i = 0; i < count; i++) {
			GameObject copy = Instantiate(prefab);
			copy.SetActive(false);
			copies.Add(copy);
		}
	}

	/// <summary>
	/// A free copy, active; a new one when all are in use.
	/// </summary>
	public GameObject Allocate (GameObject prefab) {
		List<GameObject> copies = GetCopies(prefab);
		GameObject free = copies.Find(copy => copy != null && !copy.activeSelf);
		if (free == null) {
			free = Instantiate(prefab);
			copies.Add(free);
		}
		free.SetActive(true);
		return free;
	}

	public void Clean () {
		foreach (List<GameObject> copies in _pool.Values) {
			foreach (GameObject copy in copies) {
				if (copy != null) Destroy(copy);
			}
		}
		_pool.Clear();
	}

	private List<GameObject> GetCopies (GameObject prefab) {
		List<GameObject> copies;
		if (!_pool.TryGetValue(prefab, out copies)) {
			copies = new List<GameObject>();
			_pool[prefab] = copies;
		}
		return copies;
	}
}

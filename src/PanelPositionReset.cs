using UnityEngine;

public class PanelPositionReset : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Snaps this object to its parent's origin, once, before its first frame.
        transform.localPosition = Vector3.zero;
	}
}

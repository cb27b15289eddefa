using UnityEngine;

/// <summary>
/// A window the panel switcher can show and hide.
/// </summary>
public abstract class ShowableWindow : MonoBehaviour {

	public abstract void Show ();

	public abstract void Hide ();
}

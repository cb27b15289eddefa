/*
 * Dims to half alpha and disables its collider when clicked, blocking further clicks until Show or
 * Enable restores it.
 */
using UnityEngine;

public class ReadyBtn : MonoBehaviour {
	private UIWidget _widget;
	
	private void Awake() {
		_widget = GetComponent<UIWidget>();
	}
	
	public void Show() {
		gameObject.SetActive(true);
		Enable();
	}
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	public void OnClick() {
		Disable();
	}
	
	public void Disable() {
		_widget.alpha = 0.5f;
		collider.enabled = false;
	}
	
	public void Enable() {
		_widget.alpha = 1;
		collider.enabled = true;
	}
}

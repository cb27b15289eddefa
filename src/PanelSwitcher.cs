using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the scene's window for each panel type asked for and hides the one shown before;
/// BackButton hides the current window and shows the previous one again.
/// </summary>
public class PanelSwitcher : MonoBehaviour {

	public GamePanelType[] types;
	public ShowableWindow[] windows;

	private List<ShowableWindow> _shown = new List<ShowableWindow>();

	private void Awake () {
		EventManager.OnShowGamePanel += OnShowGamePanel;
	}

	private void OnDestroy () {
		EventManager.OnShowGamePanel -= OnShowGamePanel;
	}

	private void OnShowGamePanel (GamePanelType type) {
		if (type == GamePanelType.BackButton) {
			if (_shown.Count == 0) return;
			ShowableWindow current = _shown[_shown.Count - 1];
			_shown.RemoveAt(_shown.Count - 1);
			current.Hide();
			if (_shown.Count > 0) Show(_shown[_shown.Count - 1]);
			return;
		}

		int index = System.Array.IndexOf(types, type);
		if (index < 0) return;
		ShowableWindow window = windows[index];
		// Asking again for the window already shown only shows it again.
		if (_shown.Count > 0 && _shown[_shown.Count - 1] != window) {
			_shown[_shown.Count - 1].Hide();
		}
		_shown.Remove(window);
		_shown.Add(window);
		Show(window);
	}

	/// <summary>
	/// A window shown again within its hide must not be closed by the hide's pending call.
	/// </summary>
	private void Show (ShowableWindow window) {
		LeanTween.cancel(window.gameObject);
		window.Show();
	}
}

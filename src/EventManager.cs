/*
 * Static events connect the code that raises game-wide changes with the code that handles them.
 * Each raising method goes through a RaiseAction overload, which checks for a null delegate first.
 */
using System;

/// <summary>
/// Static hub for game-wide events; raising an event nobody listens to does nothing.
/// </summary>
public static class EventManager {

	/// <summary>
	/// PanelSwitcher subscribes in Awake and unsubscribes in OnDestroy; handlers run in the order
	/// they were added.
	/// </summary>
	public static event Action<GamePanelType> OnShowGamePanel;
	public static event Action OnGameContinue;
	public static event Action OnGameEnd;
	public static event Action OnReplayMatchMP;
	public static event Action OnNewMatchGameMP;

	public static void ShowGamePanel (GamePanelType type) {
		RaiseAction(OnShowGamePanel, type);
	}

	public static void GameContinue () {
		RaiseAction(OnGameContinue);
	}

	public static void GameEnd () {
		RaiseAction(OnGameEnd);
	}

	public static void ReplayMatchMP () {
		RaiseAction(OnReplayMatchMP);
	}

	public static void NewMatchGameMP () {
		RaiseAction(OnNewMatchGameMP);
	}

	public static void RaiseAction (Action action) {
		if (action != null) action();
	}

	public static void RaiseAction<T> (Action<T> action, T val) {
		if (action != null) action(val);
	}
}

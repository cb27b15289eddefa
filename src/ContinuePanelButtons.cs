using UnityEngine;

/// <summary>
/// The continue window's buttons: continue the run, or end the game.
/// </summary>
public class ContinuePanelButtons : MonoBehaviour {

	/// <summary>
	/// GameMain counts the continues it is given.
	/// </summary>
	public void OnContinue () {
		EventManager.ShowGamePanel(GamePanelType.BackButton);
		EventManager.GameContinue();
	}

	public void OnEndGame () {
		EventManager.GameEnd();
		EventManager.ShowGamePanel(GamePanelType.GameEnd);
	}
}

/*
 * Click handler that announces its configured panel type through EventManager.ShowGamePanel.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public GamePanelType type;

	public void OnClick()
	{
		Debug.Log("Clicked " + name);
		EventManager.ShowGamePanel(type);
	}
}

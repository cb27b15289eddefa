using UnityEngine;

/// <summary>
/// Shows one player's name and score.
/// </summary>
public class GuiProfileData : MonoBehaviour {

	public UILabel nameLbl;
	public UILabel scoreLbl;

	public void UpdateData (MultiPlayerModel.PlayerData data) {
		nameLbl.text = data.Name;
		scoreLbl.text = data.Score.ToString();
	}
}

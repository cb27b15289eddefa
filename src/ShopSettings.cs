/// <summary>
/// The shop's music slots: one selected slot is stored, m01 until another is chosen.
/// </summary>
public static class ShopSettings {

	private const string SELECTED_MUSIC_KEY = "ShopSettings_SelectedMusic";
	private const string DEFAULT_MUSIC = "m01";

	public static PlayerComponentProt GetComponentState (string componentId) {
		PlayerComponentProt comp = new PlayerComponentProt();
		comp.componentId = componentId;
		comp.isSelected = DORMEZOPlayerPrefsWrapperSc.GetValue(SELECTED_MUSIC_KEY, DEFAULT_MUSIC) == componentId;
		return comp;
	}
}

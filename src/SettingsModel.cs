/// <summary>
/// Sound and vibration settings kept in player prefs; sound on and vibration on by default.
/// </summary>
public class SettingsModel : DORMEZOSingleton<SettingsModel> {

	public bool IsMute {
		get {
			return DORMEZOPlayerPrefsWrapperSc.GetValue("SettingsModel_IsMute", false);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("SettingsModel_IsMute", value);
		}
	}

	public bool IsVibrate {
		get {
			return DORMEZOPlayerPrefsWrapperSc.GetValue("SettingsModel_IsVibrate", true);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("SettingsModel_IsVibrate", value);
		}
	}
}

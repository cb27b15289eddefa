/// <summary>
/// One shop slot and whether it is the selected one.
/// </summary>
public class PlayerComponentProt {

	public string componentId;
	public bool isSelected;
}

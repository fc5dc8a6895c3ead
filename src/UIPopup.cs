/// <summary>
/// The popups, by their index in the popups' manager's popups.
/// </summary>
public enum UIPopup
{
	LEVEL_COMPLETE = 0,
	SHOP = 1,
	STARTER_KIT = 2,
}

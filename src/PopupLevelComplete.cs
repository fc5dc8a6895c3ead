using UnityEngine.UI;

/// <summary>
/// Shown when a daily level is done; continue opens the day's next level.
/// </summary>
public class PopupLevelComplete : PanelBase
{
	public Text txt_title;
	public Text txt_coins;

	public void LoadForDaily(int indayInd)
	{
		txt_title.text = "Daily challenge " + (indayInd + 1) + "/3 complete!";
		txt_coins.text = "+" + ConstData.DC_LEVEL_COINS + " coins";
	}

	public void OnClickContinue()
	{
		gameObject.SetActive(false);
		OverallScript.self.OpenDailyLevel();
	}
}

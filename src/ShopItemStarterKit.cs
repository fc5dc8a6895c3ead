using UnityEngine.UI;
using System;

/// <summary>
/// The starter-kit offer (coins and no ads), made to a player who has bought nothing yet.
/// </summary>
public class ShopItemStarterKit : PanelBase
{
	public Text txt_offer;

	/// <summary>True while nothing was ever bought; the first offer's time is recorded.</summary>
	public static bool TryToTriggerStarterKit()
	{
		Profile pf = OverallScript.self.profile;
		if (pf.startKitPurchased || pf.startKit_anyPurchased)
		{
			return false;
		}

		if (pf.startKit_triggerTime == DateTime.MinValue)
		{
			pf.startKit_triggerTime = DateTime.Now;
			pf.SaveGame();
		}
		return true;
	}

	void Start()
	{
		var item = StarterKit();
		txt_offer.text = LanguageSetting.Inst.TranslateCommodity(item.displayName) + ": " + item.value1 + " coins and no ads for $" + item.cost;
	}

	public void OnClickBuy()
	{
		OverallScript.self.iapManager.Purchase(StarterKit().shopId);
	}

	ShopItem StarterKit()
	{
		return Array.Find(LanguageSetting.Inst.TotalShopItem, item => item.type == ShopItemType.STARTER_KIT);
	}
}

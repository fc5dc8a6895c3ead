using UnityEngine.UI;
using System.Text;

/// <summary>
/// The shop: the items for sale, which of them are owned, a button for each and one to restore
/// purchases.
/// </summary>
public class PopupShop : PanelBase
{
	/// <summary>True once the shop has been set up, as the scene loads.</summary>
	public static bool IsInit;

	public Text txt_items;

	void Awake()
	{
		IsInit = true;
	}

	void Start()
	{
		RefreshState();
	}

	public void RefreshState()
	{
		Profile pf = OverallScript.self.profile;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < LanguageSetting.Inst.TotalShopItem.Length; i++)
		{
			var item = LanguageSetting.Inst.TotalShopItem[i];
			// No ad service here, so the store's items alone are offered.
			if (item.type == ShopItemType.SEE_ADS)
				continue;

			bool owned = (item.type == ShopItemType.NO_ADS && pf.has_noAds)
				|| (item.type == ShopItemType.STARTER_KIT && pf.startKitPurchased);
			sb.Append(i + ". " + LanguageSetting.Inst.TranslateCommodity(item.displayName) + (owned ? " (owned)" : " $" + item.cost) + "\n");
		}
		txt_items.text = sb.ToString().TrimEnd();
	}

	public void OnClickItem(int index)
	{
		OverallScript.self.iapManager.Purchase(LanguageSetting.Inst.TotalShopItem[index].shopId);
	}

	public void OnClickRestore()
	{
		OverallScript.self.iapManager.RecoverPurchase();
	}
}

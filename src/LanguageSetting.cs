/*
 * Describes the shop's items and holds the game's English texts, including a message for each
 * store purchase failure. Each item keeps two store ids, both made from one base id with
 * IAPManager's platform suffix added. TotalShopItem stays null until InitShop builds it, so
 * anything that reads the items, such as the shop popup, needs InitShop to have run first.
 */
using UnityEngine.Purchasing;

public enum ShopItemType
{
	COIN,
	NO_ADS,
	STARTER_KIT,
	SEE_ADS,
}

/// <summary>
/// An item of the shop; value1 is the coins it gives.
/// </summary>
public class ShopItem
{
	public ShopItemType type;
	public string shopId;
	public string shopIdIOS;
	public string displayName;
	public int value1;
	public float cost;

	public ShopItem(ShopItemType type, string id, string displayName, int value1, float cost)
	{
		this.type = type;
		// Both platform ids grow from the same base id, so each item's base id must differ from
		// the others for the store to tell the items apart.
		this.shopId = id + IAPManager.endFix_goolge;
		this.shopIdIOS = id + IAPManager.endFix_mac;
		this.displayName = displayName;
		this.value1 = value1;
		this.cost = cost;
	}
}

/// <summary>
/// The game's texts, in English, and the shop's items.
/// </summary>
public class LanguageSetting
{
	public static LanguageSetting Inst = new LanguageSetting();

	public ShopItem[] TotalShopItem;

	public string RecoverSuccessful = "Your purchases are restored.";
	public string RecoverFailed = "There was nothing to restore.";
	public string PurchaseSuccessful = "Thank you for your purchase!";
	public string PurchaseFailed = "The purchase failed.";
	public string CheckInternet = "The store can't be reached. Please check your internet connection.";
	public string TryAgainLater = "The store is getting ready. Please try again later.";

	public void InitShop()
	{
		// The item's index here is the number the shop lists and OnClickItem takes, so reordering
		// this array changes what each index buys; the starter kit is looked up by type, not
		// index.
		TotalShopItem = new ShopItem[]
		{
			new ShopItem(ShopItemType.COIN, "coins_300", "300 Coins", 300, 0.99f),
			new ShopItem(ShopItemType.COIN, "coins_1000", "1000 Coins", 1000, 2.99f),
			new ShopItem(ShopItemType.COIN, "coins_2500", "2500 Coins", 2500, 5.99f),
			new ShopItem(ShopItemType.NO_ADS, "no_ads", "No Ads", 0, 1.99f),
			new ShopItem(ShopItemType.STARTER_KIT, "starter_kit", "Starter Kit", 500, 2.99f),
			new ShopItem(ShopItemType.SEE_ADS, "see_ads", "Watch a Video", 25, 0),
		};
	}

	/// <summary>English is the only language here, so a name is shown as it is written.</summary>
	public string TranslateCommodity(string displayName)
	{
		return displayName;
	}

	public string TranslatePurchaseFailureReason(PurchaseFailureReason reason)
	{
		switch (reason)
		{
			case PurchaseFailureReason.PurchasingUnavailable:
				return "Purchases are turned off on this device.";
			case PurchaseFailureReason.ProductUnavailable:
				return "This item is not for sale right now.";
			case PurchaseFailureReason.UserCancelled:
				return "The purchase was cancelled.";
			case PurchaseFailureReason.PaymentDeclined:
				return "The payment was declined.";
			// Any other reason is shown by its enum name; for example, Unknown gives "Something
			// went wrong (Unknown)."
			default:
				return "Something went wrong (" + reason + ").";
		}
	}
}

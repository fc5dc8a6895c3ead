/*
 * Connects the shop catalog to Unity Purchasing and turns completed store transactions into
 * rewards. The constructor registers every shop item except ad-watching ones and starts
 * initialization. After that, inited holds 0 while waiting, 1 once OnInitialized stores the
 * controller and extensions, and -1 after a failure. Purchase checks that state before asking the
 * controller to buy, and the store answers through ProcessPurchase or OnPurchaseFailed.
 * ProcessPurchase finds the catalog item by product id and grants coins, ad removal or the starter
 * kit.
 */
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : IStoreListener
{
    public static string endFix_mac = "_mac";
    public static string endFix_goolge = "_google";

    IStoreController controller;
    IExtensionProvider extensions;
    static System.Action<bool> gn;

    /// <summary>
    /// -1 also covers the time before the constructor calls UnityPurchasing.Initialize.
    /// </summary>
    public int inited = -1;

	public IAPManager()
    {
		XLogger.Log("IAPManager  Construction");

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		LanguageSetting.Inst.InitShop();
		for (int i = 0; i < LanguageSetting.Inst.TotalShopItem.Length; i++)
        {
			var item = LanguageSetting.Inst.TotalShopItem[i];
			var type = item.type;
			// Coins are consumable, while ad removal and the starter kit are non-consumable, so
			// the store keeps them owned. SEE_ADS items have no store product and are skipped.
			ProductType ptype = ProductType.Consumable;
            switch (type)
            {
                case ShopItemType.COIN:
                    ptype = ProductType.Consumable;
                    break;
                case ShopItemType.NO_ADS:
                    ptype = ProductType.NonConsumable;
                    break;
                case ShopItemType.STARTER_KIT:
					ptype = ProductType.NonConsumable;
					break;
                case ShopItemType.SEE_ADS:
                    continue;
                default:
                    break;
            }

			if (type != ShopItemType.SEE_ADS)
			{
				XLogger.Log("IAPManager  Construction ConstData.Shop_Items [i].shopId" + item. shopId);
				// The same product is mapped for each store: Google Play and Amazon use shopId,
				// and the Apple store uses shopIdIOS.
				builder.AddProduct(item.shopId, ptype, new IDs { { item.shopId, GooglePlay.Name },
			{ item.shopIdIOS, AppleAppStore.Name },
			{ item.shopId, AmazonApps.Name }});
				XLogger.Log("IAPManager  Construction ConstData.Shop_Items [i].shopId" + item.shopId + " Finish");
			}

			XLogger.Log("IAPManager  Construction Finish");
		}

		UnityPurchasing.Initialize(this, builder);
		inited = 0;
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
		inited = 1;
		XLogger.Log("Recover Purchase OnInitialized");
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		inited = -1;
		XLogger.Log("Recover Purchase error " + error);
	}

	public void RecoverPurchase()
    {
		XLogger.Log("Recover Purchase by sample_dev");
		// Uses the Apple extension to restore earlier transactions and reports the overall result
		// as an info message; this needs OnInitialized to have stored extensions.
		extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
		{
			if (result)
            {
				OverallScript.self.uis.ShowInfo(LanguageSetting.Inst.RecoverSuccessful);
			}
			else
			{
				OverallScript.self.uis.ShowInfo(LanguageSetting.Inst.RecoverFailed);
			}
		});
	}



	/// <summary>
	/// Runs for every delivered purchase; the first one ever also sets HasPurchased, saves, and
	/// reloads level data through ParseLevelJson.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string productId = e.purchasedProduct.definition.id;

		var pofle = OverallScript.self.profile;
		pofle.PurchaseTimes++;
		if (!pofle.HasPurchased)
        {
			pofle.HasPurchased = true;
			pofle.SaveGame();
			StaticData.self.ParseLevelJson();
		}

		// The grant is chosen by matching the product id against the catalog; an id with no match
		// grants nothing but still counts toward PurchaseTimes.
		for (int i = 0; i < LanguageSetting.Inst.TotalShopItem.Length; i++)
        {
			var item = LanguageSetting.Inst.TotalShopItem[i];
			if (item.shopId == productId)
            {
				string pop = LanguageSetting.Inst.PurchaseSuccessful + "\n" + LanguageSetting.Inst.TranslateCommodity( item.displayName );
				if (item.type == ShopItemType.COIN)
                {
					OverallScript.self.AddCoin(item.value1, true);
					OverallScript.self.uis.ShowInfo(pop);
					Singleton<SFXManager>.self.PlaySFX(SFXManager.SID13_purchase);
					OverallScript.self.profile .startKit_anyPurchased = true;
					OverallScript.self.profile.SaveGame();
					AnalyticManager.self.RecordShop(item.cost, "coin"+ item.cost);
					AnalyticManager.self.RecordCoinBought(item.value1, "coin" + item.cost);
				} else if (item.type == ShopItemType.NO_ADS)
                {
					OverallScript.self.BuyNoAds();
					OverallScript.self.uis.ShowInfo(pop);
					Singleton<SFXManager>.self.PlaySFX(SFXManager.SID13_purchase);

					(OverallScript.self.uis.popups[1] as PopupShop).RefreshState();
					OverallScript.self.profile.startKit_anyPurchased = true;
					OverallScript.self.profile.SaveGame();
					AnalyticManager.self.RecordShop(item.cost, "noAds");
				}
				else if (item.type == ShopItemType.STARTER_KIT)
				{
					// A repeated starter kit delivery only reapplies ad removal and grants no
					// coins.
					if (!OverallScript.self.profile.startKitPurchased )
					{
						OverallScript.self.BuyNoAds();
						OverallScript.self.AddCoin(item.value1, true);
						OverallScript.self.uis.ShowInfo(pop);
						Singleton<SFXManager>.self.PlaySFX(SFXManager.SID13_purchase);

						(OverallScript.self.uis.popups[1] as PopupShop).RefreshState();
						OverallScript.self.profile.startKitPurchased = true;
						OverallScript.self.profile.startKit_anyPurchased = true;
						OverallScript.self.profile.SaveGame();
						AnalyticManager.self.RecordShop_StarterKit();
						AnalyticManager.self.RecordCoinBought(item.value1, "starterkit");
					}
					else
                    {
						OverallScript.self.BuyNoAds();
						(OverallScript.self.uis.popups[1] as PopupShop).RefreshState();
						OverallScript.self.profile.startKit_anyPurchased = true;
						OverallScript.self.profile.SaveGame();
					}
				}

			}
		}

		AnalyticManager.self.RecordPurchasedNewestLevel();

		// Complete tells Unity Purchasing that the purchase has been handled, so it is not
		// delivered again.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		Debug.Log(p.ToString());
		// Failure text is shown only once the shop popup has been initialized.
		if (PopupShop.IsInit) {
			OverallScript.self.uis.ShowInfo(LanguageSetting.Inst.PurchaseFailed+"\n"+LanguageSetting.Inst.TranslatePurchaseFailureReason(p));
		}
	}


	/// <summary>
	/// Shows the user a message instead of buying when initialization failed or is still pending.
	/// </summary>
	public void Purchase(string productId)
	{
		XLogger.Log("product ID was : " + productId);
		if (inited == -1)
        {
			OverallScript.self.uis.ShowInfo(LanguageSetting.Inst.CheckInternet);
			return;
		}
		if (inited == 0)
		{
			OverallScript.self.uis.ShowInfo(LanguageSetting.Inst.TryAgainLater);
			return;
		}
		controller.InitiatePurchase(productId);
	}


}

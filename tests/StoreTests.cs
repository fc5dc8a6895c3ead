/*
 * Tests for in-app purchasing through game.iapManager and the shop popup, checking the message in
 * txt_info and the changes to the profile and StaticData. Purchase goes through the store flow and
 * needs an Engine.Step before the store answers. Buy skips that flow and calls ProcessPurchase
 * directly with a consumable product, so a test can apply an item's reward without the store
 * declining it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Returns the first shop item of the given type; First throws if TotalShopItem has none.
    /// </summary>
    static ShopItem Item(ShopItemType type)
    {
        return LanguageSetting.Inst.TotalShopItem.First(i => i.type == type);
    }

    static void Buy(OverallScript game, ShopItemType type)
    {
        game.iapManager.ProcessPurchase(new PurchaseEventArgs(new Product(Item(type).shopId, ProductType.Consumable)));
    }

    [Fact]
    public void APurchaseWaitsForTheStoreAndEndsDeclined()
    {
        var game = Game.Start();
        var info = game.uis.txt_info;

        game.iapManager.Purchase(Item(ShopItemType.COIN).shopId);
        // Before any Engine.Step the store is not ready, so the purchase only reports
        // try-again-later.
        Assert.Equal(LanguageSetting.Inst.TryAgainLater, info.text);

        Engine.Step();
        ((PopupShop)game.uis.popups[1]).OnClickItem(0);
        Engine.Step();
        Assert.Equal(LanguageSetting.Inst.PurchaseFailed + "\n" + LanguageSetting.Inst.TranslatePurchaseFailureReason(PurchaseFailureReason.PaymentDeclined), info.text);

        ((PopupShop)game.uis.popups[1]).OnClickRestore();
        Assert.Equal(LanguageSetting.Inst.RecoverFailed, info.text);

        // After an initialization failure, a purchase reports a connection problem instead of
        // waiting.
        game.iapManager.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        game.iapManager.Purchase(Item(ShopItemType.COIN).shopId);
        Assert.Equal(LanguageSetting.Inst.CheckInternet, info.text);
    }

    [Fact]
    public void EveryShopItemButSeeAdsIsAProductOfTheStore()
    {
        var game = Game.Start();
        Engine.Step();
        string declined = LanguageSetting.Inst.TranslatePurchaseFailureReason(PurchaseFailureReason.PaymentDeclined);

        foreach (var item in LanguageSetting.Inst.TotalShopItem)
        {
            game.iapManager.Purchase(item.shopId);
            Engine.Step();
            // Every item is expected to end in the declined message except SEE_ADS.
            Assert.Equal(item.type != ShopItemType.SEE_ADS, game.uis.txt_info.text.EndsWith(declined));
        }
    }

    [Fact]
    public void ACoinPackAddsItsCoinsAndTheFirstPurchaseLoadsTheHardSet()
    {
        var game = Game.Start();
        int coins = game.profile.coins;
        Assert.Equal("A_", StaticData.self.GameModePrefix);

        Buy(game, ShopItemType.COIN);

        Assert.Equal(coins + Item(ShopItemType.COIN).value1, game.profile.coins);
        Assert.True(game.profile.HasPurchased);
        // The first purchase switches the prefix from "A_" to "B_" and reloads the pickers, so the
        // first picker becomes "Master".
        Assert.Equal("B_", StaticData.self.GameModePrefix);
        Assert.Equal("Master", StaticData.self.pickers[0].name);
        Assert.Equal(LanguageSetting.Inst.PurchaseSuccessful + "\n" + Item(ShopItemType.COIN).displayName, game.uis.txt_info.text);
        // Once a purchase has been made, the starter kit no longer triggers.
        Assert.False(ShopItemStarterKit.TryToTriggerStarterKit());
    }

    [Fact]
    public void NoAdsIsOwnedAndASecondStarterKitGivesNoAdsOnly()
    {
        var game = Game.Start();
        var shop = (PopupShop)game.uis.popups[1];
        int coins = game.profile.coins;

        Buy(game, ShopItemType.NO_ADS);
        Assert.True(game.profile.has_noAds);
        Assert.Contains("No Ads (owned)", shop.txt_items.text);
        // NO_ADS marks the item as owned in the shop text and adds no coins.
        Assert.Equal(coins, game.profile.coins);

        Buy(game, ShopItemType.STARTER_KIT);
        Assert.True(game.profile.startKitPurchased);
        Assert.Equal(coins + Item(ShopItemType.STARTER_KIT).value1, game.profile.coins);

        game.profile.has_noAds = false;
        // With has_noAds cleared, a second starter kit restores no-ads but adds no second set of
        // coins.
        Buy(game, ShopItemType.STARTER_KIT);
        Assert.True(game.profile.has_noAds);
        Assert.Equal(coins + Item(ShopItemType.STARTER_KIT).value1, game.profile.coins);
    }
}

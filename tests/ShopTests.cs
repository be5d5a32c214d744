/*
 * Covers skin unlocking and choosing through the lottery, the shop, the try-out offer and the
 * no-ads purchase, driven by clicks on panels. Wears looks for a named part under the runner's
 * model, including inactive children. DieOnTheWall starts mission 3 from the menu and ends the
 * run, so it must be called from MENU. Purchases stay unpaid unless
 * IxlatorIAPSDK.SetPaidForTest(true) is called, and Restart checks that choices survive a reload.
 */
using System.Linq;
using IxlaTorGame.Tools.IAP;
using IxlaTorGame.Tools.Shop;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// A skin counts as worn when its model part, such as Trail, exists under the runner.
    /// </summary>
    private bool Wears(string part)
    {
        return Runner.FindChild("model").GetComponentsInChildren<Transform>(true).Any(t => t.name == part);
    }

    private void DieOnTheWall()
    {
        MapControl.fixedMission = 3;
        Run("click MenuPanel onStartClick", "wait 0.5");
        Die();
    }

    [Fact]
    public void LotteryTakesAThousandDrawsASkinAndTheNextRunWearsIt()
    {
        // Seeded with exactly 1000 gold, the draw can be paid once and leaves 0.
        Seed(gold: 1000);
        ToMenu();
        DieOnTheWall();
        Run("click OverPanel OnLotteryClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.GET_CHARACTOR, GameStatus.currentState);
        // The gold label still reads 1000 until Open spends it.
        Assert.Equal("1000", Text("gold"));
        Run("click CharactorPanel OnOpenClick");
        Assert.Contains("GOLD:::0", Saved);
        Run("wait 0.6");
        Assert.Equal(GameStatus.GameState.LOTTERY, GameStatus.currentState);
        Assert.True(Shown("m_ParticleNew"));
        Assert.Contains("newCharactorSound", Sounds());
        Run("wait 1");
        // The only lottery skin left is Snail, and it is marked new.
        Assert.Equal("Snail", Text("m_ItemName"));
        Assert.True(Shown("m_NewMark"));
        Run("click LotteryPanel OnConfirmClick", "wait 0.2");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.Contains("EVENT,LOTTERY_CONFIRM[SHOP_PANEL]Snail", Log);
        // Confirming sends the game back to MENU and dresses the runner in the drawn skin's trail.
        Assert.True(Wears("Trail"));

        Restart();
        Run("wait 0.1");
        // After reload Snail is still current and no lottery skin stays locked.
        Assert.Equal("snail", Shop.Inst.GetCurrentItem.Name);
        Assert.Null(Shop.Inst.GetRandomInactivatedItem(ItemUnlockType.Lottery));
    }

    [Fact]
    public void ShopMakesAnOwnedSkinCurrentAndLeavesAnUnpaidOneLocked()
    {
        // The seeded shop data leaves Snail owned but not current.
        Seed(shop: "0\n\nsnail");
        ToMenu();
        Assert.False(Wears("Trail"));
        Run("click MenuPanel onShopClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.SHOP, GameStatus.currentState);
        // No main camera is active while the shop is open; it is back after choosing.
        Assert.False(Camera.main);
        Assert.Equal("Pig", Text("m_NameText"));
        // Previous goes from Pig to Golden pig, which is priced and not owned.
        Run("click PurchasePanel OnPreviousClick");
        Assert.Equal("Golden pig", Text("m_NameText"));
        Assert.Equal("$0.99", Text("m_PriceText"));
        Assert.False(Shown("m_OwnedMark"));
        Run("click PurchasePanel OnConfirmClick", "wait 0.2");
        // An unpaid answer returns to the menu, leaves the money skin locked and no skin current.
        Assert.Contains("purchaseProduct answer(pig2, unpaid)", Log);
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.NotNull(Shop.Inst.GetRandomInactivatedItem(ItemUnlockType.Money));
        Assert.Null(Shop.Inst.GetCurrentItem);

        Run("click MenuPanel onShopClick", "wait 0.5", "click PurchasePanel OnNextClick");
        Assert.Equal("Snail", Text("m_NameText"));
        // An owned skin confirms without billing and becomes current.
        Assert.True(Shown("m_OwnedMark"));
        Run("click PurchasePanel OnConfirmClick", "wait 0.2");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.True(Camera.main);
        Assert.True(Wears("Trail"));
        Assert.Contains("EVENT,CHOOSE_CONFIRM[SHOP_PANEL]Snail", Log);
    }

    [Fact]
    public void PaidSkinUnlocksOnlyWhenBillingSaysPaid()
    {
        IxlatorIAPSDK.SetPaidForTest(true);
        ToMenu();
        // With billing reporting paid, confirming Golden pig makes it current and sets the pig2
        // flag.
        Run("click MenuPanel onShopClick", "wait 0.5", "click PurchasePanel OnPreviousClick", "click PurchasePanel OnConfirmClick", "wait 0.2");
        Assert.Equal("pig2", Shop.Inst.GetCurrentItem.Name);
        Assert.Equal(10000, GameStatus.gold);
        Assert.True(PlayerControl.isPig2);
    }

    [Fact]
    public void TryOutWearsALockedSkinForOneRunThenOffersIt()
    {
        // A seeded continue count of 9 makes the over panel offer Golden pig as the try-out.
        Seed(continues: 9);
        ToMenu();
        DieOnTheWall();
        Assert.Equal("Golden pig", Text("mTryName"));
        // Trying wears pig2 for the next run only.
        Run("click OverPanel OnTryClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.True(PlayerControl.isPig2);
        DieOnTheWall();
        // After that run, the panel shows the buy image and a rotating model, and the same button
        // opens the shop on Golden pig.
        Assert.True(Shown("mBuyImg1"));
        Assert.NotNull(host.Find("mModelPosition").GetComponentsInChildren<AutoRotate>().SingleOrDefault());
        Run("click OverPanel OnTryClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.SHOP, GameStatus.currentState);
        Assert.Equal("Golden pig", Text("m_NameText"));
        // Cancelling leaves the skin unbought and takes pig2 off.
        Run("click PurchasePanel OnCancelClick", "wait 0.2");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.False(PlayerControl.isPig2);
    }

    [Fact]
    public void NoAdsFailsUnpaidAndShowsThePaidMenuWhenPaid()
    {
        ToMenu();
        // Unpaid, no-ads logs an error and leaves the normal menu and ads as they were.
        Run("click MenuPanel onNoADsClick");
        Assert.Contains("ERROR: 购买失败", Log);
        Assert.True(Shown("MenuPanel"));
        Assert.False(Shop.Inst.IsNoAds);

        IxlatorIAPSDK.SetPaidForTest(true);
        // Paid, the menu swaps to PaidMenuPanel and the banner is hidden.
        Run("click MenuPanel onNoADsClick");
        Assert.True(Shown("PaidMenuPanel"));
        Assert.False(Shown("MenuPanel"));
        Assert.Contains("hideBanner()", Log);
        Restart();
        Run("wait 1.2");
        Assert.True(MyConfiguration.IsPaid());
        Assert.True(Shown("PaidMenuPanel"));
        // Only the log after the last hideBanner is searched, so no banner may be turned on again
        // after the reload.
        Assert.DoesNotContain("BANNER,YES", Log.Substring(Log.LastIndexOf("hideBanner")));
    }
}

/*
 * Runs purchases, the mini shop and the finish popup's rewarded video through GameTest commands.
 * Purchases pass through StoreInventory.Market, a function of the item id that the tests set. With
 * false the purchase ends as cancelled; with true it is paid but the server refuses it, so no
 * shown purchase adds coins. BuyFirstProduct opens the shop tab and taps the first product.
 * WatchTheVideo holds the checks shared by the Donut and Cookie finish popups.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using VideoAd_Scripts;
using Xunit;

/// <summary>Shop, billing and video ads.</summary>
public class ShopTests : GameTest
{
    static Player Player => GameManager.instance.player;
    static MainMenuScript Menu => MainMenuScript.instance;

    // Taps the shop tab's first product button, noting whether the loading panel was up while the market ran.
    string BuyFirstProduct(out bool loadingShown)
    {
        bool shown = false;
        // The handler reads the loading panel when the market starts, since by the end of the tap
        // the panel is hidden again.
        StoreEvents.OnMarketPurchaseStarted += pack => shown = Menu.loadingPanel.activeSelf;
        Run("call MainMenuScript.ShopButtonClicked");
        var said = Run("tap Canvas/Shop/Product_1", "wait 1", "show");
        loadingShown = shown;
        return said;
    }

    [Fact]
    public void AShopProductAMiniShopPackAndTheFirstPurchaseOfferEndCancelledAndAddNoCoins()
    {
        // FinishedMenu skips the tutorial, and the call-to-action shop shows at start.
        PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
        StartGame();
        Assert.True(Menu.callToActionShop.activeSelf);
        Assert.Contains("1000_coins_cta: cancelled", Run("call MainMenuScript.CallToActionBuy"));
        Assert.False(Menu.callToActionShop.activeSelf);

        Assert.Contains("500_coins: cancelled", BuyFirstProduct(out bool loadingShown));
        Assert.True(loadingShown);
        Assert.False(Menu.loadingPanel.activeSelf);

        // Too few coins to unlock Bonza opens the mini shop.
        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode BonzaMode", "call MainMenuScript.UnlockModeWithCoin");
        Assert.True(QuickShopScript.instance.quickShopNormalPanel.activeSelf);
        Assert.Contains("1000_coins_qs: cancelled", Run("call QuickShopScript.MiniShopBuy 1000_coins_qs"));
        Assert.False(QuickShopScript.instance.quickShopNormalPanel.activeSelf);

        // Only the store's events reach the purchase's end, and a phone has no test-coin key.
        Run("call ShopScript.PurchaseSuccessful", "call ShopScript.ValidatePurchase", "key Q");
        Assert.Contains("TopBar/CoinCount: 0", Run("wait 1", "show"));
        Assert.Equal(0, Player.Load().CoinCount);
        // No shop log entry is kept for these cancelled or bypassed purchases.
        Assert.Empty(GameManager.instance.shopLogs);
    }

    [Fact]
    public void APaidPurchaseIsRefusedByTheServerAndShowsTheSorryPopup()
    {
        StartGame();
        // Market is set back to false in finally, so the steps after this block get cancelled
        // purchases even if an assertion throws.
        StoreInventory.Market = itemId => true;
        try
        {
            var shown = BuyFirstProduct(out _);
            Assert.Contains("500_coins: paid", shown);
            Assert.Contains("SorryPopup/Text: امکان برقراری ارتباط با سرور بازی", shown);
            Assert.Contains("TopBar/CoinCount: 0", shown);
        }
        finally
        {
            StoreInventory.Market = itemId => false;
        }
        Assert.False(Menu.loadingPanel.activeSelf);
        Assert.Equal(0, Player.Load().CoinCount);
        Assert.Empty(GameManager.instance.shopLogs);
        // The refused purchase leaves no LastPurchase key behind.
        Assert.False(PlayerPrefs.HasKey("LastPurchase"));

        // Inside a Cookie level the mini shop's refused purchase shows the level's own sorry popup.
        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode CookieMode", "wait 1", "call LevelTile.LoadLevel", "wait 2");
        StoreInventory.Market = itemId => true;
        try
        {
            Assert.Contains("SorryPopup/Text: امکان برقراری ارتباط با سرور بازی", Run("call QuickShopScript.MiniShopBuy 1000_coins_qs", "wait 1", "show"));
        }
        finally
        {
            StoreInventory.Market = itemId => false;
        }
        Assert.Equal(0, Player.Load().CoinCount);
    }

    // The level loads an ad; finishing it offers the video, which adds twice the prize and hides the button.
    void WatchTheVideo(Button videoButton)
    {
        Assert.True(videoButton.gameObject.activeSelf);
        // The popup shows three times the prize, but the save gains twice it; e.g. a prize of 10
        // reads +30 and adds 20. The ad is used up afterwards.
        int coins = Player.CoinCount, prize = LevelFinishPopup.instance.rewardCoin;
        Assert.Contains("Tapsell: showing ad", Run("tap " + GameHost.PathOf(videoButton.gameObject)));
        Assert.Equal("+" + 3 * prize, LevelFinishPopup.instance.addedCoin.text);
        Assert.Equal(coins + 2 * prize, Player.Load().CoinCount);
        Assert.False(videoButton.gameObject.activeSelf);
        Assert.False(TapsellManager.instance.IsAdAvailable());
    }

    [Fact]
    public void TheFinishPopupsVideoDoublesTheLevelPrizeInDonutAndCookie()
    {
        StartGame();
        Player.isDonut1_Fa_Unlocked = true;
        // Marking Donut 1's first level complete makes tile 2 loadable. The word hint and the wait
        // then bring up the finish popup.
        Player.DonutMode1FaCompletedLevels.Add(GameManager.instance.allDonut1FaLevels[0].LevelId);
        Player.CoinCount = 60;
        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode DonutMode_1", "wait 1");
        EngineLoop.Objects.Select(o => o.GetComponent<LevelTile>()).First(t => t != null && t.LevelNumber == 2).LoadLevel();
        Run("wait 2");
        Assert.True(TapsellManager.instance.IsAdAvailable());
        Run("call HintScript.WordHint", "wait 5");
        WatchTheVideo(GeneralGameplayScripts.instance.videoButton);

        Run("call GeneralGameplayScripts.BackToMainMenu", "wait 2", "call LevelSelectManager.CloseLevelSelectPanel", "call MainMenuScript.SelectMode CookieMode", "wait 1");
        Run("call LevelTile.LoadLevel", "wait 2");
        Assert.True(TapsellManager.instance.IsAdAvailable());
        foreach (var word in CookieGameplayScripts.instance.levelScript.currentLevel.Answers)
        {
            // Each character of an answer is matched to the first CookieLetter whose text equals
            // it, and the drag goes through those objects' names.
            var letters = word.Select(c => EngineLoop.Objects.First(o => o.GetComponent<CookieLetter>()?.LetterText.text == c.ToString()).name);
            Run("drag " + string.Join(" ", letters), "wait 1");
        }
        Run("wait 3");
        WatchTheVideo(SharedCookieScripts.instance.videoButton);
    }
}

/*
 * Runs the coin-pack purchase flow through the Soomla store. Every Buy method passes a pack id to
 * StoreInventory.BuyItem, and ShopEventHandler relays the market result to ValidatePurchase.
 * ValidatePurchase builds a ShopLog and either sends it to PurchaseWebServices or credits the
 * coins directly in PurchaseSuccessful. The persistent instance, the shared event handler and the
 * store are set up together the first time Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using WebService_Scripts.WebServices;
using System.Collections.Generic;
using BestHTTP;
using Soomla.Store;

public class ShopScript : MonoBehaviour
{
    public static ShopScript instance;
    /// <summary>
    /// Holds the pack being validated. ValidatePurchase sets it and coin crediting reads it later,
    /// so one purchase at a time is assumed.
    /// </summary>
    public VirtualCurrencyPack currentPack;
    

    private ShopLog shopLog;
    public static ShopEventHandler shopEventHandler;

    public void Start()
    {
        MakeSingleton();
    }

    void MakeSingleton()
    {
        // A second copy destroys itself, which keeps the event handler subscribed and the store
        // initialized only once.
        if (instance != null)
            Destroy(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            shopEventHandler = new ShopEventHandler();
            SoomlaStore.Initialize(new CurrencyScript());
        }
    }

    
    public void BuyShopItem(string itemId)
    {
        purchaseItem(itemId);
    }

    public void BuyMiniShopItem(string packId)
    {
        purchaseItem(packId);
    }

    public void BuyCallToActionItem()
    {
        purchaseItem("1000_coins_cta");

    }

    public void BuyOfferItem(string packId)
    {
        purchaseItem(packId);
    }

    private void purchaseItem(string packId)
    {
        StoreInventory.BuyItem(packId);
    }

    private void OnRequestFinished(HTTPRequest originalrequest, HTTPResponse response)
    {
        // Success means the response text contains "Successful". In the main menu the coins
        // animate into the coin box; elsewhere they are added to the player, the UI is refreshed
        // and the player is saved at once.
        if (response.DataAsText.Contains("Successful"))
        {
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                StartCoroutine(CoinBoxScript.instance.IncrementCoins(currentPack.CurrencyAmount, 0.5f));
            }
            else
            {
                GameManager.instance.PlayGetCoinClip();
                GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + currentPack.CurrencyAmount;
                GameManager.instance.SetUiElements();
                GameManager.instance.player.Save();

            }

            GameManager.instance.shopLogs.Add(shopLog);
            ShopLog.Save();

        }
        else
        {
            SorryPopup.instance.ShowPopup(
                "امکان برقراری ارتباط با سرور بازی وجود \nندارد، اتصال اینترنت خود را بررسی کنید \nیا چند دقیقه دیگر تلاش نمایید");
        }

        // The loading panel is hidden in the MainMenu scene whether or not the request succeeded.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            MainMenuScript.instance.loadingPanel.SetActive(false);
        }

    }


    public void ValidatePurchase(string purchaseToken,VirtualCurrencyPack pack)
    {
        currentPack = pack;
        // Application.version must parse as a float, such as 1.5; a version like 1.5.2 makes
        // float.Parse throw a FormatException.
        shopLog = new ShopLog()
        {
            UserId = GameManager.instance.player.UserId,
            Version = float.Parse(Application.version),
            PackageId = pack.Description,
            PurchaseDate = DateTime.Now,
            PurchaseToken = purchaseToken

        };

        // With server verification on, crediting waits for the web service; otherwise the purchase
        // counts as successful right away.
        if (GameManager.isBazaarVerificationNeeded)
        {
            PurchaseWebServices.PurchaseCoin(shopLog);
        }
        else
        {
            PurchaseSuccessful();
        }

       

    }

    public void PurchaseSuccessful()
    {
        GameManager.instance.shopLogs.Add(shopLog);
        // The first purchase stores its time under LastPurchase and logs days measured against the
        // UserExists entry, which must hold a parseable date. Later purchases log days measured
        // against LastPurchase.
        if (!PlayerPrefs.HasKey("LastPurchase"))
        {
            PlayerPrefs.SetString("LastPurchase", DateTime.Now.ToString());
            Analytics.CustomEvent("FirstRunTillFirstPurchase", new Dictionary<string, object>()
            {
                {"Days",(DateTime.Parse(PlayerPrefs.GetString("UserExists")) - DateTime.Now).TotalDays}
            });
        }
        else
        {
            Analytics.CustomEvent("TimeBetweenPurchases", new Dictionary<string, object>()
            {
                {"Days",(DateTime.Parse(PlayerPrefs.GetString("LastPurchase")) - DateTime.Now).TotalDays}
            });
        }

        // Outside the main menu, the level id comes from CookieGameplayScripts in CookieMode and
        // from GeneralGameplayScripts in every other mode.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            var gameMode = GameManager.instance.selectedMode;
            switch (gameMode)
            {
                case EnumHelpers.GameplayModes.CookieMode:
                    Analytics.CustomEvent(gameMode + "CoinPurchasedInLevel", new Dictionary<string, object>()
                    {
                        {"LevelId", CookieGameplayScripts.instance.levelScript.currentLevel.LevelId},
                    });
                    break;
                default:
                    Analytics.CustomEvent(gameMode + "CoinPurchasedInLevel", new Dictionary<string, object>()
                    {
                        {"LevelId", GeneralGameplayScripts.instance.levelScript.currentLevel.LevelId},
                    });
                    break;
            }
        }

        Analytics.Transaction(currentPack.ItemId, currentPack.CurrencyAmount, "USD");

        ShopLog.Save();

        StartCoroutine(CoinBoxScript.instance.IncrementCoins(currentPack.CurrencyAmount, 0.5f));

        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            MainMenuScript.instance.loadingPanel.SetActive(false);
        }
    }

    public void ValidatePurchase()
    {
        
        // Runs the validation path with a fixed token and the 500_coins pack, without any market
        // purchase.
        ValidatePurchase("9YCkkgi4nYihJKOS",(VirtualCurrencyPack)StoreInfo.GetItemByItemId("500_coins"));
    }
    public static void LogSoomla(string soomlaInitialized)
    {
        Debug.Log(soomlaInitialized);
    }
}

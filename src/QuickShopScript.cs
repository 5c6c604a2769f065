/*
 * Opens a quick coin-shop panel with a not-enough-coins sound and buys packs from it through
 * ShopScript. It sets GameManager's shopType to CallToActionShop first and closes both of its
 * panels afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
public class QuickShopScript : MonoBehaviour
{
    public static QuickShopScript instance;
    public GameObject quickShopFirstTimePanel;
    public GameObject quickShopNormalPanel;
    public Image normalItem_2Image;
    public Button normalItem_2BuyButton;
    public List<Sprite> offSprites;
    public Sprite normalItem_2Sprite;
    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void ShowMiniShopPopup()
    {
        quickShopNormalPanel.SetActive(true);
        GameManager.instance.PlayNotEnoughCoinClip();
    }

    public void MiniShopBuy(string packId)
    {
        GameManager.instance.shopType = EnumHelpers.ShopTypes.CallToActionShop;
        // The event name carries the pack id, so "500_coins" is logged as
        // PackItemClicked_500_coins.
        Analytics.CustomEvent("PackItemClicked_" + packId);
        ShopScript.instance.BuyMiniShopItem(packId);
        CloseMinishop();
    }

    public void CloseMinishop()
    {
        // The first-time panel is hidden as well, whichever panel was showing.
        quickShopFirstTimePanel.SetActive(false);
        quickShopNormalPanel.SetActive(false);
    }
}

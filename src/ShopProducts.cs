/*
 * Binds six shop buttons to fixed coin-pack ids and starts a main-menu store purchase for a
 * clicked id. The loading panel stays visible until the purchase flow hides it or an exception is
 * caught.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopProducts : MonoBehaviour
{
    public Button Product_1;
    public Button Product_2;
    public Button Product_3;
    public Button Product_4;
    public Button Product_5;
    public Button Product_6;

    private void Start()
    {
      Product_1.onClick.AddListener(()=>
        {
            productClicked("500_coins");
        });
        Product_2.onClick.AddListener(() =>
        {
            productClicked("1315_coins");
        });
        Product_3.onClick.AddListener(() =>
        {
            productClicked("2780_coins");
        });
        Product_4.onClick.AddListener(() =>
        {
            productClicked("6250_coins");
        });
        Product_5.onClick.AddListener(() =>
        {
            productClicked("17850_coins");
        });
        Product_6.onClick.AddListener(() =>
        {
            productClicked("41500_coins");
        });
    }

    /// <summary>
    /// Static, so other scripts such as OfferScript can start a purchase. It uses
    /// MainMenuScript.instance's loading panel in both branches.
    /// </summary>
    public static void productClicked(string itemId)
    {
        try
        {
            GameManager.instance.shopType = EnumHelpers.ShopTypes.MainMenuShop;
            MainMenuScript.instance.loadingPanel.SetActive(true);
            GameManager.instance.PlayTapClip();
            ShopScript.instance.BuyShopItem(itemId);
        }
        catch (Exception)
        {
            // Any exception from the steps above shows a fixed Persian error popup and hides the
            // loading panel again.
            SorryPopup.instance.ShowPopup("اشکالی در انجام خرید پیش آمد  \nلطفا دوباره تلاش نمایید");
            MainMenuScript.instance.loadingPanel.SetActive(false);
        }
    }
}

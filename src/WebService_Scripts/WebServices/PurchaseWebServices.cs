/*
 * Sends a purchase's ShopLog to the server for checking. A verified purchase goes on as
 * ShopScript.PurchaseSuccessful; a refusal or a failed request shows ShopScript's sorry message
 * and hides the main menu's loading panel.
 */
using Baklava.Web.Models.Input;
using BestHTTP;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

namespace WebService_Scripts.WebServices
{
    /// <summary>
    /// RequestManager stamps every input but Register/Login as a BaseInput, so the log travels inside one.
    /// </summary>
    public class PurchaseCoinInput : BaseInput
    {
        public ShopLog ShopLog { get; set; }
    }

    public class PurchaseWebServices
    {
        public static void PurchaseCoin(ShopLog shopLog)
        {
            var webService = RequestManager.GetWebService(WebServiceRepository.WebServiceName.PurchaseCoin);
            RequestManager.SendRequest(new PurchaseCoinInput() { ShopLog = shopLog }, webService, OnPurchaseCoinFinished);
        }

        static void OnPurchaseCoinFinished(HTTPRequest originalRequest, HTTPResponse response)
        {
            if (response != null && response.IsSuccess && !RequestManager.HasError(JObject.Parse(response.DataAsText)))
            {
                ShopScript.instance.PurchaseSuccessful();
                return;
            }

            SorryPopup.instance.ShowPopup(
                "امکان برقراری ارتباط با سرور بازی وجود \nندارد، اتصال اینترنت خود را بررسی کنید \nیا چند دقیقه دیگر تلاش نمایید");
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                MainMenuScript.instance.loadingPanel.SetActive(false);
            }
        }
    }
}

/*
 * Fetches the data the server keeps for the player at each start: the referral coins friends
 * earned for the player, and whether the account is new. Coins owed raise PopupManager's prize
 * flag (shown on its next OnEnable, or at once if the menu is up); a new account is offered the
 * referral code entry popup.
 */
using System.Collections.Generic;
using Baklava.Web.Models.Input;
using Baklava.Web.Models.Redis;
using Baklava.Web.Models.Result;
using BestHTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebService_Scripts.WebServices
{
    public class InitialDataWebServices
    {
        public static InitialDataResult result = new InitialDataResult { ReferralCoins = new List<RedisReferralCoins>() };

        public static void GetInitialData()
        {
            var webService = RequestManager.GetWebService(WebServiceRepository.WebServiceName.GetInitialData);
            RequestManager.SendRequest(new BaseInput(), webService, OnGetInitialDataFinished);
        }

        static void OnGetInitialDataFinished(HTTPRequest originalRequest, HTTPResponse response)
        {
            if (response != null && response.IsSuccess)
            {
                var resultJson = JObject.Parse(response.DataAsText);
                if (!RequestManager.HasError(resultJson))
                {
                    var initialData = JsonConvert.DeserializeObject<InitialDataResult>(response.DataAsText);
                    // The server hands owed coins over once, so an empty reply keeps a prize not yet shown.
                    if (initialData.ReferralCoins.Count > 0)
                    {
                        result = initialData;
                        PopupManager.isReferralPrize = true;
                        // The menu may be up already (its OnEnable has run): its OnEnable shows the prize now.
                        if (PopupManager.instance != null && PopupManager.instance.isActiveAndEnabled)
                        {
                            PopupManager.instance.enabled = false;
                            PopupManager.instance.enabled = true;
                        }
                    }
                    if (initialData.IsNewUser)
                    {
                        MainMenuScript.ShowReferralEntryPopup = true;
                    }
                }
            }
        }
    }
}

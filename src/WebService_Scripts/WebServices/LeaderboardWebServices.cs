/*
 * The leaderboard has no endpoint of its own: GetLeaderboard sends the player's progress with
 * SendData (last stage ids, coins, cookies, story episode, which Login hands back later), and the
 * reply carries the leaderboard built from everyone's progress. It fills the leaderboard rows and
 * the rank on the stats board.
 */
using Baklava.Web.Models.Input;
using Baklava.Web.Models.Result;
using BestHTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace WebService_Scripts.WebServices
{
    public class LeaderboardWebServices
    {
        /// <summary>
        /// Leaderboard stays null until a reply arrives; SetTabloValues shows "-" meanwhile.
        /// </summary>
        public static SendDataResult result = new SendDataResult();

        public static void GetLeaderboard()
        {
            var sendDataInput = new SendDataInput()
            {
                LastStages = GameManager.instance.GetLastStagesIds(),
                LastCoin = GameManager.instance.player.CoinCount,
                Cookie = GameManager.instance.player.BaghlavaCount,
                StoryEpisodeNumber = PlayerPrefs.GetInt("currentEpisode", 0)
            };
            var webService = RequestManager.GetWebService(WebServiceRepository.WebServiceName.SendData);
            RequestManager.SendRequest(sendDataInput, webService, OnGetLeaderboardFinished);
        }

        static void OnGetLeaderboardFinished(HTTPRequest originalRequest, HTTPResponse response)
        {
            if (response != null && response.IsSuccess)
            {
                var resultJson = JObject.Parse(response.DataAsText);
                if (!RequestManager.HasError(resultJson))
                {
                    result = JsonConvert.DeserializeObject<SendDataResult>(response.DataAsText);
                    LeaderboardScript.instance.PopulateLeaderboard(result.Leaderboard);
                    MainMenuScript.instance.SetTabloValues();
                }
            }
        }
    }
}

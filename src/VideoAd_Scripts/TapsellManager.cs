// The rewarded video manager, on the Tapsell SDK: a completed, rewarded ad doubles the level prize.
using TapsellSDK;
using UnityEngine;

namespace VideoAd_Scripts
{
    public class TapsellManager : MonoBehaviour
    {
        public static TapsellManager instance;

        private string tapsellKey = "YOUR_TAPSELL_KEY";
        private string zoneId = "YOUR_TAPSELL_ZONE_ID";
        private TapsellAd ad;

        void Awake()
        {
            instance = this;
            Tapsell.initialize(tapsellKey);
            Tapsell.setRewardListener(OnAdFinished);
        }

        /// <summary>
        /// Requests a cached ad for the zone; it is kept until it is shown or expires.
        /// </summary>
        public void LoadAd()
        {
            ad = null;
            Tapsell.requestAd(zoneId, true,
                availableAd => ad = availableAd,
                noAd => Debug.Log("No ad available: " + noAd),
                error => Debug.Log("Ad error: " + error.error),
                noNetwork => Debug.Log("No network for an ad: " + noNetwork),
                expiringAd => ad = null);
        }

        public bool IsAdAvailable()
        {
            return ad != null;
        }

        public void ShowAd()
        {
            if (ad == null)
            {
                return;
            }
            var adToShow = ad;
            ad = null;
            Tapsell.showAd(adToShow, new TapsellShowOptions());
        }

        void OnAdFinished(TapsellAdFinishedResult result)
        {
            if (result.completed && result.rewarded)
            {
                LevelFinishPopup.instance.DoublePrize();
            }
        }
    }
}

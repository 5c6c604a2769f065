// Stand-in for the Tapsell ad SDK: an ad is always available, and showing it finishes as completed and rewarded.
using System;
using UnityEngine;

namespace TapsellSDK
{
    public class Tapsell
    {
        private static Action<TapsellAdFinishedResult> rewardListener;

        public static void initialize(string key)
        {
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            // The ad arrives at once, inside this call, not later from the network; the other
            // callbacks never run.
            onAdAvailable(new TapsellAd { adId = Guid.NewGuid().ToString("N"), zoneId = zoneId });
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            rewardListener = listener;
        }

        public static void showAd(TapsellAd ad, TapsellShowOptions options)
        {
            Debug.Log("Tapsell: showing ad " + ad.adId + " of zone " + ad.zoneId);
            if (rewardListener != null)
            {
                rewardListener(new TapsellAdFinishedResult { adId = ad.adId, zoneId = ad.zoneId, completed = true, rewarded = true });
            }
        }
    }
}

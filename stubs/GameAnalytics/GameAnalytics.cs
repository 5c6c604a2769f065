// Stand-in for the GameAnalytics SDK: prints each progression event.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    public static class GameAnalytics
    {
        /// <summary>
        /// Nothing is sent; the event goes only to the log.
        /// </summary>
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02)
        {
            Debug.Log("GameAnalytics: " + status + " " + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score)
        {
            Debug.Log("GameAnalytics: " + status + " " + progression01 + ":" + progression02 + " score " + score);
        }
    }
}

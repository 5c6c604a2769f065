// Stand-in for Android Goodies' AGShare: prints what the device was asked to share.
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
    public static class AGShare
    {
        public static void SendTelegramTextMessage(string text)
        {
            Debug.Log("Share to Telegram: " + text);
        }
    }
}

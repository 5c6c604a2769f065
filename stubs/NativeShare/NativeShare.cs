// Stand-in for the NativeShare plugin: prints what the device was asked to share.
using Scripts.Managers;
using UnityEngine;

public class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText, IntentManager.SocialNetworkType socialNetwork = IntentManager.SocialNetworkType.None)
    {
        Debug.Log("Share: " + subject + " | " + body + " | " + url + " | " + filePath + " (" + mimeType + ")");
    }
}

namespace Scripts.Managers
{
    public class IntentManager
    {
        public enum SocialNetworkType
        {
            None
        }
    }
}

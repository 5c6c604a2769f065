/*
 * Static helpers for a squared-distance check between donut positions and for saving a screenshot
 * and sharing it with prepared text through NativeShare.
 */
using System.IO;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Scripts.Managers;

public class Tools : MonoBehaviour
{
    /// <summary>
    /// Returns the squared distance in the x-y plane, ignoring z, e.g. (0,0) to (3,4) gives 25;
    /// thresholdDistance is computed the same way, so comparisons stay consistent.
    /// </summary>
    public static float CalcDistance(Vector3 donutPosition, Vector3 currentPosition)
    {
        float disX, disY;
        float dist;
        disX = currentPosition.x - donutPosition.x;
        disY = currentPosition.y - donutPosition.y;
        dist = disY * disY + disX * disX;

        return dist;
    }

    public static void Save_Image(Texture2D image)
    {
        // Each screenshot overwrites the last one, so the newest image is shared.
        string path = Application.persistentDataPath + "/shareImage.png";
        File.WriteAllBytes(path, image.EncodeToPNG());
    }

    public static void NativeShare_Image(string screenShotPath)
    {
        // The url argument stays empty; the link and, if present, the player's referral code
        // travel inside the message text.
        var message = string.Empty;
        var subject = string.Empty;
        var url = string.Empty;
        string title = "Select sharing app";
            subject = "رولت";
            message = "به نظرت با این حروف چه کلماتی میشه ساخت؟\r\nراستی این بازی رولت خیلی باحاله، رایگانم هست، همین الان دانلودش کن:\r\n http://download.example/app";
        if (!string.IsNullOrEmpty(GameManager.instance.playerExtra.ReferralCode))
        {
            message += "\r\n کددعوت من: " + GameManager.instance.playerExtra.ReferralCode;
        }


        // Shares the file at screenShotPath as a PNG together with the message.
        NativeShare.Share(message, screenShotPath, url, subject, "image/png", true, title, IntentManager.SocialNetworkType.None);
    }

}

/*
 * Shares a screenshot of the game through the platform share sheet in two ways.
 * ShareScreenshotWithText has Unity capture the screen to a file, polls until that file appears,
 * then shares it with the caller's text. Screenshot checks write-storage permission, reads the
 * frame's pixels into a texture, writes a time-stamped PNG and shares it with a fixed caption.
 * Both paths end in NativeShare.Share with a PNG MIME type.
 */
using System;
using System.Collections;
using System.IO;
using Scripts.Managers;
using TMPro;
using UnityEngine;

public class AskFriendScript : MonoBehaviour
{
    public string ScreenshotName = "screenshot.png";
    public void AskFriend()
    {
        var utils = gameObject.AddComponent<Utils>();
        utils.ShareImageTelegram();

    }
    public void ShareScreenshotWithText(string text)
    {
         // The old file is deleted first so the polling coroutine waits for the new capture
         // instead of finding the previous file and sharing it at once.
         string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
        if (File.Exists(screenShotPath)) File.Delete(screenShotPath);

        ScreenCapture.CaptureScreenshot(ScreenshotName);
        StartCoroutine(delayedShare(screenShotPath, text));
    }

    IEnumerator delayedShare(string screenShotPath, string text)
    {
         // Checks every 0.05 seconds with no limit, so the coroutine runs until the file exists or
         // the object is destroyed.
         while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSeconds(.05f);
        }

        NativeShare.Share(text, screenShotPath, string.Empty, string.Empty, "image/png", true, string.Empty, IntentManager.SocialNetworkType.None);
    }
    float width { get { return Screen.width; } }
    float height { get { return Screen.height; } }

    #region Share Whit OUT TEXT (TG,WSP,TW,All)
    public void Screenshot()
    {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            StartCoroutine(GetScreenshot());
        }
        else
        {
            RequestPermission();
        }
    }
    public void RequestPermission()
    {
        UniAndroidPermission.RequestPermission(
            AndroidPermission.WRITE_EXTERNAL_STORAGE,
            OnAllow,
            OnDeny,
            OnDenyAndNeverAskAgain);
    }
    /// <summary>
    /// Runs after the user grants the permission and starts the same capture as Screenshot; both
    /// deny callbacks do nothing.
    /// </summary>
    void OnAllow()
    {
        StartCoroutine(GetScreenshot());
    }

    void OnDeny()
    {
    }

    void OnDenyAndNeverAskAgain()
    {
    }
    public IEnumerator GetScreenshot()
    {
        // ReadPixels must run after rendering has finished, so the frame is read at end of frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenshot = new Texture2D((int)width, (int)height, TextureFormat.ARGB32, false);
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        screenshot.Apply();
        Save_Screenshot(screenshot);
    }
    void Save_Screenshot(Texture2D screenshot)
    {
        var screenshotPath = Application.persistentDataPath + "/" + DateTime.Now.ToString("dd-MM-yyyy_HH:mm:ss") + "_" + ScreenshotName;

        // WriteAllBytes is synchronous, so the file already exists when DelayedShare_Image starts,
        // and sharing happens on its first check.
        File.WriteAllBytes(screenshotPath, screenshot.EncodeToPNG());
        Destroy(screenshot);
        StartCoroutine(DelayedShare_Image(screenshotPath));
    }
    public void Clear_SavedScreenShots()
    {
        string dir = Application.persistentDataPath;
        DirectoryInfo info = new DirectoryInfo(dir);
        // Deletes every .png in persistentDataPath, including files this class did not write.
        FileInfo[] fileInfo = info.GetFiles("*.png");
        foreach (FileInfo file in fileInfo)
        {
            File.Delete(file.FullName);
        }
    } 

    IEnumerator DelayedShare_Image(string screenShotPath)
    {
        while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSeconds(.05f);
        }

        NativeShare_Image(screenShotPath);
    }

    void NativeShare_Image(string screenShotPath)
    {
        string subject = string.Empty;
        string title = string.Empty;
        string message = string.Empty;
                                      string share_Title = @"Select sharing app";

        title = "رولت";
        subject = "به نظرت با این حروف چه کلماتی میشه ساخت؟" +
               "\r\n" + "راستی این بازی رولت خیلی باحاله، رایگانم هست، همین الان دانلودش کن" +
               ":\r\n http://download.example/ask";

        NativeShare.Share(subject, screenShotPath, message, title, "image/png", true, share_Title, IntentManager.SocialNetworkType.None);
    }
    #endregion
}

// Stand-in for the InAppBrowser plugin: prints the page the device was asked to open.
using UnityEngine;

public class InAppBrowser
{
    public class DisplayOptions
    {
        public string pageTitle;
        public string backButtonText;
    }

    public static void OpenURL(string url, DisplayOptions options)
    {
        Debug.Log("InAppBrowser: " + url);
    }
}

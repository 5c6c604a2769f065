/*
 * Singleton UI helper that shows and hides the rate panel and the video button. Accepting the
 * rating prompt hides the panel and opens the app's store page through an Android intent, using
 * the Unity player's current activity. It then saves a PlayerPrefs flag.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System;
using Helper_Scripts;

public class SharedCookieScripts : MonoBehaviour
{

    public static SharedCookieScripts instance;
    public GameObject ratePanel;
    public Button videoButton;

    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Show the rate popup
    public void ShowRatePopup()
    {
        ratePanel.SetActive(true);
    }
    public void CloseRatePopup()
    {
        ratePanel.SetActive(false);
    }
    /// <summary>
    /// The Android intent uses the ACTION_EDIT action, a store URI and a fixed target package.
    /// AndroidJavaClass calls only work on an Android runtime.
    /// </summary>
    public void RateYes()
    {
        ratePanel.SetActive(false);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));

        //open this application in Bazzar
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.example.wordgame"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

        // The flag is written only after startActivity returns without throwing.
        PlayerPrefs.SetString("cafeBazaarComment", "true");
    }

    public void RateNo()
    {
        ratePanel.SetActive(false);
    }

    public void EnableVideoButton(bool isActive)
    {
        // Any exception is discarded; if the analytics call throws, the button is not toggled.
        try
        {
            if (isActive)
            {
                Analytics.CustomEvent("AdEnabled");
            }
            videoButton.gameObject.SetActive(isActive);
        }
        catch (Exception)
        {
        }
    }
}

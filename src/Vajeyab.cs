/*
 * Shows one answer word on a child label and opens an in-app browser search page for that word's
 * meaning.
 */
using UnityEngine;
using UnityEngine.UI;

public class Vajeyab : MonoBehaviour
{
    public string answer;

    public void SetText()
    {
        GetComponentInChildren<Text>().text = System.Collections.Fa.faConvert(answer);
    }

    public void FindWordMeaning()
    {
        string link = "https://www.vajehyab.com/?q=";
        // EscapeURL encodes the word so spaces and non-Latin letters survive in the query.
        string url = link + WWW.EscapeURL(answer);

        InAppBrowser.DisplayOptions options;

        options = new InAppBrowser.DisplayOptions();
        options.backButtonText = "بازگشت";
        options.pageTitle = "فرهنگ آقام";

        InAppBrowser.OpenURL(url, options);
    }
}

/*
 * Shows a message popup: ShowPopup activates it and sets the converted text, and ClosePopup hides
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SorryPopup : MonoBehaviour
{
    public static SorryPopup instance;
    public Text sorryText;

    /// <summary>
    /// Keeps the first constructed instance; later ones leave it unchanged.
    /// </summary>
    public SorryPopup()
    {
        if(instance == null)
            instance = this;
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }

    public void ShowPopup(string message)
    {
        gameObject.SetActive(true);
        sorryText.text = message.faConvert();
    }
}

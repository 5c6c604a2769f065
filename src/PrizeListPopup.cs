// The game's prize list popup (missing from the first commit): PopupManager shows it; its button closes it.
using UnityEngine;

public class PrizeListPopup : MonoBehaviour
{
    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }
}

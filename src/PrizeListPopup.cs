// The prize list popup: PopupManager shows it; its button closes it.
using UnityEngine;

public class PrizeListPopup : MonoBehaviour
{
    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }
}

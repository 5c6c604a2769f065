// The prize popup: PopupManager shows it with the coins owed; its claim button pays them.
using UnityEngine;
using UnityEngine.UI;

public class ClaimPrizePopup : MonoBehaviour
{
    public int coinCount;
    public Text description;

    public void ClaimPrize()
    {
        GameManager.instance.player.CoinCount += coinCount;
        GameManager.instance.player.Save();
        GameManager.instance.PlayGetCoinClip();
        GameManager.instance.SetUiElements();
        coinCount = 0;
        gameObject.SetActive(false);
    }
}

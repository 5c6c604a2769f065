/*
 * Keeps one reachable coin counter. On start it shows the player's stored coin count. A coin award
 * pulses the text, adds to the total and saves through GameManager. Its button opens the shop or
 * the mini-shop depending on the active scene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoinBoxScript : MonoBehaviour
{
    public static CoinBoxScript instance;
    public Text coinText;
    public GameObject quickShop;

    /// <summary>
    /// Only the first instance registers; later copies leave the static reference unchanged.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void Start()
    {
        coinText.text = GameManager.instance.player.CoinCount.ToString();
    }

    public void Increment(int increasedCoins, float duration)
    {
        StartCoroutine(IncrementCoins(increasedCoins, duration));
    }

    /// <summary>
    /// The coins are added and saved at once, not counted up; the text grows to scale 3, then
    /// returns to scale 2 after half a second.
    /// </summary>
    public IEnumerator IncrementCoins(int increasedCoins, float duration)
    {
        coinText.transform.DOScale(new Vector3(3, 3, 3), 0.2f);
        GameManager.instance.PlayGetCoinClip();
        GameManager.instance.player.CoinCount += increasedCoins;
        GameManager.instance.SetUiElements();
        GameManager.instance.player.Save();
        yield return new WaitForSeconds(0.5f);
        coinText.transform.DOScale(new Vector3(2, 2, 2), 0.2f);
    }

    public void OpenQuickShop()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            MainMenuScript.instance.GoToShop();
        }
        else
        {
            QuickShopScript.instance.ShowMiniShopPopup();
        }
    }
}

/*
 * Shows a season-start banner for a level. A coroutine fills the mode and season texts for the
 * selected gameplay mode, shows the container with both texts fading in, waits three seconds, then
 * fades them out and hides it.
 */
using System.Collections;
using Assets.Scripts.Helper_Scripts;
using UnityEngine;
using UnityEngine.UI;

public class SeasonCanvas : MonoBehaviour
{

    public static SeasonCanvas instance;
    public Text modeNameText;
    public Text seasonNameText;
    public GameObject container;

    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The coroutine runs on this component, so its GameObject must be active when this is called.
    /// </summary>
    public void ShowSeasonStart(int levelNumber)
    {
        StartCoroutine(Show(levelNumber));
    }

    IEnumerator Show(int levelNumber)
    {
        // Each block of 20 levels is one season: levels 0 to 19 give index 0, and level 45 gives
        // 2. The season arrays need an entry for every index reached.
        var index = Mathf.FloorToInt(levelNumber/20f);
        // Modes other than these three leave both texts as they were from the previous call.
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            modeNameText.text = Fa.faConvert("بخش شیرینی");
            seasonNameText.text = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? Fa.faConvert("شروع فصل " + NameHelper.donut1FaSeasons[index]) : Fa.faConvert("شروع فصل " + NameHelper.donut1EnSeasons[index]);
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            modeNameText.text = Fa.faConvert("بخش مربا");
            seasonNameText.text = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? Fa.faConvert("شروع فصل " + NameHelper.cookieFaSeasons[index]) : Fa.faConvert("شروع فصل " + NameHelper.cookieEnSeasons[index]);
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            modeNameText.text = Fa.faConvert("بخش آبنبات");
            seasonNameText.text = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? Fa.faConvert("شروع فصل " + NameHelper.bonzaFaSeasons[index]) : Fa.faConvert("شروع فصل " + NameHelper.bonzaEnSeasons[index]);
        }
        
        container.SetActive(true);
        seasonNameText.GetComponent<TextFade>().FadeIn();
        modeNameText.GetComponent<TextFade>().FadeIn();
        yield return new WaitForSeconds(3);
        seasonNameText.GetComponent<TextFade>().DisappearText();
        modeNameText.GetComponent<TextFade>().DisappearText();
        container.SetActive(false);

    }

}

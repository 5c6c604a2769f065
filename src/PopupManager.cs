/*
 * Opens and closes the game's popups through a first-wins singleton. When enabled with the static
 * isReferralPrize flag set, it totals the referral coins from the initial web data and shows them
 * in the claim-prize popup. It then clears the flag, so the claim appears once per setting.
 */
using System.Collections;
using UnityEngine;
using Baklava.Web.Models.Redis;

public class PopupManager : MonoBehaviour
{
    public static PopupManager instance;
    public GameObject allLevelsFinishedPanel;

    public ClaimPrizePopup claimPrizePopup;

    public PrizeListPopup prizeListPopup;

    public ReferralEntryPopup referralEntryPopup;

    public static bool isReferralPrize = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnEnable()
    {
        if (isReferralPrize)
        {
            int totalCoins = 0;
            // Sums Coins over every ReferralCoins entry and counts the entries: entries of 10 and
            // 20 give 30 coins from 2 friends.
            foreach (RedisReferralCoins item in WebService_Scripts.WebServices.InitialDataWebServices.result.ReferralCoins)
            {
                totalCoins += item.Coins;
            }

            int referredFriendsCount = WebService_Scripts.WebServices.InitialDataWebServices.result.ReferralCoins.Count;

            instance.ShowClaimPrize(totalCoins, string.Format("{0} سکه جایزه شما به خاطر \r\n دعوت از {1} دوست",
                totalCoins, referredFriendsCount));

            isReferralPrize = false;
        }
    }

    public void ShowAllLevelsFinishedPanel()
    {
        allLevelsFinishedPanel.SetActive(true);

        // Showing the all-levels-finished panel also disables the video button of the active mode.
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            SharedCookieScripts.instance.EnableVideoButton(false);
        }

        else
        {
            GeneralGameplayScripts.instance.EnableVideoButton(false);
        }

    }

    public void CloseAllLevelsFinishedPanel()
    {
        allLevelsFinishedPanel.SetActive(false);
    }

    public void ShowClaimPrize(int coinCount,string text)
    {
        claimPrizePopup.gameObject.SetActive(true);
        // Fields are set after the popup is activated, with the text passed through Fa.faConvert.
        claimPrizePopup.coinCount = coinCount;
        claimPrizePopup.description.text = Fa.faConvert(text);
    }

    public void ShowPrizeList()
    {
        prizeListPopup.gameObject.SetActive(true);
    }

    public void ShowReferralEntryPopup()
    {
        referralEntryPopup.gameObject.SetActive(true);
    }
}

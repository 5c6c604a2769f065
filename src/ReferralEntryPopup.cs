/*
 * Lets the player enter a referral code; submitting sends the typed text for verification and
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using SimpleJSON;
using UPersian.Components;

public class ReferralEntryPopup : MonoBehaviour
{
	public RtlText referralText;

    public void VerifyReferralCode()
    {
        RegisterWebServices.VerifyReferralCode(referralText.BaseText);
        gameObject.SetActive(false);
    }
}

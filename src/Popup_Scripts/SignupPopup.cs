// The sign-up popup: renames the guest account through RegisterWebServices.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;

namespace Popup_Scripts
{
    public class SignupPopup : MonoBehaviour
    {
        public static SignupPopup instance;

        public RtlText usernameText;
        public RtlText passwordText;
        public RtlText referralText;
        public Text errorText;

        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            errorText.text = string.Empty;
        }

        /// <summary>
        /// The sign-up button. A guest account with a token is updated with the typed fields; without
        /// one, a guest account is made first and then updated.
        /// </summary>
        public void Signup()
        {
            errorText.text = string.Empty;
            if (string.IsNullOrEmpty(GameManager.instance.playerExtra.UserToken))
            {
                RegisterWebServices.AfterSignUpAction = EnumHelpers.AfterSignUpAction.UpdateUser;
                RegisterWebServices.AutoSignup();
            }
            else
            {
                RegisterWebServices.UpdateUser();
            }
        }

        public void ThrowError(string message)
        {
            errorText.text = message.faConvert();
        }

        /// <summary>
        /// Closes the popup; a valid referral code earns the same 100-coin prize as the referral entry popup.
        /// </summary>
        public void Successful(bool isReferralCodeValid)
        {
            gameObject.SetActive(false);
            if (isReferralCodeValid)
            {
                PopupManager.instance.ShowClaimPrize(100, "100 سکه هدیه به خاطر استفاده \r\n از کد دعوت");
            }
        }

        /// <summary>
        /// The "I have an account" button: the login popup takes this one's place.
        /// </summary>
        public void GoToLogin()
        {
            MainMenuScript.instance.loginPopup.SetActive(true);
            gameObject.SetActive(false);
        }

        public void ClosePopup()
        {
            gameObject.SetActive(false);
        }
    }
}

// The login popup: logs in to an existing account through RegisterWebServices.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;

namespace Popup_Scripts
{
    public class LoginPopup : MonoBehaviour
    {
        public static LoginPopup instance;

        public RtlText usernameText;
        public RtlText passwordText;
        public Text errorText;

        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            errorText.text = string.Empty;
        }

        public void Login()
        {
            errorText.text = string.Empty;
            RegisterWebServices.Login();
        }

        public void ThrowError(string message)
        {
            errorText.text = message.faConvert();
        }

        /// <summary>
        /// Closes the popup and shows the leaderboard it was opened in place of.
        /// </summary>
        public void Successful()
        {
            gameObject.SetActive(false);
            MainMenuScript.instance.leaderboardPopup.SetActive(true);
        }

        public void ClosePopup()
        {
            gameObject.SetActive(false);
        }
    }
}

/*
 * Sends JSON POST requests to a fixed table of service endpoints and runs the account calls built
 * on them. RequestManager fills in the app version and the stored token on every input except
 * register and login inputs. It serializes the input and passes every end state of the request to
 * one caller callback. RegisterWebServices chains the calls: automatic sign-up stores credentials
 * and a token, then either fetches initial data or sends the sign-up popup's fields as an update.
 * Login overwrites local progress with the server's reply. All calls share state through
 * GameManager's player and playerExtra, which are saved after each success.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Analytics;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using BestHTTP;
using Baklava.Web.Models.Input;
using WebService_Scripts.WebServices;
using Baklava.Web.Models.Result;
using Baklava.Web.Helpers;
using Popup_Scripts;
using EnumHelpers;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Converters;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
/// <summary>
/// Static helpers that build requests, send them and read the error flag from replies.
/// </summary>
public class RequestManager : MonoBehaviour
{
    public static bool responseRecieved = false;

    /// <summary>
    /// Posts input as JSON to webService.Url and calls onRequestFinished once the request ends in
    /// one of the five handled states. The input must derive from BaseInput unless its exact type
    /// is RegisterInput or LoginInput, because the cast result is used directly. GetType is
    /// compared exactly, so subclasses of those two inputs are still stamped.
    /// </summary>
    public static void SendRequest(object input, WebServiceRepository webService, OnRequestFinishedDelegate onRequestFinished = null)
    {
        // Register and login inputs are sent as their callers built them. Every other input gets
        // the app version parsed as a float ("1.5" gives 1.5) and the token saved by the last
        // sign-up or login.
        if (input.GetType() != typeof(RegisterInput) && input.GetType() != typeof(LoginInput))
        {
            (input as BaseInput).Version = float.Parse(UnityEngine.Application.version, System.Globalization.CultureInfo.InvariantCulture);
            (input as BaseInput).UserToken = GameManager.instance.playerExtra.UserToken;
        }
        // Wraps the caller's callback so it runs for the finished, error, aborted and both timeout
        // states; any other state ends without a call. On error states the response can be null,
        // which is why every callback below checks it first.
        OnRequestFinishedDelegate OnRequestFinished =
            delegate (HTTPRequest req, HTTPResponse resp)
            {
                switch (req.State)
                {
                    // The request finished without any problem.
                    case HTTPRequestStates.Finished:
                        // Finished only means a reply arrived; each callback still checks
                        // IsSuccess and the HasError flag itself.
                        if (onRequestFinished != null)
                            onRequestFinished(req, resp);

                        break;
                    case HTTPRequestStates.Error:
                        if (onRequestFinished != null)
                            onRequestFinished(req, resp);
                        break;
                    case HTTPRequestStates.Aborted:
                        if (onRequestFinished != null)
                            onRequestFinished(req, resp);

                        break;
                    case HTTPRequestStates.ConnectionTimedOut:
                        if (onRequestFinished != null)
                            onRequestFinished(req, resp);
                        break;
                    case HTTPRequestStates.TimedOut:
                        if (onRequestFinished != null)
                            onRequestFinished(req, resp);
                        break;
                }
            };



        // creating new http request
        var request = new BestHTTP.HTTPRequest(new Uri(webService.Url), OnRequestFinished);
        // The limit covers the whole exchange; going past ten seconds ends in the TimedOut case
        // above.
        request.Timeout = TimeSpan.FromSeconds(10);
        // With caching off, each POST reaches the server rather than being answered from a stored
        // reply.
        request.DisableCache = true;
        request.AddHeader("Content-Type", "application/json");
        request.MethodType = HTTPMethods.Post;
        // DateTime values serialize as date, a space and time to the second, with no zone or
        // fraction, instead of Json.NET's default ISO form with a T.
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(input, new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" }));
        request.Send();
    }

    /// <summary>
    /// Linear search by name that returns null when nothing matches. Each enum name has exactly one
    /// entry in the table built below.
    /// </summary>
    public static WebServiceRepository GetWebService(WebServiceRepository.WebServiceName webService)
    {

        return WebServiceRepository.WebServicesUrls.FirstOrDefault(w => w.webServiceName == webService);
    }

    /// <summary>
    /// Reads HasError through its string form, so a JSON boolean ("True") or a "true"/"false"
    /// string both parse, in any case.
    /// </summary>
    public static bool HasError(JObject resultJson)
    {
        return bool.Parse(resultJson["HasError"].ToString());
    }


}
/// <summary>
/// Pairs a service name with its endpoint URL. The shared table is filled by the static constructor
/// before the type is first used.
/// </summary>
public class WebServiceRepository
{
    /// <summary>
    /// Every endpoint path is appended to this root, so changing it moves all services at once.
    /// </summary>
    static string baseUrl = Environment.GetEnvironmentVariable("VAJEYAB_SERVER") ?? "https://arvandgames.com/baklava";
    /// <summary>
    /// Names used to look up endpoints; note that SignUp maps to the Account/Register path.
    /// </summary>
    public enum WebServiceName
    {
        GetInitialData,
        Login,
        SignUp,
        UpdateUser,
        SendData,
        PurchaseCoin,
        RedeemCode
    }
    public WebServiceName webServiceName { get; set; }
    public string Url { get; set; }

    /// <summary>
    /// Public and mutable, so entries added elsewhere would also be found by GetWebService, with
    /// the first match winning.
    /// </summary>
    public static List<WebServiceRepository> WebServicesUrls;

    /// <summary>
    /// Runs before the first access to WebServicesUrls, so lookups never see an empty table.
    /// </summary>
    static WebServiceRepository()
    {
        WebServicesUrls = new List<WebServiceRepository>();
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Data/GetInitialData",
            webServiceName = WebServiceName.GetInitialData
        });
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Account/Login",
            webServiceName = WebServiceName.Login
        });
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Account/Register",
            webServiceName = WebServiceName.SignUp
        });
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Account/UpdateUser",
            webServiceName = WebServiceName.UpdateUser
        });
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Data/SendData",
            webServiceName = WebServiceName.SendData
        });
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Shop/PurchaseCoin",
            webServiceName = WebServiceName.PurchaseCoin
        });
        WebServicesUrls.Add(new WebServiceRepository()
        {
            Url = baseUrl + "/api/Data/RedeemCode",
            webServiceName = WebServiceName.RedeemCode
        });
    }
}
/// <summary>
/// Static entry points for automatic sign-up, silent login, referral checks, profile updates and
/// login. Each sends one request and continues in its matching callback.
/// </summary>
class RegisterWebServices : MonoBehaviour
{
    public static bool isFinished = false;
    public static bool isLoginFinished;
    /// <summary>
    /// Set by the caller before AutoSignup. OnAutoSignUpFinished reads it to choose between
    /// fetching initial data and running UpdateUser.
    /// </summary>
    public static EnumHelpers.AfterSignUpAction AfterSignUpAction;
    /// <summary>
    /// Logs in silently with the stored credentials to get a fresh token. On a clean reply it
    /// fetches initial data; any failure is dropped without a retry or a message.
    /// </summary>
    public static void GetUserToken()
    {
        var loginInput = new LoginInput();
        loginInput.UserName = GameManager.instance.player.UserName;
        loginInput.Password = GameManager.instance.player.Password;
        loginInput.Version = float.Parse(UnityEngine.Application.version, System.Globalization.CultureInfo.InvariantCulture);

        var webServiceLogin = RequestManager.GetWebService(WebServiceRepository.WebServiceName.Login);
        RequestManager.SendRequest(loginInput, webServiceLogin, OnGetUserTokenFinished);

    }
    static void OnGetUserTokenFinished(HTTPRequest originalrequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            var resultJson = JObject.Parse(response.DataAsText);
            if (!RequestManager.HasError(resultJson))
            {
                var loginResult = JsonConvert.DeserializeObject<LoginResult>(response.DataAsText);
                // The token is stored before GetInitialData, so any request sent through
                // SendRequest after this point carries it.
                GameManager.instance.playerExtra.UserToken = loginResult.UserToken;
                GameManager.instance.player.Save();
                InitialDataWebServices.GetInitialData();
            }
        }
    }
    #region SIGNIN
    /// <summary>
    /// Creates a throwaway account whose username is "User@" followed by a new GUID's 36
    /// characters, with a random password. Both are put on the player before the request, so the
    /// callback and GetUserToken can reuse them later.
    /// </summary>
    public static void AutoSignup()
    {
        GameManager.instance.player.UserName = "User@" + Guid.NewGuid();
        GameManager.instance.player.Password = CreateRandomPassword();

        var registerInput = new RegisterInput
        {
            UserName = GameManager.instance.player.UserName,
            Password = GameManager.instance.player.Password,
            Version = float.Parse(UnityEngine.Application.version, System.Globalization.CultureInfo.InvariantCulture),
            ClientCode = GameManager.instance.CheckClientCode()
        };
        var webServiceSignUp = RequestManager.GetWebService(WebServiceRepository.WebServiceName.SignUp);
        RequestManager.SendRequest(registerInput, webServiceSignUp, OnAutoSignUpFinished);

    }
    /// <summary>
    /// Turns 16 cryptographically random bytes into 32 lowercase hex characters. BitConverter gives
    /// "AB-0F-…", so the dashes are removed and the text lowercased; bytes 0xAB, 0x0F start the
    /// result as "ab0f".
    /// </summary>
    private static string CreateRandomPassword()
    {
        var bytes = new byte[16];
        RandomNumberGenerator.Create().GetBytes(bytes);
        return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
    }
    /// <summary>
    /// On a successful reply, stores the token and referral code, saves, then follows
    /// AfterSignUpAction. With no reply, a non-success status or an error reply, it clears the
    /// generated credentials and saves, so the player keeps no account details.
    /// </summary>
    static void OnAutoSignUpFinished(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            var resultJson = JObject.Parse(response.DataAsText);
            if (RequestManager.HasError(resultJson))
            {
                GameManager.instance.player.UserName = string.Empty;
                GameManager.instance.player.Password = string.Empty;
                GameManager.instance.player.Save();
                return;
            }


            var registerResult = JsonConvert.DeserializeObject<RegisterResult>(response.DataAsText);
            GameManager.instance.playerExtra.UserToken = registerResult.UserToken;
            GameManager.instance.playerExtra.ReferralCode = registerResult.ReferralCode;
            GameManager.instance.player.Save();

            if (AfterSignUpAction == AfterSignUpAction.GetInitialData)
            {
                InitialDataWebServices.GetInitialData();
            }
            else
            {
                // UpdateUser reads the sign-up popup's fields, so SignupPopup.instance must exist
                // whenever this branch is taken.
                UpdateUser();
            }
        }
        else
        {
            GameManager.instance.player.UserName = string.Empty;
            GameManager.instance.player.Password = string.Empty;
            GameManager.instance.player.Save();

        }
    }
    #endregion
    #region VERIFY REFERRAL CODE
    /// <summary>
    /// Sends the stored username and password rather than popup fields, so the only new value in
    /// the update is the referral code. The device id and token are sent along with it.
    /// </summary>
    public static void VerifyReferralCode(string referralCode)
    {
        var username = GameManager.instance.player.UserName;
        var password = GameManager.instance.player.Password;
        var updateUserInput = new UpdateUserInput()
        {
            UserName = username,
            Password = password,
            ReferralCode = referralCode,
            Version = float.Parse(UnityEngine.Application.version, System.Globalization.CultureInfo.InvariantCulture),
            UserToken = GameManager.instance.playerExtra.UserToken,
            DeviceId = SystemInfo.deviceUniqueIdentifier
        };
        var webServiceUpdate = RequestManager.GetWebService(WebServiceRepository.WebServiceName.UpdateUser);
        RequestManager.SendRequest(updateUserInput, webServiceUpdate, OnVerifyReferralCodeFinished);
    }
    static void OnVerifyReferralCodeFinished(HTTPRequest originalrequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            var resultJson = JObject.Parse(response.DataAsText);
            if (!RequestManager.HasError(resultJson))
            {
                var updateUserResult = JsonConvert.DeserializeObject<UpdateUserResult>(response.DataAsText);
                // Only a valid code gives a visible result, a 100-coin prize popup. Server errors,
                // invalid codes and failed requests show nothing.
                if (updateUserResult.IsReferralCodeValid)
                {
                    PopupManager.instance.ShowClaimPrize(100, "100 سکه هدیه به خاطر استفاده \r\n از کد دعوت");
                }
            }
        }
    }

    #endregion
    #region UPDATE USER
    /// <summary>
    /// Sends the sign-up popup's username, password and referral code as an account update,
    /// together with the token stored at sign-up and the device id.
    /// </summary>
    public static void UpdateUser()
    {
        var username = SignupPopup.instance.usernameText.BaseText;
        var password = SignupPopup.instance.passwordText.BaseText;
        var referralCode = SignupPopup.instance.referralText.text;
        var updateUserInput = new UpdateUserInput()
        {
            UserName = username,
            Password = password,
            ReferralCode = referralCode,
            Version = float.Parse(UnityEngine.Application.version, System.Globalization.CultureInfo.InvariantCulture),
            UserToken = GameManager.instance.playerExtra.UserToken,
            DeviceId = SystemInfo.deviceUniqueIdentifier
        };
        var webServiceUpdate = RequestManager.GetWebService(WebServiceRepository.WebServiceName.UpdateUser);
        RequestManager.SendRequest(updateUserInput, webServiceUpdate, OnUpdateUserFinished);
    }
    static void OnUpdateUserFinished(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            var resultJson = JObject.Parse(response.DataAsText);
            // The reply is deserialized before HasError is checked because the error branch needs
            // its Message to choose the popup text.
            var updateUserResult = JsonConvert.DeserializeObject<UpdateUserResult>(response.DataAsText);
            if (RequestManager.HasError(resultJson))
            {
                // Message is compared with enum member names, so a reply Message of
                // "DuplicateUserName" shows the taken-name error. Any message that matches none of
                // the three names falls through to the input-pattern hint.
                if (updateUserResult.Message == BaklavaEnums.MessageType.DuplicateUserName.ToString())
                {
                    SignupPopup.instance.ThrowError("این نام کاربری قبلا ثبت شده است");
                }
                else if (updateUserResult.Message == BaklavaEnums.MessageType.UserNotFound.ToString())
                {
                    SignupPopup.instance.ThrowError("نام کاربری یا رمز عبور وارد شده صحیح نمیباشد");
                }
                else if (updateUserResult.Message == BaklavaEnums.MessageType.InvalidReferralCode.ToString())
                {
                    SignupPopup.instance.ThrowError("کد دعوت معتبر نیست!");
                    // The rejected referral field is emptied, so a retry sends no code.
                    SignupPopup.instance.referralText.text = string.Empty;
                }
                else
                {
                    SignupPopup.instance.ThrowError("نام کاربری و رمز عبور را مطابق الگو انتخاب نمایید");

                }
                return;
            }

            // From here the update succeeded, so the popup's credentials replace the generated
            // ones as the player's stored login.
            Analytics.CustomEvent("UserRegistered");
            GameManager.instance.player.UserName = SignupPopup.instance.usernameText.BaseText;
            GameManager.instance.player.Password = SignupPopup.instance.passwordText.BaseText;
            GameManager.instance.player.Save();
            SignupPopup.instance.Successful(updateUserResult.IsReferralCodeValid);
            MainMenuScript.instance.leaderboardPopup.SetActive(true);
            // DuplicateDeviceId comes with a success reply: the update went through, and an extra
            // popup is shown on top of the success screen.
            if (updateUserResult.Message == BaklavaEnums.MessageType.DuplicateDeviceId.ToString())
            {
                SorryPopup.instance.ShowPopup("ثبت نام با موفقیت انجام شد \r\n " +
                    "کد دعوت برای این دستگاه قبلا استفاده شده است،" +
                    "\r\nبنابراین هدیه ای از این بابت دریافت نمی کنید");
            }

        }
        else
        {
            SignupPopup.instance.ThrowError("ارتباط با سرور با مشکل مواجه شده است، لطفا دوباره تلاش نمایید");
        }

    }
    #endregion
    #region LOGIN
    /// <summary>
    /// Logs in with the login popup's fields and the client code. Like registration, it is sent
    /// without a stored token.
    /// </summary>
    public static void Login()
    {
        var username = LoginPopup.instance.usernameText.BaseText;
        var password = LoginPopup.instance.passwordText.BaseText;
        var loginInput = new LoginInput()
        {
            UserName = username,
            Password = password,
            Version = float.Parse(UnityEngine.Application.version, System.Globalization.CultureInfo.InvariantCulture),
            ClientCode = GameManager.instance.CheckClientCode()
        };
        var webServiceLogin = RequestManager.GetWebService(WebServiceRepository.WebServiceName.Login);
        RequestManager.SendRequest(loginInput, webServiceLogin, OnLoginFinished);
    }
    static void OnLoginFinished(HTTPRequest originalrequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            var resultJson = JObject.Parse(response.DataAsText);
            // Any error flagged by the server shows the same message as a failed request.
            if (RequestManager.HasError(resultJson))
            {
                LoginPopup.instance.ThrowError("ارتباط با سرور با مشکل مواجه شده است، لطفا دوباره تلاش نمایید");
                return;
            }

            var loginResult = JsonConvert.DeserializeObject<LoginResult>(response.DataAsText);
            GameManager.instance.playerExtra.UserToken = loginResult.UserToken;
            GameManager.instance.playerExtra.ReferralCode = loginResult.ReferralCode;

            GameManager.instance.player.UserName = LoginPopup.instance.usernameText.BaseText;
            GameManager.instance.player.Password = LoginPopup.instance.passwordText.BaseText;
            // The server's coins, cookie count, registration date and last stages overwrite local
            // values, so logging in restores the account's saved progress over what this device
            // held.
            GameManager.instance.player.CoinCount = loginResult.LastCoin;
            GameManager.instance.player.BaghlavaCount = loginResult.Cookie;
            GameManager.instance.player.RegistrationDate = loginResult.RegistrationDate;
            GameManager.instance.SetLastStagesIds(loginResult.LastStages);
            PlayerPrefs.SetInt(PlayerPrefsPrefixes.CupPrizeClaimedCount.ToString(), 9);
            // The episode number from the reply and a fixed tutorial state are written straight to
            // PlayerPrefs, outside the player object.
            PlayerPrefs.SetInt("currentEpisode", loginResult.StoryEpisodeNumber);
            PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
            // The timestamp comes from UnbiasedTime rather than the device clock.
            TimeManager.WriteTimestamp("LastSpideyTimeNew", UnbiasedTime.Instance.Now());

            LoginPopup.instance.Successful();
            GameManager.instance.player.Save();
            MainMenuScript.instance.SetUiElements();
            // Stored in obscured prefs as a flag that this device's progress came from a login.
            ObscuredPrefs.SetBool(PlayerPrefsPrefixes.AccountRecovered.ToString(), true);
        }
        else
        {
            // No Internet
            LoginPopup.instance.ThrowError("ارتباط با سرور با مشکل مواجه شده است، لطفا دوباره تلاش نمایید");
        }
    }
    #endregion

}
namespace TapsellSDK
{
    /// <summary>
    /// Serializable payloads with public fields, so Unity's JSON utility can fill them. They carry
    /// the ad SDK's error, ad and finish events, each keyed by zone id.
    /// </summary>
    [Serializable]
    public class TapsellError
    {
        public string error;
        public string zoneId;
    }
    [Serializable]
    public class TapsellAd
    {
        public string adId;
        public string zoneId;

    }

    [Serializable]
    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        /// <summary>
        /// Completed and rewarded are separate flags, so a finished ad does not by itself mean a
        /// reward was granted.
        /// </summary>
        public bool completed;
        public bool rewarded;
    }
    /// <summary>
    /// Rotation modes are plain int constants rather than an enum. rotationMode starts at 3,
    /// unlocked.
    /// </summary>
    public class TapsellShowOptions
    {
        public static int ROTATION_LOCKED_PORTRAIT = 1;
        public static int ROTATION_LOCKED_LANDSCAPE = 2;
        public static int ROTATION_UNLOCKED = 3;
        public static int ROTATION_LOCKED_REVERSED_PORTRAIT = 4;
        public static int ROTATION_LOCKED_REVERSED_LANDSCAPE = 5;


        public int rotationMode = ROTATION_UNLOCKED;
        public bool backDisabled;
        public bool immersiveMode;
        public bool showDialog;
    }
    /// <summary>
    /// Placement positions passed to the SDK as the int codes 1 to 5.
    /// </summary>
    public class Gravity
    {
        public static int TOP = 1;
        public static int BOTTOM = 2;
        public static int LEFT = 3;
        public static int RIGHT = 4;
        public static int CENTER = 5;

    }
    /// <summary>
    /// Banner sizes named by their pixel dimensions and passed as the int codes 1 to 4.
    /// </summary>
    public class BannerType
    {

        public static int BANNER_320x50 = 1;
        public static int BANNER_320x100 = 2;
        public static int BANNER_250x250 = 3;
        public static int BANNER_300x250 = 4;
    }
}

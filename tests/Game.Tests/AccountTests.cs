using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Baklava.Web.Models.Input;
using Baklava.Web.Models.Redis;
using Menu_Scripts.Leaderboard;
using Popup_Scripts;
using UnityEngine;
using Xunit;

/// <summary>Sign-up, login, initial data, leaderboard and referral against the server stand-in.</summary>
public class AccountTests : GameTest
{
    /// <summary>
    /// The generic failure text the popups show. The tests expect it both for a wrong password and
    /// for a server that cannot be reached, so it tells those two cases apart no further.
    /// </summary>
    const string ServerTrouble = "ارتباط با سرور با مشکل مواجه شده است، لطفا دوباره تلاش نمایید";
    static GameManager Game => GameManager.instance;
    /// <summary>
    /// Finds the server account holding the game's current token. Single throws, failing the test,
    /// if no user or more than one user has that token.
    /// </summary>
    static Store.User Me => Server.Users.Single(u => u.UserToken == Game.playerExtra.UserToken);
    /// <summary>
    /// Makes a name like "ali" plus the first 8 hex digits of a fresh GUID, so tests that share the
    /// server don't collide on taken names.
    /// </summary>
    static string NewName() => "ali" + Guid.NewGuid().ToString("N").Substring(0, 8);

    // Another player's account, made on the server as their own phone would.
    static Store.User Friend()
    {
        // The lock keeps another registration from landing between Register and Users.Last(),
        // which would hand back the wrong account.
        lock (Server)
        {
            Server.Register(new RegisterInput { UserName = NewName(), Password = "pw" });
            return Server.Users.Last();
        }
    }

    void Restart()
    {
        // Clears the engine's objects before the game starts again, so only what was saved
        // survives, as on a real relaunch.
        EngineLoop.Reset();
        StartGame();
    }

    // A guest taps the leaderboard tab, types into the sign-up popup (as a keyboard would) and taps sign up.
    string SignUp(string name, string password, string referral = "")
    {
        Run("call MainMenuScript.LeaderBoardButtonClicked", "wait 1");
        SignupPopup.instance.usernameText.BaseText = name;
        SignupPopup.instance.passwordText.BaseText = password;
        SignupPopup.instance.referralText.BaseText = referral;
        return Run("call SignupPopup.Signup", "wait 1", "show");
    }

    // From the sign-up popup to the login popup ("I have an account"), then typing and logging in.
    string LogIn(string name, string password)
    {
        Run("call MainMenuScript.LeaderBoardButtonClicked", "wait 1", "call SignupPopup.GoToLogin");
        LoginPopup.instance.usernameText.BaseText = name;
        LoginPopup.instance.passwordText.BaseText = password;
        return Run("call LoginPopup.Login", "wait 1", "show");
    }

    [Fact]
    public void FirstStartSignsUpByItselfAndFetchesInitialData()
    {
        StartGame();
        var me = Me;
        Assert.Equal(Game.player.UserName, me.UserName);
        Assert.Equal(me.ReferralCode, Game.playerExtra.ReferralCode);
        Assert.True(me.InitialDataFetched);
        // A new account is offered the referral code entry.
        Assert.Contains("Canvas/ReferralEntryPopup", GameHost.Show());
    }

    [Fact]
    public void LaterStartLogsInForALostTokenElseFetchesInitialData()
    {
        StartGame();
        var me = Me;
        int users = Server.Users.Count;
        // Dropping the saved token leaves only the name and password, which forces the next start
        // down the login path.
        Game.playerExtra.UserToken = null;
        Game.player.Save();
        // The server clears owed referral coins once the initial data is fetched. Adding a record
        // first and seeing it gone later proves the fetch happened.
        me.ReferralCoins.Add(new RedisReferralCoins { Coins = 100 });
        Restart();
        Assert.Equal(me.UserToken, Game.playerExtra.UserToken);
        Assert.Empty(me.ReferralCoins); // initial data fetched after the login

        me.ReferralCoins.Add(new RedisReferralCoins { Coins = 100 });
        Restart();
        Assert.Empty(me.ReferralCoins);
        // The user count is unchanged after both restarts, so neither restart created a new
        // account.
        Assert.Equal(users, Server.Users.Count);
        Assert.DoesNotContain("Canvas/ReferralEntryPopup", GameHost.Show());
    }

    [Fact]
    public void ReferralCoinsOwedShowTheClaimPopupAndItsClaimPaysThem()
    {
        StartGame();
        // Two friends enter this player's code when they sign up on their phones.
        for (int i = 0; i < 2; i++)
        {
            var friend = Friend();
            lock (Server)
            {
                // Each friend's UpdateUser carries this player's code and a distinct DeviceId, so
                // both count. At 100 coins each, that is the 200 the popup must show.
                Server.UpdateUser(new UpdateUserInput { UserToken = friend.UserToken, UserName = friend.UserName, Password = "pw", ReferralCode = Game.playerExtra.ReferralCode, DeviceId = Guid.NewGuid().ToString() });
            }
        }
        Restart();
        Assert.Matches("Canvas/ClaimPrizePopup/Description: 200 سکه جایزه .* دعوت از 2 دوست", GameHost.Show());
        int coins = Game.player.CoinCount;
        Run("call ClaimPrizePopup.ClaimPrize", "wait 1");
        // Player.Load reads the saved copy, so this checks that the prize was persisted and not
        // only held in memory.
        Assert.Equal(coins + 200, Player.Load().CoinCount);
        Assert.DoesNotContain("ClaimPrizePopup", GameHost.Show());
    }

    [Fact]
    public void GuestOnTheLeaderboardTabSignsUpWithAFreeNameAndSeesTheBoard()
    {
        StartGame();
        var screen = Run("call MainMenuScript.LeaderBoardButtonClicked", "wait 1", "show");
        Assert.Contains("Canvas/SignupPopup", screen);
        Assert.DoesNotContain("Canvas/Leaderboard", screen);

        var name = NewName();
        // Signing up with a valid friend's code brings the 100-coin gift popup on top of the
        // leaderboard.
        screen = SignUp(name, "secret1", Friend().ReferralCode);
        Assert.Contains("Canvas/ClaimPrizePopup/Description: 100 سکه هدیه", screen);
        Assert.Equal(name, Me.UserName);
        Assert.Equal((name, "secret1"), (Player.Load().UserName, Player.Load().Password));
        Assert.DoesNotContain("Canvas/SignupPopup", screen);
        Assert.Contains("Canvas/Leaderboard", screen);
        Assert.DoesNotContain("Canvas/Leaderboard/Loading", screen);
        // Expected rank is the 1-based position among all users sorted by Cookie, highest first.
        // For example, with three users above, IndexOf gives 3 and the rank is 4.
        int rank = Server.Users.OrderByDescending(u => u.Cookie).ToList().IndexOf(Me) + 1;
        // Enumerating the Rows transform yields its child transforms, each expected to hold a
        // LeaderboardObject.
        var rows = GameHost.Find("Leaderboard/Rows").transform.Cast<Transform>().Select(t => t.GetComponent<LeaderboardObject>()).ToList();
        Assert.Equal("1", rows[0].rankText.text);
        Assert.Equal(rank.ToString(), rows.Single(r => r.usernameText.text == name).rankText.text);
        Assert.StartsWith(rank + Environment.NewLine, MainMenuScript.instance.tabloValuesText.text);
    }

    [Fact]
    public void SignupErrorRepliesShowTheirMessages()
    {
        StartGame();
        var guest = Game.player.UserName;
        Assert.Contains("Canvas/SignupPopup/Error: این نام کاربری قبلا ثبت شده است", SignUp(Friend().UserName, "pw"));
        Assert.Contains("Error: کد دعوت معتبر نیست!", SignUp(NewName(), "pw", "NOCODE"));
        // A rejected referral code is cleared from the field, while the typed name and password
        // stay.
        Assert.Equal("", SignupPopup.instance.referralText.text);
        Assert.Contains("Error: نام کاربری و رمز عبور را مطابق الگو انتخاب نمایید", SignUp(NewName(), ""));
        // None of the failed sign-ups renamed the guest.
        Assert.Equal(guest, Game.player.UserName);

        var token = Game.playerExtra.UserToken;
        // A token the server has no user for makes sign-up fail with the wrong-credentials
        // message.
        Game.playerExtra.UserToken = "gone";
        Assert.Contains("Error: نام کاربری یا رمز عبور وارد شده صحیح نمیباشد", SignUp(NewName(), "pw"));

        // A code already used on this phone: signed up all the same, without the prize.
        Game.playerExtra.UserToken = token;
        // Records the device id the game reports as already referred, so the next code is refused
        // for this phone.
        Server.ReferredDevices.Add(SystemInfo.deviceUniqueIdentifier);
        var screen = SignUp(NewName(), "pw", Friend().ReferralCode);
        Assert.Contains("کد دعوت برای این دستگاه قبلا استفاده شده است", screen);
        Assert.Contains("Canvas/Leaderboard", screen);
        Assert.DoesNotContain("ClaimPrizePopup", screen);
    }

    [Fact]
    public void LoginWithAKnownAccountRestoresCoinsCookiesAndProgress()
    {
        // The account played on another phone; its progress reached the server with SendData.
        var account = Friend();
        lock (Server)
        {
            // LastStages lists, for each mode, the highest level completed. The login expands each
            // entry into every level up to it: "f01-003" becomes f01-001 through f01-003, and
            // "f04-002" becomes f04-001 and f04-002. Cookie arrives as BaghlavaCount.
            Server.SendData(new SendDataInput { UserToken = account.UserToken, LastCoin = 450, Cookie = 12, LastStages = "f01-003;f04-002", StoryEpisodeNumber = 2 });
        }
        StartGame();
        var screen = LogIn(account.UserName, "pw");
        var player = Player.Load();
        Assert.Equal((account.UserName, 450, 12), (player.UserName, player.CoinCount, player.BaghlavaCount));
        Assert.Equal(new[] { "f01-001", "f01-002", "f01-003" }, player.DonutMode1FaCompletedLevels);
        Assert.Equal(new[] { "f04-001", "f04-002" }, player.CookieModeFaCompletedLevels);
        Assert.Equal(2, PlayerPrefs.GetInt("currentEpisode", 0));
        Assert.Equal(account.UserToken, Game.playerExtra.UserToken);
        Assert.Contains("Canvas/TopBar/CoinCount: 450", screen);
        Assert.Contains("Canvas/Leaderboard", screen);
        Assert.DoesNotContain("Canvas/LoginPopup", screen);
    }

    [Fact]
    public void WrongPasswordShowsTheError()
    {
        var account = Friend();
        StartGame();
        var guest = Game.player.UserName;
        // A wrong password shows the same generic text as a server failure, not a specific
        // message, and the guest stays signed in as before.
        Assert.Contains("Canvas/LoginPopup/Error: " + ServerTrouble, LogIn(account.UserName, "wrong"));
        Assert.Equal(guest, Game.player.UserName);
    }

    [Fact]
    public void ReferralEntryPopupPaysAHundredCoinsForAValidCode()
    {
        var owner = Friend();
        StartGame();
        int coins = Game.player.CoinCount;
        // Writes the code as typed input before triggering verification directly.
        PopupManager.instance.referralEntryPopup.referralText.BaseText = owner.ReferralCode;
        var screen = Run("call ReferralEntryPopup.VerifyReferralCode", "wait 1", "show");
        Assert.Contains("Canvas/ClaimPrizePopup/Description: 100 سکه هدیه به خاطر استفاده \r /  از کد دعوت", screen);
        Run("call ClaimPrizePopup.ClaimPrize", "wait 1");
        Assert.Equal(coins + 100, Game.player.CoinCount);
        // The owner is owed their own 100, paid at their next start.
        Assert.Equal(100, owner.ReferralCoins.Single().Coins);
    }

    [Fact]
    public void WithTheServerDownEachCallEndsInTheGamesOwnErrorPath()
    {
        // WebServicesUrls is static and shared with other tests, so its URLs are saved here and
        // restored in the finally block.
        var urls = WebServiceRepository.WebServicesUrls.Select(w => w.Url).ToList();
        // Binding port 0 lets the OS pick a free port. Stopping the listener straight away leaves
        // that port with nothing listening, so every call is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        WebServiceRepository.WebServicesUrls.ForEach(w => w.Url = Regex.Replace(w.Url, @"127\.0\.0\.1:\d+", "127.0.0.1:" + port));
        try
        {
            StartGame(); // the automatic sign-up fails: the made-up credentials are dropped
            Assert.Equal("", Game.player.UserName);
            Assert.Contains("Canvas/SignupPopup", SignUp(NewName(), "pw"));
            Assert.Equal("", Game.player.UserName);
            Assert.Contains("Canvas/LoginPopup/Error: " + ServerTrouble, LogIn(NewName(), "pw"));
            // With verification failing, no prize popup appears.
            Assert.DoesNotContain("ClaimPrizePopup", Run("call PopupManager.ShowReferralEntryPopup", "call ReferralEntryPopup.VerifyReferralCode", "wait 1", "show"));

            Game.player.UserName = NewName(); // a named player without a token: the login for one fails
            Game.player.Save();
            Restart();
            // The login for a named player fails, so no token is stored.
            Assert.Null(Game.playerExtra.UserToken);
            Game.playerExtra.UserToken = "token"; // with a token: initial data, then the leaderboard
            Game.player.Save();
            Restart();
            // The leaderboard request fails, so its loading placeholder stays on screen.
            Assert.Contains("Canvas/Leaderboard/Loading: ...", Run("call MainMenuScript.LeaderBoardButtonClicked", "wait 1", "show"));
            // The captured output must hold no exception and no "error:" text: every failure went
            // through the game's own handling.
            Assert.DoesNotContain("Exception", output.ToString());
            Assert.DoesNotContain("error:", output.ToString());
        }
        finally
        {
            // Restores the URLs by index, which relies on the list's order being unchanged.
            for (int i = 0; i < urls.Count; i++)
            {
                WebServiceRepository.WebServicesUrls[i].Url = urls[i];
            }
        }
    }
}

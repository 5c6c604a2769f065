// Scene builder: MainMenu. The home, shop and leaderboard tabs, mode select, level select and the
// menu's popups; panels whose OnEnable does the work start inactive.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;
using Popup_Scripts;
using static SceneKit;

public static class MainMenuScene
{
    public static void Build()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";

        // MainMenuScript and SwipeMenuScript are added at the same path, so both components share
        // one object.
        var menu = Add<MainMenuScript>("MainMenuScript");
        Add<SwipeMenuScript>("MainMenuScript");
        // The three tab positions lie 8 units apart on x, with shop to the left of home and
        // leaderboard to the right, all at z -10.
        menu.homeTabPosition = new Vector3(0, 0, -10);
        menu.shopTabPosition = new Vector3(-8, 0, -10);
        menu.leaderboardTabPosition = new Vector3(8, 0, -10);
        menu.mainMenu = Obj("Canvas/MainMenu");
        menu.txtCoinCount = Add<Text>("Canvas/TopBar/CoinCount");
        menu.txtStarCount = Add<Text>("Canvas/TopBar/StarCount");
        menu.tabloValuesText = Add<Text>("Canvas/MainMenu/StatsBoard");
        // Kept in a local because the tutorial takes this same button at the end of Build.
        var playButton = Button("Canvas/MainMenu/PlayButton", menu.OnPointerDownPlay);
        menu.soundButton = Button("Canvas/MainMenu/SoundButton", menu.ChangeMute);
        // The sound button's Image is added at the button's own path, after the Button itself.
        Add<Image>("Canvas/MainMenu/SoundButton");
        menu.homeButton = Button("Canvas/Tabs/HomeButton", menu.HomeButtonClicked);
        menu.shopButton = Button("Canvas/Tabs/ShopButton", menu.ShopButtonClicked);
        menu.leaderboardButton = Button("Canvas/Tabs/LeaderboardButton", menu.LeaderBoardButtonClicked);
        menu.loadingPanel = Obj("Canvas/Loading", null, false);
        menu.callToActionShop = Obj("Canvas/CallToActionShop", null, false);
        menu.callToActionShopText = Add<Text>("Canvas/CallToActionShop/Text");
        menu.onlineMenu = Obj("Canvas/OnlineMenu", null, false);

        // Mode select with its locks, and level select above it.
        menu.modeSelect = Obj("Canvas/ModeSelect", null, false);
        Add<ModeSelectScripts>("Canvas/ModeSelect");
        // The locks' script sits on an object that is awake before mode select first opens.
        var locks = Add<LockScript>("Canvas");
        // Each of the five modes gets a lock object under ModeSelect/Locks, and the names passed
        // to Set are built from the mode string.
        foreach (var mode in new[] { "Donut1", "Donut2", "Bonza", "Cookie", "Jelly" })
        {
            Set(locks, mode + "_Lock", Obj("Canvas/ModeSelect/Locks/" + mode + "_Lock"));
            // Jelly gets only its lock, with no star text, star count, progress text or progress
            // fill.
            if (mode != "Jelly")
            {
                Set(locks, mode + "_Lock_Star", Add<Text>("Canvas/ModeSelect/Locks/" + mode + "_Lock/Stars"));
                // Each mode's star count, progress percentage and progress fill.
                string field = char.ToLower(mode[0]) + mode.Substring(1);
                Set(menu, field + "StarCount_Text", Add<Text>("Canvas/ModeSelect/" + mode + "/StarCount"));
                Set(menu, field + "Progress_Text", Add<Text>("Canvas/ModeSelect/" + mode + "/Progress"));
                // Replace only changes the two Donut modes: Donut2 gives progressFill_Donut_2,
                // while Cookie stays progressFill_Cookie.
                Set(menu, "progressFill_" + mode.Replace("Donut", "Donut_"), Obj("Canvas/ModeSelect/" + mode + "/ProgressFill"));
            }
        }
        menu.topStarBox = Obj("Canvas/ModeSelect/TopStarBox");
        menu.notEnoughStarsPanel = Obj("Canvas/ModeSelect/NotEnoughStars", null, false);
        menu.notEnoughStarsText = Add<Text>("Canvas/ModeSelect/NotEnoughStars/Text");
        menu.coinNeededButtonText = Add<Text>("Canvas/ModeSelect/NotEnoughStars/UnlockButton/Text");
        menu.unlockModeButton = Add<Button>("Canvas/ModeSelect/NotEnoughStars/UnlockButton");
        menu.levelSelectPanel = Obj("Canvas/LevelSelect", null, false);
        // Level select is built right after its panel is assigned to the menu.
        LevelSelect();

        // Leaderboard tab, sign-up and login.
        menu.leaderboardPopup = Obj("Canvas/Leaderboard", null, false);
        // Rows come from the shared leaderboard row prefab and go into the Rows container, and the
        // loading text starts as an ellipsis.
        var board = Add<LeaderboardScript>("Canvas/Leaderboard");
        board.LBObject = Prefabs.leaderboardRow;
        board.container = Obj("Canvas/Leaderboard/Rows");
        board.loadingText = Add<Text>("Canvas/Leaderboard/Loading");
        board.loadingText.text = "...";
        // SignupPopup.GoToLogin turns on menu.loginPopup and LoginPopup.Successful turns on
        // menu.leaderboardPopup, so both fields must point at these objects.
        menu.signupPopup = Obj("Canvas/SignupPopup", null, false);
        var signup = Add<SignupPopup>("Canvas/SignupPopup");
        signup.usernameText = Add<RtlText>("Canvas/SignupPopup/UserName");
        signup.passwordText = Add<RtlText>("Canvas/SignupPopup/Password");
        signup.referralText = Add<RtlText>("Canvas/SignupPopup/ReferralCode");
        signup.errorText = Add<Text>("Canvas/SignupPopup/Error");
        menu.loginPopup = Obj("Canvas/LoginPopup", null, false);
        var login = Add<LoginPopup>("Canvas/LoginPopup");
        login.usernameText = Add<RtlText>("Canvas/LoginPopup/UserName");
        login.passwordText = Add<RtlText>("Canvas/LoginPopup/Password");
        login.errorText = Add<Text>("Canvas/LoginPopup/Error");

        // Popups.
        var popups = Add<PopupManager>("PopupManager");
        popups.allLevelsFinishedPanel = Obj("Canvas/AllLevelsFinished", null, false);
        // ClaimPrize on this popup pays coinCount and then hides the popup, and
        // SignupPopup.Successful opens the popup through PopupManager when the referral code is
        // valid.
        popups.claimPrizePopup = Add<ClaimPrizePopup>("Canvas/ClaimPrizePopup", null, false);
        popups.claimPrizePopup.description = Add<Text>("Canvas/ClaimPrizePopup/Description");
        popups.prizeListPopup = Add<PrizeListPopup>("Canvas/PrizeListPopup", null, false);
        popups.referralEntryPopup = Add<ReferralEntryPopup>("Canvas/ReferralEntryPopup", null, false);
        popups.referralEntryPopup.referralText = Add<RtlText>("Canvas/ReferralEntryPopup/ReferralCode");

        // Shop tab, coins and the spider's gift.
        Add<ShopScript>("ShopScript");
        var products = Add<ShopProducts>("Canvas/Shop");
        // Product_1 is the shop button that the tutorial later points at.
        products.Product_1 = Add<Button>("Canvas/Shop/Product_1");
        CoinBox(menu.txtCoinCount);
        Add<OfferScript>("Offer");
        var spider = Add<SpiderScript>("Canvas/Spider", null, false);
        // The Button sits on the same Canvas/Spider object as SpiderScript and calls its
        // ClaimPrize, and the tutorial is given this button too.
        var spiderButton = Button("Canvas/Spider", spider.ClaimPrize);
        spider.spiderPanel = Obj("Canvas/Spider/Panel", null, false);
        spider.present = Obj("Canvas/Spider/Present", null, false);
        spider.prize = Obj("Canvas/Spider/Prize", null, false);
        Add<TimeManager>("TimeManager");

        // The story replays a Jelly episode over the menu.
        Story(Add<AudioSource>("Music"));

        // The avatar's hair picker, sharing and the menu tutorial over the menu's own buttons.
        Add<Avatar>("Avatar");
        var items = Add<AvatarItemsContainer>("Canvas/Avatar/Items");
        // The item picker takes the shared avatar part prefab plus two containers, one for the
        // part buttons and one for the items.
        items.avatarPart = Prefabs.avatarPart;
        items.hairSprites = Sprites(3);
        items.avatarPartsButtonsContainer = Obj("Canvas/Avatar/Parts");
        items.itemsContainer = Obj("Canvas/Avatar/Items/Container");
        Add<AskFriendScript>("Canvas/MainMenu/AskFriend");
        // The tutorial reuses the menu's own buttons and panels, and its two mode buttons pass
        // GameplayModes member names to SelectMode as strings and start hidden.
        var tutorial = Tutorial("Tutorial");
        tutorial.modeSelectButton_1 = Button("Canvas/Tutorial/Container/DonutMode_1", () => menu.SelectMode("DonutMode_1"));
        tutorial.modeSelectButton_2 = Button("Canvas/Tutorial/Container/CookieMode", () => menu.SelectMode("CookieMode"));
        tutorial.modeSelectButton_1.gameObject.SetActive(false);
        tutorial.modeSelectButton_2.gameObject.SetActive(false);
        tutorial.playButton = playButton;
        tutorial.shopButton = menu.shopButton;
        tutorial.productButton = products.Product_1;
        tutorial.spiderButton = spiderButton;
        tutorial.homeButton = menu.homeButton;
        tutorial.leaderBoardButton = menu.leaderboardButton;
        tutorial.leaderBoard = menu.leaderboardPopup;
        // This is the same path as the Donut1 lock that the mode loop wired into LockScript.
        tutorial.modeLock = Obj("Canvas/ModeSelect/Locks/Donut1_Lock");
        // FillAll runs last, after every field above has been assigned.
        FillAll();
    }



}

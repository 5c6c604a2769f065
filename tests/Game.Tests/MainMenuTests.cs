/*
 * Drives the main menu through GameTest's Run command strings and checks the screen text and
 * component state that result. Each test calls StartGame, sometimes after seeding PlayerPrefs or a
 * stored timestamp. The tests then work through mode select, locks, language switches, level
 * select seasons, tabs, mute, the daily spider prize, energy, sharing and the tutorial. The
 * helpers read state from the singleton instances. Tiles collects only the LevelTile components
 * that are active, so it reflects the page on screen. Restart resets EngineLoop and starts again,
 * so a test can check what a fresh start keeps.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Read through on every access, so after Restart these return the new instances rather than
    /// ones held from before the reset.
    /// </summary>
    static MainMenuScript Menu => MainMenuScript.instance;
    static Player Player => GameManager.instance.player;

    /// <summary>
    /// Objects inactive in the hierarchy are skipped, so tiles on a closed panel or another page
    /// drop out. The result is ordered by LevelNumber, so index 0 is the lowest tile shown, e.g. 21
    /// on the second season page.
    /// </summary>
    static LevelTile[] Tiles()
    {
        return EngineLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<LevelTile>())
            .Where(t => t != null).OrderBy(t => t.LevelNumber).ToArray();
    }

    /// <summary>
    /// Single throws when the page on screen has no tile with that number, so asking for a tile off
    /// the current page fails the test.
    /// </summary>
    static LevelTile Tile(int number) => Tiles().Single(t => t.LevelNumber == number);

    void Tap(string name)
    {
        // The tenth of a second lets the tap's effects land before the next assertion reads state.
        Run("tap " + name, "wait 0.1");
    }

    void Restart()
    {
        // Reset comes before StartGame, so anything still true afterwards, such as a language or
        // mute setting, had to be kept across starts.
        EngineLoop.Reset();
        StartGame();
    }

    [Fact]
    public void PlayShowsLocksAndStarsAndALockedModeSellsItsKey()
    {
        StartGame();
        // A mode with no price of its own asks the default 2000, whatever was tapped before.
        Assert.Contains("UnlockButton/Text: با 1000 سکه", Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode DonutMode_1", "show"));
        Assert.Contains("UnlockButton/Text: با 2000 سکه", Run("call MainMenuScript.CloseNotEnoughStarsPanel", "call MainMenuScript.ChangeLanguage CookieMode",
            "call MainMenuScript.SelectMode CookieMode", "show"));
        Run("call MainMenuScript.CloseNotEnoughStarsPanel", "call MainMenuScript.ChangeLanguage CookieMode", "call MainMenuScript.CloseModeSelect");
        // With 22 Persian Donut 1 levels done, the mode card shows a star count of 1 and 6%
        // progress; the asserts pin both derived values.
        Player.DonutMode1FaCompletedLevels.AddRange(Enumerable.Range(1, 22).Select(i => "f01-" + i));
        var modes = Run("call MainMenuScript.OnPointerDownPlay", "show");
        Assert.Contains("ModeSelect/Donut1/StarCount: 1", modes);
        Assert.Contains("ModeSelect/Donut1/Progress: 6%", modes);
        var locks = LockScript.instance;
        Assert.True(Menu.modeSelect.activeSelf);
        // The order is Donut 1, Donut 2, Bonza, Cookie, Jelly. For this player only Bonza and
        // Jelly are locked.
        Assert.Equal(new[] { false, false, true, false, true }, new[] { locks.Donut1_Lock, locks.Donut2_Lock, locks.Bonza_Lock, locks.Cookie_Lock, locks.Jelly_Lock }.Select(l => l.activeSelf));
        Assert.Equal(1, Menu.donut1StarCount);

        var screen = Run("call MainMenuScript.SelectMode BonzaMode", "show");
        Assert.Contains("NotEnoughStars/Text: شما باید 300 مرحله", screen);
        Assert.Contains("UnlockButton/Text: با 2000 سکه", screen);
        // With no coins, the unlock opens the quick shop's normal panel and closes the not enough
        // stars panel.
        Run("call MainMenuScript.UnlockModeWithCoin");
        Assert.True(QuickShopScript.instance.quickShopNormalPanel.activeSelf);
        Assert.False(Menu.notEnoughStarsPanel.activeSelf);

        // 2500 coins less the 2000 price leave the 500 shown, and the Bonza lock goes away.
        Player.CoinCount = 2500;
        Run("call QuickShopScript.CloseMinishop", "call MainMenuScript.SelectMode BonzaMode", "call MainMenuScript.UnlockModeWithCoin");
        Assert.Contains("CoinCount: 500", GameHost.Show());
        Assert.False(locks.Bonza_Lock.activeSelf);
        Run("call MainMenuScript.SelectMode BonzaMode");
        Assert.True(Menu.levelSelectPanel.activeSelf);
        Assert.Equal(EnumHelpers.GameplayModes.BonzaMode, GameManager.instance.selectedMode);

        Run("call MainMenuScript.ChangeLanguage CookieMode", "call MainMenuScript.SelectMode CookieMode", "call MainMenuScript.CloseNotEnoughStarsPanel");
        Assert.False(Menu.notEnoughStarsPanel.activeSelf);
        // Closing mode select also closes level select and leaves the main menu showing.
        Run("call MainMenuScript.CloseModeSelect");
        Assert.False(Menu.modeSelect.activeSelf);
        Assert.False(Menu.levelSelectPanel.activeSelf);
        Assert.True(Menu.mainMenu.activeSelf);
        // Player.Load reads the stored save, so the coin unlock was written out and not only held
        // in memory.
        Assert.True(Player.Load().isBonza_Fa_Unlocked);
    }

    [Fact]
    public void ModeLocksFollowProgressPurchasesAndTheStory()
    {
        StartGame();
        var gm = GameManager.instance;
        // A fresh player can open Cookie and Donut 2 straight away.
        Assert.False(gm.isModeLocked(EnumHelpers.GameplayModes.CookieMode));
        Assert.False(gm.isModeLocked(EnumHelpers.GameplayModes.DonutMode_2));
        // Donut 1 depends on completed Persian Cookie levels. 199 keep it locked, and adding the
        // 200th opens it.
        Player.CookieModeFaCompletedLevels.AddRange(Enumerable.Range(1, 199).Select(i => "f04-" + i));
        Assert.True(gm.isModeLocked(EnumHelpers.GameplayModes.DonutMode_1));
        Player.CookieModeFaCompletedLevels.Add("f04-200");
        Assert.False(gm.isModeLocked(EnumHelpers.GameplayModes.DonutMode_1));

        // English opens after more than 30 Persian levels of that mode, or when bought.
        Player.CookieModeLang = EnumHelpers.Lang.En;
        // RemoveRange(30, 170) leaves the first 30 entries. With English selected, Cookie is
        // locked at 30 and opens at 31.
        Player.CookieModeFaCompletedLevels.RemoveRange(30, 170);
        Assert.True(gm.isModeLocked(EnumHelpers.GameplayModes.CookieMode));
        Player.CookieModeFaCompletedLevels.Add("f04-31");
        Assert.False(gm.isModeLocked(EnumHelpers.GameplayModes.CookieMode));
        // English Bonza stays locked until the isBonza_En_Unlocked flag is set.
        Player.BonzaModeLang = EnumHelpers.Lang.En;
        Assert.True(gm.isModeLocked(EnumHelpers.GameplayModes.BonzaMode));
        Player.isBonza_En_Unlocked = true;
        Assert.False(gm.isModeLocked(EnumHelpers.GameplayModes.BonzaMode));

        // Jelly stays locked until currentEpisode is stored in PlayerPrefs.
        Assert.True(gm.isModeLocked(EnumHelpers.GameplayModes.JellyMode));
        PlayerPrefs.SetInt("currentEpisode", 1);
        Assert.False(gm.isModeLocked(EnumHelpers.GameplayModes.JellyMode));
    }

    [Fact]
    public void ALanguageSwitchIsKeptAndLevelSelectShowsThatLanguagesLevels()
    {
        StartGame();
        // The switch sets Bonza to English, and Restart shows that the choice was stored.
        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.ChangeLanguage BonzaMode");
        Assert.Equal(EnumHelpers.Lang.En, Player.BonzaModeLang);
        Restart();
        Assert.Equal(EnumHelpers.Lang.En, Player.BonzaModeLang);

        Player.isBonza_En_Unlocked = true;
        // English Bonza has one season page of 20 tiles; the wait lets level select fill it.
        var screen = Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode BonzaMode", "wait 1", "show");
        Assert.Contains("LevelSelect/ModeName: Candy", screen);
        Assert.Contains("SeasonCount: تعداد فصل ها 1 : ", screen);
        Assert.Equal(20, Tiles().Length);
        // Tile 1 loads the Gameplay scene with English selected, and Answer1 shows capital Latin
        // letters only.
        Tile(1).LoadLevel();
        screen = Run("wait 2", "show");
        Assert.Contains("scene Gameplay", screen);
        Assert.Equal(EnumHelpers.Lang.En, GameManager.instance.selectedLang);
        Assert.Matches("Answer1: [A-Z]+\n", screen);

        // Back in the menu, Persian Bonza still has its own two seasons.
        Player.isBonza_Fa_Unlocked = true;
        // After MainMenu reloads, switching Bonza's language again before selecting it brings the
        // season count to 2.
        screen = Run("load MainMenu", "wait 1", "call LevelSelectManager.CloseLevelSelectPanel", "call MainMenuScript.ChangeLanguage BonzaMode",
            "call MainMenuScript.SelectMode BonzaMode", "wait 1", "show");
        Assert.Contains("SeasonCount: تعداد فصل ها 2 : ", screen);
    }

    [Fact]
    public void LevelSelectPagesSeasonsOfTwentyAndMarksItsTiles()
    {
        StartGame();
        // With 22 levels done, level select opens on season 2, levels 21 to 40. Tile 22 is
        // complete, 23 is current and open, and 24 is a locked story tile.
        Player.DonutMode1FaCompletedLevels.AddRange(Enumerable.Range(1, 22).Select(i => "f01-" + i));
        var screen = Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode DonutMode_1", "wait 1", "show");
        Assert.Contains("SeasonNumber: 2\n", screen);
        Assert.Contains("SeasonName: میکادو", screen);
        Assert.Equal(Enumerable.Range(21, 20), Tiles().Select(t => t.LevelNumber));
        Assert.Equal(EnumHelpers.LevelState.Complete, Tile(22).LevelState);
        Assert.True(Tile(23).IsCurrentLevel && !Tile(23).IsLocked);
        Assert.True(Tile(24).IsLocked && Tile(24).IsStory);

        // One season back shows levels 1 to 20. All are complete, and none is marked present,
        // story or wheel.
        Run("call LevelSelectManager.ChangeSeason -1", "wait 1");
        Assert.Contains("SeasonName: کیک یزدی", GameHost.Show());
        Assert.Equal(Enumerable.Range(1, 20), Tiles().Select(t => t.LevelNumber));
        Assert.All(Tiles(), t => Assert.Equal(EnumHelpers.LevelState.Complete, t.LevelState));
        Assert.DoesNotContain(Tiles(), t => t.IsPresent || t.IsStory || t.IsWheel);
        // +5 from season 1 lands on the page starting at 21, and -5 then +1 still shows a full
        // page of 20. The season stays within the pages this player can reach.
        Run("call LevelSelectManager.ChangeSeason 5", "wait 1");
        Assert.Equal(21, Tiles()[0].LevelNumber);
        Run("call LevelSelectManager.ChangeSeason -5", "call LevelSelectManager.ChangeSeason 1", "wait 1");
        Assert.Equal(20, Tiles().Length);

        // Loading the current tile records level 23 and Donut 1 and sets backToLevelSelect.
        Tile(23).LoadLevel();
        Assert.Contains("scene Gameplay", Run("wait 2", "show"));
        Assert.Equal(23, LevelSelectManager.instance.selectedLevelNumber);
        Assert.Equal(EnumHelpers.GameplayModes.DonutMode_1, GameManager.instance.selectedMode);
        Assert.True(GameManager.instance.backToLevelSelect);
    }

    /// <summary>
    /// Cookie loads its own CookieMode scene, and Donut 2 loads the shared Gameplay scene.
    /// </summary>
    [Theory]
    [InlineData("CookieMode", "CookieMode")]
    [InlineData("DonutMode_2", "Gameplay")]
    public void ANewPlayersTilesLeadToTheModesSceneAtLevelOne(string mode, string scene)
    {
        StartGame();
        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode " + mode, "wait 1");
        Assert.Equal(20, Tiles().Length);
        Assert.True(Tile(1).IsCurrentLevel);
        Assert.True(Tile(2).IsLocked);
        // A new player's page marks tiles 4 and 12 as wheels, 8 and 16 as stories, and 20 as a
        // present.
        Assert.True(Tile(4).IsWheel && Tile(8).IsStory && Tile(12).IsWheel && Tile(16).IsStory && Tile(20).IsPresent);
        // Loading a locked tile leaves level select open, and no scene change follows.
        Tile(2).LoadLevel();
        Assert.True(Menu.levelSelectPanel.activeSelf);

        Tile(1).LoadLevel();
        Assert.Contains("scene " + scene, Run("wait 2", "show"));
        Assert.Equal(mode, GameManager.instance.selectedMode.ToString());
        Assert.Equal(1, LevelSelectManager.instance.selectedLevelNumber);
    }

    [Fact]
    public void JellyOpensOnceAnEpisodeIsStoredAndItsTilesReplayTheStory()
    {
        // The episode is stored before StartGame so Jelly is open from the first frame.
        PlayerPrefs.SetInt("currentEpisode", 2);
        StartGame();
        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode JellyMode", "wait 1");
        Assert.False(LockScript.instance.Jelly_Lock.activeSelf);
        // Jelly's tiles are numbered from 0. With episode 2 stored, tiles 0 and 1 are open and 2
        // and 3 are locked.
        Assert.Equal(new[] { 0, 1, 2, 3 }, Tiles().Select(t => t.LevelNumber));
        Assert.Equal(new[] { false, false, true, true }, Tiles().Select(t => t.IsLocked));

        Tile(1).LoadLevel();
        // Tile 1 replays allStory[1]. The bubble shows each dialog with & replaced by " / ", and
        // ShowNextDialog moves on to the second one.
        var episode = GameManager.instance.allStory[1];
        var screen = Run("wait 2", "show");
        Assert.Contains("Container/Title: قسمت 1  / " + episode.Title, screen);
        Assert.Contains("Bubble/Text: " + episode.Dialogs[0].Text.Replace("&", " / "), screen);
        Assert.Contains("Bubble/Text: " + episode.Dialogs[1].Text.Replace("&", " / "), Run("call StoryTeller.ShowNextDialog", "show"));
        // Hiding the story hides its containers and returns to level select.
        Run("call StoryTeller.HideStory");
        Assert.False(StoryTeller.instance.storyContainers.activeSelf);
        Assert.True(Menu.levelSelectPanel.activeSelf);
    }

    [Fact]
    public void TabButtonsMoveTheCameraBetweenTabs()
    {
        StartGame();
        // Each tuple gives the button method's prefix, the tab expected and the camera position
        // for that tab. The camera is already there after half a second.
        foreach (var (button, tab, position) in new[] { ("Shop", MainMenuScript.Tab.Shop, Menu.shopTabPosition),
            ("LeaderBoard", MainMenuScript.Tab.Leaderboard, Menu.leaderboardTabPosition), ("Home", MainMenuScript.Tab.Home, Menu.homeTabPosition) })
        {
            Run("call MainMenuScript." + button + "ButtonClicked", "wait 0.5");
            Assert.Equal(tab, Menu.currentTab);
            Assert.Equal(position, Camera.main.transform.position);
        }
    }

    [Fact]
    public void MuteIsKeptAcrossStarts()
    {
        StartGame();
        // Muting sets AudioListener.volume to 0. After Restart the flag, the volume and the
        // sound-off sprite all return, and a second ChangeMute sets the volume back to 1.
        Run("call MainMenuScript.ChangeMute");
        Assert.Equal(0, AudioListener.volume);
        Restart();
        Assert.True(GameManager.instance.isMute);
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(Menu.soundOff, Menu.soundButton.image.sprite);
        Run("call MainMenuScript.ChangeMute");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void RatingOpensTheStorePageAndBackTwiceQuits()
    {
        StartGame();
        // Rating writes the store intent to output and stores cafeBazaarComment as the string
        // "true".
        var output = Run("call MainMenuScript.RateCafeBazaar");
        Assert.Contains("bazaar://details?id=", output);
        Assert.Contains("startActivity", output);
        Assert.Equal("true", PlayerPrefs.GetString("cafeBazaarComment"));

        // Escape from mode select goes back to the main menu. A first Escape there only shows the
        // double-back toast, and 2.5 s later the game is still running.
        Run("call MainMenuScript.OnPointerDownPlay", "key Escape");
        Assert.True(Menu.mainMenu.activeSelf);
        Assert.Contains("Toast: برای خروج دوبار دکمه back را بزنید", Run("key Escape", "wait 2.5"));
        Assert.False(game.quit);
        // Two presses a second apart quit the application.
        Assert.Contains("Application.Quit", Run("key Escape", "wait 1", "key Escape"));
        Assert.True(game.quit);
    }

    [Fact]
    public void TheSpiderComesEveryDayWithTwentyFiveCoins()
    {
        // 23 hours since the stored spider time is too soon, so the spider stays hidden in the
        // shop.
        TimeManager.WriteTimestamp("LastSpideyTimeNew", DateTime.Now.AddHours(-23));
        StartGame();
        Run("call MainMenuScript.ShopButtonClicked", "wait 1");
        Assert.False(SpiderScript.instance.gameObject.activeSelf);

        // At 25 hours the spider shows its present. Claiming it adds 25 coins, schedules a
        // notification for 24 hours ahead, hides the spider and makes IsSpideyTime false.
        TimeManager.WriteTimestamp("LastSpideyTimeNew", DateTime.Now.AddHours(-25));
        Run("call MainMenuScript.HomeButtonClicked", "call MainMenuScript.ShopButtonClicked", "wait 1");
        Assert.True(SpiderScript.instance.present.activeSelf);
        var output = Run("call SpiderScript.ClaimPrize", "wait 3");
        Assert.Contains("Local notification scheduled for " + DateTime.Now.AddHours(24).ToString("yyyy-MM-dd"), output);
        Assert.Equal(25, Player.CoinCount);
        Assert.Contains("CoinCount: 25", GameHost.Show());
        Assert.False(SpiderScript.instance.gameObject.activeSelf);
        Assert.False(SpiderScript.instance.IsSpideyTime());
    }

    [Fact]
    public void WithNoStoredSpiderTimeTheFirstShopVisitShowsTheSpider()
    {
        // The tutorial state is set to finished, and no spider time is stored. The first shop
        // visit shows the spider, and tapping it gives 25 coins.
        PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
        StartGame();
        Run("call MainMenuScript.ShopButtonClicked", "wait 3");
        Assert.Contains("Canvas/Spider", GameHost.Show());
        Tap("Spider");
        Assert.Equal(25, Player.CoinCount);
    }

    [Fact]
    public void EnergyCountsEachMinuteSinceTheStoredTimeOnce()
    {
        // 5.5 minutes since the stored timer give 5 energy, one per whole minute.
        TimeManager.WriteTimestamp("energytimer", DateTime.Now.AddMinutes(-5.5));
        StartGame();
        Assert.Equal(5, GameManager.instance.playerExtra.Energy);
        // Whole hours count too, up to the cap.
        GameManager.instance.playerExtra.Energy = 0;
        // Energy is reset to 0 and the timer moved 65.5 minutes back. After a second the reading
        // is 30, not 65.
        TimeManager.WriteTimestamp("energytimer", DateTime.Now.AddMinutes(-65.5));
        game.Wait(1);
        Assert.Equal(30, GameManager.instance.playerExtra.Energy);
    }

    [Fact]
    public void TheAvatarTakesAPickedHairAndSharingAndWordMeaningsReachTheDevice()
    {
        StartGame();
        // Filling the hair items builds three entries, and picking one puts the first hair sprite
        // on the avatar.
        Run("call AvatarItemsContainer.FillItemsContainer hair", "call AvatarPart.ChangeAvatarPart");
        var items = GameHost.Find("Items").GetComponent<AvatarItemsContainer>();
        Assert.Equal(3, items.itemsContainer.transform.childCount);
        Assert.Same(items.hairSprites[0], Avatar.instance.hair.sprite);

        // Sharing writes MyImage.png into dataFolder and sends a share line holding the referral
        // code.
        GameManager.instance.playerExtra.ReferralCode = "ABC123";
        var output = Run("call AskFriendScript.AskFriend", "wait 0.1");
        Assert.Matches("Share: .*کددعوت من: ABC123 .*MyImage.png", output);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dataFolder, "MyImage.png")));

        Run("call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode DonutMode_2", "wait 1");
        Tile(1).LoadLevel();
        game.Wait(2);
        // The word-meaning link carries the level's answer escaped with Uri.EscapeDataString.
        string answer = GameHost.Find("Answer1").GetComponent<Vajeyab>().answer;
        Assert.Contains("InAppBrowser: https://www.vajehyab.com/?q=" + Uri.EscapeDataString(answer), Run("call Answer1/Vajeyab.FindWordMeaning"));
    }

    [Fact]
    public void TheMenuTutorialWalksANewPlayerToFinishedMenuWithTheFreeCoins()
    {
        // A new player sees the welcome bubble. Tapping Play and then the Cookie card opens level
        // select and moves tutorialstate to welcomeFinished.
        StartGame();
        Assert.Contains("Character/Bubble: سلام خیلی خوش آمدید!", GameHost.Show());
        Tap("PlayButton(Clone)");
        Assert.True(Menu.modeSelect.activeSelf);
        Tap("Container/CookieMode");
        Assert.True(Menu.levelSelectPanel.activeSelf);
        Assert.Equal("welcomeFinished", PlayerPrefs.GetString("tutorialstate"));

        // Finishing level 3 queues the shop walkthrough for the next visit to the menu.
        PlayerPrefs.SetString("tutorialstate", "promptShop");
        Run("load MainMenu", "wait 1");
        // The shop walkthrough runs Next, then the first product, which ends at FinishedMenu with
        // 100 coins. The next Next brings the spider for 25 more, making 125. Next and Home then
        // close the tutorial panel and character.
        Tap("ShopButton(Clone)");
        Assert.Equal(MainMenuScript.Tab.Shop, Menu.currentTab);
        Tap("Tutorial/Next");
        Tap("Product_1(Clone)");
        Assert.Equal("FinishedMenu", PlayerPrefs.GetString("tutorialstate"));
        Assert.Equal(100, Player.CoinCount);
        Tap("Tutorial/Next");
        Assert.True(SpiderScript.instance.present.activeSelf);
        Tap("Spider");
        Assert.Equal(125, Player.CoinCount);
        Tap("Tutorial/Next");
        Tap("HomeButton(Clone)");
        Assert.Equal(MainMenuScript.Tab.Home, Menu.currentTab);
        Assert.False(TutorialScript.instance.tutorialPanel.activeSelf);
        Assert.False(TutorialScript.instance.Character.activeSelf);
    }
}

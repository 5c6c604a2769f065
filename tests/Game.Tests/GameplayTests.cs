/*
 * Plays Donut 1, Donut 2 and Bonza levels in the Gameplay scene through the host's commands,
 * reading the text dump and player fields after each step. Start boots the game, sets the mode
 * unlock flags, marks the first Donut 1 levels done and presses play. Open selects a mode and Tap
 * loads a level by its tile's place on a season page, both returning the dump. Solve moves pieces
 * until the board's donutList matches charList, using Drag with coordinates formatted by At. Hint
 * checks the coin change of one hint at once and then waits for any finishing reward to land.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Donut 1, Donut 2 and Bonza levels in the Gameplay scene, played from level select.</summary>
public class GameplayTests : GameTest
{
    /// <summary>
    /// Both properties read singletons at each use, so they follow the objects of whatever scene is
    /// loaded.
    /// </summary>
    static Player Player => GameManager.instance.player;
    static GeneralGameplayScripts Board => GeneralGameplayScripts.instance;

    // Starts the game with the modes unlocked (as bought) and the first levels of Donut 1 Fa done.
    void Start(int donut1Done = 0)
    {
        StartGame();
        // The chained assignment sets all four flags to true.
        Player.isDonut1_Fa_Unlocked = Player.isDonut1_En_Unlocked = Player.isBonza_Fa_Unlocked = Player.isBonza_En_Unlocked = true;
        // Marks the first donut1Done levels as completed, so Start(5) makes level 6 the first one
        // not done.
        Player.DonutMode1FaCompletedLevels.AddRange(GameManager.instance.allDonut1FaLevels.Take(donut1Done).Select(l => l.LevelId));
        Run("call MainMenuScript.OnPointerDownPlay");
    }

    // Opens a mode's level select, then taps the tile of that level.
    string Open(string mode, int level)
    {
        Run("call MainMenuScript.SelectMode " + mode, "wait 1");
        // Tap picks a tile by its position on the season's page: level 25 is tile (24 % 20) + 1 =
        // 5 and level 20 is tile 20.
        return Tap(level);
    }

    // A level's tile is the N-th on its season's page of twenty.
    string Tap(int level) => Run($"call LevelTile(Clone)#{(level - 1) % 20 + 1}/LevelTile.LoadLevel", "wait 2", "show");

    /// <summary>
    /// Taps an object by its scene path, then waits a second for the reaction to settle.
    /// </summary>
    string Press(string button) => Run("tap " + button, "wait 1");

    /// <summary>
    /// InvariantCulture keeps a period as the decimal mark, so (1.5, -2) becomes "1.5,-2" whatever
    /// the machine's culture, matching the comma that separates x and y in drag points.
    /// </summary>
    static string At(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "{0},{1}", p.x, p.y);

    // Drags one piece onto another cell, holding there a moment before lifting.
    string Drag(Donut piece, Vector3 to) => Run($"drag {At(piece.transform.position)} {At(to)} {At(to)}", "wait 1");

    // Plays the level as a player would: drags the letter each wrong cell needs onto it.
    string Solve()
    {
        string said = "";
        // At most 20 moves are made, and the loop stops once every piece is fixed; a piece with
        // one-based Index 3 belongs where it shows charList[2].
        for (int i = 0; i < 20 && Board.donutList.Any(d => !d.Isfixed); i++)
        {
            var cell = Board.donutList.First(d => !d.Isfixed && d.text != Board.charList[d.Index - 1]);
            // Candidates are the other unfixed pieces that carry the letter this cell needs;
            // ordering false before true picks a piece that is itself misplaced before one already
            // correct, so the swap need not undo a right cell. First throws if no candidate
            // exists.
            var fits = Board.donutList.Where(d => !d.Isfixed && d != cell && d.text == Board.charList[cell.Index - 1]);
            said += Drag(fits.OrderBy(d => d.text == Board.charList[d.Index - 1]).First(), cell.FixedPosition);
        }
        return said + Run("show");
    }

    /// <summary>
    /// Collects the text after each "(Clone)/Letter: " in the dump and sorts it, so comparisons
    /// ignore where the letters were dealt.
    /// </summary>
    static string[] Letters(string shown) => Regex.Matches(shown, @"\(Clone\)/Letter: (\S+)").Select(m => m.Groups[1].Value).OrderBy(s => s).ToArray();

    [Fact]
    public void OpensDonut1Donut2AndBonzaLevelsInBothLanguages()
    {
        Start();
        // The letters column has one character per letter tile, which for Bonza is fewer than the
        // answers' letters together (11 against 14 in the English set).
        foreach (var (mode, en, prefab, answer, letters, question) in new[]
        {
            ("DonutMode_1", false, "donut", "کتاب", "کتاب", null), ("DonutMode_1", true, "donut-en", "BOOK", "BOOK", null),
            ("DonutMode_2", false, "donut", "کلاه", "کلاه", null), ("DonutMode_2", true, "donut-en", "HAND", "HAND", null),
            ("BonzaMode", false, "bonza", "انار / انگور / موز", "اناراگورمز", "میوه ها"),
            ("BonzaMode", true, "bonza-en", "APPLE / PEAR / PLUM", "APPLEPERLUM", "Fruits"),
        })
        {
            // Each mode's Persian row comes first, so ChangeLanguage on the second row switches
            // that mode to English.
            if (en)
            {
                Run("call MainMenuScript.ChangeLanguage " + mode);
            }
            var shown = Open(mode, 1);
            Assert.Contains("scene Gameplay", shown);
            Assert.Contains("TopBar/LevelNumber: مرحله 1", shown);
            // Answers are joined in dump order with " / ", matching the answer column.
            Assert.Equal(answer, string.Join(" / ", Regex.Matches(shown, @"Answers/Answer\d: (.+)").Select(m => m.Groups[1].Value)));
            Assert.Equal(letters.Select(c => c.ToString()).OrderBy(s => s), Letters(shown));
            Assert.Contains($"Container/{prefab}(Clone)/Letter", shown);
            // For Donut rows the question is null and the searched text ends at "BonzaQuestion: ",
            // so those rows require that no question line appear at all.
            Assert.Equal(question != null, shown.Contains("Canvas/BonzaQuestion: " + question));
            // Only Donut 1 shows the meaning hint button.
            Assert.Equal(mode == "DonutMode_1", HintScript.instance.MeaningHintButton.gameObject.activeSelf);
            Run("call GeneralGameplayScripts.BackToMainMenu", "wait 2");
        }
    }

    [Fact]
    public void DraggingSwapsPiecesAndPlacingTheWordFinishesTheLevel()
    {
        Start();
        Open("DonutMode_1", 1);
        // Dragging a piece that carries cell 1's letter onto cell 1 swaps them: the dragged piece
        // moves into slot 0 and the first piece takes the dragged one's old Index.
        var first = Board.donutList[0];
        var other = Board.donutList.First(d => d.text == Board.charList[0]);
        int from = other.Index;
        Drag(other, first.FixedPosition);
        Assert.Same(other, Board.donutList[0]);
        Assert.Equal(from, first.Index);
        // Solve's output includes the Bravo clone, and after three more seconds the finish popup
        // shows level 1.
        Assert.Contains("Canvas/Bravo/Bravo(Clone)", Solve());
        Assert.True(Board.donutList.All(d => d.Isfixed));
        Assert.Contains("Canvas/LevelFinish/LevelNumber: 1", Run("wait 3", "show"));
    }

    // Uses a hint and checks what it cost at once (a finished level pays its reward seconds later).
    string Hint(string hint, int cost)
    {
        // The cost is checked right after the call, before the three-second wait, because
        // finishing a level by a hint adds its reward later.
        int coins = Player.CoinCount;
        var shown = Run("call HintScript." + hint, "show");
        Assert.Equal(coins - cost, Player.CoinCount);
        Assert.Contains("CoinBox/CoinCount: " + Player.CoinCount, shown);
        return shown + Run("wait 3");
    }

    [Fact]
    public void HintsArePaidFromCoinsAndOpenTheMiniShopWhenShort()
    {
        Start(5);
        Open("DonutMode_1", 6);
        // 230 coins cover the sequence: meaning 90 leaves 140, the second meaning view is free,
        // letter 30 leaves 110, word 60 leaves 50 and shuffle 50 leaves 0, so the last letter hint
        // costs nothing and opens the shop.
        Player.CoinCount = 230;
        Assert.Contains("MeaningPanel/Meaning2: سبزی نارنجی", Hint("MeaningHint", 90));
        Run("call DonutGameplayScripts.CloseMeaningsPanel");
        Assert.Contains("MeaningPanel/Meaning1: میوه ای سرخ", Hint("MeaningHint", 0));
        Hint("LetterHint", 30);
        Assert.Contains(Board.donutList, d => d.Isfixed);
        Hint("WordHint", 60);
        Assert.NotEmpty(Board.foundWords);
        Hint("ShuffleHint", 50);
        Assert.False(QuickShopScript.instance.quickShopNormalPanel.activeSelf);
        Hint("LetterHint", 0);
        Assert.True(QuickShopScript.instance.quickShopNormalPanel.activeSelf);
    }

    [Fact]
    public void FinishPopupPaysTheFirstCompletionOnlyAndLeadsOn()
    {
        Start();
        Open("DonutMode_1", 1);
        Solve();
        // A first solve of level 1 pays 3 coins and 5 of BaghlavaCount, and the completed id is
        // read back through Player.Load.
        var shown = Run("wait 3", "show");
        Assert.Contains("Coins/Added: +3", shown);
        Assert.Contains("Baghlava/Added: +5", shown);
        Assert.Equal((3, 5), (Player.CoinCount, Player.BaghlavaCount));
        Assert.Equal(new[] { "f01-001" }, Player.Load().DonutMode1FaCompletedLevels);
        // After the ad the popup shows +9, three times the 3 paid, and the total becomes 9 as
        // checked below.
        Assert.Contains("Tapsell: showing ad", Run("call LevelFinishPopup.ShowAd"));
        Assert.Equal("+9", LevelFinishPopup.instance.addedCoin.text);
        Assert.Contains("InAppBrowser: https://www.vajehyab.com/?q=%DA%A9", Run("call Answer1/Vajeyab.FindWordMeaning"));
        // Closing the popup and showing the answers again must not show a coin payout line.
        Run("call GeneralGameplayScripts.CloseFinishPanel", "call GeneralGameplayScripts.ShowAnswers");
        Assert.DoesNotContain("Coins/Added: +", Run("show"));
        Run("call GeneralGameplayScripts.LoadNextLevel", "wait 1");
        // Replaying level 1 once completed shows no payout, and coins stay at 9.
        Tap(1);
        Solve();
        Assert.DoesNotContain("Coins/Added: +", Run("wait 3", "show"));
        Assert.Equal(9, Player.CoinCount);
        Run("call GeneralGameplayScripts.LoadNextLevel", "wait 1");
        Assert.Contains("TopBar/LevelNumber: مرحله 2", Tap(2));
        Assert.Equal("خانه", Board.answers.Single());
        // Going back from the level lands in the main menu with level select still in the dump.
        shown = Run("call GeneralGameplayScripts.BackToMainMenu", "wait 2", "show");
        Assert.Contains("scene MainMenu", shown);
        Assert.Contains("Canvas/LevelSelect/ModeName", shown);
    }

    [Fact]
    public void WheelOfChancePaysItsPrize()
    {
        // Finishing level 4 opens the wheel; the prize is the coin total minus the level's 3
        // coins, and it must be one of the wheel's listed values, e.g. 40 gives a total of 43 and
        // a popup of "+43".
        Start(3);
        Open("DonutMode_1", 4);
        Solve();
        Assert.Contains("Wheel/Container/Wheel/Prize1: 100", Run("wait 3", "show"));
        Run("call WheelOfChance.RotateWheel", "wait 8");
        int prize = Player.CoinCount - 3;
        Assert.Contains(prize, new[] { 10, 20, 40, 60, 80, 100 });
        Assert.False(WheelOfChance.instance.wheelContainer.activeSelf);
        Assert.Equal("+" + (3 + prize), LevelFinishPopup.instance.addedCoin.text);
    }

    [Fact]
    public void TheRatePopupComesOnLevel25UntilThePlayerRates()
    {
        // Level 25 shows the rate panel; after RateYes the stored flag keeps it hidden when level
        // 25 is opened again.
        Start(24);
        Open("DonutMode_1", 25);
        Assert.True(Board.ratePanel.activeSelf);
        Assert.Contains("Android: android.content.Intent.setPackage(com.farsitel.bazaar)", Run("call GeneralGameplayScripts.RateYes"));
        Assert.Equal("true", PlayerPrefs.GetString("cafeBazaarComment"));
        Run("call GeneralGameplayScripts.BackToMainMenu", "wait 2");
        Tap(25);
        Assert.False(Board.ratePanel.activeSelf);
    }

    [Fact]
    public void SeasonEndPaysAPrizeAndAStarAndTheNextSeasonStarts()
    {
        // Level 20 ends the season: a star is added, the wheel spins, and four seconds later a
        // season prize of 15 to 23 coins arrives; since the game starts at zero coins, the popup's
        // added amount equals the whole total.
        Start(19);
        Open("DonutMode_1", 20);
        Solve();
        var shown = Run("wait 3", "show");
        Assert.Contains("SeasonFinish: تبریک!! فصل کیک یزدی تمام شد", shown);
        Assert.Contains("Stars/Added: +1", shown);
        Assert.Equal(1, Player.StarCount);
        Run("call WheelOfChance.RotateWheel", "wait 8");
        Assert.True(LevelFinishPopup.instance.levelFinishCharacter.prize.activeSelf);
        int wheel = Player.CoinCount;
        Run("wait 4");
        Assert.InRange(Player.CoinCount - wheel, 15, 23);
        Assert.Equal("+" + Player.CoinCount, LevelFinishPopup.instance.addedCoin.text);
        Run("call GeneralGameplayScripts.LoadNextLevel", "wait 1");
        // Level 21 is tile (20 % 20) + 1 = 1 on the next season's page.
        Assert.Contains("SeasonName: شروع فصل میکادو", Tap(21));
    }

    [Fact]
    public void StoryEpisodePlaysOnItsLevelAndAdvancesWhenFinished()
    {
        // Level 8 plays story episode 0 through four bubbles; finishing the level moves
        // currentEpisode to 1.
        Start(7);
        var shown = Open("DonutMode_1", 8);
        Assert.Contains("Story/Container/Title: قسمت 0", shown);
        for (int i = 0; i < 4; i++)
        {
            Assert.True(StoryTeller.instance.bubble.activeInHierarchy);
            Press("Story/Container/Next");
        }
        Assert.False(StoryTeller.instance.storyContainers.activeSelf);
        Solve();
        Run("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("currentEpisode", 0));

        // Skipped while its title still fades in, the next episode's title stays hidden.
        Player.DonutMode1FaCompletedLevels.AddRange(GameManager.instance.allDonut1FaLevels.Skip(8).Take(7).Select(l => l.LevelId));
        // Levels 9 to 15 (Skip 8, Take 7) are added as done, so tile 16 is the latest level, and
        // the 1.6-second wait stops while the next title is still fading in; after Skip and four
        // seconds its alpha must be 0.
        Run("call GeneralGameplayScripts.BackToMainMenu", "wait 2", "call MainMenuScript.OnPointerDownPlay", "call MainMenuScript.SelectMode DonutMode_1", "wait 1",
            "call LevelTile(Clone)#16/LevelTile.LoadLevel", "wait 1.6");
        Assert.Contains("Title: قسمت 1", Run("show"));
        Run("tap Story/Container/Skip", "wait 4");
        Assert.Equal(0, StoryTeller.instance.titleText.color.a);

        // Past the last episode no story opens, and the music plays on.
        PlayerPrefs.SetInt("currentEpisode", GameManager.instance.allStory.Count);
        // With currentEpisode at the story count, opening level 16 shows no story and leaves the
        // music unmuted.
        Run("call GeneralGameplayScripts.BackToMainMenu", "wait 2", "call MainMenuScript.OnPointerDownPlay");
        Open("DonutMode_1", 16);
        Assert.False(StoryTeller.instance.storyContainers.activeSelf);
        Assert.False(StoryTeller.instance.musicAudioSource.mute);
    }

    [Fact]
    public void Level1TutorialShowsTheSwapAndThenTheNextLevelButton()
    {
        // During the level 1 tutorial the letter hint button is not interactable, and tapping it
        // with 100 coins takes nothing; after solving, the tutorial leads to the next-level
        // button, which opens level select.
        Start();
        Assert.Contains("Tutorial/Character/Bubble: توی این بخش", Open("DonutMode_1", 1));
        Press("Tutorial/Next");
        Assert.True(TutorialScript.instance.hintHand.activeInHierarchy);
        Assert.False(HintScript.instance.LetterHintButton.interactable);
        Player.CoinCount = 100;
        Press("Canvas/Hints/LetterHint");
        Assert.Equal(100, Player.CoinCount);
        Solve();
        Assert.Contains("Tutorial/Character/Bubble: وقتی یه مرحله", Run("wait 3", "show"));
        Press("Tutorial/Next");
        Press("Tutorial/Container/NextLevel(Clone)");
        Assert.True(Board.levelSelect.activeSelf);
    }

    [Fact]
    public void Level5PointsOnAndLevel6SendsToTheShopThenTalksAgainAndOfMeanings()
    {
        // At level 6 the tutorial's word hint at zero coins talks about lacking coins, then goes
        // to the main menu, and reopening level 6 resumes the tutorial with a new bubble.
        Start(4);
        Open("DonutMode_1", 5);
        Solve();
        Run("wait 3");
        Press("Tutorial/Container/NextLevel(Clone)");
        Assert.True(Board.levelSelect.activeSelf);
        Assert.Contains("Bubble: کار باز سخت شد", Tap(6));
        Press("Tutorial/Next");
        Assert.Contains("Bubble: مثل اینکه سکه کافی", Press("Tutorial/Container/WordHint(Clone)") + Run("show"));
        Assert.Contains("scene MainMenu", Press("Tutorial/Next") + Run("show"));
        Assert.Contains("Bubble: اومدیم سرجای اولمون", Open("DonutMode_1", 6));
        Press("Tutorial/Next");
        Solve();
        Assert.Contains("Bubble: یه وقتایی ممکنه معنی", Run("wait 3", "show"));
    }

    [Fact]
    public void HintTutorialsOfLevels43And45MakeOnlyTheirOwnLevelsHintsFree()
    {
        // Level 43's meaning hint is free; the loop solves 43 and then 44, tapping the next tile
        // each time, so level 45's word hint is free too while level 46 charges 60.
        Start(42);
        Player.CoinCount = 100;
        Assert.Contains("Bubble: یه وقتایی دونستن معنی", Open("DonutMode_1", 43));
        Press("Tutorial/Next");
        Press("Tutorial/Container/MeaningHint(Clone)");
        Assert.Equal(100, Player.CoinCount);
        foreach (int level in new[] { 44, 45 })
        {
            Solve();
            Run("wait 3", "call GeneralGameplayScripts.LoadNextLevel", "wait 1");
            Tap(level);
        }
        Press("Tutorial/Next");
        int coins = Player.CoinCount;
        Run("tap Tutorial/Container/WordHint(Clone)", "wait 3");
        Assert.Equal(coins, Player.CoinCount);
        Solve();
        Run("wait 3", "call GeneralGameplayScripts.LoadNextLevel", "wait 1");
        Assert.Contains("LevelNumber: مرحله 46", Tap(46));
        coins = Player.CoinCount;
        Press("Canvas/Hints/WordHint");
        Assert.Equal(coins - 60, Player.CoinCount);
    }

    [Fact]
    public void FrameZoomOpensInDonutButNotInBonza()
    {
        // The zoom frame exists only in Donut levels, so in Bonza the call prints an error
        // instead.
        Start();
        Open("DonutMode_1", 1);
        Run("call FrameZoom.ZoomFrame");
        Assert.True(GameHost.Find("ZoomedFrame").activeSelf);
        Run("call FrameZoom.ExitZoom", "call GeneralGameplayScripts.BackToMainMenu", "wait 2");
        Open("BonzaMode", 1);
        Assert.Contains("error: no active FrameZoom", Run("call FrameZoom.ZoomFrame"));
    }

    [Fact]
    public void BackKeyTwiceWithinTwoSecondsReturnsToTheMainMenu()
    {
        // The first Escape only shows a toast; after three seconds a single Escape still stays in
        // Gameplay, and a second one within the window returns to the menu.
        Start();
        Open("DonutMode_1", 1);
        Assert.Contains("Toast: ", Run("key Escape"));
        Assert.Contains("scene Gameplay", Run("wait 3", "key Escape", "wait 1", "show"));
        Assert.Contains("scene MainMenu", Run("key Escape", "wait 1", "show"));
    }

    [Fact]
    public void APieceDroppedOnALockedPieceOrNowhereGoesBack()
    {
        // In level 2 the first piece is fixed, so the second piece, with one-based Index 2,
        // returns home both when dropped on it and when dropped on an empty point.
        Start(1);
        Open("DonutMode_1", 2);
        var free = Board.donutList[1];
        var home = free.FixedPosition;
        Drag(free, Board.donutList[0].FixedPosition);
        Drag(free, new Vector3(40, 40, 0));
        Assert.Equal(2, free.Index);
        Assert.InRange(Tools.CalcDistance(home, free.transform.position), 0, 1e-4);
        // A drag that starts on the locked piece leaves the hints on.
        Run($"drag {At(Board.donutList[0].FixedPosition)} 40,40", "wait 1");
        Assert.True(HintScript.instance.WordHintButton.interactable);
    }

    [Fact]
    public void SolvingABonzaLevelPaysItsOwnRewardInItsLanguage()
    {
        // English Bonza level 1 pays 15 of BaghlavaCount and 4 coins, and saves its id in the
        // English Bonza list.
        Start();
        Run("call MainMenuScript.ChangeLanguage BonzaMode");
        Open("BonzaMode", 1);
        Solve();
        Assert.Contains("Baghlava/Added: +15", Run("wait 3", "show"));
        Assert.Equal(4, Player.CoinCount);
        Assert.Equal(new[] { "e02-001" }, Player.BonzaModeEnCompletedLevels);
    }

    [Fact]
    public void NextLevelInDonut2LoadsTheTappedLevel()
    {
        // After finishing Donut 2 level 1, LoadNextLevel goes back to level select, and tapping
        // tile 2 opens level 2 with its own answer.
        Start();
        Open("DonutMode_2", 1);
        Solve();
        Run("wait 3", "call GeneralGameplayScripts.LoadNextLevel", "wait 1");
        Assert.Contains("Answers/Answer1: چراغ", Tap(2));
        Assert.Equal(new[] { "f03-001" }, Player.DonutMode2FaCompletedLevels);
    }
}

/*
 * Drives the CookieMode scene through the host's commands, the way a player would play it. Open
 * starts the game at most once per test, marks the first levels as completed and taps a tile in
 * level select, so a test can choose whether that level is the latest one or an earlier one. Trace
 * turns a word into one drag over distinct letter objects on the circle. Shown and Revealed read
 * the tile texts back, and Level, WithKey and WithDecoy read live game singletons, so they only
 * mean something once Open has loaded a level.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Cookie levels: the CookieMode scene played as a player would, by taps and drags.</summary>
public class CookieTests : GameTest
{
    /// <summary>Starts the game with the first levels done, and taps a level in level select.</summary>
    void Open(int level, int done = 0)
    {
        // game stays null until StartGame, so a test that has already called StartGame itself
        // keeps its running host.
        if (game == null)
        {
            StartGame();
        }
        // Adds the ids of the first `done` levels in list order; with done = WithKey, the level at
        // index WithKey, tapped as number WithKey + 1, is the first one not yet completed.
        GameManager.instance.player.CookieModeFaCompletedLevels.AddRange(Levels.Take(done).Select(l => l.LevelId));
        // The one-second wait gives level select time to build its tiles before TapTile searches
        // the scene objects.
        Run("call MainMenuScript.SelectMode CookieMode", "wait 1");
        TapTile(level);
    }

    void TapTile(int level)
    {
        // Tile numbers are one-based, so TapTile(2) loads Levels[1], as the finishing test checks;
        // First throws if no tile carries that number.
        EngineLoop.Objects.Select(o => o.GetComponent<LevelTile>()).First(t => t != null && t.LevelNumber == level).LoadLevel();
        game.Wait(2);
    }

    /// <summary>
    /// Only the list named allCookieFaLevels, so after ChangeLanguage the loaded level is not
    /// indexed by this list.
    /// </summary>
    static List<CookieLevel> Levels => GameManager.instance.allCookieFaLevels;

    /// <summary>The first level (zero-based) after the first that has key words, or decoys.</summary>
    static int WithKey => Levels.FindIndex(1, l => l.KeyAnswers.Count > 0);
    /// <summary>
    /// The search starts at index 1, so the first level is skipped, and it counts a decoy only when
    /// it is longer than two letters, the same filter the decoy tests use when they trace one; it
    /// returns -1 when no level matches.
    /// </summary>
    static int WithDecoy => Levels.FindIndex(1, l => l.DummyAnswers.Any(d => d.Length > 2));

    /// <summary>
    /// Read at each use, so it follows the level after LoadNextLevel and TapTile.
    /// </summary>
    static CookieLevel Level => CookieGameplayScripts.instance.levelScript.currentLevel;

    /// <summary>Drags a finger through the letters of a word on the circle, each letter once.</summary>
    string Trace(string word)
    {
        // Letters already picked are excluded, so a word with a repeated character drags over two
        // different letter objects; First throws if the circle holds fewer copies than the word
        // needs.
        var used = new List<CookieLetter>();
        foreach (char c in word)
        {
            used.Add(LetterContainer.instance.allCookies.First(l => l.Letter == c && !used.Contains(l)));
        }
        return Run("drag " + string.Join(" ", used.Select(l => l.name)));
    }

    /// <summary>What the tiles of these cells show.</summary>
    static string Shown(string cells) => string.Concat(cells.Split(',')
        .Select(c => TileManager.instance.allTiles.First(t => t.CellNumber == int.Parse(c)).letterText.text));

    /// <summary>
    /// Counts every tile with non-empty text on the board, so a single hinted letter counts as 1
    /// and a revealed word counts as its length.
    /// </summary>
    static int Revealed => TileManager.instance.allTiles.Count(t => !string.IsNullOrEmpty(t.letterText.text));

    /// <summary>
    /// Tests expect a fresh game to start at zero coins, so the asserted values are totals: 5 after
    /// a first finish, 10 left from 60 after a hint.
    /// </summary>
    static int Coins => GameManager.instance.player.CoinCount;

    [Fact]
    public void OpeningALevelShowsItsLettersAndTilesAndTheLatestLevelComesBackWithItsProgress()
    {
        Open(1);
        string shown = GameHost.Show();
        Assert.Contains("scene CookieMode", shown);
        // The scene dump has one text line per letter on the circle and one line per tile clone,
        // so both counts must match the level data.
        Assert.Equal(Level.Letters.Count, shown.Split('\n').Count(l => l.Contains("Letters/Letter") && l.Contains("/Text: ")));
        Assert.Equal(TileManager.instance.allTiles.Count, shown.Split('\n').Count(l => l.EndsWith("Tiles/CookieTile(Clone)")));
        Trace(Level.Answers[0]);
        // From the main menu, LoadCookieMode reopens the latest level directly, and the traced
        // first answer must still be shown with nothing else revealed.
        Run("call CookieGameplayScripts.BackToMainMenu", "wait 2", "call MainMenuScript.LoadCookieMode", "wait 2");
        Assert.Contains("scene CookieMode", GameHost.Show());
        Assert.Equal(Level.Answers[0], Shown(Level.AnswersCellNumbers[0]));
        Assert.Equal(Level.Answers[0].Length, Revealed);
    }

    [Fact]
    public void ARightWordRevealsItsTilesAndTracingItAgainShowsTheDuplicateWarning()
    {
        Open(1);
        Trace(Level.Answers[1]);
        Assert.Equal(Level.Answers[1], Shown(Level.AnswersCellNumbers[1]));
        Trace(Level.Answers[1]);
        // The duplicate message is the last child of the BravoScript object, identified by its
        // sprite name; Revealed staying at the word's length shows the second trace revealed
        // nothing more.
        Assert.Equal("warning", BravoScript.instance.transform.Cast<Transform>().Last().GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(Level.Answers[1].Length, Revealed);
    }

    [Fact]
    public void AKeyWordFlipsItsTileToACoinAndPaysOnlyTheFirstTimeEver()
    {
        Open(WithKey + 1, done: WithKey);
        string key = Level.KeyAnswers[0], cells = Level.KeyAnswersCellNumbers[0];
        Trace(key);
        game.Wait(2);
        // Integer arithmetic pays 1.5 coins per letter, rounded down: a 4-letter key pays 6, a
        // 5-letter key pays 15 / 2 = 7.
        int paid = key.Length * 3 / 2;
        Assert.Equal(paid, Coins);
        var tile = TileManager.instance.allTiles.First(t => t.CellNumber == int.Parse(cells.Split(',')[0]));
        Assert.Equal("coin", tile.keyLetterSprite.GetComponent<SpriteRenderer>().sprite.name);
        // Finishing the level adds its own reward, so afterFinish is taken after the three-second
        // wait, once that payout has landed.
        Level.Answers.ForEach(a => Trace(a));
        game.Wait(3);
        int afterFinish = Coins;
        Run("call CookieGameplayScripts.LoadNextLevel", "wait 1");
        // The level is now completed, so it reopens with no tiles revealed; tracing the key
        // reveals its cells again, but the coin total must not change.
        TapTile(WithKey + 1);
        Assert.Equal(0, Revealed);
        Trace(key);
        game.Wait(2);
        Assert.Equal(key, Shown(cells));
        Assert.Equal(afterFinish, Coins);
    }

    [Fact]
    public void ADecoyOnTheLatestLevelCountsTowardTheCupAndReachingTheGoalPaysThePrize()
    {
        // Starting at 4 means one decoy reaches the goal of 5, shown as "5 / 5" with a rich-text
        // size tag around the slash.
        PlayerPrefs.SetInt("dummyAnswerCounter", 4);
        Open(WithDecoy + 1, done: WithDecoy);
        string decoy = Level.DummyAnswers.First(d => d.Length > 2);
        Trace(decoy);
        Assert.Equal("5<size=70> / </size>5", CupDummyAnswer.instance.answerCounterText.text);
        Assert.Contains("کلمه معناداری بسازی", TutorialScript.instance.BubbleText.text);
        // The same decoy traced again must not raise the stored counter past 5.
        Trace(decoy);
        Assert.Equal(5, PlayerPrefs.GetInt("dummyAnswerCounter", 0));
        // A second tap while the coins fly pays nothing more.
        Run("call CupDummyAnswer.ReleasePrize", "wait 0.2", "call CupDummyAnswer.ReleasePrize", "wait 2");
        // The prize is 10 coins, after which the counter resets to 0 against a goal of 10; decoys
        // reveal no tiles.
        Assert.Equal(10, Coins);
        Assert.Equal("0<size=70> / </size>10", CupDummyAnswer.instance.answerCounterText.text);
        Assert.Equal(0, Revealed);
    }

    [Fact]
    public void TwoDecoysInARowLeaveTheCupAtItsOwnSize()
    {
        // Unlike WithDecoy this searches from index 0 and needs at least two decoys longer than
        // two letters.
        int level = Levels.FindIndex(l => l.DummyAnswers.Count(d => d.Length > 2) > 1);
        Open(level + 1, done: level);
        var size = CupDummyAnswer.instance.transform.localScale;
        Level.DummyAnswers.Where(d => d.Length > 2).Take(2).ToList().ForEach(d => Trace(d));
        game.Wait(2);
        Assert.Equal(2, CupDummyAnswer.instance.counter);
        // The scale is read after a two-second wait, so any pulse from the two decoys has
        // finished.
        Assert.Equal(size, CupDummyAnswer.instance.transform.localScale);
    }

    [Fact]
    public void ADecoyOnAnEarlierLevelDoesNotCount()
    {
        PlayerPrefs.SetInt("dummyAnswerCounter", 4);
        // Marking the decoy level itself as completed makes it an earlier level, so its decoy
        // leaves the counter at 4 and marks a circle letter with the hint sprite instead.
        Open(WithDecoy + 1, done: WithDecoy + 1);
        Trace(Level.DummyAnswers.First(d => d.Length > 2));
        Assert.Equal(4, CupDummyAnswer.instance.counter);
        Assert.Contains(LetterContainer.instance.allCookies, l => l.GetComponent<SpriteRenderer>().sprite.name == "hint");
    }

    [Fact]
    public void AWrongWordShakesItsLettersAndRevealsNothing()
    {
        Open(1);
        // Traces the first two characters of Level.Letters and expects the first two circle
        // letters to turn wrong, so it relies on the circle being in Letters order and on those
        // two letters not spelling an answer.
        var letters = LetterContainer.instance.allCookies.Take(2).Select(l => l.transform).ToList();
        Trace(string.Concat(Level.Letters.Take(2)));
        Assert.All(letters, l => Assert.Equal("wrong", l.GetComponent<SpriteRenderer>().sprite.name));
        // While shaking, at least one letter is rotated; one second later both sprites are back to
        // normal.
        Assert.Contains(letters, l => l.rotation.z != 0);
        game.Wait(1);
        Assert.All(letters, l => Assert.Equal("normal", l.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(0, Revealed);
        // A drag between points that touch no letter must print no exception.
        Assert.DoesNotContain("Exception", Run("drag 5,5 6,6"));
    }

    [Fact]
    public void TheHintCosts50CoinsOrOpensTheMiniShopAndShuffleDealsTheLettersAgain()
    {
        Open(1);
        // At zero coins the hint opens the quick shop and reveals nothing.
        Run("call CookieHelpScript.GetHelp");
        Assert.True(QuickShopScript.instance.quickShopNormalPanel.activeSelf);
        Assert.Equal(0, Revealed);
        // With 60 coins the hint costs 50, leaving 10, and reveals the first letter of the first
        // answer in that answer's first cell.
        GameManager.instance.player.CoinCount = 60;
        Run("call CookieHelpScript.GetHelp");
        Assert.Equal(10, Coins);
        Assert.Equal(Level.Answers[0].Substring(0, 1), Shown(Level.AnswersCellNumbers[0].Split(',')[0]));
        Assert.Equal(1, Revealed);
        var before = LetterContainer.instance.allCookies.ToList();
        Run("call CookieHelpScript.ShuffleCookies", "wait 1");
        // Shuffling replaces every letter object, since none from before remains, yet the sorted
        // letters are the same.
        Assert.Empty(LetterContainer.instance.allCookies.Intersect(before));
        Assert.Equal(before.Select(l => l.Letter).OrderBy(c => c), LetterContainer.instance.allCookies.Select(l => l.Letter).OrderBy(c => c));
    }

    [Fact]
    public void TheHintIsFreeOnTheHintTutorialLevel()
    {
        // Level 7 with six done is the hint tutorial, where the hint costs nothing at zero coins
        // and still reveals one letter.
        Open(7, done: 6);
        Run("call CookieHelpScript.GetHelp");
        Assert.Equal(0, Coins);
        Assert.Equal(1, Revealed);
    }

    [Fact]
    public void FinishingALevelPaysAndSavesItThenTheNextLevelAndTheMenuOpen()
    {
        Open(1);
        Level.Answers.ForEach(a => Trace(a));
        game.Wait(2);
        var popup = LevelFinishPopup.instance;
        Assert.True(popup.gameObject.activeInHierarchy);
        // A first finish of level 1 pays 5 coins and 2 of BaghlavaCount, and the saved status maps
        // the zero-based index "0" to true.
        Assert.Equal("+5", popup.addedCoin.text);
        Assert.Equal("+2", popup.addedBaghlava.text);
        Assert.Equal((5, 2), (Coins, GameManager.instance.player.BaghlavaCount));
        Assert.Equal("{\"0\":true}", ObscuredPrefs.GetString("cookieFaLevelStatus"));
        Assert.Equal(new[] { Levels[0].LevelId }, GameManager.instance.player.CookieModeFaCompletedLevels);
        Run("call CookieGameplayScripts.LoadNextLevel", "wait 1");
        TapTile(2);
        Assert.Equal(Levels[1].LevelId, Level.LevelId);
        Run("call CookieGameplayScripts.BackToMainMenu", "wait 2");
        Assert.Contains("scene MainMenu", GameHost.Show());
    }

    [Fact]
    public void TheLatestLevelFinishesWithoutItsKeyWordAndIsSavedIncomplete()
    {
        Open(WithKey + 1, done: WithKey);
        Level.Answers.ForEach(a => Trace(a));
        game.Wait(2);
        Assert.True(LevelFinishPopup.instance.gameObject.activeInHierarchy);
        // Without its key word the level still finishes, but its status is saved under its
        // zero-based index as false.
        Assert.Equal("{\"" + WithKey + "\":false}", ObscuredPrefs.GetString("cookieFaLevelStatus"));
    }

    [Fact]
    public void TheMenusCookieButtonOpensThePlayersLanguageAndItsStatusIsKeptApart()
    {
        Open(1);
        // The unlock flag is set directly; ChangeLanguage then LoadCookieMode opens the other
        // list's first level, whose status goes under cookieEnLevelStatus while
        // cookieFaLevelStatus stays empty.
        GameManager.instance.player.isCookie_En_Unlocked = true;
        Run("call CookieGameplayScripts.BackToMainMenu", "wait 2", "call MainMenuScript.ChangeLanguage CookieMode", "call MainMenuScript.LoadCookieMode", "wait 2");
        Assert.Equal("e04-001", Level.LevelId);
        Level.Answers.ForEach(a => Trace(a));
        game.Wait(2);
        Assert.Equal("{\"0\":true}", ObscuredPrefs.GetString("cookieEnLevelStatus"));
        Assert.Empty(GameManager.instance.cookieFaLevelStatus);
        Assert.Equal(new[] { "e04-001" }, GameManager.instance.player.CookieModeEnCompletedLevels);
    }

    [Fact]
    public void TheTwentyFifthLevelAsksForARatingAndYesRemembersIt()
    {
        // Open then finds game already set and does not start a second host.
        StartGame();
        Open(25, done: 24);
        Assert.True(SharedCookieScripts.instance.ratePanel.activeSelf);
        // RateYes prints a store link, hides the panel and stores "true" under cafeBazaarComment.
        Assert.Contains("bazaar://details", Run("call SharedCookieScripts.RateYes"));
        Assert.False(SharedCookieScripts.instance.ratePanel.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("cafeBazaarComment"));
    }

    [Fact]
    public void TheFirstLevelTutorialTalksThenTheHandTracesAWord()
    {
        Open(1);
        var tutorial = TutorialScript.instance;
        Assert.Contains("با حروفی که در اختیار", GameHost.Show());
        // Each invocation of the hidden button's onClick moves the tutorial on; after the second
        // one and a one-second wait, the hand is showing and the character is hidden.
        tutorial.invisibleNextButton.onClick.Invoke();
        Assert.Contains("دو تا کلمه", tutorial.BubbleText.text);
        tutorial.invisibleNextButton.onClick.Invoke();
        game.Wait(1);
        Assert.True(tutorial.hintHand.activeInHierarchy);
        Assert.False(tutorial.Character.activeSelf);
    }
}

/*
 * Plays the online match scene against its computer opponent with GameTest commands. The tests
 * check scores, help costs, level paging and the results kept in ObscuredPrefs under
 * OnlineRecords. StartMatch sets and saves the coin count, loads the scene, picks the first
 * character and waits out the opponent search. Trace turns a word into a drag over the positions
 * of its letter tiles. Letters gives a sorted fingerprint of the board, used to tell levels apart.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

/// <summary>The online match against the computer opponent, opened by loading its scene.</summary>
public class OnlineTests : GameTest
{
    /// <summary>
    /// Read on every access, so it always returns the instance that is current at that moment.
    /// </summary>
    static OnlineGameplayScripts Match => OnlineGameplayScripts.instance;

    /// <summary>Starts the game with these coins and plays through the menu into a match.</summary>
    void StartMatch(int coins)
    {
        StartGame();
        GameManager.instance.player.CoinCount = coins;
        GameManager.instance.player.Save();
        // The 5.5 s wait covers the opponent finder; after it the timer reads 120 and the match is
        // running.
        Run("load OnlineGameplay", "wait 1", "call CharacterSelectManager.Select Character1", "wait 5.5");
    }

    /// <summary>The drag command through the letters of a word, each letter tile once.</summary>
    static string Trace(string word)
    {
        // used holds tiles already taken, so a letter that repeats in the word takes another tile
        // each time. First throws if the board has too few matching tiles.
        var used = new List<CookieLetter>();
        foreach (char c in word)
        {
            used.Add(LetterContainer.instance.allCookies.First(l => l.Letter == c && !used.Contains(l)));
        }
        // Positions use the invariant culture so the decimal separator is a dot whatever the
        // machine's locale.
        return "drag " + string.Join(" ", used.Select(l => string.Format(CultureInfo.InvariantCulture, "{0},{1}", l.transform.position.x, l.transform.position.y)));
    }

    /// <summary>
    /// Sorting makes the string depend only on which letters are on the board, not on their order
    /// in allCookies.
    /// </summary>
    static string Letters => new string(LetterContainer.instance.allCookies.Select(l => l.Letter).OrderBy(c => c).ToArray());

    [Fact]
    public void MatchFromCharacterSelectToSavedResult()
    {
        StartGame();
        GameManager.instance.player.CoinCount = 60;
        GameManager.instance.player.Save();
        // Four won matches before: the opponent starts strong.
        ObscuredPrefs.SetString("OnlineRecords", "[3,3,3,3]");
        Assert.Contains("CharacterSelect/Character1", Run("load OnlineGameplay", "wait 1", "show"));
        string finder = Run("call CharacterSelectManager.Select Character1", "show");
        Assert.Contains("OpponentFinder/Loading/Text", finder);
        Assert.DoesNotContain("CharacterSelect/Character1", finder);
        string started = Run("wait 5.5", "show");
        Assert.Contains("Canvas/Timer: 120", started);
        Assert.Contains("OpponentLevel: 9", started);
        Assert.False(Match.isPause);

        string word = Match.onlineLevelScript.currentLevels[0].DummyAnswers[0];
        string scored = Run(Trace(word), "wait 1", "show");
        // A correct word of length n scores (n + 3) * n; e.g. 4 letters give 28.
        Assert.Contains("PlayerScore: " + (word.Length + 3) * word.Length, scored);

        // Answer count and hint take 50 of the 60 coins, leaving 10, and the hint reveals as many
        // tiles as wordToFind has letters.
        string help = Run("tap Canvas/AnswerCountButton", "tap Canvas/HintButton", "show");
        Assert.Contains("AnswerCountButton/Count: 1/" + Match.onlineLevelScript.currentLevels[0].DummyAnswers.Count, help);
        Assert.Equal(10, GameManager.instance.player.CoinCount);
        Assert.Contains("CoinCount: 10", help);
        Assert.Equal(OnlineHelpScript.instance.wordToFind.Length, OnlineHelpScript.instance.allFoundCookies.Count);

        string first = Letters;
        // Next level changes the board, and Previous brings back the same letters.
        Run("tap Canvas/NextLevel", "wait 1");
        string second = Letters;
        Assert.NotEqual(first, second);
        Run("tap Canvas/PreviousLevel", "wait 1");
        Assert.Equal(first, Letters);

        string result = Run("wait 121", "show");
        Assert.True(Match.opponentScore > 0);
        Assert.Contains("Timer: 0", result);
        Assert.Contains("FinishPopup/Text: امتیاز شما  " + Match.playerScore, result);
        // After 121 s the timer ends the match. The code appended to OnlineRecords is 3 for a win,
        // 1 for a draw and 0 for a loss.
        int expected = Match.playerScore > Match.opponentScore ? 3 : Match.playerScore == Match.opponentScore ? 1 : 0;
        Assert.Equal("[3,3,3,3," + expected + "]", ObscuredPrefs.GetString("OnlineRecords"));

        string replay = Run("tap FinishPopup/Replay", "show");
        Assert.DoesNotContain("FinishPopup/Text", replay);
        Assert.Contains("PlayerScore: 0", replay);
        Assert.Contains("Timer: 120", replay);
        // The replay's answer times count from its own start.
        Run(Trace(Match.onlineLevelScript.currentLevels[0].DummyAnswers[0]), "wait 1");
        // AnswerTime is parsed with the invariant culture. A count from the first match's start
        // would exceed 120, far outside 0 to 5.
        Assert.InRange(float.Parse(Match.levelLogs[0].CookieAnswerLogs[0].AnswerTime, CultureInfo.InvariantCulture), 0, 5);
        Run("wait 121");
        Assert.Contains("scene MainMenu", Run("tap FinishPopup/BackToMainMenu", "wait 1", "show"));
    }

    [Fact]
    public void ANewPlayersFirstMatchSavesOneRecord()
    {
        StartMatch(0);
        Run("wait 121");
        // A first match stores a one-element record, whatever the result.
        Assert.Matches(@"^\[[013]\]$", ObscuredPrefs.GetString("OnlineRecords"));
    }

    [Fact]
    public void RepeatedOrUnknownWordScoresNothing()
    {
        StartMatch(0);
        string word = Match.onlineLevelScript.currentLevels[0].DummyAnswers[0];
        var cookies = LetterContainer.instance.allCookies;
        // The first two tiles' letters form a second answer. The log keeps all three tries in
        // order, with only the first marked correct, and the score counts the word once.
        string noWord = new string(new[] { cookies[0].Letter, cookies[1].Letter });
        string shown = Run(Trace(word), "wait 1", Trace(word), "wait 1", Trace(noWord), "wait 1", "show");
        Assert.Contains("PlayerScore: " + (word.Length + 3) * word.Length, shown);
        Assert.Equal(new[] { true, false, false }, Match.levelLogs[0].CookieAnswerLogs.Select(l => l.IsCorrect));
        Assert.Equal(new[] { word, word, noWord }, Match.levelLogs[0].CookieAnswerLogs.Select(l => l.UserAnswer));
    }

    [Fact]
    public void HelpIsRefusedWithoutItsCoins()
    {
        // 25 coins are too few for the hint, so coins and found tiles stay unchanged. The first
        // answer count costs 20, and a second one is refused, leaving 5.
        StartMatch(25);
        Run("call OnlineHelpScript.ShowHint");
        Assert.Equal(25, GameManager.instance.player.CoinCount);
        Assert.Empty(OnlineHelpScript.instance.allFoundCookies);
        string shown = Run("call OnlineHelpScript.ShowAnswerCount", "call OnlineHelpScript.ShowAnswerCount", "show");
        Assert.Equal(5, GameManager.instance.player.CoinCount);
        Assert.Contains("AnswerCountButton/Count: 0/", shown);
        Assert.Contains("CoinCount: 5", shown);
    }
}

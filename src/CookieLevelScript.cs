/*
 * Picks and prepares a level of the cookie mode. LoadNextLevel chooses the level after the current
 * one, or 0 when nothing has been completed, and passes it to LoadLevel. LoadLevel strips spaces
 * from the level's answer lists, builds the paired answer and cell lists, and has the tile,
 * letter, tutorial, story and ad singletons set up the board. For a level in the language's status
 * map whose flag is false, it re-reveals the answer cells and used key-answer cells, then counts
 * every fully revealed answer as found. FinishLevel records the level id for the selected
 * language.
 */
using Assets.Scripts.Level_Scripts;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using VideoAd_Scripts;

public class CookieLevelScript
{
    /// <summary>
    /// Kept parallel with allAcceptableAnswersCellNumbers: entry i here is an answer and entry i
    /// there is its comma-separated cell list, regular answers first, then key answers.
    /// </summary>
    public List<string> allAcceptableAnswers = new List<string>();
    public List<string> allAcceptableAnswersCellNumbers = new List<string>();
    /// <summary>
    /// Set by LoadLevel before tiles are placed, because TileManager and CookieTile read it through
    /// CookieGameplayScripts.instance.levelScript.
    /// </summary>
    public CookieLevel currentLevel;

    /// <summary>
    /// Level numbers are compared against the list count as zero-based indices; with 30 levels and
    /// current LevelNumber 29, the next number is 30, so the finished panel shows and false is
    /// returned.
    /// </summary>
    public bool LoadNextLevel(List<CookieLevel> allselectedModeLevels, List<string> completedLevelsId)
    {
        int nextLevelNumber;
        // With no completed ids the start is 0 without reading currentLevel, so currentLevel may
        // still be null on the first call.
        if (completedLevelsId.Count == 0)
            nextLevelNumber = 0;
        else
            nextLevelNumber = currentLevel.LevelNumber + 1;

        if (nextLevelNumber >= allselectedModeLevels.Count)
        {
            PopupManager.instance.ShowAllLevelsFinishedPanel();
            return false;
        }

        LoadLevel(nextLevelNumber, allselectedModeLevels, completedLevelsId);
        return true;
    }

    public void LoadLevel(int levelNumber, List<CookieLevel> allselectedModeLevels, List<string> completedLevelsId)
    {
        StoryTeller.instance.CheckForStory(levelNumber);
        // The level is reported one-based, so level number 0 is sent as 1.
        var eventName = "PlayerCoinInLevel";
        var eventData = new Dictionary<string, object>()
        {
            {"Level", levelNumber + 1},
            {"GameMode", GameManager.instance.selectedMode.ToString()},
            {"Coins", GameManager.instance.player.CoinCount},
        };
        Analytics.CustomEvent(eventName, eventData);
        TutorialScript.instance.tutorialPanel.SetActive(false);
        // New lists on every load keep answers of the previous level from piling up.
        allAcceptableAnswers = new List<string>();
        allAcceptableAnswersCellNumbers = new List<string>();
        currentLevel = allselectedModeLevels.FirstOrDefault(l => l.LevelNumber == levelNumber);
        // If no level carries the requested number, the following numbers are tried in turn;
        // asking for 7 when only 9 exists tries 8 and then 9.
        int skipCount = 1;
        while (currentLevel == null)
        {
            currentLevel = allselectedModeLevels.FirstOrDefault(l => l.LevelNumber == levelNumber + skipCount);
            skipCount++;
        }
        // Spaces are removed because AddAnswerTiles pairs letter j of an answer with entry j of
        // its cell list, so each character must match one cell.
        currentLevel.DummyAnswers = currentLevel.DummyAnswers.Select(str => str.Replace(" ", string.Empty)).ToList();
        currentLevel.Answers = currentLevel.Answers.Select(str => str.Replace(" ", string.Empty)).ToList();
        currentLevel.KeyAnswers = currentLevel.KeyAnswers.Select(str => str.Replace(" ", string.Empty)).ToList();

        // Answer i is paired with cell string i, so Answers and AnswersCellNumbers must have the
        // same length, as must the key lists.
        var index = 0;
        foreach (var ans in currentLevel.Answers)
        {
            allAcceptableAnswers.Add(ans);
            allAcceptableAnswersCellNumbers.Add(currentLevel.AnswersCellNumbers[index]);
            index++;
        }

        index = 0;
        foreach (var ans in currentLevel.KeyAnswers)
        {
            allAcceptableAnswers.Add(ans);
            allAcceptableAnswersCellNumbers.Add(currentLevel.KeyAnswersCellNumbers[index]);
            index++;
        }

        LetterContainer.instance.PlaceLetters(currentLevel);
        // The status map is picked by language, and a level being one of its keys decides whether
        // key answers join sortedCookieTiles.
        var cookieLevelStatus = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.cookieFaLevelStatus : GameManager.instance.cookieEnLevelStatus;
        TileManager.instance.PlaceTiles(cookieLevelStatus.Keys.Contains(currentLevel.LevelNumber));
        TapsellManager.instance.LoadAd();
        // The level number is padded to six digits, so 12 is sent as "000012".
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, GameManager.instance.selectedMode.ToString() + "_New", currentLevel.LevelNumber.ToString().PadLeft(6, '0'));
        TutorialScript.instance.CheckForCookieTutorialLoadLevel(currentLevel);

        // The rate popup needs a nonzero level whose one-based number is a multiple of 25 but not
        // of 4, and no stored "true" preference: levelNumber 24 (25) shows it, levelNumber 99
        // (100) does not.
        if (levelNumber != 0 && (levelNumber + 1) % 25 == 0 && PlayerPrefs.GetString("cafeBazaarComment") != "true" && (levelNumber + 1) % 4 != 0)
            SharedCookieScripts.instance.ShowRatePopup();

        // Every zero-based level number divisible by 20 (0, 20, 40) opens a season.
        if (currentLevel.LevelNumber % 20 == 0)
            SeasonCanvas.instance.ShowSeasonStart(currentLevel.LevelNumber);

        CookieGameplayScripts.instance.CreateCookieLog();
        CookieGameplayScripts.instance.playerCorrectAnswers.Clear();
        CupDummyAnswer.instance.GetLastLevelDummyAnswers();
        // Only the last level restores the stored discovered cells and reveals them; any other
        // level clears the saved string, since CookieTile reports discoveries only on the last
        // level.
        if (GameManager.instance.IsLastLevel(currentLevel.LevelNumber))
        {
            CookieGameplayScripts.savedDiscovered = PlayerPrefs.GetString("savedDiscovered", string.Empty);
            TileManager.instance.RevealRange(CookieGameplayScripts.instance.GetSavedDiscovered());
        }
        else
            CookieGameplayScripts.savedDiscovered = string.Empty;
        // For a known level whose stored flag is false, every regular answer cell is revealed;
        // range is rebuilt per key answer, so a key answer not in usedKeyAnswers passes an empty
        // list and reveals nothing.
        if (cookieLevelStatus.Keys.Contains(currentLevel.LevelNumber) && !cookieLevelStatus.FirstOrDefault(c => c.Key == currentLevel.LevelNumber).Value)
        {
            List<int> range = new List<int>();
            foreach (var item in currentLevel.AnswersCellNumbers)
            {
                foreach (var value in item.Split(','))
                    range.Add(int.Parse(value));
            }
            TileManager.instance.RevealRange(range);

            for (int i = 0; i < currentLevel.KeyAnswers.Count; i++)
            {
                range = new List<int>();
                if (CookieGameplayScripts.instance.usedKeyAnswers.Contains(currentLevel.KeyAnswers[i]))
                    foreach (var value in currentLevel.KeyAnswersCellNumbers[i].Split(','))
                        range.Add(int.Parse(value));
                TileManager.instance.RevealRange(range);
            }
        }

        // Runs after all reveals, so any answer whose cells are now all discovered counts as
        // already found in the cleared playerCorrectAnswers list.
        AddRevealedAnswersToPlayerAnswers();
    }

    /// <summary>
    /// An answer counts only if every cell in its comma-separated list has a discovered tile;
    /// regular answers are checked first, then key answers, each by its matching cell string.
    /// </summary>
    private void AddRevealedAnswersToPlayerAnswers()
    {
        for (int i = 0; i < currentLevel.AnswersCellNumbers.Count; i++)
        {
            bool allOpened = true;
            foreach (var cellNumber in currentLevel.AnswersCellNumbers[i].Split(','))
            {
                if (!TileManager.instance.allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(cellNumber)).isDiscovered)
                    allOpened = false;
            }
            if (allOpened)
                CookieGameplayScripts.instance.playerCorrectAnswers.Add(currentLevel.Answers[i]);
        }
        for (int i = 0; i < currentLevel.KeyAnswersCellNumbers.Count; i++)
        {
            bool allOpened = true;
            foreach (var cellNumber in currentLevel.KeyAnswersCellNumbers[i].Split(','))
            {
                if (!TileManager.instance.allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(cellNumber)).isDiscovered)
                    allOpened = false;
            }
            if (allOpened)
                CookieGameplayScripts.instance.playerCorrectAnswers.Add(currentLevel.KeyAnswers[i]);
        }
    }

    private void LoadTapligh()
    {
        if (!TaplighManager.isAdReady)
        {
            TaplighManager.instance.loadAd();
        }
    }

    /// <summary>
    /// The Contains check keeps repeated completions from adding the same LevelId twice.
    /// </summary>
    public void FinishLevel(CookieLevel level)
    {
        if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
        {
            if (!GameManager.instance.player.CookieModeFaCompletedLevels.Contains(level.LevelId))
                GameManager.instance.player.CookieModeFaCompletedLevels.Add(level.LevelId);
        }
        else if (!GameManager.instance.player.CookieModeEnCompletedLevels.Contains(level.LevelId))
            GameManager.instance.player.CookieModeEnCompletedLevels.Add(level.LevelId);
    }
} 

/*
 * Chooses, builds and records levels for the selected game mode by driving the shared
 * GeneralGameplayScripts board. LoadNextLevel picks a level number from the input field if it has
 * text, otherwise from the player's progress, and passes it to LoadLevel. LoadLevel stores the
 * matching GeneralLevel in currentLevel, pushes its answers, letters, fixed positions and pattern
 * into GeneralGameplayScripts, and then has it place the donuts in a set order. FinishLevel adds
 * the level's id to the completed list of the current mode and language, the lists StarScripts
 * counts for stars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using VideoAd_Scripts;


public class LevelScript
{
    /// <summary>
    /// Set by LoadLevel; LoadNextLevel reads its LevelNumber, so a level must be loaded before
    /// LoadNextLevel runs with completed levels and an empty input field.
    /// </summary>
    [HideInInspector]
    public GeneralLevel currentLevel;

    /// <summary>
    /// Returns false only when the chosen number exceeds every level number in the mode, after
    /// showing the all-finished panel; bad or too-large input text returns true without loading
    /// anything.
    /// </summary>
    public bool LoadNextLevel(List<GeneralLevel> allselectedModeLevels, List<string> completedLevelsId)
    {
        GeneralGameplayScripts.instance.levelfinishPanel.SetActive(false);
        int nextLevel;
        // Typed text takes priority over progress; text that doesn't parse, or a number above
        // totalNumberOfLevels, ends the call with the current level left in place.
        if (GeneralGameplayScripts.instance.inputField.text != string.Empty)
        {
            try
            {
                nextLevel = int.Parse(GeneralGameplayScripts.instance.inputField.text);
                if (nextLevel > GeneralGameplayScripts.instance.totalNumberOfLevels)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return true;
            }
        }
        else if (completedLevelsId.Count == 0)
        {
            nextLevel = 0;
        }
        else if (currentLevel.LevelNumber == 369)
        {
            // After level 369 the next number comes from the completed count rather than being
            // 370; e.g. with 400 completed levels it is 400.
            nextLevel = completedLevelsId.Count;
        }
        else
        {
            // Otherwise levels advance by one, e.g. 41 becomes 42, even where numbers skip;
            // LoadLevel then moves up to the next number that exists.
            nextLevel = currentLevel.LevelNumber + 1;
        }

        // Compared with the highest level number, so a mode whose numbers have gaps still reaches
        // its last levels.
        if (nextLevel > allselectedModeLevels.Max(l => l.LevelNumber))
        {
            PopupManager.instance.ShowAllLevelsFinishedPanel();
            return false;
        }
        LoadLevel(nextLevel, allselectedModeLevels, completedLevelsId);
        return true;
    }

    public void LoadLevel(int levelNumber, List<GeneralLevel> allselectedModeLevels, List<string> completedLevelsId)
    {
        // Level numbers are zero-based here: analytics reports levelNumber + 1, and the on-screen
        // label shows the completed count + 1 rather than the level number.
        StoryTeller.instance.CheckForStory(levelNumber);
        var parameters = new Dictionary<string, object>
        {
            {"Level",levelNumber+1  },
            {"GameMode",GameManager.instance.selectedMode.ToString()},
            {"Coins",GameManager.instance.player.CoinCount},
        };
        UnityEngine.Analytics.Analytics.CustomEvent("PlayerCoinInLevel", parameters);

        currentLevel = allselectedModeLevels.FirstOrDefault(l => l.LevelNumber == levelNumber);
        var skipCount = 1;
        // When no level carries the requested number, the following numbers are tried one at a
        // time, e.g. 12 missing and 13 present loads 13.
        while (currentLevel == null)
        {
            currentLevel = allselectedModeLevels.FirstOrDefault(l => l.LevelNumber == (levelNumber + skipCount));
            skipCount++;
        }

        GeneralGameplayScripts.instance.txtLevelNumber.text = System.Collections.Fa.faConvert(string.Format("مرحله {0}", completedLevelsId.Count + 1));
        // Spaces are stripped from answers so multi-word answers compare as one run of letters
        // against the donuts.
        GeneralGameplayScripts.instance.answers = currentLevel.Answers.Select(a => a.Replace(" ", string.Empty)).ToList();
        GeneralGameplayScripts.instance.charList = currentLevel.CharList;

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            // Bonza mode derives its fixed letters: floor((100 - LevelNumber) / 25) of them,
            // starting at LevelNumber % 6 + 1 and stepping by the answer count. Level 30 with 3
            // answers gives 2 letters at 1 and 4; from level 100 on the count is 0 or negative and
            // none are fixed. Positions past the end of CharList are dropped.
            var fixedLetterCount = System.Math.Floor((double)(100 - currentLevel.LevelNumber) / 25);
            var firstFixedIndex = currentLevel.LevelNumber % 6 + 1;
            var ansCount = currentLevel.Answers.Count;
            
            GeneralGameplayScripts.instance.fixedLettersIndex = new List<int>();
            for (int i = 0; i < fixedLetterCount; i++)
            {
                if (firstFixedIndex + (i*ansCount) < currentLevel.CharList.Count)
                {
                    GeneralGameplayScripts.instance.fixedLettersIndex.Add(firstFixedIndex + (i*ansCount));
                }
            }
        }
        else
        {
            GeneralGameplayScripts.instance.fixedLettersIndex = currentLevel.FixedLettersIndex;
        }

        GeneralGameplayScripts.instance.FillAnswerBoxes();
        GeneralGameplayScripts.instance.inputField.text = string.Empty;
        // ToList makes a separate copy, so changes to tempCharList leave currentLevel.CharList
        // untouched.
        GeneralGameplayScripts.instance.tempCharList = currentLevel.CharList.ToList();
        var donutCellNumbers = new List<int>();
        // Removes duplicate cell numbers while keeping first-seen order, e.g. 4,9,4,2 becomes
        // 4,9,2.
        foreach (var cell in currentLevel.CellNumbers)
        {
            if (!donutCellNumbers.Contains(cell))
            {
                donutCellNumbers.Add(cell);
            }
        }
        GeneralGameplayScripts.instance.currentPattern = new Pattern()
        {
            WordCount = currentLevel.Answers.Count,
            DonutCellNumbers = donutCellNumbers,
            AnswersIndex = currentLevel.AnswersIndex
        };
          // Old donuts are destroyed before new ones are placed; fixed letters go down first, then
          // the rest, and the list is sorted before the arrows and the distance below read
          // donutList[0] and [1].
          GeneralGameplayScripts.instance.DestoryCurrentObjectsInScene();
        GeneralGameplayScripts.instance.PlaceFixedLetters();
        GeneralGameplayScripts.instance.PlaceOtherLettersRandom();
        GeneralGameplayScripts.instance.SortDonutList();
        if(GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 || GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            GeneralGameplayScripts.instance.PlaceArrows();
        }
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            GeneralGameplayScripts.instance.bonzaQuestion.text = System.Collections.Fa.faConvert(currentLevel.Question);
        }
        // CalcDistance returns a squared distance, so thresholdDistance is the squared gap between
        // the first two donuts, and the level needs at least two donuts.
        GeneralGameplayScripts.instance.thresholdDistance = Tools.CalcDistance(GeneralGameplayScripts.instance.donutList[0].FixedPosition, GeneralGameplayScripts.instance.donutList[1].FixedPosition);
        HintScript.instance.EnableHintButtons();

        TapsellManager.instance.LoadAd();

        // The level number is zero-padded to six digits, e.g. 7 becomes 000007, and the mode name
        // gets a suffix.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, GameManager.instance.selectedMode.ToString() + "_New", currentLevel.LevelNumber.ToString().PadLeft(6, '0'));
        TutorialScript.instance.CheckForTutorialLoadLevel(currentLevel);

        // The rate popup appears when levelNumber + 1 is a multiple of 25 but not of 4 and the
        // stored flag isn't "true": 25, 50 and 75 qualify, 100 does not.
        if ( (levelNumber != 0) && (levelNumber + 1) % 25 == 0 && PlayerPrefs.GetString("cafeBazaarComment") != "true" && (levelNumber + 1) % 4 != 0)
            GeneralGameplayScripts.instance.ShowRatePopup();
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 && GameManager.instance.selectedLang == EnumHelpers.Lang.Fa && levelNumber > 369)
        {
            HintScript.instance.HideMeaningHint();
        }

        // Every level number divisible by 20, including 0, opens the season start screen.
        if (currentLevel.LevelNumber % 20 == 0)
        {
            SeasonCanvas.instance.ShowSeasonStart(currentLevel.LevelNumber);
        }

    }

    void LoadTapligh()
    {
        if (!TaplighManager.isAdReady)
        {
          TaplighManager.instance.loadAd();
          
        }

    }

    /// <summary>
    /// Adds the level id to the completed list for the current mode and language, at most once; a
    /// mode other than the three checked records nothing here.
    /// </summary>
    public void FinishLevel(GeneralLevel level)
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                if (!GameManager.instance.player.DonutMode1FaCompletedLevels.Contains(level.LevelId))
                {
                    GameManager.instance.player.DonutMode1FaCompletedLevels.Add(level.LevelId);
                }
            }
            else
            {
                if (!GameManager.instance.player.DonutMode1EnCompletedLevels.Contains(level.LevelId))
                {
                    GameManager.instance.player.DonutMode1EnCompletedLevels.Add(level.LevelId);
                }
            }

        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                if (!GameManager.instance.player.DonutMode2FaCompletedLevels.Contains(level.LevelId))
                {
                    GameManager.instance.player.DonutMode2FaCompletedLevels.Add(level.LevelId);
                }
            }
            else
            {
                if (!GameManager.instance.player.DonutMode2EnCompletedLevels.Contains(level.LevelId))
                {
                    GameManager.instance.player.DonutMode2EnCompletedLevels.Add(level.LevelId);
                }
            }
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                if (!GameManager.instance.player.BonzaModeFaCompletedLevels.Contains(level.LevelId))
                {
                    GameManager.instance.player.BonzaModeFaCompletedLevels.Add(level.LevelId);
                }
            }
            else
            {
                if (!GameManager.instance.player.BonzaModeEnCompletedLevels.Contains(level.LevelId))
                {
                    GameManager.instance.player.BonzaModeEnCompletedLevels.Add(level.LevelId);
                }
            }
        }
    }

}

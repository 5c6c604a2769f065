/*
 * Runs the end-of-level sequence when the popup is enabled. It shows the player's current totals
 * and works out whether the finished level is new for the current mode and language. Only a new
 * level earns coin and Baghlava rewards, and only then does the popup record completion, update
 * stars, report analytics and pick the wheel, prize or character display. The reward state is kept
 * in rewardCoin and number, which DoublePrize and AddPrizeToCoins build on, so those must run
 * after OnEnable. Cookie mode reads from CookieGameplayScripts and every other mode from
 * GeneralGameplayScripts.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class LevelFinishPopup : MonoBehaviour
{
    public Text totalCoin;
    public Text totalBaghlava;
    public Text totalStar;
    public Text addedCoin;
    public Text addedBaghlava;
    public Text addedStar;
    public Text levelNumber;
    public Button nextLevelButton;
    public Button homeButton;
    public GameObject starIcon;
    /// <summary>
    /// Coins granted for this finish; DoublePrize and AddPrizeToCoins change it and rewrite
    /// addedCoin from it.
    /// </summary>
    public int rewardCoin;
    public int baghlavaReward;
    public static LevelFinishPopup instance;
    public LevelFinishCharacter levelFinishCharacter;

    /// <summary>
    /// LevelNumber plus one, used for the label, the multiple-of-4 and multiple-of-20 checks and
    /// the prize scaling in AddPrizeToCoins.
    /// </summary>
    public int number;
    /// <summary>
    /// Static and reset on every enable: true when the current level was not among the completed
    /// levels before this finish.
    /// </summary>
    public static bool isReallyFinished = true;

    public Text seasonFinishText;

    public AudioSource musicAudioSource;

    public LevelFinishPopup()
    {
        if (instance == null)
        {
            instance = this;
        }
    }




    void OnEnable()
    {
        musicAudioSource.mute = true;

        levelFinishCharacter.gameObject.SetActive(true);

        // Totals are shown before any reward is added below, so they display the counts from
        // before this finish.
        totalCoin.text = GameManager.instance.player.CoinCount.ToString();
        totalStar.text = GameManager.instance.player.StarCount.ToString();
        totalBaghlava.text = GameManager.instance.player.BaghlavaCount.ToString();

        // Cleared so that a replayed level, which earns nothing, shows no added amounts.
        addedCoin.text = string.Empty;
        addedBaghlava.text = string.Empty;
        addedStar.text = string.Empty;

        seasonFinishText.gameObject.SetActive(false);

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            number = CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber + 1;

            // True only if every key answer is among the player's correct answers; an empty
            // KeyAnswers list leaves it true. It is saved on every cookie finish, replay or not,
            // with the language passed as Fa or En.
            bool isReallyCorrect = true;

            foreach (string ans in CookieGameplayScripts.instance.levelScript.currentLevel.KeyAnswers)
            {
                if (!CookieGameplayScripts.instance.playerCorrectAnswers.Contains(ans))
                {
                    isReallyCorrect = false;
                    break;
                }
            }

            GameManager.instance.SaveCookieLevelStatus(CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber,
                isReallyCorrect, GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? "Fa" : "En");
        }

        else
            number = GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber + 1;

        levelNumber.text = Fa.faConvert(number.ToString());

        // Evaluated before FinishLevel below, so it reflects the completion lists as they stood
        // when the popup opened.
        isReallyFinished = !PreviouslyPlayed();



        // number - 1 is the raw LevelNumber again.
        bool isLastLevel = GameManager.instance.IsLastLevel(number - 1);

        if (isReallyFinished)
        {
            if (StoryTeller.instance.isCurrentLevel)
            {
                StoryTeller.instance.FinishCurrentEpisode();
            }

            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                // The video button starts disabled. It is enabled only when IsLastLevel is true,
                // number is not a multiple of 20 and TapsellManager reports an ad, so number 20
                // never offers it.
                SharedCookieScripts.instance.EnableVideoButton(false);

                if (number % 20 != 0 && isLastLevel)
                {
                    SharedCookieScripts.instance.EnableVideoButton(VideoAd_Scripts.TapsellManager.instance.IsAdAvailable());

                }

                if(isLastLevel)
                {
                    // Saved discovered answers are cleared only when IsLastLevel holds in cookie
                    // mode.
                    CookieGameplayScripts.instance.ClearSavedDiscovered();
                }
            }

            else
            {
                GeneralGameplayScripts.instance.EnableVideoButton(false);

                if (number % 20 != 0 && isLastLevel)
                {
                    GeneralGameplayScripts.instance.EnableVideoButton(VideoAd_Scripts.TapsellManager.instance.IsAdAvailable());
                }
            }


            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                // Cookie rewards grow by one for every 60 levels: LevelNumber 125 gives
                // floor(2.08) = 2, so 7 coins and 4 Baghlava.
                rewardCoin = 5 + Mathf.FloorToInt((float)CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber / 60);
                baghlavaReward = Mathf.FloorToInt((float)CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber / 60) + 2;
            }
            else
            {
                // Coins scale with answer count: 5 answers give 5*3+4 = 19, then ceil(19*0.4) = 8.
                rewardCoin = GeneralGameplayScripts.instance.levelScript.currentLevel.Answers.Count * 3 + 4;
                rewardCoin = Mathf.CeilToInt(rewardCoin * 0.4f);

                if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
                {
                    baghlavaReward = 15;
                }
                else
                {
                    // Outside Bonza, Baghlava is 5 plus one per 200 levels, so LevelNumber 450
                    // gives 7; Bonza always gets 15.
                    baghlavaReward = Mathf.FloorToInt((float)GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber / 200) + 5;
                }
            }

            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
            {
                // Bonza coins are cut again after the 0.4 step: 8 becomes ceil(4.8) = 5.
                rewardCoin = Mathf.CeilToInt(rewardCoin * 0.6f);
            }
            addedCoin.text = "+" + rewardCoin;
            addedBaghlava.text = "+" + baghlavaReward;

            // Rewards are added to the player object here and persisted by the Save inside
            // FinishLevel.
            GameManager.instance.player.CoinCount += rewardCoin;

            GameManager.instance.player.BaghlavaCount += baghlavaReward;

            FinishLevel();

            // The wheel appears at numbers divisible by 4 but not by 8, such as 4, 12 and 20,
            // unless the number is a tutorial level; 8, 16 and 40 never show it.
            if (number % 4 == 0 && number % 8 != 0 && !TutorialScript.instance.tutorialLevelNumbers.Contains(number))
            {
                WheelOfChance.instance.CreatePrizeList(number - 1);
                WheelOfChance.instance.ShowWheel();
            }

            if (number % 20 == 0)
            {
                // Every twentieth level gets a season message formatted with GameManager's current
                // season name.
                seasonFinishText.gameObject.SetActive(true);
                seasonFinishText.text = Fa.faConvert(string.Format("تبریک!! فصل {0} تمام شد", GameManager.instance.currentSeasonName));
            }

            // Every multiple of 20 is also a multiple of 4, so this holds only for multiples of
            // 40. Number 40 shows the prize, while 20, which also got the wheel, shows the
            // character.
            if (number % 20 == 0 && (number % 4 != 0 || number % 8 == 0))
            {
                levelFinishCharacter.ShowPrize();
            }
            else
            {
                levelFinishCharacter.ShowCharacter();
            }


            // Stars are recounted from StarScripts and compared with the stored count. Any nonzero
            // difference is shown as +1 with a pulse that scales the icon to 2, then 0.5, then
            // 0.67, half a second each.
            int nowStarCount = StarScripts.totalStars();

            if (nowStarCount - GameManager.instance.player.StarCount == 0)
            {
                addedStar.text = string.Empty;
            }
            else
            {
                addedStar.text = "+1";
                starIcon.transform.DOScale(new Vector3(2, 2, 2), 0.5f).OnComplete(() =>
                {
                    starIcon.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).OnComplete(() =>
                    {
                        starIcon.transform.DOScale(new Vector3(0.67f, 0.67f, 0.67f), 0.5f);
                    });
                });
            }

            // Stored only after the comparison above; storing it earlier would make the difference
            // always zero.
            GameManager.instance.player.StarCount = nowStarCount;

            GameManager.instance.player.Save();

            int currentLevelNumber = 0;

            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                currentLevelNumber = CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber;
                // In cookie mode, dummy answers are reset at the end of each 20-level block.
                if (number % 20 == 0)
                {
                    CupDummyAnswer.instance.ResetLastLevelDummyAnswers();
                }
            }
            else
            {
                currentLevelNumber = GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber;
            }

            string gameMode = GameManager.instance.selectedMode.ToString();

            // The progression event uses the mode name plus _New and the raw LevelNumber padded to
            // six digits, so 42 becomes 000042, with the Baghlava total as score.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,
                gameMode + "_New", currentLevelNumber.ToString().PadLeft(6, '0'),
                GameManager.instance.player.BaghlavaCount);

            // Runs after the rewards, so the merge and its save happen only for a level finished
            // for the first time.
            CheckForDonutLevelsCombine();
        }

        else
        {
            // Replayed levels only show the character: no rewards, stars or analytics.
            levelFinishCharacter.ShowCharacter();
        }

        // Tutorial checks run for new and replayed levels alike.
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            TutorialScript.instance.CheckForTutorialLevelFinish(GeneralGameplayScripts.instance.levelScript.currentLevel);
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            TutorialScript.instance.CheckForTutorialCookieLevelFinish(CookieGameplayScripts.instance.levelScript.currentLevel);
        }

    }

    /// <summary>
    /// Applies only to Persian DonutMode_1. Finishing LevelNumber 369 appends every entry of the
    /// DonutMode2 Fa completed list to the DonutMode1 Fa list, empties the DonutMode2 Fa list and
    /// saves.
    /// </summary>
    void CheckForDonutLevelsCombine()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 && GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
        {
            if (GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber == 369)
            {
                GameManager.instance.player.DonutMode1FaCompletedLevels
                    .AddRange(GameManager.instance.player.DonutMode2FaCompletedLevels);


                GameManager.instance.player.DonutMode2FaCompletedLevels.Clear();

                GameManager.instance.player.Save();

            }

        }
    }

    /// <summary>
    /// Picks the completion list by mode and language and looks up the current LevelId. Any mode
    /// other than CookieMode, DonutMode_1 and DonutMode_2 falls through to the Bonza lists.
    /// </summary>
    bool PreviouslyPlayed()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.CookieModeFaCompletedLevels.Contains(
                CookieGameplayScripts.instance.levelScript.currentLevel.LevelId);
            }
            else
            {
                return GameManager.instance.player.CookieModeEnCompletedLevels.Contains(
                CookieGameplayScripts.instance.levelScript.currentLevel.LevelId);
            }


        }

        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.DonutMode1FaCompletedLevels.Contains(GeneralGameplayScripts.instance.
                    levelScript.currentLevel.LevelId);
            }

            else
            {
                return GameManager.instance.player.DonutMode1EnCompletedLevels.Contains(GeneralGameplayScripts.instance.
                levelScript.currentLevel.LevelId);
            }


        }

        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.DonutMode2FaCompletedLevels.Contains(GeneralGameplayScripts.instance.
                    levelScript.currentLevel.LevelId);
            }

            else
            {
                return GameManager.instance.player.DonutMode2EnCompletedLevels.Contains(GeneralGameplayScripts.instance.
                levelScript.currentLevel.LevelId);
            }


        }

        else
        {
            if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.BonzaModeFaCompletedLevels.Contains(GeneralGameplayScripts.instance.
                    levelScript.currentLevel.LevelId);
            }

            else
            {
                return GameManager.instance.player.BonzaModeEnCompletedLevels.Contains(GeneralGameplayScripts.instance.
                levelScript.currentLevel.LevelId);
            }


        }

    }

    /// <summary>
    /// Hands the current level to the active mode's level script, then saves and refreshes the
    /// shared UI. OnEnable calls it only for first-time finishes.
    /// </summary>
    void FinishLevel()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            CookieGameplayScripts.instance.levelScript.FinishLevel(CookieGameplayScripts.instance.levelScript.currentLevel);
        }

        else
            GeneralGameplayScripts.instance.levelScript.FinishLevel(GeneralGameplayScripts.instance.levelScript.currentLevel);

        GameManager.instance.player.Save();

        GameManager.instance.SetUiElements();
    }

    /// <summary>
    /// Adds twice the base reward on top of the coins already granted, three times the base in all:
    /// a base of 8 adds 16 and the label reads +24. The active mode's video button is then turned
    /// off.
    /// </summary>
    public void DoublePrize()
    {
        GameManager.instance.player.CoinCount += 2 * rewardCoin;
        GameManager.instance.player.Save();
        GameManager.instance.SetUiElements();

        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            SharedCookieScripts.instance.EnableVideoButton(false);
        }

        else
        {
            GeneralGameplayScripts.instance.EnableVideoButton(false);
        }




        // Tripled for the label only, since the coins were already added above.
        rewardCoin *= 3;
        addedCoin.text = "+" + rewardCoin;
    }

    public void AddPrizeToCoins()
    {
        // The int overload of Random.Range excludes its maximum, so basePrize is 15 to 22.
        var basePrize = UnityEngine.Random.Range(15, 23);

        // Scales with number: a base of 20 at number 200 gives floor(20 * 1.5) = 30.
        var prizeCoins = Mathf.FloorToInt(basePrize * (1 + ((float)number / 400)));

        // Only prizeCoins reach the player's total; rewardCoin, already counted, is extended just
        // for the label.
        rewardCoin = rewardCoin + prizeCoins;

        addedCoin.text = "+" + rewardCoin;

        GameManager.instance.player.CoinCount = GameManager.instance.player.CoinCount + prizeCoins;

        GameManager.instance.player.Save();
    }

    /// <summary>
    /// Only the next-level button is toggled.
    /// </summary>
    public void EnableButtons(bool isActive)
    {
        nextLevelButton.gameObject.SetActive(isActive);
    }

    public void ShowAd()
    {
        VideoAd_Scripts.TapsellManager.instance.ShowAd();
    }


}

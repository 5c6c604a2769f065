/*
 * Sells four in-game hints against the player's coin balance and carries them out on the shared
 * GeneralGameplayScripts board: reveal one letter, fill a whole unfound word, open word meanings,
 * or shuffle the unfixed donuts. Each hint checks the coins, with tutorial mode skipping both the
 * check and the charge, logs an analytics event, and then starts a coroutine or opens the mini
 * shop when coins fall short. The coroutines switch all hint buttons off while they run and back
 * on through EnableHintButtons. DiscoverOneWord reuses DiscoverOneLetter for each wrong slot of
 * the chosen word.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HintScript : MonoBehaviour
{
    public Button LetterHintButton;
    public Button WordHintButton;
    public Button MeaningHintButton;
    public Button ShuffleHintButton;
    public bool isTutorial;

    /// <summary>
    /// Once true, MeaningHint reopens the meaning panel without charging again.
    /// </summary>
    [HideInInspector]
    public bool isMeaningHintUsed;
    public static HintScript instance;

    /// <summary>
    /// Coin prices per hint; each is deducted only outside tutorial mode and only when the balance
    /// is at least the price, e.g. 30 coins buys exactly one letter hint and leaves 0.
    /// </summary>
    private int letterHintCost = 30;
    private int wordHintCost = 60;
    private int shuffleHintCost = 50;
    private int meaningHintCost = 90;


    public void Awake()
    {
        // Only the first Awake sets the static reference; a later HintScript leaves the existing
        // instance in place, so other scripts keep reaching the first one.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void LetterHint()
    {
        // The event name joins the selected mode with a fixed suffix, so each mode gets its own
        // event; here it is logged before the coin check, so it is sent even when the player then
        // gets the shop.
        var helpModeIndicator = GameManager.instance.selectedMode + "HelpUsed";
        var parameters = new Dictionary<string, object>
        {
            {"LevelId",GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber},
            {"HelpType","LetterHint"},
        };
        UnityEngine.Analytics.Analytics.CustomEvent(helpModeIndicator, parameters);

        StartCoroutine(LetterHintEnumerable());
    }

    public IEnumerator LetterHintEnumerable()
    {
        // Buttons go off before the coin check and come back after half a second in both branches,
        // so a second tap within that time does nothing.
        DisableHintButtons();
        if (GameManager.instance.player.CoinCount >= letterHintCost || isTutorial)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(letterHintCost);
            }
            GameManager.instance.PlayCookieRevealWordClip();
            // DiscoverOneLetter makes its swap call before its first yield, so the letter is
            // placed before the half-second wait below begins.
            StartCoroutine(DiscoverOneLetter());
        }
        else
        {
            QuickShopScript.instance.ShowMiniShopPopup();
        }
        yield return new WaitForSeconds(0.5f);

        EnableHintButtons();
    }

    /// <summary>
    /// selectedIndex is zero-based. With -1 a random unfixed donut is chosen; otherwise the given
    /// slot is filled as for a word hint.
    /// </summary>
    IEnumerator DiscoverOneLetter(int selectedIndex = -1)
    {
        int targetIndex;
        bool isLetterHint;
        if (selectedIndex != -1)
        {
            targetIndex = selectedIndex;
            isLetterHint = false;
        }
        else
        {
            // Draws list positions until one holds an unfixed donut.
            targetIndex = UnityEngine.Random.Range(0, GeneralGameplayScripts.instance.donutList.Count);
            isLetterHint = true;
            while (GeneralGameplayScripts.instance.donutList[targetIndex].Isfixed)
            {
                targetIndex = UnityEngine.Random.Range(0, GeneralGameplayScripts.instance.donutList.Count);
            }

        }
        // The wanted letter comes from charList at the same zero-based position, while the target
        // donut is looked up by its one-based Index: position 4 matches the donut with Index 5.
        var letterToFind = GeneralGameplayScripts.instance.charList[targetIndex];

        Donut targetDonut = GeneralGameplayScripts.instance.donutList.FirstOrDefault(d => d.Index == targetIndex + 1);
        var donutsWithLetter = GeneralGameplayScripts.instance.donutList.Where(d => d.text == letterToFind).ToList();
        // Moves the first unfixed donut carrying that letter into the target slot; donuts with the
        // same letter that are already fixed stay put, and if none is unfixed nothing moves.
        foreach (Donut donut in donutsWithLetter)
        {
            if (!donut.Isfixed)
            {
                // The two flags always take opposite values, telling SwapDonutPositions whether
                // this is a single-letter hint or one step of a word hint.
                GeneralGameplayScripts.instance.SwapDonutPositions(donut, targetDonut, isLetterHint, !isLetterHint, false);
                break;
            }
        }

        yield break;

    }

    public void WordHint()
    {
        if (GameManager.instance.player.CoinCount >= wordHintCost || isTutorial)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(wordHintCost);
            }

            GameManager.instance.PlayCookieRevealWordClip();
            var helpModeIndicator = GameManager.instance.selectedMode + "HelpUsed";
            var parameters = new Dictionary<string, object>
        {
            {"LevelId",GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber},
            {"HelpType","WordHint"},
        };
            UnityEngine.Analytics.Analytics.CustomEvent(helpModeIndicator, parameters);
            StartCoroutine(DiscoverOneWord());
        }
        else
        {
            QuickShopScript.instance.ShowMiniShopPopup();
        }

    }

    IEnumerator DiscoverOneWord()
    {
        DisableHintButtons();
        var foundWords = GeneralGameplayScripts.instance.foundWords;
        // Collects positions in answers of words not yet in foundWords; IndexOf returns the first
        // match, so a word listed twice contributes its first position twice.
        List<int> notFoundWordsIndex = new List<int>();
        foreach (var answer in GeneralGameplayScripts.instance.answers)
        {
            if (!foundWords.Contains(answer))
            {
                notFoundWordsIndex.Add(GeneralGameplayScripts.instance.answers.IndexOf(answer));
            }
        }

        int rand = UnityEngine.Random.Range(0, notFoundWordsIndex.Count);

        string randomWord = GeneralGameplayScripts.instance.answers[notFoundWordsIndex[rand]];
        var letterIndex = 0;
        // AnswersIndex holds, per answer, a comma-separated list of one-based donut Index values
        // in letter order, e.g. "3,7,12" for a three-letter word, so letterIndex walks randomWord
        // in step with the slots.
        var answerIndexes = GeneralGameplayScripts.instance.currentPattern.AnswersIndex[notFoundWordsIndex[rand]].Split(',').ToList();
        foreach (var answerIndex in answerIndexes)
        {
            var destinationDonut = GeneralGameplayScripts.instance.donutList.FirstOrDefault(d => d.Index == int.Parse(answerIndex));

            // A slot already showing the right letter is locked by marking it fixed, and a fixed
            // slot is skipped; in every branch letterIndex advances so later slots still pair with
            // their own letters.
            if (destinationDonut.text == randomWord[letterIndex].ToString() || destinationDonut.Isfixed)
            {
                destinationDonut.Isfixed = true;
                letterIndex++;
                continue;
            }
            else
            {
                // Index - 1 converts back to the zero-based position DiscoverOneLetter expects;
                // the half-second wait spaces the successive swaps.
                StartCoroutine(DiscoverOneLetter(destinationDonut.Index - 1));
                letterIndex++;
                yield return new WaitForSeconds(0.5f);
            }

        }
        // Once the word is done, every donut, fixed or not, is made draggable.
        foreach (var donut in GeneralGameplayScripts.instance.donutList)
        {
            donut.IsDragable = true;
        }
        EnableHintButtons();
    }


    public void MeaningHint()
    {
        // A meaning hint already bought reopens and refills the panel at no cost.
        if (isMeaningHintUsed)
        {
            DonutGameplayScripts.instance.meaningPanel.SetActive(true);
            DonutGameplayScripts.instance.FillMeaningBoxes();
            return;
        }

        if (GameManager.instance.player.CoinCount >= meaningHintCost || isTutorial)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(meaningHintCost);
            }

            GameManager.instance.PlayDonutHelpClip();
            var helpModeIndicator = GameManager.instance.selectedMode + "HelpUsed";
            var parameters = new Dictionary<string, object>
        {
            {"LevelId",GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber},
            {"HelpType","MeaningHint"},
        };
            UnityEngine.Analytics.Analytics.CustomEvent(helpModeIndicator, parameters);
            DonutGameplayScripts.instance.meaningPanel.SetActive(true);
            DonutGameplayScripts.instance.FillMeaningBoxes();
            // Set only after a paid or tutorial use, so a player sent to the shop can still buy it
            // later.
            isMeaningHintUsed = true;
        }
        else
        {
            QuickShopScript.instance.ShowMiniShopPopup();
        }
    }

    public void ShuffleHint()
    {
        if (GameManager.instance.player.CoinCount >= shuffleHintCost || isTutorial)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(shuffleHintCost);
            }

            GameManager.instance.PlayDonutHelpClip();
            var helpModeIndicator = GameManager.instance.selectedMode + "HelpUsed";
            var parameters = new Dictionary<string, object>
        {
            {"LevelId",GeneralGameplayScripts.instance.levelScript.currentLevel.LevelNumber},
            {"HelpType","ShuffleHint"},
        };
            UnityEngine.Analytics.Analytics.CustomEvent(helpModeIndicator, parameters);

            StartCoroutine(ShuffleLetters());
        }
        else
        {
            QuickShopScript.instance.ShowMiniShopPopup();
        }
    }
    IEnumerator ShuffleLetters()
    {
        DisableHintButtons();
        var notFixedDonuts = GeneralGameplayScripts.instance.donutList.Where(d => !d.Isfixed).ToList();
        // Pairs are drawn without replacement, so each donut moves at most once; 7 unfixed donuts
        // give 3 swaps with one left in place, and 0 or 1 donut gives no swap.
        var swapCounts = notFixedDonuts.Count / 2;
        for (int i = 0; i < swapCounts; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so passing Count lets any
            // remaining donut be drawn.
            int rand = UnityEngine.Random.Range(0, notFixedDonuts.Count);
            var firstDonut = notFixedDonuts[rand];
            notFixedDonuts.RemoveAt(rand);
            rand = UnityEngine.Random.Range(0, notFixedDonuts.Count);
            var secondDonut = notFixedDonuts[rand];
            notFixedDonuts.RemoveAt(rand);
            GeneralGameplayScripts.instance.SwapDonutPositions(firstDonut, secondDonut, false, false, false, true);
            // Each pair waits half a second before the next, so the swaps play one after another.
            yield return new WaitForSeconds(0.5f);
        }
        EnableHintButtons();

    }

    /// <summary>
    /// Lazily yields every position of searchstring in ascending order by restarting IndexOf just
    /// past the last hit; e.g. ["a","b","a"] with "a" yields 0 then 2, and no match yields nothing.
    /// </summary>
    public static IEnumerable<int> AllIndexesOf(List<string> list, string searchstring)
    {
        int minIndex = list.IndexOf(searchstring);
        while (minIndex != -1)
        {
            yield return minIndex;
            minIndex = list.IndexOf(searchstring, minIndex + 1);
        }
    }
    public void DisableHintButtons()
    {
        LetterHintButton.interactable = false;
        WordHintButton.interactable = false;
        ShuffleHintButton.interactable = false;
        MeaningHintButton.interactable = false;
    }

    public void EnableHintButtons()
    {
        // Buttons come back only while some donut is still unfixed; otherwise they keep their
        // state, which after DisableHintButtons means off.
        if (GeneralGameplayScripts.instance.donutList.Any(d => !d.Isfixed))
        {
            LetterHintButton.interactable = true;
            WordHintButton.interactable = true;
            ShuffleHintButton.interactable = true;
            MeaningHintButton.interactable = true;
        }
    }

    public void HideMeaningHint()
    {
        // Hides the whole button object, so interactable changes from EnableHintButtons do not
        // bring it back into view.
        MeaningHintButton.gameObject.SetActive(false);
    }
}

/*
 * Sells two helps for coins during an online round: ShowAnswerCount reveals how many answers of
 * the current level the player has found, and ShowHint highlights the letter cookies of one
 * unfound answer. Both check the balance first and skip the deduction in tutorial mode.
 * OnlineGameplayScripts reads and clears allFoundCookies and calls HighLightFoundCookies to
 * restore the highlights after a wrong word.
 */
using Assets.Scripts.Level_Scripts;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OnlineHelpScript : MonoBehaviour
{
    public static OnlineHelpScript instance;
    public GameObject lockImage;
    public Text answerCountText;
    [HideInInspector]
    public bool isTutorial;
    public Button answerCountButton;
    public Button hintButton;
    /// <summary>
    /// Costs in coins; the balance must reach them even in tutorial mode, where nothing is
    /// deducted.
    /// </summary>
    private int answerCountCost = 20;
    private int hintCost = 30;
    public List<CookieLetter> allFoundCookies = new List<CookieLetter>();
    [HideInInspector]
    public string wordToFind = string.Empty;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowAnswerCount()
    {
        if (GameManager.instance.player.CoinCount >= answerCountCost)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(answerCountCost);
            }
            answerCountButton.interactable = false;
            lockImage.SetActive(false);
            answerCountText.gameObject.SetActive(true);
            UpdateAnswerCount();
        }
    }

    /// <summary>
    /// Shows found/total for the current level, e.g. "2/5".
    /// </summary>
    public void UpdateAnswerCount()
    {
        answerCountText.text = string.Format("{0}/{1}", OnlineGameplayScripts.instance.playerAnswerCount[OnlineGameplayScripts.instance.levelIndex]
            ,OnlineGameplayScripts.instance.onlineLevelScript.currentLevels[OnlineGameplayScripts.instance.levelIndex].DummyAnswers.Count);
    }

    public void ShowHint()
    {
        if (GameManager.instance.player.CoinCount >= hintCost)
        {
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(hintCost);
            }
            allFoundCookies = new List<CookieLetter>();
            hintButton.interactable = false;
            foreach (var letter in LetterContainer.instance.allCookies)
            {
                letter.transform.localScale = LetterContainer.instance.initialCookieScale;
                letter.GetComponent<SpriteRenderer>().sprite = OnlineGameplayScripts.instance.normalCookieSprite;
            }
            // Candidates are the current level's answers the player has not found yet.
            List<string> notFoundAnswers = OnlineGameplayScripts.instance.onlineLevelScript.currentLevels[OnlineGameplayScripts.instance.levelIndex].DummyAnswers
                .Where(a => !OnlineGameplayScripts.instance.playerCorrectAnswers.Contains(a)).ToList();
            int randomIndex = 0;
            // An answer with the same letters as the last hint word is skipped; if every candidate
            // matches, no search runs and index 0 is used.
            bool looking = notFoundAnswers.Any(a => !CompareToLastWord(a));
            while (looking)
            {
                randomIndex = Random.Range(0, notFoundAnswers.Count);
                if (!CompareToLastWord(notFoundAnswers[randomIndex]))
                {
                    looking = false;
                }
            }
            wordToFind = notFoundAnswers[randomIndex];
            // Each letter takes the first cookie with that letter not yet chosen, so a word with a
            // repeated letter marks two different cookies.
            foreach (char letter in wordToFind)
            {
                var matchingCookie = LetterContainer.instance.allCookies.FirstOrDefault(c => c.Letter == letter && !allFoundCookies.Contains(c));
                allFoundCookies.Add(matchingCookie);
            }
            HighLightFoundCookies();
        }
    }

    /// <summary>
    /// True when both words hold the same letters in any order, e.g. "tea" and "eat".
    /// </summary>
    bool CompareToLastWord(string newWord)
    {
        return wordToFind.OrderBy(t => t).SequenceEqual(newWord.OrderBy(t => t));
    }

    /// <summary>
    /// The hint button is re-enabled inside the loop, so it is turned on only when there is at
    /// least one cookie to highlight.
    /// </summary>
    public void HighLightFoundCookies()
    {
        foreach (var letter in allFoundCookies)
        {
            letter.gameObject.GetComponent<SpriteRenderer>().sprite = OnlineGameplayScripts.instance.hintCookieSprite;
            hintButton.interactable = true;
        }
    }
}

/*
 * Sells hints and shuffles the letter cookies in the word game. A hint costs coins, except during
 * the tutorial, reveals the next hidden tile in sorted order, credits the word that tile belongs
 * to if all its tiles are now shown, and then asks CookieGameplayScripts whether the level is
 * finished. ResetHelp turns the buttons back on after a finish.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class CookieHelpScript : MonoBehaviour
{
    public static CookieHelpScript instance;

    private int letterIndex;
    private int answerIndex;
    /// <summary>
    /// Coins per hint; a player with fewer coins is sent to the mini shop instead.
    /// </summary>
    private int helpCost = 50;
    [HideInInspector]
    public bool isTutorial;
    public Button hintButton;
    public Button ShuffleButton;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public void GetHelp()
    {
        //if there's enough coin to buy help or it's tutorial, use it
        if (GameManager.instance.player.CoinCount >= helpCost || isTutorial)
        {
            //no need to deduct coins if it's tuorial
            if (!isTutorial)
            {
                GameManager.instance.DeductCoins(helpCost);
            }

            var event_name = "CookieHelpUsed";
            Dictionary<string, object> event_params = new Dictionary<string, object>()
                    {
                        {"LevelId", CookieGameplayScripts.instance.levelScript.currentLevel.LevelNumber}
                        
                    };

            Analytics.CustomEvent(event_name, event_params);

            // Takes the first undiscovered tile in sortedCookieTiles order, so hints fill the grid
            // in that order.
            CookieTile tile = TileManager.instance.sortedCookieTiles.FirstOrDefault(t => !t.isDiscovered);

            // Uses the first answer whose cell list contains the tile, then maps it to its word by
            // the same index in the parallel lists. Tile 4 with cells "3,4,5" picks that answer.
            string cellNumbers = CookieGameplayScripts.instance.levelScript.allAcceptableAnswersCellNumbers.FirstOrDefault(c => c.Split(',').Contains(tile.CellNumber.ToString()));
            string answer = CookieGameplayScripts.instance.levelScript.allAcceptableAnswers[CookieGameplayScripts.instance.levelScript.allAcceptableAnswersCellNumbers.IndexOf(cellNumbers)];
            tile.RevealLetter(false);
            GameManager.instance.PlayCookieRevealWordClip();

            CheckforWordCreation(cellNumbers, answer);

            CookieGameplayScripts.instance.CheckForLevelFinish();

        }
        else
        {
            QuickShopScript.instance.ShowMiniShopPopup();
        }
    }

    /// <summary>
    /// Credits the answer only when every one of its cells is discovered, so typing it later counts
    /// as a duplicate; CreateBravo gets the count from before the word is added.
    /// </summary>
    private void CheckforWordCreation(string cellNumbers, string answer)
    {
        int discoveredCount = 0;
        string[] cellNumbersArray = cellNumbers.Split(',');

        foreach (var num in cellNumbersArray)
        {
            if (TileManager.instance.allTiles.FirstOrDefault(t => t.CellNumber == int.Parse(num)).isDiscovered)
            {
                discoveredCount++;
            }
        }
        if (cellNumbers.Split(',').Length == discoveredCount)
        {
            GameManager.instance.PlayWordFoundClip();
            BravoScript.instance.CreateBravo(CookieGameplayScripts.instance.playerCorrectAnswers.Count);
            CookieGameplayScripts.instance.playerCorrectAnswers.Add(answer);
        }
    }

    public void ShuffleCookies()
    {
        GameManager.instance.PlayCookieShuffleClip();
        foreach (CookieLetter letter in LetterContainer.instance.allCookies)
        {
            // Each cookie moves to the container's center in 0.3 s, and PlaceLetters runs on each
            // cookie's completion, once per cookie.
            letter.transform.DOMove(LetterContainer.instance.transform.position, 0.3f).OnComplete(() =>
            { LetterContainer.instance.PlaceLetters(CookieGameplayScripts.instance.levelScript.currentLevel); });
        }
    }

    /// <summary>
    /// Turns the hint and shuffle buttons back on after CheckForLevelFinish disabled the hint
    /// button.
    /// </summary>
    public void ResetHelp()
    {
        letterIndex = 0;
        answerIndex = 0;
        hintButton.interactable = true;
        ShuffleButton.interactable = true;
    }
}

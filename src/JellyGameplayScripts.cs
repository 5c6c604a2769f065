/*
 * Runs a round: loads a random level into JellyContainer, rebuilds the word from each column's
 * active tile after every drag, and marks those tiles correct on a match. Once every tile in every
 * column has been marked, the next random level loads after a short pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class JellyGameplayScripts : MonoBehaviour
{
    public static JellyGameplayScripts instance;
    [HideInInspector]
    public string currentWord;
    public Text wordText;
    public Text levelNumberText;
    [HideInInspector]
    public JellyLevel currentLevel;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        LoadRandomLevel();
    }

    public void CheckCurrentWord()
    {
        // The word is rebuilt from scratch each time, one active tile per column in allColumns
        // order.
        currentWord = string.Empty;
        foreach (JellyColumn column in JellyContainer.instance.allColumns)
        {
            currentWord += column.activeTile.Text;
        }

        wordText.text = Fa.faConvert(currentWord);

        // A word in either the key or the dummy answers counts, and marks all the active tiles as
        // correct.
        if (currentLevel.KeyAnswers.Contains(currentWord) || currentLevel.DummyAnswers.Contains(currentWord))
        {
            foreach (JellyColumn column in JellyContainer.instance.allColumns)
            {
                column.activeTile.IsCorrect = true;
            }

            StartCoroutine(CheckForLevelFinish());
        }
    }

    IEnumerator CheckForLevelFinish()
    {
        // The level counts as finished only when every tile in every column has been marked, not
        // just the active ones.
        bool finished = true;
        foreach (JellyColumn column in JellyContainer.instance.allColumns)
        {
            foreach (JellyTile tile in column.allTiles)
            {
                if (!tile.IsCorrect)
                {
                    finished = false;
                }
            }
        }

        if (finished)
        {
            yield return new WaitForSeconds(1.5f);
            LoadRandomLevel();
        }
    }

    public void LoadRandomLevel()
    {
        // The int overload excludes the upper bound, so the index is 0 to 98 and the loaded list
        // needs at least 99 levels.
        int randomLevelIndex = UnityEngine.Random.Range(0, 99);
        wordText.text = string.Empty;
        levelNumberText.text = Fa.faConvert(string.Format("مرحله شماره {0} ", randomLevelIndex));
        currentLevel = GameManager.instance.LoadJellyLevels()[randomLevelIndex];
        JellyContainer.instance.CreateColumns(currentLevel);
    }
}

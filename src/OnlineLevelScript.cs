/*
 * Draws two different levels at random for a round, retrying a pick until it is not already
 * chosen. After each pick it refreshes the answer list, the answer logs and the opponent level on
 * the other singletons, so after the second pass they cover both levels.
 */
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class OnlineLevelScript
{
    public List<CookieLevel> currentLevels;

    public void LoadRandomLevel(List<CookieLevel> allselectedModeLevels)
    {
        currentLevels = new List<CookieLevel>();
        for (int i = 0; i < 2; i++)
        {
            bool looking = true;
            while (looking)
            {
                int randomLevelIndex = Random.Range(0, allselectedModeLevels.Count);
                if (!currentLevels.Contains(allselectedModeLevels[randomLevelIndex]))
                {
                    currentLevels.Add(allselectedModeLevels[randomLevelIndex]);
                    Debug.Log("Level Index: " + randomLevelIndex);
                    looking = false;
                }
            }
            OnlineGameplayScripts.instance.GetAllAnswers();
            OnlineGameplayScripts.instance.CreateOnlineLog();
            OpponentScript.instance.SetInitialOpponentLevel();
        }
    }
}

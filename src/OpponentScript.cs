/*
 * Simulates a computer opponent in a timed match. A timer runs while play is unpaused and drives
 * two things: periodic difficulty changes and repeated attempts to claim an answer. Each
 * difficulty level is a row of allOpponents, and opponentIndex selects the row.
 * SetInitialOpponentLevel picks the starting row. FixedUpdate adjusts the row from the score gap
 * and starts CalculateOpponentAction, which writes answers and score into the shared
 * OnlineGameplayScripts state. isCalculating keeps at most one attempt running at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OpponentScript : MonoBehaviour
{
    public static OpponentScript instance;
    [HideInInspector]
    public int opponentIndex;
    [HideInInspector]
    public int initialOpponentIndex;

    /// <summary>
    /// Rows must stay ordered from easiest to hardest, because the score-gap adjustments move one
    /// row up or down. The third value is compared against a uniform roll, so 0.1 scores on about
    /// one attempt in ten.
    /// </summary>
    public List<List<float>> allOpponents = new List<List<float>>()
    {
        // each index has minRandomTime | maxRandomTime | scoreChance
        new List<float> { 2, 4, 0.1f},
        new List<float> { 2, 4, 0.14f},
        new List<float> { 2, 4, 0.17f},
        new List<float> { 2, 4, 0.20f},
        new List<float> { 2, 4, 0.27f},
        new List<float> { 2, 4, 0.33f},
        new List<float> { 2, 4, 0.40f},
        new List<float> { 2, 4, 0.47f},
        new List<float> { 2, 4, 0.53f},
        new List<float> { 2, 4, 0.60f},
        new List<float> { 2, 4, 0.67f},
        new List<float> { 2, 4, 0.73f},
        new List<float> { 2, 4, 0.80f},
    };
    [HideInInspector]
    public float timer;

    /// <summary>
    /// Attempts stop once timer passes this many seconds, which matches the starting countdown in
    /// TimerScript.
    /// </summary>
    float totalTime = 120;
    [HideInInspector]
    List<float> opponentParams = new List<float>();
    [HideInInspector]
    public bool isCalculating;
    [HideInInspector]
    public List<string> opponentAnswers = new List<string>();
    [HideInInspector]
    public bool isManualOpponentLevel;
    [HideInInspector]
    public int manualOpponentLevel;
    public Text opponentLevelText;
    public int lastPeriodIndex;
    public void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void Update()
    {
        if (!OnlineGameplayScripts.instance.isPause)
            timer += Time.deltaTime;
    }

    public void FixedUpdate()
    {
        // Periods are ten seconds long and lastPeriodIndex starts at 0, so the first check happens
        // at timer 10. With player 100, opponent 120 meets the 1.2 rule and lowers the level,
        // while opponent 80 meets the 0.8 rule and raises it. When both scores are 0, the first
        // rule holds and the level drops.
        int currentPeriod = Mathf.FloorToInt(timer / 10);
        if (currentPeriod > lastPeriodIndex)
        {
            lastPeriodIndex = currentPeriod;
            if (OnlineGameplayScripts.instance.playerScore * 1.2f <= OnlineGameplayScripts.instance.opponentScore)
            {
                DecreaseOpponentIndex();
            }
            else if (OnlineGameplayScripts.instance.playerScore * 0.8f >= OnlineGameplayScripts.instance.opponentScore)
            {
                IncreaseOpponentIndex();
            }
        }

        opponentLevelText.text = opponentIndex.ToString();
        // This is refreshed every step, so the coroutine reads it after its wait and rolls with
        // the level current at that moment.
        opponentParams = GetOpponent(opponentIndex);
        // The timer > 1 guard delays the first attempt by a second. No attempt starts once
        // opponentAnswers holds totalAnswerCount entries.
        if (!isCalculating && opponentAnswers.Count < OnlineGameplayScripts.instance.totalAnswerCount && timer <= totalTime && !OnlineGameplayScripts.instance.isPause && timer > 1)
        {
            isCalculating = true;
            StartCoroutine(CalculateOpponentAction());
        }
    }

    void IncreaseOpponentIndex()
    {
        // The level may rise at most three rows above the starting row and never past the last
        // row. For example, a start at 9 stops at 12.
        if (opponentIndex + 1 <= initialOpponentIndex + 3)
        {
            opponentIndex++;
            if (opponentIndex > allOpponents.Count - 1)
                opponentIndex = allOpponents.Count - 1;
        }
    }

    void DecreaseOpponentIndex()
    {
        // The level may fall at most three rows below the starting row and never below 0.
        if (opponentIndex - 1 >= initialOpponentIndex - 3)
        {
            opponentIndex--;
            if (opponentIndex < 0)
                opponentIndex = 0;
        }
    }
    List<float> GetOpponent(int index)
    {
        return allOpponents[index];
    }

    IEnumerator CalculateOpponentAction()
    {   
        // Answers the opponent already claimed are excluded, so each answer is scored by the
        // opponent at most once.
        List<string> remainingAnswers = OnlineGameplayScripts.instance.allAnswers.Where(a => !opponentAnswers.Contains(a)).ToList();
        
        if (remainingAnswers != null && remainingAnswers.Count > 0)
        {
            float randTime = Random.Range(opponentParams[0], opponentParams[1]);
            Debug.Log("Random Time: " + randTime);
            yield return new WaitForSeconds(randTime);
            // A pause during the wait skips this answer; the next attempt starts once play resumes.
            if (!OnlineGameplayScripts.instance.isPause)
            {
                float randChance = Random.Range(0f, 1f);
                Debug.Log("Score Chance: " + opponentParams[2]);
                // Time limit and pause are checked again because the wait may have run past the
                // end of the match.
                if (randChance < opponentParams[2] && timer <= totalTime && !OnlineGameplayScripts.instance.isPause)
                {
                    int randIndex = Random.Range(0, remainingAnswers.Count);
                    string selectedAnswer = remainingAnswers[randIndex];
                    opponentAnswers.Add(selectedAnswer);
                    OnlineGameplayScripts.instance.opponentScore += OnlineGameplayScripts.instance.CalculateScore(selectedAnswer);
                    OnlineGameplayScripts.instance.opponentScoreText.text = OnlineGameplayScripts.instance.opponentScore.ToString();
                    StartCoroutine(OnlineGameplayScripts.instance.UpdateScoreBar());
                }
            }
            isCalculating = false;
        }
    }

    public void SetInitialOpponentLevel()
    {
        if (isManualOpponentLevel)
        {
            opponentIndex = manualOpponentLevel;
        }
        else
        {
            OnlineGameplayScripts.instance.GetLatestOnlineRecords();
            var records = OnlineGameplayScripts.instance.latestOnlineRecords;
            // The four record counts are weighted 40, 30, 20 and 10. Counts 3, 1, 0, 2 give 120 +
            // 30 + 0 + 20 = 170, which selects row 6.
            int playerRecords = 40 * records[0] + 30 * records[1] + 20 * records[2] + 10 * records[3];
            if (playerRecords > 180)
            {
                opponentIndex = 9;
            }
            else if (playerRecords > 120)
            {
                opponentIndex = 6;
            }
            else if (playerRecords > 90)
            {
                opponentIndex = 3;
            }
            else
            {
                opponentIndex = 0;
            }
        }
        // This fixes the centre of the three-row window used by IncreaseOpponentIndex and
        // DecreaseOpponentIndex.
        initialOpponentIndex = opponentIndex;
    }
}

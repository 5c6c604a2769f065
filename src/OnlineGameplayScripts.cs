/*
 * Runs a word round against an opponent handled by OpponentScript. Start loads saved records and
 * the level pool, then shows character selection while the game stays paused. StartPlaying draws
 * two levels through onlineLevelScript and unpauses. Each word built by UpdateCurrentWord is
 * judged by CheckForCorrectAnswer, which scores it, logs it under levelIndex and animates the
 * picked cookies. Much of the round's state lives on other singletons (OpponentScript,
 * OnlineHelpScript, LineRendererCookie, LetterContainer, TimerScript), which ResetGame and
 * ReplayOnlineGame clear field by field; past results are kept as a JSON list of ints in
 * ObscuredPrefs.
 */
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OnlineGameplayScripts : MonoBehaviour
{
    [HideInInspector]
    public static OnlineGameplayScripts instance;
    [HideInInspector]
    public List<CookieLevel> allOnlineLevels;
    public Text currentWordText;
    public Text playerScoreText;
    public Text opponentScoreText;
    /// <summary>
    /// Raw word from UpdateCurrentWord; CheckForCorrectAnswer compares this value, not the
    /// converted text shown on screen.
    /// </summary>
    private string word;
    [HideInInspector]
    public int playerScore;
    [HideInInspector]
    public int opponentScore;
    public int levelIndex;
    public GameObject playerScoreBar;
    public Sprite normalCookieSprite;
    public Sprite correctCookieSprite;
    public Sprite wrongCookieSprite;
    public Sprite hintCookieSprite;
    public Text txtCoinCount;
    public SpriteRenderer plate;
    [HideInInspector]
    public List<string> playerCorrectAnswers = new List<string>();
    [HideInInspector]
    public List<string> allAnswers = new List<string>();
    [HideInInspector]
    public int[] playerAnswerCount;
    [HideInInspector]
    public int totalAnswerCount;
    [HideInInspector]
    public bool isPause;
    [HideInInspector]
    public List<CookieLevelLog> levelLogs;
    public GameObject testOptions;
    public Text testOptionsAutoLevel;
    /// <summary>
    /// Seconds since the last reset; each answer log stores it with two decimals, e.g. 12.345 is
    /// written as "12.35".
    /// </summary>
    private float timer;
    public OnlineLevelScript onlineLevelScript = new OnlineLevelScript();

    [HideInInspector]
    public List<int> onlineRecords;
    [HideInInspector]
    public List<int> latestOnlineRecords;

    // Use this for initialization
    void Start()
    {
        if(instance == null)
        {
            instance = this;
        }
        // Records are loaded before anything else so onlineRecords is never null when
        // SaveOnlineRecords appends to it.
        GetOnlineRecords();
        allOnlineLevels = GameManager.instance.LoadOnlineLevels();
        OnlineMenuManager.instance.TurnOnMenu();
        OnlineMenuManager.instance.GoToCharacterSelectMenu();
        isPause = true;
    }

    /// <summary>
    /// A negative opLevel lets OpponentScript choose its own level; zero or more fixes it.
    /// LoadRandomLevel also rebuilds the answer list, the logs and the opponent level before the
    /// letters for levelIndex are placed.
    /// </summary>
    public void StartPlaying(int opLevel)
    {
        testOptions.SetActive(false);
        if(opLevel >= 0)
        {
            OpponentScript.instance.isManualOpponentLevel = true;
            OpponentScript.instance.manualOpponentLevel = opLevel;
        }
        else
        {
            OpponentScript.instance.isManualOpponentLevel = false;
        }
        onlineLevelScript.LoadRandomLevel(allOnlineLevels);
        playerAnswerCount = new int[2];
        LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
        SetUiElements();
        isPause = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!instance.isPause)
        {
            // Unscaled time, so this keeps counting even if Time.timeScale is changed; a reset or
            // replay starts it again from zero.
            timer += Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// totalAnswerCount counts every answer of both levels, duplicates included, while allAnswers
    /// keeps each word once; levels with 3 and 4 answers sharing one word give 7 and 6 entries.
    /// </summary>
    public void GetAllAnswers()
    {
        totalAnswerCount = 0;
        allAnswers = new List<string>();
        foreach (CookieLevel level in instance.onlineLevelScript.currentLevels)
        {
            totalAnswerCount += level.DummyAnswers.Count;
            foreach(string answer in level.DummyAnswers)
            {
                allAnswers.Add(answer);
            }
        }
        allAnswers = new List<string>(allAnswers.Distinct());
    }

    /// <summary>
    /// A word found in either current level counts, but it is logged and counted under levelIndex.
    /// If the word was already credited, the loop falls through with the hint sprite and the word
    /// goes down the wrong path, logged as incorrect. The hint button is disabled here and turned
    /// back on by CheckForRemainingAnswers once the animations finish.
    /// </summary>
    public bool CheckForCorrectAnswer()
    {
        Sprite sprite = wrongCookieSprite;
        OnlineHelpScript.instance.hintButton.interactable = false;
        CookieAnswerLog answerLog = new CookieAnswerLog();
        answerLog.UserAnswer = word;
        answerLog.AnswerTime = timer.ToString("0.00");
        foreach (CookieLevel level in instance.onlineLevelScript.currentLevels)
        {
            if (level.DummyAnswers.Contains(word))
            {
                sprite = hintCookieSprite;

                if (!playerCorrectAnswers.Contains(word))
                {
                    answerLog.IsCorrect = true;
                    levelLogs[levelIndex].CookieAnswerLogs.Add(answerLog);
                    // Found-cookie highlights of an earlier hint are dropped after a correct
                    // answer.
                    OnlineHelpScript.instance.allFoundCookies.Clear();
                    playerScore += CalculateScore(word);
                    playerScoreText.text = playerScore.ToString();
                    StartCoroutine(UpdateScoreBar());
                    playerCorrectAnswers.Add(word);
                    playerAnswerCount[levelIndex]++;
                    // Each picked cookie grows, shrinks back and resets its sprite;
                    // CheckForRemainingAnswers runs once per cookie when its tween ends.
                    foreach (var cookie in LineRendererCookie.instance.pickedObjects)
                    {
                        cookie.GetComponent<SpriteRenderer>().sprite = correctCookieSprite;
                        cookie.transform.DOScale(LetterContainer.instance.hugeCookieScale, 0.4f).OnComplete(() =>
                        {
                            cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.3f).OnComplete(() =>
                            {
                                cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                                CheckForRemainingAnswers();
                            });
                        });
                    }

                    // Cookies outside the answer go back to normal size and sprite right away.
                    foreach (var letter in LetterContainer.instance.allCookies)
                    {
                        if (!LineRendererCookie.instance.pickedObjects.Contains(letter.gameObject))
                        {
                            letter.transform.localScale = LetterContainer.instance.initialCookieScale;
                            letter.GetComponent<SpriteRenderer>().sprite = instance.normalCookieSprite;
                        }
                    }
                    currentWordText.text = string.Empty;
                    OnlineHelpScript.instance.UpdateAnswerCount();

                    return true;
                }
            }
        }
        // Reached when the word is in no level or was already found; the sprite is
        // wrongCookieSprite in the first case and hintCookieSprite in the second.
        answerLog.IsCorrect = false;
        levelLogs[levelIndex].CookieAnswerLogs.Add(answerLog);
        foreach (var cookie in LineRendererCookie.instance.pickedObjects)
        {
            cookie.GetComponent<SpriteRenderer>().sprite = sprite;
            // A short tilt, then five left–right swings, then back to upright and normal scale;
            // after that the hint highlights are restored.
            cookie.transform.DORotate(new Vector3(0f, 0f, -4f), 0.02f).OnComplete(() =>
            {
                var shakeItSequance = DOTween.Sequence();
                shakeItSequance.Append(cookie.transform.DORotate(new Vector3(0f, 0f, 8.0f), 0.04f))
                .Append(cookie.transform.DORotate(new Vector3(0f, 0f, -8.0f), 0.04f))
                .SetLoops(5).OnComplete(() =>
                {
                    cookie.transform.DORotate(new Vector3(0f, 0f, 0f), 0.04f);
                    cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                    {
                        cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                        CheckForRemainingAnswers();
                        OnlineHelpScript.instance.HighLightFoundCookies();
                    });
                });
            });
        }
        currentWordText.text = string.Empty;
        return false;
    }

    /// <summary>
    /// The hint button is enabled only while the current level still has answers the player has not
    /// found; e.g. 4 of 5 found enables it, 5 of 5 disables it.
    /// </summary>
    private void CheckForRemainingAnswers()
    {
        if(playerAnswerCount[levelIndex] < onlineLevelScript.currentLevels[levelIndex].DummyAnswers.Count)
        {
            OnlineHelpScript.instance.hintButton.interactable = true;
        }
        else
        {
            OnlineHelpScript.instance.hintButton.interactable = false;
        }
    }

    /// <summary>
    /// The bar fill is the player's share of both scores, e.g. 40 against 60 gives 0.4. The plate
    /// colour is then picked from the score ratio; with the opponent at 50, a score of 70 or more
    /// meets the first branch, 60 the second, 30 or less the third, 40 the fourth, and anything
    /// between 41 and 59 keeps the white default.
    /// </summary>
    public IEnumerator UpdateScoreBar()
    {
        float currentFillAmount = playerScoreBar.GetComponent<Image>().fillAmount;
        float newFillAmount = (float)playerScore / (playerScore + opponentScore);
        var diff = newFillAmount - currentFillAmount;
        // Five steps 0.05 s apart; the last step sets the whole gap, so the bar ends at
        // newFillAmount.
        for (int i = 0; i < 5; i++)
        {
            playerScoreBar.GetComponent<Image>().fillAmount = currentFillAmount + ((i + 1) * (diff/5));
            yield return new WaitForSeconds(0.05f);
        }
        Color myColor;
        ColorUtility.TryParseHtmlString("#FFFFFFFF", out myColor);
        if (playerScore >= opponentScore * 1.4f)
        {
            ColorUtility.TryParseHtmlString("#48F875FF", out myColor);
        }
        else if (playerScore >= opponentScore * 1.2f)
        {
            ColorUtility.TryParseHtmlString("#8DFFABFF", out myColor);
        }
        else if(playerScore <= opponentScore * 0.6f)
        {
            ColorUtility.TryParseHtmlString("#FF5656FF", out myColor);
        }
        else if (playerScore <= opponentScore * 0.8f)
        {
            ColorUtility.TryParseHtmlString("#FF9797FF", out myColor);
        }
        plate.DOColor(myColor, 1f);
    }

    public int CalculateScore(string word)
    {
        // Score is (length + 3) × length, e.g. 3 letters gives 18, 5 letters gives 40.
        return (word.Length + 3) * word.Length;
    }

    /// <summary>
    /// The stored word keeps the raw characters; only the displayed text goes through faConvert.
    /// </summary>
    public void UpdateCurrentWord(List<char> charList)
    {
        word = string.Empty;
        foreach(var letter in charList)
        {
            word += letter;
        }
        currentWordText.text = word.faConvert();
    }

    /// <summary>
    /// Wraps around, so with two levels, moving on from index 1 returns to 0; hint highlights are
    /// cleared because they belong to the level being left.
    /// </summary>
    public void NextCookieLevel()
    {
        OnlineHelpScript.instance.allFoundCookies.Clear();
        levelIndex++;
        if (levelIndex >= onlineLevelScript.currentLevels.Count)
        {
            levelIndex = 0;
        }
        LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
        OnlineHelpScript.instance.UpdateAnswerCount();
        CheckForRemainingAnswers();
    }

    /// <summary>
    /// Mirror of NextCookieLevel: moving back from 0 goes to the last level.
    /// </summary>
    public void PreviousCookieLevel()
    {
        OnlineHelpScript.instance.allFoundCookies.Clear();
        levelIndex--;
        if (levelIndex < 0)
        {
            levelIndex = onlineLevelScript.currentLevels.Count - 1;
        }
        LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
        OnlineHelpScript.instance.UpdateAnswerCount();
        CheckForRemainingAnswers();
    }

    public void SetUiElements()
    {
        txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
    }

    /// <summary>
    /// Clears scores, logs, timers, helps, opponent state and dragging, but keeps the current
    /// levels and does not unpause; the test options are shown again so a new round can be started
    /// through StartPlaying.
    /// </summary>
    public void ResetGame()
    {
        OpponentScript.instance.isManualOpponentLevel = false;
        playerAnswerCount = new int[2];
        playerCorrectAnswers = new List<string>();
        // CreateOnlineLog builds from the levels already in onlineLevelScript.currentLevels, since
        // none are drawn here.
        CreateOnlineLog();
        playerScore = 0;
        playerScoreText.text = "0";
        opponentScore = 0;
        opponentScoreText.text = "0";
        playerScoreBar.GetComponent<Image>().fillAmount = .5f;
        levelIndex = 0;
        timer = 0;
        TimerScript.instance.finishPopup.SetActive(false);
        TimerScript.instance.timer = 120f;
        testOptions.SetActive(true);
        OpponentScript.instance.SetInitialOpponentLevel();
        // Read here, before opponentIndex is set to 0 further down, so the label shows the value
        // SetInitialOpponentLevel left.
        testOptionsAutoLevel.text = (OpponentScript.instance.opponentIndex + 1).ToString();
        OnlineHelpScript.instance.lockImage.SetActive(true);
        OnlineHelpScript.instance.answerCountText.gameObject.SetActive(false);
        OnlineHelpScript.instance.answerCountButton.interactable = true;
        OnlineHelpScript.instance.hintButton.interactable = true;
        OnlineHelpScript.instance.allFoundCookies = new List<CookieLetter>();
        OnlineHelpScript.instance.wordToFind = string.Empty;
        OpponentScript.instance.timer = 0;
        OpponentScript.instance.opponentAnswers = new List<string>();
        OpponentScript.instance.isCalculating = false;
        OpponentScript.instance.opponentIndex = 0;
        OpponentScript.instance.lastPeriodIndex = 0;
        LineRendererCookie.instance.pickedObjects.Clear();
        LineRendererCookie.instance.LineRenderer.Reset();
        LineRendererCookie.instance.isDragStarted = false;
        LineRendererCookie.instance.archivedVertices.Clear();
        LineRendererCookie.instance.EnableDrag();
        Color myColor;
        ColorUtility.TryParseHtmlString("#FFFFFFFF", out myColor);
        plate.color = myColor;
    }

    /// <summary>
    /// Same clearing as ResetGame, but it draws two new levels, places the letters and unpauses at
    /// once without showing the test options.
    /// </summary>
    public void ReplayOnlineGame()
    {
        onlineLevelScript.LoadRandomLevel(allOnlineLevels);
        playerAnswerCount = new int[2];
        playerCorrectAnswers = new List<string>();
        CreateOnlineLog();
        playerScore = 0;
        playerScoreText.text = "0";
        opponentScore = 0;
        opponentScoreText.text = "0";
        playerScoreBar.GetComponent<Image>().fillAmount = .5f;
        levelIndex = 0;
        timer = 0;
        TimerScript.instance.finishPopup.SetActive(false);
        TimerScript.instance.timer = 120f;
        OnlineHelpScript.instance.lockImage.SetActive(true);
        OnlineHelpScript.instance.answerCountText.gameObject.SetActive(false);
        OnlineHelpScript.instance.answerCountButton.interactable = true;
        OnlineHelpScript.instance.hintButton.interactable = true;
        OnlineHelpScript.instance.allFoundCookies = new List<CookieLetter>();
        OnlineHelpScript.instance.wordToFind = string.Empty;
        OpponentScript.instance.timer = 0;
        OpponentScript.instance.opponentAnswers = new List<string>();
        OpponentScript.instance.isCalculating = false;
        OpponentScript.instance.opponentIndex = 0;
        OpponentScript.instance.lastPeriodIndex = 0;
        LetterContainer.instance.PlaceLetters(onlineLevelScript.currentLevels[levelIndex]);
        LineRendererCookie.instance.pickedObjects.Clear();
        LineRendererCookie.instance.LineRenderer.Reset();
        LineRendererCookie.instance.isDragStarted = false;
        LineRendererCookie.instance.archivedVertices.Clear();
        LineRendererCookie.instance.EnableDrag();
        SetUiElements();
        isPause = false;
        Color myColor;
        ColorUtility.TryParseHtmlString("#FFFFFFFF", out myColor);
        plate.color = myColor;
    }

    /// <summary>
    /// Dragging is turned off before the asynchronous load of the MainMenu scene starts; the
    /// coroutine runs on this component.
    /// </summary>
    public void BackToMainMenu()
    {
        LineRendererCookie.instance.DisableDrag();
        StartCoroutine(LoadScene("MainMenu"));
    }

    public IEnumerator LoadScene(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// One empty log per current level, tagged with the player's user name; called again on every
    /// reset so answers never carry over between rounds.
    /// </summary>
    public void CreateOnlineLog()
    {
        levelLogs = new List<CookieLevelLog>();
        foreach(var level in onlineLevelScript.currentLevels)
        {
            var levelLog = new CookieLevelLog()
            {
                LevelId = level.LevelId,
                LevelNumber = level.LevelNumber,
                Username = GameManager.instance.player.UserName,
                CookieAnswerLogs = new List<CookieAnswerLog>()
            };
            levelLogs.Add(levelLog);
        }
    }

    /// <summary>
    /// Records are stored as a JSON array of ints under the OnlineRecords key; a missing or empty
    /// value starts an empty list.
    /// </summary>
    public void GetOnlineRecords()
    {
        var records = ObscuredPrefs.GetString(EnumHelpers.PlayerPrefsPrefixes.OnlineRecords.ToString());
        if (!string.IsNullOrEmpty(records))
        {
            onlineRecords = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(records);
        }
        else
        {
            onlineRecords = new List<int>();
        }
    }

    /// <summary>
    /// Returns the last four records, newest first, padded with zeros: [10,20,30,40,50] gives
    /// [50,40,30,20], and [5,7] gives [7,5,0,0].
    /// </summary>
    public void GetLatestOnlineRecords()
    {
        if (onlineRecords.Count >= 4)
        {
            latestOnlineRecords = onlineRecords.Skip(onlineRecords.Count - 4).Take(4).ToList();
        }
        else
        {
            latestOnlineRecords = onlineRecords.ToList();
        }
        latestOnlineRecords.Reverse();
        for (int i = latestOnlineRecords.Count; i < 4; i++)
        {
            latestOnlineRecords.Add(0);
        }
    }

    /// <summary>
    /// Appends the result and writes the whole list back, so the stored value grows by one entry
    /// per call.
    /// </summary>
    public void SaveOnlineRecords(int record)
    {
        onlineRecords.Add(record);
        ObscuredPrefs.SetString(EnumHelpers.PlayerPrefsPrefixes.OnlineRecords.ToString(),
            Newtonsoft.Json.JsonConvert.SerializeObject(onlineRecords));
    }
}

/*
 * Runs one level of the word game: it loads the level chosen on the level-select screen, turns
 * each word the player traces over the letter cookies into a result, reveals tiles on the grid and
 * decides when the level is finished. Start picks the level list and completed-level list for the
 * player's mode language, loads the saved list of paid key words, then loads the level and checks
 * for a finish. UpdateCurrentWord builds the traced word that CheckForCorrectAnswer later grades,
 * logging each try to levelLog, so CreateCookieLog must run before any answer is graded. Found
 * letters are kept in the static savedDiscovered string and mirrored to PlayerPrefs.
 */
using Assets.Scripts.Level_Scripts;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text;

public class CookieGameplayScripts : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set by the first Awake only, so other scripts can reach this component through
    /// CookieGameplayScripts.instance.
    /// </summary>
    [HideInInspector]
    public static CookieGameplayScripts instance;
    [HideInInspector]
    public int totalNumberOfLevels;
    public GameObject levelfinishPanel;
    [HideInInspector]
    public CookieLevelScript levelScript;
    public List<CookieLevel> allCookieLevels { get; set; }

    /// <summary>
    /// Ids of the levels already completed in the current mode language; passed to
    /// CookieLevelScript.LoadLevel.
    /// </summary>
    private List<string> completedLevelsId;
    /// <summary>
    /// Raw characters of the traced word; graded against the level's answers in
    /// CheckForCorrectAnswer.
    /// </summary>
    private string word;
    public Text currentWordText;
    [HideInInspector]
    public CookieLevelLog levelLog;
    public Sprite normalCookieSprite;
    public Sprite correctCookieSprite;
    public Sprite wrongCookieSprite;
    public Sprite hintCookieSprite;
    public Sprite dummyAnswerCookieSprite;
    /// <summary>
    /// Seconds since this component started, in unscaled time, so a time scale of zero does not
    /// stop it; written into each answer log.
    /// </summary>
    private float timer;
    public Text txtCoinCount;
    /// <summary>
    /// Key words that have already paid coins, loaded from and saved to ObscuredPrefs so they pay
    /// only once.
    /// </summary>
    public List<string> usedKeyAnswers;
    [HideInInspector]
    public List<string> playerCorrectAnswers = new List<string>();
    [HideInInspector]
    public List<string> playerDummyAnswers = new List<string>();
    public AudioSource audioSource;
    public AudioClip dayClip;
    public AudioClip nightClip;
    /// <summary>
    /// Comma-separated cell numbers of discovered tiles, such as "3,7,12", shared as a static and
    /// mirrored in PlayerPrefs.
    /// </summary>
    public static string savedDiscovered;
    public GameObject levelSelect;
    /// <summary>
    /// True for two seconds after the first Escape press; a second press inside that window leaves
    /// for the main menu.
    /// </summary>
    private bool quitTrigger;

    #endregion

    /// <summary>
    /// A later copy leaves the existing instance in place instead of replacing it.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
        {
            allCookieLevels = GameManager.instance.allCookieFaLevels;
        }
        else
        {
            allCookieLevels = GameManager.instance.LoadCookieLevels();
        }
        // The level list above and the completed-levels list below both follow the player's
        // mode language.
        GameManager.instance.selectedLang = GameManager.instance.player.CookieModeLang;
        totalNumberOfLevels = allCookieLevels.Count;
        GetUsedKeyAnswers();
        levelScript = new CookieLevelScript();

        // Fa picks the Fa completed list; any other language uses the En list.
        completedLevelsId = GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.player.CookieModeFaCompletedLevels : GameManager.instance.player.CookieModeEnCompletedLevels;

        LoadLevel();
        SetMusic();
        CheckForLevelFinish();

    }
    public void LoadLevel()
    {
        // selectedLevelNumber counts from 1, so level 1 loads index 0 of allCookieLevels.
        levelScript.LoadLevel(LevelSelectManager.instance.selectedLevelNumber - 1, allCookieLevels, completedLevelsId);
    }

    private void SetMusic()
    {
        DateTime dt = DateTime.Now;
        // Night runs from 19:00 to 05:59; at 18:30 the hour is 18, which is not above 18, so the
        // day clip plays.
        if ((dt.Hour > 18) || (dt.Hour < 6))
            audioSource.clip = nightClip;
        else
            audioSource.clip = dayClip;

        audioSource.Play();
    }
    private void Update()
    {
        // incrementing timer for every single level
        timer += Time.unscaledDeltaTime;

        // The first press shows a toast and arms quitTrigger; only a second press within two
        // seconds leaves the scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quitTrigger)
            {
                BackToMainMenu();
            }
            else
            {
                AndroidDialogAndToastBinding.instance.toastLong("برای بازگشت بار دیگر دکمه back را بزنید");
                quitTrigger = true;
                StartCoroutine(TriggerQuit());
            }
        }
    }

    public IEnumerator TriggerQuit()
    {
        yield return new WaitForSeconds(2f);
        quitTrigger = false;
    }

    /// <summary>
    /// The 1.5 second wait lets the firework run before ResetHelp turns the hint and shuffle
    /// buttons back on and the finish panel appears.
    /// </summary>
    private IEnumerator ShowLevelFinishPopup()
    {
        ParticleScripts.instance.SimulateParticle(ParticleScripts.particleNames.fireworkOrange);
        yield return new WaitForSeconds(1.5f);
        CookieHelpScript.instance.ResetHelp();
        GameManager.instance.PlayLevelFinishClip();
        levelfinishPanel.SetActive(true);
    }

    public void LoadNextLevel()
    {
        LevelFinishPopup.instance.gameObject.SetActive(false);
        // Tells the level-select screen to unlock its last level when it is shown again.
        levelSelect.GetComponent<LevelSelectManager>().unlockLastLevel = true;
        levelSelect.SetActive(true);
        TutorialScript.instance.tutorialPanel.SetActive(false);

    }

    public void SetUiElements()
    {
        txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
    }

    public void BackToMainMenu()
    {
        GameManager.instance.PlayTapClip();

        // While the tutorial state is "promptShop", backToLevelSelect is cleared before the main
        // menu loads.
        if (PlayerPrefs.GetString("tutorialstate") == "promptShop")
        {
            GameManager.instance.backToLevelSelect = false;
        }
        // Dragging is turned off before the async scene load so no new word can be traced while
        // the scene changes.
        LineRendererCookie.instance.DisableDrag();
        StartCoroutine(LoadScene("MainMenu"));
    }

    public IEnumerator LoadScene(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// Grades the traced word and returns true for a new correct answer or a dummy answer, false
    /// otherwise. In OnlineGameplay the online level list is used, in CookieMode only the current
    /// level; in any other scene the list is empty, so grading skips to the dummy check. The loop
    /// returns on the first new correct answer.
    /// </summary>
    public bool CheckForCorrectAnswer()
    {
        var currentLevels = new List<CookieLevel>();

        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
        {
            currentLevels = OnlineGameplayScripts.instance.onlineLevelScript.currentLevels;
        }
        else if (SceneManager.GetActiveScene().name == "CookieMode")
            currentLevels.Add(instance.levelScript.currentLevel);

        // Stays the wrong sprite unless the word is acceptable; then it becomes the hint sprite,
        // which marks an acceptable word already found when it reaches the shake at the end.
        Sprite answeredSprite = wrongCookieSprite;

        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
        {
            OnlineHelpScript.instance.hintButton.interactable = false;
        }

        CookieAnswerLog cookieAnswerLog = new CookieAnswerLog();
        cookieAnswerLog.UserAnswer = word;
        cookieAnswerLog.AnswerTime = timer.ToString("0.00");

        foreach (CookieLevel level in currentLevels)
        {
            if (levelScript.allAcceptableAnswers.Contains(word))
            {
                answeredSprite = hintCookieSprite;

                if (!playerCorrectAnswers.Contains(word))
                {
                    // Runs before the word is credited so the first level's hint hand stops as
                    // soon as a matching word is found.
                    CheckForLevel_1HintHandRemover();//removes hint hand of level one if the player untentionally solves its first stage of this level
                    GameManager.instance.PlayWordFoundClip();
                    BravoScript.instance.CreateBravo(playerCorrectAnswers.Count);
                    cookieAnswerLog.IsCorrect = true;

                    levelLog.CookieAnswerLogs.Add(cookieAnswerLog);

                    // allAcceptableAnswers and allAcceptableAnswersCellNumbers are parallel lists,
                    // so the same index gives the word's tile cells.
                    int answerIndex = levelScript.allAcceptableAnswers.FindIndex(a => a == word);
                    string answerCellNumbers = levelScript.allAcceptableAnswersCellNumbers[answerIndex];
                    bool isKeyAnswer = levelScript.currentLevel.KeyAnswers.Contains(word) && !usedKeyAnswers.Contains(word);
                    int keyAnswerAward = 0;
                    if (isKeyAnswer)
                    {
                        // Award is one and a half coins per letter, rounded down: 3 letters give 4
                        // coins, 4 give 6, 5 give 7.
                        keyAnswerAward = Mathf.FloorToInt(word.Length * 1.5f);
                    }
                    StartCoroutine(RevealWord(answerCellNumbers, isKeyAnswer, keyAnswerAward));
                    // Only a key word paid here is stored, so a word found as a plain answer
                    // still pays where it is a key word.
                    if (isKeyAnswer)
                        SaveUsedKeyAnswers(word);
                    // Adding the word here makes the same word count as a duplicate on the next
                    // try.
                    playerCorrectAnswers.Add(word);

                    foreach (var cookie in LineRendererCookie.instance.pickedObjects)
                    {
                        cookie.GetComponent<SpriteRenderer>().sprite = correctCookieSprite;
                        // Picked cookies grow to the huge scale in 0.3 s, shrink back in 0.2 s,
                        // and only then return to the normal sprite.
                        cookie.transform.DOScale(LetterContainer.instance.hugeCookieScale, 0.3f).OnComplete(() =>
                        {
                            cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                            {
                                cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                            });
                        });
                    }

                    // Cookies not in this word are reset at once so none keeps a size or sprite
                    // left from an earlier try.
                    foreach (CookieLetter cookie in LetterContainer.instance.allCookies)
                    {
                        if (!LineRendererCookie.instance.pickedObjects.Contains(cookie.gameObject))
                        {
                            cookie.transform.localScale = LetterContainer.instance.initialCookieScale;
                            cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                        }
                    }
					

                    currentWordText.text = string.Empty;
                    currentWordText.enabled = false;
                    currentWordText.enabled = true;

                    CheckForLevelFinish();
                    return true;
                }
            }
        }

        // On the last level, dummy answers are counted and saved instead of only shaken.
        bool isLastLevel = GameManager.instance.IsLastLevel(levelScript.currentLevel.LevelNumber);//last level dummy answer handling

        bool isDummyAnswer = CheckForDummyAnswer(isLastLevel);

        if (isDummyAnswer && isLastLevel)//last level dummy answer
        {
            Sprite dummyAnsweredSprite;

            // A dummy word already found on the last level gets the hint sprite, the wrong-word
            // clip and CreateBravo(-1), and is not counted again.
            if (CupDummyAnswer.instance.lastLevelDummyAnswers.Contains(word))
            {
                dummyAnsweredSprite = hintCookieSprite;
                GameManager.instance.PlayCookieWrongWordClip();

                BravoScript.instance.CreateBravo(-1);
            }
            else
            {
                dummyAnsweredSprite = dummyAnswerCookieSprite;
                CupDummyAnswer.instance.AddToCounter();
                CupDummyAnswer.instance.SaveLastLevelDummyAnswers(word);
                GameManager.instance.PlayCookieDummyWordFoundClip();
                playerDummyAnswers.Add(word);
            }

            foreach (var cookie in LineRendererCookie.instance.pickedObjects)
            {
                cookie.GetComponent<SpriteRenderer>().sprite = dummyAnsweredSprite;
                // Shake: tilt to -4 degrees in 0.02 s, then five loops of +8 and -8 at 0.04 s each
                // (0.4 s), then back to 0 degrees and the start scale, and only then the normal
                // sprite.
                cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).OnComplete(() =>
                    {
                        var seq = DOTween.Sequence();
                        seq.Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f)).Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f))
                        .SetLoops(5).OnComplete(() =>
                        {
                            cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);
                            cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                            {
                                cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                            });
                        });
                    });
            }

            currentWordText.text = string.Empty;
            currentWordText.enabled = false;
            currentWordText.enabled = true;

            CheckForLevelFinish();
            return true;
        }

        // A dummy word on any other level is only shaken with the hint sprite: no sound, no log
        // entry, no counter.
        if (isDummyAnswer)
        {
            foreach (var cookie in LineRendererCookie.instance.pickedObjects)
            {
    
                cookie.GetComponent<SpriteRenderer>().sprite = hintCookieSprite;
                cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).OnComplete(() =>
                    {
                        var seq = DOTween.Sequence();
                        seq.Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f)).Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f))
                        .SetLoops(5).OnComplete(() =>
                        {
                            cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);
                            cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                            {
                                cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                            });
                        });
                    });
                

            }

            currentWordText.text = string.Empty;
            currentWordText.enabled = false;
            currentWordText.enabled = true;

            CheckForLevelFinish();
            return true;
        }

        // Only correct and wrong tries reach the log; both dummy paths return before this point.
        cookieAnswerLog.IsCorrect = false;
        levelLog.CookieAnswerLogs.Add(cookieAnswerLog);

        

        // An acceptable word reaching this point was already found, so it plays the duplicate clip
        // instead of the wrong clip.
        if (levelScript.allAcceptableAnswers.Contains(word))
        {
            GameManager.instance.PlayCookieDuplicateWordClip();
            BravoScript.instance.CreateBravo(-1);
        }
        else
        {
            GameManager.instance.PlayCookieWrongWordClip();
        }

        foreach (var cookie in LineRendererCookie.instance.pickedObjects)
        {
            cookie.GetComponent<SpriteRenderer>().sprite = answeredSprite;
            cookie.transform.DORotate(new Vector3(0, 0, -4), 0.02f).OnComplete(() =>
            {
                var seq = DOTween.Sequence();
                seq.Append(cookie.transform.DORotate(new Vector3(0, 0, 8), 0.04f)).Append(cookie.transform.DORotate(new Vector3(0, 0, -8), 0.04f))
                .SetLoops(5).OnComplete(() =>
                {
                    cookie.transform.DORotate(new Vector3(0, 0, 0), 0.04f);
                    cookie.transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f).OnComplete(() =>
                    {
                        cookie.GetComponent<SpriteRenderer>().sprite = normalCookieSprite;
                    });
                });
            });
        }       
            

        currentWordText.text = string.Empty;
        currentWordText.enabled = false;
        currentWordText.enabled = true;

        CheckForLevelFinish();
        return false;

    }

    /// <summary>
    /// A dummy needs more than two letters, must be listed in the level's DummyAnswers and must not
    /// also be an acceptable answer. The first time a dummy is found on the last level, a tutorial
    /// is shown once and the "firstTimeDummy" flag is saved so it never shows again.
    /// </summary>
    private bool CheckForDummyAnswer(bool isLastLevel)
    {
        if (word.Length > 2 && levelScript.currentLevel.DummyAnswers.Contains(word) && !levelScript.allAcceptableAnswers.Contains(word))
        {
            if (String.IsNullOrEmpty(PlayerPrefs.GetString("firstTimeDummy", String.Empty)) && isLastLevel)
            {
                TutorialScript.instance.ShowFirstTimeDummyAnswerTut();
                PlayerPrefs.SetString("firstTimeDummy", "done");
            }

            return true;

        }
        return false;
    }

    /// <summary>
    /// Applies only to level number 0 and to the two words listed; the tween with id "hintHand" is
    /// killed without being completed, then the hand is hidden.
    /// </summary>
    private void CheckForLevel_1HintHandRemover()
    {
        if (levelScript.currentLevel.LevelNumber == 0)
        {
            if (word == "کاخ" || word == "خاک")
            {
                DOTween.Kill("hintHand", false);
                TutorialScript.instance.HideHintHand();
            }
        }
    }

    /// <summary>
    /// cellNumbers is a comma-separated list, so "3,4,5" reveals the tiles with cell numbers 3, 4
    /// and 5. Coins for a key word are added one second after the reveal, counted up over 0.5 s.
    /// </summary>
    private IEnumerator RevealWord(string cellNumbers, bool isKeyAnswer, int award)
    {
        string[] cellsNumberArray = cellNumbers.Split(',');

        foreach (var cellNumberText in cellsNumberArray)
        {
            int cellNumber = int.Parse(cellNumberText);

            CookieTile tile = TileManager.instance.allTiles.FirstOrDefault(t => t.CellNumber == cellNumber);

            tile.RevealLetter(isKeyAnswer);
        }
        yield return new WaitForSeconds(1f);
        if (isKeyAnswer)
        {
            StartCoroutine(CoinBoxScript.instance.IncrementCoins(award, 0.5f));
        }
    }

    public void CheckForLevelFinish()
    {
        // True only when every tile on the grid is discovered.
        bool isFilled = TileManager.instance.allTiles.TrueForAll(t => t.isDiscovered);

        // The level also ends on the last level once every non-key tile is found, even with key
        // tiles still hidden.
        if ((TileManager.instance.allTiles.Where(t => !t.IsKeyLetter).ToList().TrueForAll(t => t.isDiscovered) && GameManager.instance.IsLastLevel(levelScript.currentLevel.LevelNumber)) || isFilled)
        {
            // The hint button stays off until ShowLevelFinishPopup calls ResetHelp.
            CookieHelpScript.instance.hintButton.interactable = false;
            StartCoroutine(ShowLevelFinishPopup());
        }

    }


    public void UpdateCurrentWord(List<char> charList)
    {
        word = string.Empty;

        foreach (var letter in charList)
        {
            word += letter;
        }
        // word keeps the raw characters for matching; only the displayed text goes through
        // Fa.faConvert.
        currentWordText.text = Fa.faConvert(word);
    }

    public void CreateCookieLog()
    {
        // Starts an empty answer log for the current level; CheckForCorrectAnswer adds to it, so
        // this must run before the first answer is graded.
        levelLog = new CookieLevelLog()
        {
            LevelId = levelScript.currentLevel.LevelId,
            LevelNumber = levelScript.currentLevel.LevelNumber,
            Username = GameManager.instance.player.UserName,
            CookieAnswerLogs = new List<CookieAnswerLog>(),
        };
    }

    /// <summary>
    /// A missing or empty "usedKeyAnswers" entry gives an empty list; it is one list for all levels
    /// and languages.
    /// </summary>
    private void GetUsedKeyAnswers()
    {
        string json = ObscuredPrefs.GetString("usedKeyAnswers");
        if (!string.IsNullOrEmpty(json))
            usedKeyAnswers = JsonConvert.DeserializeObject<List<string>>(json);
        else
            usedKeyAnswers = new List<string>();
    }
    /// <summary>
    /// The whole list is serialized again on each call, so the saved entry always matches memory.
    /// </summary>
    private void SaveUsedKeyAnswers(string keyAnswer)
    {
        usedKeyAnswers.Add(keyAnswer);
        var json = JsonConvert.SerializeObject(usedKeyAnswers);
        ObscuredPrefs.SetString("usedKeyAnswers", json);

    }

    /// <summary>
    /// savedDiscovered must be non-null here because Split is called on it. Starting from "",
    /// adding 7 gives "7"; adding 12 then gives "7,12"; adding 7 again changes nothing. Split of ""
    /// gives one empty entry, so the first number is never seen as a duplicate.
    /// </summary>
    public void AddToDiscveredLetters(int cellNumber)
    {
        if (!savedDiscovered.Split(',').Contains(cellNumber.ToString()))
        {
            if (String.IsNullOrEmpty(savedDiscovered))
            {
                savedDiscovered += cellNumber.ToString();
            }
            else
            {
                savedDiscovered = savedDiscovered + "," + cellNumber.ToString();
            }
            PlayerPrefs.SetString("savedDiscovered", savedDiscovered);
        }
    }

    /// <summary>
    /// "7,12" becomes [7, 12]; an empty or null string gives an empty list.
    /// </summary>
    public List<int> GetSavedDiscovered()
    {
        List<int> cellNumbers = new List<int>();

        if (!String.IsNullOrEmpty(savedDiscovered))
        {

            string[] cellNumberTexts = savedDiscovered.Split(',');

            foreach (var cellNumberText in cellNumberTexts)
            {
                cellNumbers.Add(Int32.Parse(cellNumberText));
            }
        }

        return cellNumbers;

    }

    /// <summary>
    /// Clears both the static copy and the saved PlayerPrefs value, so the next level starts with
    /// no discovered cells.
    /// </summary>
    public void ClearSavedDiscovered()
    {
        savedDiscovered = String.Empty;
        PlayerPrefs.SetString("savedDiscovered", String.Empty);
    }
}

/*
 * Runs one level of a letter-arrangement word puzzle: it builds draggable letter pieces on a grid
 * from the current pattern, checks the spelled words and animates the level's end.
 * PlaceFixedLetters, PlaceOtherLettersRandom, SortDonutList and PlaceArrows share the pieces in
 * donutList, whose Index values are 1-based grid-cell positions. Each swap tween, on completing,
 * calls CheckForCorrectWords. That check starts a coroutine that moves a word found in the wrong
 * group to its own cells and locks it. When every piece is locked, the level-finish sequence runs.
 * The same class also handles the back button, the rate popup and returning to the menu.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GeneralGameplayScripts : MonoBehaviour
{

    /// <summary>
    /// Static access point; Awake sets it only while it is still null, so the first instance to
    /// wake keeps it.
    /// </summary>
    [HideInInspector]
    public static GeneralGameplayScripts instance;

    public DonutGameplayScripts donutGameplayManager;
    public BonzaGameplayScripts bonzaGameplayManager;
    public CookieGameplayScripts cookieGameplayManager;

    public GameObject donutModeCharacter;
    public GameObject bonzaModeCharacter;
    public GameObject happyCharacterFace;

    public Text bonzaQuestion;

    public GameObject donutContainer;

    public GameObject bonzaContainer;

    public GameObject levelfinishPanel;

    public GameObject ratePanel;

    public InputField inputField;

    public List<Button> answerBoxes;

    public Text txtLevelNumber;

    public Text txtCoinCount;
    public List<Sprite> donutSprites;
    public Sprite donutSprite;

    public List<Sprite> BackgroundSprites;
    public SpriteRenderer background;
    /// <summary>
    /// Divisor for grid positions, set from the mode in SetGridCellCount: 96 for both donut modes
    /// and 9 otherwise.
    /// </summary>
    float gridCellCount;

    /// <summary>
    /// Pool of letters still available for non-fixed pieces. PlaceFixedLetters and
    /// GetRandomIncorrectLetter remove entries from it, so each pool entry is used at most once.
    /// </summary>
    [HideInInspector]
    public List<string> tempCharList;

    public Donut donut;

    public float thresholdDistance;
    /// <summary>
    /// Letters of the pre-placed pieces. It is reset by DestoryCurrentObjectsInScene and must be
    /// non-null before PlaceFixedLetters adds to it.
    /// </summary>
    List<string> fixedLetters;

    [HideInInspector]
    public List<string> foundWords;

    /// <summary>
    /// Cleared while CheckForCorrectWordPlacement relocates a word, so the swaps it triggers do not
    /// start further checks from AnimationCompleted.
    /// </summary>
    bool checkForCorrectAfterAnimation = true;

    [HideInInspector]
    public int totalNumberOfLevels;

    /// <summary>
    /// All pieces of the level. Methods such as PlaceArrows and CheckForCorrectWordPlacement index
    /// it as donutList[Index - 1], so it must stay sorted by Index.
    /// </summary>
    [HideInInspector]
    public List<Donut> donutList;

    [HideInInspector]
    public List<GameObject> arrowList;

    [HideInInspector]
    public Pattern currentPattern;

    /// <summary>
    /// Indexed in parallel with currentPattern.AnswersIndex: answers[k] is spelled by the cells
    /// listed in AnswersIndex[k].
    /// </summary>
    [HideInInspector]
    public List<string> answers;

    /// <summary>
    /// Correct letter per cell, zero-based, so the piece with Index n is correct when its text
    /// equals charList[n - 1].
    /// </summary>
    [HideInInspector]
    public List<string> charList;

    /// <summary>
    /// Zero-based cells whose pieces start out fixed; a null list or one containing -1 makes
    /// PlaceFixedLetters place nothing.
    /// </summary>
    [HideInInspector]
    public List<int> fixedLettersIndex;

    [HideInInspector]
    public LevelScript levelScript;
    /// <summary>
    /// donutLargeScale is the peak of the pulse tween and donutOriginalScale its end; Start sets
    /// the large scale by mode.
    /// </summary>
    public Vector3 donutOriginalScale;
    public Vector3 donutLargeScale;

    public Button videoButton;

    public GameObject levelSelect;
    private bool quitTrigger;


    /// <summary>
    /// Keeps the first instance as the singleton; a later copy does not replace it and is not
    /// destroyed here.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Prepares the shared state and turns on the manager for the selected mode. Both donut modes
    /// get 0.5 pulse scale. Bonza mode swaps the character, shows its question and uses 0.4. Any
    /// other mode activates no manager here.
    /// </summary>
    private void Start()
    {
        GameManager.instance.SetUiElements();
        levelScript = new LevelScript();
        SetGridCellCount();
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 || GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            donutGameplayManager.gameObject.SetActive(true);
            donutLargeScale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            bonzaGameplayManager.gameObject.SetActive(true);
            donutModeCharacter.SetActive(false);
            bonzaModeCharacter.SetActive(true);
            bonzaQuestion.gameObject.SetActive(true);
            donutLargeScale = new Vector3(0.4f, 0.4f, 0.4f);
        }


    }

    /// <summary>
    /// Back-button handling needs two presses. The first shows a toast and arms quitTrigger, and a
    /// second press within two seconds returns to the main menu.
    /// </summary>
    public void Update()
    {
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
                StartCoroutine(TriggerQuit());// Approves informing user of wanting to exit app 
            }
        }

    }

    /// <summary>
    /// Disarms the back-button press after two seconds, so a later single press only shows the
    /// toast again.
    /// </summary>
    public IEnumerator TriggerQuit()
    {
        yield return new WaitForSeconds(2f);
        quitTrigger = false;
    }
    void SetGridCellCount()
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 || GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            gridCellCount = 96;
        }
        else
        {
            gridCellCount = 9;
        }


    }

    /// <summary>
    /// Hides every answer box, then shows and fills the first answers.Count of them, so answerBoxes
    /// needs at least as many entries as there are answers.
    /// </summary>
    public void FillAnswerBoxes()
    {
        foreach (var item in answerBoxes)
        {
            item.gameObject.SetActive(false);
        }
        for (int i = 0; i < answers.Count; i++)
        {
            answerBoxes[i].gameObject.SetActive(true);
            answerBoxes[i].GetComponentInChildren<Vajeyab>().answer = levelScript.currentLevel.Answers[i];
            answerBoxes[i].GetComponentInChildren<Vajeyab>().SetText();
        }

    }

    /// <summary>
    /// Picks one sprite for the whole level; both placement methods apply it to each new piece when
    /// it is non-null.
    /// </summary>
    void RandomizeDonutSprite()
    {
        int index = Random.Range(0, donutSprites.Count);
        donutSprite = donutSprites[index];

    }
    void RandomizeBackground()
    {
        int index = Random.Range(0, BackgroundSprites.Count);
        background.sprite = BackgroundSprites[index];
    }

    /// <summary>
    /// Destroys the current pieces and arrows and gives donutList, fixedLetters and foundWords new
    /// empty lists. Those lists must exist before the placement methods add to them.
    /// </summary>
    public void DestoryCurrentObjectsInScene()
    {
        if (donutList != null)
        {
            foreach (var item in donutList)
            {
                Destroy(item.gameObject);
            }
        }
        if (arrowList != null)
        {
            foreach (var item in arrowList)
            {
                Destroy(item);
            }
        }

        donutList = new List<Donut>();
        fixedLetters = new List<string>();
        foundWords = new List<string>();
    }
    /// <summary>
    /// Creates a piece for every pattern cell not in fixedLettersIndex, filled with a random letter
    /// from the pool. It must run after PlaceFixedLetters, which removes the fixed letters from
    /// tempCharList first.
    /// </summary>
    public void PlaceOtherLettersRandom()
    {
        List<int> donutCellNumbers = currentPattern.DonutCellNumbers;
        // rect.x and rect.y of a centred rect are minus half the width and height, so doubling
        // their absolute values gives the full panel size.
        float panelWidth = Mathf.Abs(donutContainer.transform.GetComponent<RectTransform>().rect.x * 2);
        float panelHeight = Mathf.Abs(donutContainer.transform.GetComponent<RectTransform>().rect.y * 2);

        for (int i = 0; i < donutCellNumbers.Count; i++)
        {
            if (!fixedLettersIndex.Contains(i))
            {
                // Cell-to-position example in Bonza mode on a 900 by 900 panel with 9 cells per
                // row: cell 5 has column 5 and row -1. That gives x = 100 * 5 - 450 = 50 and y =
                // 100 * -1 + 450 = 350.
                Vector3 pos = new Vector3((panelWidth / gridCellCount) * GetColNum(donutCellNumbers[i]) - (panelWidth / 2), (panelHeight / gridCellCount) * GetRowNum(donutCellNumbers[i]) + (panelHeight / 2), -1);
                var donutObject = Instantiate(donut, pos, Quaternion.identity);
                if (donutSprite != null)
                {
                    donutObject.GetComponent<SpriteRenderer>().sprite = donutSprite;
                }
                donutObject.text = GetRandomIncorrectLetter(i);
                // Index is 1-based, while i is the zero-based cell in the pattern.
                donutObject.Index = i + 1;
                donutObject.Isfixed = false;
                donutObject.IsDragable = true;
                donutObject.transform.SetParent(GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode ? bonzaContainer.transform : donutContainer.transform, false);
                // FixedPosition is the home slot that SwapDonutPositions exchanges between pieces.
                donutObject.FixedPosition = donutObject.transform.position;
                donutList.Add(donutObject);
            }
        }

    }

    /// <summary>
    /// Creates the pre-placed pieces with their correct letters and marks them fixed. Each letter
    /// used is removed from tempCharList so random filling cannot reuse it.
    /// </summary>
    public void PlaceFixedLetters()
    {
        List<int> donutCellNumbers = currentPattern.DonutCellNumbers;
        float panelWidth = Mathf.Abs(donutContainer.transform.GetComponent<RectTransform>().rect.x * 2);
        float panelHeight = Mathf.Abs(donutContainer.transform.GetComponent<RectTransform>().rect.y * 2);
        // A null list or one containing -1 ends the method here, leaving no piece fixed at the
        // start.
        if (fixedLettersIndex == null || fixedLettersIndex.Contains(-1))
        {
            return;
        }
        foreach (var index in fixedLettersIndex)
        {
            Vector3 pos = new Vector3((panelWidth / gridCellCount) * GetColNum(donutCellNumbers[index]) - (panelWidth / 2), (panelHeight / gridCellCount) * GetRowNum(donutCellNumbers[index]) + (panelHeight / 2), -1);
            var donutObject = Instantiate(donut, pos, Quaternion.identity);
            if (donutSprite != null)
            {
                donutObject.GetComponent<SpriteRenderer>().sprite = donutSprite;
            }
            donutObject.text = charList[index];
            fixedLetters.Add(donutObject.text);
            tempCharList.Remove(donutObject.text);
            donutObject.Index = index + 1;
            donutObject.Isfixed = true;
            donutObject.IsDragable = true;
            donutObject.transform.SetParent(GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode ? bonzaContainer.transform : donutContainer.transform, false);
            donutObject.FixedPosition = donutObject.transform.position;
            donutList.Add(donutObject);
        }
    }

    /// <summary>
    /// Restores the order donutList[Index - 1] relies on after any Index has changed through a
    /// swap.
    /// </summary>
    public void SortDonutList()
    {
        donutList = donutList.OrderBy(d => d.Index).ToList();
    }

    /// <summary>
    /// Draws random letters from the pool until one differs from the cell's correct letter. It
    /// accepts a matching letter only when the pool has one entry or only one distinct letter. For
    /// example, with pool [A, B] and correct letter A, it retries until B comes up; with pool [A,
    /// A], the A is accepted. The chosen entry is removed from the pool.
    /// </summary>
    string GetRandomIncorrectLetter(int currentIndex)
    {
        bool retry = true;
        string letter = string.Empty;
        int letterIndex = 0;
        while (retry)
        {
            letterIndex = Random.Range(0, tempCharList.Count);
            letter = tempCharList[letterIndex];
            if (charList[currentIndex] != letter)
            {
                retry = false;
            }
            else if (tempCharList.Count == 1)
            {
                retry = false;
            }
            else if (tempCharList.Distinct().Count() == 1)
            {
                retry = false;
            }
        }
        tempCharList.RemoveAt(letterIndex);
        return letter;
    }


    /// <summary>
    /// Places an arrow between each pair of consecutive distinct cells in every answer group. The
    /// cells are read as zero-based positions in donutList, so the list must already be sorted by
    /// Index.
    /// </summary>
    public void PlaceArrows()
    {
        var arrow = Resources.Load<GameObject>("Prefabs/arrow");
        List<string> indexes = currentPattern.AnswersIndex;
        List<int> temp = new List<int>();
        foreach (var indexGroup in indexes)
        {
            // Groups are comma-separated 1-based cell numbers; subtracting 1 turns "1,2,3" into
            // positions 0, 1 and 2.
            temp = indexGroup.Split(',').Select(i => int.Parse(i) - 1).ToList();
            for (int i = 0; i < temp.Count; i++)
            {
                if (i != 0)
                {
                    if (temp[i] != temp[i - 1])
                    {
                        // The arrow sits at the midpoint of the two pieces, taken relative to the
                        // container. It is then parented with worldPositionStays false, so this
                        // vector acts as a local position.
                        Vector3 pos = new Vector3((donutList[temp[i]].transform.position.x + donutList[temp[i - 1]].transform.position.x) / 2 - donutContainer.transform.position.x, (donutList[temp[i]].transform.position.y + donutList[temp[i - 1]].transform.position.y) / 2 - donutContainer.transform.position.y, -0.9f);
                        Vector2 firstPosition = new Vector2(donutList[temp[i - 1]].transform.position.x, (donutList[temp[i - 1]].transform.position.y));
                        Vector2 secondPosition = new Vector2(donutList[temp[i]].transform.position.x, (donutList[temp[i]].transform.position.y));

                        // Atan only returns angles between -90 and 90 degrees, so the branches
                        // below shift by 90 based on whether the second piece lies right or left.
                        // A piece directly to the right gives 0 - 90 = -90, and one directly to
                        // the left gives 0 + 90 = 90.
                        float angle = Mathf.Atan((secondPosition.y - firstPosition.y) / (secondPosition.x - firstPosition.x)) * 180 / Mathf.PI;

                        if (secondPosition.x >= firstPosition.x && secondPosition.y >= firstPosition.y)
                        {
                            angle -= 90;
                        }

                        else if (secondPosition.x >= firstPosition.x && secondPosition.y <= firstPosition.y)
                        {
                            angle -= 90;
                        }

                        else if (secondPosition.x <= firstPosition.x && secondPosition.y >= firstPosition.y)
                        {
                            angle += 90;
                        }

                        else if (secondPosition.x <= firstPosition.x && secondPosition.y <= firstPosition.y)
                        {
                            angle += 90;
                        }

                        var arrowObject = Instantiate(arrow, pos, Quaternion.Euler(0, 0, angle));
                        arrowObject.transform.SetParent(donutContainer.transform, false);
                        arrowList.Add(arrowObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// In Bonza mode, columns are counted from the right with 9 cells per row: cell 1 gives 10 - 1
    /// = 9, cell 5 gives 5 and cell 9 gives 1. In donut modes, cell n gives n % 96 + 1.
    /// </summary>
    float GetColNum(int donutCellNumber)
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            if (donutCellNumber % gridCellCount == 0)
                return 1;
            else
            {
                return 10 - (donutCellNumber % gridCellCount);
            }
        }
        else
        {
            return donutCellNumber % gridCellCount + 1;
        }
    }

    /// <summary>
    /// Rows are negative so positions go down from the top edge. In Bonza mode, cells 1 to 9 give
    /// -1 and cell 10 gives -2, with multiples of 9 kept on the row they end. In donut modes, cell
    /// 5 gives -(0 + 1) = -1.
    /// </summary>
    float GetRowNum(int donutCellNumber)
    {
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            if (donutCellNumber % gridCellCount == 0)
            {
                return (Mathf.Floor(donutCellNumber / gridCellCount)) * -1;
            }
            else
            {
                return (Mathf.Floor(donutCellNumber / gridCellCount) + 1) * -1;
            }
        }
        else
        {
            return (Mathf.Floor(donutCellNumber / gridCellCount) + 1) * -1;
        }

    }

    /// <summary>
    /// Builds a string for each answer group from the pieces at its cells, found by Index. It
    /// reacts only to a word that is one of the answers and not yet in foundWords. The word may
    /// have been spelled in another answer's group; CheckForCorrectWordPlacement then moves it to
    /// its own cells.
    /// </summary>
    public void CheckForCorrectWords()
    {

        foreach (var indexGroup in currentPattern.AnswersIndex)
        {
            List<Donut> currentDonutGroup = new List<Donut>();
            string inputString = string.Empty;
            var indexes = indexGroup.Split(',');
            foreach (var item in indexes)
            {
                int index = int.Parse(item);
                var donut = donutList.FirstOrDefault(d => d.Index == index);
                inputString += donut.text;
                currentDonutGroup.Add(donut);

            }
            if (answers.Contains(inputString) && !foundWords.Contains(inputString))
            {
                foundWords.Add(inputString);
                GameManager.instance.PlayWordFoundClip();
                StartCoroutine(CheckForCorrectWordPlacement(inputString, indexGroup, currentDonutGroup));
                BravoScript.instance.CreateBravo(foundWords.Count - 1);
                StartCoroutine(HappyCharacter());
            }
        }

    }

    IEnumerator HappyCharacter()
    {
        happyCharacterFace.SetActive(true);
        yield return new WaitForSeconds(1);
        happyCharacterFace.SetActive(false);
    }

    IEnumerator LevelFinish()
    {
        foreach (var donut in donutList)
        {
            donut.transform.DOScale(donutLargeScale, 0.5f).OnComplete(() => donut.transform.DOScale(donutOriginalScale, 0.5f));
        }
        ParticleScripts.instance.SimulateParticle(ParticleScripts.particleNames.fireworkOrange);
        yield return new WaitForSeconds(2);
        GameManager.instance.PlayLevelFinishClip();
        levelfinishPanel.SetActive(true);
    }

    /// <summary>
    /// Locks a found word onto its own cells. If it was spelled in another group, each of its
    /// pieces is swapped into the word's cells. For example, with answers [AB, CD], groups ["1,2",
    /// "3,4"] and AB spelled in cells 3 and 4, the pieces from 3 and 4 move to 1 and 2.
    /// </summary>
    IEnumerator CheckForCorrectWordPlacement(string word, string answerIndexGroup, List<Donut> donutGroup)
    {
        checkForCorrectAfterAnimation = false;
        // This lookup relies on answers and AnswersIndex being parallel lists.
        int wordIndex = answers.IndexOf(word);
        int currentAnswerIndex = currentPattern.AnswersIndex.IndexOf(answerIndexGroup);
        List<int> correctIndexes = currentPattern.AnswersIndex[wordIndex].Split(',').Select(int.Parse).ToList();
        if (currentAnswerIndex != wordIndex)
        {
            int counter = 0;
            foreach (var correctIndex in correctIndexes)
            {
                var firstDonut = donutGroup[counter];
                // A free target cell is swapped with the group's piece, pausing half a second so
                // each move animates in turn.
                if (!donutList[correctIndex - 1].Isfixed)
                {
                    SwapDonutPositions(firstDonut, donutList[correctIndex - 1]);
                    yield return new WaitForSeconds(.5f);
                }
                else if (donutList[correctIndex - 1].Isfixed && !donutGroup.Contains(donutList[correctIndex - 1]))
                {
                    firstDonut.Isfixed = false;
                    int index = donutGroup.IndexOf(firstDonut);
                    donutGroup.Remove(firstDonut);
                    donutGroup.Insert(index, donutList[correctIndex - 1]);
                }
                SortDonutList();
                counter++;
            }
            // Checks again after the moves, since the relocation can complete or break other words
            // while automatic checks are switched off.
            CheckForCorrectWords();

        }
        checkForCorrectAfterAnimation = true;
        // Locks every piece now on the word's correct cells, which keeps EnableAllDrags from
        // making them draggable again.
        foreach (var donut in donutList.Where(d => correctIndexes.Contains(d.Index)).ToList())
        {
            donut.Isfixed = true;

        }
        foreach (var donut in donutGroup)
        {
            donut.transform.DOScale(donutLargeScale, 0.5f).OnComplete(() => donut.transform.DOScale(donutOriginalScale, 0.5f));

        }
        // Once every piece is locked, the level is complete: hints are disabled and the finish
        // sequence starts.
        if (donutList.TrueForAll(d => d.Isfixed))
        {
            HintScript.instance.DisableHintButtons();
            StartCoroutine(LevelFinish());
        }
    }

    /// <summary>
    /// Exchanges the home slots and Index values of two pieces and tweens both into place, then
    /// resorts donutList. The second piece moves to the first's old home. The first moves to where
    /// the second is now, and only that tween's completion runs AnimationCompleted, so each swap
    /// triggers one check. With the letter or word hint flags, the first piece is locked. With the
    /// shuffle flag, each piece is locked when its letter matches charList at its new Index.
    /// </summary>
    public void SwapDonutPositions(Donut firstDonut, Donut secondDonut, bool isLetterHint = false, bool isWordHint = false, bool isMeaningHint = false, bool isShuffleHint = false)
    {
        Vector3 secondDonutPosition = secondDonut.transform.position;
        MoveObject(secondDonut.gameObject, firstDonut.FixedPosition, .4f, AnimationStarted);
        Vector3 firstDonutFixedPosition = firstDonut.FixedPosition;
        int firstDonutIndex = firstDonut.Index;
        firstDonut.Index = secondDonut.Index;
        firstDonut.FixedPosition = secondDonut.FixedPosition;
        secondDonut.Index = firstDonutIndex;
        secondDonut.FixedPosition = firstDonutFixedPosition;
        if (isLetterHint || isWordHint)
        {
            firstDonut.Isfixed = true;
        }
        if (isShuffleHint)
        {
            if (charList[firstDonut.Index - 1] == firstDonut.text)
            {
                firstDonut.Isfixed = true;
            }
            if (charList[secondDonut.Index - 1] == secondDonut.text)
            {
                secondDonut.Isfixed = true;
            }
        }

        MoveObject(firstDonut.gameObject, secondDonutPosition, .4f, null, AnimationCompleted);

        SortDonutList();
    }

    /// <summary>
    /// Tweens the world position linearly over the duration; both callbacks are optional.
    /// </summary>
    public void MoveObject(GameObject objectToMove, Vector3 destinationPosition, float duration, TweenCallback onStartAction = null, TweenCallback onCompleteAction = null)
    {
        DOTween.To(() => objectToMove.transform.position, x => objectToMove.transform.position = x, destinationPosition, duration).SetEase(Ease.Linear).OnStart(onStartAction).OnComplete(onCompleteAction);
    }

    public void AnimationStarted()
    {

    }

    /// <summary>
    /// Runs the word check after a swap, unless a relocation in progress has cleared the flag.
    /// </summary>
    public void AnimationCompleted()
    {
        if (checkForCorrectAfterAnimation)
        {
            CheckForCorrectWords();
        }

    }

    public IEnumerator DelayFor(float duration)
    {
        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// Clears LevelFinishPopup.isReallyFinished before opening the same panel that LevelFinish
    /// shows.
    /// </summary>
    public void ShowAnswers()
    {
        LevelFinishPopup.isReallyFinished = false;
        levelfinishPanel.SetActive(true);
    }

    public void CloseFinishPanel()
    {
        levelfinishPanel.SetActive(false);

    }

    /// <summary>
    /// Calls OnDisable on the drag component of every piece except the current one, matched by
    /// Index.
    /// </summary>
    public void DisableAllOtherDrags(Donut currentDonut)
    {
        var drags = donutList.Where(d => d.Index != currentDonut.Index).Select(d => d.GetComponent<DonutDrag>()).ToList();
        foreach (var item in drags)
        {
            item.OnDisable();
        }
    }

    /// <summary>
    /// Re-enables dragging only for unlocked pieces, so locked pieces stay in place.
    /// </summary>
    public void EnableAllDrags()
    {
        var drags = donutList.Where(d => !d.Isfixed).Select(d => d.GetComponent<DonutDrag>()).ToList();
        foreach (var item in drags)
        {
            item.EnableDrag();
        }
    }

    /// <summary>
    /// When the stored tutorial state is "promptShop", GameManager.backToLevelSelect is cleared.
    /// Then every piece's drag is disabled and the main menu scene is loaded.
    /// </summary>
    public void BackToMainMenu()
    {
        GameManager.instance.PlayTapClip();
        if (PlayerPrefs.GetString("tutorialstate", string.Empty) == "promptShop")
        {
            GameManager.instance.backToLevelSelect = false;
        }
        var drags = donutList.Select(d => d.GetComponent<DonutDrag>()).ToList();
        foreach (var item in drags)
        {
            item.OnDisable();
        }
        StartCoroutine(LoadScene("MainMenu"));
    }


    #region CafeBazaar
    /// <summary>
    /// Yielding the async load keeps the coroutine running until the scene has loaded.
    /// </summary>
    public IEnumerator LoadScene(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);

    }
    #endregion

    public void SetUiElements()
    {
        txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
    }

    public void ShowRatePopup()
    {
        ratePanel.SetActive(true);
    }

    public void CloseRatePopup()
    {
        ratePanel.SetActive(false);
    }

    /// <summary>
    /// Opens a store details page through an Android intent restricted to one store package,
    /// launched from Unity's current activity. Afterwards a PlayerPrefs flag is set to "true".
    /// </summary>
    public void RateYes()
    {
        ratePanel.SetActive(false);
        #region CafeBazaar
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.zaldebex.legacy");
        intentObject.Call<AndroidJavaObject>("setData", uriObject);
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        #endregion
        PlayerPrefs.SetString("cafeBazaarComment", "true");
    }

    public void RateNo()
    {
        ratePanel.SetActive(false);
    }

    /// <summary>
    /// Hides the finish popup and tutorial panel, then opens level select with unlockLastLevel set.
    /// </summary>
    public void LoadNextLevel()
    {
        LevelFinishPopup.instance.gameObject.SetActive(false);
        levelSelect.GetComponent<LevelSelectManager>().unlockLastLevel = true;
        levelSelect.SetActive(true);
        TutorialScript.instance.tutorialPanel.SetActive(false);
    }

    /// <summary>
    /// Logs an "AdEnabled" analytics event only when enabling, then shows or hides the video
    /// button. Any exception is caught and ignored, so the caller never sees a failure.
    /// </summary>
    public void EnableVideoButton(bool isActive)
    {
        try
        {
            if (isActive)
            {
                Analytics.CustomEvent("AdEnabled");
            }
            videoButton.gameObject.SetActive(isActive);
        }
        catch (System.Exception)
        {

        }

    }
}

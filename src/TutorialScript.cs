/*
 * Runs the game's scripted tutorials: walkthroughs when a level loads or finishes, and a main-menu
 * tour whose progress is kept in PlayerPrefs. The public Check methods choose a walkthrough from
 * the level type and zero-based level number, or from the stored "tutorialstate" string, and call
 * one private Tut method. Each walkthrough is a chain of pages. ActivateCharacterTalk shows the
 * character and text and clears the invisible next button, the caller adds the listener for the
 * next page, and RemoveCharacterTalk hides everything. Buttons the player must press are cloned
 * into tutorialContainer and pointed at by the animated hint hand. All of the hand's tweens share
 * the id "hintHand", so ResetHintHand can stop them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Other scripts reach it through the static instance. The public Check methods and
/// ShowFirstTimeDummyAnswerTut start walkthroughs, and HideHintHand is exposed so callers can clear
/// the pointer.
/// </summary>
public class TutorialScript : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake sets it, so a later copy of this component leaves it pointing at the
    /// first one.
    /// </summary>
    public static TutorialScript instance;
    public GameObject tutorialPanel;
    /// <summary>
    /// Parent for every clone this script makes. Instantiate is always called with
    /// worldPositionStays true, so each clone keeps the on-screen position of the object it copies.
    /// </summary>
    public GameObject tutorialContainer;
    /// <summary>
    /// Animated pointer. HintHandClick reparents it under each target's parent, and every tween on
    /// it is tagged "hintHand".
    /// </summary>
    public GameObject hintHand;
    public Button playButton;
    private Button playButtonClone;
    public Button modeSelectButton_1;
    public Button modeSelectButton_2;
    /// <summary>
    /// Tapping it advances a walkthrough page. ActivateCharacterTalk and RemoveCharacterTalk both
    /// clear its listeners, so a page's listener has to be added after that page is shown.
    /// </summary>
    public Button invisibleNextButton;
    public Button nextLevelButton;
    /// <summary>
    /// Created on the first HintAtNextLevelButton call and reused by every later call.
    /// </summary>
    private Button nextLevelButtonClone;
    public GameObject coinResult;
    public GameObject baghlavaResult;
    public GameObject starResult;
    private GameObject coinResultClone;
    private GameObject baghlavaResultClone;
    private GameObject starResultClone;
    /// <summary>
    /// Rotation at Awake time. ResetHintHand restores it because HintHandClick may turn the hand
    /// around a target.
    /// </summary>
    private Quaternion handRotation;
    public GameObject Character;
    public Text BubbleText;
    public Button letterHintButton;
    public Button wordHintButton;
    public Button meaningHintButton;
    public Button shuffleHintButton;
    public Button shopButton;
    public Button productButton;
    public Button spiderButton;
    public Button leaderBoardButton;
    public Button homeButton;
    public GameObject leaderBoard;
    public GameObject progressBar;
    public GameObject progressFill;
    public GameObject progressPercent;
    public GameObject starCount;
    public GameObject totalStars;
    public GameObject modeLock;
    public GameObject cupDummy;
    public Button cookieHintButton;
    public Transform characterUpPosition;
    private Sequence mySequence;
    /// <summary>
    /// Captured in Awake so TutMenuShop can put the panel's colour back. The transparent copy keeps
    /// the same red, green and blue with alpha 0.
    /// </summary>
    private Color initialTutorialPanelColor;
    private Color transparentTutorialPanelColor;
    private Vector3 initialCharacterPosition;
    public List<int> tutorialLevelNumbers;
    /// <summary>
    /// Assigned by TutLoadCookieLevel_7 only after its first page is tapped past, and hidden again
    /// by TutFinishCookieLevel_7.
    /// </summary>
    private Button cookieHintClone;

    /// <summary>
    /// Stores the hand rotation, the panel colours and the character position before any
    /// walkthrough changes them.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        
        handRotation = hintHand.transform.rotation;
        initialTutorialPanelColor = tutorialPanel.GetComponent<Image>().color;
        transparentTutorialPanelColor = new Color(tutorialPanel.GetComponent<Image>().color.r,
            tutorialPanel.GetComponent<Image>().color.g, tutorialPanel.GetComponent<Image>().color.b, 0);
        initialCharacterPosition = Character.transform.localPosition;
        //these levels will have specific tutorial!
        tutorialLevelNumbers = new List<int>() {1, 2, 3, 21, 41, 37, 43, 45, 6, 10};
    }
    //each level type has a specific tutorial, these functions load them from their specific scripts
    public void CheckForTutorialLoadLevel(GeneralLevel currentLevel)
    {
        // Case labels are zero-based level numbers, one less than the method suffix; for example,
        // LevelNumber 20 runs TutLoadDonutLevel_21. Numbers without a case, and level types other
        // than the three tested, show no tutorial.
        if (currentLevel.LevelType == EnumHelpers.GameplayModes.DonutMode_1)
        {
            switch (currentLevel.LevelNumber)
            {
                case 0:
                    TutLoadDonutLevel_1();
                    break;
                case 1:
                    TutLoadDonutLevel_2();
                    break;
                case 2:
                    TutLoadDonutLevel_3();
                    break;
                case 3:
                    TutLoadDonutLevel_4();
                    break;
                case 5:
                    TutLoadDonutLevel_6();
                    break;
                case 42:
                    TutLoadDonutLevel_43();
                    break;
                case 20:
                    TutLoadDonutLevel_21();
                    break;
                case 40:
                    TutLoadDonutLevel_41();
                    break;
                case 36:
                    TutLoadDonutLevel_37();
                    break;
                case 44:
                    TutLoadDonutLevel_45();
                    break;
            }
        }
        else if (currentLevel.LevelType == EnumHelpers.GameplayModes.BonzaMode)
        {
            // Only the first level of BonzaMode and of DonutMode_2 has a load walkthrough.
            switch (currentLevel.LevelNumber)
            {
                case 0:
                    TutLoadBonzaLevel_1();
                    break;
                
            }
        }
        else if (currentLevel.LevelType == EnumHelpers.GameplayModes.DonutMode_2)
        {
            switch (currentLevel.LevelNumber)
            {
                case 0:
                    TutLoadDonut2Level_1();
                    break;
            }
        }
    }

    
    /// <summary>
    /// Cookie levels have their own type, so they are routed here rather than through
    /// CheckForTutorialLoadLevel. The numbering is the same zero-based scheme, so LevelNumber 9
    /// runs TutLoadCookieLevel_10.
    /// </summary>
    public void CheckForCookieTutorialLoadLevel(Assets.Scripts.Level_Scripts.CookieLevel currentLevel)
    {
        switch (currentLevel.LevelNumber)
            {
                case 0:
                    TutLoadCookieLevel_1();
                    break;
                case 44:
                    TutLoadCookieLevel_45();
                    break;
                case 6:
                    TutLoadCookieLevel_7();
                    break;
                case 9:
                    TutLoadCookieLevel_10();
                    break;
            }
        
    }

    //each level type has a specific finish tutorial, these functions load them from their specific scripts
    public void CheckForTutorialLevelFinish(GeneralLevel currentLevel)
    {
        // Same zero-based numbering as the load switch. Each isTutorial flag set by a load method
        // is cleared in its matching case here; for example, LevelNumber 36 sets it through
        // TutLoadDonutLevel_37 and clears it through TutFinishDonutLevel_37.
        if (currentLevel.LevelType == EnumHelpers.GameplayModes.DonutMode_1)
        {
            switch (currentLevel.LevelNumber)
            {
                //No specific finishtut!
                case 43:
                // Cases 43 and 45 fall through to a break, so levels 44 and 46 have no finish
                // tutorial.
                case 45:
                    break;
                // The drag animation started by TutLoadDonutLevel_1 is still looping at this
                // point. ActivateCharacterTalk does not hide the hand, so it is hidden here before
                // the results page appears.
                case 0:
                    HideHintHand();
                    TutFinishDonutLevel_1();
                    break;
                case 1:
                    TutFinishDonutLevel_2();
                    break;
                case 2:
                    TutFinishDonutLevel_3();
                    break;
                case 4:
                    TutFinishDonutLevel_5();
                    break;
                case 5:
                    TutFinishDonutLevel_6();
                    break;
                case 36:
                    TutFinishDonutLevel_37();
                    break;
                case 39:
                    TutFinishDonutLevel_40();
                    break;
                case 42:
                    TutFinishDonutLevel_43();
                    break;
                case 44:
                    TutFinishDonutLevel_45();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Cookie level 1 reuses the donut level 1 results page and next-level hint. Cookie level 7
    /// turns its free-hint flag back off.
    /// </summary>
    public void CheckForTutorialCookieLevelFinish(Assets.Scripts.Level_Scripts.CookieLevel currentLevel)
    {
        switch (currentLevel.LevelNumber)
            {
                case 0:
                    HideHintHand();
                    TutFinishDonutLevel_1();
                    break;
                case 6:
                    TutFinishCookieLevel_7();
                    break;
            }
    }
    
    // load tutorial locked Menu_Button_Behaviour
    public void CheckForTutorialMainMenu()
    {
        // GetString returns an empty string for an unset key, so a first launch gets the welcome
        // tour. "promptShop" is written by the level 3 finish, the cookie level 10 page and the
        // level 6 shop prompt. Any other value, such as "welcomeFinished" or "FinishedMenu", shows
        // nothing.
        switch (PlayerPrefs.GetString("tutorialstate"))
        {
            case "":
                TutMenuWelcome();
                break;
            case "promptShop":
                TutMenuShop();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Two pages. The second page's listener is added inside the first page's listener, after
    /// ActivateCharacterTalk has cleared the button, so each tap moves forward exactly one page.
    /// </summary>
    private void TutLoadCookieLevel_10()
    {
        string talk =
            "بعضی مراحل کلمات خیلی سختی دارن که با ستاره \nمشخص شدن، برای رد کردن مرحله لازم نیست حتما \nاین جواب ها رو پیدا کنی. اما اگه بتونی اون \nکلمات رو حدس بزنی جایزه خیلی خوبی میگیری";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            talk =
                "مثلا جواب سخت این مرحله کلمه 'دهر' هست";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
            // Moves the menu tour on to the shop, unless that tour was already marked finished.
            // This keeps a player who has completed it from being sent back.
            if (PlayerPrefs.GetString("tutorialstate")!="FinishedMenu" ) PlayerPrefs.SetString("tutorialstate", "promptShop");
        });
    }
    
    /// <summary>
    /// Undoes TutLoadCookieLevel_7: clears the free-hint flag, then hides the hint clone and the
    /// hand.
    /// </summary>
    private void TutFinishCookieLevel_7()
    {
        CookieHelpScript.instance.isTutorial = false;
        cookieHintClone.gameObject.SetActive(false);
        HideHintHand();
    }
    
    private void TutLoadCookieLevel_7()
    {
        // Set before the first page, so the flag stays on for the whole level until
        // TutFinishCookieLevel_7 clears it.
        CookieHelpScript.instance.isTutorial = true;
        string talk = "بعضی وقتا یه کمک کوچیک چیز بدی نیست\n استفاده از راهنمایی تو این مرحله رایگانه\nپس با خیال راحت ازش استفاده کن";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            cookieHintClone = Instantiate(cookieHintButton, tutorialContainer.transform, true);
            // The hand is placed against the original hint button, not the clone. Both sit at the
            // same world position because the clone kept it.
            HintHandClick(cookieHintButton.gameObject, 150, true, -40, 70);
            
            // Tapping the clone ends the step by hiding the hand, any open page and the clone
            // itself.
            cookieHintClone.onClick.AddListener(() =>
            {
                HideHintHand();
                RemoveCharacterTalk();
                cookieHintClone.gameObject.SetActive(false);
            });
        });
    }
    
    /// <summary>
    /// Two pages, chained in the same way as TutLoadCookieLevel_10.
    /// </summary>
    private void TutLoadCookieLevel_45()
    {
        string talk =
            "بعضی وقتا مثل این مرحله قسمت بالا به شکل جدول \nمتقاطع میشه. اینطوری وقتی یه جواب رو پیدا کنی  \nبا توجه به حروف مشترک راحتتر می تونی بقیه  \nجوابا رو حدس بزنی";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            talk =
                "حواست باشه همه جوابا از بالا به پایین و \nاز راست به چپ هستن. راستی یکی از جوابای \nاین مرحله 'کاتر' هستش";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
        });
    }

    private void TutLoadCookieLevel_1()
    {
        string talk =
            "توی این بخش، با حروفی که در اختیار\nداری باید کلمات معنادار بسازی";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            talk =
                "مثلا توی این مرحله همونطور که در \nقسمت بالا میبنی باید دو تا کلمه \nسه حرفی بسازی";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(() =>
            {
                RemoveCharacterTalk();
                // HintHandMove never activates the hand itself, so the hand is shown here, after
                // RemoveCharacterTalk has hidden it.
                hintHand.SetActive(true);
                // Each of the three letter values must match a cookie, because each result's
                // transform is read with no null check. The hand then traces from the first cookie
                // to the second and on to the third.
                var cookie1 = LetterContainer.instance.allCookies.FirstOrDefault(c => c.Letter == 1582);
                var cookie2 = LetterContainer.instance.allCookies.FirstOrDefault(c => c.Letter == 1575);
                var cookie3 = LetterContainer.instance.allCookies.FirstOrDefault(c => c.Letter == 1705);
                HintHandMove(cookie1.transform.position, cookie2.transform.position, cookie3.transform.position);
            });
        });
    }

    /// <summary>
    /// Single page, closed by the next tap.
    /// </summary>
    private void TutFinishDonutLevel_6()
    {
        string talk =
            "یه وقتایی ممکنه معنی بعضی جواب ها \nرو ندونی. اگه به اینترنت وصل باشی و \nروی هر جوابی بزنی، می تونی معنی و \nریشه کلمه رو ببینی";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
    }
    
    
    
    
    

    /// <summary>
    /// Calling RemoveCharacterTalk before ActivateCharacterTalk hides the panel and then shows it
    /// again. Both calls clear the next button, so the closing listener is added last.
    /// </summary>
    private void TutLoadDonut2Level_1()
    {
        string talk =
            "توی این بخش مثل بخش اول تمامی جواب ها \n4 حرفی هستن. اما حالت منظم قبل رو ندارن";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            talk =
                "از طرفی مثل بخش اول دیگه معنی کلمه هم ندارن. \nفقط جهت یادآوری حواست به جهت فلش ها باشه";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
        });
    }

    /// <summary>
    /// Three pages, each nested in the previous page's listener. The final tap runs
    /// RemoveCharacterTalk.
    /// </summary>
    private void TutLoadBonzaLevel_1()
    {
        string talk =
            "توی این بخش دیگه جواب ها الزاما 4 حرفی \nنیستن و تعداد حروف رو می تونی از سطر و \nستون تشخیص بدی";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            talk =
                "اما تمامی جواب ها وجه مشترکی دارند \nکه خودم اون بالا بهت سرنخ میدم";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(() =>
            {
                RemoveCharacterTalk();
                talk =
                    "جواب ها همگی از راست به چپ و \nاز بالا به پایین هستند";
                ActivateCharacterTalk(talk);
                invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
            });
        });
    }
    
    /// <summary>
    /// Shop tour, reached while "tutorialstate" is "promptShop". The player taps the shop clone and
    /// reads a page, taps a product clone for 100 free coins, taps the spider, reads a page, then
    /// taps a home clone. Each step's listener is nested inside the previous one, so the steps can
    /// only happen in that order.
    /// </summary>
    private void TutMenuShop()
    {
        Button shopButtonClone = Instantiate(shopButton, tutorialContainer.transform, true);
        tutorialPanel.SetActive(true);
        // The hand is rotated 150 degrees about the shop clone and pushed out by a quarter of its
        // scaled width, then shifted by (-40, 160).
        HintHandClick(shopButtonClone.gameObject, 150, true, -40, 160);
        shopButtonClone.onClick.AddListener(() =>
        {
            shopButtonClone.gameObject.SetActive(false);
            string talk =
                "خب اینجا میشه سکه خرید. البته دقت \nداشته باش که برای انجام خرید باید به \nاینترنت وصل باشی";
            ActivateCharacterTalk(talk);
            HideHintHand();

            invisibleNextButton.onClick.AddListener(() =>
            {
                RemoveCharacterTalk();
                // Puts back the colour captured in Awake, then reactivates the panel that
                // RemoveCharacterTalk has just hidden.
                tutorialPanel.GetComponent<Image>().color = initialTutorialPanelColor;
                tutorialPanel.SetActive(true);

                Button productButtonClone = Instantiate(productButton, tutorialContainer.transform, true);
                // A fresh event drops whatever listeners the clone took from productButton.
                // Tapping the clone then runs only the tutorial step below.
                productButtonClone.onClick = new Button.ButtonClickedEvent();
                productButtonClone.onClick.AddListener(() =>
                {
                    // Written first, so the tour counts as done as soon as the free product is
                    // taken, before the coins are granted and saved.
                    PlayerPrefs.SetString("tutorialstate", "FinishedMenu");
                    
                    talk = "این دفعه رو مهمون ما بودی";
                    ActivateCharacterTalk(talk);
                    // Adds 100 coins, saves the player and refreshes the UI, so the new balance
                    // shows at once.
                    GameManager.instance.player.CoinCount += 100;
                    GameManager.instance.player.Save();
                    GameManager.instance.SetUiElements();
                    tutorialPanel.GetComponent<Image>().color = initialTutorialPanelColor;

                    HideHintHand();
                    productButtonClone.gameObject.SetActive(false);
                    invisibleNextButton.onClick.AddListener(() =>
                    {
                        RemoveCharacterTalk();
                        talk =
                        "اهه... اینجا رو ببین\nبعضی وقتا که به فروشگاه سر بزنی ممکنه\nاسپایدی برات سکه پیدا کرده باشه\nو بهت هدیه بده";
                        ActivateCharacterTalk(talk);
                        // Hides the panel that ActivateCharacterTalk has just shown, leaving the
                        // real spider button, not a clone, as the target.
                        tutorialPanel.SetActive(false);
                        spiderButton.GetComponent<SpiderScript>().ShowSpider(true);
                        // With rotation 0 and isFar true, the hand is still moved by a quarter of
                        // the spider button's scaled width before the (30, -330) shift.
                        HintHandClick(spiderButton.gameObject, 0, true, 30, -330);
                        spiderButton.onClick.AddListener(() =>
                        {
                            // Replacing the event removes this listener and every other listener
                            // on the real spider button, so a second tap does not replay these
                            // steps.
                            spiderButton.onClick = new Button.ButtonClickedEvent();
                            RemoveCharacterTalk();
                            talk =
                                "چه خوب شد... میگم هر از گاهی به فروشگاه سر\nبزن هم میتونی هدیه هات رو جمع کنی و هم اینکه \nاحتمالا پیشنهادات خوبی رو بتونی اینجا پیدا کنی";
                            ActivateCharacterTalk(talk);
                            invisibleNextButton.onClick.AddListener(()=> {
                                RemoveCharacterTalk();
                                Button homeButtonClone = Instantiate(homeButton, tutorialContainer.transform, true);
                                HintHandClick(homeButtonClone.gameObject, 150, true, -40, 160);
                                tutorialPanel.SetActive(true);
                                homeButtonClone.onClick.AddListener(() =>
                                {
                                    homeButtonClone.gameObject.SetActive(false);
                                    HideHintHand();
                                    tutorialPanel.SetActive(false);
                                });
                            });
                        });
                    });
                });
                // Runs as soon as the product clone is set up, so the hand is in place before the
                // tap. It comes after RemoveCharacterTalk, which would otherwise hide the hand
                // again.
                HintHandClick(productButtonClone.gameObject, 0, true, 0, 0);
            });
        });
    }


    /// <summary>
    /// Coroutine, so it runs only when started with StartCoroutine. It waits one second before its
    /// page appears.
    /// </summary>
    private IEnumerator TutMenuLeaderBoard()
    {
        yield return new WaitForSeconds(1f);
        string talk =
            "اینجا جدول رقابت هاست؛ اگه به اینترنت \nوصل باشی اینجا می تونی خودت رو با بقیه \nمقایسه کنی و ببینی در چه جایگاهی قرار داری";
        ActivateCharacterTalk(talk);

        //OPen leaderboard
        GameObject leaderboardClone = Instantiate(leaderBoard, tutorialContainer.transform, true);
        // The clone stands in for the real leaderboard, which is hidden here. The clone is hidden
        // again when the home clone is tapped.
        leaderBoard.SetActive(false);

        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            tutorialPanel.SetActive(true);
            Button homeButtonClone = Instantiate(homeButton, tutorialContainer.transform, true);
            HintHandClick(homeButtonClone.gameObject, 150, true, -40, 160);
            homeButtonClone.onClick.AddListener(() =>
            {
                leaderboardClone.SetActive(false);
                homeButtonClone.gameObject.SetActive(false);
                HideHintHand();
            });
        });
    }

    /// <summary>
    /// Coroutine that waits 0.75 s, then steps through the play button, the progress percent and
    /// star count, the mode lock and the total stars, one tap per page.
    /// </summary>
    private IEnumerator TutMenuModeSelect()
    {
        yield return new WaitForSeconds(.75f);
        playButtonClone = Instantiate(playButton, tutorialContainer.transform, true);
        HintHandClick(playButtonClone.gameObject, 0, true, 0, 0);
        playButtonClone.onClick.AddListener(() =>
        {
            playButtonClone.gameObject.SetActive(false);
            HideHintHand();
            string talk =
                "ببین اینجا زده چند درصد. هر وقت \nبرسونیش به 100 درصد، یه ستاره جایزه \nمی گیری";
            ActivateCharacterTalk(talk);
            // These clones are hidden, not destroyed, when their page ends.
            GameObject progressPercentClone = Instantiate(progressPercent, tutorialContainer.transform, true);
            GameObject starCountClone = Instantiate(starCount, tutorialContainer.transform, true);
            invisibleNextButton.onClick.AddListener(() =>
            {
                progressPercentClone.SetActive(false);
                starCountClone.SetActive(false);
                talk =
                    "ممکنه بگی اصن ستاره به چه دردی میخوره؟ \nاین قفل رو می بینی؟ برای باز کردنش \n2 تا ستاره لازم داری.";
                ActivateCharacterTalk(talk);
                // The real modeLock is shown and hidden directly rather than cloned.
                modeLock.SetActive(true);
                invisibleNextButton.onClick.AddListener(() =>
                {
                    RemoveCharacterTalk();
                    modeLock.SetActive(false);
                    talk = "راستی ستاره هات رو اینجا می تونی ببینی";
                    ActivateCharacterTalk(talk);
                    GameObject totalStarsClone = Instantiate(totalStars, tutorialContainer.transform, true);
                    invisibleNextButton.onClick.AddListener(() =>
                    {
                        RemoveCharacterTalk();
                        totalStarsClone.SetActive(false);
                        talk = "امیدوارم از انجام بازی کلی لذت ببری";
                        ActivateCharacterTalk(talk);
                        invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
                    });
                });
            });
        });
    }

     private void TutLoadDonutLevel_6()
    {
        // "levelTutorialState" picks which text this level shows. "firstLevel6" is set by
        // TutFinishDonutLevel_5, "secondLevel6" when its prompt sends the player to the shop; any
        // other value shows nothing.
        switch (PlayerPrefs.GetString("levelTutorialState"))
        {
            case "firstLevel6":
                string talk = "کار باز سخت شد... راهنمایی کلمه رو بزن";
                ActivateCharacterTalk(talk);
                invisibleNextButton.onClick.AddListener(() =>
                {
                    RemoveCharacterTalk();
                    tutorialPanel.SetActive(true);
                    Button wordHintButtonClone = Instantiate(wordHintButton, tutorialContainer.transform, true);
                    HintHandClick(wordHintButtonClone.gameObject, 150, true, -40, 70);
                    wordHintButtonClone.onClick.RemoveAllListeners();
                    
                    // After the runtime listeners are cleared, a fresh event also drops anything
                    // the clone took from wordHintButton. Tapping the clone then runs only the
                    // prompt below.
                    wordHintButtonClone.onClick = new Button.ButtonClickedEvent();
                    wordHintButtonClone.onClick.AddListener(() =>
                    {
                        HideHintHand();
                        wordHintButtonClone.gameObject.SetActive(false);
                        talk = "مثل اینکه سکه کافی برای این راهنمایی نداری\nیه سر بریم به فروشگاه...";
                        ActivateCharacterTalk(talk);
                        invisibleNextButton.onClick.AddListener(() =>
                        {
                            // Sets the menu state unless the shop tour is done, so a
                            // CheckForTutorialMainMenu call after the return to the menu starts
                            // TutMenuShop.
                            if(PlayerPrefs.GetString("tutorialstate")!="FinishedMenu" ) PlayerPrefs.SetString("tutorialstate", "promptShop");
                            // The next play of level 6 shows the second text instead of this prompt.
                            PlayerPrefs.SetString("levelTutorialState", "secondLevel6");
                            // Called last, after both PlayerPrefs keys are written, so leaving the
                            // level keeps both values.
                            GeneralGameplayScripts.instance.BackToMainMenu();
                        });
                    });
                });
                break;

            case "secondLevel6":
                string talk2 = "اومدیم سرجای اولمون... این مرحله \nبرای اینجا یه کم سخته. \n'گویش' و 'فرهنگ' یادت بمونه.";
                ActivateCharacterTalk(talk2);
                invisibleNextButton.onClick.AddListener(() =>
                {
                    RemoveCharacterTalk();
                }); 
                break;
        }
    }
    
    
    /// <summary>
    /// Each load/finish pair below turns HintScript.instance.isTutorial on for the level and shows
    /// one hint-button walkthrough, and the matching finish turns it off.
    /// </summary>
    private void TutFinishDonutLevel_45()
    {
        HintScript.instance.isTutorial = false;
    }
    /// <summary>
    /// Flag on, then the word hint walkthrough. TutFinishDonutLevel_45 clears the flag.
    /// </summary>
    private void TutLoadDonutLevel_45()
    {
        HintScript.instance.isTutorial = true;
        TutWordHint();
    }
    private void TutFinishDonutLevel_43()
    {
        HintScript.instance.isTutorial = false;
    }
    /// <summary>
    /// Flag on, then the meaning hint walkthrough. TutFinishDonutLevel_43 clears the flag.
    /// </summary>
    private void TutLoadDonutLevel_43()
    {
        HintScript.instance.isTutorial = true;
        TutMeaningHint();
    }
    private void TutFinishDonutLevel_40()
    {
        HintScript.instance.isTutorial = false;
    }
    private void TutLoadDonutLevel_40()
    {
        HintScript.instance.isTutorial = true;
        TutShuffleHint();
    }
    private void TutFinishDonutLevel_37()
    {
        HintScript.instance.isTutorial = false;
    }
    /// <summary>
    /// Flag on, then the letter hint walkthrough. TutFinishDonutLevel_37 clears the flag.
    /// </summary>
    private void TutLoadDonutLevel_37()
    {
        HintScript.instance.isTutorial = true;
        TutLetterHint();
    }

    /// <summary>
    /// Single page, closed by the next tap.
    /// </summary>
    private void TutLoadDonutLevel_41()
    {
        string talk =
            "راستی تا حالا به جهت فلش ها دقت کردی؟ \nفلش ها نشون میدن که کلمه رو از کدوم \nسمت باید بسازی";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
    }
    
    /// <summary>
    /// Like the level 2 and level 3 finishes, this ends by pointing at the next level button
    /// through HintAtNextLevelButton.
    /// </summary>
    private void TutFinishDonutLevel_5()
    {
        PlayerPrefs.SetString("levelTutorialState", "firstLevel6");
        HintAtNextLevelButton();
    }

    /// <summary>
    /// TutShuffleHint, TutWordHint and TutMeaningHint share this shape: one page, then a clone of
    /// one hint button with the hand on it. Tapping the clone hides the clone, the panel and the
    /// hand.
    /// </summary>
    private void TutLetterHint()
    {
        string talk =
            "هرچی بری جلوتر، بازی سخت تر میشه. \nراهنمایی ها اینجور جاها خیلی به درد می خورن. \nمثلا شاید بخوای جای درست یک حرف رو بدونی...";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            tutorialPanel.SetActive(true);
            Button letterHintButtonClone = Instantiate(letterHintButton, tutorialContainer.transform, true);
            // A 150-degree turn with offsets (-40, 70) is the placement used for each hint button
            // pointed at in this script.
            HintHandClick(letterHintButtonClone.gameObject, 150, true, -40, 70);
            letterHintButtonClone.onClick.AddListener(() =>
            {
                letterHintButtonClone.gameObject.SetActive(false);
                tutorialPanel.SetActive(false);
                HideHintHand();
            });
        });
    }

    /// <summary>
    /// Same flow as TutLetterHint, for the shuffle button.
    /// </summary>
    private void TutShuffleHint()
    {
        string talk =
            "پیش میاد که بخوای شانست رو امتحان کنی و \nحروف رو بر بزنی، بعد از بر زدن، اگه حرفی \nسر جای درست قرار گرفته باشه خودش سبز میشه";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            tutorialPanel.SetActive(true);
            Button shuffleHintButtonClone = Instantiate(shuffleHintButton, tutorialContainer.transform, true);
            HintHandClick(shuffleHintButtonClone.gameObject, 150, true, -40, 70);
            shuffleHintButtonClone.onClick.AddListener(() =>
            {
                shuffleHintButtonClone.gameObject.SetActive(false);
                tutorialPanel.SetActive(false);
                HideHintHand();
            });
        });
    }

    /// <summary>
    /// Same flow as TutLetterHint, for the word hint button.
    /// </summary>
    private void TutWordHint()
    {
        string talk = "بعضی وقتها مرحله سخته و دونستن \nیکی از کلمات میتونه کمک بزرگی باشه";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            tutorialPanel.SetActive(true);
            Button wordHintButtonClone = Instantiate(wordHintButton, tutorialContainer.transform, true);
            HintHandClick(wordHintButtonClone.gameObject, 150, true, -40, 70);
            wordHintButtonClone.onClick.AddListener(() =>
            {
                wordHintButtonClone.gameObject.SetActive(false);
                tutorialPanel.SetActive(false);
                HideHintHand();
            });
        });
    }

    /// <summary>
    /// Same flow as TutLetterHint, for the meaning hint button.
    /// </summary>
    private void TutMeaningHint()
    {
        string talk =
            "یه وقتایی دونستن معنی کلمات \nراه حل خیلی خوبیه...";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            tutorialPanel.SetActive(true);
            Button meaningHintButtonClone = Instantiate(meaningHintButton, tutorialContainer.transform, true);
            HintHandClick(meaningHintButtonClone.gameObject, 150, true, -40, 70);
            meaningHintButtonClone.onClick.AddListener(() =>
            {
                meaningHintButtonClone.gameObject.SetActive(false);
                tutorialPanel.SetActive(false);
                HideHintHand();
            });
        }); 
    }
    
    
    /// <summary>
    /// Two pages, with the second page shown from the first page's listener.
    /// </summary>
    private void TutLoadDonutLevel_21()
    {
        string talk =
            "توی این مرحله باید 2 کلمه بسازی. \nیادت باشه گفته بودم که همه جوابای \nبازی 4 حرفی هستن.";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            talk =
                "الان حرف 'گ' بین دو کلمه مشترکه. \nکلمه اول با 'گ' تموم میشه و کلمه دوم \nبا 'گ' شروع میشه. برای راهنمایی کلمه دوم \n'گوشت' هستش";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
        });
    }
    
    /// <summary>
    /// Only hides the panel; this level shows no page.
    /// </summary>
    private void TutLoadDonutLevel_4()
    {
        tutorialPanel.SetActive(false);
    }
    
    /// <summary>
    /// Points at the next level button, then moves the menu tour to the shop unless it is already
    /// finished.
    /// </summary>
    private void TutFinishDonutLevel_3()
    {
        HintAtNextLevelButton();
        if (PlayerPrefs.GetString("tutorialstate")!="FinishedMenu" ) PlayerPrefs.SetString("tutorialstate", "promptShop");
    }
    
    

    /// <summary>
    /// Single page, closed by the next tap.
    /// </summary>
    private void TutLoadDonutLevel_3()
    {
        string talk =
            "راستی حواست باشه اگه یه حرف رو سر\nجای درستش بزاری، سبز نمیشه، بلکه\nباید کل کلمه رو درست بسازی";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
    }

    private void TutFinishDonutLevel_2()
    {
        HintAtNextLevelButton();
    }
    
    /// <summary>
    /// Single page, closed by the next tap.
    /// </summary>
    private void TutLoadDonutLevel_2()
    {
        string talk =
            "توی یه سری از مراحل بعضی از حروف\nسبز هستن. این یعنی اینکه جای اون حروف\nدرسته و نیازی نیست بهشون دست بزنی.";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
    }

    /// <summary>
    /// Results page: clones of the coin, baghlava and star results appear beside the text. The tap
    /// hides them and points at the next level button.
    /// </summary>
    private void TutFinishDonutLevel_1()
    {
        
        string talk =
            "وقتی یه مرحله رو تموم کنی، سکه و رولت\n جایزه می گیری. با سکه می تونی از راهنمایی\n استفاده کنی و با رولت می تونی توی جدول\nمسابقات از دیگران جلو بزنی";
        ActivateCharacterTalk(talk);
        coinResultClone = Instantiate(coinResult, tutorialContainer.transform, true);
        baghlavaResultClone = Instantiate(baghlavaResult, tutorialContainer.transform, true);
        starResultClone = Instantiate(starResult, tutorialContainer.transform, true);
        invisibleNextButton.gameObject.SetActive(true);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            coinResultClone.SetActive(false);
            baghlavaResultClone.SetActive(false);
            starResultClone.SetActive(false);
            HintAtNextLevelButton();
        });
    }

    private void TutLoadDonutLevel_1()
    {
        string talk =
            "توی این بخش، جواب یا جواب ها کلمات\nچهار حرفی هستند و باید با جا به جا کردن حروف\nکلمه مورد نظر رو بدست بیاری";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            hintHand.SetActive(true);
            // Only donuts that are not fixed can be moved, so the hand drags between the first two
            // of them. The level therefore needs at least two movable donuts.
            List<Donut> donuts = GeneralGameplayScripts.instance.donutList.Where(d => !d.Isfixed).ToList();
            HintHandMove(donuts[0].transform.position, donuts[1].transform.position);
            HintScript.instance.DisableHintButtons(); //tutorial does not need hints
        });
    }

    /// <summary>
    /// Starts the menu tour. The player taps the play clone, then the second mode button, and that
    /// last tap stores "welcomeFinished", a value CheckForTutorialMainMenu takes no action on.
    /// </summary>
    private void TutMenuWelcome()
    {
        tutorialPanel.SetActive(true);
        playButtonClone = Instantiate(playButton, tutorialContainer.transform, true);
        HintHandClick(playButtonClone.gameObject, 0, true, 0, 0);
        playButtonClone.onClick.AddListener(() =>
        {
            RemoveCharacterTalk();
            playButtonClone.gameObject.SetActive(false);
            // The real mode button is shown and given the listener; no clone is made.
            modeSelectButton_2.gameObject.SetActive(true);

            string talk =
                "بازی بخش های مختلفی داره که \nاز این صفحه قابل انتخابه...\n همونطور که میبینی الان فقط بخش مربا باز هست";
            ActivateCharacterTalk(talk);
            modeSelectButton_2.onClick.AddListener(() =>
            {
                tutorialPanel.SetActive(false);
                HideHintHand();
                RemoveCharacterTalk();
                modeSelectButton_1.gameObject.SetActive(false);
                modeSelectButton_2.gameObject.SetActive(false);
                PlayerPrefs.SetString("tutorialstate", "welcomeFinished");
            });
        });
        
        // Shows the greeting directly rather than through ActivateCharacterTalk. The invisible
        // next button is not shown or cleared here, and the player moves on by tapping the play
        // clone.
        Character.SetActive(true);
        BubbleText.text = Fa.faConvert("سلام خیلی خوش آمدید!");
    }

    /// <summary>
    /// Public two-page explanation. After the last tap it asks CupDummyAnswer to set its counter
    /// text.
    /// </summary>
    public void ShowFirstTimeDummyAnswerTut()
    {
        
        string talk = "بعضی وقتا ممکنه کلمه معناداری بسازی \nکه البته جزو جوابای اون مرحله نباشه. \nاما نگران نباش ما امتیاز اونها \nرو هم بهت میدیم.";
        ActivateCharacterTalk(talk);
        invisibleNextButton.onClick.AddListener(() =>
        {
            
            talk = "وقتی امتیازت در کلمات اضافی به اندازه\r\nکافی رسید میتونی با زدن روی دکمه، \r\nجایزه ات رو دریافت کنی";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(() =>
            {
                RemoveCharacterTalk();
                CupDummyAnswer.instance.SetCounterText();
            });
        });
    }

    /// <summary>
    /// Ends a page: hides the character, next button, panel and hand, and clears the next button.
    /// Any HintHandClick or hintHand.SetActive(true) has to come after this call, or the hand stays
    /// hidden.
    /// </summary>
    private void RemoveCharacterTalk()
    {
        Character.SetActive(false);
        invisibleNextButton.gameObject.SetActive(false);
        tutorialPanel.SetActive(false);
        hintHand.SetActive(false);
        invisibleNextButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Starts a page. Clearing the listeners here is what lets walkthroughs chain pages. A listener
    /// added before this call would be removed, so callers add the next page's listener afterwards.
    /// </summary>
    private void ActivateCharacterTalk(string talk)
    {
        tutorialPanel.SetActive(true);
        Character.SetActive(true);
        invisibleNextButton.gameObject.SetActive(true);
        invisibleNextButton.onClick.RemoveAllListeners();
        BubbleText.text = Fa.faConvert(talk);
    }

    /// <summary>
    /// Kills every tween tagged "hintHand", which covers both the pulse and the drag sequences. It
    /// then restores the Awake rotation and the 0.3 scale that those tweens start from.
    /// </summary>
    private void ResetHintHand()
    {
        DOTween.Kill("hintHand");
        hintHand.transform.rotation = handRotation;
        hintHand.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
    }

    /// <summary>
    /// Worked example: a target 200 wide at scale 1 with isFar true gives offsetHand 50. With
    /// offsetX -40 and offsetY 70, the hand sits at (x + 10, y + 20) relative to the target's local
    /// position.
    /// </summary>
    private void HintHandClick(GameObject hintObject, float rotationDegree = 0f, bool isFar = false,
        float offsetX = 0f, float offsetY = 0f)
    {
        ResetHintHand();

        // Reparenting to the target's parent puts both objects in the same local space, which the
        // localPosition arithmetic below relies on. SetAsLastSibling draws the hand after its new
        // siblings.
        hintHand.transform.parent = hintObject.transform.parent;
        hintHand.transform.SetAsLastSibling();

        var hintObjRect = hintObject.transform as RectTransform;
        
        // RotateAround turns the hand about the target's position and also moves it. The
        // localPosition set below overwrites that move, so only the turn remains.
        if (rotationDegree != 0f)
            hintHand.transform.RotateAround(hintObjRect.position,
                Vector3.forward, rotationDegree);

        float offsetHand = 0f;
        // A quarter of the scaled width is added to x and subtracted from y, which pushes the hand
        // to the lower right of the target.
        if (isFar)
            offsetHand = ((hintObjRect.rect.width * hintObjRect.localScale.x)) / 4;
        
        // The z value comes from the hand's own world position, not from the target.
        hintHand.transform.localPosition = new Vector3(hintObjRect.localPosition.x + offsetHand + offsetX,
            hintObjRect.localPosition.y - offsetHand + offsetY, hintHand.transform.position.z);
        
        var handScale = hintHand.transform.localScale;
        // The end value is 1.5 times the scale that ResetHintHand just set to 0.3, so the pulse
        // runs from 0.3 to 0.45. Loops of -1 with Yoyo grow and shrink the hand indefinitely,
        // until its id is killed.
        var endValue = new Vector3(handScale.x * 1.5f, handScale.y * 1.5f, 0f);
        hintHand.transform.DOScale(endValue, 0.5f).SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Yoyo).SetId("hintHand");
        hintHand.SetActive(true);
    }

    /// <summary>
    /// Drag demo between two world points, each lowered by 0.3 units. One loop is a 0.5 s shrink, a
    /// 1.5 s move, a 0.5 s grow and a 1 s pause, 3.5 s in all, and it repeats until ResetHintHand
    /// kills it. It does not activate the hand.
    /// </summary>
    private void HintHandMove(Vector3 p1, Vector3 p2)
    {
        ResetHintHand();
        var p1Pos = new Vector3(p1.x, p1.y - 0.3f, p1.z);
        hintHand.transform.position = p1Pos;
        var p2Pos = new Vector3(p2.x, p2.y - 0.3f, p2.z);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(hintHand.transform.DOScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f));
        mySequence.Append(hintHand.transform.DOMove(p2Pos, 1.5f));
        mySequence.Append(hintHand.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f));
        mySequence.AppendInterval(1);
        mySequence.SetLoops(-1).SetId("hintHand");
    }

    /// <summary>
    /// Three-point version that also fades the hand's Image. One loop is 0.5 s fade in, 0.5 s
    /// shrink, two 0.8 s moves, 0.5 s grow, 0.5 s fade out and a 1.5 s pause, 5.1 s in all.
    /// </summary>
    private void HintHandMove(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        ResetHintHand();
        var p1Pos = new Vector3(p1.x, p1.y - 0.3f, p1.z);
        hintHand.transform.position = p1Pos;
        var p2Pos = new Vector3(p2.x, p2.y - 0.3f, p2.z);
        var p3Pos = new Vector3(p3.x, p3.y-0.3f, p3.z);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(hintHand.GetComponent<Image>().DOFade(1f, 0.5f));
        mySequence.Append(hintHand.transform.DOScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f));
        mySequence.Append(hintHand.transform.DOMove(p2Pos, 0.8f));
        mySequence.Append(hintHand.transform.DOMove(p3Pos, 0.8f));
        mySequence.Append(hintHand.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f));
        mySequence.Append(hintHand.GetComponent<Image>().DOFade(0f, 0.5f));
        mySequence.AppendInterval(1.5f);
        mySequence.SetLoops(-1).SetId("hintHand");
    }

    /// <summary>
    /// Only hides the hand. Its tweens keep their id, so the next ResetHintHand stops them.
    /// </summary>
    public void HideHintHand()
    {
        hintHand.SetActive(false);
    }

    private void HintAtNextLevelButton()
    {
        // The null check keeps a single clone across calls. It is created hidden here and then
        // shown, pointed at and hidden on tap each time.
        if (nextLevelButtonClone == null)
        {
            nextLevelButtonClone = Instantiate(nextLevelButton, tutorialContainer.transform, true);
            nextLevelButtonClone.gameObject.SetActive(false);
        }
        tutorialPanel.SetActive(true);
        nextLevelButtonClone.gameObject.SetActive(true);
        HintHandClick(nextLevelButtonClone.gameObject, 0, true, 0, 0);
        nextLevelButtonClone.onClick.AddListener(() =>
        {
            nextLevelButtonClone.gameObject.SetActive(false);
            hintHand.SetActive(false);
        });
    }

    /// <summary>
    /// Shows a one-time notice to players with at least one completed DonutMode_2 level. The key is
    /// written when the page is shown rather than when it is dismissed, so closing the game
    /// mid-page does not bring the notice back.
    /// </summary>
    public void CheckForDonutLevelsCombinedAlert()
    {
        string isPlayerAlerted = PlayerPrefs.GetString("isDonutLevelsCombinedAlerted", string.Empty);
        // Any stored value, not just "done", suppresses the notice.
        if (isPlayerAlerted == string.Empty && GameManager.instance.player.DonutMode2FaCompletedLevels.Count > 0)
        {
            string talk =
                "در این آپدیت مراحل بخش های شیرینی و تنقلات \nبا یکدیگر ادغام شده اند، اما نگران پیشرفت \nخود در بخش تنقلات نباشید";
            ActivateCharacterTalk(talk);
            invisibleNextButton.onClick.AddListener(RemoveCharacterTalk);
            PlayerPrefs.SetString("isDonutLevelsCombinedAlerted", "done");
        }
    }
}

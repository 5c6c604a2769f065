/*
 * Displays one level in the selection grid and starts that level when clicked. Each property
 * setter applies its visuals at once, so the order in which GoToSeason assigns them decides the
 * final look: the number, then the current or locked state and background, then a marker that
 * overwrites the shared symbol. The flag setters only change visuals when given true, so setting a
 * flag back to false leaves earlier visuals in place. Start pops the tile in with a scale tween,
 * and UnlockLevelAnimation plays a frame-by-frame unlock overlay.
 */
using Assets.Scripts.Helper_Scripts;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelTile : MonoBehaviour
{
    public Text levelNumberText;

    public Image colorBackground;

    public Sprite normalBG;
    public Sprite completeBG;
    public Sprite inCompleteBG;

    public GameObject glow;

    public Image whiteBG;

    /// <summary>
    /// One image shared by the lock, present, story and wheel states; whichever setter runs last
    /// decides its sprite.
    /// </summary>
    public Image symbol;

    public Sprite lockSymbol;
    public Sprite presentSymbol;
    public Sprite wheelSymbol;
    public Sprite storySymbol;

    private bool _isLocked;
    public bool IsLocked
    {
        get { return _isLocked; }
        set
        {
            _isLocked = value;
            if (_isLocked)
            {
                Color temp;
                // TryParseHtmlString writes the parsed colour into temp; the tile image and the
                // symbol each take a tint from these strings.
                ColorUtility.TryParseHtmlString("#A1A1A1C1", out temp);
                GetComponent<Image>().color = temp;

                ColorUtility.TryParseHtmlString("#A1A1A1FF", out temp);
                symbol.color = temp;
                symbol.sprite = lockSymbol;
                symbol.gameObject.SetActive(true);
                levelNumberText.gameObject.SetActive(false);
            }
        }
    }

    public GameObject unlockGameObject;
    public GameObject unlockBG;
    public List<Sprite> unlockSprites;

    private bool _isPresent;
    public bool IsPresent
    {
        get { return _isPresent; }
        set
        {
            _isPresent = value;
            // Only the sprite changes, so a locked tile's symbol keeps the tint that IsLocked gave
            // it.
            if (_isPresent)
            {
                symbol.sprite = presentSymbol;
                symbol.gameObject.SetActive(true);
                levelNumberText.gameObject.SetActive(false);
            }
        }
    }
    
    private bool _isStory;
    public bool IsStory
    {
        get { return _isStory; }
        set
        {
            _isStory = value;
            if (_isStory)
            {
                symbol.sprite = storySymbol;
                symbol.gameObject.SetActive(true);
                levelNumberText.gameObject.SetActive(false);
            }
        }
    }

    private bool _isWheel;
    public bool IsWheel
    {
        get { return _isWheel; }
        set
        {
            _isWheel = value;
            if (_isWheel)
            {
                symbol.sprite = wheelSymbol;
                symbol.gameObject.SetActive(true);
                levelNumberText.gameObject.SetActive(false);
            }
        }
    }

    private bool _isCurrentLevel;
    public bool IsCurrentLevel
    {
        get { return _isCurrentLevel; }
        set
        {
            // Clears the lock flag first; because IsLocked only acts on true, any lock visuals
            // already applied stay.
            IsLocked = false;
            _isCurrentLevel = value;
            if (_isCurrentLevel)
            {
                glow.SetActive(true); 

                 Color temp;
                ColorUtility.TryParseHtmlString("#FF6400FF", out temp);
                GetComponent<Image>().color = temp;
            }
        }
    }

    private int _levelNumber;
    public int LevelNumber
    {
        get { return _levelNumber; }
        set
        {
            _levelNumber = value;
            // The label is updated on every assignment, including the Jelly renumbering.
            levelNumberText.text = Fa.faConvert(_levelNumber.ToString());
        }
    }

    private EnumHelpers.LevelState _levelState;
    public EnumHelpers.LevelState LevelState {
        get { return _levelState; }
        set
        {
            _levelState = value;

            // A state not listed leaves the current background sprite.
            switch (_levelState)
            {
                case EnumHelpers.LevelState.Normal:
                    colorBackground.sprite = normalBG;
                    break;
                case EnumHelpers.LevelState.Complete:
                    colorBackground.sprite = completeBG;
                    break;
                case EnumHelpers.LevelState.InComplete:
                    colorBackground.sprite = inCompleteBG;
                    break;
                default:
                    break;
            }
        }
    }

    public void Start()
    {
        // The tile starts at 20% of its prefab scale and grows back to full size over 0.4 seconds.
        Vector3 temp = transform.localScale;
        Vector3 startScale = new Vector3(temp.x * 0.2f, temp.y * 0.2f, temp.z * 0.2f);

        transform.localScale = startScale;
        transform.DOScale(temp, 0.4f);
    }

    public void LoadLevel()
    {
        // Clicks on locked tiles do nothing, which relies on IsLocked being true for levels past
        // the current one.
        if (!IsLocked)
        {
            // The flag stays unset while the tutorial state is promptShop.
            if(PlayerPrefs.GetString("tutorialstate", string.Empty) != "promptShop")
            {
                GameManager.instance.backToLevelSelect = true;
            }
            // Stored before any scene load so gameplay can read which level to start.
            LevelSelectManager.instance.selectedLevelNumber = _levelNumber;
            GameManager.instance.selectedLang = LevelSelectManager.instance.GetSelectedLang();
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                // From the main menu, Cookie and the other word modes load their scenes, while
                // Jelly shows a story episode in place.
                if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
                {
                    StartCoroutine(MainMenuScript.instance.LoadScene("CookieMode"));
                }
                else if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.JellyMode)
                {
                    StoryTeller.instance.ShowEpisode(_levelNumber);
                }
                else
                {
                    StartCoroutine(MainMenuScript.instance.LoadScene("Gameplay"));
                }
            }
            else
            {
                if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
                {
                    LevelFinishPopup.instance.musicAudioSource.mute = false;

                    CookieGameplayScripts.instance.LoadLevel();
                }
                else if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.JellyMode)
                { }
                else if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1 || LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
                {
                    LevelFinishPopup.instance.musicAudioSource.mute = false;

                    HintScript.instance.isMeaningHintUsed = false;

                    // Loaders take a zero-based index, so level 1 loads index 0.
                    DonutGameplayScripts.instance.LoadLevel(LevelSelectManager.instance.selectedLevelNumber - 1);
                }
                else if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.BonzaMode)
                {
                    LevelFinishPopup.instance.musicAudioSource.mute = false;

                    HintScript.instance.isMeaningHintUsed = false;

                    BonzaGameplayScripts.instance.LoadBonzaLevel(LevelSelectManager.instance.selectedLevelNumber - 1);
                }
            }
            // The panel stays open in Jelly mode, where an episode is shown instead.
            if (LevelSelectManager.instance.selectedMode != EnumHelpers.GameplayModes.JellyMode)
                LevelSelectManager.instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the overlay and waits 0.5 seconds, plays the unlock sound, steps through the frames at
    /// 0.1 seconds each, and then fades both images over 0.3 seconds.
    /// </summary>
    public IEnumerator UnlockLevelAnimation()
    {
        float delay = 0.1f;

        unlockGameObject.SetActive(true);
        unlockBG.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        
        GameManager.instance.PlayUnlockLevelClip();

        // E.g. 10 frames take 1 second, so the fade begins about 1.5 seconds after the start.
        for (int i = 0; i < unlockSprites.Count; i++)
        {
            unlockGameObject.GetComponent<Image>().sprite = unlockSprites[i];
            yield return new WaitForSeconds(delay);
        }

        unlockGameObject.GetComponent<Image>().DOFade(0, 0.3f);
        unlockBG.GetComponent<Image>().DOFade(0, 0.3f);
    }
}

/*
 * Builds the level grid for the mode the GameManager has selected, one season of twenty tiles at a
 * time. OnEnable reads the mode, its language, the level total and the player's progress, and
 * works out which season holds the current level. It then starts GoToSeason as a coroutine that
 * clears the container and spawns tiles with a short delay between each. ChangeSeason moves
 * between seasons but never past the one holding the current level, and it stops the running
 * generator before starting a new one. The state these calls share lives in private fields that
 * OnEnable fills.
 */
using Assets.Scripts.Helper_Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour
{
    //Singleton
    public static LevelSelectManager instance;

    /// <summary>
    /// Prefab cloned once per level in GoToSeason; each clone's setters drive the visuals through
    /// the references serialized on this prefab.
    /// </summary>
    public LevelTile levelTile;

    /// <summary>
    /// Parent for spawned tiles; only children carrying a LevelTile are removed when a season is
    /// rebuilt, so any other children stay.
    /// </summary>
    public GameObject levelTilesContainer;

    /// <summary>
    /// GoToSeason makes all four paging buttons interactable again and then disables the ones that
    /// would leave the allowed season range.
    /// </summary>
    public Button nextSeasonButton;
    public Button next5SeasonButton;
    public Button prevSeasonButton;
    public Button prev5SeasonButton;

    /// <summary>
    /// Level totals per mode and language that GetLevelCount returns; they decide how many seasons
    /// exist, e.g. a count of 20 gives exactly one season.
    /// </summary>
    public static int donut1FaLevelcount = 0;
    public static int donut1EnLevelcount = 20;
    public static int donut2FaLevelcount = 0;
    public static int donut2EnLevelcount = 20;
    public static int bonzaFaLevelcount = 0;
    public static int bonzaEnLevelcount = 20;
    public static int cookieFaLevelcount = 0;
    public static int cookieEnLevelcount = 20;
    public static int jellyFaLevelcount = 0;
    public static int jellyEnLevelcount = 20;

    public Text SeasonCountText;
    /// <summary>
    /// When set, the current level's tile plays its unlock animation as it is spawned.
    /// </summary>
    public bool unlockLastLevel;

    [HideInInspector]
    public EnumHelpers.GameplayModes selectedMode;

    [HideInInspector]
    public EnumHelpers.Lang selectedLang;

    /// <summary>
    /// One-based level number stored by LevelTile.LoadLevel; the in-scene level loaders receive it
    /// minus one.
    /// </summary>
    [HideInInspector]
    public int selectedLevelNumber;
    
    public Text modeNameText;
    public Text seasonNumberText;
    public Text seasonNameText;

    /// <summary>
    /// Zero-based season index: season s shows levels s*20+1 through s*20+20.
    /// </summary>
    private int seasonNumber = 0;
    private int totalLevelCount;
    /// <summary>
    /// One-based level the player is on, i.e. completed count plus one.
    /// </summary>
    private int currentLevelNumber;
    /// <summary>
    /// Zero-based index of the last season that has any levels.
    /// </summary>
    private int maxSeasonNumber;
    /// <summary>
    /// Kept so ChangeSeason can stop the tile generator that is running before starting another.
    /// </summary>
    private IEnumerator levelTilesGeneratorCoroutine;
    private List<string> currentModeSeasonNames;

    /// <summary>
    /// The first instance becomes the shared one that LevelTile reaches; a later copy does not
    /// replace it.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Runs every time the panel is shown, so mode, language and progress are reread on each open.
    /// </summary>
    public void OnEnable()
    {
        selectedMode = GameManager.instance.selectedMode;
        // selectedMode must already be set here, because GetSelectedLang branches on it.
        GameManager.instance.selectedLang = selectedLang = GetSelectedLang();

        seasonNameText.gameObject.SetActive(selectedMode != EnumHelpers.GameplayModes.JellyMode);

        totalLevelCount = GetLevelCount(selectedMode);
        // E.g. 45 levels gives floor(44/20) = 2, so seasons 0 to 2; exactly 40 gives floor(39/20)
        // = 1.
        maxSeasonNumber = Mathf.FloorToInt((totalLevelCount - 1) / 20f);

        // E.g. 25 completed levels make level 26 current, and floor(25/20) puts it in season 1.
        currentLevelNumber = GetCurrentLevelNumber(selectedMode, selectedLang) + 1;
        seasonNumber = Mathf.FloorToInt((currentLevelNumber - 1) / 20f);

        // The generator body does not run until StartCoroutine below, so currentModeSeasonNames,
        // which it indexes, is filled by then.
        levelTilesGeneratorCoroutine = GoToSeason(seasonNumber);

        currentModeSeasonNames = GetSeasonNames();

        // Donut mode 1 shows a fixed total of 20 until the player passes level 400.
        int seasonCount = maxSeasonNumber + 1;
        if (selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            if (currentLevelNumber > 400)
            {
                // Rounds up to the next multiple of five; season index 22 gives 23 % 5 = 3 and a
                // total of 25, while index 24 gives 0 and a total of 30.
                int remainingSeasonNumber = (seasonNumber + 1) % 5;
                seasonCount = (seasonNumber + 1) + (5 - remainingSeasonNumber);
            }
            else
            {
                seasonCount = 20;
            }
        }
        // The season total is formatted into the label and passed through Fa.faConvert, like the
        // other shown text.
        SeasonCountText.text = Fa.faConvert(string.Format("تعداد فصل ها {0} : ", seasonCount));

        StartCoroutine(levelTilesGeneratorCoroutine);
    }

    /// <summary>
    /// Picks the season-name list for the current mode and language and, as a side effect, sets the
    /// mode title from NameHelper.modeNames. Any mode not matched earlier falls through to the
    /// Jelly lists.
    /// </summary>
    private List<string> GetSeasonNames()
    {
        if (selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            if (selectedLang == EnumHelpers.Lang.Fa)
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[0]);
                return NameHelper.donut1FaSeasons;
            }
            else
            {
                modeNameText.text = NameHelper.modeNames[4];
                return NameHelper.donut1EnSeasons;
            }
        }
        else if (selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            if (selectedLang == EnumHelpers.Lang.Fa)
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[3]);
                return NameHelper.donut2FaSeasons;
            }
            else
            {
                modeNameText.text = NameHelper.modeNames[7];
                return NameHelper.donut2EnSeasons;
            }
        }
        else if (selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            if (selectedLang == EnumHelpers.Lang.Fa)
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[2]);
                return NameHelper.bonzaFaSeasons;
            }
            else
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[6]);
                return NameHelper.bonzaEnSeasons;
            }
        }
        else if (selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            if (selectedLang == EnumHelpers.Lang.Fa)
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[1]);
                return NameHelper.cookieFaSeasons;
            }
            else
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[5]);
                return NameHelper.cookieEnSeasons;
            }
        }
        else
        {
            if (selectedLang == EnumHelpers.Lang.Fa)
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[8]);
                return NameHelper.jellyFaSeasons;
            }
            else
            {
                modeNameText.text = Fa.faConvert(NameHelper.modeNames[9]);
                return NameHelper.jellyEnSeasons;
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and the indexes stay stable while
    /// this loop runs.
    /// </summary>
    private void ClearLevelTileContainer()
    {
        for (int i = 0; i < levelTilesContainer.transform.childCount; i++)
        {
            if (levelTilesContainer.transform.GetChild(i).GetComponent<LevelTile>() != null)
            {
                Destroy(levelTilesContainer.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid for one season: it sets the paging buttons and labels, then spawns up to
    /// twenty tiles one by one, setting each tile's number, state and marker.
    /// </summary>
    private IEnumerator GoToSeason(int selectedSeason)
    {
        ClearLevelTileContainer();

        nextSeasonButton.interactable = true;
        next5SeasonButton.interactable = true;
        prevSeasonButton.interactable = true;
        prev5SeasonButton.interactable = true;

        // Keeps the index inside the name list and the level range.
        if (selectedSeason > maxSeasonNumber)
        {
            selectedSeason = maxSeasonNumber;
        }

        if (selectedSeason == 0)
        {
            prevSeasonButton.interactable = false;
            prev5SeasonButton.interactable = false;
        }

        // Forward paging is also blocked when the current level lies in this season; e.g. current
        // 26 with season 1 gives 26 > 20 and 26 <= 40.
        if (selectedSeason == maxSeasonNumber || (currentLevelNumber > selectedSeason * 20 && currentLevelNumber <= (selectedSeason + 1) * 20))
        {
            nextSeasonButton.interactable = false;
            next5SeasonButton.interactable = false;
        }

        seasonNumberText.text = Fa.faConvert((selectedSeason + 1).ToString());
        seasonNameText.text = Fa.faConvert(currentModeSeasonNames[selectedSeason]);
        // Stored on GameManager as the season currently shown.
        GameManager.instance.currentSeasonName = currentModeSeasonNames[selectedSeason];

        // A last partial season gets fewer tiles, e.g. a total of 45 at season 2 gives 45 - 60 =
        // -15, so 20 - 15 = 5 tiles.
        int remainingLevels = totalLevelCount - (selectedSeason + 1) * 20;
        int currentPageLevelCount = 0;
        if (remainingLevels >= 0)
            currentPageLevelCount = 20;
        else
            currentPageLevelCount = 20 + remainingLevels;

        // Story markers are limited to the chapters not yet reached, counted afresh for each page.
        int remainingStoryChapters = GameManager.instance.allStory.Count - PlayerPrefs.GetInt("currentEpisode", 0);

        for (int i = 1; i <= currentPageLevelCount; i++)
        {
            LevelTile levelTileClone = Instantiate(levelTile, levelTilesContainer.transform, false);
            // The symbol stays hidden unless a lock or marker setter below turns it on.
            levelTileClone.symbol.gameObject.SetActive(false);

            levelTileClone.LevelNumber = selectedSeason * 20 + i;

            // Jelly numbering starts at 0, so its season 0 shows levels 0 to 19.
            if (selectedMode == EnumHelpers.GameplayModes.JellyMode)
                levelTileClone.LevelNumber = levelTileClone.LevelNumber - 1;

            if (levelTileClone.LevelNumber == currentLevelNumber)
            {
                levelTileClone.IsCurrentLevel = true;
                
                // The unlock animation runs as its own coroutine on this manager, so the tile loop
                // keeps going.
                if (unlockLastLevel)
                    StartCoroutine(levelTileClone.UnlockLevelAnimation());
            }
            else if (levelTileClone.LevelNumber > currentLevelNumber)
            {
                // Levels past the current one are locked and keep the normal background.
                levelTileClone.IsLocked = true;
                levelTileClone.LevelState = EnumHelpers.LevelState.Normal;
            }
            else if (levelTileClone.LevelNumber < currentLevelNumber)
            {
                levelTileClone.IsLocked = false;

                if (selectedMode == EnumHelpers.GameplayModes.CookieMode)
                {
                    // Cookie status is keyed by the zero-based level index, so tile 5 looks up key
                    // 4; true means Complete and false means InComplete.
                    var cookieLevelStatus = selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.cookieFaLevelStatus : GameManager.instance.cookieEnLevelStatus;
                    if (cookieLevelStatus.Keys.Contains(levelTileClone.LevelNumber - 1))
                    {
                        if (cookieLevelStatus.FirstOrDefault(c => c.Key == levelTileClone.LevelNumber - 1).Value)
                        {
                            levelTileClone.LevelState = EnumHelpers.LevelState.Complete;
                        }
                        else
                        {
                            levelTileClone.LevelState = EnumHelpers.LevelState.InComplete;
                        }
                    }
                    else
                    {
                        // A passed cookie level with no stored status counts as Complete.
                        levelTileClone.LevelState = EnumHelpers.LevelState.Complete;
                    }
                }
                else
                {
                    levelTileClone.LevelState = EnumHelpers.LevelState.Complete;
                }
            }

            // Only one marker applies, in this order: a multiple of 20 gets the present, 24 gets
            // story (or nothing once chapters run out, without falling back to the wheel), and 12
            // gets the wheel. Levels already passed get none.
            if (selectedMode != EnumHelpers.GameplayModes.JellyMode)
            {
                if (levelTileClone.LevelNumber % 20 == 0 && levelTileClone.LevelNumber >= currentLevelNumber)
                {
                    levelTileClone.IsPresent = true;
                }
                else if (levelTileClone.LevelNumber % 8 == 0 && levelTileClone.LevelNumber >= currentLevelNumber && !TutorialScript.instance.tutorialLevelNumbers.Contains(levelTileClone.LevelNumber))
                {
                    if(remainingStoryChapters > 0)
                    {
                        levelTileClone.IsStory = true;
                        remainingStoryChapters--;
                    }
                }
                else if (levelTileClone.LevelNumber % 4 == 0 && levelTileClone.LevelNumber >= currentLevelNumber && !TutorialScript.instance.tutorialLevelNumbers.Contains(levelTileClone.LevelNumber))
                {
                    levelTileClone.IsWheel = true;
                }
            }
            else
            {
                // In Jelly mode the current tile is shown locked again after IsCurrentLevel
                // unlocked it.
                if (levelTileClone.LevelNumber == currentLevelNumber)
                {
                    levelTileClone.IsLocked = true;
                    levelTileClone.LevelState = EnumHelpers.LevelState.Normal;
                }
            }

            // Staggers the spawning so each tile's scale-in tween starts slightly after the
            // previous one.
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Returns the completed-level count for the mode and language, which OnEnable turns into the
    /// current level by adding one. Jelly Fa uses currentEpisode minus one, so the current level
    /// equals the stored episode; Jelly En returns -1.
    /// </summary>
    private int GetCurrentLevelNumber(EnumHelpers.GameplayModes mode, EnumHelpers.Lang lang)
    {
        if (mode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            if (lang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.DonutMode1FaCompletedLevels.Count;
            }
            else
            {
                return GameManager.instance.player.DonutMode1EnCompletedLevels.Count;
            }
        }
        else if (mode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            if (lang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.DonutMode2FaCompletedLevels.Count;
            }
            else
            {
                return GameManager.instance.player.DonutMode2EnCompletedLevels.Count;
            }
        }
        else if (mode == EnumHelpers.GameplayModes.BonzaMode)
        {
            if (lang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.BonzaModeFaCompletedLevels.Count;
            }
            else
            {
                return GameManager.instance.player.BonzaModeEnCompletedLevels.Count;
            }
        }
        else if (mode == EnumHelpers.GameplayModes.CookieMode)
        {
            if (lang == EnumHelpers.Lang.Fa)
            {
                return GameManager.instance.player.CookieModeFaCompletedLevels.Count;
            }
            else
            {
                return GameManager.instance.player.CookieModeEnCompletedLevels.Count;
            }
        }
        else
        {
            if (lang == EnumHelpers.Lang.Fa)
            {
                return PlayerPrefs.GetInt("currentEpisode", 0) - 1;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Chooses the static total for GameManager's language; Jelly uses the story count for Fa and 0
    /// otherwise.
    /// </summary>
    private int GetLevelCount(EnumHelpers.GameplayModes mode)
    {
        if (mode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            return GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? LevelSelectManager.donut1FaLevelcount : LevelSelectManager.donut1EnLevelcount;
        }
        else if (mode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            return GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? LevelSelectManager.donut2FaLevelcount : LevelSelectManager.donut2EnLevelcount;
        }
        else if (mode == EnumHelpers.GameplayModes.BonzaMode)
        {
            return GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? LevelSelectManager.bonzaFaLevelcount : LevelSelectManager.bonzaEnLevelcount;
        }
        else if (mode == EnumHelpers.GameplayModes.CookieMode)
        {
            return GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? LevelSelectManager.cookieFaLevelcount : LevelSelectManager.cookieEnLevelcount;
        }
        else
        {
            return GameManager.instance.selectedLang == EnumHelpers.Lang.Fa ? GameManager.instance.allStory.Count : 0;
        }
    }

    /// <summary>
    /// Each mode keeps its own language on the player data, and Jelly's is on playerExtra; the
    /// result depends on selectedMode being set first.
    /// </summary>
    public EnumHelpers.Lang GetSelectedLang()
    {
        if (selectedMode == EnumHelpers.GameplayModes.CookieMode)
        {
            return GameManager.instance.player.CookieModeLang;
        }
        else if (selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            return GameManager.instance.player.DonutMode1Lang;
        }
        else if (selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            return GameManager.instance.player.DonutMode2Lang;
        }
        else if (selectedMode == EnumHelpers.GameplayModes.BonzaMode)
        {
            return GameManager.instance.player.BonzaModeLang;
        }
        else
        {
            return GameManager.instance.playerExtra.JellyModeLang;
        }
    }

    /// <summary>
    /// pageCount is a signed step. The result is clamped to 0..maxSeasonNumber and then pulled back
    /// so no season beyond the current level's can be shown.
    /// </summary>
    public void ChangeSeason(int pageCount)
    {
        int oldSeasonNumber = seasonNumber;

        seasonNumber += pageCount;

        if (seasonNumber < 0)
        {
            seasonNumber = 0;
        }
        else if(seasonNumber > maxSeasonNumber)
        {
            seasonNumber = maxSeasonNumber;
        }

        // E.g. current level 26, moving +5 from season 0 with max 2: 5 clamps to 2, then 26 < 41
        // drops it to 1, where 26 >= 21 stops the loop.
        while (currentLevelNumber < (seasonNumber * 20 + 1))
        {
            seasonNumber--;
        }

        // A step that ends on the same season does not rebuild the grid.
        if (seasonNumber != oldSeasonNumber)
        {
            // Stops the old generator so two loops never add tiles to the same container.
            StopCoroutine(levelTilesGeneratorCoroutine);
            levelTilesGeneratorCoroutine = GoToSeason(seasonNumber);
            StartCoroutine(levelTilesGeneratorCoroutine);
        }
    }

    /// <summary>
    /// In the main menu this only hides the panel; in a gameplay scene it leaves through that
    /// scene's script instead.
    /// </summary>
    public void CloseLevelSelectPanel()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Cleared so the main menu does not reopen level select on return.
            GameManager.instance.backToLevelSelect = false;
            if (SceneManager.GetActiveScene().name == "CookieMode")
            {
                CookieGameplayScripts.instance.BackToMainMenu();
            }
            else if (SceneManager.GetActiveScene().name == "Gameplay")
            {
                GeneralGameplayScripts.instance.BackToMainMenu();
            }
        }
    }

    /// <summary>
    /// Yields until the asynchronous scene load completes, for use with StartCoroutine.
    /// </summary>
    public IEnumerator LoadScene(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
    }

}

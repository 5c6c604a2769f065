/*
 * Sets up Donut gameplay for whichever Donut mode is selected, when the component is enabled. It
 * registers the shared instance and chooses patterns and levels by that mode's player language. It
 * then loads the language's tile prefab, sets the selected language and level count, and opens the
 * level chosen in level select. The load methods pick the completed-level list by mode and
 * selected language and hand it, with the level list, to the shared level script. FillMeaningBoxes
 * shows one button for each answer of the current level, labelled with that answer's hint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DonutGameplayScripts : MonoBehaviour
{
    public GameObject meaningPanel;
    public List<Button> meaningBoxes;
    [HideInInspector]
    public static DonutGameplayScripts instance;

    public List<GeneralLevel> allDonutLevels { get; set; }
    public List<Pattern> allPatterns { get; set; }

    private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Patterns and levels are the sets of the selected Donut mode.
        if ((GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2 ? GameManager.instance.player.DonutMode2Lang : GameManager.instance.player.DonutMode1Lang) == EnumHelpers.Lang.Fa)
        {
            allPatterns = GameManager.instance.allFaPatterns;
            // Fa uses the lists already held on GameManager. Other languages load patterns and
            // levels for the selected mode through GameManager.
            allDonutLevels = GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2 ? GameManager.instance.allDonut2FaLevels : GameManager.instance.allDonut1FaLevels;
        }
        else
        {
            allPatterns = GameManager.instance.LoadPatterns(GameManager.instance.selectedMode);
            allDonutLevels = GameManager.instance.LoadDonutLevels(GameManager.instance.selectedMode);
        }

        // Any mode other than DonutMode_1 takes the else branch. That branch uses DonutMode2Lang
        // and also hides the meaning hint, which the DonutMode_1 branch does not do.
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            // The scale is read from the prefab that was just loaded, so it matches the current
            // language's tile.
            GeneralGameplayScripts.instance.donut = Resources.Load<Donut>((GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa) ? "Prefabs/Tiles/donut" : "Prefabs/Tiles/donut-en");
            GeneralGameplayScripts.instance.donutOriginalScale = GeneralGameplayScripts.instance.donut.transform.localScale;

            // This replaces the language chosen before setup with the player's language for this
            // mode, which the level source above was picked from.
            GameManager.instance.selectedLang = GameManager.instance.player.DonutMode1Lang;
        }
        else
        {
            GeneralGameplayScripts.instance.donut = Resources.Load<Donut>((GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa) ? "Prefabs/Tiles/donut" : "Prefabs/Tiles/donut-en");
            GeneralGameplayScripts.instance.donutOriginalScale = GeneralGameplayScripts.instance.donut.transform.localScale;

            GameManager.instance.selectedLang = GameManager.instance.player.DonutMode2Lang;

            HintScript.instance.HideMeaningHint();
        }

        GeneralGameplayScripts.instance.totalNumberOfLevels = allDonutLevels.Count;
        // Converts the 1-based selection to an index, so level 1 becomes 0. It runs after
        // selectedLang is set so that LoadLevel picks the completed list for the same language.
        LoadLevel(LevelSelectManager.instance.selectedLevelNumber - 1);
    }

    public bool LoadNextDonutLevel()
    {
        List<string> completedLevels = new List<string>();
        // If selectedMode is neither Donut mode, completedLevels stays the new empty list.
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            completedLevels = (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
                ? GameManager.instance.player.DonutMode1FaCompletedLevels
                : GameManager.instance.player.DonutMode1EnCompletedLevels;
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            completedLevels = (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
                ? GameManager.instance.player.DonutMode2FaCompletedLevels
                : GameManager.instance.player.DonutMode2EnCompletedLevels;
        }

        return GeneralGameplayScripts.instance.levelScript.LoadNextLevel(allDonutLevels, completedLevels);
    }

    public void LoadLevel(int LevelNumber)
    {
        List<string> completedLevels = new List<string>();
        if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
        {
            completedLevels = (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
                ? GameManager.instance.player.DonutMode1FaCompletedLevels
                : GameManager.instance.player.DonutMode1EnCompletedLevels;
        }
        else if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
        {
            completedLevels = (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
                ? GameManager.instance.player.DonutMode2FaCompletedLevels
                : GameManager.instance.player.DonutMode2EnCompletedLevels;
        }

        GeneralGameplayScripts.instance.levelScript.LoadLevel(LevelNumber, allDonutLevels, completedLevels);
    }

    public void CloseMeaningsPanel()
    {
        meaningPanel.SetActive(false);
    }

    public void FillMeaningBoxes()
    {
        GeneralLevel currentLevel = GeneralGameplayScripts.instance.levelScript.currentLevel;

        // Every box is hidden first, so boxes left over from a level with more answers do not stay
        // visible. For example, after a 4-answer level, a 2-answer level leaves boxes 2 and 3
        // hidden.
        foreach (Button btn in meaningBoxes)
        {
            btn.gameObject.SetActive(false);
        }

        // Boxes and hints are indexed by answer position, so meaningBoxes and Hints each need at
        // least Answers.Count entries. For example, 3 answers fill boxes 0 to 2 with Hints[0] to
        // Hints[2].
        for (int i = 0; i < currentLevel.Answers.Count; i++)
        {
            meaningBoxes[i].gameObject.SetActive(true);
            meaningBoxes[i].GetComponentInChildren<Text>().text = System.Collections.Fa.faConvert(currentLevel.Hints[i]);
        }
    }
}

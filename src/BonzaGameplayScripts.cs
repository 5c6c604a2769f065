/*
 * Sets up Bonza gameplay when the component is enabled. It registers itself as the shared instance
 * and chooses the level list by the player's Bonza language. It then loads the matching tile
 * prefab, updates the selected language and level count, and opens the level picked in level
 * select. Both load methods choose the completed-level list from the selected language and pass
 * it, with the level list, to the shared level script.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonzaGameplayScripts : MonoBehaviour
{
    [HideInInspector]
    public static BonzaGameplayScripts instance;

    public List<GeneralLevel> allBonzaLevels { get; set; }

    private void OnEnable()
    {
        // Only the first enabled component becomes the instance. A later one still runs the setup
        // below but does not replace it.
        if (instance == null)
        {
            instance = this;
        }

        HintScript.instance.HideMeaningHint();

        if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
        {
            // The level source follows the player's language for this mode, which is then copied
            // into selectedLang below.
            allBonzaLevels = GameManager.instance.allBonzaFaLevels;
        }
        else
        {
            allBonzaLevels = GameManager.instance.LoadBonzaLevels();
        }

        GeneralGameplayScripts.instance.donut = Resources.Load<Donut>((GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa) ? "Prefabs/Tiles/bonza" : "Prefabs/Tiles/bonza-en");
        GeneralGameplayScripts.instance.donutOriginalScale = GeneralGameplayScripts.instance.donut.transform.localScale;

        GameManager.instance.selectedLang = GameManager.instance.player.BonzaModeLang;
        GeneralGameplayScripts.instance.totalNumberOfLevels = allBonzaLevels.Count;
        // selectedLevelNumber is 1-based, so level 1 becomes index 0. This call has to come after
        // selectedLang is set, because LoadBonzaLevel uses that language to choose the
        // completed-level list.
        LoadBonzaLevel(LevelSelectManager.instance.selectedLevelNumber - 1);
    }

    public bool LoadNextBonzaLevel()
    {
        List<string> completedLevels = new List<string>();
        // Fa selects the Fa completed list, and any other language selects the En list.
        completedLevels = (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            ? GameManager.instance.player.BonzaModeFaCompletedLevels
            : GameManager.instance.player.BonzaModeEnCompletedLevels;

        return GeneralGameplayScripts.instance.levelScript.LoadNextLevel(allBonzaLevels, completedLevels);
    }

    public void LoadBonzaLevel(int LevelNumber)
    {
        List<string> completedLevels = new List<string>();
        completedLevels = (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
            ? GameManager.instance.player.BonzaModeFaCompletedLevels
            : GameManager.instance.player.BonzaModeEnCompletedLevels;

        GeneralGameplayScripts.instance.levelScript.LoadLevel(LevelNumber, allBonzaLevels, completedLevels);
    }
}

/*
 * Runs story episodes as click-through dialog scenes on top of the game. ShowCurrentEpisode or
 * ShowEpisode picks the first story node for an episode, mutes the music, opens the story
 * container and starts SetParts. SetParts fades in the title, place and time, waits 1.5 seconds,
 * then wires the invisible full-screen button to ShowNextDialog. Each click on that button shows
 * one dialog until the list runs out and HideStory closes everything. Episode progress is kept in
 * PlayerPrefs under "currentEpisode", and FinishCurrentEpisode advances it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using static System.Collections.Fa;

public class StoryTeller : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake only while it is still null, so a later instance never
    /// replaces the first.
    /// </summary>
    public static StoryTeller instance = null;
    /// <summary>
    /// Next episode to show, loaded from PlayerPrefs with 0 as the default.
    /// </summary>
    private int currentEpisode;

    private StoryNode currentNode;
    /// <summary>
    /// Index into currentNode.Dialogs of the dialog the next click shows; SetParts resets it to 0.
    /// </summary>
    private int dialogCounter;

    /// <summary>
    /// Character slots indexed by dialog.LMR cast to int; the name texts below use the same index.
    /// </summary>
    public List<Image> charactersLMR;
    public List<Text> charactersLMRNameText;

    public GameObject storyContainers;

    public Text bubbleText;
    public GameObject bubble;

    public Button invisibleNextButton;

    public Button skipButton;

    public List<Sprite> maziyarSprites;
    public List<Sprite> mandanaSprites;
    public List<Sprite> atoosaSprites;
    public List<Sprite> ostadSprites;
    public List<Sprite> piremardSprites;
    public List<Sprite> hajzabihSprites;
    public List<Sprite> amooSprites;
    public List<Sprite> naratorSprites;
    public List<Sprite> pirezanSprites;
    public List<Sprite> customerSprites;
    public List<Sprite> behnamBaniSprites;
    public List<Sprite> hamedHomayounSprites;
    public List<Sprite> hamidHiradSprites;
    public List<Sprite> bahadorSprites;

    public List<AudioClip> clips;

    /// <summary>
    /// dialog.Character cast to int indexes this list, so the order built in Awake decides which
    /// sprite set each character value gets.
    /// </summary>
    List<List<Sprite>> allcharactersPos;

    public Text titleText;
    public Text placeText;
    public Text timeText;

    [HideInInspector] public bool isActive;
    [HideInInspector] public bool isCurrentLevel;

    public void Awake()
    {
        if (instance == null) instance = this;

        currentEpisode = PlayerPrefs.GetInt("currentEpisode", 0);

        // Ostad is second and Mandana third here, unlike the field order above, and that position
        // is what dialog.Character selects.
        allcharactersPos = new List<List<Sprite>>()
        {
            maziyarSprites,
            ostadSprites,
            mandanaSprites,
            atoosaSprites,
            piremardSprites,
            hajzabihSprites,
            amooSprites,
            naratorSprites,
            pirezanSprites,
            customerSprites,
            behnamBaniSprites,
            hamedHomayounSprites,
            hamidHiradSprites,
            bahadorSprites,
        };
    }

    public AudioSource musicAudioSource;

    public void ShowCurrentEpisode()
    {
        // Takes the first node with this episode number. With no match the scene never opens, and
        // the music plays on.
        currentNode = GameManager.instance.allStory.FirstOrDefault(n => n.EpisodeNumber == currentEpisode);

        if (currentNode == null) return;

        musicAudioSource.mute = true;

        storyContainers.SetActive(true);
        isActive = true;

        // Set only here and not in ShowEpisode, so replaying an old episode does not mark it as
        // the current level.
        isCurrentLevel = true;

        StartCoroutine(SetParts());
    }

    public void ShowEpisode(int episodeNumber)
    {
        currentNode = GameManager.instance.allStory.FirstOrDefault(n => n.EpisodeNumber == episodeNumber);

        if (currentNode == null) return;

        musicAudioSource.mute = true;

        storyContainers.SetActive(true);
        isActive = true;

        StartCoroutine(SetParts());
    }

    IEnumerator SetParts()
    {
        titleText.GetComponent<TextFade>().FadeIn();
        titleText.text = Fa.faConvert($"قسمت {currentNode.EpisodeNumber} \n{currentNode.Title}");

        placeText.GetComponent<TextFade>().FadeIn();
        // A place of "none" means the text stays blank; the same rule holds for the time below.
        placeText.text = currentNode.Place != "none" ? Fa.faConvert(currentNode.Place) : string.Empty;

        timeText.GetComponent<TextFade>().FadeIn();
        timeText.text = currentNode.Time != "none" ? Fa.faConvert(currentNode.Time) : string.Empty;

        yield return new WaitForSeconds(1.5f);

        // Clearing first keeps ShowNextDialog attached once when episodes are replayed, so one
        // click never advances two dialogs.
        invisibleNextButton.onClick.RemoveAllListeners();
        invisibleNextButton.onClick.AddListener(ShowNextDialog);

        skipButton.gameObject.SetActive(true);

        bubble.SetActive(true);

        dialogCounter = 0;
        ShowNextDialog();
    }

    public void ShowNextDialog()
    {
        GameManager.instance.PlaySkipDialogClip();

        // With 3 dialogs, calls with counter 0, 1 and 2 show them, and the fourth call (counter 3)
        // closes the story.
        if (dialogCounter >= currentNode.Dialogs.Count)
        {
            HideStory();

            return;
        }

        var dialog = currentNode.Dialogs[dialogCounter];

        HideAllCharacters();

        // Set characters
        charactersLMR[(int)dialog.LMR].gameObject.SetActive(true);
        charactersLMR[(int)dialog.LMR].enabled = true;

        charactersLMRNameText[(int)dialog.LMR].text = Fa.faConvert(dialog.CharacterNameFa);

        // dialog.Pos picks the pose within that character's sprites; a null entry disables the
        // image while the name text stays.
        var character = allcharactersPos[(int)dialog.Character];

        if (character[(int)dialog.Pos] != null)
            charactersLMR[(int)dialog.LMR].sprite = character[(int)dialog.Pos];
        else
            charactersLMR[(int)dialog.LMR].enabled = false;

        // Set the bubble
        bubbleText.text = Fa.faConvert(dialog.Text.Replace("&", "\n"));

        if (dialog.SFX != DialogEnums.SFX.none)
        {
            // The SFX value indexes clips, so the clip list must follow the order of that enum.
            GetComponent<AudioSource>().clip = clips[(int)dialog.SFX];
            GetComponent<AudioSource>().Play();
        }

        dialogCounter++;
    }

    public void HideStory()
    {
        skipButton.gameObject.SetActive(false);

        bubble.SetActive(false);

        HideAllCharacters();

        musicAudioSource.mute = false;
        // The effect source is paused, not stopped, when the story ends.
        GetComponent<AudioSource>().Pause();

        titleText.GetComponent<TextFade>().DisappearText();
        placeText.GetComponent<TextFade>().DisappearText();
        timeText.GetComponent<TextFade>().DisappearText();

        invisibleNextButton.onClick.RemoveAllListeners();

        storyContainers.SetActive(false);
        isActive = false;
    }

    void HideAllCharacters()
    {
        foreach (var item in charactersLMR)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void FinishCurrentEpisode()
    {
        // Saving right away makes the next launch start from the following episode.
        currentEpisode++;
        PlayerPrefs.SetInt("currentEpisode", currentEpisode);

        isCurrentLevel = false;
    }

    public void CheckForStory(int levelNumber)
    {
        // For levelNumber 15, 16 % 8 is 0, so the current episode shows if level 16 is not a
        // tutorial level and IsLastLevel(15) is true.
        if ((levelNumber + 1) % 8 == 0 && !TutorialScript.instance.tutorialLevelNumbers.Contains(levelNumber + 1) && GameManager.instance.IsLastLevel(levelNumber)) ShowCurrentEpisode();
    }
}

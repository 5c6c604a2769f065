// Scene builder: CookieMode, with the prefabs its scripts load or instantiate. The grid of tiles sits
// above the circle of letters; popups, panels and the level select start inactive.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VideoAd_Scripts;
using static SceneKit;

public static class CookieModeScene
{
    static GameObject tile, cookieLetter;
    static BravoAnimation bravo;

    public static void Build()
    {
        Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        var music = Add<AudioSource>("Music");

        var game = Add<CookieGameplayScripts>("CookieGameplayScripts");
        game.audioSource = music;
        game.currentWordText = Add<Text>("Canvas/CurrentWord");
        game.txtCoinCount = Add<Text>("Canvas/TopBar/CoinBox/CoinCount");
        game.normalCookieSprite = Named("normal");
        game.correctCookieSprite = Named("correct");
        game.wrongCookieSprite = Named("wrong");
        game.hintCookieSprite = Named("hint");
        game.dummyAnswerCookieSprite = Named("dummy");

        // The grid (rect centred on its position, 9 by 6 cells) and the circle of letters under it.
        var tiles = Add<TileManager>("Tiles");
        tiles.transform.position = new Vector3(0, 3, 0);
        tiles.GetComponent<RectTransform>().rect = new Rect(-4.5f, -3, 9, 6);
        tiles.tile = tile;
        tiles.coinContainerPosition = Obj("Canvas/TopBar/CoinBox").transform;
        var letters = Add<LetterContainer>("Letters");
        letters.transform.position = new Vector3(0, -3, 0);
        Add<SpriteRenderer>("Letters").size = new Vector2(6.2f, 6.2f);
        letters.cookieLetter = cookieLetter;
        Add<LineRendererCookie>("LineRenderer");

        var help = Add<CookieHelpScript>("Canvas/Help");
        help.hintButton = Add<Button>("Canvas/Help/HintButton");
        help.ShuffleButton = Add<Button>("Canvas/Help/ShuffleButton");
        help.hintButton.onClick.AddListener(help.GetHelp);
        help.ShuffleButton.onClick.AddListener(help.ShuffleCookies);

        var coins = CoinBox(game.txtCoinCount);

        var cup = Add<CupDummyAnswer>("Canvas/Cup");
        cup.answerCounterText = Add<Text>("Canvas/Cup/Counter");
        cup.coinBox = coins.transform;
        cup.coinContainer = Obj("Canvas/Cup/Coins", null, false);
        cup.coins = Enumerable.Range(1, 3).Select(i => Obj("Canvas/Cup/Coins/Coin" + i)).ToList();

        var shared = Add<SharedCookieScripts>("Canvas/Shared");
        shared.ratePanel = Obj("Canvas/RatePanel", null, false);

        // The level finish popup with its character, and the wheel it may open.
        var finish = Add<LevelFinishPopup>("Canvas/LevelFinish", null, false);
        game.levelfinishPanel = finish.gameObject;
        finish.musicAudioSource = music;
        foreach (var field in new[] { "totalCoin", "totalBaghlava", "totalStar", "addedCoin", "addedBaghlava", "addedStar", "levelNumber", "seasonFinishText" })
        {
            Set(finish, field, Add<Text>("Canvas/LevelFinish/" + field));
        }
        finish.nextLevelButton = Add<Button>("Canvas/LevelFinish/NextLevelButton");
        finish.homeButton = Add<Button>("Canvas/LevelFinish/HomeButton");
        finish.nextLevelButton.onClick.AddListener(game.LoadNextLevel);
        finish.homeButton.onClick.AddListener(game.BackToMainMenu);
        shared.videoButton = Add<Button>("Canvas/LevelFinish/VideoButton", null, false);
        shared.videoButton.onClick.AddListener(finish.ShowAd);
        var character = Add<LevelFinishCharacter>("Canvas/LevelFinish/Character");
        finish.levelFinishCharacter = character;
        character.prize = Obj("Canvas/LevelFinish/Character/Prize", null, false);
        character.coinBoxTransform = coins.transform;
        var wheel = Add<WheelOfChance>("Canvas/Wheel");
        wheel.wheelContainer = Obj("Canvas/Wheel/Container", null, false);
        wheel.prizeText = Enumerable.Range(0, 6).Select(i => Add<Text>("Canvas/Wheel/Container/Prize" + i)).ToList();

        // Level select, opened again by the popup's next level button.
        game.levelSelect = LevelSelect(false).gameObject;

        // Season banner, story, tutorial and popups.
        var season = Add<SeasonCanvas>("Canvas/Season");
        season.container = Obj("Canvas/Season/Container", null, false);
        season.modeNameText = Faded("Canvas/Season/Container/ModeName");
        season.seasonNameText = Faded("Canvas/Season/Container/SeasonName");
        Story(music);

        var tutorial = Add<TutorialScript>("Tutorial");
        tutorial.tutorialPanel = Obj("Canvas/Tutorial", null, false);
        // The container of cloned buttons and the hand stay visible while the dimming panel is off.
        tutorial.tutorialContainer = Obj("Canvas/TutorialContainer");
        tutorial.hintHand = Obj("Canvas/HintHand", null, false);
        tutorial.Character = Obj("Canvas/Tutorial/Character", null, false);
        tutorial.BubbleText = Add<Text>("Canvas/Tutorial/Character/Bubble");
        tutorial.invisibleNextButton = Add<Button>("Canvas/Tutorial/NextButton", null, false);
        tutorial.cookieHintButton = help.hintButton;
        tutorial.nextLevelButton = finish.nextLevelButton;
        tutorial.coinResult = finish.addedCoin.gameObject;
        tutorial.baghlavaResult = finish.addedBaghlava.gameObject;
        tutorial.starResult = finish.addedStar.gameObject;
        tutorial.cupDummy = cup.gameObject;

        var popups = Add<PopupManager>("PopupManager");
        popups.allLevelsFinishedPanel = Obj("Canvas/AllLevelsFinished", null, false);
        popups.claimPrizePopup = Add<ClaimPrizePopup>("Canvas/ClaimPrizePopup", null, false);
        popups.prizeListPopup = Add<PrizeListPopup>("Canvas/PrizeListPopup", null, false);
        popups.referralEntryPopup = Add<ReferralEntryPopup>("Canvas/ReferralEntryPopup", null, false);
        Add<TapsellManager>("Tapsell");

        // Feedback: the bravo and warning banners, and the fireworks.
        var bravoScript = Add<BravoScript>("Canvas/Bravo");
        bravoScript.bravoAnimation = bravo;
        bravoScript.bravoSpriteList = Enumerable.Range(0, 5).Select(i => Named("bravo" + i)).ToList();
        bravoScript.warningSpriteList = new List<Sprite> { Named("warning") };
        Add<ParticleScripts>("Particles").particles = new[] { "FireworkOrange", "MagicPoof" }
            .Select(p => Add<ParticleSystem>("Particles/" + p, null, false)).ToList();
        FillAll();
    }

    /// <summary>Runs inside Prefabs.Register.</summary>
    public static void RegisterPrefabs()
    {
        var cookieTile = Prefabs.Make<CookieTile>("CookieTile");
        cookieTile.gameObject.AddComponent<SpriteRenderer>();
        cookieTile.letterText = Add<TextMeshPro>("Letter", cookieTile.gameObject);
        // Not placeholders, so that GameHost.Show (asking for a UI Text first) does not give them one.
        cookieTile.letterText.gameObject.placeholder = false;
        cookieTile.keyLetterSprite = Obj("KeyLetter", cookieTile.gameObject, false);
        cookieTile.keyLetterSprite.AddComponent<SpriteRenderer>();
        cookieTile.coinSprite = Named("coin");
        cookieTile.backgroundDiscovered = Named("discovered");
        tile = cookieTile.gameObject;

        var letter = Prefabs.Make<CookieLetter>("CookieLetter");
        letter.gameObject.tag = "CookieLetter";
        letter.gameObject.AddComponent<SpriteRenderer>();
        letter.gameObject.AddComponent<CircleCollider2D>();
        letter.gameObject.AddComponent<LetterLabel>();
        letter.LetterText = Add<TextMeshPro>("Text", letter.gameObject);
        letter.LetterText.gameObject.placeholder = false;
        cookieLetter = letter.gameObject;

        // Made inactive: BravoScript sets its sprite and multiplier, then activates it.
        bravo = Prefabs.Make<BravoAnimation>("Bravo");
        bravo.gameObject.AddComponent<Image>();
        bravo.gameObject.SetActive(false);
        Fill(cookieTile);
        Fill(letter);
        Fill(bravo);
    }

    static Sprite Named(string name)
    {
        return new Sprite { name = name };
    }

}

/// <summary>
/// Host-side label, not a game script: names each letter clone after its place on the circle
/// (Letter1, Letter2, ...), so that the host's drag can name the letters a player sees.
/// </summary>
public class LetterLabel : MonoBehaviour
{
    void Start()
    {
        name = "Letter" + (LetterContainer.instance.allCookies.IndexOf(GetComponent<CookieLetter>()) + 1);
    }
}

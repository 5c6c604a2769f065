// Scene builder: Gameplay, the Donut 1, Donut 2 and Bonza levels. The board, hints, level finish popup,
// wheel, season banner, story, tutorial and the scene's own level select; panels that open later start inactive.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VideoAd_Scripts;
using static SceneKit;

/// <summary>
/// Builds the Gameplay scene. Build relies on the static bravo prefab, so RegisterPrefabs must run
/// first, inside Prefabs.Register during GameHost.Start.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// Set by RegisterPrefabs and given to BravoScript by Build.
    /// </summary>
    static BravoAnimation bravo;

    public static void Build()
    {
        // The MainCamera tag lets scripts find this camera by tag.
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        var music = Add<AudioSource>("Music");

        // The board: pieces are laid out in the Donut container's rect (Bonza pieces too), 18 units square.
        var general = Add<GeneralGameplayScripts>("GameplayManager");
        // Both mode managers start inactive under one parent; which one GeneralGameplayScripts
        // turns on is left to that script.
        general.donutGameplayManager = Add<DonutGameplayScripts>("GameplayManager/Donut", null, false);
        general.bonzaGameplayManager = Add<BonzaGameplayScripts>("GameplayManager/Bonza", null, false);
        // Each container gets an 18 by 18 rect centred on its origin, from -9 to 9 on each axis.
        general.donutContainer = Board("Board/DonutContainer");
        general.bonzaContainer = Board("Board/BonzaContainer");
        general.donutModeCharacter = Obj("Canvas/DonutCharacter");
        general.bonzaModeCharacter = Obj("Canvas/BonzaCharacter", null, false);
        general.happyCharacterFace = Obj("Canvas/HappyFace", null, false);
        general.bonzaQuestion = Add<Text>("Canvas/BonzaQuestion", null, false);
        general.txtLevelNumber = Add<Text>("Canvas/TopBar/LevelNumber");
        general.txtCoinCount = Add<Text>("Canvas/TopBar/CoinBox/CoinCount");
        general.inputField = Add<InputField>("Canvas/LevelInput");
        general.ratePanel = Obj("Canvas/RatePanel", null, false);
        general.videoButton = Add<Button>("Canvas/VideoButton", null, false);

        // Four answer boxes, Answer1 to Answer4, each an inactive object that holds a Text, a
        // Vajeyab and a Button.
        general.answerBoxes = Enumerable.Range(1, 4).Select(i => Box<Vajeyab>("Canvas/Answers/Answer" + i)).ToList();
        var donut = general.donutGameplayManager;
        donut.meaningPanel = Obj("Canvas/MeaningPanel", null, false);
        donut.meaningBoxes = Enumerable.Range(1, 4).Select(i => Box<Text>("Canvas/MeaningPanel/Meaning" + i)).ToList();

        // Hints, coins and the mini shop.
        var hints = Add<HintScript>("Canvas/Hints");
        // Button wires the listener when the object is made, as the editor would.
        hints.LetterHintButton = Button("Canvas/Hints/LetterHint", hints.LetterHint);
        hints.WordHintButton = Button("Canvas/Hints/WordHint", hints.WordHint);
        hints.MeaningHintButton = Button("Canvas/Hints/MeaningHint", hints.MeaningHint);
        hints.ShuffleHintButton = Button("Canvas/Hints/ShuffleHint", hints.ShuffleHint);
        // The coin box shows the same Text the gameplay script updates.
        var coins = CoinBox(general.txtCoinCount);
        var frame = Add<FrameZoom>("Canvas/FrameZoom");
        frame.ZoomedFrame = Obj("Canvas/ZoomedFrame", null, false);
        frame.transparentPanel = Obj("Canvas/TransparentPanel", null, false);
        var bravoScript = Add<BravoScript>("Canvas/Bravo");
        bravoScript.bravoAnimation = bravo;
        // Blank, unnamed sprites: five for bravo and two for warnings.
        bravoScript.bravoSpriteList = Sprites(5);
        bravoScript.warningSpriteList = Sprites(2);
        Add<ParticleScripts>("Particles").particles = new List<ParticleSystem>
        {
            Add<ParticleSystem>("Particles/FireworkOrange", null, false),
            Add<ParticleSystem>("Particles/MagicPoof", null, false)
        };
        Add<TapsellManager>("Tapsell");
        Add<PopupManager>("PopupManager").allLevelsFinishedPanel = Obj("Canvas/AllLevelsFinished", null, false);

        // The level finish popup with its character and prize.
        var popup = Add<LevelFinishPopup>("Canvas/LevelFinish", null, false);
        general.levelfinishPanel = popup.gameObject;
        popup.musicAudioSource = music;
        popup.totalCoin = Add<Text>("Canvas/LevelFinish/Coins/Total");
        popup.addedCoin = Add<Text>("Canvas/LevelFinish/Coins/Added");
        popup.totalBaghlava = Add<Text>("Canvas/LevelFinish/Baghlava/Total");
        popup.addedBaghlava = Add<Text>("Canvas/LevelFinish/Baghlava/Added");
        popup.totalStar = Add<Text>("Canvas/LevelFinish/Stars/Total");
        popup.addedStar = Add<Text>("Canvas/LevelFinish/Stars/Added");
        popup.starIcon = Obj("Canvas/LevelFinish/Stars/Icon");
        popup.levelNumber = Add<Text>("Canvas/LevelFinish/LevelNumber");
        popup.nextLevelButton = Button("Canvas/LevelFinish/NextLevel", general.LoadNextLevel);
        popup.homeButton = Button("Canvas/LevelFinish/Home", general.BackToMainMenu);
        // The video button is a separate object on the canvas, but it plays the ad through the
        // popup.
        general.videoButton.onClick.AddListener(popup.ShowAd);
        popup.seasonFinishText = Add<Text>("Canvas/LevelFinish/SeasonFinish", null, false);
        // The SeasonFinish object holds both the popup's Text and a SeasonFinishText script, and
        // it starts hidden.
        Add<SeasonFinishText>("Canvas/LevelFinish/SeasonFinish", null, false);
        var character = Add<LevelFinishCharacter>("Canvas/LevelFinish/Result");
        popup.levelFinishCharacter = character;
        character.character = Obj("Canvas/LevelFinish/Result/Character");
        character.prize = Obj("Canvas/LevelFinish/Result/Prize", null, false);
        // The three coins sit under the inactive prize object and start inactive themselves.
        character.coins = Enumerable.Range(1, 3).Select(i => Obj("Canvas/LevelFinish/Result/Prize/Coin" + i, null, false)).ToList();
        character.coinBoxTransform = coins.transform;
        character.Background = Add<Image>("Canvas/LevelFinish/Result/Background");

        // The wheel of chance, the season banner and the story.
        var wheel = Add<WheelOfChance>("Canvas/Wheel");
        wheel.wheelContainer = Obj("Canvas/Wheel/Container", null, false);
        wheel.wheel = Obj("Canvas/Wheel/Container/Wheel");
        wheel.rotateButton = Add<Button>("Canvas/Wheel/Container/Rotate");
        // The six prize texts are children of the wheel object, so they are parented to it rather
        // than to the container.
        wheel.prizeText = Enumerable.Range(1, 6).Select(i => Add<Text>("Canvas/Wheel/Container/Wheel/Prize" + i)).ToList();
        wheel.frameLights = Enumerable.Range(1, 2).Select(i => Obj("Canvas/Wheel/Container/Light" + i, null, false)).ToList();
        var season = Add<SeasonCanvas>("Canvas/Season");
        season.container = Obj("Canvas/Season/Container", null, false);
        season.modeNameText = Faded("Canvas/Season/Container/ModeName");
        season.seasonNameText = Faded("Canvas/Season/Container/SeasonName");
        // The story shares the scene's music source.
        Story(music);

        // The tutorial points at the popup's results and the hint buttons.
        var tutorial = Tutorial("Canvas/Tutorial");
        tutorial.nextLevelButton = popup.nextLevelButton;
        // The tutorial points at each result group (Coins, Baghlava, Stars), the parent of each
        // total text, not at the text itself.
        tutorial.coinResult = popup.totalCoin.transform.parent.gameObject;
        tutorial.baghlavaResult = popup.totalBaghlava.transform.parent.gameObject;
        tutorial.starResult = popup.totalStar.transform.parent.gameObject;
        tutorial.letterHintButton = hints.LetterHintButton;
        tutorial.wordHintButton = hints.WordHintButton;
        tutorial.meaningHintButton = hints.MeaningHintButton;
        tutorial.shuffleHintButton = hints.ShuffleHintButton;

        // The scene's own level select, opened by "next level".
        general.levelSelect = LevelSelect(false).gameObject;
        // Runs last: Fill skips fields that already hold a value, so only the fields left unset
        // above get placeholders.
        FillAll();
    }

    /// <summary>Runs inside Prefabs.Register.</summary>
    public static void RegisterPrefabs()
    {
        // Each piece is registered at "Prefabs/Tiles/" plus its name. Donut pieces are scaled to
        // 0.4 and Bonza pieces to 0.3.
        Piece("donut", 0.4f);
        Piece("donut-en", 0.4f);
        Piece("bonza", 0.3f);
        Piece("bonza-en", 0.3f);
        // The arrow is registered at "Prefabs/arrow" as a bare sprite prefab.
        Prefabs.Make<SpriteRenderer>("arrow", "Prefabs/arrow");
        bravo = Prefabs.Make<BravoAnimation>("Bravo");
        bravo.gameObject.AddComponent<Image>();
        // Made inactive: BravoScript sets it up, then activates it.
        bravo.gameObject.SetActive(false);
        Fill(bravo);
    }

    // A letter piece: its sprite, a collider the finger picks it by, its drag and its letter.
    static void Piece(string name, float scale)
    {
        var piece = Prefabs.Make<Donut>(name, "Prefabs/Tiles/" + name);
        var root = piece.gameObject;
        root.transform.localScale = new Vector3(scale, scale, scale);
        root.AddComponent<SpriteRenderer>();
        // Unity scales a collider's radius with the transform, so radius 3 gives 1.2 units for a
        // donut piece and 0.9 for a Bonza piece.
        root.AddComponent<CircleCollider2D>().radius = 3;
        root.AddComponent<DonutDrag>();
        // The piece's letter is a TextMeshPro on a child object named Letter.
        piece.donutText = Add<TMPro.TextMeshPro>("Letter", root);
        // Fill runs after donutText is set, so only the fields left empty get blanks.
        Fill(piece);
    }

    static GameObject Board(string path)
    {
        // Obj has already put a RectTransform on the object, so Add returns that one and only its
        // rect is changed.
        Add<RectTransform>(path).rect = new Rect(-9, -9, 18, 18);
        return Obj(path);
    }

    // A box of the answer or meaning list: a button with its text (and its script) on one object.
    static Button Box<T>(string path) where T : Component
    {
        // All three components go on one inactive object. When T is Text, the second Add returns
        // the existing Text; the Button is what the caller keeps.
        Add<Text>(path, null, false);
        Add<T>(path, null, false);
        return Add<Button>(path, null, false);
    }



}

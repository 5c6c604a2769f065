// Scene builder: OnlineGameplay, a match against the computer opponent, with the letter prefab it places.
using Menu_Scripts.Online_Menus;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class OnlineGameplayScene
{
    /// <summary>
    /// RegisterPrefabs sets this and Build reads it, so RegisterPrefabs must run first or the
    /// letter container is given null.
    /// </summary>
    static GameObject cookieLetter;

    public static void Build()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        // The camera sits at z -10, the same depth used in the Jelly scene.
        camera.transform.position = new Vector3(0, 0, -10);

        var game = Add<OnlineGameplayScripts>("OnlineGameplayScripts");
        game.txtCoinCount = Add<Text>("Canvas/TopBar/CoinCount");
        game.currentWordText = Add<Text>("Canvas/Word");
        game.playerScoreText = Add<Text>("Canvas/ScoreBar/PlayerScore");
        game.opponentScoreText = Add<Text>("Canvas/ScoreBar/OpponentScore");
        // Both score texts start at "0", and the player's bar starts with a fill of 0.5, which is
        // half of its range.
        game.playerScoreText.text = game.opponentScoreText.text = "0";
        game.playerScoreBar = Add<Image>("Canvas/ScoreBar/PlayerBar").gameObject;
        game.playerScoreBar.GetComponent<Image>().fillAmount = .5f;
        game.plate = Add<SpriteRenderer>("Plate");
        game.testOptions = Obj("Canvas/TestOptions", null, false);
        game.testOptionsAutoLevel = Add<Text>("Canvas/TestOptions/AutoLevel");
        // The level step buttons call NextCookieLevel and PreviousCookieLevel on the gameplay
        // script.
        Button("Canvas/NextLevel", game.NextCookieLevel);
        Button("Canvas/PreviousLevel", game.PreviousCookieLevel);

        // LetterContainer and a SpriteRenderer share the Plate/Letters object, the renderer is
        // sized 6.2 by 6.2 units, and the container takes the cookie letter prefab from
        // RegisterPrefabs.
        var letters = Add<LetterContainer>("Plate/Letters");
        Add<SpriteRenderer>("Plate/Letters").size = new Vector2(6.2f, 6.2f);
        letters.cookieLetter = cookieLetter;
        Add<LineRendererCookie>("LineRenderer");

        var help = Add<OnlineHelpScript>("Help");
        // The answer count and hint buttons call ShowAnswerCount and ShowHint on the same help
        // script.
        help.answerCountButton = Button("Canvas/AnswerCountButton", help.ShowAnswerCount);
        help.lockImage = Obj("Canvas/AnswerCountButton/Lock");
        help.answerCountText = Add<Text>("Canvas/AnswerCountButton/Count", null, false);
        help.hintButton = Button("Canvas/HintButton", help.ShowHint);
        Add<OpponentScript>("Opponent").opponentLevelText = Add<Text>("Canvas/OpponentLevel");

        // TimerScript and its Text share Canvas/Timer, and the timer holds the finish popup, whose
        // two buttons replay the match or return to the main menu through the gameplay script.
        var timer = Add<TimerScript>("Canvas/Timer");
        Add<Text>("Canvas/Timer");
        timer.finishPopup = Obj("Canvas/FinishPopup", null, false);
        timer.finishPopupText = Add<Text>("Canvas/FinishPopup/Text");
        Button("Canvas/FinishPopup/Replay", game.ReplayOnlineGame);
        Button("Canvas/FinishPopup/BackToMainMenu", game.BackToMainMenu);

        // The menu over the match: character select, then the opponent finder.
        var menus = Add<OnlineMenuManager>("OnlineMenuManager");
        // OnlineMenuManager switches between these objects: GoToCharacterSelectMenu and
        // GoToOpponentFinderMenu each turn one submenu on and the other off.
        menus.menu = Obj("Canvas/OnlineMenu", null, false);
        menus.characterSelectMenu = Obj("Canvas/OnlineMenu/CharacterSelect", null, false);
        var select = Add<CharacterSelectManager>("Canvas/OnlineMenu/CharacterSelect");
        select.allCharacters = new System.Collections.Generic.List<CharacterSelectItem>();
        select.allCharacterSprites = new System.Collections.Generic.List<Sprite>();
        // There are three character items, and item i gets characterIndex i. One sprite is added
        // per item, so both lists hold three entries in the same order.
        for (int i = 0; i < 3; i++)
        {
            var item = Add<CharacterSelectItem>("Canvas/OnlineMenu/CharacterSelect/Character" + i);
            item.characterIndex = i;
            item.characterImage = Add<Image>("Canvas/OnlineMenu/CharacterSelect/Character" + i);
            select.allCharacters.Add(item);
            select.allCharacterSprites.Add(new Sprite());
        }
        menus.opponentFinderMenu = Obj("Canvas/OnlineMenu/OpponentFinder", null, false);
        var finder = Add<OpponentFinderMenu>("Canvas/OnlineMenu/OpponentFinder");
        // The finder gets name texts and containers for both sides, plus a loading container whose
        // text starts as an ellipsis.
        finder.opponentNameText = Add<Text>("Canvas/OnlineMenu/OpponentFinder/Opponent/Name");
        finder.opponentNameText.text = "حریف";
        finder.opponentContainer = Obj("Canvas/OnlineMenu/OpponentFinder/Opponent");
        finder.playerNameText = Add<Text>("Canvas/OnlineMenu/OpponentFinder/Player/Name");
        finder.playerContainer = Obj("Canvas/OnlineMenu/OpponentFinder/Player");
        finder.loadingContainer = Obj("Canvas/OnlineMenu/OpponentFinder/Loading");
        Add<Text>("Canvas/OnlineMenu/OpponentFinder/Loading/Text").text = "...";
        FillAll();
    }

    /// <summary>Runs inside Prefabs.Register.</summary>
    public static void RegisterPrefabs()
    {
        // The letter prefab is tagged CookieLetter and has a circle collider of radius 0.5, which
        // is one unit across at scale 1, plus a TextMeshPro child named Letter.
        var letter = Prefabs.Make<CookieLetter>("CookieLetter");
        letter.gameObject.tag = "CookieLetter";
        letter.gameObject.AddComponent<SpriteRenderer>();
        letter.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        letter.LetterText = Add<TMPro.TextMeshPro>("Letter", letter.gameObject);
        // The GameObject is kept rather than the component, to match the GameObject type that
        // Build assigns to the letter container.
        cookieLetter = letter.gameObject;
        Fill(letter);
    }
}

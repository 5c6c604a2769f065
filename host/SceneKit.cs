// The host's scene-building kit: makes objects at paths and gives every serialized reference that a
// builder leaves empty a blank placeholder, as a scene saved in the editor would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>Finds or makes the object at a slash path under a root (or at the scene's root); sets its state when given.</summary>
    public static GameObject Obj(string path, GameObject root = null, bool? active = null)
    {
        Transform parent = root == null ? null : root.transform;
        GameObject go = null;
        foreach (var name in path.Split('/'))
        {
            go = parent == null
                ? EngineLoop.Objects.FirstOrDefault(o => o.transform.parent == null && o.name == name)
                : parent.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
            if (go == null)
            {
                go = new GameObject(name) { placeholder = true };
                go.AddComponent<RectTransform>();
                go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        if (active.HasValue)
        {
            go.SetActive(active.Value);
        }
        return go;
    }

    /// <summary>Puts a component on the object at a path (made if missing).</summary>
    public static T Add<T>(string path, GameObject root = null, bool? active = null) where T : Component
    {
        var go = Obj(path, root, active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>Sets a field (public or private) of a script by name, as the inspector would.</summary>
    public static void Set(object script, string field, object value)
    {
        FieldOf(script.GetType(), field).SetValue(script, value);
    }

    static FieldInfo FieldOf(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            var f = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null)
            {
                return f;
            }
        }
        throw new Exception("no field " + name);
    }

    /// <summary>
    /// Gives each serialized field a builder left empty what the editor would hold: a blank child
    /// object for a reference, an empty list or array, an empty string, a new serializable object.
    /// A reference to one of the game's scripts is pointed at that script in the scene when there is one.
    /// A hidden field is saved too, but holds no reference: only its empty value is given.
    /// </summary>
    public static void FillAll()
    {
        foreach (var go in EngineLoop.Objects.ToList())
        {
            foreach (var script in go.GetComponents<MonoBehaviour>().ToList())
            {
                Fill(script);
            }
        }
    }

    public static void Fill(Component script)
    {
        var fields = new List<FieldInfo>();
        for (var type = script.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
        {
            fields.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                    && !(f.IsDefined(typeof(HideInInspector)) && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))));
        }
        foreach (var field in fields)
        {
            if (field.GetValue(script) is object value && !(value is UnityEngine.Object o && o == null))
            {
                continue;
            }
            var made = Blank(field.FieldType, field.Name, script.gameObject);
            if (made != null)
            {
                field.SetValue(script, made);
            }
        }
    }

    static object Blank(Type type, string name, GameObject owner)
    {
        if (type == typeof(string))
        {
            return "";
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(GameObject))
        {
            return Obj(name, owner);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            bool engineType = type.Assembly == typeof(GameObject).Assembly;
            var inScene = engineType ? null : EngineLoop.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
            if (inScene != null || type.IsAbstract || type.Assembly == typeof(GameManager).Assembly)
            {
                return inScene;
            }
            var go = Obj(name, owner);
            return go.GetComponent(type) ?? go.AddComponent(type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Activator.CreateInstance(type);
        }
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            return Activator.CreateInstance(type);
        }
        return null;
    }

    /// <summary>A button the editor would have wired to a method (kept by copies the tutorial makes of it).</summary>
    public static Button Button(string path, UnityAction onClick)
    {
        var button = Add<Button>(path);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A text that fades in and out (TextFade).</summary>
    public static Text Faded(string path)
    {
        Add<TextFade>(path);
        return Add<Text>(path);
    }

    public static List<Sprite> Sprites(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite()).ToList();
    }

    /// <summary>The story teller over a scene: its panel, texts, characters, bubble and buttons.</summary>
    public static StoryTeller Story(AudioSource music)
    {
        var story = Add<StoryTeller>("Canvas/Story");
        Add<AudioSource>("Canvas/Story");
        story.musicAudioSource = music;
        story.storyContainers = Obj("Canvas/Story/Container", null, false);
        story.titleText = Faded("Canvas/Story/Container/Title");
        story.placeText = Faded("Canvas/Story/Container/Place");
        story.timeText = Faded("Canvas/Story/Container/Time");
        story.charactersLMR = new[] { "Left", "Middle", "Right" }.Select(s => Add<Image>("Canvas/Story/Container/" + s)).ToList();
        story.charactersLMRNameText = new[] { "Left", "Middle", "Right" }.Select(s => Add<Text>("Canvas/Story/Container/" + s + "/Name")).ToList();
        story.bubble = Obj("Canvas/Story/Container/Bubble", null, false);
        story.bubbleText = Add<Text>("Canvas/Story/Container/Bubble/Text");
        story.invisibleNextButton = Add<Button>("Canvas/Story/Container/Next");
        story.skipButton = Button("Canvas/Story/Container/Skip", story.HideStory);
        story.skipButton.gameObject.SetActive(false);
        foreach (var field in typeof(StoryTeller).GetFields().Where(f => f.FieldType == typeof(List<Sprite>)))
        {
            field.SetValue(story, Sprites(Enum.GetValues(typeof(DialogEnums.Pos)).Length));
        }
        story.clips = Enum.GetValues(typeof(DialogEnums.SFX)).Cast<object>().Select(s => new AudioClip()).ToList();
        return story;
    }

    /// <summary>A level select panel: its tile prefab, tile container and texts.</summary>
    public static LevelSelectManager LevelSelect(bool? active = null)
    {
        var levels = Add<LevelSelectManager>("Canvas/LevelSelect", null, active);
        levels.levelTile = Prefabs.levelTile;
        levels.levelTilesContainer = Obj("Canvas/LevelSelect/Tiles");
        levels.modeNameText = Add<Text>("Canvas/LevelSelect/ModeName");
        levels.seasonNumberText = Add<Text>("Canvas/LevelSelect/SeasonNumber");
        levels.seasonNameText = Add<Text>("Canvas/LevelSelect/SeasonName");
        levels.SeasonCountText = Add<Text>("Canvas/LevelSelect/SeasonCount");
        return levels;
    }

    /// <summary>The coin box showing a coin text, the quick shop it opens, and the sorry popup a refused purchase shows.</summary>
    public static CoinBoxScript CoinBox(Text coinText)
    {
        var coins = Add<CoinBoxScript>("Canvas/TopBar/CoinBox");
        coins.coinText = coinText;
        var quickShop = Add<QuickShopScript>("Canvas/QuickShop");
        coins.quickShop = quickShop.gameObject;
        quickShop.quickShopFirstTimePanel = Obj("Canvas/QuickShop/FirstTime", null, false);
        quickShop.quickShopNormalPanel = Obj("Canvas/QuickShop/Normal", null, false);
        Add<SorryPopup>("Canvas/SorryPopup", null, false).sorryText = Add<Text>("Canvas/SorryPopup/Text");
        return coins;
    }

    /// <summary>The tutorial on an object: its dimming panel, the container of cloned buttons with the hand, the talking character and the Next button.</summary>
    public static TutorialScript Tutorial(string path)
    {
        var tutorial = Add<TutorialScript>(path);
        tutorial.tutorialPanel = Add<Image>("Canvas/Tutorial/Panel", null, false).gameObject;
        tutorial.tutorialContainer = Obj("Canvas/Tutorial/Container");
        tutorial.hintHand = Add<Image>("Canvas/Tutorial/Container/Hand", null, false).gameObject;
        tutorial.Character = Obj("Canvas/Tutorial/Character", null, false);
        tutorial.BubbleText = Add<Text>("Canvas/Tutorial/Character/Bubble");
        tutorial.invisibleNextButton = Add<Button>("Canvas/Tutorial/Next", null, false);
        return tutorial;
    }
}

// The host's frame loop and typed commands: call, tap, type, drag, key, wait, show, load, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Turns one typed line into one player action and echoes it. The Program loop reads the public
/// quit flag after each line; Start must run before the first Execute.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Set by the quit command, or after any command once EngineLoop.quitRequested is raised. Once
    /// it is true the read loop stops.
    /// </summary>
    public bool quit;
    /// <summary>
    /// Gets the echo of each command, every error line and the text of show.
    /// </summary>
    readonly TextWriter output;

    public GameHost(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Registers every scene and prefab, then loads the first scene as the player does.</summary>
    public void Start()
    {
        // The order matters: the loop is reset, prefabs are built, then scenes are registered. A
        // scene build reads prefabs such as GameplayScene's static bravo, so they must exist
        // before the first scene loads.
        EngineLoop.Reset();
        EngineLoop.Build(Prefabs.Register);
        SceneManager.RegisterScene("SplashScreen", SplashScreenScene.Build);
        SceneManager.RegisterScene("MainMenu", MainMenuScene.Build);
        SceneManager.RegisterScene("Gameplay", GameplayScene.Build);
        SceneManager.RegisterScene("CookieMode", CookieModeScene.Build);
        SceneManager.RegisterScene("OnlineGameplay", OnlineGameplayScene.Build);
        SceneManager.RegisterScene("JellyGameplay", JellyGameplayScene.Build);
        // The load is only requested here; the frame after it lets the splash scene appear before
        // the first command.
        SceneManager.LoadSceneAsync("SplashScreen");
        EngineLoop.RunFrame();
    }

    public void Execute(string line)
    {
        // Extra spaces are dropped, so "tap  A" is read as tap with A. A line that is blank or
        // starts with # is skipped without an echo.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        output.WriteLine("> " + line.Trim());
        try
        {
            // A missing word (for example "tap" alone) throws IndexOutOfRange. A bad number or key
            // name throws FormatException or ArgumentException. Each of these is printed as an
            // error line and does not stop the run.
            switch (words[0])
            {
                case "call": Call(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null); break;
                case "drag": Drag(words.Skip(1).ToList()); break;
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
                case "wait": Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f); break;
                case "tap": Tap(words[1]); break;
                case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
                case "load": SceneManager.LoadSceneAsync(words[1]); EngineLoop.RunFrame(); break;
                case "show": output.Write(Show()); break;
                case "quit": quit = true; break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a called method's exception in TargetInvocationException, so the
            // inner message is printed when there is one.
            output.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        // This runs after an error too, so a quit the game requested is noticed whatever the
        // command did.
        quit |= EngineLoop.quitRequested;
    }

    /// <summary>Runs frames for the given game time, then until web requests in flight are answered.</summary>
    public void Wait(float seconds)
    {
        EngineLoop.RunSeconds(seconds);
        // Runs at most 3000 more frames, while requests are in flight or EasyTouch is busy. Frames
        // sleep 5 ms only while a request is pending, so waiting on requests alone takes about 15
        // s at most.
        for (int i = 0; i < 3000 && (BestHTTP.HTTPRequest.InFlight > 0 || EasyTouch.Busy); i++)
        {
            System.Threading.Thread.Sleep(BestHTTP.HTTPRequest.InFlight > 0 ? 5 : 0);
            EngineLoop.RunFrame();
        }
        // One more frame, so anything the last reply or touch started has run before the next
        // command.
        EngineLoop.RunFrame();
    }

    /// <summary>Presses a key a phone has: the back key (Escape).</summary>
    void Key(KeyCode key)
    {
        // Any other key name parses but is refused here, and the refusal is printed as an error.
        if (key != KeyCode.Escape)
        {
            throw new Exception("a phone has no key " + key);
        }
        Input.Press(key);
        EngineLoop.RunFrame();
    }

    // Reached only by the store's events, never by a button.
    static readonly string[] StoreOnly = { "ShopScript.PurchaseSuccessful", "ShopScript.ValidatePurchase" };

    /// <summary>Does what a scene button does: calls a public method of a script on an active object.</summary>
    public object Call(string target, string argument)
    {
        // Example: "Canvas/Hints/HintScript.LetterHint" gives object "Canvas/Hints", script
        // "HintScript" and method "LetterHint". Without a slash, every active object is searched
        // for the script.
        int dot = target.LastIndexOf('.');
        string objectName = null, scriptName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        int slash = scriptName.LastIndexOf('/');
        if (slash >= 0)
        {
            objectName = scriptName.Substring(0, slash);
            scriptName = scriptName.Substring(slash + 1);
        }
        var holders = objectName == null ? EngineLoop.Objects.Where(o => o.activeInHierarchy) : FindAll(objectName);
        var script = holders.Select(o => o.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == scriptName))
            .FirstOrDefault(c => c != null);
        if (script == null)
        {
            // A target with no dot makes dot -1, and Substring then throws before this point.
            throw new Exception("no active " + target.Substring(0, dot));
        }
        // The store check comes after the lookup, so a missing script is reported first.
        if (StoreOnly.Contains(scriptName + "." + methodName))
        {
            throw new Exception("no button calls " + scriptName + "." + methodName);
        }
        // The method is picked by name and by count: no argument picks a method with 0 parameters,
        // an argument picks one with 1. First throws if there is none.
        var method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
        object[] args = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
        object result = method.Invoke(script, args);
        // A method that returns an IEnumerator is started as a coroutine, as a button would do;
        // the frame below runs its first step.
        if (result is System.Collections.IEnumerator routine)
        {
            script.StartCoroutine(routine);
        }
        EngineLoop.RunFrame();
        return result;
    }

    /// <summary>
    /// Turns a command word into the parameter type. An enum is read by member name, a GameObject
    /// or Component by Find, and other types by invariant ChangeType, so "3" becomes an int 3.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(text).GetComponent(type);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Types text into a field, as the phone's keyboard would.</summary>
    public void Type(string field, string text)
    {
        // An InputField is preferred; if there is none, the object's plain Text is set instead.
        var go = Find(field);
        var input = (UnityEngine.UI.InputField)go.GetComponent(typeof(UnityEngine.UI.InputField));
        if (input != null)
        {
            input.text = text;
        }
        else
        {
            go.GetComponent<UnityEngine.UI.Text>().text = text;
        }
        EngineLoop.RunFrame();
    }

    /// <summary>Drags a finger through named objects or x,y points.</summary>
    public void Drag(IList<string> points)
    {
        // "2.5,-1" is read as a point. A word holding a slash is always taken as an object name,
        // even if it holds a comma. A named object gives its position with z dropped.
        var path = points.Select(p => p.Contains(',') && !p.Contains('/')
            ? new Vector2(float.Parse(p.Split(',')[0], CultureInfo.InvariantCulture), float.Parse(p.Split(',')[1], CultureInfo.InvariantCulture))
            : (Vector2)Find(p).transform.position).ToList();
        EasyTouch.PerformDrag(path);
        // The short wait lets the gesture's frames run and waits for any request it starts.
        Wait(0.1f);
    }

    /// <summary>The active object of that name or path end; `name#N` is the N-th of several alike.</summary>
    public static GameObject Find(string name)
    {
        return FindAll(name).FirstOrDefault() ?? throw new Exception("no active object " + name);
    }

    static IEnumerable<GameObject> FindAll(string name)
    {
        // Example: "Answer#2" gives path "Answer", skips 1 match and takes the second. With #0 or
        // a negative N, Skip skips nothing, so the first match is returned.
        int hash = name.LastIndexOf('#');
        string path = name.Split('#')[0];
        // A name matches on the object's own name, its full path, or the end of its path after a
        // slash, so "Answers/Answer1" also finds "Canvas/Answers/Answer1".
        var found = EngineLoop.Objects.Where(o => o.activeInHierarchy && (o.name == path || PathOf(o) == path || PathOf(o).EndsWith("/" + path)));
        return hash < 0 ? found : found.Skip(int.Parse(name.Substring(hash + 1)) - 1).Take(1);
    }

    /// <summary>Taps a button: runs what its onClick holds, if the game left it interactable.</summary>
    public void Tap(string button)
    {
        var target = Find(button).GetComponent<UnityEngine.UI.Button>();
        // A button the game has made non-interactable is not clicked, but a frame still runs.
        if (target.interactable)
        {
            target.onClick.Invoke();
        }
        EngineLoop.RunFrame();
    }

    public static string PathOf(GameObject go)
    {
        // Walks up through the parents, so a root object gives just its name.
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>The active scene and each active object holding a text or a script, with its text.</summary>
    public static string Show()
    {
        var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (var go in EngineLoop.Objects.Where(o => o.activeInHierarchy))
        {
            var label = (UnityEngine.UI.Text)go.GetComponent(typeof(UnityEngine.UI.Text));
            var mesh = (TMPro.TMP_Text)go.GetComponent(typeof(TMPro.TMP_Text));
            // A UI Text is read before a TMP text; an object with an empty text falls through to
            // the script check.
            string shown = label != null ? label.text : mesh != null ? mesh.text : null;
            if (!string.IsNullOrEmpty(shown))
            {
                // Newlines become " / " so each object stays on one line.
                text.Append("  " + PathOf(go) + ": " + shown.Replace("\n", " / ") + "\n");
            }
            else if (go.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly == typeof(GameManager).Assembly))
            {
                text.Append("  " + PathOf(go) + "\n");
            }
        }
        return text.ToString();
    }
}

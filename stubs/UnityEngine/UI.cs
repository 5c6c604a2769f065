// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.Analytics and UnityEngine.Networking.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // Listeners added while the event runs wait for the next Invoke, as in Unity.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        // A cloned object's event starts with the same listeners (a copied button does what the original did).
        internal UnityEvent Clone()
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        private Image targetImage;

        // Without one set, the Image on the same object (Unity's default target graphic).
        public Image image
        {
            get { return targetImage ?? GetComponent<Image>(); }
            set { targetImage = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();
        private static string active = "";

        // Host: the builder makes the scene's objects; their Awake/OnEnable wait until it returns.
        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        // The load happens at the end of the frame.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Console.WriteLine("Scene '{0}' couldn't be loaded because it has not been added to the build settings", sceneName);
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                (string name, AsyncOperation op) = pending[0];
                pending.RemoveAt(0);
                EngineLoop.UnloadScene();
                active = name;
                EngineLoop.Build(builders[name]);
                op.isDone = true;
            }
        }

        internal static void Clear()
        {
            builders.Clear();
            pending.Clear();
            active = "";
        }
    }
}

namespace UnityEngine.Analytics
{
    // Events are printed on one line: "Analytics: <name> {k=v, ...}".
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Console.WriteLine("Analytics: {0}", customEventName);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics: {0} {{{1}}}", customEventName, string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
        }

        public static void Transaction(string productId, decimal amount, string currency)
        {
            CustomEvent("Transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
        }
    }
}

namespace UnityEngine.Networking
{
    // src only names this namespace in a using line.
    internal static class NamespaceMarker
    {
    }
}

// Stand-in for the Unity engine (not Unity): the frame loop, scene loading, coroutines and input,
// and what the example and the tests drive it with (frames, simulated seconds, keys, pointer events
// and the visible screen as text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public Component owner;
            public IEnumerator body;
            public double resumeAt;
            public int steppedFrame;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Queue<Action> deferred = new Queue<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static GameObject hovered;
        internal static int pendingScene = -1;
        internal static double time;
        static int frame;

        public static TextWriter Output = Console.Out;
        public static readonly List<string> Errors = new List<string>();
        public static bool Running { get; internal set; } = true;
        public static int Scene { get; private set; } = -1;

        public static void AddScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Destroys everything, kept objects included, and forgets the scenes.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
                go.DestroyTree();
            objects.Clear();
            components.Clear();
            routines.Clear();
            deferred.Clear();
            scenes.Clear();
            pressed.Clear();
            keysDown.Clear();
            Errors.Clear();
            hovered = null;
            pendingScene = -1;
            time = 0;
            frame = 0;
            Scene = -1;
            Running = true;
            NetworkServer.Reset();
        }

        /// <summary>Takes the object out of the scene: a prefab is never found, started or updated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Destroys the scene's objects but the kept ones, then builds the scene registered under index.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in Objects().Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                go.DestroyTree();
            Scene = index;
            if (scenes.TryGetValue(index, out Action build))
                build();
            else
                Debug.LogError("No scene is registered under index " + index);
        }

        public static void PressKey(KeyCode key) { pressed.Add(key); }

        /// <summary>
        /// Runs what was deferred to this frame, starts the components created before it, updates
        /// them, then steps the coroutines.
        /// </summary>
        public static void Frame()
        {
            frame++;
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(o => o.destroyed);
            for (int n = deferred.Count; n > 0; n--)
                Guard(deferred.Dequeue());

            Component[] current = components.ToArray();
            foreach (Component c in current)
            {
                if (!c.started && c.gameObject.createdFrame < frame && Live(c))
                {
                    c.started = true;
                    // Start's return value is dropped, so the body of an IEnumerator Start never
                    // runs here, whereas Unity runs it as a coroutine.
                    Call(c, "Start");
                }
            }
            foreach (Component c in current)
                if (c.started && Method(c.GetType(), "Update") != null && Live(c))
                    Call(c, "Update");

            foreach (Routine r in routines.ToArray())
                if (r.steppedFrame < frame && time + 1e-6 >= r.resumeAt)
                    Step(r);

            time += Time.deltaTime;
            keysDown = new HashSet<KeyCode>();
            if (pendingScene >= 0)
                LoadScene(pendingScene);
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && Running; i++)
                Frame();
        }

        public static bool Click(string name) { return Send<IPointerClickHandler>(name, h => h.OnPointerClick(new PointerEventData())) != null; }

        public static bool Press(string name) { return Send<IPointerDownHandler>(name, h => h.OnPointerDown(new PointerEventData())) != null; }

        public static bool Release(string name) { return Send<IPointerUpHandler>(name, h => h.OnPointerUp(new PointerEventData())) != null; }

        /// <summary>Pointer enter on the named object, after pointer exit on the one hovered before.</summary>
        public static bool Hover(string name)
        {
            if (hovered != null)
                foreach (IPointerExitHandler h in hovered.components.OfType<IPointerExitHandler>().ToList())
                    Guard(() => h.OnPointerExit(new PointerEventData()));
            hovered = Send<IPointerEnterHandler>(name, h => h.OnPointerEnter(new PointerEventData()));
            return hovered != null;
        }

        /// <summary>
        /// The visible objects (not under a CanvasGroup with alpha 0): their texts, sliders, buttons,
        /// pictures and places. What childless children show is joined on their parent's line.
        /// </summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in Objects().Where(o => o.transform.parent == null))
                Print(go, 0, sb);
            return sb.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            var group = go.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0)
                return;
            var children = go.transform.children.Select(t => t.gameObject).Where(o => o.InScene).ToList();
            var own = Content(go);
            var leaves = children.Where(o => o.transform.children.Count == 0).Select(o => new { o, c = Content(o) }).Where(x => x.c != null).ToList();
            var inner = new StringBuilder();
            foreach (GameObject child in children.Where(o => o.transform.children.Count > 0))
                Print(child, depth + 1, inner);
            if (own == null && leaves.Count == 0 && inner.Length == 0)
                return;
            var parts = new List<string>();
            if (own != null)
                parts.Add(own);
            parts.AddRange(leaves.Select(x => x.c.StartsWith("[") ? x.c : x.o.name + Place(x.o) + "=" + x.c));
            sb.Append(new string(' ', depth * 2)).Append(go.name).Append(Place(go));
            if (parts.Count > 0)
                sb.Append(": ").Append(string.Join(" | ", parts));
            sb.AppendLine();
            sb.Append(inner);
        }

        static string Place(GameObject go)
        {
            Vector3 p = go.transform.position;
            return p.x == 0 && p.y == 0 ? "" : string.Format(CultureInfo.InvariantCulture, " @({0:0.##}, {1:0.##})", p.x, p.y);
        }

        static string Content(GameObject go)
        {
            var group = go.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0)
                return null;
            var button = go.GetComponent<Button>();
            if (button != null)
                return "[" + go.name + "]" + (button.IsInteractable() ? "" : " (disabled)");
            var slider = go.GetComponent<Slider>();
            if (slider != null)
                return slider.value.ToString();
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                return text.text.Replace("\n", " / ");
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
                return image.sprite.name;
            return null;
        }

        // The topmost (last created) reachable object of that name which handles the event, itself
        // or through a child.
        static GameObject Send<T>(string name, Action<T> send) where T : class
        {
            foreach (GameObject go in Objects().Where(o => o.name == name && Reachable(o)).Reverse())
            {
                // The event goes to the named object or the first descendant in depth-first order
                // that handles it; Unity's event system instead passes it from the object under
                // the pointer up to the nearest parent with a handler.
                GameObject target = go.Tree().FirstOrDefault(o => o.components.OfType<T>().Any());
                if (target == null)
                    continue;
                foreach (T h in target.components.OfType<T>().ToList())
                    Guard(() => send(h));
                return target;
            }
            return null;
        }

        static bool Reachable(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                    return false;
            }
            return true;
        }

        internal static IEnumerable<GameObject> Objects() { return objects.Where(o => o.InScene); }

        internal static IEnumerable<Component> Components() { return components.Where(c => !c.destroyed && c.gameObject.InScene); }

        internal static void Defer(Action action) { deferred.Enqueue(action); }

        internal static void Register(GameObject go)
        {
            go.createdFrame = frame;
            objects.Add(go);
        }

        internal static void Attach(Component c)
        {
            components.Add(c);
            Call(c, "Awake");
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.InScene && (!(c is Behaviour b) || b.enabled);
        }

        internal static void StartCoroutine(Component owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            if (!r.owner.destroyed)
                more = Guard(() => r.body.MoveNext());
            r.steppedFrame = frame;
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.resumeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : time;
        }

        internal static void SendMessage(GameObject go, string method)
        {
            // Nothing is logged when no component has the method, unlike a Unity animation event
            // with no receiver, which logs an error.
            foreach (Component c in go.components.ToList())
                if (!c.destroyed)
                    Call(c, method);
        }

        // Found by name whatever its access, in the type or a base type.
        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                // Only methods without parameters are found, so an event method that takes an
                // argument is never called here, though Unity can call it.
                for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        static void Call(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m != null)
                Guard(() => m.Invoke(c, null));
        }

        /// <summary>An exception in a script is logged and the loop goes on, as in Unity.</summary>
        static bool Guard(Func<bool> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

        static void Guard(Action action) { Guard(() => { action(); return true; }); }
    }
}

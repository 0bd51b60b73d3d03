// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: only the members that the game's
// scripts call, behaving as Unity does where they rely on it (objects, lifecycle, Invoke, coroutines, frame
// clock, GUI calls kept instead of drawn), and Engine, the frame driver that stands for the engine's loop.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

public class Object {
    public string name;

    public static Object Instantiate(Object original) {
        // Only a GameObject can be cloned here, and a component passed in throws
        // InvalidCastException; Unity clones that component's GameObject and returns the copied
        // component.
        return ((GameObject)original).Clone();
    }

    public static T FindObjectOfType<T>() where T : Component {
        foreach (GameObject go in Engine.All())
            if (go.activeInHierarchy)
                foreach (T c in go.GetComponents<T>()) return c;
        return null;
    }

    internal object Copy() { return MemberwiseClone(); }
}

public class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    public Transform transform;

    public GameObject(string name) {
        this.name = name;
        transform = new Transform();
        transform.gameObject = this;
        components.Add(transform);
        Engine.roots.Add(this);
    }

    public bool activeSelf { get { return active; } }

    public bool activeInHierarchy {
        get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value) {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        if (was != activeInHierarchy) Propagate(!was);
    }

    // Runs Awake/OnEnable or OnDisable down the part of the hierarchy whose state changed.
    internal void Propagate(bool on) {
        foreach (Component c in components.ToArray()) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) { if (on) mb.Activate(); else mb.Deactivate(); }
        }
        foreach (Transform child in transform.children.ToArray())
            if (child.gameObject.active) child.gameObject.Propagate(on);
    }

    public T[] GetComponents<T>() where T : Component {
        List<T> found = new List<T>();
        foreach (Component c in components) if (c is T) found.Add((T)c);
        return found.ToArray();
    }

    // The scene isn't written: a component that a script asks for and that isn't there is added.
    public T GetComponent<T>() where T : Component {
        T[] found = GetComponents<T>();
        // Unity returns null for a missing component, but this stub adds one, so a null check on
        // the result never succeeds here.
        return found.Length > 0 ? found[0] : AddComponent<T>();
    }

    public T AddComponent<T>() where T : Component {
        T c = (T)System.Activator.CreateInstance(typeof(T));
        Attach(c);
        return c;
    }

    void Attach(Component c) {
        c.gameObject = this;
        components.Add(c);
        MonoBehaviour mb = c as MonoBehaviour;
        if (mb != null && activeInHierarchy) mb.Activate();
    }

    public void SendMessage(string method, object value) {
        foreach (Component c in components.ToArray()) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.Call(method, value);
        }
    }

    // An active object by name, or by path from a root.
    public static GameObject Find(string name) {
        foreach (GameObject go in Engine.All())
            if (go.activeInHierarchy && (go.name == name || go.Path() == name)) return go;
        return null;
    }

    internal string Path() {
        return transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
    }

    internal GameObject Clone() {
        // The copy keeps the original's name, while Unity names an instance with "(Clone)"
        // appended.
        GameObject copy = new GameObject(name);
        copy.active = false;
        foreach (Component c in components) {
            if (c is Transform) continue;
            Component k = (Component)c.Copy();
            MonoBehaviour mb = k as MonoBehaviour;
            if (mb != null) mb.awoken = mb.enabledNow = mb.started = false;
            copy.Attach(k);
        }
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localScale = transform.localScale;
        foreach (Transform child in transform.children) child.gameObject.Clone().transform.parent = copy.transform;
        copy.SetActive(active);
        return copy;
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>() where T : Component {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component, IEnumerable {
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    public Transform parent {
        get { return parentTransform; }
        set {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
            if (was != gameObject.activeInHierarchy) gameObject.Propagate(!was);
        }
    }

    public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

    // The child at a '/' path, or null.
    public Transform Find(string path) {
        Transform t = this;
        foreach (string part in path.Split('/')) {
            t = t.children.Find(c => c.gameObject.name == part);
            if (t == null) return null;
        }
        return t;
    }

    // The scene isn't written: the objects of a path that isn't there are made, blank and active.
    public Transform FindChild(string path) {
        Transform t = this;
        foreach (string part in path.Split('/')) {
            Transform next = t.Find(part);
            if (next == null) {
                // Unity's FindChild returns null for a missing child, but here the path is built,
                // so callers never get null.
                next = new GameObject(part).transform;
                next.parent = t;
            }
            t = next;
        }
        return t;
    }
}

public class MonoBehaviour : Component {
    internal bool awoken, enabledNow, started;
    static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

    // Lifecycle methods and Invoke and SendMessage targets are found by name, private ones included.
    internal void Call(string method, params object[] args) {
        string key = GetType().FullName + "." + method;
        MethodInfo m;
        if (!methods.TryGetValue(key, out m)) {
            m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            methods[key] = m;
        }
        if (m == null) return;
        try {
            m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
        catch (TargetInvocationException e) {
            Debug.Log("Exception in " + GetType().Name + "." + method + ": " + e.InnerException);
        }
    }

    internal void Activate() {
        if (enabledNow) return;
        if (!awoken) {
            awoken = true;
            Call("Awake");
            if (!gameObject.activeInHierarchy) return;
        }
        enabledNow = true;
        Call("OnEnable");
    }

    internal void Deactivate() {
        if (!enabledNow) return;
        enabledNow = false;
        Engine.pending.RemoveAll(p => p.owner == this);
        Call("OnDisable");
    }

    public void Invoke(string method, float delay) {
        Engine.pending.Add(new Engine.Pending { owner = this, method = method, at = Time.time + delay });
    }

    /// <summary>
    /// Returns nothing, while Unity's StartCoroutine returns a Coroutine that StopCoroutine can
    /// take.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) {
        Engine.Step(this, routine);
    }
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// The engine's loop: frames of a fixed step on the game clock.
public static class Engine {
    public class Pending {
        public MonoBehaviour owner;
        public string method;
        public IEnumerator routine;
        public float at;
    }

    public static List<GameObject> roots = new List<GameObject>();
    public static float step = 0.02f;
    internal static List<Pending> pending = new List<Pending>();
    static List<KeyCode> pressed = new List<KeyCode>();
    internal static List<KeyCode> down = new List<KeyCode>();

    public static IEnumerable<GameObject> All() {
        Stack<Transform> open = new Stack<Transform>();
        for (int i = roots.Count - 1; i >= 0; i--) open.Push(roots[i].transform);
        while (open.Count > 0) {
            Transform t = open.Pop();
            yield return t.gameObject;
            for (int i = t.children.Count - 1; i >= 0; i--) open.Push(t.children[i]);
        }
    }

    public static void PressKey(KeyCode key) { pressed.Add(key); }

    public static void Run(float seconds) {
        int frames = (int)System.Math.Round(seconds / step);
        for (int i = 0; i < frames; i++) Frame();
    }

    internal static void Step(MonoBehaviour owner, IEnumerator routine) {
        if (!routine.MoveNext()) return;
        WaitForSeconds wait = routine.Current as WaitForSeconds;
        pending.Add(new Pending { owner = owner, routine = routine, at = Time.time + (wait != null ? wait.seconds : 0.0001f) });
    }

    static void Frame() {
        down = pressed;
        pressed = new List<KeyCode>();
        Time.deltaTime = step * Time.timeScale;
        Time.time += Time.deltaTime;
        List<MonoBehaviour> live = new List<MonoBehaviour>();
        foreach (GameObject go in All())
            if (go.activeInHierarchy) live.AddRange(go.GetComponents<MonoBehaviour>());
        foreach (MonoBehaviour mb in live)
            if (mb.enabledNow && !mb.started) { mb.started = true; mb.Call("Start"); }
        foreach (MonoBehaviour mb in live) if (mb.enabledNow) mb.Call("FixedUpdate");
        foreach (MonoBehaviour mb in live) if (mb.enabledNow) mb.Call("Update");
        foreach (Pending p in pending.ToArray()) {
            if (p.at > Time.time + 0.0001f || !pending.Remove(p)) continue;
            if (p.method != null) p.owner.Call(p.method); else Step(p.owner, p.routine);
        }
        GUI.drawn.Clear();
        foreach (MonoBehaviour mb in live) {
            if (!mb.enabledNow) continue;
            GUI.rotation = 0;
            mb.Call("OnGUI");
        }
        down = new List<KeyCode>();
    }
}

/// <summary>
/// These are writable fields, while in Unity Time.time and Time.deltaTime are read-only properties.
/// </summary>
public static class Time {
    public static float time = 0f;
    public static float deltaTime = 0f;
    public static float timeScale = 1f;
}

public enum KeyCode { Escape = 27 }

public static class Input {
    public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
}

public static class Random {
    static System.Random generator = new System.Random();
    public static int seed { set { generator = new System.Random(value); } }
    public static int Range(int min, int max) { return generator.Next(min, max); }
}

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Application {
    /// <summary>
    /// A settable field that starts at local-network reachability, while Unity's
    /// internetReachability is a read-only property that reports the device's real state.
    /// </summary>
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static string persistentDataPath =
        System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "MotoRacing");
}

public static class Screen {
    /// <summary>
    /// Fixed at 1280 by 720, while Unity reports the actual screen or window size.
    /// </summary>
    public static int width = 1280;
    public static int height = 720;
}

public static class Debug {
    public static void Log(object message) { System.Console.WriteLine(message); }
}

public class TextAsset : Object {
    public string text;
}

public static class Resources {
    // A text asset from the Resources folder beside the game, by name without its extension.
    public static Object Load(string path) {
        string dir = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources");
        string[] files = Directory.GetFiles(dir, path + ".*");
        return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
    }
}

public static class AudioListener {
    public static bool pause = false;
}

public class AudioSource : Component {
    public bool isPlaying;
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}

public class Animator : Component {
    public float playbackTime;
    public bool playingBack;
    public void StartPlayback() { playingBack = true; }
    public void StopPlayback() { playingBack = false; }
}

public struct AnimatorStateInfo { }

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static Vector2 operator -(Vector2 v) { return new Vector2(-v.x, -v.y); }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color green { get { return new Color(0, 1, 0); } }
    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color black { get { return new Color(0, 0, 0); } }
}

public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public void Set(float x, float y, float width, float height) { this = new Rect(x, y, width, height); }
    public override string ToString() {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
    }
}

public static class Mathf {
    public static float Lerp(float a, float b, float t) {
        t = t < 0 ? 0 : t > 1 ? 1 : t;
        return a + (b - a) * t;
    }
}

public enum TextAnchor { MiddleCenter }

public class Texture2D : Object {
    public int width, height;
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Font : Object { }

public class GUIStyleState {
    public Color textColor;
}

public class GUIStyle {
    public GUIStyleState normal = new GUIStyleState();
    public Font font;
    public int fontSize;
    public TextAnchor alignment;
}

// GUI draws nothing: it keeps what it was asked to draw in the last frame.
public static class GUI {
    public class DrawCall {
        public string kind, text;
        public Rect rect;
        public float rotation;
        public override string ToString() {
            return kind + " " + rect + " " + text + (rotation != 0 ? " rotated " + rotation.ToString(CultureInfo.InvariantCulture) : "");
        }
    }

    public static List<DrawCall> drawn = new List<DrawCall>();
    internal static float rotation;

    static void Draw(string kind, Rect rect, string text) {
        drawn.Add(new DrawCall { kind = kind, rect = rect, text = text, rotation = rotation });
    }

    public static void DrawTexture(Rect rect, Texture2D texture) { Draw("DrawTexture", rect, texture.name); }
    /// <summary>
    /// Never reports a click, unlike Unity's GUI.Button, which returns true on the frame it is
    /// clicked.
    /// </summary>
    public static bool Button(Rect rect, string text) { Draw("Button", rect, text); return false; }
    /// <summary>
    /// The style is ignored here, while Unity lays the label out with it.
    /// </summary>
    public static void Label(Rect rect, string text, GUIStyle style) { Draw("Label", rect, text); }
}

public static class GUIUtility {
    /// <summary>
    /// Only adds the angle to the recorded rotation and ignores the pivot, while Unity rotates
    /// GUI.matrix around the pivot.
    /// </summary>
    public static void RotateAroundPivot(float angle, Vector2 pivot) { GUI.rotation += angle; }
}

}

/*
 * Builds a UI tree whose children are named pages, attaches the game's scripts to them and wires
 * their public fields by reflection. It then runs text commands from Exec: open, close, click,
 * key, wait, set, call and show. The constructor first resets every static field of the scripts'
 * assembly and only then calls Build, so each Host starts from fresh state. Find, Member and
 * SceneComponent turn command words into objects and members. Set and Call both resolve their
 * target through Member. Any failure in a command is printed as one error line, and reading
 * continues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The host's part of the start: builds the UI that the game's scripts expect, with the real scripts on their
// objects, as the game's scene would hold it, and runs the engine stand-in on one command a line.
public class Host {
    /// <summary>
    /// Public static and instance members only, shared by Member and Call; non-public members can't
    /// be reached from a command.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;

    public unsafe Host() {
        // A fresh start: the scripts' static state is set up anew, as the engine does when the game starts: each
        // static field to its default, then its type's initializer run again (by its code pointer, since
        // reflection runs a type initializer only once).
        foreach (Type type in typeof(Config).Assembly.GetTypes()) {
            // An open generic type has no concrete static fields or initializer to run, so it is
            // skipped.
            if (type.ContainsGenericParameters) continue;
            // DeclaredOnly resets each field once, when its declaring type is visited.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            // The initializer runs after the reset, so its values win: Config.currentEmerald goes
            // to 0, then back to 2.
            if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
        // Build comes after the reset, so statics that scripts set while waking, such as
        // Page7GameOver.Achievement, are not wiped.
        Build();
    }

    static void Build() {
        GameObject ui = new GameObject("UIRoot");
        ui.AddComponent<UISwitcher>();
        Transform root = ui.transform;
        Add<Page3ShowPage>(root, "Page3ShowPage", false);
        Add<PageAward>(root, "PageAward", false);
        Add<PagePrivilegePacks>(root, "PagePrivilegePacks", false);
        Add<PageRankingView>(root, "PageRankingView", false);
        Add<PageWindowsHint>(root, "PageWindowsHint", false);
        // Each UIPageName value must name a child of the root, and all those pages start hidden.
        foreach (UIPageName page in Enum.GetValues(typeof(UIPageName))) root.FindChild(page.ToString()).gameObject.SetActive(false);
        Transform over = Add<Page7GameOver>(root, "Page7GameOver", false).transform;
        Add<GameOverFaild>(over, "failed", false);
        Transform success = Add<GameOverSuccess>(over, "success", false).transform;
        foreach (string hidden in new[] { "btnFinish", "panBG", "hintInfo/boxAward/box1", "hintInfo/boxAward/box2", "hintInfo/boxAward/box3" })
            success.FindChild(hidden).gameObject.SetActive(false);
        Add<GameOverScoreRanking>(over, "ScoreRanking", false);
        Add<GameOverTestDrive>(over, "TestDrive", false);
        over.FindChild("gameBg").GetComponent<UISprite>();
        over.FindChild("Achievement").gameObject.SetActive(false);
        // Active itself, but saveMe is hidden next, so it is not active in the hierarchy until
        // saveMe is opened.
        Add<GameOverSaveMe>(over, "saveMe/info/SaveMe", true);
        over.FindChild("saveMe").gameObject.SetActive(false);
        Add<Panel>(root, "HUD", true);
        // A root object of its own, reached through SceneComponent when a command names MotorAI.
        new GameObject("Motor").AddComponent<MotorAI>();
    }

    // The script on the object at the path, with the Inspector fields that a scene sets wired to blank objects
    // named after the field and to blank placeholder textures.
    static T Add<T>(Transform parent, string path, bool active) where T : MonoBehaviour {
        GameObject go = parent.FindChild(path).gameObject;
        // The object is deactivated before the script is added, so Awake waits until the fields
        // are wired and the object is activated at the end.
        go.SetActive(false);
        T script = go.AddComponent<T>();
        // Only T's own public fields are wired. Each GameObject or UILabel field needs a child of
        // the same name, or the lookup fails.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, go.transform.FindChild(field.Name).gameObject);
            else if (field.FieldType == typeof(UILabel))
                field.SetValue(script, go.transform.FindChild(field.Name).GetComponent<UILabel>());
            else if (field.FieldType == typeof(Texture2D))
                field.SetValue(script, new Texture2D(64, 64) { name = field.Name });
            else if (field.FieldType == typeof(Texture2D[]))
                field.SetValue(script, Enumerable.Range(1, 5).Select(i => new Texture2D(32, 32) { name = field.Name + i }).ToArray());
            else if (field.FieldType == typeof(Font))
                field.SetValue(script, new Font { name = field.Name });
        }
        go.SetActive(active);
        return script;
    }

    public void Exec(string line) {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines are ignored.
        if (words.Length == 0) return;
        // A missing argument word fails as an index error and is reported like any other error.
        try {
            switch (words[0]) {
                case "open": Find(words[1]).SetActive(true); break;
                case "close": Find(words[1]).SetActive(false); break;
                case "click":
                    GameObject button = Find(words[1]);
                    // Only objects active in the hierarchy take clicks; a click on a hidden button
                    // is refused with an error.
                    if (!button.activeInHierarchy) throw new Exception(words[1] + " is not active and can't be clicked");
                    UIEventListener listener = UIEventListener.Get(button);
                    if (listener.onClick != null) listener.onClick(button);
                    break;
                case "key":
                    // The key is given by its KeyCode name, such as Escape. One engine step
                    // follows, so scripts see the press.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Engine.Run(Engine.step);
                    break;
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                // The value words are rejoined with single spaces, so "a   b" is set as "a b".
                case "set": Set(words[1], string.Join(" ", words.Skip(2))); break;
                case "call": Call(words[1], words[2], words.Skip(3).ToArray()); break;
                case "show":
                    Show(Find(words[1]).transform, "");
                    foreach (GUI.DrawCall draw in GUI.drawn) Console.WriteLine("GUI " + draw);
                    break;
                default: throw new Exception("unknown command " + words[0]);
            }
        }
        catch (Exception e) {
            // Reflection wraps a script's exception in an outer one, so the inner message is
            // preferred.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    // An object by its path from a root, active or not.
    public static GameObject Find(string path) {
        // The path splits at the first slash only: "UIRoot/HUD/x" gives the root "UIRoot" and
        // "HUD/x" below it.
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = Engine.roots.FirstOrDefault(go => go.name == parts[0]);
        // Transform.Find also reaches inactive descendants.
        Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
        if (found == null) throw new Exception("no object " + path);
        return found.gameObject;
    }

    static void Show(Transform t, string indent) {
        UILabel label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
        UISprite sprite = t.gameObject.GetComponents<UISprite>().FirstOrDefault();
        // Prints a line such as: Label "Go" <btn>. The named object itself prints even when
        // inactive.
        Console.WriteLine(indent + t.gameObject.name + (t.gameObject.activeSelf ? "" : " (inactive)")
            + (label != null ? " \"" + label.text + "\"" : "")
            + (sprite != null && sprite.spriteName != "" ? " <" + sprite.spriteName + ">" : ""));
        // Inactive children and their subtrees are left out.
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, indent + "  ");
    }

    // "Type.member...": a static member, or a member of the scene's component of that type, then members of
    // what that holds. Gives the member and the object that holds it (null for a static one).
    static MemberInfo Member(string path, out object target) {
        // For "GameConfig.Scenes.CurrentIndex", Scenes is static, so the target stays null. The
        // list it holds then becomes the target, and CurrentIndex is read on it without a scene
        // lookup.
        string[] parts = path.Split('.');
        // The type is matched by simple name, and the first match is taken.
        Type type = typeof(Config).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        if (type == null) throw new Exception("no type " + parts[0]);
        target = null;
        MemberInfo member = null;
        for (int i = 1; i < parts.Length; i++) {
            if (member != null) {
                // Each later step reads the previous member on the current target.
                target = member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
                // The runtime type is used, so members of derived types are found. A null value
                // here ends the command with an error.
                type = target.GetType();
            }
            // Only the first member with the name is taken; Call picks among overloads itself.
            member = type.GetMember(parts[i], Members).FirstOrDefault();
            if (member == null) throw new Exception("no member " + parts[i] + " in " + type.Name);
            bool isStatic = member is FieldInfo ? ((FieldInfo)member).IsStatic
                : member is PropertyInfo ? ((PropertyInfo)member).GetAccessors()[0].IsStatic : ((MethodInfo)member).IsStatic;
            // An instance member with no object yet is looked up on a scene component.
            if (!isStatic && target == null) target = SceneComponent(type);
        }
        return member;
    }

    static object SceneComponent(Type type) {
        foreach (GameObject go in Engine.All()) {
            // The first component of the type or a derived type is taken, in Engine.All order.
            Component found = go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            if (found != null) return found;
        }
        throw new Exception("no " + type.Name + " in the scene");
    }

    static object Parse(string text, Type type) {
        if (type.IsEnum) return Enum.Parse(type, text);
        // Invariant culture, so "3.5" becomes 3.5f on any machine. Enum values are parsed by name.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Set(string path, string value) {
        object target;
        MemberInfo member = Member(path, out target);
        FieldInfo field = member as FieldInfo;
        if (field != null) field.SetValue(target, Parse(value, field.FieldType));
        else ((PropertyInfo)member).SetValue(target, Parse(value, ((PropertyInfo)member).PropertyType));
    }

    static void Call(string owner, string name, string[] args) {
        object target;
        MemberInfo first = Member(owner + "." + name, out target);
        // The overload is chosen by argument count: f(int a, int b = 2) fits one or two arguments.
        MethodInfo method = first.ReflectedType.GetMethods(Members).FirstOrDefault(m => m.Name == name
            && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length);
        if (method == null) throw new Exception("no " + name + " that takes " + args.Length + " arguments");
        ParameterInfo[] parameters = method.GetParameters();
        // Missing optional arguments take their declared defaults: with one argument, f above gets
        // [a, 2].
        object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(target, values);
        // A null result prints "null"; void methods print nothing.
        if (method.ReturnType != typeof(void)) Console.WriteLine(result ?? "null");
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console program that plays Unity's part: `Host [data folder]`, then one command a line on
/// standard input (see Commands). The data folder is Application.persistentDataPath, where the save
/// file and PlayerPrefs live; without one it is ~/.local/share/battery-runner (the local application
/// data folder of the user).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : DefaultDataPath();
        Commands.Boot(dataPath);
        bool echo = Console.IsInputRedirected;
        string line;
        while (!Commands.Quitting && (line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
            }
            Commands.Run(line);
        }
        if (!Commands.Quitting)
        {
            Commands.Run("quit");
        }
        return 0;
    }

    public static string DefaultDataPath()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "battery-runner");
    }
}

/// <summary>
/// The host's command interpreter; the program and the tests both go through it.
/// Commands that act (touch, release, click, call, drag, key) run one frame after acting, as the
/// input would arrive inside a frame; wait runs the frames of S seconds.
/// </summary>
public static class Commands
{
    public static bool Quitting { get; private set; }

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Points persistentDataPath at the folder, registers every scene and loads the first one.</summary>
    public static void Boot(string dataPath)
    {
        Quitting = false;
        Directory.CreateDirectory(dataPath);
        Application.SetPersistentDataPath(dataPath);

        SceneManager.RegisterScene(FirstScene.Name, Build.Scene(FirstScene.Build));
        SceneManager.RegisterScene("Tutorial", Build.Scene(TutorialScene.Build));
        SceneManager.RegisterScene("Main", Build.Scene(MainScene.Build));
        SceneManager.RegisterScene("Pinball", Build.Scene(PinballScene.Build));
        SceneManager.RegisterScene("CharacterSelect", Build.Scene(CharacterSelectScene.Build));
        SceneManager.RegisterScene("Credits", Build.Scene(CreditsScene.Build));

        SceneManager.LoadScene(FirstScene.Name);
    }

    /// <summary>Runs one command line; errors are printed, not thrown.</summary>
    public static void Run(string line)
    {
        List<string> words = Split(line);
        if (words.Count == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            Do(words[0].ToLowerInvariant(), words.Skip(1).ToList());
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("error: " + words[0] + ": " + e.Message);
        }
    }

    static void Do(string command, List<string> args)
    {
        switch (command)
        {
            case "wait":
                Engine.Run(F(args[0]));
                break;
            case "touch":
                Input.SetTouch(new Vector2(F(args[0]), F(args[1])));
                Engine.Frame();
                break;
            case "release":
                Input.ReleaseTouch();
                Engine.Frame();
                break;
            case "click":
                Click(string.Join(" ", args));
                Engine.Frame();
                break;
            case "call":
                Call(args[0], args.Skip(1).ToList());
                Engine.Frame();
                break;
            case "drag":
                Drag(args[0], F(args[1]), F(args[2]), args.Count > 4 ? new Vector2(F(args[3]), F(args[4])) : new Vector2(540f, 960f));
                break;
            case "key":
                // A phone's only key is the back button; the W and X cheat keys are wired to nothing.
                if (!args[0].Equals("Escape", StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("the phone has no " + args[0] + " key; Escape is its back button");
                }
                Input.PressKey(KeyCode.Escape);
                Engine.Frame();
                break;
            case "move":
                Find(args[0], false).transform.position = new Vector3(F(args[1]), F(args[2]), F(args[3]));
                break;
            case "battery":
                SystemInfo.SetBatteryLevel(F(args[0]));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                // A phone pauses an app before it closes it.
                Engine.Pause(true);
                Engine.Quit();
                Quitting = true;
                break;
            default:
                Console.WriteLine("error: unknown command " + command + " (wait, touch, release, click, call, drag, key, move, battery, show, quit)");
                break;
        }
    }

    static float F(string s)
    {
        return float.Parse(s, NumberStyles.Float, Inv);
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line ?? string.Empty)
        {
            if (c == '"')
            {
                quoted = !quoted;
                word = word ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (word != null)
                {
                    words.Add(word.ToString());
                    word = null;
                }
            }
            else
            {
                (word = word ?? new StringBuilder()).Append(c);
            }
        }
        if (word != null)
        {
            words.Add(word.ToString());
        }
        return words;
    }

    /// <summary>Every live root object, in the order the engine lists them (creation order).</summary>
    public static List<Transform> Roots()
    {
        List<Transform> roots = new List<Transform>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Transform root = t.root;
            if (!roots.Contains(root))
            {
                roots.Add(root);
            }
        }
        return roots;
    }

    /// <summary>All objects in hierarchy order: each root, then its children depth first.</summary>
    public static List<GameObject> Hierarchy(bool activeOnly = true)
    {
        List<GameObject> all = new List<GameObject>();
        foreach (Transform root in Roots())
        {
            Walk(root, all, activeOnly);
        }
        return all;
    }

    static void Walk(Transform t, List<GameObject> all, bool activeOnly)
    {
        if (activeOnly && !t.gameObject.activeInHierarchy)
        {
            return;
        }
        all.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), all, activeOnly);
        }
    }

    /// <summary>The first object named name (active ones, or any under a live root).</summary>
    public static GameObject Find(string name, bool activeOnly = true)
    {
        GameObject found = Hierarchy(activeOnly).FirstOrDefault(go => go.name == name);
        if (found == null)
        {
            throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object named " + name);
        }
        return found;
    }

    /// <summary>Effective alpha of the CanvasGroups above (and on) an object.</summary>
    static float GroupAlpha(Transform t, out bool interactable)
    {
        float alpha = 1f;
        interactable = true;
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled)
            {
                alpha *= group.alpha;
                interactable &= group.interactable;
            }
        }
        return alpha;
    }

    static void Click(string name)
    {
        foreach (GameObject go in Hierarchy().Where(go => go.name == name))
        {
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            Selectable selectable = (Selectable)button ?? toggle;
            bool groupsAllow;
            GroupAlpha(go.transform, out groupsAllow);
            if (selectable == null || !selectable.enabled || !selectable.interactable || !groupsAllow)
            {
                continue;
            }
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else
            {
                toggle.isOn = !toggle.isOn;
            }
            return;
        }
        throw new ArgumentException("no active, interactable button named " + name);
    }

    /// <summary>
    /// What a button wired to public Type.Method does: on the live instance (the type's static `instance`,
    /// else the first live component of that type), or a static method (of the game, the host or a
    /// stand-in). Arguments are parsed to the parameter types (numbers, booleans, enum names,
    /// strings); missing optional ones take their defaults.
    /// </summary>
    static void Call(string target, List<string> args)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = typeof(SaveManager).Assembly.GetType(typeName) ?? typeof(Commands).Assembly.GetType(typeName) ?? typeof(Engine).Assembly.GetType(typeName);
        if (type == null)
        {
            throw new ArgumentException("no type " + typeName);
        }
        // The cheat and debug hooks are wired to nothing.
        if (CheatHooks.Contains(methodName))
        {
            throw new ArgumentException(methodName + " is a cheat or debug hook, not a button of the game");
        }
        // The first public overload (fewest parameters first) whose parameters the arguments parse to.
        MethodInfo method = null;
        object[] values = null;
        foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && !m.IsGenericMethod && m.GetParameters().Length >= args.Count && m.GetParameters().Count(p => !p.IsOptional) <= args.Count)
            .OrderBy(m => m.GetParameters().Length))
        {
            values = Arguments(candidate.GetParameters(), args);
            if (values != null)
            {
                method = candidate;
                break;
            }
        }
        if (method == null)
        {
            throw new ArgumentException("no method " + methodName + " of " + typeName + " taking (" + string.Join(", ", args) + ")");
        }
        object instance = method.IsStatic ? null : Live(type);
        object result = method.Invoke(instance, values);
        // A button discards what it calls returns, so a coroutine method does not run.
        if (method.ReturnType != typeof(void) && !(result is IEnumerator))
        {
            Console.WriteLine(target + " = " + (result ?? "null"));
        }
    }

    static readonly string[] CheatHooks = { "CheatButton", "BatteryLevelCheat", "UnlockAll", "LoginTest" };

    static object Live(Type type)
    {
        FieldInfo field = type.GetField("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        PropertyInfo property = type.GetProperty("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        object instance = field != null ? field.GetValue(null) : property?.GetValue(null);
        if (instance is UnityEngine.Object o && o != null && type.IsInstanceOfType(o))
        {
            return o;
        }
        MethodInfo find = typeof(UnityEngine.Object).GetMethods(BindingFlags.Public | BindingFlags.Static)
            .First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethod && m.GetParameters().Length == 0);
        Array found = (Array)find.MakeGenericMethod(type).Invoke(null, null);
        if (found.Length == 0)
        {
            throw new ArgumentException("no live " + type.Name);
        }
        return found.GetValue(0);
    }

    static object[] Arguments(ParameterInfo[] parameters, List<string> args)
    {
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            try
            {
                values[i] = i < args.Count ? Parse(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            catch (Exception)
            {
                return null;
            }
        }
        return values;
    }

    static object Parse(string s, Type type)
    {
        if (type == typeof(string))
        {
            return s;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, s, true);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(s);
        }
        return Convert.ChangeType(s, type, Inv);
    }

    /// <summary>
    /// A finger pressed on NAME at the start point, then dragged by (dx, dy) pixels over ten
    /// frames, then lifted: the pointer-down, begin-drag, drag, end-drag and pointer-up handlers of
    /// NAME's components, as the EventSystem would call them.
    /// </summary>
    static void Drag(string name, float dx, float dy, Vector2 start)
    {
        GameObject go = Find(name);
        const int steps = 10;
        Vector2 step = new Vector2(dx / steps, dy / steps);
        PointerEventData data = Pointer(start, Vector2.zero, start);
        Each<IPointerDownHandler>(go, h => h.OnPointerDown(data));
        Engine.Frame();
        Each<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
        for (int i = 1; i <= steps; i++)
        {
            data = Pointer(start + step * i, step, start);
            Each<IDragHandler>(go, h => h.OnDrag(data));
            Engine.Frame();
        }
        Each<IEndDragHandler>(go, h => h.OnEndDrag(data));
        Each<IPointerUpHandler>(go, h => h.OnPointerUp(data));
        Engine.Frame();
    }

    static void Each<T>(GameObject go, Action<T> call) where T : class
    {
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            if (behaviour is T handler && behaviour.isActiveAndEnabled)
            {
                call(handler);
            }
        }
    }

    static PointerEventData Pointer(Vector2 position, Vector2 delta, Vector2 press)
    {
        ConstructorInfo ctor = typeof(PointerEventData).GetConstructors().OrderBy(c => c.GetParameters().Length).First();
        PointerEventData data = (PointerEventData)ctor.Invoke(new object[ctor.GetParameters().Length]);
        data.position = position;
        data.delta = delta;
        data.pressPosition = press;
        return data;
    }

    /// <summary>
    /// The screen: the active scene's name, then every active, non-empty Text in hierarchy order
    /// (texts under a CanvasGroup faded to zero, or parked past the edge of a screen canvas, are
    /// not on screen and are left out).
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (string line in Texts())
        {
            screen.AppendLine("  " + line);
        }
        return screen.ToString();
    }

    /// <summary>
    /// Whether a UI element of a screen canvas (a root object with a Canvas, 1080×1920 around its
    /// centre) has been moved past the screen's edge, as panels are parked when hidden.
    /// </summary>
    static bool OffScreen(Transform t)
    {
        Transform root = t.root;
        if (root.GetComponent<Canvas>() == null)
        {
            return false;
        }
        Vector3 offset = t.position - root.position;
        Vector3 scale = root.localScale;
        return Mathf.Abs(offset.x / scale.x) > 540f || Mathf.Abs(offset.y / scale.y) > 960f;
    }

    /// <summary>The lines Show prints for the texts: "Object Name: text".</summary>
    public static List<string> Texts()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Hierarchy())
        {
            Text text = go.GetComponent<Text>();
            bool interactable;
            if (text == null || !text.enabled || string.IsNullOrEmpty(text.text) || GroupAlpha(go.transform, out interactable) <= 0f || OffScreen(go.transform))
            {
                continue;
            }
            lines.Add(go.name + ": " + text.text.Replace("\r", "").Replace("\n", " / "));
        }
        return lines;
    }
}

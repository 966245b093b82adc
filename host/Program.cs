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

    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>Points persistentDataPath at the folder, registers every scene and loads the first one.</summary>
    public static void Boot(string dataPath)
    {
        Quitting = false;
        Directory.CreateDirectory(dataPath);
        Application.SetPersistentDataPath(dataPath);

        SceneManager.RegisterScene(FirstScene.Name, Builder.Scene(FirstScene.Build));
        SceneManager.RegisterScene("Tutorial", Builder.Scene(TutorialScene.Build));
        SceneManager.RegisterScene("Main", Builder.Scene(MainScene.Build));
        SceneManager.RegisterScene("Pinball", Builder.Scene(PinballScene.Build));
        SceneManager.RegisterScene("CharacterSelect", Builder.Scene(CharacterSelectScene.Build));
        SceneManager.RegisterScene("Credits", Builder.Scene(CreditsScene.Build));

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
        catch (Exception exception)
        {
            if (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            Console.WriteLine("error: " + words[0] + ": " + exception.Message);
        }
    }

    static void Do(string command, List<string> args)
    {
        switch (command)
        {
            case "wait":
                Engine.Run(Number(args[0]));
                break;
            case "touch":
                Input.SetTouch(new Vector2(Number(args[0]), Number(args[1])));
                Engine.Frame();
                break;
            case "release":
                Input.ReleaseTouch();
                Engine.Frame();
                break;
            case "click":
                if (args.Count > 2)
                {
                    throw new ArgumentException("click NAME [N]: a name with spaces goes in double quotes");
                }
                Click(args[0], args.Count > 1 ? int.Parse(args[1], Invariant) : 0);
                Engine.Frame();
                break;
            case "call":
                Call(args[0], args.Skip(1).ToList());
                Engine.Frame();
                break;
            case "drag":
                Drag(args[0], Number(args[1]), Number(args[2]), args.Count > 4 ? new Vector2(Number(args[3]), Number(args[4])) : new Vector2(540f, 960f));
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
                Find(args[0], false).transform.position = new Vector3(Number(args[1]), Number(args[2]), Number(args[3]));
                break;
            case "battery":
                SystemInfo.SetBatteryLevel(Number(args[0]));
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

    static float Number(string text)
    {
        return float.Parse(text, NumberStyles.Float, Invariant);
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char character in line ?? string.Empty)
        {
            if (character == '"')
            {
                quoted = !quoted;
                word = word ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(character) && !quoted)
            {
                if (word != null)
                {
                    words.Add(word.ToString());
                    word = null;
                }
            }
            else
            {
                (word = word ?? new StringBuilder()).Append(character);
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
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Transform root = transform.root;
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

    static void Walk(Transform node, List<GameObject> all, bool activeOnly)
    {
        if (activeOnly && !node.gameObject.activeInHierarchy)
        {
            return;
        }
        all.Add(node.gameObject);
        for (int i = 0; i < node.childCount; i++)
        {
            Walk(node.GetChild(i), all, activeOnly);
        }
    }

    /// <summary>The first object named name (active ones, or any under a live root).</summary>
    public static GameObject Find(string name, bool activeOnly = true)
    {
        GameObject found = Hierarchy(activeOnly).FirstOrDefault(candidate => candidate.name == name);
        if (found == null)
        {
            throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object named " + name);
        }
        return found;
    }

    /// <summary>Effective alpha of the CanvasGroups above (and on) an object.</summary>
    static float GroupAlpha(Transform node, out bool interactable)
    {
        float alpha = 1f;
        interactable = true;
        for (; node != null; node = node.parent)
        {
            CanvasGroup group = node.GetComponent<CanvasGroup>();
            if (group != null && group.enabled)
            {
                alpha *= group.alpha;
                interactable &= group.interactable;
            }
        }
        return alpha;
    }

    /// <summary>
    /// The live controls a player can tap or slide: Buttons, Toggles, Sliders and Scrollbars that are
    /// active, enabled and interactable, under no CanvasGroup that blocks them, in hierarchy order.
    /// </summary>
    static List<Selectable> Tappable()
    {
        List<Selectable> controls = new List<Selectable>();
        foreach (GameObject gameObject in Hierarchy())
        {
            foreach (Selectable selectable in gameObject.GetComponents<Selectable>())
            {
                bool groupsAllow;
                GroupAlpha(gameObject.transform, out groupsAllow);
                if (selectable.enabled && selectable.interactable && groupsAllow)
                {
                    controls.Add(selectable);
                }
            }
        }
        return controls;
    }

    /// <summary>Taps the index-th tappable Button or Toggle named name (0 the first).</summary>
    static void Click(string name, int index)
    {
        Selectable selectable = Tappable().Where(control => control.name == name && (control is Button || control is Toggle)).ElementAtOrDefault(index);
        if (selectable == null)
        {
            throw new ArgumentException("no active, interactable button named " + name + (index > 0 ? " at index " + index : ""));
        }
        if (selectable is Button button)
        {
            button.onClick.Invoke();
        }
        else
        {
            Toggle toggle = (Toggle)selectable;
            toggle.isOn = !toggle.isOn;
        }
    }

    /// <summary>
    /// What a control wired to Type.Method does when the player uses it: the method is called on the
    /// object a live, tappable control's event is wired to (see Tappable), with the arguments parsed
    /// to its parameters (numbers, booleans, enum names, strings; missing optional ones take their
    /// defaults). The one other thing reachable is the stand-in servers' own set-up: a public static
    /// method of a stand-in's *StandIn class (a friend posting a Facebook score).
    /// </summary>
    static void Call(string target, List<string> args)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type standIn = typeof(Engine).Assembly.GetType(typeName);
        if (standIn != null && standIn.Name.EndsWith("StandIn"))
        {
            MethodInfo setUp = standIn.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(method => method.Name == methodName && Arguments(method.GetParameters(), args) != null);
            if (setUp == null)
            {
                throw new ArgumentException("no method " + methodName + " of " + typeName + " taking (" + string.Join(", ", args) + ")");
            }
            setUp.Invoke(null, Arguments(setUp.GetParameters(), args));
            return;
        }
        foreach (Selectable control in Tappable())
        {
            foreach (Delegate listener in Listeners(control))
            {
                if (listener.Method.Name == methodName && listener.Target is UnityEngine.Object wired && wired != null && IsType(wired.GetType(), typeName))
                {
                    object[] values = Arguments(listener.Method.GetParameters(), args);
                    if (values == null)
                    {
                        throw new ArgumentException(target + " takes (" + string.Join(", ", listener.Method.GetParameters().Select(parameter => parameter.ParameterType.Name)) + ")");
                    }
                    listener.Method.Invoke(wired, values);
                    return;
                }
            }
        }
        throw new ArgumentException(target + " is not wired to a button, toggle or slider on screen");
    }

    /// <summary>Whether the type, or a type it derives from, has the given name (plain or with its namespace).</summary>
    static bool IsType(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            if (type.Name == name || type.FullName == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The listeners of a control's event (a button's onClick, a toggle's or slider's onValueChanged), one per method.</summary>
    static IEnumerable<Delegate> Listeners(Selectable control)
    {
        UnityEngine.Events.UnityEventBase controlEvent = control is Button button ? button.onClick
            : control is Toggle toggle ? toggle.onValueChanged
            : control is Slider slider ? slider.onValueChanged
            : control is Scrollbar scrollbar ? scrollbar.onValueChanged : null;
        if (controlEvent == null)
        {
            return Enumerable.Empty<Delegate>();
        }
        MethodInfo calls = typeof(UnityEngine.Events.UnityEventBase).GetMethod("Calls", BindingFlags.NonPublic | BindingFlags.Instance);
        return (Delegate[])calls.Invoke(controlEvent, null);
    }

    static object[] Arguments(ParameterInfo[] parameters, List<string> args)
    {
        if (args.Count > parameters.Length || parameters.Skip(args.Count).Any(parameter => !parameter.IsOptional))
        {
            return null;
        }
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

    static object Parse(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text, true);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        return Convert.ChangeType(text, type, Invariant);
    }

    /// <summary>
    /// A finger pressed on NAME at the start point, then dragged by (deltaX, deltaY) pixels over ten
    /// frames, then lifted: the pointer-down, begin-drag, drag, end-drag and pointer-up handlers of
    /// NAME's components, as the EventSystem would call them.
    /// </summary>
    static void Drag(string name, float deltaX, float deltaY, Vector2 start)
    {
        GameObject gameObject = Find(name);
        const int steps = 10;
        Vector2 step = new Vector2(deltaX / steps, deltaY / steps);
        PointerEventData data = Pointer(start, Vector2.zero, start);
        Each<IPointerDownHandler>(gameObject, handler => handler.OnPointerDown(data));
        Engine.Frame();
        Each<IBeginDragHandler>(gameObject, handler => handler.OnBeginDrag(data));
        for (int i = 1; i <= steps; i++)
        {
            data = Pointer(start + step * i, step, start);
            Each<IDragHandler>(gameObject, handler => handler.OnDrag(data));
            Engine.Frame();
        }
        Each<IEndDragHandler>(gameObject, handler => handler.OnEndDrag(data));
        Each<IPointerUpHandler>(gameObject, handler => handler.OnPointerUp(data));
        Engine.Frame();
    }

    static void Each<T>(GameObject gameObject, Action<T> call) where T : class
    {
        foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
        {
            if (behaviour is T handler && behaviour.isActiveAndEnabled)
            {
                call(handler);
            }
        }
    }

    static PointerEventData Pointer(Vector2 position, Vector2 delta, Vector2 press)
    {
        ConstructorInfo ctor = typeof(PointerEventData).GetConstructors().OrderBy(constructor => constructor.GetParameters().Length).First();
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
    static bool OffScreen(Transform node)
    {
        Transform root = node.root;
        if (root.GetComponent<Canvas>() == null)
        {
            return false;
        }
        Vector3 offset = node.position - root.position;
        Vector3 scale = root.localScale;
        return Mathf.Abs(offset.x / scale.x) > 540f || Mathf.Abs(offset.y / scale.y) > 960f;
    }

    /// <summary>The lines Show prints for the texts: "Object Name: text".</summary>
    public static List<string> Texts()
    {
        List<string> lines = new List<string>();
        foreach (GameObject gameObject in Hierarchy())
        {
            Text text = gameObject.GetComponent<Text>();
            bool interactable;
            if (text == null || !text.enabled || string.IsNullOrEmpty(text.text) || GroupAlpha(gameObject.transform, out interactable) <= 0f || OffScreen(gameObject.transform))
            {
                continue;
            }
            lines.Add(gameObject.name + ": " + text.text.Replace("\r", "").Replace("\n", " / "));
        }
        return lines;
    }
}

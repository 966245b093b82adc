using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to lay out objects the way a scene file holds them.
/// A scene builder runs inside Builder.Scene: every root made by Obj/UI starts inactive, so fields are
/// filled before any Awake runs; when the builder returns, the roots are switched on in the order
/// they were made (that order is the script execution order of the scene).
/// Fields a scene file leaves unset still come out as Unity deserializes them: empty strings,
/// lists and arrays, and fresh [Serializable] class values (Builder.Add does this).
/// </summary>
public static class Builder
{
    static readonly List<GameObject> pending = new List<GameObject>();
    static readonly HashSet<GameObject> keepOff = new HashSet<GameObject>();
    static GameObject sceneHolder, keptHolder;

    /// <summary>Wraps a scene builder for SceneManager.RegisterScene.</summary>
    public static Action Scene(Action builder)
    {
        return () =>
        {
            pending.Clear();
            keepOff.Clear();
            builder();
            Activate();
        };
    }

    /// <summary>Switches on the roots made so far, in the order they were made.</summary>
    static void Activate()
    {
        List<GameObject> roots = new List<GameObject>(pending);
        pending.Clear();
        foreach (GameObject root in roots)
        {
            if (root != null && !keepOff.Contains(root))
            {
                root.SetActive(true);
            }
        }
        keepOff.Clear();
    }

    /// <summary>A plain object. Roots wait for Activate; active=false leaves the object off, as saved in the scene.</summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        return Place(new GameObject(name), parent, active);
    }

    /// <summary>A UI object (its transform is a RectTransform).</summary>
    public static GameObject UI(string name, Transform parent = null, bool active = true)
    {
        return Place(new GameObject(name, typeof(RectTransform)), parent, active);
    }

    static GameObject Place(GameObject gameObject, Transform parent, bool active)
    {
        if (parent == null)
        {
            gameObject.SetActive(false);
            pending.Add(gameObject);
            if (!active)
            {
                keepOff.Add(gameObject);
            }
        }
        else
        {
            gameObject.transform.SetParent(parent, false);
            if (!active)
            {
                gameObject.SetActive(false);
            }
        }
        return gameObject;
    }

    /// <summary>
    /// A prefab: an object that lives outside the scene (under an inactive holder), so it never runs
    /// but Instantiate gives live, active copies. keep=true for prefabs that persistent objects hold.
    /// </summary>
    public static GameObject Prefab(string name, bool keep = false, bool userInterface = false)
    {
        GameObject holder = keep ? keptHolder : sceneHolder;
        if (holder == null)
        {
            holder = new GameObject(keep ? "[Kept Prefabs]" : "[Prefabs]");
            holder.SetActive(false);
            if (keep)
            {
                UnityEngine.Object.DontDestroyOnLoad(holder);
                keptHolder = holder;
            }
            else
            {
                sceneHolder = holder;
            }
        }
        GameObject prefab = userInterface ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        prefab.transform.SetParent(holder.transform, false);
        return prefab;
    }

    /// <summary>AddComponent, then the serialized defaults (see the class comment).</summary>
    public static T Add<T>(GameObject gameObject) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        Defaults(component);
        return component;
    }

    /// <summary>A new object holding one component.</summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Add<T>(IsUI(typeof(T)) ? UI(name, parent) : Obj(name, parent));
    }

    /// <summary>Whether a component lives on a UI object (a RectTransform).</summary>
    static bool IsUI(Type type)
    {
        return typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) || type == typeof(CanvasGroup);
    }

    /// <summary>A data asset (ScriptableObject) with its name and serialized defaults.</summary>
    public static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        Defaults(asset);
        return asset;
    }

    /// <summary>
    /// A blank engine asset (Sprite, Material, Font, Texture2D, AudioClip...) with a name; a
    /// constructor that wants a Shader gets a named blank one.
    /// </summary>
    public static T Blank<T>(string name) where T : UnityEngine.Object
    {
        return (T)BlankAsset(typeof(T), name);
    }

    static UnityEngine.Object BlankAsset(Type type, string name)
    {
        ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        UnityEngine.Object blank;
        if (ctor != null)
        {
            blank = (UnityEngine.Object)ctor.Invoke(null);
        }
        else
        {
            ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
            ParameterInfo[] parameters = ctor.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType;
                args[i] = parameterType == typeof(Shader) ? Shader.Find("Standard") : (parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null);
            }
            blank = (UnityEngine.Object)ctor.Invoke(args);
        }
        blank.name = name;
        return blank;
    }

    /// <summary>Sets a field (public or private, inherited too) by name.</summary>
    public static void Set(object target, string field, object value)
    {
        FieldInfo info = Field(target.GetType(), field);
        if (info == null)
        {
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }
        info.SetValue(target, value);
    }

    static FieldInfo Field(Type type, string field)
    {
        for (Type currentType = type; currentType != null; currentType = currentType.BaseType)
        {
            FieldInfo info = currentType.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives unset serialized fields the values Unity's deserializer gives them: "" for strings, empty
    /// arrays and lists, new instances of [Serializable] classes. References to objects stay null.
    /// </summary>
    public static void Defaults(object target, int depth = 0)
    {
        if (target == null || depth > 7)
        {
            return;
        }
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject) && type != typeof(object); type = type.BaseType)
        {
            if (type.Namespace == "UnityEngine" || type.Namespace == "UnityEngine.UI" || type.Namespace == "UnityEngine.EventSystems")
            {
                break;
            }
            foreach (FieldInfo info in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Serialized(info) || info.GetValue(target) != null)
                {
                    continue;
                }
                object value = Blank(info.FieldType, depth);
                if (value != null)
                {
                    info.SetValue(target, value);
                }
            }
        }
    }

    static bool Serialized(FieldInfo info)
    {
        if (info.IsInitOnly || info.IsLiteral || info.IsDefined(typeof(NonSerializedAttribute), false))
        {
            return false;
        }
        return info.IsPublic || info.IsDefined(typeof(SerializeField), false);
    }

    static object Blank(Type type, int depth)
    {
        if (type == typeof(string))
        {
            return string.Empty;
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type)
            && !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System")) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            Defaults(value, depth + 1);
            return value;
        }
        return null;
    }

    /// <summary>
    /// Fills every still-empty serialized reference of an engine type (GameObject, Transform, Text,
    /// Image, CanvasGroup, Button, Animator, ParticleSystem, ...) with a blank child object holding
    /// that component, as a scene would hold one. Fields of the game's own types stay as they are.
    /// </summary>
    public static void Fill(Component target)
    {
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo info in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Serialized(info))
                {
                    continue;
                }
                object current = info.GetValue(target);
                if (current is UnityEngine.Object assignedObject && assignedObject != null)
                {
                    continue;
                }
                object blank = BlankRef(info.FieldType, info.Name, target.transform);
                if (blank != null)
                {
                    info.SetValue(target, blank);
                }
            }
        }
    }

    static bool EngineType(Type type)
    {
        return type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && typeof(UnityEngine.Object).IsAssignableFrom(type);
    }

    static object BlankRef(Type type, string name, Transform parent)
    {
        if (!EngineType(type) || type.IsAbstract)
        {
            return null;
        }
        if (type == typeof(GameObject))
        {
            return Obj(name, parent);
        }
        if (type == typeof(RectTransform))
        {
            return UI(name, parent).transform;
        }
        if (type == typeof(Transform))
        {
            return Obj(name, parent).transform;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject child = IsUI(type) ? UI(name, parent) : Obj(name, parent);
            if (typeof(Selectable).IsAssignableFrom(type))
            {
                child.AddComponent<Image>();
            }
            return child.AddComponent(type);
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            return null;
        }
        try
        {
            return BlankAsset(type, name);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>A 1080×1920 UI canvas root drawn through the given camera (null: overlay).</summary>
    public static Canvas Canvas(string name, Camera camera = null)
    {
        Canvas canvas = Add<Canvas>(Rect(name, null, Vector2.zero, ScreenSize).gameObject);
        canvas.worldCamera = camera;
        return canvas;
    }

    /// <summary>The screen, 1080×1920 pixels.</summary>
    public static readonly Vector2 ScreenSize = new Vector2(1080f, 1920f);

    /// <summary>A RectTransform child at a local position with a size.</summary>
    public static RectTransform Rect(string name, Transform parent, Vector2 localPosition, Vector2 size)
    {
        return At((RectTransform)UI(name, parent).transform, localPosition.x, localPosition.y, size.x, size.y);
    }

    /// <summary>Places a UI element: local position and size.</summary>
    public static T At<T>(T component, float x, float y, float width, float height) where T : Component
    {
        RectTransform rect = (RectTransform)component.transform;
        rect.localPosition = new Vector3(x, y, 0f);
        rect.sizeDelta = new Vector2(width, height);
        return component;
    }

    /// <summary>
    /// An AnimatedUIMovement on the given UI object, with "Shown" and "Hidden" marker rects beside it
    /// (shown at the object's place, hidden offset by hiddenOffset) and the object's Image/Text.
    /// </summary>
    public static AnimatedUIMovement Movement(GameObject target, Vector2 hiddenOffset)
    {
        RectTransform rect = (RectTransform)target.transform;
        AnimatedUIMovement movement = Add<AnimatedUIMovement>(target);
        movement.rectTransform = rect;
        Transform parent = rect.parent;
        movement.shown = Rect(target.name + " Shown", parent, rect.localPosition, rect.sizeDelta);
        movement.hidden = Rect(target.name + " Hidden", parent, (Vector2)rect.localPosition + hiddenOffset, rect.sizeDelta);
        movement.icon = target.GetComponent<Image>();
        movement.text = target.GetComponentInChildren<Text>(true);
        return movement;
    }

    /// <summary>A UI Text showing the given string.</summary>
    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        Text textComponent = Add<Text>(UI(name, parent, active));
        textComponent.text = text;
        return textComponent;
    }

    /// <summary>A Text with a LanguageText holding one string per Language (see L).</summary>
    public static LanguageText LangText(string name, Transform parent, params string[] texts)
    {
        Text text = Text(name, parent, texts.Length > 0 ? texts[0] : string.Empty);
        LanguageText languageText = Add<LanguageText>(text.gameObject);
        languageText.languageText = PerLanguage(texts);
        languageText.text = text;
        return languageText;
    }

    /// <summary>An Image.</summary>
    public static Image Image(string name, Transform parent, bool active = true)
    {
        return Add<Image>(UI(name, parent, active));
    }

    /// <summary>A CanvasGroup at the given alpha; interactable and blocking raycasts when visible.</summary>
    public static CanvasGroup Group(string name, Transform parent, float alpha = 1f)
    {
        CanvasGroup group = Add<CanvasGroup>(UI(name, parent));
        group.alpha = alpha;
        group.interactable = alpha > 0f;
        group.blocksRaycasts = alpha > 0f;
        return group;
    }

    /// <summary>
    /// A Button (with its Image) whose onClick is wired to onClick's methods, one listener each, as
    /// a scene file wires a button to methods of objects; label adds a child Text "Text".
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null, bool active = true)
    {
        GameObject buttonObject = UI(name, parent, active);
        Image image = Add<Image>(buttonObject);
        Button button = Add<Button>(buttonObject);
        button.targetGraphic = image;
        if (onClick != null)
        {
            foreach (UnityAction method in onClick.GetInvocationList())
            {
                button.onClick.AddListener(method);
            }
        }
        if (label != null)
        {
            Text(name + " Text", buttonObject.transform, label);
        }
        return button;
    }

    /// <summary>A button wired to onClick whose label "NAME Text" is a LanguageText with the given strings.</summary>
    public static Button LangButton(string name, Transform parent, UnityAction onClick, params string[] texts)
    {
        Button button = Button(name, parent, onClick);
        LangText(name + " Text", button.transform, texts);
        return button;
    }

    /// <summary>A per-language list in Language order (English, Chinese Simplified, Chinese Traditional, Spanish, Arabic); missing entries repeat the first.</summary>
    public static List<string> PerLanguage(params string[] texts)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            list.Add(i < texts.Length ? texts[i] : (texts.Length > 0 ? texts[0] : string.Empty));
        }
        return list;
    }

    /// <summary>A list of the given items.</summary>
    public static List<T> List<T>(params T[] items)
    {
        return new List<T>(items);
    }
}

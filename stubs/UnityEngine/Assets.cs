// Stand-in for Unity's asset types (engine; not rebuilt): UnityEngine.Material, Shader, Texture, Texture2D, Sprite, Font,
// Gradient, AnimationCurve, and the enums TextureWrapMode and NetworkReachability. Nothing is drawn; they hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public enum NetworkReachability
    {
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader()
        {
        }

        // Every name gives a blank shader of that name, the same one for the same name.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        // Named shader properties; a list (not a dictionary) so that Instantiate copies them.
        sealed class Property
        {
            public string name;
            public Color color;
        }

        List<Property> m_Properties = new List<Property>();

        Material()
        {
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (Property p in source.m_Properties)
            {
                m_Properties.Add(new Property { name = p.name, color = p.color });
            }
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        Property Find(string name, bool create)
        {
            foreach (Property p in m_Properties)
            {
                if (p.name == name)
                {
                    return p;
                }
            }
            if (!create)
            {
                return null;
            }
            Property added = new Property { name = name };
            m_Properties.Add(added);
            return added;
        }

        public void SetColor(string name, Color value)
        {
            Find(name, true).color = value;
        }

        public Color GetColor(string name)
        {
            Property p = Find(name, false);
            return p != null ? p.color : new Color(0f, 0f, 0f, 0f);
        }
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        // Uploads pixels to the GPU in Unity; nothing to do here.
        public void Apply()
        {
        }
    }

    // Nothing is drawn, so a sprite keeps neither its texture nor its rect.
    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }
    }

    // Nothing can set keys, so every gradient is Unity's default: white.
    [Serializable]
    public class Gradient
    {
        public Color Evaluate(float time)
        {
            return Color.white;
        }
    }

    // Nothing can set keys, so every curve is empty, as a serialized field gets one, and gives 0.
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            return 0f;
        }
    }
}

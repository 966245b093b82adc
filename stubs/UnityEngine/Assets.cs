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

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Blends between the keys on each side of time (clamped to 0..1); colour and alpha separately.
        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int i = 0;
                while (i < m_ColorKeys.Length && m_ColorKeys[i].time < time)
                {
                    i++;
                }
                if (i == 0)
                {
                    c = m_ColorKeys[0].color;
                }
                else if (i == m_ColorKeys.Length)
                {
                    c = m_ColorKeys[i - 1].color;
                }
                else
                {
                    GradientColorKey a = m_ColorKeys[i - 1];
                    GradientColorKey b = m_ColorKeys[i];
                    c = Color.Lerp(a.color, b.color, (time - a.time) / (b.time - a.time));
                }
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                int i = 0;
                while (i < m_AlphaKeys.Length && m_AlphaKeys[i].time < time)
                {
                    i++;
                }
                if (i == 0)
                {
                    alpha = m_AlphaKeys[0].alpha;
                }
                else if (i == m_AlphaKeys.Length)
                {
                    alpha = m_AlphaKeys[i - 1].alpha;
                }
                else
                {
                    GradientAlphaKey a = m_AlphaKeys[i - 1];
                    GradientAlphaKey b = m_AlphaKeys[i];
                    alpha = Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / (b.time - a.time));
                }
            }
            c.a = alpha;
            return c;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = (Keyframe[])keys.Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        // An empty curve, as a serialized field gets one.
        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        // Cubic Hermite between neighbouring keys using their tangents; clamped outside the keys (Unity's default wrap).
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}

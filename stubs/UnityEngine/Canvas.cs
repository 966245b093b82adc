// Stand-in for Unity's UI canvas components (engine; not rebuilt): UnityEngine.Canvas, CanvasGroup and CanvasRenderer.
// Nothing is drawn; CanvasRenderer keeps its colour and alpha, with Graphic's cross-fades computed from Time.time.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        // A fade from m_From to m_To over m_Duration seconds from m_Start; m_Rgb / m_Alpha say which channels move.
        Color m_From = Color.white;
        Color m_To = Color.white;
        float m_Start;
        float m_Duration;
        bool m_Rgb;
        bool m_Alpha;

        Color Current()
        {
            if (m_Duration <= 0f)
            {
                return m_To;
            }
            float t = Mathf.Clamp01((Time.time - m_Start) / m_Duration);
            Color lerped = Color.Lerp(m_From, m_To, t);
            return new Color(m_Rgb ? lerped.r : m_To.r, m_Rgb ? lerped.g : m_To.g, m_Rgb ? lerped.b : m_To.b, m_Alpha ? lerped.a : m_To.a);
        }

        void Set(Color value)
        {
            m_From = value;
            m_To = value;
            m_Duration = 0f;
        }

        public Color GetColor()
        {
            return Current();
        }

        public void SetColor(Color color)
        {
            Set(color);
        }

        public float GetAlpha()
        {
            return Current().a;
        }

        public void SetAlpha(float alpha)
        {
            Color c = Current();
            c.a = alpha;
            Set(c);
        }

        // Starts a fade from the present value; a new fade replaces a running one.
        internal void FadeTo(Color target, float duration, bool rgb, bool alpha)
        {
            Color now = Current();
            Color to = new Color(rgb ? target.r : now.r, rgb ? target.g : now.g, rgb ? target.b : now.b, alpha ? target.a : now.a);
            m_From = now;
            m_To = to;
            m_Start = Time.time;
            m_Duration = duration;
            m_Rgb = rgb;
            m_Alpha = alpha;
        }
    }
}

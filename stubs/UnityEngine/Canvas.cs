// Stand-in for Unity's UI canvas components (engine; not rebuilt): UnityEngine.Canvas, CanvasGroup and CanvasRenderer.
// Nothing is drawn; CanvasGroup holds its values.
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
        public bool blocksRaycasts { get; set; }
    }

    // Nothing is drawn and nothing reads a renderer's alpha back, so it keeps none.
    public sealed class CanvasRenderer : Component
    {
        public void SetAlpha(float alpha)
        {
        }
    }
}

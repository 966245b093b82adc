// Stand-in for Unity's UnityEngine.UI layout components (engine; not rebuilt): LayoutElement and GridLayoutGroup.
// No layout is computed; they hold their values.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredWidth { get; set; }
        public virtual float preferredHeight { get; set; } = -1f;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; }
    }
}

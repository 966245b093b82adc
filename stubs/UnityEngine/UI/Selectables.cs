// Stand-in for Unity's UnityEngine.UI controls (engine; not rebuilt): Selectable, Button, Toggle, ToggleGroup, Slider and
// Scrollbar (dragged by their handles), and ScrollRect. Nothing is drawn; values, groups and events behave as Unity's. A drag
// (as in Unity) does nothing unless the control is active and interactable, counting the CanvasGroups above it.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        // Its own flag, and every enabled CanvasGroup on this object and above allowing interaction.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        bool m_IsOn;
        ToggleGroup m_Group;
        // The group this toggle is registered with (none while disabled).
        ToggleGroup m_Registered;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                SetToggleGroup(value, true);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        // Unity's rule: in an active group the last toggle on stays on unless the group allows switching off.
        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Registered)
            {
                m_Registered.UnregisterToggle(this);
            }
            m_Registered = null;
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup && IsActive())
            {
                newGroup.RegisterToggle(this);
                m_Registered = newGroup;
                if (m_IsOn)
                {
                    newGroup.NotifyToggleOn(this, true);
                }
            }
        }

        void OnEnable()
        {
            SetToggleGroup(m_Group, false);
        }

        void OnDisable()
        {
            SetToggleGroup(null, false);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (ReferenceEquals(other, toggle))
                {
                    continue;
                }
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in m_Toggles)
            {
                if (t.isOn)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // What Slider and Scrollbar share: Unity's default range, 0 to 1, which nothing changes, and a
    // handle that follows the finger, so a drag moves the value by the dragged share of the control.
    public abstract class DraggedValue : Selectable, IDragHandler
    {
        float m_Value;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        // The drag along the control's axis and the control's length on it.
        protected abstract float Along(Vector2 vector);

        public virtual void OnDrag(PointerEventData eventData)
        {
            RectTransform rect = transform as RectTransform;
            if (!IsActive() || !IsInteractable() || rect == null || Along(rect.sizeDelta) <= 0f)
            {
                return;
            }
            value += Along(eventData.delta) / Along(rect.sizeDelta);
        }
    }

    // A horizontal slider.
    public class Slider : DraggedValue
    {
        protected override float Along(Vector2 vector)
        {
            return vector.x;
        }
    }

    // A vertical scroll bar, 1 at the top.
    public class Scrollbar : DraggedValue
    {
        protected override float Along(Vector2 vector)
        {
            return vector.y;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public Scrollbar verticalScrollbar { get; set; }
    }
}

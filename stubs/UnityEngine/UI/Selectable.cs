// Engine stand-in (not Unity): Selectable controls (Button, Toggle/ToggleGroup, Slider) and ScrollRect, holding state; taps come through Host.Click.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Selectable, this stub has no transitions, colour tints or navigation. Its
    /// targetGraphic is only held, and interactable changes no visuals.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>Interactable itself and not switched off by a CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.m_toggles.Remove(this); m_Group = value; if (value != null) { value.Register(this); if (m_IsOn) value.NotifyOn(this); } }
        }

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // In a group that may not be left empty, the last toggle on stays on.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyOn(this);
            if (notify) onValueChanged.Invoke(value);
        }

        internal void TurnOff() { m_IsOn = false; onValueChanged.Invoke(false); }

        void OnEnable() { if (m_Group != null) m_Group.Register(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> m_toggles = new List<Toggle>();

        internal void Register(Toggle t) { if (!m_toggles.Contains(t)) m_toggles.Add(t); }

        internal bool AnyOtherOn(Toggle t)
        {
            foreach (Toggle o in m_toggles) if (o != t && o != null && o.isOn) return true;
            return false;
        }

        /// <summary>Turning one toggle on turns the others in the group off.</summary>
        internal void NotifyOn(Toggle on)
        {
            foreach (Toggle o in m_toggles.ToArray()) if (o != on && o != null && o.isOn) o.TurnOff();
        }

        public bool AnyTogglesOn() { foreach (Toggle o in m_toggles) if (o != null && o.isOn) return true; return false; }
        public void SetAllTogglesOff() { foreach (Toggle o in m_toggles.ToArray()) if (o != null && o.isOn) o.TurnOff(); }
    }

    public class Slider : Selectable
    {
        [System.Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }

        /// <summary>Clamped to [minValue, maxValue] (rounded if wholeNumbers); a change calls onValueChanged.</summary>
        public float value { get { return m_Value; } set { Set(value, true); } }
        public void SetValueWithoutNotify(float input) { Set(input, false); }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        /// <summary>
        /// No fill or handle rect is moved on a change, unlike Unity's Slider, which updates its
        /// visuals whenever the value, range or wholeNumbers changes.
        /// </summary>
        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    /// <summary>
    /// No drag, scroll-wheel, inertia or elasticity handling exists here, unlike Unity's
    /// ScrollRect. Content moves only through the normalized-position setters. Its extent comes
    /// from the content's own rect and local position, not from Unity's bounds of its transformed
    /// corners.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;

        RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }

        // Content extent along an axis in the view's space (content is a child of the view): min and size.
        void Extent(int axis, out float contentMin, out float hidden, out float viewMin)
        {
            Rect vr = View.rect;
            Rect cr = content.rect;
            contentMin = (axis == 0 ? content.localPosition.x + cr.xMin : content.localPosition.y + cr.yMin);
            viewMin = axis == 0 ? vr.xMin : vr.yMin;
            hidden = axis == 0 ? cr.width - vr.width : cr.height - vr.height;
        }

        /// <summary>0 shows the content's left/bottom edge, 1 its right/top edge, as Unity's ScrollRect.</summary>
        float GetNormalized(int axis)
        {
            if (content == null) return 0f;
            float cmin, hidden, vmin;
            Extent(axis, out cmin, out hidden, out vmin);
            if (hidden <= 0f) return vmin > cmin ? 1f : 0f;
            return (vmin - cmin) / hidden;
        }

        void SetNormalized(int axis, float value)
        {
            if (content == null) return;
            float cmin, hidden, vmin;
            Extent(axis, out cmin, out hidden, out vmin);
            float offset = (vmin - value * Mathf.Max(0f, hidden)) - cmin;
            Vector2 p = content.anchoredPosition;
            if (axis == 0) p.x += offset; else p.y += offset;
            content.anchoredPosition = p;
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }
    }
}

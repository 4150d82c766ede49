// Stands in for UnityEngine.UI of the Unity engine: graphics, buttons, toggles, sliders and layout (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        public virtual Material material { get => m_Material; set => m_Material = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public void SetNativeSize()
        {
            // There is no layout engine and nothing reads the size, so this changes nothing.
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        // As in Unity, null reads back as "".
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool m_Interactable = true;
        private bool isPointerDown;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        /// <summary>
        /// Only this component's own flag counts; Unity also answers false when a parent
        /// CanvasGroup disallows interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;

        // Held by the pointer (the pointer is always over it: there are no positions).
        protected bool IsPressed() => IsActive() && isPointerDown;

        public virtual void OnPointerDown(PointerEventData eventData) => isPointerDown = true;

        public virtual void OnPointerUp(PointerEventData eventData) => isPointerDown = false;

        protected override void OnDisable()
        {
            isPointerDown = false;
            base.OnDisable();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        // A clone gets a fresh empty event (see UnityEventBase).
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is not read; Unity's Button ignores clicks from any button but the left
            // one.
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        // A clone gets a fresh empty event (see UnityEventBase).
        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                // In an active group one toggle stays on unless the group allows switching off.
                if (m_Group != null && m_Group.IsActive() && IsActive()
                    && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get => m_Group;
            set => SetToggleGroup(value, true);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As with Button, Unity would also drop clicks that do not come from the left button.
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }

        // Only active, enabled toggles are members of their group, as in Unity.
        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            if (setMemberValue)
                m_Group = newGroup;
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (isOn)
                    newGroup.NotifyToggleOn(this);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        [NonSerialized] private List<Toggle> toggles;

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        private List<Toggle> Toggles => toggles ?? (toggles = new List<Toggle>());

        public bool AnyTogglesOn() => Toggles.Exists(t => t.isOn);

        // Turns every other member off (each invokes its onValueChanged(false)).
        public void NotifyToggleOn(Toggle toggle)
        {
            // A toggle outside the group is not rejected here; Unity throws ArgumentException for
            // it.
            foreach (Toggle t in Toggles.ToArray())
            {
                if (t != toggle)
                    t.isOn = false;
            }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!Toggles.Contains(toggle))
                Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) => Toggles.Remove(toggle);
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }

        /// <summary>
        /// Nothing is invoked on a change; Unity's Slider raises onValueChanged when the clamped
        /// value differs.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        /// <summary>
        /// Unity's InputField raises onValueChanged from this setter when the text changes; here
        /// nothing is invoked.
        /// </summary>
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get => m_Content; set => m_Content = value; }
    }

    // Lays nothing out: there is no layout engine.
    public class VerticalLayoutGroup : UIBehaviour { }

    public static class LayoutRebuilder
    {
        // There is no layout engine; the positions the code reads are the ones it set.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

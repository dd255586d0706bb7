// Stand-in for Unity's UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup and Slider (engine stand-in, see README): state and events are real; taps come from the player.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        Image targetImage;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // The Image that shows the control: the one set, else the Image on the same object.
        public Image image { get => targetImage != null ? targetImage : GetComponent<Image>(); set => targetImage = value; }

        // Interactable, and no CanvasGroup above it forbids interaction.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // A tap: onClick runs only on an active, enabled and interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        // An enabled toggle is a member of its group.
        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                if (toggleGroup == value) return;
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                if (IsActive()) JoinGroup();
            }
        }

        void JoinGroup()
        {
            if (toggleGroup == null || toggleGroup.toggles.Contains(this)) return;
            toggleGroup.toggles.Add(this);
            if (m_IsOn) toggleGroup.TurnOthersOff(this);
        }

        protected override void OnEnable() => JoinGroup();
        protected override void OnDisable() => toggleGroup?.toggles.Remove(this);

        // Setting fires onValueChanged when the value changes. In a group, turning one on turns the others off,
        // and the last one on cannot be turned off.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                if (!value && toggleGroup != null && toggleGroup.toggles.Contains(this) && !toggleGroup.toggles.Any(t => t != this && t.m_IsOn)) return;
                m_IsOn = value;
                if (value && toggleGroup != null && toggleGroup.toggles.Contains(this)) toggleGroup.TurnOthersOff(this);
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [System.NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != on && t.isOn) t.isOn = false;
        }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;

        [field: System.NonSerialized] public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }

        // Kept within minValue..maxValue; onValueChanged fires when it changes.
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

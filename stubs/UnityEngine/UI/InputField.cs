// Stand-in for Unity's UnityEngine.UI.InputField (engine stand-in, see README): text, limit and events are real; no keyboard.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IDeselectHandler
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_CharacterLimit;

        [field: System.NonSerialized] public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        [field: System.NonSerialized] public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        // 0 means no limit; a new limit shortens the text at once.
        public int characterLimit { get => m_CharacterLimit; set { m_CharacterLimit = value < 0 ? 0 : value; text = m_Text; } }

        // Cut to characterLimit; onValueChanged fires when the text changes.
        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? string.Empty;
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        // Leaving the field ends the edit: onEndEdit gets the text.
        public virtual void OnDeselect(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            onEndEdit.Invoke(m_Text);
        }
    }
}

// Stand-in for Unity's UnityEngine.UI.Text (engine stand-in, see README): the text is kept and measured by lines; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get => m_Text; set { string v = value ?? string.Empty; if (v == m_Text) return; m_Text = v; SetVerticesDirty(); } }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }

        // One line of fontSize per line break; the stand-in does not wrap.
        public virtual float preferredHeight => m_Text.Length == 0 ? 0f : m_Text.Split('\n').Length * m_FontSize;
    }
}

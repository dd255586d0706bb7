// Stand-in for TextMeshPro's TMPro.TMP_Text and TMPro.TextMeshProUGUI (plug-in stand-in, see README): keeps the text; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    // Concrete here (abstract in TextMeshPro) so that a serialized TMP_Text field can be filled with one.
    public class TMP_Text : MaskableGraphic
    {
        // Height of one line of the default font size, the stand-in's measure of text.
        const float LineHeight = 36f;

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] Material fontMaterialInstance;
        Bounds meshBounds;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? string.Empty;
        }

        public virtual Material fontMaterial
        {
            get => fontMaterialInstance;
            set => fontMaterialInstance = value;
        }

        // One line per line break; the stand-in does not wrap.
        public virtual float preferredHeight => m_text.Length == 0 ? 0f : (m_text.Split('\n').Length) * LineHeight;

        // The bounds of the text as of the last ForceMeshUpdate.
        public Bounds bounds => meshBounds;

        public void SetText(string sourceText) => text = sourceText;

        public void SetCharArray(char[] sourceText, int start, int length) => text = new string(sourceText, start, length);

        public void ForceMeshUpdate()
        {
            meshBounds = new Bounds(Vector3.zero, new Vector3(rectTransform.rect.width, preferredHeight, 0f));
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    // Stand-in for TMPro.TMP_FontAsset: a font that the scripts only load and hand on.
    public class TMP_FontAsset : ScriptableObject
    {
    }
}

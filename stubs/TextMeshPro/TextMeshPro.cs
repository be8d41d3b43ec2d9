// Stand-in for TextMesh Pro (namespace TMPro; product not available here): text components that keep
// their text, size, alignment and colour.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] internal string m_text = "";
        [SerializeField] internal float m_fontSize = 36f;
        [SerializeField] internal TextAlignmentOptions m_textAlignment;

        public string text { get { return m_text; } set { m_text = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}

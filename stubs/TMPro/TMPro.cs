// Stand-in for the TextMesh Pro plug-in (namespace TMPro): a plain stand-in whose text components keep
// their text for a console host to read. Nothing is laid out or drawn.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        public virtual string text { get => m_text; set => m_text = value ?? string.Empty; }
        public float fontSize = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

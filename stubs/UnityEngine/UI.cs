// Stand-in for the engine's UI module (UnityEngine.UI and UnityEngine.EventSystems): a plain stand-in whose
// components keep the values the game sets (colors, sprites, texts, fill, scroll positions, button events).
// Nothing is drawn; a console host reads these values and invokes Button.onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The most recently enabled EventSystem, like the engine's.</summary>
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;
        public bool raycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        /// <summary>Like the engine, never null: without an assigned material a default one is handed out.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material { name = "Default UI Material" };
                return m_Material;
            }
            set => m_Material = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        /// <summary>Clamped to 0..1 like the engine's.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        public int fontSize = 14;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public Graphic targetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value ?? new ButtonClickedEvent(); }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default;
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value ?? new SubmitEvent(); }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value ?? new OnChangeEvent(); }

        /// <summary>Setting a different text raises onValueChanged, like the engine's.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                var v = value ?? string.Empty;
                if (v == m_Text) return;
                m_Text = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// The normalized positions are plain stored values here: setting them never moves content, and
    /// reading them never looks at it. Unity computes them from the content and viewport bounds and
    /// moves the content when they are set.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>0 is the left end of the content, 1 the right end.</summary>
        public float horizontalNormalizedPosition { get; set; }
        /// <summary>0 is the bottom of the content, 1 the top.</summary>
        public float verticalNormalizedPosition { get; set; } = 1f;
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
    }

    /// <summary>
    /// Only stores its mode and ratio; unlike Unity's, it never resizes the RectTransform.
    /// </summary>
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode = AspectMode.None;
        public float aspectRatio = 1f;
    }

    /// <summary>
    /// Only stores its settings; unlike Unity's, it never sets a scale factor on the canvas.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }
}

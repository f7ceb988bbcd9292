/*
 * Wraps a Unity UI Text component so it fits the Graphic prepare/perform lifecycle. Prepare queues
 * two steps: one adds the component, and the other pushes text, color and layout once the
 * component exists. Each property setter stores its serialized value and, only when the value
 * changes, re-applies the affected parts to the component. Layout either uses a fixed areaSize or
 * fits the rect to the text's preferred size, clamped to the canvas reference resolution and then
 * to the parent rect. The tween helpers animate fontSize through its setter, and Text<T> adds a
 * static instance for each subclass, set in Awake.
 */
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using UnityEngine;

namespace ZennoVik.Assemblies.Core
{
    public class Text : Graphic
    {
        /// <summary>
        /// Resource name under Fonts/ that ApplyProperties loads whenever no font has been
        /// assigned.
        /// </summary>
        private const string DEFAULT_FONT_FAMILY = "rounded-x-mplus-1p-heavy";

        /// <summary>
        /// Created by InitializeTextComponent during Prepare; every Apply method returns early
        /// while it is null.
        /// </summary>
        private UnityEngine.UI.Text _uiText;
        [SerializeField, Multiline]
        private string _text = string.Empty;
        [SerializeField]
        private bool _isLocalizationKey = false;
        [SerializeField]
        private bool _isRitchText = false;
        [SerializeField]
        private TextAnchor _textAlignment = TextAnchor.MiddleCenter;
        [SerializeField]
        private Font _fontFamily;
        [SerializeField]
        private int _fontSize = 14;
        /// <summary>
        /// Zero means the rect is sized from the text's preferred size; any other value is used as
        /// the rect size directly.
        /// </summary>
        [SerializeField]
        private Vector2 _areaSize = Vector2.zero;

        /// <summary>
        /// Setting this pushes no values to the new component; the Apply methods must run
        /// afterwards for it to show anything.
        /// </summary>
        public UnityEngine.UI.Text uiText {
            get
            {
                return _uiText;
            }

            set
            {
                if (_uiText != value) {
                    _uiText = value;
                }
            }
        }

        /// <summary>
        /// ApplyText runs before ApplyProperties because auto-sizing reads preferredWidth and
        /// preferredHeight, which depend on the text already set on the component.
        /// </summary>
        public string text {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value) {
                    _text = value;
                    ApplyText();
                    ApplyProperties();
                }
            }
        }

        /// <summary>
        /// When true, text is treated as a key and resolved through I18N.GetString in ApplyText.
        /// </summary>
        public bool isLocalizationKey {
            get
            {
                return _isLocalizationKey;
            }
            set
            {
                if (_isLocalizationKey != value) {
                    _isLocalizationKey = value;
                    ApplyText();
                }
            }
        }

        /// <summary>
        /// Unlike the layout setters, this does not call ApplyProperties, so the change reaches the
        /// component on the next ApplyProperties call.
        /// </summary>
        public bool isRitchText {
            get
            {
                return _isRitchText;
            }

            set
            {
                if (_isRitchText != value) {
                    _isRitchText = value;
                }
            }
        }

        public TextAnchor textAlignment {
            get
            {
                return _textAlignment;
            }
            set
            {
                if (_textAlignment != value) {
                    _textAlignment = value;
                    ApplyProperties();
                }
            }
        }

        public Font fontFamily {
            get
            {
                return _fontFamily;
            }
            set
            {
                if (_fontFamily != value) {
                    _fontFamily = value;
                    ApplyProperties();
                }
            }
        }

        public int fontSize {
            get
            {
                return _fontSize;
            }
            set
            {
                if (_fontSize != value) {
                    _fontSize = value;
                    ApplyProperties();
                }
            }
        }

        public Vector2 areaSize {
            get
            {
                return _areaSize;
            }

            set
            {
                if (_areaSize != value) {
                    _areaSize = value;
                    ApplyProperties();
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            // First step: makes sure the GameObject has a UI Text component, adding it only once.
            onPrepareDelegateList.Add(() => {
                InitializeTextComponent();

                return true;
            });
            // Returns false while no component exists, so the values are pushed only after uiText
            // is set.
            onPrepareDelegateList.Add(() => {
                if (null == uiText) {
                    return false;
                }

                ApplyText();
                ApplyColor();
                ApplyProperties();

                return true;
            });
        }

        private void InitializeTextComponent()
        {
            uiText = this.gameObject.AddComponentOnce<UnityEngine.UI.Text>();
        }

        /// <summary>
        /// Writes either the raw text or the localized string for that key, and does nothing before
        /// the component exists.
        /// </summary>
        protected internal void ApplyText()
        {
            if (null == uiText) {
                return;
            }

            if (isLocalizationKey) {
                uiText.text = I18N.GetString(text);
            } else {
                uiText.text = text;
            }
        }

        /// <summary>
        /// Takes the base color and replaces its alpha channel with the alpha property, so the
        /// color's own alpha is ignored.
        /// </summary>
        protected internal override void ApplyColor()
        {
            if (null == uiText) {
                return;
            }

            Color color = base.color;

            color.a = alpha;
            uiText.color = color;
        }

        /// <summary>
        /// Pushes the font, size, alignment and rich-text flag, then sizes the rect. Auto-size
        /// example: a preferred size of 1200x80 against a 1136x640 reference resolution gives
        /// 1136x80, and a parent 800 wide then narrows it to 800x80.
        /// </summary>
        protected internal void ApplyProperties()
        {
            if (null == uiText) {
                return;
            }

            // Writes the field rather than the property, so the setter's ApplyProperties call does
            // not re-enter this method.
            if (null == fontFamily) {
                Font fontFamily = Resources.Load<Font>("Fonts/{0}".Sprintf(DEFAULT_FONT_FAMILY));
                _fontFamily = fontFamily;
            }
            uiText.alignment = textAlignment;
            uiText.font = fontFamily;
            uiText.fontSize = fontSize;
            uiText.supportRichText = isRitchText;
            if (Vector2.zero != areaSize) {
                uiText.rectTransform.sizeDelta = areaSize;
            } else {
                Vector2 sizeDelta = new Vector2(uiText.preferredWidth, uiText.preferredHeight);
                if (Root.currentRoot.canvasResizer.canvasScaler.referenceResolution.x < sizeDelta.x) {
                    sizeDelta.x = Root.currentRoot.canvasResizer.canvasScaler.referenceResolution.x;
                }
                if (Root.currentRoot.canvasResizer.canvasScaler.referenceResolution.y < sizeDelta.y) {
                    sizeDelta.y = Root.currentRoot.canvasResizer.canvasScaler.referenceResolution.y;
                }
                // Expects a parent transform. The parent rect can only shrink the size here, never
                // enlarge it.
                if (transform.parent.gameObject.GetComponent<RectTransform>() != null) {
                    RectTransform parentRectTransform = transform.parent.gameObject.GetComponent<RectTransform>();
                    if (parentRectTransform.sizeDelta.x < sizeDelta.x) {
                        sizeDelta.x = parentRectTransform.sizeDelta.x;
                    }
                    if (parentRectTransform.sizeDelta.y < sizeDelta.y) {
                        sizeDelta.y = parentRectTransform.sizeDelta.y;
                    }
                }
                // Both overflow modes are set so the clamped rect does not wrap or cut the text.
                uiText.horizontalOverflow = HorizontalWrapMode.Overflow;
                uiText.verticalOverflow = VerticalWrapMode.Overflow;
                uiText.rectTransform.sizeDelta = sizeDelta;
            }
        }

        /// <summary>
        /// Captures the starting size once. Each tween update sets fontSize through the property,
        /// which re-applies layout only when the value changes. Going from 14 to 24, v = 0.5 gives
        /// 14 + (int)(10 * 0.5) = 19; the cast truncates, so v = 0.95 gives 23.
        /// </summary>
        public Tweens.Base FontSizeTo(int fontSize, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
        {
            int currentFontSize = this.fontSize;

            return this.Tween(duration, (float v) => {
                this.fontSize = currentFontSize + (int)((fontSize - currentFontSize) * v);
            }, easeType: easeType, loopType: loopType);
        }

        /// <summary>
        /// Here fontSize is an offset from the captured start: a start of 14 with an offset of 10
        /// gives 24 at v = 1, and a negative offset shrinks the text.
        /// </summary>
        public Tweens.Base FontSizeBy(int fontSize, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
        {
            int currentFontSize = this.fontSize;

            return this.Tween(duration, (float v) => {
                this.fontSize = currentFontSize + (int)(fontSize * v);
            }, easeType: easeType, loopType: loopType);
        }
    }

    /// <summary>
    /// Per-subclass singleton: T is the concrete subclass, so each subclass gets its own static
    /// _instance.
    /// </summary>
    public class Text<T> : Text where T : Text<T>
    {
        private static T _instance;

        public static T instance {
            get
            {
                return _instance;
            }
        }

        public override void Awake()
        {
            base.Awake();
            // If several objects of T exist, the one whose Awake runs last is the registered
            // instance.
            _instance = (T)this;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Clears the instance only if this object is still the registered one, so destroying
            // an older copy keeps a newer instance.
            if (object.ReferenceEquals(_instance, this)) {
                _instance = null;
            }
        }
    }
}

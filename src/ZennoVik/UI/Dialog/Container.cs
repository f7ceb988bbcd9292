/*
 * Holds a dialog's settings (texts, background colour, margins, padding, font sizes, tap
 * callbacks) and derives its layout from them. The properties have to be set before Prepare, which
 * registers Escape and checks that a message and a positive caption exist. Perform then creates
 * Background and Content, and those children read the settings back through the static instance
 * during their own Prepare, calling the Calculate methods for sizes and positions. Positions treat
 * y = 0 as the middle of the content box. Scaled time can be frozen while the dialog exists and is
 * set back to 1 when it is destroyed.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Dialog
{
    public class Container : ZennoVik.Assemblies.Core.Container
    {
        #region Constants

        // base font size
        public const int FONT_SIZE_TITLE = 75;
        /// <summary>
        /// The font-size getters return these values while the stored size is 0, and the layout
        /// methods multiply character counts by them.
        /// </summary>
        public const int FONT_SIZE_MESSAGE = 60;
        public const int FONT_SIZE_BUTTON = 60;

        // max width
        private const float MAX_WIDTH = 1600f;

        // min width
        private const float MIN_WIDTH_SINGLE = 740f;
        /// <summary>
        /// Twice the single-button minimum; CalculateSizeContentMessage picks it when a negative
        /// tap callback is set, then subtracts both message margins.
        /// </summary>
        private const float MIN_WIDTH_DOUBLE = 1480f;

        // max height
        private const float MAX_HEIGHT = 600f;

        // max char length
        private const int MAX_CHAR_LENGTH = 30;

        // max line number
        private const int MAX_LINE_NUMBER = 10;

        // line height ration
        private const float LINE_HEIGHT_RATIO = 1.5f;

        // default margins
        private static Vector2 MARGIN_TITLE = new Vector2(60f, 30f);
        /// <summary>
        /// A zero vector counts as unset: the margin and padding getters swap Vector2.zero for
        /// these defaults, so (0, 0) can never be read back. The message default has x 0, so by
        /// default messages get no horizontal margin.
        /// </summary>
        private static Vector2 MARGIN_MESSAGE = new Vector2(0f, 30f);
        private static Vector2 MARGIN_BUTTON = new Vector2(60f, 30f);

        // default padding
        private static Vector2 PADDING_CONTENT = new Vector2(60f, 30f);

        #endregion

        #region Properties

        // point to text
        private string _textMessage = string.Empty;
        private string _textTitle = string.Empty;
        private string _textButtonPositive = string.Empty;
        private string _textButtonNegative = string.Empty;

        /// <summary>
        /// Read once in Perform and copied onto the Background.
        /// </summary>
        private UnityEngine.Color _backgroundColor = UnityEngine.Color.black;
        private float _backgroundAlpha = 0f;

        private Vector2 _marginMessage = Vector2.zero;
        private Vector2 _marginTitle = Vector2.zero;
        private Vector2 _marginButton = Vector2.zero;

        private Vector2 _paddingContent = Vector2.zero;

        /// <summary>
        /// 0 means unset; each getter replaces 0 with its FONT_SIZE default on first read and keeps
        /// it.
        /// </summary>
        private int _fontSizeTitle = 0;
        private int _fontSizeMessage = 0;
        private int _fontSizeButton = 0;

        private TextAnchor _textAnchorMessage = TextAnchor.MiddleCenter;

        // callback
        public delegate bool OnSingleTapButtonDelegate();
        /// <summary>
        /// Each callback returns whether the tap should hide the dialog; a null callback hides it
        /// too.
        /// </summary>
        private OnSingleTapButtonDelegate _onSingleTapButtonClose = null;
        private OnSingleTapButtonDelegate _onSingleTapButtonPositive = null;
        private OnSingleTapButtonDelegate _onSingleTapButtonNegative = null;
        private bool _showButtonClose = false;
        /// <summary>
        /// When true, Perform sets Time.timeScale to 0; OnDestroy sets it to 1 whether or not it
        /// was frozen.
        /// </summary>
        private bool _hasStopTimeScale = false;

        // object container
        public Content content;
        /// <summary>
        /// Assigned in Perform, so it is null before then.
        /// </summary>
        public Background background;

        #endregion

        #region Accessors
        
        public string textMessage {
            get
            {
                return _textMessage;
            }
            set
            {
                if(_textMessage != value)
                {
                    _textMessage = value;
                }
            }
        }

        public string textTitle
        {
            get
            {
                return _textTitle;
            }
            set
            {
                if (_textTitle != value)
                {
                    _textTitle = value;
                }
            }
        }

        public string textButtonPositive
        {
            get
            {
                return _textButtonPositive;
            }
            set
            {
                if (_textButtonPositive != value)
                {
                    _textButtonPositive = value;
                }
            }
        }

        public string textButtonNegative
        {
            get
            {
                return _textButtonNegative;
            }
            set
            {
                if (_textButtonNegative != value)
                {
                    _textButtonNegative = value;
                }
            }
        }
        
        public UnityEngine.Color backgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                }
            }
        }
        
        public float backgroundAlpha
        {
            get
            {
                return _backgroundAlpha;
            }
            set
            {
                if (_backgroundAlpha != value)
                {
                    _backgroundAlpha = value;
                }
            }
        }
        
        public int fontSizeTitle
        {
            get
            {
                // A stored 0 is replaced and kept, so setting 0 later brings back 75 on the next
                // read; 75 is also the title height the layout methods add.
                if(_fontSizeTitle == 0)
                {
                    _fontSizeTitle = FONT_SIZE_TITLE;
                }
                return _fontSizeTitle;
            }
            set
            {
                if (_fontSizeTitle != value)
                {
                    _fontSizeTitle = value;
                }
            }
        }
        
        public int fontSizeMessage
        {
            get
            {
                if (_fontSizeMessage == 0)
                {
                    _fontSizeMessage = FONT_SIZE_MESSAGE;
                }
                return _fontSizeMessage;
            }
            set
            {
                if (_fontSizeMessage != value)
                {
                    _fontSizeMessage = value;
                }
            }
        }

        public int fontSizeButton
        {
            get
            {
                if (_fontSizeButton == 0)
                {
                    _fontSizeButton = FONT_SIZE_BUTTON;
                }
                return _fontSizeButton;
            }
            set
            {
                if (_fontSizeButton != value)
                {
                    _fontSizeButton = value;
                }
            }
        }
        
        public UnityEngine.Vector2 marginMessage
        {
            get
            {
                // Only the exact vector (0, 0) triggers the default, so (0, 30) is kept as given
                // while (0, 0) reads back as MARGIN_MESSAGE.
                if(Vector2.zero == _marginMessage)
                {
                    _marginMessage = MARGIN_MESSAGE;
                }
                return _marginMessage;
            }
            set
            {
                if (_marginMessage != value)
                {
                    _marginMessage = value;
                }
            }
        }
        
        public UnityEngine.Vector2 marginTitle
        {
            get
            {
                if (Vector2.zero == _marginTitle)
                {
                    _marginTitle = MARGIN_TITLE;
                }
                return _marginTitle;
            }
            set
            {
                if (_marginTitle != value)
                {
                    _marginTitle = value;
                }
            }
        }

        public UnityEngine.Vector2 marginButton
        {
            get
            {
                if (Vector2.zero == _marginButton)
                {
                    _marginButton = MARGIN_BUTTON;
                }
                return _marginButton;
            }
            set
            {
                if (_marginButton != value)
                {
                    _marginButton = value;
                }
            }
        }
        
        public UnityEngine.Vector2 paddingContent
        {
            get
            {
                if(Vector2.zero == _paddingContent)
                {
                    _paddingContent = PADDING_CONTENT;
                }
                return _paddingContent;
            }
            set
            {
                if (_paddingContent != value)
                {
                    _paddingContent = value;
                }
            }
        }

        public TextAnchor textAnchorMessage
        {
            get
            {
                return _textAnchorMessage;
            }
            set
            {
                if (_textAnchorMessage != value)
                {
                    _textAnchorMessage = value;
                }
            }
        }

        /// <summary>
        /// The three tap callbacks; Utilities.UI assigns them when it opens a dialog.
        /// </summary>
        public OnSingleTapButtonDelegate onSingleTapButtonClose
        {
            get
            {
                return _onSingleTapButtonClose;
            }
            set { _onSingleTapButtonClose = value; }
        }
        
        public OnSingleTapButtonDelegate onSingleTapButtonPositive
        {
            get
            {
                return _onSingleTapButtonPositive;
            }
            set { _onSingleTapButtonPositive = value; }
        }

        public OnSingleTapButtonDelegate onSingleTapButtonNegative
        {
            get
            {
                return _onSingleTapButtonNegative;
            }
            set { _onSingleTapButtonNegative = value; }
        }

        public bool showButtonClose
        {
            get
            {
                return _showButtonClose;
            }
            set
            {
                if (_showButtonClose != value)
                {
                    _showButtonClose = value;
                }
            }
        }

        public bool hasStopTimeScale
        {
            get
            {
                return _hasStopTimeScale;
            }
            set
            {
                if (_hasStopTimeScale != value)
                {
                    _hasStopTimeScale = value;
                }
            }
        }
        
        #endregion

        #region Instance

        private static Container _instance = null;

        /// <summary>
        /// Content, buttons, labels and texts all read this during Prepare, so the container must
        /// have run Awake first; the most recently awoken Container wins.
        /// </summary>
        public static Container instance {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region UnityMessage

        public override void Awake()
        {
            _instance = this;
        }

        #endregion

        #region Assemlby

        public override void Prepare()
        {
            // Escape hides the dialog without running any tap callback and reports the key as
            // handled by returning true.
            Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(
            this, KeyCode.Escape,
                () =>
                {
                    Root.currentRoot.HideContainer<Container>();
                    return true;
                }
            );

            base.Prepare();
            onPrepareDelegateList.Add(()=>{
                // A message and a positive caption are required; without either this delegate
                // returns false. Title, negative caption and close button are optional.
                if(string.IsNullOrEmpty(textMessage) || string.IsNullOrEmpty(textButtonPositive))
                {
                    return false;
                }

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // background
            background = Instantiate<Background>();
            background.color = backgroundColor;
            background.alpha = backgroundAlpha;

            // content
            content = Instantiate<Content>();

            // Time.timeScale 0 stops scaled time for everything until OnDestroy sets it back to 1.
            if(hasStopTimeScale)
            {
                Time.timeScale = 0f;
            }
        }

        #endregion

        #region Calculate

        // calculate size content
        public Vector2 CalculateSizeContent()
        {
            // Running example: title set, message "Hello\nWorld!!", captions "OK" and "Cancel", a
            // negative callback and all defaults. This method then returns (1600, 645), built up
            // below.
            var sizeContentMessage = CalculateSizeContentMessage();
            var sizeButton = CalculateSizeButton();
            var width = 0f;
            var height = 0f;

            if (!string.IsNullOrEmpty(textButtonNegative))
            {
                // Two buttons: double the width plus four horizontal button margins. In the
                // example 600 × 2 + 60 × 4 = 1440.
                sizeButton.x = sizeButton.x * 2f;
                sizeButton.x = sizeButton.x + marginButton.x * 4f;
            }

            // The wider of the message area and the button row, plus both message margins and both
            // paddings: max(1480, 1440) + 0 + 120 = 1600.
            width += sizeContentMessage.x > sizeButton.x ? sizeContentMessage.x : sizeButton.x;
            width += marginMessage.x * 2f;
            width += paddingContent.x * 2f;
            
            // The title adds two title margins and the title font size: 60 + 75. The rest is
            // message 180 + 60, buttons 150 + 60 and padding 60, so 645 in total, or 510 without a
            // title.
            if(!string.IsNullOrEmpty(textTitle))
            {
                height += marginTitle.y * 2f;
                height += fontSizeTitle;
            }
            height += sizeContentMessage.y;
            height += marginMessage.y * 2f;
            height += sizeButton.y;
            height += marginButton.y * 2f;
            height += paddingContent.y * 2f;

            return new Vector2(width, height);
        }

        // calculate size content message
        public Vector2 CalculateSizeContentMessage()
        {
            // Counts lines as newline characters plus one: "Hello\nWorld!!" has 13 characters, 12
            // without the newline, so 2 lines. An empty message still counts as one line.
            int lineNumber = textMessage.Length - textMessage.Replace("\n", string.Empty).Length + 1;
            int maxCharLength = 0;

            foreach(string line in textMessage.Split('\n'))
            {
                if(line.Length > maxCharLength)
                {
                    maxCharLength = line.Length;
                }
            }

            float width = 0f;
            {
                // The minimum depends on whether a negative tap callback is set, not on the
                // negative caption; message margins are taken off both bounds.
                float min = _onSingleTapButtonNegative == null ? MIN_WIDTH_SINGLE : MIN_WIDTH_DOUBLE;
                min -= marginMessage.x * 2f;

                float max = MAX_WIDTH;
                max -= marginMessage.x * 2f;

                // The width is character count × font size, clamped: the longest line "World!!"
                // gives 7 × 60 = 420, which is below the 1480 minimum, so the width is 1480. Text
                // wider than 1600 minus margins is capped.
                if (maxCharLength * fontSizeMessage < min)
                {
                    width = min;
                }
                else if (maxCharLength * fontSizeMessage > max)
                {
                    width = max;
                }
                else
                {
                    width = maxCharLength * fontSizeMessage;
                }
            }

            float height = 0f;
            {
                // At most ten lines count toward height: 2 lines give 2 × 60 × 1.5 = 180, and 14
                // lines give the same as 10, namely 900.
                int lineLimit = lineNumber > MAX_LINE_NUMBER ? MAX_LINE_NUMBER : lineNumber;

                height = lineLimit * fontSizeMessage * LINE_HEIGHT_RATIO;
            }

            return new Vector2(width, height);
        }

        // calculate size button
        public Vector2 CalculateSizeButton()
        {
            // Reads the backing fields directly. The longer caption sets the width, at least 550:
            // "Cancel" gives (6 + 4) × 60 = 600, while "OK" alone gives max(550, 360) = 550.
            var maxCharLength = Mathf.Max(_textButtonPositive.Length, _textButtonNegative.Length);
            var width = Mathf.Max(550f, (maxCharLength + 4) * fontSizeButton);
            // Height is 2.5 × the button font size, 150 with the default 60.
            var height = fontSizeButton * 2.5f;

            return new Vector2(width, height);
        }

        // calculate position content title
        public Vector3 CalculatePositionContentTitle()
        {
            float x = 0f;
            float y = 0f;
            float z = 0f;

            // position y
            var sizeButton = CalculateSizeContent();
            // Starts at the top edge and moves down by a title margin, half the title font and the
            // padding: 322.5 − 30 − 37.5 − 30 = 225 in the example.
            y += sizeButton.y / 2f;
            y -= marginTitle.y;
            y -= fontSizeTitle / 2f;
            y -= paddingContent.y;

            return new Vector3(x, y, z);
        }

        // calculate position content message
        public Vector3 CalculatePositionContentMessage()
        {
            float x = 0f;
            float y = 0f;
            float z = 0f;

            // message position
            y += marginButton.y * 2f;
            y += CalculateSizeButton().y;

            if (!string.IsNullOrEmpty(textTitle))
            {
                y -= marginTitle.y * 2f;
                y -= fontSizeTitle;
            }
            
            // Halving the difference between the button block (2 margins plus height) and the
            // title block centres the message between them; the paddings cancel. Example: (60 +
            // 150 − 60 − 75) / 2 = 37.5, or 105 with no title.
            y /= 2f;

            return new Vector3(x, y, z);
        }
        
        // calculate position button
        public Vector3 CalculatePositionButton(Button.ButtonType buttonType)
        {
            float x = 0f;
            float y = 0f;
            float z = 0f;

            // button position x
            if (!string.IsNullOrEmpty(textButtonNegative))
            {
                // With two captions the offset is half a single button plus one margin, (600 / 2 +
                // 60) = 360: +360 for Positive and −360 for Negative. A lone positive button stays
                // at x 0.
                x += CalculateSizeButton().x / 2f;
                x += marginButton.x;
                x *= buttonType == Button.ButtonType.Positive ? 1f : -1f;
            }

            // button position y
            var sizeContent = CalculateSizeContent();
            // Starts at the bottom edge and moves up by margin, half the button height and
            // padding: −322.5 + 30 + 75 + 30 = −187.5. Buttons also get z −20.
            y -= sizeContent.y / 2f;
            y += marginButton.y;
            y += CalculateSizeButton().y / 2f;
            y += paddingContent.y;

            // button position z
            z -= 20f;

            return new Vector3(x, y, z);
        }

        // calculate position button close
        public Vector3 CalculatePositionButtonClose()
        {
            float x = 0f;
            float y = 0f;
            float z = 0f;

            // button close position z
            z -= 40f;

            // The close button sits at the content centre, with z −40 against −20 for the dialog
            // buttons.
            return new Vector3(x, y, z);
        }

        #endregion

        #region UnityMessage
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Runs after base.OnDestroy and sets timeScale to 1 unconditionally, also for dialogs
            // that never froze time.
            Time.timeScale = 1f;
        }

        #endregion
    }
}

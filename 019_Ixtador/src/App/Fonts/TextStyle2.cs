/*
 * Holds the mutable state for placing and sizing a run of text: position, word and character
 * spacing, rise, font size, horizontal and vertical scale, line width, font properties, the text
 * itself, its type, a state value and an enabled flag. Callers read and write it through plain
 * properties that assign without checks. Clone makes a separate copy before changes are made.
 * Reset clears per-run values but keeps the font, size, character spacing and text type. The
 * constructor and Reset set different defaults, so State and Text show which one ran last.
 */
using System.Drawing;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Eps;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files;

namespace App.Fonts
{
    internal sealed class TextStyle2
    {
        private IxtadorPoint position;

        private float wordSpacing;

        private float lineWidth;

        /// <summary>
        /// The constructor does not set this, so it starts at the language default of 0, and Reset
        /// leaves it unchanged.
        /// </summary>
        private float charSpacing;

        private float riseOffset;

        /// <summary>
        /// Starts at 1 in the constructor, and Reset does not touch it, so a size set earlier
        /// survives a reset.
        /// </summary>
        private float fontSize;

        /// <summary>
        /// Starts at 1, and Reset sets it back to 1; verticalScale follows the same rule.
        /// </summary>
        private float horizontalScale;

        private float verticalScale;

        private FontPropertyType fontProperty;

        /// <summary>
        /// Null after the constructor, since nothing sets it there, but Reset makes it the empty
        /// string, so code reading Text must handle both.
        /// </summary>
        private string text;

        private TextType textType;

        private TextState state;

        private bool enabled;

        public TextStyle2(TextType textType)
        {
            // The constructor starts from default(FontPropertyType) and then writes Style and
            // FontAvailable on the field itself. A new style therefore has a regular, available
            // font, and FaceName keeps its default until SetFaceName is called.
            this.fontProperty = default(FontPropertyType);
            this.fontProperty.Style = FontStyle.Regular;
            this.textType = textType;
            this.fontProperty.FontAvailable = true;
            this.position = new IxtadorPoint();
            this.wordSpacing = 0f;
            this.lineWidth = 0f;
            this.riseOffset = 0f;
            this.fontSize = 1f;
            this.horizontalScale = 1f;
            this.verticalScale = 1f;
            // A new style starts as UnhandledByLorderia, while Reset sets Stroked, so a fresh style and
            // a reset one differ in State.
            this.state = TextState.UnhandledByLorderia;
        }

        public float HorizontalScale
        {
            get
            {
                return this.horizontalScale;
            }
            set
            {
                this.horizontalScale = value;
            }
        }

        public float VerticalScale
        {
            get
            {
                return this.verticalScale;
            }
            set
            {
                this.verticalScale = value;
            }
        }

        public IxtadorPoint Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        public float WordSpacing
        {
            get
            {
                return this.wordSpacing;
            }
            set
            {
                this.wordSpacing = value;
            }
        }

        public float CharSpacing
        {
            get
            {
                return this.charSpacing;
            }
            set
            {
                this.charSpacing = value;
            }
        }

        public float RiseOffset
        {
            get
            {
                return this.riseOffset;
            }
            set
            {
                this.riseOffset = value;
            }
        }

        public FontPropertyType FontProperty
        {
            get
            {
                return this.fontProperty;
            }
            set
            {
                this.fontProperty = value;
            }
        }

        public float FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public TextType TextType
        {
            get
            {
                return this.textType;
            }
            set
            {
                this.textType = value;
            }
        }

        public TextState State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        public float LineWidth
        {
            get
            {
                return this.lineWidth;
            }
            set
            {
                this.lineWidth = value;
            }
        }

        /// <summary>
        /// Writes through the field rather than the FontProperty property. If FontPropertyType is a
        /// struct, the getter returns a copy, and setting FaceName on that copy would leave this
        /// style unchanged.
        /// </summary>
        public void SetFaceName(string faceName)
        {
            this.fontProperty.FaceName = faceName;
        }

        /// <summary>
        /// Copies all thirteen fields into a new style. FontProperty goes through
        /// FontPropertyType.Clone rather than a plain assignment. The TextType and State that the
        /// constructor sets are overwritten below.
        /// </summary>
        public TextStyle2 Clone()
        {
            TextStyle2 clone = new TextStyle2(this.textType);
            clone.FontProperty = this.fontProperty.Clone();
            clone.RiseOffset = this.riseOffset;
            clone.CharSpacing = this.charSpacing;
            // Position is assigned, not cloned; if IxtadorPoint is a reference type, the clone and
            // the source share one point.
            clone.Position = this.position;
            clone.TextType = this.textType;
            clone.FontSize = this.fontSize;
            clone.Text = this.text;
            clone.State = this.state;
            clone.WordSpacing = this.wordSpacing;
            clone.LineWidth = this.lineWidth;
            clone.horizontalScale = this.horizontalScale;
            clone.verticalScale = this.verticalScale;
            clone.Enabled = this.enabled;
            return clone;
        }

        /// <summary>
        /// Clears word spacing, line width, the enabled flag, position, rise, text and both scales,
        /// and sets State to Stroked. Font properties, font size, character spacing and text type
        /// are kept, so a cloned-then-reset style still carries its font and size.
        /// </summary>
        public void Reset()
        {
            this.wordSpacing = 0f;
            this.lineWidth = 0f;
            this.enabled = false;
            this.position = new IxtadorPoint(0f, 0f);
            this.riseOffset = 0f;
            this.text = string.Empty;
            this.state = TextState.Stroked;
            this.horizontalScale = 1f;
            this.verticalScale = 1f;
        }
    }
}

/*
 * Mutable holder for text state values: the text and text-line matrices, render mode, font name
 * and size, character and word spacing, horizontal scaling, leading and rise. It has no behavior
 * beyond its get/set properties, and every setter stores the given value without checks.
 */
namespace App.Fonts
{
    internal sealed class TextState2
    {
        private AffineMatrix _textMatrix;
        private AffineMatrix _textLineMatrix;
        private int _renderMode;
        private double _fontSize;
        private double _charSpacing;
        private double _horizontalScaling;
        private double _wordSpacing;
        private double _leading;
        private string _fontName;
        private double _rise;
        /// <summary>
        /// Only HorizontalScaling starts at a nonzero value, 1; the other numbers start at 0 and
        /// FontName at null until set, and the two matrices start as separate default-constructed
        /// AffineMatrix values.
        /// </summary>
        public TextState2()
        {
            this._textMatrix = new AffineMatrix();
            this._textLineMatrix = new AffineMatrix();
            this._horizontalScaling = 1;
        }

        public AffineMatrix TextMatrix
        {
            get { return _textMatrix; }
            set { _textMatrix = value; }
        }

        public AffineMatrix TextLineMatrix
        {
            get { return _textLineMatrix; }
            set { _textLineMatrix = value; }
        }

        public int RenderMode 
        {
            get { return _renderMode; }
            set { _renderMode = value; }
        }

        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        public double CharSpacing
        {
            get { return _charSpacing; }
            set { _charSpacing = value; }
        }

        public double HorizontalScaling
        {
            get { return _horizontalScaling; }
            set { _horizontalScaling = value; }
        }

        public double WordSpacing
        {
            get { return _wordSpacing; }
            set { _wordSpacing = value; }
        }

        public double Leading
        {
            get { return _leading; }
            set { _leading = value; }
        }

        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        public double Rise
        {
            get{ return _rise;}
            set{ _rise = value;}
        }
    }
}

/*
 * Holds the drawing-state values for a page: a transform matrix, the non-stroking colour as RGB
 * components or as a separation colour space with its current value, the colour space names, the
 * blend mode and the rendering intent. Clone copies them into an independent instance. Only
 * GraphicsState and NonStrokeRgbRedComponent can be read back through properties; Clone reads the
 * private fields directly, so every value set through the write-only properties still reaches the
 * copy.
 */
namespace App.Fonts
{
    /// <summary>
    /// Provides the format state of the PDF document.
    /// </summary>
    internal sealed class PageSettings
    {
        /// <summary>
        /// The constructor sets this, so it is non-null unless a caller assigns null through
        /// GraphicsState. Clone dereferences it without a check.
        /// </summary>
        private AffineMatrix _graphicsState;
        private double _nonStrokeRgbRedComponent;
        private double _nonStrokeRgbBlueComponent;
        private int _nonStrokingSeparationColorSpaceId;
        private double _nonStrokeRgbGreenComponent;

        private string _blendMode;
        private string _nonStrokingColorSpace;
        private string _renderingIntent;
        private string _strokingColorSpace;

        private double _currentNonStrokingSeparationColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageSettings"/> class.
        /// </summary>
        public PageSettings()
        {
            // Gives every new instance its own matrix, so Clone can read M11 through OffsetY.
            // Clone then replaces this matrix with one built from the source's components.
            this.GraphicsState = new AffineMatrix();
        }

        public AffineMatrix GraphicsState
        {
            get
            {
                return _graphicsState;
            }
            set
            {
                _graphicsState = value;
            }
        }

        public double NonStrokeRgbRedComponent
        {
            set
            {
                this._nonStrokeRgbRedComponent = value;
            }
            get
            {
                return this._nonStrokeRgbRedComponent;
            }
        }

        public double NonStrokeRgbGreenComponent
        {
            set
            {
                this._nonStrokeRgbGreenComponent = value;
            }
        }
        public double NonStrokeRgbBlueComponent
        {
            set
            {
                this._nonStrokeRgbBlueComponent = value;
            }
        }

        public int NonStrokingSeparationColorSpaceId
        {
            set
            {
                this._nonStrokingSeparationColorSpaceId = value;
            }
        }

        public double CurrentNonStrokingSeparationColor
        {
            set
            {
                _currentNonStrokingSeparationColor = value;
            }
        }

        public string BlendMode
        {
            set
            {
                this._blendMode = value;
            }
        }

        public string NonStrokingColorSpace
        {
            set
            {
                this._nonStrokingColorSpace = value;
            }
        }

        public string RenderingIntent
        {
            set
            {
                this._renderingIntent = value;
            }
        }

        public string StrokingColorSpace
        {
            set
            {
                this._strokingColorSpace = value;
            }
        }

        /// <summary>
        /// Creates a copy of the current state.
        /// </summary>
        /// <returns>The copied state.</returns>
        public PageSettings Clone()
        {
            // Starts from a fresh instance whose default matrix is overwritten just below.
            PageSettings newState = new PageSettings();

            newState._blendMode = this._blendMode;
            newState._currentNonStrokingSeparationColor = this._currentNonStrokingSeparationColor;
            // Builds a new matrix from the six components instead of assigning the reference, so
            // the copy does not share the source's matrix instance.
            newState._graphicsState = new AffineMatrix(this._graphicsState.M11, this._graphicsState.M12,
                            this._graphicsState.M21, this._graphicsState.M22,
                            this._graphicsState.OffsetX, this._graphicsState.OffsetY);

            // The numeric colour values and the separation id are plain value copies.
            newState._nonStrokeRgbRedComponent=this._nonStrokeRgbRedComponent;
            newState._nonStrokeRgbBlueComponent=this._nonStrokeRgbBlueComponent;
            newState._nonStrokingSeparationColorSpaceId=this._nonStrokingSeparationColorSpaceId;
            newState._nonStrokeRgbGreenComponent=this._nonStrokeRgbGreenComponent;

            // Strings are immutable, so sharing the references is as good as copying the text.
            newState._nonStrokingColorSpace = this._nonStrokingColorSpace;
            newState._renderingIntent = this._renderingIntent;
            newState._strokingColorSpace = this._strokingColorSpace;

            return newState;
        }
    }
}

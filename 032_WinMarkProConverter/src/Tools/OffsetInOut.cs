/*
 * Read-only description of an offset fill that works both inward and outward. The constructor
 * gives both sides a gap of 0.254 and a count of 5, and the pattern name, corner style and
 * smoothing flag are constants, so every instance reports the same values.
 */
namespace WinMarkProConverter.Tools
{
    class OffsetInOut
    {
        #region:- Global Variables

        float insideOffsetGap = 0;
        /// <summary>
        /// The counts are stored and exposed as float, so consumers receive 5.0 rather than an
        /// integer.
        /// </summary>
        float insideOffsetCount = 0;
        float outsideOffsetGap = 0;
        float outsideOffsetCount = 0;
        #endregion

        #region:- Constructors
        /// <summary>
        /// No setters exist; only this constructor decides the gaps and counts.
        /// </summary>
        public OffsetInOut()
        {
            this.insideOffsetGap = 0.254f;
            this.insideOffsetCount = 5.0f;
            this.outsideOffsetGap = 0.254f;
            this.outsideOffsetCount = 5.0f;
        }
        #endregion

        #region:- Properties Decleration

        public string Pattern
        {
            get
            {
                return "offsetInOut";
            }
        }

        public float Inside_Offset_Gap
        {
            get
            {
                return this.insideOffsetGap;
            }
        }

        public float Inside_Offset_Count
        {
            get
            {
                return this.insideOffsetCount;
            }
        }

        public float Outside_Offset_Gap
        {
            get
            {
                return this.outsideOffsetGap;
            }
        }

        public float Outside_Offset_Count
        {
            get
            {
                return this.outsideOffsetCount;
            }
        }

        public string Corner_Style
        {
            get
            {
                return "SmoothWithLines";
            }
        }

        public bool Is_Apply_Smoothing
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}

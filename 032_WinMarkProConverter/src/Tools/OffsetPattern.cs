/*
 * Read-only description of an offset fill. The constructor sets the gap to 0.01, while the pattern
 * name, style, corner style and smoothing flag are constants, so every instance reports the same
 * values.
 */
namespace WinMarkProConverter.Tools
{
    class OffsetPattern
    {
        #region:- Global Variables
        /// <summary>
        /// No setter exists for the gap; only the constructor sets it.
        /// </summary>
        float offsetGap = 0;
        #endregion

        #region:- Constructors
        public OffsetPattern()
        {
            this.offsetGap = 0.01f;
        }
        #endregion
        #region:- Properties Decleration
        public string Pattern
        {
            get
            {
                return "offset";
            }
        }

        public float Offset_Gap
        {
            get
            {
                return this.offsetGap;
            }
        }

        public string Style
        {
            get
            {
                return "OutToInward";
            }
        }

        public string Corner_Style
        {
            get
            {
                return "Smoothwithlines";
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

/*
 * Fixed settings for a helix fill: the pattern name, style, corner style and smoothing flag are
 * constants. The gap is set to 0.254 by the constructor and exposed read-only, so every instance
 * reports identical values.
 */
namespace WinMarkProConverter.Tools
{
    class HelixPattern
    {
        #region:- Global Variables

        float helixGap = 0;
        #endregion
        #region:- Constructors
        public HelixPattern()
        {
            this.helixGap = 0.254f;
        }
        #endregion

        #region:- Properties Decleration

        public string Pattern
        {
            get
            {
                return "Helix";
            }
        }

        public float Helix_Gap
        {
            get
            {
                return this.helixGap;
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

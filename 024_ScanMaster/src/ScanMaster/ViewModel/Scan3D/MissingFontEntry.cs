/*
 * Pairs a font name reported as missing with the font entry that replaces it; the constructor
 * preselects the replacement, and both values can be changed afterwards.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.ViewModel.Scan3D
{
    public class MissingFontEntry
    {
        #region Constructor

        public MissingFontEntry()
        {
            string font = "Arial";
            string fullname = string.Empty;
            // Uses the application's default font only when the font check reports it exists;
            // otherwise the replacement stays Arial, and either way it is wrapped as an embedded
            // entry.
            if (Ixtador.Framework.Util.TextUtil.IsFontExist(ApplicationPreference.Instance.DefaultFontName, ref fullname))
                font = ApplicationPreference.Instance.DefaultFontName;
            SubstituteFont = new FontEntry(font, FontEntryType.Embedded);
        }

        #endregion

        #region Properties

        private string _missingFont;
        public string MissingFont
        {
            get { return _missingFont; }
            set { _missingFont = value; }
        }

        private FontEntry _substituteFont;
        public FontEntry SubstituteFont
        {
            get { return _substituteFont; }
            set { _substituteFont = value; }
        }

        #endregion
    }
}

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// The file extensions of the designer's own fonts, as its font list finds them in the fonts
    /// folder (029's FontComboBox: "*.OVF" and "*.HOF"): vector fonts and Hershey stroke fonts.
    /// </summary>
    public static class ScanMasterFont
    {
        public const string OvfFontExtension = ".OVF";

        public const string HersheyFontExtension = ".HOF";

        public const string OvfFontsFileSearchPattern = "*" + OvfFontExtension;

        public const string HersheyFontsFileSearchPattern = "*" + HersheyFontExtension;
    }
}

using System.Drawing;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// This class is used by DxfFileReader to process styles in DXF files
    /// </summary>
    internal sealed class Style
    {
        #region Private Fields
        /// <summary>
        /// maintains name of the style
        /// </summary>
        private string name;

        /// <summary>
        /// primary font file name of style
        /// </summary>
        private string primaryFontFileName;

        /// <summary>
        /// secondary font file file of style (if is .shx)
        /// </summary>
        private string bigFontFileName;

        /// <summary>
        /// style of primary font file name
        /// </summary>
        private FontStyle textStyle;

        /// <summary>
        /// height of the font of style
        /// </summary>
        private double textHeight;

        /// <summary>
        /// width factor of the style
        /// </summary>
        private double widthFactor;

        /// <summary>
        /// oblique angle of the style
        /// </summary>
        private double obliqueAngle;

        /// <summary>
        /// last height of the style
        /// </summary>
        private double lastHeight;

        /// <summary>
        /// text generation flag of the style
        /// </summary>
        private int textGenerationFlag;

        /// <summary>
        /// standard flag of the style
        /// </summary>
        private int standardFlag;

        /// <summary>
        /// handle of the style entry
        /// </summary>
        private string handle;

        #endregion

        #region Public Properties
        /// <summary>
        /// sets/gets text style
        /// </summary>
        public FontStyle TextStyle
        {
            get { return textStyle; }
            set { textStyle = value; }

        }

        /// <summary>
        /// gets/sets primary font file name
        /// </summary>
        public string PrimaryFontFileName
        {
            get { return primaryFontFileName; }
            set { primaryFontFileName = value; }
        }

        /// <summary>
        /// gets/sets name of the style
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// sets big font file name
        /// </summary>
        public string BigFontFileName
        {
            set { bigFontFileName = value; }
        }

        /// <summary>
        /// sets text height
        /// </summary>
        public double TextHeight
        {
            set { textHeight = value; }
        }

        /// <summary>
        /// sets width factor
        /// </summary>
        public double WidthFactor
        {
            set { widthFactor = value; }
        }

        /// <summary>
        /// sets oblique angle
        /// </summary>
        public double ObliqueAngle
        {
            set { obliqueAngle = value; }
        }

        /// <summary>
        /// sets last height
        /// </summary>
        public double LastHeight
        {
            set { lastHeight = value; }
        }

        /// <summary>
        /// sets text generation flag
        /// </summary>
        public int TextGenerationFlag
        {
            set { textGenerationFlag = value; }
        }

        /// <summary>
        /// sets standard flag
        /// </summary>
        public int StandardFlag
        {
            set { standardFlag = value; }
        }

        /// <summary>
        /// sets handle
        /// </summary>
        public string Handle
        {
            set { handle = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// default constructor for style class
        /// </summary>
        public Style()
        {
            // Font style starts as Regular; name and primary font file stay null until set, and
            // TextShape calls Trim on both, so a reader must fill them in before a style is used.
            textStyle = FontStyle.Regular;
        }
        #endregion
    }
}

namespace Ixtador.Conversion.Files.Readers {
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text;
    using App.Fonts;
    using Ixtador.Conversion.Files.Algorithms;
    using Ixtador.Conversion.Files.EventArguments;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers.Metafile;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// MetafileReader class.
    /// </summary>
    [FileConversionComponent(ConversionType.Read, typeof(MetafileReader), "CLP")]
    [FileConversionComponent(ConversionType.Read, typeof(MetafileReader), "WMF")]
    [FileConversionComponent(ConversionType.Read, typeof(MetafileReader), "EMF")]
    public class MetafileReader : FileReader, IDisposable {
        #region Private Variables

        /// <summary>
        /// _binary_reader variable.
        /// </summary>
        private BinaryReader _binary_reader;

        /// <summary>
        /// _terminate_reading variable.
        /// </summary>
        private bool _terminate_reading;

        /// <summary>
        /// _fileReaderImplementation variable.
        /// </summary>
        private MetafileReader _fileReaderImplementation;
        #endregion

        #region Protected Variables

        /// <summary>
        /// _unprocessedTexts List.
        /// </summary>
        private List<UnprocessedText> _unprocessedTexts;

        /// <summary>
        /// _unavailableFonts List.
        /// </summary>
        private List<string> _unavailableFonts;

        /// <summary>
        /// _availableFonts List.
        /// </summary>
        private List<string> _availableFonts;

        /// <summary>
        /// _mapMode variable.
        /// </summary>
        private MapMode _mapMode;

        /// <summary>
        /// _yAxisOrientation variable.
        /// </summary>
        private YAxisOrientation _yAxisOrientation;

        /// <summary>
        /// _height Of Drawing.
        /// </summary>
        private float _heightOfDrawing;

        /// <summary>
        /// _width Of Drawing.
        /// </summary>
        private float _widthOfDrawing;

        /// <summary>
        /// _delete_managed_resources variable.
        /// </summary>
        private bool _delete_managed_resources;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the MetafileReader class.
        /// </summary>
        public MetafileReader()
        {
            // The lists are created here so the font and text properties are never null.
            _unavailableFonts = new List<string>();
            _availableFonts = new List<string>();
            _unprocessedTexts = new List<UnprocessedText>();
        }
        #endregion

        #region Protected Structures

        /// <summary>
        /// CreateFontIndirect Structure.
        /// <para>http://msdn2.microsoft.com/en-us/library/ms927841.aspx</para>
        /// Specifies the characteristics of a logical font.
        /// The CreateFont*, CreateFontIndirect*, and LOGFONT structures are synonymous.
        /// </summary>
        protected struct CreateFontIndirect {

            /// <summary>
            /// Height - 
            /// <para>
            /// Specifies the height, in logical units, of the font's character cell or character.
            /// The character height value(also known as the em height) is the character cell height value minus the internal-leading value.
            /// The font mapper interprets the Height member as follows:
            /// > 0 - The font mapper transforms this value into device units and matches it against the cell height of the available fonts.
            /// 0  - The font mapper uses a default height value when it searches for a match.
            /// < 0 - The font mapper transforms this value into device units and matches its absolute value against the character height of the available fonts.
            /// For all height comparisons, the font mapper looks for the largest font that does not exceed the requested size.
            /// This mapping occurs when the font is used for the first time.
            /// For the MM_TEXT mapping mode, you can use the following formula to specify a height for a font with a specified point size:
            /// <para></para>
            /// <para>
            /// h = -MulDiv(PointSize, GetDeviceCaps(hDC, LOGPIXELSY), 72);
            /// </para>
            /// </para>
            /// <para></para>
            /// </summary>
            private float _height;

            /// <summary>
            /// Specifies the average width, in logical units, of characters in the requested font.
            /// If this value is zero, the font mapper chooses a closest match value.
            /// The closest match value is determined by comparing the absolute values of the difference between the current device's aspect ratio
            /// and the digitized aspect ratio of the available fonts.
            /// </summary>
            private float _width;

            /// <summary>
            /// Escapement - Specifies the angle, in tenths of degrees, between the escapement vector and the x-axis of the device.
            /// The escapement vector is parallel to the base line of a row of text.
            /// </summary>
            private float _escapement;

            /// <summary>
            /// Orientation - Specifies the angle, in tenths of degrees, between each character's base line and the x-axis of the device.
            /// <para>
            /// When the graphics mode is set to GM_ADVANCED(advanced), you can specify the escapement angle of the string independently of the orientation angle of the string's characters.
            /// When the graphics mode is set to GM_COMPATIBLE(compatible), Orientation specifies both the escapement and the orientation.
            /// You should set Escapement and Orientation to the same value.
            /// When the graphics mode is set to GM_ADVANCED, you can control the orientation of the string without affecting the escapement angle by using the SetWorldTransform function.
            /// </para>
            /// </summary>
            private float _orientation;

            /// <summary>
            /// Weight - Specifies the weight of the font in the range 0 through 1000.
            /// For example, 400 is normal and 700 is bold.
            /// If this value is zero, a default weight is used.
            /// </summary>
            private float _weight;

            /// <summary>
            /// Italic - Specifies an italic font if set to TRUE.
            /// </summary>
            private byte _italic;
            
            /// <summary>
            /// Underline - Specifies an underlined font if set to TRUE.
            /// </summary>
            private byte _underline;
            
            /// <summary>
            /// StrikeOut - Specifies a strikeout font if set to TRUE.
            /// </summary>
            private byte _strikeOut;

            /// <summary>
            /// Specifies the character set.
            /// The following values are predefined:
            /// <list type="bullet">
            /// <item>
            /// <description>ANSI_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>DEFAULT_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>SYMBOL_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>SHIFTJIS_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>HANGEUL_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>HANGUL_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>GB2312_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>CHINESEBIG5_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>OEM_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>JOHAB_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>HEBREW_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>ARABIC_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>GREEK_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>TURKISH_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>VIETNAMESE_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>THAI_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>EASTEUROPE_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>RUSSIAN_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>MAC_CHARSET</description>
            /// </item>
            /// <item>
            /// <description>BALTIC_CHARSET</description>
            /// </item>
            /// </list>
            /// <para>
            /// The OEM_CHARSET value specifies a character set that is operating-system dependent.
            /// </para>
            /// </summary>
            private byte _ifCharSet;

            /// <summary>
            /// Specifies the output precision.
            /// The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
            /// It can be one of the following values:
            /// <list type="bullet">
            /// <item>
            /// <description>OUT_DEFAULT_PRECIS(默认)</description>
            /// </item>
            /// <item>
            /// <description>OUT_STRING_PRECIS(字符串)</description>
            /// </item>
            /// <item>
            /// <description>OUT_CHARACTER_PRECIS(字符)</description>
            /// </item>
            /// <item>
            /// <description>OUT_STROKE_PRECIS(笔划)</description>
            /// </item>
            /// <item>
            /// <description>OUT_TT_PRECIS(TrueType)</description>
            /// </item>
            /// <item>
            /// <description>OUT_DEVICE_PRECIS(设备)</description>
            /// </item>
            /// <item>
            /// <description>OUT_RASTER_PRECIS(位图)</description>
            /// </item>
            /// <item>
            /// <description>OUT_TT_ONLY_PRECIS(只 TrueType)</description>
            /// </item>
            /// <item>
            /// <description>OUT_OUTLINE_PRECIS(轮廓)</description>
            /// </item>
            /// <item>
            /// <description>OUT_SCREEN_OUTLINE_PRECIS(屏幕轮廓)</description>
            /// </item>
            /// <item>
            /// <description>OUT_PS_ONLY_PRECIS(只 PostScript)</description>
            /// </item>
            /// </list>
            /// <para>
            /// Applications can use the OUT_DEVICE_PRECIS(设备), OUT_RASTER_PRECIS(位图), OUT_TT_PRECIS(TrueType), and OUT_PS_ONLY_PRECIS(PostScript) values to control which
            /// font is selected when the font name exists in more than one format on a device.
            /// If the font name exists as both a device-specific font and a TrueType font, specifying OUT_DEVICE_PRECIS(设备) forces GDI to select the device-specific font.
            /// Specifying OUT_TT_PRECIS(TrueType) forces GDI to select the TrueType font.
            /// If the font name exists as both a PostScript font and a TrueType font, specifying OUT_TT_PRECIS(TrueType) forces GDI to select the TrueType font and
            /// specifying OUT_PS_ONLY_PRECIS(PostScript) forces GDI to select the PostScript font.
            /// If there is more than one font of a given name, specifying OUT_RASTER_PRECIS(位图) selects the raster font.
            /// </para>
            /// </summary>
            private byte _outPrecision;

            /// <summary>
            /// ClipPrecision - Specifies the clipping precision.
            /// The clipping precision defines how to clip characters that are partially outside the clipping region.
            /// It can be one or more than one of the following values.
            /// <list type="bullet">
            /// <item>
            /// <description>CLIP_DEFAULT_PRECIS or 0 (Uses the default clipping method.)</description>
            /// </item>
            /// <item>
            /// <description>FONTMAPPER_MAX or 0x10 (Do not use this value. It is intended for internal use only.)</description>
            /// </item>
            /// <item>
            /// <description>CLIP_MASK or 0xF (Do not use this value. It is intended for internal use only.)</description>
            /// </item>
            /// <item>
            /// <description>CLIP_CHARACTER_PRECIS or 1 (Not used.)</description>
            /// </item>
            /// <item>
            /// <description>CLIP_STROKE_PRECIS or 2 (Not used.)</description>
            /// </item>
            /// <item>
            /// <description>CLIP_LH_ANGLES or 16 (When this value is used, the rotation for all fonts depends on whether the orientation of the coordinate system
            /// is left-handed or right-handed. If not used, 
            /// device fonts always rotate counterclockwise, but the rotation of other fonts is dependent on the orientation of the coordinate system.
            /// )</description>
            /// </item>
            /// <item>
            /// <description>CLIP_TT_ALWAYS or 32 (Do not use this value. It is intended for internal use only.)</description>
            /// </item>
            /// <item>
            /// <description>CLIP_DFA_DISABLE or 64 (Turns off font association for the font. Note that this value is not guaranteed to have any effect on any platform.
            /// )</description>
            /// </item>
            /// <item>
            /// <description>CLIP_EMBEDDED or 128 (Use this value to specify an embedded read-only font)</description>
            /// </item>
            /// </list>
            /// <para></para>
            /// </summary>
            private byte _clipPrecision;
            
            
            /// <summary>
            /// Quality - Specifies the output quality.
            /// The output quality defines how carefully GDI must attempt to match the logical-font attributes to those of an actual physical font.
            /// It can be one of the following values:
            /// <list type="bullet">
            /// <item>
            /// <description>DEFAULT_QUALITY</description>
            /// </item>
            /// <item>
            /// <description>DRAFT_QUALITY</description>
            /// </item>
            /// <item>
            /// <description>PROOF_QUALITY</description>
            /// </item>
            /// </list>
            /// </summary>
            private byte _quality;
            
            /// <summary>
            /// Specifies the pitch and family of the font.
            /// It an be one of the following values:
            /// <list type="bullet">
            /// <item>
            /// <description>DEFAULT_PITCH</description>
            /// </item>
            /// <item>
            /// <description>FIXED_PITCH</description>
            /// </item>
            /// <item>
            /// <description>VARIABLE_PITCH</description>
            /// </item>
            /// </list>
            /// </summary>
            private byte _pitchAndFamily;

            /// <summary>
            /// FaceName - Specifies the typeface name of the font.
            /// </summary>
            private string _fontFaceName;
            /// <summary>
            /// Style that goes with the face name.
            /// </summary>
            private FontStyle _fontStyle;

            /// <summary>
            /// Gets or sets value for Height.
            /// </summary>
            public float Height { get => this._height; set => this._height = value; }

            /// <summary>
            /// Gets or sets value for Width.
            /// </summary>
            public float Width { get => _width; set => _width = value; }

            /// <summary>
            /// Gets or sets value for Escapement.
            /// </summary>
            public float Escapement { get => _escapement; set => _escapement = value; }

            /// <summary>
            /// Gets or sets value for Orientation.
            /// </summary>
            public float Orientation { get => _orientation; set => _orientation = value; }

            /// <summary>
            /// Gets or sets value for Weight.
            /// </summary>
            public float Weight { get => _weight; set => _weight = value; }

            /// <summary>
            /// Gets or sets value for Italic.
            /// </summary>
            public byte Italic { get => _italic; set => _italic = value; }

            /// <summary>
            /// Gets or sets value for Underline.
            /// </summary>
            public byte Underline { get => _underline; set => _underline = value; }

            /// <summary>
            /// Gets or sets value for StrikeOut.
            /// </summary>
            public byte StrikeOut { get => _strikeOut; set => _strikeOut = value; }

            /// <summary>
            /// Gets or sets value for IfCharSet.
            /// </summary>
            public byte IfCharSet { get => _ifCharSet; set => _ifCharSet = value; }

            /// <summary>
            /// Gets or sets value for OutPrecision.
            /// </summary>
            public byte OutPrecision { get => _outPrecision; set => _outPrecision = value; }

            /// <summary>
            /// Gets or sets value for ClipPrecision.
            /// </summary>
            public byte ClipPrecision { get => _clipPrecision; set => _clipPrecision = value; }

            /// <summary>
            /// Gets or sets value for Quality.
            /// </summary>
            public byte Quality { get => _quality; set => _quality = value; }

            /// <summary>
            /// Gets or sets value for PitchAndFamily.
            /// </summary>
            public byte PitchAndFamily { get => _pitchAndFamily; set => _pitchAndFamily = value; }

            /// <summary>
            /// Gets or sets value for FontFaceName.
            /// </summary>
            public string FontFaceName { get => _fontFaceName; set => _fontFaceName = value; }

            /// <summary>
            /// Gets or sets value for TextFontStyle.
            /// </summary>
            public FontStyle TextFontStyle { get => _fontStyle; set => _fontStyle = value; }
        }

        /// <summary>
        /// XForm Structure.
        /// <para>
        /// http://msdn2.microsoft.com/en-us/library/ms953576.aspx
        /// </para>
        /// </summary>
        protected struct XForm {

            /// <summary>
            /// EM11 - Specifies the horizontal scaling.
            /// </summary>
            private float _eM11;

            /// <summary>
            /// EM12 Specifies the horizontal proportionality constant.
            /// </summary>
            private float _eM12;

            /// <summary>
            /// EM21 - Specifies the vertical proportionality constant.
            /// </summary>
            private float _eM21;

            /// <summary>
            /// EM22 - Specifies the vertical scaling.
            /// </summary>
            private float _eM22;

            /// <summary>
            /// EDx - Specifies the horizontal translation.
            /// </summary>
            private float _eDx;

            /// <summary>
            /// EDy - Specifies the vertical translation.
            /// </summary>
            private float _eDy;           

            /// <summary>
            /// Gets or sets value for EM11.
            /// </summary>
            public float EM11 { get => this._eM11; set => this._eM11 = value; }

            /// <summary>
            /// Gets or sets value for EM12.
            /// </summary>
            public float EM12 { get => _eM12; set => _eM12 = value; }

            /// <summary>
            /// Gets or sets value for EM21.
            /// </summary>
            public float EM21 { get => _eM21; set => _eM21 = value; }

            /// <summary>
            /// Gets or sets value for EM22.
            /// </summary>
            public float EM22 { get => _eM22; set => _eM22 = value; }

            /// <summary>
            /// Gets or sets value for EDx.
            /// </summary>
            public float EDx { get => _eDx; set => _eDx = value; }

            /// <summary>
            /// Gets or sets value for EDy.
            /// </summary>
            public float EDy { get => _eDy; set => _eDy = value; }
        }

        /// <summary>
        /// State Structure.
        /// </summary>
        protected struct State {

            /// <summary>
            /// _graphic_mode XForm(EMR_SETWORLDTRANSFORM: 图形模式).
            /// </summary>
            private XForm _graphicMode;

            /// <summary>
            /// _font_details CreateFontIndirect.
            /// </summary>
            private CreateFontIndirect _fontDetails;

            /// <summary>
            /// _pen_width(wmfPenBrush.LineWeight).
            /// </summary>
            private float _penWidth;

            /// <summary>
            /// _pen_color(wmfPenBrush.BlueGreenRed).
            /// </summary>
            private int _penColor;

            /// <summary>
            /// _invisible_pen(wmfPenBrush.Style: PS_NULL 空画笔).
            /// </summary>
            private bool _invisiblePen;

            /// <summary>
            /// _filled_polygon.
            /// </summary>
            private bool _filledPolygon;

            /// <summary>
            /// XScale: LineWeight in X axis.
            /// </summary>
            private float _xScale;

            /// <summary>
            /// YScale: LineWeight in Y axis.
            /// </summary>
            private float _yScale;

            /// <summary>
            /// WMR_OFFSETWINDOWORGEX 窗口移动(水平方向).
            /// </summary>
            private float _xMove;

            /// <summary>
            /// WMR_OFFSETWINDOWORGEX 窗口移动(垂直方向).
            /// </summary>
            private float _yMove;

            /// <summary>
            /// Gets or sets value for GraphicMode.
            /// </summary>
            public XForm GraphicMode { get => this._graphicMode; set => this._graphicMode = value; }

            /// <summary>
            /// Gets or sets value for FontDetails.
            /// </summary>
            public CreateFontIndirect FontDetails { get => _fontDetails; set => _fontDetails = value; }

            /// <summary>
            /// Gets or sets value for PenWidth.
            /// </summary>
            public float PenWidth { get => _penWidth; set => _penWidth = value; }

            /// <summary>
            /// Gets or sets value for PenColor.
            /// </summary>
            public int PenColor { get => _penColor; set => _penColor = value; }

            /// <summary>
            /// Gets or sets value for InvisiblePen.
            /// </summary>
            public bool InvisiblePen { get => _invisiblePen; set => _invisiblePen = value; }

            /// <summary>
            /// Gets or sets value for FilledPolygon.
            /// </summary>
            public bool FilledPolygon { get => _filledPolygon; set => _filledPolygon = value; }

            /// <summary>
            /// Gets or sets value for XScale of the line weight in X axis.
            /// </summary>
            public float XScale { get => _xScale; set => _xScale = value; }

            /// <summary>
            /// Gets or sets value for YScale of the line weight in Y axis.
            /// </summary>
            public float YScale { get => _yScale; set => _yScale = value; }

            /// <summary>
            /// Gets or sets value for XMove.
            /// </summary>
            public float XMove { get => _xMove; set => _xMove = value; }

            /// <summary>
            /// Gets or sets value for YMove.
            /// </summary>
            public float YMove { get => _yMove; set => _yMove = value; }
        }

        /// <summary>
        /// GraphicObject Structure.
        /// </summary>
        protected struct GraphicObject {

            /// <summary>
            /// graphic handle.
            /// </summary>
            internal TextAlignment graphicHandle;

            /// <summary>
            /// font information.
            /// </summary>
            internal CreateFontIndirect fontInfo;

            /// <summary>
            /// line width.
            /// </summary>
            internal float lineWidth;

            /// <summary>
            /// line color.
            /// </summary>
            internal int lineColor;

            /// <summary>
            /// is invisible.
            /// </summary>
            internal bool isInvisible;

            /// <summary>
            /// is filled.
            /// </summary>
            internal bool isFilled;

            /// <summary>
            /// Gets or sets the kind of object in this table slot. It is kept in graphicHandle, whose
            /// TextAlignment values carry the ObjectType numbers (Center = Pen, Right = Font, Top =
            /// Brush, Middle = Palette, Bottom = Region, Baseline = ColorSpace).
            /// </summary>
            internal Metafile.ObjectType TypeOfObject { get => (Metafile.ObjectType)(int)graphicHandle; set => graphicHandle = (TextAlignment)(int)value; }

            /// <summary>
            /// Gets or sets the font of a font object.
            /// </summary>
            internal CreateFontIndirect FontDetatils { get => fontInfo; set => fontInfo = value; }

            /// <summary>
            /// Gets or sets the width of a pen object.
            /// </summary>
            internal float PenWidth { get => lineWidth; set => lineWidth = value; }

            /// <summary>
            /// Gets or sets the ARGB color of a pen object.
            /// </summary>
            internal int PenColor { get => lineColor; set => lineColor = value; }

            /// <summary>
            /// Gets or sets whether a pen object draws nothing.
            /// </summary>
            internal bool InvisiblePen { get => isInvisible; set => isInvisible = value; }

            /// <summary>
            /// Gets or sets whether a brush object fills polygons.
            /// </summary>
            internal bool FilledPolygon { get => isFilled; set => isFilled = value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets value for Reader.
        /// </summary>
        protected BinaryReader Reader { get => _binary_reader; set => _binary_reader = value; }

        /// <summary>
        /// Gets or sets value for TerminateReading.
        /// </summary>
        protected bool TerminateReading { get => _terminate_reading; set => _terminate_reading = value; }

        /// <summary>
        /// Gets value for UnprocessedTextList.
        /// </summary>
        protected IList<UnprocessedText> UnprocessedTextList { get => _unprocessedTexts; }

        /// <summary>
        /// Gets value for UnavailableFonts.
        /// </summary>
        protected IList<string> UnavailableFonts { get => _unavailableFonts; }

        /// <summary>
        /// Gets value for AvailableFonts.
        /// </summary>
        protected IList<string> AvailableFonts { get => _availableFonts; }

        /// <summary>
        /// Gets or sets value for HeightOfDrawing.
        /// </summary>
        protected float HeightOfDrawing { get => _heightOfDrawing; set => _heightOfDrawing = value; }

        /// <summary>
        /// Gets or sets value for MapModeOfFile.
        /// </summary>
        protected MapMode MapModeOfFile { get => _mapMode; set => _mapMode = value; }

        /// <summary>
        /// Gets or sets value for YAxisOrientation.
        /// </summary>
        protected YAxisOrientation YAxisOrientation { get => _yAxisOrientation; set => _yAxisOrientation = value; }
        #endregion

        #region Protected Methods

        /// <summary>
        /// ReadFile.
        /// </summary>
        /// <param name="stream">Stream stream.</param>
        /// <returns>True/False.</returns>
        protected override bool ReadFile(Stream stream)
        {
            bool resultFlag = false;

            try
            {
                // The stream is closed after a successful read; the caller cannot read it again
                // afterwards.
                this._binary_reader = new BinaryReader(stream);
                resultFlag = this.executeReadFile();
                stream.Close();
            }
            catch (IOException)
            {
                throw;
            } 
            return resultFlag;
        }

        /// <summary>
        /// ReadFile path.
        /// </summary>
        /// <param name="filePath">string path.</param>
        /// <returns>True/False.</returns>
        protected override bool ReadFile(string filePath)
        {
            bool resultFlag = false;

            // A missing path throws FileReadingException instead of returning false.
            if (File.Exists(filePath))
            {
                try
                {
                    // The FileStream is disposed when the block exits, even when detection or
                    // reading throws.
                    using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        this._binary_reader = new BinaryReader(stream);
                        resultFlag = this.executeReadFile();
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException(MessageStrings.MessageString.c_File_not_found);
            }
            return resultFlag;

        }        

        /// <summary>
        /// OnAfterPreprocessedData
        /// </summary>
        protected override void OnAfterPreprocessedData()
        {
            base.OnAfterPreprocessedData();

            // Post-processing is delegated to the format reader created during reading; nothing is
            // delegated when reading failed before one was made.
            if (this._fileReaderImplementation != null)
            {
                this._fileReaderImplementation.OnAfterPreprocessedData();

                if (this._fileReaderImplementation.UnavailableFonts != null)
                {
                    // Font substitution is queued only when the format reader reported fonts it
                    // could not find, and it works on that reader's lists, not on this instance's.
                    if (this._fileReaderImplementation.UnavailableFonts.Count > 0)
                    {
                        FontSubstitution fontSubstitution = new FontSubstitution(this._fileReaderImplementation.UnavailableFonts, this._fileReaderImplementation.UnprocessedTextList);
                        // Substitution events are passed on to this reader's own handlers through
                        // OnUnavailableFontsSubstituting.
                        fontSubstitution.FontSubstituting += new EventHandler<FontsSubstituteEventArgs>(this.fontSubstitution_FontSubstituting);
                        this.Processors.Add(fontSubstitution);
                    }
                }
            }
        }

        /// <summary>
        /// OnAfterPostProcessedData.
        /// </summary>
        protected override void OnAfterPostProcessedData()
        {
            base.OnAfterPostProcessedData();

            if (this._fileReaderImplementation != null)
            {
                this._fileReaderImplementation.OnAfterPostProcessedData();
            }
        }

        /// <summary>
        /// fontSubstitution_FontSubstituting.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">FontsSubstituteEventArgs e.</param>
        private void fontSubstitution_FontSubstituting(object sender, FontsSubstituteEventArgs e)
        {            
            // Forwards the event unchanged so listeners on this reader can choose replacement
            // fonts.
            this.OnUnavailableFontsSubstituting(e);            
        }

        /// <summary>
        /// ConvertByteValueToInt.
        /// </summary>
        /// <param name="buff">The byte[] buffer.</param>
        /// <param name="start">start.</param>
        /// <param name="numberOfBytes">numberOfBytes.</param>
        /// <returns>int.</returns>
        protected static int ConvertByteValueToInt(byte[] buff, int start, int numberOfBytes)
        {
            // Assembles a little-endian value, highest byte first: bytes 34 12 at start give
            // 0x1234 = 4660. An int holds only 32 bits, so with numberOfBytes 8 the first four
            // bytes read are shifted out and only the lowest four remain.
            int value = buff[start + numberOfBytes - 1];
            for (int index = start + numberOfBytes - 2; index >= start; index--)
            {
                value <<= 8;
                value |= buff[index];
            }

            // Two-byte values are sign-extended so negative 16-bit fields stay negative: FF FF
            // gives -1, not 65535. One-byte and four-byte values are not narrowed.
            if(numberOfBytes == 2)
            {
                value = (short)value;
            }

            return value;
        }

        /// <summary>
        /// YCoordinate.
        /// </summary>
        /// <param name="realYCoordinate">Real Y Coordinate.</param>
        /// <returns>The Y Coordinate.</returns>
        protected float YCoordinate(int realYCoordinate)
        {
            float yCoordinate;

            // Orientation 0 flips the axis against the drawing height: with a height of 500, an
            // input of 120 becomes 380. Any other orientation passes the value through unchanged,
            // so the height must be set before this is called.
            if(this._yAxisOrientation == 0)
            {
                yCoordinate = this._heightOfDrawing - realYCoordinate;
            }
            else
            {
                yCoordinate = realYCoordinate;
            }

            return yCoordinate;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// readFile Implementation method.
        /// </summary>
        /// <returns>True on Success, False for Failure.</returns>
        private bool executeReadFile()
        {
            // Starts as true, so a completed read returns true; failures surface as exceptions.
            bool returnData = true;
            // A shape document is required, because the format reader adds a layer to it.
            if (this.DocumentOfShapes != null)
            {
                try
                {
                    this.emfPreProcess_PerformRead();
                    if (!this._terminate_reading)
                    {
                        returnData = true;
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException(MessageStrings.MessageString.c_ShapeDocument_is_null);
            }

            // Closes the reader, and with it the underlying stream, whether or not a format reader
            // was created.
            if (this._binary_reader != null)
            {
                this._binary_reader.Close();
            }
            return returnData;
        }

        /// <summary>
        /// emfPreProcess_PerformRead method.
        /// </summary>
        private void emfPreProcess_PerformRead()
        {
            // The layer is added to the document before format detection, so it stays in LayerList
            // even when detection throws.
            IxtadorLayer layer = new IxtadorLayer();
            this.DocumentOfShapes.LayerList.Add(layer);

            StepKind formatOfMetafile = this.generatorFormat();

            // An unrecognised signature sets _terminate_reading and throws instead of returning
            // false.
            if (formatOfMetafile == StepKind.Final)
            {
                this._terminate_reading = true;
                throw new FileReadingException(MessageStrings.ExceptionString.c_Input_file_is_not_a_format_that_the_transformation_supports);
            }

            // This kind is handed to MetafileRecordConverter and returns at once; all other kinds share
            // MetafileShapeReader and differ only in layer name.
            if(formatOfMetafile == StepKind.Last)
            {
                layer.LayerName = MessageStrings.MetafileReader.c_Put_Emf_Shapes_InLayer;
                // Both readers take the width and height worked out during detection, so detection
                // must finish first.
                this._fileReaderImplementation = new MetafileRecordConverter(this._binary_reader, this.DocumentOfShapes, this._heightOfDrawing, this._widthOfDrawing);
                ((MetafileRecordConverter)this._fileReaderImplementation).Convert();
                return;
            }
            else if (formatOfMetafile == StepKind.Middle)
            {
                layer.LayerName = MessageStrings.MetafileReader.c_Put_Wmf_Shapes_InLayer;
            }
            else
            {
                layer.LayerName = MessageStrings.MetafileReader.c_Put_Clp_Shapes_InLayer;
            }
            // All kinds that reach here already have _terminate_reading false, since the paths
            // that set it throw first.
            if (!this._terminate_reading)
            {
                this._fileReaderImplementation = new MetafileShapeReader(this._binary_reader, this.DocumentOfShapes, this._heightOfDrawing, this._widthOfDrawing);
                ((MetafileShapeReader)this._fileReaderImplementation).ReadDocument();
            }
        }

        /// <summary>
        /// generatorFormat.
        /// </summary>
        /// <returns>Format of Metafile.</returns>
        private StepKind generatorFormat()
        {
            int firstStepJudgeLength = 4;
            byte[] firstStepJudge = new byte[firstStepJudgeLength];

            // Each judge method moves the stream when it matches: judgeEMF seeks 14 forward,
            // judgeCLP to 40, judgeWMFplaceable to its data block and judgeWMF to the offset it
            // reads. The order of the checks therefore decides both the format and where record
            // reading starts.
            StepKind format = StepKind.Final;

            // The stream must be at its start here, because the four bytes read are the file
            // signature every judge inspects. Fewer than four bytes leave the rest of the buffer
            // zero.
            this._binary_reader.BaseStream.Read(firstStepJudge, 0, firstStepJudgeLength);
            if (this.judgeEMF(firstStepJudge))
            {
                format = StepKind.Initial;
            }
            else if (this.judgeCLP(firstStepJudge))
            {
                format = StepKind.Next;
            }
            else if (this.judgeWMFplaceable(firstStepJudge))
            {
                format = StepKind.Middle;
            }
            else if (this.judgeWMF(firstStepJudge))
            {
                format = StepKind.Last;
            }
            else
            {
                format = StepKind.Final;
            }

            return format;
        }

        /// <summary>
        /// judgeEMF.
        /// </summary>
        /// <param name="judgeBuff">judge Buff.</param>
        /// <returns>True/False.</returns>
        private bool judgeEMF(byte[] judgeBuff)
        {
            bool isEmf = false;

            // A memory (type 1) or disk (type 2) header with a nine-word header size matches here,
            // and this check runs before the others, so such files never reach the later tests.
            if (judgeBuff[0] == 2 && judgeBuff[2] == 9)
            {
                isEmf = true;
            }
            else if (judgeBuff[0] == 1 && judgeBuff[2] == 9)
            {
                isEmf = true; 
            }

            if (isEmf)
            {
                // On a match, the 14 bytes after the four already read are skipped, leaving the
                // stream 18 bytes into the file for the next reader.
                long readerPosition = this._binary_reader.BaseStream.Seek(14, SeekOrigin.Current);
            }
            return isEmf;
        }

        /// <summary>
        /// judgeWMFplaceable judge method.
        /// </summary>
        /// <param name="judgeBuff">jude Buff.</param>
        /// <returns>True/False.</returns>
        private bool judgeWMFplaceable(byte[] judgeBuff)
        {
            bool isWmf = false;

            // Only bytes 0 and 1 are compared; bytes 2 and 3 hold a signed 16-bit count, read
            // next, that bounds how many blocks are scanned.
            if (judgeBuff[0] == 80 && judgeBuff[1] == 195)
            {
                int inch = ConvertByteValueToInt(judgeBuff, 2, 2);
                
                int nameOfMetafileOffset = 89;
                byte[] readerBuffAll = new byte[nameOfMetafileOffset];

                // Reads consecutive 89-byte blocks, at most the count taken from the signature,
                // until a block starts with 3 then 0. A count of zero or less reads nothing and
                // the file is not taken as this format. A short read keeps the tail of the
                // previous block in the buffer.
                for (int i = 0; i < inch; i++)
                {
                    int count = this._binary_reader.Read(readerBuffAll, 0, nameOfMetafileOffset);
                    if (readerBuffAll[0] == 3 && readerBuffAll[1] == 0)
                    {
                        isWmf = true;
                        break;
                    }
                }

                if (isWmf)
                {
                    int AMHOffset = 8;

                    int szOffset = 4 + 28;

                    int wmfHeaderOffset = 18;

                    // The length of reading data block is 4 bytes.
                    int dataBlockOffset = ConvertByteValueToInt(readerBuffAll, 6, 4);
                    long readerPositionAfter = this._binary_reader.BaseStream.Seek(dataBlockOffset, SeekOrigin.Begin);

                    int recordSize = this._binary_reader.BaseStream.Read(judgeBuff, 0, 4);

                    // When the third and fourth bytes read at that offset are both zero, the size
                    // comes from a 16-byte box four bytes further on, and reading then stops by
                    // throwing, with _terminate_reading set first.
                    if (judgeBuff[2] == 0 && judgeBuff[3] == 0)
                    {                       
                        byte[] boundingBox = new byte[16];
                        long readerPositionAMH = this._binary_reader.BaseStream.Seek(4, SeekOrigin.Current);
                        int recordSizeAMH = this._binary_reader.BaseStream.Read(boundingBox, 0, 16);

                        // Each eight-byte field passes through the int conversion, so only its
                        // lower four bytes set the width and height.
                        this._widthOfDrawing = ConvertByteValueToInt(boundingBox, 0, 8);
                        this._heightOfDrawing = ConvertByteValueToInt(boundingBox, 8, 8);

                        // Sets the position past the header at offset + 32 + 18 before the throw.
                        long readerPositionSkipAMH = this._binary_reader.BaseStream.Seek(dataBlockOffset + szOffset + wmfHeaderOffset, SeekOrigin.Begin);
                        this._terminate_reading = true;
                        throw new FileReadingException(MessageStrings.TransformString.c_WMF_Read_equal_True);
                    }

                    // Otherwise width is bytes 2 and 3 of the record just read and height the next
                    // two bytes, both as signed 16-bit values.
                    this._widthOfDrawing = ConvertByteValueToInt(judgeBuff, 2, 2);

                    // Real length to obtain is: 2 bytes.
                    int count2 = this._binary_reader.BaseStream.Read(judgeBuff, 0, 2);

                    this._heightOfDrawing = ConvertByteValueToInt(judgeBuff, 0, 2);

                    // Leaves the stream at offset + 8 + 18, where the shape reader expects the
                    // first record.
                    long readerPositionSkip3 = this._binary_reader.BaseStream.Seek(dataBlockOffset + AMHOffset + wmfHeaderOffset, SeekOrigin.Begin);
                }
                else
                {
                    // Without a matching block the stream returns to offset 4, right after the
                    // signature, so judgeWMF still sees the stream where generatorFormat left it.
                    long readerPositionAfter = this._binary_reader.BaseStream.Seek(4, SeekOrigin.Begin);
                }
            }         
            return isWmf;
        }

        /// <summary>
        /// judgeCLP
        /// </summary>
        /// <param name="judgeBuff">judge Buff.</param>
        /// <returns>True/False.</returns>
        private bool judgeCLP(byte[] judgeBuff)
        {
            // Starts as a match and is cleared on the first differing byte; judgeBuff and clpFlag
            // both hold four entries, so indexing stays in range.
            bool isCLP = true;
            List<byte> clpFlag = new List<byte>(); // clpFlag

            clpFlag.Add(215);
            clpFlag.Add(205);
            clpFlag.Add(198);
            clpFlag.Add(154);

            for (int i = 0; i < judgeBuff.Length; i++)
            {
                if (judgeBuff[i] != clpFlag[i])
                {
                    isCLP = false;
                    break;
                }
            }

            if (isCLP)
            {
                IxtadorPoint lowerLeftPoint = new IxtadorPoint();
                IxtadorPoint upperRightPoint = new IxtadorPoint();
                byte[] coordinateBuff = new byte[8];

                // Skips two bytes after the signature, so the eight coordinate bytes come from
                // offsets 6 to 13.
                long readerPosition = this._binary_reader.BaseStream.Seek(2, SeekOrigin.Current);
                int count = this._binary_reader.Read(coordinateBuff, 0, 8);

                // 左下,右上
                upperRightPoint.X = ConvertByteValueToInt(coordinateBuff, 0, 2);
                upperRightPoint.Y = ConvertByteValueToInt(coordinateBuff, 2, 2);
                lowerLeftPoint.X = ConvertByteValueToInt(coordinateBuff, 4, 2);
                lowerLeftPoint.Y = ConvertByteValueToInt(coordinateBuff, 6, 2);
                // Size is the second corner minus the first: corners (0, 0) and (800, 600) give
                // width 800 and height 600. Reversed corners give negative sizes.
                this._heightOfDrawing = lowerLeftPoint.Y - upperRightPoint.Y;
                this._widthOfDrawing = lowerLeftPoint.X - upperRightPoint.X;
                
                // Records are read from offset 40 onward, whatever the current position.
                long readerPositionSkip = this._binary_reader.BaseStream.Seek(40, SeekOrigin.Begin);
            }
            return isCLP;
        }

        /// <summary>
        /// judgeWMF judge.
        /// </summary>
        /// <param name="judgeBuff">judge Buff.</param>
        /// <returns>True/False.</returns>
        private bool judgeWMF(byte[] judgeBuff)
        {
            bool isWmf = false;
            IxtadorPoint lowerLeftPoint;
            IxtadorPoint upperRightPoint;

            int aLineWidth = 0;

            // The first four bytes must read as the 32-bit value 1 before the four bytes at offset
            // 40 are compared.
            if (ConvertByteValueToInt(judgeBuff, 0, 4) == 0x00000001)
            {
                long readerPosition = this._binary_reader.BaseStream.Seek(40, SeekOrigin.Begin);
                int count = this._binary_reader.Read(judgeBuff, 0, 4);

                if (judgeBuff[0] == 32
                    && judgeBuff[1] == 69
                    && judgeBuff[2] == 77
                    && judgeBuff[3] == 70)
                {
                    isWmf = true;
                    // Rewinds to offset 4 to read the 4-byte value that becomes the start position
                    // for the records, then the 16 bounds bytes at offsets 8 to 23.
                    long aMFHOffsetPosition = this._binary_reader.BaseStream.Seek(4, SeekOrigin.Begin);

                    int offsetToAPM = this._binary_reader.Read(judgeBuff, 0, 4);
                    aLineWidth = ConvertByteValueToInt(judgeBuff, 0, 4);

                    lowerLeftPoint = new IxtadorPoint();
                    upperRightPoint = new IxtadorPoint();

                    byte[] graphsBuff = new byte[16];
                    int count2 = this._binary_reader.Read(graphsBuff, 0, 16);

                    // Four signed 32-bit values; height and width are the second pair minus the
                    // first, as in judgeCLP.
                    upperRightPoint.X = ConvertByteValueToInt(graphsBuff, 0, 4);
                    upperRightPoint.Y = ConvertByteValueToInt(graphsBuff, 4, 4);
                    lowerLeftPoint.X = ConvertByteValueToInt(graphsBuff, 8, 4);
                    lowerLeftPoint.Y = ConvertByteValueToInt(graphsBuff, 12, 4);
                    this._heightOfDrawing = lowerLeftPoint.Y - upperRightPoint.Y;
                    this._widthOfDrawing = lowerLeftPoint.X - upperRightPoint.X;
                    // The stream is left at the offset read from bytes 4 to 7, taken from the
                    // beginning of the file.
                    long readerPositionToAPM = this._binary_reader.BaseStream.Seek(aLineWidth, SeekOrigin.Begin);
                }
            }
            return isWmf;
        }

        #endregion
        #region Member functions

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            this.dispose(true);
            // Dispose has already run, so the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// dispose method.
        /// </summary>
        /// <param name="disposing">disposing variable.</param>
        private void dispose(bool disposing)
        {
            // The flag makes a second Dispose a no-op; from the finalizer, managed objects are
            // left alone because they may already be finalized.
            if (!this._delete_managed_resources)
            {
                if (disposing)
                {
                    // Releasing managed resources. 
                    if (this._binary_reader != null)
                    {
                        this._binary_reader.Dispose();
                    }

                    if (this._fileReaderImplementation != null)
                    {
                        // Also releases the format reader, which shares the same BinaryReader.
                        this._fileReaderImplementation.Dispose();
                    }
                }            
            }
            this._delete_managed_resources = true;
        }

        /// <summary>
        /// Finalizes an instance of the MetafileReader class.
        /// </summary>
        ~MetafileReader()
        {
            // Runs only when Dispose was not called, and touches no managed objects.
            this.dispose(false);
        }
        #endregion
    }
}

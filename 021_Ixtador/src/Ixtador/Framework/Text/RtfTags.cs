namespace Ixtador.Framework.Text
{
    /// <summary>
    /// 텍스트와 Rtf Tag 를 처리하는 유틸리티입니다.
    /// </summary>
    public sealed class RtfTags
    {
        /// <summary>
        /// Bold
        /// </summary>
        public const string Bold = @"\b";
        /// <summary>
        /// Italic
        /// </summary>
        public const string Italic = @"\i";
        /// <summary>
        /// Font number
        /// </summary>
        public const string FontNumber = @"\f";
        /// <summary>
        /// Text height
        /// </summary>
        public const string TextHeight = @"\fs";
        /// <summary>
        /// Paragraph
        /// </summary>
        public const string Paragraph = @"\par";
        /// <summary>
        /// Font table
        /// </summary>
        public const string FontTable = @"\fonttbl";
        /// <summary>
        /// Default font
        /// </summary>
        public const string DefaultFont = @"\deff";

        /// <summary>
        /// Info
        /// </summary>
        public const string Info = @"\info";
        /// <summary>
        /// Picture
        /// </summary>
        public const string Picture = @"\pict";
        /// <summary>
        /// Color table
        /// </summary>
        public const string ColorTable = @"\colortbl";
        /// <summary>
        /// Style sheet
        /// </summary>
        public const string StyleSheet = @"\stylesheet";
        /// <summary>
        /// Paragraph defaults
        /// </summary>
        public const string ParagraphDefaults = @"\pard";
        /// <summary>
        /// Indent position
        /// </summary>
        public const string IndentPosition = @"\tx";
        /// <summary>
        /// Tab
        /// </summary>
        public const string Tab = @"\tab";
        /// <summary>
        /// Align vertical top
        /// </summary>
        public const string AlignVerticalTop = @"\vertalt";
        /// <summary>
        /// Align vertical bottom
        /// </summary>
        public const string AlignVerticalBottom = @"\vertalb";
        /// <summary>
        /// Align vertical center
        /// </summary>
        public const string AlignVerticalCenter = @"\vertalc";
        /// <summary>
        /// Align horizontal left
        /// </summary>
        public const string AlignHorizontalLeft = @"\ql";
        /// <summary>
        /// Align horizontal right
        /// </summary>
        public const string AlignHorizontalRight = @"\qr";
        /// <summary>
        /// Align horizontal center
        /// </summary>
        public const string AlignHorizontalCenter = @"\qc";
        /// <summary>
        /// Unicode of character
        /// </summary>
        public const string UnicodeOfCharacter = @"\u";
        /// <summary>
        /// Skip number of character
        /// </summary>
        public const string SkipNumberOfCharacter = @"\uc";
        /// <summary>
        /// Hexadecimal value of question mark
        /// </summary>
        public const string HexadecimalValueOfQuestionMark = @"\'3f";
        /// <summary>
        /// Hexadecimal value to ignore question mark
        /// </summary>
        public const string HexadecimalValueToIgnoreQuestionMark = @"3f";
        /// <summary>
        /// ANSI code page
        /// </summary>
        public const string AnsiCodePage = @"\ansicpg";
        /// <summary>
        /// Subscript
        /// </summary>
        public const string Subscript = @"\sub";
        /// <summary>
        /// Superscript
        /// </summary>
        public const string Superscript = @"\super";
        /// <summary>
        /// No script
        /// </summary>
        public const string NoScript = @"\nosupersub";
        /// <summary>
        /// Superscript as hal point
        /// </summary>
        public const string SuperscriptAsHalfPoints = @"\up";
        /// <summary>
        /// Subscript as half point
        /// </summary>
        public const string SubscriptAsHalfPoints = @"\dn";
        /// <summary>
        /// Character expand, expanded in half points
        /// </summary>
        public const string CharacterExpand = @"\expnd";
        /// <summary>
        /// Character expand, expnded in twips
        /// </summary>
        public const string CharacterExpandTwips = @"\expndtw";
        /// <summary>
        /// Kerning
        /// </summary>
        public const string Kerning = @"\kerning";

        #region IxtadorRawExtended

        /// <summary>
        /// Include Border
        /// </summary>
        public const string IxtadorIncludeBorder = @"\etlincludeborder";
        /// <summary>
        /// Marking order
        /// </summary>
        public const string IxtadorMarkingOrder = @"\etlmarkingorder";
        /// <summary>
        /// Fractional text height
        /// </summary>
        public const string IxtadorFractionalTextHeight = @"\etlfractionaltextheight";
        /// <summary>
        /// Character expand
        /// </summary>
        public const string IxtadorCharacterExpand = @"\etlcharexpand";
        /// <summary>
        /// Character rotate
        /// </summary>
        public const string IxtadorCharacterRotate = @"\etlcharrotate";
        /// <summary>
        /// Character scale X
        /// </summary>
        public const string IxtadorCharacterScaleX = @"\etlcharscalex";
        /// <summary>
        /// Character scale Y
        /// </summary>
        public const string IxtadorCharacterScaleY = @"\etlcharscaley";
        /// <summary>
        /// Character oblique angle
        /// </summary>
        public const string IxtadorCharacterObliqueAngle = @"\etlcharoblique";
        /// <summary>
        /// Character backward
        /// </summary>
        public const string IxtadorCharacterBackward = @"\etlcharbackward";
        /// <summary>
        /// Character upside down
        /// </summary>
        public const string IxtadorCharacterUpsideDown = @"\etlcharupsidedown";
        /// <summary>
        /// Superscript offset scale
        /// </summary>
        public const string IxtadorSuperscriptOffsetScale = @"\etlsuperoffset";
        /// <summary>
        /// Superscript scale
        /// </summary>
        public const string IxtadorSuperscriptScale = @"\etlsuperscale";
        /// <summary>
        /// Subscript offset scale
        /// </summary>
        public const string IxtadorSubscriptOffsetScale = @"\etlsuboffset";
        /// <summary>
        /// Subscript scale
        /// </summary>
        public const string IxtadorSubscriptScale = @"\etlsubscale";

        /// <summary>
        /// Hatch table
        /// </summary>
        public const string IxtadorHatchTable = @"\*\etlhatchtable";
        /// <summary>
        /// Hatch number
        /// </summary>
        public const string IxtadorHatchNumber = @"\etlhatchnumber";
        /// <summary>
        /// Hatch unique id
        /// </summary>
        public const string IxtadorHatchUniqueId = @"\etlhatchuniqueid";
        /// <summary>
        /// Hatch clear
        /// </summary>
        public const string IxtadorHatchClear = @"\etlhatchclear";
        /// <summary>
        /// Hatch list
        /// </summary>
        public const string IxtadorHatchList = @"\etlhatchlist";
        /// <summary>
        /// Hatch line
        /// </summary>
        public const string IxtadorHatchLine = @"\etlhatchline";
        /// <summary>
        /// Hatch line space
        /// </summary>
        public const string IxtadorHatchLineSpace = @"\etlhatchlinespace";
        /// <summary>
        /// Hatch line border gap
        /// </summary>
        public const string IxtadorHatchLineBorderGap = @"\etlhatchlinebordergap";
        /// <summary>
        /// Hatch line border gap direction
        /// </summary>
        public const string IxtadorHatchLineBorderGapDirection = @"\etlhatchbordergapdirection";
        /// <summary>
        /// Hatch line angle
        /// </summary>
        public const string IxtadorHatchLineAngle = @"\etlhatchlineangle";
        /// <summary>
        /// Hatch line base x
        /// </summary>
        public const string IxtadorHatchLineBaseX = @"\etlhatchlinebasex";
        /// <summary>
        /// Hatch line base y
        /// </summary>
        public const string IxtadorHatchLineBaseY = @"\etlhatchlinebasey";
        /// <summary>
        /// Hatch line style
        /// </summary>
        public const string IxtadorHatchLineStyle = @"\etlhatchlinestyle";
        /// <summary>
        /// Hatch line offset algorithm
        /// </summary>
        public const string IxtadorHatchLineOffsetAlgorithm = @"\etlhatchlineoffsetalgorithm";
        /// <summary>
        /// Hatch line corner style
        /// </summary>
        public const string IxtadorHatchLineCornerStyle = @"\etlhatchlinecornerstyle";
        /// <summary>
        /// Hatch line with offset
        /// </summary>
        public const string IxtadorHatchLineWithOffset = @"\etlhatchlinewithOffset";
        /// <summary>
        /// Hatch line repeat count
        /// </summary>
        public const string IxtadorHatchLineRepeatCount = @"\etlhatchlinerepeatcount";
        /// <summary>
        /// Hatch line IncrementalRotation
        /// </summary>
        public const string IxtadorHatchLineIncrementalRotationEnabled = @"\etlhatchlineincrementalrotationenabled";
        /// <summary>
        /// Hatch line incremental start angle
        /// </summary>
        public const string IxtadorHatchLineIncrementalStartAngle = @"\etlhatchlineincrementalstartangle";
        /// <summary>
        /// Hatch line incremental step angle
        /// </summary>
        public const string IxtadorHatchLineIncrementalStepAngle = @"\etlhatchlineincrementalstepangle";
        /// <summary>
        /// Hatch line incremental step count
        /// </summary>
        public const string IxtadorHatchLineIncrementalStepCount = @"\etlhatchlineincrementalstepcount";
        
        /// <summary>
        /// Hatch offset
        /// </summary>
        public const string IxtadorHatchOffset = @"\etlhatchoffset";
        /// <summary>
        /// Hatch offset gap
        /// </summary>
        public const string IxtadorHatchOffsetGap = @"\etlhatchoffsetgap";
        /// <summary>
        /// Hatch offset algorithm
        /// </summary>
        public const string IxtadorHatchOffsetAlgorithm = @"\etlhatchoffsetalgorithm";
        /// <summary>
        /// Hatch offset corner style
        /// </summary>
        public const string IxtadorHatchOffsetCornerStyle = @"\etlhatchoffsetcornerstyle";
        /// <summary>
        /// Hatch offset style
        /// </summary>
        public const string IxtadorHatchOffsetStyle = @"\etlhatchoffsetstyle";
        /// <summary>
        /// Hatch offset repeat count
        /// </summary>
        public const string IxtadorHatchOffsetRepeatCount = @"\etlhatchoffsetrepeatcount";
        /// <summary>
        /// Random locations
        /// </summary>
        public const string IxtadorRandomLocations = @"\etlhatchoffsetrandomstarts";
        /// <summary>
        /// Hatch offset in out
        /// </summary>
        public const string IxtadorHatchOffsetInOut = @"\etlhatchoffsetinout";
        /// <summary>
        /// Hatch offset In count
        /// </summary>
        public const string IxtadorHatchOffsetInCount = @"\etlhatchoffsetincount";
        /// <summary>
        /// Hatch offset In gap
        /// </summary>
        public const string IxtadorHatchOffsetInGap = @"\etlhatchoffsetingap";
        /// <summary>
        /// Hatch offset Out count
        /// </summary>
        public const string IxtadorHatchOffsetOutCount = @"\etlhatchoffsetoutcount";
        /// <summary>
        /// Hatch offset Out gap
        /// </summary>
        public const string IxtadorHatchOffsetOutGap = @"\etlhatchoffsetoutgap";
        /// <summary>
        /// Hatch offset in out algorithm
        /// </summary>
        public const string IxtadorHatchOffsetInOutAlgorithm = @"\etlhatchoffsetinoutalgorithm";
        /// <summary>
        /// Hatch offset in out corner style
        /// </summary>
        public const string IxtadorHatchOffsetInOutCornerStyle = @"\etlhatchoffsetinoutcornerstyle";
        /// <summary>
        /// Hatch offset in out repeat count
        /// </summary>
        public const string IxtadorHatchOffsetInOutRepeatCount = @"\etlhatchoffsetinoutrepeatcount";
        
        /// <summary>
        /// Hatch helix
        /// </summary>
        public const string IxtadorHatchHelix = @"\etlhatchhelix";
        /// <summary>
        /// Hatch helix gap
        /// </summary>
        public const string IxtadorHatchHelixGap = @"\etlhatchhelixgap";
        /// <summary>
        /// Hatch helix algorithm
        /// </summary>
        public const string IxtadorHatchHelixAlgorithm = @"\etlhatchhelixalgorithm";
        /// <summary>
        /// Hatch helix corner style
        /// </summary>
        public const string IxtadorHatchHelixCornerStyle = @"\etlhatchhelixcornerstyle";
        /// <summary>
        /// Hatch helix style
        /// </summary>
        public const string IxtadorHatchHelixStyle = @"\etlhatchhelixstyle";
        /// <summary>
        /// Hatch helix repeat count
        /// </summary>
        public const string IxtadorHatchHelixRepeatCount = @"\etlhatchhelixrepeatcount";
        
        /// <summary>
        /// extended property
        /// </summary>
        public const string IxtadorExtendedProperties = @"\*\etlextended";
        /// <summary>
        /// variable
        /// </summary>
        public const string IxtadorVariable = @"\*\etlvariable";
        /// <summary>
        /// Hatch Is Shape Level
        /// </summary>
        public const string IxtadorHatchIsShapeLevel = @"\etlhatchshapelevel";
        #endregion

        /// <summary>
        /// Do not allow to construct this class
        /// </summary>
        private RtfTags()
        {
        }
    }

}

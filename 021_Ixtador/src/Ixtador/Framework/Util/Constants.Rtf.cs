using Ixtador.Framework.Text;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Control words and characters that the rtf parser reads. A word that RtfTags names is taken
    /// from there; the others are the standard rtf words, the words the rtf generator writes, and
    /// RtfTags' \etl form for the program's own values.
    /// </summary>
    internal static partial class Constants
    {
        public const string RtfHeader = @"\rtf";
        public const string FontTable = RtfTags.FontTable;
        public const string ColorTable = RtfTags.ColorTable;
        public const string StyleSheet = RtfTags.StyleSheet;
        public const string Info = RtfTags.Info;
        public const string PictureTag = RtfTags.Picture;
        public const string CodePage = RtfTags.AnsiCodePage;
        public const string UnicodeToken = RtfTags.UnicodeOfCharacter;
        public const string UnicodeSkip = RtfTags.SkipNumberOfCharacter;
        public const string IgnoredHexChar = RtfTags.HexadecimalValueToIgnoreQuestionMark;

        /// <summary>
        /// The token read for \*: the star ends the control word (EscBrace) and leaves a lone
        /// backslash, which marks the group as one to ignore.
        /// </summary>
        public const string IgnoreToken = @"\";
        public const char EscBrace = '*';

        public const string ToggleOn = "1";
        public const string ToggleOff = "0";
        public const string NewLine = "\n";
        public const string Tab = "\t";

        public const string NewParagraph = RtfTags.Paragraph;
        public const string NewTab = RtfTags.Tab;
        public const string BoldStart = RtfTags.Bold;
        public const string ItalicStart = RtfTags.Italic;
        public const string Underline = @"\ul";
        public const string Overline = @"\o";
        public const string ColorIndex = @"\cf";
        public const string LineSpacing = @"\sl";
        public const string LineSpacingExact = @"\etllinespacingexact";
        public const string SpaceAfter = @"\sa";
        public const string SpaceBefore = @"\sb";
        public const string IndentFirst = @"\fi";
        public const string KernPoints = RtfTags.Kerning;
        public const string AlignLeft = RtfTags.AlignHorizontalLeft;
        public const string AlignCenter = RtfTags.AlignHorizontalCenter;
        public const string AlignRight = RtfTags.AlignHorizontalRight;
        public const string TopLocAlign = RtfTags.AlignVerticalTop;
        public const string MidLocAlign = RtfTags.AlignVerticalCenter;
        public const string BottomLocAlign = RtfTags.AlignVerticalBottom;
        public const string Superscript = RtfTags.Superscript;
        public const string SubscriptOn = RtfTags.Subscript;
        public const string NoScript = RtfTags.NoScript;
        public const string Subscript = RtfTags.SubscriptAsHalfPoints;
        public const string ScriptSize = RtfTags.SuperscriptAsHalfPoints;
        public const string Rotation = RtfTags.IxtadorCharacterRotate;
        public const string ScaleX = RtfTags.IxtadorCharacterScaleX;
        public const string ScaleY = RtfTags.IxtadorCharacterScaleY;
        public const string MarkingOrderStates = RtfTags.IxtadorMarkingOrder;
        public const string MarkingOrderName = @"\xeem";
        public const string MarkingOrderPrefix = "_";
        public const string VariableTag = @"\etlvariable";
        public const string Mirror = @"\etlmirror";
        public const string OffSetX = @"\etloffsetx";
        public const string OffSetY = @"\etloffsety";
        public const string ScaleW = @"\etlscalew";
        public const string ScaleH = @"\etlscaleh";
        public const string ScaleSize = @"\etlscalesize";
        public const string MarkingOrderId = @"\etlmarkingorderid";
        public const string Stripe = @"\etlstripe";

        public const string HatchList = @"\etlhatchtable";
        public const string HatchArray = RtfTags.IxtadorHatchList;
        public const string Definition = RtfTags.IxtadorHatchNumber;
        public const string NoHatchTag = RtfTags.IxtadorHatchClear;
        public const string StripeHatch = RtfTags.IxtadorHatchLine;
        public const string StripeHatchType = @"\etlhatchlinetype";
        public const string HatchSpacing = RtfTags.IxtadorHatchLineSpace;
        public const string HatchGap = RtfTags.IxtadorHatchLineBorderGap;
        public const string HatchGapDirection = RtfTags.IxtadorHatchLineBorderGapDirection;
        public const string HatchAngle = RtfTags.IxtadorHatchLineAngle;
        public const string HatchLineStyle = RtfTags.IxtadorHatchLineStyle;
        public const string HatchOffsetAlgorithm = RtfTags.IxtadorHatchLineOffsetAlgorithm;
        public const string HatchCornerStyle = RtfTags.IxtadorHatchLineCornerStyle;
        public const string HatchOffsetX = @"\etlhatchoffsetx";
        public const string HatchOffsetY = @"\etlhatchoffsety";
        public const string HatchOffsetStartX = @"\etlhatchoffsetstartx";
        public const string HatchOffsetStartY = @"\etlhatchoffsetstarty";
        public const string HatchBackgroundType = @"\etlhatchbackgroundtype";
        public const string HatchDrawUnits = @"\etlhatchdrawunits";
        public const string HatchDrawFillBorder = @"\etlhatchdrawfillborder";
        public const string HatchLineCount = @"\etlhatchlinecount";
        public const string OffsetHatch = RtfTags.IxtadorHatchOffset;
        public const string HatchOffsetValue = RtfTags.IxtadorHatchOffsetGap;
        public const string HatchOffsetFillAlgorithm = RtfTags.IxtadorHatchOffsetAlgorithm;
        public const string HatchOffsetFillCornerStyle = RtfTags.IxtadorHatchOffsetCornerStyle;
        public const string HatchOffsetFillStyle = RtfTags.IxtadorHatchOffsetStyle;
        public const string HatchOffsetBackgroundType = @"\etlhatchoffsetbackgroundtype";
        public const string HatchOffsetInward = @"\etlhatchoffsetinward";
        public const string HelixScale = RtfTags.IxtadorHatchHelix;
        public const string HatchHelixAlgorithm = RtfTags.IxtadorHatchHelixAlgorithm;
        public const string HatchHelixCornerStyle = RtfTags.IxtadorHatchHelixCornerStyle;
        public const string HatchHelixStyle = RtfTags.IxtadorHatchHelixStyle;
        public const string HatchHelixValue = RtfTags.IxtadorHatchHelixGap;
        public const string HatchHelixBackgroundType = @"\etlhatchhelixbackgroundtype";
        public const string HelixReverse = @"\etlhatchhelixreverse";
        public const string OffsetInOut = RtfTags.IxtadorHatchOffsetInOut;
        public const string HatchOffsetInOutAlgorithm = RtfTags.IxtadorHatchOffsetInOutAlgorithm;
        public const string HatchOffsetInOutCornerStyle = RtfTags.IxtadorHatchOffsetInOutCornerStyle;
        public const string HatchOffsetInOutRecurse = @"\etlhatchoffsetinoutrecurse";
        public const string HatchOffsetInOutMinSize = @"\etlhatchoffsetinoutminsize";
        public const string HatchOffsetInOutAngle = @"\etlhatchoffsetinoutangle";
        public const string HatchOffsetInOutScale = @"\etlhatchoffsetinoutscale";
        public const string HatchOffsetInOutBackgroundType = @"\etlhatchoffsetinoutbackgroundtype";
    }
}

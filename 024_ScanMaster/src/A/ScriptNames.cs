/*
 * String names for a script vocabulary: categories, type names, drawing functions, units, laser
 * parameters, language keywords, and parameter names for text shapes, linear barcodes, Data Matrix
 * and QR codes, plus hatch style names. Constants with equal values appear in several groups, such
 * as Angle, Text, Height, Elevation, Invert, QuietZone and HatchStyle, so a lookup from a string
 * back to a constant cannot tell which group it came from.
 */
namespace A
{
    internal static class ScriptNames
    {
        /// <summary>
        /// BarcodesCategory and BarcodeCategory are separate constants with plural and singular
        /// values.
        /// </summary>
        public const string ImageCategory = "Image";
        public const string LaserCategory = "Laser";
        public const string TextCategory = "Text";
        public const string BarcodesCategory = "Barcodes";
        /// <summary>
        /// Type names; HatchStyleType has the same value as BarcodeHatchStyle, DataMatrixHatchStyle
        /// and QRCodeHatchStyle.
        /// </summary>
        public const string HatchStyleType = "HatchStyle";
        public const string DataMatrixFormatType = "DataMatrixFormat";
        public const string DataMatrixSizeType = "DataMatrixSize";
        public const string QRCodeErrorCorrectionLevelType = "QRCodeErrorCorrectionlevel";
        public const string QRCodeEncodingModeType = "QRCodeEncodingMode";
        public const string QRCodeMaskPatternType = "QRCodeMaskPattern";
        public const string QRCodeSizeType = "QRCodeSize";
        public const string MicroQRCodeSizeType = "MicroQRCodeSize";
        public const string MicroQRCodeMaskPatternType = "MicroQRCodeMaskPattern";
        public const string BarcodeCategory = "Barcode";
        /// <summary>
        /// Function names; DotFunction and CircleFunction share their values with HatchStyleDot and
        /// HatchStyleCircle.
        /// </summary>
        public const string Line3DFunction = "Line3D";
        public const string DotFunction = "Dot";
        public const string Polyline3DFunction = "Polyline3D";
        public const string CircleFunction = "Circle";
        /// <summary>
        /// Unit values keep a dotted Units. prefix, unlike every other constant here.
        /// </summary>
        public const string UnitsInches = "Units.Inches";
        public const string UnitsMillimeters = "Units.Millimeters";
        public const string SetUnitsFunction = "SetUnits";
        /// <summary>
        /// Laser parameter names. Most values drop the Laser prefix of their field names, but
        /// LaserOnDelay, LaserOffDelay and LaserPipeLineDelay keep it.
        /// </summary>
        public const string LaserJumpSpeed = "JumpSpeed";
        public const string LaserMarkSpeed = "MarkSpeed";
        public const string LaserJumpDelay = "JumpDelay";
        public const string LaserMarkDelay = "MarkDelay";
        public const string LaserPolyDelay = "PolyDelay";
        public const string LaserOnDelay = "LaserOnDelay";
        public const string LaserOffDelay = "LaserOffDelay";
        public const string LaserPipeLineDelay = "LaserPipeLineDelay";
        public const string LaserPower = "Power";
        public const string LaserFrequency = "Frequency";
        public const string LaserDutyCycle1 = "DutyCycle1";
        public const string LaserDutyCycle2 = "DutyCycle2";
        public const string LaserWobbleEnabled = "WobbleEnabled";
        public const string LaserWobbleThickness = "WobbleThickness";
        public const string LaserWobbleOverlap = "WobbleOverlap";
        public const string LaserVariPolyDelayFlag = "VariPolyDelayFlag";
        public const string LaserMaxRadialError = "MaxRadialError";
        public const string LaserBreakAngle = "BreakAngle";
        /// <summary>
        /// The keywords are the only all-lowercase words apart from the x and y position names.
        /// </summary>
        public const string KeywordEnd = "end";
        public const string KeywordFor = "for";
        public const string KeywordFunction = "function";
        public const string KeywordLocal = "local";
        public const string KeywordIf = "if";
        /// <summary>
        /// Text kinds; HorizontalText has the same value as HatchStyleHorizontal.
        /// </summary>
        public const string HorizontalText = "Horizontal";
        public const string ArcText = "Arc";
        /// <summary>
        /// Horizontal text parameters; the alignment key is Align here but ArcTextAlign for arc
        /// text.
        /// </summary>
        public const string HorizontalTextAngle = "Angle";
        public const string HorizontalTextText = "Text";
        public const string HorizontalTextCharacterGap = "CharacterGap";
        public const string HorizontalTextElevation = "Elevation";
        public const string HorizontalTextEvaluateVariableTags = "EvaluateVariableTags";
        public const string HorizontalTextFont = "Font";
        public const string HorizontalTextHeight = "Height";
        public const string HorizontalTextScaleX = "ScaleX";
        public const string HorizontalTextScaleY = "ScaleY";
        /// <summary>
        /// Lowercase x and y, matching the linear barcode keys; Data Matrix and QR code use
        /// uppercase X and Y, so position keys differ by case between shape kinds.
        /// </summary>
        public const string HorizontalTextX = "x";
        public const string HorizontalTextY = "y";
        public const string HorizontalTextAlign = "Align";
        /// <summary>
        /// Arc text is placed by CenterX, CenterY, Radius and StartAngle instead of x and y, and
        /// adds ClockWise.
        /// </summary>
        public const string ArcTextCenterX = "CenterX";
        public const string ArcTextCenterY = "CenterY";
        public const string ArcTextCharacterGap = "CharacterGap";
        public const string ArcTextClockWise = "ClockWise";
        public const string ArcTextElevation = "Elevation";
        public const string ArcTextEvaluateVariableTags = "EvaluateVariableTags";
        public const string ArcTextFont = "Font";
        public const string ArcTextHeight = "Height";
        public const string ArcTextRadius = "Radius";
        public const string ArcTextStartAngle = "StartAngle";
        public const string ArcTextText = "Text";
        public const string ArcTextAlign = "ArcTextAlign";
        /// <summary>
        /// Barcode type names. Codabar, Code128, Code11, Code2of5, Code39, Code93, Msi, Upca and
        /// Upce also appear as style values below; Ean appears only as a type.
        /// </summary>
        public const string BarcodeTypeCodabar = "Codabar";
        public const string BarcodeTypeCode128 = "Code128";
        public const string BarcodeTypeCode11 = "Code11";
        public const string BarcodeTypeCode2of5 = "Code2of5";
        public const string BarcodeTypeCode39 = "Code39";
        public const string BarcodeTypeCode93 = "Code93";
        public const string BarcodeTypeEan = "Ean";
        public const string BarcodeTypeMsi = "Msi";
        public const string BarcodeTypeUpca = "Upca";
        public const string BarcodeTypeUpce = "Upce";
        /// <summary>
        /// SemiT195, DataMatrix, SemiT70516, QRCode and MicroQRCode have no style entry; Data
        /// Matrix and QR code have their own parameter groups instead.
        /// </summary>
        public const string BarcodeTypeSemiT195 = "SemiT195";
        public const string BarcodeTypeDataMatrix = "DataMatrix";
        public const string BarcodeTypeSemiT70516 = "SemiT70516";
        public const string BarcodeTypeQRCode = "QRCode";
        public const string BarcodeTypeMicroQRCode = "MicroQRCode";
        /// <summary>
        /// Style names refine a type: Code128 has A, B and C forms, Ean8 and Ean13 have p2 and p5
        /// forms, Upca has 2 and 5 forms without the p that Upce uses, and Code93 adds FullAscii.
        /// </summary>
        public const string BarcodeStyleCodabar = "Codabar";
        public const string BarcodeStyleCode128 = "Code128";
        public const string BarcodeStyleCode128A = "Code128A";
        public const string BarcodeStyleCode128B = "Code128B";
        public const string BarcodeStyleCode128C = "Code128C";
        public const string BarcodeStyleCode11 = "Code11";
        public const string BarcodeStyleCode2of5 = "Code2of5";
        public const string BarcodeStyleCode39 = "Code39";
        public const string BarcodeStyleCode93 = "Code93";
        public const string BarcodeStyleCode93FullAscii = "Code93FullAscii";
        public const string BarcodeStyleEan8 = "Ean8";
        public const string BarcodeStyleEan8p2 = "Ean8p2";
        public const string BarcodeStyleEan8p5 = "Ean8p5";
        public const string BarcodeStyleEan13 = "Ean13";
        public const string BarcodeStyleEan13p2 = "Ean13p2";
        public const string BarcodeStyleEan13p5 = "Ean13p5";
        public const string BarcodeStyleMsi = "Msi";
        public const string BarcodeStyleUpca = "Upca";
        public const string BarcodeStyleUpca2 = "Upca2";
        public const string BarcodeStyleUpca5 = "Upca5";
        public const string BarcodeStyleUpce = "Upce";
        public const string BarcodeStyleUpcep2 = "Upcep2";
        public const string BarcodeStyleUpcep5 = "Upcep5";
        /// <summary>
        /// Linear barcode parameters; PrintRatio and Width appear only in this group, and position
        /// uses lowercase x and y.
        /// </summary>
        public const string BarcodeAngle = "Angle";
        public const string BarcodeElevation = "Elevation";
        public const string BarcodeHatchStyle = "HatchStyle";
        public const string BarcodeHeight = "Height";
        public const string BarcodeInvert = "Invert";
        /// <summary>
        /// LineSpace is also a key for Data Matrix and QR code.
        /// </summary>
        public const string BarcodeLineSpace = "LineSpace";
        public const string BarcodePrintRatio = "PrintRatio";
        public const string BarcodeQuietZone = "QuietZone";
        public const string BarcodeText = "Text";
        public const string BarcodeWidth = "Width";
        public const string BarcodeX = "x";
        public const string BarcodeY = "y";
        /// <summary>
        /// Data Matrix parameters; Format, MatrixSize and CircleRadius appear only here, while
        /// AutoExpand and DotDuration are shared with QR code.
        /// </summary>
        public const string DataMatrixAngle = "Angle";
        public const string DataMatrixAutoExpand = "AutoExpand";
        public const string DataMatrixDotDuration = "DotDuration";
        public const string DataMatrixElevation = "Elevation";
        public const string DataMatrixFormat = "Format";
        public const string DataMatrixHatchStyle = "HatchStyle";
        public const string DataMatrixHeight = "Height";
        public const string DataMatrixInvert = "Invert";
        public const string DataMatrixLineSpace = "LineSpace";
        public const string DataMatrixMatrixSize = "MatrixSize";
        public const string DataMatrixQuietZone = "QuietZone";
        public const string DataMatrixText = "Text";
        public const string DataMatrixX = "X";
        public const string DataMatrixY = "Y";
        public const string DataMatrixCircleRadius = "CircleRadius";
        /// <summary>
        /// QR code parameters; the size key is CodeSize, against MatrixSize for Data Matrix and the
        /// QRCodeSize type name.
        /// </summary>
        public const string QRCodeAngle = "Angle";
        public const string QRCodeAutoExpand = "AutoExpand";
        public const string QRCodeDotDuration = "DotDuration";
        public const string QRCodeElevation = "Elevation";
        public const string QRCodeHatchStyle = "HatchStyle";
        public const string QRCodeHeight = "Height";
        public const string QRCodeInvert = "Invert";
        public const string QRCodeLineSpace = "LineSpace";
        public const string QRCodeText = "Text";
        public const string QRCodeX = "X";
        public const string QRCodeY = "Y";
        /// <summary>
        /// ErrorCorrectionLevel, CodeSize, EncodingMode and MaskPattern are keys, while the
        /// similarly named QRCode type constants above are type names.
        /// </summary>
        public const string QRCodeErrorCorrectionLevel = "ErrorCorrectionLevel";
        public const string QRCodeCodeSize = "CodeSize";
        public const string QRCodeEncodingMode = "EncodingMode";
        public const string QRCodeMaskPattern = "MaskPattern";
        public const string QRCodeQuietZone = "QuietZone";
        /// <summary>
        /// Hatch style names; Horizontal and Vertical each have a Serpentine form, and Dot has the
        /// same value as DotFunction.
        /// </summary>
        public const string HatchStyleDot = "Dot";
        public const string HatchStyleHelix = "Helix";
        public const string HatchStyleHorizontal = "Horizontal";
        public const string HatchStyleHorizontalSerpentine = "HorizontalSerpentine";
        public const string HatchStyleVertical = "Vertical";
        public const string HatchStyleVerticalSerpentine = "VerticalSerpentine";
        public const string HatchStyleCircle = "Circle";
    }
}

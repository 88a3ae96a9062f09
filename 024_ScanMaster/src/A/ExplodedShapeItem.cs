namespace A
{
    using System.Globalization;
    using Ixtador.Framework.Shapes;
    using ScanMaster.Data.Shapes;
    using WelveVex.ScanDevice.Base;
    using BarcodeType = Ixtador.Framework.Barcode.BarcodeType;
    using BarcodeHatchPattern = Ixtador.Framework.Barcode.BarcodeHatchPattern;
    using QRCodeSize = Ixtador.Framework.Barcode.QRCodeSize;
    using QRCodeErrorCorrectionLevel = Ixtador.Framework.Barcode.QRCodeErrorCorrectionLevel;
    using QRCodeEncodingMode = Ixtador.Framework.Barcode.QRCodeEncodingMode;
    using QRCodeMaskPattern = Ixtador.Framework.Barcode.QRCodeMaskPattern;

    /// <summary>
    /// An exploded shape's definition, named by its kind and its number among that kind (Arc0,
    /// Arc1, Text0 ...): its wobble thickness, then the polylines and dots it explodes into.
    /// </summary>
    internal sealed class ExplodedShapeItem : ScriptItem
    {
        public ExplodedShapeItem(IxtadorShape shape, float wobbleThickness, IxtadorShapeType shapeType, int index)
        {
            FunctionName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", shapeType, index);
            BeginDefinition(FunctionName);
            AddCommand("WobbleThickness", wobbleThickness);
            AddExplodedGeometry(shape);
            EndDefinition();
        }

        /// <summary>
        /// The name the run line calls.
        /// </summary>
        public string FunctionName { get; private set; }
    }

    /// <summary>
    /// A group's definition, named Group0, Group1 ...: the polylines and dots its shapes explode
    /// into.
    /// </summary>
    internal sealed class GroupItem : ScriptItem
    {
        public GroupItem(IxtadorGroup group, int index)
        {
            FunctionName = string.Format(CultureInfo.InvariantCulture, "Group{0}", index);
            BeginDefinition(FunctionName);
            AddExplodedGeometry(group);
            EndDefinition();
        }

        public string FunctionName { get; private set; }
    }

    /// <summary>
    /// A dynamic text's definition, named by its variable: "$ScanDynamicText variable font height
    /// scaleX scaleY angle x y z".
    /// </summary>
    internal sealed class DynamicTextItem : ScriptItem
    {
        public DynamicTextItem(TextProperties properties, float scaleX, float scaleY, float angle, float x, float y, float z)
        {
            FunctionName = properties.VariableName;
            BeginDefinition(FunctionName);
            AddCommand("ScanDynamicText", properties.VariableName, properties.FontName, properties.TextHeight, scaleX, scaleY, angle, x, y, z);
            EndDefinition();
        }

        public string FunctionName { get; private set; }
    }

    /// <summary>
    /// A dynamic text on an arc, named by its variable: "$ScanDynamicPathText variable font height
    /// x y z radius startAngle reversed align".
    /// </summary>
    internal sealed class DynamicPathTextItem : ScriptItem
    {
        public DynamicPathTextItem(TextProperties properties, float centerX, float centerY, float centerZ, float majorLength, float startAngle, bool reversed, ArcTextAlign textAlign)
        {
            FunctionName = properties.VariableName;
            BeginDefinition(FunctionName);
            AddCommand("ScanDynamicPathText", properties.VariableName, properties.FontName, properties.TextHeight, centerX, centerY, centerZ, majorLength, startAngle, reversed, textAlign);
            EndDefinition();
        }

        public string FunctionName { get; private set; }
    }

    /// <summary>
    /// A dynamic linear barcode, named by its variable: "$ScanDynamicLinearBarcode variable type
    /// angle x y z height width printRatio invert quietZone hatch" and its sample text.
    /// </summary>
    internal sealed class DynamicLinearBarcodeItem : ScriptItem
    {
        public DynamicLinearBarcodeItem(string variableName, BarcodeType barcodeType, float angle, float z, BarcodeHatchPattern hatchPattern, float height, bool invertImage, float printRatio, bool quietZone, string text, float width, float x, float y)
        {
            FunctionName = variableName;
            BeginDefinition(FunctionName);
            AddCommand("ScanDynamicLinearBarcode", variableName, barcodeType, angle, x, y, z, height, width, printRatio, invertImage, quietZone, HatchName(hatchPattern));
            AddCommand("Text", text);
            EndDefinition();
        }

        public string FunctionName { get; private set; }

        internal static object HatchName(BarcodeHatchPattern hatchPattern)
        {
            return hatchPattern == null ? (object)"None" : hatchPattern.BarcodeHatchPatternType;
        }
    }

    /// <summary>
    /// A dynamic QR code, named by its variable: "$ScanDynamicQRCode variable angle x y z height
    /// size errorCorrection mode mask autoExpand dotDuration invert quietZone hatch" and its sample
    /// text.
    /// </summary>
    internal sealed class DynamicQRCodeItem : ScriptItem
    {
        public DynamicQRCodeItem(string variableName, float angle, bool autoExpand, int dotDuration, float z, BarcodeHatchPattern hatchPattern, float height, bool invertImage, bool quietZone, string text, float x, float y, QRCodeErrorCorrectionLevel errorCorrectionLevel, QRCodeSize size, QRCodeEncodingMode encodingMode, QRCodeMaskPattern maskPattern)
        {
            FunctionName = variableName;
            BeginDefinition(FunctionName);
            AddCommand("ScanDynamicQRCode", variableName, angle, x, y, z, height, size, errorCorrectionLevel, encodingMode, maskPattern, autoExpand, dotDuration, invertImage, quietZone, DynamicLinearBarcodeItem.HatchName(hatchPattern));
            AddCommand("Text", text);
            EndDefinition();
        }

        public string FunctionName { get; private set; }
    }
}

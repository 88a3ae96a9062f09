/*
 * Turns the settings of one QR code barcode into a block of script text lines held by the item.
 * The constructor copies every setting into fields, fixes the script variable name from the name
 * argument and then calls Refresh, so Lines is filled as soon as the object exists. Refresh
 * rebuilds the list from scratch. It fills four lookup tables through InitializeMaps to turn enum
 * values into script member names, then writes a header line, a Tags line, one assignment per
 * property, the hatch-pattern lines from WriteHatchPattern, an AddBarcode call and a closing line.
 * Any failure is passed to QPK with the local state and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixtador.Framework.Barcode;
using ScanMaster.Data.Shapes;

namespace A
{
    /// <summary>
    /// 
    /// </summary>
    internal class DynamicQRCodeItem : ScriptItem
    {
        #region Private Fields

        /// <summary>
        /// Refresh builds this list anew on each call, and it stays null until the constructor's
        /// Refresh assigns it. Lines hands out this same list object, so callers only see a later
        /// Refresh by reading Lines again.
        /// </summary>
        private List<ScriptLine> m_Lines = null;
        /// <summary>
        /// Script variable name that starts every property line; for example a name of QR1 and a
        /// dimension of 10 give "QR1.Dimension = 10". It is fixed in the constructor, and Refresh
        /// does not change it.
        /// </summary>
        private string m_Variable = null;
        private string m_Name = null;
        private float m_Dimension;
        private bool m_Layered;
        private int m_ForegroundIndex;
        private float m_LineWeight;
        /// <summary>
        /// Only WriteHatchPattern reads this field. It checks BarcodeHatchPatternType and, for
        /// helix and line patterns, casts the object to read its line spacing.
        /// </summary>
        private BarcodeHatchPattern m_BarcodeHatchPattern = null;
        private float m_OutlineWeight;
        private bool m_FillOutline;
        private bool m_Solidfill;
        private string m_Data;
        private float m_Width;
        private float m_Height;
        /// <summary>
        /// The four enum settings below are not written by their own names. Refresh looks each one
        /// up in a table built by InitializeMaps, so a value missing from its table makes Refresh
        /// throw KeyNotFoundException.
        /// </summary>
        private Ixtador.Framework.Barcode.QRCodeErrorCorrectionLevel m_ErrorCorrectionLevel;
        private Ixtador.Framework.Barcode.QRCodeSize m_QRCodeSize;
        private Ixtador.Framework.Barcode.QRCodeEncodingMode m_EncodingMode;
        private Ixtador.Framework.Barcode.QRCodeMaskPattern m_QRCodeMaskPattern;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dimension"></param>
        /// <param name="layered"></param>
        /// <param name="foregroundIndex"></param>
        /// <param name="lineWeight"></param>
        /// <param name="barcodeHatchPattern"></param>
        /// <param name="outlineWeight"></param>
        /// <param name="fillOutline"></param>
        /// <param name="solidfill"></param>
        /// <param name="data"></param>
        /// <param name="correctionLevel"></param>
        /// <param name="size"></param>
        /// <param name="mode"></param>
        /// <param name="mask"></param>
        internal DynamicQRCodeItem(string name, float dimension, bool layered, int foregroundIndex, float lineWeight, BarcodeHatchPattern barcodeHatchPattern
            , float outlineWeight, bool fillOutline, bool solidfill, string data, float width, float height, QRCodeErrorCorrectionLevel correctionLevel, QRCodeSize size, QRCodeEncodingMode mode, QRCodeMaskPattern mask)
        {
            this.m_Name = name;
            this.m_Dimension = dimension;
            this.m_Layered = layered;
            this.m_ForegroundIndex = foregroundIndex;
            this.m_LineWeight = lineWeight;
            this.m_BarcodeHatchPattern = barcodeHatchPattern;
            this.m_OutlineWeight = outlineWeight;
            this.m_FillOutline = fillOutline;
            this.m_Solidfill = solidfill;
            this.m_Data = data;
            this.m_Width = width;
            this.m_Height = height;
            this.m_ErrorCorrectionLevel = correctionLevel;
            this.m_QRCodeSize = size;
            this.m_EncodingMode = mode;
            this.m_QRCodeMaskPattern = mask;
            // The variable must be set before Refresh because every generated line after the
            // header starts with it. Formatting with "{0}" gives the same text as the name, and a
            // null name becomes an empty string.
            this.m_Variable = String.Format(CultureInfo.InvariantCulture, "{0}", name);
            // Generating the lines here means every constructed item already exposes a filled
            // Lines list. All the fields above must be assigned first because Refresh reads them.
            this.Refresh();
        }

        #endregion Internal Constructors

        #region Public Properties

        /// <summary>
        /// 
        /// </summary>
        public string Variable
        {
            get
            {
                // Returns the name fixed at construction. Any exception goes to QPK.A with this
                // item and is rethrown by throw;, which keeps its original stack trace.
                try
                {

                    return this.m_Variable;
                }
                catch (Exception exc)
                {
                    QPK.A(exc, this);
                    throw;
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public IList<ScriptLine> Lines
        {
            get
            {
                try
                {

                    // Returns the live list rather than a copy, so additions or removals made
                    // through it last until the next Refresh replaces the list.
                    return this.m_Lines;
                }
                catch (Exception exc)
                {
                    QPK.A(exc, this);
                    throw;
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// 
        /// </summary>
        public void Refresh()
        {
            // The tables and lines are declared outside the try so the catch can pass them to
            // QPK.D. At that point they may still be default or only half filled.
            System.Collections.Generic.Dictionary<QRCodeErrorCorrectionLevel, string> ecLevels = default;
            System.Collections.Generic.Dictionary<QRCodeMaskPattern, string> maskPatterns = default;
            System.Collections.Generic.Dictionary<QRCodeEncodingMode, string> encodingModes = default;
            System.Collections.Generic.Dictionary<QRCodeSize, string> sizeName = default;
            ScriptLine variableLine = default, lastLine = default;
            try
            {
                // Fresh tables on each call keep Dictionary.Add in InitializeMaps from meeting a
                // key twice, which would throw ArgumentException.
                ecLevels = new System.Collections.Generic.Dictionary<QRCodeErrorCorrectionLevel, string>();
                maskPatterns = new System.Collections.Generic.Dictionary<QRCodeMaskPattern, string>();
                encodingModes = new System.Collections.Generic.Dictionary<QRCodeEncodingMode, string>();
                sizeName = new System.Collections.Generic.Dictionary<QRCodeSize, string>();
                InitializeMaps(ecLevels, maskPatterns, encodingModes, sizeName);
                // The field is replaced before any line is added, so if a later step throws, Lines
                // exposes the partly built list rather than the previous one.
                this.m_Lines = new List<ScriptLine>();
                variableLine = new ScriptLine();
                // The header line is the VariableText constant, a space and the variable name. The
                // closing line at the end reuses the same constant.
                variableLine.Text = String.Format(CultureInfo.InvariantCulture, "{0} {1}", ScriptItem.VariableText, this.m_Variable);
                this.m_Lines.Add(variableLine);
                // The Tags line records the barcode-variable marker, the item name and the two
                // field names Data and BarcodeHatchPattern, each in single quotes.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "Tags('{0}', '{1}', '{2}', '{3}')", BarcodeVariableInformation.BarcodeVariable, this.m_Name, "Data", "BarcodeHatchPattern")));
                // Numbers are formatted with the invariant culture, so 12.5f is written as 12.5 on
                // any machine, never with a comma as decimal separator.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Dimension = {1}", m_Variable, this.m_Dimension)));
                // Boolean.ToString gives True or False, and lowering it writes true or false into
                // the script.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Layered = {1}", m_Variable, this.m_Layered.ToString().ToLowerInvariant())));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.ForegroundIndex = {1}", m_Variable, this.m_ForegroundIndex)));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.LineWeight = {1}", m_Variable, this.m_LineWeight)));
                // The right-hand side joins three prefixes without separators: the barcode
                // namespace text, the enum-type text and the mapped member name. The separators
                // must therefore already be inside the ScriptItem constants.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.ErrorCorrectionLevel = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.QRCodeErrorCorrectionLevelText + ecLevels[this.m_ErrorCorrectionLevel])));
                // This line follows the same pattern as the error correction line. Utf8 maps to
                // UTF8 and ECI to Eci, so the member name written comes from the table, not from
                // the enum's own name.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.EncodingMode = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.QRCodeEncodingModeText + encodingModes[this.m_EncodingMode])));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Size = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.sizeNameText + sizeName[this.m_QRCodeSize])));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.MaskPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.QRCodeMaskPatternText + maskPatterns[this.m_QRCodeMaskPattern])));
                // Hatch-pattern lines go between MaskPattern and OutlineWeight. The method appends
                // straight to m_Lines and adds zero, one or two lines depending on the pattern
                // type.
                this.WriteHatchPattern(m_BarcodeHatchPattern);
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.OutlineWeight = {1}" , m_Variable , this.m_OutlineWeight)));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.FillOutline = {1}", m_Variable, this.m_FillOutline.ToString().ToLowerInvariant())));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.SolidFill = {1}", m_Variable, this.m_Solidfill.ToString().ToLowerInvariant())));
                // Unlike DynamicTextItem's Text line, m_Data is inserted without surrounding quotes.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Text = {1}", m_Variable, this.m_Data)));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Width = {1}", m_Variable, this.m_Width)));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Height = {1}", m_Variable, this.m_Height)));
                // The AddBarcode call follows all property assignments and uses the same variable
                // name as the header.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "DocumentShapeData.BarcodeGroup.AddBarcode({0})", m_Variable)));
                lastLine = new ScriptLine();
                // The closing line is the VariableText constant followed by a space and a single
                // quote.
                lastLine.Text = String.Format(CultureInfo.InvariantCulture, "{0} '", ScriptItem.VariableText);
                this.m_Lines.Add(lastLine);
            }
            catch (Exception exc)
            {
                // Every local goes to QPK.D before the rethrow, including any still at default
                // when the failure happened; throw; keeps the original stack trace.
                QPK.D(exc, this, ecLevels, maskPatterns, encodingModes, sizeName, variableLine, lastLine);
                throw;
            }


        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="barcodeHatchPattern"></param>
        private void WriteHatchPattern(BarcodeHatchPattern barcodeHatchPattern)
        {
            // These locals are declared before the try so the catch can pass them to QPK.E even if
            // the failure came before they were set.
            LineBarcodeHatchPattern lineBarcodeHatchPattern = default;
            BarcodeHatchPatternType hatchType = default;
            try
            {
                // A null pattern throws NullReferenceException here, which goes to QPK.E and is
                // rethrown.
                hatchType = barcodeHatchPattern.BarcodeHatchPatternType;
                switch (hatchType)
                {
                    // Any other pattern type returns without writing a HatchPattern or LineSpace
                    // line.
                    default:
                        return;
                    // Perimeter writes only the HatchPattern line, with no LineSpace line after
                    // it.
                    case BarcodeHatchPatternType.Perimeter:
                        this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HatchPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.PerimieterText)));
                        return;
                    case BarcodeHatchPatternType.Helix:
                        this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HatchPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.HelixText)));
                        // The as cast yields null if the object is not a HelixBarcodeHatchPattern,
                        // and reading LineSpace would then throw. The code relies on the type
                        // property matching the runtime class.
                        this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.LineSpace  = {1}", m_Variable, (barcodeHatchPattern as HelixBarcodeHatchPattern).LineSpace)));
                        return;
                    case BarcodeHatchPatternType.Line:
                        lineBarcodeHatchPattern = barcodeHatchPattern as LineBarcodeHatchPattern;
                        // Vertical and Serpentine together choose one of four constants: vertical
                        // serpentine, vertical, horizontal serpentine or horizontal. For example,
                        // Vertical false and Serpentine true gives the horizontal serpentine text.
                        if (lineBarcodeHatchPattern.Vertical)
                        {
                            if (lineBarcodeHatchPattern.Serpentine)
                            {
                                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HatchPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.VerticalLineSerpentineText)));
                            }
                            else
                            {
                                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HatchPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.VerticalLineText)));
                            }
                        }
                        else
                        {
                            if (lineBarcodeHatchPattern.Serpentine)
                            {
                                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HatchPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.HorizonalLineSerpentineText)));
                            }
                            else
                            {
                                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HatchPattern = {1}", m_Variable, ScriptItem.UsingIxtadorFrameworkBarcodeText + ScriptItem.HorizonalLineText)));
                            }
                        }
                        // The line spacing is written once, after whichever of the four
                        // HatchPattern lines was chosen.
                        this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.LineSpace  = {1}", m_Variable, lineBarcodeHatchPattern.LineSpace)));
                        return;
                }
            }
            catch (Exception exc)
            {
                QPK.E(exc, this, barcodeHatchPattern, lineBarcodeHatchPattern, hatchType);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ecLevels"></param>
        /// <param name="maskPatterns"></param>
        /// <param name="encodingModes"></param>
        /// <param name="sizeName"></param>
        private static void InitializeMaps(Dictionary<QRCodeErrorCorrectionLevel, string> ecLevels, Dictionary<QRCodeMaskPattern, string> maskPatterns, Dictionary<QRCodeEncodingMode, string> encodingModes, Dictionary<QRCodeSize, string> sizeName)
        {
            // Fills tables that the caller supplies empty, mapping each enum value to the member
            // name written after the type text in the script. Each key is added once, and a table
            // that already held a key would make Add throw.
            try
            {

                // Error correction levels are written as full words: H becomes High, L Low, M
                // Medium and Q Quality.
                ecLevels.Add(QRCodeErrorCorrectionLevel.H, "High");
                ecLevels.Add(QRCodeErrorCorrectionLevel.L, "Low");
                ecLevels.Add(QRCodeErrorCorrectionLevel.M, "Medium");
                ecLevels.Add(QRCodeErrorCorrectionLevel.Q, "Quality");
                // Mask patterns 0 through 15 are listed. Any other mask value fails the
                // lookup in Refresh.
                maskPatterns.Add(QRCodeMaskPattern.Pattern0, "Pattern0");
                maskPatterns.Add(QRCodeMaskPattern.Pattern1, "Pattern1");
                maskPatterns.Add(QRCodeMaskPattern.Pattern10, "Pattern10");
                maskPatterns.Add(QRCodeMaskPattern.Pattern11, "Pattern11");
                maskPatterns.Add(QRCodeMaskPattern.Pattern12, "Pattern12");
                maskPatterns.Add(QRCodeMaskPattern.Pattern13, "Pattern13");
                maskPatterns.Add(QRCodeMaskPattern.Pattern14, "Pattern14");
                maskPatterns.Add(QRCodeMaskPattern.Pattern15, "Pattern15");
                maskPatterns.Add(QRCodeMaskPattern.Pattern2, "Pattern2");
                maskPatterns.Add(QRCodeMaskPattern.Pattern3, "Pattern3");
                maskPatterns.Add(QRCodeMaskPattern.Pattern4, "Pattern4");
                maskPatterns.Add(QRCodeMaskPattern.Pattern5, "Pattern5");
                maskPatterns.Add(QRCodeMaskPattern.Pattern6, "Pattern6");
                maskPatterns.Add(QRCodeMaskPattern.Pattern7, "Pattern7");
                maskPatterns.Add(QRCodeMaskPattern.Pattern8, "Pattern8");
                maskPatterns.Add(QRCodeMaskPattern.Pattern9, "Pattern9");
                // The encoding modes Alphanumeric, ECI, Kanji, Numeric and Utf8 are mapped, and
                // any other mode value makes the lookup in Refresh fail.
                encodingModes.Add(QRCodeEncodingMode.Alphanumeric, "Alphanumeric");
                encodingModes.Add(QRCodeEncodingMode.ECI, "Eci");
                encodingModes.Add(QRCodeEncodingMode.Kanji, "Kanji");
                encodingModes.Add(QRCodeEncodingMode.Numeric, "Numeric");
                encodingModes.Add(QRCodeEncodingMode.Utf8, "UTF8");
                // Sizes cover Auto and QR1 through QR40, each written as the enum member's own
                // name.
                sizeName.Add(QRCodeSize.Auto, "Auto");
                sizeName.Add(QRCodeSize.QR1, "QR1");
                sizeName.Add(QRCodeSize.QR2, "QR2");
                sizeName.Add(QRCodeSize.QR3, "QR3");
                sizeName.Add(QRCodeSize.QR4, "QR4");
                sizeName.Add(QRCodeSize.QR5, "QR5");
                sizeName.Add(QRCodeSize.QR6, "QR6");
                sizeName.Add(QRCodeSize.QR7, "QR7");
                sizeName.Add(QRCodeSize.QR8, "QR8");
                sizeName.Add(QRCodeSize.QR9, "QR9");
                sizeName.Add(QRCodeSize.QR10, "QR10");
                sizeName.Add(QRCodeSize.QR11, "QR11");
                sizeName.Add(QRCodeSize.QR12, "QR12");
                sizeName.Add(QRCodeSize.QR13, "QR13");
                sizeName.Add(QRCodeSize.QR14, "QR14");
                sizeName.Add(QRCodeSize.QR15, "QR15");
                sizeName.Add(QRCodeSize.QR16, "QR16");
                sizeName.Add(QRCodeSize.QR17, "QR17");
                sizeName.Add(QRCodeSize.QR18, "QR18");
                sizeName.Add(QRCodeSize.QR19, "QR19");
                sizeName.Add(QRCodeSize.QR20, "QR20");
                sizeName.Add(QRCodeSize.QR21, "QR21");
                sizeName.Add(QRCodeSize.QR22, "QR22");
                sizeName.Add(QRCodeSize.QR23, "QR23");
                sizeName.Add(QRCodeSize.QR24, "QR24");
                sizeName.Add(QRCodeSize.QR25, "QR25");
                sizeName.Add(QRCodeSize.QR26, "QR26");
                sizeName.Add(QRCodeSize.QR27, "QR27");
                sizeName.Add(QRCodeSize.QR28, "QR28");
                sizeName.Add(QRCodeSize.QR29, "QR29");
                sizeName.Add(QRCodeSize.QR30, "QR30");
                sizeName.Add(QRCodeSize.QR31, "QR31");
                sizeName.Add(QRCodeSize.QR32, "QR32");
                sizeName.Add(QRCodeSize.QR33, "QR33");
                sizeName.Add(QRCodeSize.QR34, "QR34");
                sizeName.Add(QRCodeSize.QR35, "QR35");
                sizeName.Add(QRCodeSize.QR36, "QR36");
                sizeName.Add(QRCodeSize.QR37, "QR37");
                sizeName.Add(QRCodeSize.QR38, "QR38");
                sizeName.Add(QRCodeSize.QR39, "QR39");
                sizeName.Add(QRCodeSize.QR40, "QR40");

            }
            catch (Exception exc)
            {
                // The tables are passed on in whatever partial state they reached, then the
                // exception is rethrown.
                QPK.E(exc, ecLevels, maskPatterns, encodingModes, sizeName);
                throw;
            }
        }

        #endregion Private Methods
    }
}

/*
 * Builds the barcode dialog's table of barcode families and their named variants, creates a hatch
 * pattern from the dialog's hatch settings, and renders a preview bitmap of the current barcode.
 * CreatePreviewBitmap sizes a bitmap from PreviewWidth and PreviewHeight and asks the settings for
 * barcode data. With nothing to show it writes a "preview not available" caption; otherwise it
 * hands the bitmap to DrawPreview. DrawPreview turns BarcodeUtil's flat coordinate lists into
 * point arrays, fits one transform over their bounds with FitPreviewMatrix, and draws outlines and
 * fills in the order the settings' MarkingOrder selects. On failure each method passes its
 * arguments or locals to QPK and rethrows the original exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Util;

namespace A
{
    partial class BarcodeDialogVM : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// Returns a new dictionary that maps each concrete BarcodeType in one base family to its
        /// display string from MJJ. For example, Code128 yields four entries (Code128, Code128A,
        /// Code128B and Code128C), while most families yield a single entry. A base type without a
        /// case gets null rather than an empty dictionary, so callers must check for null before
        /// enumerating the result.
        /// </summary>
        private static Dictionary<BarcodeType, string> GetBarcodeTypeNames(BarcodeBaseType baseType)
        {
            try
            {
                switch (baseType)
                {
                    case BarcodeBaseType.Codabar:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Codabar,MJJ.BarcodeType_Codabar }
                    };
                    case BarcodeBaseType.SemiT195:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.SemiT195,MJJ.BarcodeType_SemiT195 }
                    };
                    case BarcodeBaseType.Code11:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Code11,MJJ.BarcodeType_Code11 }
                    };
                
                    case BarcodeBaseType.Code128:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Code128,MJJ.BarcodeType_Code128 }
                    , { BarcodeType.Code128A,MJJ.BarcodeType_Code128A }
                    , { BarcodeType.Code128B,MJJ.BarcodeType_Code128B }
                    , { BarcodeType.Code128C,MJJ.BarcodeType_Code128C }
                    };
                    // The Code2of5IATA family holds one entry, keyed by
                    // BarcodeType.Code2Of5Interleaved. A lookup under this family must use that
                    // key.
                    case BarcodeBaseType.Code2of5IATA:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Code2Of5Interleaved,MJJ.BarcodeType_Code2of5 }
                    };
                    case BarcodeBaseType.Code39:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Code39,MJJ.BarcodeType_Code39 }
                    };
                    case BarcodeBaseType.Code93:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Code93,MJJ.BarcodeType_Code93 }
                    , { BarcodeType.Code93FullAscii,MJJ.BarcodeType_Code93FullASCII }
                    };
                    case BarcodeBaseType.DataMatrix:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.DataMatrix,MJJ.BarcodeType_DataMatrix }
                    };
                    // The EAN13 family also holds the Ean8 variants, so the EAN-8 types are found
                    // here and not under a family of their own.
                    case BarcodeBaseType.EAN13:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Ean13,MJJ.BarcodeType_EAN13 }
                    , { BarcodeType.Ean13P2,MJJ.BarcodeType_EAN13P2 }
                    , { BarcodeType.Ean13P5,MJJ.BarcodeType_EAN13P5 }
                    , { BarcodeType.Ean8,MJJ.BarcodeType_EAN8 }
                    , { BarcodeType.Ean8P2,MJJ.BarcodeType_EAN8P2 }
                    , { BarcodeType.Ean8P5,MJJ.BarcodeType_EAN8P5 }
                    };
                    case BarcodeBaseType.MSI:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Msi,MJJ.BarcodeType_MSI }
                    };
                    case BarcodeBaseType.QRCode:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.QRCode,MJJ.BarcodeType_QRCode }
                    };
                    case BarcodeBaseType.MicroQRCode:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.MicroQRCode,MJJ.BarcodeType_MicroQRCode }
                    };
                    case BarcodeBaseType.PDF417:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.PDF417,MJJ.BarcodeType_PDF417 }
                    };
                    case BarcodeBaseType.MacroPDF417:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.MacroPDF417,MJJ.BarcodeType_MacroPDF417 }
                    };
                    // UPCA and UPCE each list a plain variant plus P2 and P5 variants, three
                    // entries per family.
                    case BarcodeBaseType.UPCA:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Upca,MJJ.BarcodeType_UPCA }
                    , { BarcodeType.UpcaP2,MJJ.BarcodeType_UPCAP2 }
                    , { BarcodeType.UpcaP5,MJJ.BarcodeType_UPCAP5 }
                    };
                    case BarcodeBaseType.UPCE:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.Upce,MJJ.BarcodeType_UPCE }
                    , { BarcodeType.UpceP2,MJJ.BarcodeType_UPCEP2 }
                    , { BarcodeType.UpceP5,MJJ.BarcodeType_UPCEP5 }
                    };
                    case BarcodeBaseType.SemiT70516:
                        return new Dictionary<BarcodeType, string>
                    {
                         { BarcodeType.SEMI_T7_0516,MJJ.BarcodeType_SEMI_T7_0516 }
                    };
                    // Every base type that InitializeBarcodeTypes registers has a case above, so
                    // the table it builds holds no null values. A family added there without a
                    // case here would be stored with a null value.
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // QPK.A receives the argument for context, and the bare throw rethrows the
                // exception with its original stack trace.
                QPK.A(ex, baseType);
                throw;
            }
        }
        /// <summary>
        /// Rebuilds m_barcodeTypeDetails from scratch with one entry per base family, 17 in all,
        /// each holding the variant-to-name dictionary from GetBarcodeTypeNames. A second call
        /// replaces the earlier table rather than merging into it.
        /// </summary>
        private void InitializeBarcodeTypes()
        {
            try
            {
                // A fresh dictionary on each call keeps the Add calls below from throwing on
                // duplicate keys if this method runs more than once.
                m_barcodeTypeDetails = new Dictionary<BarcodeBaseType, Dictionary<BarcodeType, string>>();
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.Codabar, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.Codabar));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.SemiT195, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.SemiT195));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.Code11, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.Code11));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.Code128, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.Code128));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.Code2of5IATA, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.Code2of5IATA));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.Code39, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.Code39));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.Code93, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.Code93));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.DataMatrix, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.DataMatrix));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.EAN13, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.EAN13));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.MSI, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.MSI));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.QRCode, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.QRCode));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.MicroQRCode, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.MicroQRCode));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.PDF417, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.PDF417));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.MacroPDF417, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.MacroPDF417));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.UPCA, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.UPCA));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.UPCE, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.UPCE));
                m_barcodeTypeDetails.Add(Ixtador.Framework.Barcode.BarcodeBaseType.SemiT70516, GetBarcodeTypeNames(Ixtador.Framework.Barcode.BarcodeBaseType.SemiT70516));
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Chooses the hatch pattern class from HatchStyle and passes it only the dialog properties
        /// that style uses. Dot takes none, Helix takes the line spacing, Line takes spacing plus
        /// three flags, Circle takes the radius, and DotCircle takes the radius and the dot count.
        /// Any other style returns null, so callers must allow for having no pattern.
        /// </summary>
        private BarcodeHatchPattern CreateHatchPattern()
        {
            // Declared outside the try so that the catch block can report which style was being
            // built.
            BarcodeHatchPatternType hatchStyle = default;
            try
            {
                hatchStyle = HatchStyle;
                switch (hatchStyle)
                {
                    case BarcodeHatchPatternType.Dot:
                        return new DotBarcodeHatchPattern();
                    
                    case BarcodeHatchPatternType.Helix:
                        return new HelixBarcodeHatchPattern(HatchLineSpace);
                    
                    case BarcodeHatchPatternType.Line:
                        // The flags choose vertical lines, serpentine travel and cell merging, in
                        // the argument order the LineBarcodeHatchPattern constructor takes.
                        return new LineBarcodeHatchPattern(HatchLineSpace, IsHatchLineVertical, IsHatchLineSerpentine, IsHatchLineMergeCells);
                    
                    case BarcodeHatchPatternType.Circle:
                        return new CircleBarcodeHatchPattern(HatchCircleRadius);
                    
                    case BarcodeHatchPatternType.DotCircle:
                        return new DotCircleBarcodeHatchPattern(HatchCircleRadius, DotsPerCircle);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, hatchStyle);
                throw;
            }
        }
        /// <summary>
        /// Returns a new bitmap that the caller owns and must dispose. It is one pixel wider and
        /// two pixels taller than the preview area, with fractions dropped by the casts. For
        /// example, PreviewWidth 200.7 and PreviewHeight 100 give 201 by 102 pixels. dataCount is
        /// filled by GetBarcodeData and is read here only for the error report.
        /// </summary>
        private Bitmap CreatePreviewBitmap(BarcodeSettings settings)
        {
            Int32 height = default(Int32);
            Bitmap bitmap = default(Bitmap);
            Int32 dataCount = default(Int32);
            BarcodeData data = default(BarcodeData);
            Font font = default;
            Brush brush = default;
            object settingsObject = default;
            Single offsetX = default, offsetY = default;
            try
            {
                Int32 width = (Int32)PreviewWidth + 1;
                height = (Int32)PreviewHeight + 2;
                bitmap = new Bitmap(width, height);
                data = settings.GetBarcodeData(out dataCount);
                // The caption path runs when there is no data, when the data has neither filled
                // points nor outline points, or when Text is empty. An empty Text shows the
                // caption even if the settings produced geometry.
                if (data == null || (data.FilledData.Length == 0 && (data.OutlineData == null || data.OutlineData.Length == 0)) || string.IsNullOrEmpty(Text))
                {
                    // The font is released in the finally below. The brush and graphics are
                    // disposed inline before the bitmap is returned.
                    font = new Font("Calibri", 10f, global::System.Drawing.FontStyle.Underline);
                    try
                    {
                        brush = new SolidBrush(Color.FromArgb(0, 0, 0));
                        Graphics graphics = Graphics.FromImage(bitmap);
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        // The caption starts 2 pixels from the left, with its top 5 pixels above
                        // the vertical middle. For a PreviewHeight of 100 that is y = 45.
                        // GenericTypographic drops the default padding, so these coordinates place
                        // the text itself.
                        graphics.DrawString(MJJ.DynamicUIData_FormBarcode_PreviewNotAvailableLable, font, brush, 2f, PreviewHeight / 2f - 5f, System.Drawing.StringFormat.GenericTypographic);
                        brush.Dispose();
                        graphics.Dispose();
                        return bitmap;
                    }
                    finally
                    {
                        if (font != null)
                        {
                            ((IDisposable)font).Dispose();
                        }
                    }
                }
                // The offsets are reset to zero right before DrawPreview receives them.
                // settingsObject only feeds the error report.
                settingsObject = settings;
                offsetX = default(Single);
                offsetY = default(Single);
                DrawPreview(bitmap, offsetX, offsetY, data, settings);
                return bitmap;
            }
            catch (Exception ex)
            {
                // Slot order for the report is this, then the argument, then the locals in
                // declaration order.
                object[] state = new object[11];
                state[0] = this;
                state[1] = settings;
                state[2] = height;
                state[3] = bitmap;
                state[4] = dataCount;
                state[5] = data;
                state[6] = font;
                state[7] = brush;
                state[8] = settingsObject;
                state[9] = offsetX;
                state[10] = offsetY;
                QPK.A(ex, state);
                throw;
            }
        }
        /// <summary>
        /// Draws the barcode into the bitmap along one of three paths. Linear settings with a data
        /// holder draw bars and human-readable text under a single fitted transform. Other settings
        /// with outline data fit the transform to the bar outline and follow MarkingOrder. All
        /// remaining cases fit to and fill only the bar modules. Linear settings whose
        /// LinearBarcodeDataHolder is null draw nothing. The bitmap keeps whatever is drawn into
        /// it, and the graphics, pen and matrix are created here and disposed at the end of the
        /// success path.
        /// </summary>
        private void DrawPreview(Bitmap bitmap, Single offsetX, Single offsetY, BarcodeData data, BarcodeSettings settings)
        {
            Graphics graphics = default(Graphics);
            Pen pen = default(Pen);
            System.Drawing.Drawing2D.Matrix matrix = default(System.Drawing.Drawing2D.Matrix);
            List<PointF> barFilledPoints = default(List<PointF>);
            IList<Single> barFilledData = default(IList<Single>);
            PointF[] barFilledArray = default(PointF[]);
            List<PointF> barOutlinePoints = default(List<PointF>);
            IList<Single> barOutlineData = default(IList<Single>);
            PointF[] barOutlineArray = default(PointF[]);
            Boolean adjustTransform = default(Boolean);
            LinearBarcodeSettings linearSettings = default(LinearBarcodeSettings);
            Int32 barFilledIndex = default(Int32);
            Int32 barOutlineIndex = default(Int32);
            MarkingOrder textMarkingOrder = default(MarkingOrder);
            PointF[] textOutlineArray = default(PointF[]);
            IList<Single> textOutlineData = default(IList<Single>);
            IList<Single> textFilledData = default(IList<Single>);
            List<PointF> boundsPoints = default(List<PointF>);
            MarkingOrder barcodeMarkingOrder = default(MarkingOrder);
            List<PointF> textOutlinePoints = default(List<PointF>);
            List<PointF> textFilledPoints = default(List<PointF>);
            PointF[] textFilledArray = default(PointF[]);
            Int32 boundsOutlineIndex = default(Int32);
            IList<Single> fallbackFilledData = default(IList<Single>);
            Int32 fallbackFilledIndex = default(Int32);
            Int32 boundsTextIndex = default(Int32);
            Int32 textOutlineIndex = default(Int32);
            Int32 textFilledIndex = default(Int32);
            List<PointF> filledBoundsPoints = default(List<PointF>);
            List<PointF> filledTextPoints = default(List<PointF>);
            PointF[] filledTextArray = default(PointF[]);
            Int32 filledBoundsIndex = default(Int32);
            Int32 filledBoundsTextIndex = default(Int32);
            Int32 filledTextIndex = default(Int32);
            MarkingOrder outlineMarkingOrder = default(MarkingOrder);
            try
            {
                graphics = Graphics.FromImage(bitmap);
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                pen = new Pen(Color.FromArgb(0, 0, 0), 1f);
                matrix = new System.Drawing.Drawing2D.Matrix();
                barFilledPoints = new List<PointF>();
                // BarcodeUtil returns coordinates as a flat list of x,y pairs, which the loop
                // reads two at a time. For example, [0,0, 1,0, 1,5] becomes (0,0), (1,0) and
                // (1,5). The list must have an even count, because each step reads index i+1.
                barFilledData = BarcodeUtil.GetBarlineFilledData(data, settings);
                for (barFilledIndex = 0; barFilledIndex < barFilledData.Count; barFilledIndex += 2)
                {
                    barFilledPoints.Add(new PointF(barFilledData[barFilledIndex], barFilledData[barFilledIndex + 1]));
                }

                // The points are copied into an array because Matrix.TransformPoints rewrites an
                // array in place. barFilledPoints stays in source coordinates, which the fill-only
                // path later uses as the bounds for fitting.
                barFilledArray = new PointF[barFilledPoints.Count];
                barFilledPoints.CopyTo(barFilledArray);
                barOutlinePoints = new List<PointF>();
                // Outline data is unpacked the same way as the fill data, so the outline list and
                // array follow the same x,y pair layout.
                barOutlineData = BarcodeUtil.GetBarlineOutlineData(data, settings);
                barOutlineIndex = 0;
                while (barOutlineIndex < barOutlineData.Count)
                {
                    barOutlinePoints.Add(new PointF(barOutlineData[barOutlineIndex], barOutlineData[barOutlineIndex + 1]));
                    barOutlineIndex += 2;
                }

                barOutlineArray = new PointF[barOutlinePoints.Count];
                barOutlinePoints.CopyTo(barOutlineArray);
                // Only Code2Of5Interleaved, Code128 and Code128A set this flag; FitPreviewMatrix receives it
                // when it fits the matrix.
                adjustTransform = settings.BarcodeType == BarcodeType.Code2Of5Interleaved || settings.BarcodeType == BarcodeType.Code128 || settings.BarcodeType == BarcodeType.Code128A;
                linearSettings = (settings as LinearBarcodeSettings);
                if (linearSettings != null)
                {
                    if (linearSettings.LinearBarcodeDataHolder != null)
                    {
                        // The text has its own marking order, which is read from
                        // HumanReadableTextData and cast to MarkingOrder. It is applied separately
                        // from the bars' order below.
                        textMarkingOrder = (MarkingOrder)linearSettings.HumanReadableTextData.HumanReadableTextMarkingOrder;
                        textOutlineArray = null;
                        textOutlineData = BarcodeUtil.GetTextOutlineData(data, settings);
                        textFilledData = BarcodeUtil.GetTextFilledData(data, settings);
                        // When the bars or the text have outlines, the bounds come from outline
                        // geometry, with the bars' fill used in place of a missing bar outline,
                        // plus the text outline. When neither has outlines, the else branch fits
                        // to the filled geometry of both.
                        if (barOutlineData.Count > 0 || textOutlineData.Count > 0)
                        {
                            boundsPoints = new List<PointF>();
                            if (barOutlineData.Count > 0)
                            {
                                for (boundsOutlineIndex = 0; boundsOutlineIndex < barOutlineData.Count; boundsOutlineIndex += 2)
                                {
                                    boundsPoints.Add(new PointF(barOutlineData[boundsOutlineIndex], barOutlineData[boundsOutlineIndex + 1]));
                                }
                            }
                            else
                            {
                                // In this case the bars have no outline but the text does. The bar
                                // fill is read again so that the bounds still cover the bars.
                                fallbackFilledData = BarcodeUtil.GetBarlineFilledData(data, settings);
                                for (fallbackFilledIndex = 0; fallbackFilledIndex < fallbackFilledData.Count; fallbackFilledIndex += 2)
                                {
                                    boundsPoints.Add(new PointF(fallbackFilledData[fallbackFilledIndex], fallbackFilledData[fallbackFilledIndex + 1]));
                                }
                            }
                            for (boundsTextIndex = 0; boundsTextIndex < textOutlineData.Count; boundsTextIndex += 2)
                            {
                                boundsPoints.Add(new PointF(textOutlineData[boundsTextIndex], textOutlineData[boundsTextIndex + 1]));
                            }

                            // One matrix is fitted over the bars and the text together and applied
                            // to every array afterwards, so the text stays in place relative to
                            // the bars in the preview.
                            FitPreviewMatrix(boundsPoints, adjustTransform, matrix);
                            // Empty arrays are skipped, so a barcode with only fill or only
                            // outline transforms just what it has.
                            if (barOutlineArray.Length != 0)
                            {
                                matrix.TransformPoints(barOutlineArray);
                            }

                            if (barFilledArray.Length != 0)
                            {
                                matrix.TransformPoints(barFilledArray);
                            }

                            // The bars' order picks outline then fill, fill then outline, outline
                            // only, or fill only. Any other MarkingOrder value draws no bars at
                            // all.
                            barcodeMarkingOrder = settings.MarkingOrder;
                            if (barcodeMarkingOrder == MarkingOrder.OutlineBeforeHatch)
                            {
                                DrawSegments(barOutlineArray, pen, graphics);
                                // Bar modules are filled with the data's CellRadius and
                                // FilledDataType, so module shape follows the barcode data.
                                FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                            }
                            else if (barcodeMarkingOrder == MarkingOrder.HatchBeforeOutline)
                            {
                                FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                                DrawSegments(barOutlineArray, pen, graphics);
                            }
                            else if (barcodeMarkingOrder == MarkingOrder.OutlineOnly)
                            {
                                DrawSegments(barOutlineArray, pen, graphics);
                            }
                            else if (barcodeMarkingOrder == MarkingOrder.HatchOnly)
                            {
                                FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                            }

                            // The text outline is unpacked from the same list that fed the bounds,
                            // and it is transformed with the already fitted matrix.
                            textOutlinePoints = new List<PointF>();
                            for (textOutlineIndex = 0; textOutlineIndex < textOutlineData.Count; textOutlineIndex += 2)
                            {
                                textOutlinePoints.Add(new PointF(textOutlineData[textOutlineIndex], textOutlineData[textOutlineIndex + 1]));
                            }

                            textOutlineArray = new PointF[textOutlinePoints.Count];
                            textOutlinePoints.CopyTo(textOutlineArray);
                            if (textOutlineArray.Length != 0)
                            {
                                matrix.TransformPoints(textOutlineArray);
                            }

                            textFilledPoints = new List<PointF>();
                            for (textFilledIndex = 0; textFilledIndex < textFilledData.Count; textFilledIndex += 2)
                            {
                                textFilledPoints.Add(new PointF(textFilledData[textFilledIndex], textFilledData[textFilledIndex + 1]));
                            }

                            textFilledArray = new PointF[textFilledPoints.Count];
                            textFilledPoints.CopyTo(textFilledArray);
                            if (textFilledArray.Length != 0)
                            {
                                matrix.TransformPoints(textFilledArray);
                            }

                            // The text follows the same three named orders as the bars, but any
                            // other value falls to the else branch and fills the text. Text fills
                            // always pass the default BarcodeFilledDataType rather than the data's
                            // type, while still using the data's CellRadius.
                            if (textMarkingOrder == MarkingOrder.OutlineBeforeHatch)
                            {
                                DrawSegments(textOutlineArray, pen, graphics);
                                FillModules(textFilledArray, data.CellRadius, default(BarcodeFilledDataType), pen, graphics);
                            }
                            else if (textMarkingOrder == MarkingOrder.HatchBeforeOutline)
                            {
                                FillModules(textFilledArray, data.CellRadius, default(BarcodeFilledDataType), pen, graphics);
                                DrawSegments(textOutlineArray, pen, graphics);
                            }
                            else if (textMarkingOrder == MarkingOrder.OutlineOnly)
                            {
                                DrawSegments(textOutlineArray, pen, graphics);
                            }
                            else
                            {
                                FillModules(textFilledArray, data.CellRadius, default(BarcodeFilledDataType), pen, graphics);
                            }
                        }
                        else
                        {
                            // With no outline geometry anywhere, the bounds cover the bar fill and
                            // the text fill. Both are then filled, bars first, and the marking
                            // orders are not consulted.
                            filledBoundsPoints = new List<PointF>();
                            for (filledBoundsIndex = 0; filledBoundsIndex < barFilledData.Count; filledBoundsIndex += 2)
                            {
                                filledBoundsPoints.Add(new PointF(barFilledData[filledBoundsIndex], barFilledData[filledBoundsIndex + 1]));
                            }

                            for (filledBoundsTextIndex = 0; filledBoundsTextIndex < textFilledData.Count; filledBoundsTextIndex += 2)
                            {
                                filledBoundsPoints.Add(new PointF(textFilledData[filledBoundsTextIndex], textFilledData[filledBoundsTextIndex + 1]));
                            }

                            FitPreviewMatrix(filledBoundsPoints, adjustTransform, matrix);
                            if (barFilledArray.Length != 0)
                            {
                                matrix.TransformPoints(barFilledArray);
                            }

                            filledTextPoints = new List<PointF>();
                            for (filledTextIndex = 0; filledTextIndex < textFilledData.Count; filledTextIndex += 2)
                            {
                                filledTextPoints.Add(new PointF(textFilledData[filledTextIndex], textFilledData[filledTextIndex + 1]));
                            }

                            filledTextArray = new PointF[filledTextPoints.Count];
                            filledTextPoints.CopyTo(filledTextArray);
                            if (filledTextArray.Length != 0)
                            {
                                matrix.TransformPoints(filledTextArray);
                            }

                            // The bars are filled before the text, so where the two overlap the
                            // text is drawn on top.
                            FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                            FillModules(filledTextArray, data.CellRadius, default(BarcodeFilledDataType), pen, graphics);
                        }
                    }
                }
                else if (data.OutlineData != null && data.OutlineData.Length != 0)
                {
                    FitPreviewMatrix(barOutlinePoints, adjustTransform, matrix);
                    if (barOutlineArray.Length != 0)
                    {
                        matrix.TransformPoints(barOutlineArray);
                    }

                    if (barFilledArray.Length != 0)
                    {
                        matrix.TransformPoints(barFilledArray);
                    }

                    // Same four-way choice as the linear bars. A MarkingOrder outside those four
                    // draws nothing.
                    outlineMarkingOrder = settings.MarkingOrder;
                    if (outlineMarkingOrder == MarkingOrder.OutlineBeforeHatch)
                    {
                        DrawSegments(barOutlineArray, pen, graphics);
                        FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                    }
                    else if (outlineMarkingOrder == MarkingOrder.HatchBeforeOutline)
                    {
                        FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                        DrawSegments(barOutlineArray, pen, graphics);
                    }
                    else if (outlineMarkingOrder == MarkingOrder.OutlineOnly)
                    {
                        DrawSegments(barOutlineArray, pen, graphics);
                    }
                    else if (outlineMarkingOrder == MarkingOrder.HatchOnly)
                    {
                        FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                    }
                }
                else
                {
                    // In the fill-only case the matrix is fitted to the untransformed fill points,
                    // and the modules are filled regardless of MarkingOrder.
                    FitPreviewMatrix(barFilledPoints, adjustTransform, matrix);
                    if (barFilledArray.Length != 0)
                    {
                        matrix.TransformPoints(barFilledArray);
                    }

                    FillModules(barFilledArray, data.CellRadius, data.FilledDataType, pen, graphics);
                }
                // The drawing resources are released once drawing is complete. The bitmap itself
                // stays with the caller.
                matrix.Dispose();
                pen.Dispose();
                graphics.Dispose();
            }
            catch (Exception ex)
            {
                // The report holds the arguments and every local in declaration order, 41 slots in
                // all, so it shows how far drawing got before the failure.
                object[] state = new object[41];
                state[0] = this;
                state[1] = bitmap;
                state[2] = offsetX;
                state[3] = offsetY;
                state[4] = data;
                state[5] = settings;
                state[6] = graphics;
                state[7] = pen;
                state[8] = matrix;
                state[9] = barFilledPoints;
                state[10] = barFilledData;
                state[11] = barFilledArray;
                state[12] = barOutlinePoints;
                state[13] = barOutlineData;
                state[14] = barOutlineArray;
                state[15] = adjustTransform;
                state[16] = linearSettings;
                state[17] = barFilledIndex;
                state[18] = barOutlineIndex;
                state[19] = textMarkingOrder;
                state[20] = textOutlineArray;
                state[21] = textOutlineData;
                state[22] = textFilledData;
                state[23] = boundsPoints;
                state[24] = barcodeMarkingOrder;
                state[25] = textOutlinePoints;
                state[26] = textFilledPoints;
                state[27] = textFilledArray;
                state[28] = boundsOutlineIndex;
                state[29] = fallbackFilledData;
                state[30] = fallbackFilledIndex;
                state[31] = boundsTextIndex;
                state[32] = textOutlineIndex;
                state[33] = textFilledIndex;
                state[34] = filledBoundsPoints;
                state[35] = filledTextPoints;
                state[36] = filledTextArray;
                state[37] = filledBoundsIndex;
                state[38] = filledBoundsTextIndex;
                state[39] = filledTextIndex;
                state[40] = outlineMarkingOrder;
                QPK.A(ex, state);
                throw;
            }
        }
    }
}

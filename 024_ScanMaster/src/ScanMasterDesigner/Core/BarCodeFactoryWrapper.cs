/*
 * Turns barcode designs from the designer's output objects (linear 1D, Data Matrix, QR and Micro
 * QR) into Ixtador barcode shapes. Each public CreateIxtadorShape overload creates a barcode shape
 * through ShapeFactory and fills its BarcodeSettings from the output object's Type string. It
 * places the shape at the output's X/Y with its angle and flips, then either wraps it in a
 * rectangular array or returns it alone. Settings are built in two passes: a per-type block, then
 * shared text, height, quiet-zone, marking-order and hatch-pattern values. Laser parameters are
 * merged from project defaults and the output's layer properties and stored on the returned
 * shape's property extender.
 */
using System;
using System.Collections.Generic;
using ScanMaster.Data.Project;
using ScanMaster.Data.Laser;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using BarcodeHatchPattern = Ixtador.Framework.Barcode.BarcodeHatchPattern;

namespace ScanMasterDesigner.Core
{
    /// <summary>
    /// Holds no fields, so every method works only on its arguments and the shapes it creates, and
    /// one instance can serve any number of calls.
    /// </summary>
    internal class BarCodeFactoryWrapper
    {
        #region Constructors

        public BarCodeFactoryWrapper() { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Creates the ixtador shape.
        /// </summary>
        /// <param name="outputObject">The 1D output object.</param>
        /// <param name="scanRuntime">The scan runtime.</param>
        public IList<IxtadorShape> CreateIxtadorShape(Design.Controls.The1DControls.The1DOutput outputObject, IScanRuntime scanRuntime)
        {
            // Builds a linear barcode. Unlike the 2D overloads it does not call
            // SetBarCodeProperty, so no dot-duration property is attached, and it passes the link
            // array flag where they pass the rebar flag. When no exception is thrown, the returned
            // list holds exactly one shape: the array when RowCount or ColumnCount exceeds one,
            // otherwise the barcode itself.
            IList<IxtadorShape> barCodeCollection = null;
            IxtadorBarcode barcode = null;
            BarcodeSettings barcodeSettings = null;
            float x, y, z;
            LayerProperties laserProperties = null;
            HatchPattern boundaryPattern = null;
            IxtadorRectangularArray rectangularArray = null;

            try
            {
                barCodeCollection = new List<IxtadorShape>();

                // The factory returns a general shape; the cast relies on BarcodeShape producing
                // an IxtadorBarcode.
                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.BarcodeShape);
                // GetBarCodeProperty picks the settings class from the output's Type string; for a
                // linear type this is LinearBarcodeSettings, which the single-shape branch below
                // casts back to.
                barcodeSettings = GetBarCodeProperty(outputObject);
                barcode.BarcodeSettings = barcodeSettings;

                // Set the Location and Angle
                x = outputObject.Location[0];
                // Location is read by index, 0 for X and 1 for Y, so it needs at least two
                // entries.
                y = outputObject.Location[1];
                z = 0;          //Default Z value

                barcode.Location = new IxtadorPoint(x, y, z);
                barcode.Angle = outputObject.Angle;
                barcode.FlipHorizontally = outputObject.Is_Flip_Horizontally;
                barcode.FlipVertically = outputObject.Is_Flip_Vertically;

                // The same layer properties serve the array or barcode below and any boundary
                // hatch that CreateArray adds.
                laserProperties = outputObject.LaserProperties;

                // With a null boundary pattern CreateBoundaryHatch makes no hatch, so any array
                // holds the barcode alone and the hatch flag passed below is not applied.
                boundaryPattern = null;

                // CreateArray returns null for a 1 by 1 layout, which selects the single-shape
                // branch; for example 1 row and 3 columns yields a RectangularArrayShape with
                // RowCount 1 and ColumnCount 3.
                rectangularArray = this.CreateArray(
                                        barcode,
                                        outputObject.RowCount,
                                        outputObject.ColumnCount,
                                        outputObject.RowOffset,
                                        outputObject.ColumnOffset,
                                        outputObject.ArrayAngle,
                                        outputObject.ArrayShapeFlag,
                                        boundaryPattern,
                                        IxtadorShapeFlags.IxtadorArrayLinkShape,
                                        laserProperties,
                                        scanRuntime);

                if (rectangularArray != null)
                {
                    barCodeCollection.Add(rectangularArray);
                    // Laser settings go on the array itself. In the single-shape branch they are
                    // attached to the barcode.
                    this.SetShapeProperties(scanRuntime, laserProperties, rectangularArray);
                }
                else
                {
                    // Only the single-shape branch measures the generated outline and rewrites
                    // Height and Width on the settings with the requested-to-measured ratios; a
                    // barcode placed in an array keeps the sizes taken from the output object.
                    this.AssignLinearCodeDimensions(barcode, (LinearBarcodeSettings)barcodeSettings);
                    barCodeCollection.Add(barcode);
                    this.SetShapeProperties(scanRuntime, laserProperties, barcode);
                }

                return barCodeCollection;
            }
            catch (Exception)
            {
                // The bare throw passes the exception on with its original stack trace; the catch
                // and the empty finally add no handling of their own.
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Creates the ixtador shape.
        /// </summary>
        /// <param name="dataMatrixOutPut">The data matrix out put.</param>
        /// <param name="scanRuntime">The scan runtime.</param>
        public IList<IxtadorShape> CreateIxtadorShape(Design.Controls.DataMatrixCodeControls.DataMatrixOutput dataMatrixOutPut, IScanRuntime scanRuntime)
        {
            // Builds a Data Matrix barcode with the linear overload's flow, with two differences.
            // SetBarCodeProperty runs first, so a dot hatch pattern's duration reaches the shape's
            // extender. The single-shape branch also has no dimension-measuring step.
            IList<IxtadorShape> barCodeCollection = null;
            IxtadorBarcode barcode = null;
            BarcodeSettings barcodeSettings = null;
            float x, y, z;
            LayerProperties laserProperties = null;
            HatchPattern boundaryPattern = null;
            IxtadorRectangularArray rectangularArray = null;

            try
            {
                barCodeCollection = new List<IxtadorShape>();

                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.BarcodeShape);
                // SetBarCodeProperty only touches the barcode's extender, so running it before the
                // settings are assigned does not change what it stores.
                this.SetBarCodeProperty(barcode, dataMatrixOutPut);
                barcodeSettings = GetBarCodeProperty(dataMatrixOutPut);
                barcode.BarcodeSettings = barcodeSettings;

                // Set the Location and Angle
                x = dataMatrixOutPut.Location[0];
                y = dataMatrixOutPut.Location[1];
                z = 0;          //Default Z value

                barcode.Location = new IxtadorPoint(x, y, z);
                barcode.Angle = dataMatrixOutPut.Angle;
                barcode.FlipHorizontally = dataMatrixOutPut.Is_Flip_Horizontally;
                barcode.FlipVertically = dataMatrixOutPut.Is_Flip_Vertically;

                laserProperties = dataMatrixOutPut.LaserProperties;

                boundaryPattern = null;

                // Passes IxtadorArrayRebarShape as the hatch flag where the linear overload passes
                // IxtadorArrayLinkShape; the output's ArrayShapeFlag is what ends up on the array
                // itself.
                rectangularArray = this.CreateArray(
                                        barcode,
                                        dataMatrixOutPut.RowCount,
                                        dataMatrixOutPut.ColumnCount,
                                        dataMatrixOutPut.RowOffset,
                                        dataMatrixOutPut.ColumnOffset,
                                        dataMatrixOutPut.ArrayAngle,
                                        dataMatrixOutPut.ArrayShapeFlag,
                                        boundaryPattern,
                                        IxtadorShapeFlags.IxtadorArrayRebarShape,
                                        laserProperties,
                                        scanRuntime);

                if (rectangularArray != null)
                {
                    barCodeCollection.Add(rectangularArray);
                    this.SetShapeProperties(scanRuntime, laserProperties, rectangularArray);
                }
                else
                {
                    barCodeCollection.Add(barcode);
                    this.SetShapeProperties(scanRuntime, laserProperties, barcode);
                }

                return barCodeCollection;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Creates the ixtador shape.
        /// </summary>
        /// <param name="micoroQROutPut">The micoro qr out put.</param>
        /// <param name="scanRuntime">The scan runtime.</param>
        public IList<IxtadorShape> CreateIxtadorShape(Design.Controls.MicroQRControls.MicoroQROutput micoroQROutPut, IScanRuntime scanRuntime)
        {
            // Builds a Micro QR barcode with the same steps as the Data Matrix overload;
            // GetBarCodeProperty produces Micro QR settings only when the output's Type reads
            // MICRO_QR in any letter case.
            IList<IxtadorShape> barCodeCollection = null;
            IxtadorBarcode barcode = null;
            BarcodeSettings barcodeSettings = null;
            float x, y, z;
            LayerProperties laserProperties = null;
            HatchPattern boundaryPattern = null;
            IxtadorRectangularArray rectangularArray = null;

            try
            {
                barCodeCollection = new List<IxtadorShape>();

                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.BarcodeShape);
                this.SetBarCodeProperty(barcode, micoroQROutPut);
                barcodeSettings = GetBarCodeProperty(micoroQROutPut);
                barcode.BarcodeSettings = barcodeSettings;

                // Set the Location and Angle
                x = micoroQROutPut.Location[0];
                y = micoroQROutPut.Location[1];
                z = 0;          //Default Z value

                barcode.Location = new IxtadorPoint(x, y, z);
                barcode.Angle = micoroQROutPut.Angle;
                barcode.FlipHorizontally = micoroQROutPut.Is_Flip_Horizontally;
                barcode.FlipVertically = micoroQROutPut.Is_Flip_Vertically;

                laserProperties = micoroQROutPut.LaserProperties;

                boundaryPattern = null;

                rectangularArray = this.CreateArray(
                                        barcode,
                                        micoroQROutPut.RowCount,
                                        micoroQROutPut.ColumnCount,
                                        micoroQROutPut.RowOffset,
                                        micoroQROutPut.ColumnOffset,
                                        micoroQROutPut.ArrayAngle,
                                        micoroQROutPut.ArrayShapeFlag,
                                        boundaryPattern,
                                        IxtadorShapeFlags.IxtadorArrayRebarShape,
                                        laserProperties,
                                        scanRuntime);

                if (rectangularArray != null)
                {
                    barCodeCollection.Add(rectangularArray);
                    this.SetShapeProperties(scanRuntime, laserProperties, rectangularArray);
                }
                else
                {
                    barCodeCollection.Add(barcode);
                    this.SetShapeProperties(scanRuntime, laserProperties, barcode);
                }

                return barCodeCollection;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Creates the ixtador shape.
        /// </summary>
        /// <param name="qrOutPut">The qr out put.</param>
        /// <param name="scanRuntime">The scan runtime.</param>
        public IList<IxtadorShape> CreateIxtadorShape(Design.Controls.QR_Code_Contols.QROutput qrOutPut, IScanRuntime scanRuntime)
        {
            // Builds a QR barcode with the same steps as the Data Matrix overload;
            // GetBarCodeProperty produces QR settings only when the output's Type reads QR in any
            // letter case.
            IList<IxtadorShape> barCodeCollection = null;
            IxtadorBarcode barcode = null;
            BarcodeSettings barcodeSettings = null;
            float x, y, z;
            LayerProperties laserProperties = null;
            HatchPattern boundaryPattern = null;
            IxtadorRectangularArray rectangularArray = null;

            try
            {
                barCodeCollection = new List<IxtadorShape>();

                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.BarcodeShape);
                this.SetBarCodeProperty(barcode, qrOutPut);
                barcodeSettings = GetBarCodeProperty(qrOutPut);
                barcode.BarcodeSettings = barcodeSettings;

                // Set the Location and Angle
                x = qrOutPut.Location[0];
                y = qrOutPut.Location[1];
                z = 0;          //Default Z value

                barcode.Location = new IxtadorPoint(x, y, z);
                barcode.Angle = qrOutPut.Angle;
                barcode.FlipHorizontally = qrOutPut.Is_Flip_Horizontally;
                barcode.FlipVertically = qrOutPut.Is_Flip_Vertically;

                laserProperties = qrOutPut.LaserProperties;

                boundaryPattern = null;

                rectangularArray = this.CreateArray(
                                        barcode,
                                        qrOutPut.RowCount,
                                        qrOutPut.ColumnCount,
                                        qrOutPut.RowOffset,
                                        qrOutPut.ColumnOffset,
                                        qrOutPut.ArrayAngle,
                                        qrOutPut.ArrayShapeFlag,
                                        boundaryPattern,
                                        IxtadorShapeFlags.IxtadorArrayRebarShape,
                                        laserProperties,
                                        scanRuntime);

                if (rectangularArray != null)
                {
                    barCodeCollection.Add(rectangularArray);
                    this.SetShapeProperties(scanRuntime, laserProperties, rectangularArray);
                }
                else
                {
                    barCodeCollection.Add(barcode);
                    this.SetShapeProperties(scanRuntime, laserProperties, barcode);
                }

                return barCodeCollection;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Chooses and fills a BarcodeSettings subclass from the output object's Type string,
        /// upper-cased so matching ignores case. DATAMATRIX, QR and MICRO_QR each map to their own
        /// settings class, with the output object cast to the matching output class. Other strings
        /// are tried as a BarcodeType enum name for a linear code. When no branch produces
        /// settings, the method returns null and skips the shared steps. A Type that does not fit
        /// the runtime class of the output object makes the cast throw InvalidCastException.
        /// </summary>
        private BarcodeSettings GetBarCodeProperty(Design.Controls.The2dControls.The2DOutput outputObject)
        {
            BarcodeSettings returnBarSetting = null;
            string upperBarType = null;
            string bcType;
            Design.Controls.DataMatrixCodeControls.DataMatrixOutput outDataMatrix;
            Design.Controls.QR_Code_Contols.QROutput qr;
            Design.Controls.MicroQRControls.MicoroQROutput micoroQROutput;
            Design.Controls.The1DControls.The1DOutput oneDOutput;
            // Only an initial value; TryParse below always writes the out parameter.
            BarcodeType barCodeType = BarcodeType.CODE128A;
            try
            {
                returnBarSetting = null;
                bcType = outputObject.Type;
                // A null Type makes ToUpper throw a NullReferenceException before any branch is
                // chosen.
                upperBarType = bcType.ToUpper();
                string typeStr = upperBarType;

                switch (typeStr)
                {
                    case "DATAMATRIX":
                        outDataMatrix = (Design.Controls.DataMatrixCodeControls.DataMatrixOutput)outputObject;
                        DataMatrixSettings objDataMatriCode = new DataMatrixSettings();

                        // Auto-expand, size and format are copied from the output as they stand,
                        // with no range checks here.
                        objDataMatriCode.AutoExpand = outDataMatrix.Is_Auto_Expand;
                        // Each 2D settings object built here hatches along X with hatch lines
                        // along Y; these two directions are fixed and not read from the output.
                        objDataMatriCode.HatchingDirection = BarcodeScanDirection.AlongXAxis;
                        objDataMatriCode.HatchLineDirection = BarcodeScanDirection.AlongYAxis;

                        objDataMatriCode.DataMatrixSize = outDataMatrix.DataMatrix_Size;

                        objDataMatriCode.DataMatrixFormat = outDataMatrix.DataTrix_Format;

                        returnBarSetting = objDataMatriCode;
                        break;

                    case "QR":
                        QRCodeSettings qrCode = new QRCodeSettings();
                        qr = (Design.Controls.QR_Code_Contols.QROutput)outputObject;
                        qrCode.AutoExpand = qr.Is_Auto_Expand;
                        qrCode.HatchingDirection = BarcodeScanDirection.AlongXAxis;
                        qrCode.HatchLineDirection = BarcodeScanDirection.AlongYAxis;

                        // Size, encoding mode, mask and error correction level are copied as
                        // given; no check of their combination happens here.
                        qrCode.QRCodeSize = qr.QRCode_Size;
                        qrCode.EncodingMode = qr.Encoding_Mode;
                        qrCode.MaskPattern = qr.Mask;
                        qrCode.ErrorCorrectionLevel = qr.Error_Correction_Level;

                        returnBarSetting = qrCode;
                        break;

                    default:
                        if (!(typeStr == "MICROQR"))
                        {
                            if (typeStr == "MICRO_QR")
                            {
                                micoroQROutput = (Design.Controls.MicroQRControls.MicoroQROutput)outputObject;
                                MicroQRCodeSettings microQRCode = new MicroQRCodeSettings();

                                microQRCode.AutoExpand = micoroQROutput.Is_Auto_Expand;
                                microQRCode.HatchingDirection = BarcodeScanDirection.AlongXAxis;
                                microQRCode.HatchLineDirection = BarcodeScanDirection.AlongYAxis;

                                // Fills the same four QR fields as the QR branch, but into
                                // MicroQRCodeSettings.
                                microQRCode.QRCodeSize = micoroQROutput.QRCode_Size;
                                microQRCode.EncodingMode = micoroQROutput.Encoding_Mode;
                                microQRCode.MaskPattern = micoroQROutput.Mask;
                                microQRCode.ErrorCorrectionLevel = micoroQROutput.Error_Correction_Level;

                                returnBarSetting = microQRCode;
                            }
                            else
                            {
                                barCodeType = BarcodeType.CODE128A;
                                // Maps designer names to BarcodeType names before parsing:
                                // CODE128-A becomes CODE128A, and both CODE128-B and CODE128-C
                                // become CODE128; any other name is parsed as it stands.
                                if (typeStr.Equals("CODE128-A"))
                                {
                                    typeStr = "CODE128A";
                                }
                                else if (typeStr == "CODE128-B" || typeStr == "CODE128-C")
                                {
                                    typeStr = "CODE128";
                                }

                                // The parse ignores case; a name that fails to parse leaves
                                // returnBarSetting null, so the method returns null and the shared
                                // steps are skipped.
                                if (Enum.TryParse<BarcodeType>(typeStr, true, out barCodeType))
                                {
                                    LinearBarcodeSettings linearBarCode = new LinearBarcodeSettings();
                                    linearBarCode.BarcodeType = barCodeType;
                                    // Human-readable text starts switched off and is switched on
                                    // only when the output carries a Human_Readable_Text control.
                                    linearBarCode.HumanReadableTextData.ShowHumanReadableText = false;
                                    linearBarCode.HumanReadableTextData.UseDefaultTextHeight = false;
                                    // Needs the output object to be a The1DOutput at runtime;
                                    // print ratio and width come from it, and width is later
                                    // compared against the measured outline.
                                    oneDOutput = (Design.Controls.The1DControls.The1DOutput)outputObject;
                                    linearBarCode.PrintRatio = oneDOutput.Print_Ratio;
                                    linearBarCode.Width = oneDOutput.Width;
                                    HumanReadableText_Control humanReadableTextControl = oneDOutput.Human_Readable_Text;

                                    if (humanReadableTextControl != null)
                                    {
                                        linearBarCode.HumanReadableTextData.ShowHumanReadableText = true;
                                        linearBarCode.HumanReadableTextData.HumanReadableFontName = humanReadableTextControl.Font_Name;
                                        linearBarCode.HumanReadableTextData.HumanReadableHatchLineAngle = humanReadableTextControl.Hatch_Line_Angle;
                                        linearBarCode.HumanReadableTextData.HumanReadableHatchLineGap = humanReadableTextControl.Hatch_Line_Gap;
                                        linearBarCode.HumanReadableTextData.HumanReadableTextHeight = humanReadableTextControl.Height;
                                        linearBarCode.HumanReadableTextData.JustifyText = humanReadableTextControl.Is_Justify_Text;
                                        linearBarCode.HumanReadableTextData.HumanReadableTextMarkingOrder = humanReadableTextControl.Marking_Order;
                                        // Margins is read in the order bottom, top, right, left,
                                        // so it needs at least four entries.
                                        linearBarCode.HumanReadableTextData.TextMargin.BottomMargin = humanReadableTextControl.Margins[0];
                                        linearBarCode.HumanReadableTextData.TextMargin.TopMargin = humanReadableTextControl.Margins[1];
                                        linearBarCode.HumanReadableTextData.TextMargin.RightMargin = humanReadableTextControl.Margins[2];
                                        linearBarCode.HumanReadableTextData.TextMargin.LeftMargin = humanReadableTextControl.Margins[3];
                                    }

                                    returnBarSetting = linearBarCode;
                                }
                            }
                        }

                        break;
                }
                // Shared values are applied after the type block, so SetCommonProperties sees the
                // BarcodeType just set on a linear code when it pads or trims the text.
                if (returnBarSetting != null)
                {
                    this.SetCommonProperties(returnBarSetting, outputObject);
                    // An unrecognised pattern name yields a null hatch pattern on the settings.
                    returnBarSetting.HatchPattern = this.GetBarCodeHatchPattern(outputObject);
                }

                return returnBarSetting;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Assigns the height and width to the barcode.
        /// </summary>
        /// <param name="barcode">The barcode.</param>
        /// <param name="barCodeSettings">The barcode settings.</param>
        public void AssignLinearCodeDimensions(IxtadorBarcode barcode, LinearBarcodeSettings barCodeSettings)
        {
            // Measures the outline the library generates for the barcode and rescales the linear
            // settings to it. OutlineData is a flat float array read as x,y pairs, so its length
            // is expected to be even. The caller runs this only for a single, non-array barcode.
            int outputIndex;
            BarcodeData barcodeData;
            IxtadorPoint[] points;
            List<IxtadorPoint> pointList;
            int index;
            IxtadorRectangle rectangle;
            float width;
            float height;
            int i;
            float heightRatio, widthRatio;

            try
            {
                // Reads the barcode after the caller has set its settings, location and flips; the
                // out index is not used here.
                barcodeData = barcode.GetBarcodeData(out outputIndex);
                var zLoc = barcode.Location.Z;
                points = null;

                // Null or empty outline data leaves points null, and then the settings stay as
                // they were.
                if (barcodeData.OutlineData != null)
                {
                    if (barcodeData.OutlineData.Length > 0)
                    {
                        pointList = new List<IxtadorPoint>();
                        index = 0;
                        while (index < barcodeData.OutlineData.Length)
                        {
                            // Example: OutlineData {0,0, 4,0, 4,2} gives the points (0,0), (4,0)
                            // and (4,2).
                            pointList.Add(new IxtadorPoint(barcodeData.OutlineData[index], barcodeData.OutlineData[index + 1]));
                            index += 2;
                        }
                        points = new IxtadorPoint[pointList.Count];
                        pointList.CopyTo(points);
                    }
                }

                if (points != null && points.Length > 0)
                {
                    // The box is seeded from the fixed indexes 0, 1, 3 and 7, so the outline must
                    // have at least eight points.
                    rectangle = new IxtadorRectangle();
                    rectangle.UpperRightPoint.X = points[0].X;
                    rectangle.UpperRightPoint.Y = points[1].Y;
                    rectangle.LowerLeftPoint.X = points[3].X;
                    rectangle.LowerLeftPoint.Y = points[7].Y;
                    // Only every eighth point after the seed (8, 16, ...) can widen the box;
                    // points between them are not compared. Example: with 24 points, indexes 8 and
                    // 16 are checked.
                    for (i = 8; i < points.Length; i += 8)
                    {
                        if (points[i].X < rectangle.LowerLeftPoint.X)
                        {
                            rectangle.LowerLeftPoint.X = points[i].X;
                        }
                        if (points[i].Y < rectangle.LowerLeftPoint.Y)
                        {
                            rectangle.LowerLeftPoint.Y = points[i].Y;
                        }
                        if (points[i].X > rectangle.UpperRightPoint.X)
                        {
                            rectangle.UpperRightPoint.X = points[i].X;
                        }
                        if (points[i].Y > rectangle.UpperRightPoint.Y)
                        {
                            rectangle.UpperRightPoint.Y = points[i].Y;
                        }
                    }

                    width = rectangle.Width;
                    height = rectangle.Height;

                    // A zero or negative width or height leaves the settings untouched, so no
                    // ratio is computed against a zero size.
                    if (width > 0 && height > 0)
                    {
                        // Each ratio is requested size over measured size and must be computed
                        // before Height and Width are overwritten. Example: requested Height 10
                        // and measured 4 gives HeightRatio 2.5, then Height becomes 4; width
                        // follows the same steps.
                        heightRatio = (float)barCodeSettings.Height / height;
                        widthRatio = (float)barCodeSettings.Width / width;
                        barCodeSettings.Height = height;
                        barCodeSettings.Width = width;
                        barCodeSettings.HeightRatio = heightRatio;
                        barCodeSettings.WidthRatio = widthRatio;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Sets the common properties.
        /// </summary>
        /// <param name="barCodeSetting">The barcode settings.</param>
        /// <param name="outputObject">The barcode output object.</param>
        private void SetCommonProperties(BarcodeSettings barCodeSetting, Design.Controls.The2dControls.The2DOutput outputObject)
        {
            // Copies the text, height, invert, quiet-zone and marking-order values shared by every
            // barcode type. For CODE128A and CODE128B the text is forced to exactly two
            // characters: shorter text is padded with spaces and longer text is cut. Example: A
            // becomes A plus one space; ABCD becomes AB.
            string tempStr = null, extraStr = null, extraStr1 = null;
            try
            {
                tempStr = outputObject.Text;

                // A null Text throws at the Length check only for CODE128A and CODE128B; for other
                // types it is passed through to the settings as it is.
                if (((Int32)barCodeSetting.BarcodeType) == (Int32)BarcodeType.CODE128A)
                {
                    if (tempStr.Length < 2)
                    {
                        // (char)32 is the space character, so the padding uses trailing spaces.
                        extraStr = new string((char)32, 2 - tempStr.Length);
                        string tempSt = tempStr + extraStr;
                        tempStr = tempSt;
                    }
                    else if (tempStr.Length > 2)
                    {
                        if (tempStr.Length > 2)
                        {
                            tempStr = tempStr.Substring(0, 2);
                        }
                    }
                }

                switch (barCodeSetting.BarcodeType)
                {
                    // Applies the same two-character rule as the CODE128A block above, here for
                    // CODE128B.
                    case BarcodeType.CODE128B:
                        if (tempStr.Length < 2)
                        {
                            extraStr1 = new string((char)32, 2 - tempStr.Length);
                            tempStr = tempStr + extraStr1;
                        }
                        else
                        {
                            if (tempStr.Length > 2)
                            {
                                string value = tempStr.Substring(0, 2);
                                tempStr = value;
                            }
                        }
                        break;
                }

                barCodeSetting.Text = tempStr;
                barCodeSetting.Height = outputObject.Height;
                barCodeSetting.InvertImage = outputObject.Is_Invert;
                barCodeSetting.QuietZone = outputObject.Is_Enable_Quiet_Zone;
                // A non-inverted barcode always ends with a quiet zone; only an inverted one
                // follows Is_Enable_Quiet_Zone. Example: Is_Invert false with the quiet zone
                // disabled still gives QuietZone true.
                if (!barCodeSetting.InvertImage)
                {
                    barCodeSetting.QuietZone = true;
                }
                barCodeSetting.MarkingOrder = outputObject.Marking_Order;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Gets the bar code hatch pattern.
        /// </summary>
        /// <param name="outputObject">The 2D output object.</param>
        private BarcodeHatchPattern GetBarCodeHatchPattern(Design.Controls.The2dControls.The2DOutput outputObject)
        {
            // Maps the designer's hatch pattern name to a library barcode hatch pattern. Names are
            // matched exactly, case included, and each branch casts the output's pattern object to
            // the designer class of the same kind before copying its values. A dot pattern carries
            // no values here; SetBarCodeProperty writes its duration to the shape instead. A name
            // that matches no case returns null.
            BarcodeHatchPattern hatchPattern = null;
            Design.Controls.The2dControls.LineBarcodeHatchPattern linePattern;
            Design.Controls.The2dControls.CircleBarcodeHatchPattern circlePattern;
            Design.Controls.The2dControls.DotBarcodeHatchPattern dotPattern;
            Design.Controls.The2dControls.HelixBarcodeHatchPattern helixPattern;

            string patternString;

            try
            {
                hatchPattern = null;
                // A null BarcodeHatchPattern on the output throws a NullReferenceException here.
                patternString = outputObject.BarcodeHatchPattern.Pattern;

                switch (patternString)
                {
                    case "gsbcLine":

                        LineBarcodeHatchPattern barcodeLineHatchPattern = new LineBarcodeHatchPattern();
                        linePattern = (Design.Controls.The2dControls.LineBarcodeHatchPattern)outputObject.BarcodeHatchPattern;
                        // Line gap, serpentine and vertical map to LineSpace, Serpentine and
                        // Vertical.
                        barcodeLineHatchPattern.LineSpace = linePattern.Line_Gap;
                        barcodeLineHatchPattern.Serpentine = linePattern.IsSerpentine;
                        barcodeLineHatchPattern.Vertical = linePattern.Is_Vertical;
                        hatchPattern = barcodeLineHatchPattern;
                        break;

                    case "gsbcCircle":

                        circlePattern = (Design.Controls.The2dControls.CircleBarcodeHatchPattern)outputObject.BarcodeHatchPattern;
                        CircleBarcodeHatchPattern circleBarcdoeHatchPattern = new CircleBarcodeHatchPattern();
                        // Only the radius is copied for a circle pattern.
                        circleBarcdoeHatchPattern.CircleRadius = circlePattern.Radius;
                        hatchPattern = circleBarcdoeHatchPattern;

                        break;

                    case "gsbcDot":

                        dotPattern = (Design.Controls.The2dControls.DotBarcodeHatchPattern)outputObject.BarcodeHatchPattern;
                        DotBarcodeHatchPattern dotBarcodeHatchPattern = new DotBarcodeHatchPattern();
                        hatchPattern = dotBarcodeHatchPattern;

                        break;

                    case "gsbcHelix":

                        helixPattern = (Design.Controls.The2dControls.HelixBarcodeHatchPattern)outputObject.BarcodeHatchPattern;
                        HelixBarcodeHatchPattern helixBarcodeHatchPattern = new HelixBarcodeHatchPattern();
                        // Only the line gap is copied, as LineSpace.
                        helixBarcodeHatchPattern.LineSpace = helixPattern.Line_Gap;
                        hatchPattern = helixBarcodeHatchPattern;
                        break;
                }
                return hatchPattern;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Sets the bar code property.
        /// </summary>
        /// <param name="barcode">The barcode.</param>
        /// <param name="outputObject">The barcode output object.</param>
        private void SetBarCodeProperty(IxtadorBarcode barcode, Design.Controls.The2dControls.The2DOutput outputObject)
        {
            // Attaches the dot duration of a dot hatch pattern to the barcode through its property
            // extender; any other pattern leaves the barcode untouched. The extender is created
            // when missing, and the property is set when its name is already registered and
            // registered otherwise, so a second call on the same barcode goes through SetProperty.
            BarcodeProperties barcodeProperty = null;
            Design.Controls.The2dControls.DotBarcodeHatchPattern dotPattern;

            try
            {
                string hatchPatternName = outputObject.BarcodeHatchPattern.Pattern;
                string patternString = hatchPatternName;
                if (patternString == "gsbcDot")
                {
                    barcodeProperty = new BarcodeProperties();
                    dotPattern = (Design.Controls.The2dControls.DotBarcodeHatchPattern)outputObject.BarcodeHatchPattern;
                    barcodeProperty.DotDuration = dotPattern.Duration;
                    if (barcode.Extender == null)
                    {
                        barcode.Extender = new Ixtador.Framework.Shapes.PropertyExtender();

                    }
                    if (barcode.Extender.IsPropertyRegistered(BarcodeProperties.BarcodePropertyName))
                    {
                        barcode.Extender.SetProperty(BarcodeProperties.BarcodePropertyName, barcodeProperty);
                    }
                    else
                    {
                        barcode.Extender.RegisterProperty(BarcodeProperties.BarcodePropertyName, barcodeProperty);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Creates the array.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rows">The rows.</param>
        /// <param name="cols">The cols.</param>
        /// <param name="rowOffset">The row offset.</param>
        /// <param name="colOffset">The col offset.</param>
        /// <param name="arrayAngle">The array angle.</param>
        /// <param name="shapeFlag">The shape flag.</param>
        /// <param name="boundaryPattern">The boundary pattern.</param>
        /// <param name="hatchfFlag">The hatchf flag.</param>
        /// <param name="laserProperties">The laser properties.</param>
        /// <param name="scanRuntime">The scan runtime.</param>
        private IxtadorRectangularArray CreateArray(IxtadorShape shape, int rows, int cols, float rowOffset, float colOffset, float arrayAngle, IxtadorShapeFlags shapeFlag, HatchPattern boundaryPattern, IxtadorShapeFlags hatchfFlag, LayerProperties laserProperties, IScanRuntime scanRuntime)
        {
            // Wraps the shape in a rectangular array only when there is more than one row or
            // column. A 1 by 1 layout returns null and the caller keeps the shape alone; row and
            // column counts of zero or below also give null. A boundary hatch, when one is made,
            // enters BasicShapeList before the shape and gets its own laser properties.
            IxtadorRectangularArray ixtadorArray = null;
            IxtadorHatch hatch;

            try
            {
                ixtadorArray = null;
                if (rows > 1 || cols > 1)
                {
                    ixtadorArray = (IxtadorRectangularArray)ShapeFactory.CreateShape(IxtadorShapeType.RectangularArrayShape);

                    hatch = this.CreateBoundaryHatch(shape, boundaryPattern, hatchfFlag);

                    if (hatch != null)
                    {
                        this.SetShapeProperties(scanRuntime, laserProperties, hatch);
                        ixtadorArray.BasicShapeList.Add(hatch);
                    }

                    // The wrapped shape gets no laser properties here; the caller sets them on the
                    // returned array.
                    ixtadorArray.BasicShapeList.Add(shape);

                    ixtadorArray.RowCount = rows;
                    ixtadorArray.ColumnCount = cols;
                    ixtadorArray.RowOffset = rowOffset;
                    ixtadorArray.ColumnOffset = colOffset;
                    ixtadorArray.ArrayAngle = arrayAngle;
                    ixtadorArray.ShapeFlag = shapeFlag;
                }
                return ixtadorArray;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Sets the shape properties.
        /// </summary>
        /// <param name="scanRunTime">The scan run time.</param>
        /// <param name="layerProperties">The layer properties.</param>
        /// <param name="shape">The shape.</param>
        /// <param name="isPolyline">if set to <c>true</c> [is polyline].</param>
        private void SetShapeProperties(IScanRuntime scanRunTime, LayerProperties layerProperties, IxtadorShape shape, bool isPolyline = false)
        {
            // Builds the laser parameters stored on a shape in two layers. When a runtime is
            // given, the laser setting for the project's laser type and default unit replaces the
            // plain new LaserProperties. When layer properties are given, their power, speeds,
            // delays, break angle and repeat count then overwrite those values. The result is
            // stored as a clone under the LaserProperties name, set if already registered and
            // registered otherwise.
            LaserProperties assignedLaserProperties = null;
            ScanProject scanProject = null;

            try
            {
                assignedLaserProperties = new LaserProperties();
                if (scanRunTime != null)
                {
                    scanProject = scanRunTime.ScanProject;
                    assignedLaserProperties = LaserPropertyUtil.GetLaserProperties(scanRunTime.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(scanProject.ProjectSettings.LaserType), scanProject.ProjectSettings.DefaultUnit);
                }

                if (layerProperties != null)
                {
                    // isPolyline picks PolylineOutlinePower; every call in this class leaves it at
                    // false, so Power is taken.
                    if (isPolyline)
                    {
                        assignedLaserProperties.Power = layerProperties.PolylineOutlinePower;
                    }
                    else
                    {
                        assignedLaserProperties.Power = layerProperties.Power;
                    }
                    assignedLaserProperties.MarkingSpeed = layerProperties.MarkingSpeed;
                    assignedLaserProperties.ModulationFrequency = layerProperties.ModulationFrequency;

                    assignedLaserProperties.LaserOnDelay = layerProperties.LaserOnDelay;
                    assignedLaserProperties.MarkDelay = layerProperties.MarkDelay;
                    assignedLaserProperties.PolyDelay = layerProperties.PolyDelay;
                    assignedLaserProperties.JumpDelay = layerProperties.JumpDelay;
                    assignedLaserProperties.BreakAngle = layerProperties.BreakAngle;
                    assignedLaserProperties.JumpSpeed = layerProperties.JumpSpeed;
                    assignedLaserProperties.RepeatCount = layerProperties.RepeatCount;

                    // Wobble thickness and overlap are copied only when WobbleOn is set; otherwise
                    // the values from the first layer remain.
                    if (layerProperties.WobbleOn)
                    {
                        assignedLaserProperties.WobbleThickness = layerProperties.WobbleThickness;
                        assignedLaserProperties.WobbleOverlapPercentage = layerProperties.WobbleOverlapPercentage;
                    }
                }

                // A shape without an extender gets a new one so the laser properties have
                // somewhere to be stored.
                if (shape.Extender == null)
                {
                    shape.Extender = new Ixtador.Framework.Shapes.PropertyExtender();

                }
                if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, assignedLaserProperties.Clone());
                }
                else
                {
                    shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, assignedLaserProperties.Clone());
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        /// <summary>
        /// Creates the boundary hatch.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="boundaryPattern">The boundary pattern.</param>
        /// <param name="shapeFlag">The shape flag.</param>
        private IxtadorHatch CreateBoundaryHatch(IxtadorShape shape, HatchPattern boundaryPattern, IxtadorShapeFlags shapeFlag)
        {
            // Makes a hatch over the shape only when a boundary pattern is given, and returns null
            // otherwise. The hatch receives the pattern, the given flag and a one-item boundary
            // list holding the shape.
            IxtadorHatch hatch;
            IList<IxtadorShape> boundaryList;

            try
            {
                hatch = null;
                if (boundaryPattern != null)
                {
                    hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.HatchedShape);
                    hatch.AddHatchPatterns(boundaryPattern);
                    hatch.ShapeFlag = shapeFlag;
                    boundaryList = new List<IxtadorShape>();
                    boundaryList.Add(shape);
                    hatch.AddBoundaryShapes(boundaryList);
                }
                return hatch;
            }
            catch (Exception)
            {
                throw;
            }
            finally { }
        }

        #endregion Private Methods
    }
}

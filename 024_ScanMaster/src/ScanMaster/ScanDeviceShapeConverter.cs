/*
 * Turns the designer's Ixtador shapes, hatches and barcodes into WelveVex scan-device objects and
 * adds them to a VectorBase, raising each output Z by the UHS value. The public AddShape extension
 * overloads are the entry points. Polylines are first expanded with their lead-in/lead-out.
 * Elliptical arcs become circles, arcs, ellipses or raw elliptical arcs. Bézier paths become
 * degree-3 Bézier shapes, barcodes are sent by type to a per-type converter, and hatches are built
 * from boundary geometry plus converted hatch patterns. The helpers are static and keep no state;
 * enum values pass between the two libraries by numeric cast, and every method has the same catch
 * that asserts in debug builds and rethrows.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Util;
using Ixtador.Conversion.Files;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.SerialNumber;

using ScanMaster.Extender;
using ScanMaster.Scan3D;
using ScanMaster.Data;
using ScanMaster.Data.LILO;
using ScanMasterDesigner.Framework;


using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Util;
using ShapeType = Ixtador.Framework.Shapes.IxtadorShapeType;
using ManipulatorType = Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType;
using HatchingStyle = Ixtador.Framework.Hatch.HatchingStyle;
using BarcodeType = Ixtador.Framework.Barcode.BarcodeType;
using BarcodeHatchPatternType = Ixtador.Framework.Barcode.BarcodeHatchPatternType;

namespace ScanMaster
{
    /// <summary>
    /// This class convert the objects in ScanMaster of ScanMastrer API.
    /// </summary>
    /// <CRC>EF22671C</CRC> <MetaDataID>{ce5a8836-f624-4ff8-aae5-52d60a58a109}</MetaDataID>
    static class ScanDeviceShapeConverter
    {

        #region Public Method

        #region Shape Factory

        #region Shape

        /// <summary>
        /// Creates Polyline data in ScanMaster
        /// </summary>
        /// <param name="vectorBase"></param>
        /// <param name="polyline"></param>
        /// <param name="UHS">The z value that is applied when convert 2D shape to 3D shape.</param>
        /// <CRC>294A1BD8</CRC> <MetaDataID>{c0a96ff2-8abe-4ebf-8b66-504aa1a45d31}</MetaDataID>
        public static void AddShape(this VectorBase vectorBase, IxtadorPolyline polyline, float UHS)
        {
            // Declared outside the try but only read inside it, after GetLILOProperty has filled
            // it from the polyline.
            LILOProperties lilo = null;
            try
            {

                // The lead-in/lead-out settings come from the polyline's own stored property. The
                // next overload lets a caller pass them instead. Both overloads end in the private
                // AddShape(polyline, lilo, UHS, vectorBase), so any change to how lead segments
                // are produced belongs in that method, not here.
                lilo = polyline.GetLILOProperty();
                AddShape(polyline,lilo,UHS, vectorBase);
            }
            catch (System.Exception error)
            {
                // Debug.Assert(false, ...) only has an effect when DEBUG is defined, where it
                // shows the message and stack trace. In release builds it does nothing and
                // execution goes straight to the rethrow.
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                // A bare throw rethrows the caught exception with its stack trace intact, so
                // callers see the real failure. Every method below ends in this same catch, so no
                // error is ever swallowed at this level except the two cases in
                // ConvertLaserParametersFromFile.
                throw;
            }
        }


        /// <summary>
        /// Creates Polyline data in ScanMaster
        /// </summary>
        /// <param name="vectorBase"></param>
        /// <param name="polyline"></param>
        /// <param name="UHS">The z value that is applied when convert 2D shape to 3D shape.</param>
        /// <CRC>040E3DAB</CRC> <MetaDataID>{c8f56d02-a585-48ab-9dd2-8156f5e86abd}</MetaDataID>
        public static void AddShape(this VectorBase vectorBase, IxtadorPolyline polyline, LILOProperties lilo, float UHS)
        {
            // Same path as the overload above, except that the LILOProperties object comes from
            // the caller. A value that differs from the polyline's stored property is passed
            // straight to the private method, which then uses it in place of the polyline's own.
            try
            {
                AddShape(polyline, lilo, UHS, vectorBase);
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Creates an EllipticalArc data in ScanMaster
        /// </summary>
        /// <param name="vectorBase"></param>
        /// <param name="ellipticalArc"></param>
        /// <param name="UHS">The z value that is applied when convert 2D shape to 3D shape.</param>
        /// <CRC>52532F0E</CRC> <MetaDataID>{94a13510-0e50-4ef6-a57c-2fe7cf43cc64}</MetaDataID>
        public static void AddShape(this VectorBase vectorBase,IxtadorEllipticalArc ellipticalArc, float UHS, float maximumSegmentationError)
        {
            // A full turn in radians as a float. The Clockwise flag of circles and ellipses is set
            // by comparing the sweep against this value.
            const float PIMultiple2 = 2 * (float)Math.PI;
            try
            {
                // Exact float comparison: only a ratio of exactly 1 takes the circular branch. A
                // ratio such as 0.9999 goes to the elliptical branch and is sent with its stored
                // RatioMinorMajor.
                if (ellipticalArc.RatioMinorMajor == 1)
                {
                    // The manipulator type, not the sweep, chooses between a full circle and an
                    // arc. A shape with a Circle manipulator becomes a CircleShape whatever its
                    // sweep. Any other shape with ratio 1 becomes an ArcShape.
                    if (ellipticalArc.Manipulator.ManipulatorType == ManipulatorType.Circle)
                    {
                        CircleShape circleShape = new CircleShape();
                        // UHS is added to the centre's Z only, and X and Y pass through. For
                        // example, centre (10, 20, 0) with UHS 1.5 becomes (10, 20, 1.5).
                        circleShape.CenterPoint = new Point3D(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y, ellipticalArc.CenterPoint.Z + UHS);
                        // With a minor/major ratio of 1 the major length is the radius.
                        circleShape.Radius = ellipticalArc.MajorLength;
                        // A full circle has no axis angle of its own. The start angle is sent as
                        // stored, so any AxisAngle on the source is not applied in this branch.
                        circleShape.StartAngle = ellipticalArc.StartAngle;
                        // A sweep of exactly 2π gives false. Any smaller value gives true,
                        // including a negative sweep such as -2π. No sweep is sent for a circle;
                        // this flag is the only direction information it gets.
                        circleShape.Clockwise = ellipticalArc.SweepAngle < PIMultiple2;
                        // The caller's tolerance is passed through unchanged. From the private
                        // polyline path it is the arc's own GetMaximumSegmentationError value.
                        circleShape.MaximumSegmentationError = maximumSegmentationError;
                        // Cutter compensation is optional. When GetCutterCompensationProperty
                        // returns null, the shape keeps its defaults. Circles receive direction
                        // and width but no extension style, unlike arcs, polylines and Béziers.
                        CutterCompensationProperties ccp = ellipticalArc.GetCutterCompensationProperty();
                        if (ccp != null)
                        {
                            circleShape.CutterCompensationDirection = ccp.Direction;
                            circleShape.CutterCompensationWidth = ccp.Width;
                        }
                        // Adds the shape at once; the CircleShape object is not reused after this
                        // call.
                        vectorBase.AddCircle(circleShape);
                    }
                    else
                    {
                        // Ratio 1 without a Circle manipulator: a circular arc with an explicit
                        // start and sweep.
                        ArcShape arcShape = new ArcShape();
                        arcShape.CenterPoint = new Point3D(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y, ellipticalArc.CenterPoint.Z + UHS);
                        arcShape.Radius = ellipticalArc.MajorLength;
                        // ArcShape has no separate axis angle, so the axis rotation is folded into
                        // the start angle. For example, StartAngle 0.5 and AxisAngle 0.25 give an
                        // arc start of 0.75, with the sweep unchanged.
                        arcShape.StartAngle = ellipticalArc.StartAngle + ellipticalArc.AxisAngle;
                        // The sweep is copied as stored, sign included. The arc branch uses it
                        // directly instead of turning it into a Clockwise flag.
                        arcShape.SweepAngle = ellipticalArc.SweepAngle;
                        arcShape.MaximumSegmentationError = maximumSegmentationError;
                        CutterCompensationProperties ccp = ellipticalArc.GetCutterCompensationProperty();
                        if (ccp != null)
                        {
                            arcShape.CutterCompensationDirection = ccp.Direction;
                            arcShape.CutterCompensationWidth = ccp.Width;
                            // Only arcs and open-path shapes carry the extension style. Circles
                            // and ellipses are closed and get direction and width only.
                            arcShape.CutterCompensationExtensionStyle = ccp.ExtensionStyle;
                        }
                        vectorBase.AddArc(arcShape);
                    }
                }
                else
                {
                    // Non-circular shapes. A shape with an Ellipse manipulator becomes a full
                    // EllipseShape; anything else goes out as a raw elliptical arc with all its
                    // parameters.
                    if (ellipticalArc.Manipulator.ManipulatorType == ManipulatorType.Ellipse)
                    {
                        EllipseShape ellipseShape = new EllipseShape();
                        ellipseShape.CenterPoint = new Point3D(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y, ellipticalArc.CenterPoint.Z + UHS);
                        // For ellipses MajorLength keeps its meaning and RatioMinorMajor sets the
                        // minor axis. For example, MajorLength 10 with ratio 0.5 gives a minor
                        // length of 5.
                        ellipseShape.MajorLength = ellipticalArc.MajorLength;
                        ellipseShape.RatioMinorMajor = ellipticalArc.RatioMinorMajor;
                        // Unlike the arc branch, the axis angle is sent as its own value and
                        // StartAngle stays as stored.
                        ellipseShape.MajorAxisAngle = ellipticalArc.AxisAngle;
                        ellipseShape.StartAngle = ellipticalArc.StartAngle;
                        // Same rule as for circles: only a sweep of exactly 2π gives false.
                        ellipseShape.Clockwise = ellipticalArc.SweepAngle < PIMultiple2;
                        ellipseShape.MaximumSegmentationError = maximumSegmentationError;
                        CutterCompensationProperties ccp = ellipticalArc.GetCutterCompensationProperty();
                        if (ccp != null)
                        {
                            ellipseShape.CutterCompensationDirection = ccp.Direction;
                            ellipseShape.CutterCompensationWidth = ccp.Width;
                        }
                        // EllipseShape gets cutter compensation direction and width above; the raw
                        // elliptical arc below gets none.
                        vectorBase.AddEllipse(ellipseShape);
                    }
                    else
                    {
                        // A direct call with plain values: centre lifted by UHS, then major
                        // length, axis angle, ratio, start, sweep and tolerance, in that order. No
                        // cutter compensation is read on this branch.
                        vectorBase.AddEllipticalArc(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y, ellipticalArc.CenterPoint.Z + UHS,
                           ellipticalArc.MajorLength, ellipticalArc.AxisAngle, ellipticalArc.RatioMinorMajor, ellipticalArc.StartAngle, ellipticalArc.SweepAngle, maximumSegmentationError);
                    }
                }

            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Add a barcode data into VectorBase
        /// </summary>
        /// <param name="vectorBase"></param>
        /// <param name="barcode"></param>
        /// <param name="serialNumberVariable">
        /// The serail number . If null then the barcode isn't dynamic.
        /// </param>
        /// <param name="UHS"></param>
        /// <CRC>12D9726D</CRC> <MetaDataID>{a7fe888a-434c-4d72-89df-ceec758ffcb8}</MetaDataID>
        public static bool AddShape(this VectorBase vectorBase, IxtadorBarcode barcode, SerialNumberVariableSettings serialNumberVariable , float UHS)
        {
            // Stays false only when a dynamic barcode meets a VectorBase that is not a
            // VectorImage. Then nothing is added and the return value is the only sign of it.
            // Every other path that finishes without an exception sets it to true.
            bool generated = false;
            try
            {
                // BarcodeProperties supplies IsDynamic, VariableName and the newline flag. If the
                // extender returns null, the first member access below throws
                // NullReferenceException and the catch rethrows it.
                BarcodeProperties barcodeProp = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                // SEMI_T7_0516 shares the Data Matrix branch. The static path and the
                // serial-number path convert it with the Data Matrix converter. Only the dynamic
                // path without a serial number calls its own converter.
                if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix ||
                    barcode.BarcodeSettings.BarcodeType == BarcodeType.SEMI_T7_0516) // Data Matrix
                {
                    // A static barcode is converted once and added as fixed content. This works on
                    // any VectorBase, not only on VectorImage.
                    if (barcodeProp.IsDynamic == false)
                    {
                        vectorBase.AddBarcode(ConvertDataMatrixBarcodeShape(barcode, UHS));
                        generated = true;
                    }
                    else
                    {
                        // Dynamic barcodes need VectorImage.AddDynamicBarcode, which the base type
                        // does not offer. Any other target skips the barcode and leaves generated
                        // false.
                        if (vectorBase is VectorImage)
                        {
                            // With a serial-number variable, the barcode is bound to VariableName
                            // and to a SerialNumberEx built from the settings. Without one, only
                            // VariableName is passed, and the value is supplied through the
                            // variable name alone.
                            if (serialNumberVariable != null)
                            {
                                // Builds the serial-number object through the converter further
                                // down. It returns null when VectorDocumentUtil.CreateSerialNumber
                                // yields null.
                                SerialNumberEx serialNumberData = ConvertSerialNumberVariable(serialNumberVariable);
                                // The barcode's own newline flag is written onto the converted
                                // serial-number object. The same serial-number settings can
                                // therefore act differently for each barcode that uses them.
                                serialNumberData.IgnoreNewLineCharacter = barcodeProp.IsIgnoreNewLineInSerailizationText;
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertDataMatrixBarcodeShape(barcode, UHS), barcodeProp.VariableName, serialNumberData);
                            }
                            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.SEMI_T7_0516)
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertSEMI_T7_0516BarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            else
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertDataMatrixBarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            generated = true;
                        }
                    }
                }
                else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode) // QR Code
                {
                    // QR Code follows the same static, dynamic and serial-number pattern as Data
                    // Matrix; only the converter called differs.
                    if (barcodeProp.IsDynamic == false)
                    {
                        vectorBase.AddBarcode(ConvertQRCodeBarcodeShape(barcode, UHS));
                        generated = true;
                    }
                    else
                    {
                        // The same VectorImage requirement as above: a dynamic QR code on any
                        // other target is skipped and the method returns false.
                        if (vectorBase is VectorImage)
                        {
                            if (serialNumberVariable != null)
                            {
                                SerialNumberEx serialNumberData = ConvertSerialNumberVariable(serialNumberVariable);
                                serialNumberData.IgnoreNewLineCharacter = barcodeProp.IsIgnoreNewLineInSerailizationText;
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertQRCodeBarcodeShape(barcode, UHS), barcodeProp.VariableName, serialNumberData);
                            }
                            else
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertQRCodeBarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            generated = true;
                        }
                    }
                }
                else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode) // MicroQR Code
                {
                    // Micro QR follows the same three-way pattern and calls
                    // ConvertMicroQRCodeBarcodeShape on every path.
                    if (barcodeProp.IsDynamic == false)
                    {
                        vectorBase.AddBarcode(ConvertMicroQRCodeBarcodeShape(barcode, UHS));
                        generated = true;
                    }
                    else
                    {
                        if (vectorBase is VectorImage)
                        {
                            if (serialNumberVariable != null)
                            {
                                SerialNumberEx serialNumberData = ConvertSerialNumberVariable(serialNumberVariable);
                                serialNumberData.IgnoreNewLineCharacter = barcodeProp.IsIgnoreNewLineInSerailizationText;
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertMicroQRCodeBarcodeShape(barcode, UHS), barcodeProp.VariableName, serialNumberData);
                            }
                            else
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertMicroQRCodeBarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            generated = true;
                        }
                    }
                }
                else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417) // PDF417
                {
                    // PDF417 follows the same pattern, calling ConvertPdfBarcodeShape on every
                    // path.
                    if (barcodeProp.IsDynamic == false)
                    {
                        vectorBase.AddBarcode(ConvertPdfBarcodeShape(barcode, UHS));
                        generated = true;
                    }
                    else
                    {
                        if (vectorBase is VectorImage)
                        {
                            if (serialNumberVariable != null)
                            {
                                SerialNumberEx serialNumberData = ConvertSerialNumberVariable(serialNumberVariable);
                                serialNumberData.IgnoreNewLineCharacter = barcodeProp.IsIgnoreNewLineInSerailizationText;
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertPdfBarcodeShape(barcode, UHS), barcodeProp.VariableName, serialNumberData);
                            }
                            else
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertPdfBarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            generated = true;
                        }
                    }
                }
                else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417) // MacroPDF417
                {
                    // MacroPDF417 has its own settings class and converter but the same static and
                    // dynamic handling.
                    if (barcodeProp.IsDynamic == false)
                    {
                        vectorBase.AddBarcode(ConvertMacroPdfBarcodeShape(barcode, UHS));
                        generated = true;
                    }
                    else
                    {
                        if (vectorBase is VectorImage)
                        {
                            if (serialNumberVariable != null)
                            {
                                SerialNumberEx serialNumberData = ConvertSerialNumberVariable(serialNumberVariable);
                                serialNumberData.IgnoreNewLineCharacter = barcodeProp.IsIgnoreNewLineInSerailizationText;
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertMacroPdfBarcodeShape(barcode, UHS), barcodeProp.VariableName, serialNumberData);
                            }
                            else
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertMacroPdfBarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            generated = true;
                        }
                    }
                }
                else
                {
                    // Every barcode type not named above is treated as linear. A type that falls
                    // through to here is read as LinearBarcodeSettings. Settings of another class
                    // make the `as` cast yield null, and the first access in the converter throws.
                    if (barcodeProp.IsDynamic == false)
                    {
                        vectorBase.AddBarcode(ConvertLinearBarcodeShape(barcode, UHS));
                        generated = true;
                    }
                    else
                    {
                        if (vectorBase is VectorImage)
                        {
                            if (serialNumberVariable != null)
                            {
                                SerialNumberEx serialNumberData = ConvertSerialNumberVariable(serialNumberVariable);
                                serialNumberData.IgnoreNewLineCharacter = barcodeProp.IsIgnoreNewLineInSerailizationText;
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertLinearBarcodeShape(barcode, UHS),barcodeProp.VariableName, serialNumberData);
                                
                            }
                            else
                            {
                                ((VectorImage)vectorBase).AddDynamicBarcode(ConvertLinearBarcodeShape(barcode, UHS), barcodeProp.VariableName);
                            }
                            generated = true;
                        }
                    }
                }

                // True here means the barcode was handed to the vector data. Any conversion
                // failure has already left through the catch as an exception.
                return generated;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Creates an bezierPath data in ScanMaster
        /// </summary>
        /// <param name="vectorBase"></param>
        /// <param name="bezierPath"></param>
        /// <param name="UHS">The z value that is applied when convert 2D shape to 3D shape.</param>
        /// <CRC>5E9181F4</CRC> <MetaDataID>{c4127f40-1fa7-4846-b407-47da4ef1e34b}</MetaDataID>
        public static void AddShape(this VectorBase vectorBase, IxtadorBezierPath bezierPath, float UHS, float maximumSegmentationError)
        {
            try
            {
                // One Degree3BezierShape is built for the whole path, with no splitting by segment
                // in this method.
                Degree3BezierShape deg3Bezier = new Degree3BezierShape();

                // Control points are added in their stored order; the order is the only structure
                // the shape receives.
                foreach (IxtadorPoint controlPoint in bezierPath.ControlPoints)
                {
                    // Each point is raised by UHS on Z only. For example, (1, 2, 0) with UHS 3
                    // becomes (1, 2, 3).
                    deg3Bezier.AddControlPoint(new Point3D(controlPoint.X, controlPoint.Y, controlPoint.Z + UHS));
                }

                // Closure is worked out by BezierUtil.IsBezierClosed from the path, not copied
                // from a flag on the shape.
                deg3Bezier.Closed = BezierUtil.IsBezierClosed(bezierPath);
                ((IScanShape)deg3Bezier).MaximumSegmentationError = maximumSegmentationError;
                // Same optional cutter compensation as arcs and polylines: direction, width and
                // extension style when present.
                CutterCompensationProperties ccp = bezierPath.GetCutterCompensationProperty();
                if (ccp != null)
                {
                    deg3Bezier.CutterCompensationDirection = ccp.Direction;
                    deg3Bezier.CutterCompensationWidth = ccp.Width;
                    deg3Bezier.CutterCompensationExtensionStyle = ccp.ExtensionStyle;
                }
                vectorBase.AddDeg3BezierPath(deg3Bezier);
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }


        #endregion Shape

        /// <summary>
        /// This static methode convert an <see cref="Ixtador.Framework.Hatch.HatchPattern"/> to an <see cref="WelveVex.ScanDevice.Base.HatchPattern"/>.
        /// </summary>
        /// <param name="hatchPatterns"></param>
        /// <returns>
        /// An <see cref="WelveVex.ScanDevice.Base.HatchPattern"/> instance if the convertion succeeded, otherwise it returns null.
        /// </returns>
        /// <CRC>E9422D6C</CRC> <MetaDataID>{a4904e1a-e8fd-4e8e-8ab8-41c3a3de4651}</MetaDataID>
        public static IList<WelveVex.ScanDevice.Base.HatchPattern> AddHatchPattern(IList<Ixtador.Framework.Hatch.HatchPattern> hatchPatterns)
        {
            // Converts hatch patterns one for one into their WelveVex counterparts. The private
            // hatch path also calls it to fill each HatchShape.
            try
            {
                // A new list is built on every call and the input list is only read. An empty
                // input returns an empty list. A null input makes the foreach throw, and the catch
                // rethrows.
                List<WelveVex.ScanDevice.Base.HatchPattern> resultPatterns = new List<WelveVex.ScanDevice.Base.HatchPattern>();
                foreach (Ixtador.Framework.Hatch.HatchPattern hatchPattern in hatchPatterns)
                {
                    // Stays null for any style that has no case below, and such a pattern is then
                    // left out of the result.
                    WelveVex.ScanDevice.Base.HatchPattern pattern = null;
                    // Style chooses the explicit cast. If Style does not match the object's
                    // runtime type, the cast throws InvalidCastException and the catch rethrows
                    // it.
                    switch (hatchPattern.Style)
                    {
                        // Line hatching: angle, base point, spacing, border gap and the
                        // incremental-rotation settings are copied field by field.
                        case HatchingStyle.Line:
                            {
                                // The explicit cast relies on the Style tag matching the object's
                                // class.
                                Ixtador.Framework.Hatch.HatchPatternLine patternLine = (Ixtador.Framework.Hatch.HatchPatternLine)hatchPattern;
                                // Every enum is cast across the two libraries by its underlying
                                // integer value, so both sides must keep the same numbers.
                                // Reordering either enum changes which member a value lands on,
                                // with no compile error. Laser parameters are loaded from the
                                // profile file named on the pattern.
                                pattern = new WelveVex.ScanDevice.Base.HatchPatternLine()
                                {
                                    //Base functionalities
                                    Angle = patternLine.Angle,
                                    BaseX = patternLine.BaseX,
                                    BaseY = patternLine.BaseY,
                                    BorderGap = patternLine.BorderGap,
                                    BorderGapDirection = (WelveVex.ScanDevice.Base.HatchLineBorderGapDirection)patternLine.BorderGapDirection,
                                    CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)patternLine.CornerStyle,
                                    LineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)patternLine.LineStyle,
                                    Spacing = patternLine.Spacing,
                                    WithOffset = patternLine.WithOffset,
                                    OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)patternLine.OffsetAlgorithm,

                                    ApplySmoothing = patternLine.ApplySmoothing,
                                    IndividualHatchLineRepeatCount = patternLine.IndividualHatchLineRepeatCount,
                                    IsIncrementalRotationEnabled = patternLine.IsIncrementalRotationEnabled,
                                    IncrementalStepAngle = patternLine.IncrementalStepAngle,
                                    IncrementalStartAngle = patternLine.IncrementalStartAngle,
                                    IncrementalStepCount = patternLine.IncrementalStepCount,
                                    LaserParameters = ConvertLaserParametersFromFile(hatchPattern.LaserProfileName),
                                    LaserProfileName = hatchPattern.LaserProfileName
                                };
                            }
                            break;
                        // Offset hatching carries its gap, corner, offset and random-start
                        // settings; it has no angle or spacing.
                        case HatchingStyle.Offset:
                            {
                                Ixtador.Framework.Hatch.HatchPatternOffset patternOffset = (Ixtador.Framework.Hatch.HatchPatternOffset)hatchPattern;
                                // Laser parameters are loaded from the named profile file for each
                                // pattern. Two patterns naming the same profile read it twice, and
                                // a missing file or a null name leaves LaserParameters null while
                                // LaserProfileName is still copied.
                                pattern = new WelveVex.ScanDevice.Base.HatchPatternOffset()
                                {
                                    //Base functionalities
                                    OffsetGap = patternOffset.OffsetGap,
                                    CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)patternOffset.CornerStyle,
                                    OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)patternOffset.OffsetAlgorithm,
                                    OffsetStyle = (WelveVex.ScanDevice.Base.HatchOffsetStyle)patternOffset.OffsetStyle,
                                    ApplySmoothing = patternOffset.ApplySmoothing,
                                    IndividualHatchLineRepeatCount = patternOffset.IndividualHatchLineRepeatCount,
                                    LaserParameters = ConvertLaserParametersFromFile(patternOffset.LaserProfileName),
                                    LaserProfileName = patternOffset.LaserProfileName,
                                    EnableRandomStartings = patternOffset.EnableRandomStartings,
                                };
                            }
                            break;
                        // OffsetInOut has separate counts and gaps for inside and outside offsets;
                        // both pairs are copied.
                        case HatchingStyle.OffsetInOut:
                            {
                                Ixtador.Framework.Hatch.HatchPatternOffsetInOut patternOffsetInOut = (Ixtador.Framework.Hatch.HatchPatternOffsetInOut)hatchPattern;
                                // The same numeric enum mapping applies to CornerStyle and
                                // OffsetAlgorithm here as in the Line case.
                                pattern = new WelveVex.ScanDevice.Base.HatchPatternOffsetInOut()
                                {
                                    //Base functionalities
                                    InsideOffsetCount = patternOffsetInOut.InsideOffsetCount,
                                    InsideOffsetGap = patternOffsetInOut.InsideOffsetGap,
                                    OutsideOffsetCount = patternOffsetInOut.OutsideOffsetCount,
                                    OutsideOffsetGap = patternOffsetInOut.OutsideOffsetGap,
                                    CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)patternOffsetInOut.CornerStyle,
                                    OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)patternOffsetInOut.OffsetAlgorithm,
                                    ApplySmoothing = patternOffsetInOut.ApplySmoothing,
                                    IndividualHatchLineRepeatCount = patternOffsetInOut.IndividualHatchLineRepeatCount,
                                    LaserParameters = ConvertLaserParametersFromFile(patternOffsetInOut.LaserProfileName),
                                    LaserProfileName = patternOffsetInOut.LaserProfileName,
                                };
                            }
                            break;
                        // Helix hatching is defined by its gap and helix style plus the shared
                        // corner, offset and smoothing settings.
                        case HatchingStyle.Helix:
                            {
                                Ixtador.Framework.Hatch.HatchPatternHelix patternHelix = (Ixtador.Framework.Hatch.HatchPatternHelix)hatchPattern;
                                // HelixStyle is cast by number like the other enums.
                                pattern = new WelveVex.ScanDevice.Base.HatchPatternHelix()
                                {
                                    //Base functionalities
                                    HelixGap = patternHelix.HelixGap,
                                    CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)patternHelix.CornerStyle,
                                    OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)patternHelix.OffsetAlgorithm,
                                    HelixStyle = (WelveVex.ScanDevice.Base.HelixStyle)patternHelix.HelixStyle,
                                    ApplySmoothing = patternHelix.ApplySmoothing,
                                    IndividualHatchLineRepeatCount = patternHelix.IndividualHatchLineRepeatCount,
                                    LaserParameters = ConvertLaserParametersFromFile(patternHelix.LaserProfileName),
                                    LaserProfileName = patternHelix.LaserProfileName
                                };
                            }
                            break;
                        // RectLine repeats every Line property and adds start and end offsets,
                        // equalize distance and line reduction.
                        case HatchingStyle.RectLine:
                            {
                                Ixtador.Framework.Hatch.HatchPatternRectLine patternLine = (Ixtador.Framework.Hatch.HatchPatternRectLine)hatchPattern;
                                // The shared block mirrors the Line case field for field. A field
                                // added to Line hatching has to be added here as well, or RectLine
                                // patterns will leave it at its default.
                                pattern = new WelveVex.ScanDevice.Base.HatchPatternRectLine()
                                {
                                    //Base functionalities
                                    Angle = patternLine.Angle,
                                    BaseX = patternLine.BaseX,
                                    BaseY = patternLine.BaseY,
                                    BorderGap = patternLine.BorderGap,
                                    BorderGapDirection = (WelveVex.ScanDevice.Base.HatchLineBorderGapDirection)patternLine.BorderGapDirection,
                                    CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)patternLine.CornerStyle,
                                    LineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)patternLine.LineStyle,
                                    Spacing = patternLine.Spacing,
                                    WithOffset = patternLine.WithOffset,
                                    OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)patternLine.OffsetAlgorithm,
                                    ApplySmoothing = patternLine.ApplySmoothing,
                                    IndividualHatchLineRepeatCount = patternLine.IndividualHatchLineRepeatCount,
                                    IsIncrementalRotationEnabled = patternLine.IsIncrementalRotationEnabled,
                                    IncrementalStepAngle = patternLine.IncrementalStepAngle,
                                    IncrementalStartAngle = patternLine.IncrementalStartAngle,
                                    IncrementalStepCount = patternLine.IncrementalStepCount,
                                    //Extended functionalities
                                    StartOffset = patternLine.StartOffset,
                                    EndOffset = patternLine.EndOffset,
                                    EqualizeDistance = patternLine.EqualizeDistance,
                                    LineReduction = patternLine.LineReduction,
                                    LaserParameters = ConvertLaserParametersFromFile(patternLine.LaserProfileName),
                                    LaserProfileName = patternLine.LaserProfileName
                                };
                            }
                            break;
                    } // switch (hatchPattern.Style)

                    // Only patterns whose style has a case above reach the result list, so the
                    // output can be shorter than the input.
                    if (pattern != null)
                    {
                        resultPatterns.Add(pattern);
                    }
                } // foreach (Ixtador.Framework.Hatch.HatchPattern hatchPattern in hatchPatterns)
                // The result order follows the input order of the handled patterns.
                return resultPatterns;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }



        /// <summary>
        /// Loads laser parameters from a profile file name. FileNotFoundException and
        /// ArgumentNullException are swallowed and give null, so a missing or unnamed profile still
        /// yields a hatch pattern, just without laser data. Any other exception type goes to the
        /// outer catch and is rethrown.
        /// </summary>
        private static WelveVex.ScanDevice.Base.LaserParameters ConvertLaserParametersFromFile(string fileName)
        {
            try
            {
                // Stays null when either swallowed exception occurs.
                WelveVex.ScanDevice.Base.LaserParameters laserParameters = null;
                try
                {
                    // CreateLaserParameters reads the file each time; there is no cache here.
                    laserParameters = WelveVex.ScanDevice.Base.LaserParameters.CreateLaserParameters(fileName);
                }
                catch (FileNotFoundException)
                { }
                catch (ArgumentNullException)
                { }

                // Null is a valid result and means "no profile data" to the callers in
                // AddHatchPattern.
                return laserParameters;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds a LinearBarcodeShape from LinearBarcodeSettings. Height and width are the base
        /// values scaled by their ratios and cast to float. Angle, location and flips come from the
        /// barcode object; text, print ratio, quiet zone and inversion come from the settings.
        /// </summary>
        static WelveVex.ScanDevice.LinearBarcodeShape ConvertLinearBarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                WelveVex.ScanDevice.LinearBarcodeShape linearBarcodeShape = new WelveVex.ScanDevice.LinearBarcodeShape();
                // Each converter reads its settings from the barcode; the dispatcher in the
                // barcode AddShape has already chosen the converter by BarcodeType.
                BarcodeSettings barcodeSetting = barcode.BarcodeSettings;
                // `as` yields null when the settings are of another class. The first member access
                // below then throws NullReferenceException, which the catch rethrows.
                Ixtador.Framework.Barcode.LinearBarcodeSettings linearBarcodeSettings = barcodeSetting as Ixtador.Framework.Barcode.LinearBarcodeSettings;

                // The barcode type is mapped by numeric enum cast, so the linear type numbers must
                // match between the libraries.
                linearBarcodeShape.BarcodeType = (WelveVex.ScanDevice.Base.BarcodeType)linearBarcodeSettings.BarcodeType;
                // For example, Height 10 with HeightRatio 0.5 gives a shape height of 5.
                linearBarcodeShape.Height = (float)(linearBarcodeSettings.Height * linearBarcodeSettings.HeightRatio);
                // Width is scaled the same way. For example, Width 40 with WidthRatio 1.25 gives
                // 50.
                linearBarcodeShape.Width = (float)(linearBarcodeSettings.Width * linearBarcodeSettings.WidthRatio);
                // Print ratio is copied unscaled.
                linearBarcodeShape.PrintRatio = linearBarcodeSettings.PrintRatio;
                linearBarcodeShape.Text = linearBarcodeSettings.Text;
                linearBarcodeShape.Angle = barcode.Angle;
                linearBarcodeShape.InvertImage = linearBarcodeSettings.InvertImage;
                linearBarcodeShape.QuietZone = linearBarcodeSettings.QuietZone;
                // Only Z is raised by UHS. The (float) cast changes nothing, since UHS is already
                // a float.
                linearBarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                linearBarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                linearBarcodeShape.FlipVertically = barcode.FlipVertically;
                // Read again here for DotDuration; the dispatcher read the same property for
                // IsDynamic and VariableName.
                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);

                // DotDuration only matters for Dot and DotCircle hatch patterns. An unknown
                // pattern type gives a null HatchPattern.
                linearBarcodeShape.HatchPattern = ConvertBarcodeHatchPattern(linearBarcodeSettings.HatchPattern, barcodeProperties.DotDuration);
                // Marking order is mapped by numeric enum cast.
                linearBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)linearBarcodeSettings.MarkingOrder;
                // Human-readable text is optional. Null HumanReadableTextData gives null
                // HumanReadableData.
                linearBarcodeShape.HumanReadableData = ConvertBarcodeHumanReadableData(linearBarcodeSettings.HumanReadableTextData);

                // A new shape object is returned on every call. The dynamic paths call the
                // converter once per AddDynamicBarcode call.
                return linearBarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds a DataMatrixBarcodeShape. Unlike the linear converter it has no width, ratio or
        /// print ratio. It uses Height as stored and adds data format, size, auto-expand and the
        /// two scan directions.
        /// </summary>
        static WelveVex.ScanDevice.DataMatrixBarcodeShape ConvertDataMatrixBarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                // The barcode AddShape also calls this converter for SEMI_T7_0516 barcodes on its
                // static and serial-number paths.
                WelveVex.ScanDevice.DataMatrixBarcodeShape dataMatrixBarcodeShape = new WelveVex.ScanDevice.DataMatrixBarcodeShape();
                BarcodeSettings barcodeSetting = barcode.BarcodeSettings;
                // Same `as` rule as the linear converter: settings of another class throw at the
                // next line.
                Ixtador.Framework.Barcode.DataMatrixSettings dataMatrixBarcodeSettings = barcodeSetting as Ixtador.Framework.Barcode.DataMatrixSettings;
                // Height is cast to float and used without a ratio.
                dataMatrixBarcodeShape.Height = (float)dataMatrixBarcodeSettings.Height;
                dataMatrixBarcodeShape.Text = dataMatrixBarcodeSettings.Text;
                dataMatrixBarcodeShape.Angle = barcode.Angle;
                dataMatrixBarcodeShape.InvertImage = dataMatrixBarcodeSettings.InvertImage;
                dataMatrixBarcodeShape.QuietZone = dataMatrixBarcodeSettings.QuietZone;
                // Only Z is raised by UHS.
                dataMatrixBarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                // Format and size are mapped by numeric enum cast, so both enums must keep
                // matching values.
                dataMatrixBarcodeShape.DataMatrixFormat = (DataMatrixFormat)dataMatrixBarcodeSettings.DataFormat;
                dataMatrixBarcodeShape.DataMatrixSize = (DataMatrixSize)dataMatrixBarcodeSettings.Size;
                dataMatrixBarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                dataMatrixBarcodeShape.FlipVertically = barcode.FlipVertically;
                // Auto-expand is copied as a plain flag.
                dataMatrixBarcodeShape.AutoExpand = dataMatrixBarcodeSettings.AutoExpand;


                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                // The same hatch pattern conversion as the other barcodes, using the barcode's
                // DotDuration.
                dataMatrixBarcodeShape.HatchPattern = ConvertBarcodeHatchPattern(dataMatrixBarcodeSettings.HatchPattern, barcodeProperties.DotDuration);
                dataMatrixBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)dataMatrixBarcodeSettings.MarkingOrder;
                // Hatching direction and hatch-line direction both map onto BarcodeScanDirection
                // by numeric value.
                dataMatrixBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)dataMatrixBarcodeSettings.HatchingDirection;
                dataMatrixBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)dataMatrixBarcodeSettings.HatchLineDirection;
                return dataMatrixBarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Builds a SemiT70516BarcodeShape with text, angle, inversion, quiet zone, location, flips
        /// and the two scan directions. Height, hatch pattern and marking order are not set here,
        /// so those keep the shape's defaults.
        /// </summary>
        static WelveVex.ScanDevice.SemiT70516BarcodeShape ConvertSEMI_T7_0516BarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                // Only the dynamic path without a serial number reaches this converter.
                var semiT70516BarcodeShape = new SemiT70516BarcodeShape();
                BarcodeSettings barcodeSetting = barcode.BarcodeSettings;
                // Cast to SEMI_T7_0516Settings; another settings class yields null and the next
                // line throws.
                var semiT70516BarcodeSettings = barcodeSetting as Ixtador.Framework.Barcode.SEMI_T7_0516Settings;
                semiT70516BarcodeShape.Text = semiT70516BarcodeSettings.Text;
                semiT70516BarcodeShape.Angle = barcode.Angle;
                semiT70516BarcodeShape.InvertImage = semiT70516BarcodeSettings.InvertImage;
                semiT70516BarcodeShape.QuietZone = semiT70516BarcodeSettings.QuietZone;
                // Location Z is raised by UHS, as in every other barcode converter.
                semiT70516BarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                semiT70516BarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                semiT70516BarcodeShape.FlipVertically = barcode.FlipVertically;


                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                // The directions are mapped by numeric enum cast onto BarcodeScanDirection.
                semiT70516BarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)semiT70516BarcodeSettings.HatchingDirection;
                semiT70516BarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)semiT70516BarcodeSettings.HatchLineDirection;
                // The returned shape carries no hatch pattern from this method.
                return semiT70516BarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds a QRCodeBarcodeShape. Besides the shared placement fields it maps size, encoding
        /// mode, error-correction level and mask pattern by numeric enum cast.
        /// </summary>
        static WelveVex.ScanDevice.QRCodeBarcodeShape ConvertQRCodeBarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                var qrCodeBarcodeShape = new WelveVex.ScanDevice.QRCodeBarcodeShape();
                // Casts straight from barcode.BarcodeSettings; a settings object of another class
                // throws at the next line.
                var qrCodeBarcodeSettings = barcode.BarcodeSettings as Ixtador.Framework.Barcode.QRCodeSettings;
                qrCodeBarcodeShape.Height = (float)qrCodeBarcodeSettings.Height;
                qrCodeBarcodeShape.Text = qrCodeBarcodeSettings.Text;
                qrCodeBarcodeShape.Angle = barcode.Angle;
                qrCodeBarcodeShape.InvertImage = qrCodeBarcodeSettings.InvertImage;
                qrCodeBarcodeShape.QuietZone = qrCodeBarcodeSettings.QuietZone;
                qrCodeBarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                // QRCodeSize is mapped by number. A size value with no counterpart still casts,
                // because C# enum casts do not check range.
                qrCodeBarcodeShape.CodeSize = (WelveVex.ScanDevice.Base.QRCodeSize)qrCodeBarcodeSettings.QRCodeSize;
                qrCodeBarcodeShape.EncodingMode = (WelveVex.ScanDevice.Base.QRCodeEncodingMode)qrCodeBarcodeSettings.EncodingMode;
                qrCodeBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.QRCodeErrorCorrectionLevel)qrCodeBarcodeSettings.ErrorCorrectionLevel;
                qrCodeBarcodeShape.MaskPattern = (WelveVex.ScanDevice.Base.QRCodeMaskPattern)qrCodeBarcodeSettings.MaskPattern;
                qrCodeBarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                qrCodeBarcodeShape.FlipVertically = barcode.FlipVertically;
                // Auto-expand, hatch pattern, marking order and scan directions follow the Data
                // Matrix layout.
                qrCodeBarcodeShape.AutoExpand = qrCodeBarcodeSettings.AutoExpand;

                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                // Uses the same DotDuration-based hatch pattern conversion as the other barcodes.
                qrCodeBarcodeShape.HatchPattern = ConvertBarcodeHatchPattern(qrCodeBarcodeSettings.HatchPattern, barcodeProperties.DotDuration);
                qrCodeBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)qrCodeBarcodeSettings.MarkingOrder;
                qrCodeBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)qrCodeBarcodeSettings.HatchingDirection;
                qrCodeBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)qrCodeBarcodeSettings.HatchLineDirection;
                return qrCodeBarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same layout as the QR converter, but the settings use different member names. Version
        /// becomes CodeSize, EncodeMode becomes EncodingMode and Mask becomes MaskPattern.
        /// </summary>
        static WelveVex.ScanDevice.MicroQRCodeBarcodeShape ConvertMicroQRCodeBarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                var microQRCodeBarcodeShape = new WelveVex.ScanDevice.MicroQRCodeBarcodeShape();
                // Casts to MicroQRCodeSettings; another class yields null and the next line
                // throws.
                var microQRCodeBarcodeSettings = barcode.BarcodeSettings as Ixtador.Framework.Barcode.MicroQRCodeSettings;
                microQRCodeBarcodeShape.Height = (float)microQRCodeBarcodeSettings.Height;
                microQRCodeBarcodeShape.Text = microQRCodeBarcodeSettings.Text;
                microQRCodeBarcodeShape.Angle = barcode.Angle;
                microQRCodeBarcodeShape.InvertImage = microQRCodeBarcodeSettings.InvertImage;
                microQRCodeBarcodeShape.QuietZone = microQRCodeBarcodeSettings.QuietZone;
                microQRCodeBarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                // Version is cast by number onto MicroQRCodeSize.
                microQRCodeBarcodeShape.CodeSize = (MicroQRCodeSize)microQRCodeBarcodeSettings.Version;
                // EncodeMode is cast by number onto MicroQRCodeEncodingMode.
                microQRCodeBarcodeShape.EncodingMode = (MicroQRCodeEncodingMode)microQRCodeBarcodeSettings.EncodeMode;
                microQRCodeBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.MicroQRCodeErrorCorrectionLevel)microQRCodeBarcodeSettings.ErrorCorrectionLevel;
                // Mask is cast by number onto MicroQRCodeMaskPattern.
                microQRCodeBarcodeShape.MaskPattern = (MicroQRCodeMaskPattern)microQRCodeBarcodeSettings.Mask;
                microQRCodeBarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                microQRCodeBarcodeShape.FlipVertically = barcode.FlipVertically;
                microQRCodeBarcodeShape.AutoExpand = microQRCodeBarcodeSettings.AutoExpand;

                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                microQRCodeBarcodeShape.HatchPattern = ConvertBarcodeHatchPattern(microQRCodeBarcodeSettings.HatchPattern, barcodeProperties.DotDuration);
                microQRCodeBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)microQRCodeBarcodeSettings.MarkingOrder;
                microQRCodeBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)microQRCodeBarcodeSettings.HatchingDirection;
                microQRCodeBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)microQRCodeBarcodeSettings.HatchLineDirection;
                return microQRCodeBarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds a PdfBarcodeShape. Width is copied directly, not scaled by a ratio as in the
        /// linear converter. Rows, columns, error-correction level and compaction mode are passed
        /// through as stored.
        /// </summary>
        static WelveVex.ScanDevice.PdfBarcodeShape ConvertPdfBarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                WelveVex.ScanDevice.PdfBarcodeShape pdfBarcodeShape = new WelveVex.ScanDevice.PdfBarcodeShape();
                BarcodeSettings barcodeSetting = barcode.BarcodeSettings;
                // Casts to PDF417BarcodeSetting; another class yields null and the next line
                // throws.
                Ixtador.Framework.Barcode.PDF417BarcodeSetting pdfBarcodelinearBarcodeSettings = barcodeSetting as Ixtador.Framework.Barcode.PDF417BarcodeSetting;
                // Height is cast to float with no ratio applied.
                pdfBarcodeShape.Height = (float)pdfBarcodelinearBarcodeSettings.Height;
                pdfBarcodeShape.Text = pdfBarcodelinearBarcodeSettings.Text;
                pdfBarcodeShape.Angle = barcode.Angle;
                pdfBarcodeShape.InvertImage = pdfBarcodelinearBarcodeSettings.InvertImage;
                pdfBarcodeShape.QuietZone = pdfBarcodelinearBarcodeSettings.QuietZone;
                pdfBarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                pdfBarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                pdfBarcodeShape.FlipVertically = barcode.FlipVertically;
                // Auto-expand is copied as a flag, as for Data Matrix and QR.
                pdfBarcodeShape.AutoExpand = pdfBarcodelinearBarcodeSettings.AutoExpand;

                //
                // For pdf417 barcode
                //
                {
                    // Error-correction level and compaction mode are mapped by numeric enum cast.
                    pdfBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.Pdf417ErrorCorrectionLevel)pdfBarcodelinearBarcodeSettings.ErrorCorrectionLevel;
                    pdfBarcodeShape.CompactMode = (WelveVex.ScanDevice.Base.Pdf417CompactionMode)pdfBarcodelinearBarcodeSettings.CompactMode;
                    // Width, rows and columns are copied as stored, with no scaling.
                    pdfBarcodeShape.Width = pdfBarcodelinearBarcodeSettings.Width;
                    pdfBarcodeShape.NumberOfRows = pdfBarcodelinearBarcodeSettings.Rows;
                    pdfBarcodeShape.NumberOfColumns = pdfBarcodelinearBarcodeSettings.Columns;
                }

                // DotDuration feeds the hatch pattern below, as in every barcode converter that
                // sets one.
                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                pdfBarcodeShape.HatchPattern = ConvertBarcodeHatchPattern(pdfBarcodelinearBarcodeSettings.HatchPattern, barcodeProperties.DotDuration);
                pdfBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)pdfBarcodelinearBarcodeSettings.MarkingOrder;
                pdfBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)pdfBarcodelinearBarcodeSettings.HatchingDirection;
                pdfBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)pdfBarcodelinearBarcodeSettings.HatchLineDirection;
                return pdfBarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Mirrors the PDF417 converter but reads MacroPDF417BarcodeSetting and casts to the
        /// Macro-specific enums. Keep the two in step when PDF fields change.
        /// </summary>
        static WelveVex.ScanDevice.MacroPdfBarcodeShape ConvertMacroPdfBarcodeShape(IxtadorBarcode barcode, float UHS)
        {
            try
            {
                var macroPdfBarcodeShape = new WelveVex.ScanDevice.MacroPdfBarcodeShape();
                // Settings of another class yield null and the next line throws.
                var macroPdfBarcodeSettings = barcode.BarcodeSettings as Ixtador.Framework.Barcode.MacroPDF417BarcodeSetting;
                macroPdfBarcodeShape.Height = (float)macroPdfBarcodeSettings.Height;
                macroPdfBarcodeShape.Text = macroPdfBarcodeSettings.Text;
                macroPdfBarcodeShape.Angle = barcode.Angle;
                macroPdfBarcodeShape.InvertImage = macroPdfBarcodeSettings.InvertImage;
                macroPdfBarcodeShape.QuietZone = macroPdfBarcodeSettings.QuietZone;
                macroPdfBarcodeShape.Location = new Point3D(barcode.Location.X, barcode.Location.Y, barcode.Location.Z + (float)UHS);
                macroPdfBarcodeShape.FlipHorizontally = barcode.FlipHorizontally;
                macroPdfBarcodeShape.FlipVertically = barcode.FlipVertically;
                macroPdfBarcodeShape.AutoExpand = macroPdfBarcodeSettings.AutoExpand;

                //
                // For pdf417 barcode
                //
                {
                    // Error-correction level and compaction mode go to the Macro-specific enums,
                    // again by number.
                    macroPdfBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.MacroPdf417ErrorCorrectionLevel)macroPdfBarcodeSettings.ErrorCorrectionLevel;
                    macroPdfBarcodeShape.CompactMode = (WelveVex.ScanDevice.Base.MacroPdf417CompactionMode)macroPdfBarcodeSettings.CompactMode;
                    // Width, rows and columns are copied as stored.
                    macroPdfBarcodeShape.Width = macroPdfBarcodeSettings.Width;
                    macroPdfBarcodeShape.NumberOfRows = macroPdfBarcodeSettings.Rows;
                    macroPdfBarcodeShape.NumberOfColumns = macroPdfBarcodeSettings.Columns;
                }

                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                // Same DotDuration-based hatch pattern conversion as the plain PDF417 shape.
                macroPdfBarcodeShape.HatchPattern = ConvertBarcodeHatchPattern(macroPdfBarcodeSettings.HatchPattern, barcodeProperties.DotDuration);
                macroPdfBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)macroPdfBarcodeSettings.MarkingOrder;
                macroPdfBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)macroPdfBarcodeSettings.HatchingDirection;
                macroPdfBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)macroPdfBarcodeSettings.HatchLineDirection;
                return macroPdfBarcodeShape;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// This method convert <see cref="Ixtador.Framework.Barcode.BarcodeHatchPattern"/> to <see cref="WelveVex.ScanDevice.BarcodeHatchPattern"/>.
        /// </summary>
        /// <param name="barcodeHatchPattern"></param>
        /// <param name="dotDuration"></param>
        /// <returns></returns>
        private static WelveVex.ScanDevice.BarcodeHatchPattern ConvertBarcodeHatchPattern(Ixtador.Framework.Barcode.BarcodeHatchPattern barcodeHatchPattern, int dotDuration)
        {
            // A null barcodeHatchPattern throws at the switch and is rethrown by the catch.
            try
            {
                // The pattern type chooses a factory method. Each case downcasts with `as`, so a
                // type tag that does not match the runtime class gives null and the member access
                // throws.
                switch (barcodeHatchPattern.BarcodeHatchPatternType)
                {
                    // Dot pattern: the only input is the dot duration from BarcodeProperties.
                    case BarcodeHatchPatternType.Dot:
                        {
                            // dotDuration is used here and in DotCircle only.
                            return WelveVex.ScanDevice.BarcodeHatchPattern.CreateDotHatchPattern(dotDuration);
                        }
                    // Helix pattern: the pitch is the only parameter.
                    case BarcodeHatchPatternType.Helix:
                        {
                            Ixtador.Framework.Barcode.HelixBarcodeHatchPattern helixBarcodeHatchPattern = barcodeHatchPattern as Ixtador.Framework.Barcode.HelixBarcodeHatchPattern;
                            // Helix ignores dotDuration.
                            return WelveVex.ScanDevice.BarcodeHatchPattern.CreateHelixHatchPattern(helixBarcodeHatchPattern.Pitch);
                        }
                    // Line pattern: spacing plus three flags, passed in the order spacing,
                    // vertical, serpentine, merge cells.
                    case BarcodeHatchPatternType.Line:
                        {
                            // Keeps a typed reference to read the three flags.
                            Ixtador.Framework.Barcode.LineBarcodeHatchPattern linePattern = barcodeHatchPattern as Ixtador.Framework.Barcode.LineBarcodeHatchPattern;
                            // A second `as` on the same object only to read Spacing; it refers to
                            // the same instance as linePattern.
                            float lineSpace = (barcodeHatchPattern as Ixtador.Framework.Barcode.LineBarcodeHatchPattern).Spacing;
                            bool vertical = linePattern.Vertical;
                            bool serpentine = linePattern.Serpentine;
                            bool mergeCells = linePattern.MergeCells;
                            // The factory parameter order matters; swapping the boolean arguments
                            // would not be caught by the compiler.
                            return WelveVex.ScanDevice.BarcodeHatchPattern.CreateLineHatchPattern(lineSpace, vertical, serpentine, mergeCells);
                        }
                    // Circle pattern: only the circle radius is passed.
                    case BarcodeHatchPatternType.Circle:
                        {
                            // The cast and the member access are in one expression; a class
                            // mismatch throws here.
                            return WelveVex.ScanDevice.BarcodeHatchPattern.CreateCircleHatchPattern((barcodeHatchPattern as Ixtador.Framework.Barcode.CircleBarcodeHatchPattern).CircleRadius);
                        }
                    // DotCircle pattern: radius, dots per circle and the shared dot duration.
                    case BarcodeHatchPatternType.DotCircle:
                        {
                            // Typed reference used to read the radius and the dots-per-circle
                            // count.
                            Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern dotCirclePattern = barcodeHatchPattern as Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern;
                            float r = dotCirclePattern.CircleRadius;
                            int dpc = dotCirclePattern.DotsPerCircle;
                            // For example, radius 0.1 with 8 dots per circle and the barcode's dot
                            // duration.
                            return WelveVex.ScanDevice.BarcodeHatchPattern.CreateDotCircleHatchPattern(r, dpc, dotDuration);
                        }
                    // Any other pattern type is not supported by this mapping.
                    default:
                        {
                            // Returns null, which leaves the barcode shape's HatchPattern null.
                            return null;
                        }
                }
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// This method adds a <see cref="IxtadorHatch"/> as a <see cref="WelveVex.ScanDevice.HatchShape"/> to the vector data.
        /// </summary>
        /// <param name="vectorBase"></param>
        /// <param name="hatch"></param>
        /// <param name="UHS"></param>
        /// <CRC>86187EE9</CRC> <MetaDataID>{bb11f3db-0afc-4639-8faf-ad99794ee856}</MetaDataID>
        public static void AddShape(this VectorBase vectorBase,IxtadorHatch hatch, float UHS)
        {
            // All the hatch work happens in ConvertHatchShape; this overload only turns the
            // extension call into a static one.
            try
            {
                // A hatch without boundary shapes or without patterns adds nothing and raises no
                // error.
                ConvertHatchShape(hatch, UHS, vectorBase);
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// This static methode convert an <see cref="IxtadorBarcode"/> to a <see cref="WelveVex.ScanDevice.Base.BarcodeHumanReadableData"/> instance.
        /// </summary>
        /// <param name="hrtInfo"></param>
        /// <returns></returns>
        /// <CRC>F45AA47F</CRC> <MetaDataID>{b25c0b97-58ca-4f14-9c04-6c5b60769fac}</MetaDataID>
        private static WelveVex.ScanDevice.Base.BarcodeHumanReadableData ConvertBarcodeHumanReadableData(HumanReadableTextInfo hrtInfo)
        {
            // Copies the optional human-readable text settings of a linear barcode into the device
            // type.
            try
            {
                // Stays null when no settings are given, so such barcodes carry no human-readable
                // data.
                WelveVex.ScanDevice.Base.BarcodeHumanReadableData hrData = null;
                // Null input returns null without an exception.
                if (hrtInfo != null)
                {
                    hrData = new WelveVex.ScanDevice.Base.BarcodeHumanReadableData();
                    // Each field is copied one for one. Some are renamed on the way, e.g.
                    // UseDefaultTextHeight becomes AutoCalculateTextHeight.
                    hrData.ShowHumanReadableText = hrtInfo.ShowHumanReadableText;
                    hrData.HatchLineAngle = hrtInfo.HumanReadableHatchLineAngle;
                    hrData.HatchLineGap = hrtInfo.HumanReadableHatchLineGap;
                    hrData.HatchType = hrtInfo.HumanReadableHatchType;
                    hrData.TextHeight = hrtInfo.HumanReadableTextHeight;
                    hrData.FontName = hrtInfo.HumanReadableFontName;
                    // UseDefaultTextHeight is stored as AutoCalculateTextHeight; the two names
                    // describe the same flag.
                    hrData.AutoCalculateTextHeight = hrtInfo.UseDefaultTextHeight;
                    hrData.MarkingOrder = hrtInfo.HumanReadableTextMarkingOrder;
                    hrData.JustifyText = hrtInfo.JustifyText;
                    hrData.AutoCalculateTextMargin = hrtInfo.AutoCalculateTextMargin;
                    // Margins are copied one side at a time into the TextMargin object the new
                    // instance already holds. If either TextMargin is null, this line throws.
                    hrData.TextMargin.TopMargin = hrtInfo.TextMargin.TopMargin;
                    hrData.TextMargin.BottomMargin = hrtInfo.TextMargin.BottomMargin;
                    hrData.TextMargin.LeftMargin = hrtInfo.TextMargin.LeftMargin;
                    hrData.TextMargin.RightMargin = hrtInfo.TextMargin.RightMargin;
                }
                // The result is either null or a fully filled instance.
                return hrData;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Convert a SerialNumberVariableSettings to SerialNumber.
        /// </summary>
        /// <CRC>20E3BED8</CRC> <MetaDataID>{0df8c718-4eb9-405a-ac55-711dcafbaa29}</MetaDataID>
        public static WelveVex.ScanDevice.Base.SerialNumberEx ConvertSerialNumberVariable(ScanMaster.Data.SerialNumber.SerialNumberVariableSettings serialNumberVariable)
        {
            // Builds the device serial-number object used by dynamic barcodes in AddShape.
            try
            {
                // Stays null when the base serial number cannot be created.
                WelveVex.ScanDevice.Base.SerialNumberEx serialNumber = null;
                // The settings are turned into a base SerialNumber by VectorDocumentUtil on the
                // application object.
                WelveVex.ScanDevice.Base.SerialNumber serialNumberData = ScanMaster.AppObject.VectorDocumentUtil.CreateSerialNumber(serialNumberVariable);
                // The base object is wrapped in SerialNumberEx only when it is not null.
                if (serialNumberData != null)
                {
                    // SerialNumberEx wraps the base serial number; the barcode path then sets
                    // IgnoreNewLineCharacter on this wrapper.
                    serialNumber = new WelveVex.ScanDevice.Base.SerialNumberEx(serialNumberData);
                }
                // Callers in the barcode AddShape set IgnoreNewLineCharacter on this value
                // straight away.
                return serialNumber;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        #endregion Shape Factory
        #endregion Public Method

        #region Private Method

        #region For Shape

        /// <summary>
        /// Instead of a polyline return set of lines arcs and beziers
        /// Represents data with LeadIn and LeadOut.
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="lIprop"></param>
        /// <param name="UHS"></param>
        /// <param name="vectorimage"></param>
        /// <CRC>9285BD77</CRC> <MetaDataID>{EDAFF55A-568E-4B8E-BAF8-4BE92E9DC019}</MetaDataID>
        private static void AddShape(IxtadorPolyline polyline, LILOProperties lIprop
            , float UHS, VectorBase vectorimage)
        {
            // Expands the polyline with its lead-in/lead-out and sends each resulting polyline or
            // elliptical arc to the vector data.
            try
            {
                // LeadInOutUtil receives UHS itself. Resulting polylines are sent with their
                // vertex Z as returned, while resulting arcs go through the public arc overload,
                // which adds UHS to their centre Z.
                var resultShapes = LeadInOutUtil.CreateResultedShapes(polyline, lIprop, UHS);
                // Result shapes that are neither polyline nor arc are not sent.
                foreach (IxtadorShape shape in resultShapes)
                {
                    // Polylines from the expansion become PolylineShape objects built vertex by
                    // vertex.
                    if (shape.ShapeType == ShapeType.Polyline)
                    {
                        // The explicit cast follows the ShapeType check.
                        IxtadorPolyline lineShape = (IxtadorPolyline)shape;

                        // A new PolylineShape for each resulting polyline; vertices keep their
                        // order.
                        PolylineShape vectorData = new WelveVex.ScanDevice.PolylineShape();

                        //
                        // Its necessery to add points to polyline before Close property is enabled, because of performance problems
                        //
                        foreach (Ixtador.Framework.Shapes.IxtadorPoint point in lineShape.Vertices)
                            AddVertex(vectorData, point.X, point.Y, point.Z);

                        // Closure is copied from the resulting polyline, not from the input
                        // polyline.
                        vectorData.Closed = lineShape.Closed;

                        // Cutter compensation is read from each resulting shape, not from the
                        // input polyline. Each lead segment therefore carries whatever property
                        // LeadInOutUtil gave it.
                        CutterCompensationProperties ccp = ((IxtadorShape)lineShape).GetCutterCompensationProperty();
                        if (ccp != null)
                        {
                            vectorData.CutterCompensationDirection = ccp.Direction;
                            vectorData.CutterCompensationWidth = ccp.Width;
                            vectorData.CutterCompensationExtensionStyle = ccp.ExtensionStyle;
                        }

                        // Added once all vertices, closure and compensation are set.
                        vectorimage.AddPolyline(vectorData);
                    }
                    else if (shape.ShapeType == ShapeType.EllipticalArc)
                    {
                        // Arcs from the expansion reuse the public elliptical-arc overload.
                        IxtadorEllipticalArc eArc = (IxtadorEllipticalArc)shape;
                        // The arc's own maximum segmentation error is used, since this path has no
                        // caller-supplied tolerance.
                        AddShape(vectorimage, eArc, UHS, eArc.GetMaximumSegmentationError());
                    }
                }
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Wraps each vertex in a Point3D, with coordinates passed unchanged.
        /// </summary>
        static void AddVertex(PolylineShape vectorData, float x, float y, float z)
        {
            try
            {
                // PolylineShape.AddVertex appends in call order, so the caller's loop order is the
                // vertex order.
                vectorData.AddVertex(new Point3D(x, y, z));
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Builds one HatchShape for each IxtadorHatch. Boundary geometry goes in first, then the
        /// converted patterns, and the shape is added at height UHS plus the hatch's elevation.
        /// </summary>
        private static void ConvertHatchShape(IxtadorHatch hatch, float UHS, VectorBase vectorBase)
        {
            try
            {
                // One HatchShape per hatch. It is filled in place by ApplyLILO and AddHatchPattern
                // before AddHatch hands it over.
                HatchShape hatchShape = new HatchShape();
                //
                // Set LILO (leadin and leadout)
                //
                LILOProperties lilo = hatch.GetLILOProperty();

                // Apply the lilo
                if (hatch.BoundaryShapeList.Count > 0)
                {
                    // A hatch with no boundary shapes or no patterns adds nothing to the vector
                    // data and raises no error.
                    if (hatch.PatternList.Count > 0)
                    {
                        // Boundary geometry has to be in the shape before it is added. The pattern
                        // list is passed in as well, because the smallest pattern spacing sets the
                        // geometric tolerance used to explode the boundary.
                        ApplyLILO(hatch.BoundaryShapeList, hatch.PatternList, hatchShape);

                        IList<Ixtador.Framework.Hatch.HatchPattern> patterns = new List<Ixtador.Framework.Hatch.HatchPattern>();
                        foreach (Ixtador.Framework.Hatch.HatchPattern pattern in hatch.PatternList)
                        {
                            patterns.Add(pattern);
                        }

                        // The patterns go through the same conversion as the public
                        // AddHatchPattern, so unsupported styles are left out of the hatch.
                        foreach (var pattern in ScanDeviceShapeConverter.AddHatchPattern(hatch.PatternList))
                        {
                            hatchShape.AddHatchPattern(pattern);
                        }

                        // Elevation is added to UHS for the hatch's Z. For example, UHS 2 and
                        // elevation 0.5 give 2.5. The boundary geometry added earlier keeps its
                        // own Z values.
                        float dz = hatch.GetElevation();
                        // The global preference is read at conversion time, so changing it affects
                        // only hatches converted afterwards.
                        hatchShape.GenerateInScanDevice = ApplicationPreference.Instance.GenerateHatchInScanDevice;
                        // The hatch is added only after its geometry, patterns and flag are all
                        // set.
                        vectorBase.AddHatch(hatchShape, UHS + dz);
                    }
                }
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Fills hatchShape with the hatch boundary. Polylines go straight in. Other shapes are
        /// first exploded into lines, polylines and elliptical arcs, with a tolerance that grows
        /// with the boundary's size.
        /// </summary>
        private static void ApplyLILO(IList<IxtadorShape> boundaryShapeList, IList<Ixtador.Framework.Hatch.HatchPattern> patterns, HatchShape hatchShape)
        {
            try
            {
                // Not read later in this method; the geometry is written straight into hatchShape.
                List<IxtadorShape> resultShapes = new List<IxtadorShape>();

                // The smallest spacing over Line, Offset, OffsetInOut and Helix patterns. It is
                // float.MaxValue when none of those styles is present.
                float MIN_SPACING_VALUE = GetSmallestSpacingValue(patterns);

                //
                // Empiric value for the "general" precision of a IxtadorShape's inaccuracy. THIS SUCKS.
                //
                float accuracy = (float)Math.Min(MIN_SPACING_VALUE, 0.5);

                // Filled by ShapeUtil.Boundary with the box around all boundary shapes together.
                IxtadorRectangle gsirecBoundary = new IxtadorRectangle();
                // One bounding box covers the whole boundary list, so one tolerance applies to
                // every shape in it.
                bool res = ShapeUtil.Boundary(boundaryShapeList, gsirecBoundary);
                // acc is the boundary diagonal times accuracy. A 30 by 40 box has a diagonal of
                // 50; spacing 0.1 gives acc 5, while spacing 2 is capped at 0.5 and gives 25. A
                // box that shrinks to a point gives 0 and is replaced by 1.0 below.
                float acc = gsirecBoundary.UpperRightPoint.DistanceTo(gsirecBoundary.LowerLeftPoint) * accuracy;

                //
                // Traces have problems when "acc" is zero
                //
                acc = (acc == 0f) ? 1.0f : acc;

                //
                // Generate the shape for the hatch
                //
                foreach (IxtadorShape prim in boundaryShapeList)
                {
                    // Only assigned in the non-polyline branch.
                    ShapeExplodeResult explodeResult;

                    // Optimize for polylines, which are either line segments or arc segments.
                    if (prim.ShapeType == ShapeType.Polyline)
                    {
                        // Polylines skip the explode step and go to AddShape(polyline,
                        // hatchShape), which may add a rotated rectangle instead of points.
                        AddShape((IxtadorPolyline)prim, hatchShape);
                    }
                    else
                    {
                        // Shapes are normalized so their arcs stay arcs, which gives a closer fit.
                        explodeResult = ShapeExploder.ExplodeShapes(prim, ExplodeOption.DotsLinesPolylinesAndArcs, true, acc);

                        // Results are added in the order the exploder returns them.
                        for (int i = 0; i < (explodeResult.ResultShapes.Count); i++)
                        {
                            // Lines are added with both end points, including Z.
                            if (explodeResult.ResultShapes[i].ShapeType == ShapeType.Line)
                            {
                                // The explicit cast follows the ShapeType check.
                                IxtadorLine line = (IxtadorLine)explodeResult.ResultShapes[i];
                                hatchShape.AddLine(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z
                                    , line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);
                            }
                            // IxtadorPolyline are also represented at level 1.
                            else if (explodeResult.ResultShapes[i].ShapeType == ShapeType.Polyline)
                            {
                                // Polylines from the explode step take the same rectangle, polygon
                                // or polyline path as top-level boundary polylines.
                                AddShape((IxtadorPolyline)explodeResult.ResultShapes[i], hatchShape);
                            }
                            else if (explodeResult.ResultShapes[i].ShapeType == ShapeType.EllipticalArc)
                            {
                                // Elliptical arcs are added with all their parameters; result
                                // types not handled here are skipped.
                                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)explodeResult.ResultShapes[i];
                                // acc doubles as the arc's segmentation tolerance, so large
                                // boundaries get coarser arcs.
                                hatchShape.AddEllipticalArc(arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z
                                    , arc.MajorLength, arc.AxisAngle, arc.RatioMinorMajor, arc.StartAngle, arc.SweepAngle, acc);
                            }
                        }
                    }
                }

            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one polyline to the hatch boundary. A polyline with a Rectangle manipulator becomes
        /// an axis-aligned rectangle plus a rotation angle. Other closed polylines become polygons,
        /// and open ones become polylines.
        /// </summary>
        private static void AddShape(IxtadorPolyline polyline, HatchShape hatchShape)
        {
            // Holds the clone that is rotated below.
            IxtadorPolyline pl = null;

            // Rotation of the first edge, sent with the rectangle.
            float Angle = 0.0f;

            // Receives the bounding box of the rotated clone.
            IxtadorRectangle Rec = null;

            try
            {
                // Works on a clone so the rotation below is applied to pl and not to the caller's
                // polyline object.
                pl = (IxtadorPolyline)polyline.Clone();

                // Only the Rectangle manipulator takes the rectangle path. Any other closed
                // polyline with four vertices is still sent as a polygon.
                if (pl.Manipulator.ManipulatorType == ManipulatorType.Rectangle)
                {
                    // BZ 6699: Determine optimal Angle for xpop
                    Angle = 0.0f;
                    // The angle is the direction of the first edge, from vertex 0 to 1, or from
                    // vertex 1 to 0 when PolylineUtil.IsReverse is true. For example, vertices
                    // (0,0) and (10,0) give the direction of +X when not reversed and of -X when
                    // reversed.
                    if (!PolylineUtil.IsReverse(pl))
                        Angle = pl.Vertices[0].DirectionAngleTo(pl.Vertices[1]);
                    else
                        Angle = pl.Vertices[1].DirectionAngleTo(pl.Vertices[0]);

                    //
                    // Rotate shape, X pop axes will now align with shape.
                    //
                    pl.Rotate(-Angle, pl.Vertices[0]);

                    // Determine opposite lower left and upper right
                    Rec = new IxtadorRectangle();
                    // After Rotate(-Angle, vertex 0), the corners in Rec are in the rotated frame
                    // and Angle is sent alongside them. Z is taken from vertex 0, so the whole
                    // rectangle is sent at one height.
                    if (pl.Boundary(Rec) == true)
                    {
                        // Corner order is lower-left X, Y, then upper-right X, Y, then the angle
                        // and Z.
                        hatchShape.AddRectangle(Rec.LowerLeftPoint.X, Rec.LowerLeftPoint.Y, Rec.UpperRightPoint.X, Rec.UpperRightPoint.Y, Angle, pl.Vertices[0].Z);
                        return;
                    }
                }
                else
                {
                    // Vertices are copied into Point3D values one by one, keeping their Z. No UHS
                    // is applied here; the hatch's height is given later in AddHatch.
                    List<Ixtador.Framework.Shapes.IxtadorPoint> points = pl.Vertices;
                    // A new list for each polyline, handed to the hatch shape.
                    List<Point3D> resultPoints = new List<Point3D>();
                    foreach (IxtadorPoint point in points)
                    {
                        // Only X, Y and Z are taken from each point.
                        resultPoints.Add(new Point3D(point.X, point.Y, point.Z));
                    }
                    //
                    // Convert regular polylines to XPose shapes
                    //
                    if (pl.Closed)
                        hatchShape.AddPolygon(resultPoints);
                    else
                        hatchShape.AddPolyline(resultPoints);
                }
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the smallest gap among the patterns, used to size the tolerance in ApplyLILO.
        /// For example, Line spacing 0.2 with OffsetInOut gaps 0.3 and 0.05 gives 0.05.
        /// </summary>
        private static float GetSmallestSpacingValue(IList<Ixtador.Framework.Hatch.HatchPattern> patterns)
        {
            try
            {
                //
                //  Look into HatchPatterns, get minimum offsetting value
                //
                float MIN_SPACING_VALUE = float.MaxValue;

                // RectLine and any other style have no case, so their spacing is not read.
                foreach (Ixtador.Framework.Hatch.HatchPattern pattern in patterns)
                {
                    // Style chooses the cast; a tag that does not match the runtime type throws
                    // InvalidCastException.
                    switch (pattern.Style)
                    {
                        // Line hatching counts its Spacing.
                        case HatchingStyle.Line:
                            {
                                Ixtador.Framework.Hatch.HatchPatternLine patternLine = (Ixtador.Framework.Hatch.HatchPatternLine)pattern;
                                // A strict less-than, so equal values leave the minimum unchanged.
                                if (patternLine.Spacing < MIN_SPACING_VALUE)
                                    MIN_SPACING_VALUE = patternLine.Spacing;
                            }
                            break;
                        // Offset hatching counts its OffsetGap.
                        case HatchingStyle.Offset:
                            {
                                Ixtador.Framework.Hatch.HatchPatternOffset patternOffset = (Ixtador.Framework.Hatch.HatchPatternOffset)pattern;
                                // The gap is compared as stored; zero or negative gaps would
                                // become the minimum.
                                if (patternOffset.OffsetGap < MIN_SPACING_VALUE)
                                    MIN_SPACING_VALUE = patternOffset.OffsetGap;
                            }
                            break;
                        // OffsetInOut contributes both its inside and its outside gap.
                        case HatchingStyle.OffsetInOut:
                            {
                                Ixtador.Framework.Hatch.HatchPatternOffsetInOut patternOffsetInOut = (Ixtador.Framework.Hatch.HatchPatternOffsetInOut)pattern;

                                // The inside gap is compared first.
                                if (patternOffsetInOut.InsideOffsetGap < MIN_SPACING_VALUE)
                                    MIN_SPACING_VALUE = patternOffsetInOut.InsideOffsetGap;
                                // The outside gap is then compared against the updated minimum.
                                if (patternOffsetInOut.OutsideOffsetGap < MIN_SPACING_VALUE)
                                    MIN_SPACING_VALUE = patternOffsetInOut.OutsideOffsetGap;
                            }
                            break;
                        // Helix hatching counts its HelixGap.
                        case HatchingStyle.Helix:
                            {
                                Ixtador.Framework.Hatch.HatchPatternHelix patternHelix = (Ixtador.Framework.Hatch.HatchPatternHelix)pattern;
                                // Same strict comparison as the other cases.
                                if (patternHelix.HelixGap < MIN_SPACING_VALUE)
                                    MIN_SPACING_VALUE = patternHelix.HelixGap;
                            }
                            break;
                    } // switch
                } // forreach

                // An empty list, or one holding only unhandled styles, returns float.MaxValue. The
                // caller's Math.Min then caps it at 0.5.
                return MIN_SPACING_VALUE;
            }
            catch (System.Exception error)
            {
                System.Diagnostics.Debug.Assert(false, "Error Message " + error.Message + " Error StackTrace" + error.StackTrace);
                throw;
            }
        }

        #endregion For Shape

        #endregion Private Method
    }

}

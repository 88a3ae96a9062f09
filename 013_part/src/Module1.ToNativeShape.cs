/*
 * Turns a managed ScanShape into a native RenbetixScanShape built in unmanaged memory, picking the
 * native type from the numeric ShapeType value. Each branch builds in two stages. It first
 * allocates a small middle object with @new, runs its Construct function and copies the managed
 * shape's data into it through the matching Assign...Root call. It then allocates the outer shape
 * object and constructs it around that middle pointer. A failing Construct call hands its own raw
 * block back to delete with the same byte count before the exception is rethrown, and a ShapeType
 * outside the handled range yields null.
 */
using RenbetixSMAPICpp;
using System.Runtime.CompilerServices;
using WelveVex.Extension.SMAPI;
using WelveVex.Extension.SMAPI3D;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using msclr;

internal partial class Module1
{
    /// <summary>
    /// Returns a pointer to a newly built native shape, typed as the common RenbetixScanShape base
    /// so callers can treat every branch alike. Nothing in this method frees the returned object or
    /// its middle object, so both outlive the call. A null managedShape throws
    /// NullReferenceException at the ShapeType read below, before any native memory is allocated.
    /// </summary>
    internal static unsafe RenbetixScanShape* ToNativeShape(ScanShape managedShape)
    {
        // Only the case branches assign result, so an unmatched ShapeType leaves it null and the
        // method returns null without allocating anything.
        RenbetixScanShape* result = null;
        // Subtracting 1 makes ShapeType value 1 select case 0. For example, a ShapeType whose
        // numeric value is 7 gives 6 and builds a line shape, and 25 gives 24 and builds a dash
        // line. Value 0 becomes -1, and anything above 25 becomes 25 or more, so neither matches a
        // case.
        switch ((int)managedShape.ShapeType - 1)
        {
            // ShapeType 1 builds a dot shape; ShapeType 19 (case 18) builds the same native type
            // in the same way.
            case 0:
            {
                // The middle object gets an 8-byte block, the same size in every branch; @new's
                // result is checked for null before anything is constructed in it.
                RenbetixDotShapeMiddle* middleMemory = (RenbetixDotShapeMiddle*)@new(8ul);
                RenbetixDotShapeMiddle* middle;
                try
                {
                    // The constructor runs only on a non-null block, otherwise middle stays null;
                    // the try exists so a throwing constructor does not strand the raw block.
                    middle = (middleMemory != null) ? ConstructDotShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    // Only the raw block needs handing back here, because construction did not
                    // finish, and it goes back with the same 8-byte count it was requested with.
                    delete(middleMemory, 8ul);
                    // A bare throw rethrows the original exception with its stack trace intact, so
                    // callers see the constructor's failure rather than a new one.
                    throw;
                }
                // The middle pointer is reinterpreted as the root type so the managed shape's data
                // can be copied into it. The managed cast throws InvalidCastException if the
                // object's runtime type is not DotShape, even when ShapeType said 1.
                AssignDotShapeRoot((DotShapeRoot*)middle, (DotShape)managedShape);
                // The outer dot shape takes 24 bytes, which is also the size used by most other
                // branches.
                RenbetixDotShape* shapeMemory = (RenbetixDotShape*)@new(24ul);
                try
                {
                    // The outer shape is constructed around the already-filled middle object, so
                    // the middle must be assigned before this line. The cast to RenbetixScanShape*
                    // is what lets every branch share the single result variable.
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDotShape(shapeMemory, middle) : null);
                }
                catch
                {
                    // Same cleanup rule as for the middle block: the 24 bytes are handed back only
                    // when this constructor throws, and the exception is then rethrown.
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 2 builds a polyline shape.
            case 1:
            {
                RenbetixPolylineShapeMiddle* middleMemory = (RenbetixPolylineShapeMiddle*)@new(8ul);
                RenbetixPolylineShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructPolylineShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the PolylineShape's data into the middle object; the managed cast fails
                // with InvalidCastException if the object is not a PolylineShape.
                AssignPolylineShapeRoot((PolylineShapeRoot*)middle, (PolylineShape)managedShape);
                // The polyline's outer object takes 40 bytes rather than the usual 24, and the
                // delete in its catch must use the same 40.
                RenbetixPolylineShape* shapeMemory = (RenbetixPolylineShape*)@new(40ul);
                try
                {
                    // Wraps the filled polyline middle in the outer object; a null block from @new
                    // leaves result null.
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructPolylineShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 40ul);
                    throw;
                }
                break;
            }
            // ShapeType 3 builds an arc shape with the same 8-byte middle and 24-byte outer sizes
            // as the dot case.
            case 2:
            {
                RenbetixArcShapeMiddle* middleMemory = (RenbetixArcShapeMiddle*)@new(8ul);
                RenbetixArcShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructArcShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The arc data is copied into the middle before the outer object exists, matching
                // the order every branch keeps.
                AssignArcShapeRoot((ArcShapeRoot*)middle, (ArcShape)managedShape);
                RenbetixArcShape* shapeMemory = (RenbetixArcShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructArcShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 4 builds a circle shape.
            case 3:
            {
                RenbetixCircleShapeMiddle* middleMemory = (RenbetixCircleShapeMiddle*)@new(8ul);
                RenbetixCircleShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructCircleShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The managed object must really be a CircleShape here, or the cast throws after
                // the middle block is already built.
                AssignCircleShapeRoot((CircleShapeRoot*)middle, (CircleShape)managedShape);
                RenbetixCircleShape* shapeMemory = (RenbetixCircleShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructCircleShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 5 builds an ellipse shape.
            case 4:
            {
                RenbetixEllipseShapeMiddle* middleMemory = (RenbetixEllipseShapeMiddle*)@new(8ul);
                RenbetixEllipseShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructEllipseShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Fills the ellipse middle from the managed EllipseShape before the outer object
                // is constructed around it.
                AssignEllipseShapeRoot((EllipseShapeRoot*)middle, (EllipseShape)managedShape);
                RenbetixEllipseShape* shapeMemory = (RenbetixEllipseShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructEllipseShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 6 builds an elliptical arc, a separate native type from both the plain arc
            // (value 3) and the ellipse (value 5).
            case 5:
            {
                RenbetixEllipticalArcShapeMiddle* middleMemory = (RenbetixEllipticalArcShapeMiddle*)@new(8ul);
                RenbetixEllipticalArcShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructEllipticalArcShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                AssignEllipticalArcShapeRoot((EllipticalArcShapeRoot*)middle, (EllipticalArcShape)managedShape);
                RenbetixEllipticalArcShape* shapeMemory = (RenbetixEllipticalArcShape*)@new(24ul);
                try
                {
                    // Constructs the 24-byte elliptical arc wrapper around its middle and hands it
                    // out through the base pointer.
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructEllipticalArcShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 7 builds a plain line shape; dashed lines use value 25 and a different
            // native type.
            case 6:
            {
                RenbetixLineShapeMiddle* middleMemory = (RenbetixLineShapeMiddle*)@new(8ul);
                RenbetixLineShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructLineShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the LineShape's data into the middle object through its root view.
                AssignLineShapeRoot((LineShapeRoot*)middle, (LineShape)managedShape);
                RenbetixLineShape* shapeMemory = (RenbetixLineShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructLineShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 8 builds a degree-3 Bezier shape.
            case 7:
            {
                RenbetixDegree3BezierShapeMiddle* middleMemory = (RenbetixDegree3BezierShapeMiddle*)@new(8ul);
                RenbetixDegree3BezierShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDegree3BezierShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Fills the Bezier middle from the managed Degree3BezierShape; a mismatched
                // runtime type throws here.
                AssignDegree3BezierShapeRoot((Degree3BezierShapeRoot*)middle, (Degree3BezierShape)managedShape);
                RenbetixDegree3BezierShape* shapeMemory = (RenbetixDegree3BezierShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDegree3BezierShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 9 builds a dynamic text shape, separate from the arc-following variant
            // (value 10) and plain text (value 11).
            case 8:
            {
                RenbetixDynamicTextShapeMiddle* middleMemory = (RenbetixDynamicTextShapeMiddle*)@new(8ul);
                RenbetixDynamicTextShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDynamicTextShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the DynamicTextShape's data into the middle before the outer object is
                // built.
                AssignDynamicTextShapeRoot((DynamicTextShapeRoot*)middle, (DynamicTextShape)managedShape);
                RenbetixDynamicTextShape* shapeMemory = (RenbetixDynamicTextShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDynamicTextShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 10 builds a dynamic arc text shape.
            case 9:
            {
                RenbetixDynamicArcTextShapeMiddle* middleMemory = (RenbetixDynamicArcTextShapeMiddle*)@new(8ul);
                RenbetixDynamicArcTextShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDynamicArcTextShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The middle is viewed as DynamicArcTextShapeRoot for the copy; the managed object
                // must be a DynamicArcTextShape.
                AssignDynamicArcTextShapeRoot((DynamicArcTextShapeRoot*)middle, (DynamicArcTextShape)managedShape);
                RenbetixDynamicArcTextShape* shapeMemory = (RenbetixDynamicArcTextShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDynamicArcTextShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 11 builds a plain text shape.
            case 10:
            {
                RenbetixTextShapeMiddle* middleMemory = (RenbetixTextShapeMiddle*)@new(8ul);
                RenbetixTextShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructTextShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                AssignTextShapeRoot((TextShapeRoot*)middle, (TextShape)managedShape);
                // Like the polyline, the text shape's outer object takes 40 bytes, and its catch
                // hands back the same 40.
                RenbetixTextShape* shapeMemory = (RenbetixTextShape*)@new(40ul);
                try
                {
                    // Wraps the filled text middle; a null block from @new leaves result null.
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructTextShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 40ul);
                    throw;
                }
                break;
            }
            // ShapeType 12 builds a spiral shape.
            case 11:
            {
                RenbetixSpiralShapeMiddle* middleMemory = (RenbetixSpiralShapeMiddle*)@new(8ul);
                RenbetixSpiralShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructSpiralShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the SpiralShape's data into the middle through its root view.
                AssignSpiralShapeRoot((SpiralShapeRoot*)middle, (SpiralShape)managedShape);
                RenbetixSpiralShape* shapeMemory = (RenbetixSpiralShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructSpiralShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 13 builds a Data Matrix barcode shape, the first of five barcode branches
            // (values 13 to 18) that each use their own native type.
            case 12:
            {
                RenbetixDataMatrixBarcodeShapeMiddle* middleMemory = (RenbetixDataMatrixBarcodeShapeMiddle*)@new(8ul);
                RenbetixDataMatrixBarcodeShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDataMatrixBarcodeShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Fills the Data Matrix middle from the managed DataMatrixBarcodeShape.
                AssignDataMatrixBarcodeShapeRoot((DataMatrixBarcodeShapeRoot*)middle, (DataMatrixBarcodeShape)managedShape);
                RenbetixDataMatrixBarcodeShape* shapeMemory = (RenbetixDataMatrixBarcodeShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDataMatrixBarcodeShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 14 builds a linear barcode shape.
            case 13:
            {
                RenbetixLinearBarcodeShapeMiddle* middleMemory = (RenbetixLinearBarcodeShapeMiddle*)@new(8ul);
                RenbetixLinearBarcodeShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructLinearBarcodeShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The managed object must be a LinearBarcodeShape, or the cast throws after the
                // middle block is already built.
                AssignLinearBarcodeShapeRoot((LinearBarcodeShapeRoot*)middle, (LinearBarcodeShape)managedShape);
                RenbetixLinearBarcodeShape* shapeMemory = (RenbetixLinearBarcodeShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructLinearBarcodeShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 15 builds a QR code barcode shape.
            case 14:
            {
                RenbetixQRCodeBarcodeShapeMiddle* middleMemory = (RenbetixQRCodeBarcodeShapeMiddle*)@new(8ul);
                RenbetixQRCodeBarcodeShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructQRCodeBarcodeShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the QRCodeBarcodeShape's data into its middle object.
                AssignQRCodeBarcodeShapeRoot((QRCodeBarcodeShapeRoot*)middle, (QRCodeBarcodeShape)managedShape);
                RenbetixQRCodeBarcodeShape* shapeMemory = (RenbetixQRCodeBarcodeShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructQRCodeBarcodeShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 16 builds a Micro QR barcode, a native type kept apart from the full QR
            // case above.
            case 15:
            {
                RenbetixMicroQRCodeBarcodeShapeMiddle* middleMemory = (RenbetixMicroQRCodeBarcodeShapeMiddle*)@new(8ul);
                RenbetixMicroQRCodeBarcodeShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructMicroQRCodeBarcodeShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Fills the Micro QR middle; the cast requires a MicroQRCodeBarcodeShape at
                // runtime.
                AssignMicroQRCodeBarcodeShapeRoot((MicroQRCodeBarcodeShapeRoot*)middle, (MicroQRCodeBarcodeShape)managedShape);
                RenbetixMicroQRCodeBarcodeShape* shapeMemory = (RenbetixMicroQRCodeBarcodeShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructMicroQRCodeBarcodeShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 17 builds a PDF barcode shape.
            case 16:
            {
                RenbetixPdfBarcodeShapeMiddle* middleMemory = (RenbetixPdfBarcodeShapeMiddle*)@new(8ul);
                RenbetixPdfBarcodeShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructPdfBarcodeShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the PdfBarcodeShape's data into its middle object.
                AssignPdfBarcodeShapeRoot((PdfBarcodeShapeRoot*)middle, (PdfBarcodeShape)managedShape);
                RenbetixPdfBarcodeShape* shapeMemory = (RenbetixPdfBarcodeShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructPdfBarcodeShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 18 builds a Macro PDF barcode shape, with its own middle and outer types
            // distinct from value 17.
            case 17:
            {
                RenbetixMacroPdfBarcodeShapeMiddle* middleMemory = (RenbetixMacroPdfBarcodeShapeMiddle*)@new(8ul);
                RenbetixMacroPdfBarcodeShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructMacroPdfBarcodeShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The managed object must be a MacroPdfBarcodeShape for this cast to succeed.
                AssignMacroPdfBarcodeShapeRoot((MacroPdfBarcodeShapeRoot*)middle, (MacroPdfBarcodeShape)managedShape);
                RenbetixMacroPdfBarcodeShape* shapeMemory = (RenbetixMacroPdfBarcodeShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructMacroPdfBarcodeShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 19 repeats the dot-shape build from case 0 step for step, so it needs a
            // managed DotShape and yields a RenbetixDotShape.
            case 18:
            {
                RenbetixDotShapeMiddle* middleMemory = (RenbetixDotShapeMiddle*)@new(8ul);
                RenbetixDotShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDotShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // As in case 0, the cast throws InvalidCastException unless the managed object is
                // a DotShape.
                AssignDotShapeRoot((DotShapeRoot*)middle, (DotShape)managedShape);
                RenbetixDotShape* shapeMemory = (RenbetixDotShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDotShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 20 builds a hatch shape.
            case 19:
            {
                RenbetixHatchShapeMiddle* middleMemory = (RenbetixHatchShapeMiddle*)@new(8ul);
                RenbetixHatchShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructHatchShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the HatchShape's data into the middle through its root view.
                AssignHatchShapeRoot((HatchShapeRoot*)middle, (HatchShape)managedShape);
                RenbetixHatchShape* shapeMemory = (RenbetixHatchShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructHatchShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 21 builds a raster image shape.
            case 20:
            {
                RenbetixRasterImageShapeMiddle* middleMemory = (RenbetixRasterImageShapeMiddle*)@new(8ul);
                RenbetixRasterImageShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructRasterImageShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                AssignRasterImageShapeRoot((RasterImageShapeRoot*)middle, (RasterImageShape)managedShape);
                // The raster image's outer object is the largest allocation here, 56 bytes, and
                // its catch must hand back the same 56.
                RenbetixRasterImageShape* shapeMemory = (RenbetixRasterImageShape*)@new(56ul);
                try
                {
                    // Wraps the filled raster image middle in the 56-byte outer object.
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructRasterImageShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 56ul);
                    throw;
                }
                break;
            }
            // ShapeType 22 builds a delay shape.
            case 21:
            {
                RenbetixDelayShapeMiddle* middleMemory = (RenbetixDelayShapeMiddle*)@new(8ul);
                RenbetixDelayShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDelayShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The delay, wait-for-IO and write-port cases produce control steps rather than
                // geometry. They still follow the same two-stage build, so the result can be
                // handled as a RenbetixScanShape like any other shape.
                AssignDelayShapeRoot((DelayShapeRoot*)middle, (DelayShape)managedShape);
                // The delay's outer object uses the common 24-byte size.
                RenbetixDelayShape* shapeMemory = (RenbetixDelayShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDelayShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 23 builds a wait-for-IO shape.
            case 22:
            {
                RenbetixWaitForIOShapeMiddle* middleMemory = (RenbetixWaitForIOShapeMiddle*)@new(8ul);
                RenbetixWaitForIOShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructWaitForIOShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the WaitForIOShape's data into the middle before the outer object is
                // built.
                AssignWaitForIOShapeRoot((WaitForIOShapeRoot*)middle, (WaitForIOShape)managedShape);
                RenbetixWaitForIOShape* shapeMemory = (RenbetixWaitForIOShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructWaitForIOShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 24 builds a write-port shape.
            case 23:
            {
                RenbetixWritePortShapeMiddle* middleMemory = (RenbetixWritePortShapeMiddle*)@new(8ul);
                RenbetixWritePortShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructWritePortShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // The managed object must be a WritePortShape for this cast to succeed.
                AssignWritePortShapeRoot((WritePortShapeRoot*)middle, (WritePortShape)managedShape);
                RenbetixWritePortShape* shapeMemory = (RenbetixWritePortShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructWritePortShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
            // ShapeType 25 builds a dash line shape, the highest value handled; anything larger
            // falls through to the null result.
            case 24:
            {
                RenbetixDashLineShapeMiddle* middleMemory = (RenbetixDashLineShapeMiddle*)@new(8ul);
                RenbetixDashLineShapeMiddle* middle;
                try
                {
                    middle = (middleMemory != null) ? ConstructDashLineShapeMiddle(middleMemory) : null;
                }
                catch
                {
                    delete(middleMemory, 8ul);
                    throw;
                }
                // Copies the DashLineShape's data into its middle object through the root view.
                AssignDashLineShapeRoot((DashLineShapeRoot*)middle, (DashLineShape)managedShape);
                RenbetixDashLineShape* shapeMemory = (RenbetixDashLineShape*)@new(24ul);
                try
                {
                    result = (RenbetixScanShape*)((shapeMemory != null) ? ConstructDashLineShape(shapeMemory, middle) : null);
                }
                catch
                {
                    delete(shapeMemory, 24ul);
                    throw;
                }
                break;
            }
        }
        // Returns either the base-typed pointer from the matching branch or null when no case
        // applied.
        return result;
    }
}

/*
 * Sets up a family of native-layout wrapper structs in place and hands some of them to teardown
 * routines. Every Initialize method does the same three steps. It allocates a GCHandle whose
 * target is null, writes that handle's IntPtr value as a 64-bit integer into the first eight bytes
 * of the struct that e points to, and returns e unchanged. No Initialize method reads what the
 * slot held before or puts an object into the handle, so each struct starts with an empty handle
 * of its own. Each Release method reinterprets the same address as a different pointer type and
 * passes it to a single callee, so it should get memory its matching Initialize method prepared.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Sets up the sphere model wrapper in place. e must be non-null and point to writable memory
    /// of at least eight bytes, because a long is written at offset zero with no check. For
    /// example, a caller passing address p gets p back, and the eight bytes at p now hold the new
    /// handle's value.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixSphereModelMiddle* InitializeSphereModelMiddle(RenbetixSMAPICpp.RenbetixSphereModelMiddle* e)
    {
        // GCHandle.Alloc(null) creates a Normal handle with no target. The explicit conversion to
        // IntPtr gives the same value as GCHandle.ToIntPtr, which GCHandle.FromIntPtr can turn
        // back into the handle. The handle stays in the runtime's handle table until Free is
        // called on it, whether or not a target is ever set.
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        // The result is the input address itself, so no new memory is involved and the caller
        // keeps ownership of the struct.
        return e;
    }
    /// <summary>
    /// Same in-place setup as the sphere model, with its own new handle. ReleaseRevolveModelMiddle
    /// is the teardown that takes a pointer of this struct type.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixRevolveModelMiddle* InitializeRevolveModelMiddle(RenbetixSMAPICpp.RenbetixRevolveModelMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the cone model wrapper. Memory set up here is what ReleaseConeModelMiddle later
    /// receives, at the same address.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixConeModelMiddle* InitializeConeModelMiddle(RenbetixSMAPICpp.RenbetixConeModelMiddle* e)
    {
        // If GCHandle.Alloc throws, the exception leaves before the next line runs, so nothing is
        // written to e and the struct keeps its previous contents.
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the 3D model wrapper that ReleaseModel3DMiddle takes apart. Like the others, it
    /// writes only the leading eight-byte slot.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixModel3DMiddle* InitializeModel3DMiddle(RenbetixSMAPICpp.RenbetixModel3DMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Each call allocates a distinct handle. Two utility structs set up here hold different handle
    /// values even though both handles have a null target.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixModel3DUtilMiddle* InitializeModel3DUtilMiddle(RenbetixSMAPICpp.RenbetixModel3DUtilMiddle* e)
    {
        // The handle is allocated before e is touched. If the write on the next line faults, for
        // example on an invalid pointer, the handle has already been created and nothing here
        // frees it.
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the cylinder model wrapper that ReleaseCylinderModelMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixCylinderModelMiddle* InitializeCylinderModelMiddle(RenbetixSMAPICpp.RenbetixCylinderModelMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the axis vector wrapper. ReleaseModelAxisVectorMiddle takes the same address when
    /// the wrapper is torn down.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixModelAxisVectorMiddle* InitializeModelAxisVectorMiddle(RenbetixSMAPICpp.RenbetixModelAxisVectorMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the bounding cube wrapper that ReleaseBoundingCubeMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixBoundingCubeMiddle* InitializeBoundingCubeMiddle(RenbetixSMAPICpp.RenbetixBoundingCubeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Only the address matters for the write. The declared struct type of e plays no part, since
    /// the store always goes through a long pointer at offset zero. Its partner for teardown is
    /// ReleaseSurfaceProjectionMiddle.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixSurfaceProjectionMiddle* InitializeSurfaceProjectionMiddle(RenbetixSMAPICpp.RenbetixSurfaceProjectionMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the surface wrapping wrapper that ReleaseSurfaceWrappingMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixSurfaceWrappingMiddle* InitializeSurfaceWrappingMiddle(RenbetixSMAPICpp.RenbetixSurfaceWrappingMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the raster parameters wrapper that ReleaseRasterParametersMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixRasterParametersMiddle* InitializeRasterParametersMiddle(RenbetixSMAPICpp.RenbetixRasterParametersMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Sets up only the base modulation struct it is given. The modulation structs set up after it
    /// do not refer to this handle.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixPixelModulationBaseMiddle* InitializePixelModulationBaseMiddle(RenbetixSMAPICpp.RenbetixPixelModulationBaseMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the power modulation wrapper that ReleasePowerPixelModulationMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixPowerPixelModulationMiddle* InitializePowerPixelModulationMiddle(RenbetixSMAPICpp.RenbetixPowerPixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the jump-and-fire modulation wrapper that ReleaseJumpAndFirePixelModulationMiddle
    /// receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixJumpAndFirePixelModulationMiddle* InitializeJumpAndFirePixelModulationMiddle(RenbetixSMAPICpp.RenbetixJumpAndFirePixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the pulse width modulation wrapper that ReleasePulseWidthPixelModulationMiddle
    /// receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixPulseWidthPixelModulationMiddle* InitializePulseWidthPixelModulationMiddle(RenbetixSMAPICpp.RenbetixPulseWidthPixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the laser-on-time modulation wrapper that ReleaseLaserOnTimePixelModulationMiddle
    /// receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserOnTimePixelModulationMiddle* InitializeLaserOnTimePixelModulationMiddle(RenbetixSMAPICpp.RenbetixLaserOnTimePixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the scan shape wrapper that ReleaseScanShapeMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixScanShapeMiddle* InitializeScanShapeMiddle(RenbetixSMAPICpp.RenbetixScanShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the preview info wrapper that ReleasePreviewInfoMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixPreviewInfoMiddle* InitializePreviewInfoMiddle(RenbetixSMAPICpp.RenbetixPreviewInfoMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the scan layer wrapper that ReleaseScanLayerMiddle receives.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixScanLayerMiddle* InitializeScanLayerMiddle(RenbetixSMAPICpp.RenbetixScanLayerMiddle* e)
    {
        // The handle's target stays null after this method returns. Code reading the slot back
        // through GCHandle.FromIntPtr gets a valid handle whose Target is null until something
        // assigns it.
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// The 2D model struct follows the same layout rule as every struct here: its first eight bytes
    /// must be free to hold the handle value.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.WelveVexModel2DMiddle* InitializeModel2DMiddle(RenbetixSMAPICpp.WelveVexModel2DMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Setup for the operation struct. A null e is not checked, so the failure happens at the
    /// write, after the handle already exists.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.WelveVexOperationMiddle* InitializeOperationMiddle(RenbetixSMAPICpp.WelveVexOperationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserToolMapModeMiddle* InitializeLaserToolMapModeMiddle(RenbetixSMAPICpp.RenbetixLaserToolMapModeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexSurfaceMarkingMiddle* InitializeSurfaceMarkingMiddle(RenbetixSMAPICpp.WelveVexSurfaceMarkingMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Each struct type gets its own copy of the same three steps. Changing the shared layout, such
    /// as moving the handle slot away from offset zero, means editing every method in this file.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.WelveVexLicenseManagerMiddle* InitializeLicenseManagerMiddle(RenbetixSMAPICpp.WelveVexLicenseManagerMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexScanDeviceMiddle* InitializeScanDeviceMiddle(RenbetixSMAPICpp.WelveVexScanDeviceMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the scan document struct. The struct is assumed to already exist at e; this method
    /// only fills its first slot and does not allocate or zero the struct.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixScanDocumentMiddle* InitializeScanDocumentMiddle(RenbetixSMAPICpp.RenbetixScanDocumentMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixVectorImageMiddle* InitializeVectorImageMiddle(RenbetixSMAPICpp.RenbetixVectorImageMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixCharacterMiddle* InitializeCharacterMiddle(RenbetixSMAPICpp.RenbetixCharacterMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// The text shape struct is set up like the character struct before it, but each call allocates
    /// a separate handle.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixTextShapeMiddle* InitializeTextShapeMiddle(RenbetixSMAPICpp.RenbetixTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixArcTextShapeMiddle* InitializeArcTextShapeMiddle(RenbetixSMAPICpp.RenbetixArcTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixArcShapeMiddle* InitializeArcShapeMiddle(RenbetixSMAPICpp.RenbetixArcShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDelayShapeMiddle* InitializeDelayShapeMiddle(RenbetixSMAPICpp.RenbetixDelayShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixWritePortShapeMiddle* InitializeWritePortShapeMiddle(RenbetixSMAPICpp.RenbetixWritePortShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixWaitForIOShapeMiddle* InitializeWaitForIOShapeMiddle(RenbetixSMAPICpp.RenbetixWaitForIOShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the circle shape struct. Other fields of the struct keep whatever values they had
    /// before this call.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixCircleShapeMiddle* InitializeCircleShapeMiddle(RenbetixSMAPICpp.RenbetixCircleShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPolylineShapeMiddle* InitializePolylineShapeMiddle(RenbetixSMAPICpp.RenbetixPolylineShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDataMatrixBarcodeShapeMiddle* InitializeDataMatrixBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixDataMatrixBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// The write stores a 64-bit value. A struct whose first field is narrower than eight bytes
    /// would have its following bytes overwritten as well.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixLinearBarcodeShapeMiddle* InitializeLinearBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixLinearBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixBarcodeHumanReadableDataMiddle* InitializeBarcodeHumanReadableDataMiddle(RenbetixSMAPICpp.RenbetixBarcodeHumanReadableDataMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixMacroPdfBarcodeShapeMiddle* InitializeMacroPdfBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixMacroPdfBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixMicroQRCodeBarcodeShapeMiddle* InitializeMicroQRCodeBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixMicroQRCodeBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPdfBarcodeShapeMiddle* InitializePdfBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixPdfBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixQRCodeBarcodeShapeMiddle* InitializeQRCodeBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixQRCodeBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Setup for the drill pulse struct, with the same precondition: e must be a valid, writable,
    /// non-null address.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixDrillPulseMiddle* InitializeDrillPulseMiddle(RenbetixSMAPICpp.RenbetixDrillPulseMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDrillShapeMiddle* InitializeDrillShapeMiddle(RenbetixSMAPICpp.RenbetixDrillShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPointAndShootDrillShapePatternMiddle* InitializePointAndShootDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixPointAndShootDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixJumpAndFireDrillShapePatternMiddle* InitializeJumpAndFireDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixJumpAndFireDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixJumpAndDrillShapePatternMiddle* InitializeJumpAndDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixJumpAndDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixCircleDrillShapePatternMiddle* InitializeCircleDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixCircleDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Setup for the spiral drill pattern struct. The value this method returns is e itself, not a
    /// pointer to the handle.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixSpiralDrillShapePatternMiddle* InitializeSpiralDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixSpiralDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserParametersMiddle* InitializeLaserParametersMiddle(RenbetixSMAPICpp.RenbetixLaserParametersMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserProfileSettingsMiddle* InitializeLaserProfileSettingsMiddle(RenbetixSMAPICpp.RenbetixLaserProfileSettingsMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixEllipseShapeMiddle* InitializeEllipseShapeMiddle(RenbetixSMAPICpp.RenbetixEllipseShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixEllipticalArcShapeMiddle* InitializeEllipticalArcShapeMiddle(RenbetixSMAPICpp.RenbetixEllipticalArcShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixHatchShapeMiddle* InitializeHatchShapeMiddle(RenbetixSMAPICpp.RenbetixHatchShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the raster image shape struct with a fresh, empty handle in its first slot.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixRasterImageShapeMiddle* InitializeRasterImageShapeMiddle(RenbetixSMAPICpp.RenbetixRasterImageShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSpiralShapeMiddle* InitializeSpiralShapeMiddle(RenbetixSMAPICpp.RenbetixSpiralShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDegree3BezierShapeMiddle* InitializeDegree3BezierShapeMiddle(RenbetixSMAPICpp.RenbetixDegree3BezierShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDynamicArcTextShapeMiddle* InitializeDynamicArcTextShapeMiddle(RenbetixSMAPICpp.RenbetixDynamicArcTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDynamicTextShapeMiddle* InitializeDynamicTextShapeMiddle(RenbetixSMAPICpp.RenbetixDynamicTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Setup for the 2D transform matrix struct. The handle is independent of the system matrix
    /// struct set up next.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixTransformMatrix2DMiddle* InitializeTransformMatrix2DMiddle(RenbetixSMAPICpp.RenbetixTransformMatrix2DMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSystemMatrixMiddle* InitializeSystemMatrixMiddle(RenbetixSMAPICpp.RenbetixSystemMatrixMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanningCompletionStateMiddle* InitializeScanningCompletionStateMiddle(RenbetixSMAPICpp.RenbetixScanningCompletionStateMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanningStartingStateMiddle* InitializeScanningStartingStateMiddle(RenbetixSMAPICpp.RenbetixScanningStartingStateMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixIScannableMiddle* InitializeIScannableMiddle(RenbetixSMAPICpp.RenbetixIScannableMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the file document struct. The file reader struct set up after it gets its own
    /// separate handle.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixFileDocumentMiddle* InitializeFileDocumentMiddle(RenbetixSMAPICpp.RenbetixFileDocumentMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixFileReaderMiddle* InitializeFileReaderMiddle(RenbetixSMAPICpp.RenbetixFileReaderMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Setup for the Unicode range struct. As in every method here, the old contents of the first
    /// slot are lost after the write.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixUnicodeRangeMiddle* InitializeUnicodeRangeMiddle(RenbetixSMAPICpp.RenbetixUnicodeRangeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixGroupShapeMiddle* InitializeGroupShapeMiddle(RenbetixSMAPICpp.RenbetixGroupShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixNickMarkingMiddle* InitializeNickMarkingMiddle(RenbetixSMAPICpp.RenbetixNickMarkingMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSerialItemMiddle* InitializeSerialItemMiddle(RenbetixSMAPICpp.RenbetixSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDateSerialItemMiddle* InitializeDateSerialItemMiddle(RenbetixSMAPICpp.RenbetixDateSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixNewLineSerialItemMiddle* InitializeNewLineSerialItemMiddle(RenbetixSMAPICpp.RenbetixNewLineSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixNumberSerialItemMiddle* InitializeNumberSerialItemMiddle(RenbetixSMAPICpp.RenbetixNumberSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixTextSerialItemMiddle* InitializeTextSerialItemMiddle(RenbetixSMAPICpp.RenbetixTextSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixTimeSerialItemMiddle* InitializeTimeSerialItemMiddle(RenbetixSMAPICpp.RenbetixTimeSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the user serial item struct, following the same allocate, write, return order as
    /// the other serial item structs.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixUserSerialItemMiddle* InitializeUserSerialItemMiddle(RenbetixSMAPICpp.RenbetixUserSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixResetNumberAtMiddle* InitializeResetNumberAtMiddle(RenbetixSMAPICpp.RenbetixResetNumberAtMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSerialNumberExMiddle* InitializeSerialNumberExMiddle(RenbetixSMAPICpp.RenbetixSerialNumberExMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSerialNumberMiddle* InitializeSerialNumberMiddle(RenbetixSMAPICpp.RenbetixSerialNumberMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLineShapeMiddle* InitializeLineShapeMiddle(RenbetixSMAPICpp.RenbetixLineShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDashLineShapeMiddle* InitializeDashLineShapeMiddle(RenbetixSMAPICpp.RenbetixDashLineShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDotShapeMiddle* InitializeDotShapeMiddle(RenbetixSMAPICpp.RenbetixDotShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the device configuration data struct. Allocation comes first and the write second,
    /// so a failed allocation never leaves the slot half-written.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixDeviceConfigurationDataMiddle* InitializeDeviceConfigurationDataMiddle(RenbetixSMAPICpp.RenbetixDeviceConfigurationDataMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixMMToActuatorSpaceTransformMiddle* InitializeMMToActuatorSpaceTransformMiddle(RenbetixSMAPICpp.RenbetixMMToActuatorSpaceTransformMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixHeadParametersMiddle* InitializeHeadParametersMiddle(RenbetixSMAPICpp.RenbetixHeadParametersMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPolygonScanningHeadConfigurationDataMiddle* InitializePolygonScanningHeadConfigurationDataMiddle(RenbetixSMAPICpp.RenbetixPolygonScanningHeadConfigurationDataMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Prepares the device status snapshot struct. The handle written here lives until Free is
    /// called on it.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* InitializeDeviceStatusSnapshotMiddle(RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Teardown for the sphere model wrapper set up by InitializeSphereModelMiddle. The cast only reinterprets the pointer,
    /// so the callee gets the same address, whose first field holds the handle written at setup.
    /// This method neither reads nor clears that slot itself and leaves all of it to the callee.
    /// </summary>
    internal static unsafe void ReleaseSphereModelMiddle(RenbetixSMAPICpp.RenbetixSphereModelMiddle* e)
    {
        // The pointer cast does not check that the struct at e was ever initialized. Passing
        // memory that never went through InitializeSphereModelMiddle gives the callee whatever the
        // first slot happens to hold.
        fin((msclr.jp*)e);
    }
    /// <summary>
    /// Teardown for the revolve model wrapper set up by InitializeRevolveModelMiddle.
    /// </summary>
    internal static unsafe void ReleaseRevolveModelMiddle(RenbetixSMAPICpp.RenbetixRevolveModelMiddle* e)
    {
        // The call is the entire body, so any effect on the stored handle or on the rest of the
        // struct happens in the callee.
        fio((msclr.ip*)e);
    }
    /// <summary>
    /// Teardown for the cone model wrapper set up by InitializeConeModelMiddle.
    /// </summary>
    internal static unsafe void ReleaseConeModelMiddle(RenbetixSMAPICpp.RenbetixConeModelMiddle* e)
    {
        // Expects the same address InitializeConeModelMiddle wrote to, reinterpreted as a
        // different pointer type.
        fim((msclr.ce*)e);
    }
    /// <summary>
    /// Teardown for the 3D model wrapper set up by InitializeModel3DMiddle.
    /// </summary>
    internal static unsafe void ReleaseModel3DMiddle(RenbetixSMAPICpp.RenbetixModel3DMiddle* e)
    {
        // Expects the address InitializeModel3DMiddle prepared. Nothing here checks whether e is
        // null before the call.
        fip((msclr.cf*)e);
    }
    /// <summary>
    /// Teardown for the cylinder model wrapper set up by InitializeCylinderModelMiddle.
    /// </summary>
    internal static unsafe void ReleaseCylinderModelMiddle(RenbetixSMAPICpp.RenbetixCylinderModelMiddle* e)
    {
        // Runs on the cylinder wrapper address that InitializeCylinderModelMiddle filled.
        fil((msclr.ci*)e);
    }
    /// <summary>
    /// Teardown for the axis vector wrapper set up by InitializeModelAxisVectorMiddle.
    /// </summary>
    internal static unsafe void ReleaseModelAxisVectorMiddle(RenbetixSMAPICpp.RenbetixModelAxisVectorMiddle* e)
    {
        // Runs on the axis vector address that InitializeModelAxisVectorMiddle filled.
        fik((msclr.hf*)e);
    }
    /// <summary>
    /// Teardown for the bounding cube wrapper set up by InitializeBoundingCubeMiddle.
    /// </summary>
    internal static unsafe void ReleaseBoundingCubeMiddle(RenbetixSMAPICpp.RenbetixBoundingCubeMiddle* e)
    {
        // Runs on the bounding cube address that InitializeBoundingCubeMiddle filled.
        fij((msclr.bv*)e);
    }
    /// <summary>
    /// Teardown for the surface wrapping wrapper set up by InitializeSurfaceWrappingMiddle. Here wrapping comes before
    /// projection, the reverse of the init order, so match teardown to setup by parameter type and
    /// not by position.
    /// </summary>
    internal static unsafe void ReleaseSurfaceWrappingMiddle(RenbetixSMAPICpp.RenbetixSurfaceWrappingMiddle* e)
    {
        // Runs on the wrapping address that InitializeSurfaceWrappingMiddle filled, passed on with
        // no other work before or after.
        fiq((msclr.jv*)e);
    }
    /// <summary>
    /// Teardown for the surface projection wrapper set up by InitializeSurfaceProjectionMiddle.
    /// </summary>
    internal static unsafe void ReleaseSurfaceProjectionMiddle(RenbetixSMAPICpp.RenbetixSurfaceProjectionMiddle* e)
    {
        // Runs on the projection address that InitializeSurfaceProjectionMiddle filled.
        fir((msclr.js*)e);
    }
    /// <summary>
    /// Teardown for the raster parameters wrapper set up by InitializeRasterParametersMiddle.
    /// </summary>
    internal static unsafe void ReleaseRasterParametersMiddle(RenbetixSMAPICpp.RenbetixRasterParametersMiddle* e)
    {
        // Runs on the raster parameters address that InitializeRasterParametersMiddle filled.
        fiy((msclr.ih*)e);
    }
    /// <summary>
    /// Teardown for the pixel modulation base wrapper set up by InitializePixelModulationBaseMiddle. Each modulation type below has
    /// its own init method, and each init method stores its own handle.
    /// </summary>
    internal static unsafe void ReleasePixelModulationBaseMiddle(RenbetixSMAPICpp.RenbetixPixelModulationBaseMiddle* e)
    {
        // Tears down only the base modulation struct at e. It leaves alone the handles stored in
        // any of the modulation structs set up after the base.
        fjd((msclr.gf*)e);
    }
    /// <summary>
    /// Teardown for the power modulation wrapper set up by InitializePowerPixelModulationMiddle.
    /// </summary>
    internal static unsafe void ReleasePowerPixelModulationMiddle(RenbetixSMAPICpp.RenbetixPowerPixelModulationMiddle* e)
    {
        // Runs on the power modulation address that InitializePowerPixelModulationMiddle filled.
        fjb((msclr.hw*)e);
    }
    /// <summary>
    /// Teardown for the jump-and-fire modulation wrapper set up by InitializeJumpAndFirePixelModulationMiddle.
    /// </summary>
    internal static unsafe void ReleaseJumpAndFirePixelModulationMiddle(RenbetixSMAPICpp.RenbetixJumpAndFirePixelModulationMiddle* e)
    {
        // Runs on the jump-and-fire modulation address that
        // InitializeJumpAndFirePixelModulationMiddle filled.
        fiz((msclr.gd*)e);
    }
    /// <summary>
    /// Teardown for the pulse width modulation wrapper set up by InitializePulseWidthPixelModulationMiddle.
    /// </summary>
    internal static unsafe void ReleasePulseWidthPixelModulationMiddle(RenbetixSMAPICpp.RenbetixPulseWidthPixelModulationMiddle* e)
    {
        // Runs on the pulse width modulation address that
        // InitializePulseWidthPixelModulationMiddle filled.
        fjc((msclr.ia*)e);
    }
    /// <summary>
    /// Teardown for the laser-on-time modulation wrapper set up by InitializeLaserOnTimePixelModulationMiddle.
    /// </summary>
    internal static unsafe void ReleaseLaserOnTimePixelModulationMiddle(RenbetixSMAPICpp.RenbetixLaserOnTimePixelModulationMiddle* e)
    {
        // Runs on the laser-on-time modulation address that
        // InitializeLaserOnTimePixelModulationMiddle filled.
        fja((msclr.gh*)e);
    }
    /// <summary>
    /// Teardown for the scan shape wrapper set up by InitializeScanShapeMiddle.
    /// </summary>
    internal static unsafe void ReleaseScanShapeMiddle(RenbetixSMAPICpp.RenbetixScanShapeMiddle* e)
    {
        // Runs on the scan shape address that InitializeScanShapeMiddle filled.
        fix((msclr.v*)e);
    }
    /// <summary>
    /// Teardown for the preview info wrapper set up by InitializePreviewInfoMiddle.
    /// </summary>
    internal static unsafe void ReleasePreviewInfoMiddle(RenbetixSMAPICpp.RenbetixPreviewInfoMiddle* e)
    {
        // Runs on the preview info address that InitializePreviewInfoMiddle filled.
        fiv((msclr.hy*)e);
    }
    /// <summary>
    /// Teardown for the scan layer wrapper set up by InitializeScanLayerMiddle.
    /// </summary>
    internal static unsafe void ReleaseScanLayerMiddle(RenbetixSMAPICpp.RenbetixScanLayerMiddle* e)
    {
        // Runs on the scan layer address that InitializeScanLayerMiddle filled, and returns
        // without touching e after the call.
        fiw((msclr.gz*)e);
    }
}

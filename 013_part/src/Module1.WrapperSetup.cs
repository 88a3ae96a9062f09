using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Gives a freshly built wrapper its managed handle slot. A new GCHandle with no target is
    /// allocated, and its value is stored in the first 8 bytes of *e. Every init method in this
    /// class repeats these three steps for its own wrapper type, so a change to the slot's offset
    /// or width has to be made in all of them together.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixSphereModelMiddle* eza(RenbetixSMAPICpp.RenbetixSphereModelMiddle* e)
    {
        // GCHandle.Alloc(null) creates a Normal handle whose Target is null, so a managed object
        // can be attached later through Target without allocating again. Each call makes a
        // distinct handle. Calling this twice on the same wrapper replaces the first value, and
        // that handle can then no longer be reached through the wrapper. If the allocation throws,
        // nothing has been written yet and *e keeps its previous contents.
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        // Returns the same pointer so the caller can set up and use the wrapper in one expression.
        // The wrapper is not copied.
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixRevolveModelMiddle* ezb(RenbetixSMAPICpp.RenbetixRevolveModelMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixConeModelMiddle* ezc(RenbetixSMAPICpp.RenbetixConeModelMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixModel3DMiddle* ezd(RenbetixSMAPICpp.RenbetixModel3DMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixModel3DUtilMiddle* eze(RenbetixSMAPICpp.RenbetixModel3DUtilMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixCylinderModelMiddle* ezf(RenbetixSMAPICpp.RenbetixCylinderModelMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixModelAxisVectorMiddle* ezg(RenbetixSMAPICpp.RenbetixModelAxisVectorMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixBoundingCubeMiddle* ezh(RenbetixSMAPICpp.RenbetixBoundingCubeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSurfaceProjectionMiddle* ezi(RenbetixSMAPICpp.RenbetixSurfaceProjectionMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSurfaceWrappingMiddle* ezj(RenbetixSMAPICpp.RenbetixSurfaceWrappingMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixRasterParametersMiddle* ezk(RenbetixSMAPICpp.RenbetixRasterParametersMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPixelModulationBaseMiddle* ezl(RenbetixSMAPICpp.RenbetixPixelModulationBaseMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPowerPixelModulationMiddle* ezm(RenbetixSMAPICpp.RenbetixPowerPixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixJumpAndFirePixelModulationMiddle* ezn(RenbetixSMAPICpp.RenbetixJumpAndFirePixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPulseWidthPixelModulationMiddle* ezo(RenbetixSMAPICpp.RenbetixPulseWidthPixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserOnTimePixelModulationMiddle* ezp(RenbetixSMAPICpp.RenbetixLaserOnTimePixelModulationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanShapeMiddle* ezq(RenbetixSMAPICpp.RenbetixScanShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPreviewInfoMiddle* ezr(RenbetixSMAPICpp.RenbetixPreviewInfoMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanLayerMiddle* ezs(RenbetixSMAPICpp.RenbetixScanLayerMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexModel2DMiddle* ezt(RenbetixSMAPICpp.WelveVexModel2DMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexOperationMiddle* ezu(RenbetixSMAPICpp.WelveVexOperationMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserToolMapModeMiddle* ezv(RenbetixSMAPICpp.RenbetixLaserToolMapModeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexSurfaceMarkingMiddle* ezw(RenbetixSMAPICpp.WelveVexSurfaceMarkingMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexLicenseManagerMiddle* ezx(RenbetixSMAPICpp.WelveVexLicenseManagerMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.WelveVexScanDeviceMiddle* ezy(RenbetixSMAPICpp.WelveVexScanDeviceMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanDocumentMiddle* ezz(RenbetixSMAPICpp.RenbetixScanDocumentMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixVectorImageMiddle* faa(RenbetixSMAPICpp.RenbetixVectorImageMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixCharacterMiddle* fab(RenbetixSMAPICpp.RenbetixCharacterMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixTextShapeMiddle* fac(RenbetixSMAPICpp.RenbetixTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixArcTextShapeMiddle* fad(RenbetixSMAPICpp.RenbetixArcTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixArcShapeMiddle* fae(RenbetixSMAPICpp.RenbetixArcShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDelayShapeMiddle* faf(RenbetixSMAPICpp.RenbetixDelayShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixWritePortShapeMiddle* fag(RenbetixSMAPICpp.RenbetixWritePortShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixWaitForIOShapeMiddle* fah(RenbetixSMAPICpp.RenbetixWaitForIOShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixCircleShapeMiddle* fai(RenbetixSMAPICpp.RenbetixCircleShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPolylineShapeMiddle* faj(RenbetixSMAPICpp.RenbetixPolylineShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDataMatrixBarcodeShapeMiddle* fak(RenbetixSMAPICpp.RenbetixDataMatrixBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLinearBarcodeShapeMiddle* fal(RenbetixSMAPICpp.RenbetixLinearBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixBarcodeHumanReadableDataMiddle* fam(RenbetixSMAPICpp.RenbetixBarcodeHumanReadableDataMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixMacroPdfBarcodeShapeMiddle* fan(RenbetixSMAPICpp.RenbetixMacroPdfBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixMicroQRCodeBarcodeShapeMiddle* fao(RenbetixSMAPICpp.RenbetixMicroQRCodeBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPdfBarcodeShapeMiddle* fap(RenbetixSMAPICpp.RenbetixPdfBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixQRCodeBarcodeShapeMiddle* faq(RenbetixSMAPICpp.RenbetixQRCodeBarcodeShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDrillPulseMiddle* far(RenbetixSMAPICpp.RenbetixDrillPulseMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDrillShapeMiddle* fas(RenbetixSMAPICpp.RenbetixDrillShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPointAndShootDrillShapePatternMiddle* fat(RenbetixSMAPICpp.RenbetixPointAndShootDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixJumpAndFireDrillShapePatternMiddle* fau(RenbetixSMAPICpp.RenbetixJumpAndFireDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixJumpAndDrillShapePatternMiddle* fav(RenbetixSMAPICpp.RenbetixJumpAndDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixCircleDrillShapePatternMiddle* faw(RenbetixSMAPICpp.RenbetixCircleDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSpiralDrillShapePatternMiddle* fax(RenbetixSMAPICpp.RenbetixSpiralDrillShapePatternMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserParametersMiddle* fay(RenbetixSMAPICpp.RenbetixLaserParametersMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserProfileSettingsMiddle* faz(RenbetixSMAPICpp.RenbetixLaserProfileSettingsMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixEllipseShapeMiddle* fba(RenbetixSMAPICpp.RenbetixEllipseShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixEllipticalArcShapeMiddle* fbb(RenbetixSMAPICpp.RenbetixEllipticalArcShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixHatchShapeMiddle* fbc(RenbetixSMAPICpp.RenbetixHatchShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixRasterImageShapeMiddle* fbd(RenbetixSMAPICpp.RenbetixRasterImageShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSpiralShapeMiddle* fbe(RenbetixSMAPICpp.RenbetixSpiralShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDegree3BezierShapeMiddle* fbf(RenbetixSMAPICpp.RenbetixDegree3BezierShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDynamicArcTextShapeMiddle* fbg(RenbetixSMAPICpp.RenbetixDynamicArcTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDynamicTextShapeMiddle* fbh(RenbetixSMAPICpp.RenbetixDynamicTextShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixTransformMatrix2DMiddle* fbi(RenbetixSMAPICpp.RenbetixTransformMatrix2DMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSystemMatrixMiddle* fbj(RenbetixSMAPICpp.RenbetixSystemMatrixMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanningCompletionStateMiddle* fbk(RenbetixSMAPICpp.RenbetixScanningCompletionStateMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixScanningStartingStateMiddle* fbl(RenbetixSMAPICpp.RenbetixScanningStartingStateMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixIScannableMiddle* fbm(RenbetixSMAPICpp.RenbetixIScannableMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixFileDocumentMiddle* fbn(RenbetixSMAPICpp.RenbetixFileDocumentMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixFileReaderMiddle* fbo(RenbetixSMAPICpp.RenbetixFileReaderMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixUnicodeRangeMiddle* fbp(RenbetixSMAPICpp.RenbetixUnicodeRangeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixGroupShapeMiddle* fbq(RenbetixSMAPICpp.RenbetixGroupShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixNickMarkingMiddle* fbr(RenbetixSMAPICpp.RenbetixNickMarkingMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSerialItemMiddle* fbs(RenbetixSMAPICpp.RenbetixSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDateSerialItemMiddle* fbt(RenbetixSMAPICpp.RenbetixDateSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixNewLineSerialItemMiddle* fbu(RenbetixSMAPICpp.RenbetixNewLineSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixNumberSerialItemMiddle* fbv(RenbetixSMAPICpp.RenbetixNumberSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixTextSerialItemMiddle* fbw(RenbetixSMAPICpp.RenbetixTextSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixTimeSerialItemMiddle* fbx(RenbetixSMAPICpp.RenbetixTimeSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixUserSerialItemMiddle* fby(RenbetixSMAPICpp.RenbetixUserSerialItemMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixResetNumberAtMiddle* fbz(RenbetixSMAPICpp.RenbetixResetNumberAtMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSerialNumberExMiddle* fca(RenbetixSMAPICpp.RenbetixSerialNumberExMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixSerialNumberMiddle* fcb(RenbetixSMAPICpp.RenbetixSerialNumberMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLineShapeMiddle* fcc(RenbetixSMAPICpp.RenbetixLineShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDashLineShapeMiddle* fcd(RenbetixSMAPICpp.RenbetixDashLineShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDotShapeMiddle* fce(RenbetixSMAPICpp.RenbetixDotShapeMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDeviceConfigurationDataMiddle* fcf(RenbetixSMAPICpp.RenbetixDeviceConfigurationDataMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixMMToActuatorSpaceTransformMiddle* fcg(RenbetixSMAPICpp.RenbetixMMToActuatorSpaceTransformMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixHeadParametersMiddle* fch(RenbetixSMAPICpp.RenbetixHeadParametersMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixPolygonScanningHeadConfigurationDataMiddle* fci(RenbetixSMAPICpp.RenbetixPolygonScanningHeadConfigurationDataMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* fcj(RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* e)
    {
        var t = (IntPtr)GCHandle.Alloc(null);
        *(long*)e = (long)t.ToPointer();
        return e;
    }
    /// <summary>
    /// Teardown for the sphere model wrapper set up by eza. The cast only reinterprets the pointer,
    /// so the callee gets the same address, whose first field holds the handle written at setup.
    /// This method neither reads nor clears that slot itself and leaves all of it to the callee.
    /// </summary>
    internal static unsafe void fck(RenbetixSMAPICpp.RenbetixSphereModelMiddle* e)
    {
        fin((msclr.jp*)e);
    }
    /// <summary>
    /// Teardown for the revolve model wrapper set up by ezb.
    /// </summary>
    internal static unsafe void fcl(RenbetixSMAPICpp.RenbetixRevolveModelMiddle* e)
    {
        fio((msclr.ip*)e);
    }
    /// <summary>
    /// Teardown for the cone model wrapper set up by ezc.
    /// </summary>
    internal static unsafe void fcm(RenbetixSMAPICpp.RenbetixConeModelMiddle* e)
    {
        fim((msclr.ce*)e);
    }
    /// <summary>
    /// Teardown for the 3D model wrapper set up by ezd.
    /// </summary>
    internal static unsafe void fcn(RenbetixSMAPICpp.RenbetixModel3DMiddle* e)
    {
        fip((msclr.cf*)e);
    }
    /// <summary>
    /// Teardown for the cylinder model wrapper set up by ezf.
    /// </summary>
    internal static unsafe void fcp(RenbetixSMAPICpp.RenbetixCylinderModelMiddle* e)
    {
        fil((msclr.ci*)e);
    }
    /// <summary>
    /// Teardown for the axis vector wrapper set up by ezg.
    /// </summary>
    internal static unsafe void fcq(RenbetixSMAPICpp.RenbetixModelAxisVectorMiddle* e)
    {
        fik((msclr.hf*)e);
    }
    /// <summary>
    /// Teardown for the bounding cube wrapper set up by ezh.
    /// </summary>
    internal static unsafe void fcr(RenbetixSMAPICpp.RenbetixBoundingCubeMiddle* e)
    {
        fij((msclr.bv*)e);
    }
    /// <summary>
    /// Teardown for the surface wrapping wrapper set up by ezj. Here wrapping comes before
    /// projection, the reverse of the init order, so match teardown to setup by parameter type and
    /// not by position.
    /// </summary>
    internal static unsafe void fcs(RenbetixSMAPICpp.RenbetixSurfaceWrappingMiddle* e)
    {
        fiq((msclr.jv*)e);
    }
    /// <summary>
    /// Teardown for the surface projection wrapper set up by ezi.
    /// </summary>
    internal static unsafe void fct(RenbetixSMAPICpp.RenbetixSurfaceProjectionMiddle* e)
    {
        fir((msclr.js*)e);
    }
    /// <summary>
    /// Teardown for the raster parameters wrapper set up by ezk.
    /// </summary>
    internal static unsafe void fcu(RenbetixSMAPICpp.RenbetixRasterParametersMiddle* e)
    {
        fiy((msclr.ih*)e);
    }
    /// <summary>
    /// Teardown for the pixel modulation base wrapper set up by ezl. Each modulation type below has
    /// its own init method, and each init method stores its own handle.
    /// </summary>
    internal static unsafe void fcv(RenbetixSMAPICpp.RenbetixPixelModulationBaseMiddle* e)
    {
        fjd((msclr.gf*)e);
    }
    /// <summary>
    /// Teardown for the power modulation wrapper set up by ezm.
    /// </summary>
    internal static unsafe void fcw(RenbetixSMAPICpp.RenbetixPowerPixelModulationMiddle* e)
    {
        fjb((msclr.hw*)e);
    }
    /// <summary>
    /// Teardown for the jump-and-fire modulation wrapper set up by ezn.
    /// </summary>
    internal static unsafe void fcx(RenbetixSMAPICpp.RenbetixJumpAndFirePixelModulationMiddle* e)
    {
        fiz((msclr.gd*)e);
    }
    /// <summary>
    /// Teardown for the pulse width modulation wrapper set up by ezo.
    /// </summary>
    internal static unsafe void fcy(RenbetixSMAPICpp.RenbetixPulseWidthPixelModulationMiddle* e)
    {
        fjc((msclr.ia*)e);
    }
    /// <summary>
    /// Teardown for the laser-on-time modulation wrapper set up by ezp.
    /// </summary>
    internal static unsafe void fcz(RenbetixSMAPICpp.RenbetixLaserOnTimePixelModulationMiddle* e)
    {
        fja((msclr.gh*)e);
    }
    /// <summary>
    /// Teardown for the scan shape wrapper set up by ezq.
    /// </summary>
    internal static unsafe void fda(RenbetixSMAPICpp.RenbetixScanShapeMiddle* e)
    {
        fix((msclr.v*)e);
    }
    /// <summary>
    /// Teardown for the preview info wrapper set up by ezr.
    /// </summary>
    internal static unsafe void fdb(RenbetixSMAPICpp.RenbetixPreviewInfoMiddle* e)
    {
        fiv((msclr.hy*)e);
    }
    /// <summary>
    /// Teardown for the scan layer wrapper set up by ezs.
    /// </summary>
    internal static unsafe void fdc(RenbetixSMAPICpp.RenbetixScanLayerMiddle* e)
    {
        fiw((msclr.gz*)e);
    }
}

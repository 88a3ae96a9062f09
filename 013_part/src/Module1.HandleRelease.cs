/*
 * Releases native objects in two different ways. The Release methods take a typed RenbetixSMAPICpp
 * or WelveVex pointer, reinterpret it as an msclr type and hand it to a per-type routine. Nothing
 * is checked or converted on the way. The Free...Handle methods instead work on an eight-byte slot
 * at the start of the memory they are given. Each turns the slot's value back into a GCHandle,
 * frees that handle and then writes zero into the slot. The slot is the only state they touch, and
 * each stored handle must be freed once at most, because a second call finds zero and
 * GCHandle.FromIntPtr rejects it.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using msclr;
using std;
using RenbetixSMAPICpp;

internal unsafe partial class Module1 {
    /// <summary>
    /// Each method from here to ReleaseDeviceStatusSnapshotMiddle reinterprets the pointer as the matching msclr type and passes
    /// it on. The cast changes no bits, so both types must describe the same memory. The pointer is
    /// forwarded unchecked, so null is forwarded too.
    /// </summary>
    internal static unsafe void ReleaseModel2DMiddle(RenbetixSMAPICpp.WelveVexModel2DMiddle* e) { fis((msclr.gx*)e); }
    /// <summary>
    /// Four entries in this block take WelveVex pointer types: ReleaseModel2DMiddle, this one,
    /// ReleaseSurfaceMarkingMiddle and ReleaseScanDeviceMiddle. Every other entry takes a Renbetix
    /// type, and both kinds go through the same unchecked cast.
    /// </summary>
    internal static unsafe void ReleaseOperationMiddle(RenbetixSMAPICpp.WelveVexOperationMiddle* e) { fit((msclr.gy*)e); }
    /// <summary>
    /// The targets run fit, fiu and then jump to fii. Which routine is chosen depends only on the
    /// msclr type it is declared to accept, never on where its name falls in the alphabet.
    /// </summary>
    internal static unsafe void ReleaseLaserToolMapModeMiddle(RenbetixSMAPICpp.RenbetixLaserToolMapModeMiddle* e) { fiu((msclr.gl*)e); }
    internal static unsafe void ReleaseSurfaceMarkingMiddle(RenbetixSMAPICpp.WelveVexSurfaceMarkingMiddle* e) { fii((msclr.jr*)e); }
    /// <summary>
    /// No two methods in this block share a target routine or an msclr type, so each native type
    /// has exactly one release path here. A new type needs its own pair rather than a neighbour's.
    /// </summary>
    internal static unsafe void ReleaseScanDeviceMiddle(RenbetixSMAPICpp.WelveVexScanDeviceMiddle* e) { fih((msclr.fk*)e); }
    internal static unsafe void ReleaseScanDocumentMiddle(RenbetixSMAPICpp.RenbetixScanDocumentMiddle* e) { fig((msclr.fj*)e); }
    internal static unsafe void ReleaseCharacterMiddle(RenbetixSMAPICpp.RenbetixCharacterMiddle* e) { fif((msclr.bn*)e); }
    internal static unsafe void ReleaseTextShapeMiddle(RenbetixSMAPICpp.RenbetixTextShapeMiddle* e) { fie((msclr.jz*)e); }
    internal static unsafe void ReleaseArcTextShapeMiddle(RenbetixSMAPICpp.RenbetixArcTextShapeMiddle* e) { fid((msclr.bm*)e); }
    internal static unsafe void ReleaseArcShapeMiddle(RenbetixSMAPICpp.RenbetixArcShapeMiddle* e) { fic((msclr.u*)e); }
    /// <summary>
    /// WritePort goes to fia and the Delay entry below it goes to fib, the reverse of their listing
    /// order. If either line moves, keep the msclr types ki and jl with those routines.
    /// </summary>
    internal static unsafe void ReleaseWritePortShapeMiddle(RenbetixSMAPICpp.RenbetixWritePortShapeMiddle* e) { fia((msclr.ki*)e); }
    internal static unsafe void ReleaseDelayShapeMiddle(RenbetixSMAPICpp.RenbetixDelayShapeMiddle* e) { fib((msclr.jl*)e); }
    internal static unsafe void ReleaseWaitForIOShapeMiddle(RenbetixSMAPICpp.RenbetixWaitForIOShapeMiddle* e) { fhz((msclr.kh*)e); }
    internal static unsafe void ReleaseCircleShapeMiddle(RenbetixSMAPICpp.RenbetixCircleShapeMiddle* e) { fhy((msclr.cc*)e); }
    internal static unsafe void ReleasePolylineShapeMiddle(RenbetixSMAPICpp.RenbetixPolylineShapeMiddle* e) { fhx((msclr.hr*)e); }
    internal static unsafe void ReleaseDataMatrixBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixDataMatrixBarcodeShapeMiddle* e) { fhw((msclr.ck*)e); }
    /// <summary>
    /// The pairing follows the types, not the name order. ReleaseBarcodeHumanReadableDataMiddle goes to fhu and ReleaseLinearBarcodeShapeMiddle goes to fhv.
    /// Match the types when adding or moving entries.
    /// </summary>
    internal static unsafe void ReleaseBarcodeHumanReadableDataMiddle(RenbetixSMAPICpp.RenbetixBarcodeHumanReadableDataMiddle* e) { fhu((msclr.bt*)e); }
    internal static unsafe void ReleaseLinearBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixLinearBarcodeShapeMiddle* e) { fhv((msclr.gp*)e); }
    internal static unsafe void ReleaseMacroPdfBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixMacroPdfBarcodeShapeMiddle* e) { fht((msclr.gt*)e); }
    /// <summary>
    /// MicroQRCode goes to fhr and the Pdf entry below it goes to fhs, again swapped against the
    /// listing order.
    /// </summary>
    internal static unsafe void ReleaseMicroQRCodeBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixMicroQRCodeBarcodeShapeMiddle* e) { fhr((msclr.gv*)e); }
    internal static unsafe void ReleasePdfBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixPdfBarcodeShapeMiddle* e) { fhs((msclr.hu*)e); }
    internal static unsafe void ReleaseQRCodeBarcodeShapeMiddle(RenbetixSMAPICpp.RenbetixQRCodeBarcodeShapeMiddle* e) { fhq((msclr.ic*)e); }
    /// <summary>
    /// The drill entries from DrillPulse to JumpAndDrill pair each Renbetix drill type with msclr
    /// types cx, dd, dc, db and da in turn. A wrong cast here still compiles, since C# allows an
    /// explicit cast from any pointer type to any other.
    /// </summary>
    internal static unsafe void ReleaseDrillPulseMiddle(RenbetixSMAPICpp.RenbetixDrillPulseMiddle* e) { fhp((msclr.cx*)e); }
    internal static unsafe void ReleaseDrillShapeMiddle(RenbetixSMAPICpp.RenbetixDrillShapeMiddle* e) { fho((msclr.dd*)e); }
    internal static unsafe void ReleasePointAndShootDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixPointAndShootDrillShapePatternMiddle* e) { fhn((msclr.dc*)e); }
    internal static unsafe void ReleaseJumpAndFireDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixJumpAndFireDrillShapePatternMiddle* e) { fhm((msclr.db*)e); }
    internal static unsafe void ReleaseJumpAndDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixJumpAndDrillShapePatternMiddle* e) { fhl((msclr.da*)e); }
    /// <summary>
    /// ReleaseSpiralDrillShapePatternMiddle goes to fhj and ReleaseCircleDrillShapePatternMiddle goes to fhk, again out of name order. Keep each pointer type with
    /// its own routine.
    /// </summary>
    internal static unsafe void ReleaseSpiralDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixSpiralDrillShapePatternMiddle* e) { fhj((msclr.cz*)e); }
    internal static unsafe void ReleaseCircleDrillShapePatternMiddle(RenbetixSMAPICpp.RenbetixCircleDrillShapePatternMiddle* e) { fhk((msclr.bz*)e); }
    internal static unsafe void ReleaseLaserParametersMiddle(RenbetixSMAPICpp.RenbetixLaserParametersMiddle* e) { fhi((msclr.bx*)e); }
    internal static unsafe void ReleaseLaserProfileSettingsMiddle(RenbetixSMAPICpp.RenbetixLaserProfileSettingsMiddle* e) { fhh((msclr.gj*)e); }
    /// <summary>
    /// From fhl down to fgm the targets descend one name per line, apart from the fhj and fhk pair
    /// noted above. That makes a misplaced entry in this stretch easy to spot.
    /// </summary>
    internal static unsafe void ReleaseEllipseShapeMiddle(RenbetixSMAPICpp.RenbetixEllipseShapeMiddle* e) { fhg((msclr.dn*)e); }
    internal static unsafe void ReleaseEllipticalArcShapeMiddle(RenbetixSMAPICpp.RenbetixEllipticalArcShapeMiddle* e) { fhf((msclr.dq*)e); }
    internal static unsafe void ReleaseHatchShapeMiddle(RenbetixSMAPICpp.RenbetixHatchShapeMiddle* e) { fhe((msclr.gb*)e); }
    internal static unsafe void ReleaseRasterImageShapeMiddle(RenbetixSMAPICpp.RenbetixRasterImageShapeMiddle* e) { fhd((msclr.hq*)e); }
    internal static unsafe void ReleaseSpiralShapeMiddle(RenbetixSMAPICpp.RenbetixSpiralShapeMiddle* e) { fhc((msclr.es*)e); }
    internal static unsafe void ReleaseDegree3BezierShapeMiddle(RenbetixSMAPICpp.RenbetixDegree3BezierShapeMiddle* e) { fhb((msclr.cq*)e); }
    internal static unsafe void ReleaseDynamicArcTextShapeMiddle(RenbetixSMAPICpp.RenbetixDynamicArcTextShapeMiddle* e) { fha((msclr.dj*)e); }
    internal static unsafe void ReleaseDynamicTextShapeMiddle(RenbetixSMAPICpp.RenbetixDynamicTextShapeMiddle* e) { fgz((msclr.dl*)e); }
    internal static unsafe void ReleaseTransformMatrix2DMiddle(RenbetixSMAPICpp.RenbetixTransformMatrix2DMiddle* e) { fgy((msclr.ja*)e); }
    internal static unsafe void ReleaseSystemMatrixMiddle(RenbetixSMAPICpp.RenbetixSystemMatrixMiddle* e) { fgx((msclr.bl*)e); }
    internal static unsafe void ReleaseScanningCompletionStateMiddle(RenbetixSMAPICpp.RenbetixScanningCompletionStateMiddle* e) { fgw((msclr.iz*)e); }
    internal static unsafe void ReleaseScanningStartingStateMiddle(RenbetixSMAPICpp.RenbetixScanningStartingStateMiddle* e) { fgv((msclr.iy*)e); }
    internal static unsafe void ReleaseIScannableMiddle(RenbetixSMAPICpp.RenbetixIScannableMiddle* e) { fgu((msclr.ea*)e); }
    internal static unsafe void ReleaseFileDocumentMiddle(RenbetixSMAPICpp.RenbetixFileDocumentMiddle* e) { fgt((msclr.dw*)e); }
    internal static unsafe void ReleaseFileReaderMiddle(RenbetixSMAPICpp.RenbetixFileReaderMiddle* e) { fgs((msclr.el*)e); }
    internal static unsafe void ReleaseUnicodeRangeMiddle(RenbetixSMAPICpp.RenbetixUnicodeRangeMiddle* e) { fgr((msclr.kd*)e); }
    internal static unsafe void ReleaseGroupShapeMiddle(RenbetixSMAPICpp.RenbetixGroupShapeMiddle* e) { fgq((msclr.er*)e); }
    internal static unsafe void ReleaseNickMarkingMiddle(RenbetixSMAPICpp.RenbetixNickMarkingMiddle* e) { fgp((msclr.hj*)e); }
    internal static unsafe void ReleaseLineShapeMiddle(RenbetixSMAPICpp.RenbetixLineShapeMiddle* e) { fgo((msclr.gr*)e); }
    internal static unsafe void ReleaseDashLineShapeMiddle(RenbetixSMAPICpp.RenbetixDashLineShapeMiddle* e) { fgn((msclr.kl*)e); }
    internal static unsafe void ReleaseDotShapeMiddle(RenbetixSMAPICpp.RenbetixDotShapeMiddle* e) { fgm((msclr.cv*)e); }
    /// <summary>
    /// Here too the targets are out of name order. ReleaseTimeSerialItemMiddle goes to fgf, ReleaseUserSerialItemMiddle goes to fge, and ReleaseTextSerialItemMiddle goes
    /// to fgg.
    /// </summary>
    internal static unsafe void ReleaseTimeSerialItemMiddle(RenbetixSMAPICpp.RenbetixTimeSerialItemMiddle* e) { fgf((msclr.kb*)e); }
    internal static unsafe void ReleaseUserSerialItemMiddle(RenbetixSMAPICpp.RenbetixUserSerialItemMiddle* e) { fge((msclr.kf*)e); }
    internal static unsafe void ReleaseTextSerialItemMiddle(RenbetixSMAPICpp.RenbetixTextSerialItemMiddle* e) { fgg((msclr.jx*)e); }
    /// <summary>
    /// The remaining serial item entries are out of sequence too: NumberSerialItem uses fgh,
    /// NewLineSerialItem fgj, DateSerialItem fgk, SerialItem fgl and ResetNumberAt fgi.
    /// </summary>
    internal static unsafe void ReleaseNumberSerialItemMiddle(RenbetixSMAPICpp.RenbetixNumberSerialItemMiddle* e) { fgh((msclr.hl*)e); }
    internal static unsafe void ReleaseNewLineSerialItemMiddle(RenbetixSMAPICpp.RenbetixNewLineSerialItemMiddle* e) { fgj((msclr.hh*)e); }
    internal static unsafe void ReleaseDateSerialItemMiddle(RenbetixSMAPICpp.RenbetixDateSerialItemMiddle* e) { fgk((msclr.cm*)e); }
    internal static unsafe void ReleaseSerialItemMiddle(RenbetixSMAPICpp.RenbetixSerialItemMiddle* e) { fgl((msclr.cn*)e); }
    internal static unsafe void ReleaseResetNumberAtMiddle(RenbetixSMAPICpp.RenbetixResetNumberAtMiddle* e) { fgi((msclr.hm*)e); }
    internal static unsafe void ReleaseSerialNumberExMiddle(RenbetixSMAPICpp.RenbetixSerialNumberExMiddle* e) { fgd((msclr.jn*)e); }
    internal static unsafe void ReleaseSerialNumberMiddle(RenbetixSMAPICpp.RenbetixSerialNumberMiddle* e) { fgc((msclr.ix*)e); }
    internal static unsafe void ReleaseDeviceConfigurationDataMiddle(RenbetixSMAPICpp.RenbetixDeviceConfigurationDataMiddle* e) { fgb((msclr.fi*)e); }
    /// <summary>
    /// MMToActuatorSpaceTransform, HeadParameters and PolygonScanningHeadConfigurationData go to
    /// ffy, ffz and fga, while DeviceConfigurationData above them uses fgb. This group is out of
    /// listing order as well.
    /// </summary>
    internal static unsafe void ReleaseMMToActuatorSpaceTransformMiddle(RenbetixSMAPICpp.RenbetixMMToActuatorSpaceTransformMiddle* e) { ffy((msclr.ff*)e); }
    internal static unsafe void ReleaseHeadParametersMiddle(RenbetixSMAPICpp.RenbetixHeadParametersMiddle* e) { ffz((msclr.fg*)e); }
    internal static unsafe void ReleasePolygonScanningHeadConfigurationDataMiddle(RenbetixSMAPICpp.RenbetixPolygonScanningHeadConfigurationDataMiddle* e) { fga((msclr.fh*)e); }
    /// <summary>
    /// This method casts to msclr.ct, while FreeDeviceStatusSnapshotMiddleHandle below takes a cu
    /// pointer. Methods sharing a name stem take unrelated pointer types, so a pointer prepared for
    /// one cannot be passed to the other without a cast.
    /// </summary>
    internal static unsafe void ReleaseDeviceStatusSnapshotMiddle(RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* e) { ffx((msclr.ct*)e); }
    /// <summary>
    /// Forwards e to fjh with no cast, so fjh accepts a std.kn pointer as it stands. As with the
    /// Release methods, no check is added and null passes through.
    /// </summary>
    internal static unsafe void ffw(std.kn* e) { fjh(e); }
    internal static unsafe void fjg(std.ab* e) { }
    /// <summary>
    /// Reads the eight bytes at e as a long, turns that value into an IntPtr and rebuilds the
    /// GCHandle with GCHandle.FromIntPtr. It then frees the handle and stores 0 in the same eight
    /// bytes. The slot must hold a value produced by GCHandle.ToIntPtr for a handle that is still
    /// allocated.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDeviceStatusSnapshotMiddleHandle(cu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Both the read and the write go through a long pointer, so exactly eight bytes at e are
    /// touched whatever the process bitness. In a 32-bit process the IntPtr constructor throws
    /// OverflowException if the stored value does not fit in 32 bits.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeMMToActuatorSpaceTransformMiddleHandle(fp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Worked case: a slot holding a live handle value h is freed and becomes 0. Calling again on
    /// the same slot passes IntPtr.Zero to GCHandle.FromIntPtr, which throws
    /// InvalidOperationException, so a caller that may release twice must check the slot for 0
    /// first.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeHeadParametersMiddleHandle(fq* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// This follows the same pattern as FreeDeviceStatusSnapshotMiddleHandle, differing only in the pointer type. Every method from
    /// FreeDeviceStatusSnapshotMiddleHandle to FreeCharacterMiddleHandle repeats it, so any change to the free-then-clear order has to be made in all of
    /// them.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreePolygonScanningHeadConfigurationDataMiddleHandle(fr* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Free runs before the slot is cleared. If FromIntPtr or Free throws, the assignment of 0 is
    /// never reached, the slot keeps its old value and the exception leaves the method.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDeviceConfigurationDataMiddleHandle(fs* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// e is dereferenced without a null check, so it must point to at least eight bytes that can be
    /// both read and written.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSerialNumberMiddleHandle(je* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Once freed, the handle no longer keeps its target object reachable. Any other copy of the
    /// value h kept elsewhere is stale, and passing it to FromIntPtr again is not valid.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSerialNumberExMiddleHandle(jo* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these one-line bodies, so stepping into a
    /// Free call returns to the caller rather than stopping inside it.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeUserSerialItemMiddleHandle(kg* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// SecurityCritical marks each of these methods as security-critical code under the .NET
    /// transparency model, matching their raw pointer reads and writes.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeTimeSerialItemMiddleHandle(kc* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Clearing the slot changes only these eight bytes; no other memory at e or beyond it is read
    /// or written.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeTextSerialItemMiddleHandle(jy* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeNumberSerialItemMiddleHandle(hn* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeResetNumberAtMiddleHandle(ho* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeNewLineSerialItemMiddleHandle(hi* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDateSerialItemMiddleHandle(co* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// The serial item free methods from FreeUserSerialItemMiddleHandle to here each take a
    /// different pointer type. The compiler therefore keeps a slot of one type away from another's
    /// method, although all of them do identical work.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSerialItemMiddleHandle(cp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDotShapeMiddleHandle(cw* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDashLineShapeMiddleHandle(km* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeLineShapeMiddleHandle(gs* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// A caller freeing several slots calls the method that matches each slot's pointer type. The
    /// bodies are identical, so using another one would give the same result, but it would need a
    /// pointer cast to compile.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeNickMarkingMiddleHandle(hk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeGroupShapeMiddleHandle(et* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeUnicodeRangeMiddleHandle(ke* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeFileReaderMiddleHandle(eo* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeFileDocumentMiddleHandle(ed* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Nothing is returned. The zeroed slot is the only sign left to the caller that the handle has
    /// been released.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeIScannableMiddleHandle(ee* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeScanningStartingStateMiddleHandle(jf* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeScanningCompletionStateMiddleHandle(jg* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSystemMatrixMiddleHandle(bo* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeTransformMatrix2DMiddleHandle(jh* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDynamicTextShapeMiddleHandle(dm* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDynamicArcTextShapeMiddleHandle(dk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDegree3BezierShapeMiddleHandle(cr* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSpiralShapeMiddleHandle(eu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeRasterImageShapeMiddleHandle(hs* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeHatchShapeMiddleHandle(gc* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeEllipticalArcShapeMiddleHandle(dr* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeEllipseShapeMiddleHandle(dp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeLaserProfileSettingsMiddleHandle(gk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// The handle kind, whether normal, weak or pinned, does not change the steps, since
    /// GCHandle.Free releases any allocated handle. One body serves every kind.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeLaserParametersMiddleHandle(ca* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSpiralDrillShapePatternMiddleHandle(de* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeCircleDrillShapePatternMiddleHandle(cb* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeJumpAndDrillShapePatternMiddleHandle(df* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeJumpAndFireDrillShapePatternMiddleHandle(dg* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreePointAndShootDrillShapePatternMiddleHandle(dh* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDrillShapeMiddleHandle(di* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDrillPulseMiddleHandle(cy* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeQRCodeBarcodeShapeMiddleHandle(ie* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeMicroQRCodeBarcodeShapeMiddleHandle(gw* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreePdfBarcodeShapeMiddleHandle(hv* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeMacroPdfBarcodeShapeMiddleHandle(gu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeBarcodeHumanReadableDataMiddleHandle(bu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeLinearBarcodeShapeMiddleHandle(gq* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// No count is kept of how many slots hold the same handle value. If two slots were filled from
    /// one handle, freeing through one leaves the other holding a stale nonzero value.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDataMatrixBarcodeShapeMiddleHandle(cl* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreePolylineShapeMiddleHandle(ht* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeCircleShapeMiddleHandle(cd* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeWaitForIOShapeMiddleHandle(kj* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeWritePortShapeMiddleHandle(kk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeDelayShapeMiddleHandle(jm* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeArcShapeMiddleHandle(ae* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeArcTextShapeMiddleHandle(bp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeTextShapeMiddleHandle(ka* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// This closes the run of free methods. Each is a single pair of statements with no branch, so
    /// for a given slot value the outcome is the same whichever of them is called.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeCharacterMiddleHandle(bq* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
}

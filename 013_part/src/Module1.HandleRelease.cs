using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using msclr;
using std;
using RenbetixSMAPICpp;

internal unsafe partial class Module1 {
    /// <summary>
    /// Each method from here to fft reinterprets the pointer as the matching msclr type and passes
    /// it on. The cast changes no bits, so both types must describe the same memory. The pointer is
    /// forwarded unchecked, so null is forwarded too.
    /// </summary>
    internal static unsafe void fdd(RenbetixSMAPICpp.WelveVexModel2DMiddle* e) { fis((msclr.gx*)e); }
    internal static unsafe void fde(RenbetixSMAPICpp.WelveVexOperationMiddle* e) { fit((msclr.gy*)e); }
    internal static unsafe void fdf(RenbetixSMAPICpp.RenbetixLaserToolMapModeMiddle* e) { fiu((msclr.gl*)e); }
    internal static unsafe void fdg(RenbetixSMAPICpp.WelveVexSurfaceMarkingMiddle* e) { fii((msclr.jr*)e); }
    internal static unsafe void fdi(RenbetixSMAPICpp.WelveVexScanDeviceMiddle* e) { fih((msclr.fk*)e); }
    internal static unsafe void fdj(RenbetixSMAPICpp.RenbetixScanDocumentMiddle* e) { fig((msclr.fj*)e); }
    internal static unsafe void fdl(RenbetixSMAPICpp.RenbetixCharacterMiddle* e) { fif((msclr.bn*)e); }
    internal static unsafe void fdm(RenbetixSMAPICpp.RenbetixTextShapeMiddle* e) { fie((msclr.jz*)e); }
    internal static unsafe void fdn(RenbetixSMAPICpp.RenbetixArcTextShapeMiddle* e) { fid((msclr.bm*)e); }
    internal static unsafe void fdo(RenbetixSMAPICpp.RenbetixArcShapeMiddle* e) { fic((msclr.u*)e); }
    internal static unsafe void fdp(RenbetixSMAPICpp.RenbetixWritePortShapeMiddle* e) { fia((msclr.ki*)e); }
    internal static unsafe void fdq(RenbetixSMAPICpp.RenbetixDelayShapeMiddle* e) { fib((msclr.jl*)e); }
    internal static unsafe void fdr(RenbetixSMAPICpp.RenbetixWaitForIOShapeMiddle* e) { fhz((msclr.kh*)e); }
    internal static unsafe void fds(RenbetixSMAPICpp.RenbetixCircleShapeMiddle* e) { fhy((msclr.cc*)e); }
    internal static unsafe void fdt(RenbetixSMAPICpp.RenbetixPolylineShapeMiddle* e) { fhx((msclr.hr*)e); }
    internal static unsafe void fdu(RenbetixSMAPICpp.RenbetixDataMatrixBarcodeShapeMiddle* e) { fhw((msclr.ck*)e); }
    /// <summary>
    /// The pairing follows the types, not the name order. fdv goes to fhu and fdw goes to fhv.
    /// Match the types when adding or moving entries.
    /// </summary>
    internal static unsafe void fdv(RenbetixSMAPICpp.RenbetixBarcodeHumanReadableDataMiddle* e) { fhu((msclr.bt*)e); }
    internal static unsafe void fdw(RenbetixSMAPICpp.RenbetixLinearBarcodeShapeMiddle* e) { fhv((msclr.gp*)e); }
    internal static unsafe void fdx(RenbetixSMAPICpp.RenbetixMacroPdfBarcodeShapeMiddle* e) { fht((msclr.gt*)e); }
    internal static unsafe void fdy(RenbetixSMAPICpp.RenbetixMicroQRCodeBarcodeShapeMiddle* e) { fhr((msclr.gv*)e); }
    internal static unsafe void fdz(RenbetixSMAPICpp.RenbetixPdfBarcodeShapeMiddle* e) { fhs((msclr.hu*)e); }
    internal static unsafe void fea(RenbetixSMAPICpp.RenbetixQRCodeBarcodeShapeMiddle* e) { fhq((msclr.ic*)e); }
    internal static unsafe void feb(RenbetixSMAPICpp.RenbetixDrillPulseMiddle* e) { fhp((msclr.cx*)e); }
    internal static unsafe void fec(RenbetixSMAPICpp.RenbetixDrillShapeMiddle* e) { fho((msclr.dd*)e); }
    internal static unsafe void fed(RenbetixSMAPICpp.RenbetixPointAndShootDrillShapePatternMiddle* e) { fhn((msclr.dc*)e); }
    internal static unsafe void fee(RenbetixSMAPICpp.RenbetixJumpAndFireDrillShapePatternMiddle* e) { fhm((msclr.db*)e); }
    internal static unsafe void fef(RenbetixSMAPICpp.RenbetixJumpAndDrillShapePatternMiddle* e) { fhl((msclr.da*)e); }
    /// <summary>
    /// feg goes to fhj and feh goes to fhk, again out of name order. Keep each pointer type with
    /// its own routine.
    /// </summary>
    internal static unsafe void feg(RenbetixSMAPICpp.RenbetixSpiralDrillShapePatternMiddle* e) { fhj((msclr.cz*)e); }
    internal static unsafe void feh(RenbetixSMAPICpp.RenbetixCircleDrillShapePatternMiddle* e) { fhk((msclr.bz*)e); }
    internal static unsafe void fei(RenbetixSMAPICpp.RenbetixLaserParametersMiddle* e) { fhi((msclr.bx*)e); }
    internal static unsafe void fej(RenbetixSMAPICpp.RenbetixLaserProfileSettingsMiddle* e) { fhh((msclr.gj*)e); }
    internal static unsafe void fek(RenbetixSMAPICpp.RenbetixEllipseShapeMiddle* e) { fhg((msclr.dn*)e); }
    internal static unsafe void fel(RenbetixSMAPICpp.RenbetixEllipticalArcShapeMiddle* e) { fhf((msclr.dq*)e); }
    internal static unsafe void fem(RenbetixSMAPICpp.RenbetixHatchShapeMiddle* e) { fhe((msclr.gb*)e); }
    internal static unsafe void fen(RenbetixSMAPICpp.RenbetixRasterImageShapeMiddle* e) { fhd((msclr.hq*)e); }
    internal static unsafe void feo(RenbetixSMAPICpp.RenbetixSpiralShapeMiddle* e) { fhc((msclr.es*)e); }
    internal static unsafe void fep(RenbetixSMAPICpp.RenbetixDegree3BezierShapeMiddle* e) { fhb((msclr.cq*)e); }
    internal static unsafe void feq(RenbetixSMAPICpp.RenbetixDynamicArcTextShapeMiddle* e) { fha((msclr.dj*)e); }
    internal static unsafe void fer(RenbetixSMAPICpp.RenbetixDynamicTextShapeMiddle* e) { fgz((msclr.dl*)e); }
    internal static unsafe void fes(RenbetixSMAPICpp.RenbetixTransformMatrix2DMiddle* e) { fgy((msclr.ja*)e); }
    internal static unsafe void fet(RenbetixSMAPICpp.RenbetixSystemMatrixMiddle* e) { fgx((msclr.bl*)e); }
    internal static unsafe void feu(RenbetixSMAPICpp.RenbetixScanningCompletionStateMiddle* e) { fgw((msclr.iz*)e); }
    internal static unsafe void fev(RenbetixSMAPICpp.RenbetixScanningStartingStateMiddle* e) { fgv((msclr.iy*)e); }
    internal static unsafe void few(RenbetixSMAPICpp.RenbetixIScannableMiddle* e) { fgu((msclr.ea*)e); }
    internal static unsafe void fex(RenbetixSMAPICpp.RenbetixFileDocumentMiddle* e) { fgt((msclr.dw*)e); }
    internal static unsafe void fey(RenbetixSMAPICpp.RenbetixFileReaderMiddle* e) { fgs((msclr.el*)e); }
    internal static unsafe void fez(RenbetixSMAPICpp.RenbetixUnicodeRangeMiddle* e) { fgr((msclr.kd*)e); }
    internal static unsafe void ffa(RenbetixSMAPICpp.RenbetixGroupShapeMiddle* e) { fgq((msclr.er*)e); }
    internal static unsafe void ffb(RenbetixSMAPICpp.RenbetixNickMarkingMiddle* e) { fgp((msclr.hj*)e); }
    internal static unsafe void ffc(RenbetixSMAPICpp.RenbetixLineShapeMiddle* e) { fgo((msclr.gr*)e); }
    internal static unsafe void ffd(RenbetixSMAPICpp.RenbetixDashLineShapeMiddle* e) { fgn((msclr.kl*)e); }
    internal static unsafe void ffe(RenbetixSMAPICpp.RenbetixDotShapeMiddle* e) { fgm((msclr.cv*)e); }
    /// <summary>
    /// Here too the targets are out of name order. fff goes to fgf, ffg goes to fge, and ffh goes
    /// to fgg.
    /// </summary>
    internal static unsafe void fff(RenbetixSMAPICpp.RenbetixTimeSerialItemMiddle* e) { fgf((msclr.kb*)e); }
    internal static unsafe void ffg(RenbetixSMAPICpp.RenbetixUserSerialItemMiddle* e) { fge((msclr.kf*)e); }
    internal static unsafe void ffh(RenbetixSMAPICpp.RenbetixTextSerialItemMiddle* e) { fgg((msclr.jx*)e); }
    internal static unsafe void ffi(RenbetixSMAPICpp.RenbetixNumberSerialItemMiddle* e) { fgh((msclr.hl*)e); }
    internal static unsafe void ffj(RenbetixSMAPICpp.RenbetixNewLineSerialItemMiddle* e) { fgj((msclr.hh*)e); }
    internal static unsafe void ffk(RenbetixSMAPICpp.RenbetixDateSerialItemMiddle* e) { fgk((msclr.cm*)e); }
    internal static unsafe void ffl(RenbetixSMAPICpp.RenbetixSerialItemMiddle* e) { fgl((msclr.cn*)e); }
    internal static unsafe void ffm(RenbetixSMAPICpp.RenbetixResetNumberAtMiddle* e) { fgi((msclr.hm*)e); }
    internal static unsafe void ffn(RenbetixSMAPICpp.RenbetixSerialNumberExMiddle* e) { fgd((msclr.jn*)e); }
    internal static unsafe void ffo(RenbetixSMAPICpp.RenbetixSerialNumberMiddle* e) { fgc((msclr.ix*)e); }
    internal static unsafe void ffp(RenbetixSMAPICpp.RenbetixDeviceConfigurationDataMiddle* e) { fgb((msclr.fi*)e); }
    internal static unsafe void ffq(RenbetixSMAPICpp.RenbetixMMToActuatorSpaceTransformMiddle* e) { ffy((msclr.ff*)e); }
    internal static unsafe void ffr(RenbetixSMAPICpp.RenbetixHeadParametersMiddle* e) { ffz((msclr.fg*)e); }
    internal static unsafe void ffs(RenbetixSMAPICpp.RenbetixPolygonScanningHeadConfigurationDataMiddle* e) { fga((msclr.fh*)e); }
    internal static unsafe void fft(RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* e) { ffx((msclr.ct*)e); }
    /// <summary>
    /// There is no cast here. The std.kn pointer reaches fjh as it is.
    /// </summary>
    internal static unsafe void ffw(std.kn* e) { fjh(e); }
    /// <summary>
    /// The body is empty. e is never read, so any pointer, null included, is accepted and nothing
    /// is released.
    /// </summary>
    internal static unsafe void fjg(std.ab* e) { }
    /// <summary>
    /// This frees the GCHandle whose IntPtr value is stored in the first 8 bytes of *e. Once freed,
    /// the handle no longer keeps its managed object alive. The caller must pass a non-null e whose
    /// slot holds a value from GCHandle.ToIntPtr that has not been freed yet.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fji(cu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// The slot is set to 0 only after Free returns. If Free throws, the value stays in place. If
    /// the slot is already 0, GCHandle.FromIntPtr throws InvalidOperationException, so a second
    /// call on the same slot fails instead of freeing a handle that may have been reused.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjj(fp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// The slot is read and written as a 64-bit long. In a 32-bit process, new IntPtr(long) throws
    /// OverflowException for values outside the int range, and the write still covers 8 bytes.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjk(fq* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// This follows the same pattern as fji, differing only in the pointer type. Every method from
    /// fji to flq repeats it, so any change to the free-then-clear order has to be made in all of
    /// them.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjl(fr* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Free must come before clearing. Clearing first would lose the only copy of the handle value
    /// and leave the object rooted for the life of the process.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjm(fs* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Nothing here checks the handle type or target. Any value that FromIntPtr accepts is freed,
    /// whatever object it refers to.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjn(je* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// The struct's other bytes are not touched. Only the first 8 bytes are read and set to 0.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjo(jo* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjp(kg* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// These methods are marked DebuggerStepThrough, so a debugger steps over them. To break inside
    /// one, set a breakpoint in its body.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjq(kc* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjr(jy* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjs(hn* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjt(ho* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fju(hi* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjv(co* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjw(cp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjx(cw* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjy(km* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fjz(gs* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fka(hk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkb(et* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkc(ke* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkd(eo* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fke(ed* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkf(ee* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkg(jf* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkh(jg* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fki(bo* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkj(jh* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkk(dm* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkl(dk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkm(cr* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkn(eu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// Two objects sharing one handle value must not both be released here. After the first
    /// release, the second one still holds the old value, which may already belong to a new handle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fko(hs* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkp(gc* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkq(dr* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkr(dp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fks(gk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkt(ca* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fku(de* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkv(cb* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkw(df* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkx(dg* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fky(dh* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fkz(di* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fla(cy* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flb(ie* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flc(gw* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fld(hv* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fle(gu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flf(bu* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flg(gq* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flh(cl* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fli(ht* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flj(cd* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flk(kj* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fll(kk* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flm(jm* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void fln(ae* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flo(bp* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flp(ka* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
    /// <summary>
    /// This is the last method in the run. Any new wrapper that stores a handle in its first 8
    /// bytes can follow the same pattern. A wrapper that stores it at a different offset needs its
    /// own reading and clearing code.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void flq(bq* e) { GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Free(); *(long*)e = 0L; }
}

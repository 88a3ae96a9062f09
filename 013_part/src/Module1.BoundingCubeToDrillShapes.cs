/*
 * Bridges native wrapper structs to managed WelveVex objects kept alive through GCHandles. Each
 * wrapper's first eight bytes hold a pointer to a "middle" block, and the middle's first eight
 * bytes hold a GCHandle encoded as an IntPtr. The Get methods decode that handle and cast its
 * Target. The Set methods retarget the same handle, and the Reset methods dispose the old target
 * before calling Set. The Construct and Destroy pairs allocate or free the eight-byte middle
 * around the Initialize and Release calls, and the Character methods forward settings to whatever
 * ctr returns for a middle.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Two reads happen here: *(long*)e takes the middle pointer out of the wrapper, and
    /// GetBoundingCube then reads the handle from that middle. The value is the managed cube's
    /// ZLength.
    /// </summary>
    internal static double BoundingCubeZLength(RenbetixSMAPICpp.RenbetixBoundingCube* e) => GetBoundingCube((bw*)*(long*)e).ZLength;
    /// <summary>
    /// Each Get in this class reads the first eight bytes at e as a GCHandle IntPtr and casts
    /// Target to the expected type. A zero slot makes GCHandle.FromIntPtr throw
    /// InvalidOperationException, and a target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.Extension.SMAPI.SurfaceMarking.BoundingCube GetBoundingCube(bw* e) => (WelveVex.Extension.SMAPI.SurfaceMarking.BoundingCube)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// Each Reset casts its msclr pointer to the matching handle-slot pointer, because both address
    /// the same eight-byte GCHandle slot.
    /// </summary>
    internal static void ResetBoundingCube(msclr.bv* e, WelveVex.Extension.SMAPI.SurfaceMarking.BoundingCube _new_ptr)
    {
        // The comparison is on object references, so no overloaded equality runs. Passing the
        // object already held does nothing, which keeps it from being disposed while it stays
        // installed.
        if ((object)GetBoundingCube((bw*)e) != (object)_new_ptr)
        {
            // The old target is disposed before the slot is retargeted. If it is not IDisposable
            // it is simply dropped from the handle. A null current target fails the 'is' test and
            // is skipped.
            if (GetBoundingCube((bw*)e) is IDisposable)
                ((IDisposable)GetBoundingCube((bw*)e)).Dispose();
            // Only the Target of the existing handle changes. The handle slot itself, and so the
            // middle's layout, stays the same.
            SetBoundingCube((bw*)e, _new_ptr);
        }
    }
    /// <summary>
    /// Set returns e unchanged, so calls can be chained on the same slot.
    /// </summary>
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static bw* SetBoundingCube(bw* e, WelveVex.Extension.SMAPI.SurfaceMarking.BoundingCube _new_ptr)
    {
        // GCHandle is a struct, but its IntPtr names an entry in the runtime's handle table.
        // Setting Target on this copy therefore updates the object seen by every later FromIntPtr
        // on the same slot.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    /// <summary>
    /// The eight-byte middle is allocated and initialised first, its address goes into the
    /// wrapper's slot, and only then is a new managed Character created and passed to ctt together
    /// with that address.
    /// </summary>
    internal static RenbetixSMAPICpp.RenbetixCharacter* ConstructCharacter(RenbetixSMAPICpp.RenbetixCharacter* e)
    {
        // Eight bytes is exactly one pointer-sized slot. DestroyCharacter frees the same size.
        RenbetixSMAPICpp.RenbetixCharacterMiddle* middle = (RenbetixSMAPICpp.RenbetixCharacterMiddle*)@new(8);
        // If InitializeCharacterMiddle throws, the raw block is freed and the exception rethrown,
        // so a failed construction leaks no native memory. The wrapper's slot is never written in
        // that case.
        try
        {
            *(long*)e = middle != null ? (long)InitializeCharacterMiddle(middle) : 0;
        }
        catch
        {
            delete(middle, 8);
            throw;
        }
        // The Character is created after the slot is set, so a failure in the middle's
        // initialisation never allocates it.
        WelveVex.ScanDevice.Character __new = new WelveVex.ScanDevice.Character();
        ctt(*(long*)e, __new);
        return e;
    }
    internal static void DestroyCharacter(RenbetixSMAPICpp.RenbetixCharacter* e)
    {
        // A zero slot, left by a failed allocation, is skipped, so destroying an empty wrapper
        // does nothing. The middle is torn down by ReleaseCharacterMiddle before its 8 bytes are freed, and that
        // order must hold.
        RenbetixSMAPICpp.RenbetixCharacterMiddle* middle = (RenbetixSMAPICpp.RenbetixCharacterMiddle*)(*(long*)e);
        if (middle != null)
        {
            ReleaseCharacterMiddle(middle);
            delete(middle, 8);
        }
    }
    /// <summary>
    /// Every Character method below reads the middle pointer from the wrapper's first slot and
    /// passes it to ctr, then calls a method or sets a property on the result. The arguments pass
    /// through without range checks.
    /// </summary>
    internal static void CharacterSubscript(RenbetixSMAPICpp.RenbetixCharacter* e, float percentageSize, float percentageLowered) => ctr(*(long*)e).Subscript(percentageSize, percentageLowered);
    internal static void CharacterSuperscript(RenbetixSMAPICpp.RenbetixCharacter* e, float percentageSize, float percentageRaised) => ctr(*(long*)e).Superscript(percentageSize, percentageRaised);
    internal static void CharacterSetUpsideDown(RenbetixSMAPICpp.RenbetixCharacter* e, bool upsideDown) => ctr(*(long*)e).UpsideDown = upsideDown;
    internal static void CharacterSetBackward(RenbetixSMAPICpp.RenbetixCharacter* e, bool backward) => ctr(*(long*)e).Backward = backward;
    internal static void CharacterSetAngle(RenbetixSMAPICpp.RenbetixCharacter* e, float angle) => ctr(*(long*)e).Angle = angle;
    /// <summary>
    /// The eleven hatch-line arguments are forwarded in the same order they arrive, so the native
    /// caller's order must match AddHatchPatternLine's parameter list.
    /// </summary>
    internal static void CharacterAddHatchPatternLine(RenbetixSMAPICpp.RenbetixCharacter* e, float borderGap, ScanDeviceEnums.HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, float baseX, float baseY, ScanDeviceEnums.HatchLineStyle hatchStyle, bool withOffset, ScanDeviceEnums.HatchOffsetAlgorithm algorithm, ScanDeviceEnums.HatchCornerStyle cornerStyle, int repeatCount) => ctr(*(long*)e).AddHatchPatternLine(borderGap, borderGapDirection, lineGap, lineAngle, baseX, baseY, hatchStyle, withOffset, algorithm, cornerStyle, repeatCount);
    internal static void CharacterAddHatchPatternOffsetFilling(RenbetixSMAPICpp.RenbetixCharacter* e, float offsetGap, ScanDeviceEnums.HatchOffsetStyle style, ScanDeviceEnums.HatchOffsetAlgorithm algorithm, ScanDeviceEnums.HatchCornerStyle cornerStyle, int repeatCount) => ctr(*(long*)e).AddHatchPatternOffsetFilling(offsetGap, style, algorithm, cornerStyle, repeatCount);
    internal static void CharacterAddHatchPatternOffsetInOut(RenbetixSMAPICpp.RenbetixCharacter* e, float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount, ScanDeviceEnums.HatchOffsetAlgorithm algorithm, ScanDeviceEnums.HatchCornerStyle cornerStyle, int repeatCount) => ctr(*(long*)e).AddHatchPatternOffsetInOut(insideOffsetGap, insideOffsetCount, outsideOffsetGap, outsideOffsetCount, algorithm, cornerStyle, repeatCount);
    internal static void CharacterAddHatchPatternHelixFilling(RenbetixSMAPICpp.RenbetixCharacter* e, float helixGap, ScanDeviceEnums.HelixStyle style, ScanDeviceEnums.HatchOffsetAlgorithm algorithm, ScanDeviceEnums.HatchCornerStyle cornerStyle, int repeatCount) => ctr(*(long*)e).AddHatchPatternHelixFilling(helixGap, style, algorithm, cornerStyle, repeatCount);
    internal static void CharacterClearHatchPatterns(RenbetixSMAPICpp.RenbetixCharacter* e) => ctr(*(long*)e).ClearHatchPatterns();
    internal static void CharacterSetCharacterGap(RenbetixSMAPICpp.RenbetixCharacter* e, float characterGap) => ctr(*(long*)e).CharacterGap = characterGap;
    internal static void CharacterSetCharacterUnicode(RenbetixSMAPICpp.RenbetixCharacter* e, char character) => ctr(*(long*)e).CharacterUnicode = character;
    /// <summary>
    /// fontName is read as a null-terminated UTF-16 string.
    /// </summary>
    internal static void CharacterSetFontName(RenbetixSMAPICpp.RenbetixCharacter* e, char* fontName)
    {
        // The string constructor copies characters up to the first null. A null pointer yields an
        // empty string.
        string value = new string(fontName);
        ctr(*(long*)e).FontName = value;
    }
    /// <summary>
    /// The cast keeps the numeric value only. ScanDeviceEnums.FontStyle values must therefore line
    /// up with System.Drawing.FontStyle flags, for example 1 for bold and 2 for italic, or the
    /// wrong style is applied.
    /// </summary>
    internal static void CharacterSetFontStyle(RenbetixSMAPICpp.RenbetixCharacter* e, ScanDeviceEnums.FontStyle fontStyle) => ctr(*(long*)e).FontStyle = (System.Drawing.FontStyle)fontStyle;
    internal static void CharacterSetHeight(RenbetixSMAPICpp.RenbetixCharacter* e, float height) => ctr(*(long*)e).Height = height;
    internal static void CharacterSetIncludeBorder(RenbetixSMAPICpp.RenbetixCharacter* e, bool includeBorder) => ctr(*(long*)e).IncludeBorder = includeBorder;
    internal static void CharacterSetItalicAngle(RenbetixSMAPICpp.RenbetixCharacter* e, float italicAngle) => ctr(*(long*)e).ItalicAngle = italicAngle;
    internal static void CharacterSetScaleX(RenbetixSMAPICpp.RenbetixCharacter* e, float scaleX) => ctr(*(long*)e).ScaleX = scaleX;
    internal static void CharacterSetScaleY(RenbetixSMAPICpp.RenbetixCharacter* e, float scaleY) => ctr(*(long*)e).ScaleY = scaleY;
    internal static void CharacterNoScript(RenbetixSMAPICpp.RenbetixCharacter* e) => ctr(*(long*)e).NoScript();
    internal static void CharacterSetMarkingOrder(RenbetixSMAPICpp.RenbetixCharacter* e, ScanDeviceEnums.MarkingOrder markingOrder) => ctr(*(long*)e).MarkingOrder = markingOrder;

    /// <summary>
    /// Only a getter is defined for LaserParameters here. It follows the same handle-decoding rule
    /// as the other Get methods.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.LaserParameters GetLaserParameters(ca* e) => (WelveVex.ScanDevice.Base.LaserParameters)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.CircleDrillShapePattern GetCircleDrillShapePattern(cb* e) => (WelveVex.ScanDevice.Base.CircleDrillShapePattern)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// ResetCircleDrillShapePattern follows the same compare, dispose and retarget order as
    /// ResetBoundingCube, on the slot reinterpreted as cb*.
    /// </summary>
    internal static void ResetCircleDrillShapePattern(msclr.bz* e, WelveVex.ScanDevice.Base.CircleDrillShapePattern _new_ptr)
    {
        if ((object)GetCircleDrillShapePattern((cb*)e) != (object)_new_ptr)
        {
            if (GetCircleDrillShapePattern((cb*)e) is IDisposable)
                ((IDisposable)GetCircleDrillShapePattern((cb*)e)).Dispose();
            SetCircleDrillShapePattern((cb*)e, _new_ptr);
        }
    }
    [global::System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCriticalAttribute()]
    internal static cb* SetCircleDrillShapePattern(cb* e, WelveVex.ScanDevice.Base.CircleDrillShapePattern _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.CircleShape GetCircleShape(cd* e) => (WelveVex.ScanDevice.CircleShape)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// The same rule applies to circle shapes: an identical reference is left alone, and a
    /// different one replaces the old target after any disposal.
    /// </summary>
    internal static void ResetCircleShape(msclr.cc* e, WelveVex.ScanDevice.CircleShape _new_ptr)
    {
        if ((object)GetCircleShape((cd*)e) != (object)_new_ptr)
        {
            if (GetCircleShape((cd*)e) is IDisposable)
                ((IDisposable)GetCircleShape((cd*)e)).Dispose();
            SetCircleShape((cd*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cd* SetCircleShape(cd* e, WelveVex.ScanDevice.CircleShape _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.Extension.SMAPI.SurfaceMarking.ConeModel GetConeModel(cg* e) => (WelveVex.Extension.SMAPI.SurfaceMarking.ConeModel)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// ResetConeModel and ResetModel3D work on separate slot types, cg* and ch*. Each reads and
    /// writes only its own handle.
    /// </summary>
    internal static void ResetConeModel(msclr.ce* e, WelveVex.Extension.SMAPI.SurfaceMarking.ConeModel _new_ptr)
    {
        if ((object)GetConeModel((cg*)e) != (object)_new_ptr)
        {
            if (GetConeModel((cg*)e) is IDisposable)
                ((IDisposable)GetConeModel((cg*)e)).Dispose();
            SetConeModel((cg*)e, _new_ptr);
        }
    }
    /// <summary>
    /// GetModel3D and SetModel3D are declared further down. Order of declaration does not matter
    /// within the class.
    /// </summary>
    internal static void ResetModel3D(msclr.cf* e, WelveVex.Extension.SMAPI.SurfaceMarking.Model3D _new_ptr)
    {
        if ((object)GetModel3D((ch*)e) != (object)_new_ptr)
        {
            if (GetModel3D((ch*)e) is IDisposable)
                ((IDisposable)GetModel3D((ch*)e)).Dispose();
            SetModel3D((ch*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cg* SetConeModel(cg* e, WelveVex.Extension.SMAPI.SurfaceMarking.ConeModel _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.Extension.SMAPI.SurfaceMarking.Model3D GetModel3D(ch* e) => (WelveVex.Extension.SMAPI.SurfaceMarking.Model3D)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static ch* SetModel3D(ch* e, WelveVex.Extension.SMAPI.SurfaceMarking.Model3D _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.Extension.SMAPI.SurfaceMarking.CylinderModel GetCylinderModel(cj* e) => (WelveVex.Extension.SMAPI.SurfaceMarking.CylinderModel)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// CylinderModel uses the same reset sequence, on the slot read as cj*.
    /// </summary>
    internal static void ResetCylinderModel(msclr.ci* e, WelveVex.Extension.SMAPI.SurfaceMarking.CylinderModel _new_ptr)
    {
        if ((object)GetCylinderModel((cj*)e) != (object)_new_ptr)
        {
            if (GetCylinderModel((cj*)e) is IDisposable)
                ((IDisposable)GetCylinderModel((cj*)e)).Dispose();
            SetCylinderModel((cj*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cj* SetCylinderModel(cj* e, WelveVex.Extension.SMAPI.SurfaceMarking.CylinderModel _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.DataMatrixBarcodeShape GetDataMatrixBarcodeShape(cl* e) => (WelveVex.ScanDevice.DataMatrixBarcodeShape)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// DataMatrixBarcodeShape uses the same reset sequence, on the slot read as cl*.
    /// </summary>
    internal static void ResetDataMatrixBarcodeShape(msclr.ck* e, WelveVex.ScanDevice.DataMatrixBarcodeShape _new_ptr)
    {
        if ((object)GetDataMatrixBarcodeShape((cl*)e) != (object)_new_ptr)
        {
            if (GetDataMatrixBarcodeShape((cl*)e) is IDisposable)
                ((IDisposable)GetDataMatrixBarcodeShape((cl*)e)).Dispose();
            SetDataMatrixBarcodeShape((cl*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cl* SetDataMatrixBarcodeShape(cl* e, WelveVex.ScanDevice.DataMatrixBarcodeShape _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.DateSerialItem GetDateSerialItem(co* e) => (WelveVex.ScanDevice.Base.DateSerialItem)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// DateSerialItem and SerialItem each have their own Get, Set and Reset on co* and cp* slots.
    /// Resetting one never touches the other's handle.
    /// </summary>
    internal static void ResetDateSerialItem(msclr.cm* e, WelveVex.ScanDevice.Base.DateSerialItem _new_ptr)
    {
        if ((object)GetDateSerialItem((co*)e) != (object)_new_ptr)
        {
            if (GetDateSerialItem((co*)e) is IDisposable)
                ((IDisposable)GetDateSerialItem((co*)e)).Dispose();
            SetDateSerialItem((co*)e, _new_ptr);
        }
    }
    /// <summary>
    /// The current SerialItem is fetched up to three times here, once for the comparison, once for
    /// the type test and once for Dispose. Each fetch decodes the same handle.
    /// </summary>
    internal static void ResetSerialItem(msclr.cn* e, WelveVex.ScanDevice.Base.SerialItem _new_ptr)
    {
        if ((object)GetSerialItem((cp*)e) != (object)_new_ptr)
        {
            if (GetSerialItem((cp*)e) is IDisposable)
                ((IDisposable)GetSerialItem((cp*)e)).Dispose();
            SetSerialItem((cp*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static co* SetDateSerialItem(co* e, WelveVex.ScanDevice.Base.DateSerialItem _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.SerialItem GetSerialItem(cp* e) => (WelveVex.ScanDevice.Base.SerialItem)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cp* SetSerialItem(cp* e, WelveVex.ScanDevice.Base.SerialItem _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Degree3BezierShape GetDegree3BezierShape(cr* e) => (WelveVex.ScanDevice.Degree3BezierShape)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// Degree3BezierShape uses the same reset sequence, on the slot read as cr*.
    /// </summary>
    internal static void ResetDegree3BezierShape(msclr.cq* e, WelveVex.ScanDevice.Degree3BezierShape _new_ptr)
    {
        if ((object)GetDegree3BezierShape((cr*)e) != (object)_new_ptr)
        {
            if (GetDegree3BezierShape((cr*)e) is IDisposable)
                ((IDisposable)GetDegree3BezierShape((cr*)e)).Dispose();
            SetDegree3BezierShape((cr*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cr* SetDegree3BezierShape(cr* e, WelveVex.ScanDevice.Degree3BezierShape _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    internal static void DestroyDeviceStatusSnapshot(RenbetixSMAPICpp.RenbetixDeviceStatusSnapshot* e)
    {
        // The order matches DestroyCharacter: ReleaseDeviceStatusSnapshotMiddle runs on the middle first, then its 8 bytes are
        // freed. A zero slot is skipped.
        RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle* middle = (RenbetixSMAPICpp.RenbetixDeviceStatusSnapshotMiddle*)(*(long*)e);
        if (middle != null)
        {
            ReleaseDeviceStatusSnapshotMiddle(middle);
            delete(middle, 8);
        }
    }
    /// <summary>
    /// The body is empty, so calling this releases nothing and has no effect on e.
    /// </summary>
    internal static void DestroyStringValue(std.aa* e)
    {
    }
    /// <summary>
    /// This is the only accessor for DeviceStatusSnapshot in this class. There is no matching Set
    /// or Reset here.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.DeviceStatusSnapshot GetDeviceStatusSnapshot(cu* e) => (WelveVex.ScanDevice.DeviceStatusSnapshot)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// This body is also empty, so the buffer at e is left untouched.
    /// </summary>
    internal static void DestroyStringBuffer(std.ac._Bxty* e)
    {
    }
    /// <summary>
    /// The argument is ignored, and the same fixed limit is returned for every e.
    /// </summary>
    internal static ulong StringMaxSize(std.s* e) => 9223372036854775806UL;
    /// <summary>
    /// The element count is turned into a byte size of two bytes per char, and the allocator is
    /// chosen by size.
    /// </summary>
    internal static char* AllocateChars(std.ag* e, ulong _Count)
    {
        // Counts above long.MaxValue go to dak. At the limit, 9223372036854775807 times 2 is
        // 18446744073709551614, which still fits in a ulong, so the doubling below cannot
        // overflow.
        if (_Count > 9223372036854775807UL)
            dak();
        ulong _Bytes = _Count * 2;
        // Worked cases: 3000 chars is 6000 bytes, which is at least 4096, so dbc is used. 10 chars
        // is 20 bytes, which goes to @new. 0 chars returns null without allocating.
        return (char*)(_Bytes >= 4096 ? dbc(_Bytes) : _Bytes != 0 ? @new(_Bytes) : null);
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.DotShape GetDotShape(cw* e) => (WelveVex.ScanDevice.DotShape)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// DotShape uses the same reset sequence, on the slot read as cw*.
    /// </summary>
    internal static void ResetDotShape(msclr.cv* e, WelveVex.ScanDevice.DotShape _new_ptr)
    {
        if ((object)GetDotShape((cw*)e) != (object)_new_ptr)
        {
            if (GetDotShape((cw*)e) is IDisposable)
                ((IDisposable)GetDotShape((cw*)e)).Dispose();
            SetDotShape((cw*)e, _new_ptr);
        }
    }
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cw* SetDotShape(cw* e, WelveVex.ScanDevice.DotShape _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    /// <summary>
    /// This overload builds the middle the same way as ConstructCharacter, then installs a default
    /// DrillPulse through ResetDrillPulse instead of a direct Set.
    /// </summary>
    internal static RenbetixSMAPICpp.RenbetixDrillPulse* ConstructDrillPulse(RenbetixSMAPICpp.RenbetixDrillPulse* e)
    {
        RenbetixSMAPICpp.RenbetixDrillPulseMiddle* middle = (RenbetixSMAPICpp.RenbetixDrillPulseMiddle*)@new(8);
        // On an initialisation failure the eight bytes are freed and the exception rethrown before
        // the wrapper's slot is written.
        try
        {
            *(long*)e = middle != null ? (long)InitializeDrillPulseMiddle(middle) : 0;
        }
        catch
        {
            delete(middle, 8);
            throw;
        }

        WelveVex.ScanDevice.Base.DrillPulse __new = new WelveVex.ScanDevice.Base.DrillPulse();
        // The middle pointer is passed as msclr.cx*, so it must begin with the handle slot. The
        // new DrillPulse replaces any target InitializeDrillPulseMiddle installed, and that previous target is disposed
        // first if it is IDisposable.
        ResetDrillPulse((msclr.cx*)*(long*)e, __new);
        return e;
    }
    /// <summary>
    /// This overload matches the default one except that the DrillPulse is built from the on time,
    /// off time and iteration count.
    /// </summary>
    internal static RenbetixSMAPICpp.RenbetixDrillPulse* ConstructDrillPulse(RenbetixSMAPICpp.RenbetixDrillPulse* e, float pulseOnTime, float pulseOffTime, int pulseIterations)
    {
        // The middle is allocated at eight bytes, the same size DestroyDrillPulse frees.
        RenbetixSMAPICpp.RenbetixDrillPulseMiddle* middle = (RenbetixSMAPICpp.RenbetixDrillPulseMiddle*)@new(8);
        try
        {
            *(long*)e = middle != null ? (long)InitializeDrillPulseMiddle(middle) : 0;
        }
        catch
        {
            delete(middle, 8);
            throw;
        }
        WelveVex.ScanDevice.Base.DrillPulse __new = new WelveVex.ScanDevice.Base.DrillPulse(pulseOnTime, pulseOffTime, pulseIterations);
        // The new DrillPulse replaces any target InitializeDrillPulseMiddle installed, and that previous target is
        // disposed first if it is IDisposable. The times and iteration count are forwarded without
        // checks.
        ResetDrillPulse((msclr.cx*)*(long*)e, __new);
        return e;
    }
    /// <summary>
    /// This adopts an existing middle and allocates nothing. DestroyDrillPulse on e will run ReleaseDrillPulseMiddle on
    /// it and delete it, so the caller must not free it separately. A null middle leaves e empty,
    /// and destroying it then does nothing.
    /// </summary>
    internal static RenbetixSMAPICpp.RenbetixDrillPulse* ConstructDrillPulse(RenbetixSMAPICpp.RenbetixDrillPulse* e, RenbetixSMAPICpp.RenbetixDrillPulseMiddle* middle)
    {
        *(long*)e = (long)middle;
        return e;
    }
    internal static void DestroyDrillPulse(RenbetixSMAPICpp.RenbetixDrillPulse* e)
    {
        // The same order applies here. ReleaseDrillPulseMiddle runs first, then delete frees 8 bytes, matching the
        // @new(8) in the constructors.
        RenbetixSMAPICpp.RenbetixDrillPulseMiddle* middle = (RenbetixSMAPICpp.RenbetixDrillPulseMiddle*)(*(long*)e);
        if (middle != null)
        {
            ReleaseDrillPulseMiddle(middle);
            delete(middle, 8);
        }
    }
    /// <summary>
    /// The msclr.cx* pointer is read as cy* for each Get and Set, because both refer to the handle
    /// slot at the start of the middle.
    /// </summary>
    internal static void ResetDrillPulse(msclr.cx* e, WelveVex.ScanDevice.Base.DrillPulse _new_ptr)
    {
        // If the middle already holds this exact DrillPulse, it is neither disposed nor replaced.
        if ((object)GetDrillPulse((cy*)e) != (object)_new_ptr)
        {
            if (GetDrillPulse((cy*)e) is IDisposable)
                ((IDisposable)GetDrillPulse((cy*)e)).Dispose();
            SetDrillPulse((cy*)e, _new_ptr);
        }
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.DrillPulse GetDrillPulse(cy* e) => (WelveVex.ScanDevice.Base.DrillPulse)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static cy* SetDrillPulse(cy* e, WelveVex.ScanDevice.Base.DrillPulse _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    /// <summary>
    /// These four pattern getters decode the handle the same way. No Set or Reset for them appears
    /// in this class.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.SpiralDrillShapePattern GetSpiralDrillShapePattern(de* e) => (WelveVex.ScanDevice.Base.SpiralDrillShapePattern)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.JumpAndDrillShapePattern GetJumpAndDrillShapePattern(df* e) => (WelveVex.ScanDevice.Base.JumpAndDrillShapePattern)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.JumpAndFireDrillShapePattern GetJumpAndFireDrillShapePattern(dg* e) => (WelveVex.ScanDevice.Base.JumpAndFireDrillShapePattern)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern GetPointAndShootDrillShapePattern(dh* e) => (WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.DrillShape GetDrillShape(di* e) => (WelveVex.ScanDevice.DrillShape)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// DrillShape uses the same reset sequence, on the slot read as di*.
    /// </summary>
    internal static void ResetDrillShape(msclr.dd* e, WelveVex.ScanDevice.DrillShape _new_ptr)
    {
        if ((object)GetDrillShape((di*)e) != (object)_new_ptr)
        {
            if (GetDrillShape((di*)e) is IDisposable)
                ((IDisposable)GetDrillShape((di*)e)).Dispose();
            SetDrillShape((di*)e, _new_ptr);
        }
    }
    /// <summary>
    /// Like every Set here, this changes only the handle's Target and returns the pointer it was
    /// given.
    /// </summary>
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static di* SetDrillShape(di* e, WelveVex.ScanDevice.DrillShape _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static WelveVex.ScanDevice.DynamicArcTextShape GetDynamicArcTextShape(dk* e) => (WelveVex.ScanDevice.DynamicArcTextShape)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
    /// <summary>
    /// DynamicArcTextShape follows the same order: compare references, dispose the old target if it
    /// is IDisposable, then retarget on the dk* slot.
    /// </summary>
    internal static void ResetDynamicArcTextShape(msclr.dj* e, WelveVex.ScanDevice.DynamicArcTextShape _new_ptr)
    {
        if ((object)GetDynamicArcTextShape((dk*)e) != (object)_new_ptr)
        {
            if (GetDynamicArcTextShape((dk*)e) is IDisposable)
                ((IDisposable)GetDynamicArcTextShape((dk*)e)).Dispose();
            SetDynamicArcTextShape((dk*)e, _new_ptr);
        }
    }
    /// <summary>
    /// The handle is decoded again here rather than passed in, so the slot at e must still hold a
    /// live handle when this runs.
    /// </summary>
    [System.Security.SecurityCriticalAttribute()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static dk* SetDynamicArcTextShape(dk* e, WelveVex.ScanDevice.DynamicArcTextShape _new_ptr)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = _new_ptr;
        return e;
    }
}

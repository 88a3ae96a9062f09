/*
 * Bridges native wrapper structs from a scanning-device API to the managed objects behind them.
 * Most wrappers keep the IntPtr form of a GCHandle in their first 8 bytes. Get* methods rebuild
 * that handle and cast its Target, Assign* replace the Target in place, and Reset* dispose the old
 * target before assigning a different one. Construct and Destroy pairs own the native memory: the
 * human-readable-data wrapper holds an 8-byte middle object whose handle carries a managed
 * settings object, and every setter reaches that object through the handle again. Kernel32 and C
 * runtime imports for allocation, exceptions, strings and shutdown are declared alongside.
 */
using RenbetixSMAPICpp;
using ScanDeviceEnums;
using ScanDeviceStructs;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Performs no initialization and returns the pointer it was given, so the Point3D keeps
    /// whatever bytes its memory already held.
    /// </summary>
    internal static Point3D* ConstructPoint3D(Point3D* e)
    {
        return e;
    }

    /// <summary>
    /// FixedAddressValueType keeps each of these static value-type fields at one address for its
    /// whole lifetime, so native code can hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static int startupState;

    [FixedAddressValueType]
    internal static Progress domainInitProgress;

    [FixedAddressValueType]
    internal static Progress vtableInitProgress;

    [FixedAddressValueType]
    internal static int initializedCount;

    [FixedAddressValueType]
    internal static bool isDefaultDomain;

    [FixedAddressValueType]
    internal static Progress processInitProgress;

    [FixedAddressValueType]
    internal static Progress appDomainInitProgress;

    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;

    [FixedAddressValueType]
    internal static void* startupLock;

    [FixedAddressValueType]
    internal static int dllMainReason;

    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// EncodePointer and DecodePointer are the Kernel32 pair that hide a pointer value behind a
    /// process-specific transform. A value must be decoded before it is used as a real pointer.
    /// </summary>
    [DllImport("KERNEL32.dll", BestFitMapping = false, CallingConvention = CallingConvention.Winapi, CharSet = CharSet.None, ExactSpelling = true)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", BestFitMapping = false, CallingConvention = CallingConvention.Winapi, CharSet = CharSet.None, ExactSpelling = true)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Kernel32 conversion from UTF-16 to a multibyte code page. p0 is the code page, p1 the flags,
    /// p2 and p3 the source and its length (-1 means null-terminated), p4 and p5 the destination
    /// and its size (a size of 0 returns the required size), and p6 and p7 the default-character
    /// options.
    /// </summary>
    [DllImport("KERNEL32.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    /// <summary>
    /// Paired with the single-argument FreeBlock. ConstructStoredScanDocumentJob gets its buffer
    /// here, and DestroyStoredScanDocumentJob releases it through FreeBlock.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* AllocateBlock(ulong p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* p0, ulong p1);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// Returns 0 on success. p1 is the destination capacity in characters, not bytes.
    /// </summary>
    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int wcscpy_s(char* p0, ulong p1, char* p2);

    /// <summary>
    /// The @ prefix lets the C# keyword new serve as a method name. ConstructHumanReadableData
    /// checks the result for null before using it.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* @new(ulong p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void FreeBlock(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void FreeBlock(void* p0);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void fpm(sbyte* p0);

    /// <summary>
    /// Copies p2 bytes from p1 to p0 and gives a correct result even when the two ranges overlap.
    /// </summary>
    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* memmove(void* p0, void* p1, ulong p2);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxDetectRethrow(void* p0);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void fpn(sbyte* p0);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Returns a pointer to the calling thread's errno value, not a copy of it.
    /// </summary>
    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int* _errno();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception_context();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* _getFiberPtrId();

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    /// <summary>
    /// The argument is a delay in milliseconds.
    /// </summary>
    [DllImport("KERNEL32.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = true, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    /// <summary>
    /// Sets up the cookie value that stack buffer overrun checks compare against.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    internal static StoredScanDocumentJob* ConstructStoredScanDocumentJob(StoredScanDocumentJob* e)
    {
        // The first 8 bytes of the job receive a pointer to a fresh 2-byte buffer, and one 16-bit
        // zero is written into it. This needs e to point to at least 8 writable bytes.
        void* buffer = AllocateBlock(2ul);
        *(void**)e = buffer;
        *(short*)buffer = 0;
        return e;
    }

    internal static void DestroyStoredScanDocumentJob(StoredScanDocumentJob* e)
    {
        // Frees only the buffer stored in the first field. The memory at e itself stays with the
        // caller.
        FreeBlock(*(void**)e);
    }

    /// <summary>
    /// Runs the six calls in this fixed sequence, passing the same document and pThis to each.
    /// Nothing is returned, so a failure can only show up through one of those calls.
    /// </summary>
    internal static void InitializeScanDocumentHandlers(RenbetixScanDocument* e, void* pThis)
    {
        csh(e, pThis);
        csi(e, pThis);
        csj(e, pThis);
        csk(e, pThis);
        csl(e, pThis);
        csm(e, pThis);
    }

    /// <summary>
    /// Same pattern as InitializeScanDocumentHandlers, with five calls for the device manager.
    /// </summary>
    internal static void InitializeScanDeviceManagerHandlers(RenbetixScanDeviceManager* e, void* pThis)
    {
        csn(e, pThis);
        cso(e, pThis);
        csp(e, pThis);
        csq(e, pThis);
        csr(e, pThis);
    }

    internal static LicenseMode GetLicenseMode(RenbetixLicenseManager* e)
    {
        // Reads the first 4 bytes as an int and casts it with no range check, so an int outside
        // LicenseMode's defined members comes back as an unnamed enum value.
        return (LicenseMode)(*(int*)e);
    }

    internal static float GetAxisVectorX(RenbetixModelAxisVector* e)
    {
        // X is the float at offset 0 of the axis vector; SetAxisVectorX writes the same 4 bytes.
        return *(float*)e;
    }

    internal static void SetAxisVectorX(RenbetixModelAxisVector* e, float value)
    {
        *(float*)e = value;
    }

    internal static void FreeMarshalBuffer(msclr.interop.details.w* e)
    {
        // Frees the block whose pointer sits in the first field of the marshal buffer; the buffer
        // struct itself is not released.
        FreeBlock(*(void**)e);
    }

    [SecuritySafeCritical]
    internal static WelveVex.ScanDevice.ArcShape GetArcShape(ae* e)
    {
        // The first 8 bytes of e hold a GCHandle in IntPtr form. FromIntPtr throws
        // InvalidOperationException when that value is zero. The cast below throws
        // InvalidCastException if Target holds another type, and a null Target returns null.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.ArcShape)handle.Target;
    }

    [SecuritySafeCritical]
    internal static WelveVex.ScanDevice.ScanShape GetScanShape(af* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.ScanShape)handle.Target;
    }

    internal static void ResetArcShape(msclr.u* e, WelveVex.ScanDevice.ArcShape newShape)
    {
        // The msclr.u pointer is read as ae*, so both layouts must keep the handle in their first
        // 8 bytes.
        WelveVex.ScanDevice.ArcShape current = GetArcShape((ae*)e);
        // Passing the object already held does nothing. This keeps the method from disposing the
        // instance it would then keep.
        if (!ReferenceEquals(current, newShape))
        {
            (current as IDisposable)?.Dispose();
            // The handle itself is neither freed nor reallocated; only its Target changes, and a
            // null newShape leaves the handle allocated but empty.
            AssignArcShape((ae*)e, newShape);
        }
    }

    internal static void ResetScanShape(msclr.v* e, WelveVex.ScanDevice.ScanShape newShape)
    {
        WelveVex.ScanDevice.ScanShape current = GetScanShape((af*)e);
        if (!ReferenceEquals(current, newShape))
        {
            (current as IDisposable)?.Dispose();
            AssignScanShape((af*)e, newShape);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ae* AssignArcShape(ae* e, WelveVex.ScanDevice.ArcShape shape)
    {
        // Needs a handle that is already allocated. Nothing here creates one, and a zero value
        // makes FromIntPtr throw before anything is assigned.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = shape;
        // Returns the same pointer it received, so the caller can keep using the wrapper it passed
        // in.
        return e;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static af* AssignScanShape(af* e, WelveVex.ScanDevice.ScanShape shape)
    {
        // Same handle rules as AssignArcShape, with a ScanShape as the target.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = shape;
        return e;
    }

    [SecuritySafeCritical]
    internal static System.Drawing.Drawing2D.Matrix GetMatrix(bo* e)
    {
        // Same lookup as GetArcShape, but the target here is a System.Drawing Matrix.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (System.Drawing.Drawing2D.Matrix)handle.Target;
    }

    [SecuritySafeCritical]
    internal static WelveVex.ScanDevice.ArcTextShape GetArcTextShape(bp* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.ArcTextShape)handle.Target;
    }

    [SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Character GetCharacter(bq* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.Character)handle.Target;
    }

    internal static void ResetArcTextShape(msclr.bm* e, WelveVex.ScanDevice.ArcTextShape newShape)
    {
        // Same rules as ResetArcShape: the msclr.bm pointer is read as bp*, an identical object is
        // left alone, and only an IDisposable old value is disposed.
        WelveVex.ScanDevice.ArcTextShape current = GetArcTextShape((bp*)e);
        if (!ReferenceEquals(current, newShape))
        {
            (current as IDisposable)?.Dispose();
            AssignArcTextShape((bp*)e, newShape);
        }
    }

    internal static void ResetCharacter(msclr.bn* e, WelveVex.ScanDevice.Character newCharacter)
    {
        // Same rules as ResetArcShape, applied to a Character through the bq layout.
        WelveVex.ScanDevice.Character current = GetCharacter((bq*)e);
        if (!ReferenceEquals(current, newCharacter))
        {
            (current as IDisposable)?.Dispose();
            AssignCharacter((bq*)e, newCharacter);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bp* AssignArcTextShape(bp* e, WelveVex.ScanDevice.ArcTextShape shape)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = shape;
        return e;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bq* AssignCharacter(bq* e, WelveVex.ScanDevice.Character character)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = character;
        return e;
    }

    internal static void DestroyBarcodeHatchPattern(RenbetixBarcodeHatchPattern* e)
    {
        // Hands the wrapper, reinterpreted as msclr.br*, to cud; this method does no other
        // cleanup.
        cud((msclr.br*)e);
    }

    internal static WelveVex.ScanDevice.BarcodeHatchPattern CreateCircleHatchPattern(RenbetixBarcodeHatchPattern* e, float circleRadius)
    {
        // The looked-up pattern is discarded, but the call still throws if the handle is zero or
        // holds another type. The new pattern goes back to the caller and is not stored in the
        // wrapper.
        GetBarcodeHatchPattern((bs*)e);
        return WelveVex.ScanDevice.BarcodeHatchPattern.CreateCircleHatchPattern(circleRadius);
    }

    internal static WelveVex.ScanDevice.BarcodeHatchPattern CreateDotCircleHatchPattern(RenbetixBarcodeHatchPattern* e, float circleRadius, int dotsPerCircle, int dotDuration)
    {
        // Same check as CreateCircleHatchPattern; the radius, dot count and dot duration pass
        // straight to the managed factory.
        GetBarcodeHatchPattern((bs*)e);
        return WelveVex.ScanDevice.BarcodeHatchPattern.CreateDotCircleHatchPattern(circleRadius, dotsPerCircle, dotDuration);
    }

    internal static WelveVex.ScanDevice.BarcodeHatchPattern CreateDotHatchPattern(RenbetixBarcodeHatchPattern* e, int dotDuration)
    {
        // Same check; only the dot duration reaches the factory.
        GetBarcodeHatchPattern((bs*)e);
        return WelveVex.ScanDevice.BarcodeHatchPattern.CreateDotHatchPattern(dotDuration);
    }

    internal static WelveVex.ScanDevice.BarcodeHatchPattern CreateHelixHatchPattern(RenbetixBarcodeHatchPattern* e, float lineSpace)
    {
        // Same check; the line spacing goes to the helix factory unchanged.
        GetBarcodeHatchPattern((bs*)e);
        return WelveVex.ScanDevice.BarcodeHatchPattern.CreateHelixHatchPattern(lineSpace);
    }

    internal static WelveVex.ScanDevice.BarcodeHatchPattern CreateLineHatchPattern(RenbetixBarcodeHatchPattern* e, float lineSpace, [MarshalAs(UnmanagedType.U1)] bool vertical, [MarshalAs(UnmanagedType.U1)] bool serpentine)
    {
        // Same check; the two flags arrive as one-byte booleans because of the U1 marshaling and
        // pass straight to the line factory.
        GetBarcodeHatchPattern((bs*)e);
        return WelveVex.ScanDevice.BarcodeHatchPattern.CreateLineHatchPattern(lineSpace, vertical, serpentine);
    }

    [SecuritySafeCritical]
    internal static WelveVex.ScanDevice.BarcodeHatchPattern GetBarcodeHatchPattern(bs* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.BarcodeHatchPattern)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeBarcodeHatchPatternHandle(bs* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        // After Free the handle must not be used again. Zeroing the stored value makes any later
        // Get or Assign fail in FromIntPtr instead of reaching a freed handle.
        handle.Free();
        *(long*)e = 0L;
    }

    internal static void ResetBarcodeHatchPattern(msclr.br* e, WelveVex.ScanDevice.BarcodeHatchPattern newPattern)
    {
        // Follows the Reset pattern: compare references, dispose a replaced IDisposable, then
        // store the new pattern in the existing handle.
        WelveVex.ScanDevice.BarcodeHatchPattern current = GetBarcodeHatchPattern((bs*)e);
        if (!ReferenceEquals(current, newPattern))
        {
            (current as IDisposable)?.Dispose();
            AssignBarcodeHatchPattern((bs*)e, newPattern);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bs* AssignBarcodeHatchPattern(bs* e, WelveVex.ScanDevice.BarcodeHatchPattern pattern)
    {
        // Same handle rules as AssignArcShape, with a BarcodeHatchPattern as the target.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = pattern;
        return e;
    }

    /// <summary>
    /// Allocates an 8-byte middle object, the same size DestroyHumanReadableData passes to delete.
    /// If InitializeBarcodeHumanReadableDataMiddle throws, the finally block frees the raw block. The flag is set only after InitializeBarcodeHumanReadableDataMiddle
    /// returns, so a constructed object is never deleted here.
    /// </summary>
    internal static RenbetixBarcodeHumanReadableData* ConstructHumanReadableData(RenbetixBarcodeHumanReadableData* e)
    {
        // A null allocation is carried through: InitializeBarcodeHumanReadableDataMiddle is not
        // called and middle becomes null.
        RenbetixBarcodeHumanReadableDataMiddle* allocated = (RenbetixBarcodeHumanReadableDataMiddle*)@new(8ul);
        bool constructed = false;
        RenbetixBarcodeHumanReadableDataMiddle* middle;
        try
        {
            middle = allocated != null ? InitializeBarcodeHumanReadableDataMiddle(allocated) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // The size here matches the 8 bytes requested from @new above.
                delete(allocated, 8ul);
            }
        }
        *(RenbetixBarcodeHumanReadableDataMiddle**)e = middle;
        // Replaces whatever the middle object's handle held after InitializeBarcodeHumanReadableDataMiddle with a fresh managed
        // settings object. The setters below then read and write that instance.
        ResetHumanReadableData((msclr.bt*)middle, new WelveVex.ScanDevice.Base.BarcodeHumanReadableData());
        return e;
    }

    /// <summary>
    /// A null middle pointer is skipped, so destroying a wrapper whose construction stored null is
    /// harmless. ReleaseBarcodeHumanReadableDataMiddle runs before delete so the middle object's handle is released while its memory
    /// is still valid.
    /// </summary>
    internal static void DestroyHumanReadableData(RenbetixBarcodeHumanReadableData* e)
    {
        RenbetixBarcodeHumanReadableDataMiddle* middle = *(RenbetixBarcodeHumanReadableDataMiddle**)e;
        if (middle != null)
        {
            ReleaseBarcodeHumanReadableDataMiddle(middle);
            delete(middle, 8ul);
        }
    }

    internal static void SetAutoCalculateTextHeight(RenbetixBarcodeHumanReadableData* e, [MarshalAs(UnmanagedType.U1)] bool enableAutoCalculation)
    {
        // Each setter takes the middle pointer from the wrapper's first field and resolves its
        // handle again on every call. The setters therefore always act on the object placed by the
        // most recent Reset or Assign.
        GetHumanReadableData(*(bu**)e).AutoCalculateTextHeight = enableAutoCalculation;
    }

    internal static void SetAutoCalculateTextMargin(RenbetixBarcodeHumanReadableData* e, [MarshalAs(UnmanagedType.U1)] bool enableAutoCalculation)
    {
        GetHumanReadableData(*(bu**)e).AutoCalculateTextMargin = enableAutoCalculation;
    }

    internal static void SetFontName(RenbetixBarcodeHumanReadableData* e, char* fontName)
    {
        // The UTF-16 characters up to the first zero are copied into a managed string, so the
        // stored FontName does not depend on the native buffer after this call returns.
        string name = new string(fontName);
        GetHumanReadableData(*(bu**)e).FontName = name;
    }

    internal static void SetHatchLineAngle(RenbetixBarcodeHumanReadableData* e, float hatchLineAngle)
    {
        GetHumanReadableData(*(bu**)e).HatchLineAngle = hatchLineAngle;
    }

    internal static void SetHatchLineGap(RenbetixBarcodeHumanReadableData* e, float hatchLineGap)
    {
        GetHumanReadableData(*(bu**)e).HatchLineGap = hatchLineGap;
    }

    internal static void SetHatchType(RenbetixBarcodeHumanReadableData* e, BarcodeHumanReadableHatchType hatchType)
    {
        // The enum value is stored as given, with no check that it is a defined member.
        GetHumanReadableData(*(bu**)e).HatchType = hatchType;
    }

    internal static void SetJustifyText(RenbetixBarcodeHumanReadableData* e, [MarshalAs(UnmanagedType.U1)] bool enableJustifyText)
    {
        GetHumanReadableData(*(bu**)e).JustifyText = enableJustifyText;
    }

    internal static void SetMarkingOrder(RenbetixBarcodeHumanReadableData* e, MarkingOrder markingOrder)
    {
        // Stored unchanged, like the hatch type, with no check on the value.
        GetHumanReadableData(*(bu**)e).MarkingOrder = markingOrder;
    }

    internal static void SetShowHumanReadableText(RenbetixBarcodeHumanReadableData* e, [MarshalAs(UnmanagedType.U1)] bool showHumanReadableText)
    {
        GetHumanReadableData(*(bu**)e).ShowHumanReadableText = showHumanReadableText;
    }

    internal static void SetTextHeight(RenbetixBarcodeHumanReadableData* e, float textHeight)
    {
        GetHumanReadableData(*(bu**)e).TextHeight = textHeight;
    }

    internal static void SetTextMargin(RenbetixBarcodeHumanReadableData* e, float leftMargin, float topMargin, float rightMargin, float bottomMargin)
    {
        // Each of the four assignments looks up the managed object through the handle again; they
        // are written in left, top, right, bottom order.
        GetHumanReadableData(*(bu**)e).TextMargin.LeftMargin = leftMargin;
        GetHumanReadableData(*(bu**)e).TextMargin.TopMargin = topMargin;
        GetHumanReadableData(*(bu**)e).TextMargin.RightMargin = rightMargin;
        GetHumanReadableData(*(bu**)e).TextMargin.BottomMargin = bottomMargin;
    }

    [SecuritySafeCritical]
    internal static WelveVex.ScanDevice.Base.BarcodeHumanReadableData GetHumanReadableData(bu* e)
    {
        // Callers pass the middle object here, not the outer wrapper. For example, SetTextHeight
        // dereferences the wrapper once and hands the result over as bu*, so the handle lives in
        // the middle object's first 8 bytes.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.Base.BarcodeHumanReadableData)handle.Target;
    }

    internal static void ResetHumanReadableData(msclr.bt* e, WelveVex.ScanDevice.Base.BarcodeHumanReadableData newData)
    {
        // ConstructHumanReadableData calls this with the middle pointer read as msclr.bt*, so the
        // same 8-byte handle slot is read here and written by AssignHumanReadableData.
        WelveVex.ScanDevice.Base.BarcodeHumanReadableData current = GetHumanReadableData((bu*)e);
        if (!ReferenceEquals(current, newData))
        {
            (current as IDisposable)?.Dispose();
            AssignHumanReadableData((bu*)e, newData);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bu* AssignHumanReadableData(bu* e, WelveVex.ScanDevice.Base.BarcodeHumanReadableData data)
    {
        // Only replaces the Target of the existing handle; the handle's lifetime is managed
        // elsewhere.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        handle.Target = data;
        return e;
    }

    /// <summary>
    /// Mirrors DestroyHumanReadableData: skip on null, let ReleaseBoundingCubeMiddle release the middle object's
    /// contents, then delete its 8 bytes.
    /// </summary>
    internal static void DestroyBoundingCube(RenbetixBoundingCube* e)
    {
        RenbetixBoundingCubeMiddle* middle = *(RenbetixBoundingCubeMiddle**)e;
        if (middle != null)
        {
            ReleaseBoundingCubeMiddle(middle);
            delete(middle, 8ul);
        }
    }

    internal static double GetBoundingCubeXLength(RenbetixBoundingCube* e)
    {
        // Unlike DestroyBoundingCube, this does not check the middle pointer for null before
        // passing it to cve; the same applies to the Y length below.
        return cve(*(RenbetixBoundingCubeMiddle**)e).XLength;
    }

    internal static double GetBoundingCubeYLength(RenbetixBoundingCube* e)
    {
        return cve(*(RenbetixBoundingCubeMiddle**)e).YLength;
    }
}

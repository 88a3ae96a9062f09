/*
 * Static helpers for a mixed native and managed module. The file declares native runtime and Win32
 * entry points, thin pointer helpers for container and character storage, and GCHandle slots that
 * tie native structs to managed Session, Broadcast and message-string objects. It also holds
 * jump-and-fire and jump-and-drill send wrappers with controller bit scaling, plus the load,
 * unload and lock bookkeeping for the module. A native struct keeps its GCHandle as a 64-bit value
 * in its first eight bytes. The Alloc helpers create that handle, the Set and Get helpers reuse
 * it, and the Free helpers release it and zero the slot, so each Alloc is paired with one Free.
 * Start-up counts itself in nj and sets a phase message before each step, so a failure reports the
 * phase it reached. Unload runs the exit callbacks once per domain, and the lock is reference
 * counted through InitializeLock and ReleaseLock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using LorneLor.BroadcastMain;
using LorneLor.SessionMain;

internal partial class Module1 {
    /// <summary>
    /// Set to 1 by the first DomainUnload call through Interlocked.Exchange, so that later unload
    /// events skip the exit callbacks; ResetUnloadStarted puts it back to 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int unloadStarted;
    /// <summary>
    /// Progress marker kept at a fixed address; ResetVtablesProgress returns it to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress vtablesProgress;
    /// <summary>
    /// Progress marker for the native phase; ResetNativeProgress returns it to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress nativeProgress;
    /// <summary>
    /// DomainUnload does nothing while this is 0; ResetModuleInitialized clears it.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int moduleInitialized;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool entered;
    /// <summary>
    /// Progress marker for per-process start-up; ResetPerProcessProgress returns it to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress perProcessProgress;
    /// <summary>
    /// Progress marker for per-appdomain start-up; ResetPerAppDomainProgress returns it to
    /// NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress perAppDomainProgress;
    /// <summary>
    /// End of the appdomain exit list; _initatexit_app_domain sets it equal to the begin pointer,
    /// so a fresh list is empty, and both hold EncodePointer output.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle value read by GetLockHandle; null means no handle, and SetLock clears it before
    /// storing the new lock object through wj.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* lockHandle;
    /// <summary>
    /// Number of InitializeLock calls not yet matched by ReleaseLock; it is reset to 0 whenever
    /// AddLockRef has to create a new lock object.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int lockCount;
    /// <summary>
    /// Capacity of the appdomain exit list in entries, set to 32 for the 256-byte block, that is
    /// 256 / 8-byte function pointers.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Win32 pointer decoding, the inverse of EncodePointer; the exit-list pointers stored below
    /// are encoded, so they must pass through this before being dereferenced.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void* DecodePointer(void* _Ptr);
    /// <summary>
    /// Win32 pointer encoding, applied to the exit-list blocks when _initatexit_m and
    /// _initatexit_app_domain store them.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void* EncodePointer(void* _Ptr);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int strncpy_s(sbyte* p0, ulong p1, sbyte* p2, ulong p3);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(ulong p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int isspace(int p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void wy(sbyte* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void wz(sbyte* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrDestroy(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void xa(void* p0, ulong p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void abort();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();
    /// <summary>
    /// Placement form of new: the size is ignored and the caller's storage address comes back
    /// unchanged, so no memory is allocated here.
    /// </summary>
    internal static unsafe void* @new(ulong _Size, void* _Where) {
        return _Where;
    }
    internal static long MaxLong() {
        return long.MaxValue;
    }
    /// <summary>
    /// Releases whatever the exception_ptr at t refers to through __ExceptionPtrDestroy; the
    /// storage of t itself is not freed.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* t) {
        __ExceptionPtrDestroy((void*)t);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* t, std.exception_ptr* _Rhs) {
        __ExceptionPtrCopy((void*)t, (void*)_Rhs);
        return t;
    }
    internal static unsafe void* AllocateBytes(ulong _Bytes) {
        return @new(_Bytes);
    }
    /// <summary>
    /// These container and proxy hooks do nothing with their arguments; callers can invoke them in
    /// any order without effect.
    /// </summary>
    internal static unsafe void ReleaseContainer(std._Container_base0* t) {
    }
    internal static unsafe void SwapContainer(std._Container_base0* t, std._Container_base0* A_0) {
    }
    internal static unsafe void AllocContainer(std._Container_base0* t, std._Fake_allocator* A_0) {
    }
    /// <summary>
    /// Copies only the first eight bytes of _Right into t, which is the whole iterator state these
    /// helpers touch.
    /// </summary>
    internal static unsafe std._Iterator_base12* AssignIterator(std._Iterator_base12* t, std._Iterator_base12* _Right) {
        *(long*)t = *(long*)_Right;
        return t;
    }
    internal static unsafe std._Fake_proxy_ptr_impl* CreateFakeProxy(std._Fake_proxy_ptr_impl* t, std._Fake_allocator* A_0, std._Container_base0* A_1) {
        return t;
    }
    internal static unsafe void ReleaseFakeProxy(std._Fake_proxy_ptr_impl* t) {
    }
    /// <summary>
    /// Stores the caller's unit width in shared state that ScaleBitsToPlatformBits reads, so it has
    /// to be set before coordinates are scaled; it always returns 0.
    /// </summary>
    internal static uint setActuatorUnits(ActuatorUnits units) {
        m_JobActuatorUnits = units;
        return 0u;
    }
    /// <summary>
    /// Left-shifts *num in place so a value in the job's unit width fills the controller's width.
    /// Example: a 24-bit controller with 16-bit units shifts by 8, so 0x1234 becomes 0x123400. A
    /// 20-bit controller with 16-bit units, or a 24-bit controller with 20-bit units, shifts by 4.
    /// Every other pairing, including equal widths, shifts by 0 and leaves the value untouched.
    /// </summary>
    internal static unsafe void ScaleBitsToPlatformBits(int* num) {
        uint t = 0u;
        if (m_ControllerType == ControllerType.Controller20Bit) {
            if (m_JobActuatorUnits == ActuatorUnits.Bits16) {
                t = 4u;
            }
        } else if (m_ControllerType == ControllerType.Controller24Bit) {
            if (m_JobActuatorUnits == ActuatorUnits.Bits20) {
                t = 4u;
            } else if (m_JobActuatorUnits == ActuatorUnits.Bits16) {
                t = 8u;
            }
        }
        *num <<= (int)t;
    }
    /// <summary>
    /// Sends the buffered jump-and-fire data for device idx through sendStreamData3 when a buffer
    /// exists and at least one point was processed; otherwise it returns 25 without sending.
    /// </summary>
    internal static unsafe uint sendJumpAndFireListPacket(int idx, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bIsSegment) {
        uint result;
        try {
            if (m_JumpAndFireData != null && m_JumpAndFireNumPointsProcessed > 0u) {
                result = sendStreamData3(m_JumpAndFireDataIndex, m_JumpAndFireData, idx, bIsSegment);
            } else {
                result = 25u;
            }
        } finally {
            if (m_JumpAndFireData != null) {
                free((void*)m_JumpAndFireData);
                m_JumpAndFireData = null;
            }
        }
        return result;
    }
    /// <summary>
    /// Whole-list send: forwards to the internal 2D routine with no segment name and the segment
    /// flag false.
    /// </summary>
    internal static unsafe uint sendJumpAndFireList2D(ushort numPoints, JumpAndFirePoint2D* points, ushort laserOnTime, ushort laserOnDelay, ushort outputMode, int idx) {
        return internalSendJumpAndFireList2D(numPoints, points, laserOnTime, laserOnDelay, outputMode, idx, null, false);
    }
    /// <summary>
    /// Segment variant: identical to sendJumpAndFireList2D except that it passes the segment name
    /// and the flag true.
    /// </summary>
    internal static unsafe uint sendJumpAndFireListSegment2D(sbyte* pstrSegmentName, ushort numPoints, JumpAndFirePoint2D* points, ushort laserOnTime, ushort laserOnDelay, ushort outputMode, int idx) {
        return internalSendJumpAndFireList2D(numPoints, points, laserOnTime, laserOnDelay, outputMode, idx, pstrSegmentName, true);
    }
    /// <summary>
    /// 3D counterpart of sendJumpAndFireList2D, again with no segment name and the flag false.
    /// </summary>
    internal static unsafe uint sendJumpAndFireList3D(ushort numPoints, JumpAndFirePoint3D* points, ushort laserOnTime, ushort laserOnDelay, ushort outputMode, int idx) {
        return internalSendJumpAndFireList3D(numPoints, points, laserOnTime, laserOnDelay, outputMode, idx, null, false);
    }
    /// <summary>
    /// Forwards drill points and the external sync pin settings to the internal drill routine as a
    /// non-segment send; numPoints is 32-bit here, unlike the 16-bit counts of the fire lists.
    /// </summary>
    internal static unsafe uint sendJumpAndDrillList(uint numPoints, JumpAndDrillPoint* points, ushort laserOnTime, ushort laserFireMode, ushort extSyncPin, ushort extSyncPinState, int idx) {
        return internalSendJumpAndDrillList(numPoints, points, laserOnTime, laserFireMode, extSyncPin, extSyncPinState, idx, null, false);
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Session GetSession(bk* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        Session result = (Session)GCHandle.FromIntPtr(intPtr).Target;
        return result;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Session PeekSession(bk* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        Session result = (Session)GCHandle.FromIntPtr(intPtr).Target;
        return result;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe bk* SetSession(bk* x, Session t) {
        IntPtr intPtr = new IntPtr(*(long*)x);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return x;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeSessionHandle(bk* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)t = 0L;
    }
    /// <summary>
    /// Allocates a normal GCHandle for t and writes its value into the first eight bytes at x,
    /// overwriting whatever was there.
    /// </summary>
    internal static unsafe bk* AllocSessionHandle(bk* x, Session t) {
        *(long*)x = ((IntPtr)GCHandle.Alloc(t)).ToInt64();
        return x;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Broadcast GetBroadcast(bl* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        Broadcast result = (Broadcast)GCHandle.FromIntPtr(intPtr).Target;
        return result;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Broadcast PeekBroadcast(bl* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        Broadcast result = (Broadcast)GCHandle.FromIntPtr(intPtr).Target;
        return result;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeBroadcastHandle(bl* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)t = 0L;
    }
    /// <summary>
    /// Writes a new normal GCHandle for the Broadcast into the first eight bytes at x.
    /// </summary>
    internal static unsafe bl* AllocBroadcastHandle(bl* x, Broadcast t) {
        *(long*)x = ((IntPtr)GCHandle.Alloc(t)).ToInt64();
        return x;
    }
    /// <summary>
    /// Move assignment: the self-assignment check keeps t from running st and then sy on itself; in
    /// every case t is returned for chaining.
    /// </summary>
    internal static unsafe std.bi* MoveAssign(std.bi* t, std.bi* _Right) {
        if (t != _Right) {
            st(t);
            sy(t, _Right);
        }
        return t;
    }
    internal static unsafe void OrphanAll(std.br* t) {
    }
    internal static unsafe void WrapDtor(std.bv* t) {
    }
    internal static unsafe std.bx* GetPair(std.bi* t) {
        return (std.bx*)t;
    }
    internal static unsafe std.bx* SelectPair(std.bi* t, std.bx* x) {
        return x;
    }
    /// <summary>
    /// Same two calls as MoveAssign but without the self-assignment check, so the caller must
    /// ensure t and _Right differ.
    /// </summary>
    internal static unsafe void MoveAssignEqual(std.bi* t, std.bi* _Right, std._Equal_allocators __unnamed001) {
        st(t);
        sy(t, _Right);
    }
    internal static unsafe void BxtyDtor(std.bv._Bxty* t) {
    }
    /// <summary>
    /// Returns the pointer to the larger value; when the two values are equal, _Left is returned.
    /// </summary>
    internal static unsafe ulong* MaxOf(ulong* _Left, ulong* _Right) {
        ulong* result = ((*_Left < *_Right) ? _Right : _Left);
        return result;
    }
    internal static unsafe std.bx* GetContainerPair(std.br* t) {
        return (std.bx*)t;
    }
    internal static unsafe std.bx* GetPairFromPtr(std.bi* t) {
        return (std.bx*)t;
    }
    internal static unsafe void SwapProxy(std.bi* t, std.bi* _Right) {
    }
    /// <summary>
    /// Copies one signed byte from _Right to _Left.
    /// </summary>
    internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right) {
        *_Left = *_Right;
    }
    /// <summary>
    /// Uses memmove so overlapping ranges are copied correctly, then returns the destination.
    /// </summary>
    internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, ulong _Count) {
        memmove(_First1, _First2, _Count);
        return _First1;
    }
    internal static unsafe std.bx* GetContainerPairAlt(std.br* t) {
        return (std.bx*)t;
    }
    internal static unsafe std.bi* Forward(std.bi* _Val) {
        return _Val;
    }
    internal static unsafe std.bx* ForwardPair(std.bx* _Arg) {
        return _Arg;
    }
    internal static unsafe void DestroyPtr(sbyte** _Obj) {
    }
    /// <summary>
    /// Copies the pointer value itself, not the characters it points to.
    /// </summary>
    internal static unsafe void ConstructPtr(sbyte** _Obj, sbyte** t) {
        *(long*)_Obj = *(long*)t;
    }
    internal static unsafe void SwapPair(std.bx* _Left, std.bx* _Right) {
    }
    internal static unsafe sbyte* UnfancyPtr(sbyte* _Ptr) {
        return _Ptr;
    }
    internal static unsafe std.bv* AddressOfWrap(std.bv* _Val) {
        return _Val;
    }
    internal static unsafe std.bv* ForwardWrap(std.bv* _Val) {
        return _Val;
    }
    /// <summary>
    /// Returns the pointer to the smaller value; when the two values are equal, _Left is returned,
    /// matching MaxOf.
    /// </summary>
    internal static unsafe ulong* MinOf(ulong* _Left, ulong* _Right) {
        ulong* result = ((*_Right >= *_Left) ? _Left : _Right);
        return result;
    }
    /// <summary>
    /// Reports long.MaxValue as the size limit, half the range that AllocatorMaxSize reports.
    /// </summary>
    internal static unsafe ulong MaxSize(std.bi* t) {
        return 9223372036854775807uL;
    }
    internal static unsafe sbyte* AllocateChars(std.bx* t, ulong _Count) {
        void* result;
        if (_Count >= 4096) {
            result = us(_Count);
        } else {
            if (_Count == 0) {
                result = null;
                return (sbyte*)result;
            }
            result = @new(_Count);
        }
        return (sbyte*)result;
    }
    internal static unsafe std.bx* GetAllocator(std.bx* t) {
        return t;
    }
    /// <summary>
    /// Zeroes the first eight bytes of t and returns t.
    /// </summary>
    internal static unsafe std.bv._Bxty* BxtyCtor(std.bv._Bxty* t) {
        *(long*)t = 0L;
        return t;
    }
    /// <summary>
    /// Reports ulong.MaxValue as the allocator's limit, larger than the container limit from
    /// MaxSize.
    /// </summary>
    internal static unsafe ulong AllocatorMaxSize(std.bx* A_0) {
        return ulong.MaxValue;
    }
    internal static unsafe std.bx* ForwardPairAlt(std.bx* _Arg) {
        return _Arg;
    }
    internal static unsafe void ConstructCharPtr(sbyte** _Obj, sbyte** t) {
        *(long*)_Obj = *(long*)t;
    }
    internal static unsafe sbyte** AddressOfPtr(sbyte** _Val) {
        return _Val;
    }
    /// <summary>
    /// Returns the same address typed as void*; nothing is read through it.
    /// </summary>
    internal static unsafe void* VoidifyPtr(sbyte** _It) {
        return _It;
    }
    internal static unsafe sbyte** ForwardCharPtr(sbyte** _Arg) {
        return _Arg;
    }
    internal static unsafe std.bx* ForwardPairRef(std.bx* _Arg) {
        return _Arg;
    }
    internal static unsafe void* AllocateAligned(ulong _Bytes) {
        if (_Bytes >= 4096) {
            return us(_Bytes);
        }
        if (_Bytes != 0) {
            return @new(_Bytes);
        }
        return null;
    }
    internal static ulong ConvertCount(ulong _Count) {
        return _Count;
    }
    internal static unsafe sbyte** ForwardCharPtrRef(sbyte** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Placement overload tagged with a marker argument; like the first placement new, it only
    /// returns _Where.
    /// </summary>
    internal static unsafe void* @new(ulong __unnamed000, void* _Where, i.__clr_placement_new_t __unnamed002) {
        return _Where;
    }
    /// <summary>
    /// Always throws; the message and both exceptions are carried so the first failure is not lost
    /// when cleanup fails as well.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException) {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    internal static void ThrowModuleLoadException(string errorMessage) {
        throw new b.ModuleLoadException(errorMessage);
    }
    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException) {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }
    /// <summary>
    /// Adds the handler to the uninitializer so it runs when the module is unloaded;
    /// InitializeUninitializer registers DomainUnload through this.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler) {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code() {
        return __scrt_native_dllmain_reason switch {
            0u => false,
            1u => false,
            _ => true,
        };
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe int DefaultDomainCallback(void* cookie) {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }
    [System.Security.SecuritySafeCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ShouldInitialize() {
        int result;
        if (va() && !ni) {
            result = 1;
        } else if (vb() && !no) {
            result = ((__scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized) ? 1 : 0);
        } else {
            result = 0;
        }
        return (byte)result != 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeInitialized() {
        return ng;
    }
    /// <summary>
    /// The Reset methods below put one flag or progress marker back to its start value; none of
    /// them touches the other fields.
    /// </summary>
    internal static void ResetModuleInitialized() {
        moduleInitialized = 0;
    }
    internal static void ResetUnloadStarted() {
        unloadStarted = 0;
    }
    internal static void ResetEntered() {
        entered = false;
    }
    internal static void ResetPerProcessProgress() {
        perProcessProgress = b.Progress.NotStarted;
    }
    internal static void ResetVtablesProgress() {
        vtablesProgress = b.Progress.NotStarted;
    }
    internal static void ResetPerAppDomainProgress() {
        perAppDomainProgress = b.Progress.NotStarted;
    }
    internal static void ResetNativeProgress() {
        nativeProgress = b.Progress.NotStarted;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(b.LanguageSupport* t) {
        SetMetadataMessage((dn*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        vf();
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(b.LanguageSupport* t) {
        SetMetadataMessage((dn*)t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }
    [System.Security.SecurityCritical]
    internal static void RunAppExitCallbacks() {
        _app_exit_callback();
    }
    [System.Security.SecurityCritical]
    internal static unsafe int NativeExitCallback(void* cookie) {
        _exit_callback();
        ni = false;
        if (nl) {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            nl = false;
        }
        no = false;
        return 0;
    }
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void DomainUnload(object _param0, EventArgs _param1) {
        if (moduleInitialized != 0 && Interlocked.Exchange(ref unloadStarted, 1) == 0) {
            bool flag = Interlocked.Decrement(ref nj) == 0;
            RunAppExitCallbacks();
            if (flag) {
                vw();
            }
        }
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void Cleanup(b.LanguageSupport* t, Exception innerException) {
        try {
            bool flag = Interlocked.Decrement(ref nj) == 0;
            RunAppExitCallbacks();
            if (flag) {
                vw();
            }
        } catch (Exception nestedException) {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }
    [System.Security.SecurityCritical]
    internal static unsafe b.LanguageSupport* LanguageSupportCtor(b.LanguageSupport* t) {
        AllocMetadataHandle((dn*)t);
        return t;
    }
    [System.Security.SecurityCritical]
    internal static unsafe void LanguageSupportDtor(b.LanguageSupport* t) {
        FreeMetadataHandle((dn*)t);
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void InitializeLanguageSupport(b.LanguageSupport* t) {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            SetMetadataMessage((dn*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
            } finally {
                Interlocked.Increment(ref nj);
                flag = true;
            }
            vt(t);
        } catch (Exception innerException) {
            // Only a load that was counted is undone; in either case the exception is wrapped with
            // the current phase message.
            if (flag) {
                Cleanup(t, innerException);
            }
            ThrowModuleLoadException(GetMetadataMessage((dn*)t), innerException);
        }
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe string GetMetadataMessage(dn* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        return (string)GCHandle.FromIntPtr(intPtr).Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe dn* SetMetadataMessage(dn* x, string t) {
        IntPtr intPtr = new IntPtr(*(long*)x);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return x;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeMetadataHandle(dn* t) {
        IntPtr intPtr = new IntPtr(*(long*)t);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)t = 0L;
    }
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe dn* AllocMetadataHandle(dn* t) {
        *(long*)t = ((IntPtr)GCHandle.Alloc(null)).ToInt64();
        return t;
    }
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor) {
        __ehvec_dtor(ptr, size, (ulong)count, destructor);
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle() {
        if (lockHandle != null) {
            IntPtr intPtr = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }
        return null;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetLock(object value) {
        lockHandle = null;
        wj(value);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLockInitialized() {
        int result;
        if (wk() == null) {
            result = 0;
        } else {
            result = 1;
        }
        return (byte)result != 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void AddLockRef() {
        if (!IsLockInitialized()) {
            SetLock(new object());
            lockCount = 0;
        }
        lockCount++;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void RemoveLockRef() {
        lockCount--;
        if (lockCount == 0) {
            wl();
        }
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void EnterLock() {
        Monitor.Enter(wk());
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void ExitLock() {
        Monitor.Exit(wk());
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock() {
        bool result = false;
        if (IsLockInitialized()) {
            EnterLock();
            result = true;
        }
        return result;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock() {
        bool result = false;
        if (IsLockInitialized()) {
            ExitLock();
            result = true;
        }
        return result;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool InitializeLock() {
        AddLockRef();
        return IsLockInitialized();
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void ReleaseLock() {
        RemoveLockRef();
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe int _initatexit_m() {
        int result = 0;
        if (InitializeLock()) {
            pr = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            pv = pr;
            ps = 32uL;
            result = 1;
        }
        return result;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain() {
        if (InitializeLock()) {
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle() {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe delegate*<void*> GetFunctionPointer(delegate*<void*> methodToken) {
        ModuleHandle moduleHandle = GetModuleHandle();
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}

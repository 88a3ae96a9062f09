internal partial class Module1 {
    /// <summary>
    /// Two reads lead to the managed object: the head wrapper's first 8 bytes hold a pointer, and
    /// GetHeadParameters reads that pointer's first 8 bytes as a GCHandle value and returns its
    /// target cast to HeadParameters. This getter and the setters below all take the same path, so
    /// they all read and write one HeadParameters instance.
    /// </summary>
    internal static unsafe float GetDfmPositionFromHomeMM(RenbetixSMAPICpp.RenbetixHeadParameters* head)
    {
        return GetHeadParameters((fq*)*(long*)head).DfmPositionFromHomeMM;
    }
    /// <summary>
    /// Each head setter writes its argument straight into that shared HeadParameters object. No
    /// range check or unit conversion happens here, so the stored value is exactly what the caller
    /// passed.
    /// </summary>
    internal static unsafe void SetXGalvoMechanicalHalfAngleDeg(RenbetixSMAPICpp.RenbetixHeadParameters* head, float xGalvoMechanicalHalfAngleDeg)
    {
        GetHeadParameters((fq*)*(long*)head).XGalvoMechanicalHalfAngleDeg = xGalvoMechanicalHalfAngleDeg;
    }
    internal static unsafe void SetYGalvoMechanicalHalfAngleDeg(RenbetixSMAPICpp.RenbetixHeadParameters* head, float yGalvoMechanicalHalfAngleDeg)
    {
        GetHeadParameters((fq*)*(long*)head).YGalvoMechanicalHalfAngleDeg = yGalvoMechanicalHalfAngleDeg;
    }
    internal static unsafe void SetXToYMirrorDistMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float xToYMirrorDistMM)
    {
        GetHeadParameters((fq*)*(long*)head).XToYMirrorDistMM = xToYMirrorDistMM;
    }
    internal static unsafe void SetYMirrorToRefSurfaceDistMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float yMirrorToRefSurfaceDistMM)
    {
        GetHeadParameters((fq*)*(long*)head).YMirrorToRefSurfaceDistMM = yMirrorToRefSurfaceDistMM;
    }
    internal static unsafe void SetRefSurfaceToWorkSurfaceDistMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float refSurfaceToWorkSurfaceDistMM)
    {
        GetHeadParameters((fq*)*(long*)head).RefSurfaceToWorkSurfaceDistMM = refSurfaceToWorkSurfaceDistMM;
    }
    internal static unsafe void SetLensFocalLengthMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float lensFocalLengthMM)
    {
        GetHeadParameters((fq*)*(long*)head).LensFocalLengthMM = lensFocalLengthMM;
    }
    internal static unsafe void SetLensMaxMechanicalHalfAngleDeg(RenbetixSMAPICpp.RenbetixHeadParameters* head, float lensMaxMechanicalHalfAngleDeg)
    {
        GetHeadParameters((fq*)*(long*)head).LensMaxMechanicalHalfAngleDeg = lensMaxMechanicalHalfAngleDeg;
    }
    internal static unsafe void SetXMirrorToObjectiveDistMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float xMirrorToObjectiveDistMM)
    {
        GetHeadParameters((fq*)*(long*)head).XMirrorToObjectiveDistMM = xMirrorToObjectiveDistMM;
    }
    internal static unsafe void SetE1E2SpacingMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float e1E2SpacingMM)
    {
        GetHeadParameters((fq*)*(long*)head).E1E2SpacingMM = e1E2SpacingMM;
    }
    /// <summary>
    /// This setter writes the same DfmPositionFromHomeMM property that GetDfmPositionFromHomeMM
    /// reads, so a set followed by a get on the same head returns the value just written.
    /// </summary>
    internal static unsafe void SetDfmPositionFromHomeMM(RenbetixSMAPICpp.RenbetixHeadParameters* head, float dfmPositionFromHomeMM)
    {
        GetHeadParameters((fq*)*(long*)head).DfmPositionFromHomeMM = dfmPositionFromHomeMM;
    }
    /// <summary>
    /// These three message forwarders and the two event forwarders below pass their arguments
    /// unchanged to cqf, cqg, cqh, cqi and cqj. The native strings are handed on as raw pointers
    /// and are not copied into managed strings here.
    /// </summary>
    internal static unsafe void ForwardManagerMessage1(RenbetixSMAPICpp.RenbetixScanDeviceManager* manager, sbyte* message, uint code)
    {
        cqf(manager, message, code);
    }
    internal static unsafe void ForwardManagerMessage2(RenbetixSMAPICpp.RenbetixScanDeviceManager* manager, sbyte* message, uint code)
    {
        cqg(manager, message, code);
    }
    internal static unsafe void ForwardManagerMessage3(RenbetixSMAPICpp.RenbetixScanDeviceManager* manager, sbyte* message, uint code)
    {
        cqh(manager, message, code);
    }
    internal static unsafe void ForwardInterlockEvent(RenbetixSMAPICpp.RenbetixScanDeviceManager* manager, sbyte* deviceUniqueName, sbyte* interlockName, sbyte* message)
    {
        cqi(manager, deviceUniqueName, interlockName, message);
    }
    internal static unsafe void ForwardDeviceException(RenbetixSMAPICpp.RenbetixScanDeviceManager* manager, sbyte* message, sbyte* deviceClass, sbyte* innerException)
    {
        cqj(manager, message, deviceClass, innerException);
    }
    /// <summary>
    /// Reads a block address from the holder's first 8 bytes, gives the holder and that address to
    /// dpg, then deletes the 24-byte block at that address. dpg has to run first because it
    /// receives the same address that delete then releases.
    /// </summary>
    internal static unsafe void DestroyAndFreeVector(std.fd* holder)
    {
        dpg((std.fn*)holder, *(long*)holder);
        delete((void*)*(long*)holder, (ulong)24);
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.MMToActuatorSpaceTransform GetTransform(fp* root)
    {
        // The root's first 8 bytes hold the IntPtr form of a GCHandle. The explicit conversion
        // rebuilds the handle, and Target yields the object it refers to. A null target gives
        // null, and a target of an unrelated type makes the cast throw InvalidCastException.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.MMToActuatorSpaceTransform)handle.Target;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.HeadParameters GetHeadParameters(fq* root)
    {
        // This is the same handle lookup as GetTransform, cast to HeadParameters. Every head
        // getter and setter above reaches the managed object through this method.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.HeadParameters)handle.Target;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.PolygonScanningHeadConfigurationData GetPolygonHeadConfiguration(fr* root)
    {
        // This is the same handle lookup, cast to PolygonScanningHeadConfigurationData. The
        // matching ResetRoot and AssignRoot work on the same handle.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.PolygonScanningHeadConfigurationData)handle.Target;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.DeviceConfigurationData GetDeviceConfiguration(fs* root)
    {
        // This is the same handle lookup, cast to DeviceConfigurationData. A root whose handle
        // holds null returns null rather than throwing.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.DeviceConfigurationData)handle.Target;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.ScanDocument GetScanDocument(ft* root)
    {
        // This is the same handle lookup, cast to ScanDocument. The ScanDocument ResetRoot reads
        // the current document through here before deciding whether to dispose it.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.ScanDocument)handle.Target;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.ScanDeviceManager GetScanDeviceManager(fu* root)
    {
        // This is the same handle lookup, cast to ScanDeviceManager.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.ScanDeviceManager)handle.Target;
    }
    internal static unsafe void DestroyJobRange(std.fe* allocator, ScanDeviceStructs.StoredScanDocumentJob** _First, ScanDeviceStructs.StoredScanDocumentJob** _Last)
    {
    }
    internal static unsafe std.fl* AllocateStorage(std.fn* vector, ulong _Count)
    {
        // Sizes a block for _Count elements of 24 bytes each. The guard 768614336404564650 is the
        // largest count whose byte size fits in a ulong: 768614336404564650 * 24 =
        // 18446744073709551600, just under 18446744073709551615. Any larger count calls dak before
        // the multiplication could wrap around.
        if (_Count > 768614336404564650UL)
        {
            dak();
        }

        // For example, _Count 200 gives 4800 bytes, which is at least 4096, so dbc allocates it.
        // _Count 10 gives 240 bytes and goes to @new. _Count 0 gives 0 bytes and returns a null
        // pointer with no allocation.
        ulong num = _Count * (ulong)24;
        void* result;
        if (num >= 4096)
        {
            result = dbc(num);
        }
        else if (num != (ulong)0)
        {
            result = @new(num);
        }
        else
        {
            // An empty request returns null, so callers must accept a null result as valid when
            // the count is zero.
            result = (void*)null;
        }

        return (std.fl*)result;
    }
    internal static unsafe void ResetRoot(global::msclr.ff* root, WelveVex.ScanDevice.Base.MMToActuatorSpaceTransform _new_ptr)
    {
        // Comparison is by reference. Passing the object already held does nothing, so an object
        // that stays in place is never disposed.
        if ((object)GetTransform((fp*)(void*)root) != (object)_new_ptr)
        {
            // num records whether an old object exists. Only a non-null old target is offered for
            // disposal, and only if it implements IDisposable.
            int num;
            if ((object)GetTransform((fp*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetTransform((fp*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // The old object is disposed before the handle is repointed. If Dispose throws, the
            // handle still holds the old object and _new_ptr is not stored. Passing null disposes
            // the old object and leaves the handle's target null.
            AssignRoot((fp*)(void*)root, _new_ptr);
        }
    }
    internal static unsafe void ResetRoot(global::msclr.fg* root, WelveVex.ScanDevice.Base.HeadParameters _new_ptr)
    {
        // This runs the same compare, dispose and assign steps as the transform overload, applied
        // to the HeadParameters handle. Replacing the object here changes what every head getter
        // and setter above works on.
        if ((object)GetHeadParameters((fq*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetHeadParameters((fq*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetHeadParameters((fq*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((fq*)(void*)root, _new_ptr);
        }
    }
    internal static unsafe void ResetRoot(global::msclr.fh* root, WelveVex.ScanDevice.Base.PolygonScanningHeadConfigurationData _new_ptr)
    {
        // This runs the same replace-and-dispose sequence for the polygon head configuration. A
        // configuration object that does not implement IDisposable is simply replaced without any
        // cleanup call.
        if ((object)GetPolygonHeadConfiguration((fr*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetPolygonHeadConfiguration((fr*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetPolygonHeadConfiguration((fr*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((fr*)(void*)root, _new_ptr);
        }
    }
    internal static unsafe void ResetRoot(global::msclr.fi* root, WelveVex.ScanDevice.Base.DeviceConfigurationData _new_ptr)
    {
        // This runs the same replace-and-dispose sequence for the device configuration handle.
        if ((object)GetDeviceConfiguration((fs*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetDeviceConfiguration((fs*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetDeviceConfiguration((fs*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((fs*)(void*)root, _new_ptr);
        }
    }
    internal static unsafe void ResetRoot(global::msclr.fj* root, WelveVex.ScanDevice.ScanDocument _new_ptr)
    {
        // This runs the same identity check for the scan document, so reassigning the current
        // document leaves it undisposed.
        if ((object)GetScanDocument((ft*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetScanDocument((ft*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                // Here the current document is fetched into a local and cast to IDisposable
                // directly rather than with as. A stored object that does not implement
                // IDisposable therefore makes the cast throw InvalidCastException instead of being
                // skipped, and in that case the new document is not assigned.
                WelveVex.ScanDevice.ScanDocument document = GetScanDocument((ft*)(void*)root);
                if ((object)document != null)
                {
                    ((global::System.IDisposable)document).Dispose();
                }
            }

            AssignRoot((ft*)(void*)root, _new_ptr);
        }
    }
    internal static unsafe void ResetRoot(global::msclr.fk* root, WelveVex.ScanDevice.ScanDeviceManager _new_ptr)
    {
        // This runs the same replace-and-dispose sequence for the scan device manager handle. The
        // old manager is disposed before the new one becomes visible through GetScanDeviceManager.
        if ((object)GetScanDeviceManager((fu*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetScanDeviceManager((fu*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetScanDeviceManager((fu*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((fu*)(void*)root, _new_ptr);
        }
    }
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    [global::System.Security.SecurityCritical]
    internal static unsafe fp* AssignRoot(fp* root, WelveVex.ScanDevice.Base.MMToActuatorSpaceTransform value)
    {
        // Rebuilds the GCHandle from the root's first 8 bytes and sets its Target. GCHandle is a
        // value type, but setting Target on this copy changes the handle itself, so every later
        // Get call on the same root sees value. The root pointer is returned unchanged so the call
        // can be chained.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe fq* AssignRoot(fq* root, WelveVex.ScanDevice.Base.HeadParameters value)
    {
        // This is the same Target write for the HeadParameters handle. Unlike ResetRoot, it does
        // not dispose the object it replaces.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe fr* AssignRoot(fr* root, WelveVex.ScanDevice.Base.PolygonScanningHeadConfigurationData value)
    {
        // This is the same Target write for the polygon head configuration, without disposing the
        // previous target.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe fs* AssignRoot(fs* root, WelveVex.ScanDevice.Base.DeviceConfigurationData value)
    {
        // This is the same Target write for the device configuration handle.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe ft* AssignRoot(ft* root, WelveVex.ScanDevice.ScanDocument value)
    {
        // This is the same Target write for the scan document handle. It is the last step of the
        // ScanDocument ResetRoot.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe fu* AssignRoot(fu* root, WelveVex.ScanDevice.ScanDeviceManager value)
    {
        // This is the same Target write for the scan device manager handle.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    internal static unsafe string ToManagedString(char** _from_object)
    {
        // The argument points to a char pointer. A null inner pointer maps to a null string.
        // Otherwise new string(char*) copies UTF-16 characters up to the first null character, so
        // the result does not depend on the native buffer afterwards.
        char* chars = *_from_object;
        string result;
        if (chars == null)
        {
            result = null;
        }
        else
        {
            result = new string(chars);
        }

        return result;
    }
    internal static unsafe void DestroyContainer(std.fv* container)
    {
        dps((std.fy*)container);
    }
    /// <summary>
    /// Each element is one pointer to a StoredScanDocumentJob, 8 bytes. The guard is (2^64 - 1) / 8
    /// rounded down: 2305843009213693951 * 8 = 18446744073709551608, so one more element would
    /// overflow the byte count.
    /// </summary>
    internal static unsafe ScanDeviceStructs.StoredScanDocumentJob** AllocateStorage(std.fm* vector, ulong _Count)
    {
        if (_Count > 2305843009213693951UL)
        {
            dak();
        }

        // For example, 600 pointers need 4800 bytes and go to dbc, and 100 pointers need 800 bytes
        // and go to @new. A count of 0 returns null as in the 24-byte overload.
        ulong num = _Count * (ulong)8;
        void* result;
        if (num >= 4096)
        {
            result = dbc(num);
        }
        else if (num != (ulong)0)
        {
            result = @new(num);
        }
        else
        {
            result = (void*)null;
        }

        return (ScanDeviceStructs.StoredScanDocumentJob**)result;
    }
    internal static unsafe std.s* AllocateStorage(std.fo* vector, ulong _Count)
    {
        // Elements here are 32 bytes. 576460752303423487 * 32 = 18446744073709551584 is the last
        // multiple of 32 below the ulong maximum, so any larger count goes to dak.
        if (_Count > 576460752303423487UL)
        {
            dak();
        }

        // The 4096-byte split matches the other two overloads. 128 elements make exactly 4096
        // bytes and already go to dbc, while 127 elements make 4064 bytes and go to @new.
        ulong num = _Count * (ulong)32;
        void* result;
        if (num >= 4096)
        {
            result = dbc(num);
        }
        else if (num != (ulong)0)
        {
            result = @new(num);
        }
        else
        {
            result = (void*)null;
        }

        return (std.s*)result;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.HatchShape GetHatchShape(gc* root)
    {
        // This is the same handle lookup, cast to HatchShape. The hatch ResetRoot below uses it
        // both for the identity check and to fetch the object it may dispose.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.HatchShape)handle.Target;
    }
    internal static unsafe void ResetRoot(global::msclr.gb* root, WelveVex.ScanDevice.HatchShape _new_ptr)
    {
        // This runs the same replace-and-dispose sequence for the hatch shape handle. The old
        // shape is disposed before AssignRoot stores the new one.
        if ((object)GetHatchShape((gc*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetHatchShape((gc*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetHatchShape((gc*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((gc*)(void*)root, _new_ptr);
        }
    }
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    [global::System.Security.SecurityCritical]
    internal static unsafe gc* AssignRoot(gc* root, WelveVex.ScanDevice.HatchShape value)
    {
        // This is the Target write for the hatch shape handle. Calling it directly skips the
        // disposal that ResetRoot performs.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixIScannable* ConstructScannable(RenbetixSMAPICpp.RenbetixIScannable* scannable)
    {
        // Same 8-byte middle pattern as the laser parameters: if InitializeIScannableMiddle throws, the finally block
        // frees the raw block. The middle pointer ends up in the scannable's first 8 bytes.
        RenbetixSMAPICpp.RenbetixIScannableMiddle* ptr = (RenbetixSMAPICpp.RenbetixIScannableMiddle*)@new((ulong)8);
        bool flag = false;
        RenbetixSMAPICpp.RenbetixIScannableMiddle* result;
        try
        {
            // When @new yields null, result becomes null and flag is still set. Nothing is
            // deleted, and the scannable stores 0 in its first 8 bytes, which DestroyScannable
            // later treats as nothing to release.
            if (ptr != null)
            {
                result = InitializeIScannableMiddle(ptr);
                flag = true;
            }
            else
            {
                result = (RenbetixSMAPICpp.RenbetixIScannableMiddle*)null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete((void*)ptr, (ulong)8);
            }
        }

        *(long*)scannable = (long)result;
        return scannable;
    }
    internal static unsafe void DestroyScannable(RenbetixSMAPICpp.RenbetixIScannable* scannable)
    {
        // A null middle is skipped; otherwise ReleaseIScannableMiddle runs before the 8-byte block is deleted.
        RenbetixSMAPICpp.RenbetixIScannableMiddle* ptr = (RenbetixSMAPICpp.RenbetixIScannableMiddle*)*(long*)scannable;
        if (ptr != null)
        {
            ReleaseIScannableMiddle(ptr);
            delete((void*)ptr, (ulong)8);
        }
    }
    internal static unsafe void IgnoreDrillPulse(RenbetixSMAPICpp.RenbetixJumpAndDrillShapePattern* pattern, RenbetixSMAPICpp.RenbetixDrillPulse* pulse)
    {
    }
    internal static unsafe void IgnoreDrillPulseAlternate(RenbetixSMAPICpp.RenbetixJumpAndDrillShapePattern* pattern, RenbetixSMAPICpp.RenbetixDrillPulse* pulse)
    {
    }
    internal static unsafe void ResetRoot(global::msclr.da* root, WelveVex.ScanDevice.Base.JumpAndDrillShapePattern _new_ptr)
    {
        // For the drill pattern roots the current object comes from dcf rather than from a Get
        // accessor in this file. The compare, dispose and assign steps are otherwise the same as
        // the other overloads.
        if ((object)dcf((df*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)dcf((df*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)dcf((df*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((df*)(void*)root, _new_ptr);
        }
    }
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    [global::System.Security.SecurityCritical]
    internal static unsafe df* AssignRoot(df* root, WelveVex.ScanDevice.Base.JumpAndDrillShapePattern value)
    {
        // This is the Target write for the jump-and-drill pattern handle. It is the last step of
        // the matching ResetRoot.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    internal static unsafe void ResetRoot(global::msclr.db* root, WelveVex.ScanDevice.Base.JumpAndFireDrillShapePattern _new_ptr)
    {
        // This overload reads the current jump-and-fire drill pattern through dcg and then follows
        // the same compare, dispose and assign order.
        if ((object)dcg((dg*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)dcg((dg*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)dcg((dg*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((dg*)(void*)root, _new_ptr);
        }
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe dg* AssignRoot(dg* root, WelveVex.ScanDevice.Base.JumpAndFireDrillShapePattern value)
    {
        // This is the Target write for the jump-and-fire drill pattern handle.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.JumpAndFirePixelModulation GetJumpAndFirePixelModulation(ge* root)
    {
        // This is the same handle lookup, cast to JumpAndFirePixelModulation.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.JumpAndFirePixelModulation)handle.Target;
    }
    internal static unsafe void ResetRoot(global::msclr.gd* root, WelveVex.ScanDevice.Base.JumpAndFirePixelModulation _new_ptr)
    {
        // This runs the same replace-and-dispose sequence for the jump-and-fire pixel modulation
        // handle.
        if ((object)GetJumpAndFirePixelModulation((ge*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetJumpAndFirePixelModulation((ge*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetJumpAndFirePixelModulation((ge*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((ge*)(void*)root, _new_ptr);
        }
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe ge* AssignRoot(ge* root, WelveVex.ScanDevice.Base.JumpAndFirePixelModulation value)
    {
        // This is the Target write for the jump-and-fire pixel modulation handle.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    internal static unsafe void ResetRoot(global::msclr.gf* root, WelveVex.ScanDevice.Base.PixelModulationBase _new_ptr)
    {
        // PixelModulationBase is a base type, so the handle may hold any derived modulation
        // object. Whether it gets disposed depends only on the runtime object implementing
        // IDisposable.
        if ((object)GetPixelModulation((gg*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetPixelModulation((gg*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetPixelModulation((gg*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((gg*)(void*)root, _new_ptr);
        }
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.PixelModulationBase GetPixelModulation(gg* root)
    {
        // The cast succeeds for an object of PixelModulationBase or any type derived from it. An
        // object of any other type throws InvalidCastException.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.PixelModulationBase)handle.Target;
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe gg* AssignRoot(gg* root, WelveVex.ScanDevice.Base.PixelModulationBase value)
    {
        // This is the Target write for the base pixel modulation handle. Any derived modulation
        // object can be stored here.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.Base.LaserOnTimePixelModulation GetLaserOnTimePixelModulation(gi* root)
    {
        // This is the same handle lookup, cast to LaserOnTimePixelModulation.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        return (WelveVex.ScanDevice.Base.LaserOnTimePixelModulation)handle.Target;
    }
    internal static unsafe void ResetRoot(global::msclr.gh* root, WelveVex.ScanDevice.Base.LaserOnTimePixelModulation _new_ptr)
    {
        // This runs the same replace-and-dispose sequence for the laser-on-time pixel modulation
        // handle.
        if ((object)GetLaserOnTimePixelModulation((gi*)(void*)root) != (object)_new_ptr)
        {
            int num;
            if ((object)GetLaserOnTimePixelModulation((gi*)(void*)root) == null)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                global::System.IDisposable disposable = (object)GetLaserOnTimePixelModulation((gi*)(void*)root) as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            AssignRoot((gi*)(void*)root, _new_ptr);
        }
    }
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe gi* AssignRoot(gi* root, WelveVex.ScanDevice.Base.LaserOnTimePixelModulation value)
    {
        // This is the Target write for the laser-on-time pixel modulation handle.
        global::System.IntPtr pointer = new global::System.IntPtr(*(long*)root);
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = value;
        return root;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserParameters* ConstructLaserParameters(RenbetixSMAPICpp.RenbetixLaserParameters* laser)
    {
        // The middle is an 8-byte native block. If InitializeLaserParametersMiddle throws, flag stays false and the finally
        // block frees the raw allocation so it does not leak; after success the middle is kept.
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* ptr = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)@new((ulong)8);
        bool flag = false;
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* result;
        try
        {
            // A null result from @new skips initialization and still sets flag, so the wrapper
            // stores 0 and DestroyLaserParameters later skips it.
            if (ptr != null)
            {
                result = InitializeLaserParametersMiddle(ptr);
                flag = true;
            }
            else
            {
                result = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete((void*)ptr, (ulong)8);
            }
        }

        *(long*)laser = (long)result;
        // The default LaserParameters is created only after the middle pointer has been written
        // into the wrapper. dub then receives that same middle value, read back from the wrapper's
        // first 8 bytes, together with the new object.
        WelveVex.ScanDevice.Base.LaserParameters laserParameters = new WelveVex.ScanDevice.Base.LaserParameters();
        dub((global::msclr.bx*)*(long*)laser, laserParameters);
        return laser;
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserParameters* ConstructLaserParameters(RenbetixSMAPICpp.RenbetixLaserParameters* laser, ScanDeviceEnums.DistanceUnit distanceUnit, ScanDeviceEnums.AngleUnit angleUnit, ScanDeviceEnums.TimeUnit timeUnit)
    {
        // This uses the same allocation and failure cleanup as the parameterless overload. Only
        // the LaserParameters construction differs.
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* ptr = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)@new((ulong)8);
        bool flag = false;
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* result;
        try
        {
            if (ptr != null)
            {
                result = InitializeLaserParametersMiddle(ptr);
                flag = true;
            }
            else
            {
                result = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete((void*)ptr, (ulong)8);
            }
        }

        *(long*)laser = (long)result;
        // The three units go to the LaserParameters constructor instead of the default
        // constructor. The link through dub is the same.
        WelveVex.ScanDevice.Base.LaserParameters laserParameters = new WelveVex.ScanDevice.Base.LaserParameters(distanceUnit, angleUnit, timeUnit);
        dub((global::msclr.bx*)*(long*)laser, laserParameters);
        return laser;
    }
    /// <summary>
    /// This overload allocates nothing and creates no LaserParameters; it only stores the given
    /// middle in the wrapper's first 8 bytes. DestroyLaserParameters on this wrapper releases and
    /// deletes that middle, so the middle must be destroyed through only one owner.
    /// </summary>
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserParameters* ConstructLaserParameters(RenbetixSMAPICpp.RenbetixLaserParameters* laser, RenbetixSMAPICpp.RenbetixLaserParametersMiddle* middle)
    {
        *(long*)laser = (long)middle;
        return laser;
    }
    internal static unsafe void DestroyLaserParameters(RenbetixSMAPICpp.RenbetixLaserParameters* laser)
    {
        // The middle comes from the wrapper's first 8 bytes, and a null middle is skipped.
        // Otherwise ReleaseLaserParametersMiddle runs before the 8-byte block is freed.
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* ptr = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)*(long*)laser;
        if (ptr != null)
        {
            ReleaseLaserParametersMiddle(ptr);
            delete((void*)ptr, (ulong)8);
        }
    }
    internal static unsafe void SetName(RenbetixSMAPICpp.RenbetixLaserParameters* laser, sbyte* variableName)
    {
        // variableName is read as a null-terminated 8-bit string and copied into a managed string
        // before assignment. The native buffer is not referenced after this call.
        string name = new string(variableName);
        // Every laser setter and getter reads the wrapper's first 8 bytes, its middle pointer,
        // passes that value to cwn and works on the object cwn returns. Values are written as
        // given, with no range or unit check in this file.
        cwn(*(long*)laser).Name = name;
    }
    internal static unsafe void SetRepeatCount(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int repeatCount)
    {
        cwn(*(long*)laser).RepeatCount = repeatCount;
    }
    internal static unsafe void SetModulationFrequency(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float modulationFrequency)
    {
        cwn(*(long*)laser).ModulationFrequency = modulationFrequency;
    }
    internal static unsafe void SetChannelTwoDutyCycle(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float channelTwoDutyCycle)
    {
        cwn(*(long*)laser).ChannelTwoDutyCycle = channelTwoDutyCycle;
    }
    internal static unsafe void SetChannelOneDutyCycle(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float channelOneDutyCycle)
    {
        cwn(*(long*)laser).ChannelOneDutyCycle = channelOneDutyCycle;
    }
    internal static unsafe void SetWobbleOverlapPercentage(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float wobbleOverlapPercentage)
    {
        cwn(*(long*)laser).WobbleOverlapPercentage = wobbleOverlapPercentage;
    }
    internal static unsafe void SetWobbleThickness(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float wobbleThickness)
    {
        cwn(*(long*)laser).WobbleThickness = wobbleThickness;
    }
    internal static unsafe void SetMarkingPowerPercentage(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float markingPowerPercentage)
    {
        cwn(*(long*)laser).MarkingPowerPercentage = markingPowerPercentage;
    }
    internal static unsafe void SetJumpSpeed(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float jumpSpeed)
    {
        cwn(*(long*)laser).JumpSpeed = jumpSpeed;
    }
    internal static unsafe void SetMarkingSpeed(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float markingSpeed)
    {
        cwn(*(long*)laser).MarkingSpeed = markingSpeed;
    }
    /// <summary>
    /// The delay setters take int and assign it without an explicit conversion. SetPipelineDelay
    /// below is the exception.
    /// </summary>
    internal static unsafe void SetJumpDelay(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int jumpDelay)
    {
        cwn(*(long*)laser).JumpDelay = jumpDelay;
    }
    internal static unsafe void SetLaserOnDelay(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int laserOnDelay)
    {
        cwn(*(long*)laser).LaserOnDelay = laserOnDelay;
    }
    internal static unsafe void SetLaserOffDelay(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int laserOffDelay)
    {
        cwn(*(long*)laser).LaserOffDelay = laserOffDelay;
    }
    internal static unsafe void SetMarkDelay(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int markDelay)
    {
        cwn(*(long*)laser).MarkDelay = markDelay;
    }
    internal static unsafe void SetPolyDelay(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int polyDelay)
    {
        cwn(*(long*)laser).PolyDelay = polyDelay;
    }
    internal static unsafe void SetPipelineDelay(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int pipelineDelay)
    {
        // PipelineDelay is the one delay given an explicit float conversion. The int argument
        // converts exactly for magnitudes up to 16777216 (2^24); larger values may round to a
        // nearby float.
        cwn(*(long*)laser).PipelineDelay = (float)pipelineDelay;
    }
    internal static unsafe void SetPulseWaveform(RenbetixSMAPICpp.RenbetixLaserParameters* laser, int pulseWaveform)
    {
        cwn(*(long*)laser).PulseWaveform = pulseWaveform;
    }
    internal static unsafe void SetVelocityCompensationMode(RenbetixSMAPICpp.RenbetixLaserParameters* laser, ScanDeviceEnums.VelocityCompensationMode velocityCompensationMode)
    {
        // The enum value is passed through as is. No check here limits it to the named members of
        // VelocityCompensationMode.
        cwn(*(long*)laser).VelocityCompensationMode = velocityCompensationMode;
    }
    internal static unsafe void SetVelocityCompensationLimit(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float velocityCompensationLimit)
    {
        cwn(*(long*)laser).VelocityCompensationLimit = velocityCompensationLimit;
    }
    internal static unsafe void SetVelocityCompensationAggressiveness(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float velocityCompensationAggressiveness)
    {
        cwn(*(long*)laser).VelocityCompensationAggressiveness = velocityCompensationAggressiveness;
    }
    internal static unsafe void SetMaxRadialError(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float maxRadialError)
    {
        cwn(*(long*)laser).MaxRadialError = maxRadialError;
    }
    internal static unsafe void SetBreakAngle(RenbetixSMAPICpp.RenbetixLaserParameters* laser, float breakAngle)
    {
        cwn(*(long*)laser).BreakAngle = breakAngle;
    }
    internal static unsafe float GetModulationFrequency(RenbetixSMAPICpp.RenbetixLaserParameters* laser)
    {
        // This reads ModulationFrequency through the same cwn path as SetModulationFrequency, so
        // it returns the last value stored on the shared object.
        return cwn(*(long*)laser).ModulationFrequency;
    }
    internal static unsafe void SetProfileSettings(RenbetixSMAPICpp.RenbetixLaserParameters* laser, RenbetixSMAPICpp.RenbetixLaserProfileSettings* laserProfileSettings)
    {
        // The native profile settings wrapper's first 8 bytes are passed to dua. The managed
        // LaserProfileSettings it returns replaces the ProfileSettings object on the laser
        // parameters.
        WelveVex.ScanDevice.Base.LaserProfileSettings laserProfileSettings2 = dua(*(long*)laserProfileSettings);
        cwn(*(long*)laser).ProfileSettings = laserProfileSettings2;
    }
    internal static unsafe void SetTimeUnit(RenbetixSMAPICpp.RenbetixLaserParameters* laser, ScanDeviceEnums.TimeUnit timeUnit)
    {
        // Units are changed through SetTimeUnit, SetAngleUnit and SetDistanceUnit method calls on
        // the managed object rather than by property assignment. The wrapper itself keeps no unit
        // state.
        cwn(*(long*)laser).SetTimeUnit(timeUnit);
    }
    internal static unsafe void SetAngleUnit(RenbetixSMAPICpp.RenbetixLaserParameters* laser, ScanDeviceEnums.AngleUnit angleUnit)
    {
        cwn(*(long*)laser).SetAngleUnit(angleUnit);
    }
    internal static unsafe void SetDistanceUnit(RenbetixSMAPICpp.RenbetixLaserParameters* laser, ScanDeviceEnums.DistanceUnit distanceUnit)
    {
        cwn(*(long*)laser).SetDistanceUnit(distanceUnit);
    }
    internal static unsafe RenbetixSMAPICpp.RenbetixLaserParameters* CreateLaserParameters(char* fileName)
    {
        // The file is loaded into a managed LaserParameters before any native memory is allocated.
        // If loading throws, nothing native has been allocated yet.
        WelveVex.ScanDevice.Base.LaserParameters laserParameters = WelveVex.ScanDevice.Base.LaserParameters.CreateLaserParameters(new string(fileName));
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* ptr = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)@new((ulong)8);
        bool flag = false;
        RenbetixSMAPICpp.RenbetixLaserParametersMiddle* middle;
        try
        {
            if (ptr != null)
            {
                // This is the same 8-byte middle allocation used by the constructors. If
                // InitializeLaserParametersMiddle throws, the finally block frees the raw block
                // and the loaded LaserParameters is never linked.
                middle = InitializeLaserParametersMiddle(ptr);
                flag = true;
            }
            else
            {
                middle = (RenbetixSMAPICpp.RenbetixLaserParametersMiddle*)null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete((void*)ptr, (ulong)8);
            }
        }

        // dub gets the middle pointer directly here. It is the same value the constructors read
        // back from a wrapper's first 8 bytes.
        dub((global::msclr.bx*)middle, laserParameters);
        // A second 8-byte block becomes the returned wrapper. Its first 8 bytes hold the middle,
        // so DestroyLaserParameters and the setters can reach it, and the caller owns both the
        // wrapper and, through it, the middle.
        RenbetixSMAPICpp.RenbetixLaserParameters* ptr2 = (RenbetixSMAPICpp.RenbetixLaserParameters*)@new((ulong)8);
        bool flag2 = false;
        RenbetixSMAPICpp.RenbetixLaserParameters* result;
        try
        {
            if (ptr2 != null)
            {
                *(long*)ptr2 = (long)middle;
                result = ptr2;
                flag2 = true;
            }
            else
            {
                result = (RenbetixSMAPICpp.RenbetixLaserParameters*)null;
                flag2 = true;
            }
        }
        finally
        {
            if (!flag2)
            {
                delete((void*)ptr2, (ulong)8);
            }
        }

        // If the wrapper allocation yields null, null is returned to the caller.
        return result;
    }
}

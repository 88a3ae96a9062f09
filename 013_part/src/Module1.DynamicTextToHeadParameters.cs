/*
 * Connects native wrapper blocks to managed shape, document, reader, scanner and
 * device-configuration objects. A root's first pointer-sized slot holds a value from
 * GCHandle.ToIntPtr. The Get methods resolve that handle and cast its target, the Set methods
 * retarget the same handle in place, and the Reset methods dispose the previous target before
 * replacing it. Each Renbetix wrapper keeps a pointer to an 8-byte middle in its first field:
 * Construct methods allocate, initialize and bind the middle, Destroy methods release and free it,
 * and property accessors pass that middle to dog, doe, doh or dof to reach the managed object. The
 * list helpers size 24-byte node arrays with an overflow guard and take lists apart through dgx,
 * dha, dhq and dht.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using RenbetixSMAPICpp;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Files;

internal unsafe partial class Module1
{
    /// <summary>
    /// Reads root's first pointer-sized slot as a GCHandle value and casts the handle's target to
    /// DynamicTextShape. A null target comes back as null because casting null succeeds, while a
    /// target of any other type makes the cast throw InvalidCastException. The slot must hold a
    /// value produced by GCHandle.ToIntPtr, since FromIntPtr rejects a zero value.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DynamicTextShape GetDynamicTextShape(dm* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (DynamicTextShape)handle.Target;
    }

    /// <summary>
    /// Handing in the instance already held does nothing, so an object is never disposed while it
    /// stays in place. Otherwise the current target, if it exists and implements IDisposable, is
    /// disposed first, and only then is the handle pointed at the new value. Passing null disposes
    /// the old object and leaves the handle's target null.
    /// </summary>
    internal static unsafe void ResetDynamicTextShape(msclr.dl* root, DynamicTextShape _new_ptr)
    {
        // root arrives typed as msclr.dl but is read through the dm* view, so both views take the
        // handle from the same first slot.
        if (!object.ReferenceEquals(GetDynamicTextShape((dm*)root), _new_ptr))
        {
            // Each GetDynamicTextShape call resolves the handle again, and nothing between the
            // calls changes it, so all three see the same object.
            if (GetDynamicTextShape((dm*)root) != null)
            {
                IDisposable disposable = GetDynamicTextShape((dm*)root) as IDisposable;
                if (disposable != null)
                {
                    // An exception thrown here propagates before SetDynamicTextShape runs, so the
                    // handle keeps its old target.
                    disposable.Dispose();
                }
            }
            // Runs only after the old object has been disposed, so during Dispose the handle still
            // points at the object being disposed.
            SetDynamicTextShape((dm*)root, _new_ptr);
        }
    }

    /// <summary>
    /// GCHandle is a struct, but setting Target writes into the runtime's handle entry, so every
    /// later FromIntPtr on the same slot value sees the new object. The slot itself is not
    /// rewritten, and root is returned unchanged.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe dm* SetDynamicTextShape(dm* root, DynamicTextShape value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Same handle lookup as GetDynamicTextShape, with the target cast to EllipseShape.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe EllipseShape GetEllipseShape(dp* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (EllipseShape)handle.Target;
    }

    /// <summary>
    /// Same compare, dispose, then set order as ResetDynamicTextShape, with msclr.dn read through
    /// the dp* view.
    /// </summary>
    internal static unsafe void ResetEllipseShape(msclr.dn* root, EllipseShape _new_ptr)
    {
        if (!object.ReferenceEquals(GetEllipseShape((dp*)root), _new_ptr))
        {
            if (GetEllipseShape((dp*)root) != null)
            {
                IDisposable disposable = GetEllipseShape((dp*)root) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetEllipseShape((dp*)root, _new_ptr);
        }
    }

    /// <summary>
    /// Retargets the handle in place, as SetDynamicTextShape does, and leaves root's slot
    /// untouched.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe dp* SetEllipseShape(dp* root, EllipseShape value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Same handle lookup, with the target cast to EllipticalArcShape.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe EllipticalArcShape GetEllipticalArcShape(dr* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (EllipticalArcShape)handle.Target;
    }

    /// <summary>
    /// Same replace-and-dispose order, with msclr.dq read through the dr* view, so both must start
    /// with the handle slot.
    /// </summary>
    internal static unsafe void ResetEllipticalArcShape(msclr.dq* root, EllipticalArcShape _new_ptr)
    {
        if (!object.ReferenceEquals(GetEllipticalArcShape((dr*)root), _new_ptr))
        {
            if (GetEllipticalArcShape((dr*)root) != null)
            {
                IDisposable disposable = GetEllipticalArcShape((dr*)root) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetEllipticalArcShape((dr*)root, _new_ptr);
        }
    }

    /// <summary>
    /// Retargets the handle in place and returns root unchanged.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe dr* SetEllipticalArcShape(dr* root, EllipticalArcShape value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// The first slot of list holds a pointer to a 24-byte block, which is the same per-node size
    /// AllocateFileDocumentListNodes uses. dgx receives the list, viewed as std.ec, together with
    /// that block, and the block is deleted only after dgx returns, so dgx never receives freed
    /// memory.
    /// </summary>
    internal static unsafe void DestroyFileDocumentList(std.dv* list)
    {
        dgx((std.ec*)list, *(std.eb**)list);
        delete(*(void**)list, 24ul);
    }

    /// <summary>
    /// Same handle lookup, with the target cast to FileDocument.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe FileDocument GetFileDocument(ed* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (FileDocument)handle.Target;
    }

    /// <summary>
    /// Returns raw storage for _Count nodes of 24 bytes each, with no construction of the nodes.
    /// The block size decides which allocator is used, and a zero count returns null.
    /// </summary>
    internal static unsafe std.eb* AllocateFileDocumentListNodes(std.ec* allocator, ulong _Count)
    {
        // 768614336404564650 times 24 is 18446744073709551600, just under ulong's maximum of
        // 18446744073709551615. One more node would wrap the multiplication below, so this check
        // keeps size from overflowing.
        if (_Count > 768614336404564650ul)
        {
            dak();
        }
        // Example: 170 nodes give 4080 bytes and go to @new, while 171 nodes give 4104 bytes,
        // reach the 4096 threshold and go to dbc.
        ulong size = _Count * 24ul;
        void* memory;
        if (size >= 4096ul)
        {
            memory = dbc(size);
        }
        else if (size != 0ul)
        {
            memory = @new(size);
        }
        else
        {
            // A zero count allocates nothing and returns null.
            memory = null;
        }
        return (std.eb*)memory;
    }

    /// <summary>
    /// Same compare, dispose, then set order, with msclr.dw read through the ed* view.
    /// </summary>
    internal static unsafe void ResetFileDocument(msclr.dw* root, FileDocument _new_ptr)
    {
        if (!object.ReferenceEquals(GetFileDocument((ed*)root), _new_ptr))
        {
            if (GetFileDocument((ed*)root) != null)
            {
                IDisposable disposable = GetFileDocument((ed*)root) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetFileDocument((ed*)root, _new_ptr);
        }
    }

    /// <summary>
    /// IScannable is an interface, so whether the old target is disposed depends on the runtime
    /// type of the object the handle holds, not on the declared type.
    /// </summary>
    internal static unsafe void ResetScannable(msclr.ea* root, IScannable _new_ptr)
    {
        if (!object.ReferenceEquals(GetScannable((ee*)root), _new_ptr))
        {
            if (GetScannable((ee*)root) != null)
            {
                IDisposable disposable = GetScannable((ee*)root) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetScannable((ee*)root, _new_ptr);
        }
    }

    /// <summary>
    /// Retargets the FileDocument handle in place and returns root unchanged.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ed* SetFileDocument(ed* root, FileDocument value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// The cast succeeds for any target whose type implements IScannable, and a null target comes
    /// back as null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IScannable GetScannable(ee* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (IScannable)handle.Target;
    }

    /// <summary>
    /// Retargets the handle in place. Any IScannable implementation may be stored, and no disposal
    /// happens here.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ee* SetScannable(ee* root, IScannable value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Passes the whole list, viewed as std.eg, to dha. Unlike DestroyFileDocumentList, it frees no
    /// block itself.
    /// </summary>
    internal static unsafe void DestroyFileDocumentListBase(std.ef* list)
    {
        dha((std.eg*)list);
    }

    /// <summary>
    /// Same two-step teardown as DestroyFileDocumentList: dhq gets the list and the 24-byte block
    /// from its first slot, and that block is deleted afterwards.
    /// </summary>
    internal static unsafe void DestroyFileReaderList(std.ek* list)
    {
        dhq((std.en*)list, *(std.em**)list);
        delete(*(void**)list, 24ul);
    }

    /// <summary>
    /// Same handle lookup, with the target cast to FileReader.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe FileReader GetFileReader(eo* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (FileReader)handle.Target;
    }

    internal static unsafe std.em* AllocateFileReaderListNodes(std.en* allocator, ulong _Count)
    {
        // The same overflow limit applies, because the node size is again 24 bytes.
        if (_Count > 768614336404564650ul)
        {
            dak();
        }
        ulong size = _Count * 24ul;
        void* memory;
        if (size >= 4096ul)
        {
            memory = dbc(size);
        }
        else if (size != 0ul)
        {
            memory = @new(size);
        }
        else
        {
            memory = null;
        }
        return (std.em*)memory;
    }

    /// <summary>
    /// Same compare, dispose, then set order, with msclr.el read through the eo* view.
    /// </summary>
    internal static unsafe void ResetFileReader(msclr.el* root, FileReader _new_ptr)
    {
        if (!object.ReferenceEquals(GetFileReader((eo*)root), _new_ptr))
        {
            if (GetFileReader((eo*)root) != null)
            {
                IDisposable disposable = GetFileReader((eo*)root) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetFileReader((eo*)root, _new_ptr);
        }
    }

    /// <summary>
    /// Retargets the FileReader handle in place and returns root unchanged.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe eo* SetFileReader(eo* root, FileReader value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Passes the list, viewed as std.eq, to dht without freeing anything itself.
    /// </summary>
    internal static unsafe void DestroyFileReaderListBase(std.ep* list)
    {
        dht((std.eq*)list);
    }

    /// <summary>
    /// Builds the native wrapper in this order: allocate the 8-byte middle, run InitializeGroupShapeMiddle on it, store it
    /// in ptr_'s first field, then attach a new GroupShape through the middle's handle.
    /// </summary>
    internal static unsafe RenbetixGroupShape* ConstructRenbetixGroupShape(RenbetixGroupShape* ptr_)
    {
        // This 8-byte block is what GetGroupShape and SetGroupShape later read as the handle slot
        // once it is cast to the et* view.
        RenbetixGroupShapeMiddle* middle = (RenbetixGroupShapeMiddle*)@new(8ul);
        try
        {
            RenbetixGroupShapeMiddle* _intermediate_ptr = middle;
            // InitializeGroupShapeMiddle is skipped when @new returns null. If InitializeGroupShapeMiddle throws, the catch frees the 8-byte
            // block and rethrows, so a failed construction leaves no native block behind.
            if (_intermediate_ptr != null)
            {
                // The pointer InitializeGroupShapeMiddle returns replaces middle, so the value
                // stored in ptr_ below is its result, not the raw allocation.
                middle = InitializeGroupShapeMiddle(_intermediate_ptr);
            }
        }
        catch
        {
            delete(middle, 8ul);
            throw;
        }
        *(RenbetixGroupShapeMiddle**)ptr_ = middle;
        // The shape is created only after the middle is stored, because ResetGroupShape reaches
        // the middle by reading ptr_'s first field.
        GroupShape shape = new GroupShape();
        // ResetGroupShape compares against the handle's current target, so a target already set by
        // InitializeGroupShapeMiddle would be disposed, if it is IDisposable, before the new shape
        // replaces it.
        ResetGroupShape((msclr.er*)*(RenbetixGroupShapeMiddle**)ptr_, shape);
        return ptr_;
    }

    /// <summary>
    /// A wrapper whose middle is null is left alone. ReleaseGroupShapeMiddle runs on the middle before its 8-byte block
    /// is deleted; reversing the two would pass freed memory to ReleaseGroupShapeMiddle.
    /// </summary>
    internal static unsafe void DestroyRenbetixGroupShape(RenbetixGroupShape* ptr_)
    {
        // Only the middle is released here. The block that ptr_ points to is not freed.
        RenbetixGroupShapeMiddle* middle = *(RenbetixGroupShapeMiddle**)ptr_;
        if (middle != null)
        {
            ReleaseGroupShapeMiddle(middle);
            delete(middle, 8ul);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe GroupShape GetGroupShape(et* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (GroupShape)handle.Target;
    }

    /// <summary>
    /// Same handle lookup as the other getters, with eu* read through its first slot and the target
    /// cast to SpiralShape.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SpiralShape GetSpiralShape(eu* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (SpiralShape)handle.Target;
    }

    /// <summary>
    /// Same compare, dispose, then set order, with msclr.er read through the et* view.
    /// ConstructRenbetixGroupShape relies on it to attach a new shape.
    /// </summary>
    internal static unsafe void ResetGroupShape(msclr.er* root, GroupShape _new_ptr)
    {
        if (!object.ReferenceEquals(GetGroupShape((et*)root), _new_ptr))
        {
            if (GetGroupShape((et*)root) != null)
            {
                IDisposable disposable = GetGroupShape((et*)root) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetGroupShape((et*)root, _new_ptr);
        }
    }

    /// <summary>
    /// Retargets the GroupShape handle in place and returns root unchanged.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe et* SetGroupShape(et* root, GroupShape value)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = value;
        return root;
    }

    /// <summary>
    /// Adopts the given middle as the wrapper's first field, without allocating or initializing
    /// anything. The accessors below reach it through that field.
    /// </summary>
    internal static unsafe RenbetixPolygonScanningHeadConfigurationData* ConstructRenbetixPolygonScanningHeadConfigurationData(RenbetixPolygonScanningHeadConfigurationData* ptr_, RenbetixPolygonScanningHeadConfigurationDataMiddle* middle)
    {
        *(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr_ = middle;
        return ptr_;
    }

    /// <summary>
    /// Every accessor below dereferences the wrapper's first field to get its middle, hands it to
    /// dog, and reads or writes one property of the result, with nothing cached between calls. The
    /// U1 attribute marshals the result as a single byte, 1 for true and 0 for false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRenbetixPolygonScanningHeadConfigurationData_IsPolygonScanningEnabled(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).IsPolygonScanningEnabled;
    }

    /// <summary>
    /// Same route through dog, returned as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRenbetixPolygonScanningHeadConfigurationData_IsPolygonFileUsedInControlConfig(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).IsPolygonFileUsedInControlConfig;
    }

    /// <summary>
    /// Returns the int property as stored; no range is checked here.
    /// </summary>
    internal static unsafe int GetRenbetixPolygonScanningHeadConfigurationData_DiscreteSpeedSelection(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).DiscreteSpeedSelection;
    }

    internal static unsafe int GetRenbetixPolygonScanningHeadConfigurationData_NumFacets(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).NumFacets;
    }

    /// <summary>
    /// Returns the float property as stored, with no conversion.
    /// </summary>
    internal static unsafe float GetRenbetixPolygonScanningHeadConfigurationData_ScanFieldInDegrees(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).ScanFieldInDegrees;
    }

    internal static unsafe int GetRenbetixPolygonScanningHeadConfigurationData_SpeedControlMode(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).SpeedControlMode;
    }

    internal static unsafe float GetRenbetixPolygonScanningHeadConfigurationData_VariableSpeedSetPoint(RenbetixPolygonScanningHeadConfigurationData* ptr__)
    {
        return dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).VariableSpeedSetPoint;
    }

    /// <summary>
    /// The U1 attribute makes native callers pass this flag as one byte, and any nonzero byte
    /// arrives as true.
    /// </summary>
    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_IsPolygonScanningEnabled(RenbetixPolygonScanningHeadConfigurationData* ptr__, [MarshalAs(UnmanagedType.U1)] bool isPolygonScanningEnabled)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).IsPolygonScanningEnabled = isPolygonScanningEnabled;
    }

    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_IsPolygonFileUsedInControlConfig(RenbetixPolygonScanningHeadConfigurationData* ptr__, [MarshalAs(UnmanagedType.U1)] bool isPolygonFileUsedInControlConfig)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).IsPolygonFileUsedInControlConfig = isPolygonFileUsedInControlConfig;
    }

    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_DiscreteSpeedSelection(RenbetixPolygonScanningHeadConfigurationData* ptr__, int discreteSpeedSelection)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).DiscreteSpeedSelection = discreteSpeedSelection;
    }

    /// <summary>
    /// The native argument is a null-terminated UTF-16 string. Unlike the other setters, this one
    /// copies it into a managed string before assignment.
    /// </summary>
    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_DiscreteSpeedsInLinesPerSec(
        RenbetixPolygonScanningHeadConfigurationData* ptr__,
        char* discreteSpeedsInLinesPerSec
        )
    {
        // new string(char*) copies characters up to the first null character, so later changes to
        // the native buffer do not reach the property.
        string _managed_value = new string(discreteSpeedsInLinesPerSec);
        // Apply the converted value to the 'DiscreteSpeedsInLinesPerSec' property
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).DiscreteSpeedsInLinesPerSec = _managed_value;
    }

    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_NumFacets(RenbetixPolygonScanningHeadConfigurationData* ptr__, int numFacets)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).NumFacets = numFacets;
    }

    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_ScanFieldInDegrees(RenbetixPolygonScanningHeadConfigurationData* ptr__, float scanFieldInDegrees)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).ScanFieldInDegrees = scanFieldInDegrees;
    }

    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_SpeedControlMode(RenbetixPolygonScanningHeadConfigurationData* ptr__, int speedControlMode)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).SpeedControlMode = speedControlMode;
    }

    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_VariableSpeedSetPoint(RenbetixPolygonScanningHeadConfigurationData* ptr__, float variableSpeedSetPoint)
    {
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).VariableSpeedSetPoint = variableSpeedSetPoint;
    }

    /// <summary>
    /// Same conversion as the DiscreteSpeedsInLinesPerSec setter: the null-terminated native text
    /// is copied into a new managed string before assignment.
    /// </summary>
    internal static unsafe void SetRenbetixPolygonScanningHeadConfigurationData_VariableSpeedRange(
        RenbetixPolygonScanningHeadConfigurationData* ptr__,
        char* variableSpeedRange
        )
    {
        string _managed_value = new string(variableSpeedRange);
        // Apply the converted value to the 'VariableSpeedRange' property
        dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)ptr__).VariableSpeedRange = _managed_value;
    }

    /// <summary>
    /// Same construction order as ConstructRenbetixGroupShape. InitializeMMToActuatorSpaceTransformMiddle prepares the middle, and on failure
    /// the 8-byte block is freed and the exception rethrown. dop then receives the middle together
    /// with a new MMToActuatorSpaceTransform.
    /// </summary>
    internal static unsafe RenbetixMMToActuatorSpaceTransform* ConstructRenbetixMMToActuatorSpaceTransform(RenbetixMMToActuatorSpaceTransform* ptr_)
    {
        // The middle is allocated separately from the wrapper; ptr_ is caller-provided storage
        // whose first field will point to it.
        RenbetixMMToActuatorSpaceTransformMiddle* middle = (RenbetixMMToActuatorSpaceTransformMiddle*)@new(8ul);
        try
        {
            RenbetixMMToActuatorSpaceTransformMiddle* _intermediate_ptr = middle;
            if (_intermediate_ptr != null)
            {
                middle = InitializeMMToActuatorSpaceTransformMiddle(_intermediate_ptr);
            }
        }
        catch
        {
            delete(middle, 8ul);
            throw;
        }
        *(RenbetixMMToActuatorSpaceTransformMiddle**)ptr_ = middle;
        MMToActuatorSpaceTransform transform = new MMToActuatorSpaceTransform();
        // dop receives the middle read back from ptr_, which is the pointer just stored there,
        // together with the new transform.
        dop((msclr.ff*)*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr_, transform);
        return ptr_;
    }

    /// <summary>
    /// Adopts an existing middle without allocating. DestroyRenbetixMMToActuatorSpaceTransform later
    /// deletes that middle, so after this call the wrapper is its owner and it must not be freed
    /// elsewhere.
    /// </summary>
    internal static unsafe RenbetixMMToActuatorSpaceTransform* ConstructRenbetixMMToActuatorSpaceTransform(RenbetixMMToActuatorSpaceTransform* ptr_, RenbetixMMToActuatorSpaceTransformMiddle* middle)
    {
        *(RenbetixMMToActuatorSpaceTransformMiddle**)ptr_ = middle;
        return ptr_;
    }

    /// <summary>
    /// A null middle is skipped. ReleaseMMToActuatorSpaceTransformMiddle must run before the 8-byte block is deleted.
    /// </summary>
    internal static unsafe void DestroyRenbetixMMToActuatorSpaceTransform(RenbetixMMToActuatorSpaceTransform* ptr_)
    {
        RenbetixMMToActuatorSpaceTransformMiddle* middle = *(RenbetixMMToActuatorSpaceTransformMiddle**)ptr_;
        if (middle != null)
        {
            // ReleaseMMToActuatorSpaceTransformMiddle runs first, while the block is still valid;
            // only then is the middle deleted, and the wrapper block itself stays allocated.
            ReleaseMMToActuatorSpaceTransformMiddle(middle);
            delete(middle, 8ul);
        }
    }

    /// <summary>
    /// The twelve getters from XX to DZ each pass the wrapper's middle to doe and return one float
    /// property of the result. Each name maps onto the identically named property, and nothing is
    /// cached.
    /// </summary>
    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_XX(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).XX;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_YX(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).YX;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_ZX(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).ZX;
    }

    /// <summary>
    /// DX is read the same way as the other eleven values, with no conversion.
    /// </summary>
    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_DX(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).DX;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_XY(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).XY;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_YY(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).YY;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_ZY(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).ZY;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_DY(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).DY;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_XZ(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).XZ;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_YZ(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).YZ;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_ZZ(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).ZZ;
    }

    internal static unsafe float GetRenbetixMMToActuatorSpaceTransform_DZ(RenbetixMMToActuatorSpaceTransform* ptr__)
    {
        return doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).DZ;
    }

    /// <summary>
    /// The twelve setters write one float each straight to the object doe returns. No value is
    /// checked or normalized here, and a change takes effect on that object immediately.
    /// </summary>
    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_XX(RenbetixMMToActuatorSpaceTransform* ptr__, float xx)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).XX = xx;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_YX(RenbetixMMToActuatorSpaceTransform* ptr__, float yx)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).YX = yx;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_ZX(RenbetixMMToActuatorSpaceTransform* ptr__, float zx)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).ZX = zx;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_DX(RenbetixMMToActuatorSpaceTransform* ptr__, float dx)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).DX = dx;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_XY(RenbetixMMToActuatorSpaceTransform* ptr__, float xy)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).XY = xy;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_YY(RenbetixMMToActuatorSpaceTransform* ptr__, float yy)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).YY = yy;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_ZY(RenbetixMMToActuatorSpaceTransform* ptr__, float zy)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).ZY = zy;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_DY(RenbetixMMToActuatorSpaceTransform* ptr__, float dy)
    {
        // Writes DY directly, like the neighbouring setters.
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).DY = dy;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_XZ(RenbetixMMToActuatorSpaceTransform* ptr__, float xz)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).XZ = xz;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_YZ(RenbetixMMToActuatorSpaceTransform* ptr__, float yz)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).YZ = yz;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_ZZ(RenbetixMMToActuatorSpaceTransform* ptr__, float zz)
    {
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).ZZ = zz;
    }

    internal static unsafe void SetRenbetixMMToActuatorSpaceTransform_DZ(RenbetixMMToActuatorSpaceTransform* ptr__, float dz)
    {
        // Last of the twelve setters; DZ is written like the others.
        doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)ptr__).DZ = dz;
    }

    /// <summary>
    /// The DeviceConfigurationData accessors follow the same route, reaching the managed object
    /// through doh on the middle in the wrapper's first field.
    /// </summary>
    internal static unsafe float GetRenbetixDeviceConfigurationData_ZFactor(RenbetixDeviceConfigurationData* ptr__)
    {
        return doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).ZFactor;
    }

    internal static unsafe float GetRenbetixDeviceConfigurationData_XFactor(RenbetixDeviceConfigurationData* ptr__)
    {
        return doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).XFactor;
    }

    internal static unsafe float GetRenbetixDeviceConfigurationData_YFactor(RenbetixDeviceConfigurationData* ptr__)
    {
        return doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).YFactor;
    }

    internal static unsafe float GetRenbetixDeviceConfigurationData_ZAxisMaxValue(RenbetixDeviceConfigurationData* ptr__)
    {
        return doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).ZAxisMaxValue;
    }

    internal static unsafe float GetRenbetixDeviceConfigurationData_ZAxisMinValue(RenbetixDeviceConfigurationData* ptr__)
    {
        return doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).ZAxisMinValue;
    }

    /// <summary>
    /// Each call builds a new wrapper around the object the MMToActuatorSpace property returns. An
    /// 8-byte middle is allocated and initialized, dop binds the property value to it, and a new
    /// 56-byte block receives the middle in its first field. Repeated calls therefore return
    /// distinct pointers.
    /// </summary>
    internal static unsafe RenbetixMMToActuatorSpaceTransform* GetRenbetixDeviceConfigurationData_MMToActuatorSpace(RenbetixDeviceConfigurationData* ptr__)
    {
        RenbetixMMToActuatorSpaceTransformMiddle* middle = (RenbetixMMToActuatorSpaceTransformMiddle*)@new(8ul);
        try
        {
            RenbetixMMToActuatorSpaceTransformMiddle* _intermediate_ptr = middle;
            if (_intermediate_ptr != null)
            {
                middle = InitializeMMToActuatorSpaceTransformMiddle(_intermediate_ptr);
            }
        }
        catch
        {
            // InitializeMMToActuatorSpaceTransformMiddle failed, so only the 8-byte middle exists at this point, and it is the only block
            // to free.
            delete(middle, 8ul);
            throw;
        }
        // The property is read only after the middle is ready, so a failing
        // InitializeMMToActuatorSpaceTransformMiddle never triggers the property getter.
        MMToActuatorSpaceTransform RHS = doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).MMToActuatorSpace;
        // There is no wrapper yet, so dop gets the middle directly rather than reading it through
        // a wrapper's first field.
        dop((msclr.ff*)middle, RHS);
        // 56 bytes are reserved for the wrapper, but only its first 8 bytes, the middle pointer,
        // are written here.
        RenbetixMMToActuatorSpaceTransform* ptr_ = (RenbetixMMToActuatorSpaceTransform*)@new(56ul);

        try
        {
            RenbetixMMToActuatorSpaceTransform* _intermediate_ptr = ptr_;
            if (_intermediate_ptr != null)
            {
                *(RenbetixMMToActuatorSpaceTransformMiddle**)_intermediate_ptr = middle;
            }
        }
        catch
        {
            delete(ptr_, 56ul);
            throw;
        }
        return ptr_;
    }

    /// <summary>
    /// Same pattern as the MMToActuatorSpace getter, with InitializeHeadParametersMiddle and doq. The result is a new 48-byte
    /// wrapper that the caller owns; its middle's handle is given the object the HeadParameters
    /// property returned.
    /// </summary>
    internal static unsafe RenbetixHeadParameters* GetRenbetixDeviceConfigurationData_HeadParameters(RenbetixDeviceConfigurationData* ptr__)
    {
        RenbetixHeadParametersMiddle* middle = (RenbetixHeadParametersMiddle*)@new(8ul);
        try
        {
            RenbetixHeadParametersMiddle* _intermediate_ptr = middle;
            if (_intermediate_ptr != null)
            {
                middle = InitializeHeadParametersMiddle(_intermediate_ptr);
            }
        }
        catch
        {
            delete(middle, 8ul);
            throw;
        }
        // Read from the configuration only after InitializeHeadParametersMiddle has succeeded, as
        // in the MMToActuatorSpace getter.
        HeadParameters RHS = doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).HeadParameters;
        doq((msclr.fg*)middle, RHS);
        // Only the first 8 bytes of this 48-byte block are written, and they hold the middle
        // pointer.
        RenbetixHeadParameters* ptr_ = (RenbetixHeadParameters*)@new(48ul);

        try
        {
            RenbetixHeadParameters* _intermediate_ptr = ptr_;
            if (_intermediate_ptr != null)
            {
                *(RenbetixHeadParametersMiddle**)_intermediate_ptr = middle;
            }
        }
        catch
        {
            delete(ptr_, 48ul);
            throw;
        }
        return ptr_;
    }

    /// <summary>
    /// Same pattern as the MMToActuatorSpace getter, with InitializePolygonScanningHeadConfigurationDataMiddle and dor. The result is a new 48-byte
    /// wrapper that the caller owns; its middle's handle is given the object the
    /// PolygonScanningHeadData property returned.
    /// </summary>
    internal static unsafe RenbetixPolygonScanningHeadConfigurationData* GetRenbetixDeviceConfigurationData_PolygonScanningHeadData(RenbetixDeviceConfigurationData* ptr__)
    {
        RenbetixPolygonScanningHeadConfigurationDataMiddle* middle = (RenbetixPolygonScanningHeadConfigurationDataMiddle*)@new(8ul);
        try
        {
            RenbetixPolygonScanningHeadConfigurationDataMiddle* _intermediate_ptr = middle;
            if (_intermediate_ptr != null)
            {
                middle = InitializePolygonScanningHeadConfigurationDataMiddle(_intermediate_ptr);
            }
        }
        catch
        {
            delete(middle, 8ul);
            throw;
        }
        // As in the other two nested getters, the property is read only after the middle has been
        // initialized.
        PolygonScanningHeadConfigurationData RHS = doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).PolygonScanningHeadData;
        dor((msclr.fh*)middle, RHS);
        // Only the first 8 bytes of this 48-byte block are filled, with the middle pointer.
        RenbetixPolygonScanningHeadConfigurationData* ptr_ = (RenbetixPolygonScanningHeadConfigurationData*)@new(48ul);

        try
        {
            RenbetixPolygonScanningHeadConfigurationData* _intermediate_ptr = ptr_;
            if (_intermediate_ptr != null)
            {
                *(RenbetixPolygonScanningHeadConfigurationDataMiddle**)_intermediate_ptr = middle;
            }
        }
        catch
        {
            delete(ptr_, 48ul);
            throw;
        }
        return ptr_;
    }

    /// <summary>
    /// The scalar setters from ZFactor to ZAxisMinValue assign their argument straight to the
    /// matching property. The shown code does not compare ZAxisMinValue with ZAxisMaxValue.
    /// </summary>
    internal static unsafe void SetRenbetixDeviceConfigurationData_ZFactor(RenbetixDeviceConfigurationData* ptr__, float zFactor)
    {
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).ZFactor = zFactor;
    }

    internal static unsafe void SetRenbetixDeviceConfigurationData_XFactor(RenbetixDeviceConfigurationData* ptr__, float xFactor)
    {
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).XFactor = xFactor;
    }

    internal static unsafe void SetRenbetixDeviceConfigurationData_YFactor(RenbetixDeviceConfigurationData* ptr__, float yFactor)
    {
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).YFactor = yFactor;
    }

    /// <summary>
    /// Sets the maximum independently of ZAxisMinValue, with no ordering check.
    /// </summary>
    internal static unsafe void SetRenbetixDeviceConfigurationData_ZAxisMaxValue(RenbetixDeviceConfigurationData* ptr__, float zAxisMaxValue)
    {
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).ZAxisMaxValue = zAxisMaxValue;
    }

    internal static unsafe void SetRenbetixDeviceConfigurationData_ZAxisMinValue(RenbetixDeviceConfigurationData* ptr__, float zAxisMinValue)
    {
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).ZAxisMinValue = zAxisMinValue;
    }

    /// <summary>
    /// The argument wrapper is only read: its middle goes to doe and the resulting object is
    /// assigned to the property. The wrapper and its middle stay with the caller.
    /// </summary>
    internal static unsafe void SetRenbetixDeviceConfigurationData_MMToActuatorSpace(
        RenbetixDeviceConfigurationData* ptr__, RenbetixMMToActuatorSpaceTransform* mMToActuatorSpace
    )
    {
        MMToActuatorSpaceTransform _managed_value =
         doe(*(RenbetixMMToActuatorSpaceTransformMiddle**)mMToActuatorSpace);
        // Convert the 'MMToActuatorSpace' property to managed and apply the value
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).MMToActuatorSpace = _managed_value;
    }

    /// <summary>
    /// Same pattern as the MMToActuatorSpace setter: dof turns the wrapper's middle into the
    /// managed object, which is then assigned, and the wrapper is left to the caller.
    /// </summary>
    internal static unsafe void SetRenbetixDeviceConfigurationData_HeadParameters(
        RenbetixDeviceConfigurationData* ptr__, RenbetixHeadParameters* headParameters
    )
    {
        HeadParameters _managed_value =
         dof(*(RenbetixHeadParametersMiddle**)headParameters);
        // Convert the 'HeadParameters' property to managed and apply the value
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).HeadParameters = _managed_value;
    }

    /// <summary>
    /// Same pattern: dog resolves the argument's middle, the result is assigned to
    /// PolygonScanningHeadData, and the argument wrapper is not released.
    /// </summary>
    internal static unsafe void SetRenbetixDeviceConfigurationData_PolygonScanningHeadData(
        RenbetixDeviceConfigurationData* ptr__,
        RenbetixPolygonScanningHeadConfigurationData* polygonScanningHeadData
    )
    {
        PolygonScanningHeadConfigurationData _managed_value =
         dog(*(RenbetixPolygonScanningHeadConfigurationDataMiddle**)polygonScanningHeadData);
        // Convert the 'PolygonScanningHeadData' property to managed and apply the value
        doh(*(RenbetixDeviceConfigurationDataMiddle**)ptr__).PolygonScanningHeadData = _managed_value;
    }

    /// <summary>
    /// Same construction order as ConstructRenbetixGroupShape. InitializeHeadParametersMiddle prepares the 8-byte middle, and on
    /// failure the block is freed and the exception rethrown. doq then receives the middle and a
    /// new HeadParameters.
    /// </summary>
    internal static unsafe RenbetixHeadParameters* ConstructRenbetixHeadParameters(RenbetixHeadParameters* ptr_)
    {
        RenbetixHeadParametersMiddle* middle = (RenbetixHeadParametersMiddle*)@new(8ul);
        try
        {
            RenbetixHeadParametersMiddle* _intermediate_ptr = middle;
            if (_intermediate_ptr != null)
            {
                middle = InitializeHeadParametersMiddle(_intermediate_ptr);
            }
        }
        catch
        {
            delete(middle, 8ul);
            throw;
        }
        *(RenbetixHeadParametersMiddle**)ptr_ = middle;
        // Created after the middle has been stored, since doq is given the middle read back
        // through ptr_.
        HeadParameters parameters = new HeadParameters();
        doq((msclr.fg*)*(RenbetixHeadParametersMiddle**)ptr_, parameters);
        return ptr_;
    }

    /// <summary>
    /// Adopts an existing middle without allocating. DestroyRenbetixHeadParameters later deletes it, so
    /// the wrapper becomes its owner.
    /// </summary>
    internal static unsafe RenbetixHeadParameters* ConstructRenbetixHeadParameters(RenbetixHeadParameters* ptr_, RenbetixHeadParametersMiddle* middle)
    {
        *(RenbetixHeadParametersMiddle**)ptr_ = middle;
        return ptr_;
    }

    /// <summary>
    /// A null middle is skipped. ReleaseHeadParametersMiddle must run before the 8-byte block is deleted.
    /// </summary>
    internal static unsafe void DestroyRenbetixHeadParameters(RenbetixHeadParameters* ptr_)
    {
        RenbetixHeadParametersMiddle* middle = *(RenbetixHeadParametersMiddle**)ptr_;
        if (middle != null)
        {
            // Runs before the delete, so ReleaseHeadParametersMiddle sees a live block; the
            // wrapper itself is not freed.
            ReleaseHeadParametersMiddle(middle);
            delete(middle, 8ul);
        }
    }

    /// <summary>
    /// Each HeadParameters getter passes the wrapper's middle to dof and returns one float property
    /// of the result, without conversion.
    /// </summary>
    internal static unsafe float GetRenbetixHeadParameters_XGalvoMechanicalHalfAngleDeg(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).XGalvoMechanicalHalfAngleDeg;
    }

    internal static unsafe float GetRenbetixHeadParameters_YGalvoMechanicalHalfAngleDeg(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).YGalvoMechanicalHalfAngleDeg;
    }

    internal static unsafe float GetRenbetixHeadParameters_XToYMirrorDistMM(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).XToYMirrorDistMM;
    }

    /// <summary>
    /// Returns the YMirrorToRefSurfaceDistMM property, although the accessor is named MirrorDistMM.
    /// </summary>
    internal static unsafe float GetRenbetixHeadParameters_MirrorDistMM(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).YMirrorToRefSurfaceDistMM;
    }

    internal static unsafe float GetRenbetixHeadParameters_RefSurfaceToWorkSurfaceDistMM(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).RefSurfaceToWorkSurfaceDistMM;
    }

    internal static unsafe float GetRenbetixHeadParameters_LensFocalLengthMM(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).LensFocalLengthMM;
    }

    internal static unsafe float GetRenbetixHeadParameters_LensMaxMechanicalHalfAngleDeg(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).LensMaxMechanicalHalfAngleDeg;
    }

    internal static unsafe float GetRenbetixHeadParameters_XMirrorToObjectiveDistMM(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).XMirrorToObjectiveDistMM;
    }

    /// <summary>
    /// Returns E1E2SpacingMM as stored, by the same dof route as the other getters.
    /// </summary>
    internal static unsafe float GetRenbetixHeadParameters_E1E2SpacingMM(RenbetixHeadParameters* ptr__)
    {
        return dof(*(RenbetixHeadParametersMiddle**)ptr__).E1E2SpacingMM;
    }
}

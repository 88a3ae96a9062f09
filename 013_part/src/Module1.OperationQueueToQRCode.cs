/*
 * Connects native wrapper objects to managed marking objects such as operation queues, preview
 * settings, raster parameters, shapes and pixel modulations. Each native object keeps a pointer in
 * its first 8 bytes to an 8-byte middle block, and the helpers read that block as a GCHandle. Get
 * helpers turn the value into a handle and cast its Target, Set helpers overwrite the Target,
 * Replace helpers dispose the old Target before storing a new one, and the one Clear helper frees
 * the handle. The *_ctor functions allocate and build the middle block, store its pointer, then
 * attach a new managed object through a Replace helper; the *_dtor functions undo that. The
 * remaining functions resolve the managed object on every call and forward their arguments to it,
 * converting native strings and laser parameter objects on the way.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

using WelveVex.Extension.SMAPI;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Operation;
using RenbetixSMAPICpp;

internal partial class Module1
{
    /// <summary>
    /// Makes t the target of the GCHandle held in the 8-byte slot at __OBJ and returns __OBJ
    /// unchanged so the call can be chained. Unlike the Replace helpers, this never disposes the
    /// previous target; the handle just stops referring to it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static hn* SetNumberSerialItem(hn* __OBJ, NumberSerialItem t)
    {
        // The slot holds the handle's IntPtr form as a 64-bit integer. The explicit GCHandle
        // conversion below throws InvalidOperationException when that value is zero, so the slot
        // must be filled before any Get or Set helper touches it.
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    /// <summary>
    /// Builds the native side of an operation queue. It allocates an 8-byte middle block and runs
    /// HardwareOperationMiddle_ctor on it. It then writes the resulting pointer into the first 8
    /// bytes of pThis and attaches a new managed OperationQueue. It returns pThis so a native
    /// caller can use it like a constructor result.
    /// </summary>
    internal unsafe static RenbetixOperationQueue* OperationQueue_ctor(RenbetixOperationQueue* pThis)
    {
        // 8 bytes is exactly one 64-bit slot, the size every Get and Set helper reads from the
        // middle block.
        WelveVexOperationMiddle* ptr_object_queue = (WelveVexOperationMiddle*)@new(8ul);
        // flag marks that the try block got past building the middle block. It stays false only if
        // HardwareOperationMiddle_ctor throws, and then the finally block hands the memory back so
        // a failed construction does not leak it.
        bool flag = false;
        try
        {
            WelveVexOperationMiddle* object_Operation_;
            if (ptr_object_queue != null)
            {
                object_Operation_ = HardwareOperationMiddle_ctor(ptr_object_queue);
                flag = true;
            }
            else
            {
                // When @new returns null, no middle constructor runs and a null pointer is what
                // gets stored into pThis. flag is still set, so the finally block skips the
                // delete.
                object_Operation_ = default(WelveVexOperationMiddle*);
                flag = true;
            }
            *(long*)pThis = (long)object_Operation_;
        }
        finally
        {
            // Both branches set flag before leaving the try block, so the block is deleted only
            // when the middle constructor throws before flag is set.
            if (!flag)
            {
                @delete((void*)ptr_object_queue, 8ul);
            }
        }
        // The managed queue is attached only after the middle pointer has been written into pThis,
        // because ReplaceOperationQueue reaches the handle through that pointer. Any earlier
        // IDisposable target of the handle is disposed before the new queue is stored.
        OperationQueue t = new OperationQueue();
        ReplaceOperationQueue((msclr.gy*)(*(long*)pThis), t);
        return pThis;
    }

    internal unsafe static void OperationQueue_dtor(RenbetixOperationQueue* pThis)
    {
        WelveVexOperationMiddle* ptr_object_queue = (WelveVexOperationMiddle*)(*(long*)pThis);
        if (ptr_object_queue != null)
        {
            HardwareOperationMiddle_dtor(ptr_object_queue);
            @delete((void*)ptr_object_queue, 8ul);
        }
    }

    /// <summary>
    /// Every forwarding function works the same way. It reads the middle pointer from pThis on each
    /// call, resolves the handle's current OperationQueue and calls the member of the same name.
    /// Nothing is cached, so a queue swapped in through ReplaceOperationQueue is used by the next
    /// call. Exceptions from the managed call reach the caller unchanged.
    /// </summary>
    internal unsafe static void Perform(RenbetixOperationQueue* pThis)
    {
        GetOperationQueue((hb*)(*(long*)pThis)).Perform();
    }

    /// <summary>
    /// maximumSegmentLength is passed through without any range check on this side.
    /// </summary>
    internal unsafe static void AddBreakOperation(RenbetixOperationQueue* pThis, float maximumSegmentLength)
    {
        GetOperationQueue((hb*)(*(long*)pThis)).AddBreakOperation(maximumSegmentLength);
    }

    /// <summary>
    /// Writes the queue's MaximumSegmentationError property instead of adding an operation. The
    /// value is not checked here.
    /// </summary>
    internal unsafe static void SetMaxSegmentationError(RenbetixOperationQueue* pThis, float maxSegmentationError)
    {
        GetOperationQueue((hb*)(*(long*)pThis)).MaximumSegmentationError = maxSegmentationError;
    }

    /// <summary>
    /// _this has the same layout as pThis in the other wrappers: its first 8 bytes hold the middle
    /// block pointer.
    /// </summary>
    internal unsafe static void AddClosedShapeExtractorOperation(RenbetixOperationQueue* _this, float tolerance)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddClosedShapeExtractorOperation(tolerance);
    }

    internal unsafe static void AddDirectionalOptimizeOperation(RenbetixOperationQueue* _this, float tolerancePercentage, ScanDeviceEnums.SortDirectionType sortDirectionType)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddDirectionalOptimizeOperation(tolerancePercentage, sortDirectionType);
    }

    /// <summary>
    /// explodeComplexShapes is marshalled as UnmanagedType.U1, a one-byte bool, so a native caller
    /// passes a single 0 or 1 byte rather than a four-byte BOOL.
    /// </summary>
    internal unsafe static void AddDirectionalOptimizeOperation(RenbetixOperationQueue* _this, float tolerancePercentage, ScanDeviceEnums.SortDirectionType sortDirectionType, [MarshalAs(UnmanagedType.U1)] bool explodeComplexShapes)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddDirectionalOptimizeOperation(tolerancePercentage, sortDirectionType, explodeComplexShapes);
    }

    internal unsafe static void AddDitheringOperation(RenbetixOperationQueue* _this)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddDitheringOperation();
    }

    /// <summary>
    /// noOfColors goes through as given; the parameterless overload above leaves the colour count
    /// to the managed queue.
    /// </summary>
    internal unsafe static void AddDitheringOperation(RenbetixOperationQueue* _this, int noOfColors)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddDitheringOperation(noOfColors);
    }

    /// <summary>
    /// This maximumSegmentationError belongs to the explode operation only. It is separate from the
    /// queue-wide MaximumSegmentationError that SetMaxSegmentationError writes.
    /// </summary>
    internal unsafe static void AddExplodeOperation(RenbetixOperationQueue* _this, ScanDeviceEnums.ExplodeMode explodeMode, float maximumSegmentationError)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddExplodeOperation(explodeMode, maximumSegmentationError);
    }

    internal unsafe static void AddGrayScaleOperation(RenbetixOperationQueue* _this)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddGrayScaleOperation();
    }

    /// <summary>
    /// The ten arguments are forwarded in the same order. The overloads at 127 and 132 are the same
    /// call without baseX and baseY.
    /// </summary>
    internal unsafe static void AddHatchLineOperation(RenbetixOperationQueue* _this, float borderGap, ScanDeviceEnums.HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, float baseX, float baseY, ScanDeviceEnums.HatchLineStyle hatchStyle, [MarshalAs(UnmanagedType.U1)] bool withOffset, ScanDeviceEnums.HatchCornerStyle cornerStyle, ScanDeviceEnums.MarkingOrder markingOrder)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddHatchLineOperation(borderGap, borderGapDirection, lineGap, lineAngle, baseX, baseY, hatchStyle, withOffset, cornerStyle, markingOrder);
    }

    /// <summary>
    /// Same as the previous overload plus laser parameters. The 64-bit value at the start of the
    /// native parameters object goes to ConvertLaserParameters, and the LaserParameters it returns
    /// is appended as the last argument. laserParameters is dereferenced without a null check, so
    /// it must point at a constructed native object.
    /// </summary>
    internal unsafe static void AddHatchLineOperation(RenbetixOperationQueue* _this, float borderGap, ScanDeviceEnums.HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, float baseX, float baseY, ScanDeviceEnums.HatchLineStyle hatchStyle, [MarshalAs(UnmanagedType.U1)] bool withOffset, ScanDeviceEnums.HatchCornerStyle cornerStyle, ScanDeviceEnums.MarkingOrder markingOrder, RenbetixLaserParameters* laserParameters)
    {
        LaserParameters t = ConvertLaserParameters(*(long*)laserParameters);
        GetOperationQueue((hb*)(*(long*)_this)).AddHatchLineOperation(borderGap, borderGapDirection, lineGap, lineAngle, baseX, baseY, hatchStyle, withOffset, cornerStyle, markingOrder, t);
    }

    /// <summary>
    /// Overload without baseX and baseY; all other arguments keep the order of the full form.
    /// </summary>
    internal unsafe static void AddHatchLineOperation(RenbetixOperationQueue* _this, float borderGap, ScanDeviceEnums.HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, ScanDeviceEnums.HatchLineStyle hatchStyle, [MarshalAs(UnmanagedType.U1)] bool withOffset, ScanDeviceEnums.HatchCornerStyle cornerStyle, ScanDeviceEnums.MarkingOrder markingOrder)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddHatchLineOperation(borderGap, borderGapDirection, lineGap, lineAngle, hatchStyle, withOffset, cornerStyle, markingOrder);
    }

    /// <summary>
    /// Converts laserParameters the same way as the overload at 121 before forwarding.
    /// </summary>
    internal unsafe static void AddHatchLineOperation(RenbetixOperationQueue* _this, float borderGap, ScanDeviceEnums.HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, ScanDeviceEnums.HatchLineStyle hatchStyle, [MarshalAs(UnmanagedType.U1)] bool withOffset, ScanDeviceEnums.HatchCornerStyle cornerStyle, ScanDeviceEnums.MarkingOrder markingOrder, RenbetixLaserParameters* laserParameters)
    {
        LaserParameters t = ConvertLaserParameters(*(long*)laserParameters);
        GetOperationQueue((hb*)(*(long*)_this)).AddHatchLineOperation(borderGap, borderGapDirection, lineGap, lineAngle, hatchStyle, withOffset, cornerStyle, markingOrder, t);
    }

    internal unsafe static void AddHatchOffsetOperation(RenbetixOperationQueue* _this, float offsetGap, ScanDeviceEnums.HatchOffsetStyle style, ScanDeviceEnums.HatchCornerStyle cornerStyle, ScanDeviceEnums.MarkingOrder markingOrder)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddHatchOffsetOperation(offsetGap, style, cornerStyle, markingOrder);
    }

    /// <summary>
    /// Converts laserParameters the same way as the hatch line overloads, then forwards all five
    /// arguments plus the managed LaserParameters.
    /// </summary>
    internal unsafe static void AddHatchOffsetOperation(RenbetixOperationQueue* _this, float offsetGap, ScanDeviceEnums.HatchOffsetStyle style, ScanDeviceEnums.HatchCornerStyle cornerStyle, ScanDeviceEnums.MarkingOrder markingOrder, RenbetixLaserParameters* laserParameters)
    {
        LaserParameters t = ConvertLaserParameters(*(long*)laserParameters);
        GetOperationQueue((hb*)(*(long*)_this)).AddHatchOffsetOperation(offsetGap, style, cornerStyle, markingOrder, t);
    }

    /// <summary>
    /// Width and height are forwarded as ints with no check for zero or negative values here.
    /// </summary>
    internal unsafe static void AddImageResamplingOperation(RenbetixOperationQueue* _this, int pixelWidth, int pixelHeight)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddImageResamplingOperation(pixelWidth, pixelHeight);
    }

    internal unsafe static void AddImageResamplingOperation(RenbetixOperationQueue* _this, int pixelWidth, int pixelHeight, ScanDeviceEnums.PixelInterpolateMethod interpolationAlgorithm)
    {
    }

    /// <summary>
    /// The overload below takes only joiningTolerance and leaves the closing type to the managed
    /// queue.
    /// </summary>
    internal unsafe static void AddJoinOperation(RenbetixOperationQueue* _this, ScanDeviceEnums.ClosingType closingType, float joiningTolerance)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddJoinOperation(closingType, joiningTolerance);
    }

    internal unsafe static void AddJoinOperation(RenbetixOperationQueue* _this, float joiningTolerance)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddJoinOperation(joiningTolerance);
    }

    internal unsafe static void AddKeystoneCorrectionOperation(RenbetixOperationQueue* _this, float horizontalRatioPercentage, float verticalRatioPercentage)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddKeystoneCorrectionOperation(horizontalRatioPercentage, verticalRatioPercentage);
    }

    /// <summary>
    /// The move overloads differ only in argument count and whether a ReferencePositionType is
    /// given. C# overload resolution on the managed queue picks the matching AddMoveOperation.
    /// </summary>
    internal unsafe static void AddMoveOperation(RenbetixOperationQueue* _this, float dx, float dy)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddMoveOperation(dx, dy);
    }

    internal unsafe static void AddMoveOperation(RenbetixOperationQueue* _this, float dx, float dy, float dz)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddMoveOperation(dx, dy, dz);
    }

    internal unsafe static void AddMoveOperation(RenbetixOperationQueue* _this, float locationX, float locationY, float locationZ, ScanDeviceEnums.ReferencePositionType referencePositionType)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddMoveOperation(locationX, locationY, locationZ, referencePositionType);
    }

    internal unsafe static void AddMoveOperation(RenbetixOperationQueue* _this, float locationX, float locationY, ScanDeviceEnums.ReferencePositionType referencePositionType)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddMoveOperation(locationX, locationY, referencePositionType);
    }

    internal unsafe static void AddPathOptimizeOperation(RenbetixOperationQueue* _this)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddPathOptimizeOperation();
    }

    internal unsafe static void AddPathOptimizeOperation(RenbetixOperationQueue* _this, [MarshalAs(UnmanagedType.U1)] bool explodeComplexShapes)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddPathOptimizeOperation(explodeComplexShapes);
    }

    /// <summary>
    /// The fullest path optimize form forwards the shape explosion flag, tolerance, sort direction
    /// and start location in the order given.
    /// </summary>
    internal unsafe static void AddPathOptimizeOperation(RenbetixOperationQueue* _this, [MarshalAs(UnmanagedType.U1)] bool explodeComplexShapes, float tolerancePercentage, ScanDeviceEnums.SortDirectionType sortDirectionType, ScanDeviceEnums.ReferencePositionType startLocationType)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddPathOptimizeOperation(explodeComplexShapes, tolerancePercentage, sortDirectionType, startLocationType);
    }

    internal unsafe static void AddPathOptimizeOperation(RenbetixOperationQueue* _this, [MarshalAs(UnmanagedType.U1)] bool explodeComplexShapes, ScanDeviceEnums.ReferencePositionType startLocationType)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddPathOptimizeOperation(explodeComplexShapes, startLocationType);
    }

    /// <summary>
    /// The single-argument form leaves the reference position to the managed queue; the overload
    /// below passes one explicitly.
    /// </summary>
    internal unsafe static void AddRotateOperation(RenbetixOperationQueue* _this, float angle)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddRotateOperation(angle);
    }

    internal unsafe static void AddRotateOperation(RenbetixOperationQueue* _this, float angle, ScanDeviceEnums.ReferencePositionType referencePositionType)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddRotateOperation(angle, referencePositionType);
    }

    /// <summary>
    /// Scale factors go through as given; a factor of 1 on both axes still adds an operation.
    /// </summary>
    internal unsafe static void AddScaleOperation(RenbetixOperationQueue* pThis, float scaleX, float scaleY)
    {
        GetOperationQueue((hb*)(*(long*)pThis)).AddScaleOperation(scaleX, scaleY);
    }

    internal unsafe static void AddScaleOperation(RenbetixOperationQueue* pThis, float scaleX, float scaleY, ScanDeviceEnums.ReferencePositionType referencePositionType)
    {
        GetOperationQueue((hb*)(*(long*)pThis)).AddScaleOperation(scaleX, scaleY, referencePositionType);
    }

    internal unsafe static void AddSimplifyPolylineOperation(RenbetixOperationQueue* _this, float simplifyTolerance)
    {
        GetOperationQueue((hb*)(*(long*)_this)).AddSimplifyPolylineOperation(simplifyTolerance);
    }

    /// <summary>
    /// new string(char*) copies UTF-16 characters up to the first null character. filePath must
    /// therefore be null-terminated, and the native buffer can be released once the call returns.
    /// </summary>
    internal unsafe static void SetInput(RenbetixOperationQueue* pThis, char* filePath)
    {
        string filePath_str = new string(filePath);
        GetOperationQueue((hb*)(*(long*)pThis)).SetInput(filePath_str);
    }

    internal unsafe static void SetInput(RenbetixOperationQueue* pThis, char* filePath, ScanDeviceEnums.DistanceUnit unit)
    {
        string filePath_str = new string(filePath);
        GetOperationQueue((hb*)(*(long*)pThis)).SetInput(filePath_str, unit);
    }

    /// <summary>
    /// Combines the string copy with the laser parameter conversion used by the hatch overloads.
    /// Both pointers are dereferenced without null checks.
    /// </summary>
    internal unsafe static void SetInput(RenbetixOperationQueue* pThis, char* filePath, RenbetixLaserParameters* laserParameters)
    {
        string filePath_str = new string(filePath);
        LaserParameters laserParameters2 = ConvertLaserParameters(*(long*)laserParameters);
        GetOperationQueue((hb*)(*(long*)pThis)).SetInput(filePath_str, laserParameters2);
    }

    /// <summary>
    /// The native tool mapping is turned into a managed LaserToolMapping from the 64-bit value at
    /// its start, then passed with the path.
    /// </summary>
    internal unsafe static void SetInput(RenbetixOperationQueue* pThis, char* filePath, RenbetixLaserToolMapping* laserToolMapping)
    {
        string filePath_str = new string(filePath);
        LaserToolMapping laserToolMapping2 = ConvertLaserToolMapping(*(long*)laserToolMapping);
        GetOperationQueue((hb*)(*(long*)pThis)).SetInput(filePath_str, laserToolMapping2);
    }

    /// <summary>
    /// Returns the handle's target cast to RasterImageShape. A null target comes back as null, and
    /// a target of another type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static RasterImageShape GetRasterImageShape(hs* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (RasterImageShape)_object_gchnd.Target;
    }

    [SecuritySafeCritical]
    internal unsafe static PolylineShape GetPolylineShape(ht* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (PolylineShape)_object_gchnd.Target;
    }

    /// <summary>
    /// Replacement rule shared by every Replace helper. If the handle already refers to _new_ptr
    /// nothing happens, so passing the stored object again neither disposes it nor rewrites the
    /// handle. Otherwise an old IDisposable target is disposed first and the handle is then pointed
    /// at _new_ptr. Example: with queue A stored, Replace(B) disposes A and stores B; a second
    /// Replace(B) does nothing; Replace(null) disposes B and leaves the handle empty.
    /// </summary>
    internal unsafe static void ReplaceOperationQueue(msclr.gy* __OBJ, OperationQueue _new_ptr)
    {
        if (GetOperationQueue((hb*)__OBJ) != _new_ptr)
        {
            if (GetOperationQueue((hb*)__OBJ) != null)
            {
                // The as-cast gives null for a type that is not IDisposable; such an old target is
                // simply dropped from the handle.
                IDisposable idisp = GetOperationQueue((hb*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetOperationQueue((hb*)__OBJ, _new_ptr);
        }
    }

    /// <summary>
    /// Plain overwrite of the handle target with no disposal. ReplaceOperationQueue calls this only
    /// after it has disposed the old queue.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static hb* SetOperationQueue(hb* __OBJ, OperationQueue t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    [SecuritySafeCritical]
    internal unsafe static PdfBarcodeShape GetPdfBarcodeShape(hv* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (PdfBarcodeShape)_object_gchnd.Target;
    }

    /// <summary>
    /// Same replacement rule as ReplaceOperationQueue, applied to a handle holding a
    /// PdfBarcodeShape.
    /// </summary>
    internal unsafe static void ReplacePdfBarcodeShape(msclr.hu* __OBJ, PdfBarcodeShape _new_ptr)
    {
        if (GetPdfBarcodeShape((hv*)__OBJ) != _new_ptr)
        {
            if (GetPdfBarcodeShape((hv*)__OBJ) != null)
            {
                IDisposable idisp = GetPdfBarcodeShape((hv*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetPdfBarcodeShape((hv*)__OBJ, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hv* SetPdfBarcodeShape(hv* __OBJ, PdfBarcodeShape t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    /// <summary>
    /// GetPixelModulationBaseMiddle resolves the middle block for the native object. When it
    /// returns null, the getter yields 0f instead of throwing. For example, reading LeadIn on a
    /// native object without a middle block returns 0.
    /// </summary>
    internal unsafe static float PixelModulationBase_get_LeadIn(RenbetixPixelModulationBase* _this)
    {
        RenbetixPixelModulationBaseMiddle* pPixelModulationBaseMiddle = GetPixelModulationBaseMiddle(_this);
        float num = 0f;
        float result;
        if (pPixelModulationBaseMiddle != null)
        {
            result = GetPixelModulationBase((gg*)pPixelModulationBaseMiddle).LeadIn;
        }
        else
        {
            result = num;
        }
        return result;
    }

    /// <summary>
    /// Mirrors the LeadIn getter for LeadOut, with the same 0f fallback when no middle block is
    /// found.
    /// </summary>
    internal unsafe static float PixelModulationBase_get_LeadOut(RenbetixPixelModulationBase* geometry)
    {
        RenbetixPixelModulationBaseMiddle* pPixelModulationBaseMiddle = GetPixelModulationBaseMiddle(geometry);
        float num = 0f;
        float result;
        if (pPixelModulationBaseMiddle != null)
        {
            result = GetPixelModulationBase((gg*)pPixelModulationBaseMiddle).LeadOut;
        }
        else
        {
            result = num;
        }
        return result;
    }

    /// <summary>
    /// When no middle block is found the setter does nothing, so the value is dropped without any
    /// error reaching the caller.
    /// </summary>
    internal unsafe static void PixelModulationBase_set_LeadIn(RenbetixPixelModulationBase* _this, float leadIn)
    {
        RenbetixPixelModulationBaseMiddle* pPixelModulationBaseMiddle = GetPixelModulationBaseMiddle(_this);
        if (pPixelModulationBaseMiddle != null)
        {
            GetPixelModulationBase((gg*)pPixelModulationBaseMiddle).LeadIn = leadIn;
        }
    }

    internal unsafe static void PixelModulationBase_set_LeadOut(RenbetixPixelModulationBase* _this, float leadOut)
    {
        RenbetixPixelModulationBaseMiddle* pPixelModulationBaseMiddle = GetPixelModulationBaseMiddle(_this);
        if (pPixelModulationBaseMiddle != null)
        {
            GetPixelModulationBase((gg*)pPixelModulationBaseMiddle).LeadOut = leadOut;
        }
    }

    /// <summary>
    /// Same replacement rule as ReplaceOperationQueue, for a PointAndShootDrillShapePattern handle.
    /// </summary>
    internal unsafe static void ReplacePointAndShootDrillShapePattern(msclr.dc* __OBJ, PointAndShootDrillShapePattern _new_ptr)
    {
        if (GetPointAndShootDrillShapePattern((dh*)__OBJ) != _new_ptr)
        {
            if (GetPointAndShootDrillShapePattern((dh*)__OBJ) != null)
            {
                IDisposable idisp = GetPointAndShootDrillShapePattern((dh*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetPointAndShootDrillShapePattern((dh*)__OBJ, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static dh* SetPointAndShootDrillShapePattern(dh* __OBJ, PointAndShootDrillShapePattern t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    /// <summary>
    /// Same replacement rule, for a PolylineShape handle; GetPolylineShape above does the reads.
    /// </summary>
    internal unsafe static void ReplacePolylineShape(msclr.hr* __OBJ, PolylineShape _new_ptr)
    {
        if (GetPolylineShape((ht*)__OBJ) != _new_ptr)
        {
            if (GetPolylineShape((ht*)__OBJ) != null)
            {
                IDisposable idisp = GetPolylineShape((ht*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetPolylineShape((ht*)__OBJ, _new_ptr);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ht* SetPolylineShape(ht* __OBJ, PolylineShape t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    [SecuritySafeCritical]
    internal unsafe static PowerPixelModulation GetPowerPixelModulation(hx* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (PowerPixelModulation)_object_gchnd.Target;
    }

    /// <summary>
    /// Same replacement rule, for a PowerPixelModulation handle.
    /// </summary>
    internal unsafe static void ReplacePowerPixelModulation(msclr.hw* __OBJ, PowerPixelModulation _new_ptr)
    {
        if (GetPowerPixelModulation((hx*)__OBJ) != _new_ptr)
        {
            if (GetPowerPixelModulation((hx*)__OBJ) != null)
            {
                IDisposable idisp = GetPowerPixelModulation((hx*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetPowerPixelModulation((hx*)__OBJ, _new_ptr);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static hx* SetPowerPixelModulation(hx* __OBJ, PowerPixelModulation t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    /// <summary>
    /// Same construction sequence as OperationQueue_ctor: allocate the 8-byte middle block, build
    /// it, store its pointer in pThis, then attach a new managed PreviewInfo through
    /// ReplacePreviewInfo.
    /// </summary>
    internal unsafe static RenbetixPreviewInfo* PreviewInfo_ctor(RenbetixPreviewInfo* pThis)
    {
        RenbetixPreviewInfoMiddle* ptr_object_previewInfo = (RenbetixPreviewInfoMiddle*)@new(8ul);
        bool flag = false;
        try
        {
            RenbetixPreviewInfoMiddle* object_PreviewInfo_;
            if (ptr_object_previewInfo != null)
            {
                object_PreviewInfo_ = PreviewInfoMiddle_ctor(ptr_object_previewInfo);
                flag = true;
            }
            else
            {
                object_PreviewInfo_ = default(RenbetixPreviewInfoMiddle*);
                flag = true;
            }
            *(long*)pThis = (long)object_PreviewInfo_;
        }
        finally
        {
            if (!flag)
            {
                @delete((void*)ptr_object_previewInfo, 8ul);
            }
        }
        PreviewInfo t = new PreviewInfo();
        ReplacePreviewInfo((msclr.hy*)(*(long*)pThis), t);
        return pThis;
    }

    /// <summary>
    /// Runs PreviewInfoMiddle_dtor and releases the 8-byte block; a null middle pointer makes this
    /// do nothing.
    /// </summary>
    internal unsafe static void PreviewInfo_dtor(RenbetixPreviewInfo* pThis)
    {
        RenbetixPreviewInfoMiddle* ptr_object_previewInfo = (RenbetixPreviewInfoMiddle*)(*(long*)pThis);
        if (ptr_object_previewInfo != null)
        {
            PreviewInfoMiddle_dtor(ptr_object_previewInfo);
            @delete((void*)ptr_object_previewInfo, 8ul);
        }
    }

    /// <summary>
    /// The bool is marshalled as one byte (U1). The setter resolves the PreviewInfo on every call,
    /// like the queue wrappers do.
    /// </summary>
    internal unsafe static void PreviewInfo_Enabled_set(RenbetixPreviewInfo* pThis, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
        GetPreviewInfo((hz*)(*(long*)pThis)).Enabled = enable;
    }

    internal unsafe static void PreviewInfo_UseSpeedOverride_set(RenbetixPreviewInfo* pThis, [MarshalAs(UnmanagedType.U1)] bool useSpeedOverrides)
    {
        GetPreviewInfo((hz*)(*(long*)pThis)).UseSpeedOverride = useSpeedOverrides;
    }

    /// <summary>
    /// Speed is forwarded without range checks; whether it is used depends on the UseSpeedOverride
    /// flag set through the wrapper above.
    /// </summary>
    internal unsafe static void PreviewInfo_Speed_set(RenbetixPreviewInfo* pThis, float speed)
    {
        GetPreviewInfo((hz*)(*(long*)pThis)).Speed = speed;
    }

    [SecuritySafeCritical]
    internal unsafe static PreviewInfo GetPreviewInfo(hz* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (PreviewInfo)_object_gchnd.Target;
    }

    /// <summary>
    /// Same replacement rule, for the PreviewInfo handle that PreviewInfo_ctor fills.
    /// </summary>
    internal unsafe static void ReplacePreviewInfo(msclr.hy* __OBJ, PreviewInfo _new_ptr)
    {
        if (GetPreviewInfo((hz*)__OBJ) != _new_ptr)
        {
            if (GetPreviewInfo((hz*)__OBJ) != null)
            {
                IDisposable idisp = GetPreviewInfo((hz*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetPreviewInfo((hz*)__OBJ, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hz* SetPreviewInfo(hz* __OBJ, PreviewInfo t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    [SecuritySafeCritical]
    internal unsafe static PulseWidthPixelModulation GetPulseWidthPixelModulation(ib* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (PulseWidthPixelModulation)_object_gchnd.Target;
    }

    /// <summary>
    /// Same replacement rule, for a PulseWidthPixelModulation handle.
    /// </summary>
    internal unsafe static void ReplacePulseWidthPixelModulation(msclr.ia* __OBJ, PulseWidthPixelModulation _new_ptr)
    {
        if (GetPulseWidthPixelModulation((ib*)__OBJ) != _new_ptr)
        {
            if (GetPulseWidthPixelModulation((ib*)__OBJ) != null)
            {
                IDisposable idisp = GetPulseWidthPixelModulation((ib*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetPulseWidthPixelModulation((ib*)__OBJ, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ib* SetPulseWidthPixelModulation(ib* __OBJ, PulseWidthPixelModulation t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    [SecuritySafeCritical]
    internal unsafe static QRCodeBarcodeShape GetQRCodeBarcodeShape(ie* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (QRCodeBarcodeShape)_object_gchnd.Target;
    }

    /// <summary>
    /// Same replacement rule, for a QRCodeBarcodeShape handle.
    /// </summary>
    internal unsafe static void ReplaceQRCodeBarcodeShape(msclr.ic* __OBJ, QRCodeBarcodeShape _new_ptr)
    {
        if (GetQRCodeBarcodeShape((ie*)__OBJ) != _new_ptr)
        {
            if (GetQRCodeBarcodeShape((ie*)__OBJ) != null)
            {
                IDisposable idisp = GetQRCodeBarcodeShape((ie*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetQRCodeBarcodeShape((ie*)__OBJ, _new_ptr);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ie* SetQRCodeBarcodeShape(ie* __OBJ, QRCodeBarcodeShape t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    [SecuritySafeCritical]
    internal unsafe static SkippingColorRange GetSkippingColorRange(ii* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (SkippingColorRange)_object_gchnd.Target;
    }

    /// <summary>
    /// Frees the GCHandle, which drops its reference to the SkippingColorRange without calling
    /// Dispose, and then zeroes the slot. Because of the zeroing, a later Get or Set on this slot,
    /// or a second Clear, throws InvalidOperationException from the zero-handle conversion instead
    /// of touching a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void ClearSkippingColorRange(ii* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Free();
        *(long*)__OBJ = 0L;
    }

    /// <summary>
    /// Used by every RasterParameters getter below. There is no null fallback here, so the slot
    /// must hold a live handle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static RasterParameters GetRasterParameters(ij* __OBJ)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        return (RasterParameters)_object_gchnd.Target;
    }

    /// <summary>
    /// Same replacement rule, for a RasterImageShape handle.
    /// </summary>
    internal unsafe static void ReplaceRasterImageShape(msclr.hq* __OBJ, RasterImageShape _new_ptr)
    {
        if (GetRasterImageShape((hs*)__OBJ) != _new_ptr)
        {
            if (GetRasterImageShape((hs*)__OBJ) != null)
            {
                IDisposable idisp = GetRasterImageShape((hs*)__OBJ) as IDisposable;
                if (idisp != null)
                {
                    idisp.Dispose();
                }
            }
            SetRasterImageShape((hs*)__OBJ, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hs* SetRasterImageShape(hs* __OBJ, RasterImageShape t)
    {
        IntPtr _object_ptr = new IntPtr(*(long*)__OBJ);
        GCHandle _object_gchnd = (GCHandle)_object_ptr;
        _object_gchnd.Target = t;
        return __OBJ;
    }

    /// <summary>
    /// Same construction sequence as OperationQueue_ctor. The only difference is that
    /// ReplaceRasterParameters receives the stored middle pointer as a raw 64-bit value rather than
    /// a typed pointer.
    /// </summary>
    internal unsafe static RenbetixRasterParameters* RasterParameters_ctor(RenbetixRasterParameters* pThis)
    {
        RenbetixRasterParametersMiddle* ptr_object_rasterParameters = (RenbetixRasterParametersMiddle*)@new(8ul);
        bool flag = false;
        try
        {
            RenbetixRasterParametersMiddle* object_RasterParameters_;
            if (ptr_object_rasterParameters != null)
            {
                object_RasterParameters_ = RasterParametersMiddle_ctor(ptr_object_rasterParameters);
                flag = true;
            }
            else
            {
                object_RasterParameters_ = default(RenbetixRasterParametersMiddle*);
                flag = true;
            }
            *(long*)pThis = (long)object_RasterParameters_;
        }
        finally
        {
            if (!flag)
            {
                @delete((void*)ptr_object_rasterParameters, 8ul);
            }
        }
        RasterParameters raster = new RasterParameters();
        ReplaceRasterParameters(*(long*)pThis, raster);
        return pThis;
    }

    /// <summary>
    /// Runs RasterParametersMiddle_dtor and releases the 8-byte block; a null middle pointer makes
    /// this do nothing.
    /// </summary>
    internal unsafe static void RasterParameters_dtor(RenbetixRasterParameters* pThis)
    {
        RenbetixRasterParametersMiddle* ptr_object_rasterParameters = (RenbetixRasterParametersMiddle*)(*(long*)pThis);
        if (ptr_object_rasterParameters != null)
        {
            RasterParametersMiddle_dtor(ptr_object_rasterParameters);
            @delete((void*)ptr_object_rasterParameters, 8ul);
        }
    }

    /// <summary>
    /// DpiX maps to the managed DpiHorizontal and DpiY to DpiVertical. Unlike the pixel modulation
    /// getters there is no null check, so this must follow RasterParameters_ctor.
    /// </summary>
    internal unsafe static float RasterParameters_DpiX_get(RenbetixRasterParameters* _this)
    {
        return GetRasterParameters((ij*)(*(long*)_this)).DpiHorizontal;
    }

    internal unsafe static float RasterParameters_DpiY_get(RenbetixRasterParameters* _this)
    {
        return GetRasterParameters((ij*)(*(long*)_this)).DpiVertical;
    }

    /// <summary>
    /// Returns the managed enum value unchanged; native code sees the same underlying integer.
    /// </summary>
    internal unsafe static ScanDeviceEnums.RasterScanningDirection RasterParameters_RasterScanningDirection_get(RenbetixRasterParameters* _this)
    {
        return GetRasterParameters((ij*)(*(long*)_this)).RasterScanningDirection;
    }

    internal unsafe static ScanDeviceEnums.PixelScanningDirection RasterParameters_PixelScanningDirection_get(RenbetixRasterParameters* _this)
    {
        return GetRasterParameters((ij*)(*(long*)_this)).PixelScanningDirection;
    }

    /// <summary>
    /// LeadPixelsColor is returned as the int the managed object holds, with no conversion.
    /// </summary>
    internal unsafe static int RasterParameters_LeadPixelsColor_get(RenbetixRasterParameters* _this)
    {
        return GetRasterParameters((ij*)(*(long*)_this)).LeadPixelsColor;
    }

    /// <summary>
    /// Last of the read-only raster getters; it resolves the handle the same way as the DPI
    /// getters.
    /// </summary>
    internal unsafe static float RasterParameters_LaserOffDelay_get(RenbetixRasterParameters* _this)
    {
        return GetRasterParameters((ij*)(*(long*)_this)).LaserOffDelay;
    }
}

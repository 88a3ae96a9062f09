using System;
using System.Runtime.InteropServices;
using RenbetixSMAPICpp;

/// <summary>
/// Extension method implementations for the native vector image and shape wrappers.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Adds a dashed line to the vector image.
    /// </summary>
    internal static unsafe void AddDashLine(RenbetixSMAPICpp.RenbetixVectorImage* e, float startX, float startY, float startZ, float endX, float endY, float endZ, float dashLength, float spaceLength)
    {
        // Sets up a continuous cut-move sequence replicating a dashed line.
        // StartX, StartY - coordinates of the between-dotted line start point
        // EndX, EndY - coordinates of the between-dotted line end point
        // Dash length - a length of a dot in the dotted line
        // Space length - a length of a gap between the dots in the dotted line (distance between the neigbour dots)
        ((WelveVex.ScanDevice.VectorBase)Module1.GetVectorImage(*(long*)e)).AddDashLine(startX, startY, startZ, endX, endY, endZ, dashLength, spaceLength);
    }
    /// <summary>
    /// Adds a dashed line shape to the vector image.
    /// </summary>
    internal static unsafe void AddDashLineShape(RenbetixSMAPICpp.RenbetixVectorImage* e, float startX, float startY, float startZ, float endX, float endY, float endZ, float dashLength, float spaceLength)
    {
        // Adds a shape representing a cut move sequence replicating a dashed line.
        // StartX, StartY - coordinates of the between-dotted line start point
        // EndX, EndY - coordinates of the between-dotted line end point
        // Dash length - a length of a dot in the dotted line
        // Space length - a length of a gap between the dots in the dotted line (distance between the neigbour dots)
        ((WelveVex.ScanDevice.VectorBase)Module1.GetVectorImage(*(long*)e)).AddDashLineShape(startX, startY, startZ, endX, endY, endZ, dashLength, spaceLength);
    }
    /// <summary>
    /// Applies the given laser parameters to the vector image.
    /// </summary>
    internal static unsafe void SetLaserProperties(RenbetixSMAPICpp.RenbetixVectorImage* e, RenbetixSMAPICpp.RenbetixLaserParameters* laserParameters)
    {
        // The managed parameters object is resolved from the native one before the image handle is
        // read.
        WelveVex.ScanDevice.Base.LaserParameters t_8latent = Module1.cwn(*(long*)laserParameters);

        Module1.GetVectorImage(*(long*)e).SetLaserProperties(t_8latent);
    }
    /// <summary>
    /// Applies the laser parameters stored in the given file to the vector image.
    /// </summary>
    internal static unsafe void SetLaserProperties(RenbetixSMAPICpp.RenbetixVectorImage* e, char* fileName)
    {
        // Copies characters up to the first null character, so the name must be null-terminated. A
        // null pointer gives an empty string.
        string t_8latent_2 = new string(fileName);

        // Uses the overload that takes a file name, not a parameters object.
        Module1.GetVectorImage(*(long*)e).SetLaserProperties(t_8latent_2);
    }
    /// <summary>
    /// Adds an arc to the vector image.
    /// </summary>
    internal static unsafe void AddArc(RenbetixSMAPICpp.RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float radius, float startAngle, float numberOfTurns, [MarshalAs(UnmanagedType.U1)] bool isClockwise)
    {
        // Adds an arc shape to the image
        // centerX - Center of the arc along X axis.
        // centerY - Center of the arc along Y axis.
        // centerZ - Center of the arc along Z axis.
        // radius - Radius of the arc.
        // startAngle - Start angle of the arc relative to the positive x axis.
        // numberOfTurns - Number of turns of the arc. This value can be fractional.
        // isClockwise - Direction of the arc. true for clockwise arcs and false for counter - clockwise arcs.
        ((WelveVex.ScanDevice.VectorBase)Module1.GetVectorImage(*(long*)e)).AddArc(centerX, centerY, centerZ, radius, startAngle, numberOfTurns, isClockwise);
    }
    /// <summary>
    /// Adds an elliptical arc to the vector image.
    /// </summary>
    internal static unsafe void AddEllipticalArc(RenbetixSMAPICpp.RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle, float maxSegmentationError, ScanDeviceEnums.CutterCompensationDirection cutterCompensationDirection, float cutterCompensationWidth, ScanDeviceEnums.CutterCompensationExtensionStyle extensionStyle)
    {
        // Represents a elliptical arc shape in a vector image. 
        // centerX - Center of the ellipse along X axis.
        // centerY - Center of the ellipse along Y axis.
        // centerZ - Center of the ellipse along Z axis.
        // majorAxisLength - Length of the major axis.
        // majorAxisAngle - Angle of the major axis. This is the angle between the major axis and the positive x axis measured in the counter clockwise direction.

        // WARNING: Sweep angle shall be in the range between -360 and 360.
        // WARNING: RatioMinorMajor shall be in the range between 0 and 1 (0.05 to 1 is recommended).
        // sweepAngle - Sweep angle of the arc measured from the starting point. Positive values indicate a counter - clockwise arc. Negative values indicate a clockwise arc.
        // maxSegmentationError - Maximum error allowed between the actual arc and the approximated line segments.
        // cutterCompensationDirection - Specifies where the beam is with respect to the nominal line (Left, Right, On).
        // cutterCompensationWidth - A distance between top and bottom edges of the cut.
        // extensionStyle - Specifies how the elliptical arc shape extensions will be drawn.
        ((WelveVex.ScanDevice.VectorBase)Module1.GetVectorImage(*(long*)e)).AddEllipticalArc(centerX, centerY, centerZ, majorAxisLength, majorAxisAngle, ratioMinorMajor, startAngle, sweepAngle, maxSegmentationError, cutterCompensationDirection, cutterCompensationWidth, extensionStyle);
    }
    /// <summary>
    /// Returns the managed wait-for-IO shape held by the native handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.WaitForIOShape GetWaitForIOShape(kj* e)
    {
        // The first 8 bytes of the native object hold a GCHandle value. FromIntPtr throws
        // InvalidOperationException when that value is zero.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        // A null target comes back as null. A target of another type throws InvalidCastException.
        return (WelveVex.ScanDevice.WaitForIOShape)handle.Target;
    }
    /// <summary>
    /// Returns the managed write-port shape held by the native handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.WritePortShape GetWritePortShape(kk* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.WritePortShape)handle.Target;
    }

    /// <summary>
    /// Replaces the managed wait-for-IO shape held by the native handle, disposing the previous one.
    /// </summary>
    internal static unsafe void SetWaitForIOShape(msclr.kh* e, WelveVex.ScanDevice.WaitForIOShape _new_ptr)
    {
        // Compares references only, so a shape reassigned to itself is not disposed while still
        // stored. Casting to object avoids any equality operator the shape type might define.
        if ((object)Module1.GetWaitForIOShape((kj*)e) != (object)_new_ptr)
        {
            if ((object)Module1.GetWaitForIOShape((kj*)e) != null)
            {
                IDisposable disposable = (object)Module1.GetWaitForIOShape((kj*)e) as IDisposable;
                if (disposable != null)
                {
                    // The old shape is disposed before the new one is stored. If Dispose throws,
                    // the assignment below never runs and the handle keeps the disposed shape.
                    disposable.Dispose();
                }
            }

            // The new value may be null; later reads then return null and a later set skips the
            // dispose step.
            Module1.AssignWaitForIOShape((kj*)e, _new_ptr);
        }
    }

	/// <summary>
	/// Stores the managed wait-for-IO shape in the native handle.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
    internal static unsafe kj* AssignWaitForIOShape(kj* e, WelveVex.ScanDevice.WaitForIOShape t)
    {
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
		// Only the target of the existing handle changes. The handle value stored in native memory
		// stays the same, so nothing on the native side needs updating.
		handle.Target = t;
		// Returns the same pointer it was given so calls can be chained.
		return e;
	}

    /// <summary>
    /// Replaces the managed write-port shape held by the native handle, disposing the previous one.
    /// </summary>
    internal static unsafe void SetWritePortShape(msclr.ki* e, WelveVex.ScanDevice.WritePortShape _new_ptr)
    {
        // Reference comparison; storing the current shape again does nothing, so it is never
        // disposed while still in use.
        if ((object)Module1.GetWritePortShape((kk*)e) != (object)_new_ptr)
        {
            if ((object)Module1.GetWritePortShape((kk*)e) != null)
            {
                IDisposable disposable = (object)Module1.GetWritePortShape((kk*)e) as IDisposable;
                if (disposable != null)
                {
                    // If Dispose throws, the new shape is not stored and the handle still holds
                    // the disposed one.
                    disposable.Dispose();
                }
            }

            // A null shape may be stored; the next set then only assigns.
            Module1.AssignWritePortShape((kk*)e, _new_ptr);
        }
    }

    /// <summary>
    /// Stores the managed write-port shape in the native handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe kk* AssignWritePortShape(kk* e, WelveVex.ScanDevice.WritePortShape t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        // Replaces the object in the same handle slot without freeing or reallocating the handle.
        handle.Target = t;
        return e;
    }
    /// <summary>
    /// Returns the managed dash line shape held by the native handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe WelveVex.ScanDevice.DashLineShape GetDashLineShape(km* e)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        return (WelveVex.ScanDevice.DashLineShape)handle.Target;
    }

    /// <summary>
    /// Replaces the managed dash line shape held by the native handle, disposing the previous one.
    /// </summary>
    internal static unsafe void SetDashLineShape(msclr.kl* e, WelveVex.ScanDevice.DashLineShape _new_ptr)
    {
        // Same-instance assignment is skipped so the stored shape is not disposed.
        if ((object)Module1.GetDashLineShape((km*)e) != (object)_new_ptr)
        {
            if ((object)Module1.GetDashLineShape((km*)e) != null)
            {
                IDisposable disposable = (object)Module1.GetDashLineShape((km*)e) as IDisposable;
                if (disposable != null)
                {
                    // Dispose runs before the new shape is stored; an exception here leaves the
                    // old shape in the handle.
                    disposable.Dispose();
                }
            }

            // Null is accepted and stored as the handle target.
            Module1.AssignDashLineShape((km*)e, _new_ptr);
        }
    }

    /// <summary>
    /// Stores the managed dash line shape in the native handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe km* AssignDashLineShape(km* e, WelveVex.ScanDevice.DashLineShape t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)e));
        // The handle itself is reused; only its target changes.
        handle.Target = t;
        return e;
    }
}

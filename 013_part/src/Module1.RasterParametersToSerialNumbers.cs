/*
 * Connects native wrapper structs to managed scan-device objects. Each wrapper handled here keeps
 * a pointer to an 8-byte native middle block in its first field, and that block's first 8 bytes
 * hold a GCHandle whose Target is the managed object. Get methods turn that stored value back into
 * a GCHandle and cast its Target. Assign methods retarget the same handle. Replace methods dispose
 * a differing old Target before assigning. Construct methods allocate the middle and store it in
 * the wrapper, and most of them then attach a new managed object through Replace.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WelveVex.Extension.SMAPI.SurfaceMarking;
using WelveVex.ScanDevice.Base;
using RenbetixSMAPICpp;

internal partial class Module1
{
	/// <summary>
	/// Parses the parameters from fileName, read as a null-terminated sbyte string, before any
	/// native memory is taken, so a parse failure throws with nothing to free.
	/// </summary>
	internal unsafe static RenbetixRasterParameters* CreateRasterParametersFromFile(sbyte* fileName)
	{
		RenbetixRasterParameters* result;
		var result2 = RasterParameters.CreateRasterParameters(new string(fileName));
		// Eight bytes is the wrapper size, and the same count must be passed to delete in the
		// finally block below.
		var ptr = (RenbetixRasterParameters*)@new(8uL);
		// The flag becomes true on both branches once ejk returns, so the finally block frees ptr
		// only when ejk throws. A null allocation is passed on as a null result.
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result = ejk(ptr);
				flag = true;
			}
			else
			{
				result = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		// The wrapper starts without the loaded parameters. ReplaceRasterParameters installs them into the handle held
		// in the wrapper's first field.
		ReplaceRasterParameters(*(msclr.ih**)result, result2);
		return result;
	}

	/// <summary>
	/// Same as CreateRasterParametersFromFile, but the parameters are parsed from a JSON string instead of a file.
	/// </summary>
	internal unsafe static RenbetixRasterParameters* CreateRasterParametersFromJson(sbyte* jsonString)
	{
		RenbetixRasterParameters* result;
		// Parsing comes first here too, so malformed JSON throws before the 8 bytes are allocated
		// and nothing leaks.
		var result2 = RasterParameters.CreateRasterParametersFromJsonString(new string(jsonString));
		var ptr = (RenbetixRasterParameters*)@new(8uL);
		bool flag = false;
		try
		{
			if (ptr != null)
			{
				result = ejk(ptr);
				flag = true;
			}
			else
			{
				result = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		// Stores the parsed object in the new wrapper's handle. ReplaceRasterParameters disposes
		// whatever the handle held before, but only if it is a different object and IDisposable.
		ReplaceRasterParameters(*(msclr.ih**)result, result2);
		return result;
	}

	/// <summary>
	/// Each raster setter below reaches the managed parameters through ejh on the wrapper's first
	/// field and writes one property. No value is range-checked at this layer.
	/// </summary>
	internal unsafe static void SetDistanceUnit(RenbetixRasterParameters* e, ScanDeviceEnums.DistanceUnit distanceUnit)
	{
		ejh(*(ij**)e).SetDistanceUnit(distanceUnit);
	}

	internal unsafe static void SetName(RenbetixRasterParameters* e, sbyte* name)
	{
		// The native name is copied into a managed string first, so the caller's buffer need not
		// outlive this call.
		string value = new string(name);
		ejh(*(ij**)e).Name = value;
	}

	/// <summary>
	/// Returns a new native wrapper only when the current modulation type is JumpAndFire. For any
	/// other type the result stays null, so callers must test it before use.
	/// </summary>
	internal unsafe static RenbetixPixelModulationBase* GetPixelModulation(RenbetixRasterParameters* e)
	{
		RenbetixPixelModulationBase* result = null;
		if (ejh(*(ij**)e).PixelModulation.ModulationType == WelveVex.ScanDevice.Base.PixelModulation.JumpAndFire)
		{
			// 24 bytes is this wrapper's size. The flag and finally pair frees it only if cof
			// throws, using the same pattern as the constructors in this file.
			var ptr = (RenbetixJumpAndFirePixelModulation*)@new(24uL);
			bool flag = false;
			try
			{
				if (ptr != null)
				{
					// The derived wrapper is returned through its base pointer type.
					result = (RenbetixPixelModulationBase*)cof(ptr);
					flag = true;
				}
				else
				{
					result = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					delete(ptr, 24uL);
				}
			}
		}
		return result;
	}

	internal unsafe static void SetPixelModulation(RenbetixRasterParameters* e, RenbetixPixelModulationBase* pixelModulationBase)
	{
		// The native modulation wrapper is first turned into a managed modulation by dsm, and that
		// value then replaces the current one.
		var pixelModulation = dsm((gg*)eei(pixelModulationBase));
		ejh(*(ij**)e).PixelModulation = pixelModulation;
	}

	internal unsafe static void SetDpiHorizontal(RenbetixRasterParameters* e, float dpi)
	{
		ejh(*(ij**)e).DpiHorizontal = dpi;
	}

	internal unsafe static void SetDpiVertical(RenbetixRasterParameters* e, float dpi)
	{
		ejh(*(ij**)e).DpiVertical = dpi;
	}

	internal unsafe static void SetAdjustPercPixelAlignment(RenbetixRasterParameters* e, [MarshalAs(UnmanagedType.U1)] bool adjustPercPixelAlignment)
	{
		ejh(*(ij**)e).AdjustPercPixelAlignment = adjustPercPixelAlignment;
	}

	internal unsafe static void SetOutputImageColorDepth(RenbetixRasterParameters* e, ScanDeviceEnums.OutputImageColorDepthStyle outputColorDepth)
	{
		ejh(*(ij**)e).OutputImageColorDepth = outputColorDepth;
	}

	internal unsafe static void SetOverrideSourceImageResolution(RenbetixRasterParameters* e, [MarshalAs(UnmanagedType.U1)] bool overrideSourceImageResolution)
	{
		ejh(*(ij**)e).OverrideSourceImageResolution = overrideSourceImageResolution;
	}

	internal unsafe static void SetInterpolationAlgorithm(RenbetixRasterParameters* e, ScanDeviceEnums.RasterInterpolationAlgorithm algorithm)
	{
		ejh(*(ij**)e).InterpolationAlgorithm = algorithm;
	}

	/// <summary>
	/// energyValues must point to at least 256 readable floats. Exactly 256 are copied into a new
	/// managed array, so later writes to the native buffer do not reach the parameters.
	/// </summary>
	internal unsafe static void SetEnergyValues(RenbetixRasterParameters* e, float* energyValues)
	{
		float[] array = new float[256];
		Marshal.Copy((IntPtr)energyValues, array, 0, 256);
		ejh(*(ij**)e).EnergyValues = array;
	}

	/// <summary>
	/// Copies the managed energy table into a fresh buffer from fpk and returns it; nothing here
	/// frees that buffer. For a 256-entry table the request is 256 * 4 = 1024 bytes.
	/// </summary>
	internal unsafe static float* GetEnergyValues(RenbetixRasterParameters* e)
	{
		float[] values = ejh(*(ij**)e).EnergyValues;
		int num = values.Length;
		ulong count = (ulong)num;
		ulong bytes;
		// A count above 4611686018427387903 would overflow count * 4 in 64 bits. In that case the
		// request is pinned at ulong.MaxValue instead of wrapping to a small size. An int length
		// never reaches that count, so this branch is only a guard.
		if (count > 4611686018427387903uL)
		{
			bytes = ulong.MaxValue;
		}
		else
		{
			bytes = count * 4u;
		}
		float* ptr = (float*)fpk(bytes);
		IntPtr destination = (IntPtr)ptr;
		// num floats are copied, which matches the byte count requested above.
		Marshal.Copy(values, 0, destination, num);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GetIsDirty(RenbetixRasterParameters* e)
	{
		return ejh(*(ij**)e).IsDirty;
	}

	internal unsafe static float GetVersion(RenbetixRasterParameters* e)
	{
		return ejh(*(ij**)e).Version;
	}

	internal unsafe static void SetVersion(RenbetixRasterParameters* e, float version)
	{
		ejh(*(ij**)e).Version = version;
	}

	/// <summary>
	/// Swaps the managed object behind the handle. An identical reference is left alone, so it is
	/// never disposed while still in use. Otherwise the old object is disposed if it is non-null
	/// and IDisposable, and then the new one is stored. Passing null disposes the old object and
	/// leaves the slot empty.
	/// </summary>
	internal unsafe static void ReplaceRasterParameters(msclr.ih* e, RasterParameters _new_ptr)
	{
		if (ejh((ij*)e) != _new_ptr)
		{
			if (ejh((ij*)e) != null)
			{
				IDisposable disposable = ejh((ij*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignRasterParameters((ij*)e, _new_ptr);
		}
	}

	/// <summary>
	/// Reads the first 8 bytes as a GCHandle value and retargets that existing handle. No handle is
	/// allocated or freed here, so the slot must already hold an allocated handle; a zero value
	/// makes the GCHandle conversion throw.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ij* AssignRasterParameters(ij* e, RasterParameters _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	/// <summary>
	/// Builds a reset-number wrapper in place. The 8-byte middle is created under the flag and
	/// finally guard and stored in the wrapper's first field. A new ResetNumberAt is then attached
	/// through the handle in that middle.
	/// </summary>
	internal unsafe static RenbetixResetNumberAt* ConstructResetNumberAt(RenbetixResetNumberAt* e)
	{
		var ptr = (RenbetixResetNumberAtMiddle*)@new(8uL);
		bool flag = false;
		RenbetixResetNumberAtMiddle* value;
		try
		{
			if (ptr != null)
			{
				value = InitializeResetNumberAtMiddle(ptr);
				flag = true;
			}
			else
			{
				value = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		*(RenbetixResetNumberAtMiddle**)e = value;
		// Attaching has to come after the store above, because ReplaceResetNumberAt reads the
		// middle through the wrapper's first field.
		var value2 = new ResetNumberAt();
		ReplaceResetNumberAt(*(msclr.hm**)e, value2);
		return e;
	}

	/// <summary>
	/// Acts as the destructor. It runs ReleaseResetNumberAtMiddle before freeing the 8 bytes, and a null middle pointer is
	/// skipped.
	/// </summary>
	internal unsafe static void DestroyResetNumberAt(RenbetixResetNumberAt* e)
	{
		RenbetixResetNumberAtMiddle* ptr = *(RenbetixResetNumberAtMiddle**)e;
		if (ptr != null)
		{
			ReleaseResetNumberAtMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Hour, minute and second are written exactly as given; no clock range is enforced here.
	/// </summary>
	internal unsafe static void SetHour(RenbetixResetNumberAt* e, int hour)
	{
		ebw(*(ho**)e).Hour = hour;
	}

	internal unsafe static void SetIsEnabled(RenbetixResetNumberAt* e, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		ebw(*(ho**)e).IsEnabled = enabled;
	}

	internal unsafe static void SetMinute(RenbetixResetNumberAt* e, int minute)
	{
		ebw(*(ho**)e).Minute = minute;
	}

	internal unsafe static void SetSecond(RenbetixResetNumberAt* e, int second)
	{
		ebw(*(ho**)e).Second = second;
	}

	/// <summary>
	/// Uses the same rule as ReplaceRasterParameters. The same reference is kept, and a different
	/// one replaces the old object after disposing it if it is IDisposable.
	/// </summary>
	internal unsafe static void ReplaceResetNumberAt(msclr.hm* e, ResetNumberAt _new_ptr)
	{
		if (ebw((ho*)e) != _new_ptr)
		{
			if (ebw((ho*)e) != null)
			{
				IDisposable disposable = ebw((ho*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignResetNumberAt((ho*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ho* AssignResetNumberAt(ho* e, ResetNumberAt _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	/// <summary>
	/// Reads the pointer-sized value at the start of the block as a GCHandle and casts its Target.
	/// A Target of another type throws InvalidCastException, and a null Target comes back as null.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static RevolveModel GetRevolveModel(ir* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (RevolveModel)gCHandle.Target;
	}

	/// <summary>
	/// Revolve models follow the same replace rule: dispose a differing disposable old object, then
	/// retarget the handle.
	/// </summary>
	internal unsafe static void ReplaceRevolveModel(msclr.ip* e, RevolveModel _new_ptr)
	{
		if (GetRevolveModel((ir*)e) != _new_ptr)
		{
			if (GetRevolveModel((ir*)e) != null)
			{
				IDisposable disposable = GetRevolveModel((ir*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignRevolveModel((ir*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ir* AssignRevolveModel(ir* e, RevolveModel _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	internal unsafe static void elj(std.im* e, std.io* _First, std.io* _Last)
	{
	}

	internal unsafe static std.io* elk(std.iq* e, ulong _Count)
	{
		if (_Count > 1152921504606846975uL)
		{
			dak();
		}
		ulong num = _Count * 16u;
		void* result;
		if (num >= 4096u)
		{
			result = dbc(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (std.io*)result;
	}

	/// <summary>
	/// The status goes to emj first, and then cpt receives the status and the reason, in that
	/// order, on the same document.
	/// </summary>
	internal unsafe static void emc(RenbetixScanDocument* e, uint status, uint changedReason)
	{
		emj(e, status);
		cpt(e, status, changedReason);
	}

	/// <summary>
	/// This and the next forwarders each pass their arguments unchanged to one call and add no
	/// checks.
	/// </summary>
	internal unsafe static void emd(RenbetixScanDocument* e, uint status, uint changedReason)
	{
		cpu(e, status, changedReason);
	}

	internal unsafe static void eme(RenbetixScanDocument* e, uint messageType, sbyte* message)
	{
		cpv(e, messageType, message);
	}

	internal unsafe static void emf(RenbetixScanDocument* e, uint messageType, sbyte* message)
	{
		cpw(e, messageType, message);
	}

	internal unsafe static void emg(RenbetixScanDocument* e, sbyte* command, sbyte** args)
	{
		cpx(e, command, args);
	}

	internal unsafe static void emh(RenbetixScanDocument* e, sbyte* command, sbyte** args)
	{
		cpy(e, command, args);
	}

	/// <summary>
	/// Calls ent with the value stored at the start of e, then frees the 24-byte block that same
	/// value points to. The block is still allocated while ent runs.
	/// </summary>
	internal unsafe static void enh(std.iw* e)
	{
		ent((std.jd*)e, *(long*)e);
		ulong bytes = 24uL;
		delete((void*)(*(ulong*)e), bytes);
	}

	/// <summary>
	/// Reads a handle the same way GetRevolveModel does; the serial-number list methods below
	/// depend on it.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static SerialNumber GetSerialNumber(je* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (SerialNumber)gCHandle.Target;
	}

	/// <summary>
	/// Starting-state reads use the same handle cast, so a Target of another type throws
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ScanningStartingState GetScanningStartingState(jf* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (ScanningStartingState)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static ScanningCompletionState GetScanningCompletionState(jg* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (ScanningCompletionState)gCHandle.Target;
	}

	/// <summary>
	/// The transform-matrix and vector-image getters follow the same pattern and return null for an
	/// empty handle.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static WelveVex.ScanDevice.TransformMatrix2D GetTransformMatrix2D(jh* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (WelveVex.ScanDevice.TransformMatrix2D)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static WelveVex.ScanDevice.VectorImage GetVectorImage(ji* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (WelveVex.ScanDevice.VectorImage)gCHandle.Target;
	}

	internal unsafe static std.jc* eno(std.jd* e, ulong _Count)
	{
		if (_Count > 768614336404564650uL)
		{
			dak();
		}
		ulong num = _Count * 24u;
		void* result;
		if (num >= 4096u)
		{
			result = dbc(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (std.jc*)result;
	}

	/// <summary>
	/// Unlike the other Replace methods, this one does not dispose the previous image. A different
	/// reference is simply stored over it.
	/// </summary>
	internal unsafe static void ReplaceVectorImage(msclr.jb* e, WelveVex.ScanDevice.VectorImage _new_ptr)
	{
		if (GetVectorImage((ji*)e) != _new_ptr)
		{
			GetVectorImage((ji*)e);
			AssignVectorImage((ji*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ji* AssignVectorImage(ji* e, WelveVex.ScanDevice.VectorImage _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	internal unsafe static void env(std.jj* e)
	{
		enw((std.jk*)e);
	}

	/// <summary>
	/// Uses the same construction order as ConstructResetNumberAt: a guarded middle allocation, a
	/// store in the wrapper, then a new ScanningCompletionState attached through the handle.
	/// </summary>
	internal unsafe static RenbetixScanningCompletionState* ConstructScanningCompletionState(RenbetixScanningCompletionState* e)
	{
		var ptr = (RenbetixScanningCompletionStateMiddle*)@new(8uL);
		bool flag = false;
		RenbetixScanningCompletionStateMiddle* value;
		try
		{
			if (ptr != null)
			{
				value = InitializeScanningCompletionStateMiddle(ptr);
				flag = true;
			}
			else
			{
				value = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		*(RenbetixScanningCompletionStateMiddle**)e = value;
		var value2 = new ScanningCompletionState();
		ReplaceScanningCompletionState(*(msclr.iz**)e, value2);
		return e;
	}

	/// <summary>
	/// Acts as the destructor. ReleaseScanningCompletionStateMiddle runs before the 8 bytes are freed, and a null middle is skipped.
	/// </summary>
	internal unsafe static void DestroyScanningCompletionState(RenbetixScanningCompletionState* e)
	{
		RenbetixScanningCompletionStateMiddle* ptr = *(RenbetixScanningCompletionStateMiddle**)e;
		if (ptr != null)
		{
			ReleaseScanningCompletionStateMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// The completion-state setters each write one flag on the attached object. No combination of
	/// BeamHomeEnabled, DisableLaser and SetLaserOn is checked here.
	/// </summary>
	internal unsafe static void SetBeamHomeEnabled(RenbetixScanningCompletionState* e, [MarshalAs(UnmanagedType.U1)] bool beamHomeEnabled)
	{
		GetScanningCompletionState(*(jg**)e).BeamHomeEnabled = beamHomeEnabled;
	}

	internal unsafe static void SetDisableLaser(RenbetixScanningCompletionState* e, [MarshalAs(UnmanagedType.U1)] bool disableLaser)
	{
		GetScanningCompletionState(*(jg**)e).DisableLaser = disableLaser;
	}

	internal unsafe static void SetSetLaserOn(RenbetixScanningCompletionState* e, [MarshalAs(UnmanagedType.U1)] bool setLaserOn)
	{
		GetScanningCompletionState(*(jg**)e).SetLaserOn = setLaserOn;
	}

	/// <summary>
	/// Uses the same dispose-then-assign rule as the other Replace methods, skipped when the
	/// reference is unchanged.
	/// </summary>
	internal unsafe static void ReplaceScanningCompletionState(msclr.iz* e, ScanningCompletionState _new_ptr)
	{
		if (GetScanningCompletionState((jg*)e) != _new_ptr)
		{
			if (GetScanningCompletionState((jg*)e) != null)
			{
				IDisposable disposable = GetScanningCompletionState((jg*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignScanningCompletionState((jg*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static jg* AssignScanningCompletionState(jg* e, ScanningCompletionState _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	/// <summary>
	/// Uses the same construction order as ConstructScanningCompletionState, attaching a new
	/// ScanningStartingState.
	/// </summary>
	internal unsafe static RenbetixScanningStartingState* ConstructScanningStartingState(RenbetixScanningStartingState* e)
	{
		var ptr = (RenbetixScanningStartingStateMiddle*)@new(8uL);
		bool flag = false;
		RenbetixScanningStartingStateMiddle* value;
		try
		{
			if (ptr != null)
			{
				value = InitializeScanningStartingStateMiddle(ptr);
				flag = true;
			}
			else
			{
				value = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		*(RenbetixScanningStartingStateMiddle**)e = value;
		var value2 = new ScanningStartingState();
		ReplaceScanningStartingState(*(msclr.iy**)e, value2);
		return e;
	}

	/// <summary>
	/// Acts as the destructor. ReleaseScanningStartingStateMiddle runs before the 8 bytes are freed, and a null middle is skipped.
	/// </summary>
	internal unsafe static void DestroyScanningStartingState(RenbetixScanningStartingState* e)
	{
		RenbetixScanningStartingStateMiddle* ptr = *(RenbetixScanningStartingStateMiddle**)e;
		if (ptr != null)
		{
			ReleaseScanningStartingStateMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Writes the single starting-state flag on the attached object.
	/// </summary>
	internal unsafe static void SetResetLaserOn(RenbetixScanningStartingState* e, [MarshalAs(UnmanagedType.U1)] bool laserOn)
	{
		GetScanningStartingState(*(jf**)e).ResetLaserOn = laserOn;
	}

	internal unsafe static void ReplaceScanningStartingState(msclr.iy* e, ScanningStartingState _new_ptr)
	{
		if (GetScanningStartingState((jf*)e) != _new_ptr)
		{
			if (GetScanningStartingState((jf*)e) != null)
			{
				IDisposable disposable = GetScanningStartingState((jf*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignScanningStartingState((jf*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static jf* AssignScanningStartingState(jf* e, ScanningStartingState _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	/// <summary>
	/// Returns 0 cast to ScanShapeType when eov yields no middle. Callers therefore cannot tell a
	/// missing middle from a shape whose type value is 0.
	/// </summary>
	internal unsafe static ScanDeviceEnums.ScanShapeType GetScanShapeType(RenbetixScanShape* e)
	{
		int result = 0;
		RenbetixScanShapeMiddle* ptr2 = eov(e);
		if (ptr2 != null)
		{
			result = (int)csc((af*)ptr2).ShapeType;
		}
		return (ScanDeviceEnums.ScanShapeType)result;
	}

	[SecuritySafeCritical]
	internal unsafe static WelveVex.ScanDevice.DelayShape GetDelayShape(jm* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (WelveVex.ScanDevice.DelayShape)gCHandle.Target;
	}

	internal unsafe static void ReplaceDelayShape(msclr.jl* e, WelveVex.ScanDevice.DelayShape _new_ptr)
	{
		if (GetDelayShape((jm*)e) != _new_ptr)
		{
			if (GetDelayShape((jm*)e) != null)
			{
				IDisposable disposable = GetDelayShape((jm*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignDelayShape((jm*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static jm* AssignDelayShape(jm* e, WelveVex.ScanDevice.DelayShape _new_ptr)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _new_ptr;
		return e;
	}

	/// <summary>
	/// Behaves the same way for serial items: a null middle from epj gives style value 0.
	/// </summary>
	internal unsafe static ScanDeviceEnums.SerialItemStyle GetSerialItemStyle(RenbetixSerialItem* e)
	{
		int num = 0;
		RenbetixSerialItemMiddle* serialItemMiddle = epj(e);
		if (serialItemMiddle != null)
		{
			WelveVex.ScanDevice.Base.SerialItem serialItem = czv((cp*)serialItemMiddle);
			num = (int)serialItem.SerialItemType;
		}
		return (ScanDeviceEnums.SerialItemStyle)num;
	}

	/// <summary>
	/// Unlike ConstructResetNumberAt, ConstructScanningCompletionState and ConstructScanningStartingState, no managed object is attached here. The middle constructor InitializeSerialNumberMiddle is
	/// the only setup.
	/// </summary>
	internal unsafe static RenbetixSerialNumber* ConstructSerialNumber(RenbetixSerialNumber* e)
	{
		// The flag and finally pair frees the 8 bytes only if InitializeSerialNumberMiddle throws.
		var ptr = (RenbetixSerialNumberMiddle*)@new(8uL);
		bool flag = false;
		RenbetixSerialNumberMiddle* value;
		try
		{
			if (ptr != null)
			{
				value = InitializeSerialNumberMiddle(ptr);
				flag = true;
			}
			else
			{
				value = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		*(RenbetixSerialNumberMiddle**)e = value;
		return e;
	}

	internal unsafe static void DestroySerialNumber(RenbetixSerialNumber* e)
	{
		RenbetixSerialNumberMiddle* ptr = *(RenbetixSerialNumberMiddle**)e;
		if (ptr != null)
		{
			ReleaseSerialNumberMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// The managed item is taken from the native item's middle and appended. A SerialNumber must
	/// already be attached to this wrapper's handle, since ConstructSerialNumber attaches none;
	/// otherwise the null Target cannot be used.
	/// </summary>
	internal unsafe static void AddSerialItem(RenbetixSerialNumber* e, RenbetixSerialItem* serialItem)
	{
		WelveVex.ScanDevice.Base.SerialItem serialItem2 = czv((cp*)epj(serialItem));
		GetSerialNumber(*(je**)e).SerialItemList.Add(serialItem2);
	}

	internal unsafe static void ClearSerialItems(RenbetixSerialNumber* e)
	{
		GetSerialNumber(*(je**)e).SerialItemList.Clear();
	}

	/// <summary>
	/// index is passed straight to Insert and is neither adjusted nor checked here.
	/// </summary>
	internal unsafe static void InsertSerialItem(RenbetixSerialNumber* e, int index, RenbetixSerialItem* serialItem)
	{
		WelveVex.ScanDevice.Base.SerialItem serialItem2 = czv((cp*)epj(serialItem));
		GetSerialNumber(*(je**)e).SerialItemList.Insert(index, serialItem2);
	}

	/// <summary>
	/// Uses the same replace rule: an unchanged reference is kept, and otherwise a disposable old
	/// SerialNumber is disposed before assigning.
	/// </summary>
	internal unsafe static void ReplaceSerialNumber(msclr.ix* e, SerialNumber _new_ptr)
	{
		if (GetSerialNumber((je*)e) != _new_ptr)
		{
			if (GetSerialNumber((je*)e) != null)
			{
				IDisposable disposable = GetSerialNumber((je*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSerialNumber((je*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static je* AssignSerialNumber(je* e, SerialNumber _value)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _value;
		return e;
	}

	/// <summary>
	/// As in ConstructSerialNumber, only the middle object is created, with no managed object attached here.
	/// </summary>
	internal unsafe static RenbetixSerialNumberEx* ConstructSerialNumberEx(RenbetixSerialNumberEx* e)
	{
		// The guard frees the 8 bytes only if InitializeSerialNumberExMiddle throws.
		var ptr = (RenbetixSerialNumberExMiddle*)@new(8uL);
		bool flag = false;
		RenbetixSerialNumberExMiddle* value;
		try
		{
			if (ptr != null)
			{
				value = InitializeSerialNumberExMiddle(ptr);
				flag = true;
			}
			else
			{
				value = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		*(RenbetixSerialNumberExMiddle**)e = value;
		return e;
	}

	internal unsafe static void DestroySerialNumberEx(RenbetixSerialNumberEx* e)
	{
		RenbetixSerialNumberExMiddle* ptr = *(RenbetixSerialNumberExMiddle**)e;
		if (ptr != null)
		{
			ReleaseSerialNumberExMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// The flag is written on the SerialNumberEx attached to the handle, which, as with
	/// SerialNumber, must already be set.
	/// </summary>
	internal unsafe static void SetIgnoreNewLineCharacter(RenbetixSerialNumberEx* e, [MarshalAs(UnmanagedType.U1)] bool ignoreNewLine)
	{
		GetSerialNumberEx(*(jo**)e).IgnoreNewLineCharacter = ignoreNewLine;
	}

	/// <summary>
	/// Uses the same handle-to-object cast as the other getters.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static SerialNumberEx GetSerialNumberEx(jo* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (SerialNumberEx)gCHandle.Target;
	}

	internal unsafe static void ReplaceSerialNumberEx(msclr.jn* e, SerialNumberEx _new_ptr)
	{
		if (GetSerialNumberEx((jo*)e) != _new_ptr)
		{
			if (GetSerialNumberEx((jo*)e) != null)
			{
				IDisposable disposable = GetSerialNumberEx((jo*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSerialNumberEx((jo*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static jo* AssignSerialNumberEx(jo* e, SerialNumberEx _new_ptr)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _new_ptr;
		return e;
	}

	internal unsafe static void epz(RenbetixSkippingColorRange* e)
	{
	}

	/// <summary>
	/// LowValue and HighValue are set separately, and nothing here checks that low does not exceed
	/// high.
	/// </summary>
	internal unsafe static void SetHighValue(RenbetixSkippingColorRange* e, int highValue)
	{
		ejf(*(gz**)e).HighValue = highValue;
	}

	internal unsafe static void SetLowValue(RenbetixSkippingColorRange* e, int lowValue)
	{
		ejf(*(gz**)e).LowValue = lowValue;
	}

	/// <summary>
	/// Uses the same handle cast; the replace method below relies on it for its identity check.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static SphereModel GetSphereModel(jq* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (SphereModel)gCHandle.Target;
	}

	internal unsafe static void ReplaceSphereModel(msclr.jp* e, SphereModel _new_ptr)
	{
		if (GetSphereModel((jq*)e) != _new_ptr)
		{
			if (GetSphereModel((jq*)e) != null)
			{
				IDisposable disposable = GetSphereModel((jq*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSphereModel((jq*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static jq* AssignSphereModel(jq* e, SphereModel _new_ptr)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _new_ptr;
		return e;
	}

	/// <summary>
	/// Uses the same replace rule, with dce reading the current pattern for both the identity check
	/// and the dispose step.
	/// </summary>
	internal unsafe static void ReplaceSpiralDrillShapePattern(msclr.cz* e, SpiralDrillShapePattern _new_ptr)
	{
		if (dce((de*)e) != _new_ptr)
		{
			if (dce((de*)e) != null)
			{
				IDisposable disposable = dce((de*)e) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSpiralDrillShapePattern((de*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static de* AssignSpiralDrillShapePattern(de* e, SpiralDrillShapePattern _new_ptr)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = _new_ptr;
		return e;
	}
}

/*
 * Bridges native wrapper objects to managed SMAPI objects held in GC handles. A native wrapper e
 * holds a pointer to an 8-byte Middle block, and the Middle's first 8 bytes hold a GCHandle as a
 * 64-bit integer. Get methods read that handle's Target, Assign methods overwrite it, and Replace
 * methods dispose the old target before assigning a new one. Construct methods allocate and
 * initialize the Middle, store it in e, then attach a fresh managed object. Destroy methods
 * release the Middle. The remaining methods turn native arguments into managed ones and forward
 * them to the held matrix or VectorImage.
 */
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Security;
using WelveVex.Extension.SMAPI.SurfaceMarking;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using RenbetixSMAPICpp;

internal partial class Module1
{
	/// <summary>
	/// Swaps the SpiralShape held by the handle. Nothing happens when the new value is the very
	/// object already held. Otherwise the old object is disposed if it is IDisposable, and then the
	/// new one, which may be null, is stored. Each other Replace method in this class follows the
	/// same steps.
	/// </summary>
	internal static unsafe void ReplaceSpiralShape(msclr.es* e, SpiralShape _new_ptr)
	{
		// The comparison is by reference through object. Without it, passing the held object again
		// would dispose it and then store the disposed instance.
		if ((object)dia((eu*)e) != _new_ptr)
		{
			bool obj = dia((eu*)e) == null;
			// After the inversion, obj is true when the handle currently holds an object.
			obj = !obj;
			if (obj)
			{
				// A held object that is not IDisposable is simply dropped and left to the garbage
				// collector.
				IDisposable disposable = dia((eu*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			// This runs only after Dispose returns. If Dispose throws, the handle keeps the old,
			// partly disposed object.
			AssignSpiralShape((eu*)e, _new_ptr);
		}
	}

	/// <summary>
	/// Rebinds the existing handle instead of allocating a new one, so every reader of this
	/// handle's value sees the new target. Returns the same pointer it was given.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe eu* AssignSpiralShape(eu* e, SpiralShape t)
	{
		// A zero value here makes the GCHandle conversion throw InvalidOperationException.
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		// GCHandle is a struct, but the copy refers to the same runtime handle slot, so setting
		// Target updates the shared handle.
		gCHandle.Target = (object)t;
		return e;
	}

	/// <summary>
	/// Returns the handle's current target, or null if it holds nothing. The cast throws
	/// InvalidCastException if the handle holds some other type.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe SurfaceProjection GetSurfaceProjection(jt* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (SurfaceProjection)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same replace steps as ReplaceSpiralShape, for the SurfaceMarking handle.
	/// </summary>
	internal static unsafe void ReplaceSurfaceMarking(msclr.jr* e, SurfaceMarking _new_ptr)
	{
		if ((object)GetSurfaceMarking((ju*)e) != _new_ptr)
		{
			bool obj = GetSurfaceMarking((ju*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetSurfaceMarking((ju*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSurfaceMarking((ju*)e, _new_ptr);
		}
	}

	/// <summary>
	/// Same replace steps, for the SurfaceProjection handle.
	/// </summary>
	internal static unsafe void ReplaceSurfaceProjection(msclr.js* e, SurfaceProjection _new_ptr)
	{
		if ((object)GetSurfaceProjection((jt*)e) != _new_ptr)
		{
			bool obj = GetSurfaceProjection((jt*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetSurfaceProjection((jt*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSurfaceProjection((jt*)e, _new_ptr);
		}
	}

	[SecuritySafeCritical]
	internal static unsafe SurfaceMarking GetSurfaceMarking(ju* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (SurfaceMarking)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Rebinds the SurfaceMarking handle in place. The handle itself is neither freed nor
	/// reallocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ju* AssignSurfaceMarking(ju* e, SurfaceMarking t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe jt* AssignSurfaceProjection(jt* e, SurfaceProjection t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe SurfaceWrapping GetSurfaceWrapping(jw* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (SurfaceWrapping)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same replace steps, for the SurfaceWrapping handle.
	/// </summary>
	internal static unsafe void ReplaceSurfaceWrapping(msclr.jv* e, SurfaceWrapping _new_ptr)
	{
		if ((object)GetSurfaceWrapping((jw*)e) != _new_ptr)
		{
			bool obj = GetSurfaceWrapping((jw*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetSurfaceWrapping((jw*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignSurfaceWrapping((jw*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe jw* AssignSurfaceWrapping(jw* e, SurfaceWrapping t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	/// <summary>
	/// Builds a System.Drawing matrix wrapper with the given six elements. On return, e holds the
	/// Middle pointer and the Middle's handle holds the new Matrix.
	/// </summary>
	internal static unsafe RenbetixSystemMatrix* ConstructSystemMatrix(RenbetixSystemMatrix* e, float m11, float m12, float m21, float m22, float dx, float dy)
	{
		// Eight bytes is exactly the size of the handle value that the Middle carries.
		RenbetixSystemMatrixMiddle* ptr = (RenbetixSystemMatrixMiddle*)@new(8uL);
		bool flag = false;
		RenbetixSystemMatrixMiddle* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = InitializeSystemMatrixMiddle(ptr);
				flag = true;
			}
			else
			{
				// When allocation returns null, nothing is freed and e receives null.
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			// flag stays false only when InitializeSystemMatrixMiddle throws. The raw block is then freed here, the
			// exception propagates, and e is left unwritten.
			if (!flag)
			{
				delete(ptr, 8uL);
			}
		}
		*(RenbetixSystemMatrixMiddle**)e = ptr2;
		// The Middle is already stored in e because ReplaceMatrix reaches the handle through it. Point (x,
		// y) maps to (x*m11 + y*m21 + dx, x*m12 + y*m22 + dy). With 2, 0, 0, 3, 5, 0, the point
		// (1, 1) becomes (7, 3).
		Matrix m = new Matrix(m11, m12, m21, m22, dx, dy);
		ReplaceMatrix(*(msclr.bl**)e, m);
		return e;
	}

	/// <summary>
	/// Same as the six-value overload, except that the held Matrix is a default-constructed one.
	/// </summary>
	internal static unsafe RenbetixSystemMatrix* ConstructSystemMatrix(RenbetixSystemMatrix* e)
	{
		RenbetixSystemMatrixMiddle* ptr = (RenbetixSystemMatrixMiddle*)@new(8uL);
		bool flag = false;
		RenbetixSystemMatrixMiddle* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = InitializeSystemMatrixMiddle(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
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
		*(RenbetixSystemMatrixMiddle**)e = ptr2;
		// A default Matrix is the identity, so points map to themselves until it is changed.
		Matrix m = new Matrix();
		ReplaceMatrix(*(msclr.bl**)e, m);
		return e;
	}

	internal static unsafe void DestroySystemMatrix(RenbetixSystemMatrix* e)
	{
		// ReleaseSystemMatrixMiddle releases the Middle's own contents before its 8 bytes are freed. A null Middle is
		// skipped.
		RenbetixSystemMatrixMiddle* ptr = *(RenbetixSystemMatrixMiddle**)e;
		if (ptr != null)
		{
			ReleaseSystemMatrixMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Matrix.Rotate takes degrees and prepends by default. Starting from identity, Translate(5, 0)
	/// followed by Rotate(90) rotates points first and then translates them, so (1, 0) becomes (0,
	/// 1) and then (5, 1).
	/// </summary>
	internal static unsafe void Rotate(RenbetixSystemMatrix* e, float angle)
	{
		ctp(*(bo**)e).Rotate(angle);
	}

	/// <summary>
	/// Translation is prepended too, so it applies before any transforms already in the matrix.
	/// </summary>
	internal static unsafe void Translate(RenbetixSystemMatrix* e, float dx, float dy)
	{
		ctp(*(bo**)e).Translate(dx, dy);
	}

	/// <summary>
	/// Matrix is used directly instead of through IDisposable, because
	/// System.Drawing.Drawing2D.Matrix is always disposable.
	/// </summary>
	internal static unsafe void ReplaceMatrix(msclr.bl* e, Matrix _new_ptr)
	{
		if ((object)ctp((bo*)e) != _new_ptr)
		{
			bool obj = ctp((bo*)e) == null;
			obj = !obj;
			if (obj)
			{
				Matrix matrix = ctp((bo*)e);
				if (matrix != null)
				{
					matrix.Dispose();
				}
			}
			AssignMatrix((bo*)e, _new_ptr);
		}
	}

	/// <summary>
	/// Rebinds the Matrix handle. The previous Matrix is not disposed here; ReplaceMatrix does that
	/// first.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe bo* AssignMatrix(bo* e, Matrix t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe TextSerialItem GetTextSerialItem(jy* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (TextSerialItem)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same replace steps, for the TextSerialItem handle.
	/// </summary>
	internal static unsafe void ReplaceTextSerialItem(msclr.jx* e, TextSerialItem _new_ptr)
	{
		if ((object)GetTextSerialItem((jy*)e) != _new_ptr)
		{
			bool obj = GetTextSerialItem((jy*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetTextSerialItem((jy*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignTextSerialItem((jy*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe jy* AssignTextSerialItem(jy* e, TextSerialItem t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe TextShape GetTextShape(ka* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (TextShape)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same replace steps, for the TextShape handle.
	/// </summary>
	internal static unsafe void ReplaceTextShape(msclr.jz* e, TextShape _new_ptr)
	{
		if ((object)GetTextShape((ka*)e) != _new_ptr)
		{
			bool obj = GetTextShape((ka*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetTextShape((ka*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignTextShape((ka*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ka* AssignTextShape(ka* e, TextShape t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe TimeSerialItem GetTimeSerialItem(kc* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (TimeSerialItem)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same replace steps, for the TimeSerialItem handle.
	/// </summary>
	internal static unsafe void ReplaceTimeSerialItem(msclr.kb* e, TimeSerialItem _new_ptr)
	{
		if ((object)GetTimeSerialItem((kc*)e) != _new_ptr)
		{
			bool obj = GetTimeSerialItem((kc*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetTimeSerialItem((kc*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignTimeSerialItem((kc*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe kc* AssignTimeSerialItem(kc* e, TimeSerialItem t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	/// <summary>
	/// Builds a TransformMatrix2D wrapper holding a default-constructed TransformMatrix2D.
	/// </summary>
	internal static unsafe RenbetixTransformMatrix2D* ConstructTransformMatrix2D(RenbetixTransformMatrix2D* e)
	{
		// Same allocation pattern as the System.Drawing matrix wrapper: one 8-byte Middle, freed
		// in finally only if InitializeTransformMatrix2DMiddle throws.
		RenbetixTransformMatrix2DMiddle* ptr = (RenbetixTransformMatrix2DMiddle*)@new(8uL);
		bool flag = false;
		RenbetixTransformMatrix2DMiddle* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = InitializeTransformMatrix2DMiddle(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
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
		*(RenbetixTransformMatrix2DMiddle**)e = ptr2;
		TransformMatrix2D t = new TransformMatrix2D();
		// The Middle is stored in e before this call, since ReplaceTransformMatrix2D reaches the handle through it.
		ReplaceTransformMatrix2D(*(msclr.ja**)e, t);
		return e;
	}

	/// <summary>
	/// Same as the parameterless overload, but angle is passed to the TransformMatrix2D
	/// constructor.
	/// </summary>
	internal static unsafe RenbetixTransformMatrix2D* ConstructTransformMatrix2D(RenbetixTransformMatrix2D* e, float angle)
	{
		RenbetixTransformMatrix2DMiddle* ptr = (RenbetixTransformMatrix2DMiddle*)@new(8uL);
		bool flag = false;
		RenbetixTransformMatrix2DMiddle* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = InitializeTransformMatrix2DMiddle(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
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
		*(RenbetixTransformMatrix2DMiddle**)e = ptr2;
		TransformMatrix2D t = new TransformMatrix2D(angle);
		ReplaceTransformMatrix2D(*(msclr.ja**)e, t);
		return e;
	}

	/// <summary>
	/// Mirrors the constructors: it releases the Middle's contents and then frees the 8-byte block.
	/// A wrapper whose Middle is null is left untouched.
	/// </summary>
	internal static unsafe void DestroyTransformMatrix2D(RenbetixTransformMatrix2D* e)
	{
		RenbetixTransformMatrix2DMiddle* ptr = *(RenbetixTransformMatrix2DMiddle**)e;
		if (ptr != null)
		{
			ReleaseTransformMatrix2DMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Writes straight into the held object, so the change is visible to anyone reading the same
	/// handle. SetM01, SetM10 and SetM11 do the same for their elements.
	/// </summary>
	internal static unsafe void SetM00(RenbetixTransformMatrix2D* e, float m00)
	{
		GetTransformMatrix2D(*(jh**)e).M00 = m00;
	}

	internal static unsafe void SetM01(RenbetixTransformMatrix2D* e, float m01)
	{
		GetTransformMatrix2D(*(jh**)e).M01 = m01;
	}

	internal static unsafe void SetM10(RenbetixTransformMatrix2D* e, float m10)
	{
		GetTransformMatrix2D(*(jh**)e).M10 = m10;
	}

	internal static unsafe void SetM11(RenbetixTransformMatrix2D* e, float m11)
	{
		GetTransformMatrix2D(*(jh**)e).M11 = m11;
	}

	/// <summary>
	/// Resets the held matrix in place through its own LoadIdentity.
	/// </summary>
	internal static unsafe void LoadIdentity(RenbetixTransformMatrix2D* e)
	{
		GetTransformMatrix2D(*(jh**)e).LoadIdentity();
	}

	/// <summary>
	/// Same replace steps, for the TransformMatrix2D handle.
	/// </summary>
	internal static unsafe void ReplaceTransformMatrix2D(msclr.ja* e, TransformMatrix2D _new_ptr)
	{
		if ((object)GetTransformMatrix2D((jh*)e) != _new_ptr)
		{
			bool obj = GetTransformMatrix2D((jh*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetTransformMatrix2D((jh*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignTransformMatrix2D((jh*)e, _new_ptr);
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe jh* AssignTransformMatrix2D(jh* e, TransformMatrix2D t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	internal static unsafe RenbetixUnicodeRange* ConstructUnicodeRange(RenbetixUnicodeRange* e)
	{
		// One 8-byte Middle as above; InitializeUnicodeRangeMiddle throwing frees it in finally.
		RenbetixUnicodeRangeMiddle* ptr = (RenbetixUnicodeRangeMiddle*)@new(8uL);
		bool flag = false;
		RenbetixUnicodeRangeMiddle* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = InitializeUnicodeRangeMiddle(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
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
		*(RenbetixUnicodeRangeMiddle**)e = ptr2;
		// A default UnicodeRange is attached once the Middle has been stored in e.
		UnicodeRange utf = new UnicodeRange();
		ReplaceUnicodeRange(*(msclr.kd**)e, utf);
		return e;
	}

	/// <summary>
	/// Releases the Middle's contents and then frees its 8 bytes. A null Middle is skipped.
	/// </summary>
	internal static unsafe void DestroyUnicodeRange(RenbetixUnicodeRange* e)
	{
		RenbetixUnicodeRangeMiddle* ptr = *(RenbetixUnicodeRangeMiddle**)e;
		if (ptr != null)
		{
			ReleaseUnicodeRangeMiddle(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Same replace steps, for the UnicodeRange handle.
	/// </summary>
	internal static unsafe void ReplaceUnicodeRange(msclr.kd* e, UnicodeRange _new_ptr)
	{
		if ((object)GetUnicodeRange((ke*)e) != _new_ptr)
		{
			bool obj = GetUnicodeRange((ke*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetUnicodeRange((ke*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignUnicodeRange((ke*)e, _new_ptr);
		}
	}

	[SecuritySafeCritical]
	internal static unsafe UnicodeRange GetUnicodeRange(ke* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (UnicodeRange)((GCHandle)intPtr).Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ke* AssignUnicodeRange(ke* e, UnicodeRange t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe UserSerialItem GetUserSerialItem(kg* e)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		return (UserSerialItem)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same replace steps, for the UserSerialItem handle.
	/// </summary>
	internal static unsafe void ReplaceUserSerialItem(msclr.kf* e, UserSerialItem _new_ptr)
	{
		if ((object)GetUserSerialItem((kg*)e) != _new_ptr)
		{
			bool obj = GetUserSerialItem((kg*)e) == null;
			obj = !obj;
			if (obj)
			{
				IDisposable disposable = GetUserSerialItem((kg*)e) as IDisposable;
				if ((object)disposable != null)
				{
					disposable.Dispose();
				}
			}
			AssignUserSerialItem((kg*)e, _new_ptr);
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe kg* AssignUserSerialItem(kg* e, UserSerialItem t)
	{
		IntPtr intPtr = new IntPtr(*(long*)e);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = (object)t;
		return e;
	}

	/// <summary>
	/// Unlike the other constructors, this one clears e before allocating. It also attaches no
	/// object: the new Middle is handed to ReplaceVectorImage with null as the new value.
	/// </summary>
	internal static unsafe RenbetixVectorImage* ConstructVectorImage(RenbetixVectorImage* e)
	{
		*(RenbetixVectorImageMiddle**)e = null;
		RenbetixVectorImageMiddle* ptr;
		RenbetixVectorImageMiddle* ptr2 = (RenbetixVectorImageMiddle*)@new(8uL);
		bool flag = false;
		try
		{
			if (ptr2 != null)
			{
				ptr = InitializeVectorImageMiddle(ptr2);
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			// Reached with flag false only when InitializeVectorImageMiddle throws; the raw block is freed and e stays
			// null.
			if (!flag)
			{
				delete(ptr2, 8uL);
			}
		}
		*(RenbetixVectorImageMiddle**)e = ptr;
		// The Middle pointer itself is cast for this call instead of being re-read from e. At this
		// point the two are equal.
		ReplaceVectorImage((msclr.jb*)ptr, null);
		return e;
	}

	/// <summary>
	/// Frees the Middle after fdk has been called on it. A null Middle is skipped.
	/// </summary>
	internal static unsafe void DestroyVectorImage(RenbetixVectorImage* e)
	{
		RenbetixVectorImageMiddle* ptr = *(RenbetixVectorImageMiddle**)e;
		if (ptr != null)
		{
			fdk(ptr);
			delete(ptr, 8uL);
		}
	}

	/// <summary>
	/// Each setter from here on reads the Middle from e and forwards one value to the VectorImage
	/// held there. The value is passed through unchanged and is not checked here.
	/// </summary>
	internal static unsafe void SetJumpSpeed(RenbetixVectorImage* e, float speed)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetJumpSpeed(speed);
	}

	internal static unsafe void SetMarkSpeed(RenbetixVectorImage* e, float speed)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetMarkSpeed(speed);
	}

	internal static unsafe void SetMarkDelay(RenbetixVectorImage* e, int time)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetMarkDelay(time);
	}

	internal static unsafe void SetRepeatCount(RenbetixVectorImage* e, int count)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetRepeatCount(count);
	}

	internal static unsafe void SetChannelOneDutyCycle(RenbetixVectorImage* e, float dutyCycle)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetChannelOneDutyCycle(dutyCycle);
	}

	internal static unsafe void SetChannelTwoDutyCycle(RenbetixVectorImage* e, float dutyCycle)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetChannelTwoDutyCycle(dutyCycle);
	}

	internal static unsafe void SetJumpDelay(RenbetixVectorImage* e, int time)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetJumpDelay(time);
	}

	internal static unsafe void SetLaserOffDelay(RenbetixVectorImage* e, int time)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetLaserOffDelay(time);
	}

	internal static unsafe void SetLaserOnDelay(RenbetixVectorImage* e, int time)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetLaserOnDelay(time);
	}

	internal static unsafe void SetLaserPowerPercentage(RenbetixVectorImage* e, float laserPowerPercentage)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetLaserPowerPercentage(laserPowerPercentage);
	}

	internal static unsafe void SetModulationFrequency(RenbetixVectorImage* e, float frequency)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetModulationFrequency(frequency);
	}

	internal static unsafe void SetPolyDelay(RenbetixVectorImage* e, int time)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetPolyDelay(time);
	}

	/// <summary>
	/// Returns whatever the held VectorImage reports. No value is cached in the wrapper.
	/// </summary>
	internal static unsafe float GetEstimatedCycleTime(RenbetixVectorImage* e)
	{
		float estimatedCycleTime = GetVectorImage(*(RenbetixVectorImageMiddle**)e).GetEstimatedCycleTime();
		return estimatedCycleTime;
	}

	/// <summary>
	/// MarshalAs U1 means the native caller passes this bool as a single byte.
	/// </summary>
	internal static unsafe void SetVariablePolyDelayEnabled(RenbetixVectorImage* e, [MarshalAs(UnmanagedType.U1)] bool variablePolyDelayEnabled)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).VariablePolyDelayEnabled = variablePolyDelayEnabled;
	}

	internal static unsafe void SetIsStreamed(RenbetixVectorImage* e, [MarshalAs(UnmanagedType.U1)] bool isStreamed)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).IsStreamed = isStreamed;
	}

	internal static unsafe void SetPulseWaveform(RenbetixVectorImage* e, int pulseWaveform)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetPulseWaveform(pulseWaveform);
	}

	internal static unsafe void SetVelocityCompensationMode(RenbetixVectorImage* e, ScanDeviceEnums.VelocityCompensationMode velocityCompensationMode, float limit, float aggressiveness)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetVelocityCompensationMode(velocityCompensationMode, limit, aggressiveness);
	}

	internal static unsafe void SetMaxRadialError(RenbetixVectorImage* e, float maxRadialError)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetMaxRadialError(maxRadialError);
	}

	internal static unsafe void SetBreakAngle(RenbetixVectorImage* e, float breakAngle)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetBreakAngle(breakAngle);
	}

	internal static unsafe void SetLaserPropertyVariable(RenbetixVectorImage* e, sbyte* laserPropertyVariable)
	{
		// Reads a null-terminated 8-bit string from native memory into a managed string before
		// forwarding it.
		string laserPropertyVariable2 = new string(laserPropertyVariable);
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetLaserPropertyVariable(laserPropertyVariable2);
	}

	internal static unsafe void SetPipelineDelay(RenbetixVectorImage* e, int pipelineDelay)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SetPipelineDelay(pipelineDelay);
	}

	internal static unsafe void EnableWobble(RenbetixVectorImage* e, float wobbleOverlapPercentage, float wobbleThickness)
	{
		// Wobble is switched on with both values in one call; DisableWobble switches it off again.
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).EnableWobble(wobbleOverlapPercentage, wobbleThickness);
	}

	internal static unsafe void DisableWobble(RenbetixVectorImage* e)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).DisableWobble();
	}

	internal static unsafe ScanDeviceEnums.DistanceUnit GetDistanceUnit(RenbetixVectorImage* e)
	{
		return GetVectorImage(*(RenbetixVectorImageMiddle**)e).DistanceUnit;
	}

	/// <summary>
	/// The shape and command calls from here on are bound against VectorBase's members, through a
	/// cast of the held VectorImage.
	/// </summary>
	internal static unsafe void AddDot(RenbetixVectorImage* e, float x, float y, float z, int durationOfStay)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddDot(x, y, z, durationOfStay);
	}

	internal static unsafe void AddLine(RenbetixVectorImage* e, float startX, float startY, float startZ, float endX, float endY, float endZ)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddLine(startX, startY, startZ, endX, endY, endZ);
	}

	internal static unsafe void AddCircle(RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float radius)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddCircle(centerX, centerY, centerZ, radius);
	}

	internal static unsafe void AddArc(RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddArc(centerX, centerY, centerZ, radius, startAngle, sweepAngle);
	}

	internal static unsafe void AddEllipse(RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddEllipse(centerX, centerY, centerZ, majorAxisLength, majorAxisAngle, ratioMinorMajor);
	}

	internal static unsafe void AddEllipticalArc(RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddEllipticalArc(centerX, centerY, centerZ, majorAxisLength, majorAxisAngle, ratioMinorMajor, startAngle, sweepAngle);
	}

	/// <summary>
	/// This overload also forwards a maximum segmentation error; the one above leaves that to the
	/// callee's default behaviour.
	/// </summary>
	internal static unsafe void AddEllipticalArc(RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle, float maxSegmentationError)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddEllipticalArc(centerX, centerY, centerZ, majorAxisLength, majorAxisAngle, ratioMinorMajor, startAngle, sweepAngle, maxSegmentationError);
	}

	internal static unsafe void AddPrecisionCircle(RenbetixVectorImage* e, float centerX, float centerY, float centerZ, float radius, float maximumSegmentationError)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddPrecisionCircle(centerX, centerY, centerZ, radius, maximumSegmentationError);
	}

	internal static unsafe void AddRectangle(RenbetixVectorImage* e, float x, float y, float width, float height, float angle, float elevation)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddRectangle(x, y, width, height, angle, elevation);
	}

	/// <summary>
	/// The argument is another native wrapper. Its first 8 bytes are read as one 64-bit value and
	/// given to dgt, whose result is what gets added.
	/// </summary>
	internal static unsafe void AddScannableObject(RenbetixVectorImage* e, RenbetixIScannable* scannableObject)
	{
		IScannable scannableObject2 = dgt(*(long*)scannableObject);
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).AddScannableObject(scannableObject2);
	}

	internal static unsafe void AddGroupShape(RenbetixVectorImage* e, RenbetixGroupShape* groupShape)
	{
		// As in AddScannableObject, the native group wrapper's first 8 bytes go to dhz to obtain
		// the managed GroupShape.
		GroupShape groupShape2 = dhz(*(long*)groupShape);
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddGroupShape(groupShape2);
	}

	/// <summary>
	/// Forwards delayTime to AddDelay. exo below makes the same call.
	/// </summary>
	internal static unsafe void exm(RenbetixVectorImage* e, int delayTime)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddDelay(delayTime);
	}

	internal static unsafe void AddGroup(RenbetixVectorImage* e, RenbetixGroupShape* groupShape)
	{
		// Differs from AddGroupShape only in calling AddGroup with the obtained GroupShape.
		GroupShape group = dhz(*(long*)groupShape);
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddGroup(group);
	}

	internal static unsafe void exo(RenbetixVectorImage* e, int delayTime)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddDelay(delayTime);
	}

	/// <summary>
	/// The port and value pass straight through as an enum and an integer.
	/// </summary>
	internal static unsafe void AddWritePort(RenbetixVectorImage* e, ScanDeviceEnums.WritePort port, int value)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddWritePort(port, value);
	}

	/// <summary>
	/// All four wait parameters are forwarded as given.
	/// </summary>
	internal static unsafe void AddWaitForIO(RenbetixVectorImage* e, ScanDeviceEnums.WaitForIOPort port, ScanDeviceEnums.WaitForIOTriggerPolarity triggerPolarity, int waitTime, int debounceTime)
	{
		((VectorBase)GetVectorImage(*(RenbetixVectorImageMiddle**)e)).AddWaitForIO(port, triggerPolarity, waitTime, debounceTime);
	}

	internal static unsafe void SetSkyWritingEnabled(RenbetixVectorImage* e, [MarshalAs(UnmanagedType.U1)] bool enableSkyWriting)
	{
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).SkyWritingEnabled = enableSkyWriting;
	}

	/// <summary>
	/// The path arrives as a null-terminated UTF-16 string, unlike the 8-bit string taken by
	/// SetLaserPropertyVariable.
	/// </summary>
	internal static unsafe void Export(RenbetixVectorImage* e, char* path)
	{
		string path2 = new string(path);
		GetVectorImage(*(RenbetixVectorImageMiddle**)e).Export(path2);
	}
}

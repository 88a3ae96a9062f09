using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// Byte array object on which a compound file is built.
/// </summary>
[ComImport()]
[Guid("0000000a-0000-0000-C000-000000000046") ]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface ILockBytes
{
	#region ILockBytes Implementation

	/// <summary>Reads a buffer of a specified length, starting at a specified (byte) offset in the current ILockBytes.</summary>
	/// <param name="offset">Send: The ULARGE_INTEGER offset of where to start reading.</param>
	/// <param name="pv">Save: The pointer buffer to receive size bytes read from the ILockBytes object.</param>
	/// <param name="size">Send: The number of bytes to read.</param>
	/// <returns>The number of bytes actually read.</returns>
	int ReadAt(
		[MarshalAs(UnmanagedType.U8)] long offset,
		out IntPtr pv,
		[MarshalAs(UnmanagedType.U4)] int size);

	/// <summary>Writes a buffer of a specified length, starting at a specified (byte) offset in the current ILockBytes.</summary>
	/// <param name="offset">Send: The ULARGE_INTEGER offset of where to start writing.</param>
	/// <param name="pv">Send: The pointer buffer from where n bytes are to be written to the ILockBytes object.</param>
	/// <param name="size">Send: The number of bytes to write.</param>
	/// <returns>The number of bytes actually written.</returns>
	int WriteAt(
		[MarshalAs(UnmanagedType.U8)] long offset,
		IntPtr pv,
		[MarshalAs(UnmanagedType.U4)] int size);

	/// <summary>Ensures that any changes made to the ILockBytes are physically written to the underlying storage medium.</summary>
	void Flush();

	/// <summary>Sets the size of the ILockBytes object to the value specified.</summary>
	/// <param name="size">Send: The ULARGE_INTEGER offset count of where to stop writing.</param>
	void SetSize([MarshalAs(UnmanagedType.U8)] long size);

	/// <summary>
	/// <para>Locks a specified region of the underlying file for exclusive access. Function fails if all or part of the specified region is already locked.</para>
	/// </summary>
	/// <param name="libOffset">Send: The ULARGE_INTEGER offset of where to start locking.</param>
	/// <param name="size">Send: The ULARGE_INTEGER offset of where to stop locking.</param>
	/// <param name="lockType">Send: A set of bit flags representing the restrictions placed by this function call on accessing the range of bytes specified by Byte offset and Cb.</param>
	void LockRegion([MarshalAs(UnmanagedType.U8)] long libOffset, [MarshalAs(UnmanagedType.U8)] long size, [MarshalAs(UnmanagedType.U4)] int lockType);

	/// <summary>
	/// <para>Removes the exclusive access to a specified range of bytes of the underlying object.</para>
	/// </summary>
	/// <param name="libOffset">Send: The ULARGE_INTEGER offset of where to start unlocking.</param>
	/// <param name="size">Send: The ULARGE_INTEGER offset of where to stop unlocking.</param>
	/// <param name="lockType">Send: The access restrictions previously placed on the range of bytes by a call to ILockBytes::LockRegion.</param>
	void UnlockRegion([MarshalAs(UnmanagedType.U8)] long libOffset, [MarshalAs(UnmanagedType.U8)] long size, [MarshalAs(UnmanagedType.U4)] int lockType);

	/// <summary>
	/// <para>Retrieves the STATSTG structure for the ILockBytes object.</para>
	/// </summary>
	/// <param name="statsTG">Save: A pointer to a STATSTG structure where this method places information about the stream object.</param>
	/// <param name="statIndicator">Send: A set of flags that indicate that this method does not return some of the fields in the STATSTG structure, thus saving a memory allocation operation.</param>
	void Stat(ref System.Runtime.InteropServices.ComTypes.STATSTG statsTG, [MarshalAs(UnmanagedType.U4)] int statIndicator);
	#endregion
}

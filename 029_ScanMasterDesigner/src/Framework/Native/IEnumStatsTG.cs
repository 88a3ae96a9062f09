using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// This class defines an enumerator for STATSTG structures.
/// </summary>
[ComImport()]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("0000000D-0000-0000-C000-000000000046")]
public interface IEnumStatsTG
{
	/// <summary>
	/// Retrieves the next a certain number of items in the enumeration sequence.
	/// If there are fewer than the requested number of elements left in the sequence,
	/// it retrieves the remaining elements.
	/// </summary>
	/// <param name="celt">Send: The number of structures to return in rgelt.</param>
	/// <param name="var">Save: A STATSTG structure that will receive the information about the next storage
	/// object in the enumeration. This STATSTG structure may be created by calling CoTaskMemAlloc;
	/// however, if you want, you can also create it any other way and then free it with CoTaskMemFree.</param>
	/// <param name="fetchedControls">Save: A pointer to the number of structures that were actually returned (not available null). If the
	/// caller specified only one object in celt, this can either contain the NULL value ((ULONG *)0)
	/// or point to a value of 1.
	/// </param>
	/// <returns>S_OK if the fetchedControls parameter contains a valid value and the number of elements
	/// returned is same as the number requested; otherwise, S_FALSE.</returns>
	/// <remarks>
	/// To invert the order that certain elements are fetched, use the Skip(UInt32) method
	/// function before calling the Next(UInt32, STATSTG[], IntPtr) method function.
	/// </remarks>
	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Next(int celt, out System.Runtime.InteropServices.ComTypes.STATSTG var, out int fetchedControls);

	/// <summary>Skips next a certain number of items in the enumeration sequence.</summary>
	/// <param name="celt">Send: The number of storage object elements to skip.</param>
	/// <returns>If the number of elements left in the sequence is less than the number requested,
	/// it skips the remaining elements and returns S_FALSE; otherwise, it returns S_OK.</returns>
	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Skip(int celt);

	/// <summary>Resets the enumeration sequence to the beginning.</summary>
	/// <returns>S_OK</returns>
	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Reset();

	/// <summary>Creates another enumerator that contains the same enumeration state as the current one.</summary>
	/// <param name="newEnum">[out, iid_is(riid)]
	/// On successful return, contains a pointer to the new object that is created.
	/// </param>
	/// <returns>Return value.</returns>
	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Clone(out IEnumStatsTG newEnum);
}

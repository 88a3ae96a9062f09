/*
 * Declares the COM IMalloc allocator interface, nested in a class whose private constructor stops
 * outside instantiation.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace A
{
	internal class NativeMethods
	{
		private NativeMethods()
		{
		}

		/// <summary>
		/// Calls bind by vtable slot, so method order must match IMalloc's layout.
		/// </summary>
		[ComImport]
		[Guid("00000002-0000-0000-c000-000000000046")]
		[SuppressUnmanagedCodeSecurity]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IMalloc
		{
			nint Alloc(int cb);

			void Free(nint pv);

			nint Realloc(nint pv, int cb);

			int GetSize(nint pv);

			int DidAlloc(nint pv);

			void HeapMinimize();
		}
	}
}

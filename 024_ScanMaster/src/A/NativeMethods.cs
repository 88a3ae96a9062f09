/*
 * Declares the COM IMalloc allocator interface, bound by its GUID as an IUnknown interface, inside
 * a holder class whose private constructor prevents instances.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace A
{
	internal class NativeMethods
	{
		[ComImport]
		[SuppressUnmanagedCodeSecurity]
		[Guid("00000002-0000-0000-c000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IMalloc
		{
			nint Alloc(int size);

			void Free(nint pointer);

			nint Realloc(nint pointer, int size);

			int GetSize(nint pointer);

			int DidAlloc(nint pointer);

			void HeapMinimize();
		}

		private NativeMethods()
		{
		}
	}
}

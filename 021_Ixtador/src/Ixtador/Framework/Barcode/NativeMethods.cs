using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Barcode
{
	internal static class NativeMethods
	{
		/// <summary>
		/// Allocates fixed local memory, as LocalAlloc(LMEM_FIXED) does; Marshal.AllocHGlobal is
		/// that call, and Marshal.FreeHGlobal releases the block.
		/// </summary>
		public static IntPtr LocalAlloc(int size)
		{
			return Marshal.AllocHGlobal(size);
		}
	}
}

/*
 * Calls the C runtime's memcpy through P/Invoke with the cdecl convention, copying count bytes
 * from source to destination and returning destination.
 */
using System;
using System.Runtime.InteropServices;
namespace Ixtador.Framework.Native
{
	public static class MsvcrtNativeMethods
	{
		public const string MsvcrtLibrary = "msvcrt.dll";
		[DllImport (Ixtador.Framework.Native.MsvcrtNativeMethods.MsvcrtLibrary, EntryPoint = "memcpy", SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr Memcpy (IntPtr destination, IntPtr source, int count);
	}
}

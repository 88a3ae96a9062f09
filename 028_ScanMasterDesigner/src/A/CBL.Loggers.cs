using System;
using System.Runtime.InteropServices;

namespace A
{
	/// <summary>
	/// The catch-block entry points of the exception reporter: each records the call stack and
	/// the values its caller passes on the exception, which the caller then rethrows.
	/// </summary>
	internal partial class CBL
	{
		internal static void A(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void B(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void C(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void D(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void E(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void F(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void G(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void H(Exception ex, params object[] values) => AddCallStackData(ex, values);

		internal static void LOG(Exception ex, params object[] values) => AddCallStackData(ex, values);

		[DllImport("kernel32", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto)]
		private static extern IntPtr A(string moduleName);

		[DllImport("kernel32", EntryPoint = "IsWow64Process")]
		private static extern bool IsWow64Process(IntPtr process, out bool wow64Process);

		/// <summary>
		/// Whether this process runs under WOW64; false where the system lacks IsWow64Process.
		/// </summary>
		private static bool sm()
		{
			bool wow64;
			return IsProcedureAvailable("kernel32", "IsWow64Process") && IsWow64Process(GetCurrentProcess(), out wow64) && wow64;
		}
	}
}

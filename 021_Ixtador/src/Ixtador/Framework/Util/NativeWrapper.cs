using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Util
{
	/// <summary>
	/// The native hatching engine: a hatching policy gathers boundary shapes and hatch pattern
	/// blocks, then generates the hatch data, which stays owned by the engine until freed.
	/// </summary>
	internal static class NativeWrapper
	{
		private const string HatchDllName = "Ixtador.Hatch.dll";

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr CreatePolicy();

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void DestroyPolicy(IntPtr hatchingHandle);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetPolyline(IntPtr hatchingHandle, HatchPolylineFlag flag, IntPtr values, int count);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetLine(IntPtr hatchingHandle, float x0, float y0, float z0, float x1, float y1, float z1);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SetArc(IntPtr hatchingHandle, float centerX, float centerY, float centerZ, float majorAxisX, float majorAxisY, float radiusRatio, float startAngle, float endAngle);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void AddHatchPattern(IntPtr hatchingHandle, IntPtr hatchPattern);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GenerateHatchData(IntPtr hatchingHandle, ref int count);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GenerateSmoothedHatchData(IntPtr hatchingHandle, ref int count);

		[DllImport(HatchDllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern void FreeHatchData(IntPtr hatchingHandle, IntPtr hatchData);

		/// <summary>
		/// Allocates a pattern block for AddHatchPattern.
		/// </summary>
		public static IntPtr AllocHGlobal(int size)
		{
			return Marshal.AllocHGlobal(size);
		}
	}

	/// <summary>
	/// Whether a boundary polyline handed to the hatching engine is closed.
	/// </summary>
	public enum HatchPolylineFlag
	{
		NotClosed,
		Closed,
	}
}

/*
 * Declares shell32's SHChangeNotify together with its event-id and indicator enums, so callers can
 * tell the Windows shell that items, folders, drives, attributes or file associations changed.
 */
using System;
using System.Runtime.InteropServices;
namespace Ixtador.Framework.Native
{
	/// <summary>
	/// Event ids are single bits that may be OR-ed together; AllEvents (0x7FFFFFFF) sets every bit
	/// below the sign bit, so it covers each value listed here.
	/// </summary>
	public enum ShellChangeNotifyEventId
	{
		RenameItem = 0x1,
		CreateItem = 0x2,
		DeleteItem = 0x4,
		MakeDirectory = 0x8,
		RemoveDirectory = 0x10,
		MediaInserted = 0x20,
		MediaRemoved = 0x40,
		DriverRemoved = 0x80,
		DriverAdded = 0x100,
		NetShare = 0x200,
		NetUNShare = 0x400,
		Attributes = 0x800,
		UpdateDirectory = 0x1000,
		ServerDisconnected = 0x4000,
		UpdateImage = 0x8000,
		DriverAddGui = 0x10000,
		RenameFolder = 0x20000,
		FreeSpace = 0x40000,
		ExtendedEvent = 0x4000000,
		AssociationChanged = 0x8000000,
		AllEvents = 0x7FFFFFFF
	}

	/// <summary>
	/// The low values 0 to 6 say how the two item pointers are read; Flush and FlushNoWait are
	/// separate bits OR-ed onto one of them.
	/// </summary>
	public enum ShellChangeNotifyIndicator
	{
		IdList = 0x0,
		PathA = 0x1,
		PrintAreaA = 0x2,
		DoubleWord = 0x3,
		PathW = 0x5,
		PrintAreaW = 0x6,
		Flush = 0x1000,
		FlushNoWait = 0x2000
	}

	public static class Shell32NativeMethods
	{
		public const string Shell32Library = "shell32.dll";
		/// <summary>
		/// SetLastError is false, so Marshal.GetLastWin32Error says nothing about this call; how
		/// the two IntPtr items are read depends on the indicator.
		/// </summary>
		[DllImport (Ixtador.Framework.Native.Shell32NativeMethods.Shell32Library, SetLastError=false, CharSet = CharSet.Unicode)]
		public static extern void SHChangeNotify (Ixtador.Framework.Native.ShellChangeNotifyEventId eventId, Ixtador.Framework.Native.ShellChangeNotifyIndicator indicators, IntPtr doubleWordItem1, IntPtr doubleWordItem2);
	}
}

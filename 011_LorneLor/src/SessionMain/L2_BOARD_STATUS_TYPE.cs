/*
 * Describes a 16-byte block of four unsigned 32-bit status values, kept in declared order for
 * exchange with unmanaged code.
 */
using System;
using System.Runtime.InteropServices;

namespace LorneLor.SessionMain
{
    /// <summary>
    /// Sequential layout fixes field order, so reordering these fields would shift every offset
    /// native code expects.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct L2_BOARD_STATUS_TYPE
    {
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 ErrorStatusCode;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 WarningStatusCode;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 DspState;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 IOStatus;
    };
}

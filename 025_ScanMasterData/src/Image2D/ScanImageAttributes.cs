/*
 * Combinable image flags: Hidden | NotMarkable gives 3, and None is zero.
 */
using System;

namespace ScanMaster.Data.Image2D
{
    [Flags]
    public enum ScanImageAttributes
    {
        None = 0x00000000,
        Hidden = 0x00000001,
        NotMarkable = 0x00000002,
    }
}

/*
 * Snap kinds as bit flags; Disabled is an alias for None (0), and All is 0x07.
 */
using System;

namespace Ixtador.Forms.Cad.Snap
{
    [Flags]
    public enum SnapTypes
    {
        Grid   = 0x01, // 00000001
        Polar  = 0x02, // 00000010
        Object = 0x04, // 00000100
        None   = 0x00, // 00000000
        Disabled = None,
        All    = Grid | Polar | Object
    }
}

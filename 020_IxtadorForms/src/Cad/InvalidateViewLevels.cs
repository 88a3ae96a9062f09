/*
 * Bit flags picking which view layers to redraw; All (0xFF) covers every defined bit.
 */
using System;

namespace Ixtador.Forms.Cad
{
    [Flags]
    public enum InvalidateViewLevels
    {
        None = 0,
        ShapeLayers = 0x01, //00000001
        ActionLayers = 0x02, //00000010
        Rulers = 0x04, //00000100
        All  = 0xFF
    }
}

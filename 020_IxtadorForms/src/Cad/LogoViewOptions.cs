/*
 * Combinable bit flags for logo display, e.g. ShowBoundary | ShowCross = 0x03.
 */
using System;

namespace Ixtador.Forms.Cad
{
    [Flags]
    public enum LogoViewOptions
    {
        None = 0x00,
        ShowBoundary = 0x01,
        ShowCross = 0x02,
        ShowSizeTooLargeMessage = 0x04,
        ShowAllWhenLogoIsSmall = 0x08,
    }
}

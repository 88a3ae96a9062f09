/*
 * Holds object snap kinds as bit flags, so several can be enabled together.
 */
using System;

namespace Ixtador.Forms.Cad.Snap
{
    /// <summary>
    /// This is a set of flags
    /// </summary>
    [FlagsAttribute]
    public enum ObjectSnappingTypes
    {
        /// <summary>
        /// None is zero, so HasFlag(None) is always true; test for it by comparing to None.
        /// </summary>
        None = 0,
        EndPoint = 0x0001,
        MidPoint = 0x0002,
        Center = 0x0004,
        Quadrant = 0x0008,
        Node = 0x0010,
        Intersection = 0x0020,
        Extension = 0x0040,
        Tracking = 0x0080,
        Nearest = 0x0100,
        /// <summary>
        /// Each member takes the next power of two, so a new member would use 0x0400.
        /// </summary>
        Parallel = 0x0200,
    }
}

/*
 * Defines selection triggers as combinable bit flags, and SelectionType as plain, non-flag states
 * for what a selection holds.
 */
using System;

namespace Ixtador.Forms.Cad
{
    [Flags]
    public enum SelectionMethods
    {
        None                               = 0x00,
        ClickOnTheShape                    = 0x01,
        CrossingWindow                     = 0x02,
        ClickInsideTheShape                = 0x04,
        ClickOnNothingFiresSelected        = 0x08,
        PressSelectAllKey                  = 0x10,
        PressDeselectAllKey                = 0x20,
        /// <summary>
        /// All is 0x37 and leaves out ClickOnNothingFiresSelected (0x08), which must be OR-ed in
        /// separately.
        /// </summary>
        All                                = ClickOnTheShape | CrossingWindow | ClickInsideTheShape | 
                                             PressSelectAllKey | PressDeselectAllKey
    }

    public enum SelectionType
    {
        None,       // Nothing is selected
        ShapesOnly,
        CustomShapesOnly,
        ShapesFirstThenCustomShapes,
    }
}

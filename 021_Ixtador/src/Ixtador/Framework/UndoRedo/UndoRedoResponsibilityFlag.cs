using System;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// A bit field to specify one or more performance improvements which the UndoRedoInfoProvider
    /// is able to factor into its behaviour. This contract is a convenience which simplifies some
    /// types of document modification
    /// </summary>
    [Flags]
    public enum UndoRedoResponsibilityFlag
    {
        /// <summary>
        /// With None, the undo/redo caller does both the adding and the destroying of shapes
        /// itself.
        /// </summary>
        None = 0,

        /// <summary>
        /// Flags that the IURIP is responsible for adding or removing objects to/from the screen.
        /// In the catalog editor, in particular, this allows entities to be lazy loaded on demand
        /// </summary>
        ShapeAdd = 1,

        /// <summary>
        /// Flags that the IURIP is responsible for destroying objects. This allows the code for deleting
        /// or duplicating objects to take into account the behaviour of the IURIP, which likely has a
        /// more detailed understanding of the underlying file format
        /// </summary>
        ShapeDelete = 2,
    }
}

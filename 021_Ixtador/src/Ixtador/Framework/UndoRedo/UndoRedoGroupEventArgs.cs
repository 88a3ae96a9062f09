using System;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// This class holds information for event UndoRedoGroupChange.
    /// </summary>
    public class UndoRedoGroupEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; the event itself is the whole signal.
        /// </summary>
        public UndoRedoGroupEventArgs()
        {
        }
    }
}

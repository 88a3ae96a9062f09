namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Receives the full current lists of undo and redo entries as strings each time either list
    /// changes, not just the change.
    /// </summary>
    public interface IUndoRedoHistoryViewer
    {
        /// <summary>
        /// Notified when the items which can be undo-ed have changed
        /// </summary>
        /// <param name="newUndoHistory">The items which can now be undone</param>
        void UpdatedUndoHistory(string[] newUndoHistory);

        /// <summary>
        /// Notified when the items which can be redo-ed have changed
        /// </summary>
        /// <param name="newRedoHistory">The items which can now be redone</param>
        void UpdatedRedoHistory(string[] newRedoHistory);
    }
}

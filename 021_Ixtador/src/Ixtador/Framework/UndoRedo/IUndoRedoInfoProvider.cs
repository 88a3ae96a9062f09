namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Lets the undo/redo system turn the numeric target ID stored with a change back into the part
    /// of the document it applies to.
    /// </summary>
    public interface IUndoRedoInfoProvider
    {
        /// <summary>
        /// For a given numeric ID, return a section of the document model that the undo-redo system can use
        /// </summary>
        /// <param name="targetId">The numeric identifier associated with an undo-able modification of the document</param>
        /// <returns>The section of the document model that this modification applies to, or NULL if none</returns>
        object GetTargetById(int targetId);
    }
}

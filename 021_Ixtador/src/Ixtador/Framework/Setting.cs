namespace Ixtador.Framework
{
    /// <summary>
    /// Fixed settings of the framework.
    /// </summary>
    public static class Setting
    {
        public static class UndoRedo
        {
            /// <summary>
            /// Undo or redo entries kept in memory before the oldest are moved to disk.
            /// </summary>
            public const int DEFAULT_MAX_ENTRIES_INMEMORY_UNDOREDOSTACK = 100;
            /// <summary>
            /// Entries moved to disk in one block; less than the in-memory limit.
            /// </summary>
            public const int NUMBER_OF_UNDO_ENTRIES_SAVE_TO_DISK_AT_ONCE = 50;
        }
    }
}

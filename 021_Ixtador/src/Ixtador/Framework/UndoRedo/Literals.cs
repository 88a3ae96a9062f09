namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Names under which the undo/redo commands store their members when serialized.
    /// </summary>
    internal static class Literals
    {
        internal const string SHAPE_INDEX = "ShapeIndex";
        internal const string LAYER_INDEX = "LayerIndex";
        internal const string UNDOREDO_TARGET_ID = "UndoRedoTargetId";
        internal const string UNDO_EXECUTED = "UndoExecuted";
        internal const string SHAPE_BEFORE_DROP_INDEX = "ShapeBeforeDropIndex";
        internal const string SHAPE_AFTER_DROP_INDEX = "ShapeAfterDropIndex";
        internal const string LAYER_BEFORE_DROP_INDEX = "LayerBeforeDropIndex";
        internal const string LAYER_AFTER_DROP_INDEX = "LayerAfterDropIndex";
        internal const string BYTE_OF_DATA = "ByteOfData";
    }
}

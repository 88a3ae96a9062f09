/*
 * A document id with attach, refresh, and undo and redo by document id.
 */
namespace A
{
    internal interface IUndoRedoHost
    {
        int DocumentId { get; }
        void AttachDocument(ScanMaster.Service.ImageExtensionParams document);
        void Refresh();
        void Undo(int documentId);
        void Redo(int documentId);
    }
}

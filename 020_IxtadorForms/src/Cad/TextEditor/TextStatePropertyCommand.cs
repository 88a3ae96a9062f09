/*
 * Records one change to a text document view's state property so that it can be undone and redone.
 * Undo reapplies the previous value and Redo reapplies the next value, both through
 * ChangeStateProperty on the view found by index. Execute does nothing, so the next value must
 * already be in effect when the command is recorded. _reverse starts false, so Undo must run
 * before Redo, and repeated calls of the same kind do nothing.
 */
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Text;

namespace Ixtador.Forms.Cad.TextEditor
{
    internal class TextStatePropertyCommand : ICommand
    {
        private TextStateProperty _textStateProperty;
        /// <summary>
        /// The values are held as object and passed to ChangeStateProperty unchanged. Their runtime
        /// type must suit the stored TextStateProperty.
        /// </summary>
        private object _previousData;
        private object _nextData;
        private int _documentViewIndex;
        private bool _reverse;

        public TextStatePropertyCommand(int documentViewIndex, TextStateProperty textStateProperty, object previousData, object nextData)
        {
            this._textStateProperty = textStateProperty;
            this._previousData = previousData;
            this._nextData = nextData;
            this._documentViewIndex = documentViewIndex;
        }
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Redo applies nothing unless an Undo has run before it.
            if(this._reverse)
            {
                TextDocumentView documentView = (TextDocumentView)undoRedoInfoProvider.DocumentView[this._documentViewIndex];
                documentView.ChangeStateProperty(this._textStateProperty, this._nextData);
                this._reverse = false;
            }
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if(!this._reverse)
            {
                TextDocumentView documentView = (TextDocumentView)undoRedoInfoProvider.DocumentView[this._documentViewIndex];
                // The previous value is restored and the flag is set, so a second Undo does
                // nothing until Redo runs.
                documentView.ChangeStateProperty(this._textStateProperty, this._previousData);
                this._reverse = true;
            }
        }
    }
}

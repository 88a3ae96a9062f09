/*
 * Records a change to a text document view's character settings so that it can be undone and
 * redone. Undo and Redo swap the view between the old and new settings lists and restore the same
 * selection range in both directions. Execute does nothing, so the new settings must already be
 * applied when the command is recorded. _reverse starts false, so Undo must run before Redo has
 * any effect. The flag also makes repeated Undo or Redo calls no-ops until the opposite call runs.
 */
using System.Collections.Generic;
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Text;

namespace Ixtador.Forms.Cad.TextEditor
{
    internal class CharacterSettingsCommand : ICommand
    {
        /// <summary>
        /// Both lists are kept by reference, as given. Changes the caller makes to them later show
        /// up when the command applies them.
        /// </summary>
        private List<CharacterSetting> _oldCharacterSettings;
        private List<CharacterSetting> _newCharacterSettings;
        private int _selectionStartPosition;        
        private int _documentViewIndex;
        private int _selectionLength;
        /// <summary>
        /// This is true after Undo and false after Redo, which keeps the two calls strictly
        /// alternating.
        /// </summary>
        private bool _reverse;

        public CharacterSettingsCommand(List<CharacterSetting> oldCharacterSettings, List<CharacterSetting> newCharacterSettings,
                  int documentViewIndex, int selectionStartPosition, int selectionLength)
        {
            this._oldCharacterSettings = oldCharacterSettings;
            this._newCharacterSettings = newCharacterSettings;
            this._documentViewIndex = documentViewIndex;
            this._selectionStartPosition = selectionStartPosition;
            this._selectionLength = selectionLength;
        }
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if(this._reverse)
            {
                // The view is looked up by index at each call rather than held, so the index must
                // still point to the same view when Undo or Redo runs.
                TextDocumentView documentView = (TextDocumentView)undoRedoInfoProvider.DocumentView[this._documentViewIndex];
                documentView.CharacterSettings = this._newCharacterSettings;
                // Only one range is stored, so the same selection is restored after both Undo and
                // Redo.
                documentView.SetSelection(this._selectionStartPosition, this._selectionLength);

                // The first setting is passed on as the used setting. An empty list leaves the
                // view's used setting as it was.
                if(this._newCharacterSettings.Count > 0)
                {
                    documentView.UpdateUsedCharacterSettings(this._newCharacterSettings[0]);
                }

                this._reverse = false;
            }
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if(!this._reverse)
            {
                TextDocumentView documentView = (TextDocumentView)undoRedoInfoProvider.DocumentView[this._documentViewIndex];
                documentView.CharacterSettings = this._oldCharacterSettings;
                documentView.SetSelection(this._selectionStartPosition, this._selectionLength);
                
                // As in Redo, an empty old list skips updating the used setting.
                if(this._oldCharacterSettings.Count > 0)
                {
                    documentView.UpdateUsedCharacterSettings(this._oldCharacterSettings[0]);
                }

                this._reverse = true;
            }
        }
    }
}

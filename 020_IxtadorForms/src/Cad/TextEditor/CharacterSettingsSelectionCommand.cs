/*
 * Records a character settings change that also moved the selection, so that it can be undone and
 * redone. Undo restores the old settings with the previous selection, and Redo restores the new
 * settings with the new selection. Execute does nothing, so the change must already be applied
 * when the command is recorded. _reverse starts false, so the first effective call is Undo. After
 * that, Undo and Redo must alternate, and a repeated call of the same kind does nothing.
 */
using System.Collections.Generic;
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Text;

namespace Ixtador.Forms.Cad.TextEditor
{
    internal class CharacterSettingsSelectionCommand : ICommand
    {
        private int _newSelectionStartPosition;
        private int _previousSelectionStartPosition;
        /// <summary>
        /// Separate selection ranges are stored for the two states, unlike
        /// CharacterSettingsCommand, which restores one range both ways.
        /// </summary>
        private int _newSelectionLength;
        private int _previousSelectionLength;
        private int _documentViewIndex;
        /// <summary>
        /// Both lists are kept by reference, as passed in. Later changes to them by the caller
        /// affect what Undo and Redo apply.
        /// </summary>
        private List<CharacterSetting> _oldCharacterSettings;
        private List<CharacterSetting> _newCharacterSettings;        
        /// <summary>
        /// This flag is true once Undo has run. It guards against applying the same state twice.
        /// </summary>
        private bool _reverse;

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterSettingsSelectionCommand"/> class.
        /// </summary>
        /// <param name="previousCharacterSettings">The old character settings.</param>
        /// <param name="newCharacterSettings">The new character settings.</param>
        /// <param name="documentViewIndex">Document view index.</param>
        /// <param name="previousSelectionStartPosition">Start position of the old selection.</param>
        /// <param name="previousSelectionLength">The length of the old selection.</param>
        /// <param name="newSelectionStartPosition">Start position of the new selection.</param>
        /// <param name="newSelectionLength">The length of the new selection.</param>
        public CharacterSettingsSelectionCommand(List<CharacterSetting> previousCharacterSettings, List<CharacterSetting> newCharacterSettings,
                     int documentViewIndex, int previousSelectionStartPosition, int previousSelectionLength,
                     int newSelectionStartPosition, int newSelectionLength)
        {            
            this._oldCharacterSettings = previousCharacterSettings;
            this._newCharacterSettings = newCharacterSettings;
            this._documentViewIndex = documentViewIndex;            
            this._previousSelectionStartPosition = previousSelectionStartPosition;
            this._previousSelectionLength = previousSelectionLength;
            this._newSelectionStartPosition = newSelectionStartPosition;
            this._newSelectionLength = newSelectionLength;
        }

        /// <summary>
        /// Nothing happens on first execution. The caller has already applied the new settings and
        /// selection before recording the command.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Redo only acts after an Undo, since _reverse is false on a new command.
            if(this._reverse)
            {
                // The view is fetched by index from the provider on each call. The index must stay
                // valid for the command's lifetime.
                TextDocumentView documentView = (TextDocumentView)undoRedoInfoProvider.DocumentView[this._documentViewIndex];

                documentView.CharacterSettings = this._newCharacterSettings;
                // The settings are assigned before the selection is set, and both use the new
                // state. For example, a previous range of 2 and 3 becomes a range of 5 and 0 again
                // on Redo.
                documentView.SetSelection(this._newSelectionStartPosition, this._newSelectionLength);

                // The first entry of the list becomes the used setting. An empty list skips this
                // step.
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
                // Undo puts back the previous range, not the new one, so the caret returns to
                // where it was before the change.
                documentView.SetSelection(this._previousSelectionStartPosition, this._previousSelectionLength);

                if(this._oldCharacterSettings.Count > 0)
                {
                    documentView.UpdateUsedCharacterSettings(this._oldCharacterSettings[0]);
                }

                // Setting the flag here means a second Undo does nothing until Redo runs.
                this._reverse = true;
            }
        }
    }
}

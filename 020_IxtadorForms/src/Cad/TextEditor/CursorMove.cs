/*
 * An undo/redo command that swaps a text editor's character settings and cursor position between a
 * before state and an after state. Both states are captured at construction. Undo writes the old
 * list and cursor into the editor and Redo writes the new ones; each then applies the list's first
 * setting if the list is not empty. A flag makes the two calls alternate, starting with Undo.
 */
using System.Collections.Generic;
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.TextEditor
{
    internal class CursorMove : ICommand
    {
        List<CharacterSetting> listOfCharacterSettings;
        List<CharacterSetting> newListOfCharacterSettings;
        int oldCursorPositionX;
        int oldCursorPositionY;
		int cursorPositionX;
		int cursorPositionY;
		int textEditorIndex;
        /// <summary>
        /// Guards against repeats: two Undo calls in a row restore the old state only once.
        /// </summary>
        bool undo = false;
        public CursorMove(List<CharacterSetting> oldListOfCharacterSettings, List<CharacterSetting> newListOfCharacterSettings, int textEditorIndex, int oldCursorPositionX, int oldCursorPositionY, int intersectPositionX, int intersectPositionY)
        {
            this.listOfCharacterSettings = oldListOfCharacterSettings;
            this.newListOfCharacterSettings = newListOfCharacterSettings;
            this.textEditorIndex = textEditorIndex;
			this.oldCursorPositionX = oldCursorPositionX;
            this.oldCursorPositionY = oldCursorPositionY;
            this.cursorPositionX = intersectPositionX;
            this.cursorPositionY = intersectPositionY;
        }

        /// <summary>
        /// Does nothing: the new text and cursor are applied only by Redo, and the old ones only by
        /// Undo.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (undo == true)
            {
                // The editor is looked up by index on each call rather than held, and it must be a
                // TextEditorForm or the cast throws.
                TextEditorForm textEditor = (TextEditorForm)undoRedoInfoProvider.GetReference(textEditorIndex);
                textEditor.SetTxtFromUndoRedo(newListOfCharacterSettings);
                textEditor.MoveCursorTo(cursorPositionX, cursorPositionY);
                if (newListOfCharacterSettings.Count > 0)
                {
                    textEditor.ApplyCharacterSetting(newListOfCharacterSettings[0]);
                }
                undo = false;
            }
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (undo == false)
            {
                TextEditorForm textEditor = (TextEditorForm)undoRedoInfoProvider.GetReference(textEditorIndex);
                textEditor.SetTxtFromUndoRedo(listOfCharacterSettings);
                textEditor.MoveCursorTo(oldCursorPositionX, oldCursorPositionY);
                if (listOfCharacterSettings.Count > 0)
                {
                    textEditor.ApplyCharacterSetting(listOfCharacterSettings[0]);
                }
                undo = true;
            }
        }
    }
}

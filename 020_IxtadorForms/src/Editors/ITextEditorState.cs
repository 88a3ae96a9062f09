using System.Collections.Generic;
using Ixtador.Framework.Text;

namespace Ixtador.Forms.Editors
{
    /// <summary>
    /// What the text editor's undo and redo commands put back into the editor.
    /// </summary>
    internal interface ITextEditorState
    {
        void RestoreCharacters(List<CharacterSetting> settings);

        void RestoreSelection(int anchor, int caretPosition);

        void RestoreState(TextStateProperty property, object value);

        void RestoreDefaultSetting(CharacterSetting setting);
    }
}

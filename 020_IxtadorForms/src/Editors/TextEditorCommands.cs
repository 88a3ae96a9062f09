using System.Collections.Generic;
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Editors
{
	/// <summary>
	/// Undo step of typing, pasting, inserting or cutting: the characters and the selection (anchor
	/// and caret) before and after. The editor has made the change when the step is recorded, so
	/// Execute does nothing; the editor is found by its undo target id.
	/// </summary>
	internal class TextEditCommand : ICommand
	{
		private readonly List<CharacterSetting> before;
		private readonly List<CharacterSetting> after;
		private readonly int targetId;
		private readonly int oldAnchor;
		private readonly int oldCaret;
		private readonly int newAnchor;
		private readonly int newCaret;

		public TextEditCommand(List<CharacterSetting> before, List<CharacterSetting> after, int targetId, int oldAnchor, int oldCaret, int newAnchor, int newCaret)
		{
			this.before = before;
			this.after = after;
			this.targetId = targetId;
			this.oldAnchor = oldAnchor;
			this.oldCaret = oldCaret;
			this.newAnchor = newAnchor;
			this.newCaret = newCaret;
		}

		public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
		}

		public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			ITextEditorState editor = (ITextEditorState)undoRedoInfoProvider.GetTargetById(targetId);
			editor.RestoreCharacters(before);
			editor.RestoreSelection(oldAnchor, oldCaret);
		}

		public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			ITextEditorState editor = (ITextEditorState)undoRedoInfoProvider.GetTargetById(targetId);
			editor.RestoreCharacters(after);
			editor.RestoreSelection(newAnchor, newCaret);
		}
	}

	/// <summary>
	/// Undo step of deleting characters.
	/// </summary>
	internal class TextDeleteCommand : TextEditCommand
	{
		public TextDeleteCommand(List<CharacterSetting> before, List<CharacterSetting> after, int targetId, int oldAnchor, int oldCaret, int newAnchor, int newCaret)
			: base(before, after, targetId, oldAnchor, oldCaret, newAnchor, newCaret)
		{
		}
	}

	/// <summary>
	/// Undo step of formatting characters: the characters before and after; the selection stays.
	/// </summary>
	internal class CharacterFormatCommand : TextEditCommand
	{
		public CharacterFormatCommand(List<CharacterSetting> before, List<CharacterSetting> after, int targetId, int anchor, int caret)
			: base(before, after, targetId, anchor, caret, anchor, caret)
		{
		}
	}

	/// <summary>
	/// Undo step of formatting at the start of the text, where typing takes the default setting.
	/// Clones are restored, so later formatting does not change the kept settings.
	/// </summary>
	internal class DefaultSettingCommand : ICommand
	{
		private readonly CharacterSetting oldSetting;
		private readonly CharacterSetting newSetting;
		private readonly int targetId;

		public DefaultSettingCommand(CharacterSetting oldSetting, CharacterSetting newSetting, int targetId)
		{
			this.oldSetting = oldSetting;
			this.newSetting = newSetting;
			this.targetId = targetId;
		}

		public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
		}

		public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			((ITextEditorState)undoRedoInfoProvider.GetTargetById(targetId)).RestoreDefaultSetting(oldSetting.Clone());
		}

		public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			((ITextEditorState)undoRedoInfoProvider.GetTargetById(targetId)).RestoreDefaultSetting(newSetting.Clone());
		}
	}

	/// <summary>
	/// Undo step of a text box setting (width, tabs, alignment, word wrap, line spacing): its old
	/// and new value.
	/// </summary>
	internal class TextStateCommand : ICommand
	{
		private readonly int targetId;
		private readonly TextStateProperty property;
		private readonly object oldValue;
		private readonly object newValue;

		public TextStateCommand(int targetId, TextStateProperty property, object oldValue, object newValue)
		{
			this.targetId = targetId;
			this.property = property;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
		}

		public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			((ITextEditorState)undoRedoInfoProvider.GetTargetById(targetId)).RestoreState(property, oldValue);
		}

		public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			((ITextEditorState)undoRedoInfoProvider.GetTargetById(targetId)).RestoreState(property, newValue);
		}
	}
}

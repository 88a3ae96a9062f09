/*
 * An action that is executed, undone and redone against an undo/redo info provider.
 */
namespace Ixtador.Framework.UndoRedo
{
	public interface ICommand
	{
		void Execute (IUndoRedoInfoProvider undoRedoInfoProvider);
		void Undo (IUndoRedoInfoProvider undoRedoInfoProvider);
		void Redo (IUndoRedoInfoProvider undoRedoInfoProvider);
	}
}

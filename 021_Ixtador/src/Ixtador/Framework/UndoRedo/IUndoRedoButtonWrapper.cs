/*
 * Wraps a button so that undo/redo state can enable or disable it.
 */
namespace Ixtador.Framework.UndoRedo
{
	public interface IUndoRedoButtonWrapper
	{
		void EnableButton ();
		void DisableButton ();
	}
}

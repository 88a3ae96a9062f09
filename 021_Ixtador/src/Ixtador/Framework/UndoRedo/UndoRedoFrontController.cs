/*
 * Empty class: its constructor does nothing and it has no other member.
 */
namespace Ixtador.Framework.UndoRedo
{
    public class UndoRedoFrontController
    {
        #region CONSTRUCTORS

        public UndoRedoFrontController()
        {
        }
        #endregion

    }
}

using Ixtador.Framework.UndoRedo;

namespace Ixtador.Framework
{
    /// <summary>
    /// Text forms of framework objects, as shown in the undo and redo history.
    /// </summary>
    public static class IxtadorString
    {
        public static string ToString(ActionToken token)
        {
            return token.ActionName;
        }
    }
}

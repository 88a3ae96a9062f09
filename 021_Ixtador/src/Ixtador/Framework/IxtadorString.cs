using Ixtador.Framework.UndoRedo;

namespace Ixtador.Framework
{
    /// <summary>
    /// Text forms of framework objects, as shown in the undo and redo history.
    /// </summary>
    public static class IxtadorString
    {
        /// <summary>
        /// The size a unit has when nothing gives it one: one unit per inch, as Unit starts.
        /// </summary>
        public const float DefaultUnitsPerInch = 1f;

        public static string ToString(ActionToken token)
        {
            return token.ActionName;
        }
    }
}

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Texts of the arc inserting actions: the missing-argument messages and the undo step name.
    /// </summary>
    internal static class Dict
    {
        internal const string ActionReceiverObjectNotExist = "The action receiver does not exist.";

        internal const string CanvaseKeyEventArgObjectNotExist = "The canvas key event arguments do not exist.";

        internal const string CanvaseMouseEventArgObjectNotExist = "The canvas mouse event arguments do not exist.";

        internal const string InsertShape = "Insert shape";
    }
}

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Names of the undo steps the inserting actions record.
    /// </summary>
    internal static class IxtadorCommandNames
    {
        internal const string Undo_LineInsert = "Insert line";

        internal const string Undo_PolylineInsert = "Insert polyline";
    }
}

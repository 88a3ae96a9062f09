namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Texts of the inserting actions' context menu items.
    /// </summary>
    internal static class ContextMenuForCad
    {
        internal const string ContextMenuText_BezierPath = "Finish Bezier path";
    }
}

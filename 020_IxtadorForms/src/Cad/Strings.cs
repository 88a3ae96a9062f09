namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Texts of the canvas's shape helpers.
    /// </summary>
    internal static class Strings
    {
        internal static string S_CANVASUTIL_ERROR_SHAPE_NO_EXIST => "The shape does not exist in the document.";

        internal static string AskRemoveCutouts => "Grouping releases the hatches from the shapes they follow. Continue?";

        internal static string TipOfPickRegion => "Select a closed area to hatch, such as a closed polyline or shapes that close an area.";

        internal static string CmdCreateShape => "Create shape";

        internal static string DescMoveShape => "Move shape";

        internal static string LayerMustExistCurretnly => "The shape must be in a layer of the document.";

        internal static string AskUseOfCommonVariable => "Arrays and images are broken into their parts when grouped. Continue?";
    }
}

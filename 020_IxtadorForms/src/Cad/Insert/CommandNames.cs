namespace Ixtador.Framework
{
    /// <summary>
    /// The Bezier path command's name: its context menu key, prompt and undo step name.
    /// </summary>
    internal static class CommandNames
    {
        internal const string BezierPath = "Bezier path";
    }
}

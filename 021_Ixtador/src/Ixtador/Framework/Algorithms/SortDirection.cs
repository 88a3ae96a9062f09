namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The direction in which shapes are ordered.
    /// </summary>
    public enum SortDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
        Auto,
        None,
        /// <summary>
        /// Clockwise, starting upward (the nick optimizer's default order).
        /// </summary>
        ClockwiseUp,
    }
}

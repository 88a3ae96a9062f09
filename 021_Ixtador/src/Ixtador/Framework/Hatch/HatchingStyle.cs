namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Defines the hatching style. Offset and InsideOutside name the same styles as OffsetFill
    /// and OffsetInOut; the styles after RectLine are the fixed custom patterns.
    /// </summary>
    public enum HatchingStyle
    {
        None = 0,
        Line = 1,
        OffsetFill = 2,
        Offset = OffsetFill,
        OffsetInOut = 3,
        InsideOutside = OffsetInOut,
        Helix = 4,
        RectLine = 5,
        Horizontal,
        Vertical,
        ForwardDiagonal,
        Cross,
        SmallCheckerBoard,
    }
}

namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Specifies the order in which offset rings are marked.
    /// </summary>
    public enum HatchOffsetStyle
    {
        OutToInward,
        InwardToOut,
        Free,
        Smooth,
        TwoSides,
        Vertical,
    }
}

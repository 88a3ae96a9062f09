namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Specifies on which side of the boundary the border gap of a line hatch lies.
    /// </summary>
    public enum HatchLineBorderGapDirection
    {
        Inward,
        Outward,
        Vertical,
        Default,
        Both,
        Horizontal,
        None,
        Left,
    }
}

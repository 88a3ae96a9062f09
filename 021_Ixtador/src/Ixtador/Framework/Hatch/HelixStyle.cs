namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Specifies the direction in which a helix hatch runs.
    /// </summary>
    public enum HelixStyle
    {
        OutToInward,
        InwardToOut,
        Centered,
        Helix,
        TwoSides,
    }
}

namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// The fill type of a line hatch in the native parameter block; 0 is a plain line hatch.
    /// </summary>
    public enum HatchPatternType
    {
        Solid = 1,
        Spray = 2,
    }
}

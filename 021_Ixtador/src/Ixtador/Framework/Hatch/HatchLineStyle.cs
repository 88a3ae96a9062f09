namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Specifies how the lines of a line hatch are connected and repeated.
    /// </summary>
    public enum HatchLineStyle
    {
        Unidirectional,
        DoubleFill,
        Serpentine,
        SerpentineConnected,
        Hatch2Times,
        Hatch3Times,
        OnlyTrack,
        ZigZag,
        NoLine,
        Straight,
        Arc,
        SemiCircle,
        FullCircle,
        Diamond,
        Concrete,
        Footing,
        Setback,
        Steel,
        SolidWhiteWhiteOutlineHatch,
    }
}

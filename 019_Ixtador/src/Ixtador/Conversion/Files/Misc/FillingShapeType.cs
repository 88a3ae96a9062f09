namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// Kind of filling a reader found on a closed shape, reported through FilledShapeFound so that
    /// the caller can supply hatch patterns for it. The solid and hatch fillings come first
    /// (up to Hatch), then the ones handlers may leave unfilled.
    /// </summary>
    public enum FillingShapeType
    {
        Undefined,
        Solid,
        SolidHatch,
        Hatch,
        Gradient,
        Text,
        ShapeFill,
        Circle,
        Ellipse,
        Rectangle,
        RoundRectangle,
        Arc,
        Sector,
        Polyarc,
        Spiral
    }
}

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// Kind of a DXF entity read from the ENTITIES or BLOCKS section.
    /// </summary>
    public enum DxfShapeType
    {
        Line,
        LwPolyline,
        Polyline,
        Vertex,
        Mline,
        Point,
        Trace,
        Solid,
        ThreeDFace,
        Spline,
        EllipticArc,
        Insert,
        Mtext,
        Text,
        Hatch,
        Helix,
        Shape,
        Dimension,
        Ray,
        Xline,
        Viewport,
        Image
    }
}

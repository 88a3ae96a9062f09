namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// Which entity an elliptic arc entity was read from: an ARC, a CIRCLE or an ELLIPSE.
    /// </summary>
    public enum ShapeManipulatingType
    {
        Ellipse,
        CircularArc,
        Circle
    }
}

/*
 * Kinds of shape with implicit values, running from None at 0 to TextBox at 11.
 */
namespace WelveVex.Extension.Shapes
{
    public enum ShapeType
    {
        None,
        Dot,
        Line,
        Arc,
        Circle,
        Polyline,
        LinearBarcode,
        DataMatrixBarcode,
        QRCodeBarcode,
        Group,
        Hatch,
        TextBox
    }
}

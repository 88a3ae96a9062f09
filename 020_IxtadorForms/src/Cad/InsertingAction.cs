/*
 * Enumerates the kinds of insertion the canvas can start, from dots, lines, arcs and polylines to
 * text, images, barcodes and the Delay, WaitForIO and WritePort steps. Values are implicit, from
 * Dot = 0 through WritePort = 37, so inserting a member shifts every later value.
 */
namespace Ixtador.Forms.Cad
{
    public enum InsertingAction
    {
        Dot,
        Line2Pt,
        LineContinues2Pt,
        LineSLA,
        LineContinuesSLA,
        Circle2Pt,
        Circle3Pt,
        CircleCR,
        CircleCD,
        CircleTTR,
        ArcSCEA,
        ArcCSEA,
        ArcSEC,
        ArcCRSAEA,
        ArcSET,
        Arc3Pt,
        EllipseCAB,
        EllipseAB,
        EllipticalArcABSAEA,
        EllipticalArcCABSAEA,
        Rectangle2Pt,
        PolylinePoints,        
        PolylineLA,
        InscribeSymmetricPolygon,
        CircumscribeSymmetricPolygon,
        BezierPath,
        TextHorizontal,
        Image,
        Logo,
        SimpleText,
        FreehandPath,
        Path,
        PathText,
        Barcode,
        Spiral,
        Delay,
        WaitForIO,
        WritePort,
    }

}

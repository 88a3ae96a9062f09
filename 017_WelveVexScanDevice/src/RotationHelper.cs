using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Turns a shape counter-clockwise by angle (radians) about refPoint in the XY plane, as
    /// DrillShape.RotateShape does: its points turn about refPoint and its own angle grows by
    /// angle; a hatch turns its boundaries and a group its members.
    /// </summary>
    internal static class RotationHelper
    {
        public static void Rotate(ScanShape shape, float angle, Point3D refPoint)
        {
            foreach (Point3D point in MoveHelper.GetPoints(shape))
            {
                point.Rotate(angle, refPoint);
            }
            switch (shape.ShapeType)
            {
                case ScanShapeType.Dot:
                    DotShape dot = (DotShape)shape;
                    Point3D dotPoint = new Point3D(dot.X, dot.Y, dot.Z);
                    dotPoint.Rotate(angle, refPoint);
                    dot.X = dotPoint.X;
                    dot.Y = dotPoint.Y;
                    break;
                case ScanShapeType.Arc:
                    ((ArcShape)shape).StartAngle += angle;
                    break;
                case ScanShapeType.Circle:
                    ((CircleShape)shape).StartAngle += angle;
                    break;
                case ScanShapeType.Ellipse:
                    ((EllipseShape)shape).MajorAxisAngle += angle;
                    break;
                case ScanShapeType.EllipticalArc:
                    ((EllipticalArcShape)shape).MajorAxisAngle += angle;
                    break;
                case ScanShapeType.Spiral:
                    ((SpiralShape)shape).Angle += angle;
                    break;
                case ScanShapeType.Text:
                    ((TextShape)shape).Angle += angle;
                    break;
                case ScanShapeType.DynamicText:
                    ((DynamicTextShape)shape).Angle += angle;
                    break;
                case ScanShapeType.ArcText:
                    ((ArcTextShape)shape).StartAngle += angle;
                    break;
                case ScanShapeType.DynamicArcText:
                    ((DynamicArcTextShape)shape).StartAngle += angle;
                    break;
                case ScanShapeType.DataMatrix:
                    ((DataMatrixBarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.LinearBarcode:
                    ((LinearBarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.QRBarcode:
                    ((QRCodeBarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.MicroQRBarcode:
                    ((MicroQRCodeBarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.PdfBarcode:
                    ((PdfBarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.MacroPDFBarcode:
                    ((MacroPdfBarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.SemiT70516Barcode:
                    ((SemiT70516BarcodeShape)shape).Angle += angle;
                    break;
                case ScanShapeType.RasterImage:
                    ((RasterImageShape)shape).Angle += angle;
                    break;
                case ScanShapeType.DrillShape:
                    ((DrillShape)shape).RotateShape(angle, refPoint);
                    break;
                case ScanShapeType.Hatch:
                    foreach (ScanShape boundary in ((HatchShape)shape).BoundaryShapeList)
                    {
                        boundary.Rotate(angle, refPoint);
                    }
                    break;
                case ScanShapeType.GroupShape:
                    foreach (ScanShape member in ((GroupShape)shape).ShapeList)
                    {
                        member.Rotate(angle, refPoint);
                    }
                    break;
            }
        }
    }
}

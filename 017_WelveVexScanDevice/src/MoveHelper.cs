using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Moves a shape in the XY plane: its points, centre or location move by (dx, dy); a hatch
    /// moves its boundaries and a group its members. Delay, wait and port shapes have no place.
    /// </summary>
    internal static class MoveHelper
    {
        public static void Move(ScanShape shape, float dx, float dy)
        {
            foreach (Point3D point in GetPoints(shape))
            {
                point.Move(dx, dy);
            }
            switch (shape.ShapeType)
            {
                case ScanShapeType.Dot:
                    DotShape dot = (DotShape)shape;
                    dot.X += dx;
                    dot.Y += dy;
                    break;
                case ScanShapeType.DrillShape:
                    ((DrillShape)shape).MoveShape(dx, dy);
                    break;
                case ScanShapeType.Hatch:
                    foreach (ScanShape boundary in ((HatchShape)shape).BoundaryShapeList)
                    {
                        boundary.Move(dx, dy);
                    }
                    break;
                case ScanShapeType.GroupShape:
                    foreach (ScanShape member in ((GroupShape)shape).ShapeList)
                    {
                        member.Move(dx, dy);
                    }
                    break;
            }
        }

        /// <summary>
        /// The points that place a shape: its ends, vertices, control points, centre or location.
        /// </summary>
        internal static IEnumerable<Point3D> GetPoints(ScanShape shape)
        {
            switch (shape.ShapeType)
            {
                case ScanShapeType.Line:
                    return new[] { ((LineShape)shape).StartPoint, ((LineShape)shape).EndPoint };
                case ScanShapeType.DashLine:
                    return new[] { ((DashLineShape)shape).StartPoint, ((DashLineShape)shape).EndPoint };
                case ScanShapeType.Polyline:
                    return ((PolylineShape)shape).VerticeList;
                case ScanShapeType.BezierPath:
                    return ((Degree3BezierShape)shape).ControlPointList;
                case ScanShapeType.Arc:
                    return new[] { ((ArcShape)shape).CenterPoint };
                case ScanShapeType.Circle:
                    return new[] { ((CircleShape)shape).CenterPoint };
                case ScanShapeType.Ellipse:
                    return new[] { ((EllipseShape)shape).CenterPoint };
                case ScanShapeType.EllipticalArc:
                    return new[] { ((EllipticalArcShape)shape).CenterPoint };
                case ScanShapeType.Spiral:
                    return new[] { ((SpiralShape)shape).CenterPoint };
                case ScanShapeType.Text:
                    return new[] { ((TextShape)shape).Location };
                case ScanShapeType.DynamicText:
                    return new[] { ((DynamicTextShape)shape).Location };
                case ScanShapeType.ArcText:
                    return new[] { ((ArcTextShape)shape).Center };
                case ScanShapeType.DynamicArcText:
                    return new[] { ((DynamicArcTextShape)shape).Center };
                case ScanShapeType.DataMatrix:
                    return new[] { ((DataMatrixBarcodeShape)shape).Location };
                case ScanShapeType.LinearBarcode:
                    return new[] { ((LinearBarcodeShape)shape).Location };
                case ScanShapeType.QRBarcode:
                    return new[] { ((QRCodeBarcodeShape)shape).Location };
                case ScanShapeType.MicroQRBarcode:
                    return new[] { ((MicroQRCodeBarcodeShape)shape).Location };
                case ScanShapeType.PdfBarcode:
                    return new[] { ((PdfBarcodeShape)shape).Location };
                case ScanShapeType.MacroPDFBarcode:
                    return new[] { ((MacroPdfBarcodeShape)shape).Location };
                case ScanShapeType.SemiT70516Barcode:
                    return new[] { ((SemiT70516BarcodeShape)shape).Location };
                case ScanShapeType.RasterImage:
                    return new[] { ((RasterImageShape)shape).Location };
                default:
                    return new Point3D[0];
            }
        }
    }
}

using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter;

namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The WinMark drawing import: the type manager makes one before a WinMark drawing is read
    /// into the project, and the project's editor reads the drawing through one.
    /// </summary>
    internal class ImportHelper
    {
        /// <summary>
        /// Reads a WinMark drawing through the converter's reader, which also writes its JSON beside
        /// the drawing and reports a drawing it cannot read in its own message box. The reader's
        /// shapes are in millimetres, so the document is too; its lines, polylines, arcs, circles
        /// and dots go to the document's first layer, in the reader's order.
        /// </summary>
        public ShapeDocument ReadDrawing(string fileName)
        {
            ReadMKHFile reader = new ReadMKHFile();
            reader.ReadDrawing(fileName);
            ShapeDocument document = new ShapeDocument();
            document.Units = Unit.Millimeters;
            foreach (ScanShape scanShape in reader.ListOfShapeBase)
            {
                IxtadorShape shape = ImportHelper.CreateShape(scanShape);
                if (shape != null)
                {
                    document.LayerList[0].AddShapes(shape);
                }
            }
            return document;
        }

        /// <summary>
        /// The scan shape's kind as the designer's shape; arcs and circles keep their radian
        /// angles. Other kinds give null.
        /// </summary>
        private static IxtadorShape CreateShape(ScanShape scanShape)
        {
            if (scanShape is LineShape)
            {
                LineShape lineShape = (LineShape)scanShape;
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                line.StartPoint.Copy(lineShape.StartPoint.X, lineShape.StartPoint.Y, lineShape.StartPoint.Z);
                line.EndPoint.Copy(lineShape.EndPoint.X, lineShape.EndPoint.Y, lineShape.EndPoint.Z);
                return line;
            }
            if (scanShape is PolylineShape)
            {
                PolylineShape polylineShape = (PolylineShape)scanShape;
                IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                polyline.Closed = polylineShape.Closed;
                foreach (Point3D point in polylineShape.VerticeList)
                {
                    polyline.Vertices.Add(new IxtadorPoint(point.X, point.Y, point.Z));
                }
                return polyline;
            }
            if (scanShape is ArcShape)
            {
                ArcShape arcShape = (ArcShape)scanShape;
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                arc.CenterPoint.Copy(arcShape.CenterPoint.X, arcShape.CenterPoint.Y, arcShape.CenterPoint.Z);
                arc.MajorLength = arcShape.Radius;
                arc.RatioMinorMajor = 1f;
                arc.StartAngle = arcShape.StartAngle;
                arc.SweepAngle = arcShape.SweepAngle;
                return arc;
            }
            if (scanShape is CircleShape)
            {
                CircleShape circleShape = (CircleShape)scanShape;
                IxtadorEllipticalArc circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                circle.CenterPoint.Copy(circleShape.CenterPoint.X, circleShape.CenterPoint.Y, circleShape.CenterPoint.Z);
                circle.MajorLength = circleShape.Radius;
                circle.RatioMinorMajor = 1f;
                circle.StartAngle = circleShape.StartAngle;
                circle.SweepAngle = 2f * (float)System.Math.PI;
                return circle;
            }
            if (scanShape is DotShape)
            {
                DotShape dotShape = (DotShape)scanShape;
                IxtadorDot dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                dot.X = dotShape.X;
                dot.Y = dotShape.Y;
                dot.Z = dotShape.Z;
                return dot;
            }
            return null;
        }
    }
}

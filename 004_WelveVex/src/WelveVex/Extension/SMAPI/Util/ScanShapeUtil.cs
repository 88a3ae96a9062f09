namespace WelveVex.Extension.SMAPI.Util
{
    using System;
    using System.Collections.Generic;
    using A;
    using Ixtador.Framework.Shapes;
    using WelveVex.Extension.SMAPI.Operation;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;

    /// <summary>
    /// Scan shape utility.
    /// </summary>
    public static class ScanShapeUtil
    {
        /// <summary>
        /// Gets the axis-aligned bounding box of a shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="boundingBox">Receives the left top corner as Location, the width and the height.</param>
        /// <returns>false, leaving the box unchanged, when the shape has no boundary.</returns>
        public static bool GetBoundingBox(ScanShape shape, AlignedBoundingBox boundingBox)
        {
            BoundingBox boundary = new BoundingBox();
            if (!shape.Boundary(boundary))
            {
                return false;
            }

            boundingBox.Location = new Point3D(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y, 0);
            boundingBox.Width = boundary.Width;
            boundingBox.Height = boundary.Height;
            // The boundary is axis-aligned.
            boundingBox.Angle = 0;
            return true;
        }

        /// <summary>
        /// Explodes a shape into polylines. An elliptical arc (angles in radians, MajorLength the
        /// major radius) gives one polyline; any other shape comes back as it is.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="accuracy">The largest distance of a chord from the curve.</param>
        /// <returns>The exploded shapes.</returns>
        public static ICollection<ScanShape> ExplodeShape(ScanShape shape, float accuracy)
        {
            List<ScanShape> shapes = new List<ScanShape>();
            EllipticalArcShape arc = shape as EllipticalArcShape;
            if (arc == null)
            {
                shapes.Add(shape);
                return shapes;
            }

            float radiusX = arc.MajorLength;
            float radiusY = arc.MajorLength * arc.RatioMinorMajor;
            float sweep = Math.Abs(arc.SweepAngle);

            // Chord sagitta rule on the larger radius: a step s bulges r(1 - cos(s/2)). A tolerance
            // of half the minor radius or more gives four chords.
            float step = accuracy < 0.5f * Math.Min(radiusX, radiusY)
                ? 2 * (float)Math.Acos(1 - accuracy / Math.Max(radiusX, radiusY))
                : sweep / 4;
            int count = Math.Max(1, (int)Math.Ceiling(sweep / step));
            bool closed = sweep >= 2 * (float)Math.PI;

            float cos = (float)Math.Cos(arc.MajorAxisAngle);
            float sin = (float)Math.Sin(arc.MajorAxisAngle);
            PolylineShape polyline = new PolylineShape();
            // A full turn ends on its start point, which the closed polyline does not repeat.
            for (int i = 0; i <= (closed ? count - 1 : count); i++)
            {
                double angle = arc.StartAngle + (double)arc.SweepAngle * i / count;
                float x = radiusX * (float)Math.Cos(angle);
                float y = radiusY * (float)Math.Sin(angle);
                polyline.AddVertex(new Point3D(arc.CenterPoint.X + x * cos - y * sin, arc.CenterPoint.Y + x * sin + y * cos, arc.CenterPoint.Z));
            }

            polyline.Closed = closed;
            shapes.Add(polyline);
            return shapes;
        }

        /// <summary>
        /// New layers (each keeping its source layer's settings) holding the layers' shapes
        /// flattened into dots and polylines within the tolerance.
        /// </summary>
        internal static IList<IxtadorLayer> PortingToOrFlatten(IList<IxtadorLayer> layerList, float tolerance)
        {
            List<IxtadorLayer> result = new List<IxtadorLayer>();
            foreach (IxtadorLayer layer in layerList)
            {
                IxtadorLayer flatLayer = new IxtadorLayer();
                flatLayer.Copy(layer);
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    flatLayer.AddShapes(SmapiShapeExploderHelper.Explode(shape, ExplodeMode.DotsAndPolylines, tolerance));
                }
                result.Add(flatLayer);
            }
            return result;
        }

        /// <summary>
        /// Raises the shapes by dz.
        /// </summary>
        internal static void Move(IList<IxtadorShape> shapes, float dz)
        {
            foreach (IxtadorShape shape in shapes)
            {
                SetShapeZ(shape, dz);
            }
        }

        /// <summary>
        /// Raises every point of the shape by dz (the points 025's GetElevation reads the height
        /// from, and all the others).
        /// </summary>
        internal static void SetShapeZ(IxtadorShape shape, float dz)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Dot:
                    ((IxtadorDot)shape).Z += dz;
                    break;
                case IxtadorShapeType.Line:
                    ((IxtadorLine)shape).StartPoint.Z += dz;
                    ((IxtadorLine)shape).EndPoint.Z += dz;
                    break;
                case IxtadorShapeType.Polyline:
                    foreach (IxtadorPoint point in ((IxtadorPolyline)shape).Vertices)
                    {
                        point.Z += dz;
                    }
                    break;
                case IxtadorShapeType.BezierPath:
                    foreach (IxtadorPoint point in ((IxtadorBezierPath)shape).ControlPoints)
                    {
                        point.Z += dz;
                    }
                    break;
                case IxtadorShapeType.EllipticalArc:
                    ((IxtadorEllipticalArc)shape).CenterPoint.Z += dz;
                    break;
                case IxtadorShapeType.Spiral:
                    ((IxtadorSpiral)shape).CenterPoint.Z += dz;
                    break;
                case IxtadorShapeType.Barcode:
                    ((IxtadorBarcode)shape).Location.Z += dz;
                    break;
                case IxtadorShapeType.Text:
                    IxtadorText text = (IxtadorText)shape;
                    text.SetLocation(new IxtadorPoint(text.Location.X, text.Location.Y, text.Location.Z + dz));
                    break;
                case IxtadorShapeType.Image:
                    ((IxtadorImage)shape).Location.Z += dz;
                    break;
                case IxtadorShapeType.Logo:
                    IxtadorLogo logo = (IxtadorLogo)shape;
                    logo.SetLocation(logo.Location.X, logo.Location.Y, logo.Location.Z + dz);
                    break;
                case IxtadorShapeType.Group:
                    Move(((IxtadorGroup)shape).ShapeList, dz);
                    break;
                case IxtadorShapeType.Path:
                    IxtadorPath path = (IxtadorPath)shape;
                    IxtadorPoint start = new IxtadorPoint(path.StartPointOfPath.X, path.StartPointOfPath.Y, path.StartPointOfPath.Z);
                    foreach (Subpath subpath in path.SubpathList)
                    {
                        IxtadorShape piece = subpath.GetShape(start);
                        IxtadorPoint end = subpath.SubpathEndPoint;
                        start = new IxtadorPoint(end.X, end.Y, end.Z);
                        SetShapeZ(piece, dz);
                        subpath.SetShape(piece);
                    }
                    path.StartPointOfPath.Z += dz;
                    break;
            }
        }
    }
}

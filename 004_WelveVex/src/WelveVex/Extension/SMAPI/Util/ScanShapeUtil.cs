namespace WelveVex.Extension.SMAPI.Util
{
    using System;
    using System.Collections.Generic;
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
    }
}

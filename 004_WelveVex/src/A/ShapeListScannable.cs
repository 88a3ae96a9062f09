/*
 * Draws a list of scan shapes onto an IScanImageRenderer as dots and lines. Render builds one
 * matrix from the stored transform, scaled for the distance unit and for beam compensation, then
 * walks the shapes once. Dots, polylines and lines are transformed point by point and sent
 * straight to the renderer. Every other shape type goes to RenderExploded, which first breaks it
 * into polylines and dots. The three Transform overloads share one affine formula, and the stored
 * dwell time applies only to dots drawn directly.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace A
{
    internal class ShapeListScannable : IScannable
    {
        List<ScanShape> shapes;
        int dwellTime;
        System.Drawing.Drawing2D.Matrix transform;
        DistanceUnit distanceUnit;

        public ShapeListScannable(List<ScanShape> shapes, System.Drawing.Drawing2D.Matrix transform, int dwellTime, DistanceUnit distanceUnit)
        {
            this.shapes = shapes;
            this.transform = transform;
            this.dwellTime = dwellTime;
            this.distanceUnit = distanceUnit;
        }

        /// <summary>
        /// Applies the affine matrix to a 2D point. Elements holds m11, m12, m21, m22, dx, dy, so
        /// x' = x·m11 + y·m21 + dx and y' = x·m12 + y·m22 + dy. For example, with elements
        /// {2,0,0,2,5,0} the point (3,4) maps to (11,8). Only X and Y of target are written; its
        /// other members keep their values.
        /// </summary>
        static void Transform(Ixtador.Framework.Shapes.IxtadorPoint source, Point3D target, System.Drawing.Drawing2D.Matrix matrix)
        {
            target.X = source.X * matrix.Elements[0] + source.Y * matrix.Elements[2] + matrix.Elements[4];
            target.Y = source.X * matrix.Elements[1] + source.Y * matrix.Elements[3] + matrix.Elements[5];
        }

        static void Transform(Point3D source, Point3D target, System.Drawing.Drawing2D.Matrix matrix)
        {
            target.X = source.X * matrix.Elements[0] + source.Y * matrix.Elements[2] + matrix.Elements[4];
            target.Y = source.X * matrix.Elements[1] + source.Y * matrix.Elements[3] + matrix.Elements[5];
        }

        static void Transform(float x, float y, Point3D target, System.Drawing.Drawing2D.Matrix matrix)
        {
            target.X = x * matrix.Elements[0] + y * matrix.Elements[2] + matrix.Elements[4];
            target.Y = x * matrix.Elements[1] + y * matrix.Elements[3] + matrix.Elements[5];
        }

        /// <summary>
        /// Factor applied after the stored transform for the distance unit: 0.001 for um, 1 for mm,
        /// and 25.40006 for any other unit.
        /// </summary>
        float UnitScale
        {
            get
            {
                if (this.distanceUnit == DistanceUnit.um)
                {
                    return 0.001F;
                }
                if (this.distanceUnit == DistanceUnit.mm)
                {
                    return 1F;
                }
                return 25.40006F;
            }
        }

        /// <summary>
        /// Returns a clone, so the stored transform is not altered, with the unit scale appended so
        /// that it acts after the source transform. When the renderer reports ALLSHAPES
        /// compensation the scale is halved; other non-NONE states leave it unchanged. Example:
        /// unit um with ALLSHAPES gives 0.001 × 0.5 = 0.0005, so a transformed coordinate of 2000
        /// renders at 1.
        /// </summary>
        System.Drawing.Drawing2D.Matrix CreateRenderMatrix(System.Drawing.Drawing2D.Matrix source, IScanImageRenderer renderer)
        {
            float scale = this.UnitScale;
            if (this.distanceUnit == DistanceUnit.um)
            {
                scale = 0.001f;
            }
            else if (this.distanceUnit == DistanceUnit.mm)
            {
                scale = 1f;
            }
            if (renderer.AlwaysRenderBeamCompensated != RenderCompensatedState.NONE)
            {
                if (renderer.AlwaysRenderBeamCompensated == RenderCompensatedState.ALLSHAPES)
                {
                    scale *= 0.5f;
                }
            }
            System.Drawing.Drawing2D.Matrix matrix = source.Clone();
            matrix.Scale(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Append);
            return matrix;
        }

        /// <summary>
        /// Explodes a shape that the switch in Render does not handle and draws the pieces. The
        /// second argument to Explode is UnitScale divided by the matrix's m11; for example, mm
        /// units with m11 = 2 give 0.5, and an m11 of zero gives an infinite float. Only POLYLINE
        /// and DOT pieces are drawn, and each dot uses its own DwellTime rather than the stored
        /// one.
        /// </summary>
        void RenderExploded(ScanShape shape, IScanImageRenderer renderer, System.Drawing.Drawing2D.Matrix matrix)
        {
            IEnumerator<ScanShape> enumerator = shape.Explode(WelveVex.Extension.SMAPI.Operation.ExplodeMode.DEJUMP, UnitScale / matrix.Elements[0]).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ScanShape current = enumerator.Current;
                    if (current.ScanShapeType == ScanShapeType.POLYLINE)
                    {
                        PolylineShape polylineShape = current as PolylineShape;
                        List<Point3D> list = new List<Point3D>();
                        IEnumerator<Point3D> enumerator2 = polylineShape.GetAllPoints().GetEnumerator();
                        try
                        {
                            while (enumerator2.MoveNext())
                            {
                                Point3D point3D = enumerator2.Current;
                                Point3D point3D2 = new Point3D();
                                ShapeListScannable.Transform(point3D, point3D2, matrix);
                                list.Add(point3D2);
                            }
                        }
                        finally
                        {
                            if (enumerator2 != null)
                            {
                                enumerator2.Dispose();
                            }
                        }
                        renderer.RenderLine(list, polylineShape.LaserPower);
                    }
                    else if (current.ScanShapeType == ScanShapeType.DOT)
                    {
                        DotShape dotShape = current as DotShape;
                        Point3D dotPoint = new Point3D();
                        ShapeListScannable.Transform(dotShape.X, dotShape.Y, dotPoint, matrix);
                        renderer.RenderDot(dotPoint.X, dotPoint.Y, dotShape.LaserPower, dotShape.DwellTime);
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        public void Render(IScanImageRenderer scanImageRenderer)
        {
            // Scratch points reused across shapes; for dots and lines the renderer receives only
            // their X and Y values.
            Point3D point3D = new Point3D();
            Point3D point3D2 = new Point3D();
            System.Drawing.Drawing2D.Matrix matrix = this.CreateRenderMatrix(this.transform, scanImageRenderer);
            foreach (ScanShape scanShape in this.shapes)
            {
                switch (scanShape.ScanShapeType)
                {
                case ScanShapeType.DOT:
                    {
                        DotShape dotShape = scanShape as DotShape;
                        ShapeListScannable.Transform(dotShape.X, dotShape.Y, point3D, matrix);
                        // Dots drawn here use the scannable's stored dwell time, not the
                        // DotShape's own.
                        scanImageRenderer.RenderDot(point3D.X, point3D.Y, dotShape.LaserPower, dwellTime);
                        break;
                    }
                case ScanShapeType.POLYLINE:
                    {
                        PolylineShape polylineShape = scanShape as PolylineShape;
                        List<Point3D> list = new List<Point3D>();
                        IEnumerator<Point3D> enumerator2 = polylineShape.GetAllPoints().GetEnumerator();
                        try
                        {
                            while (enumerator2.MoveNext())
                            {
                                ShapeListScannable.Transform(enumerator2.Current, point3D, matrix);
                                list.Add(point3D);
                                // A new point is needed after each Add because the list keeps the
                                // reference; reusing one object would make every entry equal the
                                // last point.
                                point3D = new Point3D();
                            }
                        }
                        finally
                        {
                            if (enumerator2 != null)
                            {
                                enumerator2.Dispose();
                            }
                        }
                        scanImageRenderer.RenderLine(list, polylineShape.LaserPower);
                        break;
                    }
                case ScanShapeType.LINE:
                    {
                        LineShape lineShape = scanShape as LineShape;
                        ShapeListScannable.Transform(lineShape.Start, point3D, matrix);
                        ShapeListScannable.Transform(lineShape.End, point3D2, matrix);
                        // Heights come from the untransformed endpoints, since Transform writes
                        // only X and Y.
                        scanImageRenderer.RenderLine(point3D.X, point3D.Y, lineShape.Start.Height, point3D2.X, point3D2.Y, lineShape.End.Height);
                        break;
                    }
                // Every other shape type is exploded into polylines and dots before drawing.
                default:
                    RenderExploded(scanShape, scanImageRenderer, matrix);
                    break;
                }
            }
        }
    }
}

/*
 * Draws a list of scan shapes onto a scan image renderer after mapping their coordinates through
 * an affine transform combined with a unit-dependent scale. Render builds the render matrix once
 * and then walks the shapes in order. Dots, lines and polylines are transformed point by point and
 * handed straight to the renderer. Any other shape type goes to RenderExploded, which first breaks
 * it into polylines and dots using a tolerance that depends on the distance unit. The three
 * TransformPoint overloads share the same arithmetic and write into a point the caller supplies.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using A;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Point3D = WelveVex.ScanDevice.Base.Point3D;

namespace WelveVex.Extension.SMAPI.Rendering
{
    internal class ShapeListScannable : IScannable
    {
        /// <summary>
        /// Shapes are rendered in list order.
        /// </summary>
        private List<ScanShape> shapes;

        /// <summary>
        /// Value given to the renderer for dots found directly in the shape list.
        /// </summary>
        private int dotValue;

        /// <summary>
        /// Base transform, which Render combines with the unit scale on each call.
        /// </summary>
        private Matrix transform;

        /// <summary>
        /// Selects both the render scale and the break-up tolerance.
        /// </summary>
        private DistanceUnit unit;

        public ShapeListScannable(List<ScanShape> shapes, Matrix transform, int dotValue, DistanceUnit unit)
        {
            this.shapes = shapes;
            this.transform = transform;
            this.dotValue = dotValue;
            this.unit = unit;
        }

        /// <summary>
        /// Applies the six matrix values as an affine map: the first result is x*m[0] + y*m[2] +
        /// m[4] and the second is x*m[1] + y*m[3] + m[5]. For example, with values {2,0,0,2,5,7}
        /// the point (1,3) becomes (7,13). Only these two values of target are set here.
        /// </summary>
        private static void TransformPoint(IxtadorPoint source, Point3D target, Matrix matrix)
        {
            ZDF.A(target, EQE.A(source) * IHF.A(matrix)[0] + DQE.A(source) * IHF.A(matrix)[2] + IHF.A(matrix)[4]);
            XDF.A(target, EQE.A(source) * IHF.A(matrix)[1] + DQE.A(source) * IHF.A(matrix)[3] + IHF.A(matrix)[5]);
        }

        /// <summary>
        /// Same mapping as the overload above, for a source that is itself a Point3D.
        /// </summary>
        private static void TransformPoint(Point3D source, Point3D target, Matrix matrix)
        {
            ZDF.A(target, ZIF.A(source) * IHF.A(matrix)[0] + YIF.A(source) * IHF.A(matrix)[2] + IHF.A(matrix)[4]);
            XDF.A(target, ZIF.A(source) * IHF.A(matrix)[1] + YIF.A(source) * IHF.A(matrix)[3] + IHF.A(matrix)[5]);
        }

        /// <summary>
        /// Same mapping for loose coordinates, used for dot positions.
        /// </summary>
        private static void TransformPoint(float x, float y, Point3D target, Matrix matrix)
        {
            ZDF.A(target, x * IHF.A(matrix)[0] + y * IHF.A(matrix)[2] + IHF.A(matrix)[4]);
            XDF.A(target, x * IHF.A(matrix)[1] + y * IHF.A(matrix)[3] + IHF.A(matrix)[5]);
        }

        /// <summary>
        /// Break-up tolerance, with one value for millimetres and another for every other unit.
        /// </summary>
        private float ExplodeTolerance
        {
            get
            {
                if (unit == DistanceUnit.Millimeters)
                {
                    return JNE.dtf(10476);
                }

                return JNE.dtf(10480);
            }
        }

        /// <summary>
        /// The factor starts at 1000 and, for millimetres, is divided by 1000000, giving 0.001;
        /// other units keep 1000. It is applied equally to both axes with MatrixOrder.Prepend on
        /// the matrix obtained from source.
        /// </summary>
        private Matrix CreateRenderMatrix(Matrix source, IScanImageRenderer renderer)
        {
            float scale = 1000f;
            if (unit == DistanceUnit.Millimeters)
            {
                scale /= 1000000f;
            }

            Matrix matrix = FVF.A(source);
            CJF.A(matrix, scale, scale, MatrixOrder.Prepend);
            return matrix;
        }

        /// <summary>
        /// Breaks a shape up with ExplodeMode.None and renders the resulting polylines and dots;
        /// results of any other type are skipped.
        /// </summary>
        private void RenderExploded(ScanShape shape, IScanImageRenderer renderer, Matrix matrix)
        {
            // The tolerance is divided by the x scale element so the tolerance stays the same size
            // after rendering.
            IList<ScanShape> list = DJE.dsd(shape, ExplodeMode.None, ExplodeTolerance / IHF.A(matrix)[0]);
            foreach (ScanShape item in list)
            {
                if (YZF.A(item) == ScanShapeType.Polyline)
                {
                    PolylineShape polylineShape = item as PolylineShape;
                    List<Point3D> list2 = EDF.A();
                    foreach (Point3D item2 in SYF.A(NZF.A(polylineShape)))
                    {
                        // A new point is created per vertex, so each list entry is a separate
                        // object.
                        Point3D point3D = NHG.A();
                        TransformPoint(item2, point3D, matrix);
                        DDF.A(list2, point3D);
                    }

                    QFH.A(renderer, list2, OZF.A(polylineShape));
                }
                else if (YZF.A(item) == ScanShapeType.Dot)
                {
                    DotShape dotShape = item as DotShape;
                    // Dots from a broken-up shape go through the render matrix like the
                    // polylines, and they keep their own value, not dotValue.
                    Point3D dotPoint = NHG.A();
                    TransformPoint(XZF.A(dotShape), WZF.A(dotShape), dotPoint, matrix);
                    PFH.A(renderer, ZIF.A(dotPoint), YIF.A(dotPoint), VZF.A(dotShape), TZF.A(dotShape));
                }
            }
        }

        public void Render(IScanImageRenderer scanImageRenderer)
        {
            Point3D firstPoint = NHG.A();
            Point3D secondPoint = NHG.A();
            // Built once per call and shared by every shape.
            Matrix renderMatrix = CreateRenderMatrix(transform, scanImageRenderer);
            foreach (ScanShape shape in shapes)
            {
                ScanShapeType scanShapeType = YZF.A(shape);
                switch (scanShapeType)
                {
                    case ScanShapeType.Dot:
                    {
                        DotShape dotShape = shape as DotShape;
                        // firstPoint can be reused for dots and lines because its coordinates are
                        // read right after transforming.
                        TransformPoint(XZF.A(dotShape), WZF.A(dotShape), firstPoint, renderMatrix);
                        PFH.A(scanImageRenderer, ZIF.A(firstPoint), YIF.A(firstPoint), VZF.A(dotShape), this.dotValue);
                        break;
                    }

                    case ScanShapeType.Line:
                    {
                        LineShape lineShape = shape as LineShape;
                        TransformPoint(SZF.A(lineShape), firstPoint, renderMatrix);
                        TransformPoint(QZF.A(lineShape), secondPoint, renderMatrix);
                        // The third value for each endpoint is read from the untransformed source
                        // point.
                        RFH.A(scanImageRenderer, ZIF.A(firstPoint), YIF.A(firstPoint), JSE.A(SZF.A(lineShape)), ZIF.A(secondPoint), YIF.A(secondPoint), JSE.A(QZF.A(lineShape)));
                        break;
                    }

                    case ScanShapeType.Polyline:
                    {
                        PolylineShape polylineShape = shape as PolylineShape;
                        List<Point3D> list2 = EDF.A();
                        foreach (Point3D item in SYF.A(NZF.A(polylineShape)))
                        {
                            TransformPoint(item, firstPoint, renderMatrix);
                            DDF.A(list2, firstPoint);
                            // Replacing firstPoint after each add keeps the list entries distinct.
                            // Without it, every vertex would be the same object holding the last
                            // coordinates, and later dots or lines would overwrite them too.
                            firstPoint = NHG.A();
                        }

                        QFH.A(scanImageRenderer, list2, OZF.A(polylineShape));
                        break;
                    }

                    // Any other shape type goes through the break-up path.
                    default:
                        RenderExploded(shape, scanImageRenderer, renderMatrix);
                        break;
                }
            }
        }
    }
}

/*
 * Extension helpers that append shapes to a ScanLayer and build cutter-compensated copies of scan
 * shapes. Circles, arcs, ellipses and elliptical arcs are cloned and have a radius grown or shrunk
 * by CutterCompensationValue. Polylines and cubic Béziers are converted to an IxtadorShape, offset
 * by LineWidth in GenerateCompensatedShapes, and converted back into a list of ScanShape. A null
 * result means nothing was generated, or an inward value reached the radius, in which case a
 * warning box is shown first. Scale forwards to ShapeConverter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.Extension.SMAPI.Properties;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Controls;

public static class ShapeSupporter
{
    /// <summary>
    /// Offsets the shape by lineWidth through ShapeConverter.GenerateOffsetShapes, stamps
    /// maxArcRadius on each resulting polyline point or dot, and converts each one back to a
    /// ScanShape. Returns null when lineWidth is not positive or the shape is null, and an empty
    /// list when the offset yields no shapes.
    /// </summary>
    private static IList<ScanShape> GenerateCompensatedShapes(IxtadorShape ixtadorShape, float lineWidth, CutterCompensationDirection direction, CutterCompensationExtensionStyle extensionStyle, float maxArcRadius)
    {
        List<ScanShape> result = null;
        if (lineWidth > 0f)
        {
            if (ixtadorShape != null)
            {
                result = new List<ScanShape>();
                // The explicit enumerator with Dispose in finally behaves like a foreach over the
                // offset results.
                List<IxtadorShape>.Enumerator shapeEnumerator = ShapeConverter.GenerateOffsetShapes(ixtadorShape, lineWidth, direction, extensionStyle).GetEnumerator();
                try
                {
                    while (shapeEnumerator.MoveNext())
                    {
                        IxtadorShape shape = shapeEnumerator.Current;
                        // Only polylines and dots are converted; offset results of any other type
                        // are dropped from the output.
                        if (shape.ShapeType == IxtadorShapeType.Polyline)
                        {
                            IxtadorPolyline polyline = shape as IxtadorPolyline;
                            List<IxtadorPoint>.Enumerator pointEnumerator = polyline.Points.GetEnumerator();
                            try
                            {
                                while (pointEnumerator.MoveNext())
                                {
                                    // Every point gets the same caller-supplied radius before the
                                    // polyline is converted.
                                    pointEnumerator.Current.MaxArcRadius = maxArcRadius;
                                }
                            }
                            finally
                            {
                                pointEnumerator.Dispose();
                            }
                            result.Add(ShapeConverter.ConvertToScanShape(polyline));
                        }
                        else if (shape.ShapeType == IxtadorShapeType.Dot)
                        {
                            IxtadorDot dot = shape as IxtadorDot;
                            dot.MaxArcRadius = maxArcRadius;
                            result.Add(ShapeConverter.ConvertToScanShape(dot));
                        }
                    }
                }
                finally
                {
                    shapeEnumerator.Dispose();
                }
            }
        }
        return result;
    }

    public static void AddShapes(this ScanLayer layer, ScanShape shape)
    {
        layer.ShapeList.Add(shape);
    }

    /// <summary>
    /// Appends the shapes in their enumeration order without filtering duplicates or nulls.
    /// </summary>
    public static void AddShapes(this ScanLayer layer, IList<ScanShape> shapes)
    {
        // When the layer has no ShapeList, the method returns without adding anything.
        if (layer.ShapeList == null)
        {
            return;
        }
        IEnumerator<ScanShape> enumerator = shapes.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ScanShape scanShape = enumerator.Current;
                layer.ShapeList.Add(scanShape);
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

    /// <summary>
    /// Generate "cutter compensation result" from PolyLine.
    /// </summary>
    /// <returns>Return "cutter compensation result" as IList&lt;ScanShape&gt;</returns>
    public static IList<ScanShape> GenerateCutterCompensationResult(this PolylineShape polylineShape)
    {
        IList<ScanShape> result = null;
        // Only closed polylines with a positive LineWidth are compensated. Open polylines or a
        // zero width return null.
        if (polylineShape.LineWidth > 0f && polylineShape.IsClosed)
        {
            IxtadorShape ixtadorPolyline = ShapeConverter.ConvertToIxtadorShape(polylineShape);
            if (ixtadorPolyline != null)
            {
                // The default is 0.5 when the polyline has no arcs. Otherwise the first arc's
                // radius is applied to every point of the offset result.
                float maxArcRadius = 0.5f;
                if (polylineShape.ArcList.Count > 0)
                    maxArcRadius = polylineShape.ArcList[0].radius;
                result = GenerateCompensatedShapes(ixtadorPolyline, polylineShape.LineWidth, polylineShape.CutterCompensationDirection, polylineShape.CutterCompensationExtensionStyle, maxArcRadius);
            }
        }
        return result;
    }

    /// <summary>
    /// Generate "cutter compensation result" from Circle.
    /// </summary>
    /// <returns>Return "cutter compensation result" as CircleShape</returns>
    public static CircleShape GenerateCutterCompensationResult(this CircleShape circleShape)
    {
        // The input circle is cloned, so it is never modified. With CutterCompensationValue at 0
        // or below, the unchanged copy is returned.
        var result = (CircleShape)circleShape.Clone();
        if (circleShape.CutterCompensationValue > 0f)
        {
            result = (CircleShape)circleShape.Clone();
            // Inward shrinks the radius, e.g. radius 5 and value 2 give 3. The radius must be
            // strictly greater, so a value of 5 or more returns null after the warning box.
            if (circleShape.CutterCompensationDirection == CutterCompensationDirection.Inward)
            {
                if (result.Radius > circleShape.CutterCompensationValue)
                {
                    result.Radius -= circleShape.CutterCompensationValue;
                }
                else
                {
                    result = null;
                    // Right-to-left reading and alignment are requested only when the current UI
                    // culture is right-to-left; otherwise no options are passed.
                    MessageBoxOptions mbo = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    DialogResult dialogResult = MessageBox.Show(Resources.CutterCompensationValueTooLarge, Resources.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, mbo);
                }
            }
            else if (circleShape.CutterCompensationDirection == CutterCompensationDirection.Outward)
            {
                // Outward grows the radius, e.g. radius 5 and value 2 give 7. A direction that is
                // neither Inward nor Outward returns the clone unchanged.
                result.Radius += circleShape.CutterCompensationValue;
            }
        }
        return result;
    }

    /// <summary>
    /// Generate "cutter compensation result" from Arc.
    /// </summary>
    /// <returns>Return "cutter compensation result" as ArcShape</returns>
    public static ArcShape GenerateCutterCompensationResult(this ArcShape arcShape)
    {
        // Follows the same rules as the circle overload. Only Radius changes, and the arc's other
        // properties stay as cloned.
        var result = (ArcShape)arcShape.Clone();
        if (arcShape.CutterCompensationValue > 0f)
        {
            result = (ArcShape)arcShape.Clone();
            if (arcShape.CutterCompensationDirection == CutterCompensationDirection.Inward)
            {
                // For example, radius 3 with value 1 gives 2, while value 3 gives null because the
                // radius must exceed the value.
                if (result.Radius > arcShape.CutterCompensationValue)
                {
                    result.Radius -= arcShape.CutterCompensationValue;
                }
                else
                {
                    result = null;
                    MessageBoxOptions mbo = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    DialogResult dialogResult = MessageBox.Show(Resources.CutterCompensationValueTooLarge, Resources.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, mbo);
                }
            }
            else if (arcShape.CutterCompensationDirection == CutterCompensationDirection.Outward)
            {
                result.Radius += arcShape.CutterCompensationValue;
            }
        }
        return result;
    }

    /// <summary>
    /// Generate "cutter compensation result" from Ellipse.
    /// </summary>
    /// <returns>Return "cutter compensation result" as EllipseShape</returns>
    public static EllipseShape GenerateCutterCompensationResult(this EllipseShape ellipseShape)
    {
        // Follows the circle rules but adjusts only RadiusX; RadiusY keeps the cloned value.
        var result = (EllipseShape)ellipseShape.Clone();
        if (ellipseShape.CutterCompensationValue > 0f)
        {
            result = (EllipseShape)ellipseShape.Clone();
            if (ellipseShape.CutterCompensationDirection == CutterCompensationDirection.Inward)
            {
                // For example, RadiusX 4 inward by 1 gives 3, while a value of 4 or more yields
                // null plus the warning box.
                if (result.RadiusX > ellipseShape.CutterCompensationValue)
                {
                    result.RadiusX -= ellipseShape.CutterCompensationValue;
                }
                else
                {
                    result = null;
                    MessageBoxOptions mbo = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    DialogResult dialogResult = MessageBox.Show(Resources.CutterCompensationValueTooLarge, Resources.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, mbo);
                }
            }
            else if (ellipseShape.CutterCompensationDirection == CutterCompensationDirection.Outward)
            {
                result.RadiusX += ellipseShape.CutterCompensationValue;
            }
        }
        return result;
    }

    /// <summary>
    /// Generate "cutter compensation result" from EllipticalArc.
    /// </summary>
    /// <returns>Return "cutter compensation result" as EllipticalArc</returns>
    public static EllipticalArcShape GenerateCutterCompensationResult(this EllipticalArcShape ellipticalArcShape)
    {
        // Same as the ellipse overload: only RadiusX is grown or shrunk, and the cloned object
        // carries every other property.
        var result = (EllipticalArcShape)ellipticalArcShape.Clone();
        if (ellipticalArcShape.CutterCompensationValue > 0f)
        {
            result = (EllipticalArcShape)ellipticalArcShape.Clone();
            if (ellipticalArcShape.CutterCompensationDirection == CutterCompensationDirection.Inward)
            {
                // An inward value that is not smaller than RadiusX returns null after the warning
                // box.
                if (result.RadiusX > ellipticalArcShape.CutterCompensationValue)
                {
                    result.RadiusX -= ellipticalArcShape.CutterCompensationValue;
                }
                else
                {
                    result = null;
                    MessageBoxOptions mbo = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    DialogResult dialogResult = MessageBox.Show(Resources.CutterCompensationValueTooLarge, Resources.WarningCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, mbo);
                }
            }
            else if (ellipticalArcShape.CutterCompensationDirection == CutterCompensationDirection.Outward)
            {
                result.RadiusX += ellipticalArcShape.CutterCompensationValue;
            }
        }
        return result;
    }

    /// <summary>
    /// Generate "cutter compensation result" from Degree3BezierShape.
    /// </summary>
    /// <returns>Return "cutter compensation result" as IList&lt;ScanShape&gt;</returns>
    public static IList<ScanShape> GenerateCutterCompensationResult(this Degree3BezierShape bezierShape)
    {
        IList<ScanShape> result = null;
        // Unlike the polyline overload, there is no closed-shape check, so any Bézier with a
        // positive LineWidth is offset.
        if (bezierShape.LineWidth > 0f)
        {
            IxtadorShape ixtadorPolyline = ShapeConverter.ConvertToIxtadorShape(bezierShape);
            if (ixtadorPolyline != null)
            {
                // This uses the same maxArcRadius rule as the polyline overload: 0.5 unless
                // ArcList has entries, then the first arc's radius.
                float maxArcRadius = 0.5f;
                if (bezierShape.ArcList.Count > 0)
                    maxArcRadius = bezierShape.ArcList[0].radius;
                result = GenerateCompensatedShapes(ixtadorPolyline, bezierShape.LineWidth, bezierShape.CutterCompensationDirection, bezierShape.CutterCompensationExtensionStyle, maxArcRadius);
            }
        }
        return result;
    }

    /// <summary>
    /// 縮放平面幾何圖形數值。
    /// </summary>
    public static ScanShape Scale(ScanShape shape, float scaleFactor)
    {
        // Forwards the shape and factor directly to ShapeConverter.Scale and returns its result.
        return ShapeConverter.Scale(shape, scaleFactor);
    }
}

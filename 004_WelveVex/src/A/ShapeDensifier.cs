/*
 * Splits long straight runs of shapes into pieces no longer than a given step by inserting extra
 * points along them. Densify dispatches on the shape type: the type cast to IxtadorLine yields a
 * new densified polyline, the type cast to IxtadorPolyline is changed in place, two other types
 * pass through unchanged, and any other shape is exploded into parts with a tolerance, each
 * densified recursively. DensifyLayer builds a layer from ZIE.dqu and fills it, in order, with the
 * densified results of each shape in the source layer.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;
namespace A
{
    internal static class ShapeDensifier
{
    private static IxtadorPolyline DensifyLine(IxtadorLine line, float step)
    {
        // Stays null when the segment is no longer than step, and Densify then keeps the original
        // line.
        IxtadorPolyline polyline = null;
        IxtadorPoint start = HDF.A(line);
        IxtadorPoint end = FDF.A(line);
        // The squared length is compared with step squared, so the square root is only taken when
        // the segment needs splitting. For a segment of length 10 and step 3, 100 > 9 passes.
        double length = (TPE.A(start) - TPE.A(end)) * (TPE.A(start) - TPE.A(end)) + (SPE.A(start) - SPE.A(end)) * (SPE.A(start) - SPE.A(end));
        if (length > step * step)
        {
            polyline = (IxtadorPolyline)PAF.A((IxtadorShapeType)YME.A(1436));
            NAF.A(IAF.A(polyline), XGF.A(start));
            NAF.A(IAF.A(polyline), XGF.A(end));
            length = IQF.A(length);
            double directionX = (TPE.A(end) - TPE.A(start)) / length;
            double directionY = (SPE.A(end) - SPE.A(start)) / length;
            double x = TPE.A(start);
            double y = SPE.A(start);
            int index = YME.A(1440);
            // Each pass moves one step from the previous point and inserts a point there. With
            // length 10 and step 3, points land at 3, 6 and 9 while length drops to 7, 4 and 1.
            while (length > step)
            {
                double nextX = step * directionX + x;
                double nextY = step * directionY + y;
                // Coordinates are narrowed to float, so inserted points carry float precision. The
                // third argument is always taken from the start point.
                UZF.A(IAF.A(polyline), index + YME.A(1444), QAF.A((float)nextX, (float)nextY, QPE.A(start)));
                index += YME.A(1448);
                length -= step;
                x = nextX;
                y = nextY;
            }
            // Whatever is left after the whole steps (1 in the example) gets one more point only
            // if it exceeds the YME.drm threshold.
            if (length > YME.drm(1452))
            {
                double lastX = length * directionX + x;
                double lastY = length * directionY + y;
                UZF.A(IAF.A(polyline), index + YME.A(1460), QAF.A((float)lastX, (float)lastY, QPE.A(start)));
            }
        }
        return polyline;
    }
    private static void DensifyPolyline(IxtadorPolyline polyline, double step)
    {
        // The bound re-reads the point count on every pass because insertions grow the list.
        for (int index = YME.A(1464); index < LBF.A(IAF.A(polyline)) - YME.A(1496); index += YME.A(1492))
        {
            IxtadorPoint start = HAF.A(IAF.A(polyline), index);
            IxtadorPoint end = HAF.A(IAF.A(polyline), index + YME.A(1468));
            double length = (TPE.A(start) - TPE.A(end)) * (TPE.A(start) - TPE.A(end)) + (SPE.A(start) - SPE.A(end)) * (SPE.A(start) - SPE.A(end));
            if (length > step * step)
            {
                length = IQF.A(length);
                double directionX = (TPE.A(end) - TPE.A(start)) / length;
                double directionY = (SPE.A(end) - SPE.A(start)) / length;
                double x = TPE.A(start);
                double y = SPE.A(start);
                while (length > step)
                {
                    double nextX = step * directionX + x;
                    double nextY = step * directionY + y;
                    UZF.A(IAF.A(polyline), index + YME.A(1472), QAF.A((float)nextX, (float)nextY, QPE.A(start)));
                    // Advancing index with each insertion lets the outer loop resume after the new
                    // points instead of splitting them again.
                    index += YME.A(1476);
                    length -= step;
                    x = nextX;
                    y = nextY;
                }
                if (length > YME.drm(1480))
                {
                    double lastX = length * directionX + x;
                    double lastY = length * directionY + y;
                    UZF.A(IAF.A(polyline), index + YME.A(1488), QAF.A((float)lastX, (float)lastY, QPE.A(start)));
                }
            }
        }
        // When CDF.A holds, the segment from the last point back to the first is also split. Its
        // points are appended at the end of the list, and unlike the open segments it gets no
        // remainder point.
        if (CDF.A(polyline))
        {
            IxtadorPoint last = HAF.A(IAF.A(polyline), LBF.A(IAF.A(polyline)) - YME.A(1500));
            IxtadorPoint first = HAF.A(IAF.A(polyline), YME.A(1504));
            double length = (TPE.A(last) - TPE.A(first)) * (TPE.A(last) - TPE.A(first)) + (SPE.A(last) - SPE.A(first)) * (SPE.A(last) - SPE.A(first));
            if (length > step * step)
            {
                length = IQF.A(length);
                double directionX = (TPE.A(first) - TPE.A(last)) / length;
                double directionY = (SPE.A(first) - SPE.A(last)) / length;
                double x = TPE.A(last);
                double y = SPE.A(last);
                while (length > step)
                {
                    double nextX = step * directionX + x;
                    double nextY = step * directionY + y;
                    UZF.A(IAF.A(polyline), LBF.A(IAF.A(polyline)), QAF.A((float)nextX, (float)nextY, QPE.A(last)));
                    length -= step;
                    x = nextX;
                    y = nextY;
                }
            }
        }
    }
    public static IList<IxtadorShape> Densify(IxtadorShape shape, float step, float tolerance)
    {
        List<IxtadorShape> result = ONE.A();
        IxtadorPolyline densifiedLine;
        IxtadorShapeType shapeType = VAF.A(shape);
        // The type value is shifted by an offset so the cases start at zero. Case 2 and any value
        // outside 0–4 fall to the explode branch.
        switch ((int)shapeType - YME.A(1508))
        {
        case 0:
            UOE.A(result, shape);
            break;
        case 1:
            DensifyPolyline(shape as IxtadorPolyline, (double)step);
            UOE.A(result, shape);
            break;
        case 3:
            densifiedLine = DensifyLine(shape as IxtadorLine, step);
            // A null result means the line was short enough, so the original shape is kept.
            if ((object)densifiedLine != null)
            {
                UOE.A(result, densifiedLine);
            }
            else
            {
                UOE.A(result, shape);
            }
            break;
        case 4:
            UOE.A(result, shape);
            break;
        default:
        {
            // The shape is exploded at vertices with the given tolerance, and each part is
            // densified recursively. Every returned shape is flattened into result. The finally
            // block calls PNE.A on the enumerator even if a part throws.
            IEnumerator<IxtadorShape> enumerator = LOE.A(YIE.A(shape, ExplodeMode.Vertex, tolerance));
            try
            {
                while (QNE.A(enumerator))
                {
                    IxtadorShape part = KOE.A(enumerator);
                    TOE.A(result, Densify(part, step, tolerance));
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    PNE.A(enumerator);
                }
            }
        }
            break;
        }
        ZIE.A(shape, result);
        return result;
    }
    internal static IxtadorLayer DensifyLayer(IxtadorLayer layer, float step, float tolerance)
    {
        IxtadorLayer result = ZIE.dqu(layer);
        int index = YME.A(1516);
        // The count is re-read on each pass, and index starts at and advances by values from
        // YME.A.
        while (index < WBF.A(QOE.A(layer)))
        {
            IxtadorShape shape = VBF.A(QOE.A(layer), index);
            VZF.A(result, Densify(shape, step, tolerance));
            index += YME.A(1520);
        }
        return result;
    }
}
}

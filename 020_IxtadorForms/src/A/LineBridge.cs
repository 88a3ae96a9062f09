using System.Collections.Generic;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace A
{
    /// <summary>
    /// The line's part of the bridge. A line is bridged as the one-segment polyline between its
    /// end points, so its crossing values are the 0 to 1 values of segment 0 of that polyline.
    /// </summary>
    internal sealed class LineBridge
    {
        private LineBridge()
        {
        }

        /// <summary>
        /// Bridges the line to the other shape (or cuts the line itself when it is the other
        /// shape) across the band of the given half width around fromPoint-toPoint.
        /// </summary>
        public static bool CreateBridge(IxtadorLine line, IxtadorShape other, IxtadorPoint fromPoint, IxtadorPoint toPoint, float offset, List<IxtadorShape> copiedShapes)
        {
            IxtadorPolyline polyline = ToPolyline(line);
            return PolylineBridge.CreateBridge(polyline, object.ReferenceEquals(other, line) ? polyline : other, fromPoint, toPoint, offset, copiedShapes);
        }

        /// <summary>
        /// Where the line crosses the two band edges, as values along the line; false when it
        /// misses either edge.
        /// </summary>
        public static bool TryGetBridgeValues(IxtadorLine line, LineEquation firstEdge, LineEquation secondEdge, out float firstValue, out float secondValue)
        {
            List<float> first = new List<float>();
            List<float> second = new List<float>();
            IntersectionUtil.FindLineIntersectionsWithLine(firstEdge, line, true, first);
            IntersectionUtil.FindLineIntersectionsWithLine(secondEdge, line, true, second);
            firstValue = first.Count > 0 ? first[0] : 0f;
            secondValue = second.Count > 0 ? second[0] : 0f;
            return first.Count > 0 && second.Count > 0;
        }

        public static bool CopyWithArc(IxtadorLine line, IxtadorEllipticalArc arc, float lineStart, float lineEnd, float arcStart, float arcEnd, List<IxtadorShape> copiedShapes)
        {
            return PolylineBridge.CopyWithArc(ToPolyline(line), arc, OnLine(lineStart), OnLine(lineEnd), arcStart, arcEnd, copiedShapes);
        }

        public static bool CopyWithPolyline(IxtadorLine line, IxtadorPolyline polyline, float lineStart, float lineEnd, PolylineParameter polyStart, PolylineParameter polyEnd, List<IxtadorShape> copiedShapes)
        {
            return PolylineBridge.CopyWithPolyline(ToPolyline(line), polyline, OnLine(lineStart), OnLine(lineEnd), polyStart, polyEnd, copiedShapes);
        }

        public static bool CopyWithBezier(IxtadorLine line, IxtadorBezierPath bezierPath, float lineStart, float lineEnd, BezierParameter bezierStart, BezierParameter bezierEnd, List<IxtadorShape> copiedShapes)
        {
            return PolylineBridge.CopyWithBezier(ToPolyline(line), bezierPath, OnLine(lineStart), OnLine(lineEnd), bezierStart, bezierEnd, copiedShapes);
        }

        public static bool CopyWithPath(IxtadorLine line, IxtadorPath path, float lineStart, float lineEnd, PathParameter pathStart, PathParameter pathEnd, List<IxtadorShape> copiedShapes)
        {
            return PolylineBridge.CopyWithPath(ToPolyline(line), path, OnLine(lineStart), OnLine(lineEnd), pathStart, pathEnd, copiedShapes);
        }

        private static IxtadorPolyline ToPolyline(IxtadorLine line)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Vertices.Add(new IxtadorPoint(line.StartPoint));
            polyline.Vertices.Add(new IxtadorPoint(line.EndPoint));
            // A new polyline starts closed; a line is open.
            polyline.IsClosed = false;
            return polyline;
        }

        private static PolylineParameter OnLine(float value)
        {
            return new PolylineParameter(0, value);
        }
    }

    /// <summary>
    /// Turns a chain of subpaths that starts at startPoint round, so the chain is walked from its
    /// end back to startPoint; endPoint receives the start of the turned chain.
    /// </summary>
    internal sealed class SubpathChainReverser
    {
        internal static IList<Subpath> Reverse(List<Subpath> subpaths, IxtadorPoint startPoint, ref IxtadorPoint endPoint)
        {
            IxtadorPath chain = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            chain.StartPoint = new IxtadorPoint(startPoint);
            chain.AddSubpaths(subpaths);
            IxtadorPath reversed = (IxtadorPath)ShapeUtil.GetReversedShape(chain);
            endPoint = reversed.StartPoint;
            return reversed.SubpathList;
        }
    }

    /// <summary>
    /// The subpath that starts at subpathStart, turned round when the walk arrives at its other
    /// end (walkEnd is not subpathStart); as it is otherwise.
    /// </summary>
    internal sealed class SubpathOrienter
    {
        internal static void Orient(Subpath subpath, IxtadorPoint subpathStart, IxtadorPoint walkEnd, ref Subpath corrected)
        {
            if (subpathStart.EqualXY(walkEnd))
            {
                corrected = subpath;
                return;
            }
            List<Subpath> single = new List<Subpath>();
            single.Add(subpath);
            IxtadorPoint unused = null;
            corrected = SubpathChainReverser.Reverse(single, subpathStart, ref unused)[0];
        }
    }
}

/*
 * Applies geometric edits and queries to a path made of a StartPoint followed by an ordered list
 * of subpaths, each continuing from the end of the previous one. Move, Rotate and Scale act in
 * place, first on StartPoint and then on every subpath in order. Hit tests, distance,
 * nearest-point and boundary queries first turn the path into a list of standalone shapes through
 * _GetPathDecomposition. They then ask each shape and combine the answers: any match, all match,
 * or the minimum. Transform follows the same route, rebuilds a new path from the transformed
 * pieces, and splits a Bézier run into one subpath per cubic segment.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;


namespace Ixtador.Framework.Shapes.Manipulator
{
    [Serializable]
    public sealed class PathManipulator : IShapeManipulator
    {
        /// <summary>
        /// A subpath's starting point comes from outside it. The first one starts at the path's
        /// StartPoint, and each later one starts at the previous subpath's SubpathEndPoint. The
        /// result keeps the subpath order, so entry i matches Subpaths[i]. A path with no subpaths
        /// gives an empty list.
        /// </summary>
        private static List<IxtadorShape> _GetPathDecomposition(IxtadorPath path)
        {
            List<IxtadorShape> pathDecomposed = new List<IxtadorShape>();

            for (int i = 0; i < path.Subpaths.Count; i = i + 1)
            {
                IxtadorShape newShape;

                if (i == 0)
                {
                    newShape = path.Subpaths[i].GetShape(path.StartPoint);
                }
                else
                {
                    newShape = path.Subpaths[i].GetShape(path.Subpaths[i - 1].SubpathEndPoint);
                }

                pathDecomposed.Add(newShape);
            }

            return pathDecomposed;
        }

        public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.Path;

        public PathManipulator() { }

        /// <summary>
        /// The factory path is filled from the source by Copy.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape clone = ShapeFactory.CreateShape(IxtadorShapeType.Path);
            clone.Copy(shape);

            return clone;
        }

        /// <summary>
        /// StartPoint is moved on its own before the subpaths. The first subpath begins there, so
        /// skipping it would leave the path's start behind.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorPath path = (IxtadorPath)shape;

            IList<Subpath> subpaths = path.Subpaths;

            IxtadorPointManipulation.Move(path.StartPoint, dx, dy);

            for (int i = 0; i < subpaths.Count; i = i + 1)
            {
                subpaths[i].Move(dx, dy);
            }
        }

        /// <summary>
        /// Follows the same order as Move, with StartPoint first and then every subpath.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorPath path = (IxtadorPath)shape;

            IList<Subpath> subpaths = path.Subpaths;

            IxtadorPointManipulation.Rotate(path.StartPoint, angle);

            for (int i = 0; i < subpaths.Count; i = i + 1)
            {
                subpaths[i].Rotate(angle);
            }
        }

        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorPath path = (IxtadorPath)shape;

            IList<Subpath> subpaths = path.Subpaths;

            IxtadorPointManipulation.Rotate(path.StartPoint, angle, refPoint);

            for (int i = 0; i < subpaths.Count; i = i + 1)
            {
                subpaths[i].Rotate(angle, refPoint);
            }
        }

        /// <summary>
        /// Scales StartPoint and then each subpath by the same factor, so the pieces stay joined.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorPath path = (IxtadorPath)shape;

            IList<Subpath> subpaths = path.Subpaths;

            IxtadorPointManipulation.Scale(path.StartPoint, scaleFactor);

            for (int i = 0; i < subpaths.Count; i = i + 1)
            {
                subpaths[i].Scale(scaleFactor);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorPath path = (IxtadorPath)shape;

            IList<Subpath> subpaths = path.Subpaths;

            IxtadorPointManipulation.Scale(path.StartPoint, scaleX, scaleY);

            for (int i = 0; i < subpaths.Count; i = i + 1)
            {
                subpaths[i].Scale(scaleX, scaleY);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorPath path = (IxtadorPath)shape;

            IList<Subpath> subpaths = path.Subpaths;

            IxtadorPointManipulation.Scale(path.StartPoint, scaleX, scaleY, refPoint);

            for (int i = 0; i < subpaths.Count; i = i + 1)
            {
                subpaths[i].Scale(scaleX, scaleY, refPoint);
            }
        }

        /// <summary>
        /// The boundary rectangle is not used. The call goes to the reference-point overload.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            this.Scale(shape, scaleX, scaleY, refPoint);
        }

        /// Transformada afim:
        /// 
        /// Md = A  x  Ms  +  T
        /// 
        /// Md = | Xd Yd 1 |
        ///
        /// Ms = | Xs Ys 1 |
        ///
        /// A = |  a  b  0 |
        ///     |  c  d  0 |
        ///     | Xt Yt 1 |
        /// 
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            // Works on the path returned by Clone and decomposes it. Each piece is mapped, then
            // turned back into a subpath of the matching kind. Pieces of any other shape type
            // reach the default branch and are left out of the new path.
            IxtadorPath path = (IxtadorPath)shape.Clone();
            IxtadorPath transformPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

            List<IxtadorShape> decomposedPath = _GetPathDecomposition(path);

            for (int i = 0; i < decomposedPath.Count; i = i + 1)
            {
                IxtadorShape transformedShape = decomposedPath[i].Transform(a, b, c, d, xShift, yShift);

                switch (transformedShape.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)transformedShape;
                            // A polyline with one point or none has no segment, so it adds no
                            // subpath.
                            if (polyline.Points.Count <= 1)
                            {
                                continue;
                            }

                            transformPath.Subpaths.Add(new PolylineSubpath(polyline));
                            break;
                        }
                    case IxtadorShapeType.EllipticalArc:
                        {
                            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)transformedShape;
                            if (ellipticalArc == null)
                            {
                                continue;
                            }

                            transformPath.Subpaths.Add(new EllipticalArcSubpath(ellipticalArc));
                            break;
                        }
                    case IxtadorShapeType.BezierPath:
                        {
                            IxtadorBezierPath bezierPath = (IxtadorBezierPath)transformedShape;
                            // A cubic segment needs four points, so a Bézier piece with three or
                            // fewer is skipped.
                            if (bezierPath.Points.Count <= 3)
                            {
                                continue;
                            }

                            // The first segment is built from points 0, 2, 1 and 3, in that order.
                            // Point 1 is kept as currentC2 so the next segment can mirror it.
                            IxtadorPoint currentP1 = bezierPath.Points[0];
                            IxtadorPoint currentC2 = bezierPath.Points[1];

                            IxtadorBezierPath subPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                            subPath.Points.Add(currentP1);
                            subPath.Points.Add(bezierPath.Points[2]);
                            subPath.Points.Add(currentC2);

                            IxtadorPoint mirroredP1 = bezierPath.Points[3];
                            currentP1 = mirroredP1.Clone();

                            subPath.Points.Add(mirroredP1);

                            transformPath.Subpaths.Add(new BezierSubpath(subPath));

                            // Each pass builds one more segment. It starts at currentP1, its first
                            // control point is the mirror of the previous currentC2, its second
                            // control point is Points[j+5], and it ends at Points[j+4]. Example:
                            // with 7 points only j=0 runs, so there are two segments. With 10
                            // points, j=0 and j=3 run, so there are three. With 4 to 6 points the
                            // loop adds nothing.
                            for (int j = 0; j < (bezierPath.Points.Count - 6); j = j + 3)
                            {
                                subPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                                subPath.Points.Add(currentP1);

                                BezierConnectionMode connectionMode = BezierConnectionMode.Smooth;

                                IxtadorPoint c1 = _GetMirroredControlPoint(currentC2, currentP1);
                                IxtadorPoint p2 = bezierPath.Points[j + 4];

                                subPath.Points.Add(c1);
                                currentC2 = bezierPath.Points[j + 5];
                                subPath.Points.Add(currentC2);
                                subPath.Points.Add(p2);

                                // The next segment starts where this one ends.
                                currentP1 = p2.Clone();

                                // The mode is set to Smooth first and then overwritten before
                                // the subpath is made, so only the second value reaches it.
                                connectionMode = BezierConnectionMode.Cusp;

                                transformPath.Subpaths.Add(new BezierSubpath(subPath) { EndConnectionMode = connectionMode });
                            }

                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            // This is the StartPoint object of the path from Clone. It is transformed in place and
            // given to the new path, so the new start matches the first transformed piece.
            IxtadorPoint transformedStartPoint = path.StartPoint;
            IxtadorPointManipulation.Transform(transformedStartPoint, a, b, c, d, xShift, yShift);

            transformPath.StartPoint = transformedStartPoint;

            // The new path keeps the source's closed or open state.
            transformPath.Closed = path.Closed;

            return transformPath;
        }

        /// <summary>
        /// Reflects C2 through P1 with 2·P1 − C2. Example: C2=(3,4) and P1=(5,5) give (7,6). P1
        /// then sits midway between the two control points, which makes the joint smooth.
        /// </summary>
        private static IxtadorPoint _GetMirroredControlPoint(IxtadorPoint C2_, IxtadorPoint P1_)
        {
            IxtadorPoint Mirrored_C1 = IxtadorPointFactory.CreatePoint();

            Mirrored_C1.X = (2 * ((float)P1_.X) - ((float)C2_.X));
            Mirrored_C1.Y = (2 * ((float)P1_.Y) - ((float)C2_.Y));

            return Mirrored_C1;
        }

        /// <summary>
        /// Returns true at the first piece that contains the point. A path with no subpaths gives
        /// false.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            bool returnValue = false;

            List<IxtadorShape> shapeDecomposition = _GetPathDecomposition((IxtadorPath)shape);
            for (int i = 0; i < shapeDecomposition.Count; i = i + 1)
            {
                if (shapeDecomposition[i].IsPointOnTheShape(point))
                {
                    returnValue = true;
                    break;
                }
            }

            return returnValue;
        }

        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return PointLocation.Nondeterministic;
        }

        /// <summary>
        /// Any single piece crossing the rectangle is enough.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool returnValue = false;

            List<IxtadorShape> shapeDecomposition = _GetPathDecomposition((IxtadorPath)shape);
            for (int i = 0; i < shapeDecomposition.Count; i = i + 1)
            {
                if (shapeDecomposition[i].CrossesRectangle(rect))
                {
                    returnValue = true;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Every piece must be inside. An empty decomposition returns false instead of the true an
        /// empty "all" test would give.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool returnValue = true;

            List<IxtadorShape> shapeDecomposition = _GetPathDecomposition((IxtadorPath)shape);

            if (shapeDecomposition.Count == 0)
            {
                returnValue = false;
            }
            else
            {
                for (int i = 0; i < shapeDecomposition.Count; i = i + 1)
                {
                    if (!(shapeDecomposition[i].InsideRectangle(rect)))
                    {
                        returnValue = false;
                        break;
                    }

                }
            }

            return returnValue;
        }

        /// <summary>
        /// True as soon as any one piece either crosses the rectangle or lies inside it.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool returnValue = false;

            List<IxtadorShape> shapeDecomposition = _GetPathDecomposition((IxtadorPath)shape);
            for (int i = 0; i < shapeDecomposition.Count; i = i + 1)
            {
                if (shapeDecomposition[i].CrossesOrInsideRectangle(rect))
                {
                    returnValue = true;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the smallest non-negative distance over all pieces. Negative results from pieces
        /// are ignored. For a closed path, a temporary line from StartPoint to the last subpath's
        /// end is also measured. The result is -1 when there are no subpaths or no piece gives a
        /// usable distance.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPath path = (IxtadorPath)shape;

            if (path.Subpaths.Count > 0)
            {
                float distance = 0;
                float result = float.MaxValue;

                List<IxtadorShape> shapeDecomposition = _GetPathDecomposition(path);
                for (int i = 0; i < shapeDecomposition.Count; i = i + 1)
                {
                    distance = shapeDecomposition[i].ShortestDistanceFromPoint(point);
                    if (distance >= 0)
                    {
                        if (distance < result)
                        {
                            result = distance;
                        }
                    }
                }

                if (path.Closed)
                {
                    IxtadorLine pathDume = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    pathDume.Start = path.StartPoint.Clone();
                    pathDume.End = path.Subpaths[path.Subpaths.Count - 1].SubpathEndPoint.Clone();
                    distance = pathDume.ShortestDistanceFromPoint(point);
                    if (distance < result)
                    {
                        result = distance;
                    }
                }

                if (result != float.MaxValue)
                {
                    return result;
                }
                return -1f;
            }

            return -1f;
        }

        /// <summary>
        /// Asks each piece for its nearest point and keeps the one closest to the query by
        /// point.Distance. Null answers are skipped. Unlike ShortestDistanceFromPoint, this does
        /// not check the closing segment of a closed path. Returns null when there are no subpaths
        /// or every piece returns null.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPath path = (IxtadorPath)shape;

            if (path.Subpaths.Count > 0)
            {
                IxtadorPoint distance;
                IxtadorPoint result = null;

                float shortestDistance;
                float distanceToTheShape = float.MaxValue;

                List<IxtadorShape> shapeDecomposition = _GetPathDecomposition(path);
                for (int i = 0; i < shapeDecomposition.Count; i = i + 1)
                {
                    distance = shapeDecomposition[i].ClosestPointTo(point);
                    if (distance != null)
                    {
                        shortestDistance = point.Distance(distance);
                        if (shortestDistance < distanceToTheShape)
                        {
                            distanceToTheShape = shortestDistance;
                            result = distance;
                        }
                    }
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Each boundary query passes the decomposed pieces to ShapeUtil, and both the result and
        /// the return value come from there.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            return ShapeUtil.BoundaryMinimumX(_GetPathDecomposition((IxtadorPath)shape), ref minimumX);
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            return ShapeUtil.BoundaryMinimumY(_GetPathDecomposition((IxtadorPath)shape), ref minimumY);
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            return ShapeUtil.BoundaryMaximumX(_GetPathDecomposition((IxtadorPath)shape), ref maximumX);
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            return ShapeUtil.BoundaryMaximumY(_GetPathDecomposition((IxtadorPath)shape), ref maximumY);
        }

        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            return ShapeUtil.BoundaryLowerLeftCorner(_GetPathDecomposition((IxtadorPath)shape), lowerLeftCorner);
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            return ShapeUtil.BoundaryUpperRightCorner(_GetPathDecomposition((IxtadorPath)shape), upperRightCorner);
        }

        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            return ShapeUtil.Boundary(_GetPathDecomposition((IxtadorPath)shape), shapeBoundary);
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            return ShapeUtil.BoundaryWidth(_GetPathDecomposition((IxtadorPath)shape), ref width);
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            return ShapeUtil.BoundaryHeight(_GetPathDecomposition((IxtadorPath)shape), ref height);
        }
    }
}

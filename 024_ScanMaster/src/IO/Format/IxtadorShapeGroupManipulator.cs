/*
 * Implements shape manipulation for a group by forwarding each operation to its children. Move,
 * Rotate and Scale change the children in place, while Transform builds a new group from
 * transformed clones. Hit tests return true as soon as one child passes, and distance and
 * closest-point searches keep the nearest child result. Boundary queries merge child extents, most
 * through ShapeUtil. Rotation turns hatch children by adjusting their pattern angles, base points
 * and boundary shapes instead of calling Rotate on the hatch.
 */
using System;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace IO.Format
{
    /// <summary>
    /// Manipulator for IxtadorShapeGroup; each method casts the shape to IxtadorShapeGroup and applies the operation to
    /// every child in list order.
    /// </summary>
    class IxtadorShapeGroupManipulator : IShapeManipulator
    {
        public const IxtadorManipulatorType ShapeGroupManipulatorType = (IxtadorManipulatorType)1255;

        public IxtadorManipulatorType ManipulatorType
        {
            get { return (IxtadorManipulatorType)1241; }
        }

        public IxtadorShape Clone(IxtadorShape shape)
        {
            // The clone is built through the factory by type code and then filled by Copy, so the
            // created shape must be one whose CopyShape accepts an IxtadorShapeGroup.
            IxtadorShape clone = (Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)1243));
            clone.Copy(shape);
            return clone;
        }

        /// <summary>
        /// Each child moves by the same offset, so the group keeps its internal layout; the loop
        /// expects no null slots in the list.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            int i = 0;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                sg.ShapeList[i].Move(dx, dy);
            }
        }

        /// <summary>
        /// Without a reference point, ordinary children use their own Rotate(angle), while children
        /// of the hatch type code are turned about the origin (0,0) instead.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            int i = 0;
            IxtadorShapeGroup s = (IxtadorShapeGroup)shape;
            for (i = 0; i < s.ShapeList.Count; i++)
            {
                IxtadorShape shp = s.ShapeList[i];
                if (shp.ShapeType == (IxtadorShapeType)1238)
                {
                    AdjustSiHatchPatternAfterRotation(shp, angle, new IxtadorPoint(0.0f, 0.0f));
                }
                else
                {
                    shp.Rotate(angle);
                }
            }
        }

        /// <summary>
        /// Every child turns about the same refPoint, so the group rotates as one body; children of
        /// the hatch type code go through AdjustSiHatchPatternAfterRotation in place of their own
        /// Rotate.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            int i = 0;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                IxtadorShape shp = sg.ShapeList[i];
                if (shp.ShapeType == (IxtadorShapeType)1238)
                {
                    AdjustSiHatchPatternAfterRotation(shp, angle, refPoint);
                }
                else
                {
                    shp.Rotate(angle, refPoint);
                }
            }
        }

        /// <summary>
        /// A uniform factor is forwarded unchanged to each child.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            int i = 0;
            IxtadorShapeGroup s = (IxtadorShapeGroup)shape;
            for (i = 0; i < s.ShapeList.Count; i++)
            {
                s.ShapeList[i].Scale(scaleFactor);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            int i = 0;
            // Only scales whose magnitudes match are applied. For example (2, -2) mirrors and
            // doubles every child, while (2, 3) returns without changing anything, so a group is
            // never stretched unevenly.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
                return;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                sg.ShapeList[i].Scale(scaleX, scaleY);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            int i = 0;
            // Same equal-magnitude rule as the two-factor overload, with every child scaled about
            // the shared refPoint.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
                return;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                sg.ShapeList[i].Scale(scaleX, scaleY, refPoint);
            }
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            int i = 0;
            // Same equal-magnitude rule; each child gets the same shapeBoundary and refPoint, so
            // all scale against one common frame.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
                return;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                sg.ShapeList[i].Scale(scaleX, scaleY, shapeBoundary, refPoint);
            }
        }

        /// <summary>
        /// The source group is left unchanged: each child is cloned before Transform, and the
        /// results fill a new group from the factory. The cast of the factory result throws if that
        /// type code does not create an IxtadorShapeGroup.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            int i = 0;
            IxtadorShapeGroup fromShape = (IxtadorShapeGroup)shape;
            IxtadorShapeGroup toShape = (IxtadorShapeGroup)Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)1243);
            for (i = 0; i < fromShape.ShapeList.Count; i++)
            {
                toShape.ShapeList.Add(fromShape.ShapeList[i].Clone().Transform(a, b, c, d, xShift, yShift));
            }
            return toShape;
        }

        /// <summary>
        /// Stops at the first child that reports the point on it; an empty group gives false.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            int i = 0;
            bool isPointOn = false;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                if (sg.ShapeList[i].IsPointOnTheShape(point))
                {
                    isPointOn = true;
                    break;
                }
            }
            return isPointOn;
        }

        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return (PointLocation)1239;
        }

        /// <summary>
        /// Any single crossing child is enough; an empty group gives false.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            int i = 0;
            bool crosses = false;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                if (sg.ShapeList[i].CrossesRectangle(rect))
                {
                    crosses = true;
                    break;
                }
            }
            return crosses;
        }

        /// <summary>
        /// True as soon as any single child lies inside rect, not only when all of them do.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            int i = 0;
            bool inside = false;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                if (sg.ShapeList[i].InsideRectangle(rect))
                {
                    inside = true;
                    break;
                }
            }
            return inside;
        }

        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            int i = 0;
            bool crosses = false;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            for (i = 0; i < sg.ShapeList.Count; i++)
            {
                if (sg.ShapeList[i].CrossesOrInsideRectangle(rect))
                {
                    crosses = true;
                    break;
                }
            }
            return crosses;
        }

        /// <summary>
        /// Negative child distances are skipped as having no distance. For example, children
        /// returning 5, -1 and 3 give 3. If every child is negative, or the group is empty, the
        /// result is -1.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            int i = 0;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            if (sg.ShapeList.Count > 0)
            {
                float dist = 0.0f;
                float shortestDist = float.MaxValue;
                for (i = 0; i < sg.ShapeList.Count; i++)
                {
                    dist = sg.ShapeList[i].ShortestDistanceFromPoint(point);
                    if (dist >= 0.0f && dist < shortestDist)
                    {
                        shortestDist = dist;
                    }
                }

                if (shortestDist != float.MaxValue)
                {
                    return shortestDist;
                }
                else
                {
                    return -1.0f;
                }
            }
            return -1.0f;
        }

        /// <summary>
        /// Each child's closest point is measured back to point and the nearest one is kept.
        /// Children returning null are skipped, and if all do, the result is null, as for an empty
        /// group. Ties keep the earlier child because the comparison is strict.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            int i = 0;
            IxtadorShapeGroup sg = (IxtadorShapeGroup)shape;
            if (sg.ShapeList.Count > 0)
            {
                IxtadorPoint outPoint = null;
                IxtadorPoint tempPoint = null;
                float minDist = float.MaxValue;
                float dist = 0.0f;

                for (i = 0; i < sg.ShapeList.Count; i++)
                {
                    tempPoint = sg.ShapeList[i].ClosestPointTo(point);

                    if (tempPoint != null)
                    {
                        dist = point.DistanceTo(tempPoint);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            outPoint = tempPoint;
                        }
                    }
                }
                return outPoint;
            }
            return null;
        }

        /// <summary>
        /// The boundary-extent queries hand the child list to ShapeUtil, which fills the ref value;
        /// the returned flag is whatever ShapeUtil reports.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryMinimumX(fGr.ShapeList, ref minimumX);
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryMinimumY(fGr.ShapeList, ref minimumY);
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryMaximumX(fGr.ShapeList, ref maximumX);
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryMaximumY(fGr.ShapeList, ref maximumY);
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryHeight(fGr.ShapeList, ref height);
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryWidth(fGr.ShapeList, ref width);
        }

        /// <summary>
        /// The corner queries fill the caller's point object instead of returning a new one.
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryLowerLeftCorner(fGr.ShapeList, lowerLeftCorner);
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorShapeGroup fGr = (IxtadorShapeGroup)shape;
            return ShapeUtil.BoundaryUpperRightCorner(fGr.ShapeList, upperRightCorner);
        }

        /// <summary>
        /// Builds the union of the child boxes from the lowest lower-left X and Y and the highest
        /// upper-right X and Y. For example, children spanning (0,0)-(2,1) and (1,-3)-(4,0) give
        /// (0,-3)-(4,1).
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorShapeGroup g = (IxtadorShapeGroup)shape;
            if (g.ShapeList.Count > 0)
            {
                // The two scratch points are reused for every child; only a true result from a
                // child's corner query updates the extremes, so a child that reports no corner is
                // ignored.
                IxtadorPoint tempPoint = new IxtadorPoint(0.0f, 0.0f);
                float minX = float.MaxValue;
                float minY = float.MaxValue;
                IxtadorPoint tempPoint2 = new IxtadorPoint(0.0f, 0.0f);
                float maxX = float.MinValue;
                float maxY = float.MinValue;
                int i = 0;
                for (i = 0; i < g.ShapeList.Count; i++)
                {
                    if (g.ShapeList[i].BoundaryLowerLeftCorner(tempPoint))
                    {
                        if (tempPoint.X < minX)
                        {
                            minX = tempPoint.X;
                        }
                        if (tempPoint.Y < minY)
                        {
                            minY = tempPoint.Y;
                        }
                    }

                    if (g.ShapeList[i].BoundaryUpperRightCorner(tempPoint2))
                    {
                        if (tempPoint2.X > maxX)
                        {
                            maxX = tempPoint2.X;
                        }
                        if (tempPoint2.Y > maxY)
                        {
                            maxY = tempPoint2.Y;
                        }
                    }
                }

                // Extremes still at their start values mean no child reported that corner, so
                // false is returned and shapeBoundary is left untouched.
                if (minX != float.MaxValue && minY != float.MaxValue)
                {
                    if (maxX != float.MinValue)
                    {
                        if (maxY != float.MinValue)
                        {
                            //inform shape boundary
                            shapeBoundary.LowerLeftPoint.X = minX;
                            shapeBoundary.LowerLeftPoint.Y = minY;
                            shapeBoundary.UpperRightPoint.X = maxX;
                            shapeBoundary.UpperRightPoint.Y = maxY;

                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// The pattern angle is advanced by the rotation and the base point is rotated by the
        /// rotation angle about refPoint. For example, angle 30 on a pattern at 15 stores 45 and turns
        /// the base point by 30.
        /// </summary>
        private static void AdjustSiHatchPatternAfterRotation(IxtadorShape shapeToRotate, float angle, IxtadorPoint refPoint)
        {
            // Assumes the caller has already checked the type; a shape that is not a IxtadorHatch
            // gives a null reference here.
            IxtadorHatch hatch = shapeToRotate as IxtadorHatch;
            Ixtador.Framework.Hatch.HatchPatternLine shl;
            Ixtador.Framework.Hatch.HatchPatternRectLine shrl;
            IxtadorPoint slp = new IxtadorPoint(0.0f, 0.0f);
            IxtadorPoint bp = new IxtadorPoint(0.0f, 0.0f);
            float ang = 0.0f;
            float ang1 = 0.0f;

            foreach (Ixtador.Framework.Hatch.HatchPattern hp in hatch.PatternList)
            {
                switch (hp.Style)
                {
                    case (Ixtador.Framework.Hatch.HatchingStyle)1190:
                        shl = (Ixtador.Framework.Hatch.HatchPatternLine)hp;
                        // The base point is copied into a scratch point, rotated, and written
                        // back, so the stored BaseX and BaseY follow the rotation.
                        bp.X = shl.BaseX;
                        bp.Y = shl.BaseY;
                        ang = shl.Angle + angle;
                        bp.Rotate(angle, refPoint);
                        shl.Angle = ang;
                        shl.BaseX = bp.X;
                        shl.BaseY = bp.Y;
                        break;
                    case (Ixtador.Framework.Hatch.HatchingStyle)1195:
                        shrl = (Ixtador.Framework.Hatch.HatchPatternRectLine)hp;
                        slp.X = shrl.BaseX;
                        slp.Y = shrl.BaseY;
                        ang1 = shrl.Angle + angle;
                        slp.Rotate(angle, refPoint);
                        shrl.Angle = ang1;
                        shrl.BaseX = slp.X;
                        shrl.BaseY = slp.Y;
                        break;
                }
            }

            // The hatch's boundary shapes turn about the same refPoint, so the outline and the
            // pattern stay aligned.
            foreach (IxtadorShape shape in hatch.BoundaryShapeList)
            {
                shape.Rotate(angle, refPoint);
            }

            // Runs only after both the pattern and the boundary have been updated.
            hatch.InvalidateLoadedData();
        }
    }
}

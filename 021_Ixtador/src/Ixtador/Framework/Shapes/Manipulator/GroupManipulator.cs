using System.Resources;
using System.Linq;
using System.Diagnostics;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Represents a group of shapes manipulated as a single entity.
    /// </summary>
    public sealed class GroupManipulator : IShapeManipulator
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupManipulator"/> class.
        /// </summary>
        public GroupManipulator()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the type of manipulator.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get
            {
                return IxtadorManipulatorType.Group;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a clone of the current shape.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorShape clonedShape = ShapeFactory.CreateShape(IxtadorShapeType.Group);
            clonedShape.Copy(shape);
            return clonedShape;
        }

        /// <summary>
        /// Moves the shape by (dx, dy).
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // Every method here casts the incoming shape to IxtadorGroup, so passing any other
            // shape type throws InvalidCastException. The group has no geometry of its own and
            // acts only through its members.
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                // Each member is moved in place by the same offset, so their relative layout is
                // kept. An empty group is left unchanged.
                group.IxtadorShapeList[i].Move(dx, dy);
            }
        }

        /// <summary>
        /// Rotates the shape by the specified angle.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                group.IxtadorShapeList[i].Rotate(angle);
            }
        }

        /// <summary>
        /// Rotates the shape at the specified angle from the reference point.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                group.IxtadorShapeList[i].Rotate(angle, refPoint);
            }
        }

        /// <summary>
        /// Scales the shape by the specified scale factor.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                group.IxtadorShapeList[i].Scale(scaleFactor);
            }
        }

        /// <summary>
        /// Scales the shape by the specified scaling factors.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                group.IxtadorShapeList[i].Scale(scaleX, scaleY);
            }
        }

        /// <summary>
        /// Scales the shape by the specified scaling factors.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                group.IxtadorShapeList[i].Scale(scaleX, scaleY, refPoint);
            }
        }

        /// <summary>
        /// Scales the shape by the specified scaling factors.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                group.IxtadorShapeList[i].Scale(scaleX, scaleY, shapeBoundary, refPoint);
            }
        }

        /// <summary>
        /// Returns the transformed shape.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorGroup group = (IxtadorGroup)shape;
            // Transform builds a new group and fills it with each member's transformed result,
            // leaving the source group as it was. An empty source gives an empty new group.
            IxtadorGroup transformedGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                // Members are added in source order, so the new group keeps the same member order.
                transformedGroup.IxtadorShapeList.Add(group.IxtadorShapeList[i].Transform(a, b, c, d, xShift, yShift));
            }

            return transformedGroup;
        }

        /// <summary>
        /// Returns true if the specified point is on the shape.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            bool isPointOnTheShape = false;
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                // The loop stops at the first member that reports a hit. An empty group returns
                // false.
                if (group.IxtadorShapeList[i].IsPointOnTheShape(point))
                {
                    isPointOnTheShape = true;
                    break;
                }
            }

            return isPointOnTheShape;
        }

        /// <summary>
        /// Returns PointLocation.Outside if the specified point is Outside the shape.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // This always reports Outside, whatever the point, so callers get no inside or
            // boundary answer for a group.
            return PointLocation.Outside;
        }

        /// <summary>
        /// Returns true if the rectangle crosses the shape.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool crossesRectangle = false;
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                // The first crossing member ends the search. An empty group never crosses.
                if (group.IxtadorShapeList[i].CrossesRectangle(rect))
                {
                    crossesRectangle = true;
                    break;
                }
            }

            return crossesRectangle;
        }

        /// <summary>
        /// Returns true if the specified rectangle is completely inside the shape.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool insideRectangle = false;
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                // This is true as soon as any single member is inside the rectangle, not only when
                // all members are.
                if (group.IxtadorShapeList[i].InsideRectangle(rect))
                {
                    insideRectangle = true;
                    break;
                }
            }

            return insideRectangle;
        }

        /// <summary>
        /// Returns true if the rectangle crosses or is completely inside the shape.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool crossesOrInsideRectangle = false;
            IxtadorGroup group = (IxtadorGroup)shape;

            for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
            {
                // Any one member matching is enough. Later members are not queried.
                if (group.IxtadorShapeList[i].CrossesOrInsideRectangle(rect))
                {
                    crossesOrInsideRectangle = true;
                    break;
                }
            }

            return crossesOrInsideRectangle;
        }

        /// <summary>
        /// Shortest distance from point to shape.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // This writes a debug trace entry on every call, before any group work.
            System.Diagnostics.Debug.WriteLine("GroupManipulator.ShortestDistanceFromPoint");
            float shortestDistance = 0;
            float tempDistance = -1;
            IxtadorGroup group = (IxtadorGroup)shape;

            if (group.IxtadorShapeList.Count > 0)
            {
                shortestDistance = float.MaxValue;

                for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
                {
                    tempDistance = group.IxtadorShapeList[i].ShortestDistanceFromPoint(point);

                    // Negative member distances are skipped as "no answer". For members returning
                    // 3, -1 and 5, the result is 3.
                    if (tempDistance >= 0 && tempDistance < shortestDistance)
                    {
                        shortestDistance = tempDistance;
                    }
                }

                // If no member gave a usable distance, the minimum stays at MaxValue and the
                // method falls through to -1.
                if (shortestDistance != float.MaxValue)
                {
                    return shortestDistance;
                }
            }

            // -1 is the "no distance" result, both for an empty group and for one whose members
            // all returned negatives.
            return -1;
        }

        /// <summary>
        /// Returns the member point nearest to the given point, or null when the group is empty or
        /// no member gives a point.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            if (group.IxtadorShapeList.Count > 0)
            {
                IxtadorPoint closestPoint = null;
                IxtadorPoint tempPoint = null;
                float tempDistance;
                float shortestDistance = float.MaxValue;

                for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
                {
                    tempPoint = group.IxtadorShapeList[i].ClosestPointTo(point);

                    // Members that return null are ignored, not treated as zero distance.
                    if (tempPoint != null)
                    {
                        // Distance is measured again from the query point, so member results are
                        // compared on one scale.
                        tempDistance = IxtadorPoint.Distance(point, tempPoint);

                        // Strict less-than means that on a tie the earlier member's point is kept.
                        if (tempDistance < shortestDistance)
                        {
                            shortestDistance = tempDistance;
                            closestPoint = tempPoint;
                        }
                    }
                }

                return closestPoint;
            }

            return null;
        }

        /// <summary>
        /// Updates minimumX to the minimum x coordinate in the shape.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // The group extremes come from ShapeUtil over the member list. The ref
            // value and the bool result follow that helper's rules.
            return ShapeUtil.BoundaryMinimumX(((IxtadorGroup)shape).IxtadorShapeList, ref minimumX);
        }

        /// <summary>
        /// Updates minimumY to the minimum y coordinate in the shape.
        /// </summary>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            return ShapeUtil.BoundaryMinimumY(((IxtadorGroup)shape).IxtadorShapeList, ref minimumY);
        }

        /// <summary>
        /// Updates maximumX to the maximum x coordinate in the shape.
        /// </summary>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            return ShapeUtil.BoundaryMaximumX(((IxtadorGroup)shape).IxtadorShapeList, ref maximumX);
        }

        /// <summary>
        /// Updates maximumY to the maximum y coordinate in the shape.
        /// </summary>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            return ShapeUtil.BoundaryMaximumY(((IxtadorGroup)shape).IxtadorShapeList, ref maximumY);
        }

        /// <summary>
        /// Updates lowerLeftCorner to the lower left corner of the shape.
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            // The corner point is passed by reference, and the helper fills it in place.
            return ShapeUtil.BoundaryLowerLeftCorner(((IxtadorGroup)shape).IxtadorShapeList, lowerLeftCorner);
        }

        /// <summary>
        /// Updates upperRightCorner to the upper right corner of the shape.
        /// </summary>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            return ShapeUtil.BoundaryUpperRightCorner(((IxtadorGroup)shape).IxtadorShapeList, upperRightCorner);
        }

        /// <summary>
        /// Gets the boundary of the shape.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            if (group.IxtadorShapeList.Count > 0)
            {
                // Scratch points are reused for every member. Each member overwrites them, and
                // only the running extremes are kept.
                IxtadorPoint tempMinBoundaryPoint = IxtadorPoint.CreateIxtadorPoint(0, 0);
                float tempMinX = float.MaxValue;
                float tempMinY = float.MaxValue;

                IxtadorPoint tempMaxBoundaryPoint = IxtadorPoint.CreateIxtadorPoint(0, 0);
                float tempMaxX = float.MinValue;
                float tempMaxY = float.MinValue;

                for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
                {
                    // Lower left corner
                    if (group.IxtadorShapeList[i].BoundaryLowerLeftCorner(tempMinBoundaryPoint))
                    {
                        if (tempMinBoundaryPoint.X < tempMinX)
                        {
                            tempMinX = tempMinBoundaryPoint.X;
                        }

                        if (tempMinBoundaryPoint.Y < tempMinY)
                        {
                            tempMinY = tempMinBoundaryPoint.Y;
                        }
                    }

                    // Upper right corner
                    if (group.IxtadorShapeList[i].BoundaryUpperRightCorner(tempMaxBoundaryPoint))
                    {
                        if (tempMaxBoundaryPoint.X > tempMaxX)
                        {
                            tempMaxX = tempMaxBoundaryPoint.X;
                        }

                        if (tempMaxBoundaryPoint.Y > tempMaxY)
                        {
                            tempMaxY = tempMaxBoundaryPoint.Y;
                        }
                    }
                }

                // At least one of the regions had a boundary.
                if (tempMinX != float.MaxValue && tempMinY != float.MaxValue && tempMaxX != float.MinValue && tempMaxY != float.MinValue)
                {
                    // The caller's rectangle is updated in place. It is not touched when false is
                    // returned.
                    shapeBoundary.LowerLeftCorner.X = tempMinX;
                    shapeBoundary.LowerLeftCorner.Y = tempMinY;
                    shapeBoundary.UpperRightCorner.X = tempMaxX;
                    shapeBoundary.UpperRightCorner.Y = tempMaxY;
                    return true;
                }
            }

            // False means the caller's rectangle was not updated.
            return false;
        }

        /// <summary>
        /// Updates the passed width with the width of the shape.
        /// </summary>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            if (group.IxtadorShapeList.Count > 0)
            {
                IxtadorPoint tempMinBoundaryPoint = IxtadorPoint.CreateIxtadorPoint(0, 0);
                float tempMinX = float.MaxValue;

                IxtadorPoint tempMaxBoundaryPoint = IxtadorPoint.CreateIxtadorPoint(0, 0);
                float tempMaxX = float.MinValue;

                for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
                {
                    // Lower left corner
                    if (group.IxtadorShapeList[i].BoundaryLowerLeftCorner(tempMinBoundaryPoint))
                    {
                        if (tempMinBoundaryPoint.X < tempMinX)
                        {
                            tempMinX = tempMinBoundaryPoint.X;
                        }
                    }

                    // Upper right corner
                    if (group.IxtadorShapeList[i].BoundaryUpperRightCorner(tempMaxBoundaryPoint))
                    {
                        if (tempMaxBoundaryPoint.X > tempMaxX)
                        {
                            tempMaxX = tempMaxBoundaryPoint.X;
                        }
                    }
                }

                // At least one of the regions had a boundary.
                if (tempMinX != float.MaxValue && tempMaxX != float.MinValue)
                {
                    // Width is the span between the running extremes. For example, a minimum of -2
                    // and a maximum of 5 give 7.
                    width = tempMaxX - tempMinX;
                    return true;
                }
            }

            // False leaves the caller's width unchanged.
            return false;
        }

        /// <summary>
        /// Updates the passed height with the height of the shape.
        /// </summary>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorGroup group = (IxtadorGroup)shape;

            if (group.IxtadorShapeList.Count > 0)
            {
                IxtadorPoint tempMinBoundaryPoint = IxtadorPoint.CreateIxtadorPoint(0, 0);
                float tempMinY = float.MaxValue;

                IxtadorPoint tempMaxBoundaryPoint = IxtadorPoint.CreateIxtadorPoint(0, 0);
                float tempMaxY = float.MinValue;

                for (int i = 0; i < group.IxtadorShapeList.Count; i += 1)
                {
                    // Lower left corner
                    if (group.IxtadorShapeList[i].BoundaryLowerLeftCorner(tempMinBoundaryPoint))
                    {
                        if (tempMinBoundaryPoint.Y < tempMinY)
                        {
                            tempMinY = tempMinBoundaryPoint.Y;
                        }
                    }

                    // Upper right corner
                    if (group.IxtadorShapeList[i].BoundaryUpperRightCorner(tempMaxBoundaryPoint))
                    {
                        if (tempMaxBoundaryPoint.Y > tempMaxY)
                        {
                            tempMaxY = tempMaxBoundaryPoint.Y;
                        }
                    }
                }

                // At least one of the regions had a boundary.
                if (tempMinY != float.MaxValue && tempMaxY != float.MinValue)
                {
                    // Height is the span between the running extremes. For example, a minimum of
                    // -4 and a maximum of 6 give 10.
                    height = tempMaxY - tempMinY;
                    return true;
                }
            }

            // False leaves the caller's height unchanged.
            return false;
        }
        #endregion
    }
}

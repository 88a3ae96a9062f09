/*
 * Gives height-map shapes a manipulator whose only real work is cloning through the shape factory.
 * Moving, rotating, scaling and transforming leave the shape as it is, and hit tests, distance and
 * boundary queries answer with constants. The class has no fields, so one instance can serve any
 * number of shapes, and its methods can be called in any order. CrossesOrInsideRectangle is built
 * from the two rectangle tests, and the five-argument Scale forwards to the four-argument one.
 */
using System;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Stateless manipulator for height-map shapes: cloning does work, every other member leaves
    /// the shape unchanged and returns a fixed default.
    /// </summary>
    [Serializable]
    public sealed class HeightMapManipulator : IShapeManipulator
    {
        //---------------
        // Constructor
        //---------------
        #region Constructor

        public HeightMapManipulator()
        {
        }

        #endregion

        //-------------------------
        // Properties and indexers
        //-------------------------
        #region Properties and indexers

        public IxtadorManipulatorType ManipulatorType
        {
            // The same tag is returned on every call, since there is no state for it to depend on.
            get { return IxtadorManipulatorType.HeightMap; }
        }

        #endregion

        //-------------------------
        // Public method used
        //-------------------------
        #region Public method

        public IxtadorShape Clone(IxtadorShape shape)
        {
            // The clone always comes from the factory as a HeightMap shape, whatever type the
            // source shape reports, and then takes its parameters.
            IxtadorShape clone = ShapeFactory.CreateShape(IxtadorShapeType.HeightMap);
            clone.Copy(shape);
            return clone;
        }

        /// <summary>
        /// The shape's coordinates are not touched for any dx and dy, including zero.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
        }

        /// <summary>
        /// No angle, including zero or negative values, changes the shape.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
        }

        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
        }

        public void Scale(IxtadorShape shape, float scaleFactor)
        {
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY,
            IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // shapeBoundary is not passed on; the three-argument overload, which is empty, does
            // the work.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d,
            float xShift, float yShift)
        {
            // Callers that use the result of Transform must check for null, because no transformed
            // shape is ever built.
            return null;
        }

        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            return false;
        }

        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // Nondeterministic is returned for every point, whether it is inside, outside or on
            // the map.
            return PointLocation.Nondeterministic;
        }

        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            return false;
        }

        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            return false;
        }

        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // CrossesRectangle gives false, so control always reaches InsideRectangle, which also
            // gives false; the combined answer is therefore false for every rectangle.
            bool isIntersected = CrossesRectangle(shape, rect);
            if (!isIntersected)
            {
                isIntersected = InsideRectangle(shape, rect);
            }

            return isIntersected;
        }

        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // Single.MaxValue is the largest finite float, so any finite distance from another
            // source compares as smaller than this one.
            return Single.MaxValue;
        }

        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            // The result is null for every point, so it must be checked before use.
            return null;
        }

        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // Returning false leaves minimumX holding whatever value the caller put in it; the
            // other ref-based boundary methods below follow the same rule.
            return false;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            return false;
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            return false;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            return false;
        }

        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            // The point object passed in is not written, so its fields keep their previous values.
            return false;
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            return false;
        }

        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            // The rectangle passed in is left unfilled, and false tells the caller that no
            // boundary was produced.
            return false;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            return false;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            return false;
        }

        #endregion

    }
}

namespace Ixtador.Framework.Shapes.Manipulator
{
    // This class holds and allows operation on a line that is only persisted on a drawing.
    // This line can be used to link infromation together visually.
    public class ConstructionLineManipulator : IShapeManipulator
    {
        public ConstructionLineManipulator()
        { }

        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.ConstructionLine; }
        }

        public IxtadorShape Clone(IxtadorShape shape)
        {
            // Returns null, so the clone path must handle a shape that cannot be copied.
            return null;
        }

        // Move, undo translate of this object.
        public void Move(IxtadorShape shape, float dx, float dy)
        { }

        // Rotate, undo rotate of this object.
        public void Rotate(IxtadorShape shape, float angle)
        { }

        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        { }

        // Scale, undo scale of vordinates of this object.
        public void Scale(IxtadorShape shape, float scaleFactor)
        { }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        { }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        { }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // Forwards to an empty overload, so this scale also does nothing.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            return null;
        }

        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            // Does the point lie on the drawn lines of the polygon
            return false;
        }

        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // Is the point inside the polygon
            // Can't check because a construction line is NOT drawn.
            return PointLocation.Nondeterministic;
        }

        /// <summary>
        /// Check to see if this polygon touches the rectangle.
        /// </summary>
        /// <param name="shape">Shape to check.</param>
        /// <param name="rect">Rectangle to check against.</param>
        /// <returns></returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        /// <summary>
        /// Check to see if the polygon lies completely within the boundaries.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        /// <summary>
        /// Check to see if this shape crosses rectangle OR if it is inside the rectangle limits.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // Construction lines are NEVER drawn!
            return float.MaxValue;
        }

        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            // CLosest point on plygon  to given point
            return null;
        }

        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            // Construction lines are NEVER drawn!
            return false;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            // Construction lines are NEVER drawn!
            return false;
        }
    }
}

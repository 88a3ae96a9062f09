/*
 * Strategy for shape geometry that acts on whichever shape is passed in, identified by
 * ManipulatorType. It covers cloning, moving, rotating, scaling, affine transforms, hit-tests
 * against points and rectangles, distance and closest-point queries, and boundary queries.
 */
namespace Ixtador.Framework.Shapes.Manipulator
{
	public interface IShapeManipulator
	{
		IxtadorManipulatorType ManipulatorType { get; }
		IxtadorShape Clone (IxtadorShape shape);
		void Move (IxtadorShape shape, float dx, float dy);
		void Rotate (IxtadorShape shape, float angle);
		void Rotate (IxtadorShape shape, float angle, IxtadorPoint refPoint);
		void Scale (IxtadorShape shape, float scaleFactor);
		void Scale (IxtadorShape shape, float scaleX, float scaleY);
		void Scale (IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint);
		/// <summary>
		/// Unlike the other Scale overloads, this one also takes a boundary rectangle alongside the
		/// reference point.
		/// </summary>
		void Scale (IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint);
		IxtadorShape Transform (IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift);
		bool IsPointOnTheShape (IxtadorShape shape, IxtadorPoint point);
		PointLocation WhereThePointIs (IxtadorShape shape, IxtadorPoint point);
		bool CrossesRectangle (IxtadorShape shape, IxtadorRectangle rect);
		bool InsideRectangle (IxtadorShape shape, IxtadorRectangle rect);
		bool CrossesOrInsideRectangle (IxtadorShape shape, IxtadorRectangle rect);
		float ShortestDistanceFromPoint (IxtadorShape shape, IxtadorPoint point);
		IxtadorPoint ClosestPointTo (IxtadorShape shape, IxtadorPoint point);
		/// <summary>
		/// Boundary queries return a bool and hand back their value through the ref argument or by
		/// filling the passed point or rectangle, so the caller supplies that storage.
		/// </summary>
		bool BoundaryMinimumX (IxtadorShape shape, ref float minimumX);
		bool BoundaryMinimumY (IxtadorShape shape, ref float minimumY);
		bool BoundaryMaximumX (IxtadorShape shape, ref float maximumX);
		bool BoundaryMaximumY (IxtadorShape shape, ref float maximumY);
		bool BoundaryLowerLeftCorner (IxtadorShape shape, IxtadorPoint lowerLeftCorner);
		bool BoundaryUpperRightCorner (IxtadorShape shape, IxtadorPoint upperRightCorner);
		bool Boundary (IxtadorShape shape, IxtadorRectangle shapeBoundary);
		/// <summary>
		/// Width and height come back through ref, in the same way as the other boundary queries.
		/// </summary>
		bool BoundaryWidth (IxtadorShape shape, ref float width);
		bool BoundaryHeight (IxtadorShape shape, ref float height);
	}
}

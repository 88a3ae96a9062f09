/*
 * Operations a shape performs on itself: cloning, moving, rotating, scaling and affine transforms,
 * hit-testing against points and rectangles, distance and closest-point queries, and boundary
 * queries. Boundary methods return a bool and hand back their value through a ref float or by
 * filling a point or rectangle the caller passes in. It mirrors IShapeManipulator without the
 * shape argument.
 */
namespace Ixtador.Framework.Shapes.Manipulator
{
	public interface IManipulator
	{
		IxtadorShape Clone ();
		void Move (float dx, float dy);
		void Rotate (float angle);
		void Rotate (float angle, IxtadorPoint refPoint);
		void Scale (float scaleFactor);
		void Scale (float scaleX, float scaleY);
		void Scale (float scaleX, float scaleY, IxtadorPoint refPoint);
		IxtadorShape Transform (float a, float b, float c, float d, float xShift, float yShift);
		bool IsPointOnTheShape (IxtadorPoint point);
		PointLocation WhereThePointIs (IxtadorPoint point);
		bool CrossesRectangle (IxtadorRectangle rect);
		bool InsideRectangle (IxtadorRectangle rect);
		bool CrossesOrInsideRectangle (IxtadorRectangle rect);
		float ShortestDistanceFromPoint (IxtadorPoint point);
		IxtadorPoint ClosestPointTo (IxtadorPoint point);
		bool BoundaryMinimumX (ref float minimumX);
		bool BoundaryMinimumY (ref float minimumY);
		bool BoundaryMaximumX (ref float maximumX);
		bool BoundaryMaximumY (ref float maximumY);
		bool BoundaryLowerLeftCorner (IxtadorPoint lowerLeftCorner);
		bool BoundaryUpperRightCorner (IxtadorPoint upperRightCorner);
		bool Boundary (IxtadorRectangle shapeBoundary);
	}
}

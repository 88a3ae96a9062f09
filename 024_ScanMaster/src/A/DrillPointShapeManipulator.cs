/*
 * Answers the framework's geometry queries for a DrillPointShape. Only the lower-left and
 * upper-right boundary corners are computed: each shifts the point's X and Y by an offset read
 * from ROK.esw and keeps Z unchanged. The other geometry methods throw NotSupportedException. The
 * shape installs this manipulator in its own constructor, so callers reach it through the shape.
 */
using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace A
{
	/// <summary>
	/// Class for shape manipulate functions that have to be implemented
	/// </summary>
	internal class DrillPointShapeManipulator : IShapeManipulator
	{
		public IxtadorManipulatorType ManipulatorType
		{
			get
			{
				return (IxtadorManipulatorType)ROK.A(65679);
			}
		}

		#region INTERFACE IMPLEMENTATIONS

		/// <summary>
		/// A caller needing a drill point's extent must use BoundaryLowerLeftCorner and
		/// BoundaryUpperRightCorner, because this method and the single-value boundary methods all
		/// throw.
		/// </summary>
		public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
		{
			throw new NotSupportedException();
		}

		public bool BoundaryHeight(IxtadorShape shape, ref float height)
		{
			throw new NotSupportedException();
		}

		public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
		{
			// The cast throws InvalidCastException if a shape of another type is passed.
			DrillPointShape drillPointShape = (DrillPointShape)shape;
			// The box is centred on the point only when this offset equals the one read in
			// BoundaryUpperRightCorner; with point (10, 20, 3) and an offset of 2, the corner
			// becomes (8, 18, 3).
			float offset = ROK.esw(65683);
			// Writes into the caller's IxtadorPoint rather than returning a new one, so the caller
			// must pass a non-null point.
			lowerLeftCorner.Copy(drillPointShape.Point.X - offset, drillPointShape.Point.Y - offset, drillPointShape.Point.Z);
			// The returned flag does not depend on the shape; it is just whether ROK.A yields a
			// nonzero value.
			return ROK.A(65687) != 0;
		}

		public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
		{
			throw new NotSupportedException();
		}

		public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
		{
			throw new NotSupportedException();
		}

		public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
		{
			throw new NotSupportedException();
		}

		public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
		{
			throw new NotSupportedException();
		}

		public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
		{
			DrillPointShape drillPointShape = (DrillPointShape)shape;
			float offset = ROK.esw(65691);
			// With point (10, 20, 3) and an offset of 2, the corner becomes (12, 22, 3); Z is
			// never offset, so both corners share the point's Z.
			upperRightCorner.Copy(drillPointShape.Point.X + offset, drillPointShape.Point.Y + offset, drillPointShape.Point.Z);
			return ROK.A(65695) != 0;
		}

		public bool BoundaryWidth(IxtadorShape shape, ref float width)
		{
			throw new NotSupportedException();
		}

		public IxtadorShape Clone(IxtadorShape shape)
		{
			throw new NotSupportedException();
		}

		public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
		{
			throw new NotSupportedException();
		}

		public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			throw new NotSupportedException();
		}

		public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			throw new NotSupportedException();
		}

		public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			throw new NotSupportedException();
		}

		public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
		{
			throw new NotSupportedException();
		}

		public void Move(IxtadorShape shape, float dx, float dy)
		{
			throw new NotSupportedException();
		}

		public void Rotate(IxtadorShape shape, float angle)
		{
			throw new NotSupportedException();
		}

		public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
		{
			throw new NotSupportedException();
		}

		public void Scale(IxtadorShape shape, float scaleFactor)
		{
			throw new NotSupportedException();
		}

		public void Scale(IxtadorShape shape, float scaleX, float scaleY)
		{
			throw new NotSupportedException();
		}

		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
		{
			throw new NotSupportedException();
		}

		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
		{
			// The shapeBoundary argument is ignored, and because the four-argument overload
			// throws, this one throws NotSupportedException too.
			Scale(shape, scaleX, scaleY, refPoint);
		}

		public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
		{
			throw new NotSupportedException();
		}

		public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
		{
			throw new NotSupportedException();
		}

		public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
		{
			throw new NotSupportedException();
		}

		private const int ShapeExtent = 5000;
		#endregion
	}
}

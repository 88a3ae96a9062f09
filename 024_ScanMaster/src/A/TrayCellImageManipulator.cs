/*
 * Carries out the IShapeManipulator operations for shape type 1255 by casting the shape to
 * TrayCellImageShape and working through its child list Shapes in index order. Move, Rotate and
 * Scale change the children in place. Clone and Transform build a new type 1255 shape through
 * ShapeFactory. Hit tests stop at the first child that reports a hit, and the distance and
 * closest-point queries keep the smallest child result. The boundary queries either pass the child
 * list to ShapeUtil or, in Boundary, merge the children's corners themselves. Each public member
 * wraps its work in try/catch, passes its arguments and locals to a QPK method, then rethrows.
 */
namespace A;

using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using System;

/// <summary>
/// Manipulator for composite shape type 1255: each operation is applied to every child in Shapes in
/// order, and the whole shape counts as hit if any child is hit.
/// </summary>
internal class TrayCellImageManipulator : IShapeManipulator
{
	/// <summary>
	/// This number matches the shape type passed to ShapeFactory.CreateShape in Clone and
	/// Transform, and the type tested by TrayCellEditingActionFactory, so these values have to
	/// change together.
	/// </summary>
	public const IxtadorManipulatorType TypeId = (IxtadorManipulatorType)1255;

	public IxtadorManipulatorType ManipulatorType
	{
		get
		{
			try
			{
				return TypeId;
			}
			catch (Exception error)
			{
				QPK.A(error, this);
				throw;
			}
		}
	}

	public IxtadorShape Clone(IxtadorShape shape)
	{
		try
		{
			// The copy starts as a new type 1255 shape from the factory, and the source goes to
			// the copy's Copy method, so what gets duplicated is decided there.
			IxtadorShape copy = ShapeFactory.CreateShape((IxtadorShapeType)1255);
			copy.Copy(shape);
			return copy;
		}
		catch (Exception error)
		{
			QPK.D(error, this, shape);
			throw;
		}
	}

	public void Move(IxtadorShape shape, float dx, float dy)
	{
		// Locals are declared before the try so the catch can pass them on. If a child throws,
		// index holds its position, and the children before it have already moved; they are not
		// moved back.
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			// The cast throws for any shape that is not a TrayCellImageShape; the catch logs the failure and
			// rethrows it.
			composite = (TrayCellImageShape)shape;
			index = 0;
			// An empty Shapes list makes the call do nothing.
			while (index < composite.Shapes.Count)
			{
				composite.Shapes[index].Move(dx, dy);
				index += 1;
			}
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, dx, dy, composite, index);
			throw;
		}
	}

	public void Rotate(IxtadorShape shape, float angle)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			index = 0;
			while (index < composite.Shapes.Count)
			{
				composite.Shapes[index].Rotate(angle);
				index += 1;
			}
		}
		catch (Exception error)
		{
			QPK.C(error, this, shape, angle, composite, index);
			throw;
		}
	}

	public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			index = 0;
			while (index < composite.Shapes.Count)
			{
				composite.Shapes[index].Rotate(angle, refPoint);
				index += 1;
			}
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, angle, refPoint, composite, index);
			throw;
		}
	}

	public void Scale(IxtadorShape shape, float scaleFactor)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			index = 0;
			while (index < composite.Shapes.Count)
			{
				composite.Shapes[index].Scale(scaleFactor);
				index += 1;
			}
		}
		catch (Exception error)
		{
			QPK.C(error, this, shape, scaleFactor, composite, index);
			throw;
		}
	}

	public void Scale(IxtadorShape shape, float scaleX, float scaleY)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			// Only factors with equal magnitude reach the children. For example, 2 and -2, or 1.5
			// and 1.5, are applied, but 2 and 3 leave every child unchanged without any error, and
			// the cast is then never reached.
			if (Math.Abs(scaleX) == Math.Abs(scaleY))
			{
				composite = (TrayCellImageShape)shape;
				index = 0;
				while (index < composite.Shapes.Count)
				{
					composite.Shapes[index].Scale(scaleX, scaleY);
					index++;
				}
			}
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, scaleX, scaleY, composite, index);
			throw;
		}
	}

	public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			// The same equal-magnitude rule applies here. Unequal factors leave the children, and
			// refPoint, unused.
			if (Math.Abs(scaleX) == Math.Abs(scaleY))
			{
				composite = (TrayCellImageShape)shape;
				index = 0;
				while (index < composite.Shapes.Count)
				{
					composite.Shapes[index].Scale(scaleX, scaleY, refPoint);
					index++;
				}
			}
		}
		catch (Exception error)
		{
			QPK.D(error, this, shape, scaleX, scaleY, refPoint, composite, index);
			throw;
		}
	}

	public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
	{
		try
		{
			// shapeBoundary plays no part in the result. The call goes to the refPoint overload,
			// so its equal-magnitude rule decides whether anything changes.
			Scale(shape, scaleX, scaleY, refPoint);
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, scaleX, scaleY, shapeBoundary, refPoint);
			throw;
		}
	}

	public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		TrayCellImageShape transformed = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			// The input shape is never modified. Each child is cloned, the clone is transformed,
			// and the returned shape is added to a new composite. A source with no children yields
			// an empty composite. The cast throws if the factory's type 1255 shape is not a
			// TrayCellImageShape.
			transformed = (TrayCellImageShape)ShapeFactory.CreateShape((IxtadorShapeType)1255);
			index = 0;
			while (index < composite.Shapes.Count)
			{
				transformed.Shapes.Add(composite.Shapes[index].Clone().Transform(a, b, c, d, xShift, yShift));
				index += 1;
			}
			return transformed;
		}
		catch (Exception error)
		{
			QPK.A(error, this, shape, a, b, c, d, xShift, yShift, composite, transformed, index);
			throw;
		}
	}

	public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
	{
		bool result = default(bool);
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			// An empty composite is never hit. Otherwise the loop breaks at the first child that
			// contains the point.
			result = false;
			composite = (TrayCellImageShape)shape;
			for (index = 0; index < composite.Shapes.Count; index++)
			{
				if (composite.Shapes[index].IsPointOnTheShape(point))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, point, result, composite, index);
			throw;
		}
	}

	public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
	{
		try
		{
			return default(PointLocation);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, point);
			throw;
		}
	}

	public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
	{
		bool result = default(bool);
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			result = false;
			composite = (TrayCellImageShape)shape;
			for (index = 0; index < composite.Shapes.Count; index++)
			{
				// One child crossing rect is enough, and the children after it are not tested.
				if (composite.Shapes[index].CrossesRectangle(rect))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, rect, result, composite, index);
			throw;
		}
	}

	public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
	{
		bool result = default(bool);
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			result = false;
			composite = (TrayCellImageShape)shape;
			for (index = 0; index < composite.Shapes.Count; index++)
			{
				// The result is true as soon as one child lies inside rect. The remaining children
				// are not checked, so other children may extend past rect.
				if (composite.Shapes[index].InsideRectangle(rect))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, rect, result, composite, index);
			throw;
		}
	}

	public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
	{
		bool result = default(bool);
		TrayCellImageShape composite = default(TrayCellImageShape);
		int index = default(int);
		try
		{
			result = false;
			composite = (TrayCellImageShape)shape;
			for (index = 0; index < composite.Shapes.Count; index++)
			{
				if (composite.Shapes[index].CrossesOrInsideRectangle(rect))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		catch (Exception error)
		{
			QPK.F(error, this, shape, rect, result, composite, index);
			throw;
		}
	}

	public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		float distance = default(float);
		float shortest = default(float);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			// The method returns -1 both for an empty composite and when no child gives a usable
			// distance. For example, children returning -1, 3.5 and 2 give 2, while children all
			// returning -1 leave shortest at MaxValue and yield -1.
			if (composite.Shapes.Count > 0)
			{
				shortest = float.MaxValue;
				for (index = 0; index < composite.Shapes.Count; index++)
				{
					distance = composite.Shapes[index].ShortestDistanceFromPoint(point);
					// Negative child distances count as no result and are skipped, so they can
					// never become the minimum.
					if (distance >= 0f)
					{
						if (distance < shortest)
						{
							shortest = distance;
						}
					}
				}
				if (shortest != float.MaxValue)
				{
					return shortest;
				}
				return -1f;
			}
			return -1f;
		}
		catch (Exception error)
		{
			QPK.D(error, this, shape, point, composite, distance, shortest, index);
			throw;
		}
	}

	public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		IxtadorPoint candidate = default(IxtadorPoint);
		IxtadorPoint result = default(IxtadorPoint);
		float distance = default(float);
		float shortest = default(float);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			if (composite.Shapes.Count > 0)
			{
				// Children that return null are skipped. If every child returns null, the result
				// stays null, just as for an empty composite.
				result = null;
				shortest = float.MaxValue;
				for (index = 0; index < composite.Shapes.Count; index++)
				{
					candidate = composite.Shapes[index].ClosestPointTo(point);
					// The object cast tests the reference itself, so any overloaded equality
					// operator on IxtadorPoint is bypassed.
					if ((object)candidate != null)
					{
						// Each candidate is ranked by its distance from the query point. The
						// strict < comparison keeps the earlier child when two candidates are
						// equally close.
						distance = point.DistanceTo(candidate);
						if (distance < shortest)
						{
							shortest = distance;
							result = candidate;
						}
					}
				}
				return result;
			}
			return null;
		}
		catch (Exception error)
		{
			QPK.E(error, this, shape, point, composite, candidate, result, distance, shortest, index);
			throw;
		}
	}

	public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
	{
		try
		{
			// This method and the other single-value boundary queries below hand the child list to
			// ShapeUtil, which sets both the returned flag and the ref value. Only the cast to
			// TrayCellImageShape happens here.
			return ShapeUtil.BoundaryMinimumX(((TrayCellImageShape)shape).Shapes, ref minimumX);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, minimumX);
			throw;
		}
	}

	public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
	{
		try
		{
			return ShapeUtil.BoundaryMinimumY(((TrayCellImageShape)shape).Shapes, ref minimumY);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, minimumY);
			throw;
		}
	}

	public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
	{
		try
		{
			return ShapeUtil.BoundaryMaximumX(((TrayCellImageShape)shape).Shapes, ref maximumX);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, maximumX);
			throw;
		}
	}

	public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
	{
		try
		{
			return ShapeUtil.BoundaryMaximumY(((TrayCellImageShape)shape).Shapes, ref maximumY);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, maximumY);
			throw;
		}
	}

	public bool BoundaryHeight(IxtadorShape shape, ref float height)
	{
		try
		{
			return ShapeUtil.BoundaryHeight(((TrayCellImageShape)shape).Shapes, ref height);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, height);
			throw;
		}
	}

	public bool BoundaryWidth(IxtadorShape shape, ref float width)
	{
		try
		{
			return ShapeUtil.BoundaryWidth(((TrayCellImageShape)shape).Shapes, ref width);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, width);
			throw;
		}
	}

	public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
	{
		try
		{
			return ShapeUtil.BoundaryLowerLeftCorner(((TrayCellImageShape)shape).Shapes, lowerLeftCorner);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, lowerLeftCorner);
			throw;
		}
	}

	public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
	{
		try
		{
			return ShapeUtil.BoundaryUpperRightCorner(((TrayCellImageShape)shape).Shapes, upperRightCorner);
		}
		catch (Exception error)
		{
			QPK.B(error, this, shape, upperRightCorner);
			throw;
		}
	}

	public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
	{
		TrayCellImageShape composite = default(TrayCellImageShape);
		IxtadorPoint lowerLeft = default(IxtadorPoint);
		float minX = default(float);
		float minY = default(float);
		IxtadorPoint upperRight = default(IxtadorPoint);
		float maxX = default(float);
		float maxY = default(float);
		int index = default(int);
		try
		{
			composite = (TrayCellImageShape)shape;
			if (composite.Shapes.Count > 0)
			{
				// lowerLeft and upperRight are scratch points that each child's corner call
				// overwrites in turn. The minima start at MaxValue and the maxima at MinValue, so
				// the first child that reports a corner sets them. For example, children with
				// corners (0,5)-(4,9) and (2,1)-(6,3) merge to (0,1)-(6,9).
				lowerLeft = new IxtadorPoint(float.MaxValue, float.MaxValue);
				minX = float.MaxValue;
				minY = float.MaxValue;
				upperRight = new IxtadorPoint(float.MinValue, float.MinValue);
				maxX = float.MinValue;
				maxY = float.MinValue;
				for (index = 0; index < composite.Shapes.Count; index++)
				{
					// A child whose corner call returns false adds nothing. X and Y are tracked
					// separately, so the merged corner need not belong to any single child.
					if (composite.Shapes[index].BoundaryLowerLeftCorner(lowerLeft))
					{
						if (lowerLeft.X < minX)
						{
							minX = lowerLeft.X;
						}
						if (lowerLeft.Y < minY)
						{
							minY = lowerLeft.Y;
						}
					}
					if (composite.Shapes[index].BoundaryUpperRightCorner(upperRight))
					{
						if (upperRight.X > maxX)
						{
							maxX = upperRight.X;
						}
						if (upperRight.Y > maxY)
						{
							maxY = upperRight.Y;
						}
					}
				}
				// A value still equal to its starting extreme means no child reported that corner.
				// The method then returns false and leaves shapeBoundary untouched.
				if (minX != float.MaxValue && minY != float.MaxValue)
				{
					if (maxX != float.MinValue && maxY != float.MinValue)
					{
						// The corners are written into the caller's existing LowerLeftPoint and
						// UpperRightPoint objects rather than replaced, so the caller's rectangle
						// changes in place.
						shapeBoundary.LowerLeftPoint.X = minX;
						shapeBoundary.LowerLeftPoint.Y = minY;
						shapeBoundary.UpperRightPoint.X = maxX;
						shapeBoundary.UpperRightPoint.Y = maxY;
						return true;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		catch (Exception error)
		{
			QPK.A(error, this, shape, shapeBoundary, composite, lowerLeft, minX, minY, upperRight, maxX, maxY, index);
			throw;
		}
	}
}

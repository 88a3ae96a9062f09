/*
 * Carries out edits and geometric queries for a rectangular array shape. Edits change
 * BasicShapeList and the array's own parameters, and then call InvalidateShape. ArrayAngle changes
 * on rotation, RowOffset and ColumnOffset change on scaling, and nothing extra changes on moving.
 * Queries and bounds read ExplodedArrayShapes and combine the per-member answers. Hit and crossing
 * tests need any member, InsideRectangle needs all members, distances use the minimum, and bounds
 * go through ShapeUtil.
 */
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
  /// <summary>
  /// Manipulator for rectangular array shapes. The layout is held as the basic shapes, an angle and
  /// two spacings, and each method casts to IxtadorRectangularArray.
  /// </summary>
  public sealed class RectangularArrayManipulator : IShapeManipulator
  {
    public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.RectangularArray;

    public IxtadorShape Clone( IxtadorShape shape )
    {
      // The factory builds an empty rectangular array and Copy copies the source into it.
      IxtadorShape clonedShape = ShapeFactory.CreateShape( IxtadorShapeType.RectangularArray );

      clonedShape.Copy( shape );

      return clonedShape;
    }

    public void Move( IxtadorShape shape, float dx, float dy )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      // Only the basic shapes move. The angle and the spacings are relative, so they stay as they
      // are.
      ShapeUtil.Move( rectangularArray.BasicShapeList, dx, dy );

      rectangularArray.InvalidateShape();
    }

    /// <summary>
    /// The basic shapes turn by angle while ArrayAngle moves by the opposite sign. For example, an
    /// ArrayAngle of 10 rotated by 30 becomes -20.
    /// </summary>
    public void Rotate( IxtadorShape shape, float angle )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      ShapeUtil.Rotate( rectangularArray.BasicShapeList, angle );

      // The stored angle accumulates the rotation, so two rotations of 30 each leave ArrayAngle
      // lowered by 60: ArrayAngle turns the rows clockwise.
      rectangularArray.ArrayAngle -= angle;
      rectangularArray.InvalidateShape();
    }

    public void Rotate( IxtadorShape shape, float angle, IxtadorPoint refPoint )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      // The basic shapes turn about refPoint, and the angle then changes by the same amount as
      // in the overload without a reference point.
      ShapeUtil.Rotate( rectangularArray.BasicShapeList, angle, refPoint );

      rectangularArray.ArrayAngle -= angle;
      rectangularArray.InvalidateShape();
    }

    /// <summary>
    /// Both spacings take the same factor as the shapes, and ArrayAngle is left unchanged. For
    /// example, a factor of 2 turns ColumnOffset 10 and RowOffset 5 into 20 and 10.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleFactor )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      ShapeUtil.Scale( rectangularArray.BasicShapeList, scaleFactor );

      rectangularArray.ColumnOffset *= scaleFactor;
      rectangularArray.RowOffset *= scaleFactor;

      rectangularArray.InvalidateShape();
    }

    /// <summary>
    /// Each spacing takes one axis factor: RowOffset takes scaleX and ColumnOffset takes scaleY.
    /// With scaleX 2 and scaleY 3, RowOffset 4 becomes 8 and ColumnOffset 6 becomes 18. ArrayAngle
    /// is not touched.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleX, float scaleY )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      ShapeUtil.Scale( rectangularArray.BasicShapeList, scaleX, scaleY );

      // The spacings are updated after the basic shapes and before InvalidateShape, which is the same
      // order used in the uniform overload.
      rectangularArray.RowOffset *= scaleX;
      rectangularArray.ColumnOffset *= scaleY;

      rectangularArray.InvalidateShape();
    }

    /// <summary>
    /// refPoint goes only to the basic shapes. The spacings get the same per-axis products as in
    /// the overload without it.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      ShapeUtil.Scale( rectangularArray.BasicShapeList, scaleX, scaleY, refPoint );

      rectangularArray.RowOffset *= scaleX;
      rectangularArray.ColumnOffset *= scaleY;

      rectangularArray.InvalidateShape();
    }

    /// <summary>
    /// Forwards scaleX, scaleY and refPoint to the reference-point overload.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint )
    {
      Scale( shape, scaleX, scaleY, refPoint );
    }

    public IxtadorShape Transform( IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift )
    {
      return null;
    }

    /// <summary>
    /// Returns true at the first exploded member that reports the point as on itself. With no
    /// members the result is false.
    /// </summary>
    public bool IsPointOnTheShape( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;

      bool isPointOnTheShape = false;

      foreach( IxtadorShape subshape in enumerator )
        if( subshape.IsPointOnTheShape( point ) )
        {
          isPointOnTheShape = true;

          break;
        }

      return isPointOnTheShape;
    }

    public PointLocation WhereThePointIs( IxtadorShape shape, IxtadorPoint point )
    {
      return PointLocation.Nondeterministic;
    }

    /// <summary>
    /// The first member that crosses rect decides the answer and ends the loop. An empty sequence
    /// gives false.
    /// </summary>
    public bool CrossesRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;

      bool crosses = false;

      foreach( IxtadorShape subshape in enumerator )
        if( subshape.CrossesRectangle( rect ) )
        {
          crosses = true;

          break;
        }

      return crosses;
    }

    /// <summary>
    /// Every member must be inside rect, and the first failure breaks out with false. With no
    /// members the starting true is returned.
    /// </summary>
    public bool InsideRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;

      bool inside = true;

      foreach( IxtadorShape subshape in enumerator )
        if( !subshape.InsideRectangle( rect ) )
        {
          inside = false;

          break;
        }

      return inside;
    }

    /// <summary>
    /// Any member that either crosses rect or lies inside it makes the result true.
    /// </summary>
    public bool CrossesOrInsideRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;

      bool crosses = false;

      foreach( IxtadorShape subshape in enumerator )
        if( subshape.CrossesOrInsideRectangle( rect ) )
        {
          crosses = true;

          break;
        }

      return crosses;
    }

    /// <summary>
    /// Returns the smallest member distance. For example, members at 4 and 2 give 2. With no
    /// members the float form of int.MaxValue, 2147483648, is returned.
    /// </summary>
    public float ShortestDistanceFromPoint( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;

      float distance = int.MaxValue;

      foreach( IxtadorShape subshape in enumerator )
      {
        float sd = subshape.ShortestDistanceFromPoint( point );

        if( sd < distance )
          distance = sd;
      }

      return distance;
    }

    /// <summary>
    /// Compares the distance from point to each member's own closest point. A point is replaced
    /// only by one that is strictly nearer, so on a tie the earlier member's point stays. Null
    /// comes back when ExplodedArrayShapes is empty.
    /// </summary>
    public IxtadorPoint ClosestPointTo( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorRectangularArray)shape).ExplodedArrayShapes;

      IxtadorPoint closestPoint = null;

      float distance = int.MaxValue;

      foreach( IxtadorShape subshape in enumerator )
      {
        IxtadorPoint p = subshape.ClosestPointTo( point );
        float d = p.Distance( point );

        if( d < distance )
        {
          distance = d;
          closestPoint = p;
        }
      }

      return closestPoint;
    }

    /// <summary>
    /// The boundary methods pass the exploded members and the caller's ref, point or rectangle
    /// argument to ShapeUtil. They return ShapeUtil's bool as is, so the bounds cover the expanded
    /// grid rather than only BasicShapeList.
    /// </summary>
    public bool BoundaryMinimumX( IxtadorShape shape, ref float minimumX )
    {
      return ShapeUtil.BoundaryMinimumX( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, ref minimumX );
    }

    public bool BoundaryMinimumY( IxtadorShape shape, ref float minimumY )
    {
      return ShapeUtil.BoundaryMinimumY( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, ref minimumY );
    }

    public bool BoundaryMaximumX( IxtadorShape shape, ref float maximumX )
    {
      return ShapeUtil.BoundaryMaximumX( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, ref maximumX );
    }

    public bool BoundaryMaximumY( IxtadorShape shape, ref float maximumY )
    {
      return ShapeUtil.BoundaryMaximumY( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, ref maximumY );
    }

    public bool BoundaryLowerLeftCorner( IxtadorShape shape, IxtadorPoint lowerLeftCorner )
    {
      return ShapeUtil.BoundaryLowerLeftCorner( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, lowerLeftCorner );
    }

    public bool BoundaryUpperRightCorner( IxtadorShape shape, IxtadorPoint upperRightCorner )
    {
      return ShapeUtil.BoundaryUpperRightCorner( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, upperRightCorner );
    }

    public bool Boundary( IxtadorShape shape, IxtadorRectangle shapeBoundary )
    {
      return ShapeUtil.Boundary( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, shapeBoundary );
    }

    public bool BoundaryWidth( IxtadorShape shape, ref float width )
    {
      return ShapeUtil.BoundaryWidth( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, ref width );
    }

    public bool BoundaryHeight( IxtadorShape shape, ref float height )
    {
      return ShapeUtil.BoundaryHeight( ((IxtadorRectangularArray)shape).ExplodedArrayShapes, ref height );
    }
  }
}

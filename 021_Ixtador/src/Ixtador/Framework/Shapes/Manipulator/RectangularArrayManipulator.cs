using System.Collections.Generic;

namespace Ixtador.Framework.Shapes.Manipulator
{
  /// <summary>
  /// Manipulator for rectangular array shapes. The layout is held as a start point, an angle and
  /// two spacings, and each method casts to IxtadorRectangularArray.
  /// </summary>
  public sealed class RectangularArrayManipulator : IShapeManipulator
  {
    public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.RectangularArrayManipulator;

    public IxtadorShape Clone( IxtadorShape shape )
    {
      // The factory builds an empty rectangular array and BaseClone copies the source into it.
      IxtadorShape clonedShape = IxtadorShapeFactory.Create( IxtadorShapeType.RectangularArray );

      IxtadorShape.BaseClone( clonedShape, shape );

      return clonedShape;
    }

    public void Move( IxtadorShape shape, float dx, float dy )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      // Only the start point moves. The angle and the spacings are relative, so they stay as they
      // are.
      M.Move( rectangularArray.StartPoint, dx, dy );

      rectangularArray.Invalidate();
    }

    public void Rotate( IxtadorShape shape, float angle )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      M.Rotate( rectangularArray.StartPoint, angle );

      // The stored angle accumulates the rotation, so two rotations of 30 each leave Angle raised
      // by 60.
      rectangularArray.Angle += angle;
      rectangularArray.Invalidate();
    }

    public void Rotate( IxtadorShape shape, float angle, IxtadorPoint refPoint )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      // The start point turns about refPoint, and the angle is then raised by the same amount as
      // in the overload without a reference point.
      M.Rotate( rectangularArray.StartPoint, angle, refPoint );

      rectangularArray.Angle += angle;
      rectangularArray.Invalidate();
    }

    public void Scale( IxtadorShape shape, float scaleFactor )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      M.Scale( rectangularArray.StartPoint, scaleFactor );

      // A uniform factor multiplies both spacings. A factor of 2 turns spacings of 5 and 8 into 10
      // and 16.
      rectangularArray.XSpacing *= scaleFactor;
      rectangularArray.YSpacing *= scaleFactor;

      rectangularArray.Invalidate();
    }

    public void Scale( IxtadorShape shape, float scaleX, float scaleY )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      M.Scale( rectangularArray.StartPoint, scaleX, scaleY );

      // The spacings are updated after the start point and before Invalidate, which is the same
      // order used in the uniform overload.
      rectangularArray.YSpacing *= scaleX;
      rectangularArray.XSpacing *= scaleY;

      rectangularArray.Invalidate();
    }

    public void Scale( IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint )
    {
      IxtadorRectangularArray rectangularArray = (IxtadorRectangularArray)shape;

      M.Scale( rectangularArray.StartPoint, scaleX, scaleY, refPoint );

      rectangularArray.YSpacing *= scaleX;
      rectangularArray.XSpacing *= scaleY;

      rectangularArray.Invalidate();
    }

    /// <summary>
    /// The boundary argument is ignored, and the call forwards to the reference point overload.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint )
    {
      Scale( shape, scaleX, scaleY, refPoint );
    }

    public IxtadorShape Transform( IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift )
    {
      return null;
    }

    public bool IsPointOnTheShape( IxtadorShape shape, IxtadorPoint point )
    {
      // Returns true at the first subshape that contains the point, and false when there are no
      // subshapes.
      IEnumerable<IxtadorShape> enumerator = IxtadorRectangularArray.Enumerate( (IxtadorRectangularArray)shape );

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
      return PointLocation.OnTheNil;
    }

    public bool CrossesRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      // Returns true as soon as any subshape crosses the rectangle.
      IEnumerable<IxtadorShape> enumerator = IxtadorRectangularArray.Enumerate( (IxtadorRectangularArray)shape );

      bool crosses = false;

      foreach( IxtadorShape subshape in enumerator )
        if( ShapeUtil.CrossesRect( subshape, rect ) )
        {
          crosses = true;

          break;
        }

      return crosses;
    }

    public bool InsideRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      // An empty enumeration leaves this true, so an array with no subshapes counts as inside any
      // rectangle.
      IEnumerable<IxtadorShape> enumerator = IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  );

      bool inside = true;

      foreach( IxtadorShape subshape in enumerator )
        if( !ShapeUtil.InsideRect( subshape, rect ) )
        {
          inside = false;

          break;
        }

      return inside;
    }

    public bool CrossesOrInsideRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  );

      bool crosses = false;

      foreach( IxtadorShape subshape in enumerator )
        if( ShapeUtil.CrossesOrInsideRect( subshape, rect ) )
        {
          crosses = true;

          break;
        }

      return crosses;
    }

    public float ShortestDistanceFromPoint( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  );

      // When there are no subshapes, the result is int.MaxValue as a float, which is 2147483648.
      float distance = int.MaxValue;

      foreach( IxtadorShape subshape in enumerator )
      {
        float sd = ShapeUtil.ShortestDistanceFromPoint( subshape, point );

        if( sd < distance )
          distance = sd;
      }

      return distance;
    }

    public IxtadorPoint ClosestPointTo( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  );

      // Null is returned when there are no subshapes. On ties, the first subshape found is kept.
      IxtadorPoint closestPoint = null;

      float distance = int.MaxValue;

      foreach( IxtadorShape subshape in enumerator )
      {
        IxtadorPoint p = ShapeUtil.ClosestPointTo( subshape, point );
        float d = M.Distance( p, point );

        if( d < distance )
        {
          distance = d;
          closestPoint = p;
        }
      }

      return closestPoint;
    }

    public bool BoundaryMinimumX( IxtadorShape shape, ref float minimumX )
    {
      // The bounds come from the enumerated subshapes, and the success flag from ShapeUtil is
      // passed through unchanged.
      return ShapeUtil.BoundaryMinimumX( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), ref minimumX );
    }

    public bool BoundaryMinimumY( IxtadorShape shape, ref float minimumY )
    {
      return ShapeUtil.BoundaryMinimumY( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), ref minimumY );
    }

    public bool BoundaryMaximumX( IxtadorShape shape, ref float maximumX )
    {
      return ShapeUtil.BoundaryMaximumX( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), ref maximumX );
    }

    public bool BoundaryMaximumY( IxtadorShape shape, ref float maximumY )
    {
      return ShapeUtil.BoundaryMaximumY( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), ref maximumY );
    }

    public bool BoundaryLowerLeftCorner( IxtadorShape shape, IxtadorPoint lowerLeftCorner )
    {
      return ShapeUtil.BoundaryLowerLeftCorner( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), lowerLeftCorner );
    }

    public bool BoundaryUpperRightCorner( IxtadorShape shape, IxtadorPoint upperRightCorner )
    {
      return ShapeUtil.BoundaryUpperRightCorner( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), upperRightCorner );
    }

    public bool Boundary( IxtadorShape shape, IxtadorRectangle shapeBoundary )
    {
      return ShapeUtil.Boundary( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), shapeBoundary );
    }

    public bool BoundaryWidth( IxtadorShape shape, ref float width )
    {
      return ShapeUtil.BoundaryWidth( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), ref width );
    }

    public bool BoundaryHeight( IxtadorShape shape, ref float height )
    {
      return ShapeUtil.BoundaryHeight( IxtadorRectangularArray.Enumerate(  (IxtadorRectangularArray)shape  ), ref height );
    }
  }
}

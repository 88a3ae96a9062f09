using System.Collections.Generic;

namespace Ixtador.Framework.Shapes.Manipulator
{
  /// <summary>
  /// Manipulator for polar array shapes. Each method casts its argument to IxtadorPolarArray, so
  /// passing any other shape type throws InvalidCastException.
  /// </summary>
  public sealed class PolarArrayManipulator : IShapeManipulator
  {
    public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.PolarArrayManipulator;

    public IxtadorShape Clone( IxtadorShape shape )
    {
      // The factory builds an empty polar array. BaseClone then fills it from the source, so the
      // clone's type comes from this call and not from the runtime type of the argument.
      IxtadorShape clonedShape = IxtadorShapeFactory.Create( IxtadorShapeType.PolarArray );

      IxtadorShape.BaseClone( clonedShape, shape );

      return clonedShape;
    }

    public void Move( IxtadorShape shape, float dx, float dy )
    {
      // The origin and both reference lines receive the same offset, which keeps their relative
      // layout unchanged.
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      M.Move( polarArray.Origin, dx, dy );

      Line2D startReferenceLine = polarArray.StartReferenceLine;
      Line2D endReferenceLine = polarArray.EndReferenceLine;

      M.Move( startReferenceLine, dx, dy );
      M.Move( endReferenceLine, dx, dy );

      // Invalidate runs only after every stored part of the layout has been changed.
      polarArray.Invalidate();
    }

    public void Rotate( IxtadorShape shape, float angle )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      // This overload passes only the end reference line and the origin to M.Rotate.
      M.Rotate( polarArray.EndReferenceLine, angle );

      M.Rotate( polarArray.Origin, angle );

      polarArray.Invalidate();
    }

    public void Rotate( IxtadorShape shape, float angle, IxtadorPoint refPoint )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      Line2D startReferenceLine = polarArray.StartReferenceLine;
      Line2D endReferenceLine = polarArray.EndReferenceLine;

      // Here the end line, the start line and the origin all go through M.Rotate with the same
      // angle and reference point.
      M.Rotate( endReferenceLine, angle, refPoint );
      M.Rotate( startReferenceLine, angle, refPoint );
      M.Rotate( polarArray.Origin, angle, refPoint );

      polarArray.Invalidate();
    }

    public void Scale( IxtadorShape shape, float scaleFactor )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      // The origin and both reference lines receive the same factor, so the layout changes as a
      // whole.
      M.Scale( polarArray.Origin, scaleFactor );

      Line2D startReferenceLine = polarArray.StartReferenceLine;
      Line2D endReferenceLine = polarArray.EndReferenceLine;

      M.ScaleLine2D( startReferenceLine, scaleFactor );
      M.ScaleLine2D( endReferenceLine, scaleFactor );

      polarArray.Invalidate();
    }

    public void Scale( IxtadorShape shape, float scaleX, float scaleY )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      M.Scale( polarArray.Origin, scaleX, scaleY );

      Line2D startReferenceLine = polarArray.StartReferenceLine;
      Line2D endReferenceLine = polarArray.EndReferenceLine;

      M.ScaleLine2D( startReferenceLine, scaleX, scaleY );
      M.ScaleLine2D( endReferenceLine, scaleX, scaleY );

      polarArray.Invalidate();
    }

    public void Scale( IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      M.Scale( polarArray.Origin, scaleX, scaleY, refPoint );

      Line2D startReferenceLine = polarArray.StartReferenceLine;
      Line2D endReferenceLine = polarArray.EndReferenceLine;

      M.ScaleLine2D( startReferenceLine, scaleX, scaleY, refPoint );
      M.ScaleLine2D( endReferenceLine, scaleX, scaleY, refPoint );

      polarArray.Invalidate();
    }

    /// <summary>
    /// The boundary argument is ignored. This overload behaves exactly like the one with a
    /// reference point.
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
      // The point counts as on the array as soon as any generated subshape reports it. The search
      // stops at the first hit, and an empty enumeration gives false.
      IEnumerable<IxtadorShape> enumerator = IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape );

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
      // This returns true at the first subshape that crosses the rectangle, and false when there
      // are no subshapes.
      IEnumerable<IxtadorShape> enumerator = IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape );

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
      // Starts true and turns false at the first subshape not inside the rectangle, so an empty
      // enumeration counts as inside.
      IEnumerable<IxtadorShape> enumerator = IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape );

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
      IEnumerable<IxtadorShape> enumerator = IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape );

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
      IEnumerable<IxtadorShape> enumerator = IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape );

      // The starting value int.MaxValue converts to the float 2147483648. That value is returned
      // unchanged when the array yields no subshapes.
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
      IEnumerable<IxtadorShape> enumerator = IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape );

      // Stays null when the array yields no subshapes. On equal distances, the earlier subshape
      // wins because the comparison is strict.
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
      // All boundary queries work on the enumerated subshapes and pass the ref or out arguments
      // straight to ShapeUtil.
      return ShapeUtil.BoundaryMinimumX( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), ref minimumX );
    }

    public bool BoundaryMinimumY( IxtadorShape shape, ref float minimumY )
    {
      return ShapeUtil.BoundaryMinimumY( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), ref minimumY );
    }

    public bool BoundaryMaximumX( IxtadorShape shape, ref float maximumX )
    {
      return ShapeUtil.BoundaryMaximumX( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), ref maximumX );
    }

    public bool BoundaryMaximumY( IxtadorShape shape, ref float maximumY )
    {
      return ShapeUtil.BoundaryMaximumY( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), ref maximumY );
    }

    public bool BoundaryLowerLeftCorner( IxtadorShape shape, IxtadorPoint lowerLeftCorner )
    {
      return ShapeUtil.BoundaryLowerLeftCorner( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), lowerLeftCorner );
    }

    public bool BoundaryUpperRightCorner( IxtadorShape shape, IxtadorPoint upperRightCorner )
    {
      return ShapeUtil.BoundaryUpperRightCorner( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), upperRightCorner );
    }

    public bool Boundary( IxtadorShape shape, IxtadorRectangle shapeBoundary )
    {
      return ShapeUtil.Boundary( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), shapeBoundary );
    }

    public bool BoundaryWidth( IxtadorShape shape, ref float width )
    {
      return ShapeUtil.BoundaryWidth( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), ref width );
    }

    public bool BoundaryHeight( IxtadorShape shape, ref float height )
    {
      return ShapeUtil.BoundaryHeight( IxtadorPolarArray.Enumerate( (IxtadorPolarArray)shape ), ref height );
    }
  }
}

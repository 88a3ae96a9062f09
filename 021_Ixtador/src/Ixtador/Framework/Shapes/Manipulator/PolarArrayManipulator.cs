/*
 * Carries out edits and geometric queries for a polar array shape through the IShapeManipulator
 * interface. Edits change the three stored parts (Center, ShapeListBasePoint and BasicShapeList)
 * with the same arguments, and each edit ends with InvalidateShape. Queries read
 * ExplodedArrayShapes instead and combine the answers of its members. A hit or crossing test needs
 * any one member, InsideRectangle needs every member, and distances take the minimum. The bounds
 * are therefore measured over the expanded array, not only over the basic shapes.
 */
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
  /// <summary>
  /// Manipulator for polar array shapes. Each method casts its argument to IxtadorPolarArray, so
  /// passing any other shape type throws InvalidCastException.
  /// </summary>
  public sealed class PolarArrayManipulator : IShapeManipulator
  {
    public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.PolarArray;

    public IxtadorShape Clone( IxtadorShape shape )
    {
      // The factory builds an empty polar array. Copy then fills it from the source, so the
      // clone's type comes from this call and not from the runtime type of the argument.
      IxtadorShape clonedShape = ShapeFactory.CreateShape( IxtadorShapeType.PolarArray );

      clonedShape.Copy( shape );

      return clonedShape;
    }

    public void Move( IxtadorShape shape, float dx, float dy )
    {
      // The centre, the base point and the basic shapes receive the same offset, which keeps
      // their relative layout unchanged.
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      polarArray.Center.Move( dx, dy );

      polarArray.ShapeListBasePoint.Move( dx, dy );
      ShapeUtil.Move( polarArray.BasicShapeList, dx, dy );

      // InvalidateShape runs only after every stored part of the layout has been changed.
      polarArray.InvalidateShape();
    }

    /// <summary>
    /// All three stored parts get the same angle, so the centre and base point keep their place
    /// relative to the basic shapes. If any part were left out, the parts would disagree after the
    /// turn.
    /// </summary>
    public void Rotate( IxtadorShape shape, float angle )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      // The base point and basic shapes, then the centre, turn about the origin.
      polarArray.ShapeListBasePoint.Rotate( angle );
      ShapeUtil.Rotate( polarArray.BasicShapeList, angle );

      polarArray.Center.Rotate( angle );

      polarArray.InvalidateShape();
    }

    public void Rotate( IxtadorShape shape, float angle, IxtadorPoint refPoint )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      // Here the basic shapes, the base point and the centre all turn with the same angle and
      // reference point.
      ShapeUtil.Rotate( polarArray.BasicShapeList, angle, refPoint );
      polarArray.ShapeListBasePoint.Rotate( angle, refPoint );
      polarArray.Center.Rotate( angle, refPoint );

      polarArray.InvalidateShape();
    }

    public void Scale( IxtadorShape shape, float scaleFactor )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      // The centre, the base point and the basic shapes receive the same factor, so the layout
      // changes as a whole.
      polarArray.Center.Scale( scaleFactor );

      polarArray.ShapeListBasePoint.Scale( scaleFactor );
      ShapeUtil.Scale( polarArray.BasicShapeList, scaleFactor );

      polarArray.InvalidateShape();
    }

    /// <summary>
    /// Uses the same centre, base point and basic shapes order as the uniform overload, but passes
    /// a separate factor for each axis to every part.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleX, float scaleY )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      polarArray.Center.Scale( scaleX, scaleY );

      polarArray.ShapeListBasePoint.Scale( scaleX, scaleY );
      ShapeUtil.Scale( polarArray.BasicShapeList, scaleX, scaleY );

      polarArray.InvalidateShape();
    }

    /// <summary>
    /// refPoint goes unchanged to all three calls, so the centre, base point and basic shapes all
    /// scale about the same point.
    /// </summary>
    public void Scale( IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint )
    {
      IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;

      polarArray.Center.Scale( scaleX, scaleY, refPoint );

      polarArray.ShapeListBasePoint.Scale( scaleX, scaleY, refPoint );
      ShapeUtil.Scale( polarArray.BasicShapeList, scaleX, scaleY, refPoint );

      polarArray.InvalidateShape();
    }

    /// <summary>
    /// Forwards scaleX, scaleY and refPoint to the overload above.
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
    /// Returns true as soon as one exploded member reports the point as on itself, and the break
    /// skips the rest of the members. An empty ExplodedArrayShapes leaves the flag false.
    /// </summary>
    public bool IsPointOnTheShape( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorPolarArray)shape).ExplodedArrayShapes;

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
    /// Works the same way as the point test: the first member that crosses rect ends the loop with
    /// true, and no members gives false.
    /// </summary>
    public bool CrossesRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorPolarArray)shape).ExplodedArrayShapes;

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
    /// The flag starts true, and the first member not inside rect sets it false and stops the loop.
    /// So the whole array counts as inside only if every member is inside, and an empty sequence
    /// counts as inside.
    /// </summary>
    public bool InsideRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorPolarArray)shape).ExplodedArrayShapes;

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
    /// A single member that crosses rect or lies inside it is enough for true.
    /// </summary>
    public bool CrossesOrInsideRectangle( IxtadorShape shape, IxtadorRectangle rect )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorPolarArray)shape).ExplodedArrayShapes;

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
    /// Keeps the smallest distance any member reports. For example, members at 5, 3 and 7 leave
    /// distance at 5, then 3, then 3. The start value int.MaxValue converts to the float
    /// 2147483648, and that value is returned when there are no members.
    /// </summary>
    public float ShortestDistanceFromPoint( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorPolarArray)shape).ExplodedArrayShapes;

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
    /// Each member gives its own closest point, and that point is measured against point. Only a
    /// strictly smaller distance replaces the kept point, so on a tie the earliest member wins.
    /// With no members, null is returned.
    /// </summary>
    public IxtadorPoint ClosestPointTo( IxtadorShape shape, IxtadorPoint point )
    {
      IEnumerable<IxtadorShape> enumerator = ((IxtadorPolarArray)shape).ExplodedArrayShapes;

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
    /// Each boundary method passes ExplodedArrayShapes to the matching ShapeUtil method and returns
    /// that method's bool unchanged. Because the argument is ref, ShapeUtil reads and writes the
    /// caller's own variable.
    /// </summary>
    public bool BoundaryMinimumX( IxtadorShape shape, ref float minimumX )
    {
      return ShapeUtil.BoundaryMinimumX( ((IxtadorPolarArray)shape).ExplodedArrayShapes, ref minimumX );
    }

    public bool BoundaryMinimumY( IxtadorShape shape, ref float minimumY )
    {
      return ShapeUtil.BoundaryMinimumY( ((IxtadorPolarArray)shape).ExplodedArrayShapes, ref minimumY );
    }

    public bool BoundaryMaximumX( IxtadorShape shape, ref float maximumX )
    {
      return ShapeUtil.BoundaryMaximumX( ((IxtadorPolarArray)shape).ExplodedArrayShapes, ref maximumX );
    }

    public bool BoundaryMaximumY( IxtadorShape shape, ref float maximumY )
    {
      return ShapeUtil.BoundaryMaximumY( ((IxtadorPolarArray)shape).ExplodedArrayShapes, ref maximumY );
    }

    /// <summary>
    /// The caller's point object is handed to ShapeUtil together with the exploded members. No new
    /// point is created here.
    /// </summary>
    public bool BoundaryLowerLeftCorner( IxtadorShape shape, IxtadorPoint lowerLeftCorner )
    {
      return ShapeUtil.BoundaryLowerLeftCorner( ((IxtadorPolarArray)shape).ExplodedArrayShapes, lowerLeftCorner );
    }

    public bool BoundaryUpperRightCorner( IxtadorShape shape, IxtadorPoint upperRightCorner )
    {
      return ShapeUtil.BoundaryUpperRightCorner( ((IxtadorPolarArray)shape).ExplodedArrayShapes, upperRightCorner );
    }

    /// <summary>
    /// The caller's rectangle is passed to ShapeUtil with the same exploded members as the other
    /// boundary methods.
    /// </summary>
    public bool Boundary( IxtadorShape shape, IxtadorRectangle shapeBoundary )
    {
      return ShapeUtil.Boundary( ((IxtadorPolarArray)shape).ExplodedArrayShapes, shapeBoundary );
    }

    public bool BoundaryWidth( IxtadorShape shape, ref float width )
    {
      return ShapeUtil.BoundaryWidth( ((IxtadorPolarArray)shape).ExplodedArrayShapes, ref width );
    }

    public bool BoundaryHeight( IxtadorShape shape, ref float height )
    {
      return ShapeUtil.BoundaryHeight( ((IxtadorPolarArray)shape).ExplodedArrayShapes, ref height );
    }
  }
}

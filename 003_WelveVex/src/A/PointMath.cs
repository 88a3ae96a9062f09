using System;
using System.Collections.Generic;
using System.Drawing;

namespace A
{
  internal static class PointMath
  {
    public static PointF Subtract(this PointF point, PointF other)
    {
      // Declared outside the try so the catch can pass it along; if the failure comes before
      // assignment it is still (0,0).
      var result = default(PointF);
      try
      {
        result = new PointF();
        result.X = point.X - other.X;
        result.Y = point.Y - other.Y;
        return result;
      }
      catch (Exception e)
      {
        QJ.B(e, point, other, result);
        // A bare throw keeps the original stack trace.
        throw;
      }
    }

    /// <summary>
    /// Returns zero if the points are <para>collinear</para>, a positive number if <paramref name="other"/> is <para>CCW</para> from <paramref name="point"/>, or a negative number if <paramref name="other"/> is <para>CW</para> from <paramref name="point"/>.
    /// </summary>
    public static float Cross(this PointF point, PointF other)
    {
      try
      {
        // Float arithmetic never throws here; an overflow gives infinity or NaN instead. Example:
        // (1,0) cross (0,1) = 1*1 - 0*0 = 1, so the turn is CCW.
        return (point.X * other.Y) - (point.Y * other.X);
      }
      catch (Exception x)
      {
        QJ.D(x, point, other);
        throw;
      }
    }

    /// <summary>
    /// Insert the <paramref name="point"/> as the new second vertex 
    /// </summary>
    public static void InsertSecond(this IList<PointF> list, PointF point)
    {
      try
      {
        list.Insert(RI.A(2648), point);
      }
      catch (Exception a)
      {
        QJ.D(a, list, point);
        throw;
      }
    }

    /// <summary>
    /// Add the <paramref name="point"/> to the end of the list
    /// </summary>
    public static void AddLast(this IList<PointF> list, PointF point)
    {
      try
      {
        list.Add(point);
      }
      catch (Exception a)
      {
        QJ.D(a, list, point);
        throw;
      }
    }

    /// <summary>
    /// Returns the first item in the given collection
    /// </summary>
    public static PointF First(this IList<PointF> list)
    {
      try
      {
        return list[RI.A(2652)];
      }
      catch (Exception c)
      {
        QJ.A(c, list);
        throw;
      }
    }

    /// <summary>
    /// Returns the last item in the given collection
    /// </summary>
    public static PointF Last(this IList<PointF> list)
    {
      try
      {
        // On an empty list any index is out of range, so the indexer throws into the catch.
        return list[list.Count - RI.A(2656)];
      }
      catch (Exception e)
      {
        QJ.A(e, list);
        throw;
      }
    }
  }
}

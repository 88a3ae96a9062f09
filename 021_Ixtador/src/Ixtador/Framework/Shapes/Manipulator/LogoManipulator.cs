using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
  /// <summary>
  /// This class is used to manipulate IxtadorLogo traces.
  /// </summary>
  public sealed class LogoManipulator : IShapeManipulator
  {
    private delegate bool InsideDelegate(float x0, float y0, float x1, float y1);
    private delegate bool CrossDelegate(float x, float y);

    /// <summary>
    /// Returns the signed sweep from start to end in radians. Clockwise gives a value in (-2π, 0]
    /// and counter-clockwise gives one in [0, 2π). Equal angles give 0 in both cases, and any other
    /// direction value also gives 0. Example: start 0 and end π/2 give -3π/2 clockwise and π/2
    /// counter-clockwise.
    /// </summary>
    private static float getArcEnd(Util.LogoArcDirection direction, float start, float end)
    {
      float result = 0;
      if (direction == Util.LogoArcDirection.Clockwise)
      {
        // Lifting end above start first means the next loop always ends with end at or below
        // start, whatever end started as.
        while (end < start)
        {
          end += 2 * (float)System.Math.PI;
        }
        while (end > start)
        {
          end -= 2 * (float)System.Math.PI;
        }
        result = end - start;
      }
      else if (direction == Util.LogoArcDirection.Counterclockwise)
      {
        // This is the mirror of the clockwise case: end is pushed below start, then raised to the
        // first value at or above it.
        while (end > start)
        {
          end -= 2 * (float)System.Math.PI;
        }
        while (end < start)
        {
          end += 2 * (float)System.Math.PI;
        }
        result = end - start;
      }
      return result;
    }

    /// <summary>
    /// Builds the matrix that maps path coordinates onto the drawing. Every step is prepended, so
    /// GDI+ applies the steps to a point in the reverse order of these calls. Returns null when
    /// either found bound is missing, and the caller owns and disposes the result.
    /// </summary>
    private static System.Drawing.Drawing2D.Matrix prepareMatrix(IxtadorLogo shape)
    {
      System.Drawing.Drawing2D.Matrix m = null;
      if (shape.MinimumFoundBounds != null && shape.MaximumFoundBounds != null)
      {
        m = new System.Drawing.Drawing2D.Matrix();
        // Moves the minimum found bound to the local origin so the scale below stretches the path
        // from zero.
        m.Translate(
          -shape.MinimumFoundBounds.X, 
          -shape.MinimumFoundBounds.Y, 
          System.Drawing.Drawing2D.MatrixOrder.Prepend);
        // DisplayedHeight pairs with the X span of the found bounds and DisplayedWidth with the Y
        // span. A zero displayed size keeps that axis at scale 1 instead of collapsing it. A zero
        // found span on an axis with a non-zero displayed size divides by zero;
        // isUsableToManipulate excludes that case.
        if (shape.DisplayedHeight == 0)
        {
          m.Scale(1.0f,
            shape.DisplayedWidth / (shape.MaximumFoundBounds.Y - shape.MinimumFoundBounds.Y),
            System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        else if (shape.DisplayedWidth == 0)
        {
          m.Scale(
            shape.DisplayedHeight / (shape.MaximumFoundBounds.X - shape.MinimumFoundBounds.X),
            1.0f,
            System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        else
        {
          m.Scale(
            shape.DisplayedHeight / (shape.MaximumFoundBounds.X - shape.MinimumFoundBounds.X),
            shape.DisplayedWidth / (shape.MaximumFoundBounds.Y - shape.MinimumFoundBounds.Y),  
            System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        // Mirroring flips X and then shifts by DisplayedHeight, so the mirrored image still spans
        // 0..DisplayedHeight rather than 0..-DisplayedHeight.
        if (shape.FlippedHorizontally)
        {
          m.Scale(-1, 1, System.Drawing.Drawing2D.MatrixOrder.Prepend);
          m.Translate(shape.DisplayedHeight, 0, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        // The shear factor is the tangent of the shear angle. At angle 0 it is 0, which leaves the
        // shape unchanged.
        m.Shear(
          (float)System.Math.Tan(shape.AngleOfShear), 
          0, 
          System.Drawing.Drawing2D.MatrixOrder.Prepend);
        // Shape angles are in radians but Matrix.Rotate takes degrees. Example: π/2 becomes 90.
        m.Rotate(
          shape.AngleOfRotation * 180 / (float)System.Math.PI, 
          System.Drawing.Drawing2D.MatrixOrder.Prepend);
        m.Translate(
          shape.LocationOfLeftBottomBoundary.X, 
          shape.LocationOfLeftBottomBoundary.Y, 
          System.Drawing.Drawing2D.MatrixOrder.Prepend);
      }
      return m;
    }

    /// <summary>
    /// Walks the flat path array and hands each drawn segment, in drawing coordinates, to inside as
    /// (new, last). Isolated points go to cross. The walk stops as soon as either callback returns
    /// true, which lets callers end early on the first hit. Offsets in the path are relative, so
    /// moveX and moveY accumulate the current local position.
    /// </summary>
    private static void calculateData(
      IxtadorLogo shape, 
      InsideDelegate inside, 
      CrossDelegate cross)
    {
      float[] path = shape.CbnData;
      if (shape.MinimumFoundBounds != null && shape.MaximumFoundBounds != null)
      {
        System.Drawing.Drawing2D.Matrix m = prepareMatrix(shape);
        // Elements is read as m11, m12, m21, m22, dx, dy. Each point is mapped as x' = x·m11 +
        // y·m21 + dx and y' = x·m12 + y·m22 + dy.
        float m11 = m.Elements[0];
        float m12 = m.Elements[1];
        float m21 = m.Elements[2];
        float m22 = m.Elements[3];
        float dx = m.Elements[4];
        float dy = m.Elements[5];
        float moveX = 0;
        float moveY = 0;
        // Until the first Move, the previous point is the image of the local origin, which is the
        // translation part of the matrix.
        float lastX = dx;
        float lastY = dy;
        float newX, newY;
        for (int i = 0; i < path.Length; i += 3)
        {
          if (path[i] == LogoUtil.LogoDraw)
          {
            moveX += path[i + 1];
            moveY += path[i + 2];
            newX = moveX * m11 + moveY * m21 + dx;
            newY = moveX * m12 + moveY * m22 + dy;
            if (inside(newX, newY, lastX, lastY))
            {
              return;
            }
            lastX = newX;
            lastY = newY;
          }
          else if (path[i] == LogoUtil.LogoMove)
          {
            moveX += path[i + 1];
            moveY += path[i + 2];
            lastX = moveX * m11 + moveY * m21 + dx;
            lastY = moveX * m12 + moveY * m22 + dy;
          }
          else if (path[i] == LogoUtil.LogoArc)
          {
            // Arc operands are four values after the opcode. The centre is at the current position
            // plus (xe, ye). The end point is at the current position plus (xc, yc). The start
            // point is the current position itself.
            float xc = path[i + 1];
            float yc = path[i + 2];
            float xe = path[i + 3];
            float ye = path[i + 4];
            Util.LogoArcDirection direction = LogoUtil.ArcDirection(-xe, -ye, xc - xe, yc - ye);
            float xCenter = moveX + xe;
            float yCenter = moveY + ye;
            // The radius is the distance from the start point to the centre, so the end point is
            // assumed to lie on the same circle.
            float radius = (float)System.Math.Sqrt(xe * xe + ye * ye);
            float start = (float)System.Math.Atan2(-ye, -xe);
            float end = (float)System.Math.Atan2(yc - ye, xc - xe);
            float arc = getArcEnd(direction, start, end);
            // A zero sweep, such as coinciding start and end directions, draws nothing, but the
            // position still advances below.
            if (arc != 0)
            {
              // The arc is approximated by three chords of equal angle. Example: a quarter arc of
              // π/2 uses steps of π/6.
              float increment = arc / 3.0f;
              float angle = start + increment;
              newX = xCenter + radius * (float)System.Math.Cos(start);
              newY = yCenter + radius * (float)System.Math.Sin(start);
              // The chord chain starts at the arc's own start point, not at the previous pen
              // position.
              lastX = newX * m11 + newY * m21 + dx;
              lastY = newX * m12 + newY * m22 + dy;
              for (int j = 0; j < 3; j++)
              {
                float pointX = xCenter + radius * (float)System.Math.Cos(angle);
                // newY briefly holds the untransformed Y. pointX keeps the untransformed X so both
                // transformed coordinates are computed from the same local point.
                newY = yCenter + radius * (float)System.Math.Sin(angle);
                newX = pointX * m11 + newY * m21 + dx;
                newY = pointX * m12 + newY * m22 + dy;
                if (inside(newX, newY, lastX, lastY))
                {
                  return;
                }
                angle += increment;
                lastX = newX;
                lastY = newY;
              }
            }
            // After the arc, the pen moves to its end point, the (xc, yc) offset. Together with the
            // loop's step of three, the cursor then skips the four operands.
            moveX += path[i + 1];
            moveY += path[i + 2];
            i += 2;
          }
          else if (path[i] == LogoUtil.LogoPoint)
          {
            moveX += path[i + 1];
            moveY += path[i + 2];
            newX = moveX * m11 + moveY * m21 + dx;
            newY = moveX * m12 + moveY * m22 + dy;
            if (cross(newX, newY))
            {
              return;
            }
            lastX = newX;
            lastY = newY;
          }
        }
        m.Dispose();
      }
    }

    /// <summary>
    /// True only when both found bounds exist and at least one axis has a non-zero displayed size
    /// over a found span larger than float.Epsilon. This is the condition under which prepareMatrix
    /// can divide by that span.
    /// </summary>
    private static bool isUsableToManipulate(IxtadorLogo shape)
    {
      if (shape.MinimumFoundBounds == null || shape.MaximumFoundBounds == null)
        return false;
      if (
        (shape.DisplayedWidth != 0 && shape.MaximumFoundBounds.Y - shape.MinimumFoundBounds.Y > float.Epsilon) ||
        (shape.DisplayedHeight != 0 && shape.MaximumFoundBounds.X - shape.MinimumFoundBounds.X > float.Epsilon))
        return true;
      return false;
    }

    /// <summary>
    /// Recovers AngleOfRotation and AngleOfShear from three transformed corners. Local upper-left
    /// is (DisplayedHeight, 0) and local lower-right is (w·tan(shear), w), both measured from the
    /// lower-left corner. DisplayedHeight and DisplayedWidth are not changed here. If both are
    /// zero, nothing is set.
    /// </summary>
    private static void calculateScalePoints(IxtadorLogo shape, IxtadorPoint lowerLeftCorner, IxtadorPoint upperLeftCorner, IxtadorPoint lowerRightCorner)
    {
      if (shape.DisplayedHeight != 0 && shape.DisplayedWidth != 0)
      {
        // With a negative DisplayedHeight, the upper-left corner lies on the opposite side, so the
        // line is measured toward lower-left to keep the same rotation.
        if (shape.DisplayedHeight < 0)
          shape.AngleOfRotation = IxtadorMath.LineAngle(upperLeftCorner, lowerLeftCorner);
        else
          shape.AngleOfRotation = IxtadorMath.LineAngle(lowerLeftCorner, upperLeftCorner);
        // Shear is the amount by which the lower edge departs from a right angle to the rotated
        // axis. Example: rotation 0 with no shear puts lower-right at angle π/2, so the shear is
        // -(π/2 - 0 - π/2) = 0.
        shape.AngleOfShear = (float)(-(IxtadorMath.LineAngle(lowerLeftCorner, lowerRightCorner) -
          shape.AngleOfRotation -
          System.Math.PI / 2));
        return;
      }
      // With zero width there is no lower edge to measure shear from, so shear resets to 0.
      if (shape.DisplayedHeight != 0)
      {
        if (shape.DisplayedHeight < 0)
          shape.AngleOfRotation = IxtadorMath.LineAngle(upperLeftCorner, lowerLeftCorner);
        else
          shape.AngleOfRotation = IxtadorMath.LineAngle(lowerLeftCorner, upperLeftCorner);
        shape.AngleOfShear = 0;
        return;
      }
      // With only a width, rotation comes from the lower edge, which sits π/2 ahead of the
      // rotation axis.
      if (shape.DisplayedWidth != 0)
      {
        if (shape.DisplayedWidth < 0)
          shape.AngleOfRotation = IxtadorMath.LineAngle(lowerRightCorner, lowerLeftCorner) - (float)System.Math.PI / 2;
        else
          shape.AngleOfRotation = IxtadorMath.LineAngle(lowerLeftCorner, lowerRightCorner) - (float)System.Math.PI / 2;
        shape.AngleOfShear = 0;
      }
    }

    /// <summary>
    /// Gets the type of the manipulator object.
    /// </summary>
    /// <value>The type of the manipulator object.</value>
    public IxtadorManipulatorType ManipulatorType
    {
      get { return IxtadorManipulatorType.Logo; }
    }

    /// <summary>
    /// Creates the copy of an IxtadorLogo object.
    /// </summary>
    /// <param name="shape">The shape one is going to copy.</param>
    /// <returns>The IxtadorLogo copy of the object.</returns>
    public IxtadorShape Clone(IxtadorShape shape)
    {
      // The copy is a new logo that takes its state from the given shape through Copy.
      IxtadorShape newShape = ShapeFactory.CreateShape(IxtadorShapeType.Logo);
      newShape.Copy(shape);
      return newShape;
    }

    /// <summary>
    /// Move the IxtadorLogo object from its initial postion. There is no need to calculate the
    /// boundary, as it is taken care by the drawing object.
    /// </summary>
    /// <param name="shape">The IxtadorLogo object one is going to transform.</param>
    /// <param name="dx">Movement amount in x either way.</param>
    /// <param name="dy">Movement amount in y either way.</param>
    public void Move(IxtadorShape shape, float dx, float dy)
    {
      // Every transform below follows one pattern. Rebuild the three corners in drawing space,
      // apply the operation to all three, set the location to the new lower-left, then recover the
      // angles from the corners. The corners must be rotated by the current AngleOfRotation before
      // the operation, or the recovered angles would lose it.
      IxtadorLogo s = (IxtadorLogo)shape;
      IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
      IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
      IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
      IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
      IxtadorMath.MovePoint(lowerLeftCorner, dx, dy);
      IxtadorMath.MovePoint(upperLeftCorner, dx, dy);
      IxtadorMath.MovePoint(lowerRightCorner, dx, dy);
      // The location must be set before calculateScalePoints, which only updates the angles.
      s.SetLocation(lowerLeftCorner);
      calculateScalePoints(s, lowerLeftCorner, upperLeftCorner, lowerRightCorner);
    }

    /// <summary>
    /// Rotates the object towards right relative to drawing space origin by
    /// an angle in degree value. Angle positive value for right rotation and
    /// for left its negative.
    /// </summary>
    /// <param name="shape">The object one is going to rotate in drawing space.</param>
    /// <param name="angle">The degree value of the angle one is going to rotate the object with.</param>
    public void Rotate(IxtadorShape shape, float angle)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
      IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
      IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
      IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
      // This overload rotates about the drawing origin. The overload below rotates about refPoint.
      IxtadorMath.Rotate(lowerLeftCorner, angle);
      IxtadorMath.Rotate(upperLeftCorner, angle);
      IxtadorMath.Rotate(lowerRightCorner, angle);
      s.SetLocation(lowerLeftCorner);
      calculateScalePoints(s, lowerLeftCorner, upperLeftCorner, lowerRightCorner);
    }

    /// <summary>
    /// Rotates the object towards right relative to the reference point 
    /// drawing space origin by an angle in degree value. Angle positive
    /// value for right rotation and for left its negative..
    /// </summary>
    /// <param name="shape">The object one is going to rotate in drawing space.</param>
    /// <param name="angle">The degree value of the angle one is going to rotate the object with.</param>
    /// <param name="refPoint">The point of reference where the  one is going to rotate the object with.</param> 
    public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
      IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
      IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
      IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
      IxtadorMath.Rotate(lowerLeftCorner, angle, refPoint);
      IxtadorMath.Rotate(upperLeftCorner, angle, refPoint);
      IxtadorMath.Rotate(lowerRightCorner, angle, refPoint);
      s.SetLocation(lowerLeftCorner);
      calculateScalePoints(s, lowerLeftCorner, upperLeftCorner, lowerRightCorner);
    }

    /// <summary>
    /// Scale the object towards right relative to drawing space origin by
    /// a scale factor in decimal value. Scale factors value greater than 1
    /// will result in up-sizing and for smaller than 1 will make it smaller.
    /// </summary>
    /// <param name="shape">The IxtadorLogo object one is going to scale.</param>
    /// <param name="scaleFactor">The positive decimal value of the factor one is going to scale the object with.</param>
    public void Scale(IxtadorShape shape, float scaleFactor)
    {
      // The shear angle is not scaled directly. Scaling the corners and recovering it keeps
      // non-uniform results consistent.
      IxtadorLogo s = (IxtadorLogo)shape;
      IxtadorPoint oldStart = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorPoint oldUpperLeft = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(oldUpperLeft, s.DisplayedHeight, 0);
      IxtadorPoint oldLowerRight = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(oldLowerRight, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
      IxtadorMath.Rotate(oldUpperLeft, s.AngleOfRotation, oldStart);
      IxtadorMath.Rotate(oldLowerRight, s.AngleOfRotation, oldStart);
      IxtadorMath.ScalePoint(oldStart, scaleFactor);
      IxtadorMath.ScalePoint(oldUpperLeft, scaleFactor);
      IxtadorMath.ScalePoint(oldLowerRight, scaleFactor);
      // Signs are read before calculateScalePoints and the distance calls, because the distances
      // are never negative and the sign has to be restored from the old values.
      bool xSignChanged = s.DisplayedHeight < 0;
      bool ySignChanged = s.DisplayedWidth < 0;
      s.SetLocation(oldStart);
      calculateScalePoints(s, oldStart, oldUpperLeft, oldLowerRight);
      if (xSignChanged)
        s.DisplayedHeight = -IxtadorMath.PointDistance(oldStart, oldUpperLeft);
      else
        s.DisplayedHeight = IxtadorMath.PointDistance(oldStart, oldUpperLeft);
      // The new width is measured along the recovered rotation, so it is the height of the sheared
      // side rather than its slanted length.
      if (ySignChanged)
        s.DisplayedWidth = -IxtadorMath.PointDistanceWithAngle(oldStart, s.AngleOfRotation, oldLowerRight);
      else
        s.DisplayedWidth = IxtadorMath.PointDistanceWithAngle(oldStart, s.AngleOfRotation, oldLowerRight);
      // A negative factor turns the shape half a turn. The sizes are negated and π is added to the
      // rotation so that the corner roles stay consistent.
      if (scaleFactor < 0)
      {
        s.DisplayedHeight = -s.DisplayedHeight;
        s.AngleOfRotation = s.AngleOfRotation + (float)System.Math.PI;
        s.DisplayedWidth = -s.DisplayedWidth;
      }
    }

    /// <summary>
    /// Scale the object towards right relative to drawing space origin for X
    /// and Y axises by the scale factors in decimal values. Scale factors 
    /// values greater than 1 will result in up-sizing and for smaller than 1
    /// will make it smaller.
    /// </summary>
    /// <param name="shape">The IxtadorLogo object one is going to scale.</param>
    /// <param name="scaleX">The positive decimal value of the factor one is going to scale the object'sx length with.</param>
    /// <param name="scaleY">The positive decimal value of the factor one is going to scale the object'sy length with.</param>
    public void Scale(IxtadorShape shape, float scaleX, float scaleY)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      IxtadorPoint oldStart = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorPoint oldUpperLeft = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(oldUpperLeft, s.DisplayedHeight, 0);
      IxtadorPoint oldLowerRight = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(oldLowerRight, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
      IxtadorMath.Rotate(oldUpperLeft, s.AngleOfRotation, oldStart);
      IxtadorMath.Rotate(oldLowerRight, s.AngleOfRotation, oldStart);
      IxtadorMath.ScalePoint(oldStart, scaleX, scaleY);
      IxtadorMath.ScalePoint(oldUpperLeft, scaleX, scaleY);
      IxtadorMath.ScalePoint(oldLowerRight, scaleX, scaleY);
      bool xSignChanged = s.DisplayedHeight < 0;
      bool ySignChanged = s.DisplayedWidth < 0;
      s.SetLocation(oldStart);
      calculateScalePoints(s, oldStart, oldUpperLeft, oldLowerRight);
      if (xSignChanged)
        s.DisplayedHeight = -IxtadorMath.PointDistance(oldStart, oldUpperLeft);
      else
        s.DisplayedHeight = IxtadorMath.PointDistance(oldStart, oldUpperLeft);
      if (ySignChanged)
        s.DisplayedWidth = -IxtadorMath.PointDistanceWithAngle(oldStart, s.AngleOfRotation, oldLowerRight);
      else
        s.DisplayedWidth = IxtadorMath.PointDistanceWithAngle(oldStart, s.AngleOfRotation, oldLowerRight);
      // A negative X factor is handled as a half turn plus a negated height. A negative Y factor
      // below only negates the width.
      if (scaleX < 0)
      {
        s.DisplayedHeight = -s.DisplayedHeight;
        s.AngleOfRotation = s.AngleOfRotation + (float)System.Math.PI;
      }
      if (scaleY < 0)
      {
        s.DisplayedWidth = -s.DisplayedWidth;
      }
    }

    /// <summary>
    /// Scale the object towards relative to reference point for X
    /// and Y axises by the scale factors in decimal values. Scale factors 
    /// values greater than 1 will result in up-sizing and for smaller than 1
    /// will make it smaller.
    /// </summary>
    /// <param name="shape">The IxtadorLogo object one is going to scale.</param>
    /// <param name="scaleX">The positive decimal value of the factor one is going to scale the object'sx length with.</param>
    /// <param name="scaleY">The positive decimal value of the factor one is going to scale the object'sy length with.</param>
    /// <param name="refPoint">The point of reference one is going to scale the object with.</param>
    public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      IxtadorPoint oldStart = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorPoint oldUpperLeft = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(oldUpperLeft, s.DisplayedHeight, 0);
      IxtadorPoint oldLowerRight = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
      IxtadorMath.MovePoint(oldLowerRight, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
      IxtadorMath.Rotate(oldUpperLeft, s.AngleOfRotation, oldStart);
      IxtadorMath.Rotate(oldLowerRight, s.AngleOfRotation, oldStart);
      IxtadorMath.ScalePoint(oldStart, scaleX, scaleY, refPoint);
      IxtadorMath.ScalePoint(oldUpperLeft, scaleX, scaleY, refPoint);
      IxtadorMath.ScalePoint(oldLowerRight, scaleX, scaleY, refPoint);
      bool xSignChanged = s.DisplayedHeight < 0;
      bool ySignChanged = s.DisplayedWidth < 0;
      s.SetLocation(oldStart);
      calculateScalePoints(s, oldStart, oldUpperLeft, oldLowerRight);
      if (xSignChanged)
        s.DisplayedHeight = -IxtadorMath.PointDistance(oldStart, oldUpperLeft);
      else
        s.DisplayedHeight = IxtadorMath.PointDistance(oldStart, oldUpperLeft);
      if (ySignChanged)
        s.DisplayedWidth = -IxtadorMath.PointDistanceWithAngle(oldStart, s.AngleOfRotation, oldLowerRight);
      else
        s.DisplayedWidth = IxtadorMath.PointDistanceWithAngle(oldStart, s.AngleOfRotation, oldLowerRight);
      if (scaleX < 0)
      {
        s.DisplayedHeight = -s.DisplayedHeight;
        s.AngleOfRotation = s.AngleOfRotation + (float)System.Math.PI;
      }
      if (scaleY < 0)
      {
        s.DisplayedWidth = -s.DisplayedWidth;
      }
    }

    /// <summary>
    /// Scale the object towards relative to reference point for X
    /// and Y axises by the scale factors in decimal values. Scale factors 
    /// values greater than 1 will result in up-sizing and for smaller than 1
    /// will make it smaller.
    /// </summary>
    /// <param name="shape">The IxtadorLogo object one is going to scale.</param>
    /// <param name="scaleX">The positive decimal value of the factor one is going to scale the object'sx length with.</param>
    /// <param name="scaleY">The positive decimal value of the factor one is going to scale the object'sy length with.</param>
    /// <param name="shapeBoundary">The boundary of the shape.</param>
    /// <param name="refPoint">The point of reference one is going to scale the object with.</param>
    public void Scale(
      IxtadorShape shape, 
      float scaleX, 
      float scaleY,
      IxtadorRectangle shapeBoundary,
      IxtadorPoint refPoint)
    {
      // shapeBoundary is not used. The result is the same as scaling about refPoint.
      Scale(shape, scaleX, scaleY, refPoint);
    }

    /// <summary>
    /// Transforming logos is not supported; no shape is returned.
    /// </summary>
    /// <param name="shape">The shape one is going to transform.</param>
    /// <param name="a">The first element of the transformation matrix.</param>
    /// <param name="b">The second element of the transformation matrix.</param>
    /// <param name="c">The third element of the transformation matrix.</param>
    /// <param name="d">The fourth element of the transformation matrix.</param>
    /// <param name="xShift">The shift in x.</param>
    /// <param name="yShift">The shift in y.</param>
    /// <returns>Always null.</returns>
    public IxtadorShape Transform(
      IxtadorShape shape, 
      float a,
      float b,
      float c,
      float d,
      float xShift, 
      float yShift)
    {
      // Logos do not take a general affine transform. Callers get null and must handle it.
      return null;
    }

    /// <summary>
    /// Determines whether the point is on the curve or not.
    /// </summary>
    /// <param name="shape">The object one is going to check the point on.</param>
    /// <param name="point">The point one is going to check whether it is on the object or not.</param>
    /// <returns>True if the point is on the shape, false otherwise.</returns>
    public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
    {
      // Logos never report a point as lying on their outline.
      return false;
    }

    /// <summary>
    /// Determines where the point is joining whether it is on the boundary, inside
    /// or outside the shape.
    /// </summary>
    /// <param name="shape">The object one is going to check the point on.</param>
    /// <param name="point">The point one is going to check whether it is on the object or not.</param>
    /// <returns>Whether the point is on the boundary, inside or outside the shape.</returns>
    public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
    {
      // Tests the point against the displayed quadrilateral only, not the path, and ignores the
      // found bounds. The quad is built with the same mirror, shear, rotation and location steps
      // as prepareMatrix, minus the scaling of the found bounds.
      IxtadorLogo s = (IxtadorLogo)shape;
      System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
      if (s.FlippedHorizontally)
      {
        m.Scale(-1, 1, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        m.Translate(s.DisplayedHeight, 0, System.Drawing.Drawing2D.MatrixOrder.Prepend);
      }
      m.Shear((float)System.Math.Tan(s.AngleOfShear), 0, System.Drawing.Drawing2D.MatrixOrder.Prepend);
      m.Rotate(s.AngleOfRotation * 180 / (float)System.Math.PI, System.Drawing.Drawing2D.MatrixOrder.Prepend);
      m.Translate(s.LocationOfLeftBottomBoundary.X, s.LocationOfLeftBottomBoundary.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
      System.Drawing.PointF[] lines = new System.Drawing.PointF[4];
      // Local corners in order: (0,0), (DisplayedHeight,0), (DisplayedHeight,DisplayedWidth),
      // (0,DisplayedWidth).
      lines[0].X = lines[3].X = 0;
      lines[1].X = lines[2].X = s.DisplayedHeight;
      lines[0].Y = lines[1].Y = 0;
      lines[2].Y = lines[3].Y = s.DisplayedWidth;
      m.TransformPoints(lines);
      bool inside = false;
      int i, j;
      float vertexX, lastX;
      float vertexY, lastY;
      j = lines.Length - 1;
      m.Dispose();
      // Even-odd ray cast. Each edge the point's horizontal ray crosses to the left toggles the
      // result. j trails i, so the first edge closes the quad from corner 3 to corner 0.
      for (i = 0; i < lines.Length; j = i++)
      {
        lastX = lines[j].X;
        lastY = lines[j].Y;
        vertexX = lines[i].X;
        vertexY = lines[i].Y;
        // Horizontal edges are skipped so the intercept never divides by zero. The strict
        // comparisons mean a point level with a vertex is not counted for edges ending there.
        if ((lastY != vertexY) &&
          ((point.Y < lastY && point.Y > vertexY) ||
          (point.Y < vertexY && point.Y > lastY)))
        {
          if (point.X < 
            ((point.Y - lastY) * (lastX - vertexX)) / 
            (lastY - vertexY) + 
            lastX)
          {
            inside = !inside;
          }
        }
      }
      // Boundary is never returned. Points on an edge fall to either side.
      if (inside)
        return PointLocation.Inside;
      return PointLocation.Outside;
    }

    /// <summary>
    /// Calculate whether a track crosses a rectangular area.
    /// </summary>
    /// <param name="shape">The shape one is going to check track intersection with.</param>
    /// <param name="rect">The rectangular area one is going to check the track is inside or outside.</param>
    /// <returns>True if the rectangular area intersects the track, false otherwise.</returns>
    public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
    {
      // The result is the value from the last callback call. Because the walk stops on the first
      // true, any crossing segment yields true. Shapes without found bounds give false.
      bool result = false;
      IxtadorLogo s = shape as IxtadorLogo;
      if (s.MinimumFoundBounds != null && s.MaximumFoundBounds != null)
      {
        InsideDelegate c = new InsideDelegate(delegate(float x0, float y0, float x1, float y1)
        {
          result = rect.IntersectsWithLineSegment(new IxtadorPoint(x0, y0), new IxtadorPoint(x1, y1));
          return result;
        });
        // Isolated points never count as crossings here.
        calculateData(s, c, new CrossDelegate((x, y) => { return false; }));
      }
      return result;
    }

    /// <summary>
    /// Calculate whether a track is inside a rectangular area.
    /// </summary>
    /// <param name="shape">The shape one is going to check is inside the rectangular area.</param>
    /// <param name="rect">The rectangular area.</param>
    /// <returns>True if a track is inside the rectangular area, false otherwise.</returns>
    public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
    {
      // Because the walk stops on the first true, true means the first segment or point tested was
      // reported inside by IxtadorMathUtil.Inside. False means the walk finished with the last
      // test false.
      bool result = false;
      IxtadorLogo s = shape as IxtadorLogo;
      if (s.MinimumFoundBounds != null && s.MaximumFoundBounds != null)
      {
        InsideDelegate c = new InsideDelegate(delegate(float x0, float y0, float x1, float y1)
        {
          result = rect.Contains(x0, y0) && rect.Contains(x1, y1);
          return result;
        });
        CrossDelegate i = new CrossDelegate(delegate(float x, float y)
        {
          result = rect.Contains(x, y);
          return result;
        });
        calculateData(s, c, i);
      }
      return result;
    }

    /// <summary>
    /// Calculate whether a track either crosses or be inside a rectangular area.
    /// </summary>
    /// <param name="shape">The shape one is going to check is inside or crosses the rectangular area.</param>
    /// <param name="rect">The rectangular area.</param>
    /// <returns>True if a track is either inside or crosses the rectangular area, false otherwise.</returns>
    public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
    { 
      // Segments are tested for crossing and isolated points for containment. Any single hit ends
      // the walk with true.
      bool result = false;
      IxtadorLogo s = shape as IxtadorLogo;
      if (s.MinimumFoundBounds != null && s.MaximumFoundBounds != null)
      {
        InsideDelegate c = new InsideDelegate(delegate(float x0, float y0, float x1, float y1)
        {
          result = rect.IntersectsWithLineSegment(new IxtadorPoint(x0, y0), new IxtadorPoint(x1, y1));
          return result;
        });
        CrossDelegate i = new CrossDelegate(delegate(float x, float y)
        {
          result = rect.Contains(x, y);
          return result;
        });
        calculateData(s, c, i);
      }
      return result;
    }

    /// <summary>
    /// Calculate the shortest distance from a point to the shape.
    /// </summary>
    /// <param name="shape">The shape one is going to check the shortest distance from a point.</param>
    /// <param name="point">The point from where one is going to check shortest distance from.</param>
    /// <returns>The shortest distance from a point to the shape.</returns>
    public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
    {
      // Both callbacks always return false, so the whole path is visited and the minimum over
      // every segment and point is kept. Without found bounds the walk is skipped.
      float distance = float.MaxValue;
      float x = point.X;
      float y = point.Y;
      IxtadorLogo s = shape as IxtadorLogo;
      if (s.MinimumFoundBounds != null && s.MaximumFoundBounds != null)
      {
        InsideDelegate i = new InsideDelegate(delegate(float x0, float y0, float x1, float y1)
        {
          float distanceNew =
            PointUtil.ShortestDistanceSquared(x, y, x0, y0, x1, y1);
          if (distanceNew < distance)
            distance = distanceNew;
          return false;
        });
        CrossDelegate c = new CrossDelegate(delegate(float x0, float y0)
        {
          float distanceNew =
            PointUtil.DistanceSquared(x, y, x0, y0);
          if (distanceNew < distance)
            distance = distanceNew;
          return false;
        });
        calculateData(s, i, c);
      }
      // The result is the square root of the smallest squared distance the callbacks collected.
      return (float)System.Math.Sqrt(distance);
    }

    /// <summary>
    /// Calculate the closest point of the object from the selected point.
    /// </summary>
    /// <param name="shape">The shape one is going to check the closest point from a point.</param>
    /// <param name="point">The point from where one is going to check closest point from.</param>
    /// <returns>The closest point from a selected pointt to the shape.</returns>
    public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
    {
      // Logos never supply a closest point. Callers get null.
      return null;
    }

    /// <summary>
    /// Calculate the minimum X value of the shape.
    /// </summary>
    /// <param name="shape">The shape one is going to check the lower left corner from.</param>
    /// <param name="minimumX">The minimum X value of the shape.</param>
    /// <returns>True if the X value has been calculated successfully, false otherwise.</returns>
    public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
    {
      // The bounding values in this and the following methods come from the four corners of the
      // displayed, sheared and rotated rectangle, not from the path. They hold only when
      // isUsableToManipulate passes, and the ref value is left untouched otherwise.
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        // The upper-right corner takes both local offsets, (DisplayedHeight, 0) and (w·tan(shear),
        // w), before being rotated about the lower-left corner.
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        // MaxValue as the seed guarantees the first corner replaces it.
        minimumX = float.MaxValue;
        if (lowerLeftCorner.X < minimumX)
          minimumX = lowerLeftCorner.X;
        if (upperLeftCorner.X < minimumX)
          minimumX = upperLeftCorner.X;
        if (upperRightCorner.X < minimumX)
          minimumX = upperRightCorner.X;
        if (lowerRightCorner.X < minimumX)
          minimumX = lowerRightCorner.X;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculate the minimum Y value of the shape.
    /// </summary>
    /// <param name="shape">The shape one is going to check the lower left corner from.</param>
    /// <param name="minimumY">The minimum Y value of the shape.</param>
    /// <returns>True if the Y value has been calculated successfully, false otherwise.</returns>
    public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        minimumY = float.MaxValue;
        if (lowerLeftCorner.Y < minimumY)
          minimumY = lowerLeftCorner.Y;
        if (upperLeftCorner.Y < minimumY)
          minimumY = upperLeftCorner.Y;
        if (upperRightCorner.Y < minimumY)
          minimumY = upperRightCorner.Y;
        if (lowerRightCorner.Y < minimumY)
          minimumY = lowerRightCorner.Y;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculate the maximum X value of the shape.
    /// </summary>
    /// <param name="shape">The shape one is going to check the lower left corner from.</param>
    /// <param name="maximumX">The maximum X value of the shape.</param>
    /// <returns>True if the X value has been calculated successfully, false otherwise.</returns>
    public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        // MinValue is the most negative float, so any corner coordinate replaces it.
        maximumX = float.MinValue;
        if (lowerLeftCorner.X > maximumX)
          maximumX = lowerLeftCorner.X;
        if (upperLeftCorner.X > maximumX)
          maximumX = upperLeftCorner.X;
        if (upperRightCorner.X > maximumX)
          maximumX = upperRightCorner.X;
        if (lowerRightCorner.X > maximumX)
          maximumX = lowerRightCorner.X;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculate the maximum Y value of the shape.
    /// </summary>
    /// <param name="shape">The shape one is going to check the lower left corner from.</param>
    /// <param name="maximumY">The maximum Y value of the shape.</param>
    /// <returns>True if the Y value has been calculated successfully, false otherwise.</returns>
    public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        maximumY = float.MinValue;
        if (lowerLeftCorner.Y > maximumY)
          maximumY = lowerLeftCorner.Y;
        if (upperLeftCorner.Y > maximumY)
          maximumY = upperLeftCorner.Y;
        if (upperRightCorner.Y > maximumY)
          maximumY = upperRightCorner.Y;
        if (lowerRightCorner.Y > maximumY)
          maximumY = lowerRightCorner.Y;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculate the lower left corner from the drawing (boundary in shape).
    /// </summary>
    /// <param name="shape">The shape one is going to check the lower left corner from.</param>
    /// <param name="lowerLeftCorner">The lower left corner of the shape.</param>
    /// <returns>True if the lower left corner has been calculated successfully, false otherwise.</returns>
    public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
    {
      // The result is written into the caller's point rather than returned. lowerLeftCorner1 keeps
      // the shape's own corner apart from that output.
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner1 = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner1);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner1);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner1);
        float minimumX = float.MaxValue;
        if (lowerLeftCorner1.X < minimumX)
          minimumX = lowerLeftCorner1.X;
        if (upperLeftCorner.X < minimumX)
          minimumX = upperLeftCorner.X;
        if (upperRightCorner.X < minimumX)
          minimumX = upperRightCorner.X;
        if (lowerRightCorner.X < minimumX)
          minimumX = lowerRightCorner.X;
        float minimumY = float.MaxValue;
        if (lowerLeftCorner1.Y < minimumY)
          minimumY = lowerLeftCorner1.Y;
        if (upperLeftCorner.Y < minimumY)
          minimumY = upperLeftCorner.Y;
        if (upperRightCorner.Y < minimumY)
          minimumY = upperRightCorner.Y;
        if (lowerRightCorner.Y < minimumY)
          minimumY = lowerRightCorner.Y;
        // This is the bounding-box corner, the minimum X and minimum Y taken separately. It need
        // not be one of the shape's corners once the shape is rotated.
        lowerLeftCorner.X = minimumX;
        lowerLeftCorner.Y = minimumY;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculate the upper right corner from the drawing.
    /// </summary>
    /// <param name="shape">The shape one is going to check the upper right corner from.</param>
    /// <param name="upperRightCorner">The upper right corner of the shape.</param>
    /// <returns>True if the upper right corner has been calculated successfully, false otherwise.</returns>
    public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        // As above, upperRightCorner1 is the shape's corner, while upperRightCorner receives the
        // bounding maximum.
        IxtadorPoint lowerLeftCorner1 = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner1);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner1);
        IxtadorPoint upperRightCorner1 = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner1, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner1, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner1, s.AngleOfRotation, lowerLeftCorner1);
        float maximumX = float.MinValue;
        if (lowerLeftCorner1.X > maximumX)
          maximumX = lowerLeftCorner1.X;
        if (upperLeftCorner.X > maximumX)
          maximumX = upperLeftCorner.X;
        if (upperRightCorner1.X > maximumX)
          maximumX = upperRightCorner1.X;
        if (lowerRightCorner.X > maximumX)
          maximumX = lowerRightCorner.X;
        float maximumY = float.MinValue;
        if (lowerLeftCorner1.Y > maximumY)
          maximumY = lowerLeftCorner1.Y;
        if (upperLeftCorner.Y > maximumY)
          maximumY = upperLeftCorner.Y;
        if (upperRightCorner1.Y > maximumY)
          maximumY = upperRightCorner1.Y;
        if (lowerRightCorner.Y > maximumY)
          maximumY = lowerRightCorner.Y;
        upperRightCorner.X = maximumX;
        upperRightCorner.Y = maximumY;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculates the boundary of the shape, i.e. the drawing area is calculated.
    /// </summary>
    /// <param name="shape">The shape one is gettign the boundary of.</param>
    /// <param name="shapeBoundary">The drawing boundary of the object shape.</param>
    /// <returns>True if the boundary has been calculated successfully, false otherwise.</returns>
    public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
    {
      // Fills the axis-aligned box around the four transformed corners into the caller's
      // rectangle, changing its existing corner points in place.
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        float minimumX = float.MaxValue;
        if (lowerLeftCorner.X < minimumX)
          minimumX = lowerLeftCorner.X;
        if (upperLeftCorner.X < minimumX)
          minimumX = upperLeftCorner.X;
        if (upperRightCorner.X < minimumX)
          minimumX = upperRightCorner.X;
        if (lowerRightCorner.X < minimumX)
          minimumX = lowerRightCorner.X;
        float minimumY = float.MaxValue;
        if (lowerLeftCorner.Y < minimumY)
          minimumY = lowerLeftCorner.Y;
        if (upperLeftCorner.Y < minimumY)
          minimumY = upperLeftCorner.Y;
        if (upperRightCorner.Y < minimumY)
          minimumY = upperRightCorner.Y;
        if (lowerRightCorner.Y < minimumY)
          minimumY = lowerRightCorner.Y;
        float maximumX = float.MinValue;
        if (lowerLeftCorner.X > maximumX)
          maximumX = lowerLeftCorner.X;
        if (upperLeftCorner.X > maximumX)
          maximumX = upperLeftCorner.X;
        if (upperRightCorner.X > maximumX)
          maximumX = upperRightCorner.X;
        if (lowerRightCorner.X > maximumX)
          maximumX = lowerRightCorner.X;
        float maximumY = float.MinValue;
        if (lowerLeftCorner.Y > maximumY)
          maximumY = lowerLeftCorner.Y;
        if (upperLeftCorner.Y > maximumY)
          maximumY = upperLeftCorner.Y;
        if (upperRightCorner.Y > maximumY)
          maximumY = upperRightCorner.Y;
        if (lowerRightCorner.Y > maximumY)
          maximumY = lowerRightCorner.Y;
        shapeBoundary.LowerLeftCorner.X = minimumX;
        shapeBoundary.LowerLeftCorner.Y = minimumY;
        shapeBoundary.UpperRightCorner.X = maximumX;
        shapeBoundary.UpperRightCorner.Y = maximumY;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculates the width of the shape, i.e. the width of the drawing area.
    /// </summary>
    /// <param name="shape">The shape one is getting the width of.</param>
    /// <param name="width">The width of the drawing area.</param>
    /// <returns>True if the width has been calculated successfully, false otherwise.</returns>
    public bool BoundaryWidth(IxtadorShape shape, ref float width)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        float minimumX = float.MaxValue;
        if (lowerLeftCorner.X < minimumX)
          minimumX = lowerLeftCorner.X;
        if (upperLeftCorner.X < minimumX)
          minimumX = upperLeftCorner.X;
        if (upperRightCorner.X < minimumX)
          minimumX = upperRightCorner.X;
        if (lowerRightCorner.X < minimumX)
          minimumX = lowerRightCorner.X;
        float maximumX = float.MinValue;
        if (lowerLeftCorner.X > maximumX)
          maximumX = lowerLeftCorner.X;
        if (upperLeftCorner.X > maximumX)
          maximumX = upperLeftCorner.X;
        if (upperRightCorner.X > maximumX)
          maximumX = upperRightCorner.X;
        if (lowerRightCorner.X > maximumX)
          maximumX = lowerRightCorner.X;
        // The span along X of the axis-aligned box. Example: a 10 by 10 square rotated 45° spans
        // about 14.14.
        width = maximumX - minimumX;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Calculates the height of the shape, i.e. the height of the drawing area.
    /// </summary>
    /// <param name="shape">The shape one is getting the height of.</param>
    /// <param name="height">The height of the drawing area.</param>
    /// <returns>True if the height has been calculated successfully, false otherwise.</returns>
    public bool BoundaryHeight(IxtadorShape shape, ref float height)
    {
      IxtadorLogo s = (IxtadorLogo)shape;
      if (isUsableToManipulate(s))
      {
        IxtadorPoint lowerLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint upperLeftCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorPoint lowerRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperLeftCorner, s.DisplayedHeight, 0);
        IxtadorMath.Rotate(upperLeftCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorMath.MovePoint(lowerRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(lowerRightCorner, s.AngleOfRotation, lowerLeftCorner);
        IxtadorPoint upperRightCorner = new IxtadorPoint(s.LocationOfLeftBottomBoundary);
        IxtadorMath.MovePoint(upperRightCorner, s.DisplayedHeight, 0);
        IxtadorMath.MovePoint(upperRightCorner, (float)(s.DisplayedWidth * System.Math.Tan(s.AngleOfShear)), s.DisplayedWidth);
        IxtadorMath.Rotate(upperRightCorner, s.AngleOfRotation, lowerLeftCorner);
        float minimumY = float.MaxValue;
        if (lowerLeftCorner.Y < minimumY)
          minimumY = lowerLeftCorner.Y;
        if (upperLeftCorner.Y < minimumY)
          minimumY = upperLeftCorner.Y;
        if (upperRightCorner.Y < minimumY)
          minimumY = upperRightCorner.Y;
        if (lowerRightCorner.Y < minimumY)
          minimumY = lowerRightCorner.Y;
        float maximumY = float.MinValue;
        if (lowerLeftCorner.Y > maximumY)
          maximumY = lowerLeftCorner.Y;
        if (upperLeftCorner.Y > maximumY)
          maximumY = upperLeftCorner.Y;
        if (upperRightCorner.Y > maximumY)
          maximumY = upperRightCorner.Y;
        if (lowerRightCorner.Y > maximumY)
          maximumY = lowerRightCorner.Y;
        // The span along Y of the axis-aligned box, measured the same way as BoundaryWidth.
        height = maximumY - minimumY;
        return true;
      }
      return false;
    }
  }
}

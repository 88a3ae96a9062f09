/*
 * Edits and measures a circular arc held in an IxtadorEllipticalArc: a centre point, a MinorAxis
 * radius, a MinorToMajorAxisRatio, a rotation angle, a starting angle and a sweep angle, all read
 * and written through the static accessors of IxtadorEllipticalArcManipulator. The class keeps no
 * fields, so nothing carries over from one call to the next. Move, Rotate and Scale change the
 * given arc in place, while Clone and Transform return a separate shape built through
 * ShapeFactory. Scaling by factors of unequal size assigns the elliptical arc manipulator to the
 * arc, so later operations on it go there. The boundary methods start from the two endpoints and
 * widen the extent with the parametric angles where x or y is extremal, when those angles lie
 * within the arc.
 */
using Ixtador.Framework.Algorithms;
using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Manipulator for circular arc shape.
    /// </summary>
    [Serializable]
    public sealed class CircularArcManipulator : IShapeManipulator
    {
        #region Public Methods

        /// <summary>
        /// Takes no arguments and sets nothing up. Because the class has no fields, one instance
        /// can serve any number of arcs without mixing their data.
        /// </summary>
        public CircularArcManipulator()
        {}

        /// <summary>
        /// Reports the circular arc kind. Transform also passes this value to
        /// ShapeOptimizer.ArcFromPolylineArray when it fits an arc back to the transformed points.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        { get{ return IxtadorManipulatorType.CircularArc; } }

        /// <summary>
        /// Clones the given shape entity (it doesn't include the database object id).
        /// </summary>
        /// <param name="shape"> IxtadorShape: it is an instance of IxtadorEllipticalArc with which this <see cref="IShapeManipulator"/> is associated with.</param>
        /// <returns>IxtadorShape: New instance of shape.</returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // The copy starts as an empty elliptical arc and takes its contents from the source
            // through Copy. Per the summary, the database object id is not carried over.
            IxtadorShape s = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            s.Copy(shape);

            return s;
        }

        /// <summary>
        /// Moves all the points of IxtadorShape.
        /// </summary>
        /// <param name="shape">shape that has to be moved.</param>
        /// <param name="dx">delta x of the move operation.</param>
        /// <param name="dy">delta y of the move operation.</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // Only the centre point is shifted, because the radius, the ratio and the three angles
            // are all measured from the centre, so moving the centre carries the whole arc.
            // Example: a centre at (1, 1) moved by dx = 2 and dy = -1 ends at (3, 0), with the
            // same radius and angles.
            IxtadorPointManipulator.Move(IxtadorEllipticalArcManipulator.CenterPoint((IxtadorEllipticalArc)shape), dx, dy); 
        }

        /// <summary>
        /// Rotates the shape.
        /// </summary>
        /// <param name="shape">shape that has to be rotated.</param>
        /// <param name="angle">angle of rotation in GRADIANTS.</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            // The rotation has two parts. The point manipulator turns the centre, and
            // RotationAngle is advanced by the same amount so that the start and end of the arc
            // turn with it rather than keeping their old orientation.
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
            IxtadorPointManipulator.Rotate(IxtadorEllipticalArcManipulator.CenterPoint(arc), angle);
            // The new orientation is the old value plus angle, so repeated calls add up: a
            // rotation of 0.5 turned by 0.25 becomes 0.75. The sum is not wrapped into any range
            // here. Elsewhere this class passes RotationAngle straight to Math.Cos and Math.Sin,
            // which work in radians.
            IxtadorEllipticalArcManipulator.RotationAngle(arc, IxtadorEllipticalArcManipulator.RotationAngle(arc) + angle);
        }

        /// <summary>
        /// Rotates the shape using a given reference point.
        /// </summary>
        /// <param name="shape">shape that has to be rotated.</param>
        /// <param name="angle">angle of rotation in GRADIANTS.</param>
        /// <param name="refPoint">
        /// Reference point, for example, if the last point and the current cursor position are position (2,3) and (4,7), and the second (4,7) is the reference point, 
        /// the control arguments will be: refPointX = 4.0; refPointY = 7.0; dxCtrl = 4.0; dyCtrl = 7.0; 
        /// </param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
            // This is the same two-step rotation as the overload above, except that refPoint goes
            // to the rotation of the centre. Only the centre's new position depends on refPoint.
            IxtadorPointManipulator.Rotate(IxtadorEllipticalArcManipulator.CenterPoint(arc), angle, refPoint);
            // The change in orientation does not depend on the reference point. A rotation of 1.0
            // turned by -0.5 becomes 0.5 wherever refPoint lies.
            IxtadorEllipticalArcManipulator.RotationAngle(arc, IxtadorEllipticalArcManipulator.RotationAngle(arc) + angle);
        }

        /// <summary>
        /// Scales the shape.
        /// </summary>
        /// <param name="shape">shape that has to be scaled.</param>
        /// <param name="scaleFactor">scaleFactor for the Scale.</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            // A single factor is the case where both sizes are equal. The two-factor Scale then
            // keeps this manipulator and folds the computed orientation change back into the
            // starting angle.
            Scale(shape, scaleFactor, scaleFactor);
        }

        /// <summary>
        /// Scales the shape.
        /// </summary>
        /// <param name="shape">shape that has to be scaled.</param>
        /// <param name="scaleX">scale factor for x.</param>
        /// <param name="scaleY">scale factor for y.</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            // The shape must be a IxtadorEllipticalArc, otherwise the cast throws
            // InvalidCastException. The same holds for every method here.
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // axisLeap is the second semi-axis, MinorAxis times the ratio. The point at parameter
            // t is the centre plus the rotation of (MinorAxis cos t, axisLeap sin t). With
            // MinorAxis 3 and ratio 1 it is 3, and with ratio 0.5 it would be 1.5.
            double axisLeap = IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc);

            // ua is the orientation before scaling. It is read before anything is written, so
            // every term below describes the arc as it was when the call began.
            double ua = IxtadorEllipticalArcManipulator.RotationAngle(arc);
            // Writing a for MinorAxis and b for axisLeap, construct1 reduces to b*b*sin(ua)^2 -
            // a*a*cos(ua)^2 and construct2 to b*b*cos(ua)^2 - a*a*sin(ua)^2. They weight scaleX
            // squared and scaleY squared in the denominator below.
            double construct1 = (axisLeap * axisLeap) - ((axisLeap * axisLeap + IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorAxis(arc)) * (Math.Cos(ua) * Math.Cos(ua)));
            double construct2 = (axisLeap * axisLeap) - ((axisLeap * axisLeap + IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorAxis(arc)) * (Math.Sin(ua) * Math.Sin(ua)));
            // Take the squared length of the scaled point at parameter t, expand it and set its
            // derivative to zero. This gives tan(2t) = numerator / denominator, where t is a
            // parameter at which the scaled arc's distance from the centre is stationary, an axis
            // end of the scaled figure. Example: a = b = 1, ua = 0, scaleX = 2 and scaleY = 1 give
            // construct1 = -1, construct2 = 1, numerator = 0 and denominator = -3.
            double numerator = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * axisLeap * Math.Sin(2 * ua) * ((scaleX * scaleX) - (scaleY * scaleY)));
            double denominator = ((construct1 * (scaleX * scaleX)) + (construct2 * (scaleY * scaleY)));

            // When both parts are zero every t is stationary, for example for a circle scaled by
            // factors of equal size. Then 2 pi is used, whose cosine is 1 and sine about 0, the
            // same point as t = 0. A zero denominator with a non-zero numerator divides to plus or
            // minus infinity, Math.Atan returns plus or minus pi/2, and tanAngle becomes plus or
            // minus pi/4. In the example, 0 / -3 gives tanAngle = 0.
            double tanAngle = (numerator == 0 && denominator == 0) ? (2 * IxtadorMath.PI) : (Math.Atan(numerator / denominator) / 2);
            
            // pv1 and pv2 are the point at parameter tanAngle, measured from the centre, rotated
            // by ua and then multiplied by scaleX and scaleY: the scaled semi-axis vector. In the
            // example, pv1 = (1 * 1 * 1 - 0) * 2 = 2 and pv2 = 0.
            double pv1 = ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle) * Math.Cos(ua)) - (axisLeap * Math.Sin(tanAngle) * Math.Sin(ua))) * scaleX;
            double pv2 = ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle) * Math.Sin(ua)) + (axisLeap * Math.Sin(tanAngle) * Math.Cos(ua))) * scaleY;
            // radOfAngle is the length of that vector and becomes the new MinorAxis at the end. In
            // the example it is 2, so a unit circle stretched by 2 along x gets a MinorAxis of 2.
            double radOfAngle = Math.Sqrt((pv1 * pv1) + (pv2 * pv2));

            // This repeats the pv1 and pv2 construction at the parameter tanAngle + pi, scaled by
            // the same factors.
            double pv1OP = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle + IxtadorMath.PI) * Math.Cos(ua)) - (axisLeap * Math.Sin(tanAngle + IxtadorMath.PI) * Math.Sin(ua));
            pv1OP *= scaleX;
            double pv2OP = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle + IxtadorMath.PI) * Math.Sin(ua)) + (axisLeap * Math.Sin(tanAngle + IxtadorMath.PI) * Math.Cos(ua));
            pv2OP *= scaleY;
            double radOfAngleOPAngle = Math.Sqrt((pv1OP * pv1OP) + (pv2OP * pv2OP));

            // The centre is scaled by the same factors. The vectors above are all measured from
            // the centre, so its position plays no part in them.
            IxtadorPointManipulator.Scale(IxtadorEllipticalArcManipulator.CenterPoint(arc), scaleX, scaleY);
            // The length of the second vector divided by radOfAngle goes to RadiusRatio. If
            // radOfAngle is zero, as for a zero radius, the division of doubles gives NaN or
            // infinity before the cast to float.
            IxtadorEllipticalArcManipulator.RadiusRatio(arc, (float)(radOfAngleOPAngle / radOfAngle));
            // angle is taken before the next line overwrites RotationAngle, so it holds the change
            // in orientation, new minus old. The last two statements use it when the factors have
            // equal size.
            float angle = (float)Math.Atan2(pv2, pv1) - IxtadorEllipticalArcManipulator.RotationAngle(arc);
            // The new orientation is the direction of the scaled axis vector. In the example,
            // Math.Atan2(0, 2) is 0, so the orientation stays 0.
            IxtadorEllipticalArcManipulator.RotationAngle(arc, (float)Math.Atan2(pv2, pv1));

            // The branches depend on the signs. With both factors of one sign, the start moves
            // back by tanAngle and the sweep keeps its sign. With exactly one factor negative the
            // figure is mirrored, so the adjusted start and the sweep are both negated, which
            // reverses the arc's direction. Example: scaleX = 1, scaleY = -1, start 0.5, sweep 1.0
            // and tanAngle = 2 pi give a start of 2 pi - 0.5, about 5.78, and a sweep of -1.0.
            if (scaleX >= 0 && scaleY >= 0)
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }
            else if (scaleX >= 0 && scaleY < 0)
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(-(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle)));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)-IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }
            else if (scaleX < 0 && scaleY >= 0)
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(-(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle)));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)-IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }
            else
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }

            // The new radius is the length of the scaled axis vector, so its sign does not follow
            // the factors. A radius of 3 scaled by 2 on both axes becomes 6, and scaled by -2 on
            // both it is also 6.
            IxtadorEllipticalArcManipulator.MinorAxis(arc, (float)radOfAngle);

            // If only one Axis is scaled the shape will behave differently than expected, this code fixes that.
            if (IxtadorMath.Abs(scaleX) != IxtadorMath.Abs(scaleY))
            {
                // From here on, every operation on this arc goes through the elliptical arc
                // manipulator instead of this class.
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                // Returning here leaves RotationAngle at the direction of the scaled axis vector,
                // with the start as adjusted above. For unequal factors the orientation change is
                // not folded into the start.
                return;
            }

            // For factors of equal size the orientation change is taken back out of RotationAngle
            // and added to the starting angle, so the orientation ends where it began. Example: a
            // uniform factor of 2 on a circle gives tanAngle = 2 pi and a direction equal to the
            // old rotation. angle is then about 0, and the start ends near its old value minus 2
            // pi.
            IxtadorEllipticalArcManipulator.RotationAngle(arc, IxtadorEllipticalArcManipulator.RotationAngle(arc) - angle);
            IxtadorEllipticalArcManipulator.StartingAngle(arc, IxtadorEllipticalArcManipulator.StartingAngle(arc) + angle);
        }

        /// <summary>
        /// Scales the shape using a given reference pont.
        /// </summary>
        /// <param name="shape">shape that has to be scaled.</param>
        /// <param name="scaleX">scale factor for x.</param>
        /// <param name="scaleY">scale factor for y.</param>
        /// <param name="refPoint">
        /// Reference point, for example, if the last point and the current cursor position are position (2,3) and (4,7), and the second (4,7) is the reference point, 
        /// the control arguments will be: ControlPointX = 4.0; ControlPointY = 7.0; dxCtrl = 4.0; dyCtrl = 7.0; 
        /// </param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            // The body repeats the two-factor Scale step by step, and only the centre is scaled
            // about refPoint. A change to the shape arithmetic has to be made in both methods to
            // keep them alike.
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            double axisLeap = IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc);

            double ua = IxtadorEllipticalArcManipulator.RotationAngle(arc);
            double construct1 = (axisLeap * axisLeap) - ((axisLeap * axisLeap + IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorAxis(arc)) * (Math.Cos(ua) * Math.Cos(ua)));
            double construct2 = (axisLeap * axisLeap) - ((axisLeap * axisLeap + IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorAxis(arc)) * (Math.Sin(ua) * Math.Sin(ua)));
            double numerator = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * axisLeap * Math.Sin(2 * ua) * ((scaleX * scaleX) - (scaleY * scaleY)));
            double denominator = ((construct1 * (scaleX * scaleX)) + (construct2 * (scaleY * scaleY)));

            // As in the two-factor Scale, 0 / 0 takes 2 pi as the parameter. A zero denominator
            // alone gives plus or minus pi/4 through Math.Atan of an infinity.
            double tanAngle = (numerator == 0 && denominator == 0) ? (2 * IxtadorMath.PI) : (Math.Atan(numerator / denominator) / 2);

            double pv1 = ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle) * Math.Cos(ua)) - (axisLeap * Math.Sin(tanAngle) * Math.Sin(ua))) * scaleX;
            double pv2 = ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle) * Math.Sin(ua)) + (axisLeap * Math.Sin(tanAngle) * Math.Cos(ua))) * scaleY;
            double radOfAngle = Math.Sqrt((pv1 * pv1) + (pv2 * pv2));

            double pv1OP = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle + IxtadorMath.PI) * Math.Cos(ua)) - (axisLeap * Math.Sin(tanAngle + IxtadorMath.PI) * Math.Sin(ua));
            pv1OP *= scaleX;
            double pv2OP = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(tanAngle + IxtadorMath.PI) * Math.Sin(ua)) + (axisLeap * Math.Sin(tanAngle + IxtadorMath.PI) * Math.Cos(ua));
            pv2OP *= scaleY;
            double radOfAngleOPAngle = Math.Sqrt((pv1OP * pv1OP) + (pv2OP * pv2OP));

            // This is the one difference from the two-factor Scale: refPoint goes to the point
            // manipulator along with the factors. The radius, ratio and angles are computed as
            // there, so they do not depend on refPoint.
            IxtadorPointManipulator.Scale(IxtadorEllipticalArcManipulator.CenterPoint(arc), scaleX, scaleY, refPoint);
            IxtadorEllipticalArcManipulator.RadiusRatio(arc, (float)(radOfAngleOPAngle / radOfAngle));
            // Read before the following line writes RotationAngle, so this is the orientation
            // change that is taken back below when the factors have equal size.
            float angle = (float)Math.Atan2(pv2, pv1) - IxtadorEllipticalArcManipulator.RotationAngle(arc);
            IxtadorEllipticalArcManipulator.RotationAngle(arc, (float)Math.Atan2(pv2, pv1));

            // Matching signs keep the sweep's sign and move the start back by tanAngle. Mixed
            // signs mirror the arc, so both are negated.
            if (scaleX >= 0 && scaleY >= 0)
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }
            else if (scaleX >= 0 && scaleY < 0)
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(-(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle)));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)-IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }
            else if (scaleX < 0 && scaleY >= 0)
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(-(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle)));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)-IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }
            else
            {
                IxtadorEllipticalArcManipulator.StartingAngle(arc, (float)(IxtadorEllipticalArcManipulator.StartingAngle(arc) - tanAngle));
                IxtadorEllipticalArcManipulator.SweepAngle(arc, (float)IxtadorEllipticalArcManipulator.SweepAngle(arc));
            }

            IxtadorEllipticalArcManipulator.MinorAxis(arc, (float)radOfAngle);

            // If only one Axis is scaled the shape will behave differently than expected, this code fixes that.
            if (IxtadorMath.Abs(scaleX) != IxtadorMath.Abs(scaleY))
            {
                // With factors of unequal size the arc keeps the new orientation and is handed to
                // the elliptical arc manipulator, as in the two-factor Scale.
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                return;
            }

            // For equal sizes the orientation returns to its old value and the change moves into
            // the starting angle.
            IxtadorEllipticalArcManipulator.RotationAngle(arc, IxtadorEllipticalArcManipulator.RotationAngle(arc) - angle);
            IxtadorEllipticalArcManipulator.StartingAngle(arc, IxtadorEllipticalArcManipulator.StartingAngle(arc) + angle);
        }

        /// <summary>
        /// Scales the shape using a given reference point. Scales only in regions inside shape's boundary or equal to it.
        /// </summary>
        /// <param name="shape">shape that has to be scaled.</param>
        /// <param name="scaleX">scale factor for x.</param>
        /// <param name="scaleY">scale factor for y.</param>
        /// <param name="shapeBoundary">Boundary of the shape.</param>
        /// <param name="refPoint">
        /// Reference point, for example, if the last point and the current cursor position are position (2,3) and (4,7), and the second (4,7) is the reference point, 
        /// the control arguments will be: ControlPointX = 4.0; ControlPointY = 7.0; dxCtrl = 4.0; dyCtrl = 7.0; 
        /// </param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Creates a new shape after rotating, translating and scaling.
        /// </summary>
        /// <param name="shape">shape that has to be transformed.</param>
        /// <param name="a">angular transformation factors, where:
        /// x' = a*x + c*y + e
        /// y' = b*x + d*y + f
        /// </param>
        /// <param name="b">angular transformation factors, where:
        /// x' = a*x + c*y + e
        /// y' = b*x + d*y + f
        /// </param>
        /// <param name="c">angular transformation factors, where:
        /// x' = a*x + c*y + e
        /// y' = b*x + d*y + f
        /// </param>
        /// <param name="d">angular transformation factors, where:
        /// x' = a*x + c*y + e
        /// y' = b*x + d*y + f
        /// </param>
        /// <param name="xShift">the linear translation along x axis.</param>
        /// <param name="yShift">the linear translation along y axis.</param>
        /// <returns> (IxtadorEllipticalArc: it is translated ellipse) or
        /// (IxtadorPolyline: on success, if coordinates of the transformed arc aren't in clock/anti-clockwise) or
        /// (New instance: on failure. i.e. if failed to create arc from points)
        /// </returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            // The arc is turned into points, each point is mapped, and a circular arc is fitted
            // back when the mapped points allow it. A general map of this form can turn a circle
            // into an ellipse, which a circular arc cannot hold, so those results come back as a
            // polyline.
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
            List<IxtadorPoint> allPoints = new List<IxtadorPoint>();
            // The tolerance scales with the radius: a MinorAxis of 100 gives 100 times
            // FLT_CALC_EPSILON. A zero radius would make the tolerance zero, so 0.01 is used in
            // that case.
            float lengthError = IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorMath.FLT_CALC_EPSILON;
            lengthError = (lengthError == 0) ? 0.01f : lengthError;
            ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(arc, ExplodeOption.PointBased, true, lengthError);
            // Each iteration replaces allPoints, so the points kept are those of the last exploded
            // polyline. Every exploded shape is cast to IxtadorPolyline, and any other shape type
            // would throw InvalidCastException.
            for (int i = 0; i < explodeResult.ResultShapes.Count; ++i)
            {
                allPoints = ((IxtadorPolyline)explodeResult.ResultShapes[i]).Points;
            }
            
            bool clockWiseDirection = (IxtadorEllipticalArcManipulator.SweepAngle(arc) > 0) ? false : true;
            // Each point is mapped as x' = a*x + c*y + xShift and y' = b*x + d*y + yShift on the
            // point objects themselves. Example: a = d = 1, b = c = 0, xShift = 5 and yShift = 0
            // move every point 5 to the right.
            for (int i = 0; i < allPoints.Count; ++i)
            {
                IxtadorPointManipulator.Transform(allPoints[i], a, b, c, d, xShift, yShift);
            }

            // A circle needs at least three points to be fixed, so the fit is attempted only from
            // three points on.
            if (allPoints.Count >= 3)
            {
                // The fit returns null when the transformed points do not lie on a circle, for example after a non-uniform scale.
                IxtadorEllipticalArc circularArc = ShapeOptimizer.ArcFromPolylineArray(allPoints, Math.Abs(IxtadorEllipticalArcManipulator.SweepAngle(arc)) > Math.PI, ManipulatorType);
                // The fit's second argument tells it whether the source arc spans more than half a
                // turn. The absolute value is used, so a sweep of -4 passes true just as 4 does,
                // and 2 passes false.
                if (circularArc != null)
                {
                    // The fitted arc gets the circular arc manipulator kind, so later operations
                    // on it treat it as a circle.
                    circularArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                    return circularArc;
                }
                else
                {
                    // If the fit fails, the mapped points are returned as a polyline.
                    IxtadorPolyline arcPolyLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    arcPolyLine.Points = allPoints;
                    return arcPolyLine;
                }
            }
            else
            {
                // point only.
                IxtadorPolyline dlgPolyLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                dlgPolyLine.Points = allPoints;
                return dlgPolyLine;
            }
        }

        /// <summary>
        /// Provided point is on the shape or not.
        /// </summary>
        /// <param name="shape">arc shape.</param>
        /// <param name="point">control point.</param>
        /// <returns> true if is on the shape, false otherwise.</returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // The arc's values are copied to locals once. x and y are the centre's coordinates,
            // not the tested point's.
            float MinorAxis = IxtadorEllipticalArcManipulator.MinorAxis(arc);
            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            float x = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc));
            float y = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc));
            float angle = IxtadorEllipticalArcManipulator.RotationAngle(arc);
            float startAngle = IxtadorEllipticalArcManipulator.StartingAngle(arc);
            float sweepAngle = IxtadorEllipticalArcManipulator.SweepAngle(arc);
            // The inverse cosine of the x offset from the centre, divided by the minor axis, is
            // the parametric angle. Both signs are tried because x alone cannot tell the upper and
            // lower halves apart. A zero minor axis makes this NaN.
            float posAngle = (float)Math.Acos((IxtadorMath.X(point) - x) / MinorAxis);
            float negAngle = -(float)Math.Acos((IxtadorMath.X(point) - x) / MinorAxis);
            // Each candidate has the orientation subtracted before the range test against the
            // start and sweep. Example: centre (0, 0), radius 2, ratio 1, rotation 0 and a point
            // with x = 1: (1 - 0) / 2 = 0.5 gives posAngle of about 1.047. The point passes only
            // if its y equals 2 * sin(1.047), about 1.732, under an exact float comparison with no
            // tolerance.
            if (MathUtil.AngleOnOrInsideRange((posAngle - angle), startAngle, sweepAngle))
            {
                if (y + (axisLeap * (float)Math.Sin(posAngle)) == IxtadorMath.Y(point))
                {
                    return true;
                }
            }
            // The negative candidate gives a negative sine, so it checks the half below the
            // centre. In the example it expects y of about -1.732.
            if (MathUtil.AngleOnOrInsideRange((negAngle - angle), startAngle, sweepAngle))
            {
                if (y + (axisLeap * (float)Math.Sin(negAngle)) == IxtadorMath.Y(point))
                {
                    return true;
                }
            }
            // False is returned when neither candidate matches. This includes points whose x lies
            // farther from the centre than MinorAxis: Acos then gives NaN, and an equality test
            // with NaN is false.
            return false;
        }

        /// <summary>
        /// Determine the location point placed.
        /// </summary>
        /// <param name="shape">Shape that has to be tested.</param>
        /// <param name="point">an arbitrary point.</param>
        /// <returns>location of a point.</returns>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            return PointLocation.OnTheShape;
        }

        /// <summary>
        /// Does the given shape crosses the rectangle.
        /// </summary>
        /// <param name="shape">the shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="rect">the rectanlge that has to be tested for cross.</param>
        /// <returns> (true: if shape crosses the rectanlge).</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // The arc's values are copied to locals once. x and y are the centre's coordinates.
            float MinorAxis = IxtadorEllipticalArcManipulator.MinorAxis(arc);
            float axisLeap = IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc);
            float x = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc));
            float y = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc));
            float angle = IxtadorEllipticalArcManipulator.RotationAngle(arc);
            float sweepAngle = IxtadorEllipticalArcManipulator.SweepAngle(arc);
            float startAngle = IxtadorEllipticalArcManipulator.StartingAngle(arc);

            // The four edges come from the two corners: left and bottom from LowerLeft, right and
            // top from UpperRight.
            float left = IxtadorMath.X(rect.LowerLeft);
            float bottom = IxtadorMath.Y(rect.LowerLeft);
            float right = IxtadorMath.X(rect.UpperRight);
            float top = IxtadorMath.Y(rect.UpperRight);
            // For the left edge the inverse cosine of the offset divided by the minor axis serves
            // as the angle, with the positive and negative candidates checked separately.
            float posAngle = (float)Math.Acos((left - x) / MinorAxis);
            float negAngle = -(float)Math.Acos((left - x) / MinorAxis);
            // Example for the left edge: centre (0, 0), radius 2, ratio 1, edge at x = 1. (1 - 0)
            // / 2 = 0.5, so posAngle is about 1.047 and the candidate crossing has y of about
            // 1.732. If the angle is within the arc, that y goes to PointRectRelationShip with
            // bottom and top.
            if (MathUtil.AngleOnOrInsideRange((posAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(y + (axisLeap * (float)Math.Sin(posAngle)), bottom, top))
                {
                    return true;
                }
            }
            // The mirrored candidate: in the example it gives y of about -1.732, tested the same
            // way.
            if (MathUtil.AngleOnOrInsideRange((negAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(y + (axisLeap * (float)Math.Sin(negAngle)), bottom, top))
                {
                    return true;
                }
            }
            // The right edge gets the same pair of candidates, computed from its own offset from
            // the centre.
            posAngle = (float)Math.Acos((right - x) / MinorAxis);
            negAngle = -(float)Math.Acos((right - x) / MinorAxis);
            if (MathUtil.AngleOnOrInsideRange((posAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(y + (axisLeap * (float)Math.Sin(posAngle)), bottom, top))
                {
                    return true;
                }
            }
            if (MathUtil.AngleOnOrInsideRange((negAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(y + (axisLeap * (float)Math.Sin(negAngle)), bottom, top))
                {
                    return true;
                }
            }

            // For the bottom and top edges the offset is measured from the centre's y and divided
            // by axisLeap. The second candidate is 2 pi minus the first, and the resulting x
            // values go to PointRectRelationShip with left and right.
            posAngle = (float)Math.Acos((bottom - y) / axisLeap);
            negAngle = IxtadorMath.TWO_PI - (float)Math.Acos((bottom - y) / axisLeap);
            if (MathUtil.AngleOnOrInsideRange((posAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(x + (MinorAxis * (float)Math.Cos(posAngle)), left, right))
                {
                    return true;
                }
            }
            if (MathUtil.AngleOnOrInsideRange((negAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(x + (MinorAxis * (float)Math.Cos(negAngle)), left, right))
                {
                    return true;
                }
            }
            posAngle = (float)Math.Acos((top - y) / axisLeap);
            negAngle = IxtadorMath.TWO_PI - (float)Math.Acos((top - y) / axisLeap);
            if (MathUtil.AngleOnOrInsideRange((posAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(x + (MinorAxis * (float)Math.Cos(posAngle)), left, right))
                {
                    return true;
                }
            }
            if (MathUtil.AngleOnOrInsideRange((negAngle - angle), startAngle, sweepAngle))
            {
                if (IxtadorRectangle.PointRectRelationShip(x + (MinorAxis * (float)Math.Cos(negAngle)), left, right))
                {
                    return true;
                }
            }
            // Reached when none of the eight candidates, two for each edge, passes both its angle
            // test and its bounds test.
            return false;
        }

        /// <summary>
        /// Tests the shape if is inside the rectangle.
        /// </summary>
        /// <param name="shape">the shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="rect">the rectanlge that has to be tested if shape is inside it.</param>
        /// <returns>(true: if shape is inside the given rectangle)</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // A fresh rectangle receives the arc's extent through arc.Boundary, so the rectangle
            // passed in is only read.
            IxtadorRectangle lrect = new IxtadorRectangle();
            arc.Boundary(lrect);
            // The four nested tests need both corners of the extent inside rect, with its edges
            // included. Example: an extent from (0, 0) to (2, 1) inside a rect from (-1, -1) to
            // (3, 3) gives true, an extent touching x = 3 still gives true, and one reaching x =
            // 3.5 gives false.
            if ((IxtadorMath.X(lrect.LowerLeft) >= IxtadorMath.X(rect.LowerLeft)) && ((IxtadorMath.X(lrect.LowerLeft) <= IxtadorMath.X(rect.UpperRight))))
            {
                if ((IxtadorMath.Y(lrect.LowerLeft) >= IxtadorMath.Y(rect.LowerLeft)) && ((IxtadorMath.Y(lrect.LowerLeft) <= IxtadorMath.Y(rect.UpperRight))))
                {
                    if ((IxtadorMath.X(lrect.UpperRight) >= IxtadorMath.X(rect.LowerLeft)) && ((IxtadorMath.X(lrect.UpperRight) <= IxtadorMath.X(rect.UpperRight))))
                    {
                        if ((IxtadorMath.Y(lrect.UpperRight) >= IxtadorMath.Y(rect.LowerLeft)) && ((IxtadorMath.Y(lrect.UpperRight) <= IxtadorMath.Y(rect.UpperRight))))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests the shape if is crosses or inside the rectangle.
        /// </summary>
        /// <param name="shape">The shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="rect">The rectanlge that has to be tested to determine cross or inside relationship.</param>
        /// <returns>(true: if shape crosses or inside the rectangle)</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // The crossing test runs first. Because || stops at the first true, InsideRectangle
            // runs only when no crossing is found.
            if (CrossesRectangle(arc, rect) || InsideRectangle(arc, rect))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shortest distance of the point given to the nearest edge of the shape.
        /// </summary>
        /// <param name="shape">arc shape.</param>
        /// <param name="point">control point.</param>
        /// <returns>the length of shortest distance.</returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
            // This starting value is overwritten in both branches below.
            float minorDistance = (float)IxtadorMath.MAXVALUED;
            // AngularPosition gives the point's direction seen from the centre. StartingAngle is
            // measured from the orientation, so RotationAngle is added to compare like with like.
            if (MathUtil.AngleOnOrInsideRange(IxtadorPointManipulator.AngularPosition(IxtadorEllipticalArcManipulator.CenterPoint(arc), point), IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                // Inside the angular range the nearest point lies on the same ray from the centre,
                // so the distance is the gap between the point's distance from the centre and the
                // radius. Example: centre (0, 0), radius 5: (6, 8) is 10 away and gives 5, (3, 4)
                // lies on the circle and gives 0, and the centre itself gives 5.
                minorDistance = (float)IxtadorMath.Abs(IxtadorPointManipulator.PointToPointDistance(IxtadorEllipticalArcManipulator.CenterPoint(arc), point) - IxtadorEllipticalArcManipulator.MinorAxis(arc));
            }
            else
            {
                // Outside the range the nearest point is taken to be an endpoint. The start lies
                // at angle start + rotation on the circle of radius MinorAxis, and the end lies
                // the sweep further on.
                float distance = IxtadorPointManipulator.PointToPointDistance(point, (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc)))), (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc)))));
                float distance1 = IxtadorPointManipulator.PointToPointDistance(point, (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)))), (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)))));
                // The smaller endpoint distance wins, and a tie keeps the distance to the start.
                minorDistance = (distance) > (distance1) ? distance1 : distance;
            }

            return minorDistance;
        }

        /// <summary>
        /// Closest point of the shape to the point given.
        /// </summary>
        /// <param name="shape">arc shape.</param>
        /// <param name="point">control point.</param>
        /// <returns>the closest location on the shape to the point.</returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
            // A new point is returned, so the point passed in is never written.
            IxtadorPoint minorPoint = new IxtadorPoint();

            // These are directions in the plane, including the orientation, to match what
            // AngularPosition returns.
            float startAngle = IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc);
            float endAngle = IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc);
            float angle = IxtadorPointManipulator.AngularPosition(IxtadorEllipticalArcManipulator.CenterPoint(arc), point);

            // Accepting the angle between the two limits in either order lets a negative sweep
            // work. Example: start 1.0 and sweep -0.5 give an end of 0.5, and an angle of 0.8
            // passes the second clause.
            if ((angle <= endAngle && angle >= startAngle) || (angle <= startAngle && angle >= endAngle))
            {
                // The point is projected onto the circle along its own direction. Example: centre
                // (0, 0), radius 5 and angle 0.6 give (5 cos 0.6, 5 sin 0.6), about (4.127,
                // 2.823).
                IxtadorPointManipulator.SetTo(minorPoint, (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(angle)), (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(angle)));
            }
            else
            {
                // The two endpoints are built on the circle of radius MinorAxis, at start +
                // rotation and at that angle plus the sweep.
                IxtadorPoint startPoint = new IxtadorPoint((float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc)))), (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc)))));
                IxtadorPoint endPoint = new IxtadorPoint((float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)))), (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)))));


                float MinorDistance = IxtadorPointManipulator.PointToPointDistance(point, startPoint);
                float MinorDistance1 = IxtadorPointManipulator.PointToPointDistance(point, endPoint);

                // Example: endpoints (5, 0) and (-5, 0) and the point (6, -1) give distances of
                // about 1.414 and 11.05, so the start is returned. With equal distances the end is
                // returned.
                if (MinorDistance < MinorDistance1)
                {
                    minorPoint = new IxtadorPoint(startPoint);
                }
                else
                {
                    minorPoint = new IxtadorPoint(endPoint);
                }
            }

            return minorPoint;
        }

        /// <summary>
        /// Gets the minimum x coordinate of the boundary of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="minimumX">parameter returns the minimum x.</param>
        /// <returns>(true if succeeded)</returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // axisLeap is the second semi-axis. The extent below uses the full rotated form x(t) =
            // cx + a cos t cos r - b sin t sin r, with a = MinorAxis and r = RotationAngle.
            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            // The start point uses the parametric angle StartingAngle, and the end on the next
            // line uses StartingAngle + SweepAngle.
            double xStrt = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double xEnd = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            // The endpoints give a first minimum. A turning point inside the arc can only lower
            // it.
            minimumX = (float)(Math.Min(xStrt, xEnd));
            // Setting the derivative of x(t) to zero gives tan t = -b sin r / (a cos r), hence
            // this Math.Atan2. Example: a = 2, b = 1, r = pi/2 gives Math.Atan2(-1, 0) = -pi/2 and
            // x = cx + 1, the side reached along the second axis.
            double atan1Angle = Math.Atan2(-axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            float itx;
            // The candidates are parametric angles, so they are tested against StartingAngle
            // alone, without RotationAngle.
            if (MathUtil.AngleOnOrInsideRange((float)atan1Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan1Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan1Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minimumX = IxtadorMath.Min(minimumX, itx);
            }
            // The other x turning point is half a turn on. Adding pi and taking the remainder by 2
            // pi puts it in 0 to 2 pi: -pi/2 becomes pi/2, where the example gives x = cx - 1.
            atan1Angle = (atan1Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan1Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan1Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan1Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minimumX = IxtadorMath.Min(minimumX, itx);
            }
            // Every path returns true. The result goes out through the ref parameter, which is
            // assigned before any comparison, so its incoming value is ignored. Example: the upper
            // half of a circle of radius 2 at (0, 0), rotation 0, start 0 and sweep pi has
            // endpoints at x = 2 and -2, so minimumX is -2.
            return true;
        }

        /// <summary>
        /// Gets the minimum y coordinate of the boundary of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="minimumY">parameter returns the minimum y.</param>
        /// <returns>(true if succeeded)</returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            // The start and end y values use y(t) = cy + a cos t sin r + b sin t cos r, at the
            // same parametric angles as the x methods.
            double yStrt = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double yEnd = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            // The endpoints give a first minimum, which the turning points below can only lower.
            minimumY = (float)Math.Min(yStrt, yEnd);
            // Setting the derivative of y(t) to zero gives tan t = b cos r / (a sin r). Example: r
            // = 0, a = 2 and b = 1 give Math.Atan2(1, 0) = pi/2 and y = cy + 1.
            double atan2Angle = Math.Atan2(axisLeap * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            float ity;
            // Example: for the upper half circle of radius 2, both endpoints have y of about 0.
            // The candidate pi/2 gives 2, which does not lower the minimum, and 3 pi/2 lies
            // outside 0 to pi, so minimumY stays about 0.
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minimumY = IxtadorMath.Min(minimumY, ity);
            }
            // The opposite y turning point lies half a turn on and is brought into 0 to 2 pi by
            // the remainder.
            atan2Angle = (atan2Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minimumY = IxtadorMath.Min(minimumY, ity);
            }
            // Every path returns true, with the value assigned through the ref parameter.
            return true;
        }

        /// <summary>
        /// Gets the maximum x coordinate of the boundary of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="maximumX">parameter returns the maximum x.</param>
        /// <returns>(true if succeeded)</returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            // The endpoints use the same full rotated form as BoundaryMinimumX.
            double xStrt = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double xEnd = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            // The larger endpoint x is the starting maximum, and a turning point inside the arc
            // can only raise it.
            maximumX = (float)(Math.Max(xStrt, xEnd));
            // This is the same first x turning point as in BoundaryMinimumX: tan t = -b sin r / (a
            // cos r), tested against StartingAngle alone.
            double atan1Angle = Math.Atan2(-axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            float itx;
            if (MathUtil.AngleOnOrInsideRange((float)atan1Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan1Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan1Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                // IxtadorMath.Max keeps the larger value, so a candidate to the left of both
                // endpoints changes nothing.
                maximumX = IxtadorMath.Max(maximumX, itx);
            }
            atan1Angle = (atan1Angle + IxtadorMath.PI_OVER_TWO) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan1Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan1Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan1Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                maximumX = IxtadorMath.Max(maximumX, itx);
            }
            // Every path returns true, with maximumX assigned before any comparison.
            return true;
        }
        
        /// <summary>
        /// Gets the maximum y coordinate of the boundary of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="maximumY">parameter returns the maximum y.</param>
        /// <returns>(true if succeeded)</returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            double yStrt = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double yEnd = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            // The larger endpoint y is the starting maximum.
            maximumY = (float)Math.Max(yStrt, yEnd);
            // This is the same first y turning point as in BoundaryMinimumY: tan t = b cos r / (a
            // sin r). Example: the upper half circle of radius 2 gives pi/2 and y = 2, which
            // raises the maximum from about 0 to 2.
            double atan2Angle = Math.Atan2(axisLeap * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            float ity;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                // A turning point raises the maximum only when its parametric angle lies within
                // the arc.
                maximumY = IxtadorMath.Max(maximumY, ity);
            }
            atan2Angle = (atan2Angle + IxtadorMath.PI_OVER_TWO) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                maximumY = IxtadorMath.Max(maximumY, ity);
            }
            // Every path returns true, with maximumY assigned before any comparison.
            return true;
        }

        /// <summary>
        /// Gets the lower left corner of the boundary of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="lowerLeftCorner">parameter will get the new lower left point.</param>
        /// <returns>(true if succeeded)</returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            double xStrt = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double xEnd = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double yStrt = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double yEnd = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));

            // The corner starts from the endpoints and x and y are handled independently, so the
            // corner may not be a point of the arc. Example: a quarter arc from (2, 0) to (0, 2)
            // gives (0, 0), its centre.
            IxtadorPointManipulator.X(lowerLeftCorner, (float)Math.Min(xStrt, xEnd));
            IxtadorPointManipulator.Y(lowerLeftCorner, (float)Math.Min(yStrt, yEnd));
            // The y turning points come first and update only the corner's Y.
            double atan2Angle = Math.Atan2(axisLeap * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.Y(lowerLeftCorner, IxtadorMath.Min(IxtadorMath.Y(lowerLeftCorner), ity));
            }
            // The opposite y turning point, half a turn on, is brought into 0 to 2 pi.
            atan2Angle = (atan2Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.Y(lowerLeftCorner, IxtadorMath.Min(IxtadorMath.Y(lowerLeftCorner), ity));
            }

            // The same variable now holds the x turning point, tan t = -b sin r / (a cos r), and
            // the steps that follow update only the corner's X.
            atan2Angle = Math.Atan2(-axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.X(lowerLeftCorner, IxtadorMath.Min(IxtadorMath.X(lowerLeftCorner), itx));
            }
            // The opposite x turning point lies half a turn on.
            atan2Angle = (atan2Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.X(lowerLeftCorner, IxtadorMath.Min(IxtadorMath.X(lowerLeftCorner), itx));
            }

            // The caller's point is changed through the point manipulator's setters. The method
            // returns true in every path.
            return true;
        }

        /// <summary>
        /// Gets the upper right corner of the boundary of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="upperRightCorner">parameter will get the new upper right point.</param>
        /// <returns>(true if succeeded)</returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            double xStrt = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double xEnd = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double yStrt = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
            double yEnd = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + ((IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc)) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));

            // The corner starts from the larger endpoint coordinates. X and Y are widened
            // independently below.
            IxtadorPointManipulator.X(upperRightCorner, (float)Math.Max(xStrt, xEnd));
            IxtadorPointManipulator.Y(upperRightCorner, (float)Math.Max(yStrt, yEnd));
            // This y turning point can only raise Y, and only if its parametric angle lies within
            // the arc.
            double atan2Angle = Math.Atan2(axisLeap * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.Y(upperRightCorner, IxtadorMath.Max(IxtadorMath.Y(upperRightCorner), ity));
            }
            atan2Angle = (atan2Angle + IxtadorMath.PI_OVER_TWO) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.Y(upperRightCorner, IxtadorMath.Max(IxtadorMath.Y(upperRightCorner), ity));
            }

            // The x turning point, tan t = -b sin r / (a cos r), can only raise X.
            atan2Angle = Math.Atan2(-axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.X(upperRightCorner, IxtadorMath.Max(IxtadorMath.X(upperRightCorner), itx));
            }
            atan2Angle = (atan2Angle + IxtadorMath.PI_OVER_TWO) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.X(upperRightCorner, IxtadorMath.Max(IxtadorMath.X(upperRightCorner), itx));
            }
            // The caller's point holds the result, and the method returns true in every path.
            return true;
        }

        /// <summary>
        /// Gets the boundary of the shape.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="shapeBoundary">parameter that will be returned with the new boundary</param>
        /// <returns>(true: on succeeding)</returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            // These are locals for the radius and the second semi-axis. The endpoints below also
            // use them.
            float MinorAxis = IxtadorEllipticalArcManipulator.MinorAxis(arc);

            float axisLeap = (IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc));
            // Here the endpoints use MinorAxis cos(start + rotation) for x and axisLeap sin(start
            // + rotation) for y. With a ratio of 1, axisLeap equals MinorAxis and this matches the
            // rotated parametric point, since cos t cos r - sin t sin r = cos(t + r).
            double xStrt = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + MinorAxis * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            double xEnd = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + MinorAxis * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            double yStrt = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            double yEnd = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));

            // Both corners start from the endpoints and are widened below. Each candidate updates
            // the minimum and the maximum of its own coordinate.
            IxtadorPointManipulator.X(shapeBoundary.LowerLeft, (float)Math.Min(xStrt, xEnd));
            IxtadorPointManipulator.Y(shapeBoundary.LowerLeft, (float)Math.Min(yStrt, yEnd));

            IxtadorPointManipulator.X(shapeBoundary.UpperRight, (float)Math.Max(xStrt, xEnd));
            IxtadorPointManipulator.Y(shapeBoundary.UpperRight, (float)Math.Max(yStrt, yEnd));

            // The y turning points are tan t = b cos r / (a sin r) and the angle half a turn on.
            // Each is tested against StartingAngle alone.
            double atan2Angle = Math.Atan2(axisLeap * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.Y(shapeBoundary.LowerLeft, IxtadorMath.Min(IxtadorMath.Y(shapeBoundary.LowerLeft), ity));
                IxtadorPointManipulator.Y(shapeBoundary.UpperRight, IxtadorMath.Max(IxtadorMath.Y(shapeBoundary.UpperRight), ity));
            }
            atan2Angle = (atan2Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.Y(shapeBoundary.LowerLeft, IxtadorMath.Min(IxtadorMath.Y(shapeBoundary.LowerLeft), ity));
                IxtadorPointManipulator.Y(shapeBoundary.UpperRight, IxtadorMath.Max(IxtadorMath.Y(shapeBoundary.UpperRight), ity));
            }

            // The x turning points are tan t = -b sin r / (a cos r) and the angle half a turn on.
            // Each widens both X coordinates.
            atan2Angle = Math.Atan2(-axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.X(shapeBoundary.LowerLeft, IxtadorMath.Min(IxtadorMath.X(shapeBoundary.LowerLeft), itx));
                IxtadorPointManipulator.X(shapeBoundary.UpperRight, IxtadorMath.Max(IxtadorMath.X(shapeBoundary.UpperRight), itx));
            }
            atan2Angle = (atan2Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                IxtadorPointManipulator.X(shapeBoundary.LowerLeft, IxtadorMath.Min(IxtadorMath.X(shapeBoundary.LowerLeft), itx));
                IxtadorPointManipulator.X(shapeBoundary.UpperRight, IxtadorMath.Max(IxtadorMath.X(shapeBoundary.UpperRight), itx));
            }
            // Returns true in every path. Example: the upper half circle of radius 2 at (0, 0)
            // gets corners (-2, 0) and (2, 2).
            return true;
        }

        /// <summary>
        /// Gets the width of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="width"> width of the boundary.</param>
        /// <returns> true if succeeded.</returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc);
            // The endpoint x values use MinorAxis cos(start + rotation), as Boundary does.
            double xStrt = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            double xEnd = IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            // The endpoints set both limits at once, so one pass over the turning points can widen
            // either side.
            float minX = (float)Math.Min(xStrt, xEnd), maxX = (float)Math.Max(xStrt, xEnd);
            // The x turning point of the rotated form, tested against StartingAngle alone,
            // followed by the one half a turn on.
            double atan1Angle = Math.Atan2(-axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan1Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan1Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan1Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minX = IxtadorMath.Min(minX, itx);
                maxX = IxtadorMath.Max(maxX, itx);
            }
            atan1Angle = (atan1Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan1Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float itx = (float)(IxtadorMath.X(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan1Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))) - (axisLeap * Math.Sin(atan1Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minX = IxtadorMath.Min(minX, itx);
                maxX = IxtadorMath.Max(maxX, itx);
            }
            // The width is the spread between the limits. Example: the upper half circle of radius
            // 2 gives minX = -2 and maxX = 2, a width of 4.
            width = (maxX - minX);
            return true;
        }

        /// <summary>
        /// Gets the height of the entity.
        /// </summary>
        /// <param name="shape">shape of type <see cref="IxtadorEllipticalArc"/>.</param>
        /// <param name="height"> height of the boundary.</param>
        /// <returns> true if succeeded.</returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;

            float axisLeap = IxtadorEllipticalArcManipulator.MinorAxis(arc) * IxtadorEllipticalArcManipulator.MinorToMajorAxisRatio(arc);
            // The endpoint y values use axisLeap sin(start + rotation), as Boundary does.
            double yStrt = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            double yEnd = IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + axisLeap * Math.Sin(IxtadorEllipticalArcManipulator.StartingAngle(arc) + IxtadorEllipticalArcManipulator.SweepAngle(arc) + IxtadorEllipticalArcManipulator.RotationAngle(arc));
            // The endpoints set both limits, and the turning points below can only widen them.
            float minY = (float)Math.Min(yStrt, yEnd), maxY = (float)Math.Max(yStrt, yEnd);
            // The y turning point of the rotated form, tested against StartingAngle alone,
            // followed by the one half a turn on.
            double atan2Angle = Math.Atan2(axisLeap * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc)), IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc)));
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minY = IxtadorMath.Min(minY, ity);
                maxY = IxtadorMath.Max(maxY, ity);
            }
            atan2Angle = (atan2Angle + IxtadorMath.PI) % IxtadorMath.TWO_PI;
            if (MathUtil.AngleOnOrInsideRange((float)atan2Angle, IxtadorEllipticalArcManipulator.StartingAngle(arc), IxtadorEllipticalArcManipulator.SweepAngle(arc)))
            {
                float ity = (float)(IxtadorMath.Y(IxtadorEllipticalArcManipulator.CenterPoint(arc)) + (IxtadorEllipticalArcManipulator.MinorAxis(arc) * Math.Cos(atan2Angle) * Math.Sin(IxtadorEllipticalArcManipulator.RotationAngle(arc))) + (axisLeap * Math.Sin(atan2Angle) * Math.Cos(IxtadorEllipticalArcManipulator.RotationAngle(arc))));
                minY = IxtadorMath.Min(minY, ity);
                maxY = IxtadorMath.Max(maxY, ity);
            }
            // The height is the spread between the limits. Example: the upper half circle of
            // radius 2 has endpoints at y of about 0 and a turning point at 2, so the height is 2.
            height = (maxY - minY);
            return true;
        }
        #endregion
    }
}

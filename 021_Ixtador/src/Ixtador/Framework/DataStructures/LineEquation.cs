using System;
using Ixtador.Framework.Shapes;
namespace Ixtador.Framework.DataStructures
{
    public sealed partial class LineEquation
    {
        #region constructors

        public LineEquation()
        { }

        public LineEquation(double a, double b, double c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        public LineEquation(IxtadorLine line)
            : this(line.StartPoint, line.EndPoint)
        {
        }

        /// <summary>
        /// Builds Ax + By + C = 0 through both points, then divides by A when A is not zero so that
        /// A becomes 1. Example: (0,0)-(2,2) gives a=-2, b=2, c=0, which becomes x - y = 0. A
        /// horizontal line keeps its raw values: (0,1)-(2,1) gives 2y - 2 = 0.
        /// </summary>
        public LineEquation(IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            a = startPoint.Y - endPoint.Y;
            b = -(startPoint.X - endPoint.X);
            c = startPoint.Y * (startPoint.X - endPoint.X) - startPoint.X * (startPoint.Y - endPoint.Y);
            if (a != 0)
            {
                b /= a;
                c /= a;
                a = 1.0;
            }
        }

        public static LineEquation CreateLineEquation(IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            return new LineEquation(startPoint, endPoint);
        }

        public LineEquation(float startPointX, float startPointY, float endPointX, float endPointY)
        {
            a = startPointY - endPointY;
            b = -(startPointX - endPointX);
            c = startPointY * (startPointX - endPointX) - startPointX * (startPointY - endPointY);
            if (a != 0)
            {
                b /= a;
                c /= a;
                a = 1.0;
            }
        }

        #endregion

        #region private variables

        private double a = 0;
        private double b = 0;
        private double c = 0;

        #endregion

        #region public properties

        public double A
        {
            set { a = value; }
            get { return a; }
        }
        public double B
        {
            get { return b; }
            set { b = value; }
        }
        public double C
        {
            get { return c; }
            set { c = value; }
        }

        #endregion

        #region methods

        public double SubstitutePoint(IxtadorPoint point)
        {
            return a * point.X + b * point.Y + c;
        }

        public double SubstitutePoint(double x, double y)
        {
            return a * x + b * y + c;
        }

        public static double SubstitutePoint(IxtadorLine line, IxtadorPoint point)
        {
            return new LineEquation(line).SubstitutePoint(point);
        }

        public LineEquation Rotate(float angle) { return GetRotatedEquation(angle); }

        /// <summary>
        /// Picks two points on the line, rotates them with IxtadorPoint.Rotate and builds the line
        /// through them again. With a zero angle, or A and B both zero, it returns a copy
        /// unchanged.
        /// </summary>
        public LineEquation GetRotatedEquation(float angle)
        {
            LineEquation lEq = new LineEquation(A, B, C);
            IxtadorPoint rotP1 = new IxtadorPoint();
            IxtadorPoint rotP2 = new IxtadorPoint();

            if (angle != 0.0f)
            {
                if (A != 0.0f || B != 0.0f)
                {
                    // A line with A=0 is horizontal, so two points at x=0 and x=1 on y=-C/B are
                    // used. The B=0 case mirrors this for a vertical line. Otherwise the points at
                    // x=0 and x=1 are used.
                    if (A == 0.0f)
                    {
                        rotP1.X = 0.0f;
                        rotP1.Y = (float)(-C / B);
                        rotP2.X = 1.0f;
                        rotP2.Y = (float)(-C / B);
                    }
                    else if (B == 0.0f)
                    {
                        rotP1.Y = 0.0f;
                        rotP1.X = (float)(-C / A);
                        rotP2.Y = 1.0f;
                        rotP2.X = (float)(-C / A);
                    }
                    else
                    {
                        rotP1.X = 0.0f;
                        rotP1.Y = (float)(-C / B);
                        rotP2.X = 1.0f;
                        rotP2.Y = (float)(-(C + A) / B);
                    }

                    rotP1.Rotate(angle);
                    rotP2.Rotate(angle);

                    lEq = CreateLineEquation(rotP1, rotP2);
                }
            }

            return lEq;
        }

        public IxtadorPoint Intersection(LineEquation lineEquation)
        {
            IxtadorPoint isp = new IxtadorPoint();

            // Two horizontal lines or two vertical lines are parallel or equal, so null is
            // returned.
            if ((A == 0.0f && lineEquation.A == 0.0f) ||
               (B == 0.0f && lineEquation.B == 0.0f))
            {
                isp = null;
            }
            else if (A == 0.0f && lineEquation.B == 0.0f)
            {
                isp.Y = (float)(-C / B);
                isp.X = (float)(-lineEquation.C / lineEquation.A);
            }
            else if (B == 0.0f && lineEquation.A == 0.0f)
            {
                isp.Y = (float)(-lineEquation.C / lineEquation.B);
                isp.X = (float)(-C / A);
            }
            else if (!(A == lineEquation.A && B == lineEquation.B && A == B && lineEquation.A == lineEquation.B) &&
                (-lineEquation.A * B + A * lineEquation.B) != 0)
            {
                // Cramer's rule for y. Parallel lines, whose divisor is zero, return null below.
                double y = (lineEquation.A * C - A * lineEquation.C) / (-lineEquation.A * B + A * lineEquation.B);

                isp.Y = (float)y;
                // x is found by adding the two equations, or subtracting them when the A terms
                // cancel. Only one form is needed because y is already known.
                if (A + lineEquation.A != 0)
                {
                    isp.X = (float)(-(C + lineEquation.C + (B + lineEquation.B) * y) / (A + lineEquation.A));
                }
                else if (A - lineEquation.A != 0)
                {
                    isp.X = (float)(-(C - lineEquation.C + (B - lineEquation.B) * y) / (A - lineEquation.A));
                }
                else
                {
                    isp = null;
                }
            }
            else
            {
                isp = null;
            }

            return isp;
        }

        public IxtadorPoint Intersection(IxtadorLine line)
        {
            IxtadorPoint isp = new IxtadorPoint();
            return Intersection(new LineEquation(line));
        }

        public IxtadorPoint Intersection(IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            return this.Intersection(startPoint, endPoint, false);
        }

        /// <summary>
        /// Intersects this line with the line through the two points. Unless extended results are
        /// allowed, the point must fall within the segment's factor range [0, 1]. The negated tests
        /// also reject a NaN factor.
        /// </summary>
        public IxtadorPoint Intersection(IxtadorPoint startPoint, IxtadorPoint endPoint, bool alloweExtendedIntersections)
        {
            IxtadorPoint isp = new IxtadorPoint();
            isp = null;
            isp = Intersection(LineEquation.CreateLineEquation(startPoint, endPoint));

            double isFactor = 1.0;
            if (isp != null)
            {
                isFactor = isp.GetParameter(startPoint, endPoint);
            }
            else
            {
                return isp;
            }

            if (!alloweExtendedIntersections)
            {
                if (!(isFactor >= 0) || !(isFactor <= 1))
                {
                    isp = null;
                }
            }

            return isp;
        }

        public static IxtadorPoint Intersection(IxtadorLine line1, IxtadorLine line2)
        {
            IxtadorPoint isp = new IxtadorPoint();
            return new LineEquation(line1).Intersection(new LineEquation(line2));
        }

        public static IxtadorPoint Intersection(IxtadorPoint startPointOfLine1, IxtadorPoint endPointOfLine1, IxtadorPoint startPointOfLine2, IxtadorPoint endPointOfLine2)
        {
            IxtadorPoint isp = new IxtadorPoint();
            return LineEquation.CreateLineEquation(startPointOfLine1, endPointOfLine1).Intersection(LineEquation.CreateLineEquation(startPointOfLine2, endPointOfLine2));
        }

        /// <summary>
        /// Returns both angle bisectors. Each equation is scaled by the other's norm sqrt(A²+B²),
        /// which avoids division. Example: x = 0 (1,0,0) and y = 0 (0,1,0) give x - y = 0 and x + y
        /// = 0. Two lines with A = B = 0 give a zero norm and all-zero results.
        /// </summary>
        public static LineEquation[] CreateBisector(LineEquation line1Equation, LineEquation line2Equation)
        {
            LineEquation[] biss = new LineEquation[2];

            double x1l1Koef, x1l2Koef;
            LineEquation line1 = new LineEquation();
            LineEquation line2 = new LineEquation();
            biss[0] = line1;
            biss[1] = line2;

            x1l1Koef = Math.Sqrt(line1Equation.A * line1Equation.A + line1Equation.B * line1Equation.B);
            x1l2Koef = Math.Sqrt(line2Equation.A * line2Equation.A + line2Equation.B * line2Equation.B);
            biss[0].A = (x1l2Koef * line1Equation.A - x1l1Koef * line2Equation.A);
            biss[0].B = (x1l2Koef * line1Equation.B - x1l1Koef * line2Equation.B);
            biss[0].C = (x1l2Koef * line1Equation.C - x1l1Koef * line2Equation.C);
            biss[1].A = (x1l2Koef * line1Equation.A + x1l1Koef * line2Equation.A);
            biss[1].B = (x1l2Koef * line1Equation.B + x1l1Koef * line2Equation.B);
            biss[1].C = (x1l2Koef * line1Equation.C + x1l1Koef * line2Equation.C);

            return biss;
        }
        public static LineEquation[] CreateBisector(IxtadorLine line1, IxtadorLine line2)
        {
            LineEquation[] biss = new LineEquation[2];
            LineEquation line1Equation = new LineEquation(line1);
            LineEquation line2Equation = new LineEquation(line2);

            return CreateBisector(line1Equation, line2Equation);
        }       

        /// <summary>
        /// Finds the perpendicular bisector for the specified line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>Returns perpendicular bisector to the line.</returns>
        public static LineEquation FindPerpendicularBisectorLineEquation(IxtadorLine line)
        {
            // So, BC line is perpendiculat to AD. 
            // We have equation to line AD (variable le). Using its sloper cooeficients
            // we find sloper koeficients A and B for line BC. coeficients (C) at line equation equals to -A*x0-B*y0 withs (x0,y0) at line BC.
            LineEquation le = new LineEquation(line);
            IxtadorPoint middlePoint = IxtadorPoint.CreateMiddlePoint(line.StartPoint, line.EndPoint);
            LineEquation newLineEquation = new LineEquation();
            // Turning (A, B) into (B, -A) gives a normal at right angles to the original. C is
            // chosen so that the midpoint satisfies B·x0 - A·y0 + C = 0.
            newLineEquation.A = le.B;
            newLineEquation.B = -le.A;
            newLineEquation.C = -le.B * middlePoint.X + le.A * middlePoint.Y;
            return newLineEquation;
        }

        /// <summary>
        /// Finds the perpendicular bisector for the specified line.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <returns>Returns perpendicular bisector to the line.</returns>
        public static LineEquation FindPerpendicularBisectorLineEquation(IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            // Perpendiculat to AB line we'll draw CD line.
            // We have equation to line AB (variable le). Using its sloper cooeficients
            // we find sloper koeficients A and B for line CD. Coeficient C (at line equation) equals to -A*x0-B*y0 withs (x0,y0) at line CD.
            LineEquation le = CreateLineEquation(startPoint, endPoint);
            IxtadorPoint middlePoint = IxtadorPoint.CreateMiddlePoint(startPoint, endPoint);
            LineEquation newLineEquation = new LineEquation();
            newLineEquation.A = le.B;
            newLineEquation.B = -le.A;
            newLineEquation.C = -le.B * middlePoint.X + le.A * middlePoint.Y;
            return newLineEquation;
        }

        /// <summary>
        /// Finds the perpendicular line to this line equation.
        /// </summary>
        /// <param name="pointAtPerpendicular">The point at perpendicular.</param>
        /// <returns>Returns perpenducular line to this one.</returns>
        public LineEquation FindPerpendicularLineEquation(IxtadorPoint pointAtPerpendicular)
        {
            LineEquation newLine = new LineEquation();
            // The same rotation of the normal as above. C is picked so that pointAtPerpendicular
            // lies on the new line.
            newLine.A = this.b;
            newLine.B = -this.a;
            newLine.C = -this.b * pointAtPerpendicular.X + this.a * pointAtPerpendicular.Y;
            return newLine;
        }

        /// <summary>
        /// Finds perpendicular line equation.
        /// </summary>
        /// <param name="lineToGetPerpendicular">The line to get perpendicular.</param>
        /// <param name="pointAtPerpendicular">Perpendicular line will pass this point.</param>
        /// <returns>Returns line which is perpendicular to the specified line.</returns>
        public static LineEquation FindPerpendicularLineEquation(IxtadorLine lineToGetPerpendicular, IxtadorPoint pointAtPerpendicular)
        {
            return new LineEquation(lineToGetPerpendicular).FindPerpendicularLineEquation(pointAtPerpendicular);
        }

        /// <summary>
        /// Finds perpendicular line equation.
        /// </summary>
        /// <param name="startPointOfLine">The start point of line.</param>
        /// <param name="endPointOfLine">The end point of line.</param>
        /// <param name="pointAtPerpendicular">The point at perpendicular.</param>
        /// <returns>Returns line which is perpendicular to the specified line.</returns>
        public static LineEquation FindPerpendicularLineEquation(IxtadorPoint startPointOfLine, IxtadorPoint endPointOfLine, IxtadorPoint pointAtPerpendicular)
        {
            return CreateLineEquation(startPointOfLine, endPointOfLine).FindPerpendicularLineEquation(pointAtPerpendicular);
        }

        /// <summary>
        /// Finds parallel line with specified offset.
        /// </summary>
        /// <param name="startPointOfLine">The start point of line.</param>
        /// <param name="endPointOfLine">The end point of line.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>Returns line which is parallel to the specified line.</returns>
        public static LineEquation FindParallelLineEquation(IxtadorPoint startPointOfLine, IxtadorPoint endPointOfLine, double offset)
        {
            return CreateLineEquation(startPointOfLine, endPointOfLine).FindParallelLineEquation(offset);
        }

        /// <summary>
        /// Finds parallel line with specified offset.
        /// </summary>
        /// <param name="lineToGetParallel">The line to get parallel.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>Returns line which is parallel to the specified line.</returns>
        public static LineEquation FindParallelLineEquation(IxtadorLine lineToGetParallel, double offset)
        {
            return new LineEquation(lineToGetParallel).FindParallelLineEquation(offset);
        }

        /// <summary>
        /// Finds the parallel line equation with specifien offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <returns>Returns line which is parallel to this one.</returns>
        public LineEquation FindParallelLineEquation(double offset)
        {
            LineEquation newLine = new LineEquation();
            newLine.A = this.a;
            newLine.B = this.b;
            // The distance between parallel lines is |C' - C| / sqrt(A²+B²), so offset is a true
            // distance and its sign picks the side. Example: x - y = 0 with offset 1 gives C =
            // sqrt(2).
            newLine.C = this.c + offset * Math.Sqrt((this.a * this.a + this.b * this.b));
            return newLine;
        }

        public override string ToString()
        {
            string str = string.Empty;


            str =
                "A: " + this.A.ToString(DataFormats.RealNumberFormat) + "\r\n" +
                "B: " + this.B.ToString(DataFormats.RealNumberFormat) + "\r\n" +
                "C: " + this.C.ToString(DataFormats.RealNumberFormat) + string.Empty;

            return str;
        }


        #endregion
    }
}

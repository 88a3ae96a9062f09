using System;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Util
{
    /// <summary>
    /// Static helpers with no state. Angles are in radians, and the angle loops step by a float
    /// copy of 2*PI, so results carry float rounding.
    /// </summary>
    public static class MathUtil
    {
        #region Private Methods

        /// <summary>
        /// Returns how many of the unit fit in one inch: 1 for Inches, 2.54 for Centimeter and 25.4
        /// for every other DistanceUnit value, so any other unit is handled as millimetres.
        /// </summary>
        private static float GetDistanceFactor(DistanceUnit source)
        {
            var factor = 25.4f;

            switch (source)
            {
                case DistanceUnit.Inches:
                    factor = 1;
                    break;
                case DistanceUnit.Centimeter:
                    factor = 2.54f;
                    break;
                default:
                    factor = 25.4f;
                    break;
            }

            return factor;
        }

        #endregion

        /// <summary>
        /// Determines if value1 and value2 are equal within tolerance.
        /// </summary>
        /// <param name="value1">first value.</param>
        /// <param name="value2">second value.</param>
        /// <param name="tolerance">a positive number in same units as value1 and value2.</param>
        /// <returns>true if value1 and value2 are within tolerance.</returns>
        public static bool FloatEq(float value1, float value2, float tolerance)
        {
            // The product of (d - tol) and (d + tol) is zero or negative exactly when -tol <= d <=
            // tol. Example: 1.0 vs 1.05 with tol 0.1 gives (-0.15)*(0.05) = -0.0075, which is
            // true. With a negative tolerance this gives the same result as its absolute value.
            return (value1 - value2 - tolerance) * (value1 - value2 + tolerance) <= 0;
        }

        /// <summary>
        /// Determines if value1 and value2 are equal within tolerance.
        /// </summary>
        /// <param name="value1">first value.</param>
        /// <param name="value2">second value.</param>
        /// <param name="tolerance">a positive number in same units as value1 and value2.</param>
        /// <returns>true if value1 and value2 are within tolerance.</returns>
        public static bool DoubleEq(double value1, double value2, double tolerance)
        {
            // Same sign test as FloatEq, done in double precision.
            return (value1 - value2 - tolerance) * (value1 - value2 + tolerance) <= 0;
        }

        /// <summary>
        /// Determine if angles are equal within tolerance.
        /// Angles are equal if the difference between them is equal to 2*PI*i
        /// for i = 0, 1, 2, ..., 10.
        /// </summary>
        /// <param name="angle1">first angle in radians.</param>
        /// <param name="angle2">second angle in radians.</param>
        /// <param name="tolerance">a positive number in radians.</param>
        /// <returns>true if angle1 and angle2 are within tolerance.</returns>
        public static bool AngleEq(float angle1, float angle2, float tolerance)
        {
            // Values already within tolerance need no wrapping.
            if (FloatEq(angle1, angle2, tolerance))
            {
                return true;
            }

            // Step angle1 toward angle2 one full turn at a time, testing after each step. The loop
            // stops once angle1 passes angle2, so it runs about |angle1 - angle2| / 2PI times with
            // no fixed cap.
            if (angle1 < angle2)
            {
                while (angle1 < angle2)
                {
                    angle1 += (float)(2 * Math.PI);
                    if (FloatEq(angle1, angle2, tolerance))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // angle1 > angle2
                while (angle1 > angle2)
                {
                    // The mirror case: unwind angle1 downward until it drops below angle2.
                    angle1 -= (float)(2 * Math.PI);
                    if (FloatEq(angle1, angle2, tolerance))
                    {
                        return true;
                    }
                }
            }

            // Also reached when the two angles are exactly equal but the tolerance is negative.
            return false;
        }

        /// <summary>
        /// Determines if theta is on or inside range of angles.
        /// </summary>
        /// <param name="theta">theta to check.</param>
        /// <param name="startAngle">start angle; start of range of angles.</param>
        /// <param name="sweepAngle">sweep angle; range counter-clockwise from start angle.</param>
        /// <returns>true if theta is on or inside range.</returns>
        public static bool AngleOnOrInsideRange(float theta, float startAngle, float sweepAngle)
        {
            // Float constant so theta stays float while it is wrapped.
            float TwoPI = (float)2 * (float)Math.PI;

            // An empty range holds only its start angle, compared exactly with no tolerance.
            if (sweepAngle == 0)
            {
                return startAngle == theta;
            }
            if (sweepAngle > 0)
            {
                // For a positive sweep, move theta into [startAngle, startAngle + 2PI]. Example:
                // start 0, theta -0.5 becomes about 5.78. A sweep above 2PI therefore covers the
                // full circle.
                while (theta > startAngle + TwoPI)
                {
                    theta -= TwoPI;
                }
                while (theta < startAngle)
                {
                    theta += TwoPI;
                }
                // The end boundary is included.
                return theta <= (startAngle + sweepAngle);
            }
            // For a negative sweep the range runs clockwise, so theta is moved into [startAngle -
            // 2PI, startAngle] and compared against the lower end.
            while (theta < startAngle - TwoPI)
            {
                theta += TwoPI;
            }
            while (theta > startAngle)
            {
                theta -= TwoPI;
            }
            return theta >= (startAngle + sweepAngle);
        }

        /// <summary>
        /// Determines if theta is strictly inside range of angles.
        /// </summary>
        /// <param name="theta">theta to check.</param>
        /// <param name="startAngle">start angle; start of range of angles.</param>
        /// <param name="sweepAngle">sweep angle; range counter-clockwise from start angle.</param>
        /// <returns>true if theta is strictly inside range.</returns>
        public static bool AngleInsideRange(float theta, float startAngle, float sweepAngle)
        {
            // Same wrapping as AngleOnOrInsideRange, but both ends are excluded.
            float TwoPI = (float)2 * (float)Math.PI;

            if (sweepAngle == 0)
            {
                // An empty range has no interior, so even theta == startAngle returns false.
                return false;
            }
            if (sweepAngle > 0)
            {
                while (theta > startAngle + TwoPI)
                {
                    theta -= TwoPI;
                }
                // After this loop theta >= startAngle. theta equal to startAngle stays put and so
                // counts as inside whenever the sweep is positive; only the far end is excluded.
                while (theta < startAngle)
                {
                    theta += TwoPI;
                }
                return theta < (startAngle + sweepAngle);
            }
            while (theta < startAngle - TwoPI)
            {
                theta += TwoPI;
            }
            while (theta > startAngle)
            {
                theta -= TwoPI;
            }
            // theta equal to startAngle also counts as inside here; only startAngle + sweepAngle
            // is excluded.
            return theta > (startAngle + sweepAngle);
        }

        /// <summary>
        /// Determines if a value is on or insisde the range of value1 and value2.
        /// </summary>
        /// <param name="valueToCheck">The value in question.</param>
        /// <param name="value1">The first value for the range.</param>
        /// <param name="value2">The second value for the range.</param>
        /// <returns>true if valueToCheck is on or inside the range of value1 and value2.</returns>
        public static bool ValueOnOrInsideRange(float valueToCheck, float value1, float value2)
        {
            // The two differences have opposite signs or one is zero exactly when the value lies
            // between the bounds, whichever bound is larger. Example: 5 in (8, 2) gives 3 * (-3) =
            // -9, which is true.
            return (valueToCheck - value1) * (valueToCheck - value2) <= 0;
        }

        /// <summary>
        /// Retrieve equivalent angle value in range [-PI,PI).
        /// </summary>
        /// <param name="angle">Angle in radians.</param>
        /// <returns>equivalent angle, in radians, in range [-PI, PI).</returns>
        public static float GetAngleInMinusPIToPlusPI(float angle)
        {
            // Each loop adds or removes one turn per pass, so time grows with |angle| / 2PI.
            while (angle < -Math.PI)
            {
                angle += (float)(2 * Math.PI);
            }

            while (angle > Math.PI)
            {
                angle -= (float)(2 * Math.PI);
            }

            // After the loops angle lies in [-PI, PI], and % keeps the sign, so this leaves the
            // value unchanged. Exactly PI stays PI and is not mapped to -PI.
            return (float)(angle % (2 * Math.PI));
        }

        /// <summary>
        /// Retrieve equivalent angle value in range [0,2PI).
        /// </summary>
        /// <param name="angle">Angle in radians.</param>
        /// <returns>equivalent angle, in radians, in range [0, 2PI).</returns>
        public static float GetAngleInZeroTo2PI(float angle)
        {
            // Only negative inputs are unwound; large positive inputs are reduced by the % below.
            while (angle < 0)
            {
                angle += (float)(2 * Math.PI);
            }

            // For a non-negative angle, % gives the result in [0, 2PI), apart from float rounding
            // at the top end.
            return (float)(angle % (2 * Math.PI));
        }

        /// <summary>
        /// Convert between DistanceUnit values.
        /// </summary>
        /// <param name="sourceUnit">Conversion source unit.</param>
        /// <param name="destinationUnit">Conversion destination unit.</param>
        /// <param name="valueToConvert">Value to convert.</param>
        /// <returns>Converted value.</returns>
        public static float ConvertToDistanceUnit(
            DistanceUnit sourceUnit,
            DistanceUnit destinationUnit,
            float valueToConvert)
        {
            var factor = 25.4f;
            // factor = per-inch count of the destination divided by that of the source: 10 for cm
            // to mm, 1 for the same unit in and out.
            factor = 1f / GetDistanceFactor(sourceUnit);
            factor *= GetDistanceFactor(destinationUnit);
            return valueToConvert * factor;
        }
    }
}

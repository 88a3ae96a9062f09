namespace WelveVex.Extension.SMAPI.Util
{
    using WelveVex.ScanDevice;

    /// <summary>
    /// Rectangle utility.
    /// </summary>
    public sealed class RectangleUtil
    {
        /// <summary>
        /// Private constructor since this class only contains static methods.
        /// </summary>
        private RectangleUtil()
        {
        }

        /// <summary>
        /// Compute the outcode for a point in relation to a rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <returns>the outcode.</returns>
        private static byte OutCode(BoundingBox rectangle, float x, float y)
        {
            // Four bits: 0x1 left, 0x2 right, 0x4 above the maximum Y, 0x8 below the minimum Y.
            // Points exactly on an edge get 0, so the edges count as inside.
            byte code = 0;

            if (rectangle.MinimumPoint.X > x)
            {
                // Left and right exclude each other, so plain assignment is enough here.
                code = 0x1;
            }
            else if (rectangle.MaximumPoint.X < x)
            {
                code = 0x2;
            }

            if (rectangle.MaximumPoint.Y < y)
            {
                // += works because the Y bits never overlap the X bits already set.
                code += 0x4;
            }
            else if (rectangle.MinimumPoint.Y > y)
            {
                code += 0x8;
            }

            return code;
        }

        /// <summary>
        /// Determines the two points (x1, y1) and (x2, y2) are inside the given rectangle.
        /// </summary>
        /// <param name="x1">X-coordinate of start point.</param>
        /// <param name="y1">Y-coordinate of start point.</param>
        /// <param name="x2">X-coordinate of end point.</param>
        /// <param name="y2">Y-coordinate of end point.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>
        ///     <para>true, if the two points are inside the rectangle.</para>
        ///     <para>false, if the two points are outside the rectangle.</para>
        /// </returns>
        public static bool InsideRectangle(float x1, float y1, float x2, float y2, BoundingBox rectangle)
        {
            // Is the start point inside the rectangle?
            bool isStartPointInside = false;

            // Is the end point inside the rectangle?
            bool isEndPointInside = false;

            // Edges count as inside, matching OutCode.
            if (x1 >= rectangle.MinimumPoint.X)
            {
                if (x1 <= rectangle.MaximumPoint.X)
                {
                    // Inside x-component of rectangle
                    if (y1 >= rectangle.MinimumPoint.Y)
                    {
                        if (y1 <= rectangle.MaximumPoint.Y)
                        {
                            // Start point is inside the rectangle.
                            isStartPointInside = true;
                        }
                    }
                }
            }

            if (x2 >= rectangle.MinimumPoint.X)
            {
                if (x2 <= rectangle.MaximumPoint.X)
                {
                    // Inside x-component of rectangle
                    if (y2 >= rectangle.MinimumPoint.Y)
                    {
                        if (y2 <= rectangle.MaximumPoint.Y)
                        {
                            // End point is inside the rectangle.
                            isEndPointInside = true;
                        }
                    }
                }
            }

            // Only both endpoints inside gives true. A segment that crosses the rectangle is
            // handled by CrossesRectangle.
            return isStartPointInside && isEndPointInside;
        }

        /// <summary>
        /// Determines if the two points (x1, y1) and (x2, y2) are inside, outside or
        /// just crossing the border of the rectangle.
        /// </summary>
        /// <param name="x1">X-coordinate of start point.</param>
        /// <param name="y1">Y-coordinate of start point.</param>
        /// <param name="x2">X-coordinate of end point.</param>
        /// <param name="y2">Y-coordinate of end point.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>
        ///     <para>true, if the two points cross the rectangle border.</para>
        ///     <para>false, if the two points are completely inside or outside the rectangle.</para>
        /// </returns>
        /// <see href="https://en.wikipedia.org/wiki/Cohen%E2%80%93Sutherland_algorithm"> Cohen-Sutherland algorithm </see>
        public static bool CrossesRectangle(float x1, float y1, float x2, float y2, BoundingBox rectangle)
        {
            byte code1, code2;
            byte code = 0;
            float boundaryForFormula = 0;
            float newY = 0.0f;

            // Cohen–Sutherland clipping. Each pass moves one outside endpoint onto a boundary line
            // until both codes are 0 or both points share an outside side.
            code1 = OutCode(rectangle, x1, y1);
            code2 = OutCode(rectangle, x2, y2);

            // A segment lying wholly inside crosses no border.
            if ((code1 == 0) && (code2 == 0))
            {
                // Both inside rectangle
                return false;
            }

            while ((code1 != 0) || (code2 != 0))
            {
                // A shared outside bit means the segment misses the rectangle.
                if ((code1 & code2) != 0)
                {
                    // Both points are outside on the same side.
                    return false;
                }

                // Crossing the border of the rectangle
                code = code1 > 0 ? code1 : code2;

                // Left and right are tested before top and bottom. A vertical segment never has an
                // X bit set when it reaches this point unless both ends share that bit, so the x2
                // - x1 division is reached only with x1 != x2 in that case.
                if ((code & 0x1) == 0x1)
                {
                    // Crossing left boundary.
                    boundaryForFormula = rectangle.MinimumPoint.X;
                    newY = y1 + ((boundaryForFormula - x1) * (y2 - y1) / (x2 - x1));
                }
                else if ((code & 0x2) == 0x2)
                {
                    // Crossing right boundary
                    boundaryForFormula = rectangle.MaximumPoint.X;
                    newY = y1 + ((boundaryForFormula - x1) * (y2 - y1) / (x2 - x1));
                }
                else if ((code & 0x4) == 0x4)
                {
                    // Crossing top boundary
                    newY = rectangle.MaximumPoint.Y;
                    // Top and bottom are tested only when the X bits are clear. A horizontal
                    // segment with a Y bit on one end shares it with the other, which is caught
                    // above, so y2 - y1 is not zero here.
                    boundaryForFormula = x1 + ((newY - y1) * (x2 - x1) / (y2 - y1));
                }
                else if ((code & 0x8) == 0x8)
                {
                    // Crossing bottom boundary
                    newY = rectangle.MinimumPoint.Y;
                    boundaryForFormula = x1 + ((newY - y1) * (x2 - x1) / (y2 - y1));
                }

                // If both codes are equal and nonzero the earlier & test has already returned, so
                // a match here means the first endpoint was the one chosen.
                if (code == code1)
                {
                    x1 = boundaryForFormula;
                    y1 = newY;
                    // Recompute the code for the new point, since clipping to one side can still
                    // leave it outside another.
                    code1 = OutCode(rectangle, boundaryForFormula, newY);
                }
                else
                {
                    x2 = boundaryForFormula;
                    y2 = newY;
                    code2 = OutCode(rectangle, boundaryForFormula, newY);
                }
            }

            // The clipped segment lies inside, so the original segment crosses the border.
            return true;
        }
    }
}

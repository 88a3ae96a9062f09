/*
 * Turns glyph outlines made of relative, TrueType-style point data into drawable shapes. A
 * GlyphContour holds points, on-curve flags, inclusive contour end indexes and a transform;
 * GlyphOutline groups contours per glyph and GlyphCollection keeps outlines in order.
 * GlyphShapeBuilder takes outlines in that order, shifts each by a growing pen offset, and sums
 * each contour's relative points into absolute positions, writing them back into the contour's own
 * point objects. It then splits the points at the end indexes and emits polylines for runs of
 * on-curve points and quadratic Bézier paths for off-curve runs. GetShapes raises those quadratics
 * to cubics and explodes them through ShapeExploder; PenOffset has to be set before outlines are
 * added.
 */
using System.Collections.Generic;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace App.Fonts
{
    /// <summary>
    /// Holds three integers fixed at construction and exposes them read-only.
    /// </summary>
    internal sealed class GlyphMetrics2
    {
        private int firstValue;
        private int secondValue;
        private int thirdValue;

        public GlyphMetrics2(int firstValue, int secondValue, int thirdValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
            this.thirdValue = thirdValue;
        }

        public int FirstValue { get { return firstValue; } }

        public int SecondValue { get { return secondValue; } }

        public int ThirdValue { get { return thirdValue; } }
    }

    /// <summary>
    /// Points of one glyph part, with a per-point on-curve flag and inclusive end indexes that cut
    /// the points into closed contours. The getters return the stored objects themselves, so
    /// GlyphShapeBuilder.AddContour overwrites the coordinates held here.
    /// </summary>
    internal sealed class GlyphContour
    {
        private List<bool> onCurve;
        private int[] endIndexes;
        /// <summary>
        /// GlyphOutline.ComputeBoundingQuad reads entries 0 to 3 of this array as minimum x,
        /// minimum y, maximum x and maximum y.
        /// </summary>
        private int[] sourceIndexes;
        private TransformationMatrix transform;
        private List<IxtadorPoint> points = new List<IxtadorPoint>();

        /// <summary>
        /// One point is built per x coordinate, so yCoordinates needs at least as many entries; the
        /// other arguments are kept by reference.
        /// </summary>
        public GlyphContour(int[] sourceIndexes, int[] xCoordinates, int[] yCoordinates, List<bool> onCurve, int[] endIndexes, TransformationMatrix transformationMatrix)
        {
            this.sourceIndexes = sourceIndexes;
            for (int i = 0; i < xCoordinates.Length; i++)
            {
                points.Add(new IxtadorPoint(xCoordinates[i], yCoordinates[i]));
            }
            this.onCurve = onCurve;
            this.endIndexes = endIndexes;
            transform = transformationMatrix;
        }

        public int[] GetSourceIndexes()
        {
            return sourceIndexes;
        }

        public TransformationMatrix GetTransform()
        {
            return transform;
        }

        public IList<IxtadorPoint> GetPoints()
        {
            return points;
        }

        public IList<bool> GetOnCurveFlags()
        {
            return onCurve;
        }

        public int[] GetEndIndexes()
        {
            return endIndexes;
        }
    }

    internal sealed class GlyphOutline
    {
        private List<GlyphContour> contours;
        private int glyphIndex;
        private int lineWidth;
        /// <summary>
        /// Backs AdvanceWidth and is separate from lineWidth, which is the value
        /// ComputeBoundingQuad uses.
        /// </summary>
        private int currentLineWidth;
        private char plotChar;
        private int boundsLeft;
        private int boundsBottom;
        private int boundsRight;
        private int boundsTop;

        public GlyphOutline()
        {
            contours = new List<GlyphContour>();
        }

        public int GlyphIndex
        {
            get { return glyphIndex; }
            set { glyphIndex = value; }
        }

        public int LineWidth
        {
            set { lineWidth = value; }
            get { return lineWidth; }
        }

        public char PlotChar
        {
            set { plotChar = value; }
        }

        public int AdvanceWidth
        {
            get { return currentLineWidth; }
            set { currentLineWidth = value; }
        }

        public int BoundsLeft
        {
            get { return boundsLeft; }
            set { boundsLeft = value; }
        }

        public int BoundsBottom
        {
            get { return boundsBottom; }
            set { boundsBottom = value; }
        }

        public int BoundsRight
        {
            get { return boundsRight; }
            set { boundsRight = value; }
        }

        public int BoundsTop
        {
            get { return boundsTop; }
            set { boundsTop = value; }
        }

        public void AddContour(GlyphContour c)
        {
            contours.Add(c);
        }

        /// <summary>
        /// Adds the contours of c in order as shared references, so both outlines then point to the
        /// same GlyphContour objects.
        /// </summary>
        public void AppendOutline(GlyphOutline c)
        {
            int i = 0;
            while (i < c.ContourCount)
            {
                contours.Add(c[i]);
                i++;
            }
        }

        public GlyphContour this[int index]
        {
            get { return contours[index]; }
        }

        public int ContourCount
        {
            get { return contours.Count; }
        }

        public IList<GlyphContour> GetContours()
        {
            return contours;
        }

        /// <summary>
        /// Combines the per-contour extremes from GetSourceIndexes, so at least one contour with
        /// four entries is needed.
        /// </summary>
        public float[] ComputeBoundingQuad()
        {
            int minXt = int.MaxValue;
            int minYt = int.MaxValue;
            int maxXt = int.MinValue;
            int maxYt = int.MinValue;

            int i;

            for (i = 0; i < contours.Count; i++)
            {
                int[] transformedXY = contours[i].GetSourceIndexes();

                if (minXt > transformedXY[0])
                {
                    minXt = transformedXY[0];
                }
                if (minYt > transformedXY[1])
                {
                    minYt = transformedXY[1];
                }
                if (maxXt < transformedXY[2])
                {
                    maxXt = transformedXY[2];
                }
                if (maxYt < transformedXY[3])
                {
                    maxYt = transformedXY[3];
                }
            }

            // The result is always 2 * lineWidth wide and centred on the original minimum x: for
            // minX 10, maxX 50 and lineWidth 60, widthT is 40, widthDifference is 20, and x runs
            // from -50 to 70.
            int widthT = maxXt - minXt;

            int widthDifference = lineWidth - widthT;
            minXt -= LineWidth;
            maxXt += widthDifference;

            // Corners in the order (minX, minY), (maxX, minY), (maxX, maxY), (minX, maxY), as x/y
            // pairs.
            float[] rectCoordinates = new float[8];
            rectCoordinates[0] = minXt;
            rectCoordinates[1] = minYt;
            rectCoordinates[2] = maxXt;
            rectCoordinates[3] = minYt;
            rectCoordinates[4] = maxXt;
            rectCoordinates[5] = maxYt;
            rectCoordinates[6] = minXt;
            rectCoordinates[7] = maxYt;

            return rectCoordinates;
        }
    }

    internal sealed class GlyphShapeBuilder
    {
        private List<IxtadorShape> shapes;

        /// <summary>
        /// Set again for each outline, true when it has more than one contour; it decides whether a
        /// contour's start position goes through that contour's transform.
        /// </summary>
        private bool isCompundGlyph;

        /// <summary>
        /// Divisor applied to every relative point of a contour.
        /// </summary>
        private double scaleFactor;

        /// <summary>
        /// Current absolute position while the relative points of a contour are accumulated.
        /// </summary>
        private double nextCharacterXOffset, nextCharacterYOffset;

        /// <summary>
        /// Offset added before each outline, so that the next character moves from left to right.
        /// </summary>
        private double penOffset;

        /// <summary>
        /// Sum of the pen offsets of all outlines added so far.
        /// </summary>
        private double accumulatedXOffset;

        public GlyphShapeBuilder()
        {
            // Nothing else in the class assigns scaleFactor, so points are added unscaled.
            scaleFactor = 1d;
            // penOffset is still 0 here, so the accumulated offset starts at 0.
            accumulatedXOffset = penOffset;
            shapes = new List<IxtadorShape>();
        }

        /// <summary>
        /// Read by each AddOutline call, so changing it between calls only alters the step for
        /// outlines added later.
        /// </summary>
        public double PenOffset
        {
            set { penOffset = value; }
        }

        /// <summary>
        /// Outlines are added in collection order, and that order fixes their left-to-right
        /// placement.
        /// </summary>
        public void AddGlyphs(GlyphCollection glyphs)
        {
            int i = 0;

            while (i < glyphs.GlyphCount)
            {
                this.AddOutline(glyphs[i]);
                i++;
            }
        }

        public void AddOutline(GlyphOutline outline)
        {
            IList<GlyphContour> contours = outline.GetContours();
            // The step is added before the contours, so even the first outline is shifted: with a
            // pen offset of 100, three outlines start at x 100, 200 and 300.
            accumulatedXOffset += penOffset;
            isCompundGlyph = contours.Count > 1;

            int i = 0;
            while (i < contours.Count)
            {
                this.AddContour(contours[i]);
                i++;
            }
        }

        /// <summary>
        /// Builds a new list: shapes other than Bézier paths are copied as they are, and each
        /// Bézier path is replaced by the shapes ShapeExploder returns for it.
        /// </summary>
        public IList<IxtadorShape> GetShapes()
        {
            List<IxtadorShape> shp = new List<IxtadorShape>();
            foreach (IxtadorShape s in shapes)
            {
                if (s.ShapeType != IxtadorShapeType.BezierPath)
                {
                    shp.Add(s);
                    continue;
                }
                IxtadorBezierPath bPath = (IxtadorBezierPath)s;

                // A three-point quadratic is rewritten in place to start, p1, p2, end; the stored
                // path keeps four points afterwards, so a later call skips the conversion.
                if (bPath.ControlPoints.Count == 3)
                {
                    IxtadorPoint p1 = new IxtadorPoint();
                    IxtadorPoint p2 = new IxtadorPoint();

                    FileConversionUtil.ConvertQuadraticToCubicBezier(bPath.ControlPoints[0], bPath.ControlPoints[1], bPath.ControlPoints[2], p1, p2);

                    bPath.ControlPoints.RemoveAt(1);
                    bPath.ControlPoints.Insert(1, p1);

                    bPath.ControlPoints.Insert(2, p2);
                }

                ShapeExplodeResult res = ShapeExploder.ExplodeShapes(s, ExplodeOption.DotsAndPolylines, true, 0.05f);

                foreach (IxtadorShape explodedSp in res.ResultShapes)
                {
                    shp.Add(explodedSp);
                }
            }
            return shp;
        }

        /// <summary>
        /// Each contour starts again from the outline's x offset with y 0, so contours of one
        /// outline do not chain onto one another.
        /// </summary>
        private void AddContour(GlyphContour contour)
        {
            nextCharacterXOffset = accumulatedXOffset;
            nextCharacterYOffset = 0d;
            int[] endIndexes = contour.GetEndIndexes();
            IList<IxtadorPoint> points = contour.GetPoints();
            if (points.Count == 0)
            {
                return;
            }

            if (isCompundGlyph)
            {
                // Only for compound glyphs is the start position moved by the contour's transform
                // before the relative points are added.
                double[] transformedXY = contour.GetTransform().Transform(nextCharacterXOffset, nextCharacterYOffset);
                nextCharacterXOffset = transformedXY[0];
                nextCharacterYOffset = transformedXY[1];
            }

            // Running sum of deltas: starting at x 100, the deltas (10,0), (0,20) and (-10,0)
            // become (110,0), (110,20) and (100,20), stored in the same point objects.
            for (int index = 0; index < points.Count; index++)
            {
                IxtadorPoint point = points[index];
                nextCharacterXOffset += point.X / scaleFactor;
                nextCharacterYOffset += point.Y / scaleFactor;
                points[index].X = (float)nextCharacterXOffset;
                points[index].Y = (float)nextCharacterYOffset;
            }

            IList<bool> onCurve = contour.GetOnCurveFlags();
            splitContours(points, onCurve, endIndexes);
        }

        /// <summary>
        /// End indexes are inclusive: with {3, 7}, points 0–3 form one contour and points 4–7 the
        /// next.
        /// </summary>
        private void splitContours(IList<IxtadorPoint> points, IList<bool> onCurve, int[] endIndexes)
        {
            int startIndex = 0;
            for (int contourIndex = 0; contourIndex < endIndexes.Length; contourIndex++)
            {
                int endIndex = endIndexes[contourIndex];
                List<IxtadorPoint> contourPoints = new List<IxtadorPoint>();
                List<bool> contourOnCurve = new List<bool>();

                for (int index = startIndex; index <= endIndex; index++)
                {
                    contourPoints.Add(points[index]);
                    contourOnCurve.Add(onCurve[index]);
                }

                // A clone of the first point and its flag is appended, so the walk in
                // addContourShapes returns to the start, and the closing point is a separate
                // object.
                contourPoints.Add(contourPoints[0].Clone());
                contourOnCurve.Add(contourOnCurve[0]);

                addContourShapes(contourPoints, contourOnCurve);
                startIndex = endIndexes[contourIndex] + 1;
            }
        }

        /// <summary>
        /// Walks one closed contour and turns runs of on-curve points into polylines and
        /// on/off/…/on runs into curves via drawCurve; the index is moved back after each run so
        /// the run's last point starts the next one.
        /// </summary>
        private void addContourShapes(IList<IxtadorPoint> points, IList<bool> onCurve)
        {
            bool isClosed = false;
            bool isDone = false;

            int nextIndex;

            for (int index = 0; index < points.Count; index++)
            {
                // After the index has passed 3, getting back to 3 or less means the walk has
                // wrapped to the start, and the contour is finished.
                if (index <= 3 && isDone)
                {
                    return;
                }
                if (index > 3)
                {
                    isDone = true;
                }

                nextIndex = GetNextIndex(index, points.Count, 0, ref isClosed);
                // A next index of 0 means the current point is the appended closing point, so
                // nothing is left to draw.
                if (nextIndex == 0)
                {
                    return;
                }

                if (onCurve[index] && onCurve[nextIndex]) //Are Points on the curve?
                {
                    if (isClosed) return;

                    IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    // Collects consecutive on-curve points and stops at the first off-curve point,
                    // or after adding the last point when the index wraps.
                    while (onCurve[index])
                    {
                        polyline.Vertices.Add(points[index]);
                        index = GetNextIndex(index, points.Count, 0, ref isClosed);
                        if (isClosed)
                            break;
                    }

                    if (polyline.Vertices.Count > 1)
                    {
                        shapes.Add(polyline);
                        // Together with the loop's increment this lands on the last vertex, so a
                        // curve starting there is still drawn.
                        index -= 2;
                    }
                }
                else if (onCurve[index])
                {
                    // Gathers the start point, every following off-curve point and the closing
                    // on-curve point.
                    List<IxtadorPoint> contourPoints = new List<IxtadorPoint>();
                    contourPoints.Add(points[index]);
                    do
                    {
                        index = GetNextIndex(index, points.Count, 0, ref isClosed);
                        contourPoints.Add(points[index]);
                    } while (!onCurve[index]);
                    // Moves back one step so the loop's increment resumes at the closing on-curve
                    // point, which starts the next segment.
                    --index;

                    drawCurve(contourPoints);
                }
                else
                {
                    // An off-curve point reached here has no on-curve start; it is skipped, and if
                    // the next point is off-curve as well, that one is skipped too.
                    if (onCurve[index] || onCurve[nextIndex])
                    {
                        continue;
                    }
                    index++;
                }

                // Stops once a run has wrapped past the end of the contour.
                if (isClosed) return;
            }
        }

        /// <summary>
        /// Takes start, off-curve points and end, and emits one quadratic Bézier per off-curve
        /// point.
        /// </summary>
        private void drawCurve(List<IxtadorPoint> contourPoints)
        {
            // Two identical control points are merged into one, which leaves a single quadratic.
            if (contourPoints.Count == 4)
            {
                IxtadorPoint p2 = contourPoints[1];
                IxtadorPoint p3 = contourPoints[2];
                if (p2.X == p3.X && p2.Y == p3.Y)
                {
                    contourPoints.RemoveAt(1);
                }
            }

            if (contourPoints.Count == 3)
            {
                IxtadorPoint startPoint = contourPoints[0];
                IxtadorPoint controlPoint = contourPoints[1];
                IxtadorPoint endPoint = contourPoints[2];

                IxtadorBezierPath bPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                IxtadorPoint[] controls = { startPoint, controlPoint, endPoint };
                foreach (IxtadorPoint p in controls)
                    bPath.ControlPoints.Add(p);
                shapes.Add(bPath);
            }
            else
            {
                // Between two off-curve points an on-curve midpoint is implied: for P0, P1 (0,10),
                // P2 (10,10) and P3, the segments are P0–P1–(5,10) and (5,10)–P2–P3.
                for (int i = 0; i < contourPoints.Count - 3; i++)
                {
                    IxtadorPoint startPoint = contourPoints[i];
                    IxtadorPoint controlPoint = contourPoints[i + 1];
                    IxtadorPoint endPoint = contourPoints[i + 2];

                    if (i == 0)
                    {
                        endPoint = getMiddlePoint(controlPoint, endPoint);
                    }
                    else
                    {
                        startPoint = getMiddlePoint(startPoint, controlPoint);
                        endPoint = getMiddlePoint(controlPoint, endPoint);
                    }

                    IxtadorBezierPath bPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                    IxtadorPoint[] controls = { startPoint, controlPoint, endPoint };
                    foreach (IxtadorPoint p in controls)
                        bPath.ControlPoints.Add(p);
                    shapes.Add(bPath);
                }

                // The last segment runs from the midpoint of the last two off-curve points,
                // through the last off-curve point, to the end point.
                int controlPointCount = contourPoints.Count;
                IxtadorPoint first = contourPoints[controlPointCount - 3];
                IxtadorPoint control = contourPoints[controlPointCount - 2];
                IxtadorPoint end = contourPoints[controlPointCount - 1];

                first = getMiddlePoint(first, control);

                IxtadorBezierPath lastbPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                IxtadorPoint[] _controls = { first, control, end };
                foreach (IxtadorPoint p in _controls)
                    lastbPath.ControlPoints.Add(p);
                shapes.Add(lastbPath);
            }
        }

        private static IxtadorPoint getMiddlePoint(IxtadorPoint point1, IxtadorPoint point2)
        {
            return new IxtadorPoint((point1.X + point2.X) / 2f, (point1.Y + point2.Y) / 2f);
        }

        #region Helpers

        /// <summary>
        /// This method is used to  get next curve indices at the end of point array and also sets the closed contour characters.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="points"></param>
        /// <param name="point2"></param>
        /// <param name="isClosed"></param>
        /// <returns></returns>
        private static int GetNextIndex(int point1, int points, int point2, ref bool isClosed)
        {
            // Callers pass 0 as point2, so an index that runs off the end wraps to 0 and sets
            // isClosed: with 5 points, 3 gives 4 and 4 gives 0 with isClosed true.
            isClosed = false;
            point1++;

            int oldPoints = point1;
            if (point1 >= points)
            {
                point1 = point2 != 0 ? point1 % point2 : 0;
            }
            if (oldPoints != point1)
            {
                isClosed = true;
            }
            return point1;
        }

        #endregion Helpers
    }

    /// <summary>
    /// Ordered list of glyph outlines, read by GlyphShapeBuilder.AddGlyphs from index 0 up.
    /// </summary>
    internal sealed class GlyphCollection
    {
        private List<GlyphOutline> glyphs;

        public GlyphCollection()
        {
            glyphs = new List<GlyphOutline>();
        }

        public GlyphOutline this[int index]
        {
            get { return glyphs[index]; }
        }

        public int GlyphCount
        {
            get { return glyphs.Count; }
        }

        public void AddGlyph(GlyphOutline t)
        {
            glyphs.Add(t);
        }
    }
}

/*
 * Flattens a list of hatch result shapes into a list of doubles made of triples: a code, then an X
 * and Y offset from the previous position. ExportHatchResultToBuffer hands each run of consecutive
 * same-type shapes to one Push helper. The helpers share a position index passed by ref, and they
 * read the caller's currentPos as the start point and overwrite it with the last point emitted.
 * Dots give code 0, drawn segments give code 1, and an offset to a shape start away from the
 * current position gives code 2.
 */
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace Ixtador.Framework.Hatching
{
    public class HatchingCbnHelper
    {
        public HatchingCbnHelper()
        { }

        /// <summary>
        /// Emits one (0, dx, dy) triple per dot, each offset measured from the previous dot.
        /// Starting at (0,0) with dots (1,1) and (3,1), it appends 0,1,1,0,2,0 and leaves
        /// currentPos at (3,1).
        /// </summary>
        private static void PushStripeToBuffer(List<double> buffer, List<HatchResultShape> hatchResultShapes , HatchPoint currentPos, ref int pos)
        {
            HatchDotData _dotData;
            double currentX = currentPos.X;
            double currentY = currentPos.Y;

            int hatchResultShapeCount = hatchResultShapes.Count;

            while (pos < hatchResultShapeCount)
            {
                HatchResultShape ob = hatchResultShapes[pos];
                // Stopping at the first non-dot leaves pos on that shape, so the caller can
                // dispatch it by its type.
                if (ob.ShapeType != Shapes.IxtadorShapeType.HatchDot)
                {
                    break;
                }

                _dotData = (HatchDotData)ob;

                buffer.Add(0.0);
                buffer.Add(_dotData.X - currentX);
                buffer.Add(_dotData.Y - currentY);
                currentX = _dotData.X;
                currentY = _dotData.Y;

                pos += 1;
            }
            currentPos.X = currentX;
            currentPos.Y = currentY;
        }

        /// <summary>
        /// For each line, a code 2 offset is added only when its start differs exactly from the
        /// current position. From (0,0), a line (2,0)-(5,0) adds 2,2,0 and then 1,3,0; a following
        /// line starting at (5,0) adds only its code 1 triple.
        /// </summary>
        private static void PushConnectingLineToBuffer(List<double> buffer, List<HatchResultShape> hatchResultShapes,
            HatchPoint currentPos, ref int pos)
        {
            double currentX = currentPos.X;
            double currentY = currentPos.Y;

            int hatchResultShapeCount = hatchResultShapes.Count;

            while (pos < hatchResultShapeCount)
            {
                if (hatchResultShapes[pos].ShapeType != IxtadorShapeType.HatchResultLine)
                {
                    break;
                }
                HatchLine hatchLine = (HatchLine)hatchResultShapes[pos];

                HatchPoint startPt = hatchLine.StartPoint;
                HatchPoint endPt = hatchLine.EndPoint;

                if (startPt.X - currentX != 0.0 ||
                    startPt.Y - currentY != 0.0)
                {
                    buffer.Add(2);

                    buffer.Add(startPt.X - currentX);
                    buffer.Add(startPt.Y - currentY);
                }

                buffer.Add(1.0);
                buffer.Add(endPt.X - startPt.X);
                buffer.Add(endPt.Y - startPt.Y);
                currentX = endPt.X;
                currentY = endPt.Y;

                pos += 1;
            }

            currentPos.X = currentX;
            currentPos.Y = currentY;
        }

        /// <summary>
        /// Writes each polyline as an optional code 2 offset to its first vertex, then one code 1
        /// triple per edge, plus an extra edge back to the first vertex when IsClosed is set.
        /// </summary>
        private static void PushPolyLineToBuffer(List<double> buffer, List<HatchResultShape> hatchResultShapes,
        HatchPoint currentPos, ref int pos)
        {
            double currentX = currentPos.X;
            double currentY = currentPos.Y;

            int hatchResultShapeCount = hatchResultShapes.Count;

            while (pos < hatchResultShapeCount)
            {
                if (hatchResultShapes[pos].ShapeType != IxtadorShapeType.HatchResultPolyline)
                {
                    break;
                }
                HatchContour hatchLine = (HatchContour)hatchResultShapes[pos];

                var pointsCollection = hatchLine.Vertices;

                int ptCount = pointsCollection.Count;
                // Polylines with fewer than two vertices add nothing and leave the current
                // position unchanged, but pos still advances past them.
                if (ptCount > 1)
                {
                    double xx = pointsCollection[0].X;
                    double yy = pointsCollection[0].Y;
                    // The gap is tested as a squared distance. An offset of (0.1,0) gives 0.01 and
                    // emits a code 2 triple, while (0.05,0) gives 0.0025 and does not.
                    if ((xx - currentX) * (xx - currentX) + (yy - currentY) * (yy - currentY) > 0.005)
                    {
                        buffer.Add(2.0);

                        buffer.Add(xx - currentX);
                        buffer.Add(yy - currentY);
                    }

                    for (int i = 1; i < ptCount; i += 1)
                    {
                        HatchPoint curPt = pointsCollection[i];
                        double endX = curPt.X - xx;
                        double endY = curPt.Y - yy;

                        buffer.Add(1.0);
                        buffer.Add(endX);
                        buffer.Add(endY);
                        xx = curPt.X;
                        yy = curPt.Y;
                    }

                    if (hatchLine.IsClosed)
                    {
                        HatchPoint curPt = pointsCollection[0];
                        buffer.Add(1.0);
                        buffer.Add(curPt.X - xx);
                        buffer.Add(curPt.Y - yy);
                        currentX = curPt.X;
                        currentY = curPt.Y;
                    }
                    else
                    {
                        currentX = pointsCollection[ptCount - 1].X;
                        currentY = pointsCollection[ptCount - 1].Y;

                    }
                }
                pos += 1;
            }

            currentPos.X = currentX;
            currentPos.Y = currentY;
        }

        /// <summary>
        /// Every shape must report one of the three handled types. pos only advances inside the
        /// Push helpers, and each helper consumes at least the shape it was dispatched for.
        /// </summary>
        public static void ExportHatchResultToBuffer(List<double> buffer, List<HatchResultShape> hatchResultShapes,
          HatchPoint currentPos)
        {
            var count = hatchResultShapes.Count;

            int pos = 0;
            while (pos < count)
            {
                switch (hatchResultShapes[pos].ShapeType)
                {
                    case IxtadorShapeType.HatchResultPolyline:
                        PushPolyLineToBuffer(buffer, hatchResultShapes, currentPos, ref pos);
                        break;
                    case IxtadorShapeType.HatchResultLine:
                        PushConnectingLineToBuffer(buffer, hatchResultShapes, currentPos, ref pos);
                        break;
                    case IxtadorShapeType.HatchDot:
                        PushStripeToBuffer(buffer, hatchResultShapes, currentPos, ref pos);
                        break;
                }
            }
        }
    }

}

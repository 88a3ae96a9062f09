/*
 * Turns a freehand mouse stroke into a cubic Bezier path on the canvas. A left press starts a
 * stroke, each mouse move appends a raw point and checks whether the stroke has come back near its
 * start, and the release opens a smoothness dialog and builds a preview. Each tolerance from the
 * dialog reruns a Ramer-Douglas-Peucker style split of the raw points into breakpoint indices, and
 * CreatePath then fits two control points for every span between neighbouring breakpoints.
 * Accepting the dialog or pressing Enter adds the path inside one undo token and selects it, while
 * Escape, cancel, the dialog closing or Terminate end the action without adding it. The private
 * State decides which input each handler reacts to, and handlers set it to None before closing the
 * dialog so the dialog's own close event does not report completion again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using System.Windows.Forms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Класс описывает инструмент для построения кривой Безье методом перетаскивания.
    /// </summary>
    public class BezierPathFreehandToolInsertingAction : IAction, IDisposable
    {
        /// <summary>
        /// Receiver set by Initialize; every handler uses it for unit conversion, redraws,
        /// selection, the undo stack and dialog creation, so Initialize must run before any mouse
        /// or key event.
        /// </summary>
        private IActionReceiver _actionReceiver;

        /// <summary>
        /// Smoothness dialog created on each release that ends a stroke; its Tolerance is the
        /// deviation threshold for the curve split, and its four subscribed events drive preview,
        /// accept, cancel and close.
        /// </summary>
        private IBezierPathSmoothnessDialog _bezierPathSmoothnessDialog;
        /// <summary>
        /// Raw stroke samples in capture order, in canvas units; MouseDown clears the list and
        /// stores the press point first, and MouseMove appends one point per move.
        /// </summary>
        private List<IxtadorPoint> _points;

        /// <summary>
        /// Sorted indices into the raw points where the stroke is split; SetBezierPath builds it
        /// starting with 0 and ending with the last index, and CreatePath fits one cubic segment
        /// between each neighbouring pair.
        /// </summary>
        private List<int> _outputCoords;
        /// <summary>
        /// Path built from the current tolerance, drawn as a preview while the dialog is open and
        /// added to the canvas by ApplyBezierPath; null when fewer than two points exist.
        /// </summary>
        private IxtadorBezierPath _path;

        /// <summary>
        /// Current phase; a press only starts a stroke from None, moves only add points in
        /// SketchingPoints, and Enter only applies in DialogCanvasState.
        /// </summary>
        private State _currentState = State.None;

        /// <summary>
        /// True when the latest point considered lies within the selection distance of the first
        /// point; Draw then marks the start with a red circle and CreatePath closes the path onto
        /// its first point.
        /// </summary>
        private bool _needConnect = false;

        /// <summary>
        /// Backing delegate of ActionCompleted, kept as a field so the handlers can test it for
        /// null and raise it directly.
        /// </summary>
        private EventHandler<ActionResultEventArgs> _actionCompleted;

        #region Реализация событий

        /// <summary>
        /// Событие завершения действия
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { _actionCompleted += value; }
            remove { _actionCompleted -= value; }
        }
        #endregion

        #region Приватные методы

        /// <summary>
        /// Метод определяет, находятся ли точки достаточно близко друг к другу
        /// </summary>
        private bool GetDistanceIsEnough(IxtadorPoint point1, IxtadorPoint point2)
        {
            var result = false;

            // The selection distance is given in screen pixels, so it is converted to canvas
            // units; the result therefore depends on the current zoom.
            var minDistance = _actionReceiver.DistanceToReal(_actionReceiver.Environment.SelectionPixelDistance);

            // Strict comparison: with a converted threshold of 0.5, points 0.3 apart give true and
            // points exactly 0.5 apart give false.
            if (point1.GetDistanceTo(point2) < minDistance)
                result = true;

            return result;
        }

        /// <summary>
        /// Функция для построения сегментов
        /// </summary>
        /// <param name="points">Наши точки</param>
        /// <param name="firstIndex">Номер первой точки</param>
        /// <param name="lastIndex">Номер последней точки</param>
        /// <param name="diffValue">Отклонение</param>
        /// <returns>Полученная последовательность точек</returns>
        private IxtadorPoint[] WritePointsforSegment(IxtadorPoint[] points, int firstIndex, int lastIndex, float diffValue)
        {
            // Recursive split step: finds the interior point farthest from the line through the
            // span's end points and, if that distance reaches diffValue, records its index in
            // _outputCoords and splits the span there; the returned array holds the kept points in
            // order.
            IxtadorPoint[] outputSegments;
            float difference = 0;
            int iter = 0;

            // Strict greater-than keeps the earliest index on ties; with no interior points the
            // loop does not run and difference stays 0.
            for (int i = firstIndex + 1; i < lastIndex; i++)
            {
                float NewDifference = GetDistance(points[i], points[firstIndex], points[lastIndex]);
                if (NewDifference > difference)
                {
                    iter = i;
                    difference = NewDifference;
                }
            }

            // Example with diffValue 1: for (0,0),(1,2),(2,0) the middle point lies 2 from the
            // line y = 0, so index 1 is recorded and both halves, having no interior points,
            // return just their end points.
            if (difference >= diffValue)
            {
                _outputCoords.Add(iter);
                IxtadorPoint[] segmentX2 = WritePointsforSegment(points, firstIndex, iter, diffValue);
                IxtadorPoint[] segmentY2 = WritePointsforSegment(points, iter, lastIndex, diffValue);
                // The split point ends the left half and starts the right half, so the left half's
                // last element is dropped to store it once; in the example halves of 2 and 2
                // points join into 3.
                outputSegments = new IxtadorPoint[segmentX2.Length - 1 + segmentY2.Length];
                Array.Copy(segmentX2, 0, outputSegments, 0, segmentX2.Length - 1);
                Array.Copy(segmentY2, 0, outputSegments, segmentX2.Length - 1, segmentY2.Length);
            }
            else
            {
                // Below the threshold the whole span collapses to its two end points.
                outputSegments = new IxtadorPoint[] { points[firstIndex], points[lastIndex] };
            }
            return outputSegments;
        }

        /// <summary>
        /// Высчитывает расстояние до прямой
        /// </summary>
        /// <param name="A">Рассматриваемая точка</param>
        /// <param name="B">Точка начала отрезка</param>
        /// <param name="C">Точка конца отрезка</param>
        /// <returns>Расстояние</returns>
        private static float GetDistance(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C)
        {
            float distance = 0;
            float k = 0;
            float b = 0;
            // Distance from A to the infinite line through B and C, not to the segment; vertical
            // and horizontal lines are handled separately so no slope is divided by zero, and when
            // B equals C the first branch returns only the X difference.
            if (C.X - B.X == 0)
            {
                distance = Math.Abs(A.X - C.X);
            }
            else if (C.Y - B.Y == 0)
            {
                distance = Math.Abs(A.Y - C.Y);
            }
            else
            {
                k = (C.Y - B.Y) / (C.X - B.X);
                b = B.Y - k * B.X;
                // Point-to-line formula for y = kx + b: for B = (0,0) and C = (2,2), k is 1 and b
                // is 0, so A = (0,2) gives |0 - 2 + 0| / sqrt(2), about 1.414.
                distance = Math.Abs(k * A.X - A.Y + b) / (float) Math.Sqrt(k * k + 1);
            }
            return distance;
        }

        /// <summary>
        /// Находит точку участка, наиболее удалённую от прямой между опорными точками
        /// </summary>
        private static IxtadorPoint GetValid(IxtadorPoint[] points, int startSegmentIndex, int endSegmentIndex, int maxValueIndex, int maxValueIndexOther)
        {
            float maxNumber = 0f;
            int index = 0;

            // With no interior point in the half, the midpoint of its two ends is returned as a
            // new point; otherwise the scan picks the interior point farthest from the line
            // through the two given indices, and >= lets the last one win on ties.
            if (startSegmentIndex + 1 == endSegmentIndex)
            {
                var x = (points[startSegmentIndex].X + points[endSegmentIndex].X) / 2;
                var y = (points[startSegmentIndex].Y + points[endSegmentIndex].Y) / 2;
                return new IxtadorPoint(x, y);
            }
            else
            {
                for (var i = startSegmentIndex + 1; i < endSegmentIndex; i++)
                {
                    var dist = GetDistance(points[i], points[maxValueIndex], points[maxValueIndexOther]);

                    if (dist >= maxNumber)
                    {
                        index = i;
                        maxNumber = dist;
                    }
                }

                return points[index];
            }
        }

        /// <summary>
        /// Высчитывает расстояние до конечной точки
        /// </summary>
        /// <param name="A">Рассматриваемая точка</param>
        /// <param name="B">Конечная точка</param>
        /// <returns>Расстояние</returns>
        private static float GetDistance(IxtadorPoint A, IxtadorPoint B)
        {
            // Euclidean distance; for (0,0) and (3,4) it gives 5.
            return (float) Math.Sqrt(Math.Pow(A.X - B.X, 2) + Math.Pow(A.Y - B.Y, 2));
        }

        /// <summary>
        /// Высчитывает длину элементов
        /// </summary>
        private static float ElementLength(IxtadorPoint[] points, int startElement, int endElement)
        {
            float temp = 0;
            // Polyline length along the raw points from startElement to endElement, 0 when
            // startElement is not below endElement; for (0,0),(3,4),(3,10) from 0 to 2 it is 5 + 6
            // = 11.
            for (int i = startElement; i < endElement; i++)
            {
                temp += GetDistance(points[i], points[i + 1]);
            }
            return temp;
        }

        /// <summary>
        /// Создает Безье-путь на основе входящих данных
        /// </summary>
        /// <returns>Созданный Безье-путь</returns>
        private IxtadorBezierPath CreatePath(List<IxtadorPoint> points)
        {
            IxtadorBezierPath path = null;

            // The number of breakpoints, so the path gets size - 1 cubic segments; with fewer than
            // two breakpoints no path is created and null is returned.
            var size = _outputCoords.Count;

            var x = 0f;
            var y = 0f;

            var point1X = 0f;
            var point1Y = 0f;
            var point2X = 0f;
            var point2Y = 0f;

            var beginIndex = 0;
            var endIndex = 0;

            var first = IxtadorPoint.Zero;
            var second = IxtadorPoint.Zero;

            IxtadorPoint current;
            IxtadorPoint next;

            // Indexed copy of the raw points; every index in _outputCoords refers to this array.
            var points1 = points.ToArray();

            if (size > 1)
            {
                path = (IxtadorBezierPath) ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            }

            // Each pass appends two control points and the segment's end, so ControlPoints holds 1
            // + 3 × (size - 1) entries with the anchors at every third index, which Draw relies
            // on.
            for (var i = 0; i < size - 1; i++)
            {
                beginIndex = _outputCoords[i];

                current = points1[beginIndex];

                // Only the first segment adds its start point; each later segment starts at the
                // end point the previous pass already added.
                if (i == 0)
                {
                    path.ControlPoints.Add(current);
                    // ConnectionModes gets one Cusp per anchor: this one for the start and one
                    // after each segment's end.
                    path.ConnectionModes.Add( BezierConnectionMode.Cusp);
                }

                endIndex = _outputCoords[i + 1];

                next = points1[endIndex];

                // Adjacent breakpoints: both control points sit at the chord midpoint, which draws
                // a straight segment.
                if (beginIndex + 1 == endIndex)
                {
                    first = new IxtadorPoint((points1[beginIndex].X + points1[endIndex].X)/2, (points1[beginIndex].Y + points1[endIndex].Y)/2);
                    second = new IxtadorPoint((points1[beginIndex].X + points1[endIndex].X)/2, (points1[beginIndex].Y + points1[endIndex].Y)/2);
                }

                else if (beginIndex + 2 == endIndex)
                {
                    // One raw point lies between the breakpoints, and beginIndex + 1 and endIndex
                    // - 1 are the same index, so both control points equal that point.
                    first = new IxtadorPoint(points1[beginIndex + 1].X, points1[beginIndex + 1].Y);
                    second = new IxtadorPoint(points1[(endIndex - 1)].X, points1[(endIndex - 1)].Y);
                }
                else
                {
                    // Three or more steps between breakpoints: candidate control-point pairs are
                    // fitted and scored by their summed distance to the raw points, and the lowest
                    // sum is kept.
                    var outputLength1 = ElementLength(points1, beginIndex, endIndex);

                    // Starting error threshold. A candidate pair replaces the fallback only if its
                    // summed deviation is below 10 units. If none qualify, otherFirst and
                    // otherSecond stay IxtadorPoint.Zero until the later checks.
                    var optimal = 10f;

                    float optimalF;

                    var otherFirst = IxtadorPoint.Zero;
                    var otherSecond = IxtadorPoint.Zero;

                    // Each k pairs the k-th raw point after the start with the k-th before the end
                    // and forces the cubic through both; k runs up to half the span, e.g. 1 and 2
                    // for a span of 5.
                    for (var k = 1; k <= (endIndex - beginIndex) / 2; k++)
                    {
                        var innerPoint = points1[(beginIndex + k)];
                        var current1 = points1[(endIndex - k)];

                        // Chord-length parameters of the two chosen points: the arc length up to
                        // each point divided by the span's arc length, except that a point right
                        // after beginIndex gets 0.5.
                        var ttemp = (float) GetValueForElements(points1, beginIndex, beginIndex + k,
                            beginIndex, endIndex);

                        var ttemp1 = (float) GetValueForElements(points1, beginIndex, endIndex - k,
                            beginIndex, endIndex);

                        // Subtracting the start and end terms of the cubic Bernstein form leaves,
                        // for each chosen point, the part that the two unknown control points must
                        // supply.
                        point1X = innerPoint.X - (float) Math.Pow(1 - ttemp, 3) * points1[beginIndex].X -
                                  (float) Math.Pow(ttemp, 3) * points1[endIndex].X;
                        point1Y = innerPoint.Y - (float) Math.Pow(1 - ttemp, 3) * points1[beginIndex].Y -
                                  (float) Math.Pow(ttemp, 3) * points1[endIndex].Y;
                        point2X = current1.X - (float) Math.Pow(1 - ttemp1, 3) * points1[beginIndex].X -
                                  (float) Math.Pow(ttemp1, 3) * points1[endIndex].X;
                        point2Y = current1.Y - (float) Math.Pow(1 - ttemp1, 3) * points1[beginIndex].Y -
                                  (float) Math.Pow(ttemp1, 3) * points1[endIndex].Y;

                        // These four values are the coefficients of the two unknown control points
                        // at ttemp and at ttemp1, and zn is the determinant of that 2×2 system.
                        var ttempSquare = 3 * (float) Math.Pow(1 - ttemp, 2) * ttemp;
                        var ttemp1Square = 3 * (1 - ttemp) * (float) Math.Pow(ttemp, 2);
                        var ttempcube = 3 * (float) Math.Pow(1 - ttemp1, 2) * ttemp1;
                        var ttemp1cube = 3 * (1 - ttemp1) * (float) Math.Pow(ttemp1, 2);
                        var zn = ttempSquare * ttemp1cube - ttemp1Square * ttempcube;

                        // Entries of the inverse matrix, giving x,y as the first control point and
                        // point1X,point1Y as the second; when zn is zero, as when both parameters
                        // are equal, the results are not finite and the error sum below cannot
                        // pass the < optimal test.
                        var temp = ttemp1cube / zn;
                        var temp11 = -(ttemp1Square) / zn;
                        var temp12 = -(ttempcube) / zn;
                        var temp22 = (ttempSquare) / zn;

                        x = (float) (temp * point1X + temp11 * point2X);
                        y = (float) (temp * point1Y + temp11 * point2Y);
                        point1X = (float) (temp12 * point1X + temp22 * point2X);
                        point1Y = (float) (temp12 * point1Y + temp22 * point2Y);

                        first = new IxtadorPoint(x, y);
                        second = new IxtadorPoint(point1X, point1Y);

                        // Error of this candidate: each interior raw point is compared with the
                        // curve at its own chord-length parameter and the distances are summed.
                        optimalF = 0f;

                        for (var j = beginIndex + 1; j < endIndex; j++)
                        {
                            // t lies strictly between 0 and 1; for evenly spaced points over a
                            // span of 4 steps, j = beginIndex + 1 gives t = 0.25.
                            var t = ElementLength(points1, beginIndex, j)/outputLength1;
                            var u = (float) Math.Pow(1 - t, 3) * points1[beginIndex].X +
                                    3 * (float) Math.Pow(1 - t, 2) * t * x +
                                    3 * (1 - t) * (float) Math.Pow(t, 2) * point1X +
                                    (float) Math.Pow(t, 3) * points1[endIndex].X;
                            var u1 = (float) Math.Pow(1 - t, 3) * points1[beginIndex].Y +
                                     3 * (float) Math.Pow(1 - t, 2) * t * y +
                                     3 * (1 - t) * (float) Math.Pow(t, 2) * point1Y +
                                     (float) Math.Pow(t, 3) * points1[endIndex].Y;

                            var temp10 = new IxtadorPoint(u, u1);

                            optimalF += GetDistance(points1[j], temp10);
                        }

                        // Only a sum below the best so far replaces the kept pair.
                        if (optimalF < optimal)
                        {
                            optimal = optimalF;
                            otherFirst = first;
                            otherSecond = second;
                        }
                    }

                    // Fallback pair: in each half of the span, split at the middle index, the raw
                    // point farthest from the chord; for beginIndex 0 and endIndex 6 the halves
                    // are 0..3 and 3..6.
                    var addLeft = GetValid(points1, beginIndex, (endIndex + beginIndex) / 2, beginIndex, endIndex);
                    var addRight = GetValid(points1, (endIndex + beginIndex) / 2, endIndex, beginIndex, endIndex);

                    // Tangent of the angle at each end between the chord and the line to that
                    // side's fallback point; float division can make it infinite or NaN.
                    var distance1F = GetAngle(addLeft, current, next);
                    var distance2F = GetAngle(addRight, next, current);

                    first = new IxtadorPoint((addLeft.X), (addLeft.Y));
                    second = new IxtadorPoint((addRight.X), (addRight.Y));

                    // The fallback pair is scored the same way and competes with the best fitted
                    // pair.
                    optimalF = 0f;

                    for (var j = beginIndex + 1; j < endIndex; j++)
                    {
                        var t = ElementLength(points1, beginIndex, j)/outputLength1;
                        var u = (float) Math.Pow(1 - t, 3) * points1[beginIndex].X +
                                3 * (float) Math.Pow(1 - t, 2) * t * first.X +
                                3 * (1 - t) * (float) Math.Pow(t, 2) * second.X +
                                (float) Math.Pow(t, 3) * points1[endIndex].X;
                        var u1 = (float) Math.Pow(1 - t, 3) * points1[beginIndex].Y +
                                 3 * (float) Math.Pow(1 - t, 2) * t * first.Y +
                                 3 * (1 - t) * (float) Math.Pow(t, 2) * second.Y +
                                 (float) Math.Pow(t, 3) * points1[endIndex].Y;

                        var temp23 = new IxtadorPoint(u, u1);

                        optimalF += GetDistance(points1[j], temp23);
                    }

                    if (optimalF < optimal)
                    {
                        optimal = optimalF;
                        otherFirst = first;
                        otherSecond = second;
                    }

                    // A near-flat angle at one end (tangent below 0.5, about 26.6 degrees)
                    // together with a steep or undefined one at the other (above 7, about 81.9
                    // degrees) forces the fallback pair regardless of the scores.
                    if (distance1F < 0.5f)
                    {
                        if ((distance2F > 7) || (float.IsNaN(distance2F)))
                        {
                            otherFirst = first;
                            otherSecond = second;
                        }
                    }

                    // Same rule with the two ends swapped.
                    if (distance2F < 0.5f)
                    {
                        if ((distance1F > 7) || (float.IsNaN(distance1F)))
                        {
                            otherFirst = first;
                            otherSecond = second;
                        }
                    }

                    first = otherFirst;
                    second = otherSecond;
                }

                path.ControlPoints.Add(first);
                path.ControlPoints.Add(second);
                path.ControlPoints.Add(next);
                path.ConnectionModes.Add(BezierConnectionMode.Cusp);
            }

            // _needConnect comes from the last mouse move or release; closing replaces the final
            // anchor rather than adding a segment, so the segment count stays the same.
            if (_needConnect)
            {
                if (path.ControlPoints.Count > 0)
                {
                    // Если путь замкнут, то последней точкой этого пути является копия начальной точки данного пути.
                    path.ControlPoints[path.ControlPoints.Count - 1] = path.ControlPoints[0].Clone();
                }
            }

            return path;
        }
        /// <summary>
        /// Slopes of point2→point3 and point2→point1, returning |tan| of the angle between the
        /// lines; slopes 1 and 0 give |1 / 1| = 1, i.e. 45 degrees. A vertical line gives an
        /// infinite slope and coinciding points give NaN.
        /// </summary>
        private static float GetAngle(IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3)
        {
            var point3y1 = (point3.Y - point2.Y) / (point3.X - point2.X);
            var pointt1x = (point1.Y - point2.Y) / (point1.X - point2.X);
            return (float)Math.Abs((point3y1 - pointt1x) / (1 + point3y1 * pointt1x));
        }

        /// <summary>
        /// Arc length from startSegmentIndex to otherSegment divided by the arc length from
        /// beginIndex to endIndex, or 0.5 when otherSegment directly follows startSegmentIndex; for
        /// evenly spaced points, begin 0, end 4 and otherSegment 3 give 3/4 = 0.75.
        /// </summary>
        private static float GetValueForElements(IxtadorPoint[] points, int startSegmentIndex, int otherSegment, int beginIndex, int endIndex)
        {
            float rightHalf;
            float leftHalf;
            float answer = 0;

            if ((startSegmentIndex + 1) == otherSegment)
            {
                answer = 0.5f;
            }
            else
            {
                leftHalf = 0;
                for (int i = beginIndex; i < endIndex; i++)
                {
                    leftHalf += GetDistance(points[i], points[(i + 1)]);
                }

                rightHalf = 0;
                for (int i = startSegmentIndex; i < otherSegment; i++)
                {
                    rightHalf += GetDistance(points[i], points[(i + 1)]);
                }
                answer = rightHalf / leftHalf;
            }
            return answer;
        }

        private void SetBezierPath(List<IxtadorPoint> points, float smoothnessValue)
        {
            // A single point cannot form a segment, so _path is cleared and stays unset. With zero
            // points it stays unset.
            _path = null;
            if (points.Count > 1)
            {
                // Аппроксимирует кривую по указанному массиву точек. (Используем алгоритм Рамера-Дугласа для кривых)
                _outputCoords = new List<int>();
                // Index 0 goes in first and the last index after the split, so the stroke's two
                // ends are always breakpoints; the recursion only adds interior indices.
                _outputCoords.Add(0);

                var ppoints = points.ToList().ToArray();

                // diffValue is the dialog tolerance: a larger value keeps fewer breakpoints and so
                // gives fewer, longer segments.
                var opoints = WritePointsforSegment(ppoints, 0, ppoints.Length - 1, smoothnessValue);

                _outputCoords.Add(ppoints.Length - 1);
                // The recursion records indices depth first, e.g. [0, 5, 2, 8, 9], so sorting to
                // [0, 2, 5, 8, 9] is needed before CreatePath pairs neighbours.
                _outputCoords.Sort();
                _path = CreatePath(points.ToList());
            }
        }

        /// <summary>
        /// Метод строит путь с текущим значением сглаживания и добавляет его на холст.
        /// </summary>
        private void ApplyBezierPath()
        {
            // The tolerance is read again and the path rebuilt, so the result uses the dialog's
            // value at the moment of accepting.
            var smoothnessValue = _bezierPathSmoothnessDialog.Tolerance;

            // With no points nothing is added, but the action still completes below.
            if (_points.Count > 0)
            {
                SetBezierPath(_points, smoothnessValue);

                if (_path != null)
                {
                    // Adding the shape between IssueNewToken and ReturnToken records the insertion
                    // as one undo step labelled InsertFreehandBezierPath.
                    ActionToken token = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, "InsertFreehandBezierPath");
                    _actionReceiver.AddNewShapes(_path);
                    _actionReceiver.UndoRedoStack.ReturnToken(token);
                    // The new path becomes the only selected shape.
                    _actionReceiver.ClearSelectedShapes();
                    _actionReceiver.AddToSelectedShapes(_path);
                }
            }

            // The state is reset before CloseForm, so any close event the dialog raises finds
            // State.None and does not report completion a second time.
            if (_currentState == State.DialogCanvasState)
            {
                _currentState = State.None;
                _bezierPathSmoothnessDialog.CloseForm();
            }

            _currentState = State.None;

            // Completion is reported on every call, also when no path was built.
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs());
            }

            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Raised by the dialog's ValueEntered event, so accepting the value applies the path.
        /// </summary>
        private void dialog_BezierPathSmoothnessDialogClosed(object sender, EventArgs e)
        {
            ApplyBezierPath();
        }

        /// <summary>
        /// Raised by Terminated: ends the action without adding a path; the preview disappears
        /// because the state leaves DialogCanvasState and Draw no longer shows _path.
        /// </summary>
        private void _bezierPathSmoothnessDialog_BezierPathSmoothnessDialogCancelled(object sender, EventArgs e)
        {
            if (_currentState == State.DialogCanvasState)
            {
                _currentState = State.None;
                _bezierPathSmoothnessDialog.CloseForm();
            }

            _currentState = State.None;

            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            // Сообщаем о завершении действия.
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// Raised by PreviewRequested: rebuilds _path from the same raw points with the new
        /// tolerance and redraws the action layer, where Draw shows the preview.
        /// </summary>
        private void _bezierPathSmoothnessDialog_ValueChanged(object sender, EventArgs e)
        {
            // При изменении значения сглаживания перестраиваем путь.
            var smoothnessValue = _bezierPathSmoothnessDialog.Tolerance;

            SetBezierPath(_points, smoothnessValue);

            _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// Acts only while the state is still DialogCanvasState, meaning the dialog closed by
        /// itself; the other handlers set None before CloseForm, so they get no second completion
        /// here.
        /// </summary>
        private void _bezierPathSmoothnessDialog_DialogClosed(object sender, EventArgs e)
        {
            if (_currentState == State.DialogCanvasState)
            {
                _currentState = State.None;
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                // Сообщаем о завершении действия.
                if (_actionCompleted != null)
                {
                    _actionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Subscribed in Initialize to ShowAllActionDialogs: while the smoothness dialog is up it
        /// shows or hides it as the receiver asks; before any dialog exists or in other states it
        /// does nothing.
        /// </summary>
        private void _actionReceiver_ActionDialogClosed(object sender, ActionDialogEventArgs e)
        {
            if (_bezierPathSmoothnessDialog != null)
            {
                if (_currentState == State.DialogCanvasState)
                {
                    if (e.ShowDialog)
                    {
                        _bezierPathSmoothnessDialog.ShowForm();
                    }
                    else
                    {
                        _bezierPathSmoothnessDialog.HideForm();
                    }
                }
            }
        }

        #endregion

        #region IAction Member

        /// <summary>
        /// Метод осуществляет отрисовку графических элементов действия или инструмента.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // One screen pixel converted to canvas units, so the line width stays the same on
            // screen at any zoom.
            graphics.SetLineThickness(_actionReceiver.DistanceToReal(1f));

            if (_currentState == State.SketchingPoints)
            {
                // Устанавливаем цвет.
                graphics.SetDrawingColor(System.Drawing.Color.White.ToArgb());

                // While sketching, the raw stroke is drawn as an open polyline.
                graphics.DrawPolyline(_points.ToArray(), false);

                if (_needConnect && _points.Count > 0)
                {
                    // Отображаем круг на начальной точке, если есть необходимость соединить путь.
                    var min = _actionReceiver.DistanceToReal(_actionReceiver.Environment.SelectionPixelDistance) / 2;

                    graphics.SetDrawingColor(System.Drawing.Color.Red.ToArgb());
                    var firstPoint = _points[0];
                    graphics.DrawCircle(firstPoint.X, firstPoint.Y, min);
                }
            }
            else if (_currentState == State.DialogCanvasState)
            {
                if (_path != null)
                {
                    // Отображаем построенный путь.
                    graphics.SetDrawingColor(System.Drawing.Color.LightBlue.ToArgb());
                    graphics.DrawBezierPath(_path);

                    // Отображаем опорные точки пути.
                    var pointColor = _actionReceiver.Environment.EditableHotspotColor;
                    graphics.SetDrawingColor(pointColor);
                    var count = _path.ControlPoints.Count;
                    // Stepping by 3 visits only the anchors, since each segment adds two control
                    // points before its end point.
                    for (var i = 0; i < count; i = i + 3)
                    {
                        var pathPoint = _path.ControlPoints[i];
                        graphics.DrawDot(pathPoint.X, pathPoint.Y);
                    }
                }

                var freehandColor = _actionReceiver.Environment.InsertingShapeColor;

                graphics.SetDrawingColor(freehandColor);

                // Raw samples are drawn as dots over the preview so the fit can be compared with
                // the stroke.
                foreach (var graphicsPoint in _points)
                {
                    graphics.DrawDotWithoutStyle(graphicsPoint.X, graphicsPoint.Y);
                }
            }
        }

        /// <summary>
        /// Метод обрабатывает событие отрисовки контекстного меню для действия
        /// или инструмента.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The tool adds no menu entries; only the argument is checked.
            if (menus == null)
                throw new ArgumentNullException(nameof(menus));
        }

        /// <summary>
        /// Метод выполняет инициализацию экземпляр класса, реализующего интерфейс IAction
        /// </summary>
        /// <param name="actReceiver">Получатель действий</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Initialize must run before any input handler, since they all use _points and
            // _actionReceiver.
            _points = new List<IxtadorPoint>();

            if (actReceiver == null)
                throw new ArgumentNullException(nameof(actReceiver));

            _actionReceiver = actReceiver;
            // Lets the receiver show or hide the smoothness dialog along with its other action
            // dialogs.
            _actionReceiver.ShowAllActionDialogs += _actionReceiver_ActionDialogClosed;
        }

        /// <summary>
        /// Метод обрабатывает события "клавиша нажата".
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new ArgumentNullException(nameof(keyEventArgs));
            // Escape acts in every state, even None, and always clears the selection and reports
            // completion.
            var escape = keyEventArgs.KeyCode == Keys.Escape;
            if (escape)
            {
                // Снимаем выделение, пользователь прервал действие.
                _actionReceiver.ClearSelectedShapes();

                if (_currentState != State.None)
                {
                    // Если действие не закончено, очищаем состояние действия. 
                    _currentState = State.None;

                    // Закрываем диалог, если он был открыт.
                    if (_bezierPathSmoothnessDialog != null)
                    {
                        _bezierPathSmoothnessDialog.CloseForm();
                    }
                }

                // Отправляем получателю действий, сообщение, что действие завершено пользователем.
                _actionCompleted(this, new ActionResultEventArgs());
                _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }

            var enter = (keyEventArgs.KeyCode == Keys.Enter);

            // Enter accepts the current tolerance only while the dialog is open; after Escape the
            // state is None, so one key never does both.
            if (enter == true && _currentState == State.DialogCanvasState)
            {
                ApplyBezierPath();
            }
        }

        /// <summary>
        /// Метод обрабатывает события "клавиша отпущена".
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {

        }


        /// <summary>
        /// Метод обрабатывает события "мышь нажата".
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException(nameof(mouseEventArgs));

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // A press starts a new stroke only from None; while the dialog is open a left
                // press is consumed and changes nothing.
                if (_currentState == State.None)
                {
                    _currentState = State.SketchingPoints;
                    _points.Clear();
                    // Добавили первую точку.
                    var startPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                    _points.Add(startPoint);
                }

                // Handled is set for every left press, whatever the state.
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Метод обрабатывает события "курсор перемещен".
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException(nameof(mouseEventArgs));

            // Moves outside a stroke are ignored; during one every move adds a point, with no
            // minimum spacing.
            if (_currentState == State.SketchingPoints)
            {
                var curPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                _points.Add(curPoint);
                // _needConnect follows the latest point, so moving away from the start again
                // clears it.
                _needConnect = GetDistanceIsEnough(curPoint, _points[0]);
                _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// Метод обрабатывает события "мышь отпущена".
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException(nameof(mouseEventArgs));
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (_currentState == State.SketchingPoints)
                {
                    // Always true after a MouseDown, which stores the press point.
                    if (_points.Count > 0)
                    {
                        mouseEventArgs.Handled = true;
                        // Если есть точки, то отображаем диалог.
                        _currentState = State.DialogCanvasState;

                        // Отображаем диалог сглаживания для вершин Безье.
                        var dialog = _actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.BezierPathFreehandSmoothness);
                        // A new dialog is created and subscribed at the release of each stroke.
                        _bezierPathSmoothnessDialog = (IBezierPathSmoothnessDialog)dialog;
                        _bezierPathSmoothnessDialog.Initialize(_actionReceiver);
                        _bezierPathSmoothnessDialog.DialogClosed += _bezierPathSmoothnessDialog_DialogClosed;
                        _bezierPathSmoothnessDialog.PreviewRequested += _bezierPathSmoothnessDialog_ValueChanged;
                        _bezierPathSmoothnessDialog.Terminated += _bezierPathSmoothnessDialog_BezierPathSmoothnessDialogCancelled;
                        _bezierPathSmoothnessDialog.ValueEntered += dialog_BezierPathSmoothnessDialogClosed;

                        // The form is shown before Tolerance is read and the first preview is
                        // built.
                        _bezierPathSmoothnessDialog.ShowForm();

                        var value = _bezierPathSmoothnessDialog.Tolerance;

                        // The release point decides closing, although it is not added to _points.
                        _needConnect = GetDistanceIsEnough(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y), _points[0]);

                        SetBezierPath(_points, value);
                    }
                }
                // The action layer is redrawn on every left release, also when no stroke was in
                // progress.
                _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// Метод обрабатывает события "колесо мыши".
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            // Only requests a redraw of the action layer; the stroke and path are unchanged.
            _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Метод вызывается для получения результирующей фигуры.
        /// </summary>
        public void Terminate()
        {
            // Если действие в процессе, то закрываем его.
            if (_currentState != State.None)
            {
                // Ends a stroke or open dialog without adding a path; completion is then reported
                // whatever the state was.
                _currentState = State.None;
                if (_bezierPathSmoothnessDialog != null)
                {
                    _bezierPathSmoothnessDialog.CloseForm();
                }
            }

            // Вызвали событие, говорим владельцу, что мы закончили действие.
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs());
            }

            _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Метод необходим для освобождения ресурсов объекта.
        /// </summary>
        public void Dispose()
        {
            // Disposes the dialog form and tells the garbage collector that no finalizer run is
            // needed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set after the first Dispose so later calls do nothing.
        /// </summary>
        private Boolean _disposed = false;

        /// <summary>
        /// Метод позволяет освободить ресурсы управляемого и неуправляемого кода, 
        /// используемые объектом.
        /// </summary>
        /// <param name="disposing">
        /// Истина, если ресурсы освобождаются пользователем, то есть данный метод вызван 
        /// методом Dispose. В этом случае освобождаются как управляемые и неуправляемые объекты;
        /// Ложь, если ресурсы освобождаются сборщиком мусора. В этом случае осбвобождаются только
        /// неуправляемый код.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // The smoothness dialog is disposed as a Windows Forms Form; when no stroke
                    // has been released yet there is nothing to release.
                    if (_bezierPathSmoothnessDialog != null)
                    {
                        ((Form)_bezierPathSmoothnessDialog).Dispose();
                    }
                }

                _disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// None is idle, SketchingPoints lasts from the left press to its release, and
        /// DialogCanvasState lasts while the smoothness dialog is open.
        /// </summary>
        private enum State
        {
            None = 0,
            DialogCanvasState = 1,
            SketchingPoints = 2
        }
    }
}

/*
 * Splits the shapes selected on the canvas into a chosen number of equal-length parts, first
 * previewing the division points and then either cutting the shapes into pieces or adding dots at
 * those points. Initialize takes a copy of the selection, opens the divide dialog and wires its
 * events to the handlers here. The preview handlers fill m_divideShapePointList, which Draw
 * paints, and the accept handler builds new shapes and hands them to the receiver inside one undo
 * token. Lines and polylines are divided by interpolating length fractions, and elliptical arcs
 * through EllipseUtil's arc-length helpers. m_actionState records whether the dialog is still open
 * for this action, and the closing handlers check it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
#pragma warning disable CS1591
#pragma warning disable CS1573

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Canvas action driven through IAction; Initialize must run first, because every handler and
    /// Draw use m_actReceiver, and most use the dialog and lists that Initialize sets up.
    /// </summary>
    public class DivideAction : IAction, IDisposable
    {
        public DivideAction()
        {
        }

        /// <summary>
        /// 预览切割路径动作
        /// </summary>
        /// <param name="sender">事件发生者</param>
        /// <param name="e">事件参数</param>
        private void DivideDialog_ClickPreviewDivideBtn(object sender, EventArgs e)
        {
            // 获取数量和是否保留原图
            m_divideSegmentCount = m_divideDialog.NumberOfSubparts;
            // Both values are read again on every event, so the preview always reflects the
            // dialog's current settings.
            m_doIsNeedKeepOldShape = m_divideDialog.BreakOriginalShapes;

            // The list is cleared before recomputing so points from an earlier count do not pile
            // up in the preview.
            m_divideShapePointList.Clear();

            // 求切分点
            DoDividePath(m_divideSegmentCount, m_divideShapes, m_divideShapePointList);

            // Redraws only the action layers, where Draw paints the preview dots, and leaves the
            // shapes themselves untouched.
            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// 首次分割路径
        /// </summary>
        /// <param name="sender">事件发生者</param>
        /// <param name="e">事件参数</param>
        private void DivideDialog_ClickDivideBtn(object sender, EventArgs e)
        {
            // 获取数量和是否保留原图
            m_divideSegmentCount = m_divideDialog.NumberOfSubparts;
            // Bound to the dialog's RadioButtonListChanged event, and recomputes the preview
            // exactly like the ValueEntered handler above.
            m_doIsNeedKeepOldShape = m_divideDialog.BreakOriginalShapes;

            m_divideShapePointList.Clear();

            // 求切分点
            bool isSuccessful = DoDividePath(m_divideSegmentCount, m_divideShapes, m_divideShapePointList);

            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// 重新分割路径
        /// </summary>
        /// <param name="sender">事件发生者</param>
        /// <param name="e">事件参数</param>
        private void DivideDialog_ClickRedivideBtn(object sender, EventArgs e)
        {
            // Bound to DivideAccepted, this is the only handler that changes the drawing; it
            // commits the division using the dialog's current values.
            m_divideSegmentCount = m_divideDialog.NumberOfSubparts;
            m_doIsNeedKeepOldShape = m_divideDialog.BreakOriginalShapes;

            // The state is reset before CloseDialog, so if closing raises DialogClosed, the
            // begin-select handler finds INITIAL and raises no second ActionCompleted.
            if (m_actionState == STATUS.REFERENCE_SPECIFIED)
            {
                m_actionState = STATUS.INITIAL;
                m_divideDialog.CloseDialog();
            }

            m_actionState = STATUS.INITIAL;

            // 构造新的图形
            if (m_doIsNeedKeepOldShape)
            {
                List<IxtadorShape> newShapeList = new List<IxtadorShape>();
                // Pieces are added and originals deleted only when DoDividePathSplit returns true,
                // which needs a count above 1; with a count of 1 or less nothing changes.
                if (DoDividePathSplit(m_divideSegmentCount, m_divideShapes, newShapeList))
                {
                    // Adding the pieces and deleting the originals both happen between issuing and
                    // returning the same token.
                    ActionToken token = m_actReceiver.UndoRedoStack.IssueNewToken(m_actReceiver.CanvasId, global::A.VH.A(51832));

                    m_actReceiver.AddNewShapes(newShapeList);
                    // Every selected shape is deleted, including ones of unsupported types, which
                    // is why DoDividePathSplit puts unchanged copies of those into newShapeList.
                    m_actReceiver.DeleteShapes(m_divideShapes);

                    m_actReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
            else
            {
                List<IxtadorShape> newShapeList = new List<IxtadorShape>();
                // In this branch the originals stay, and only Dot shapes at the division points
                // are added; a count of 1 or less yields an empty list, so only an empty add is
                // recorded.
                DoDividePathDots(m_divideSegmentCount, m_divideShapes, newShapeList);
                ActionToken token = m_actReceiver.UndoRedoStack.IssueNewToken(m_actReceiver.CanvasId, global::A.VH.A(51832));
                m_actReceiver.AddNewShapes(newShapeList);
                m_actReceiver.UndoRedoStack.ReturnToken(token);
            }

            // Redraws the shape layers because shapes were added or removed.
            m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            // 通知context对话框开启
            if (m_eventActionCompleted != null)
            {
                m_eventActionCompleted(this, new ActionResultEventArgs(true, true));
            }
        }

        /// <summary>
        /// 退出分割路径动作
        /// </summary>
        /// <param name="sender">事件发生者</param>
        /// <param name="e">事件参数</param>
        private void DivideDialog_ClickCloseBtn(object sender, EventArgs e)
        {
            // Bound to the dialog's Terminated event; it closes the dialog only if it is still
            // open for this action, then always finishes the action.
            if (m_actionState == STATUS.REFERENCE_SPECIFIED)
            {
                m_actionState = STATUS.INITIAL;
                m_divideDialog.CloseDialog();
            }

            m_actionState = STATUS.INITIAL;

            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);

            if (m_eventActionCompleted != null)
            {
                m_eventActionCompleted(this, new ActionResultEventArgs(true, true));
            }
        }

        private void DivideDialog_ClickBeginSelectBtn(object sender, EventArgs e)
        {
            // Bound to the dialog's DialogClosed event; it acts only while the state is still
            // REFERENCE_SPECIFIED, so closes already handled elsewhere are ignored.
            if (m_actionState == STATUS.REFERENCE_SPECIFIED)
            {
                m_actionState = STATUS.INITIAL;
                m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                if (m_eventActionCompleted != null)
                {
                    // The single-argument ActionResultEventArgs is used here, unlike the other
                    // exit paths, which pass a second argument.
                    m_eventActionCompleted(this, new ActionResultEventArgs(true));
                }
            }
        }

        /// <summary>
        /// Fills dividedPoints with preview points for each supported shape and returns true only
        /// when dividedCount &gt; 1. Other shape types add nothing, and each shape is cloned first
        /// so the divide helpers never touch the selected shapes.
        /// </summary>
        private bool DoDividePath(int dividedCount, IList<IxtadorShape> divideShapes, List<IxtadorPoint> dividedPoints)
        {
            bool isSuccess = false;

            if (dividedCount > 1)
            {
                isSuccess = true;
                for (int i = 0; i < divideShapes.Count; i++)
                {
                    IxtadorShape shape = divideShapes[i].Clone();

                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            DividePath((IxtadorLine)shape, dividedCount, dividedPoints);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            DividePath((IxtadorEllipticalArc)shape, dividedCount, dividedPoints);
                            break;
                        case IxtadorShapeType.Polyline:
                            DividePath((IxtadorPolyline)shape, dividedCount, dividedPoints);
                            break;
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Adds dividedCount + 1 points to dividedPoints, both ends included. The ends are copied
        /// from the line itself rather than interpolated, so they match the endpoints exactly.
        /// </summary>
        private static void DividePath(IxtadorLine shape, int dividedCount, List<IxtadorPoint> dividedPoints)
        {
            // 求长度分之几
            List<float> dividedPointsTemp = new List<float>();
            DoDividePath(shape, dividedCount, dividedPointsTemp);

            // 求点
            IxtadorPoint tempPoint = new IxtadorPoint();
            for (int i = 0; i < dividedPointsTemp.Count; i++)
            {
                if (i == 0)
                {
                    // tempPoint is refilled on each pass, so every point is cloned before it is
                    // added; without that all entries would share one object.
                    tempPoint.Set(shape.StartPoint);
                }
                else if (i == dividedPointsTemp.Count - 1)
                {
                    tempPoint.Set(shape.EndPoint);
                }
                else
                {
                    // DoPointMerge returns a new point, replacing tempPoint; for example rate 0.25
                    // on (0,0)-(8,0) gives (2,0).
                    tempPoint = DoPointMerge(dividedPointsTemp[i], shape.StartPoint, shape.EndPoint);
                }
                dividedPoints.Add(tempPoint.Clone());
            }
        }

        private static void DividePath(IxtadorEllipticalArc shape, int dividedCount, List<IxtadorPoint> dividedPoints)
        {
            // Arc length per part, not an angle despite the name. FindAngleForArcLength turns each multiple
            // of it back into a parametric angle, so the points are equal in length, not in angle.
            float divideAngle = EllipseUtil.FindLengthOfEllipticalArc(shape.StartAngle, shape.SweepAngle + shape.StartAngle, shape.MajorLength, shape.RatioMinorMajor * shape.MajorLength) / dividedCount;
            // cosf and sinFai hold the cosine and sine of the axis rotation and are reused for
            // every point.
            float rotateAngle = shape.AxisAngle;
            double cosf = Math.Cos(rotateAngle);
            double sinFai = Math.Sin(rotateAngle);
            double tempi;
            double sinf;
            IxtadorPoint tempPoint = new IxtadorPoint();
            float a = shape.CenterPoint.X;
            float b = shape.CenterPoint.Y;
            // Every generated point takes the centre's Z, so all points lie in the arc's plane.
            float n = shape.CenterPoint.Z;
            float s = shape.MajorLength;
            float m = shape.RatioMinorMajor * s;
            // Only open arcs get an explicit start point. Other manipulator types emit just
            // the dividedCount points from the loop below.
            if (shape.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc) || shape.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc))
            {
                float k = shape.StartAngle;
                tempi = Math.Cos(k);
                sinf = Math.Sin(k);
                // Parametric ellipse point (s·cos t, m·sin t), rotated by AxisAngle and shifted
                // to the centre. Here s is the major radius and m = RatioMinorMajor·s is the minor
                // radius.
                tempPoint.X = (float)(a + s * tempi * cosf - m * sinf * sinFai);
                tempPoint.Y = (float)(b + s * tempi * sinFai + m * sinf * cosf);
                tempPoint.Z = n;

                dividedPoints.Add(tempPoint.Clone());
            }
            // Step i asks for arc length i·L/n from the start angle, so for n = 3 the angles sit
            // at lengths L/3, 2L/3 and L, and the last one is the arc's end.
            for (int i = 1; i <= dividedCount; i++)
            {
                float angle = EllipseUtil.FindAngleForArcLength(divideAngle * i, shape.StartAngle, shape.SweepAngle, shape.MajorLength, shape.RatioMinorMajor * shape.MajorLength);
                tempi = Math.Cos(angle);
                sinf = Math.Sin(angle);
                tempPoint.X = (float)(a + s * tempi * cosf - m * sinf * sinFai);
                tempPoint.Y = (float)(b + s * tempi * sinFai + m * sinf * cosf);
                tempPoint.Z = n;

                dividedPoints.Add(tempPoint.Clone());
            }
        }

        /// <summary>
        /// Turns the index and fraction entries from the polyline overload below into points. An
        /// open polyline gives dividedCount + 1 points, first and last vertex included. A closed
        /// one drops the final entry, which would repeat vertex 0.
        /// </summary>
        private void DividePath(IxtadorPolyline shape, int dividedCount, List<IxtadorPoint> dividedPoints)
        {
            List<IxtadorPoint> vertexsList = shape.Vertices;
            List<DividedPointInfo> dividedPointsInfo = new List<DividedPointInfo>();
            int itemp = 0;
            IxtadorPoint dividedPoint = new IxtadorPoint();

            // A polyline with fewer than two vertices has no segment to measure and adds no
            // points.
            if (1 < vertexsList.Count)
            {
                DividePath(shape, dividedCount, dividedPointsInfo);

                int dividedPointsCount = shape.Closed ? dividedPointsInfo.Count - 1 : dividedPointsInfo.Count;

                for (int i = 0; i < dividedPointsCount; i++)
                {
                    if (i == 0)
                    {
                        // The first and last points are copied from the vertices rather than
                        // interpolated; on a closed polyline the last branch is never reached,
                        // because the loop stops one entry early.
                        dividedPoint.Set(vertexsList[0]);
                    }
                    else if (i == dividedPointsInfo.Count - 1)
                    {
                        dividedPoint.Set(vertexsList[vertexsList.Count - 1]);
                    }
                    else
                    {
                        itemp = dividedPointsInfo[i].Index;
                        // Index picks the segment and Percent the fraction along it; the modulo
                        // lets the closing segment of a closed polyline run from the last vertex
                        // back to vertex 0.
                        dividedPoint = DoPointMerge(dividedPointsInfo[i].Percent, vertexsList[itemp], vertexsList[(itemp + 1) % vertexsList.Count]);

                    }

                    dividedPoints.Add(dividedPoint.Clone());
                }
            }
        }

        /// <summary>
        /// Wraps each preview point in a new Dot shape from ShapeFactory, copying X, Y and Z, for
        /// the mode that leaves the originals in place.
        /// </summary>
        private void DoDividePathDots(int dividedCount, IList<IxtadorShape> divideShapes, List<IxtadorShape> resultList)
        {
            List<IxtadorPoint> dividedPoints = new List<IxtadorPoint>();
            DoDividePath(dividedCount, divideShapes, dividedPoints);

            for (int i = 0; i < dividedPoints.Count; i++)
            {
                IxtadorDot dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                dot.X = dividedPoints[i].X;
                dot.Y = dividedPoints[i].Y;
                dot.Z = dividedPoints[i].Z;
                resultList.Add(dot);
            }
        }

        /// <summary>
        /// Lists the division positions along a polyline as (segment index, fraction) entries,
        /// starting with (0, 0) and ending with (last segment, 1). The loop stops after
        /// m_divideSegmentCount - 1 interior entries, so that field must already hold the dialog's
        /// count. Trace for the open path (0,0),(10,0),(10,10) with 4 parts: total 20, step 5,
        /// entries (0,0),(0,0.5),(0,1),(1,0.5),(1,1).
        /// </summary>
        private void DividePath(IxtadorPolyline shape, int dividedCount, List<DividedPointInfo> dividedPointTemp)
        {
            List<IxtadorPoint> vertexs = shape.Vertices;
            float totalLength = 0f;

            // 求总长度
            int vertexsCount = shape.Closed ? vertexs.Count : vertexs.Count - 1;
            for (int i = 0; i < vertexsCount; i++)
            {
                totalLength += IxtadorMath.PointDistance(vertexs[i], vertexs[(i + 1) % vertexs.Count]);
            }
            // 求等分长度
            float dividedLength = totalLength / dividedCount;

            float sumlength = 0f;
            float templength = 0f;
            int inum = 1;

            DividedPointInfo point = new DividedPointInfo();
            point.Percent = 0;
            point.Index = 0;
            dividedPointTemp.Add(point);

            // i advances only when no further division point falls in the current segment, so one
            // long segment can receive several entries in a row.
            for (int i = 0; i < vertexsCount;)
            {
                if (inum >= m_divideSegmentCount)
                {
                    break;
                }
                templength = IxtadorMath.PointDistance(vertexs[i], vertexs[(i + 1) % vertexs.Count]);
                if (sumlength + templength >= dividedLength * inum)
                {
                    float orginalX = dividedLength * inum - sumlength;
                    DividedPointInfo tempPoint;
                    tempPoint = new DividedPointInfo();
                    // The fraction is the remaining distance into this segment over its length; in
                    // the trace above, 5 / 10 gives 0.5 on segment 0.
                    tempPoint.Percent = orginalX / templength;
                    tempPoint.Index = i;
                    dividedPointTemp.Add(tempPoint);

                    inum++;

                    // Checks the next target against the same segment before moving on; a point
                    // exactly at a vertex stays on the earlier segment with Percent 1.
                    if (!(sumlength + templength >= dividedLength * inum))
                    {
                        sumlength += templength;
                        ++i;
                    }
                }
                else
                {
                    sumlength += templength;
                    ++i;
                }
            }

            DividedPointInfo point1 = new DividedPointInfo();
            point1.Percent = 1;
            // The closing entry names the last segment, which for a closed polyline is the one
            // back to vertex 0.
            point1.Index = shape.Closed ? vertexs.Count - 1 : vertexs.Count - 2;
            dividedPointTemp.Add(point1);
        }

        /// <summary>
        /// Adds the fractions 0, 1/n, …, (n-1)/n, 1 to resultList, so n = 4 gives 0, 0.25, 0.5,
        /// 0.75, 1. For a zero-length line the inner fractions come out as 0/0, which is NaN in
        /// float arithmetic.
        /// </summary>
        private static void DoDividePath(IxtadorLine shape, int dividedCount, List<float> resultList)
        {
            float totalLength = IxtadorMath.PointDistance(shape.StartPoint, shape.EndPoint);
            float dividedLength = totalLength / dividedCount;

            resultList.Add(0);
            for (int i = 1; i < dividedCount; i++)
            {
                float rateTemp = (dividedLength * i) / totalLength;
                resultList.Add(rateTemp);
            }
            resultList.Add(1);
        }

        /// <summary>
        /// Linear interpolation on all three axes: rate 0 gives start, rate 1 gives end, and values
        /// in between fall on the segment.
        /// </summary>
        private static IxtadorPoint DoPointMerge(float rate, IxtadorPoint start, IxtadorPoint end)
        {

            IxtadorPoint resultPoint = new IxtadorPoint();

            resultPoint.X = (float)(rate * (end.X - start.X) + start.X);
            resultPoint.Y = (float)(rate * (end.Y - start.Y) + start.Y);
            resultPoint.Z = (float)(rate * (end.Z - start.Z) + start.Z);

            return resultPoint;
        }

        /// <summary>
        /// Builds the replacement shapes for the break-originals mode and returns true only when
        /// dividedCount &gt; 1. Lines, arcs and polylines become dividedCount pieces each, and
        /// other types are copied unchanged so they survive the later deletion of the whole
        /// selection.
        /// </summary>
        private bool DoDividePathSplit(int dividedCount, IList<IxtadorShape> divideShapes, List<IxtadorShape> resultList)
        {
            bool isSuccess = false;
            bool isHandled = false;
            if (dividedCount > 1)
            {
                isSuccess = true;
                for (int i = 0; i < divideShapes.Count; i++)
                {
                    IxtadorShape shape = divideShapes[i].Clone();

                    isHandled = false;
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            DividePathSplit((IxtadorLine)shape, dividedCount, resultList);
                            isHandled = true;
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            DividePathSplit((IxtadorEllipticalArc)shape, dividedCount, resultList);
                            isHandled = true;
                            break;
                        case IxtadorShapeType.Polyline:
                            DividePathSplit((IxtadorPolyline)shape, dividedCount, resultList);
                            isHandled = true;
                            break;
                    }

                    if (!isHandled)
                    {
                        resultList.Add(shape.Clone());
                    }
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Makes dividedCount line clones whose ends chain together: each piece starts where the
        /// previous one ended, and the first and last pieces use the original endpoints exactly.
        /// </summary>
        private static void DividePathSplit(IxtadorLine shape, int dividedCount, List<IxtadorShape> resultList)
        {
            // 求长度分之几
            List<float> dividedProportionList = new List<float>();
            DoDividePath(shape, dividedCount, dividedProportionList);

            // 求点
            IxtadorPoint tempPoint1 = new IxtadorPoint();
            IxtadorPoint tempPoint2 = new IxtadorPoint();
            for (int i = 1; i < dividedProportionList.Count; i++)
            {
                IxtadorLine tempLine = (IxtadorLine)shape.Clone();

                if (i == 1)
                {
                    tempPoint1.Set(shape.StartPoint);
                }
                tempLine.StartPoint.Set(tempPoint1);

                if (i == dividedProportionList.Count - 1)
                {
                    tempPoint2.Set(shape.EndPoint);
                }
                else
                {
                    tempPoint2 = DoPointMerge(dividedProportionList[i], shape.StartPoint, shape.EndPoint);
                }

                tempLine.EndPoint.Set(tempPoint2);
                resultList.Add(tempLine);


                // Carries this piece's end over as the next piece's start, so the pieces share
                // exact endpoints with no gaps.
                tempPoint1.Set(tempPoint2);
            }
        }

        /// <summary>
        /// Clones the arc dividedCount times, and each clone keeps centre, axes and rotation but
        /// gets its own start and sweep. Piece i spans from the angle at length (i-1)·L/n to the
        /// angle at length i·L/n, measured from StartAngle.
        /// </summary>
        private static void DividePathSplit(IxtadorEllipticalArc shape, int dividedCount, List<IxtadorShape> resultList)
        {
            float divideAngle = EllipseUtil.FindLengthOfEllipticalArc(shape.StartAngle, shape.SweepAngle + shape.StartAngle, shape.MajorLength, shape.RatioMinorMajor * shape.MajorLength) / dividedCount;
            float tempStartAngle = shape.StartAngle;
            float tempEndEngle = 0;
            for (int i = 1; i <= dividedCount; i++)
            {
                tempEndEngle = EllipseUtil.FindAngleForArcLength(divideAngle * i, shape.StartAngle, shape.SweepAngle, shape.MajorLength, shape.RatioMinorMajor * shape.MajorLength);
                IxtadorEllipticalArc tempEllipseArc = (IxtadorEllipticalArc)shape.Clone();
                // Circle and ellipse manipulators are switched to their open-arc counterparts on the pieces.
                if (shape.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle))
                {
                    tempEllipseArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                }
                else if (shape.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse))
                {
                    tempEllipseArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }

                tempEllipseArc.StartAngle = tempStartAngle;
                tempEllipseArc.SweepAngle = tempEndEngle - tempStartAngle;
                resultList.Add(tempEllipseArc);
                // The next piece starts at this piece's end angle, so the sweeps add up to the
                // full arc.
                tempStartAngle = tempEndEngle;
            }
        }

        /// <summary>
        /// Cuts a polyline into open polylines between consecutive division entries. Each piece
        /// gets its interpolated start point, the original vertices it passes, and its interpolated
        /// end point. With the trace shown for the length overload, the pieces are (0,0)-(5,0),
        /// (5,0)-(10,0), (10,0)-(10,5) and (10,5)-(10,10).
        /// </summary>
        private void DividePathSplit(IxtadorPolyline shape, int dividedCount, List<IxtadorShape> resultList)
        {
            float dividedError = 0.000001f;
            List<IxtadorPoint> vertexsList = shape.Vertices;
            List<DividedPointInfo> dividedPointsInfo = new List<DividedPointInfo>();
            int startIndex = 0;
            int endIndex = 0;

            if (1 < vertexsList.Count)
            {
                DividePath(shape, dividedCount, dividedPointsInfo);

                // Sort orders entries by segment index and then by fraction, using
                // DividedPointInfo.CompareTo.
                dividedPointsInfo.Sort();

                IxtadorPoint dividedPoint;
                for (int i = 1; i < dividedPointsInfo.Count; i++)
                {
                    List<IxtadorPoint> points = new List<IxtadorPoint>();

                    startIndex = dividedPointsInfo[i - 1].Index;
                    endIndex = dividedPointsInfo[i].Index;

                    // A start at fraction 1 is the vertex after its segment, which the vertex loop
                    // below adds anyway, so it is skipped to avoid a duplicate point.
                    if (IxtadorMath.EqualsFloat(dividedPointsInfo[i - 1].Percent, 1.0F, dividedError) == false)
                    {
                        dividedPoint = DoPointMerge(dividedPointsInfo[i - 1].Percent, vertexsList[startIndex], vertexsList[(startIndex + 1) % vertexsList.Count]);
                        points.Add(dividedPoint);
                    }

                    // Adds the original vertices from the one after the start segment up to the
                    // end segment's first vertex.
                    for (int dividedIdx = startIndex + 1; dividedIdx <= endIndex; dividedIdx++)
                    {
                        points.Add(vertexsList[dividedIdx].Clone());
                    }

                    // An end at fraction 0 is the vertex already added by the loop, so only a
                    // nonzero fraction adds an interpolated point.
                    if (IxtadorMath.EqualsFloat(dividedPointsInfo[i].Percent, 0f, dividedError) == false)
                    {
                        dividedPoint = DoPointMerge(dividedPointsInfo[i].Percent, vertexsList[endIndex], vertexsList[(endIndex + 1) % vertexsList.Count]);
                        points.Add(dividedPoint);
                    }

                    IxtadorPolyline tempPolyLine = (IxtadorPolyline)shape.Clone();
                    // Each piece is reset to an open polyline with the Polyline manipulator, even
                    // when the source was closed.
                    tempPolyLine.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    tempPolyLine.Closed = false;
                    tempPolyLine.Vertices = points;

                    resultList.Add(tempPolyLine);
                }
            }
        }


        /// <summary>
        /// One division position: the segment Index (a segment runs from Vertices[Index] to the
        /// following vertex) and the fraction Percent along it.
        /// </summary>
        private struct DividedPointInfo : IComparable<DividedPointInfo>
        {
            public int Index;
            public float Percent;

            /// <summary>
            /// Orders by Index first and then by Percent, so sorting puts the entries in path
            /// order.
            /// </summary>
            public int CompareTo(DividedPointInfo other)
            {
                int result = 0;
                if (other.Index == Index)
                {
                    if (Percent == other.Percent)
                    {
                        result = 0;
                    }
                    else if (Percent < other.Percent)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else
                {
                    if (Index < other.Index)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }

                return result;
            }

            public override string ToString()
            {
                return Index.ToString() + ", Percent=" + Percent.ToString();
            }

        }

        /// <summary>
        /// Subscribed in Initialize to the receiver's ShowAllActionDialogs event, not to the dialog
        /// itself; it does nothing until the dialog has been created.
        /// </summary>
        private void DivideDialog_DialogClosed(object sender, ActionDialogEventArgs e)
        {
            if (m_divideDialog != null)
            {
                // The dialog is closed only while the action is still in its first state. A
                // show request keeps it open.
                if (m_actionState == STATUS.REFERENCE_SPECIFIED)
                {
                    if (e.ShowDialog == true)
                    {
                        return;
                    }

                    m_divideDialog.CloseDialog();
                }
            }
        }
	    #region 公共方法
        

	    #region IAction接口成员
	    /// <summary>
	    /// Explicit accessors keep the delegate in m_eventActionCompleted, which the handlers check
	    /// for null before raising it.
	    /// </summary>
	    public event EventHandler<ActionResultEventArgs> ActionCompleted
	    {
	        add
	        {
	            m_eventActionCompleted = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(m_eventActionCompleted, value);
	        }
	        remove
	        {
	            m_eventActionCompleted = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(m_eventActionCompleted, value);
	        }
	    }

	    /// <summary>
	    /// Paints the preview dots in the editing colour and draws the selected shapes again.
	    /// Before Initialize the point list is null and nothing is drawn.
	    /// </summary>
	    public void Draw(IShapeDraw graphics)
	    {
	        if (m_divideShapePointList != null)
	        {
	            graphics.SetDrawingColor(m_actReceiver.Environment.EditingShapeColor);
	            for (int i = 0; i < m_divideShapePointList.Count; i++)
	            {
	                graphics.DrawDot(m_divideShapePointList[i].X, m_divideShapePointList[i].Y);
	            }
	            graphics.DrawShapes(m_divideShapes);
	        }
	    }

	    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
	    {
	    }

	    /// <summary>
	    /// Throws for a null receiver. With no selection it finishes at once, raising
	    /// ActionCompleted, and never creates the dialog. Otherwise it opens the dialog and shows a
	    /// first preview from the dialog's initial values.
	    /// </summary>
	    public void Initialize(IActionReceiver actReceiver)
	    {
	        if (actReceiver == null)
	        {
	            throw new ArgumentNullException(global::A.VH.A(14074));
	        }
	        m_actReceiver = actReceiver;
	        // Hooked up before the selection check, so the handler is registered even when the
	        // action ends at once.
	        m_actReceiver.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(this.DivideDialog_DialogClosed);
	        PagedList<IxtadorShape> selectShapes = new PagedList<IxtadorShape>();
	        m_divideShapePointList = new List<IxtadorPoint>();

	        // The selection is copied into a new list, so later changes to the receiver's
	        // selection do not change which shapes are divided.
	        selectShapes.AddRange(m_actReceiver.SelectedShapes);

	        m_divideShapes = selectShapes;
	        if (m_divideShapes.Count > 0)
	        {
	            // Breaking the original shapes is offered only when none of them is locked.
	            bool isCursorSet = CanvasUtil.IsLockedShapeInShapeList(m_divideShapes, actReceiver);
	            // The state is set before the dialog is shown, so the closing handlers treat the
	            // dialog as open from the start.
	            m_actionState = STATUS.REFERENCE_SPECIFIED;

	            m_divideDialog = (IDivideDialog)m_actReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.Divide);
	            m_divideDialog.Initialize(!isCursorSet, m_actReceiver);
	            m_divideDialog.ValueEntered += new EventHandler(this.DivideDialog_ClickPreviewDivideBtn);
	            m_divideDialog.RadioButtonListChanged += new EventHandler(this.DivideDialog_ClickDivideBtn);
	            m_divideDialog.DivideAccepted += new EventHandler(this.DivideDialog_ClickRedivideBtn);
	            m_divideDialog.Terminated += new EventHandler(this.DivideDialog_ClickCloseBtn);
	            m_divideDialog.DialogClosed += new EventHandler(this.DivideDialog_ClickBeginSelectBtn);

	            m_divideDialog.ShowForm();

	            // The initial count and mode are read after ShowForm, so the first preview uses
	            // what the dialog shows.
	            m_divideSegmentCount = m_divideDialog.NumberOfSubparts;
	            m_doIsNeedKeepOldShape = m_divideDialog.BreakOriginalShapes;

	            m_divideShapePointList.Clear();


	            bool isSuccessful = DoDividePath(m_divideSegmentCount, m_divideShapes, m_divideShapePointList);

	            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers, true);
	        }
	        else
	        {
	            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
	            if (m_eventActionCompleted != null)
	            {
	                m_eventActionCompleted(this, new ActionResultEventArgs(true, true));
	            }
	        }
	    }

	    public void KeyDown(CanvasKeyEventArgs keyEventArgs)
	    {
	        if (keyEventArgs == null)
	        {
	            throw new ArgumentNullException(global::A.VH.A(27359));
	        }

	        // Escape cancels the action: it resets the state, closes the dialog and raises
	        // ActionCompleted with a second argument of false, unlike the dialog's close and
	        // accept paths, which pass true.
	        if (keyEventArgs.KeyCode == Keys.Escape)
	        {
	            m_actionState = STATUS.INITIAL;
	            m_divideDialog.CloseDialog();

	            if (m_eventActionCompleted != null)
	            {
	                m_eventActionCompleted(this, new ActionResultEventArgs(true, false));
	            }

	            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);

	            keyEventArgs.Handled = true;
	        }
	    }

	    public void KeyUp(CanvasKeyEventArgs keyEventArgs)
	    {
	    }

	    public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
	    {
	        // Every mouse press is marked handled, and nothing else happens on a press.
	        mouseEventArgs.IsHandled = true;
	    }

	    public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
	    {
	        if (mouseEventArgs == null)
	        {
	            throw new ArgumentNullException(global::A.VH.A(14097));
	        }

	        mouseEventArgs.IsHandled = true;

	        // Each mouse move redraws the action layers, which repaints the preview.
	        m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
	    }

	    public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
	    {
	    }

	    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
	    {
	    }

	    /// <summary>
	    /// Same cancel sequence as Escape, except that it does not redraw the view.
	    /// </summary>
	    public void Terminate()
	    {
	        m_actionState = STATUS.INITIAL;
	        m_divideDialog.CloseDialog();

	        if (m_eventActionCompleted != null)
	        {
	            m_eventActionCompleted(this, new ActionResultEventArgs(true, false));
	        }

	    }

	    #endregion
	    #endregion
	    #region IDisposable 成员

	    public void Dispose()
	    {
	        Dispose(true);
	        System.GC.SuppressFinalize(this);
	    }

	    /// <summary>
	    /// Nothing is released in either branch; only the _disposed flag is set.
	    /// </summary>
	    private void Dispose(bool disposing)
	    {
	        if (!this._disposed)
	        {
	            if (disposing)
	            {
	            }
	        }
	        _disposed = true;
	    }

	    #endregion
        #region 私有字段方法

        /// <summary>
        /// INITIAL means no dialog is open for this action. REFERENCE_SPECIFIED is set in
        /// Initialize when the selection is not empty, and it is cleared by every exit path.
        /// </summary>
        private enum STATUS
        {
            INITIAL,
            REFERENCE_SPECIFIED,
        }

        private IActionReceiver m_actReceiver;
        /// <summary>
        /// The copied selection; the preview and the division work on clones of its shapes, and the
        /// accept handler deletes these shapes when breaking the originals.
        /// </summary>
        private IList<IxtadorShape> m_divideShapes;
        private IDivideDialog m_divideDialog;
        /// <summary>
        /// Number of parts read from the dialog; the polyline length routine reads it directly
        /// instead of taking its argument.
        /// </summary>
        private int m_divideSegmentCount;
        /// <summary>
        /// Holds the dialog's BreakOriginalShapes value; when true the accept handler replaces the
        /// shapes with pieces, and when false it adds dots.
        /// </summary>
        private bool m_doIsNeedKeepOldShape;
        /// <summary>
        /// Preview points drawn by Draw; created in Initialize and cleared before each recompute.
        /// </summary>
        private List<IxtadorPoint> m_divideShapePointList;
        private STATUS m_actionState;
        private EventHandler<ActionResultEventArgs> m_eventActionCompleted;
        private bool _disposed = false;

	    #endregion
    }
}

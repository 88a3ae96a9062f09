/*
 * Lets the user draw one path made of polyline, circular-arc and cubic Bezier segments, then adds
 * it to the canvas as a single new shape. Initialize arms a point-getting action for the start
 * point, and each completed point arrives in HdInputFirstComplete or HdInputNextComplete. Those
 * handlers extend the pending segment according to currentPhase and arm a fresh point-getting
 * action, while the context menu switches between line, arc and Bezier input. Finished segments
 * collect in dispSubpaths, each read from the end of the one before it and the first from the
 * start point, and Draw renders them plus a live preview built from mousePoint. The end menu item
 * or Escape commits the segments through EndAction and then raises ActionCompleted; Terminate
 * raises it without committing anything.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// パスを挿入するアクション
    /// </summary>
    public partial class PathInsertingAction : IAction, IDisposable
    {
        #region インナークラス

        //アクションの段階
        private enum Phase
        {
            /// <summary>
            /// Start waits for the first point; KeepLine, FirstCurve and FirstCurveKeepP are the
            /// polyline, arc and Bezier input modes that the context menu switches between; Finish
            /// is set after the end menu item runs.
            /// </summary>
            Start,
            FirstLine,
            SecondLine,
            KeepLine,
            FirstCurve,
            FirstCurveKeepP,
            KeepCurve,
            Finish
        }

        //円弧入力中の情報
        private class InputNoSubPath
        {
            /// <summary>
            /// Arc input state: Gradient is the tangent direction at Point1, the current end of the
            /// path, and Point2 is the other arc end, which follows the mouse for the preview.
            /// </summary>
            public float Gradient { get; set; }
            public IxtadorPoint Point1 { get; set; }
            public IxtadorPoint Point2 { get; set; }
        }

        /// <summary>
        /// Bezier input step: None until the first click fixes the first control point on the
        /// tangent axis, Start while the end point follows the mouse, End while the second control
        /// point is dragged until MouseUp commits the curve.
        /// </summary>
        private enum EditMode
        {
            None,
            Start,
            End,
        }

        //ベジエ曲線入力中の情報
        private class InputPolyCurve
        {
            /// <summary>
            /// Point1 is the curve start, Point3 and Point4 are its first and second control
            /// points, and Point2 is its end, in the order DrawBezier and BezierSubpath receive
            /// them; Point5 and Point6 are the far ends of the control lines drawn to Point3 and
            /// from Point4. Gradient is the tangent direction at Point1.
            /// </summary>
            public float Gradient { get; set; }
            public IxtadorPoint Point1 { get; set; }
            public IxtadorPoint Point2 { get; set; }
            public IxtadorPoint Point3 { get; set; }
            public IxtadorPoint Point4 { get; set; }
            public IxtadorPoint Point5 { get; set; }
            public IxtadorPoint Point6 { get; set; }
            public EditMode EditMode { get; set; }
        }

        #endregion

        /// <summary>
        /// Escape and Terminate raise this with ActionResultEventArgs(true); the end menu item uses
        /// the parameterless constructor.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Set only in Initialize, and every other member dereferences it, so Initialize must run
        /// before any event, drawing or menu call.
        /// </summary>
        private IActionReceiver actionReceiver;

        //始点の入力フィールド
        private PointGettingAction inputStart;
        /// <summary>
        /// Committed segments in drawing order; Draw and EndAction both rely on each segment being
        /// read from the end point of the one before it, and the first from inputStart.Point.
        /// </summary>
        private List<Subpath> dispSubpaths;

        /// <summary>
        /// Selects which branch handles point input, drawing, menu items and Escape; Initialize
        /// sets it to Start.
        /// </summary>
        private Phase currentPhase;

        /// <summary>
        /// Last cursor position, changed in place by MouseDown, MouseMove and MouseUp; the seed and
        /// preview points receive its coordinates through UpdatePoint on their own objects.
        /// </summary>
        private IxtadorPoint mousePoint;

        //２回目以降の入力フィールド
        private PointGettingAction inputNext;

        //コンテキストメニューのメインアイテム
        private ContextMenuItemInfo contextMenuRoot;

        /// <summary>
        /// Built once by AppendToContextMenu and then reused: Plo runs OnContextMenu1 (polyline),
        /// Bes runs OnContextMenu2 (arc) and Per runs OnContextMenu3 (Bezier).
        /// </summary>
        private ContextMenuItemInfo contextMenuPlo;
        private ContextMenuItemInfo contextMenuBes;
        private ContextMenuItemInfo contextMenuPer;

        //直線入力中の点
        private List<IxtadorPoint> ptnext;

        /// <summary>
        /// Replaced by OnContextMenu2 on each switch to arc mode and read only while the phase is
        /// FirstCurve.
        /// </summary>
        private InputNoSubPath inputNoSubPath;

        /// <summary>
        /// Replaced by OnContextMenu3 on each switch to Bezier mode and read only while the phase
        /// is FirstCurveKeepP.
        /// </summary>
        private InputPolyCurve inputPolyCurve;

        /// <summary>
        /// Shown beside the second control point only while that point is being dragged (EditMode
        /// End) and hidden again on MouseUp.
        /// </summary>
        private CanvasTooltip canvasTooltip;

        /// <summary>
        /// Makes Dispose(bool) skip its work on every call after the first.
        /// </summary>
        private Boolean disposed = false;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PathInsertingAction() : base()
        {
        }

        /// <summary>
        /// The finished inputStart is removed from the receiver first. On success the action enters
        /// polyline mode, with ptnext seeded by a clone of the start point, and arms inputNext; on
        /// cancel nothing is armed and the phase stays Start.
        /// </summary>
        private void HdInputFirstComplete(Object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(inputStart);

            if (!e.Cancelled)
            {
                currentPhase = Phase.KeepLine;
                ptnext = new List<IxtadorPoint>();
                ptnext.Add(inputStart.Point.Clone());

                //次の入力受付を初期化（右クリックは含まない）
                inputNext = actionReceiver.CreatePointGettingAction();
                inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4361));
                inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
                actionReceiver.PushAction(inputNext);
                inputNext.Initialize(actionReceiver);
            }
        }

        /// <summary>
        /// A point-getting action completes once, so each branch removes the finished inputNext and
        /// then creates, subscribes and pushes a new one to keep input going. The Bezier Start
        /// branch arms none, which leaves MouseUp to commit the curve and re-arm input.
        /// </summary>
        private void HdInputNextComplete(Object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(inputNext);

            if (!e.Cancelled)
            {
                var pt = inputNext.Point;
                if (currentPhase == Phase.KeepLine)
                {
                    if (ptnext.Count > 0)
                    {
                        // Consecutive duplicates are dropped, so clicking twice on (3,4) leaves
                        // one (3,4). ptnext always starts with one seed point, so the last-index
                        // read is valid.
                        if (!ptnext[ptnext.Count - 1].EqualPoint(pt))
                        {
                            ptnext.Add(pt.Clone());
                        }
                    }

                    //次の入力受付を初期化（右クリックは含まない）
                    inputNext = actionReceiver.CreatePointGettingAction();
                    inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4361));
                    inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
                    actionReceiver.PushAction(inputNext);
                    inputNext.Initialize(actionReceiver);
                    return;
                }

                // Arc mode: the click is the arc end, and the arc leaves Point1 along Gradient.
                if (currentPhase == Phase.FirstCurve)
                {
                    float radius = 0f;
                    float startAngle = 0f;
                    float sweepAngle = 0f;
                    IxtadorPoint center;

                    //円弧
                    if (CalcSubpathParam
                        (out radius, out startAngle, out sweepAngle, out center,
                        inputNoSubPath.Gradient, inputNoSubPath.Point1, pt))
                    {
                        IxtadorPoint refpoint = null;
                        // refpoint is where the new arc starts: the end of the last committed
                        // segment, or the start point if none is committed yet.
                        if (dispSubpaths.Count > 0)
                        {
                            refpoint = dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint;
                        }
                        else
                        {
                            refpoint = inputStart.Point;
                        }

                        // A zero radius or a click on the arc's own start adds nothing, but input
                        // is still re-armed below.
                        if (radius > 0f)
                        {
                            if (!refpoint.EqualPoint(pt))
                            {
                                var ellipticalArc = new EllipticalArcSubpath
                                    (startAngle, sweepAngle, center, 0f, radius, 1f);

                                dispSubpaths.Add(ellipticalArc);

                                // The next arc continues along this one: Gradient becomes the
                                // tangent at this arc's end, computed with Point1 as the arc's
                                // start reference. Point1 must therefore move to the arc end only
                                // after that call; Point2 moves there too.
                                inputNoSubPath.Gradient = ellipticalArc.GetTangentDirectionAtEndPoint(inputNoSubPath.Point1);
                                inputNoSubPath.Point1.UpdatePoint(ellipticalArc.SubpathEndPoint);
                                inputNoSubPath.Point2.UpdatePoint(ellipticalArc.SubpathEndPoint);
                            }
                        }
                    }

                    //入力受付を初期化（右クリックは含まない）
                    inputNext = actionReceiver.CreatePointGettingAction();
                    inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
                    inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4011));
                    inputNext.Initialize(actionReceiver);
                    actionReceiver.PushAction(inputNext);
                    return;
                }

                if (currentPhase == Phase.FirstCurveKeepP)
                {
                    // First click in Bezier mode: the first control point is fixed where the
                    // cursor projects onto the tangent axis (see GetPoint), and the end point and
                    // second control point start at the same spot.
                    if (inputPolyCurve.EditMode == EditMode.None)
                    {
                        inputPolyCurve.EditMode = EditMode.Start;
                        var point = GetPoint(inputPolyCurve.Point1, inputPolyCurve.Gradient);
                        inputPolyCurve.Point3.UpdatePoint(point);
                        inputPolyCurve.Point2.UpdatePoint(point);
                        inputPolyCurve.Point4.UpdatePoint(point);

                        //入力受付を初期化（右クリックは含まない）
                        inputNext = actionReceiver.CreatePointGettingAction();
                        inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
                        inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4167));
                        inputNext.Initialize(actionReceiver);
                        actionReceiver.PushAction(inputNext);
                        return;
                    }

                    // Second click fixes the end point, and Point4 and Point6 start on it. With
                    // EditMode End, MouseMove drags the second control point and MouseUp commits
                    // the curve; no inputNext is armed here.
                    if (inputPolyCurve.EditMode == EditMode.Start)
                    {
                        inputPolyCurve.EditMode = EditMode.End;
                        inputPolyCurve.Point2.UpdatePoint(pt);
                        inputPolyCurve.Point4.UpdatePoint(pt);
                        inputPolyCurve.Point6.UpdatePoint(pt);
                    }
                }
            }
        }

        #region イベントハンドラ

        /// <summary>
        /// 終了メニューが選択されたとき
        /// </summary>
        private void OnContextMenuEnd(Object sender, EventArgs e)
        {
            // Only a point input that is still pending is terminated. In Start phase that is
            // inputStart; in Bezier End mode none is pending, because the Start branch of
            // HdInputNextComplete did not re-arm.
            if (currentPhase == Phase.KeepLine || currentPhase == Phase.FirstCurve)
            {
                inputNext.Terminate();
            }
            else if (currentPhase == Phase.FirstCurveKeepP)
            {
                if (inputPolyCurve.EditMode == EditMode.None || inputPolyCurve.EditMode == EditMode.Start)
                {
                    inputNext.Terminate();
                }
            }
            else if (currentPhase == Phase.Start)
            {
                inputStart.Terminate();
            }

            // The segments are committed before ActionCompleted is raised, so the new path is
            // already added when listeners run; Finish is set last.
            EndAction();
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }

            currentPhase = Phase.Finish;
        }

        /// <summary>
        /// Switches to polyline mode. The new ptnext starts at the current end of the path, so the
        /// first clicked point connects to it. An arc or Bezier preview that was not yet committed
        /// is dropped; only dispSubpaths carries over.
        /// </summary>
        private void OnContextMenu1(Object sender, EventArgs e)
        {
            inputNext.Terminate();
            ptnext = new List<IxtadorPoint>();
            if (dispSubpaths.Count > 0)
            {
                ptnext.Add(dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint.Clone());
            }
            else
            {
                ptnext.Add(inputStart.Point.Clone());
            }

            currentPhase = Phase.KeepLine;

            inputNext = actionReceiver.CreatePointGettingAction();
            inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
            inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4361));
            inputNext.Initialize(actionReceiver);
            actionReceiver.PushAction(inputNext);
        }

        /// <summary>
        /// Switches to arc mode after committing a pending polyline that has at least two points,
        /// meaning the seed plus one click.
        /// </summary>
        private void OnContextMenu2(Object sender, EventArgs e)
        {
            inputNext.Terminate();

            //現在のLineをdispSubpathsの最後に登録
            if (currentPhase == Phase.KeepLine)
            {
                if (ptnext.Count > 1)
                {
                    var line = new PolylineSubpath(ptnext);
                    dispSubpaths.Add(line);
                }
            }

            currentPhase = Phase.FirstCurve;

            inputNoSubPath = new InputNoSubPath();

            // The start tangent is the last segment's end tangent, computed with that segment's
            // own start reference: the previous segment's end, or the start point for the first
            // segment. With no segments Gradient is 0, so the first arc leaves the start point at
            // angle 0.
            if (dispSubpaths.Count > 1)
            {
                inputNoSubPath.Gradient = dispSubpaths[dispSubpaths.Count - 1].GetTangentDirectionAtEndPoint(
                    dispSubpaths[dispSubpaths.Count - 2].SubpathEndPoint);
                inputNoSubPath.Point1 = new IxtadorPoint();
                inputNoSubPath.Point2 = new IxtadorPoint();
                inputNoSubPath.Point1.UpdatePoint(dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint);
                inputNoSubPath.Point2.UpdatePoint(mousePoint);
            }
            else if (dispSubpaths.Count == 1)
            {
                inputNoSubPath.Gradient = dispSubpaths[dispSubpaths.Count - 1].GetTangentDirectionAtEndPoint(
                    inputStart.Point);
                inputNoSubPath.Point1 = new IxtadorPoint();
                inputNoSubPath.Point2 = new IxtadorPoint();
                inputNoSubPath.Point1.UpdatePoint(dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint);
                inputNoSubPath.Point2.UpdatePoint(mousePoint);
            }
            else
            {
                inputNoSubPath.Gradient = 0;
                inputNoSubPath.Point1 = new IxtadorPoint();
                inputNoSubPath.Point2 = new IxtadorPoint();
                inputNoSubPath.Point1.UpdatePoint(inputStart.Point);
                inputNoSubPath.Point2.UpdatePoint(mousePoint);
            }

            inputNext = actionReceiver.CreatePointGettingAction();
            inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
            inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4011));
            inputNext.Initialize(actionReceiver);
            actionReceiver.PushAction(inputNext);
        }

        /// <summary>
        /// Switches to Bezier mode in the same way. Point1 and Point5 are seeded at the current
        /// end, the other points at the cursor, and EditMode is None.
        /// </summary>
        private void OnContextMenu3(Object sender, EventArgs e)
        {
            inputNext.Terminate();

            //現在のLineをdispSubpathsの最後に登録
            if (currentPhase == Phase.KeepLine)
            {
                if (ptnext.Count > 1)
                {
                    var line = new PolylineSubpath(ptnext);
                    dispSubpaths.Add(line);
                }
            }

            currentPhase = Phase.FirstCurveKeepP;

            inputPolyCurve = new InputPolyCurve();

            if (dispSubpaths.Count > 1)
            {
                inputPolyCurve.Gradient = dispSubpaths[dispSubpaths.Count - 1].GetTangentDirectionAtEndPoint(
                    dispSubpaths[dispSubpaths.Count - 2].SubpathEndPoint);
                inputPolyCurve.Point1 = new IxtadorPoint();
                inputPolyCurve.Point2 = new IxtadorPoint();
                inputPolyCurve.Point3 = new IxtadorPoint();
                inputPolyCurve.Point4 = new IxtadorPoint();
                inputPolyCurve.Point5 = new IxtadorPoint();
                inputPolyCurve.Point6 = new IxtadorPoint();
                inputPolyCurve.Point1.UpdatePoint(dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint);
                inputPolyCurve.Point3.UpdatePoint(mousePoint);
                inputPolyCurve.Point2.UpdatePoint(mousePoint);
                inputPolyCurve.Point4.UpdatePoint(mousePoint);
                inputPolyCurve.Point5.UpdatePoint(inputPolyCurve.Point1);
                inputPolyCurve.Point6.UpdatePoint(mousePoint);
                inputPolyCurve.EditMode = EditMode.None;
            }
            else if (dispSubpaths.Count == 1)
            {
                inputPolyCurve.Gradient = dispSubpaths[dispSubpaths.Count - 1].GetTangentDirectionAtEndPoint(
                    inputStart.Point);
                inputPolyCurve.Point1 = new IxtadorPoint();
                inputPolyCurve.Point2 = new IxtadorPoint();
                inputPolyCurve.Point3 = new IxtadorPoint();
                inputPolyCurve.Point4 = new IxtadorPoint();
                inputPolyCurve.Point5 = new IxtadorPoint();
                inputPolyCurve.Point6 = new IxtadorPoint();
                inputPolyCurve.Point1.UpdatePoint(dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint);
                inputPolyCurve.Point3.UpdatePoint(mousePoint);
                inputPolyCurve.Point2.UpdatePoint(mousePoint);
                inputPolyCurve.Point4.UpdatePoint(mousePoint);
                inputPolyCurve.Point5.UpdatePoint(inputPolyCurve.Point1);
                inputPolyCurve.Point6.UpdatePoint(mousePoint);
                inputPolyCurve.EditMode = EditMode.None;
            }
            else
            {
                inputPolyCurve.Gradient = 0;
                inputPolyCurve.Point1 = new IxtadorPoint();
                inputPolyCurve.Point2 = new IxtadorPoint();
                inputPolyCurve.Point3 = new IxtadorPoint();
                inputPolyCurve.Point4 = new IxtadorPoint();
                inputPolyCurve.Point5 = new IxtadorPoint();
                inputPolyCurve.Point6 = new IxtadorPoint();
                inputPolyCurve.Point1.UpdatePoint(inputStart.Point);
                inputPolyCurve.Point3.UpdatePoint(mousePoint);
                inputPolyCurve.Point2.UpdatePoint(mousePoint);
                inputPolyCurve.Point4.UpdatePoint(mousePoint);
                inputPolyCurve.Point5.UpdatePoint(inputPolyCurve.Point1);
                inputPolyCurve.Point6.UpdatePoint(mousePoint);
                inputPolyCurve.EditMode = EditMode.None;
            }

            inputNext = actionReceiver.CreatePointGettingAction();
            inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
            inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4072));
            inputNext.Initialize(actionReceiver);
            actionReceiver.PushAction(inputNext);
        }

        /// <summary>
        /// Draws the preview for the current phase over the committed segments that Draw has
        /// already rendered.
        /// </summary>
        private void OnDrawing(IShapeDraw graphics)
        {
            int actionColorKey = actionReceiver.Environment.EditableHotspotColor;
            float penWidth = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            if (currentPhase == Phase.KeepLine)
            {
                //前回のマウスポインタまで確定した線を引いておく
                if (ptnext.Count >= 0)
                {
                    // The preview runs from the current path end through ptnext to the cursor, and
                    // ptnext's first point repeats that end. For example, ptnext [(0,0),(5,0)]
                    // with the cursor at (5,5) draws (0,0),(0,0),(5,0),(5,5).
                    var points = new IxtadorPoint[ptnext.Count + 2];
                    if (dispSubpaths.Count > 0)
                    {
                        points[0] = dispSubpaths[dispSubpaths.Count - 1].SubpathEndPoint;
                    }
                    else
                    {
                        points[0] = inputStart.Point;
                    }
                    Array.Copy(ptnext.ToArray(), 0, points, 1, (ptnext.Count));
                    points[ptnext.Count + 1] = mousePoint;

                    graphics.DrawPolyline(points, false);
                    return;
                }
            }
            else if (currentPhase == Phase.FirstCurve)
            {
                float radius = 0f;
                float startAngle = 0f;
                float sweepAngle = 0f;
                IxtadorPoint center;

                //円弧
                if (CalcSubpathParam
                    (out radius, out startAngle, out sweepAngle, out center,
                    inputNoSubPath.Gradient, inputNoSubPath.Point1, inputNoSubPath.Point2))
                {
                    graphics.DrawEllipticalArc(center.X, center.Y,
                       radius, 1f, 0f, startAngle, sweepAngle);
                    return;
                }
            }
            else if (currentPhase == Phase.FirstCurveKeepP)
            {
                //ベジエ曲線
                graphics.DrawBezier(inputPolyCurve.Point1, inputPolyCurve.Point3,
                    inputPolyCurve.Point4, inputPolyCurve.Point2);

                //制御線
                graphics.DrawLine(inputPolyCurve.Point5, inputPolyCurve.Point3);
                graphics.DrawLine(inputPolyCurve.Point4, inputPolyCurve.Point6);

                // Hotspots mark the start, both control points and both control-line ends; the end
                // point gets one only while it is being placed (EditMode Start).
                graphics.DrawHotspot(inputPolyCurve.Point1.X, inputPolyCurve.Point1.Y, penWidth, actionColorKey);
                graphics.DrawHotspot(inputPolyCurve.Point3.X, inputPolyCurve.Point3.Y, penWidth, actionColorKey);
                if (inputPolyCurve.EditMode == EditMode.Start)
                {
                    graphics.DrawHotspot(inputPolyCurve.Point2.X, inputPolyCurve.Point2.Y, penWidth, actionColorKey);
                }
                graphics.DrawHotspot(inputPolyCurve.Point4.X, inputPolyCurve.Point4.Y, penWidth, actionColorKey);
                graphics.DrawHotspot(inputPolyCurve.Point5.X, inputPolyCurve.Point5.Y, penWidth, actionColorKey);
                graphics.DrawHotspot(inputPolyCurve.Point6.X, inputPolyCurve.Point6.Y, penWidth, actionColorKey);
            }
        }

        #endregion

        /// <summary>
        /// 接線方向と始点・終点から円弧のパラメータを計算します。
        /// </summary>
        private static bool CalcSubpathParam(out float radius, out float startAngle, out float sweepAngle, out IxtadorPoint center,
            float gradient, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            // Returns false, with center null and the floats 0, when the points coincide or the
            // chord lies within 0.02° of the tangent in either direction, since no finite circle
            // then touches the tangent at the start and passes through the end. Otherwise it
            // builds the center in a frame whose x axis is the chord and whose origin is the chord
            // midpoint, then turns and moves it back.
            bool result = false;
            center = null;
            radius = 0f;
            startAngle = 0f;
            sweepAngle = 0f;

            //Shiftキー押下時は接線方向を反転する
            float direction = gradient;
            // Holding Shift while a point is taken or the preview is drawn flips the tangent by π,
            // so 0.5 becomes about 3.64 and the arc bulges to the other side.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                direction = MathUtil.GetAngleInZeroTo2PI(gradient + (float)Math.PI);
            }

            if (!startPoint.EqualPoint(endPoint))
            {
                float forward = startPoint.AngleTo(endPoint);
                float backward = endPoint.AngleTo(startPoint);
                float tolerance = (float)MathUtil.ToRadians(0.02f);
                if (!MathUtil.AngleEq(direction, backward, tolerance))
                {
                    if (!MathUtil.AngleEq(direction, forward, tolerance))
                    {
                        result = true;
                        float halfAngle = -direction;
                        float halfChord = startPoint.DistanceTo(endPoint) / 2f;
                        float chordAngle = (float)Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X);
                        float tangent = direction;
                        tangent = tangent >= (float)Math.PI ? tangent - (float)(Math.PI * 2) : tangent;
                        // Example with start (0,0), end (1,1) and direction 0: halfChord is 0.707
                        // and chordAngle is π/4, so halfAngle = -(2π + 0 - π/4) = -7π/4, and the
                        // center in the chord frame is (0, 0.707 / tan(-7π/4)) = (0, 0.707).
                        if (chordAngle < 0f)
                        {
                            halfAngle = chordAngle - tangent;
                        }
                        else
                        {
                            halfAngle = -(float)(Math.PI * 2 + tangent - chordAngle);
                        }

                        center = new IxtadorPoint(0f, (float)(halfChord / Math.Tan(halfAngle)));
                        float midX = (startPoint.X + endPoint.X) / 2f;
                        float midY = (startPoint.Y + endPoint.Y) / 2f;
                        float rotation = (float)Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X);
                        // In the example, turning (0, 0.707) by the chord angle π/4 and moving it
                        // to the midpoint (0.5, 0.5) gives the center (0, 1).
                        center.Rotate(rotation);
                        center.Offset(midX, midY);

                        // In the example, radius = |0.707 / sin(-7π/4)| = 1, and startAngle =
                        // atan2(-1, 0) = -π/2, which is lifted to 3π/2.
                        radius = (float)Math.Abs(halfChord / Math.Sin(halfAngle));
                        startAngle = (float)Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
                        startAngle = startAngle < 0f ? (float)(Math.PI * 2 + startAngle) : startAngle;
                        // halfAngle is negated and, when that exceeds π, reduced by 2π. In the
                        // example 7π/4 becomes -π/4, so sweepAngle is π/2 and the arc runs from
                        // 3π/2 to 2π: it leaves (0,0) along +x and ends at (1,1).
                        halfAngle = -halfAngle > Math.PI ? (float)(-halfAngle - Math.PI * 2) : -halfAngle;
                        sweepAngle = -2f * halfAngle;
                    }
                }
            }

            return result;
        }

        #region IActionの実装

        /// <summary>
        /// 作成中の図形を描画します。
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // Each committed segment is drawn from its start reference, the start point for the
            // first and the previous end otherwise, and the phase preview follows.
            int colorKey = actionReceiver.Environment.InsertingShapeColor;
            graphics.SetDrawingColor(colorKey);

            int index = 0;
            while (index < dispSubpaths.Count)
            {
                IxtadorShape shape;
                if (index == 0)
                {
                    shape = dispSubpaths[index].GetShape(inputStart.Point);
                }
                else
                {
                    shape = dispSubpaths[index].GetShape(dispSubpaths[index - 1].SubpathEndPoint);
                }
                graphics.DrawShape(shape);
                index++;
            }

            OnDrawing(graphics);

            if (currentPhase == Phase.FirstCurveKeepP)
            {
                if (inputPolyCurve.EditMode == EditMode.End)
                {
                    // Ten screen units are converted with DistanceToReal, so the tooltip keeps a
                    // fixed on-screen offset from the dragged control point at any zoom.
                    float offset = actionReceiver.DistanceToReal(10f);
                    canvasTooltip.Show(graphics, inputPolyCurve.Point4.X + offset, inputPolyCurve.Point4.Y - offset);
                }
            }
        }

        /// <summary>
        /// コンテキストメニューを追加します。
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException(StringTable.Get(27424));
            }

            // The items are created on the first call and reused, so each handler is subscribed
            // only once.
            if (contextMenuRoot == null)
            {
                contextMenuRoot = new ContextMenuItemInfo(StringTable.Get(30935),
                    StringTable.Get(30978),
                    OnContextMenuEnd);
                contextMenuRoot.Image = Properties.Resources.EndPolyline;
            }

            if (contextMenuPlo == null)
            {
                contextMenuPlo = new ContextMenuItemInfo(StringTable.Get(30995),
                    StringTable.Get(13770),
                    OnContextMenu1);
                contextMenuPlo.Image = Properties.Resources.PolylineIcon;
            }

            if (contextMenuBes == null)
            {
                contextMenuBes = new ContextMenuItemInfo(StringTable.Get(31040),
                    StringTable.Get(31075),
                    OnContextMenu2);
                contextMenuBes.Image = Properties.Resources.ArcIcon;
            }

            if (contextMenuPer == null)
            {
                contextMenuPer = new ContextMenuItemInfo(StringTable.Get(31082),
                    StringTable.Get(31123),
                    OnContextMenu3);
                contextMenuPer.Image = Properties.Resources.BezierPathIcon;
            }

            // Only the two modes other than the current one are offered, and the end item always
            // comes last; in Start phase the end item is the only one added.
            if (currentPhase == Phase.FirstCurveKeepP)
            {
                menus.Add(contextMenuPlo);
                menus.Add(contextMenuBes);
            }
            else if (currentPhase == Phase.FirstCurve)
            {
                menus.Add(contextMenuPlo);
                menus.Add(contextMenuPer);
            }
            else if (currentPhase == Phase.KeepLine)
            {
                menus.Add(contextMenuBes);
                menus.Add(contextMenuPer);
            }

            menus.Add(contextMenuRoot);
        }

        /// <summary>
        /// アクションを初期化します。
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(StringTable.Get(14074));
            }

            actionReceiver = actReceiver;
            dispSubpaths = new List<Subpath>();
            mousePoint = new IxtadorPoint();

            // inputStart is pushed before Initialize is called on it, and its completion arrives
            // in HdInputFirstComplete.
            currentPhase = Phase.Start;

            inputStart = actionReceiver.CreatePointGettingAction();
            inputStart.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4432));
            inputStart.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputFirstComplete);
            actionReceiver.PushAction(inputStart);
            inputStart.Initialize(actionReceiver);

            canvasTooltip = new CanvasTooltip();
            canvasTooltip.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4264));
            canvasTooltip.Initialize(actReceiver);
        }

        /// <summary>
        /// キーイベントを受信します。
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }

            // Escape commits whatever is drawn, like the end menu item, but raises completion with
            // true and does not set Finish.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (currentPhase == Phase.KeepLine || currentPhase == Phase.FirstCurve)
                {
                    inputNext.Terminate();
                }
                else if (currentPhase == Phase.FirstCurveKeepP)
                {
                    if (inputPolyCurve.EditMode == EditMode.None || inputPolyCurve.EditMode == EditMode.Start)
                    {
                        inputNext.Terminate();
                    }
                }
                else if (currentPhase == Phase.Start)
                {
                    inputStart.Terminate();
                }

                EndAction();
                ActionCompleted(this, new ActionResultEventArgs(true));
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// キー押下開放イベントを受信します。
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// マウスボタン押下のイベントを受信します。
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            // Only the position is recorded; left presses are marked handled and other buttons
            // pass on.
            mousePoint.X = mouseEventArgs.X;
            mousePoint.Y = mouseEventArgs.Y;

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// マウスが移動したときのイベントを受信します。
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            mousePoint.X = mouseEventArgs.X;
            mousePoint.Y = mouseEventArgs.Y;

            // In arc mode Point2 follows the cursor, so OnDrawing previews the arc ending there.
            if (currentPhase == Phase.FirstCurve)
            {
                inputNoSubPath.Point2.UpdatePoint(mousePoint);
            }
            else if (currentPhase == Phase.FirstCurveKeepP)
            {
                // Before the first Bezier click, every point except Point1 and Point5 sits on the
                // cursor's projection onto the tangent axis, so the preview shows a straight
                // handle.
                if (inputPolyCurve.EditMode == EditMode.None)
                {
                    var point = GetPoint(inputPolyCurve.Point1, inputPolyCurve.Gradient);

                    inputPolyCurve.Point3.UpdatePoint(point);
                    inputPolyCurve.Point2.UpdatePoint(point);
                    inputPolyCurve.Point4.UpdatePoint(point);
                    inputPolyCurve.Point6.UpdatePoint(point);
                }
                else if (inputPolyCurve.EditMode == EditMode.Start)
                {
                    inputPolyCurve.Point2.UpdatePoint(mousePoint);
                    inputPolyCurve.Point4.UpdatePoint(mousePoint);
                    inputPolyCurve.Point6.UpdatePoint(mousePoint);
                }
                else if (inputPolyCurve.EditMode == EditMode.End)
                {
                    // While the second control point is dragged, Point6 mirrors Point4 through the
                    // end point Point2. For example, end (2,0) and Point4 (1,1) put Point6 at
                    // (3,-1), giving a symmetric handle.
                    inputPolyCurve.Point4.UpdatePoint(mousePoint);

                    var rp1 = inputPolyCurve.Point2;
                    var rp2 = inputPolyCurve.Point4;

                    var angle = rp2.AngleTo(rp1);
                    var dist = rp1.DistanceTo(rp2);

                    inputPolyCurve.Point6.X = (float)(rp1.X + dist * Math.Cos(angle));
                    inputPolyCurve.Point6.Y = (float)(rp1.Y + dist * Math.Sin(angle));

                    canvasTooltip.Visible = true;
                }
            }

            mouseEventArgs.Handled = true;

            //描画処理
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// マウスボタン開放のイベントを受信します。
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            // Releasing the button after the handle drag commits the curve and prepares the next
            // one.
            if (currentPhase == Phase.FirstCurveKeepP && inputPolyCurve.EditMode == EditMode.End)
            {
                canvasTooltip.Visible = false;

                mousePoint.X = mouseEventArgs.X;
                mousePoint.Y = mouseEventArgs.Y;
                inputPolyCurve.Point4.UpdatePoint(mousePoint);

                //ベジエ曲線サブパスの追加はここで行う
                if (!inputPolyCurve.Point1.EqualPoint(inputPolyCurve.Point2))
                {
                    var polycurve = new BezierSubpath(inputPolyCurve.Point1, inputPolyCurve.Point3,
                        inputPolyCurve.Point4, inputPolyCurve.Point2);

                    polycurve.EndConnectionMode = BezierConnectionMode.Smooth;

                    dispSubpaths.Add(polycurve);
                }

                // The next curve starts at this end, and its first control point rp3 mirrors
                // Point4 through that end, so the joint is smooth. rp1 and rp2 are the Point2 and
                // Point4 objects themselves, so rp3, Point5 and Point1 are read before those two
                // are overwritten.
                inputPolyCurve.EditMode = EditMode.Start;
                var rp1 = inputPolyCurve.Point2;
                var rp2 = inputPolyCurve.Point4;
                var rp3 = new IxtadorPoint();
                var angle = rp2.AngleTo(rp1);
                var dist = rp1.DistanceTo(rp2);
                rp3.X = (float)(rp1.X + dist * Math.Cos(angle));
                rp3.Y = (float)(rp1.Y + dist * Math.Sin(angle));

                inputPolyCurve.Point5.UpdatePoint(inputPolyCurve.Point4);
                inputPolyCurve.Point1.UpdatePoint(rp1);
                inputPolyCurve.Point3.UpdatePoint(rp3);
                inputPolyCurve.Point2.UpdatePoint(mousePoint);
                inputPolyCurve.Point4.UpdatePoint(mousePoint);
                inputPolyCurve.Point6.UpdatePoint(rp1);

                // With EditMode back at Start, the next click fixes the next end point.
                inputNext = actionReceiver.CreatePointGettingAction();
                inputNext.ActionCompleted += new EventHandler<ActionResultEventArgs>(HdInputNextComplete);
                inputNext.Tooltip = actionReceiver.GetLocalizeString(StringTable.Get(4167));
                inputNext.Initialize(actionReceiver);
                actionReceiver.PushAction(inputNext);
            }

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Projects the cursor onto the line through the Point1 and Gradient fields, which every
        /// caller also passes as s and a. If the angle from s to the projection differs from a by
        /// more than 0.1, as it does for a projection behind s at a + π, the point collapses onto
        /// s, so the first handle only extends forward.
        /// </summary>
        private IxtadorPoint GetPoint(IxtadorPoint s, float a)
        {
            var result = IxtadorMath.ProjectOnAxis(inputPolyCurve.Point1, inputPolyCurve.Gradient, mousePoint);

            if (!MathUtil.FloatEq(s.AngleTo(result), a, 0.1f))
            {
                result.UpdatePoint(s);
            }

            return result;
        }

        /// <summary>
        /// マウスのホイール操作のイベントを受信します。
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            //このアクションでは何もしない
        }

        /// <summary>
        /// アクションが中断されたことを通知します。
        /// </summary>
        public void Terminate()
        {
            // Ends input without EndAction, so nothing drawn is added, unlike Escape or the end
            // menu item.
            if (currentPhase == Phase.KeepLine || currentPhase == Phase.FirstCurve || currentPhase == Phase.FirstCurveKeepP)
            {
                inputNext.Terminate();
            }
            if (currentPhase == Phase.Start)
            {
                inputStart.Terminate();
            }

            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }

            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// アンマネージなリソースを破棄します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            // Only inputNext and canvasTooltip are disposed, and only on the first call.
            if (!disposed)
            {
                if (isDisposing)
                {
                    if (inputNext != null)
                    {
                        inputNext.Dispose();
                    }
                    if (canvasTooltip != null)
                    {
                        canvasTooltip.Dispose();
                    }
                }
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// 作成したパスを図形として登録します。
        /// </summary>
        private void EndAction()
        {
            // The path keeps the start point and the subpaths as they are, with no copy. A
            // path with no subpaths is not added.
            var startPoint = inputStart.Point;

            //入力中の線をサブパスに登録
            if (currentPhase == Phase.KeepLine)
            {
                // A polyline still being entered is committed if it holds the seed point plus at
                // least one click.
                if (ptnext.Count > 1)
                {
                    var line = new PolylineSubpath(ptnext);
                    dispSubpaths.Add(line);
                }
            }

            if (dispSubpaths.Count > 0)
            {
                var path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                path.StartPoint = startPoint.Clone();
                path.AddSubpaths(dispSubpaths);
                // AddNewShapes runs between IssueNewToken and ReturnToken on the receiver's undo
                // stack.
                var at = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, StringTable.Get(30912));
                actionReceiver.AddNewShapes(path);
                actionReceiver.UndoRedoStack.ReturnToken(at);
                // The new path replaces the current selection, and the shape layers are repainted
                // to show it.
                actionReceiver.ClearSelectedShapes();
                actionReceiver.AddToSelectedShapes(path);
                actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
        }
    }
}

/*
 * Lets the user bend the first selected line or polyline into an elliptical arc or a cubic Bézier
 * curve by dragging from a point on it. Initialize takes the first shape from FW.A and moves to
 * Ready only for a line or polyline. MouseDown records the press in pickPoint and starts a
 * PointGettingAction, and MouseMove rebuilds previewShape through CreateBentShape so Draw can show
 * it. OnPointGettingCompleted then swaps the target for the bent shape under one ActionToken. Arcs
 * come from the circle through the segment ends and the dragged point, found by GetCircleCenter
 * and GetSweepAngle. Bézier segments start straight, and their inner control points are nudged
 * until the curve point nearest pickPoint approaches the target.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using A;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Works as a small state machine. The state is None until Initialize accepts a target, Ready
    /// until the first MouseDown, and PickingPoint while the PointGettingAction runs.
    /// OnPointGettingCompleted sets it back to None.
    /// </summary>
    class CurveBendingAction : Ixtador.Forms.Cad.IAction
    {
        enum ActionState
        {
            None,
            Ready,
            PickingPoint
        }

        /// <summary>
        /// Chosen per target type. Initialize sets LineArc or PolylineArc, and the menu handlers
        /// switch to the others. None is the field's default value and makes CreateBentShape return
        /// null.
        /// </summary>
        enum BendMode
        {
            None,
            LineArc,
            LineBezier,
            PolylineArc,
            PolylineBezier
        }

        private IActionReceiver actionReceiver;
        private Ixtador.Forms.Cad.PointGettingAction pointGettingAction;
        private CurveBendingAction.ActionState state;
        /// <summary>
        /// Reused on every MouseMove; JM.A overwrites its coordinates instead of a new point being
        /// built each time.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorPoint mousePoint;
        /// <summary>
        /// Taken from the press position in MouseDown. The Bézier fit searches for the curve
        /// parameter closest to it, and CreatePolylineCurve uses it to choose the segment to bend.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorPoint pickPoint;
        private Ixtador.Framework.Shapes.IxtadorShape targetShape;
        private CurveBendingAction.BendMode bendMode;
        /// <summary>
        /// Holds the last non-null result of MouseMove. It is drawn while picking, and used as the
        /// fallback when the final point yields no shape.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorShape previewShape;
        /// <summary>
        /// These four menu items are built on the first AppendToContextMenu call and reused after
        /// that.
        /// </summary>
        private Ixtador.Forms.Cad.ContextMenuItemInfo lineArcMenu;
        private Ixtador.Forms.Cad.ContextMenuItemInfo lineBezierMenu;
        private Ixtador.Forms.Cad.ContextMenuItemInfo polylineArcMenu;
        private Ixtador.Forms.Cad.ContextMenuItemInfo polylineBezierMenu;
        private EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> actionCompleted;

        public CurveBendingAction()
        {
        }

        /// <summary>
        /// Runs when the PointGettingAction finishes. CN.A is called first with the receiver and
        /// the sub-action. The commit path runs only when IO.A(e) is false, and the state ends as
        /// None on both paths.
        /// </summary>
        private void OnPointGettingCompleted(object sender, Ixtador.Forms.Cad.ActionResultEventArgs e)
        {
            CN.A(this.actionReceiver, this.pointGettingAction);
            if (!IO.A(e))
            {
                // Starting from the preview means a null point from LQB.A still commits the shape
                // that was last drawn.
                Ixtador.Framework.Shapes.IxtadorShape bentShape = this.previewShape;
                Ixtador.Framework.Shapes.IxtadorPoint point = LQB.A(this.pointGettingAction);
                if (point != null)
                {
                    bentShape = this.CreateBentShape(this.targetShape, this.bendMode, point);
                }
                // CreateBentShape returns null when the three points give no circle, and the
                // preview is kept instead.
                if (bentShape == null)
                {
                    bentShape = this.previewShape;
                }
                if (bentShape != null)
                {
                    // Removing the target and adding the bent shape both happen between XW.A and
                    // VW.A, so the two edits are recorded under one ActionToken.
                    Ixtador.Framework.UndoRedo.ActionToken actionToken = XW.A(EQB.A(this.actionReceiver), GQB.A(this.actionReceiver), VH.A(51619));
                    UW.A(this.actionReceiver);
                    SFE.A(this.actionReceiver, this.targetShape);
                    FQB.A(this.actionReceiver, bentShape);
                    VW.A(EQB.A(this.actionReceiver), actionToken);
                }
                this.state = CurveBendingAction.ActionState.None;
                if (this.actionCompleted != null)
                {
                    // Completion is raised only on the commit path; when IO.A(e) is true this
                    // method raises nothing.
                    BQB.A(this.actionCompleted, this, CQB.A());
                }
                HP.A(this.actionReceiver, Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
            }
            this.state = CurveBendingAction.ActionState.None;
        }

        /// <summary>
        /// Dispatches on mode, and both polyline modes share CreatePolylineCurve, which reads
        /// bendMode itself. A shape that fails the as cast reaches the builders as null. None, or
        /// any other mode, gives null.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorShape CreateBentShape(Ixtador.Framework.Shapes.IxtadorShape shape, CurveBendingAction.BendMode mode, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.Shapes.IxtadorShape result = null;
            if (mode == CurveBendingAction.BendMode.LineArc)
            {
                result = CurveBendingAction.CreateLineArc(shape as Ixtador.Framework.Shapes.IxtadorLine, point);
            }
            else if (mode == CurveBendingAction.BendMode.LineBezier)
            {
                result = this.CreateLineBezier(shape as Ixtador.Framework.Shapes.IxtadorLine, point);
            }
            else if (mode == CurveBendingAction.BendMode.PolylineArc || mode == CurveBendingAction.BendMode.PolylineBezier)
            {
                result = this.CreatePolylineCurve(shape as Ixtador.Framework.Shapes.IxtadorPolyline, point);
            }
            return result;
        }

        /// <summary>
        /// The line's JS.A and GS.A points become the arc ends, and the given point becomes the
        /// middle the arc is fitted through.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorShape CreateLineArc(Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            return CurveBendingAction.CreateArc(JS.A(line), point, GS.A(line));
        }

        /// <summary>
        /// Builds the arc of the circle through start, middle and end. If GetCircleCenter finds no
        /// center, null is returned and callers fall back. The start angle is measured from the
        /// center to start, and GetSweepAngle uses the middle point to choose the sweep direction.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorEllipticalArc CreateArc(Ixtador.Framework.Shapes.IxtadorPoint start, Ixtador.Framework.Shapes.IxtadorPoint middle, Ixtador.Framework.Shapes.IxtadorPoint end)
        {
            Ixtador.Framework.Shapes.IxtadorPoint center = CurveBendingAction.GetCircleCenter(start, middle, end);
            Ixtador.Framework.Shapes.IxtadorEllipticalArc result = null;
            if (center != null)
            {
                result = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
                float startAngle = YKC.A(center, start);
                float sweepAngle = CurveBendingAction.GetSweepAngle(start, middle, end, center);
                MM.A(QJC.A(result), center);
                YUD.A(result, YSD.A(LK.A(start), KK.A(start), LK.A(center), KK.A(center)));
                XUD.A(result, 1f);
                VSD.A(result, sweepAngle);
                WUD.A(result, 0f);
                WSD.A(result, startAngle);
                VUD.A(result, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
            }
            return result;
        }

        /// <summary>
        /// The cubic is seeded with each end point repeated, so both inner control points lie on
        /// the anchors and the segment begins as the straight line. FitBezierSegment then pulls the
        /// curve point nearest pickPoint toward point.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorShape CreateLineBezier(Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            bool isClosed = false;
            Ixtador.Framework.Shapes.IxtadorBezierPath ixtadorBezierPath = (Ixtador.Framework.Shapes.IxtadorBezierPath)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.BezierPath);
            FZC.A(AKC.A(ixtadorBezierPath), BPC.A(JS.A(line)));
            FZC.A(AKC.A(ixtadorBezierPath), BPC.A(JS.A(line)));
            FZC.A(AKC.A(ixtadorBezierPath), BPC.A(GS.A(line)));
            FZC.A(AKC.A(ixtadorBezierPath), BPC.A(GS.A(line)));
            DVD.A(EVD.A(ixtadorBezierPath), Ixtador.Framework.Shapes.BezierConnectionMode.Cusp);
            DVD.A(EVD.A(ixtadorBezierPath), Ixtador.Framework.Shapes.BezierConnectionMode.Cusp);
            // Segment 0 spans entries 0 to 3, which are the four points added above; the path is
            // open, so isClosed is false.
            int segmentIndex = 0;
            CurveBendingAction.FitBezierSegment(ixtadorBezierPath, isClosed, segmentIndex, this.pickPoint, point);
            return ixtadorBezierPath;
        }

        /// <summary>
        /// Rebuilds the polyline as a path of up to three subpaths: a polyline up to the bent
        /// segment, the curve that replaces that segment, and a polyline after it. Example with
        /// five points and segment 2: leading points 0,1,2; curve from 2 to 3; trailing points 3,4.
        /// Returns null when the point list is empty or the arc cannot be formed.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorShape CreatePolylineCurve(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = null;
            bool curveAdded = false;
            List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
            if (ZIC.A(points) > 0)
            {
                // The parameter THE.A gives for pickPoint yields, through DJC.A, the index of the
                // first point of the segment to bend, as both loops below use it.
                Ixtador.Framework.Util.PolylineParameter parameter = THE.A(polyline, this.pickPoint);
                Ixtador.Framework.Shapes.IxtadorPath ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Path);
                CAE.A(ixtadorPath, BPC.A(DKC.A(points, 0)));
                int segmentIndex = DJC.A(ref parameter);
                List<Ixtador.Framework.Shapes.IxtadorPoint> leadingPoints = CPC.A();
                List<Ixtador.Framework.Shapes.Subpath> subpaths = GAE.A();
                for (int i = 0; i <= DJC.A(ref parameter); i++)
                {
                    APC.A(leadingPoints, BPC.A(DKC.A(points, i)));
                }
                // A single leading point, which happens when segment 0 is bent, forms no subpath
                // and is skipped.
                if (ZIC.A(leadingPoints) > 1)
                {
                    Ixtador.Framework.Shapes.PolylineSubpath leadingSubpath = XZD.A(leadingPoints);
                    TZD.A(subpaths, leadingSubpath);
                }
                if (this.bendMode == BendMode.PolylineArc)
                {
                    // The modulo wraps the segment end back to point 0 when the bent segment
                    // starts at the last point.
                    Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc = CurveBendingAction.CreateArc(DKC.A(points, segmentIndex), point, DKC.A(points, (segmentIndex + 1) % ZIC.A(points)));
                    // With no arc, curveAdded stays false and the whole method returns null rather
                    // than a path with a segment missing.
                    if (ixtadorEllipticalArc != null)
                    {
                        Ixtador.Framework.Shapes.EllipticalArcSubpath arcSubpath = RHE.A(ixtadorEllipticalArc);
                        TZD.A(subpaths, arcSubpath);
                        curveAdded = true;
                    }
                }
                else
                {
                    Ixtador.Framework.Shapes.IxtadorBezierPath ixtadorBezierPath = (Ixtador.Framework.Shapes.IxtadorBezierPath)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.BezierPath);
                    FZC.A(AKC.A(ixtadorBezierPath), BPC.A(DKC.A(points, segmentIndex)));
                    FZC.A(AKC.A(ixtadorBezierPath), BPC.A(DKC.A(points, segmentIndex)));
                    FZC.A(AKC.A(ixtadorBezierPath), BPC.A(DKC.A(points, (segmentIndex + 1) % ZIC.A(points))));
                    FZC.A(AKC.A(ixtadorBezierPath), BPC.A(DKC.A(points, (segmentIndex + 1) % ZIC.A(points))));
                    // This temporary Bézier path holds only the one segment at entries 0 to 3, so
                    // the fit uses segment 0 on an open path whatever segmentIndex is.
                    CurveBendingAction.FitBezierSegment(ixtadorBezierPath, false, 0, this.pickPoint, point);
                    Ixtador.Framework.Shapes.BezierSubpath bezierSubpath = QHE.A(ixtadorBezierPath);
                    TZD.A(subpaths, bezierSubpath);
                    curveAdded = true;
                }
                if (curveAdded)
                {
                    List<Ixtador.Framework.Shapes.IxtadorPoint> trailingPoints = CPC.A();
                    // Trailing points start at the segment's end point, so the curve shares a
                    // point with both neighbours. Bending the second-to-last segment leaves one
                    // trailing point, which is skipped, and bending from the last point leaves
                    // none.
                    for (int j = DJC.A(ref parameter) + 1; j < ZIC.A(points); j++)
                    {
                        APC.A(trailingPoints, BPC.A(DKC.A(points, j)));
                    }
                    if (ZIC.A(trailingPoints) > 1)
                    {
                        Ixtador.Framework.Shapes.PolylineSubpath trailingSubpath = XZD.A(trailingPoints);
                        TZD.A(subpaths, trailingSubpath);
                    }
                    if (WZD.A(subpaths) > 0)
                    {
                        BAE.A(ixtadorPath, subpaths);
                    }
                    ixtadorShape = ixtadorPath;
                }
            }
            return ixtadorShape;
        }

        /// <summary>
        /// Fits the cubic made of entries segmentIndex to segmentIndex+3 of AKC.A(path), so that
        /// its point nearest referencePoint moves toward targetPoint. The parameter t is found once
        /// and held fixed. AdjustFirstControlPoint then moves the control after the start anchor,
        /// and AdjustSecondControlPoint the one before the end anchor.
        /// </summary>
        public static void FitBezierSegment(Ixtador.Framework.Shapes.IxtadorBezierPath path, bool isClosed, int segmentIndex, Ixtador.Framework.Shapes.IxtadorPoint referencePoint, Ixtador.Framework.Shapes.IxtadorPoint targetPoint)
        {
            int anchorIndex = segmentIndex;
            IList<Ixtador.Framework.Shapes.IxtadorPoint> points = AKC.A(path);
            float t = CurveBendingAction.FindNearestParameter(ZJC.A(points, segmentIndex), ZJC.A(points, segmentIndex + 1), ZJC.A(points, segmentIndex + 2), ZJC.A(points, segmentIndex + 3), referencePoint);
            CurveBendingAction.AdjustFirstControlPoint(path, anchorIndex, segmentIndex, t, targetPoint);
            // On a closed path, a segment starting at YJC.A(...) minus 4 wraps, so its end anchor
            // is entry 0; otherwise the end anchor is three entries further on.
            if (isClosed)
            {
                if (anchorIndex == YJC.A(AKC.A(path)) - 4)
                {
                    anchorIndex = 0;
                }
                else
                {
                    anchorIndex += 3;
                }
            }
            else
            {
                anchorIndex += 3;
            }
            CurveBendingAction.AdjustSecondControlPoint(path, anchorIndex, segmentIndex, t, targetPoint);
        }

        /// <summary>
        /// Moves entry anchorIndex+1 by the remaining gap times 1-t, ten times, recomputing the
        /// curve point on each pass. With anchorIndex equal to segmentIndex this entry is the
        /// segment's p1, whose weight is 3t(1-t)². At t=0.5 each pass closes 0.1875 of the gap, and
        /// about 12.5% of it remains after ten passes.
        /// </summary>
        private static void AdjustFirstControlPoint(Ixtador.Framework.Shapes.IxtadorBezierPath path, int anchorIndex, int segmentIndex, float t, Ixtador.Framework.Shapes.IxtadorPoint target)
        {
            IList<Ixtador.Framework.Shapes.IxtadorPoint> points = AKC.A(path);
            for (int i = 0; i < 10; i++)
            {
                // t comes from FindNearestParameter and lies in [0,1), so GetBezierPoint does not
                // return null here.
                Ixtador.Framework.Shapes.IxtadorPoint curvePoint = CurveBendingAction.GetBezierPoint(ZJC.A(points, segmentIndex), ZJC.A(points, segmentIndex + 1), ZJC.A(points, segmentIndex + 2), ZJC.A(points, segmentIndex + 3), t);
                float dx = LK.A(target) - LK.A(curvePoint);
                float dy = KK.A(target) - KK.A(curvePoint);
                float weight = 1f - t;
                Ixtador.Framework.Shapes.IxtadorPoint controlPoint = ZJC.A(points, anchorIndex + 1);
                JM.A(ZJC.A(points, anchorIndex + 1), LK.A(controlPoint) + dx * weight, KK.A(controlPoint) + dy * weight);
            }
        }

        /// <summary>
        /// Moves the control point before the end anchor by the gap times t, fifteen times. The
        /// anchorIndex 0 branch is reached when FitBezierSegment wrapped a closed path. It moves
        /// entry YJC.A(...) minus 2, which is segmentIndex+2 of that last segment, the same
        /// relative control point the other branches reach at anchorIndex-1. At t=0.5 that weight
        /// is 3t²(1-t)=0.375, so each pass again closes 0.1875 of the gap.
        /// </summary>
        private static void AdjustSecondControlPoint(Ixtador.Framework.Shapes.IxtadorBezierPath path, int anchorIndex, int segmentIndex, float t, Ixtador.Framework.Shapes.IxtadorPoint target)
        {
            IList<Ixtador.Framework.Shapes.IxtadorPoint> points = AKC.A(path);
            if (YJC.A(points) == 4)
            {
                for (int i = 0; i < 15; i++)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint curvePoint = CurveBendingAction.GetBezierPoint(ZJC.A(points, segmentIndex), ZJC.A(points, segmentIndex + 1), ZJC.A(points, segmentIndex + 2), ZJC.A(points, segmentIndex + 3), t);
                    float dx = LK.A(target) - LK.A(curvePoint);
                    float dy = KK.A(target) - KK.A(curvePoint);
                    float weight = t;
                    Ixtador.Framework.Shapes.IxtadorPoint controlPoint = ZJC.A(points, anchorIndex - 1);
                    JM.A(ZJC.A(points, anchorIndex - 1), LK.A(controlPoint) + dx * weight, KK.A(controlPoint) + dy * weight);
                }
            }
            else if (anchorIndex == 0)
            {
                for (int j = 0; j < 15; j++)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint curvePoint = CurveBendingAction.GetBezierPoint(ZJC.A(points, segmentIndex), ZJC.A(points, segmentIndex + 1), ZJC.A(points, segmentIndex + 2), ZJC.A(points, segmentIndex + 3), t);
                    float dx = LK.A(target) - LK.A(curvePoint);
                    float dy = KK.A(target) - KK.A(curvePoint);
                    float weight = t;
                    Ixtador.Framework.Shapes.IxtadorPoint controlPoint = ZJC.A(points, YJC.A(AKC.A(path)) - 2);
                    JM.A(ZJC.A(points, YJC.A(AKC.A(path)) - 2), LK.A(controlPoint) + dx * weight, KK.A(controlPoint) + dy * weight);
                }
            }
            else if (anchorIndex == YJC.A(points) - 1)
            {
                for (int k = 0; k < 15; k++)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint curvePoint = CurveBendingAction.GetBezierPoint(ZJC.A(points, segmentIndex), ZJC.A(points, segmentIndex + 1), ZJC.A(points, segmentIndex + 2), ZJC.A(points, segmentIndex + 3), t);
                    float dx = LK.A(target) - LK.A(curvePoint);
                    float dy = KK.A(target) - KK.A(curvePoint);
                    float weight = t;
                    Ixtador.Framework.Shapes.IxtadorPoint controlPoint = ZJC.A(points, anchorIndex - 1);
                    JM.A(ZJC.A(points, anchorIndex - 1), LK.A(controlPoint) + dx * weight, KK.A(controlPoint) + dy * weight);
                }
            }
            else
            {
                for (int l = 0; l < 15; l++)
                {
                    Ixtador.Framework.Shapes.IxtadorPoint curvePoint = CurveBendingAction.GetBezierPoint(ZJC.A(points, segmentIndex), ZJC.A(points, segmentIndex + 1), ZJC.A(points, segmentIndex + 2), ZJC.A(points, segmentIndex + 3), t);
                    float dx = LK.A(target) - LK.A(curvePoint);
                    float dy = KK.A(target) - KK.A(curvePoint);
                    float weight = t;
                    Ixtador.Framework.Shapes.IxtadorPoint controlPoint = ZJC.A(points, anchorIndex - 1);
                    JM.A(ZJC.A(points, anchorIndex - 1), LK.A(controlPoint) + dx * weight, KK.A(controlPoint) + dy * weight);
                }
            }
        }

        /// <summary>
        /// Evaluates the cubic Bézier with the Bernstein weights (1-t)³, 3t(1-t)², 3t²(1-t) and t³,
        /// and returns null outside 0 to 1. Example: t=0.5 gives weights 0.125, 0.375, 0.375,
        /// 0.125.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint GetBezierPoint(Ixtador.Framework.Shapes.IxtadorPoint p0, Ixtador.Framework.Shapes.IxtadorPoint p1, Ixtador.Framework.Shapes.IxtadorPoint p2, Ixtador.Framework.Shapes.IxtadorPoint p3, float parameter)
        {
            Ixtador.Framework.Shapes.IxtadorPoint result = null;
            if (parameter >= 0f)
            {
                if (parameter <= 1f)
                {
                    float t = parameter;
                    result = OM.A();
                    float x = (1f - t) * (1f - t) * (1f - t) * LK.A(p0) + 3f * t * (1f - t) * (1f - t) * LK.A(p1) + 3f * t * t * (1f - t) * LK.A(p2) + t * t * t * LK.A(p3);
                    float y = (1f - t) * (1f - t) * (1f - t) * KK.A(p0) + 3f * t * (1f - t) * (1f - t) * KK.A(p1) + 3f * t * t * (1f - t) * KK.A(p2) + t * t * t * KK.A(p3);
                    IS.A(result, x);
                    FS.A(result, y);
                }
            }
            return result;
        }

        /// <summary>
        /// Samples the cubic at t = 0, 0.0005, 0.001 and so on below 1, about 2000 samples, and
        /// keeps the t with the smallest QRD.A value against target. The strict comparison keeps
        /// the earliest t on ties, and t=1 itself is never sampled. If no sample beats
        /// Single.MaxValue, the result stays 0.
        /// </summary>
        private static float FindNearestParameter(Ixtador.Framework.Shapes.IxtadorPoint p0, Ixtador.Framework.Shapes.IxtadorPoint p1, Ixtador.Framework.Shapes.IxtadorPoint p2, Ixtador.Framework.Shapes.IxtadorPoint p3, Ixtador.Framework.Shapes.IxtadorPoint target)
        {
            float step = 0.0005f;
            float minDistance = Single.MaxValue;
            float result = 0f;
            for (float t = 0f; t < 1f; t += step)
            {
                float x = (1f - t) * (1f - t) * (1f - t) * LK.A(p0) + 3f * t * (1f - t) * (1f - t) * LK.A(p1) + 3f * t * t * (1f - t) * LK.A(p2) + t * t * t * LK.A(p3);
                float y = (1f - t) * (1f - t) * (1f - t) * KK.A(p0) + 3f * t * (1f - t) * (1f - t) * KK.A(p1) + 3f * t * t * (1f - t) * KK.A(p2) + t * t * t * KK.A(p3);
                float distance = QRD.A(target, x, y);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = t;
                }
            }
            return result;
        }

        /// <summary>
        /// Intersects the perpendicular bisectors of two chords, each written as y = slope·x +
        /// intercept through the chord's midpoint. Example (0,0), (1,1), (2,0): slopes -1 and 1,
        /// intercepts 1 and -1, so centerX = (-1-1)/(-1-1) = 1 and centerY = 0. Returns null when
        /// the YKC.A checks match, all x or all y are equal, or the slopes are equal.
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint GetCircleCenter(Ixtador.Framework.Shapes.IxtadorPoint first, Ixtador.Framework.Shapes.IxtadorPoint second, Ixtador.Framework.Shapes.IxtadorPoint third)
        {
            Ixtador.Framework.Shapes.IxtadorPoint result = null;
            float angleFirstSecond = YKC.A(first, second);
            float angleFirstThird = YKC.A(first, third);
            float angleThirdFirst = YKC.A(third, first);
            float tolerance = (float)CLC.A(0.019999999552965164);
            bool isValid = false;
            // YKC.A from first to second is compared against first to third and against third to
            // first, within the CLC.A tolerance. A match on either comparison means no center is
            // computed.
            if (!VIC.A(angleFirstSecond, angleFirstThird, tolerance))
            {
                if (!VIC.A(angleFirstSecond, angleThirdFirst, tolerance))
                {
                    isValid = true;
                    double centerX = 0.0;
                    double centerY = 0.0;
                    double slope1 = 0.0;
                    double slope2 = 0.0;
                    double intercept1 = 0.0;
                    double intercept2 = 0.0;
                    double x1 = (double)LK.A(first);
                    double y1 = (double)KK.A(first);
                    double x2 = (double)LK.A(second);
                    double y2 = (double)KK.A(second);
                    double x3 = (double)LK.A(third);
                    double y3 = (double)KK.A(third);
                    // When all three y or all three x are equal, the center is not reported,
                    // though the arithmetic below still runs.
                    if ((y1 == y2 && y1 == y3) || (x1 == x2 && x1 == x3))
                    {
                        isValid = false;
                    }
                    // A chord whose ends share y has a vertical bisector with no finite slope. So
                    // chord first-to-second is replaced by first-to-third when y2 equals y1, and
                    // chord second-to-third is replaced by first-to-third when y2 equals y3.
                    if (y2 == y1)
                    {
                        slope1 = -(x3 - x1) / (y3 - y1);
                        slope2 = -(x2 - x3) / (y2 - y3);
                        intercept1 = (y1 + y3) / 2.0 - slope1 * (x1 + x3) / 2.0;
                        intercept2 = (y2 + y3) / 2.0 - slope2 * (x2 + x3) / 2.0;
                    }
                    else if (y2 == y3)
                    {
                        slope1 = -(x2 - x1) / (y2 - y1);
                        slope2 = -(x1 - x3) / (y1 - y3);
                        intercept1 = (y1 + y2) / 2.0 - slope1 * (x1 + x2) / 2.0;
                        intercept2 = (y1 + y3) / 2.0 - slope2 * (x1 + x3) / 2.0;
                    }
                    else
                    {
                        slope1 = -(x2 - x1) / (y2 - y1);
                        slope2 = -(x2 - x3) / (y2 - y3);
                        intercept1 = (y1 + y2) / 2.0 - slope1 * (x1 + x2) / 2.0;
                        intercept2 = (y2 + y3) / 2.0 - slope2 * (x2 + x3) / 2.0;
                    }
                    // Equal slopes mean the bisectors are parallel and never meet, so no center
                    // exists.
                    if (slope1 != slope2)
                    {
                        centerX = (intercept2 - intercept1) / (slope1 - slope2);
                        centerY = (slope1 * intercept2 - slope2 * intercept1) / (slope1 - slope2);
                    }
                    else
                    {
                        isValid = false;
                    }
                    if (isValid)
                    {
                        result = GM.A((float)centerX, (float)centerY);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the signed difference from startAngle to endAngle. When BTD.A(middleAngle,
        /// fromAngle, sweep) is false, it goes the other way by subtracting or adding 6.2831855.
        /// Example: a sweep of 1.0 becomes -5.2831855.
        /// </summary>
        private static float GetSweepAngle(Ixtador.Framework.Shapes.IxtadorPoint start, Ixtador.Framework.Shapes.IxtadorPoint middle, Ixtador.Framework.Shapes.IxtadorPoint end, Ixtador.Framework.Shapes.IxtadorPoint center)
        {
            float startAngle = YKC.A(center, start);
            float endAngle = YKC.A(center, end);
            float middleAngle = YKC.A(center, middle);
            float fromAngle = startAngle;
            float sweep = endAngle - fromAngle;
            if (!BTD.A(middleAngle, fromAngle, sweep))
            {
                if (sweep > 0f)
                {
                    sweep -= 6.2831855f;
                }
                else
                {
                    sweep += 6.2831855f;
                }
            }
            return sweep;
        }

        /// <summary>
        /// Each mode switch drops the preview, so a shape built for the old mode is neither drawn
        /// nor committed as the fallback; the next MouseMove rebuilds it.
        /// </summary>
        private void OnLineArcMenuClick(object sender, EventArgs e)
        {
            this.bendMode = CurveBendingAction.BendMode.LineArc;
            this.previewShape = null;
        }

        private void OnLineBezierMenuClick(object sender, EventArgs e)
        {
            this.bendMode = CurveBendingAction.BendMode.LineBezier;
            this.previewShape = null;
        }

        private void OnPolylineArcMenuClick(object sender, EventArgs e)
        {
            this.bendMode = CurveBendingAction.BendMode.PolylineArc;
            this.previewShape = null;
        }

        private void OnPolylineBezierMenuClick(object sender, EventArgs e)
        {
            this.bendMode = CurveBendingAction.BendMode.PolylineBezier;
            this.previewShape = null;
        }

        /// <summary>
        /// Action가 종료되었을 때 발생하는 이벤트
        /// </summary>
        public event EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> ActionCompleted
        {
            // Lock-free subscription: the new delegate is built with NL.A and published with
            // Interlocked.CompareExchange, retrying if another thread replaced the field between
            // the read and the swap.
            add
            {
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> value2 = (EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>)NL.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>>(ref this.actionCompleted, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
            // Same retry loop as add, with OL.A building the new delegate.
            remove
            {
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> value2 = (EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>)OL.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>>(ref this.actionCompleted, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
        }

        /// <summary>
        /// Only the PickingPoint state draws. In Ready, MouseMove already builds previews, but
        /// nothing is shown until the press.
        /// </summary>
        public void Draw(Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            if (this.state == CurveBendingAction.ActionState.PickingPoint)
            {
                if (this.previewShape != null)
                {
                    EM.A(graphics, IAC.A(CJ.A(this.actionReceiver)));
                    KUD.A(graphics, this.previewShape);
                }
            }
        }

        /// <summary>
        /// The target's type picks which pair of items is added. The item for the current mode gets
        /// false from AHE.A and the other item gets true. In the polyline branch, a bendMode that
        /// is neither polyline mode leaves both items untouched.
        /// </summary>
        public void AppendToContextMenu(IList<Ixtador.Forms.Cad.ContextMenuItemInfo> menus)
        {
            if (this.lineArcMenu == null)
            {
                // VH.A(34653) is shared by both arc items, and VH.A(34715) by both Bézier items.
                this.lineArcMenu = UXC.A(VH.A(51638), VH.A(34653), new EventHandler(this.OnLineArcMenuClick));
            }
            if (this.lineBezierMenu == null)
            {
                this.lineBezierMenu = UXC.A(VH.A(51671), VH.A(34715), new EventHandler(this.OnLineBezierMenuClick));
            }
            if (this.polylineArcMenu == null)
            {
                this.polylineArcMenu = UXC.A(VH.A(51710), VH.A(34653), new EventHandler(this.OnPolylineArcMenuClick));
            }
            if (this.polylineBezierMenu == null)
            {
                this.polylineBezierMenu = UXC.A(VH.A(51767), VH.A(34715), new EventHandler(this.OnPolylineBezierMenuClick));
            }
            if (XR.A(this.targetShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
            {
                TXC.A(menus, this.lineArcMenu);
                TXC.A(menus, this.lineBezierMenu);
                if (this.bendMode == BendMode.LineArc)
                {
                    AHE.A(this.lineArcMenu, false);
                    AHE.A(this.lineBezierMenu, true);
                }
                else
                {
                    AHE.A(this.lineArcMenu, true);
                    AHE.A(this.lineBezierMenu, false);
                }
            }
            else
            {
                TXC.A(menus, this.polylineArcMenu);
                TXC.A(menus, this.polylineBezierMenu);
                if (this.bendMode == BendMode.PolylineArc)
                {
                    AHE.A(this.polylineBezierMenu, true);
                    AHE.A(this.polylineArcMenu, false);
                }
                else if (this.bendMode == BendMode.PolylineBezier)
                {
                    AHE.A(this.polylineBezierMenu, false);
                    AHE.A(this.polylineArcMenu, true);
                }
            }
        }

        /// <summary>
        /// 초기화. Action이 실행이 되면 초기화하기 위한 단계
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            this.actionReceiver = actReceiver;
            // Fresh points on each run keep pickPoint and mousePoint from an earlier run out of
            // this one.
            this.mousePoint = OM.A();
            this.pickPoint = OM.A();
            // Only the first shape in the list is used, and only a line or polyline starts the
            // action, in Ready with the arc mode for its type. For any other shape, or an empty
            // list, ActionCompleted is raised at once with CQB.A().
            IList<Ixtador.Framework.Shapes.IxtadorShape> list = FW.A(this.actionReceiver);
            bool started = false;
            if (ZS.A(list) > 0)
            {
                this.targetShape = AT.A(list, 0);
                if (XR.A(this.targetShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line || XR.A(this.targetShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                {
                    this.bendMode = ((XR.A(this.targetShape) == Ixtador.Framework.Shapes.IxtadorShapeType.Line) ? BendMode.LineArc : BendMode.PolylineArc);
                    this.state = ActionState.Ready;
                    started = true;
                }
            }
            if (!started && this.actionCompleted != null)
            {
                BQB.A(this.actionCompleted, this, CQB.A());
            }
        }

        public void KeyDown(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
            // Escape ends the action even before any press. A running point picker gets WQB.A,
            // completion is raised with VQB.A(true), and the action layers are invalidated.
            if (QZ.A(keyEventArgs) == Keys.Escape)
            {
                if (this.state == CurveBendingAction.ActionState.PickingPoint)
                {
                    WQB.A(this.pointGettingAction);
                }
                if (this.actionCompleted != null)
                {
                    BQB.A(this.actionCompleted, this, VQB.A(true));
                }
                HP.A(this.actionReceiver, Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
            }
        }

        public void KeyUp(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            // Only a press in Ready acts; presses in any other state do nothing here.
            if (this.state == CurveBendingAction.ActionState.Ready)
            {
                this.state = CurveBendingAction.ActionState.PickingPoint;
                Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = OM.A();
                IS.A(ixtadorPoint, IZ.A(mouseEventArgs));
                FS.A(ixtadorPoint, HZ.A(mouseEventArgs));
                Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = ixtadorPoint;
                MM.A(this.pickPoint, ixtadorPoint2);
                this.pointGettingAction = SQB.A(this.actionReceiver);
                VXC.A(this.pointGettingAction, ixtadorPoint2);
                QQB.A(this.pointGettingAction, VH.A(34465));
                // The completion handler is attached before AN.A and OQB.A receive the sub-action,
                // so it is already in place when the picker runs.
                PQB.A(this.pointGettingAction, new EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>(this.OnPointGettingCompleted));
                AN.A(this.actionReceiver, this.pointGettingAction);
                OQB.A(this.pointGettingAction, this.actionReceiver);
                UQB.A(mouseEventArgs, true);
            }
        }

        public void MouseMove(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            JM.A(this.mousePoint, IZ.A(mouseEventArgs), HZ.A(mouseEventArgs));
            // A preview is built on every move, in any state, and a null result keeps the previous
            // preview rather than clearing it.
            Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = this.CreateBentShape(this.targetShape, this.bendMode, this.mousePoint);
            if (ixtadorShape != null)
            {
                this.previewShape = ixtadorShape;
            }
            UQB.A(mouseEventArgs, true);
        }

        public void MouseUp(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            // Follows the same steps as the Escape path in KeyDown.
            if (this.state == ActionState.PickingPoint)
            {
                WQB.A(this.pointGettingAction);
            }
            if (this.actionCompleted != null)
            {
                BQB.A(this.actionCompleted, this, VQB.A(true));
            }
            HP.A(this.actionReceiver, InvalidateViewLevels.ActionLayers);
        }
    }
}

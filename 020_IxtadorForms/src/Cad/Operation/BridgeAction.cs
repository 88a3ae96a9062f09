/*
 * Lets the user join two curves with a bridge of a given width: pick a first shape, pick a second,
 * then either commit at once with a stored width or enter a width first, after which the picked
 * shapes are deleted and the bridge shapes are added. The work is handed to child actions from the
 * receiver (two shape-getting actions and one length-getting action), each pushed on the receiver,
 * and their completion handlers move _state from SelectObjects to SelectRange to EditThickness and
 * finally Update. The bridge ends _PointA and _PointB are shared state: MouseMove and
 * Shape2SelectedHandler recompute them through InternalCalculate, which intersects the line
 * between the two reference points with each shape and may snap the second end onto a normal or
 * foot point. CalParallelShape turns the ends and the width into bridge shapes kept in
 * _ParallelShape for preview, and UpdateParallelShape commits them inside one undo token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad.Insert;


namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 在两个形状之间创建桥接形状的操作类
    /// </summary>
    public class BridgeAction : IAction
    {
        #region 操作状态

        /// <summary>
        /// 操作状态
        /// </summary>
        enum ActionState
        {
            /// <summary>
            /// Draw, MouseMove, MouseDown, KeyDown and Terminate read these values to decide which
            /// child action is live and what to show.
            /// </summary>
            SelectObjects = 1,      // 等待选择第一个形状

            SelectRange = 2,        // 等待选择第二个形状

            EditThickness = 3,      // 修改桥接的宽度

            /// <summary>
            /// Update is 0, so a freshly constructed action reads as Update until Initialize sets
            /// SelectObjects; in that state Draw, KeyDown and Terminate terminate no child.
            /// </summary>
            Update = 0              // 完成修改
        }

        #endregion

        #region 成员变量

        // Cad view控件
        private IActionReceiver _actReceiver;

        // 需要处理的形状1
        private ShapeGettingAction _Shape1;

        // 需要处理的形状2
        private ShapeGettingAction _Shape2;

        // 桥接宽度
        private LengthGettingAction _Length;

        // 当前操作状态
        private ActionState _state;

        // 标志变量，表示鼠标是否接近形状
        private bool _IsShape;

        // 标志变量，表示是否使用默认宽度直接桥接
        private bool _IsParallel;

        // 存储桥接形状的集合
        private List<IxtadorShape> _ParallelShape;

        // 桥接的宽度
        private float _Origin_Thickness;

        // 鼠标右键菜单项
        private ContextMenuItemInfo _MenuItemInfo;

        // 桥接线的起始坐标
        private IxtadorPoint _PointA;

        // 桥接线的终止坐标
        private IxtadorPoint _PointB;

        // 操作完成通知的事件
        private EventHandler<ActionResultEventArgs> _ActionCompleted;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public BridgeAction()
        {
            // 0.1 is the width used when bridging directly and the starting cursor offset for the
            // width step; Initialize must still run before any other member, because the receiver,
            // the preview list and the first child are created there.
            this._Origin_Thickness = 0.1f;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="bridgeWithDefaultGap">是否使用默认宽度直接桥接</param>
        public BridgeAction(bool bridgeWithDefaultGap)
        {
            // With true, the width step is skipped: once the second shape is picked,
            // UpdateParallelShape commits at once with this default width.
            this._Origin_Thickness = 0.1f;
            this._IsParallel = bridgeWithDefaultGap;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="bridgeWithDefaultGap">是否使用默认宽度直接桥接</param>
        /// <param name="gap">桥接宽度</param>
        public BridgeAction(bool bridgeWithDefaultGap, float gap)
        {
            // gap is stored without a check; a gap of 0 makes CalParallelShape return false, so
            // direct bridging then finishes without adding any shapes.
            this._Origin_Thickness = gap;
            this._IsParallel = bridgeWithDefaultGap;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 形状的选中事件处理函数
        /// </summary>
        /// <param name="sender"></param>事件触发者
        /// <param name="e"></param>事件参数
        private void Shape1SelectedHandler(object sender, ActionResultEventArgs e)
        {
            // The child is taken off the receiver before anything else, on every path including
            // cancel.
            this._actReceiver.RemoveAction(this._Shape1);
            if (e.IsCanceled)
            {
                // On cancel this handler raises nothing and leaves the state at SelectObjects.
                return;
            }

            // Both a shape and the clicked point are required, because that point later anchors
            // the line that locates the bridge ends.
            if (_Shape1 != null
                && _Shape1.AcquiredShapes.Count > 0 && _Shape1.ClickedPoint != null)
            {
                // The second pick is filtered by the same hidden-shape check as the first.
                EventHandler<ShapeValidationEventArgs> handler = new EventHandler<ShapeValidationEventArgs>(ValidateSelectedShape);
                this._Shape2 = this._actReceiver.CreateShapeGettingAction();
                // ActionCompleted is subscribed before the child is pushed and initialized, the
                // same order Initialize uses for the first pick.
                this._Shape2.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.Shape2SelectedHandler);
                this._actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                this._actReceiver.PushAction(this._Shape2);
                this._Shape2.Initialize(this._actReceiver, SelectionMethods.ClickOnTheShape, handler);

                // From here MouseMove recomputes the bridge ends against the cursor on every move.
                _state = ActionState.SelectRange;
            }
            else
            {
                // A click on nothing, or a pick emptied by ValidateSelectedShape, ends the whole
                // action without a second pick.
                if (this._ActionCompleted != null)
                {
                    this._ActionCompleted(this, new ActionResultEventArgs(true));
                }
                this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                this._state = ActionState.Update;
            }
        }

        /// <summary>
        /// 形状的选中事件处理函数
        /// </summary>
        /// <param name="sender"></param>事件触发者
        /// <param name="e"></param>事件参数
        private void Shape2SelectedHandler(object sender, ActionResultEventArgs e)
        {
            // As with the first pick, the child is removed before the cancel check, so a cancelled
            // second pick leaves the state at SelectRange.
            this._actReceiver.RemoveAction(this._Shape2);
            if (e.IsCanceled)
            {
                return;
            }

            // In width-editing mode the ends are recomputed from the two clicked points; in direct
            // mode the ends keep whatever MouseMove last computed against the cursor.
            if (!this._IsParallel)
            {
                // The ends are cleared first because InternalCalculate leaves them untouched when
                // it skips a pair, and stale ends would otherwise pass the check below.
                this._PointA = null;
                this._PointB = null;
                IList<IxtadorShape> tmpSelectedShape1 = this._Shape1.AcquiredShapes;
                IList<IxtadorShape> tmpSelectedShape2 = this._Shape2.AcquiredShapes;
                if (tmpSelectedShape1 != null && tmpSelectedShape1.Count > 0 && tmpSelectedShape2 != null)
                {
                    if (tmpSelectedShape2.Count > 0)
                    {
                        if (this._Shape1.ClickedPoint != null)
                        {
                            if (this._Shape2.ClickedPoint != null)
                            {
                                // The second click is the target end; InternalCalculate may still
                                // move _PointB onto a nearby normal or foot point.
                                InternalCalculate(tmpSelectedShape1[0], tmpSelectedShape2[0], this._Shape1.ClickedPoint, this._Shape2.ClickedPoint);
                            }
                        }
                    }
                }
                if (this._PointA != null && this._PointB != null)
                {
                    // The width input is anchored at the middle of the bridge line.
                    IxtadorPoint tmpMidPoint = IxtadorPoint.MidPoint(this._PointA, this._PointB);
                    //两点连线的角度
                    float tmpRotate = IxtadorMath.LineAngle(this._PointA, this._PointB);
                    this._Length = this._actReceiver.CreateLengthGettingAction();
                    this._Length.EndPointTooltip = this._actReceiver.GetLocalizeString(global::A.VH.A(48));
                    this._Length.StartPointTooltip = this._actReceiver.GetLocalizeString(global::A.VH.A(28));
                    this._actReceiver.PushAction(this._Length);
                    this._Length.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.LengtgetActionCompletedHandler);
                    EventHandler<LengthValidationEventArgs> tmpValidator = new EventHandler<LengthValidationEventArgs>(this.ValidateSelectedLength);
                    // Adding π/2 to the line angle turns the length input across the bridge line
                    // instead of along it; the validator is ValidateSelectedLength, which rebuilds
                    // the preview for each length it checks.
                    this._Length.Initialize(this._actReceiver, tmpMidPoint, tmpRotate + (float)System.Math.PI / 2, true, tmpValidator);
                    this._state = ActionState.EditThickness;
                    float _Thickness = this._Origin_Thickness;
                    // The cursor starts at the stored width away from the midpoint, e.g. a
                    // horizontal bridge (angle 0) with width 0.1 puts it at (mid.X + 0, mid.Y +
                    // 0.1).
                    this._actReceiver.SetCursorPosition(tmpMidPoint.X + _Thickness * (float)System.Math.Sin(tmpRotate), tmpMidPoint.Y + _Thickness * (float)System.Math.Cos(tmpRotate));
                    // Fills _ParallelShape with a preview at the stored width; Draw shows that
                    // list while the state is EditThickness.
                    bool isOK = CalParallelShape();
                    this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    return;
                }
                else
                {
                    // Without two usable ends the action ends here and the document is not
                    // changed.
                    if (this._ActionCompleted != null)
                        this._ActionCompleted(this, new ActionResultEventArgs(true));
                    this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    this._state = ActionState.Update;
                    return;
                }
            }
            else
            {
                // Direct mode commits immediately with _Origin_Thickness and the ends from the
                // last mouse move.
                UpdateParallelShape();
            }
        }
        /// <summary>
        /// 验证所选形状有效性的回调函数
        /// </summary>
        /// <param name="sender"></param>事件触发者
        /// <param name="e"></param>验证的结果
        private void ValidateSelectedShape(object sender, ShapeValidationEventArgs e)
        {
            // Only the first shape of the pick is tested, matching the later code that reads only
            // index 0 of each pick.
            IList<IxtadorShape> tmp = e.SelectedShapeList;
            bool flag = false;
            if (tmp != null)
            {
                if (tmp.Count > 0)
                {
                    // The pick is refused when its first shape is hidden or on a hidden layer.
                    if (CanvasUtil.IsShapeIsHiddenOrInHiddenLayer(tmp[0], this._actReceiver.Document, new ShapeCompositeIndexSearcher(this._actReceiver.Document)))
                    {
                        flag = true;
                    }
                }
            }
            if (flag)
            {
                // A refused pick is emptied, so it counts as a click on nothing.
                for (int i = tmp.Count - 1; i >= 0; i--)
                {
                    // The list from the event args is emptied in place; removing from the last
                    // index down keeps every index valid while the count shrinks.
                    tmp.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 桥接宽度输入的完成事件
        /// </summary>
        /// <param name="sender"></param>事件触发者
        /// <param name="e"></param>事件参数
        private void LengtgetActionCompletedHandler(object sender, ActionResultEventArgs e)
        {
            // The length child is removed before the cancel check, as with the shape picks.
            this._actReceiver.RemoveAction(this._Length);
            if (!e.IsCanceled)
            {             
                // The accepted length becomes the width and the bridge is committed; on cancel
                // nothing is committed and the state stays EditThickness.
                this._Origin_Thickness = this._Length.Length;
                UpdateParallelShape();         
            }
        }

        /// <summary>
        /// 桥接宽度的验证函数
        /// </summary>
        /// <param name="sender"></param>事件触发者
        /// <param name="e"></param>事件参数
        private void ValidateSelectedLength(object sender, LengthValidationEventArgs e)
        {
            // A candidate width is judged by actually building the bridge with it, so a width the
            // builders cannot realise is refused.
            float tmpThickness = e.Length;
            // Zero and negative widths are refused before _Origin_Thickness is touched, e.g. -0.5
            // leaves the previous width and preview in place.
            if (tmpThickness <= 0)
            {
                e.ErrorMessage = global::A.VH.A(51014);
                e.LengthIsValid = false;
                return;
            }
            // Stored before building because CalParallelShape reads the field; a width refused by
            // the build below stays stored, while _ParallelShape keeps the last successful
            // preview.
            this._Origin_Thickness = tmpThickness;
            if (!CalParallelShape())
            {
                e.ErrorMessage = global::A.VH.A(51091);
                e.LengthIsValid = false;
                return;
            }
            else
            {
                e.LengthIsValid = true;
            }
        }

        /// <summary>
        /// 计算两个形状之间的桥接形状
        /// </summary>
        /// <returns>是否成功计算</returns>
        private bool CalParallelShape()
        {
            // Returns true only when a bridge builder succeeds; a zero width, an empty pick or a
            // missing end give false without building.
            bool flag = false;
            if (this._Origin_Thickness != 0)
            {
                IList<IxtadorShape> tmpSelectedShape1 = this._Shape1.AcquiredShapes;
                IList<IxtadorShape> tmpSelectedShape2 = this._Shape2.AcquiredShapes;
                // Builders write into this scratch list, so a failed build never leaves a
                // half-filled preview.
                List<IxtadorShape> tmpShapes = new List<IxtadorShape>();
                if (tmpSelectedShape1 != null && tmpSelectedShape1.Count > 0
                    && tmpSelectedShape2 != null && tmpSelectedShape2.Count > 0)
                {
                    if (this._PointA != null && this._PointB != null)
                    {
                        // Only the first shape of each pick takes part in the bridge.
                        flag = Parallelogram(tmpSelectedShape1[0], tmpSelectedShape2[0], this._PointA, this._PointB, this._Origin_Thickness, tmpShapes);
                    }
                }
                if (flag)
                {
                    // The preview is replaced only on success; after a failure the previous
                    // preview survives.
                    this._ParallelShape.Clear();
                    this._ParallelShape.AddRange(tmpShapes);
                }
            }
            return flag;
        }

        /// <summary>
        /// 在当前view控件上添加桥接形状
        /// </summary>
        private void UpdateParallelShape()
        {
            // The bridge is rebuilt with the current width before committing, so the committed
            // shapes match the final width rather than an earlier preview.
            if (CalParallelShape())
            {
                // A successful build that yields no shapes ends the action without touching the
                // document.
                if (this._ParallelShape.Count > 0)
                {
                    // Everything between issuing and returning the token becomes one undo step.
                    // The picked shapes are deleted before the bridge shapes are added, so undo
                    // restores them together.
                    ActionToken token = this._actReceiver.UndoRedoStack.IssueNewToken(this._actReceiver.CanvasId, global::A.VH.A(51206));
                    this._actReceiver.DeleteShapes(this._Shape1.AcquiredShapes);
                    if (this._Shape1.AcquiredShapes.Count > 0)
                    {
                        if (this._Shape2.AcquiredShapes.Count > 0)
                        {
                            // When both picks hit the same shape it is deleted only once, so undo
                            // does not restore it twice.
                            if (this._Shape1.AcquiredShapes[0] != this._Shape2.AcquiredShapes[0])
                            {
                                this._actReceiver.DeleteShapes(this._Shape2.AcquiredShapes);
                            }
                        }
                    }
                    // The shapes are added inside the open token, so they undo in the same step
                    // as the deletions.
                    this._actReceiver.AddNewShapes(this._ParallelShape);
                    if (this._ActionCompleted != null)
                        this._ActionCompleted(this, new ActionResultEventArgs(true));
                    this._actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    // The token is returned last, after the deletions, the additions, the
                    // completion event and the view refresh.
                    this._actReceiver.UndoRedoStack.ReturnToken(token);
                }
                else
                {
                    // Nothing was built, so only the action layers need a redraw.
                    if (this._ActionCompleted != null)
                        this._ActionCompleted(this, new ActionResultEventArgs(true));
                    this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }
            }
            else
            {
                // A failed build also ends the action, leaving both picked shapes in place.
                if (this._ActionCompleted != null)
                    this._ActionCompleted(this, new ActionResultEventArgs(true));
                this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
            // Every path ends in Update, so Draw stops showing the preview and Escape no longer
            // terminates a child.
            this._state = ActionState.Update;
        }

        /// <summary>
        /// 计算两个形状上的桥接点
        /// </summary>
        /// <param name="shapeA">第一个形状</param>
        /// <param name="shapeB">第二个形状</param>
        /// <param name="A">第一个形状上的选取点</param>
        /// <param name="B">第二个形状上的选取点或鼠标位置</param>
        private void InternalCalculate(IxtadorShape shapeA, IxtadorShape shapeB, IxtadorPoint A, IxtadorPoint B)
        { 
            // FindShapeIndex is looked up for both shapes, and only their layer indexes are
            // compared.
            bool AreSameLayerId = (this._actReceiver.FindShapeIndex(shapeA).LayerIndex == this._actReceiver.FindShapeIndex(shapeB).LayerIndex);
            // Ends are computed unless both shapes share a layer and the first is a line; in that
            // case _PointA and _PointB keep whatever the caller set.
            if (!AreSameLayerId || IsNotLine(shapeA))
            {          
                // Both ends lie on the straight line through the two reference points, e.g.
                // references (0,0) and (10,0) meet each shape along y = 0 on the part that
                // contains its own reference point.
                LineEquation AB = new LineEquation(A, B);
                _PointA = Intersection(AB, shapeA, A);
                _PointB = Intersection(AB, shapeB, B);
                if (_PointA != null && _PointB != null)
                {
                    //两点重合时无法桥接
                    if (AreSameLayerId && _PointA.Equals(_PointB))
                    {
                        _PointA = null;
                        _PointB = null;
                    }
                    else
                        GetIntersectPoint(shapeA, shapeB, _PointA, _PointB);
                }
            }
            return;
        }

        private static bool IsNotLine(IxtadorShape item)
        {
            // Any type other than Line, including Polyline, counts as not a line here.
            return !(item.ShapeType == IxtadorShapeType.Line);
        }

        #region 获取点到形状的垂足
        /// <summary>
        /// 计算两个桥接终点的候选点：第一个形状在AP1处的法线与第二个形状的交点，
        /// 以及AP1到第二个形状的垂足，取离targetAP2较近的一个
        /// </summary>
        /// <param name="shapeA">第一个形状</param>
        /// <param name="shapeB">第二个形状</param>
        /// <param name="AP1">第一个形状上的桥接点</param>
        /// <param name="targetAP2">第二个形状上的桥接点</param>
        /// <returns>候选点</returns>
        private static IxtadorPoint Intersection(IxtadorShape shapeA, IxtadorShape shapeB, IxtadorPoint AP1, IxtadorPoint targetAP2)
        {
            // Two candidates for the second end: where the first shape's normal at AP1 meets
            // shapeB, and the foot of AP1 on shapeB nearest targetAP2.
            IxtadorPoint result = null;
            IxtadorPoint normalPoint = NormalIntersection(shapeA, shapeB, AP1, targetAP2);
            IxtadorPoint footPoint = Intersection(shapeB, AP1, targetAP2);
            if (normalPoint != null && footPoint != null)
            {
                float normalDistance = IxtadorMath.PointDistance(normalPoint, targetAP2);
                float footDistance = IxtadorMath.PointDistance(footPoint, targetAP2);
                // The nearer candidate to targetAP2 wins; on a tie the foot point is chosen
                // because the comparison is strict, e.g. 2.0 against 2.0 picks footPoint.
                if (normalDistance < footDistance)
                {
                    result = normalPoint;
                }
                else
                {
                    result = footPoint;
                }
            }
            else if (normalPoint != null)
            {
                result = normalPoint;
            }
            else if (footPoint != null)
            {
                result = footPoint;
            }
            return result;
        }

        /// <summary>
        /// 计算第一个形状在point处的法线与第二个形状的交点中离near最近的一点
        /// </summary>
        private static IxtadorPoint NormalIntersection(IxtadorShape shapeA, IxtadorShape shapeB, IxtadorPoint point, IxtadorPoint near)
        {
            // Shape types outside the five cases below get no normal, so the method returns null
            // for them.
            IxtadorPoint result = null;
            LineEquation normalLine = null;
            switch (shapeA.ShapeType)
            {
                case IxtadorShapeType.Line:
                    normalLine = LineEquation.FindPerpendicularLineEquation((IxtadorLine)shapeA, point);
                    break;
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)shapeA;
                    // The polyline's normal belongs to the segment nearest the projected point;
                    // the modulo wraps the closing segment, e.g. 5 vertices and segment 4 use
                    // vertices 4 and 0.
                    PolylineParameter parameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, point);
                    List<IxtadorPoint> pointList = polyline.Vertices;
                    normalLine = LineEquation.FindPerpendicularLineEquation(pointList[parameter.Segment], pointList[(parameter.Segment + 1) % pointList.Count], point);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    normalLine = GetNormalLine((IxtadorEllipticalArc)shapeA, point);
                    break;
                case IxtadorShapeType.BezierPath:
                    normalLine = GetNormalLine((IxtadorBezierPath)shapeA, point);
                    break;
                case IxtadorShapeType.Path:
                    normalLine = GetNormalLine((IxtadorPath)shapeA, point);
                    break;
            }
            if (normalLine != null)
            {
                List<IxtadorPoint> points = new List<IxtadorPoint>();
                // All crossings of the normal with shapeB are gathered and the one nearest near is
                // kept; with no crossings the result stays null.
                IntersectionUtil.FindIntersectionWithLine(normalLine, shapeB, points);
                float minDist = float.MaxValue;
                float dist = 0;
                for (int i = 0; i < points.Count; i++)
                {
                    IxtadorPoint tmpPoint = points[i];
                    dist = IxtadorMath.PointDistance(tmpPoint, near);
                    if (dist < minDist)
                    {
                        result = tmpPoint;
                        minDist = dist;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 椭圆弧在点B处的法线
        /// </summary>
        private static LineEquation GetNormalLine(IxtadorEllipticalArc shape, IxtadorPoint B)
        {
            LineEquation result = null;
            // For circles and circular arcs the normal is the radial line through the center and
            // B.
            if (shape.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle
                || shape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
            {
                result = new LineEquation(shape.Center, B);
            }
            else
            {
                // The minor semi-axis is the major one scaled by the ratio, e.g. a = 4 and ratio
                // 0.5 give b = 2.
                float a = shape.SemiMajorAxis;
                float b = a * shape.RatioMinorMajor;
                float rotate = shape.AxisAngle;
                // Only the clone is rotated, by -rotate about the center, which puts it in the
                // ellipse's axis-aligned frame where the parametric angle is measured.
                IxtadorPoint tmpP = IxtadorPoint.Clone(B);
                tmpP.Rotate(-rotate, shape.Center);
                float numX = tmpP.X - shape.Center.X;
                float numY = tmpP.Y - shape.Center.Y;
                float param = (float)EllipseUtil.ParametricAngleOfPointOnEllipticalArc(numX, numY, shape.SemiMajorAxis, shape.SemiMajorAxis * shape.RatioMinorMajor);
                float cos = (float)Math.Cos(rotate);
                float sin = (float)Math.Sin(rotate);
                float d1 = -a * cos;
                float d2 = b * sin;
                float d3 = a * sin;
                float d4 = b * cos;
                // With x′ = -a·sin(p)·cos(r) - b·cos(p)·sin(r) and y′ = -a·sin(p)·sin(r) +
                // b·cos(p)·cos(r), the numerator is -x′ and the denominator y′, so slope = -x′/y′,
                // the negative reciprocal of the tangent slope.
                float slope = (float)((-d1 * Math.Sin(param) + d2 * Math.Cos(param)) / (-d3 * Math.Sin(param) + d4 * Math.Cos(param)));
                // With coefficients slope and -1, the constant B.Y - slope·B.X is the one that
                // puts B on the line slope·x - y + c = 0.
                result = new LineEquation(slope, -1f, B.Y - slope * B.X);
            }
            return result;
        }

        /// <summary>
        /// 贝塞尔曲线在点B处的法线
        /// </summary>
        private static LineEquation GetNormalLine(IxtadorBezierPath shape, IxtadorPoint B)
        {
            // The parameter gives B a segment index and a local t; segment s uses control points
            // 3s through 3s+3, e.g. segment 1 uses points 3 to 6.
            BezierParameter parameter = BezierUtil.FindParameterOfPointOnBezierPath(B, shape);
            IList<IxtadorPoint> pList = shape.ControlPoints;
            int index = parameter.Segment * 3;
            double t = parameter.U;
            IxtadorPoint a = pList[index];
            IxtadorPoint b = pList[index + 1];
            IxtadorPoint c = pList[index + 2];
            IxtadorPoint d = pList[index + 3];
            // These are the power-basis coefficients of x(t) = thirdA·t³ + secondA·t² + firstA·t +
            // a.X, and the B-suffixed ones do the same for y.
            float thirdA = -a.X + 3 * b.X - 3 * c.X + d.X;
            float secondA = 3 * a.X - 6 * b.X + 3 * c.X;
            float firstA = -3 * a.X + 3 * b.X;
            float thirdB = -a.Y + 3 * b.Y - 3 * c.Y + d.Y;
            float secondB = 3 * a.Y - 6 * b.Y + 3 * c.Y;
            float firstB = -3 * a.Y + 3 * b.Y;
            // The derivative of that cubic is 3·third·t² + 2·second·t + first, so the normal slope
            // is -x′(t)/y′(t).
            float slope = (float)(-(3 * thirdA * t * t + 2 * secondA * t + firstA) / (3 * thirdB * t * t + 2 * secondB * t + firstB));
            return new LineEquation(slope, -1f, B.Y - slope * B.X);
        }

        /// <summary>
        /// 路径在点B处的法线
        /// </summary>
        private static LineEquation GetNormalLine(IxtadorPath shape, IxtadorPoint B)
        {
            LineEquation result = null;
            // The path is reduced to the subpath containing B and that subpath's own normal is
            // used; a subpath type outside the four cases gives null.
            PathParameter parameter = PathUtil.FindParameterOfPointOnPath(B, shape);
            IxtadorShape subShape = shape.GetSubpath(parameter.SubpathIndex);
            switch (subShape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    result = LineEquation.FindPerpendicularLineEquation((IxtadorLine)subShape, B);
                    break;
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)subShape;
                    PolylineParameter polylineParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, B);
                    List<IxtadorPoint> pointList = polyline.Vertices;
                    result = LineEquation.FindPerpendicularLineEquation(pointList[polylineParameter.Segment], pointList[(polylineParameter.Segment + 1) % pointList.Count], B);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    result = GetNormalLine((IxtadorEllipticalArc)subShape, B);
                    break;
                case IxtadorShapeType.BezierPath:
                    result = GetNormalLine((IxtadorBezierPath)subShape, B);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 计算point到形状的垂足，非直线形状取离near最近的一段
        /// </summary>
        /// <param name="shape">形状</param>
        /// <param name="point">求垂足的点</param>
        /// <param name="near">参考点</param>
        /// <returns>垂足</returns>
        private static IxtadorPoint Intersection(IxtadorShape shape, IxtadorPoint point, IxtadorPoint near)
        {
            // Finds the foot of point on shape; for shapes with several segments, roots or
            // subpaths, near decides which foot is kept.
            IxtadorPoint result = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    IxtadorLine lineShape = (IxtadorLine)shape;
                    float angle = IxtadorMath.LineAngle(lineShape.Start, lineShape.End);
                    // For a line, point is projected onto the axis through Start at the line's
                    // angle.
                    result = IxtadorMath.ProjectOnAxis(lineShape.Start, angle, point);
                    break;
                case IxtadorShapeType.Polyline:
                    result = Intersection((IxtadorPolyline)shape, near, point);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    result = Intersection((IxtadorEllipticalArc)shape, near, point);
                    break;
                case IxtadorShapeType.BezierPath:
                    result = Intersection((IxtadorBezierPath)shape, near, point);
                    break;
                case IxtadorShapeType.Path:
                    result = Intersection((IxtadorPath)shape, near, point);
                    break;
            }
            return result;
        }

        /// <summary>
        /// near chooses the segment and point is projected onto that segment's axis; if near
        /// projects outside its segment (T below 0 or above 1) no foot is returned.
        /// </summary>
        private static IxtadorPoint Intersection(IxtadorPolyline shape, IxtadorPoint near, IxtadorPoint point)
        {
            IList<IxtadorPoint> pList = shape.Vertices;
            IxtadorPoint result = null;
            PolylineParameter paramA = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(shape, near);
            double num2 = paramA.T;
            if (num2 >= 0)
            {
                if (num2 <= 1)
                {
                    // The modulo wraps to vertex 0 for the closing segment of a closed polyline.
                    int param = paramA.Segment;
                    float num3 = IxtadorMath.LineAngle(pList[param], pList[(param + 1) % pList.Count]);
                    result = IxtadorMath.ProjectOnAxis(pList[param], num3, point);
                }
            }
            return result;
        }

        private static IxtadorPoint Intersection(IxtadorEllipticalArc shape, IxtadorPoint near, IxtadorPoint point)
        {
            IxtadorPoint result = null;
            float a = shape.SemiMajorAxis;
            float b = a * shape.RatioMinorMajor;
            float rotate = shape.AxisAngle;

            float num4 = 0.0005f;
            float numX = point.X - shape.Center.X;
            float numY = point.Y - shape.Center.Y;

            float cos = (float)Math.Cos(rotate);
            float sin = (float)Math.Sin(rotate);

            float d1 = -a * cos; float d2 = b * sin;
            float d3 = a * sin; float d4 = b * cos;
            // co, cosIs, cosII and cos2I mix the point's offset from the center with the axis
            // terms; the five values below are the coefficients of a quartic handed to
            // MathUtil.FindRoot.
            float co = -d1 * numX + d3 * numY;

            float cosIs = d2 * numX - d4 * numY;
            float cosII = d3 * d4 + d1 * d2;
            float cos2I = -d3 * d3 + d4 * d4 - d1 * d1 + d2 * d2;
            float sinI = -cos2I * cos2I - 4 * cosII * cosII;
            float sinII = -2 * co * cos2I - 4 * cosII * cosIs;
            float cos0 = cos2I * cos2I - co * co - cosIs * cosIs + 4 * cosII * cosII;
            float cos4 = 2 * co * cos2I + 2 * cosII * cosIs;
            float cos4II = co * co - cosII * cosII;

            ComplexNumber[] compNumArr = MathUtil.FindRoot(new float[] { sinI, sinII, cos0, cos4, cos4II });

            float prevDist = 0;
            float minDist = System.Single.MaxValue;

            // Roots with a nonzero imaginary part are skipped; each real root is treated as an
            // angle and normalized into [0, 2π).
            foreach (ComplexNumber comp in compNumArr)
            {
                if (comp.ImaginaryNumber == 0)
                {
                    //存放弧上与点最近的点的参数
                    double valueX = (float)MathUtil.GetAngleInZeroTo2PI(comp.RealNumber);

                    // An angle and its mirror 2π - valueX share the same cosine, so both are
                    // substituted into the residual expression and the one with the smaller
                    // absolute residual is kept.
                    double sinRe = (float)(6.283185307179586 - valueX);
                    double sinIm = Math.Sin(valueX) - (-cosIs * Math.Cos(valueX) - cosII * (2 * Math.Cos(valueX) * Math.Cos(valueX) - 1)) / (co + cos2I * Math.Cos(valueX));
                    double strightSlope = Math.Sin(sinRe) - (-cosIs * Math.Cos(sinRe) - cosII * (2 * Math.Cos(sinRe) * Math.Cos(sinRe) - 1)) / (co + cos2I * Math.Cos(sinRe));
                    float param = Math.Abs(sinIm) < Math.Abs(strightSlope) ? (float)valueX : (float)sinRe;
                    // Only angles within the arc's start and sweep count; among those the point
                    // nearest near wins, and if none qualify the result is null.
                    if (MathUtil.AngleOnOrInsideRange(param, shape.StartAngle, shape.SweepAngle, num4))
                    {
                        IxtadorPoint tmpPoint = EllipseUtil.FindPointOnEllipticalArc(param,
                            shape.AxisAngle, a, b,
                            shape.Center);
                        prevDist = IxtadorMath.PointDistance(tmpPoint, near);
                        if (prevDist < minDist)
                        {
                            result = tmpPoint;
                            minDist = prevDist;
                        }
                    }
                }
            }
            return result;
        }

        private static IxtadorPoint Intersection(IxtadorBezierPath shape, IxtadorPoint near, IxtadorPoint point)
        {
            IxtadorPoint result = null;
            IList<IxtadorPoint> pList = shape.ControlPoints;
            float dist = 0;
            float minDist = float.MaxValue;
            // i steps by 3 because consecutive segments share an end control point; 7 control
            // points give segments 0–3 and 3–6, and fewer than 4 give no segment and a null
            // result.
            for (int i = 0; i < pList.Count - 3; i += 3)
            {
                IxtadorPoint a = pList[i];
                IxtadorPoint b = pList[i + 1];
                IxtadorPoint c = pList[i + 2];
                IxtadorPoint d = pList[i + 3];
                IxtadorPoint j = Intersection(a, b, c, d, near, point);
                if (j != null)
                {
                    dist = IxtadorMath.PointDistance(j, near);
                    if (dist < minDist)
                    {
                        result = j;
                        minDist = dist;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each subpath goes through the type dispatcher with the same point and near, and the foot
        /// nearest near wins.
        /// </summary>
        private static IxtadorPoint Intersection(IxtadorPath shape, IxtadorPoint near, IxtadorPoint point)
        {
            IxtadorPoint result = null;
            IList<Subpath> spList = shape.Subpaths;
            float dist = 0;
            float minDist = float.MaxValue;
            // max is the subpath count for a closed path and one less otherwise, and the loop
            // includes max.
            int max = shape.IsClosed ? spList.Count : (spList.Count - 1);
            for (int i = 0; i <= max; i++)
            {
                IxtadorPoint tmpP = Intersection(shape.GetSubpath(i), point, near);
                if (tmpP != null)
                {
                    dist = IxtadorMath.PointDistance(tmpP, near);
                    if (dist < minDist)
                    {
                        result = tmpP;
                        minDist = dist;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// 计算点eP到一段三次贝塞尔曲线的垂足中离target最近的一点
        /// </summary>
        private static IxtadorPoint Intersection(
            IxtadorPoint a, IxtadorPoint b, IxtadorPoint c, IxtadorPoint d, IxtadorPoint target, IxtadorPoint eP)
        {
            IxtadorPoint Bp = null;
            float endToTarX = eP.X;
            float endToTarY = eP.Y;
            float thirdA = -a.X + 3 * b.X - 3 * c.X + d.X;
            float secondA = 3 * a.X - 6 * b.X + 3 * c.X;
            float firstA = -3 * a.X + 3 * b.X;
            float zeroA = a.X;
            float thirdB = -a.Y + 3 * b.Y - 3 * c.Y + d.Y;
            float secondB = 3 * a.Y - 6 * b.Y + 3 * c.Y;
            float firstB = -3 * a.Y + 3 * b.Y;
            float zeroB = a.Y;
            //间接计算时用到的中间变量
            float coef1 = 3 * thirdB * thirdB + 3 * thirdA * thirdA;
            // With coef1 above, these are, highest power first, the coefficients of the quintic
            // (P(t) - eP)·P′(t) = 0, whose roots are where the tangent is perpendicular to the
            // line to eP; the leading term 3·thirdA² + 3·thirdB² comes from thirdA·t³ times
            // 3·thirdA·t².
            float coef2 = 5 * thirdB * secondB + 5 * thirdA * secondA;
            float coef3 = 4 * thirdB * firstB + 2 * secondB * secondB + 4 * thirdA * firstA + 2 * secondA * secondA;
            float coef4 = 3 * secondB * firstB + 3 * thirdB * zeroB - 3 * thirdB * endToTarY + 3 * secondA * firstA + 3 * thirdA * zeroA - 3 * thirdA * endToTarX;
            float coef5 = firstB * firstB + 2 * secondB * zeroB - 2 * secondB * endToTarY + firstA * firstA + 2 * secondA * zeroA - 2 * secondA * endToTarX;
            float coef6 = firstB * zeroB - firstB * endToTarY + firstA * zeroA - firstA * endToTarX;
            float dist = 0;
            float minDist = float.MaxValue;
            // Only real roots can be curve parameters; complex ones are skipped.
            ComplexNumber[] complexNumberList = MathUtil.FindRoot(new float[] { coef1, coef2, coef3, coef4, coef5, coef6 });
            for (int k = 0; k < complexNumberList.Length; k++)
            {
                if (complexNumberList[k].ImaginaryNumber == 0)
                {
                    double t = complexNumberList[k].RealNumber;
                    // Only roots inside the segment, 0 ≤ t ≤ 1, give feet, and the foot nearest
                    // target is kept.
                    if ((t >= 0) && (t <= 1))
                    {
                        IxtadorPoint tmpPoint = BezierUtil.FindPointOnABezier(a, b, c, d, (float)t);
                        dist = IxtadorMath.PointDistance(tmpPoint, target);
                        // 记录距离值最小对应的点
                        if (dist < minDist)
                        {
                            Bp = tmpPoint;
                            minDist = dist;
                        }
                    }
                }
            }
            return Bp;
        }

        private void GetIntersectPoint(IxtadorShape shapeA, IxtadorShape shapeB, IxtadorPoint AP1, IxtadorPoint targetAP2)
        {
            // The snap radius is the environment's selection distance in pixels, converted to
            // drawing units by DistanceToReal.
            float mouseCatchDir = this._actReceiver.DistanceToReal(this._actReceiver.Environment.SelectionPixelDistance);
            IxtadorPoint target = Intersection(shapeA, shapeB, AP1, targetAP2);
            if (target != null)
            {
                //如果候选点与终点的距离小于鼠标捕捉半径，则把终点移到候选点
                if (IxtadorMath.PointDistance(targetAP2, target) < mouseCatchDir) 
                {                   
                    // The candidate replaces the second end only when it lies within the snap
                    // radius of it.
                    IxtadorPoint.MoveTo(_PointB, target);
                }
            }
        }

        /// <summary>
        /// 计算直线与形状的交点中与给定点处于同一段上的交点
        /// </summary>
        /// <param name="line">直线</param>
        /// <param name="shape">形状</param>
        /// <param name="point">形状上的参考点</param>
        /// <returns>交点</returns>
        private static IxtadorPoint Intersection(LineEquation line, IxtadorShape shape, IxtadorPoint point)
        {
            // Finds where line crosses shape on the same part that contains point; if that part
            // cannot be found or has no crossing, the result is null.
            IxtadorPoint result = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    IxtadorLine lineShape = (IxtadorLine)shape;
                    List<float> lineParameters = new List<float>();
                    IntersectionUtil.FindLineIntersectionsWithLine(line, lineShape, true, lineParameters);
                    if (lineParameters.Count > 0)
                    {
                        // The first reported parameter is interpolated between Start and End, and
                        // any further crossings are ignored.
                        result = IxtadorPoint.Interpolate(lineParameters[0], lineShape.Start, lineShape.End);
                    }
                    break;
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polylineA = (IxtadorPolyline)shape;
                    List<IxtadorPoint> pList = polylineA.Vertices;
                    // maxParameter is the last valid segment index: 4 vertices give 2 when open
                    // and 3 when closed, the extra index being the closing segment.
                    int maxParameter = polylineA.IsClosed ? pList.Count - 1 : pList.Count - 2;
                    PolylineParameter resultParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polylineA, point);
                    if (resultParameter.Segment <= maxParameter)
                    {
                        if (resultParameter.T >= 0 && resultParameter.T <= 1)
                        {
                            List<PolylineParameter> paramList = new List<PolylineParameter>();
                            IntersectionUtil.FindLineIntersectionsWithPolyline(line, polylineA, true, paramList);
                            // After sorting, the first crossing on the picked segment is used.
                            paramList.Sort();
                            for (int i = 0; i < paramList.Count; i++)
                            {
                                PolylineParameter tmpParam = paramList[i];
                                if (tmpParam.Segment == resultParameter.Segment)
                                {
                                    result = polylineA.GetPoint(paramList[i]);
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc arcA =(IxtadorEllipticalArc)shape;
                    IxtadorPoint tmpP = IxtadorPoint.Clone(point);
                    // Rotating by -AxisAngle about the center and then subtracting the center
                    // gives the point in the ellipse's own frame, where its angle on the ellipse
                    // is measured.
                    tmpP.Rotate(-arcA.AxisAngle, arcA.Center);
                    tmpP.Move(-arcA.Center.X, -arcA.Center.Y);
                    float arcPara = (float)tmpP.GetEllipticAngle(arcA.SemiMajorAxis, arcA.SemiMajorAxis * arcA.RatioMinorMajor);
                    if (MathUtil.AngleOnOrInsideRange(arcPara, arcA.StartAngle, arcA.SweepAngle))
                    {
                        List<float> selectedParameter = new List<float>();
                        IntersectionUtil.FindLineIntersectionsWithEllipticalArc(line, arcA, true, selectedParameter);
                        if (selectedParameter.Count > 0)
                        {
                            // The pick's angle is normalized into [0, 2π) and the crossing
                            // parameter with the smallest absolute difference is chosen, e.g. a
                            // pick at 1.0 and crossings 0.2 and 1.3 choose 1.3.
                            float arcPar = MathUtil.GetAngleInZeroTo2PI(arcPara);
                            selectedParameter.Sort();
                            int index = -1;
                            float distance = float.MaxValue;
                            float residue = 0;
                            for (int i = 0; i < selectedParameter.Count; i++)
                            {
                                residue = arcPar - selectedParameter[i];
                                if (Math.Abs(residue) < distance)
                                {
                                    distance = Math.Abs(residue);
                                    index = i;
                                }
                            }
                            if (index >= 0)
                            {
                                result = EllipseUtil.FindPointOnEllipticalArc(selectedParameter[index],
                                    arcA.AxisAngle, arcA.SemiMajorAxis, arcA.SemiMajorAxis * arcA.RatioMinorMajor,
                                    arcA.Center);
                            }
                        }
                    }
                    break;
                case IxtadorShapeType.BezierPath:
                    IxtadorBezierPath bezierPathA =(IxtadorBezierPath)shape;
                    IList<IxtadorPoint> pList2 = bezierPathA.ControlPoints;
                    int maxParameter2 = pList2.Count - 4;
                    BezierParameter paramBezier = BezierUtil.FindParameterOfPointOnBezierPath(point, bezierPathA);
                    if (paramBezier.Segment <= maxParameter2)
                    {
                        if (paramBezier.U >= 0)
                        {
                            if (paramBezier.U <= 1)
                            {
                                List<BezierParameter> paramList2 = new List<BezierParameter>();
                                IntersectionUtil.FindLineIntersectionsWithBezierPath(line, bezierPathA, true, paramList2);
                                paramList2.Sort();
                                double distance2 = double.MaxValue;
                                int target = -1;
                                for(int j=0;j<paramList2.Count;j++)
                                {
                                    BezierParameter paras = paramList2[j];
                                    // Among crossings on the pick's segment, the one whose U is
                                    // closest to the pick's U wins.
                                    if(paras.Segment == paramBezier.Segment)
                                    {
                                        paras =  paramList2[j];
                                        double sum = paras.U - paramBezier.U;
                                        if (Math.Abs(sum) < distance2)
                                        {
                                            distance2 = Math.Abs(sum);
                                            target = j;
                                        }
                                    }                                  
                                }
                                if (target >= 0)
                                {
                                    BezierParameter targets = paramList2[target];
                                    if (targets.Segment + 3 < pList2.Count)
                                    {
                                        targets = paramList2[target];
                                        // The point is evaluated on the chosen segment's own four
                                        // control points at its U, e.g. segment 2 uses control
                                        // points 6 to 9.
                                        int index = targets.Segment * 3;
                                        IxtadorPoint A2 = pList2[index];
                                        IxtadorPoint B2 = pList2[index + 1];
                                        IxtadorPoint C2 = pList2[index + 2];
                                        IxtadorPoint D2 = pList2[index + 3];
                                        targets = paramList2[target];
                                        result = BezierUtil.FindPointOnABezier(A2, B2, C2, D2, (float)targets.U);                                        
                                    }
                                }
                            }
                        }
                    }
                    break;
                case IxtadorShapeType.Path:
                    IxtadorPath pathA = (IxtadorPath)shape;
                    IList<Subpath> spList = pathA.Subpaths;
                    int maxParameter3 = pathA.IsClosed ? spList.Count : spList.Count - 1;
                    PathParameter resultParameter2 = PathUtil.FindParameterOfPointOnPath(point, pathA);
                    if (resultParameter2.SubpathIndex <= maxParameter3)
                    {
                        // Polyline subpaths go on regardless of the parameter, EllipticalArc
                        // subpaths go on only with Parameter in [0, 1], and any other subpath type
                        // breaks out with no result.
                        if (resultParameter2.SubpathType != SubpathType.Polyline)
                        {
                            if (resultParameter2.SubpathType != SubpathType.Polyline && resultParameter2.SubpathType != SubpathType.EllipticalArc)
                                break;
                            else if (!(resultParameter2.Parameter >= 0))
                                break;
                            else if (!(resultParameter2.Parameter <= 1))
                                break;
                        }
                        List<PathParameter> paramList3 = new List<PathParameter>();
                        IntersectionUtil.FindLineIntersectionsWithPath(line, pathA, true, paramList3);
                        int target2 = -1;
                        double distance3 = float.MaxValue;
                        bool sameType = false;
                        for (int i = 0; i < paramList3.Count; i++)
                        {
                            PathParameter tmpParam = paramList3[i];
                            if (tmpParam.SubpathIndex == resultParameter2.SubpathIndex)
                            {
                                tmpParam = paramList3[i];
                                if (tmpParam.SegmentIndex == resultParameter2.SegmentIndex)
                                {
                                    // The first crossing on the same subpath and segment sets
                                    // distance3; later ones replace it only when strictly closer
                                    // in Parameter.
                                    if (sameType == false)
                                    {
                                        sameType = true;
                                        target2 = i;
                                        tmpParam = paramList3[i];
                                        distance3 = Math.Abs(tmpParam.Parameter - resultParameter2.Parameter);
                                    }
                                    else
                                    {
                                        tmpParam = paramList3[i];
                                        double currentDistance = Math.Abs(tmpParam.Parameter - resultParameter2.Parameter);
                                        if (currentDistance < distance3)
                                        {
                                            target2 = i;
                                            distance3 = currentDistance;
                                        }
                                    }
                                }
                            }
                        }
                        if (target2 >= 0)
                        {
                            result = pathA.GetPoint(paramList3[target2]);
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 根据第一个形状的类型计算桥接形状
        /// </summary>
        /// <param name="firstShape">第一个形状</param>
        /// <param name="secondShape">第二个形状</param>
        /// <param name="firstPoint">第一个形状上的桥接点</param>
        /// <param name="secondPoint">第二个形状上的桥接点</param>
        /// <param name="width">桥接宽度</param>
        /// <param name="shapes">新创建的桥接形状的集合</param>
        /// <returns>操作是否成功</returns>
        private static bool Parallelogram(IxtadorShape firstShape, IxtadorShape secondShape, IxtadorPoint firstPoint, IxtadorPoint secondPoint, float width, List<IxtadorShape> shapes)
        {
            bool returnFlag = false;
                // The builder is chosen by the first shape's type and gets the second shape as is;
                // any other type returns false and leaves shapes untouched.
                switch (firstShape.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        returnFlag = global::A.LineBridge.CreateBridge((IxtadorLine)firstShape, secondShape, firstPoint, secondPoint, width, shapes);
                        break;
                    case IxtadorShapeType.Polyline:
                        returnFlag = global::A.PolylineBridge.CreateBridge((IxtadorPolyline)firstShape, secondShape, firstPoint, secondPoint, width, shapes);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        returnFlag = global::A.EllipticalArcBridge.CreateBridge((IxtadorEllipticalArc)firstShape, secondShape, firstPoint, secondPoint, width, shapes);
                        break;
                    case IxtadorShapeType.BezierPath:
                        returnFlag = global::A.BezierPathBridge.CreateBridge((IxtadorBezierPath)firstShape, secondShape, firstPoint, secondPoint, width, shapes);
                        break;
                    case IxtadorShapeType.Path:
                        returnFlag = global::A.PathBridge.CreateBridge((IxtadorPath)firstShape, secondShape, firstPoint, secondPoint, width, shapes);
                        break;
                    default:
                        break;
                }         
            return returnFlag;
        }
        #endregion

        /// <summary>
        /// 右键菜单项的处理函数
        /// </summary>
        private void MenuItemClickHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 绘制两个桥接点之间的连线
        /// </summary>
        /// <param name="graphics">需要绘制对象</param>
        private void DrawBridgeLine(IShapeDraw graphics)
        {
            // Nothing is drawn unless both ends exist.
            if (this._PointA != null)
            {
                if (this._PointB != null)
                {
                    graphics.SetDrawingColor(this._actReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.DrawLine(this._PointA, this._PointB);
                }
            }
        }

        #endregion

        #region 实现 IAction 接口

        /// <summary>
        /// 将操作结果通知操作调用者的事件
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // Subscribing without a lock: combine with the last seen delegate and publish with
                // CompareExchange; if another thread changed the field meanwhile, the loop retries
                // with the new value.
                EventHandler<ActionResultEventArgs> tmp = this._ActionCompleted;
                EventHandler<ActionResultEventArgs> recv;
                do
                {
                    recv = tmp;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)Delegate.Combine(recv, value);
                    tmp = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this._ActionCompleted, value2, recv);
                }
                while (tmp != recv);
            }

            remove
            {
                // Unsubscribing follows the same compare-and-retry loop, with Delegate.Remove in
                // place of Combine.
                EventHandler<ActionResultEventArgs> tmp = this._ActionCompleted;
                EventHandler<ActionResultEventArgs> recv;
                do
                {
                    recv = tmp;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)Delegate.Remove(recv, value);
                    tmp = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this._ActionCompleted, value2, recv);
                }
                while (tmp != recv);
            }
        }

        /// <summary>
        /// 绘制函数
        /// </summary>
        /// <param name="graphics">需要绘制对象</param>
        public void Draw(IShapeDraw graphics)
        {
            // The bridge line is drawn in the guide color in every state whenever both ends exist.
            this.DrawBridgeLine(graphics);
            if (this._state == ActionState.EditThickness)
            {
                // During EditThickness the preview built by CalParallelShape is drawn and the
                // method returns.
                graphics.SetDrawingColor(this._actReceiver.Environment.InsertingShapeColor);
                graphics.DrawShapes(this._ParallelShape);
                return;
            }
            else if (this._state == ActionState.SelectRange)
            {
                if (this._PointA != null && this._PointB != null)
                {
                    // In SelectRange the same line is drawn again in the inserting color over the
                    // guide line.
                    graphics.SetDrawingColor(this._actReceiver.Environment.InsertingShapeColor);
                    graphics.DrawLine(this._PointA, this._PointB);
                }
            }
        }

        /// <summary>
        /// 视图控件通过调用此函数，操作向外界增加上下文菜单项
        /// </summary>
        /// <param name="menus">菜单项集合</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }
            // The menu item is created once and reused on later calls.
            if (this._MenuItemInfo == null)
            {
                this._MenuItemInfo = new ContextMenuItemInfo(global::A.VH.A(51233), global::A.VH.A(51280), new EventHandler(this.MenuItemClickHandler));
            }
            // Only direct mode contributes the item to the menu.
            if (this._IsParallel)
            {
                menus.Add(this._MenuItemInfo);
            }
        }

        /// <summary>
        /// 视图控件通过调用此函数，将自身传递给操作，和初始化操作
        /// </summary>
        /// <param name="actReceiver">视图控件</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            // The receiver and the preview list exist only after this point, and every other
            // member relies on them.
            this._actReceiver = actReceiver;
            this._ParallelShape = new List<IxtadorShape>();
            this._Shape1 = this._actReceiver.CreateShapeGettingAction();
            EventHandler<ShapeValidationEventArgs> handler = new EventHandler<ShapeValidationEventArgs>(ValidateSelectedShape);
            this._Shape1.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.Shape1SelectedHandler);
            this._actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            // The first pick child is subscribed, pushed and then initialized, and the state moves
            // to SelectObjects.
            this._actReceiver.PushAction(this._Shape1);
            this._Shape1.Initialize(this._actReceiver, SelectionMethods.ClickOnTheShape, handler);
            this._state = ActionState.SelectObjects;
        }

        /// <summary>
        /// 视图控件通知操作进行键盘按下事件
        /// </summary>
        /// <param name="keyEventArgs">键盘属性</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            // Only Escape is handled; other keys pass through unhandled.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Only the child of the current state is terminated; in Update no child is.
                if (this._state == ActionState.SelectObjects)
                {
                    this._Shape1.Terminate();
                }
                else if (this._state == ActionState.SelectRange)
                {
                    this._Shape2.Terminate();
                }
                else if (this._state == ActionState.EditThickness)
                {
                    this._Length.Terminate();
                }
                if (this._ActionCompleted != null)
                {
                    this._ActionCompleted(this, new ActionResultEventArgs(true));
                }
                // Escape redraws the shape layers, while Terminate redraws only the action layers.
                this._actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Key release, mouse release and wheel are ignored; only Escape in KeyDown and left clicks
        /// in MouseDown act.
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 视图控件通知操作进行鼠标按下事件
        /// </summary>
        /// <param name="mouseEventArgs">鼠标属性</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (this._state == ActionState.EditThickness)
                {
                    // A length of 0 means no width has been entered yet, so the click is swallowed
                    // without committing.
                    if (this._Length.Length != 0)
                    {
                        this._Length.Terminate();
                        // The length is read after the child is terminated and becomes the final
                        // width for the commit.
                        this._Origin_Thickness = this._Length.Length;
                        UpdateParallelShape();
                        this._actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        this._state = ActionState.Update;
                    }
                    mouseEventArgs.Handled = true;
                }
                // Every left click is marked handled in every state; other buttons are left
                // unhandled.
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 视图控件通知操作进行鼠标移动事件
        /// </summary>
        /// <param name="mouseEventArgs">鼠标属性</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // While a shape is being picked, the cursor shows a closed hand when the mouse is near
            // the shape currently acquired.
            if (this._state == ActionState.SelectObjects || this._state == ActionState.SelectRange)
            {
                IList<IxtadorShape> shapeList = null;
                if (this._state == ActionState.SelectObjects)
                {
                    shapeList = this._Shape1.AcquiredShapes;
                }
                else if (this._state == ActionState.SelectRange)
                {
                    shapeList = this._Shape2.AcquiredShapes;
                }
                this._IsShape = false;
                if (shapeList != null && shapeList.Count > 0)
                {
                    // The closest point on the first acquired shape is measured against the snap
                    // radius, e.g. a radius of 0.5 units and a distance of 0.3 show the closed
                    // hand.
                    if (GeometryMethod.GetClosestPoint(shapeList[0], new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y)).DistanceTo(mouseEventArgs.X, mouseEventArgs.Y) < this._actReceiver.DistanceToReal(this._actReceiver.Environment.SelectionPixelDistance))
                    {
                        this._IsShape = true;
                        this._actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);
                    }
                }
                if (!this._IsShape)
                {
                    this._actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
            }
            if (this._state == ActionState.SelectRange)
            {
                IList<IxtadorShape> shapeList1 = this._Shape1.AcquiredShapes;
                IList<IxtadorShape> shapeList2 = this._Shape2.AcquiredShapes;
                // The ends are cleared before recomputing because InternalCalculate may skip the
                // pair, and the old line must then disappear.
                this._PointA = null;
                this._PointB = null;
                if (shapeList1 != null && shapeList1.Count > 0 && shapeList2 != null)
                {
                    if (shapeList2.Count > 0)
                    {
                        if (this._Shape1.ClickedPoint != null)
                        {
                            IxtadorShape ss1 = shapeList1[0];
                            IxtadorShape ss2 = shapeList2[0];
                            // The cursor position is the second reference point, so the preview
                            // line follows the mouse.
                            IxtadorPoint targetPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            InternalCalculate(ss1, ss2, this._Shape1.ClickedPoint, targetPoint);
                            if (this._PointA != null && this._PointB !=null)
                            {
                                // When both ends exist, the event coordinates are rewritten to
                                // _PointB, so whatever reads this event afterwards gets the bridge
                                // end instead of the raw cursor position.
                                mouseEventArgs.X = this._PointB.X;
                                mouseEventArgs.Y =this._PointB.Y;
                            }
                        }
                    }
                }
            }
            // The action layers are redrawn and the move is marked handled on every call with
            // non-null arguments.
            this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 操作终止时执行的方法
        /// </summary>
        public void Terminate()
        {
            // Like Escape, only the child of the current state is terminated before
            // ActionCompleted is raised.
            if (this._state == ActionState.SelectObjects)
            {
                this._Shape1.Terminate();
            }
            else if (this._state == ActionState.SelectRange)
            {
                this._Shape2.Terminate();
            }
            else if (this._state == ActionState.EditThickness)
            {
                this._Length.Terminate();
            }
            if (this._ActionCompleted != null)
            {
                this._ActionCompleted(this, new ActionResultEventArgs(true));
            }
            this._actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        #endregion
    }
}

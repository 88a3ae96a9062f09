/*
 * Runs an interactive canvas tool that builds a Bezier path from clicks and drags and adds it to
 * the canvas as one new shape. Nested point-getting actions are pushed onto the receiver to track
 * each anchor and handle. Their completion handlers, together with the mouse handlers, move the
 * OperationCase state machine forward and fill two stores: m_points holds the committed anchors
 * and handles, and m_pts holds the segment being edited. Draw previews both stores together.
 * Escape, Return or the context-menu entry commits the committed points through the receiver's
 * undo stack and then raises ActionCompleted.
 */
namespace Ixtador.Forms.Cad.Insert
{
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Factory;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class BezierPathInsertingAction : IAction, IDisposable
    {
        private IActionReceiver m_actReceiver;
        /// <summary>
        /// Current step of the state machine. The steps run GetFirstPoint, then TuneSecondPoint,
        /// which the first mouse move turns into TuneFirstPoint, then TuneThirdPoint, then
        /// GetThirdPoint, which a move turns into GetSecondPoint, and then back to TuneThirdPoint
        /// for each further segment.
        /// </summary>
        private OperationCase m_operationCase;
        /// <summary>
        /// Committed points laid out as the first anchor followed by three points per segment:
        /// outgoing handle, incoming handle, next anchor. Anchors therefore sit at indices 0, 3, 6,
        /// and so on, and Count is only ever 0, 1, 4, 7, and so on.
        /// </summary>
        private List<IxtadorPoint> m_points;
        /// <summary>
        /// One connection mode per committed anchor, always Smooth here; it is passed alongside
        /// m_points when a path is built.
        /// </summary>
        private List<BezierConnectionMode> m_pointsModes;
        /// <summary>
        /// The segment in progress: [0] start anchor, [1] its outgoing handle, [2] the incoming
        /// handle of the next anchor, [3] the next anchor. It is replaced by a new array at each
        /// segment boundary, so earlier references to it stay unchanged.
        /// </summary>
        private IxtadorPoint[] m_pts;
        private ContextMenuItemInfo m_ContextMenu;
        /// <summary>
        /// Tracks the first anchor click; it is only active in GetFirstPoint.
        /// </summary>
        private PointGettingAction m_zeroPointGetting;
        /// <summary>
        /// Tracks the next anchor position; it is the active child in TuneThirdPoint.
        /// </summary>
        private PointGettingAction m_secondPointGetting;
        /// <summary>
        /// Tracks handle positions, the first handle after the first anchor and the second handle
        /// after each later anchor; it is only active while bProcessingState is true.
        /// </summary>
        private PointGettingAction m_firstPointGetting;
        /// <summary>
        /// Set true in OnZeroPointGot and OnSecondPointGot when handle tracking starts; MouseDown
        /// clears it when the user presses and drags the handle directly.
        /// </summary>
        private bool bProcessingState;                             //标记退出点的动态跟随状态
        private CanvasTooltip ctToolTip;

        /// <summary>
        /// The member names do not follow the order in which the steps run; see m_operationCase for
        /// the real sequence.
        /// </summary>
        private enum OperationCase
        {
            Begin,
            GetFirstPoint,
            TuneFirstPoint,
            TuneSecondPoint,
            GetSecondPoint,
            TuneThirdPoint,
            GetThirdPoint
        }


        #region IAction Interteam 

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        public void Draw(IShapeDraw graphics)
        {
            int penColor = m_actReceiver.Environment.InsertingShapeColor;
            // Hotspot size is configured in screen pixels and converted to real units, so markers
            // keep the same on-screen size at any zoom.
            float penWidth = m_actReceiver.DistanceToReal(m_actReceiver.Environment.HotspotPixelSize);

            List<IxtadorPoint> src = new List<IxtadorPoint>();
            // Step of 3 visits only the anchors in the committed layout.
            for (int i = 0; i < m_points.Count; i += 3)
            {
                graphics.DrawHotspot(m_points[i].X, m_points[i].Y, penWidth, penColor);
            }

            // The handle and curve preview needs a started segment in m_pts; before the first
            // anchor click, or after OnInsertBezierPath resets to Begin, only the committed
            // anchors are drawn.
            if (m_operationCase != OperationCase.Begin && m_operationCase != OperationCase.GetFirstPoint)
            {
                IxtadorPoint pt1 = m_pts[1]; 
                IxtadorPoint pt2 = m_pts[2];
                IxtadorPoint pt3 = m_pts[3];
                IxtadorPoint pt4 = new IxtadorPoint();

                IxtadorPoint pt0 = new IxtadorPoint();

                // Once a segment is committed, pt0 is the last anchor's incoming handle
                // (m_points[Count - 2]), so the dashed line runs across the anchor from incoming
                // to outgoing handle; on the first segment the anchor itself is used.
                if (m_points.Count >= 4)
                {
                    pt0 = m_points[m_points.Count - 2];
                }
                else
                {
                    pt0 = m_pts[0];
                }

                //计算出pt2点关于pt3的对称点pt4
                float fArc = pt2.AngleTo(pt3);
                // pt4 is pt2 mirrored through pt3 along the direction AngleTo gives. Example: pt2
                // (0,0), pt3 (3,4): distance 5, and if the angle points from pt2 toward pt3, pt4 =
                // (3 + 3, 4 + 4) = (6,8).
                float fDist = pt3.DistanceTo(pt2);
                pt4.X = (float)(pt3.X + fDist * Math.Cos(fArc));
                pt4.Y = (float)(pt3.Y + fDist * Math.Sin(fArc));
                //开始绘制
                graphics.DrawHotspot(pt2.X, pt2.Y, penWidth, penColor);//绘制pt2
                graphics.DrawHotspot(pt1.X, pt1.Y, penWidth, penColor);//绘制pt1
                graphics.DrawHotspot(pt4.X, pt4.Y, penWidth, penColor);//绘制pt4
                graphics.DrawHotspot(pt0.X, pt0.Y, penWidth, penColor);//绘制pt0

                //绘制控制线
                // The handle lines are drawn in dash mode, then dash mode is turned off so the
                // curve itself draws normally.
                graphics.EnableDashMode();
                // Dashed lines for the current anchor's two handles, then for the next anchor's
                // handle pair.
                graphics.DrawLine(pt0, pt1);                      
                graphics.DrawLine(pt2, pt4);                      
                graphics.DisableDashMode();
                // 拷贝原来的点，包括起点
                src.AddRange(m_points.ToArray());
                // 加上正在访问的点
                src.Add(new IxtadorPoint(m_pts[1]));
                src.Add(new IxtadorPoint(m_pts[2]));
                src.Add(new IxtadorPoint(m_pts[3]));

                // The preview path is the committed points plus the three live points of m_pts, so
                // the segment being dragged is drawn as part of the curve.
                IxtadorBezierPath pPath = GetBezierPath(src, m_pointsModes);
                graphics.DrawBezierPath(pPath);

                //以下为绘制提示内容
                if (m_operationCase == OperationCase.TuneFirstPoint || m_operationCase == OperationCase.GetSecondPoint)
                {
                    IxtadorPoint pt = null;
                    // The tooltip follows the handle being placed: the first handle directly, or
                    // the mirrored point pt4, which tracks the cursor when the second handle is
                    // dragged.
                    if (m_operationCase == OperationCase.TuneFirstPoint)
                    {
                        pt = m_pts[1];
                    }
                    else if (m_operationCase == OperationCase.GetSecondPoint)
                    {
                        pt = pt4;
                    }

                    if (pt != null)
                    {
                        // A 10-pixel offset converted to real units keeps the hint beside the
                        // point at any zoom.
                        float fHintOffset = m_actReceiver.DistanceToReal(10);
                        ctToolTip.Show(graphics, pt.X + fHintOffset, pt.Y - fHintOffset);
                    }
                }
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }

            // The menu item is created once and reused, so each call adds the same instance.
            if (m_ContextMenu == null)
            {
                m_ContextMenu = new ContextMenuItemInfo(
                    Ixtador.Framework.CommandNames.BezierPath,
                    ContextMenuForCad.ContextMenuText_BezierPath,
                    new EventHandler(OnInsertBezierPath));
            }

            menus.Add(m_ContextMenu);
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            // All collections are reset here, so calling Initialize again starts a fresh path.
            m_actReceiver = actReceiver;
            m_points = new List<IxtadorPoint>();
            m_pointsModes = new List<BezierConnectionMode>();
            m_pts = new IxtadorPoint[4];
            m_operationCase = OperationCase.GetFirstPoint;
            m_zeroPointGetting = new PointGettingAction();
            // The zero-point getter is pushed onto the receiver before it is initialized; its
            // completion drives OnZeroPointGot.
            m_actReceiver.PushAction(m_zeroPointGetting);
            m_zeroPointGetting.Tooltip = m_actReceiver.GetLocalizeString(CommandNames.BezierPath);
            m_zeroPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnZeroPointGot);
            m_zeroPointGetting.Initialize(m_actReceiver);

            // A separate canvas tooltip is drawn by Draw during the handle-tuning steps; MouseDown
            // and MouseUp toggle its visibility.
            this.ctToolTip = new CanvasTooltip();
            this.ctToolTip.Tooltip = m_actReceiver.GetLocalizeString(CommandNames.BezierPath);
            this.ctToolTip.Initialize(actReceiver);
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            // Escape and Return both finish the tool; the committed points are kept rather than
            // discarded.
            if (keyEventArgs.KeyCode == Keys.Escape || keyEventArgs.KeyCode == Keys.Return)
            {
                // Count > 1 means at least one full segment (Count ≥ 4), because a lone first
                // anchor cannot form a curve.
                if (m_points.Count > 1)
                {
                    InsertBezierPath();
                }

                keyEventArgs.Handled = true;

                // 处理后续动作
                if (m_operationCase == OperationCase.GetFirstPoint)
                {
                    // Only the child action that is active for the current step is terminated; the
                    // handle getter only when it is still tracking.
                    m_zeroPointGetting.Terminate();
                }
                else if (m_operationCase == OperationCase.TuneThirdPoint)
                {
                    m_secondPointGetting.Terminate();
                }
                else if ((m_operationCase == OperationCase.TuneFirstPoint || m_operationCase == OperationCase.GetSecondPoint ||
                         m_operationCase == OperationCase.TuneSecondPoint || m_operationCase == OperationCase.GetThirdPoint)   
                    && bProcessingState == true)
                {
                    m_firstPointGetting.Terminate();
                }

                // Completion is raised with default arguments here, unlike Terminate, which passes
                // true.
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
                m_actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // Only TuneSecondPoint and GetThirdPoint react to a press; these are the states
                // right after a handle tracker starts, before any mouse move has turned them into
                // TuneFirstPoint or GetSecondPoint.
                if (m_operationCase == OperationCase.TuneSecondPoint || m_operationCase == OperationCase.GetThirdPoint)
                {
                    IxtadorPoint pt = new IxtadorPoint();
                    pt.X = mouseEventArgs.X;
                    pt.Y = mouseEventArgs.Y;
                    bProcessingState = false;
                    // Pressing hands handle control from the tracker to raw mouse events:
                    // bProcessingState becomes false, so MouseMove and MouseUp take over.
                    m_firstPointGetting.Terminate();

                    if (m_operationCase == OperationCase.TuneSecondPoint)
                    {
                        m_operationCase = OperationCase.TuneFirstPoint;
                        m_pts[1] = pt;
                        this.ctToolTip.Tooltip = m_actReceiver.GetLocalizeString("BezierPath.FirstControlPoint");
                        this.ctToolTip.Visible = true;
                    }
                    else if (m_operationCase == OperationCase.GetThirdPoint)
                    {
                        m_operationCase = OperationCase.GetSecondPoint;
                        m_pts[2] = pt;
                        this.ctToolTip.Tooltip = m_actReceiver.GetLocalizeString("BezierPath.SecondControlPoint");
                        this.ctToolTip.Visible = true;
                    }
                }
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            IxtadorPoint pt = new IxtadorPoint();
            pt.X = mouseEventArgs.X;
            pt.Y = mouseEventArgs.Y;

            // Before the first anchor, both slots follow the cursor on a fresh array.
            if (m_operationCase == OperationCase.GetFirstPoint)
            {
                m_pts = new IxtadorPoint[4];
                m_pts[0] = pt;
                m_pts[1] = pt;
            }
            else if (m_operationCase == OperationCase.TuneSecondPoint)
            {
                // The first move after a handle tracker starts moves the state to its tuning
                // counterpart, which MouseMove then keeps updating.
                m_operationCase = OperationCase.TuneFirstPoint;
                m_pts[1] = new IxtadorPoint(m_firstPointGetting.Point);
            }
            else if (m_operationCase == OperationCase.GetThirdPoint)
            {
                m_operationCase = OperationCase.GetSecondPoint;
                m_pts[2] = new IxtadorPoint(m_firstPointGetting.Point);
            }
            else if (m_operationCase == OperationCase.TuneFirstPoint)
            {
                // Handle position comes from the tracker while it is active, otherwise from the
                // raw mouse during a drag.
                if (bProcessingState == true)
                {
                    m_pts[1] = new IxtadorPoint(m_firstPointGetting.Point);
                }
                else
                {
                    m_pts[1] = pt;
                }
            }
            else if (m_operationCase == OperationCase.GetSecondPoint)
            {
                if (bProcessingState == true)
                {
                    IxtadorPoint pointGot = new IxtadorPoint(m_firstPointGetting.Point);
                    m_pts[2] = pointGot;
                }
                else
                {
                    // During a drag the cursor defines the outgoing handle beyond pt3, and the
                    // stored incoming handle m_pts[2] is its mirror through pt3, the same
                    // reflection Draw uses to recover pt4.
                    IxtadorPoint mouthPoint = new IxtadorPoint();
                    IxtadorPoint pt3 = m_pts[3];
                    float fAngle = pt.AngleTo(pt3);
                    float fDist = pt3.DistanceTo(pt);
                    mouthPoint.X = (float)(pt3.X + fDist * Math.Cos(fAngle));
                    mouthPoint.Y = (float)(pt3.Y + fDist * Math.Sin(fAngle));
                    m_pts[2] = mouthPoint;
                }
            }
            else if (m_operationCase == OperationCase.TuneThirdPoint)
            {
                // While the next anchor is sought, its incoming handle collapses onto it.
                m_pts[2] = new IxtadorPoint(m_secondPointGetting.Point);
                m_pts[3] = new IxtadorPoint(m_secondPointGetting.Point);
            }

            mouseEventArgs.Handled = true;
            m_actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            IxtadorPoint pt = new IxtadorPoint();
            pt.X = mouseEventArgs.X;
            pt.Y = mouseEventArgs.Y;

            // MouseUp only commits when the handle was placed by a drag; tracker-driven steps
            // commit in OnFirstPointGot instead.
            if (!bProcessingState)
            {
                if (m_operationCase == OperationCase.TuneFirstPoint)
                {
                    // Ends the first-handle drag: the first anchor is committed and the
                    // next-anchor tracker starts.
                    m_operationCase = OperationCase.TuneThirdPoint;

                    m_points.Add(new IxtadorPoint(m_pts[0]));
                    m_pointsModes.Add(BezierConnectionMode.Smooth);

                    m_secondPointGetting = new PointGettingAction();
                    m_secondPointGetting.Tooltip = m_actReceiver.GetLocalizeString("BezierPath.NextPoint");
                    m_actReceiver.PushAction(m_secondPointGetting);
                    m_secondPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnSecondPointGot);
                    m_secondPointGetting.Initialize(m_actReceiver);
                    this.ctToolTip.Visible = false;
                    return;
                }

                if (m_operationCase == OperationCase.GetSecondPoint)
                {
                    m_operationCase = OperationCase.TuneThirdPoint;

                    // Appends m_pts[1..3] only if the last committed point is not already this
                    // segment's end anchor, which stops a segment from being committed twice.
                    if (this.m_points.Count > 0 && this.m_pts.Length == 4)
                    {
                        if (!this.m_points[this.m_points.Count - 1].Equals(this.m_pts[3]))
                        {
                            for (int i = 1; i < 4; ++i)
                            {
                                this.m_points.Add(new IxtadorPoint(this.m_pts[i]));
                            }

                            this.m_pointsModes.Add(BezierConnectionMode.Smooth);
                        }
                    }

                    IxtadorPoint ptZero = this.m_points[this.m_points.Count - 1];

                    IxtadorPoint ptZeroLkey;
                    // The new anchor's incoming handle is mirrored to seed the next segment's
                    // outgoing handle, keeping the join smooth; with only one committed point, the
                    // anchor itself is used and gives a zero-length handle.
                    if (this.m_points.Count > 1)
                    {
                        ptZeroLkey = new IxtadorPoint(this.m_points[this.m_points.Count - 2]);
                    }
                    else
                    {
                        ptZeroLkey = new IxtadorPoint(this.m_points[this.m_points.Count - 1]);
                    }

                    IxtadorPoint ptZeroRkey = new IxtadorPoint();
                    float arcRKey = ptZeroLkey.AngleTo(ptZero);
                    float lenRKey = ptZero.DistanceTo(ptZeroLkey);

                    // Example: incoming handle (2,0), anchor (5,0): distance 3 along the direction
                    // toward the anchor gives an outgoing handle of (8,0).
                    ptZeroRkey.X = (float)(ptZero.X + lenRKey * Math.Cos(arcRKey));
                    ptZeroRkey.Y = (float)(ptZero.Y + lenRKey * Math.Sin(arcRKey));

                    // A fresh m_pts starts the next segment at the committed anchor, with both far
                    // points on the release position until the next-anchor tracker moves them.
                    this.m_pts = new IxtadorPoint[4];
                    this.m_pts[0] = ptZero;
                    this.m_pts[1] = ptZeroRkey;
                    this.m_pts[2] = pt;
                    this.m_pts[3] = pt;

                    this.m_secondPointGetting = new PointGettingAction();
                    this.m_secondPointGetting.Tooltip = this.m_actReceiver.GetLocalizeString("BezierPath.NextPointOrFinish");
                    this.m_actReceiver.PushAction(this.m_secondPointGetting);
                    this.m_secondPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnSecondPointGot);
                    this.m_secondPointGetting.Initialize(this.m_actReceiver);

                    this.ctToolTip.Visible = false;
                }
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Cancels from any step; only the child action that is active for the current step is
        /// terminated.
        /// </summary>
        public void Terminate()
        {
            if (m_operationCase == OperationCase.GetFirstPoint)
            {
                m_zeroPointGetting.Terminate();
            }
            else if (m_operationCase == OperationCase.TuneThirdPoint)
            {
                m_secondPointGetting.Terminate();
            }
            else if (m_operationCase == OperationCase.TuneFirstPoint || m_operationCase == OperationCase.GetSecondPoint ||
                     m_operationCase == OperationCase.TuneSecondPoint || m_operationCase == OperationCase.GetThirdPoint)
            {
                if (bProcessingState == true)
                {
                    m_firstPointGetting.Terminate();
                }
            }

            if (ActionCompleted != null)
            {
                // Passes true, unlike the completions from KeyDown and the context menu.
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
            m_actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        #endregion

        private static void InsertPoints(IxtadorBezierPath bezierPath, IList<IxtadorPoint> pts)
        {
            System.Diagnostics.Debug.Assert(bezierPath != null);
            // Control points and modes are replaced, not appended, so a path can be refilled from
            // scratch.
            bezierPath.ControlPoints.Clear();
            foreach (IxtadorPoint pt in pts)
            {
                bezierPath.ControlPoints.Add(pt);
            }
        }

        private static void InsertModes(IxtadorBezierPath bezierPath, IList<BezierConnectionMode> modes)
        {
            System.Diagnostics.Debug.Assert(bezierPath != null);
            bezierPath.ConnectionModes.Clear();
            foreach (BezierConnectionMode mode in modes)
            {
                bezierPath.ConnectionModes.Add(mode);
            }
        }

        private static IxtadorBezierPath GetBezierPath(List<IxtadorPoint> points, List<BezierConnectionMode> modes)
        {
            // Each call creates a new shape; Draw builds a throwaway one for every repaint.
            IxtadorBezierPath path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            InsertPoints(path, points);
            InsertModes(path, modes);

            return path;
        }

        private void InsertBezierPath()
        {
            // 生成曲线
            IxtadorBezierPath lineShape = GetBezierPath(m_points, m_pointsModes);

            // 加入正式拓扑空间
            ActionToken token = m_actReceiver.UndoRedoStack.IssueNewToken(m_actReceiver.CanvasId, CommandNames.BezierPath);
            // Adding the shape between issuing and returning the token groups it under the
            // BezierPath command on the undo stack.
            m_actReceiver.AddNewShapes(lineShape);
            m_actReceiver.UndoRedoStack.ReturnToken(token);

            // The new path is selected after it is added.
            m_actReceiver.AddToSelectedShapes(lineShape);
        }

        void OnInsertBezierPath(object sender, EventArgs e)
        {
            // Context-menu finish. Unlike KeyDown, it does not terminate a handle tracker that is
            // still running.
            if (m_operationCase == OperationCase.GetFirstPoint)
            {
                m_zeroPointGetting.Terminate();
            }
            else if (m_operationCase == OperationCase.TuneThirdPoint)
            {
                m_secondPointGetting.Terminate();
            }

            // Count > 3 is the same one-segment test as KeyDown's Count > 1, given that Count only
            // takes the values 0, 1, 4, 7, and so on.
            if (m_points.Count > 3)
            {
                InsertBezierPath();
            }

            m_actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }
            // Begin stops Draw from showing the preview of the abandoned segment.
            m_operationCase = OperationCase.Begin;
        }

        /// <summary>
        /// The first anchor was clicked. All four m_pts start at it, and a tracking action is
        /// pushed for the first handle, with AcquiredPoint starting its rubber band at the click.
        /// </summary>
        private void OnZeroPointGot(object sender, ActionResultEventArgs e)
        {
            // The child is removed before the result is checked, so a terminated child also leaves
            // the stack without changing any state.
            m_actReceiver.RemoveAction(m_zeroPointGetting);
            if (!e.TerminationOccurred)
            {
                IxtadorPoint pt = m_zeroPointGetting.Point;

                //初始化各数组
                m_pts = new IxtadorPoint[4];
                // All four points start at the anchor, so the first preview is a zero-length
                // curve.
                for (int i = 0; i < 4; ++i)
                {
                    m_pts[i] = pt;
                }

                //开始动态点一的画笔
                m_firstPointGetting = new PointGettingAction();
                m_firstPointGetting.Tooltip = m_actReceiver.GetLocalizeString("BezierPath.FirstControlPoint");
                m_actReceiver.PushAction(m_firstPointGetting);
                m_firstPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnFirstPointGot);
                m_firstPointGetting.Initialize(m_actReceiver);
                // AcquiredPoint anchors the tracker's rubber band at the clicked point.
                m_firstPointGetting.AcquiredPoint = new IxtadorPoint(pt);
                m_operationCase = OperationCase.TuneSecondPoint;
                bProcessingState = true;
            }
        }

        /// <summary>
        /// Handles the handle tracker's result. The same object is reused for the first handle and
        /// for later second handles, so the state at completion decides which slot receives the
        /// point.
        /// </summary>
        private void OnFirstPointGot(object sender, ActionResultEventArgs e)
        {
            m_actReceiver.RemoveAction(m_firstPointGetting);
            if (!e.TerminationOccurred)
            {
                // First handle: the first anchor is committed and the search for the next anchor
                // begins, mirroring MouseUp's TuneFirstPoint branch.
                if (m_operationCase == OperationCase.TuneFirstPoint || m_operationCase == OperationCase.TuneSecondPoint)
                {
                    IxtadorPoint pt = new IxtadorPoint(m_firstPointGetting.Point);
                    m_pts[1] = pt;
                    m_operationCase = OperationCase.TuneThirdPoint;

                    m_points.Add(new IxtadorPoint(m_pts[0]));
                    m_pointsModes.Add(BezierConnectionMode.Smooth);

                    m_secondPointGetting = new PointGettingAction();
                    m_secondPointGetting.Tooltip = m_actReceiver.GetLocalizeString("BezierPath.NextPoint");
                    m_actReceiver.PushAction(m_secondPointGetting);
                    m_secondPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnSecondPointGot);
                    m_secondPointGetting.Initialize(m_actReceiver);
                    return;
                }

                // Second handle: the tracked point becomes m_pts[2], the segment is committed, and
                // the next segment is seeded as in MouseUp, except that its far points start at
                // the handle position.
                if (m_operationCase == OperationCase.GetSecondPoint || m_operationCase == OperationCase.GetThirdPoint)
                {
                    IxtadorPoint pt = new IxtadorPoint(m_firstPointGetting.Point);
                    m_pts[2] = pt;
                    m_operationCase = OperationCase.TuneThirdPoint;

                    // The same guard as in MouseUp keeps the segment from being committed twice.
                    if (this.m_points.Count > 0 && this.m_pts.Length == 4)
                    {
                        if (!this.m_points[this.m_points.Count - 1].Equals(this.m_pts[3]))
                        {
                            for (int i = 1; i < 4; ++i)
                            {
                                this.m_points.Add(new IxtadorPoint(this.m_pts[i]));
                            }

                            this.m_pointsModes.Add(BezierConnectionMode.Smooth);
                        }
                    }

                    IxtadorPoint ptZero = this.m_points[this.m_points.Count - 1];

                    IxtadorPoint ptZeroLkey;
                    if (this.m_points.Count > 1)
                    {
                        ptZeroLkey = new IxtadorPoint(this.m_points[this.m_points.Count - 2]);
                    }
                    else
                    {
                        ptZeroLkey = new IxtadorPoint(this.m_points[this.m_points.Count - 1]);
                    }

                    IxtadorPoint ptZeroRkey = new IxtadorPoint();
                    float arcRKey = ptZeroLkey.AngleTo(ptZero);
                    float lenRKey = ptZero.DistanceTo(ptZeroLkey);

                    ptZeroRkey.X = (float)(ptZero.X + lenRKey * Math.Cos(arcRKey));
                    ptZeroRkey.Y = (float)(ptZero.Y + lenRKey * Math.Sin(arcRKey));

                    // The next segment starts at the new anchor, with the mirrored handle as
                    // m_pts[1].
                    this.m_pts = new IxtadorPoint[4];
                    this.m_pts[0] = ptZero;
                    this.m_pts[1] = ptZeroRkey;
                    this.m_pts[2] = pt;
                    this.m_pts[3] = pt;

                    this.m_secondPointGetting = new PointGettingAction();
                    this.m_actReceiver.PushAction(this.m_secondPointGetting);
                    this.m_secondPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnSecondPointGot);
                    this.m_secondPointGetting.Initialize(this.m_actReceiver);
                }
            }
        }

        /// <summary>
        /// The next anchor was chosen: it becomes m_pts[3], and the handle tracker restarts from it
        /// for the second control point.
        /// </summary>
        private void OnSecondPointGot(object sender, ActionResultEventArgs e)
        {
            m_actReceiver.RemoveAction(m_secondPointGetting);
            if (!e.TerminationOccurred)
            {
                IxtadorPoint pt = m_secondPointGetting.Point;
                m_pts[3] = pt;

                m_firstPointGetting = new PointGettingAction();
                m_firstPointGetting.Tooltip = m_actReceiver.GetLocalizeString("BezierPath.SecondControlPoint");
                m_actReceiver.PushAction(m_firstPointGetting);
                m_firstPointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnFirstPointGot);
                m_firstPointGetting.Initialize(m_actReceiver);
                // The rubber band starts at the new anchor.
                m_firstPointGetting.AcquiredPoint = new IxtadorPoint(pt);

                m_operationCase = OperationCase.GetThirdPoint;
                bProcessingState = true;
                // The incoming handle starts on the anchor, so Draw's mirrored pt4 also sits there
                // until the user moves.
                m_pts[2] = new IxtadorPoint(pt);
            }
        }


        #region IDisposable 成员

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Guards Dispose so the children are disposed only once.
        /// </summary>
        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (this.m_zeroPointGetting != null)
                    {
                        this.m_zeroPointGetting.Dispose();
                    }

                    if (this.m_secondPointGetting != null)
                    {
                        this.m_secondPointGetting.Dispose();
                    }

                    if (this.m_firstPointGetting != null)
                    {
                        this.m_firstPointGetting.Dispose();
                    }

                    if (this.ctToolTip != null)
                    {
                        this.ctToolTip.Dispose();
                    }
                }
            }
            // The flag is set even when disposing is false, so a later Dispose(true) no longer
            // disposes the child actions.
            disposed = true;
        }
    }
}

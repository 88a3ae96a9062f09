/*
 * Lets the user edit a group shape on the canvas by dragging it, scaling it from corner or edge
 * handles, rotating it, nudging it with keys, or breaking it into its member shapes from the
 * context menu. While a drag, scale or rotation is previewed, the live group m_EditingGroup is
 * left as it is and the clone m_EditedGroup is moved, scaled or rotated step by step and drawn
 * instead. A scale gesture starts in MouseDown, which sets the handle state and pushes a
 * point-getting action through RestorePGA. Each MouseMove then updates the preview in
 * ControlPointProcess, and when the point-getting action completes, PGACompleted applies the final
 * factors to the live group. Committed drag moves, scales and rotations each add an undo command
 * under a token from the receiver's undo stack.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// IxtadorGroup编辑动作。
    /// </summary>
    public class GroupEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// 编辑状态枚举类型。
        /// </summary>
        private enum EditingState
        {
            /// <summary>
            /// 点选状态。
            /// </summary>
            Selecting,
            /// <summary>
            /// 以左下角控制点进行缩放。
            /// </summary>
            ScaleByBottomLeft,
            /// <summary>
            /// 以右下角控制点进行缩放。
            /// </summary>
            ScaleByBottomRight,
            /// <summary>
            /// 以右上角控制点进行缩放。
            /// </summary>
            ScaleByTopRight,
            /// <summary>
            /// 以左上角控制点进行缩放。
            /// </summary>
            ScaleByTopLeft,
            /// <summary>
            /// 以底边控制点进行缩放。
            /// </summary>
            ScaleByBottomEdge,
            /// <summary>
            /// 以右边控制点进行缩放。
            /// </summary>
            ScaleByRightEdge,
            /// <summary>
            /// 以顶边控制点进行缩放。
            /// </summary>
            ScaleByTopEdge,
            /// <summary>
            /// 以左边控制点进行缩放。
            /// </summary>
            ScaleByLeftEdge,
            /// <summary>
            /// 整体拖动。
            /// </summary>
            Moving,

            /// <summary>
            /// 缩放完成。
            /// </summary>
            ScaleCompleted,

            /// <summary>
            /// 平移。
            /// </summary>
            Translating,
        }

        /// <summary>
        /// 所编辑的组。
        /// </summary>
        private IxtadorGroup m_EditingGroup;
        /// <summary>
        /// 编辑时的组。
        /// </summary>
        private IxtadorGroup m_EditedGroup;
        /// <summary>
        /// 动作类型。
        /// </summary>
        private EditingState m_EditingState;
        /// <summary>
        /// 伸缩动作。
        /// </summary>
        private PointGettingAction m_PGA;
        /// <summary>
        /// 当前X伸缩系数。
        /// </summary>
        private float m_CurrentScaleXFactor;
        /// <summary>
        /// 当前Y伸缩系数。
        /// </summary>
        private float m_CurrentScaleYFactor;
        /// <summary>
        /// 开始点位置。
        /// </summary>
        private IxtadorPoint m_StartPoint;
        /// <summary>
        /// 上一次鼠标位置。
        /// </summary>
        private IxtadorPoint m_LastPoint;
        /// <summary>
        /// 菜单条目。
        /// </summary>
        private ContextMenuItemInfo m_MenuItemInfo;
        /// <summary>
        /// 是否总是保持纵横比。
        /// </summary>
        private bool m_AlwaysMaintainAspectRatio;
        /// <summary>
        /// 原来的角度。
        /// </summary>
        private float m_OldRotationAngle;
        /// <summary>
        /// 是否为鼠标按下后的第一次处理。
        /// </summary>
        private bool m_FirstAfterMouseDown = true;
        /// <summary>
        /// 初始化 <see cref="GroupEditingAction"/> 类的实例。
        /// </summary>
        public GroupEditingAction()
        {
            // Starts in Selecting, the only state in which MouseDown hit-tests handles and starts
            // a gesture.
            this.m_EditingState = EditingState.Selecting;
            // A factor of 1 means the preview clone is unscaled. ControlPointProcess divides each
            // new factor by the stored one, so its first step applies the new factor directly.
            this.m_CurrentScaleXFactor = 1.0F;
            this.m_CurrentScaleYFactor = 1.0F;
        }

        /// <summary>
        /// 初始化 <see cref="GroupEditingAction"/> 类的实例。
        /// </summary>
        public GroupEditingAction(IxtadorGroup group, bool alwaysMaintainAspectRatio) : this()
        {
            // Assigned through the property so that the preview clone is created along with the
            // group.
            this.EditingGroup = group;
            // This flag decides whether the four edge-midpoint handles are drawn and hit-tested in
            // OnHotspots. The corner handles are offered either way.
            this.m_AlwaysMaintainAspectRatio = alwaysMaintainAspectRatio;
        }

        /// <summary>
        /// 获取或设置所编辑的组。
        /// </summary>
        public IxtadorGroup EditingGroup
        {
            get
            {
                return this.m_EditingGroup;
            }

            set
            {
                this.m_EditingGroup = value;
                // The clone is the preview copy that is moved, scaled and rotated during a gesture
                // while the live group stays unchanged. A null value fails here, because Clone is
                // called on it.
                this.m_EditedGroup = (IxtadorGroup)this.m_EditingGroup.Clone();
            }
        }

        /// <summary>
        /// 获取或设置是否总是保持纵横比。
        /// </summary>
        public bool AlwaysMaintainAspectRatio
        {
            get
            {
                return this.m_AlwaysMaintainAspectRatio;
            }

            set
            {
                // Drawing and hit-testing read this flag each time, so a change shows up at the
                // next redraw or hover.
                this.m_AlwaysMaintainAspectRatio = value;
            }
        }

        #region ShapeEditingAction Member

        /// <summary>
        /// 获取旋转参考点。
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                // This is the base point of the group.
                return this.m_EditingGroup.BasePoint.ToIxtadorPoint();
            }
        }

        /// <summary>
        /// 获取旋转点。
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                // Returns the same base point as RotationRefPoint, so both rotation properties
                // name one pivot.
                return this.m_EditingGroup.BasePoint.ToIxtadorPoint();
            }
        }

        /// <summary>
        /// 获取值，该值指示当编辑形状时是否可绘制旋转控制点。
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                // Always true, so the ShapeRotatable check in RotateShape never skips a group.
                return true;
            }
        }
        #endregion ShapeEditingAction Member

        /// <summary>
        /// RestorePGA。
        /// </summary>
        private void RestorePGA()
        {
            // Reset at the start of each scale gesture. Factors of 1 and a fresh clone make the
            // preview start from the live group's current geometry, not from a previous gesture.
            this.m_CurrentScaleXFactor = 1.0F;
            this.m_CurrentScaleYFactor = 1.0F;
            this.m_EditedGroup = (IxtadorGroup)this.m_EditingGroup.Clone();
            // A new point-getting action is made for each gesture and pushed onto the receiver's
            // action stack. PGACompleted takes it off again and uses its AcquiredPoint as the
            // final position of the handle.
            this.m_PGA = this.IActionReceiver.CreatePointGettingAction();
            this.IActionReceiver.PushAction(this.m_PGA);
            // PGACompleted is hooked up before Initialize runs, and it is the only place where the
            // acquired point is turned into a committed scale.
            this.m_PGA.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.PGACompleted);
            this.m_PGA.Initialize(this.IActionReceiver);
        }

        /// <summary>
        /// 获取缩放系数。
        /// </summary>
        /// <param name="endPoint">终点。</param>
        /// <param name="rect">矩形。</param>
        /// <param name="xFactor">X缩放系数。</param>
        /// <param name="yFactor">Y缩放系数。</param>
        /// <returns>是否已缩放。</returns>
        private bool GetScaleFactor(IxtadorPoint endPoint, IxtadorRectangle rect, out float xFactor, out float yFactor)
        {
            // Works out the factors for a corner handle, with endPoint as the fixed anchor corner.
            // A false result means no usable factor was found, and callers then skip scaling.
            bool scalable = false;
            // dx and dy run from the acquired point to the anchor. Dividing them by the
            // rectangle's width and height gives the new span as a multiple of the old one.
            float dx = (endPoint.X - this.m_PGA.AcquiredPoint.X);
            float dy = (endPoint.Y - this.m_PGA.AcquiredPoint.Y);

            // Callers receive these defaults on the degenerate branches that leave a factor
            // untouched, for example xFactor in the zero-width case.
            xFactor = 1.0F;
            yFactor = 1.0F;

            // A zero-width group can only change height, so only yFactor is derived and xFactor
            // stays 1.
            if (rect.Width == 0.0F)
            {
                if (rect.Height == 0.0F)
                {
                    // Both sides are zero, so there is nothing to scale and both factors stay 1.
                    scalable = false;
                }
                else
                {
                    if (rect.Height != 0.0F)
                    {
                        // A zero dy is reported as not scalable, so no zero factor ever reaches
                        // the callers from this branch.
                        if (dy != 0.0F)
                        {
                            yFactor = dy / rect.Height;
                            scalable = true;
                        }
                        else
                        {
                            scalable = false;
                        }
                    }
                }
            }
            else if (rect.Height == 0.0F)
            {
                // Zero height with a nonzero width: only xFactor is derived from dx, and yFactor
                // stays 1.
                if (dx != 0.0F)
                {
                    xFactor = dx / rect.Width;
                    scalable = true;
                }
                else
                {
                    scalable = false;
                }
            }
            else
            {
                // When both sides are nonzero, each sign branch keeps the signs of dx and dy but
                // stretches the smaller relative span to match the larger one, so the aspect ratio
                // is kept. Example: width 4, height 2, dx 6, dy 2. Here dx / dy is 3, which is
                // above the ratio 2, so dy becomes 2 * 6 / 4 = 3 and both factors come out as 1.5.
                if ((dx > 0.0F) && (dy > 0.0F))
                {
                    if (((dx / dy) > (rect.Width / rect.Height)))
                    {
                        dy = (rect.Height * dx / rect.Width);
                    }
                    else
                    {
                        dx = (rect.Width * dy / rect.Height);
                    }
                    scalable = true;
                }
                else if ((dx > 0.0F) && (dy < 0.0F))
                {
                    // With opposite signs, the test uses -dx / dy so it compares positive numbers.
                    // The negated assignment keeps the adjusted value's sign. Example: width 4,
                    // height 2, dx 6, dy -1 gives 6 > 2, so dy becomes -3 and the factors are 1.5
                    // and -1.5.
                    if (-dx / dy > rect.Width / rect.Height)
                    {
                        dy = -(rect.Height * dx / rect.Width);
                    }
                    else
                    {
                        dx = -(rect.Width * dy / rect.Height);
                    }
                    scalable = true;
                }
                else if ((dx < 0.0F) && (dy > 0.0F))
                {
                    if (-dx / dy > (rect.Width / rect.Height))
                    {
                        dy = -(rect.Height * dx / rect.Width);
                    }
                    else
                    {
                        dx = -(rect.Width * dy / rect.Height);
                    }
                    scalable = true;
                }
                else if ((dx < 0.0F) && (dy < 0.0F))
                {
                    // Both negative: dx / dy is positive, so the formulas of the all-positive
                    // branch work unchanged and keep both values negative.
                    if ((dx / dy > rect.Width / rect.Height))
                    {
                        dy = (rect.Height * dx / rect.Width);
                    }
                    else
                    {
                        dx = (rect.Width * dy / rect.Height);
                    }
                    scalable = true;
                }
                else
                {
                    // If dx or dy is exactly zero, the move is reported as not scalable. The lines
                    // below still compute factors, possibly zero, but callers ignore them when
                    // false is returned.
                    scalable = false;
                }

                // The factors are taken after the adjustment, so in every scalable branch of this
                // block xFactor and yFactor have equal absolute values.
                xFactor = dx / rect.Width;
                yFactor = dy / rect.Height;
            }

            return scalable;
        }

        /// <summary>
        /// PGA完成事件处理程序。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void PGACompleted(object sender, ActionResultEventArgs e)
        {
            // The point-getting action is done, so it comes off the action stack whether the
            // gesture was cancelled or not.
            this.IActionReceiver.RemoveAction(this.m_PGA);
            // On cancel nothing is applied, and the editing state is left unchanged.
            if (!e.IsCanceled)
            {

                // Snapshot taken before scaling, so the undo command can put the group back.
                IxtadorShape oldShape = this.m_EditingGroup.Clone();
                // The token is issued before it is known whether anything changes. It is returned
                // on success and disposed of otherwise.
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.OperationEdit);

                IxtadorRectangle rect = new IxtadorRectangle();
                // The boundary is the live group's, which has not been scaled during the gesture.
                // The factors here are therefore absolute, not the step ratios that
                // ControlPointProcess uses.
                bool ret = this.m_EditingGroup.Boundary(rect);

                bool scaled = false;
                if (ret == true)
                {
                    float xFactor;
                    float yFactor;
                    if (this.m_EditingState == EditingState.ScaleByBottomLeft)
                    {
                        // Bottom-left handle: the top-right corner is the fixed anchor, and the
                        // factors from GetScaleFactor are applied as they are.
                        if (this.GetScaleFactor(rect.TopRight, rect, out xFactor, out yFactor))
                        {
                            this.m_EditingGroup.Scale(xFactor, yFactor, rect.TopRight);
                            scaled = true;
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByBottomEdge)
                    {
                        // Bottom edge: the top edge stays fixed and only Y is derived. The X
                        // factor passed is m_CurrentScaleXFactor, which the edge paths leave at
                        // the 1 set by RestorePGA.
                        float dy = rect.TopRight.Y - this.m_PGA.AcquiredPoint.Y;
                        if (dy != 0.0F)
                        {
                            if (rect.Height != 0.0F)
                            {
                                yFactor = dy / rect.Height;
                                this.m_EditingGroup.Scale(this.m_CurrentScaleXFactor, yFactor, rect.TopRight);
                                scaled = true;
                            }
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByBottomRight)
                    {
                        // Bottom-right handle: the top-left corner is the anchor. dx is anchor
                        // minus point, so xFactor is negated to give a positive factor when the
                        // point lies on the handle's side of the anchor.
                        IxtadorPoint p = new IxtadorPoint(rect.BottomLeft.X, rect.TopRight.Y);
                        if (this.GetScaleFactor(p, rect, out xFactor, out yFactor))
                        {
                            this.m_EditingGroup.Scale(-xFactor, yFactor, p);
                            scaled = true;
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByRightEdge)
                    {
                        // Right edge: the left edge is fixed, and dx is anchor minus point, hence
                        // the negation. Example: left X 0, width 10, point X 15 gives dx -15 and
                        // xFactor 1.5.
                        float dx = rect.BottomLeft.X - this.m_PGA.AcquiredPoint.X;
                        if (dx != 0.0F)
                        {
                            if (rect.Width != 0.0F)
                            {
                                xFactor = -dx / rect.Width;
                                this.m_EditingGroup.Scale(xFactor, this.m_CurrentScaleYFactor, rect.BottomLeft);
                                scaled = true;
                            }
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByTopRight)
                    {
                        // Top-right handle: the bottom-left corner is the anchor. Both differences
                        // are anchor minus point on the far side of the anchor, so both factors
                        // are negated.
                        if (this.GetScaleFactor(rect.BottomLeft, rect, out xFactor, out yFactor))
                        {
                            this.m_EditingGroup.Scale(-xFactor, -yFactor, rect.BottomLeft);
                            scaled = true;
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByTopEdge)
                    {
                        // Top edge: the bottom edge is fixed. As with the right edge, the
                        // difference is anchor minus point and is negated to give the factor.
                        float dy = (rect.BottomLeft.Y - this.m_PGA.AcquiredPoint.Y);
                        if (dy != 0.0F)
                        {
                            if (rect.Height != 0.0F)
                            {
                                yFactor = -dy / rect.Height;
                                this.m_EditingGroup.Scale(this.m_CurrentScaleXFactor, yFactor, rect.BottomLeft);
                                scaled = true;
                            }
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByTopLeft)
                    {
                        // Top-left handle: the bottom-right corner is the anchor. dx already runs
                        // from the point to the anchor and is used as is, while the Y factor is
                        // negated.
                        IxtadorPoint p = new IxtadorPoint(rect.TopRight.X, rect.BottomLeft.Y);
                        if (this.GetScaleFactor(p, rect, out xFactor, out yFactor))
                        {
                            this.m_EditingGroup.Scale(xFactor, -yFactor, p);
                            scaled = true;
                        }
                    }
                    else if (this.m_EditingState == EditingState.ScaleByLeftEdge)
                    {
                        // Left edge: the right edge is fixed. dx is right edge minus point, which
                        // is already the new width, so no negation is needed.
                        float dx = (rect.TopRight.X - this.m_PGA.AcquiredPoint.X);
                        if ((dx != 0.0F) && (rect.Width != 0.0F))
                        {
                            xFactor = dx / rect.Width;
                            this.m_EditingGroup.Scale(xFactor, this.m_CurrentScaleYFactor, rect.TopRight);
                            scaled = true;
                        }
                    }
                    // The action layer is redrawn whether or not a factor was applied, so the
                    // preview frame is refreshed in both cases.
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }

                if (scaled)
                {
                    // ScaleCompleted makes Draw show the live group with its handles again. The
                    // next left click in MouseDown returns the action to Selecting.
                    this.m_EditingState = EditingState.ScaleCompleted;
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    // Completion and the property-change notice come before the undo command is
                    // added, and the command is built from the already scaled group.
                    this.PerformActionCompleted();
                    this.IActionReceiver.ShapePropertyChanged(this.m_EditingGroup);
                    // Pairs the pre-scale clone with the scaled group, so the whole gesture is one
                    // undo step.
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.m_EditingGroup);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
                else
                {
                    // Nothing was scaled, so the empty token is dropped and a fresh point-getting
                    // action is started. Unlike RestorePGA, this keeps the state, the factors and
                    // the preview clone, so the same gesture simply goes on.
                    this.IActionReceiver.UndoRedoStack.DisposeToken(token);
                    this.m_PGA = this.IActionReceiver.CreatePointGettingAction();
                    this.IActionReceiver.PushAction(this.m_PGA);
                    this.m_PGA.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.PGACompleted);
                    this.m_PGA.Initialize(this.IActionReceiver);
                }

            }
        }

        /// <summary>
        /// 获取给定坐标是否位于边界矩形上。
        /// </summary>
        /// <param name="rect">边界矩形。</param>
        /// <param name="x">X坐标。</param>
        /// <param name="y">Y坐标。</param>
        /// <returns>是否位于边界矩形上。</returns>
        private bool IsInBoundary(IxtadorRectangle rect, float x, float y)
        {
            // The pick tolerance on each side of the cursor is half the selection distance,
            // converted from pixels to drawing units.
            float dis = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2.0F;
            IxtadorRectangle pickRect = new IxtadorRectangle(x - dis, y - dis, x + dis, y + dis);
            // ShapeUtil compares the bounding rectangle with the small pick square. MouseDown uses
            // a true result to start a move even when the click misses every member shape.
            return ShapeUtil.CrossesOrInsideRectangle(rect, pickRect);
        }

        /// <summary>
        /// 根据控制点类型处理编辑过程。
        /// </summary>
        private void ControlPointProcess()
        {
            // The rectangle comes from the live group, which stays unscaled during the gesture.
            // The anchor corner therefore stays in place while the preview clone grows or shrinks.
            IxtadorRectangle rect = new IxtadorRectangle();
            bool ret = this.m_EditingGroup.Boundary(rect);
            if (ret == true)
            {
                float xFactor;
                float yFactor;
                if (this.m_EditingState == EditingState.ScaleByBottomLeft)
                {
                    // The preview clone already carries the current factors, so it is scaled by
                    // the ratio of the new factor to the current one to reach the new total.
                    // Example: current 1.5, new 2 scales the clone by 2 / 1.5, leaving it at twice
                    // the original size.
                    if (this.GetScaleFactor(rect.TopRight, rect, out xFactor, out yFactor))
                    {
                        this.m_EditedGroup.Scale(xFactor / this.m_CurrentScaleXFactor,
                            yFactor / this.m_CurrentScaleYFactor, rect.TopRight);
                        // The applied totals are stored so the next mouse move can take its ratio
                        // from here.
                        this.m_CurrentScaleXFactor = xFactor;
                        this.m_CurrentScaleYFactor = yFactor;
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByBottomEdge)
                {
                    // Bottom edge uses the same derivation as in PGACompleted.
                    // m_CurrentScaleXFactor stays 1 during an edge gesture, so passing it leaves X
                    // unchanged on every step.
                    float dy = rect.TopRight.Y - this.m_PGA.AcquiredPoint.Y;
                    if (dy != 0.0F)
                    {
                        if (rect.Height != 0.0F)
                        {
                            yFactor = dy / rect.Height;
                            this.m_EditedGroup.Scale(this.m_CurrentScaleXFactor,
                                yFactor / this.m_CurrentScaleYFactor, rect.TopRight);
                            this.m_CurrentScaleYFactor = yFactor;
                        }
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByBottomRight)
                {
                    IxtadorPoint p = new IxtadorPoint(rect.BottomLeft.X, rect.TopRight.Y);
                    if (this.GetScaleFactor(p, rect, out xFactor, out yFactor))
                    {
                        // The stored value is the negated factor, the one actually applied, so the
                        // next ratio is taken between applied factors.
                        this.m_EditedGroup.Scale(-xFactor / this.m_CurrentScaleXFactor,
                            yFactor / this.m_CurrentScaleYFactor, p);
                        this.m_CurrentScaleXFactor = -xFactor;
                        this.m_CurrentScaleYFactor = yFactor;
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByRightEdge)
                {
                    // Right edge: as in PGACompleted, the negated anchor-minus-point difference
                    // gives the factor, and only X is changed step by step.
                    float dx = rect.BottomLeft.X - this.m_PGA.AcquiredPoint.X;
                    if (dx != 0.0F)
                    {
                        if (rect.Width != 0.0F)
                        {
                            xFactor = -dx / rect.Width;
                            this.m_EditedGroup.Scale(xFactor / this.m_CurrentScaleXFactor,
                                this.m_CurrentScaleYFactor, rect.BottomLeft);
                            this.m_CurrentScaleXFactor = xFactor;
                        }
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByTopRight)
                {
                    // Top-right handle: both raw factors are negated, matching PGACompleted, and
                    // the negated values are stored as the current totals.
                    if (this.GetScaleFactor(rect.BottomLeft, rect, out xFactor, out yFactor))
                    {
                        this.m_EditedGroup.Scale(-xFactor / this.m_CurrentScaleXFactor,
                            -yFactor / this.m_CurrentScaleYFactor, rect.BottomLeft);
                        this.m_CurrentScaleXFactor = -xFactor;
                        this.m_CurrentScaleYFactor = -yFactor;
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByTopEdge)
                {
                    // Top edge: the bottom edge is the anchor, and the negated difference over the
                    // height gives the Y factor.
                    float dy = (rect.BottomLeft.Y - this.m_PGA.AcquiredPoint.Y);
                    if (dy != 0.0F)
                    {
                        if (rect.Height != 0.0F)
                        {
                            // On the first top-edge move this instance handles, the flag is only
                            // cleared and no scaling is drawn. Nothing here sets it back to true,
                            // so later top-edge gestures scale from their first move.
                            if (this.m_FirstAfterMouseDown == false)
                            {
                                yFactor = -dy / rect.Height;
                                this.m_EditedGroup.Scale(this.m_CurrentScaleXFactor,
                                    yFactor / this.m_CurrentScaleYFactor, rect.BottomLeft);
                                this.m_CurrentScaleYFactor = yFactor;
                            }
                            else
                            {
                                this.m_FirstAfterMouseDown = false;
                            }
                        }
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByTopLeft)
                {
                    // Top-left handle: the bottom-right corner is the anchor, and only the Y
                    // factor is negated, as in PGACompleted.
                    IxtadorPoint p = new IxtadorPoint(rect.TopRight.X, rect.BottomLeft.Y);
                    if (this.GetScaleFactor(p, rect, out xFactor, out yFactor))
                    {
                        this.m_EditedGroup.Scale(xFactor / this.m_CurrentScaleXFactor,
                            -yFactor / this.m_CurrentScaleYFactor, p);
                        this.m_CurrentScaleXFactor = xFactor;
                        this.m_CurrentScaleYFactor = -yFactor;
                    }
                }
                else if (this.m_EditingState == EditingState.ScaleByLeftEdge)
                {
                    // Left edge: the right edge is the anchor. dx over the width is the factor,
                    // and only X is changed.
                    float dx = (rect.TopRight.X - this.m_PGA.AcquiredPoint.X);
                    if (dx != 0.0F)
                    {
                        if (rect.Width != 0.0F)
                        {
                            xFactor = dx / rect.Width;
                            this.m_EditedGroup.Scale(xFactor / this.m_CurrentScaleXFactor,
                                this.m_CurrentScaleYFactor, rect.TopRight);
                            this.m_CurrentScaleXFactor = xFactor;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 绘制控制点。
        /// </summary>
        /// <param name="graphics">绘图接口。</param>
        /// <param name="rect">矩形边界。</param>
        private void DrawControlPoint(IShapeDraw graphics, IxtadorRectangle rect)
        {
            // The handle size is set in pixels and converted to drawing units, so handles keep the
            // same screen size whatever the view scale.
            int penID = this.IActionReceiver.Environment.EditableHotspotColor;
            float controlPointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            // The four corner handles are always drawn, matching the corner hit-tests in
            // OnHotspots and MouseDown.
            graphics.DrawHotspot(rect.BottomLeft.X, rect.BottomLeft.Y, controlPointSize, penID);
            graphics.DrawHotspot(rect.BottomLeft.X, rect.TopRight.Y, controlPointSize, penID);
            graphics.DrawHotspot(rect.TopRight.X, rect.BottomLeft.Y, controlPointSize, penID);
            graphics.DrawHotspot(rect.TopRight.X, rect.TopRight.Y, controlPointSize, penID);
            // Edge-midpoint handles each scale a single axis, so they are drawn only when the
            // aspect ratio is not locked.
            if (this.m_AlwaysMaintainAspectRatio == false)
            {
                graphics.DrawHotspot((rect.BottomLeft.X + rect.TopRight.X) / 2.0F,
                    rect.BottomLeft.Y, controlPointSize, penID);
                graphics.DrawHotspot((rect.BottomLeft.X + rect.TopRight.X) / 2.0F,
                    rect.TopRight.Y, controlPointSize, penID);
                graphics.DrawHotspot(rect.BottomLeft.X,
                    (rect.BottomLeft.Y + rect.TopRight.Y) / 2.0F, controlPointSize, penID);
                graphics.DrawHotspot(rect.TopRight.X,
                    (rect.BottomLeft.Y + rect.TopRight.Y) / 2.0F, controlPointSize, penID);
            }
        }

        /// <summary>
        /// 右键菜单项单击事件处理程序。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void MenuItemInfoClick(object sender, EventArgs e)
        {
            // Breaks the group into its member shapes.
            if (this.m_EditingGroup != null)
            {
                // Any state other than Selecting or Moving ends the pending point-getting action
                // before the group is removed.
                if ((this.m_EditingState != EditingState.Selecting) && (this.m_EditingState != EditingState.Moving))
                {
                    this.m_PGA.Terminate();
                }

                this.m_EditingState = EditingState.Selecting;

                // The member list is copied before the group is deleted, so the shapes can still
                // be reached afterwards.
                IList<IxtadorShape> shapesBeforeOperate = new List<IxtadorShape>(this.m_EditingGroup.ShapeList);
                // One token covers adding the members, deleting the group and changing the
                // selection.
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.OperationEditToPolyline);

                // The members are added as standalone shapes first, then the group is deleted, and
                // the selection is replaced by the members.
                this.IActionReceiver.AddNewShapes(shapesBeforeOperate);
                this.IActionReceiver.DeleteShapes(this.m_EditingGroup);
                this.IActionReceiver.ClearSelectedShapes();
                this.IActionReceiver.AddToSelectedShapes(shapesBeforeOperate);
                // This action is completed here because the group it edits has just been deleted.
                this.PerformActionCompleted(new ActionResultEventArgs(true, true));
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }
        /// <summary>
        /// 具有相同的纵横比。
        /// </summary>
        /// <returns>是否纵横比相同。</returns>
        private bool HasSameAspectRatio()
        {
            // Succeeds only when BoundaryHeight succeeds with a nonzero value. MouseDown uses this
            // to allow the bottom and top edge handles.
            bool hasSameAspectRatio = false;
            float ratio = 0.0F;
            // A zero height counts as "not the same", even when BoundaryHeight succeeds.
            if (this.m_EditingGroup.BoundaryHeight(ref ratio) && (ratio != 0.0F))
            {
                hasSameAspectRatio = true;
            }

            return hasSameAspectRatio;
        }

        /// <summary>
        /// 具有相同的旋转角度。
        /// </summary>
        /// <returns>是否具有相同的旋转角度。</returns>
        private bool HasSameRotationAngle()
        {
            // Tests BoundaryWidth the same way HasSameAspectRatio tests BoundaryHeight.
            bool hasSameRotationAngle = false;
            float angle = 0.0F;
            // A zero width counts as "not the same", so the left and right edge
            // handles cannot be pressed when the group has no width.
            if (this.m_EditingGroup.BoundaryWidth(ref angle) && (angle != 0.0F))
            {
                hasSameRotationAngle = true;
            }

            return hasSameRotationAngle;
        }

        /// <summary>
        /// 可以进行整体编辑。
        /// </summary>
        /// <returns>是否可以进行整体编辑。</returns>
        private bool CanWholeEdit()
        {
            // Corner handles need at least one nonzero side. A group whose boundary is a single
            // point cannot be scaled, which matches GetScaleFactor returning false when both sides
            // are zero.
            bool canWholeEdit = false;
            IxtadorRectangle rect = new IxtadorRectangle();
            bool ret = this.m_EditingGroup.Boundary(rect);
            if (ret == true)
            {
                // A group with one zero side still qualifies, and GetScaleFactor then scales only
                // along the nonzero side.
                if ((rect.Width != 0) || (rect.Height != 0))
                {
                    canWholeEdit = true;
                }
            }

            return canWholeEdit;
        }

        #region ShapeEditingAction成员

        /// <summary>
        /// 移动选中的控制点。
        /// </summary>
        /// <param name="dx">X变化值。</param>
        /// <param name="dy">Y变化值。</param>
        /// <param name="undoCommands">撤销命令序列。</param>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }

        /// <summary>
        /// 通过鼠标坐标根据相应的逻辑，切换控制点的选中状态。
        /// </summary>
        /// <param name="x">X坐标。</param>
        /// <param name="y">Y坐标。</param>
        /// <returns>控制点的选中状态是否有改变。</returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            // Hotspot selection is not tracked for groups, so no change is ever reported.
            return false;
        }

        /// <summary>
        /// 通过鼠标坐标根据相应的逻辑增加控制点的选中状态。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数。</param>
        /// <returns>控制点的选中状态是否有选中。</returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            // As with toggling, no hotspot is ever added to a selection here.
            return false;
        }

        /// <summary>
        /// 绘制多个编辑动作。
        /// </summary>
        /// <param name="graphics">绘图接口。</param>
        /// <param name="dx">X变化值。</param>
        /// <param name="dy">Y变化值。</param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }

        /// <summary>
        /// 绘制多个选定的控制点。
        /// </summary>
        /// <param name="graphics">绘图接口。</param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// 判断在给定坐标下形状是否被选中。
        /// </summary>
        /// <param name="x">X坐标。</param>
        /// <param name="y">Y坐标。</param>
        /// <returns>形状是否被选中。</returns>
        public override bool OnShape(float x, float y)
        {
            // Hit test against the member shapes, not the bounding frame. IsInBoundary handles the
            // frame.
            float ret = this.m_EditingGroup.ShortestDistanceFromPoint(
                new IxtadorPoint(x, y));
            // A negative distance counts as a miss.
            if (ret >= 0.0F)
            {
                // Uses the same half-selection-distance tolerance as IsInBoundary.
                if (ret <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2.0F)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断在给定坐标下控制点是否被选中。
        /// </summary>
        /// <param name="x">X坐标。</param>
        /// <param name="y">Y坐标。</param>
        /// <returns>控制点是否被选中。</returns>
        public override bool OnHotspots(float x, float y)
        {
            // In MouseMove this decides whether the Moving cursor is suppressed over a handle.
            bool onHotspot = false;
            IxtadorRectangle rect = new IxtadorRectangle();
            bool ret = this.m_EditingGroup.Boundary(rect);
            if (ret == true)
            {
                // Handles are hit-tested only in Selecting, so every other state returns false.
                if (this.m_EditingState == EditingState.Selecting)
                {
                    // Edge midpoints are checked first and only while they are drawn, which is
                    // when the aspect ratio is not locked.
                    if (this.m_AlwaysMaintainAspectRatio == false)
                    {
                        if (this.OnHotspot(x, y, (rect.BottomLeft.X + rect.TopRight.X) / 2.0F, rect.BottomLeft.Y))
                        {
                            onHotspot = true;
                        }
                        else if (this.OnHotspot(x, y, rect.TopRight.X, (rect.BottomLeft.Y + rect.TopRight.Y) / 2.0F))
                        {
                            onHotspot = true;
                        }
                        else if (this.OnHotspot(x, y, (rect.BottomLeft.X + rect.TopRight.X) / 2.0F, rect.TopRight.Y))
                        {
                            onHotspot = true;
                        }
                        else if (this.OnHotspot(x, y, rect.BottomLeft.X, (rect.BottomLeft.Y + rect.TopRight.Y) / 2.0F))
                        {
                            onHotspot = true;
                        }
                    }
                    if (onHotspot == false)
                    {
                        // Corner handles are checked in every case, because DrawControlPoint
                        // always draws them.
                        if (this.OnHotspot(x, y, rect.BottomLeft))
                        {
                            onHotspot = true;
                        }
                        else if (this.OnHotspot(x, y, rect.TopRight.X, rect.BottomLeft.Y))
                        {
                            onHotspot = true;
                        }
                        else if (this.OnHotspot(x, y, rect.TopRight))
                        {
                            onHotspot = true;
                        }
                        else if (this.OnHotspot(x, y, rect.BottomLeft.X, rect.TopRight.Y))
                        {
                            onHotspot = true;
                        }
                    }
                }
            }
            return onHotspot;
        }

        /// <summary>
        /// 移动形状。
        /// </summary>
        /// <param name="dx">X变化值。</param>
        /// <param name="dy">Y变化值。</param>
        /// <param name="undoCommands">撤销命令序列。</param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // The group changes in place and the undo command goes into the caller's list. No
            // token is issued here, so the caller owns the undo step.
            if (this.IsShapeEditable(this.m_EditingGroup))
            {
                IxtadorShape oldShape = this.m_EditingGroup.Clone();
                this.m_EditingGroup.Move(dx, dy);
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.m_EditingGroup);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// 绘制移动对象。
        /// </summary>
        /// <param name="graphics">绘图接口。</param>
        /// <param name="dx">X变化值。</param>
        /// <param name="dy">Y变化值。</param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (this.IsShapeEditable(this.m_EditingGroup))
            {
                // A moved clone is drawn, so the live group stays put while the preview is shown.
                IxtadorGroup group = (IxtadorGroup)this.m_EditingGroup.Clone();
                group.Move(dx, dy);
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(group.ShapeList);
            }
        }

        /// <summary>
        /// 旋转完成。
        /// </summary>
        /// <param name="rotationAngle">旋转角度。</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            // ScaleCompleted is reused after a rotation, so Draw shows the live group with its
            // handles again and the next click returns to Selecting.
            this.m_EditingState = EditingState.ScaleCompleted;
            ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.OperationRotate);
            IxtadorShape oldShape = this.m_EditingGroup.Clone();
            // The pivot is RotationRefPoint, the group's base point, taken before the rotation is
            // applied.
            this.m_EditingGroup.Rotate(rotationAngle, this.RotationRefPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            this.PerformActionCompleted();
            // The property-change notice comes before the undo command, which pairs the
            // pre-rotation clone with the rotated group.
            this.IActionReceiver.ShapePropertyChanged(this.m_EditingGroup);
            ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.m_EditingGroup);
            token.AddCommand(command);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// 绘制旋转操作。
        /// </summary>
        /// <param name="graphics">绘图接口。</param>
        /// <param name="rotationAngle">旋转角度。</param>
        /// <param name="rotationRefPoint">旋转参考点。</param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int penID = this.IActionReceiver.Environment.EditingShapeColor;
            // The clone keeps the rotation it already has, so only the change since the last drawn
            // angle is applied. Example: previous 30, now 45 turns the clone by 15, and the field
            // then becomes 45.
            this.m_EditedGroup.Rotate(rotationAngle - this.m_OldRotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(penID);
            graphics.DrawShapes(this.m_EditedGroup);
            this.m_OldRotationAngle = rotationAngle;
        }

        /// <summary>
        /// 旋转形状。
        /// </summary>
        /// <param name="rotationAngle">旋转角度。</param>
        /// <param name="rotationRefPoint">参考点。</param>
        /// <param name="undoCommands">撤销命令序列。</param>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Unlike RotationCompleted, this rotates about the caller's point and leaves undo
            // bookkeeping to the caller's list.
            if (this.IsShapeEditable(this.m_EditingGroup))
            {
                if (this.ShapeRotatable)
                {
                    IxtadorShape oldShape = this.m_EditingGroup.Clone();
                    this.m_EditingGroup.Rotate(rotationAngle, rotationRefPoint);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.m_EditingGroup);
                    undoCommands.Add(command);
                }
            }
        }
        #endregion ShapeEditingAction成员

        #region Action成员

        /// <summary>
        /// 绘制。
        /// </summary>
        /// <param name="graphics">绘图接口。</param>
        public override void Draw(IShapeDraw graphics)
        {
            IxtadorRectangle rect = new IxtadorRectangle();

            // While rotating, only the rotation hotspots are drawn, in their active form.
            if (this.m_EditingState == EditingState.Translating)
            {
                this.DrawRotationSupportedHotspots(graphics, true);
            }
            else if ((this.m_EditingState == EditingState.Selecting) || (this.m_EditingState == EditingState.ScaleCompleted))
            {
                // When idle or just finished, the live group is drawn with a dashed bounding
                // frame, the scale handles, the rotation hotspots and the editing boundary.
                bool ret = this.m_EditingGroup.Boundary(rect);
                if (ret == true)
                {
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(this.m_EditingGroup.ShapeList);
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rect);
                    graphics.DisableDashMode();
                    this.DrawControlPoint(graphics, rect);
                }

                this.DrawRotationSupportedHotspots(graphics, false);
                this.DrawEditingShapeBoundary(graphics, this.m_EditingGroup);
            }
            else
            {
                // During a scale or move drag, the preview clone and its own dashed frame are
                // drawn, with no handles, so the frame follows the preview.
                bool ret = this.m_EditedGroup.Boundary(rect);
                if (ret == true)
                {
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(this.m_EditedGroup.ShapeList);
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rect);
                    graphics.DisableDashMode();
                }
            }
        }

        /// <summary>
        /// 处理键盘按键事件。
        /// </summary>
        /// <param name="keyEventArgs">键盘事件参数。</param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // A null argument is rejected before any state is read.
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.EventArgsShouldNotBeNull);
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Escape in Selecting changes no state and leaves the event unhandled; only the
                // cursor is reset.
                if (this.m_EditingState != EditingState.Selecting)
                {
                    // Only the eight scale states have a pending point-getting action to
                    // terminate.
                    if ((this.m_EditingState == EditingState.ScaleByBottomLeft) || (this.m_EditingState == EditingState.ScaleByBottomRight) || (this.m_EditingState == EditingState.ScaleByTopLeft) ||
                        (this.m_EditingState == EditingState.ScaleByTopRight) || (this.m_EditingState == EditingState.ScaleByBottomEdge) || (this.m_EditingState == EditingState.ScaleByTopEdge) ||
                        (this.m_EditingState == EditingState.ScaleByLeftEdge) || (this.m_EditingState == EditingState.ScaleByRightEdge))
                    {
                        this.m_PGA.Terminate();
                    }

                    // Any gesture in progress is dropped without touching the live group, and the
                    // action completes.
                    this.m_EditingState = EditingState.Selecting;
                    this.PerformActionCompleted(new ActionResultEventArgs(true));
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    keyEventArgs.Handled = true;
                }
                // The cursor is reset on every Escape, whatever the state.
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            else
            {
                // Any key other than Escape is passed to the base nudge handling for the live
                // group.
                this.Nudge(keyEventArgs, this.m_EditingGroup);
            }

        }

        /// <summary>
        /// 处理键盘抬起事件。
        /// </summary>
        /// <param name="keyEventArgs">键盘事件参数。</param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 鼠标按下事件处理程序。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数。</param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.EventArgsShouldNotBeNull);
            }

            // Only the left button starts or ends gestures here. Other buttons go straight to the
            // base handler.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                IxtadorRectangle rect = new IxtadorRectangle();
                bool ret = this.m_EditingGroup.Boundary(rect);
                if (ret == true)
                {
                    if (this.IsShapeEditable(this.m_EditingGroup))
                    {
                        if (this.m_EditingState == EditingState.Selecting)
                        {
                            // Rotation is tested first, so it wins over any scale handle under the
                            // same point.
                            if (this.CanRotate(mouseEventArgs))
                            {
                                this.m_EditingState = EditingState.Translating;
                                mouseEventArgs.Handled = true;
                            }
                            else
                            {
                                // Edge handles are tested before corners, so on a small group
                                // where an edge midpoint and a corner overlap, the edge handle
                                // wins. Top and bottom edges need HasSameAspectRatio, left and
                                // right need HasSameRotationAngle, and corners need CanWholeEdit.
                                if (this.HasSameAspectRatio() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    (rect.BottomLeft.X + rect.TopRight.X) / 2.0F, rect.BottomLeft.Y))
                                {
                                    this.m_EditingState = EditingState.ScaleByBottomEdge;
                                    // RestorePGA comes after the state is set, so the next
                                    // MouseMove already runs the matching ControlPointProcess
                                    // branch.
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.HasSameAspectRatio() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    (rect.BottomLeft.X + rect.TopRight.X) / 2.0F, rect.TopRight.Y))
                                {
                                    this.m_EditingState = EditingState.ScaleByTopEdge;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.HasSameRotationAngle() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    rect.TopRight.X, (rect.BottomLeft.Y + rect.TopRight.Y) / 2.0F))
                                {
                                    this.m_EditingState = EditingState.ScaleByRightEdge;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.HasSameRotationAngle() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    rect.BottomLeft.X, (rect.BottomLeft.Y + rect.TopRight.Y) / 2.0F))
                                {
                                    this.m_EditingState = EditingState.ScaleByLeftEdge;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.CanWholeEdit() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    rect.BottomLeft))
                                {
                                    this.m_EditingState = EditingState.ScaleByBottomLeft;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.CanWholeEdit() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    rect.TopRight.X, rect.BottomLeft.Y))
                                {
                                    this.m_EditingState = EditingState.ScaleByBottomRight;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.CanWholeEdit() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    rect.BottomLeft.X, rect.TopRight.Y))
                                {
                                    this.m_EditingState = EditingState.ScaleByTopLeft;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if (this.CanWholeEdit() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                    rect.TopRight))
                                {
                                    this.m_EditingState = EditingState.ScaleByTopRight;
                                    this.RestorePGA();
                                    mouseEventArgs.Handled = true;
                                }
                                else if ((this.OnShape(mouseEventArgs.X, mouseEventArgs.Y)) ||
                                    (this.IsInBoundary(rect, mouseEventArgs.X, mouseEventArgs.Y)))
                                {
                                    // With no handle or rotation hit, a click on a member shape or
                                    // the bounding frame starts a move. The preview clone is
                                    // refreshed, and the start and last points are both set to the
                                    // click.
                                    this.m_EditingState = EditingState.Moving;
                                    this.m_EditedGroup = (IxtadorGroup)this.m_EditingGroup.Clone();
                                    this.m_StartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    this.m_LastPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    mouseEventArgs.Handled = true;
                                }
                            }
                        }
                        else if ((this.m_EditingState != EditingState.Moving) && (this.m_EditingState != EditingState.ScaleCompleted))
                        {
                            // During a scale or rotation gesture, clicks are only marked handled
                            // here.
                            mouseEventArgs.Handled = true;
                        }
                        else if (this.m_EditingState == EditingState.ScaleCompleted)
                        {
                            // The first click after a completed scale or rotation just returns to
                            // Selecting and is consumed, so it cannot also start a new gesture.
                            this.m_EditingState = EditingState.Selecting;
                            mouseEventArgs.Handled = true;
                        }
                    }
                }

            }

            // The base handler runs for every event, handled or not.
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// 鼠标移动事件处理程序。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数。</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.EventArgsShouldNotBeNull);
            }

            // The frame test only matters in Selecting, where it feeds the cursor choice below.
            bool isOn = false;

            if (this.m_EditingState == EditingState.Selecting)
            {
                IxtadorRectangle rect = new IxtadorRectangle();
                bool ret = this.m_EditingGroup.Boundary(rect);
                if (ret == true)
                {
                    if (this.IsInBoundary(rect, mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        isOn = true;
                    }
                }
            }
            else
            {
                isOn = false;
            }

            // The Moving cursor shows during a drag, or while hovering over a shape or the frame
            // with editing allowed and no handle under the cursor.
            if ((this.m_EditingState == EditingState.Moving) || (this.IActionReceiver.Environment.AllowEditing &&
                (this.m_EditingState == EditingState.Selecting) &&
                (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) || isOn) &&
                !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)))
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            if (this.m_EditingState == EditingState.Moving)
            {
                // The preview moves by the change since the last event, while MouseUp moves the
                // live group by the total offset from the start. Example: start (0,0), then (3,1),
                // then (5,4) moves the clone by (3,1) and then (2,3), and the group by (5,4).
                this.m_EditedGroup.Move(mouseEventArgs.X - this.m_LastPoint.X,
                    mouseEventArgs.Y - this.m_LastPoint.Y);
                this.m_LastPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
            else if (this.m_EditingState != EditingState.Selecting)
            {
                // Every state other than Selecting and Moving goes through ControlPointProcess,
                // which acts only in the eight scale states.
                ControlPointProcess();
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }

            // Every mouse move is marked handled, whatever the state.
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 鼠标弹起事件处理程序。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数。</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.EventArgsShouldNotBeNull);
            }

            // The release ends the drag, so the state goes back to Selecting.
            if (this.m_EditingState == EditingState.Moving)
            {
                this.m_EditingState = EditingState.Selecting;
                // Snapshot before the move, for the undo command.
                IxtadorShape oldShape = this.m_EditingGroup.Clone();
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.OperationMove);
                // The total offset from the press point is applied once, so the live group does
                // not depend on the step-by-step moves of the preview.
                this.m_EditingGroup.Move(mouseEventArgs.X - this.m_StartPoint.X,
                    mouseEventArgs.Y - this.m_StartPoint.Y);
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                this.PerformActionCompleted();
                this.IActionReceiver.ShapePropertyChanged(this.m_EditingGroup);
                // The whole drag becomes one undo step under an OperationMove token.
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.m_EditingGroup);
                token.AddCommand(command);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);

                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 鼠标滚轮事件处理程序。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数。</param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 添加上下文菜单。
        /// </summary>
        /// <param name="menus">上下文菜单序列。</param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The base entries are added before this action's own entry.
            base.AppendToContextMenu(menus);//调用基类处理

            if (menus == null)
            {
                throw new ArgumentNullException(Strings.ParameterShouldNotBeNull);
            }

            if (this.IsShapeEditable(this.m_EditingGroup))
            {
                // No entry is offered while a rotation is in progress.
                if (this.m_EditingState != EditingState.Translating)
                {
                    if (this.IActionReceiver.Environment.AllowEditing)
                    {
                        // The menu entry is created once and the same instance is reused on later
                        // menus.
                        if (this.m_MenuItemInfo == null)
                        {
                            this.m_MenuItemInfo = new ContextMenuItemInfo(
                                Strings.ContextEdit, Strings.OperationEditToPolyline, this.MenuItemInfoClick);
                        }
                        menus.Add(this.m_MenuItemInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 终止动作。
        /// </summary>
        public override void Terminate()
        {
            // Only the eight scale states have a pending point-getting action to terminate.
            if ((this.m_EditingState == EditingState.ScaleByBottomLeft) || (this.m_EditingState == EditingState.ScaleByBottomRight) || (this.m_EditingState == EditingState.ScaleByTopLeft) ||
                (this.m_EditingState == EditingState.ScaleByTopRight) || (this.m_EditingState == EditingState.ScaleByBottomEdge) || (this.m_EditingState == EditingState.ScaleByTopEdge) ||
                (this.m_EditingState == EditingState.ScaleByLeftEdge) || (this.m_EditingState == EditingState.ScaleByRightEdge))
            {
                this.m_PGA.Terminate();
            }

            // Completion is signalled before the state is reset.
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));

            this.m_EditingState = EditingState.Selecting;
            // The reference is cleared, so a later scale gesture gets a new point-getting action
            // through RestorePGA.
            this.m_PGA = null;
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            // The action layer is redrawn so any preview drawn for the ended gesture is refreshed.
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        #endregion Action成员

    }
}

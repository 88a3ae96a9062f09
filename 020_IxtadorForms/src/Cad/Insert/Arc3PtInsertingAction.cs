/*
 * Collects three points one after another and, from them, builds an elliptical-arc shape whose
 * centre is the circle through all three. Initialize creates the first PointGettingAction, and
 * each completion handler passes the finished sub-action to CN.A, creates the next one, wires its
 * completion back into this class and moves the state field forward. Draw, KeyDown and Terminate
 * read that state to decide which sub-action is live and what to preview. After the third point,
 * TryGetCenter and GetSweepAngle give the centre and sweep, and the arc goes to the receiver with
 * an ActionToken around the FQB.A call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Shapes;
using Ixtador.Forms.Properties;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// 通过3点绘制弧线的交互对象(三点定圆弧）。
    /// </summary>
    public class Arc3PtInsertingAction : IAction
    {
        /// <summary>
        /// 交互对象所处的状态。
        /// </summary>
        private enum State
        {
            /// <summary>
            /// 无效状态。
            /// </summary>
            None,
            /// <summary>
            /// 等待用户输入第一个点。
            /// </summary>
            WaitingFirstPoint,
            /// <summary>
            /// 等待用户输入第二个点。
            /// </summary>
            WaitingSecondPoint,
            /// <summary>
            /// 等待用户输入第三个点。
            /// </summary>
            WaitingThirdPoint
        }

        /// <summary>
        /// 交互对象的当前状态。
        /// </summary>
        private State state = State.None;

        /// <summary>
        /// 获取第一个点的交互对象。
        /// </summary>
        private PointGettingAction firstPointAction;

        /// <summary>
        /// 获取第二个点的交互对象。
        /// </summary>
        private PointGettingAction secondPointAction;

        /// <summary>
        /// 获取第三个点的交互对象。
        /// </summary>
        private PointGettingAction thirdPointAction;

        /// <summary>
        /// 交互对象监听器。
        /// </summary>
        private IActionReceiver receiver;

        /// <summary>
        /// 交互对象执行完成时发生。
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// 绘制过程中交互对象完成时的触发器。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">执行结果。</param>
        private void OnFirstPointCompleted(object sender, ActionResultEventArgs e)
        {
            // CN.A runs for the finished first-point action on every completion, whatever the
            // result. Only when IO.A(e) is false does the next step begin; otherwise the handler
            // returns and the state stays WaitingFirstPoint.
            CN.A(this.receiver, this.firstPointAction);
            if (!IO.A(e))
            {
                // The second-point action is set up with the same sequence Initialize uses, plus a
                // VXC.A call that receives a value derived from the first point.
                this.secondPointAction = SQB.A(this.receiver);
                QQB.A(this.secondPointAction, RQB.A(this.receiver, VH.A(0xa5)));
                AN.A(this.receiver, this.secondPointAction);
                OQB.A(this.secondPointAction, this.receiver);
                VXC.A(this.secondPointAction, JKC.A(LQB.A(this.firstPointAction)));
                PQB.A(this.secondPointAction, new EventHandler<ActionResultEventArgs>(this.OnSecondPointCompleted));
                // Draw relies on this state to start previewing with the first and second points.
                this.state = State.WaitingSecondPoint;
                return;
            }
        }

        /// <summary>
        /// 绘制过程中交互对象完成时的触发器。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">执行结果。</param>
        private void OnSecondPointCompleted(object sender, ActionResultEventArgs e)
        {
            // As in OnFirstPointCompleted, CN.A always runs, and nothing else happens when IO.A(e)
            // is true.
            CN.A(this.receiver, this.secondPointAction);
            if (!IO.A(e))
            {
                // When EKC.A finds the second point matches the first, the third-point step is
                // skipped. The code below instead starts a fresh second-point action with the same
                // setup, so the user must pick the second point again.
                if (!EKC.A(LQB.A(this.secondPointAction), LQB.A(this.firstPointAction)))
                {
                    // The third-point action takes a VXC.A value derived from the second point, so
                    // it follows on from the most recent input.
                    this.thirdPointAction = SQB.A(this.receiver);
                    QQB.A(this.thirdPointAction, RQB.A(this.receiver, VH.A(0x5f)));
                    AN.A(this.receiver, this.thirdPointAction);
                    OQB.A(this.thirdPointAction, this.receiver);
                    VXC.A(this.thirdPointAction, JKC.A(LQB.A(this.secondPointAction)));
                    PQB.A(this.thirdPointAction, new EventHandler<ActionResultEventArgs>(this.OnThirdPointCompleted));
                    this.state = State.WaitingThirdPoint;
                    return;
                }
                // This repeats the setup from OnFirstPointCompleted. The rejected
                // secondPointAction field is overwritten by the new instance.
                this.secondPointAction = SQB.A(this.receiver);
                QQB.A(this.secondPointAction, RQB.A(this.receiver, VH.A(0xa5)));
                AN.A(this.receiver, this.secondPointAction);
                OQB.A(this.secondPointAction, this.receiver);
                VXC.A(this.secondPointAction, JKC.A(LQB.A(this.firstPointAction)));
                PQB.A(this.secondPointAction, new EventHandler<ActionResultEventArgs>(this.OnSecondPointCompleted));
                this.state = State.WaitingSecondPoint;
                return;
            }
        }

        /// <summary>
        /// 计算弧线的圆心。
        /// </summary>
        /// <param name="first">弧线上的第一个点。</param>
        /// <param name="second">弧线上的第二个点。</param>
        /// <param name="third">弧线上的第三个点。</param>
        /// <param name="center">弧线的圆心。</param>
        /// <returns>若给定的三个点不在一条直线上,并返回 true；否则返回 false 。</returns>
        private static bool TryGetCenter(IxtadorPoint first, IxtadorPoint second, IxtadorPoint third, out IxtadorPoint center)
        {
            // center stays null whenever either VIC.A check below returns true. In other failure
            // paths it is still assigned, so callers must rely on the return value and not test
            // center for null.
            center = null;
            // These three YKC.A results feed only the two VIC.A comparisons, with firstToSecond
            // compared against each of the other two.
            float firstToSecond = YKC.A(first, second);
            float firstToThird = YKC.A(first, third);
            float thirdToFirst = YKC.A(third, first);
            // The same tolerance is the third argument to both VIC.A calls.
            float tolerance = (float)CLC.A(0.019999999552965164);

            bool hasCenter = false;
            // The bisector computation runs only when VIC.A returns false for both pairs.
            if (!VIC.A(firstToSecond, firstToThird, tolerance))
            {
                if (!VIC.A(firstToSecond, thirdToFirst, tolerance))
                {
                    hasCenter = true;
                    double centerX = 0;
                    double centerY = 0;
                    double slope1 = 0;
                    double slope2 = 0;
                    double intercept1 = 0;
                    double intercept2 = 0;
                    double x1 = LK.A(first);
                    double y1 = KK.A(first);
                    double x2 = LK.A(second);
                    double y2 = KK.A(second);
                    double x3 = LK.A(third);
                    double y3 = KK.A(third);
                    // When all three points share a y or an x, the result is forced to false. The
                    // slope arithmetic still runs, and a center is still built from whatever
                    // values it produces.
                    if ((y1 == y2 && y1 == y3) || (x1 == x2 && x1 == x3))
                    {
                        hasCenter = false;
                    }
                    // Each slope is the negative reciprocal of a chord, -dx/dy, so a chord with
                    // equal y values would divide by zero. When y1 equals y2, the chords
                    // first-third and second-third are used instead. Example (0,0),(2,0),(0,2):
                    // slope1 = -0/2 = 0, slope2 = -(2)/(-2) = 1, intercept1 = 1, intercept2 = 1 -
                    // 1 = 0.
                    if (y2 == y1)
                    {
                        slope1 = -(x3 - x1) / (y3 - y1);
                        slope2 = -(x2 - x3) / (y2 - y3);
                        intercept1 = (y1 + y3) / 2 - (slope1 * ((x1 + x3) / 2));
                        intercept2 = (y2 + y3) / 2 - (slope2 * ((x2 + x3) / 2));
                    }
                    else if (y2 == y3)
                    {
                        // When y2 equals y3, the chord second-third is avoided by pairing
                        // first-second with first-third.
                        slope1 = -(x2 - x1) / (y2 - y1);
                        slope2 = -(x1 - x3) / (y1 - y3);
                        intercept1 = (y1 + y2) / 2 - (slope1 * ((x1 + x2) / 2));
                        intercept2 = (y1 + y3) / 2 - (slope2 * ((x1 + x3) / 2));
                    }
                    else
                    {
                        // In the general case, neither y2-y1 nor y2-y3 is zero, so chords
                        // first-second and second-third are used. Each intercept makes its
                        // bisector pass through that chord's midpoint.
                        slope1 = -(x2 - x1) / (y2 - y1);
                        slope2 = -(x2 - x3) / (y2 - y3);
                        intercept1 = (y1 + y2) / 2 - (slope1 * ((x1 + x2) / 2));
                        intercept2 = (y2 + y3) / 2 - (slope2 * ((x2 + x3) / 2));
                    }
                    // Equal slopes mean the two bisectors are parallel and never meet, so no
                    // centre exists and false is returned.
                    if (slope1 != slope2)
                    {
                        // Setting slope1*x + intercept1 equal to slope2*x + intercept2 gives x. In
                        // the example above, x = (0 - 1) / (0 - 1) = 1.
                        centerX = (intercept2 - intercept1) / (slope1 - slope2);
                        // This is slope1*x + intercept1 with x substituted and put over a common
                        // denominator. In the example, y = (0*0 - 1*1) / (0 - 1) = 1, giving
                        // centre (1,1), which is 1.414 from all three points.
                        centerY = (slope1 * intercept2 - slope2 * intercept1) / (slope1 - slope2);
                    }
                    else
                    {
                        hasCenter = false;
                    }
                    // The double results are narrowed to float here, and GM.A builds the point
                    // whenever this branch was entered, even if hasCenter was reset to false
                    // above.
                    center = GM.A((float)centerX, (float)centerY);
                }
            }
            return hasCenter;
        }

        /// <summary>
        /// 计算弧线的夹角。
        /// </summary>
        /// <param name="first">弧线上的第一个点。</param>
        /// <param name="second">弧线上的第二个点。</param>
        /// <param name="third">弧线上的第三个点。</param>
        /// <param name="center">弧线的圆心。</param>
        /// <returns>弧线的夹角。</returns>
        private static float GetSweepAngle(IxtadorPoint first, IxtadorPoint second, IxtadorPoint third, IxtadorPoint center)
        {
            // All three YKC.A values are taken from the centre, and the first and third act as the
            // start and end of the arc.
            float firstAngle = YKC.A(center, first);
            float endAngle = YKC.A(center, third);
            float middleAngle = YKC.A(center, second);
            float startAngle = firstAngle;
            // The raw difference end - start is the sweep if the arc runs the direct way from
            // first to third.
            float sweepAngle = endAngle - startAngle;
            // When BTD.A reports that the middle point's value is not covered by that start and
            // sweep, the arc must run the other way around. The sweep is then moved by 6.2831855
            // against its sign. For example, 1.5 becomes -4.7831855 and -1.5 becomes 4.7831855.
            if (!BTD.A(middleAngle, startAngle, sweepAngle))
            {
                if (sweepAngle > 0)
                {
                    sweepAngle -= 6.2831855f;
                }
                else
                {
                    sweepAngle += 6.2831855f;
                }
            }
            return sweepAngle;
        }

        /// <summary>
        /// 计算完弧线的第三个点时的触发器。
        /// </summary>
        /// <param name="sender">触发事件的对象。</param>
        /// <param name="e">执行结果。</param>
        private void OnThirdPointCompleted(object sender, ActionResultEventArgs e)
        {
            // CN.A always runs first. When IO.A(e) is true, the handler ends here and leaves the
            // state as WaitingThirdPoint.
            CN.A(this.receiver, this.thirdPointAction);
            if (!IO.A(e))
            {
                // The arc is built only if EKC.A reports the third point differs from both the
                // first and the second. Otherwise control falls through to re-create the
                // third-point action.
                if (!EKC.A(LQB.A(this.thirdPointAction), LQB.A(this.firstPointAction)))
                {
                    if (!EKC.A(LQB.A(this.thirdPointAction), LQB.A(this.secondPointAction)))
                    {
                        IxtadorPoint first = LQB.A(this.firstPointAction);
                        IxtadorPoint second = LQB.A(this.secondPointAction);
                        IxtadorPoint third = LQB.A(this.thirdPointAction);
                        IxtadorPoint center;
                        // The arc object is created even if no centre is found, but it is
                        // configured and handed on only when hasCenter is true.
                        bool hasCenter = Arc3PtInsertingAction.TryGetCenter(first, second, third, out center);
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
                        if (hasCenter)
                        {
                            float startAngle = YKC.A(center, first);
                            float sweepAngle = Arc3PtInsertingAction.GetSweepAngle(first, second, third, center);
                            // The values set here are the same centre, YSD.A result, 1f, 0, sweep
                            // and start angle that Draw passes to SXC.A. This keeps the preview
                            // and the inserted arc in agreement.
                            MM.A(QJC.A(arc), center);
                            YUD.A(arc, YSD.A(LK.A(first), KK.A(first), LK.A(center), KK.A(center)));
                            XUD.A(arc, 1f);
                            VSD.A(arc, sweepAngle);
                            WUD.A(arc, 0f);
                            WSD.A(arc, startAngle);
                            VUD.A(arc, RSD.A(IxtadorManipulatorType.CircularArc));
                            // The token from XW.A is taken before FQB.A adds the arc and passed to
                            // VW.A right after, so FQB.A stays between them. Keep this order when
                            // changing the insertion.
                            ActionToken token = XW.A(EQB.A(this.receiver), GQB.A(this.receiver), VH.A(0x709A));
                            FQB.A(this.receiver, arc);
                            VW.A(EQB.A(this.receiver), token);
                            UW.A(this.receiver);
                            DQB.A(this.receiver, arc);
                        }
                        // These steps run whether or not an arc was inserted, so three points with
                        // no centre still end the action. The completion is raised with CQB.A(),
                        // not the VQB.A(true) used on cancel.
                        this.state = State.None;
                        HP.A(this.receiver, InvalidateViewLevels.ShapeLayers);
                        if (this.actionCompleted == null)
                        {
                            return;
                        }
                        BQB.A(this.actionCompleted, this, CQB.A());
                        return;
                    }
                }
                // A third point that matches an earlier one is discarded. A new third-point action
                // starts from the second point, and the old field value is replaced.
                this.thirdPointAction = SQB.A(this.receiver);
                AN.A(this.receiver, this.thirdPointAction);
                OQB.A(this.thirdPointAction, this.receiver);
                VXC.A(this.thirdPointAction, JKC.A(LQB.A(this.secondPointAction)));
                PQB.A(this.thirdPointAction, new EventHandler<ActionResultEventArgs>(this.OnThirdPointCompleted));
                this.state = State.WaitingThirdPoint;
                return;
            }
        }

        /// <summary>
        /// 交互对象执行完成时发生。
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // The add accessor combines the handlers without a lock. NL.A builds a new list
                // from the snapshot, and CompareExchange stores it only if the field still holds
                // that snapshot. The loop retries when another thread changed the field in
                // between.
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                EventHandler<ActionResultEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<ActionResultEventArgs> combined = (EventHandler<ActionResultEventArgs>)NL.A(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, combined, previous);
                } while ((object)current != (object)previous);
            }
            remove
            {
                // The remove accessor uses the same compare-and-retry pattern, with OL.A producing
                // the reduced list from the snapshot.
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                EventHandler<ActionResultEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<ActionResultEventArgs> removed = (EventHandler<ActionResultEventArgs>)OL.A(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, removed, previous);
                } while ((object)current != (object)previous);
            }
        }

        /// <summary>
        /// 交互对象绘制自身。
        /// </summary>
        /// <param name="graphics">用来绘制的接口。</param>
        public void Draw(IShapeDraw graphics)
        {
            // While the second point is pending, the preview draws from the first point to the
            // current second point.
            if (this.state == State.WaitingSecondPoint)
            {
                EM.A(graphics, NQB.A(CJ.A(this.receiver)));
                ZUD.A(graphics, LQB.A(this.firstPointAction), LQB.A(this.secondPointAction));
                return;
            }
            // In the None and WaitingFirstPoint states, nothing is drawn.
            if (this.state != State.WaitingThirdPoint)
            {
                return;
            }
            IxtadorPoint first = LQB.A(this.firstPointAction);
            IxtadorPoint second = LQB.A(this.secondPointAction);
            IxtadorPoint third = LQB.A(this.thirdPointAction);
            IxtadorPoint center;
            // The arc preview appears only when the three points give a centre, so nothing is
            // drawn for points that TryGetCenter rejects.
            if (Arc3PtInsertingAction.TryGetCenter(first, second, third, out center))
            {
                float startAngle = YKC.A(center, first);
                float sweepAngle = Arc3PtInsertingAction.GetSweepAngle(first, second, third, center);
                EM.A(graphics, NQB.A(CJ.A(this.receiver)));
                SXC.A(graphics, LK.A(center), KK.A(center), (float)YSD.A(LK.A(first), KK.A(first), LK.A(center), KK.A(center)),
                    1f, 0, startAngle, sweepAngle);
            }
        }

        /// <summary>
        /// 追加到菜单项。
        /// </summary>
        /// <param name="menus">菜单列表。</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // This action adds no context-menu items.
            return;
        }

        /// <summary>
        /// 初始化交互对象。
        /// </summary>
        /// <param name="actReceiver">交互对象监听器。</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Initialize must run before any other member, since every handler, Draw and Terminate
            // use receiver and firstPointAction.
            if (actReceiver == null)
            {
                throw TQB.A(VH.A(0x36FA));
            }
            this.receiver = actReceiver;
            // The first-point action gets no VXC.A call, because no earlier point exists yet.
            this.firstPointAction = SQB.A(this.receiver);
            QQB.A(this.firstPointAction, RQB.A(this.receiver, VH.A(0x130)));
            AN.A(this.receiver, this.firstPointAction);
            OQB.A(this.firstPointAction, this.receiver);
            PQB.A(this.firstPointAction, new EventHandler<ActionResultEventArgs>(this.OnFirstPointCompleted));
            // Setting this state is what lets Escape and Terminate find firstPointAction as the
            // live sub-action.
            this.state = State.WaitingFirstPoint;
        }

        /// <summary>
        /// 交互对象的键盘按下回调。
        /// </summary>
        /// <param name="keyEventArgs">交互对象事件发生时的键盘事件数据。</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw TQB.A(VH.A(0x6ADF));
            }
            // Only Escape is handled. Other keys are neither consumed nor acted on.
            if (QZ.A(keyEventArgs) == Keys.Escape)
            {
                // WQB.A is applied only to the sub-action that matches the current state. In state
                // None, no sub-action is touched, but the completion is still raised.
                if (this.state == State.WaitingFirstPoint)
                {
                    WQB.A(this.firstPointAction);
                }
                else
                {
                    if (this.state == State.WaitingSecondPoint)
                    {
                        WQB.A(this.secondPointAction);
                    }
                    else
                    {
                        if (this.state == State.WaitingThirdPoint)
                        {
                            WQB.A(this.thirdPointAction);
                        }
                    }
                }
                // A cancel completion is raised with VQB.A(true), unlike the CQB.A() used when an
                // arc is finished.
                if (this.actionCompleted != null)
                {
                    BQB.A(this.actionCompleted, this, VQB.A(true));
                }
                HP.A(this.receiver, InvalidateViewLevels.ActionLayers);
                // AYC.A with true is called only for Escape, after the cancel work is done.
                AYC.A(keyEventArgs, true);
            }
        }

        /// <summary>
        /// 交互对象的键盘抬起回调。
        /// </summary>
        /// <param name="keyEventArgs">交互对象事件发生时的键盘事件数据。</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw TQB.A(VH.A(0x6ADF));
            }
            // Every key release gets AYC.A with true, whatever the key.
            AYC.A(keyEventArgs, true);
        }

        /// <summary>
        /// 交互对象的鼠标按键按下回调。
        /// </summary>
        /// <param name="mouseEventArgs">图形对象事件发生时的鼠标事件数据。</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(0x3711));
            }
            // Only the left button gets UQB.A with true. Other buttons pass through unchanged.
            if (RX.A(mouseEventArgs) == MouseButtons.Left)
            {
                UQB.A(mouseEventArgs, true);
            }
        }

        /// <summary>
        /// 交互对象的鼠标移动回调。
        /// </summary>
        /// <param name="mouseEventArgs">交互对象事件发生时的鼠标事件数据。</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(0x3711));
            }
            // Every move redraws the action layers, which refreshes the line or arc preview from
            // Draw.
            HP.A(this.receiver, InvalidateViewLevels.ActionLayers);
            UQB.A(mouseEventArgs, true);
        }

        /// <summary>
        /// 交互对象的鼠标按键抬起回调。
        /// </summary>
        /// <param name="mouseEventArgs">交互对象事件发生时的鼠标事件数据。</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(0x3711));
            }
            // Every mouse release gets UQB.A with true, whatever the button.
            UQB.A(mouseEventArgs, true);
        }

        /// <summary>
        /// 交互对象的鼠标滚轮回调。
        /// </summary>
        /// <param name="mouseEventArgs">交互对象事件发生时的鼠标事件数据。</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 当交互对象需要终止时触发。
        /// </summary>
        public void Terminate()
        {
            // This mirrors the Escape path in KeyDown, with no key arguments to mark: the live
            // sub-action is given to WQB.A, then a cancel completion is raised.
            if (this.state == State.WaitingFirstPoint)
            {
                WQB.A(this.firstPointAction);
            }
            else
            {
                if (this.state == State.WaitingSecondPoint)
                {
                    WQB.A(this.secondPointAction);
                }
                else
                {
                    if (this.state == State.WaitingThirdPoint)
                    {
                        WQB.A(this.thirdPointAction);
                    }
                }
            }
            // Subscribers get VQB.A(true) here too, so Terminate and Escape look the same to
            // listeners.
            if (this.actionCompleted != null)
            {
                BQB.A(this.actionCompleted, this, VQB.A(true));
            }
            HP.A(this.receiver, InvalidateViewLevels.ActionLayers);
        }
    }
}

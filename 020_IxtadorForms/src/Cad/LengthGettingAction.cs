/*
 * Collects a length from the user on the CAD canvas, either from two picked points or from a
 * reference point plus a moving end point, and also lets the user type the value into a small
 * numeric box shown beside a dimension-style guide. Each Initialize overload hands control to a
 * child PointGettingAction pushed onto the action receiver. The child's ActionCompleted handler
 * moves the state from StartPointGetting to EndPointGetting and, on the second pick, finishes the
 * action. While the end point is sought, MouseMove recomputes the end point and length (projected
 * onto a fixed direction and signed when one is given), writes the value into the box and moves
 * it, and Draw paints the guide around it. Typing puts the box into entry mode so mouse moves stop
 * overwriting it, and the box's Validating handler commits the typed value. An optional validation
 * callback can reject both picked and typed lengths, and every outcome is reported through
 * ActionCompleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Ixtador.Forms.Properties;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Runs as one IAction on the receiver's action stack and owns a child point getter and a
    /// numeric box registered as a controller. An Initialize overload must run before MouseMove,
    /// AppendToContextMenu or Terminate, because each of them reads m_actionReceiver, m_textBox or
    /// m_pointGetter.
    /// </summary>
    public class LengthGettingAction : IAction, IDisposable
    {
        /// <summary>
        /// Init holds only until an Initialize overload runs. StartPointGetting means the child
        /// getter is picking the start point. EndPointGetting means the start is fixed and the end
        /// point and length follow the mouse.
        /// </summary>
        private enum ActionState
        {
            Init,
            StartPointGetting,
            EndPointGetting
        }

        /// <summary>
        /// Tracks who owns the box value. WaitPosition lets MouseMove overwrite it, OnPosition (set
        /// by any text change) blocks those updates while the user types, and LengthSetted marks a
        /// committed typed value.
        /// </summary>
        private enum LengthEnterState
        {
            WaitPosition,
            OnPosition,
            LengthSetted
        }

        private ActionState m_actionState;
        private LengthEnterState m_enterState;
        /// <summary>
        /// Holds -1 from construction until an Initialize overload or the start pick sets it to 0.
        /// After that it is the live length from the mouse or, once committed, the typed value.
        /// </summary>
        private float m_tmpAcquiredLength;
        private IActionReceiver m_actionReceiver;
        private IxtadorPoint m_startPoint;
        /// <summary>
        /// Written in place with CopyFrom on each move, but replaced by a saved copy when a
        /// validation callback rejects a value.
        /// </summary>
        private IxtadorPoint m_endPoint;
        private float m_directionAngle;
        /// <summary>
        /// Set only by the overloads taking directionalAngle. The end point is then projected onto
        /// the line through the start at m_directionAngle, and the length may come out negative.
        /// </summary>
        private bool m_hasDirection;
        /// <summary>
        /// Must be set before InitTextBox, which reads it to choose the box's lower bound. It also
        /// stops lengths along a direction from being made negative.
        /// </summary>
        private bool m_positiveLengthOnly;
        /// <summary>
        /// The child action currently on the receiver's stack; it is replaced by a fresh instance
        /// for the end pick and after each rejected end pick.
        /// </summary>
        private PointGettingAction m_pointGetter;
        /// <summary>
        /// Created by InitTextBox during Initialize; disposed on a typed commit, on an accepted end
        /// pick, on Terminate and on Dispose.
        /// </summary>
        private NumericTextBox m_textBox;
        /// <summary>
        /// Perpendicular offset of the guide and box from the measured segment, in pixels. It is
        /// converted with DistanceToReal on each use rather than stored in drawing units.
        /// </summary>
        private float m_margin;
        /// <summary>
        /// Created the first time the menu is built and reused afterwards.
        /// </summary>
        private ContextMenuItemInfo m_orthogonalOption;
        /// <summary>
        /// The end-pick handler and MouseMove check only when this flag and m_validateLengthEvent
        /// are both set, while the box's Validating needs only this flag. Both are set only by the
        /// overloads that take a callback.
        /// </summary>
        private bool m_validateLength;
        private EventHandler<LengthValidationEventArgs> m_validateLengthEvent;
        /// <summary>
        /// Set once the orthogonal menu item is clicked and never cleared here. It forces the box
        /// and guide to show even when the environment's onscreen value boxes are off, and it stops
        /// the menu item from being offered again.
        /// </summary>
        private bool m_featuresLimited;

        /// <summary>
        /// Tooltips handed to each new child getter for the start and end picks.
        /// </summary>
        private string m_startPointTooltip;
        private string m_endPointTooltip;

        /// <summary>
        /// 시작점을 설정하거나 반환합니다.
        /// </summary>
        public IxtadorPoint StartPoint
        {
            get => m_startPoint;
            // Replaces the held instance. Later picks write into whatever instance is held through
            // CopyFrom, so a point assigned here is changed in place.
            set => m_startPoint = value;
        }
        /// <summary>
        /// 끝점을 설정하거나 반환합니다.
        /// </summary>
        public IxtadorPoint EndPoint
        {
            get => m_endPoint;
            // A rejected value during picking swaps m_endPoint for a saved copy, so a point
            // assigned here does not always stay the held instance.
            set => m_endPoint = value;
        }
        /// <summary>
        /// 획득된 길이를 반환합니다.
        /// </summary>
        public float AcquiredLength
        {
            // Reads -1 before any Initialize. With a direction and negatives allowed, it can be
            // negative.
            get => m_tmpAcquiredLength;
            set => m_tmpAcquiredLength = value;
        }

        /// <summary>
        /// Read-only alias of AcquiredLength.
        /// </summary>
        public float Length { get { return AcquiredLength; } }

        public string StartPointTooltip
        {
            get => m_startPointTooltip;
            set
            {
                m_startPointTooltip = value;

                // Forwards to the live child getter only during the start pick. In other states,
                // including Init before any getter exists, the value is only stored for the next
                // getter.
                if (m_actionState == ActionState.StartPointGetting)
                {
                    m_pointGetter.Tooltip = value;
                }
            }
        }

        public string EndPointTooltip
        {
            get => m_endPointTooltip;
            set
            {
                m_endPointTooltip = value;

                // Same rule as StartPointTooltip: the live getter is updated only during the end
                // pick.
                if (m_actionState == ActionState.EndPointGetting)
                {
                    m_pointGetter.Tooltip = value;
                }
            }
        }

        /// <summary>
        /// Points are allocated once here and later filled with CopyFrom, so the Initialize
        /// overloads never allocate them.
        /// </summary>
        public LengthGettingAction()
        {
            m_startPoint = new IxtadorPoint();
            m_endPoint = new IxtadorPoint();
            // -1 marks that no length has been taken yet.
            m_tmpAcquiredLength = -1f;
            m_actionState = ActionState.Init;
            m_margin = 40f; // 40 pixel
        }

        /// <summary>
        /// Needs m_actionReceiver set and m_positiveLengthOnly already decided. The box starts
        /// hidden, and ShowBox makes it visible later.
        /// </summary>
        private void InitTextBox()
        {
            m_textBox = new NumericTextBox();
            m_textBox.Width = 43;
            m_textBox.Tooltip = Resource.Editor_Cad_LengthGettingAction_ValueCouldBeEdited;
            m_textBox.BorderStyle = BorderStyle.None;

            // With positive-only, the box rejects negatives and has a lower bound of 0. Otherwise
            // the range is symmetric: a maximum of 1000 gives -1000 to 1000.
            if (m_positiveLengthOnly)
            {
                m_textBox.NegativeNotAllowed = true;
                m_textBox.MinimumAllowed = 0;
            }
            else
            {
                m_textBox.MinimumAllowed = -m_actionReceiver.Environment.OnscreenValueBoxesMaxValue;
            }

            m_textBox.MaximumAllowed = m_actionReceiver.Environment.OnscreenValueBoxesMaxValue;

            // These handlers carry the typing path: TextChanged enters typing mode, Validating
            // commits, and Leave hands control back to the mouse.
            m_textBox.TextChanged += new EventHandler(m_textBox_TextChanged);
            m_textBox.Validating += new System.ComponentModel.CancelEventHandler(m_textBox_Validating);
            m_textBox.Leave += new EventHandler(m_textBox_Leave);
            m_actionReceiver.AddController(m_textBox);
            m_textBox.Visible = false;
            m_textBox.Enabled = false;
            // Leaves the state at EndPointGetting. The overloads without a reference point
            // overwrite it with StartPointGetting after this call, and the directional overloads
            // that set no state rely on it.
            m_actionState = ActionState.EndPointGetting;
        }

        /// <summary>
        /// Centres the box on the segment's midpoint, shifted perpendicular by the margin to the
        /// same side Draw uses. Example: start (0,0), w = 0, distance 10 and margin m in drawing
        /// units; the else branch gives (5, -m), which is then converted to pixels.
        /// </summary>
        private void UpdateEditBoxPosition()
        {
            float w = m_startPoint.AngleTo(m_endPoint);
            float m = m_actionReceiver.DistanceToReal(m_margin);
            float scale = m_startPoint.Distance(m_endPoint);

            // The offset side flips with the sign of w. When w > 0 the offset direction is (-sin
            // w, cos w); otherwise it is (sin w, -cos w).
            if (w > 0)
            {
                float xx = (float)m_startPoint.X + scale * (float)Math.Cos(w) / 2f - m * (float)Math.Sin(w);
                float yy = (float)m_startPoint.Y + scale * (float)Math.Sin(w) / 2f + m * (float)Math.Cos(w);
                Point o = Point.Round(m_actionReceiver.ToPixel(xx, yy).ToPointF());
                // ToPixel gives the box centre. Subtracting half the size (for example 43 / 2 = 21
                // in integer division) turns it into the top-left Location.
                o.X = o.X - m_textBox.Width / 2;
                o.Y = o.Y - m_textBox.Height / 2;
                m_textBox.Location = o;
            }
            else
            {
                float xx = (float)m_startPoint.X + scale * (float)Math.Cos(w) / 2f + m * (float)Math.Sin(w);
                float yy = (float)m_startPoint.Y + scale * (float)Math.Sin(w) / 2f - m * (float)Math.Cos(w);
                Point o = Point.Round(m_actionReceiver.ToPixel(xx, yy).ToPointF());
                o.X = o.X - m_textBox.Width / 2;
                o.Y = o.Y - m_textBox.Height / 2;
                m_textBox.Location = o;
            }
        }

        /// <summary>
        /// Shows and focuses the box when value boxes are enabled or forced by the orthogonal
        /// option, but not during the start pick. Otherwise it hides a visible box. The focus
        /// matters because Validating's positive check runs only while the box is focused.
        /// </summary>
        private void ShowBox()
        {
            if (m_actionReceiver.Environment.ShowOnscreenValueBoxes || m_featuresLimited)
            {
                if (!m_textBox.Visible && m_actionState != ActionState.StartPointGetting)
                {
                    m_textBox.Visible = true;
                    m_textBox.Focus();
                }
            }
            else if (m_textBox.Visible)
            {
                m_textBox.Visible = false;
            }
        }

        private void m_textBox_TextChanged(object sender, EventArgs e)
        {
            // Any edit marks the value as being typed; MouseMove clears the mark after writing the
            // box itself.
            m_enterState = LengthEnterState.OnPosition;
        }

        /// <summary>
        /// Commits a typed value. Setting Cancel keeps focus in the box, so the user must correct
        /// the entry before leaving it.
        /// </summary>
        private void m_textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With a callback, the typed value is checked the same way picked values are. A
            // rejection shows the callback's message, or the default resource text when that
            // message is null or empty.
            if (m_validateLength)
            {
                var args = new LengthValidationEventArgs(m_textBox.TextBoxValue);

                if (m_validateLengthEvent != null)
                {
                    m_validateLengthEvent(this, args);
                }

                if (!args.LengthIsValid)
                {
                    e.Cancel = true;

                    if (!string.IsNullOrEmpty(args.ErrorMessage))
                    {
                        SetTextBoxError(args.ErrorMessage);
                    }
                    else
                    {
                        SetTextBoxError(Resource.Editor_Cad_LengthGettingAction_ValidationFail);
                    }
                }
            }

            // Runs only if nothing has rejected the value yet and the box is focused. With
            // positive-only, zero is also rejected: typing 0 cancels, while 0.5 passes.
            if (!e.Cancel && m_positiveLengthOnly && m_textBox.Focused)
            {
                if (m_textBox.TextBoxValue <= 0)
                {
                    e.Cancel = true;
                }
            }

            // Commit order: store the typed value, remove and dispose the box, terminate the child
            // getter, then report completion.
            if (!e.Cancel)
            {
                m_enterState = LengthEnterState.LengthSetted;
                AcquiredLength = m_textBox.TextBoxValue;
                m_actionReceiver.RemoveController(m_textBox);
                m_textBox.Dispose();
                m_pointGetter.Terminate();

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Leaving the box hands the value back to the mouse, so the next MouseMove overwrites
        /// anything typed but not committed.
        /// </summary>
        private void m_textBox_Leave(object sender, EventArgs e)
        {
            m_enterState = LengthEnterState.WaitPosition;
        }

        /// <summary>
        /// Runs when the child getter finishes. A cancelled pick only removes the getter; points,
        /// length and state are left as they were, and no ActionCompleted is raised here.
        /// </summary>
        private void m_pointGetter_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            m_actionReceiver.RemoveAction(m_pointGetter);

            if (!e.Cancelled)
            {
                // First pick: the start point is fixed, and a new getter takes over the end pick.
                // It is seeded at the start, so the first length is 0.
                if (m_actionState == ActionState.StartPointGetting)
                {
                    m_startPoint.CopyFrom(m_pointGetter.Point);

                    m_pointGetter = m_actionReceiver.CreatePointGettingAction();
                    m_pointGetter.Tooltip = m_endPointTooltip;
                    m_pointGetter.Point.CopyFrom(m_startPoint);
                    m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
                    m_actionReceiver.PushAction(m_pointGetter);
                    m_pointGetter.Initialize(m_actionReceiver);

                    m_actionState = ActionState.EndPointGetting;
                    m_tmpAcquiredLength = 0;
                }
                else if (m_actionState == ActionState.EndPointGetting)
                {
                    // Saved so that a rejected end pick can restore the previous length and end
                    // point.
                    float orgLength = m_tmpAcquiredLength;
                    IxtadorPoint orgPoint = new IxtadorPoint(m_endPoint);

                    // 지정된 각도로 제한이 걸려있다면 제한된 각도로 포인트를 조정합니다.
                    if (m_hasDirection)
                    {
                        IxtadorPoint p = PointUtil.ProjectedPointOnGivenLine(m_startPoint, m_directionAngle, m_pointGetter.Point);
                        m_endPoint.CopyFrom(p);

                        // 양수 길이만 입력받음을 지정한 경우 -> 직각인 옵션이 켜져있거나, 
                        // 그렇지 않을 경우 현재 두 점사이의 각도와 지정된 각도사이의 각도가 0.01이내일 경우만 양수 길이로 계산함
                        // 음수, 양수길이 모두 받은 경우 -> 각도를 돌렸을 경우 길이를 음수로 계산함
                        if (m_positiveLengthOnly || MathUtil.AngleEq(m_startPoint.AngleTo(m_endPoint), m_directionAngle, 0.01f))
                        {
                            m_tmpAcquiredLength = m_startPoint.Distance(m_endPoint);
                        }
                        else
                        {
                            // Example: start (0,0), direction 0, end point projected to (-3,0).
                            // Its angle from the start is not within 0.01 of 0, so the length
                            // becomes -3, or 3 with positive-only.
                            m_tmpAcquiredLength = -m_startPoint.Distance(m_endPoint);
                        }
                    }
                    else
                    {
                        // Without a direction, the end point is the raw pick and the length, a
                        // distance, is never negative.
                        m_endPoint.CopyFrom(m_pointGetter.Point);
                        m_tmpAcquiredLength = m_startPoint.Distance(m_endPoint);
                    }

                    // 길이 검증 델리게이트만 구독중인지 체크
                    if (m_validateLengthEvent != null && m_validateLength == true)
                    {
                        // 현재 에러가 있는지 검증
                        var args = new LengthValidationEventArgs(m_tmpAcquiredLength);
                        m_validateLengthEvent(this, args);

                        // 에러가 있다면
                        if (!args.LengthIsValid)
                        {
                            // 다시 한번 입력받을 수 있게 값 초기화
                            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
                            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
                            m_actionReceiver.PushAction(m_pointGetter);
                            m_pointGetter.Initialize(m_actionReceiver);
                            m_pointGetter.Point.CopyFrom(orgPoint);
                            // Restoring through orgPoint replaces m_endPoint with the saved copy
                            // instead of copying into it. The new getter is seeded with that same
                            // point, so the user picks again from there.
                            m_tmpAcquiredLength = orgLength;
                            m_endPoint = orgPoint;

                            // Returning keeps the action alive in EndPointGetting, with no
                            // ActionCompleted raised.
                            return;
                        }
                        else
                        {
                            // An accepted pick finishes the action. The child getter is not
                            // terminated here because it has already completed and been removed.
                            m_actionReceiver.RemoveController(m_textBox);
                            m_textBox.Dispose();

                            if (ActionCompleted != null)
                            {
                                ActionCompleted(this, new ActionResultEventArgs());
                            }
                        }
                    }
                    else
                    {
                        // The same finish, taken when no validation callback is in use.
                        m_actionReceiver.RemoveController(m_textBox);
                        m_textBox.Dispose();

                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs());
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 옵션 CheckBox가 체크될 떄 발생하는 이벤트
        /// </summary>
        private void OrthogonalOption_Click(object sender, EventArgs e)
        {
            // Forces the box and guide on for the rest of the action, and AppendToContextMenu
            // stops offering the item.
            this.m_featuresLimited = true;
        }

        /// <summary>
        /// Usable only while the box exists, that is, between InitTextBox and the box's disposal.
        /// </summary>
        public void SetTextBoxError(string error)
        {
            m_textBox.ShowError(error);
        }

        /// <summary>
        /// 액션 완료 이벤트
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// 그리기
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // Paints a dimension-style bracket only during the end pick, and only when value boxes
            // are on or forced.
            if (m_actionState == ActionState.EndPointGetting)
            {
                if (m_actionReceiver.Environment.ShowOnscreenValueBoxes || m_featuresLimited)
                {
                    float w = m_startPoint.AngleTo(m_endPoint);
                    float m = m_actionReceiver.DistanceToReal(m_margin);
                    float scale = m_startPoint.Distance(m_endPoint);

                    // Uses the same side rule and margin as UpdateEditBoxPosition, so the box
                    // lands on the middle of the parallel guide line.
                    if (w > 0)
                    {
                        double x1 = m_startPoint.X;
                        double y1 = m_startPoint.Y;
                        double x2 = m_startPoint.X - m * Math.Sin(w);
                        double y2 = m_startPoint.Y + m * Math.Cos(w);

                        double x3 = x2 + scale * Math.Cos(w);
                        double y3 = y2 + scale * Math.Sin(w);

                        double x4 = m_startPoint.X + scale * Math.Cos(w);
                        double y4 = m_startPoint.Y + scale * Math.Sin(w);
                        graphics.SetDrawingColor(m_actionReceiver.Environment.ActionGuidesAndTextColor);
                        graphics.DrawLine((float)x1, (float)y1, (float)x2, (float)y2);
                        graphics.DrawLine((float)x2, (float)y2, (float)x3, (float)y3);
                        graphics.DrawLine((float)x3, (float)y3, (float)x4, (float)y4);
                    }
                    else
                    {
                        // Example: start (0,0), w = 0, distance 10. The lines run from (0,0) to
                        // (0,-m), then to (10,-m), then to (10,0). The box from
                        // UpdateEditBoxPosition sits at (5,-m), the middle of the parallel line.
                        double x1 = m_startPoint.X;
                        double y1 = m_startPoint.Y;
                        double x2 = m_startPoint.X + m * Math.Sin(w);
                        double y2 = m_startPoint.Y - m * Math.Cos(w);

                        double x3 = x2 + scale * Math.Cos(w);
                        double y3 = y2 + scale * Math.Sin(w);

                        double x4 = m_startPoint.X + scale * Math.Cos(w);
                        double y4 = m_startPoint.Y + scale * Math.Sin(w);
                        graphics.SetDrawingColor(m_actionReceiver.Environment.ActionGuidesAndTextColor);
                        graphics.DrawLine((float)x1, (float)y1, (float)x2, (float)y2);
                        graphics.DrawLine((float)x2, (float)y2, (float)x3, (float)y3);
                        graphics.DrawLine((float)x3, (float)y3, (float)x4, (float)y4);
                    }

                    // The value box, which shows the current length, gets its border drawn.
                    graphics.DrawBorder(m_textBox, m_actionReceiver.Environment.ActionGuidesAndTextColor);
                }
            }
        }

        /// <summary>
        /// Throws on a null list. The orthogonal item is offered only while value boxes are off and
        /// the option has not been used, so the user can still bring up the box and guide.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException(nameof(menus));
            }

            bool polarOption = m_actionReceiver.Environment.ShowOnscreenValueBoxes;

            // margin으로 마우스 각도 제한을 해서 polar 옵션이 성립되지 않을 경우 polar옵션 버튼이 생기도록함
            if (!polarOption && !m_featuresLimited)
            {
                if (m_orthogonalOption == null)
                {
                    m_orthogonalOption = new ContextMenuItemInfo(Resource.Cad_Common_Orthogonal, Resource.Cad_Common_Orthogonal_Tooltip, OrthogonalOption_Click);
                }

                // The same item instance is added on each call that passes the check.
                menus.Add(m_orthogonalOption);
            }
        }

        /// <summary>
        /// Starts by picking the start point. InitTextBox runs first, and the EndPointGetting state
        /// it sets is then overwritten with StartPointGetting, so no box shows until the start
        /// point is picked.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;

            InitTextBox();

            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_startPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_actionState = ActionState.StartPointGetting;
        }

        /// <summary>
        /// Same as the single-argument overload, except that positive-only is stored before
        /// InitTextBox so the box gets a lower bound of 0.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_positiveLengthOnly = positiveLengthOnly;
            InitTextBox();

            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_startPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_actionState = ActionState.StartPointGetting;
        }

        /// <summary>
        /// Skips the start pick: start and end begin at referencePoint, the length at 0, and the
        /// getter is seeded there so the first move measures from it.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);
            m_actionState = ActionState.EndPointGetting;

            // In the reference-point overloads, InitTextBox runs last, after the getter is set up.
            InitTextBox();
        }

        /// <summary>
        /// Reference-point start with lengths limited to positive values.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_positiveLengthOnly = positiveLengthOnly;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);
            m_actionState = ActionState.EndPointGetting;

            InitTextBox();
        }

        /// <summary>
        /// Reference-point start with a validation callback. The callback checks every picked
        /// length on mouse move and end pick, and typed values in Validating.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_validateLengthEvent = validateLength;
            m_validateLength = true;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);
            m_actionState = ActionState.EndPointGetting;

            InitTextBox();
        }

        /// <summary>
        /// Reference-point start with both validation and positive-only lengths.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, EventHandler<LengthValidationEventArgs> validateLength, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_positiveLengthOnly = positiveLengthOnly;
            m_validateLengthEvent = validateLength;
            m_validateLength = true;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);
            m_actionState = ActionState.EndPointGetting;

            InitTextBox();
        }

        /// <summary>
        /// Reference-point start with the end point held on the line through referencePoint at
        /// directionalAngle. The state comes from InitTextBox, because this overload does not set
        /// it itself.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, float directionalAngle)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_directionAngle = directionalAngle;
            m_hasDirection = true;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);

            InitTextBox();
        }

        /// <summary>
        /// Direction plus positive-only: lengths along the direction are always reported as plain
        /// distances, never negative.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, float directionalAngle, bool positiveLengthOnly)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_directionAngle = directionalAngle;
            m_hasDirection = true;
            m_positiveLengthOnly = positiveLengthOnly;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);

            InitTextBox();
        }

        /// <summary>
        /// Direction plus validation, with negative lengths allowed when the end point falls on the
        /// opposite side.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, float directionalAngle, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_directionAngle = directionalAngle;
            m_hasDirection = true;
            m_validateLengthEvent = validateLength;
            m_validateLength = true;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);
            m_actionState = ActionState.EndPointGetting;

            InitTextBox();
        }

        /// <summary>
        /// Direction, positive-only and validation together.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, float directionalAngle, bool positiveLengthOnly, EventHandler<LengthValidationEventArgs> validateLength)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Resource.Cad_Common_ActionReceiver);
            }

            m_actionReceiver = actReceiver;
            m_startPoint.CopyFrom(referencePoint);
            m_endPoint.CopyFrom(referencePoint);
            m_tmpAcquiredLength = 0;

            m_directionAngle = directionalAngle;
            m_hasDirection = true;
            m_positiveLengthOnly = positiveLengthOnly;
            m_validateLengthEvent = validateLength;
            m_validateLength = true;
            m_pointGetter = m_actionReceiver.CreatePointGettingAction();
            m_pointGetter.Tooltip = m_endPointTooltip;
            m_actionReceiver.PushAction(m_pointGetter);
            m_pointGetter.Initialize(m_actionReceiver);
            m_pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGetter_ActionCompleted);
            m_pointGetter.Point.CopyFrom(referencePoint);
            m_actionState = ActionState.EndPointGetting;

            InitTextBox();
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Drives the live preview and throws on a null argument. Nothing is recomputed outside the
        /// end pick or while the user is typing, but box visibility is refreshed on every move.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(nameof(mouseEventArgs));
            }

            if (m_actionState == ActionState.EndPointGetting && m_enterState != LengthEnterState.OnPosition)
            {
                // Kept so that a rejected length leaves the previous accepted value and end point
                // in place.
                var tmpValue = m_tmpAcquiredLength;
                IxtadorPoint tmpPoint = new IxtadorPoint(m_endPoint);

                // 지정된 각도로 제한이 걸려있다면 제한된 각도로 포인트를 조정합니다.
                if (m_hasDirection)
                {
                    // Same projection and sign rule as the end-pick handler, so the preview
                    // matches what a click would commit.
                    IxtadorPoint p = PointUtil.ProjectedPointOnGivenLine(m_startPoint, m_directionAngle, m_pointGetter.Point);
                    m_endPoint.CopyFrom(p);

                    // 양수 길이만 입력받음을 지정한 경우 -> 직각인 옵션이 켜져있거나, 
                    // 그렇지 않을 경우 현재 두 점사이의 각도와 지정된 각도사이의 각도가 0.01이내일 경우만 양수 길이로 계산함
                    // 음수, 양수길이 모두 받은 경우 -> 각도를 돌렸을 경우 길이를 음수로 계산함
                    if (m_positiveLengthOnly || MathUtil.AngleEq(m_startPoint.AngleTo(m_endPoint), m_directionAngle, 0.01f))
                    {
                        m_tmpAcquiredLength = m_startPoint.Distance(m_endPoint);
                    }
                    else
                    {
                        m_tmpAcquiredLength = -m_startPoint.Distance(m_endPoint);
                    }
                }
                else
                {
                    m_endPoint.CopyFrom(m_pointGetter.Point);
                    m_tmpAcquiredLength = m_startPoint.Distance(m_endPoint);
                }

                // 길이 검증 델리게이트만 구독중인지 체크
                if (m_validateLengthEvent != null && m_validateLength == true)
                {
                    // 현재 에러가 있는지 검증
                    var args = new LengthValidationEventArgs(m_tmpAcquiredLength);
                    m_validateLengthEvent(this, args);

                    // 에러가 있다면 오류가 있는 값을 지움
                    if (!args.LengthIsValid)
                    {
                        // Rejected values are dropped, so the box keeps the last accepted length:
                        // if 12 was accepted and 15 is rejected, 12 stays.
                        m_tmpAcquiredLength = tmpValue;
                        m_endPoint = tmpPoint;
                    }
                }

                // The box value comes from the mouse. The TextChanged this fires is no typing, so
                // the state goes back to WaitPosition and the next move updates the value again.
                m_textBox.TextBoxValue = m_tmpAcquiredLength;
                m_enterState = LengthEnterState.WaitPosition;
                // The box follows the segment's midpoint on each move.
                UpdateEditBoxPosition();
            }

            ShowBox();
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Cancels the action from outside. It ends the active child getter, removes and disposes
        /// the box, and raises ActionCompleted with arguments built from true, unlike the
        /// completion paths, which use the parameterless constructor.
        /// </summary>
        public void Terminate()
        {
            if (m_actionState == ActionState.StartPointGetting)
            {
                m_pointGetter.Terminate();
            }
            else if (m_actionState == ActionState.EndPointGetting)
            {
                m_pointGetter.Terminate();
            }

            m_actionReceiver.RemoveController(m_textBox);
            m_textBox.Dispose();

            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
        }

        /// <summary>
        /// Disposes the box if one was created. Later calls do nothing more, because m_disposed is
        /// checked first.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool m_disposed = false;
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_textBox != null)
                    {
                        m_textBox.Dispose();
                    }
                }
            }

            m_disposed = true;
        }
    }
}

namespace Ixtador.Forms.Cad
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// AngleGettingAction 액션을 시작하기 위해서는 다음과 같은 방법 중 하나를 호출한다.
    /// - Initialize(IActionReceiver actReceiver)
    /// - Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint)
    /// - Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint)
    /// - Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler&lt;AngleValidationEventArgs&gt; validateAngle)
    /// - Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, IxtadorPoint angleEndDirectionPoint, EventHandler&lt;AngleValidationEventArgs&gt; validateAngle)
    /// - Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, float angleMinimumLimit, float angleMaximumLimit)
    /// - Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler&lt;AngleValidationEventArgs&gt; validateAngle, float angleMinimumLimit, float angleMaximumLimit)
    /// </summary>
    /// <seealso cref="Ixtador.Forms.Cad.IAction" />
    public partial class AngleGettingAction : IAction, IDisposable
    {
        /// <summary>
        /// Input steps in order: WAIT_POINT1 picks the center, WAIT_POINT2 the reference (zero)
        /// direction, WAIT_POINT3 the end direction. The Initialize overloads that are given points
        /// start later in this sequence.
        /// </summary>
        private enum State
        {
            // 입력 시작 전
            NONE,

            // Point1 대기 중
            WAIT_POINT1,

            // Point2 대기 중
            WAIT_POINT2,

            // Point3 대기 중
            WAIT_POINT3
        }

        /// <summary>
        /// NEED_UPDATE is set once the typed angle has been accepted. WAIT_UPDATE is set on any key
        /// press in the box, and it stops MouseMove from overwriting the typed value. Leave resets
        /// the flag to NONE.
        /// </summary>
        private enum TextBoxFlag
        {
            NONE = 0,
            NEED_UPDATE = 8,
            WAIT_UPDATE = 4
        }

        private PointGettingAction _getPoint1;
        private PointGettingAction _getPoint2;
        private PointGettingAction _getPoint3;
        /// <summary>
        /// The angle is held in radians. The text box shows degrees, so the value is converted each
        /// time it crosses that boundary.
        /// </summary>
        private float _retAngle;
        private IxtadorPoint _center;
        private IxtadorPoint _ref;
        private IxtadorPoint _end;
        private IActionReceiver _actReceiver;
        private State _state;
        private float _radius;
        private bool _showEndPointDirection;
        private ContextMenuItemInfo _menuCursorInputAngle;
        private ContextMenuItemInfo _menuRestartAndInputAngle;
        private TextBoxFlag _textBoxFlag;
        private NumericTextBox _textBox;
        private bool _keyTabDown;
        private EventHandler<AngleValidationEventArgs> _validateAngle;
        private string _referencePointTooltip;
        private string _referenceDirTooltip;
        private string _angleTooltip;

        /// <summary>
        /// Initializes a new instance of the <see cref="AngleGettingAction"/> class.
        /// 기본적으로 사용하기 위해서는<para/>
        /// Initialize(IActionReceiver actReceiver)를 사용한다.<para/>
        /// 시작점을 알고 있다면<para/>
        /// Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint)을 사용한다.<para/>
        /// 시작점과 기준(0도)이 되는 방향을 알고 있다면<para/>
        /// Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint)를 사용한다.<para/>
        /// 시작점과 기준(0도)이 되는 방향과 각각의 event handler를 가지고 있다면<para/>
        /// Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler&lt;AngleValidationEventArgs&gt; validateAngle)를 사용한다.<para/>
        /// 시작점과 기준(0도)이 되는 방향과 최종 방향과 각각의 event handler를 가지고 있다면 <para/>
        /// Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, IxtadorPoint angleEndDirectionPoint, EventHandler&lt;AngleValidationEventArgs&gt; validateAngle )를 사용한다.<para/>
        /// 시작점과 기준(0도)이 되는 방향과 각도에 대한 Minimum Value와 Maximum Value가 있다면 <para/>
        /// Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, float angleMinimumLimit, float angleMaximumLimit)를 사용한다.<para/>
        /// 시작점과 기준(0도)이 되는 방향과 각각의 event handler와 각도에 대한 Minimum Value와 Maximum Value가 있다면 <para/>
        /// Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler&lt;AngleValidationEventArgs&gt; validateAngle, float angleMinimumLimit, float angleMaximumLimit)를 사용한다.<para/>
        /// </summary>
        public AngleGettingAction()
        {
            _state = State.NONE;
            _center = new IxtadorPoint();
            _ref = new IxtadorPoint();
            _end = new IxtadorPoint();
            // Arc and label radius, in pixels. DistanceToReal turns it into model units before drawing.
            _radius = 100.0f;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show end point direction].
        /// </summary>
        /// <value><c>true</c> if [show end point direction]; otherwise, <c>false</c>.</value>
        public bool ShowEndPointDirection
        {
            get { return _showEndPointDirection; }
            set { _showEndPointDirection = value; }
        }

        /// <summary>
        /// 입력받은 각도를 가져옵니다.
        /// </summary>
        /// <value>The acquired angle.</value>
        public float AcquiredAngle
        {
            get { return _retAngle; }
            set
            {
                // This setter sets the value only. It does not move the end point or refresh the
                // text box.
                _retAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the reference point tooltip.
        /// </summary>
        /// <value>The reference point tooltip.</value>
        public string ReferencePointTooltip
        {
            get { return _referencePointTooltip; }
            set
            {
                _referencePointTooltip = value;
                // A tooltip applies at once only when its step is the active one. Otherwise the
                // stored text is used when that step's PointGettingAction is created.
                if (_state == State.WAIT_POINT1)
                {
                    _getPoint1.Tooltip = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle tooltip.
        /// </summary>
        /// <value>The angle tooltip.</value>
        public string AngleTooltip
        {
            get { return _angleTooltip; }
            set
            {
                _angleTooltip = value;
                if (_state == State.WAIT_POINT3)
                {
                    _getPoint3.Tooltip = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference direction tooltip.
        /// </summary>
        /// <value>The reference direction tooltip.</value>
        public string ReferenceDirectionTooltip
        {
            get { return _referenceDirTooltip; }
            set
            {
                _referenceDirTooltip = value;
                if (_state == State.WAIT_POINT2)
                {
                    _getPoint2.Tooltip = value;
                }
            }
        }

        #region static functions
        /// <summary>
        /// The text box is created for each run. It is always removed and disposed before the
        /// action completes or restarts.
        /// </summary>
        private void CreateTextBox()
        {
            _textBox = new NumericTextBox();
            _textBox.Width = 39;
            _textBox.Text = global::A.VH.A(27073);

            // The default range is ±1000 degrees. The Initialize overloads that take limits
            // replace it.
            _textBox.MinimumAllowed = -1000.0f;
            _textBox.MaximumAllowed = 1000.0f;

            _textBox.Visible = false;
            _textBox.BorderStyle = BorderStyle.None;
            // The box is shown only in WAIT_POINT3 and only when a mouse is present or cursor
            // input was chosen from the menu.
            _textBox.TabStop = false;

            _textBox.KeyDown += textBox_KeyDown;
            _textBox.Validating += textBox_Validating;
            _textBox.Leave += textBox_Leave;

            _actReceiver.AddController(_textBox);
        }

        /// <summary>
        /// Syncs the location of the text box.
        /// </summary>
        private void SyncTextBoxLocation()
        {
            // The label sits on the bisector of the swept arc: the start angle plus half the
            // acquired angle. For example, a start of 0 and a sweep of π/2 puts it at π/4.
            float midAngle = _center.AngleTo(_ref);

            float oldRadius = _actReceiver.DistanceToReal(_radius);

            double mid = AcquiredAngle / 2.0 + midAngle;

            // When the bisector falls in [0, 0.15) rad, it is pushed 0.15 rad below zero.
            if (mid >= 0.0 && mid < 0.15f)
            {
                mid -= 0.15f;
            }

            float x1 = _center.X + oldRadius * (float)Math.Cos(mid);
            float y1 = _center.Y + oldRadius * (float)Math.Sin(mid);

            Point screenPoint = Point.Round(_actReceiver.ToPixel(x1, y1).ToPointF());

            // center align
            screenPoint.X -= _textBox.Width / 2;
            // The conversion gives the label's center, so half the box size is subtracted to turn
            // it into a top-left position.
            screenPoint.Y -= _textBox.Height / 2;

            SyncTextBoxFrom(_textBox, screenPoint);
        }

        /// <summary>
        /// Small moves are skipped. Setting Location while the box has focus clears its text, so
        /// moving it on every mouse jitter would erase what the user is typing.
        /// </summary>
        private static void SyncTextBoxFrom(NumericTextBox to, Point from)
        {
            Point now = to.Location;

            // 2픽셀 이하의 차이는 무시
            if (Math.Abs(now.X - from.X) <= 2 &&
                Math.Abs(now.Y - from.Y) <= 2)
            {
                return;
            }

            // (ContextMenu에 의해서) TextBox의 focus가 없어지더라도,
            // 텍스트박스의 값은 지워지는 않음.
            // 핵심은 focus가 있는 상태에서 location을 변경하면 텍스트박스의 값이 지워짐.
            to.Location = from;
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            _textBoxFlag = TextBoxFlag.NONE;
        }

        /// <summary>
        /// Restarts from center picking. Whichever point step is active is terminated, and a fresh
        /// text box replaces the old one.
        /// </summary>
        private void StartActionWait_Input1()
        {
            if (_state == State.WAIT_POINT1)
            {
                _getPoint1.Terminate();
            }
            else if (_state == State.WAIT_POINT2)
            {
                _getPoint2.Terminate();
            }
            else if (_state == State.WAIT_POINT3)
            {
                _getPoint3.Terminate();
            }

            // The old box is disposed before CreateTextBox, because CreateTextBox reassigns
            // _textBox.
            _actReceiver.RemoveController(_textBox);
            _textBox.Dispose();

            _getPoint1 = _actReceiver.CreatePointGettingAction();
            _actReceiver.AddAction(_getPoint1);

            CreateTextBox();

            _getPoint1.Tooltip = _referencePointTooltip;

            _getPoint1.Initialize(_actReceiver);
            _getPoint1.ActionCompleted += GetReferencePoint;

            _state = State.WAIT_POINT1;
            // The angle is reset so the restarted run does not show the previous sweep.
            _retAngle = 0.0f;
        }

        private void GetReferencePoint(object sender, ActionResultEventArgs e)
        {
            // The child action is removed even on cancel. On cancel this action stays in its
            // current state and starts no next step.
            _actReceiver.RemoveAction(_getPoint1);

            if (e.IsCanceled == true)
            {
                return;
            }

            _center.CopyFrom(_getPoint1.AcquiredPoint);

            _getPoint2 = _actReceiver.CreatePointGettingAction();
            _getPoint2.Tooltip = _referenceDirTooltip;

            _actReceiver.AddAction(_getPoint2);
            // Point 2 is picked relative to the center, so a direction line can follow the cursor.
            _getPoint2.Initialize(_actReceiver, _center);
            _getPoint2.ActionCompleted += GetReferenceDirection;

            _state = State.WAIT_POINT2;
        }

        private void GetReferenceDirection(object sender, ActionResultEventArgs e)
        {
            _actReceiver.RemoveAction(_getPoint2);

            if (e.IsCanceled == true)
            {
                return;
            }

            _ref.CopyFrom(_getPoint2.AcquiredPoint);

            _getPoint3 = _actReceiver.CreatePointGettingAction();
            _getPoint3.Tooltip = _angleTooltip;
            _actReceiver.AddAction(_getPoint3);
            _getPoint3.Initialize(_actReceiver, _center);
            _getPoint3.ActionCompleted += GetReferenceEnd;

            _state = State.WAIT_POINT3;
        }

        /// <summary>
        /// Click on the end point. This computes the counter-clockwise sweep from the reference
        /// direction to the end direction, in [0, 2π).
        /// </summary>
        private void GetReferenceEnd(object sender, ActionResultEventArgs e)
        {
            _actReceiver.RemoveAction(_getPoint3);

            if (e.IsCanceled == true)
            {
                return;
            }

            // The previous end point and angle are kept so a rejected click can be rolled back.
            IxtadorPoint oldRef = _end.Copy();
            float oldAngle = _retAngle;

            _end = (_getPoint3.AcquiredPoint);

            double x1 = _ref.Y - _center.Y;
            double y1 = _ref.X - _center.X;
            x1 = Math.Atan2(x1, y1);

            double x2 = _end.Y - _center.Y;
            double y2 = _end.X - _center.X;
            x2 = Math.Atan2(x2, y2);

            // x1 is normalised to [0, 2π), then x2 is lifted above it. For example, a reference at
            // 3π/2 and an end at 0 gives x2 = 2π, so the sweep is π/2.
            while (x1 < 0.0)
            {
                x1 += 2.0 * Math.PI;
            }
            while (x2 < x1)
            {
                x2 += 2.0 * Math.PI;
            }

            _retAngle = (float)(x2 - x1);

            if (_validateAngle != null)
            {
                AngleValidationEventArgs evt = new AngleValidationEventArgs(_retAngle);
                _validateAngle(this, evt);
                if (evt.AngleIsValid)
                {
                    _actReceiver.RemoveController(_textBox);
                    _textBox.Dispose();
                    ActionCompleted?.Invoke(this, new ActionResultEventArgs());
                }
                else
                {
                    // On a rejected angle a new end-point step starts from the previous valid end,
                    // so the preview does not jump.
                    _getPoint3 = _actReceiver.CreatePointGettingAction();
                    _getPoint3.AcquiredPoint.CopyFrom(oldRef);
                    _retAngle = oldAngle;

                    _actReceiver.AddAction(_getPoint3);
                    _getPoint3.Initialize(_actReceiver, _center);
                    _getPoint3.ActionCompleted += GetReferenceEnd;

                    _state = State.WAIT_POINT3;
                }
            }
            else
            {
                _actReceiver.RemoveController(_textBox);
                _textBox.Dispose();
                ActionCompleted?.Invoke(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// Typed entry. The rounded degree value is checked by the validator. If rejected, focus
        /// stays in the box and an error is shown, using the validator's message if it gave one.
        /// </summary>
        private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_validateAngle != null)
            {
                AngleValidationEventArgs evt = new AngleValidationEventArgs(_textBox.TextBoxValue);
                _validateAngle(this, evt);
                if (evt.AngleIsValid == false)
                {
                    e.Cancel = true;

                    if (string.IsNullOrEmpty(evt.ErrorMessage) == false)
                    {
                        SetTextBoxError(evt.ErrorMessage);
                    }
                    else
                    {
                        SetTextBoxError(global::A.VH.A(27078));
                    }
                }
            }

            if (e.Cancel == true)
            {
                return;
            }

            // Accepting typed input ends any pending point step before the action completes.
            if (_state == State.WAIT_POINT1)
            {
                _getPoint1.Terminate();
            }
            else if (_state == State.WAIT_POINT2)
            {
                _getPoint2.Terminate();
            }
            else if (_state == State.WAIT_POINT3)
            {
                _getPoint3.Terminate();
            }

            _textBoxFlag = TextBoxFlag.NEED_UPDATE;
            // The value is converted from degrees to radians before it is passed on. For example,
            // 90 becomes about 1.5708.
            _retAngle = _textBox.TextBoxValue * (float)Math.PI / 180f;

            // Handlers are detached before disposal so no late KeyDown or Validating event reaches
            // a box that is already gone.
            _textBox.KeyDown -= textBox_KeyDown;
            _textBox.Validating -= textBox_Validating;
            _actReceiver.RemoveController(_textBox);
            _textBox.Dispose();
            ActionCompleted?.Invoke(this, new ActionResultEventArgs());
        }

        /// <summary>
        /// Sets the text box error.
        /// </summary>
        /// <param name="error">The error.</param>
        public void SetTextBoxError(string error)
        {
            _textBox.ShowError(error);
        }

        /// <summary>
        /// 키보드 입력 후 엔터가 CanvasView로 넘어가서 WAIT_POINT3상태에서 엔터 입력을 받음.
        /// 이를 방지하기 위해서 상태 값 추가
        /// </summary>
        private void textBox_KeyDown(object sender, EventArgs e)
        {
            // Marks that the user is typing, so MouseMove stops overwriting the value and moving
            // the box.
            _textBoxFlag = TextBoxFlag.WAIT_UPDATE;
        }

        private void UpdateTextBox()
        {
            if (_state == State.WAIT_POINT3 &&
                (SystemInformation.MousePresent ||
                 _keyTabDown)
            )
            {
                if (_textBox.Visible == false)
                {
                    _textBox.Visible = true;
                    // Focus is given only when the box first appears. Focusing again on each move
                    // would steal input.
                    _textBox.Focus();
                }
            }
            else
            {
                if (_textBox.Visible == true)
                {
                    _textBox.Visible = false;
                }
            }
        }
        #endregion static functions

        #region Implementation of IAction

        /// <summary>
        /// Draws the with.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public void Draw(IShapeDraw graphics)
        {
            // The arc preview uses the same visibility rule as the text box.
            if (_state == State.WAIT_POINT3 &&
                (SystemInformation.MousePresent ||
                 _keyTabDown)
            )
            {
                float oldRadius = _actReceiver.DistanceToReal(_radius);
                double sweepAngle = AcquiredAngle;
                float startAngle = _center.AngleTo(_ref);

                graphics.SetDrawingColor(_actReceiver.Environment.ActionGuidesAndTextColor);

                double x2 = _center.X + oldRadius * Math.Cos(startAngle);
                double y2 = _center.Y + oldRadius * Math.Sin(startAngle);

                graphics.DrawLine((float)_center.X, (float)_center.Y, (float)x2, (float)y2);

                // The sweep is the acquired angle in radians, measured from the reference
                // direction.
                graphics.DrawEllipticalArc(_center.X, _center.Y, oldRadius, 1.0f, 0.0f, startAngle, (float)sweepAngle);

                if (_showEndPointDirection == true)
                {
                    graphics.DrawLine(_center.X, _center.Y, _end.X, _end.Y);
                }

                graphics.DrawBorder(_textBox, Color.Black.ToArgb());
            }
            else if (_state == State.WAIT_POINT2)
            {
                graphics.SetDrawingColor(_actReceiver.Environment.ActionGuidesAndTextColor);
                if (_showEndPointDirection == true)
                {
                    graphics.DrawLine(_center.X, _center.Y, _getPoint2.AcquiredPoint.X, _getPoint2.AcquiredPoint.Y);
                }
            }
        }

        /// <summary>
        /// Appends to context menu.
        /// </summary>
        /// <param name="menus">The menus.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The cursor-input menu item is offered only when there is no mouse and cursor input
            // has not already been turned on.
            if (SystemInformation.MousePresent == false &&
                _keyTabDown == false)
            {
                if (_menuCursorInputAngle == null)
                {
                    _menuCursorInputAngle = new ContextMenuItemInfo(
                        global::A.VH.A(27111),
                        global::A.VH.A(27170),
                        ClickCallbackCursorInputAngle);
                }
                menus.Add(_menuCursorInputAngle);
            }

            // Restart is offered once past center picking.
            if (_state != State.WAIT_POINT1)
            {
                if (_menuRestartAndInputAngle == null)
                {
                    _menuRestartAndInputAngle = new ContextMenuItemInfo(
                        global::A.VH.A(27193),
                        global::A.VH.A(27252),
                        ClickCallbackRestartAndInputAngle);
                }

                menus.Add(_menuRestartAndInputAngle);
            }
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Default entry point. It starts at center picking, with no validator and no angle
            // limits.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            _actReceiver = actReceiver;
            _getPoint1 = _actReceiver.CreatePointGettingAction();
            _actReceiver.AddAction(_getPoint1);

            CreateTextBox();

            _getPoint1.Tooltip = _referencePointTooltip;

            _getPoint1.Initialize(_actReceiver);
            _getPoint1.ActionCompleted += GetReferencePoint;

            _state = State.WAIT_POINT1;
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <exception cref="System.ArgumentNullException">referencePoint</exception>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("referencePoint");
            }

            _actReceiver = actReceiver;

            // The given points are copied, so later changes to the caller's objects do not move
            // the center.
            _center = referencePoint.Clone();
            CreateTextBox();

            _getPoint2 = _actReceiver.CreatePointGettingAction();
            _getPoint2.Tooltip = _referenceDirTooltip;

            _actReceiver.AddAction(_getPoint2);
            _getPoint2.Initialize(_actReceiver, _center);
            _getPoint2.ActionCompleted += GetReferenceDirection;

            _state = State.WAIT_POINT2;
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <param name="angleStartingDirectionPoint">The angle starting direction point.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referencePoint
        /// or
        /// angleStartingDirectionPoint
        /// </exception>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("referencePoint");
            }
            if (angleStartingDirectionPoint == null)
            {
                throw new ArgumentNullException("angleStartingDirectionPoint");
            }

            _actReceiver = actReceiver;

            _center = referencePoint.Clone();
            _ref = angleStartingDirectionPoint.Clone();
            CreateTextBox();

            _getPoint3 = _actReceiver.CreatePointGettingAction();
            _getPoint3.Tooltip = _angleTooltip;

            _actReceiver.AddAction(_getPoint3);
            _getPoint3.Initialize(_actReceiver, _center);
            _getPoint3.ActionCompleted += GetReferenceEnd;

            _state = State.WAIT_POINT3;
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <param name="angleStartingDirectionPoint">The angle starting direction point.</param>
        /// <param name="validateAngle">The validate angle.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referencePoint
        /// or
        /// angleStartingDirectionPoint
        /// </exception>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler<AngleValidationEventArgs> validateAngle)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("referencePoint");
            }
            if (angleStartingDirectionPoint == null)
            {
                throw new ArgumentNullException("angleStartingDirectionPoint");
            }

            _actReceiver = actReceiver;

            _center = referencePoint.Clone();
            _ref = angleStartingDirectionPoint.Clone();
            _validateAngle = validateAngle;
            CreateTextBox();

            _getPoint3 = _actReceiver.CreatePointGettingAction();
            _getPoint3.Tooltip = _angleTooltip;

            _actReceiver.AddAction(_getPoint3);
            _getPoint3.Initialize(_actReceiver, _center);
            _getPoint3.ActionCompleted += GetReferenceEnd;

            _state = State.WAIT_POINT3;
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <param name="angleStartingDirectionPoint">The angle starting direction point.</param>
        /// <param name="angleEndDirectionPoint">The angle end direction point.</param>
        /// <param name="validateAngle">The validate angle.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referencePoint
        /// or
        /// angleStartingDirectionPoint
        /// </exception>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, IxtadorPoint angleEndDirectionPoint, EventHandler<AngleValidationEventArgs> validateAngle)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("referencePoint");
            }
            if (angleStartingDirectionPoint == null)
            {
                throw new ArgumentNullException("angleStartingDirectionPoint");
            }

            _actReceiver = actReceiver;

            _center = referencePoint.Clone();
            _ref = angleStartingDirectionPoint.Clone();
            _validateAngle = validateAngle;

            CreateTextBox();

            _getPoint3 = _actReceiver.CreatePointGettingAction();
            _getPoint3.Tooltip = _angleTooltip;

            // The pre-set end point seeds both the point step's position and the initial angle, so
            // the first frame already shows a sweep.
            _getPoint3.AcquiredPoint.CopyFrom(angleEndDirectionPoint);
            _end = _getPoint3.AcquiredPoint.Clone();
            _retAngle = (AngleFrom(_center, _ref, _end));

            _actReceiver.AddAction(_getPoint3);
            _getPoint3.Initialize(_actReceiver, _center);
            _getPoint3.ActionCompleted += GetReferenceEnd;

            _state = State.WAIT_POINT3;
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <param name="angleStartingDirectionPoint">The angle starting direction point.</param>
        /// <param name="angleMinimumLimit">The angle minimum limit.</param>
        /// <param name="angleMaximumLimit">The angle maximum limit.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referencePoint
        /// or
        /// angleStartingDirectionPoint
        /// </exception>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, float angleMinimumLimit, float angleMaximumLimit)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("referencePoint");
            }
            if (angleStartingDirectionPoint == null)
            {
                throw new ArgumentNullException("angleStartingDirectionPoint");
            }

            _actReceiver = actReceiver;

            _center = referencePoint.Clone();
            _ref = angleStartingDirectionPoint.Clone();
            CreateTextBox();

            // Limits are accepted in either order.
            _textBox.MinimumAllowed = Math.Min(angleMinimumLimit, angleMaximumLimit);
            _textBox.MaximumAllowed = Math.Max(angleMinimumLimit, angleMaximumLimit);

            _getPoint3 = _actReceiver.CreatePointGettingAction();
            _getPoint3.Tooltip = _angleTooltip;

            _actReceiver.AddAction(_getPoint3);
            _getPoint3.Initialize(_actReceiver, _center);
            _getPoint3.ActionCompleted += GetReferenceEnd;

            _state = State.WAIT_POINT3;
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <param name="referencePoint">The reference point.</param>
        /// <param name="angleStartingDirectionPoint">The angle starting direction point.</param>
        /// <param name="validateAngle">The validate angle.</param>
        /// <param name="angleMinimumLimit">The angle minimum limit.</param>
        /// <param name="angleMaximumLimit">The angle maximum limit.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referencePoint
        /// or
        /// angleStartingDirectionPoint
        /// </exception>
        public void Initialize(IActionReceiver actReceiver, IxtadorPoint referencePoint, IxtadorPoint angleStartingDirectionPoint, EventHandler<AngleValidationEventArgs> validateAngle, float angleMinimumLimit, float angleMaximumLimit)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            if (referencePoint == null)
            {
                throw new ArgumentNullException("referencePoint");
            }
            if (angleStartingDirectionPoint == null)
            {
                throw new ArgumentNullException("angleStartingDirectionPoint");
            }

            _actReceiver = actReceiver;

            _center = referencePoint.Clone();
            _ref = angleStartingDirectionPoint.Clone();
            _validateAngle = validateAngle;
            CreateTextBox();

            _textBox.MinimumAllowed = Math.Min(angleMinimumLimit, angleMaximumLimit);
            _textBox.MaximumAllowed = Math.Max(angleMinimumLimit, angleMaximumLimit);

            _getPoint3 = _actReceiver.CreatePointGettingAction();
            _getPoint3.Tooltip = _angleTooltip;

            _actReceiver.AddAction(_getPoint3);
            _getPoint3.Initialize(_actReceiver, _center);
            _getPoint3.ActionCompleted += GetReferenceEnd;

            _state = State.WAIT_POINT3;
        }

        /// <summary>
        /// Raises the <see cref="E:KeyDown" /> event.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs"/> instance containing the event data.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:KeyUp" /> event.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs"/> instance containing the event data.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:MouseDown" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:MouseMove" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException">mouseEventArgs</exception>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // The angle follows the cursor only while the user is not typing. A rejected angle
            // keeps the previous end and angle.
            if (_state == State.WAIT_POINT3 && _textBoxFlag != TextBoxFlag.WAIT_UPDATE)
            {
                float oldAngle = _retAngle;
                IxtadorPoint old = _end.Copy();
                _end = (_getPoint3.AcquiredPoint);

                _retAngle = (AngleFrom(_center, _ref, _end));
                if (_validateAngle != null)
                {
                    AngleValidationEventArgs evt = new AngleValidationEventArgs(_retAngle);
                    _validateAngle(this, evt);
                    if (evt.AngleIsValid == false)
                    {
                        _retAngle = oldAngle;
                        _end = old;
                    }
                }

                // The text box shows degrees. For example, π radians shows as 180.
                _textBox.TextBoxValue = _retAngle * 180f / (float)Math.PI;

                SyncTextBoxLocation();
            }

            UpdateTextBox();
        }

        /// <summary>
        /// Raises the <see cref="E:MouseUp" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:MouseWheel" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public void Terminate()
        {
            // Cancelling ends the active child step, disposes the box, and reports a canceled
            // result.
            switch (_state)
            {
                case State.WAIT_POINT1:
                    _getPoint1.Terminate();
                    break;

                case State.WAIT_POINT2:
                    _getPoint2.Terminate();
                    break;

                case State.WAIT_POINT3:
                    _getPoint3.Terminate();
                    break;

                default:
                    break;
            }

            _actReceiver.RemoveController(_textBox);
            _textBox.Dispose();

            ActionCompleted?.Invoke(this, new ActionResultEventArgs(true));
        }

        #endregion

        /// <summary>
        /// Occurs when [action completed].
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region context menu callbacks
        private void ClickCallbackCursorInputAngle(object sender, EventArgs e)
        {
            _keyTabDown = true;
        }

        private void ClickCallbackRestartAndInputAngle(object sender, EventArgs e)
        {
            StartActionWait_Input1();
        }
        #endregion context menu callbacks

        private bool _disposed;

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing == true)
            {
                if (_textBox != null)
                {
                    _textBox.Dispose();
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// Same counter-clockwise sweep as GetReferenceEnd, with the operands reversed and folded
        /// by modulo into [0, 2π).
        /// </summary>
        private static float AngleFrom(IxtadorPoint center, IxtadorPoint start, IxtadorPoint end)
        {
            double x1 = end.Y - center.Y;
            double y1 = end.X - center.X;
            x1 = Math.Atan2(x1, y1);

            double x2 = start.Y - center.Y;
            double y2 = start.X - center.X;
            x2 = Math.Atan2(x2, y2);

            while (x1 < 0.0)
            {
                x1 += 2.0 * Math.PI;
            }
            while (x2 < x1)
            {
                x2 += 2.0 * Math.PI;
            }

            // Adding 2π keeps the dividend positive before the modulo, because C# % keeps the sign
            // of the dividend.
            return (float)((2.0 * Math.PI + x1 - x2) % (2.0 * Math.PI));
        }
    }
}

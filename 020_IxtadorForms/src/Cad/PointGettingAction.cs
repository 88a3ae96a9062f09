using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SR = Ixtador.Framework.Properties.Resources;
using SRint = Ixtador.Forms.Properties.Resources;

namespace Ixtador.Forms.Cad
{
  /// <summary>
  /// Class implementing the point getting action
  /// </summary>
  public partial class PointGettingAction : IAction, IDisposable
  {
    #region Private Properties
    /// <summary>
    /// Point acquired
    /// </summary>
    private IxtadorPoint acquiredPoint = new IxtadorPoint();

    /// <summary>
    /// CAD canvas
    /// </summary>
    private IActionReceiver canvas;

    /// <summary>
    /// Context menu item to use cartesian/polar or snap direction or nothing
    /// </summary>
    private ContextMenuItemInfo menuItem;

    /// <summary>
    /// X coordinate of the mouse
    /// </summary>
    private float mouseX;

    /// <summary>
    /// Y coordinate of the mouse
    /// </summary>
    private float mouseY;

    /// <summary>
    /// Validation options
    /// </summary>
    private bool validatePoint;

    /// <summary>
    /// Textbox to input the X coordinate
    /// </summary>
    private NumericTextBox textBoxX;

    /// <summary>
    /// Textbox to input the Y coordinate
    /// </summary>
    private NumericTextBox textBoxY;

    /// <summary>
    /// X acquisition type (text box value or mouse value)
    /// </summary>
    private AcquiredXType acquiredXType;

    /// <summary>
    /// Y acquisition type (text box value or mouse value)
    /// </summary>
    private AcquiredYType acquiredYType;

    /// <summary>
    /// Force disable two textboxes for point keyin regardless of project settings or context memu setting
    /// </summary>
    private bool forceDisableTextBoxes;

    /// <summary>
    /// Is cartesian / polar textboxes enabled from the context menu?
    /// </summary>
    private bool textBoxesEnabledFromMenu;

    /// <summary>
    /// Tooltip that will be shown while getting the point
    /// </summary>
    private CanvasTooltip tooltip;

    /// <summary>
    /// Event called when the acquired point is validated by the user
    /// </summary>
    private event EventHandler<PointValidationEventArgs> PointValidating;

    /// <summary>
    /// Event called when the action is completed
    /// </summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted;

    /// <summary>
    /// Has this object been disposed?
    /// </summary>
    private bool disposed;
    #endregion

    #region Constructor
    /// <summary>
    /// Default constructor
    /// </summary>
    public PointGettingAction()
    {
      this.tooltip = new CanvasTooltip();
      this.tooltip.Visible = false;
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// Gets or sets an indication of whether the textboxes are enabled from the context menu.
    /// </summary>
    /// <remarks>
    /// This value is overridden if the project settings indicate that the textboxes will not be displayed,
    /// or if the <see cref="ForceDisableTextBoxes"/> property is <c>true</c>.
    /// </remarks>
    public bool TextBoxesEnabledFromMenu
    {
      get { return this.textBoxesEnabledFromMenu; }
      set { this.textBoxesEnabledFromMenu = value; }
    }

    #region IAction Members
    /// <summary>
    /// Method defined in the IAction interface. Appends a new item to context menu
    /// </summary>
    /// <param name="menus"></param>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
    {
      if (menus == null)
      {
        throw new ArgumentNullException("menus"); ;
      }

      if (!this.forceDisableTextBoxes)
      {
        // The menu entry is offered only when the boxes are not already shown by settings or by an
        // earlier menu choice.
        if (!this.canvas.Environment.ShowOnscreenValueBoxes && !this.textBoxesEnabledFromMenu)
        {
          // The menu item is created once and reused on later menu requests.
          if (this.menuItem == null)
          {
            this.menuItem = new ContextMenuItemInfo(SRint.txtCartesianPolar_CommandName, SRint.txtCartesianPolar_CommandName,
                this.ShowTextBoxes);
          }

          menus.Add(this.menuItem);
        }
      }
    }
    #endregion

    /// <summary>
    /// Gets or sets the <see cref="IxtadorPoint"/> acquired
    /// </summary>
    public IxtadorPoint AcquiredPoint
    {
      get { return this.acquiredPoint; }
      set { this.acquiredPoint = value; }
    }

    public IxtadorPoint Point { get { return AcquiredPoint; } set { AcquiredPoint = value; } }

    /// <summary>
    /// Gets or sets whether the textboxes for point keyin are forcibly disabled
    /// </summary>
    public bool ForceDisableTextBoxes
    {
      get { return this.forceDisableTextBoxes; }
      set { this.forceDisableTextBoxes = value; }
    }

    /// <summary>
    /// Gets or sets the tooltip to be shown while getting the point
    /// </summary>
    public string Tooltip
    {
      get { return this.tooltip.Tooltip; }
      set { this.tooltip.Tooltip = value; }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Shows the textboxes.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="e">The event arguments.</param>
    private void ShowTextBoxes(object sender, EventArgs e)
    {
      this.textBoxesEnabledFromMenu = true;
    }

    /// <summary>
    /// Initializes the textboxes
    /// </summary>
    private void InitializeTextBoxes()
    {
      this.textBoxX = new NumericTextBox();
      this.textBoxX.MaxLength = 43;
      // The allowed range is symmetric around zero, bounded by the environment's largest
      // on-screen value.
      this.textBoxX.MinimumAllowed = -this.canvas.Environment.OnscreenValueBoxesMaxValue;
      this.textBoxX.MaximumAllowed = this.canvas.Environment.OnscreenValueBoxesMaxValue;
      this.textBoxX.Visible = false;
      this.textBoxX.BorderStyle = BorderStyle.None;

      this.textBoxY = new NumericTextBox();
      this.textBoxY.MaxLength = 43;
      this.textBoxY.MinimumAllowed = -this.canvas.Environment.OnscreenValueBoxesMaxValue;
      this.textBoxY.MaximumAllowed = this.canvas.Environment.OnscreenValueBoxesMaxValue;
      this.textBoxY.Visible = false;
      this.textBoxY.BorderStyle = BorderStyle.None;

      // Each box tabs to the other, so Tab alternates between X and Y.
      this.textBoxX.ControlToFocusOnLeave = this.textBoxY;
      this.textBoxY.ControlToFocusOnLeave = this.textBoxX;

      this.textBoxX.TextChanged += new EventHandler(this.OnXTextBoxModified);
      this.textBoxX.Enter += new EventHandler(this.OnXTextBoxEnter);
      this.textBoxX.Validating += new System.ComponentModel.CancelEventHandler(this.OnXTextBoxLostFocus);

      this.textBoxY.TextChanged += new EventHandler(this.OnYTextBoxModified);
      this.textBoxY.Enter += new EventHandler(this.OnYTextBoxEnter);
      this.textBoxY.Validating += new System.ComponentModel.CancelEventHandler(this.OnYTextBoxLostFocus);

      // Positioning must happen before the boxes are added to the canvas so they never appear at
      // the default location.
      this.PositionTextBoxes();

      this.canvas.AddController(this.textBoxX);
      this.canvas.AddController(this.textBoxY);
    }

    /// <summary>
    /// Callback when the Y textbox looses focus
    /// </summary>
    /// <param name="sender">The object that started this event</param>
    /// <param name="e">The event arguments</param>
    private void OnYTextBoxLostFocus(object sender, System.ComponentModel.CancelEventArgs e)
    {
      float x = this.AcquiredPoint.X;
      float y = this.textBoxY.TextBoxValue;

      PointValidationEventArgs points = new PointValidationEventArgs(x, y);

      if (this.PointValidating != null)
      {
        this.PointValidating(this, points);
      }

      // Validation is consulted only when the action was initialized with a validating function;
      // otherwise the typed value is accepted unconditionally.
      if (this.validatePoint == false || this.PointValidating == null || points.PointIsValid)
      {
        this.acquiredYType = AcquiredYType.TextBoxLostFocus;

        this.AcquiredPoint.Y = y;

        this.PositionTextBoxes();

        // The action completes only when both coordinates have been committed from their boxes;
        // committing Y alone leaves X still following the mouse.
        if (this.acquiredXType == AcquiredXType.TextBoxLostFocus)
        {
          // Handlers are removed before the boxes are disposed, so disposal or focus changes
          // cannot re-enter the text-changed or validating callbacks on a finished action.
          this.textBoxX.TextChanged -= new EventHandler(this.OnXTextBoxModified);
          this.textBoxX.Validating -= new System.ComponentModel.CancelEventHandler(this.OnXTextBoxLostFocus);

          this.textBoxY.TextChanged -= new EventHandler(this.OnYTextBoxModified);
          this.textBoxY.Validating -= new System.ComponentModel.CancelEventHandler(this.OnYTextBoxLostFocus);

          this.canvas.RemoveController(this.textBoxY);
          this.textBoxY.Dispose();
          this.canvas.RemoveController(this.textBoxX);
          this.textBoxX.Dispose();

          this.canvas.Snapper.EndSnapping();

          if (this.ActionCompleted != null)
          {
            this.ActionCompleted(this, new ActionResultEventArgs());
          }
        }
      }
      else
      {
        // Cancelling the Validating event keeps focus in the box, so the user cannot leave it
        // until the value passes validation.
        e.Cancel = true;
        this.textBoxY.TextBoxValue = points.YValueOfPoint;
      }
    }

    /// <summary>
    /// Callback when the Y textbox gains focus
    /// </summary>
    /// <param name="sender">The object that started this event</param>
    /// <param name="e">The event arguments</param>
    private void OnYTextBoxEnter(object sender, EventArgs e)
    {
      this.acquiredYType = AcquiredYType.Mouse;
      // Re-running the move logic with the last stored mouse position puts the freshly reset Y
      // back to the live mouse value, so the box shows the current cursor coordinate on entry.
      IxtadorPoint mousePoint = new IxtadorPoint(this.mouseX, this.mouseY);
      CanvasMouseEventArgs mouseEvent = new CanvasMouseEventArgs(MouseButtons.None, 0, 0, mousePoint, Keys.None);
      this.OnMouseMove(mouseEvent);
    }

    /// <summary>
    /// Callback when the Y textbox is modified
    /// </summary>
    /// <param name="sender">The object that started this event</param>
    /// <param name="e">The event arguments</param>
    private void OnYTextBoxModified(object sender, EventArgs e)
    {
      this.acquiredYType = AcquiredYType.TextBox;
    }

    /// <summary>
    /// Callback when the X textbox looses focus
    /// </summary>
    /// <param name="sender">The object that started this event</param>
    /// <param name="e">The event arguments</param>
    private void OnXTextBoxLostFocus(object sender, System.ComponentModel.CancelEventArgs e)
    {
      float x = this.textBoxX.TextBoxValue;
      float y = this.AcquiredPoint.Y;

      PointValidationEventArgs points = new PointValidationEventArgs(x, y);

      if (this.PointValidating != null)
      {
        this.PointValidating(this, points);
      }

      if (this.validatePoint == false || this.PointValidating == null || points.PointIsValid)
      {
        this.acquiredXType = AcquiredXType.TextBoxLostFocus;

        this.AcquiredPoint.X = this.textBoxX.TextBoxValue;

        this.PositionTextBoxes();

        // The action completes only when both coordinates have been committed from their boxes;
        // committing X alone leaves Y still following the mouse.
        if (this.acquiredYType == AcquiredYType.TextBoxLostFocus)
        {
          this.textBoxX.TextChanged -= new EventHandler(this.OnXTextBoxModified);
          this.textBoxX.Validating -= new System.ComponentModel.CancelEventHandler(this.OnXTextBoxLostFocus);

          this.textBoxY.TextChanged -= new EventHandler(this.OnYTextBoxModified);
          this.textBoxY.Validating -= new System.ComponentModel.CancelEventHandler(this.OnYTextBoxLostFocus);

          this.canvas.RemoveController(this.textBoxY);
          this.textBoxY.Dispose();
          this.canvas.RemoveController(this.textBoxX);
          this.textBoxX.Dispose();

          this.canvas.Snapper.EndSnapping();

          if (this.ActionCompleted != null)
          {
            this.ActionCompleted(this, new ActionResultEventArgs());
          }
        }
      }
      else
      {
        e.Cancel = true;
        this.textBoxY.TextBoxValue = points.YValueOfPoint;
      }
    }

    /// <summary>
    /// Callback when the X textbox gains focus
    /// </summary>
    /// <param name="sender">The object that started this event</param>
    /// <param name="e">The event arguments</param>
    private void OnXTextBoxEnter(object sender, EventArgs e)
    {
      this.acquiredXType = AcquiredXType.Mouse;
      // Re-running the move logic with the last stored mouse position puts the freshly reset X
      // back to the live mouse value, so the box shows the current cursor coordinate on entry.
      IxtadorPoint mousePoint = new IxtadorPoint(this.mouseX, this.mouseY);
      CanvasMouseEventArgs mouseEvent = new CanvasMouseEventArgs(MouseButtons.None, 0, 0, mousePoint, Keys.None);
      this.OnMouseMove(mouseEvent);
    }

    /// <summary>
    /// Callback when the X textbox is modified
    /// </summary>
    /// <param name="sender">The object that started this event</param>
    /// <param name="e">The event arguments</param>
    private void OnXTextBoxModified(object sender, EventArgs e)
    {
      this.acquiredXType = AcquiredXType.TextBox;
    }

    /// <summary>
    /// Positions the textboxes
    /// </summary>
    private void PositionTextBoxes()
    {
      // Places the X box 15 pixels right and below the acquired point, and the Y box directly to
      // its right with a 2 pixel gap.
      int offset = 15;
      int spacing = 2;
      System.Drawing.Point p;

      // The acquired point is in world coordinates and is converted to pixels for control
      // placement.
      p = System.Drawing.Point.Round(this.canvas.ToPixel(this.acquiredPoint).ToPointF());

      p.X += offset;
      p.Y += offset;

      this.textBoxX.Location = p;

      p.X += this.textBoxX.Width + spacing;

      this.textBoxY.Location = p;
    }

    /// <summary>
    /// Shows or hides the textboxes
    /// </summary>
    private void ShowOrHideTextboxes()
    {
      if (this.forceDisableTextBoxes == false)
      {
        // Only the X box takes focus when shown, so typing starts with X.
        if (this.canvas.Environment.ShowOnscreenValueBoxes || this.textBoxesEnabledFromMenu)
        {
          if (!this.textBoxX.Visible)
          {
            this.textBoxX.Visible = true;
            this.textBoxX.Focus();
          }

          if (!this.textBoxY.Visible)
          {
            this.textBoxY.Visible = true;
          }

          return;
        }
      }

      if (this.textBoxX.Visible)
      {
        this.textBoxX.Visible = false;
      }

      if (this.textBoxY.Visible)
      {
        this.textBoxY.Visible = false;
      }
    }
    #endregion

    #region Public Methods
    #region IAction Members
    /// <summary>
    /// Method defined in the IAction interface.
    /// </summary>
    /// <param name="graphics">Interface that contains all the information about drawing</param>
    public void Draw(IShapeDraw graphics)
    {
      // When both boxes are shown the tooltip sits to the right of the Y box; otherwise it is
      // drawn 10 pixels right and above the acquired point in world units.
      if (canvas.Environment.ShowOnscreenValueBoxes || this.textBoxesEnabledFromMenu)
      {
        if (this.textBoxX.Visible)
        {
          if (this.textBoxY.Visible)
          {
            graphics.DrawBorder(this.textBoxX, canvas.Environment.ActionGuidesAndTextColor);
            graphics.DrawBorder(this.textBoxY, canvas.Environment.ActionGuidesAndTextColor);
            System.Drawing.Point p = this.textBoxY.Location;
            this.tooltip.Show(graphics, canvas.ToReal(p.X + this.textBoxY.Width + 2, p.Y));
            return;
          }
        }
      }

      float deltaX = this.canvas.DistanceToReal(10);
      this.tooltip.Show(graphics, this.acquiredPoint.X + deltaX, this.acquiredPoint.Y - deltaX);
    }
    #endregion

    #region Methods Common to All Actions
    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    public void Initialize(IActionReceiver actReceiver)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      // The point starts afresh so that a point from a previous use is never reported before the
      // user moves or clicks.
      this.acquiredPoint = new IxtadorPoint();
      // Clearing snap direction points prevents lines left by an earlier action from affecting
      // this one.
      this.canvas.Snapper.Initialize();
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="snapDirectionPoints">The list of point to create snapping lines to</param>
    public void Initialize(IActionReceiver actReceiver, IList<IxtadorPoint> snapDirectionPoints)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      this.canvas.Snapper.Initialize(snapDirectionPoints);
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="objectSnapPoints">The list of points to be registered for object snapping</param>
    public void Initialize(IActionReceiver actReceiver, IList<ObjectSnapPoint> objectSnapPoints)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      this.canvas.Snapper.Initialize(objectSnapPoints);
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="snapDirectionPoints">The list of point to create snapping lines to</param>
    /// <param name="objectSnapPoints">The list of points to be registered for object snapping</param>
    public void Initialize(IActionReceiver actReceiver, IList<IxtadorPoint> snapDirectionPoints, IList<ObjectSnapPoint> objectSnapPoints)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      this.canvas.Snapper.Initialize(snapDirectionPoints, objectSnapPoints);
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="snapDirectionPoints">The list of point to create snapping lines to</param>
    /// <param name="validatingFunction">Event containing a function to validate the acquired point</param>
    public void Initialize(IActionReceiver actReceiver, IList<IxtadorPoint> snapDirectionPoints, EventHandler<PointValidationEventArgs> validatingFunction)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      this.acquiredPoint = new IxtadorPoint();
      this.PointValidating = validatingFunction;
      // Validation is enabled only in overloads that receive a validating function.
      this.validatePoint = true;

      this.canvas.Snapper.Initialize(snapDirectionPoints);
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="snapDirectionPoints">The list of point to create snapping lines to</param>
    /// <param name="objectSnapPoints">The list of points to be registered for object snapping</param>
    /// <param name="validatingFunction">Event containing a function to validate the acquired point</param>
    public void Initialize(IActionReceiver actReceiver, IList<IxtadorPoint> snapDirectionPoints, IList<ObjectSnapPoint> objectSnapPoints, EventHandler<PointValidationEventArgs> validatingFunction)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      this.acquiredPoint = new IxtadorPoint();
      this.PointValidating = validatingFunction;
      this.validatePoint = true;

      this.canvas.Snapper.Initialize(snapDirectionPoints, objectSnapPoints);
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="validatingFunction">Event containing a function to validate the acquired point</param>
    public void Initialize(IActionReceiver actReceiver, EventHandler<PointValidationEventArgs> validatingFunction)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      this.acquiredPoint = new IxtadorPoint();
      this.PointValidating = validatingFunction;
      this.validatePoint = true;

      this.canvas.Snapper.Initialize();
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Initializes the get point action
    /// </summary>
    /// <param name="actReceiver">The canvas that will host this action interface</param>
    /// <param name="snapDirectionPoint">A single point to create a snapping line to</param>
    public void Initialize(IActionReceiver actReceiver, IxtadorPoint snapDirectionPoint)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(SR.exceMustNotBeNull);
      }

      this.canvas = actReceiver;
      // The single point is wrapped in a list so the same registration path as the list overload
      // is used.
      IList<IxtadorPoint> pointList = new List<IxtadorPoint>();
      pointList.Add(snapDirectionPoint);
      this.canvas.Snapper.Initialize(pointList);
      this.tooltip.Initialize(actReceiver);
      this.InitializeTextBoxes();
    }

    /// <summary>
    /// Processes the key down events
    /// </summary>
    /// <param name="keyEventArgs">Event parameters containing information about the key that was pressed</param>
    public void KeyDown(CanvasKeyEventArgs keyEventArgs)
    {
      if (keyEventArgs == null)
      {
        throw new ArgumentNullException("keyEventArgs");
      }

      if (keyEventArgs.KeyCode == Keys.Return)
      {
        // Return is consumed only while a box is being edited, so the key reaches the box instead
        // of the canvas.
        if ((this.acquiredXType == AcquiredXType.TextBox) || (this.acquiredYType == AcquiredYType.TextBox))
        {
          this.canvas.InvalidateView(InvalidateViewLevels.ActionLayers);
          keyEventArgs.Handled = true;
        }
      }
    }

    /// <summary>
    /// Method defined in the IAction interface. Catches the key up events
    /// </summary>
    /// <param name="keyEventArgs"></param>
    public void KeyUp(CanvasKeyEventArgs keyEventArgs)
    {
    }

    /// <summary>
    /// Acquires point if coordinates coming from mouse events
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
    {
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException("mouseEventArgs");
      }

      if (mouseEventArgs.Button == MouseButtons.Left)
      {
        bool validated = true;

        this.canvas.Snapper.Snap(mouseEventArgs);

        float x = mouseEventArgs.X;
        float y = mouseEventArgs.Y;

        // Committed box values take precedence over the clicked position, so a click after typing
        // one coordinate only supplies the other.
        if (this.acquiredXType == AcquiredXType.TextBoxLostFocus)
        {
          x = this.textBoxX.TextBoxValue;
        }

        if (this.acquiredYType == AcquiredYType.TextBoxLostFocus)
        {
          y = this.textBoxY.TextBoxValue;
        }

        if (this.validatePoint && this.PointValidating != null)
        {
          PointValidationEventArgs points = new PointValidationEventArgs(x, y);

          this.PointValidating(this, points);

          validated = points.PointIsValid;
        }

        // If validation fails the previous acquired point is kept, but the action still completes.
        if (validated)
        {
          this.AcquiredPoint = new IxtadorPoint(x, y);
        }

        this.canvas.RemoveController(this.textBoxX);
        this.textBoxX.Dispose();
        this.canvas.RemoveController(this.textBoxY);
        this.textBoxY.Dispose();

        this.canvas.Snapper.EndSnapping();

        if (this.ActionCompleted != null)
        {
          this.ActionCompleted(this, new ActionResultEventArgs());
        }
      }
    }

    /// <summary>
    /// Stores the mouse position and updates the acquired point
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
    {
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException("mouseEventArgs");
      }

      this.mouseX = mouseEventArgs.X;
      this.mouseY = mouseEventArgs.Y;
      this.OnMouseMove(mouseEventArgs);
      // The tooltip stays hidden until the first mouse move, so it does not appear at an undefined
      // location.
      this.tooltip.Visible = true;
    }

    /// <summary>
    /// Implements the mouse move event handler
    /// </summary>
    /// <param name="mouseEventArgs">The event arguments</param>
    /// <remarks>
    /// This method is almost the same as the MouseMove method
    /// but it does not set the mouseX and mouseY to the values
    /// that came from the event arguments.
    /// </remarks>
    private void OnMouseMove(CanvasMouseEventArgs mouseEventArgs)
    {
      if (canvas.Environment.ShowOnscreenValueBoxes || textBoxesEnabledFromMenu)
      {
        // While either box holds text the user is typing, mouse moves must not overwrite it, so
        // the acquired point and the boxes are left untouched.
        if ((this.acquiredXType == AcquiredXType.TextBox) || (this.acquiredYType == AcquiredYType.TextBox))
        {
          return;
        }

        // Snapping is applied to the event arguments before the coordinates are read, so the point
        // and the boxes show the snapped position.
        this.canvas.Snapper.Snap(mouseEventArgs);

        float x = mouseEventArgs.X;
        float y = mouseEventArgs.Y;

        // A coordinate already committed from its box stays fixed; only the other coordinate keeps
        // tracking the snapped mouse position.
        if (this.acquiredXType == AcquiredXType.TextBoxLostFocus)
        {
          x = this.textBoxX.TextBoxValue;
        }

        if (this.acquiredYType == AcquiredYType.TextBoxLostFocus)
        {
          y = this.textBoxY.TextBoxValue;
        }

        PointValidationEventArgs points = new PointValidationEventArgs(x, y);

        if (this.PointValidating != null)
        {
          this.PointValidating(this, points);
        }

        // Writing the boxes here raises their TextChanged, which is no typing, so each coordinate
        // keeps the source it had before and the next move updates it again.
        AcquiredXType xType = this.acquiredXType;
        AcquiredYType yType = this.acquiredYType;

        // A rejected point leaves the acquired point at its last accepted value.
        if (this.validatePoint == false || this.PointValidating == null || points.PointIsValid)
        {
          this.AcquiredPoint.X = x;
          this.AcquiredPoint.Y = y;
          this.textBoxX.TextBoxValue = this.AcquiredPoint.X;
          this.textBoxY.TextBoxValue = this.AcquiredPoint.Y;
        }
        else
        {
          this.textBoxY.TextBoxValue = points.YValueOfPoint;
        }

        this.acquiredXType = xType;
        this.acquiredYType = yType;

        this.PositionTextBoxes();
      }
      else
      {
        // Without the boxes the acquired point simply follows the snapped mouse position, subject
        // to validation.
        this.canvas.Snapper.Snap(mouseEventArgs);

        bool validated = true;

        if (this.validatePoint && this.PointValidating != null)
        {
          PointValidationEventArgs points = new PointValidationEventArgs(mouseEventArgs.X, mouseEventArgs.Y);

          this.PointValidating(this, points);

          validated = points.PointIsValid;
        }

        if (validated)
        {
          this.AcquiredPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
        }
      }

      // Runs after every move so that enabling the boxes from the context menu takes effect on the
      // next mouse movement.
      this.ShowOrHideTextboxes();
    }

    /// <summary>
    /// Method defined in the IAction interface. Catches the mouse up events
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
    {
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException("mouseEventArgs");
      }

      // The acquired point is overwritten with the raw mouse position, without snapping or
      // validation.
      this.AcquiredPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
    }

    /// <summary>
    /// Method defined in the IAction interface. Catches the mouse wheel events
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
    {
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException("mouseEventArgs");
      }

      // The wheel is swallowed while a box is being edited so the view does not zoom or scroll
      // under the typed value.
      if (this.acquiredXType == AcquiredXType.TextBox || this.acquiredYType == AcquiredYType.TextBox)
      {
        mouseEventArgs.Handled = true;
      }
    }

    /// <summary>
    /// Method defined in the IAction interface.
    /// This method is called by others to terminate the action
    /// </summary>
    public void Terminate()
    {
      this.textBoxX.TextChanged -= new EventHandler(this.OnXTextBoxModified);
      this.textBoxX.Validating -= new System.ComponentModel.CancelEventHandler(this.OnXTextBoxLostFocus);

      this.textBoxY.TextChanged -= new EventHandler(this.OnYTextBoxModified);
      this.textBoxY.Validating -= new System.ComponentModel.CancelEventHandler(this.OnYTextBoxLostFocus);

      this.canvas.RemoveController(this.textBoxY);
      this.textBoxY.Dispose();
      this.canvas.RemoveController(this.textBoxX);
      this.textBoxX.Dispose();

      // Passing true marks the result as a termination rather than a normal completion.
      if (this.ActionCompleted != null)
      {
        this.ActionCompleted(this, new ActionResultEventArgs(true));
      }

      this.canvas.Snapper.EndSnapping();
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Disposes of the resource used by this object
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Generic dispose method
    /// </summary>
    /// <param name="disposing">True if the object is being disposed, false if it is being finalized.</param>
    private void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          if (this.textBoxX != null)
          {
            this.textBoxX.Dispose();
          }

          if (this.textBoxY != null)
          {
            this.textBoxY.Dispose();
          }

          if (this.tooltip != null)
          {
            this.tooltip.Dispose();
          }
        }
      }

      // Set even when not disposing, so later calls do nothing.
      this.disposed = true;
    }
    #endregion
    #endregion
    #region Private Structures, Enums, Classes
    /// <summary>
    /// Enumeration containing all the possibilities for the X coordinate acquisition type
    /// </summary>
    private enum AcquiredXType
    {
      Mouse = 0,
      TextBox = 1,
      TextBoxLostFocus = 2,
    }

    /// <summary>
    /// Enumeration containing all the possibilities for the Y coordinate acquisition type
    /// </summary>
    private enum AcquiredYType
    {
      /// <summary>
      /// These values differ from the X enum, so the two kinds cannot be confused when combined or
      /// compared as integers.
      /// </summary>
      Mouse = 0,
      TextBox = 4,
      TextBoxLostFocus = 8,
    }
    #endregion
  }
}

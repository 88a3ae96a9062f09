/*
 * Modal dialog for scaling a shape. The user enters either X/Y scale factors or a target width and
 * height, and the dialog keeps all four boxes consistent against the unscaled size given to
 * Initialize. Initialize must run before the dialog is shown, because it sets the value limits,
 * the base size and the starting factors of 1. Each text-change handler validates the box that was
 * edited and recomputes scaleX and scaleY from it. It then rewrites the other boxes while
 * internalSetting is raised, and raises ScaleFactorChanged once all four boxes validate. Callers
 * read the result through ScaleX and ScaleY after ShowFormModal returns OK.
 */
namespace A
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using Ixtador.Forms;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Dialog;
    using Ixtador.Framework.Shapes;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using System;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Implements both dialog interfaces. Its public surface is event subscription, Initialize,
    /// ShowFormModal or CloseForm, and the scale and reference-location properties.
    /// </summary>
    internal class ScaleFactorDialog : Office2007Form, IScaleFactorDialog, ICanvasDialog
    {
        // Instance fields
        private float scaleX;
        /// <summary>
        /// Current Y factor. Like scaleX, it is updated live by every edit handler and set again
        /// from the Y box on accept.
        /// </summary>
        private float scaleY;
        /// <summary>
        /// Unscaled width passed to Initialize. The width handler divides by it to get a factor,
        /// and the other handlers multiply by it to get a displayed width.
        /// </summary>
        private float objectWidth;
        /// <summary>
        /// Unscaled height passed to Initialize, used in the same way as objectWidth for the
        /// vertical axis.
        /// </summary>
        private float objectHeight;
        /// <summary>
        /// Re-entrancy guard. While it is true, every text-change handler in this dialog skips its
        /// work, so the values a handler writes into the other boxes do not start another round of
        /// recalculation.
        /// </summary>
        private bool internalSetting;
        /// <summary>
        /// Backing delegate for ScaleFactorChanged. It is swapped atomically by the event accessors
        /// and invoked after a fully valid edit.
        /// </summary>
        private EventHandler scaleFactorChanged;
        /// <summary>
        /// Backing delegate for ReferanceLocationChanged, maintained by the same atomic add and
        /// remove pattern.
        /// </summary>
        private EventHandler referanceLocationChanged;
        /// <summary>
        /// Stored and returned by ReferencePositionPositionType; no calculation in this dialog
        /// reads it.
        /// </summary>
        private ReferencePositionStyle referencePositionStyle;
        /// <summary>
        /// Stored and returned by BoundingBoxStartLocationX; no calculation in this dialog reads
        /// it.
        /// </summary>
        private float boundingBoxStartLocX;
        private float boundingBoxStartLocY;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel containerGroupPanel;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private Ixtador.Forms.NumericTextBox xScaleFactorTextBox;
        private Ixtador.Forms.NumericTextBox yScaleFactorTextBox;
        private DevComponents.DotNetBar.ButtonX acceptButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;
        private Ixtador.Forms.NumericTextBox heightTextBox;
        private Ixtador.Forms.NumericTextBox widthTextBox;
        private DevComponents.DotNetBar.Controls.CheckBoxX unifyAxisScaleFactorCheckBox;
        private DevComponents.DotNetBar.PanelEx basePanel;

        /// <summary>
        /// Builds the controls, then chains focus through the four value boxes.
        /// </summary>
        public ScaleFactorDialog()
        {
            this.InitializeComponent();
            // Focus order on leave: X factor, Y factor, width, height, then the unify checkbox.
            this.xScaleFactorTextBox.ControlToFocusOnLeave = this.yScaleFactorTextBox;
            this.yScaleFactorTextBox.ControlToFocusOnLeave = this.widthTextBox;
            this.widthTextBox.ControlToFocusOnLeave = this.heightTextBox;
            this.heightTextBox.ControlToFocusOnLeave = this.unifyAxisScaleFactorCheckBox;
        }

        // Instance methods
        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    // The argument string comes from QOK.A and is passed unchanged.
                    throw new ArgumentNullException(QOK.A(235077));
                }
                if (e.KeyCode == Keys.Escape)
                {
                    this.OnCancelClick(sender, e);
                }
                else
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        this.OnAcceptClick(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to QPK.B together with the handler's arguments and then
                // rethrown, so the caller still sees it.
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Confirms the dialog only when every box validates. Setting the form's DialogResult to OK
        /// lets a modal ShowDialog return, while None keeps the dialog open for correction.
        /// </summary>
        private void OnAcceptClick(object sender, EventArgs e)
        {
            try
            {
                // All four boxes are checked, not only the one last edited. An out-of-range width
                // therefore blocks accept even when both factors are valid.
                if (NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox, this.yScaleFactorTextBox, this.widthTextBox, this.heightTextBox }))
                {
                    base.DialogResult = DialogResult.OK;
                    // The factors are read again from the boxes at accept time, so ScaleX and
                    // ScaleY match what is on screen when the dialog closes.
                    this.scaleX = this.xScaleFactorTextBox.TextBoxValue;
                    this.scaleY = this.yScaleFactorTextBox.TextBoxValue;
                }
                else
                {
                    // None keeps the modal loop running, so the user stays in the dialog after a
                    // validation failure.
                    base.DialogResult = DialogResult.None;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Sets Cancel explicitly before closing, so ShowFormModal sees a non-OK result.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            try
            {
                base.DialogResult = DialogResult.Cancel;
                base.Close();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// X factor edited: derives scaleY from the unify state, then recomputes both displayed
        /// dimensions.
        /// </summary>
        private void OnXScaleFactorTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs only when the X box alone validates and no other handler is already
                // updating the boxes.
                if (NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox }) && !this.internalSetting)
                {
                    this.internalSetting = true;
                    this.scaleX = this.xScaleFactorTextBox.TextBoxValue;
                    if (this.unifyAxisScaleFactorCheckBox.Checked)
                    {
                        // When unified, Y takes the new X factor and its box is updated to match.
                        // Example: X 2 makes Y 2.
                        this.scaleY = this.ScaleX;
                        this.yScaleFactorTextBox.TextBoxValue = this.ScaleY;
                    }
                    else
                    {
                        // When not unified, the Y factor keeps whatever its own box holds.
                        this.scaleY = this.yScaleFactorTextBox.TextBoxValue;
                    }
                    // Example: objectWidth 20 with an X factor of 1.5 shows a width of 30. With
                    // objectHeight 10 and a unified Y of 1.5, the height shows 15.
                    this.widthTextBox.TextBoxValue = this.ScaleX * this.objectWidth;
                    this.heightTextBox.TextBoxValue = this.ScaleY * this.objectHeight;
                    // Listeners are notified only when all four boxes hold values that pass
                    // validation, so they never receive a partial or out-of-range state.
                    if (((NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox, this.yScaleFactorTextBox, this.widthTextBox, this.heightTextBox })) && (this.scaleFactorChanged != null)))
                    {
                        this.scaleFactorChanged(this, new EventArgs());
                    }
                    // Lowering the guard re-enables the handlers for the next user edit.
                    this.internalSetting = false;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Width edited: the X factor is derived as width divided by objectWidth, and the height
        /// follows from the resulting Y factor.
        /// </summary>
        private void OnWidthTextChanged(object sender, EventArgs e)
        {
            try
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.widthTextBox }) && !this.internalSetting)
                {
                    this.internalSetting = true;
                    // Example: a width of 40 with objectWidth 20 gives scaleX 2. That value is
                    // written back into the X factor box.
                    this.scaleX = this.widthTextBox.TextBoxValue / this.objectWidth;
                    this.xScaleFactorTextBox.TextBoxValue = this.ScaleX;
                    if (this.unifyAxisScaleFactorCheckBox.Checked)
                    {
                        // When unified, the width edit also sets Y. With objectHeight 10, Y
                        // becomes 2 and the height box shows 20.
                        this.scaleY = this.ScaleX;
                        this.yScaleFactorTextBox.TextBoxValue = this.ScaleY;
                    }
                    else
                    {
                        // When not unified, Y stays as typed and the height is refreshed from it
                        // unchanged.
                        this.scaleY = this.yScaleFactorTextBox.TextBoxValue;
                    }
                    this.heightTextBox.TextBoxValue = this.ScaleY * this.objectHeight;
                    if (((NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox, this.yScaleFactorTextBox, this.widthTextBox, this.heightTextBox })) && (this.scaleFactorChanged != null)))
                    {
                        this.scaleFactorChanged(this, new EventArgs());
                    }
                    this.internalSetting = false;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Mirror of the X handler for the Y factor. Y drives X when unified, and both displayed
        /// dimensions are recomputed.
        /// </summary>
        private void OnYScaleFactorTextChanged(object sender, EventArgs e)
        {
            try
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.yScaleFactorTextBox }) && !this.internalSetting)
                {
                    this.internalSetting = true;
                    this.scaleY = this.yScaleFactorTextBox.TextBoxValue;
                    if (this.unifyAxisScaleFactorCheckBox.Checked)
                    {
                        // This path runs only through code or while the box is enabled, since the
                        // unify handler disables the Y box whenever the checkbox is checked.
                        this.scaleX = this.ScaleY;
                        this.xScaleFactorTextBox.TextBoxValue = this.ScaleX;
                    }
                    else
                    {
                        this.scaleX = this.xScaleFactorTextBox.TextBoxValue;
                    }
                    this.widthTextBox.TextBoxValue = this.ScaleX * this.objectWidth;
                    this.heightTextBox.TextBoxValue = this.ScaleY * this.objectHeight;
                    if (((NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox, this.yScaleFactorTextBox, this.widthTextBox, this.heightTextBox })) && (this.scaleFactorChanged != null)))
                    {
                        this.scaleFactorChanged(this, new EventArgs());
                    }
                    this.internalSetting = false;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Height edited: the Y factor is derived as height divided by objectHeight, and the width
        /// follows from the resulting X factor.
        /// </summary>
        private void OnHeightTextChanged(object sender, EventArgs e)
        {
            try
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.heightTextBox }) && !this.internalSetting)
                {
                    this.internalSetting = true;
                    // Example: a height of 15 with objectHeight 10 gives scaleY 1.5, which is
                    // shown in the Y factor box.
                    this.scaleY = this.heightTextBox.TextBoxValue / this.objectHeight;
                    this.yScaleFactorTextBox.TextBoxValue = this.ScaleY;
                    if (this.unifyAxisScaleFactorCheckBox.Checked)
                    {
                        // When unified, X copies Y. With objectWidth 20 the width becomes 30.
                        this.scaleX = this.ScaleY;
                        this.xScaleFactorTextBox.TextBoxValue = this.ScaleX;
                    }
                    else
                    {
                        this.scaleX = this.xScaleFactorTextBox.TextBoxValue;
                    }
                    this.widthTextBox.TextBoxValue = this.ScaleX * this.objectWidth;
                    if (((NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox, this.yScaleFactorTextBox, this.widthTextBox, this.heightTextBox })) && (this.scaleFactorChanged != null)))
                    {
                        this.scaleFactorChanged(this, new EventArgs());
                    }
                    this.internalSetting = false;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Re-syncs all four boxes when the unify checkbox toggles. X is always the source, and Y
        /// depends on the new state.
        /// </summary>
        private void OnUnifyAxisScaleFactorCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The X factor is always taken from its box here, whichever way the checkbox
                // moved.
                this.scaleX = this.xScaleFactorTextBox.TextBoxValue;
                if (this.unifyAxisScaleFactorCheckBox.Checked)
                {
                    // The Y box is locked while unified, so edits to X, width or height drive both
                    // axes.
                    this.yScaleFactorTextBox.Enabled = false;
                    this.scaleY = this.scaleX;
                }
                else
                {
                    this.yScaleFactorTextBox.Enabled = true;
                    // When leaving unified mode, Y is recovered from the current height rather
                    // than the Y box. Example: a height of 30 with objectHeight 10 gives Y 3.
                    this.scaleY = this.heightTextBox.TextBoxValue / this.objectHeight;
                }
                // This handler does not raise internalSetting. Any text-change events caused by
                // these writes run the normal handlers, and those handlers recompute from the same
                // values.
                this.xScaleFactorTextBox.TextBoxValue = this.ScaleX;
                this.yScaleFactorTextBox.TextBoxValue = this.ScaleY;
                this.widthTextBox.TextBoxValue = this.ScaleX * this.objectWidth;
                this.heightTextBox.TextBoxValue = this.ScaleY * this.objectHeight;
                if (((NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { this.xScaleFactorTextBox, this.yScaleFactorTextBox, this.widthTextBox, this.heightTextBox })) && (this.scaleFactorChanged != null)))
                {
                    this.scaleFactorChanged(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Replaces the designer's limits and display format with runtime values. Initialize calls
        /// it before writing any values.
        /// </summary>
        private void ApplyValueLimits(IActionReceiver actReceiver)
        {
            string textFormat = null;
            try
            {
                // Both scale factors are limited to 0.001 through 1000, replacing the designer's
                // minimum of 0.
                this.xScaleFactorTextBox.MinimumAllowed = 0.001F;
                this.xScaleFactorTextBox.MaximumAllowed = 1000F;
                this.yScaleFactorTextBox.MinimumAllowed = 0.001F;
                this.yScaleFactorTextBox.MaximumAllowed = 1000F;
                // Width and height use a symmetric range of plus or minus the environment's
                // on-screen maximum, so negative dimensions pass validation.
                this.widthTextBox.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.widthTextBox.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.heightTextBox.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.heightTextBox.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;
                // A single format built from the decimal-places preference is shared by all four
                // boxes, so they display the same precision.
                textFormat = StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
                this.xScaleFactorTextBox.TextFormat = textFormat;
                this.yScaleFactorTextBox.TextFormat = textFormat;
                this.widthTextBox.TextFormat = textFormat;
                this.heightTextBox.TextFormat = textFormat;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, actReceiver, textFormat);
                throw;
            }
        }

        /// <summary>
        /// Lock-free subscription. Each accessor builds a new delegate list and swaps it in only if
        /// the field still holds the list it started from.
        /// </summary>
        public event EventHandler ScaleFactorChanged
        {
            add
            {
                EventHandler current = null;
                EventHandler previous = null;
                EventHandler combined = null;
                try
                {
                    current = this.scaleFactorChanged;
                    // If another thread changed the field between the read and CompareExchange,
                    // the returned value differs from previous. The loop then retries with that
                    // value instead of overwriting it.
                    while (true)
                    {
                        previous = current;
                        combined = (EventHandler) Delegate.Combine(previous, value);
                        current = Interlocked.CompareExchange<EventHandler>(ref this.scaleFactorChanged, combined, previous);
                        if ((object)current == (object)previous) break;
                    }
                }
                catch (Exception ex)
                {
                    QPK.C(ex, this, value, current, previous, combined);
                    throw;
                }
            }
            remove
            {
                EventHandler current = null;
                EventHandler previous = null;
                EventHandler combined = null;
                try
                {
                    current = this.scaleFactorChanged;
                    while (true)
                    {
                        previous = current;
                        // Delegate.Remove returns the list unchanged when value is not subscribed,
                        // so removing an unknown handler does nothing.
                        combined = (EventHandler) Delegate.Remove(previous, value);
                        current = Interlocked.CompareExchange<EventHandler>(ref this.scaleFactorChanged, combined, previous);
                        if ((object)current == (object)previous) break;
                    }
                }
                catch (Exception ex)
                {
                    QPK.C(ex, this, value, current, previous, combined);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same atomic add and remove pattern as ScaleFactorChanged, applied to the
        /// reference-location delegate.
        /// </summary>
        public event EventHandler ReferanceLocationChanged
        {
            add
            {
                EventHandler current = null;
                EventHandler previous = null;
                EventHandler combined = null;
                try
                {
                    current = this.referanceLocationChanged;
                    while (true)
                    {
                        previous = current;
                        combined = (EventHandler) Delegate.Combine(previous, value);
                        current = Interlocked.CompareExchange<EventHandler>(ref this.referanceLocationChanged, combined, previous);
                        if ((object)current == (object)previous) break;
                    }
                }
                catch (Exception ex)
                {
                    QPK.C(ex, this, value, current, previous, combined);
                    throw;
                }
            }
            remove
            {
                EventHandler current = null;
                EventHandler previous = null;
                EventHandler combined = null;
                try
                {
                    current = this.referanceLocationChanged;
                    while (true)
                    {
                        previous = current;
                        combined = (EventHandler) Delegate.Remove(previous, value);
                        current = Interlocked.CompareExchange<EventHandler>(ref this.referanceLocationChanged, combined, previous);
                        if ((object)current == (object)previous) break;
                    }
                }
                catch (Exception ex)
                {
                    QPK.C(ex, this, value, current, previous, combined);
                    throw;
                }
            }
        }

        /// <summary>
        /// Shows the dialog modally and reduces the result to two outcomes.
        /// </summary>
        public DialogResult ShowFormModal()
        {
            try
            {
                // Any result other than OK, including a close without accept, is reported as
                // Cancel.
                if (base.ShowDialog() == DialogResult.OK)
                {
                    return DialogResult.OK;
                }
                return DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Closes the dialog from outside, for example when the owner cancels the operation.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                base.Close();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Prepares the dialog for a shape of the given size. The limits are applied first, then
        /// the boxes show the unscaled size and factors of 1.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, float width, float height, bool alwaysMaintainAspectRatio)
        {
            try
            {
                this.ApplyValueLimits(actReceiver);
                // When the aspect ratio must be kept, unify is forced on and the checkbox is
                // disabled, so the user cannot separate the axes.
                if (alwaysMaintainAspectRatio)
                {
                    this.unifyAxisScaleFactorCheckBox.Checked = true;
                    this.unifyAxisScaleFactorCheckBox.Enabled = false;
                }
                // The base size must be stored before the boxes are written, because the handlers
                // divide and multiply by it.
                this.objectWidth = width;
                this.objectHeight = height;
                this.widthTextBox.TextBoxValue = this.objectWidth;
                this.heightTextBox.TextBoxValue = this.objectHeight;
                // Factors of 1 match the unscaled width and height written just above.
                this.xScaleFactorTextBox.TextBoxValue = 1f;
                this.yScaleFactorTextBox.TextBoxValue = 1f;
                // Clears the guard so the first user edit is processed normally.
                this.internalSetting = false;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, actReceiver, width, height, (object)alwaysMaintainAspectRatio);
                throw;
            }
        }

        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    // The type is a fixed value, independent of any state.
                    return CanvasDialogType.PointLocation;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Last factor computed by an edit handler or stored on accept.
        /// </summary>
        public float ScaleX
        {
            get
            {
                try
                {
                    return this.scaleX;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public float ScaleY
        {
            get
            {
                try
                {
                    return this.scaleY;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The setter accepts the value and stores nothing.
        /// </summary>
        public bool ShowReferanceLocation
        {
            set
            {
                try
                {
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain storage for the caller's reference position style.
        /// </summary>
        public ReferencePositionStyle ReferencePositionPositionType
        {
            get
            {
                try
                {
                    return this.referencePositionStyle;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.referencePositionStyle = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain storage; the dialog holds this X coordinate for its caller.
        /// </summary>
        public float BoundingBoxStartLocationX
        {
            get
            {
                try
                {
                    return this.boundingBoxStartLocX;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.boundingBoxStartLocX = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain storage; the dialog holds this Y coordinate for its caller.
        /// </summary>
        public float BoundingBoxStartLocationY
        {
            get
            {
                try
                {
                    return this.boundingBoxStartLocY;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.boundingBoxStartLocY = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then defers to
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if ((disposing && (this.components != null)))
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, disposing);
                throw;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleFactorDialog));
                this.labelX1 = new DevComponents.DotNetBar.LabelX();
                this.labelX2 = new DevComponents.DotNetBar.LabelX();
                this.acceptButton = new DevComponents.DotNetBar.ButtonX();
                this.cancelButton = new DevComponents.DotNetBar.ButtonX();
                this.heightTextBox = new Ixtador.Forms.NumericTextBox();
                this.labelX4 = new DevComponents.DotNetBar.LabelX();
                this.widthTextBox = new Ixtador.Forms.NumericTextBox();
                this.xScaleFactorTextBox = new Ixtador.Forms.NumericTextBox();
                this.labelX3 = new DevComponents.DotNetBar.LabelX();
                this.yScaleFactorTextBox = new Ixtador.Forms.NumericTextBox();
                this.unifyAxisScaleFactorCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.containerGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.basePanel = new DevComponents.DotNetBar.PanelEx();
                this.containerGroupPanel.SuspendLayout();
                this.basePanel.SuspendLayout();
                this.SuspendLayout();

                // labelX1
                resources.ApplyResources(this.labelX1, "labelX1");
                this.labelX1.BackColor = System.Drawing.Color.Transparent;
                this.labelX1.Name = "labelX1";
                // labelX2
                resources.ApplyResources(this.labelX2, "labelX2");
                this.labelX2.BackColor = System.Drawing.Color.Transparent;
                this.labelX2.Name = "labelX2";
                // btnAccept
                resources.ApplyResources(this.acceptButton, "btnAccept");
                this.acceptButton.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
                this.acceptButton.BackColor = System.Drawing.Color.Transparent;
                this.acceptButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                this.acceptButton.Name = "btnAccept";
                this.acceptButton.Tooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.acceptButton.Click += new System.EventHandler(this.OnAcceptClick);
                // btnCancel
                resources.ApplyResources(this.cancelButton, "btnCancel");
                this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
                this.cancelButton.BackColor = System.Drawing.Color.Transparent;
                this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cancelButton.Name = "btnCancel";
                this.cancelButton.Tooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
                // gridSpacingTextBox
                resources.ApplyResources(this.heightTextBox, "gridSpacingTextBox");
                this.heightTextBox.AllowEmptyText = false;
                this.heightTextBox.AllowEqualToMaximumLimit = true;
                this.heightTextBox.AllowEqualToMinimumLimit = true;
                this.heightTextBox.AllowIntegersOnly = false;
                this.heightTextBox.BackColor = System.Drawing.SystemColors.Window;
                this.heightTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.heightTextBox.ErrorMessageShowingDelay = 3000;
                this.heightTextBox.MaximumAllowed = 1000F;
                this.heightTextBox.MinimumAllowed = 0F;
                this.heightTextBox.Name = "gridSpacingTextBox";
                this.heightTextBox.NegativeNotAllowed = false;
                this.heightTextBox.ShowErrorMessageAtTextChange = false;
                this.heightTextBox.ShowScientificNotations = false;
                this.heightTextBox.ShowWatermarkText = false;
                this.heightTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.heightTextBox.TextBoxValue = 0F;
                this.heightTextBox.TextFormat = "0.00";
                this.heightTextBox.Tooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.heightTextBox.UseDefaultTabOrder = false;
                this.heightTextBox.WatermarkText = UIStrings.SolidOperations_SelectionMode_Edges;
                this.heightTextBox.ZeroNotAllowed = false;
                this.heightTextBox.TextChanged += new System.EventHandler(this.OnHeightTextChanged);
                // labelX4
                resources.ApplyResources(this.labelX4, "labelX4");
                this.labelX4.BackColor = System.Drawing.Color.Transparent;
                this.labelX4.Name = "labelX4";
                // yScaleFactorTextBox
                resources.ApplyResources(this.widthTextBox, "yScaleFactorTextBox");
                this.widthTextBox.AllowEmptyText = false;
                this.widthTextBox.AllowEqualToMaximumLimit = true;
                this.widthTextBox.AllowEqualToMinimumLimit = true;
                this.widthTextBox.AllowIntegersOnly = false;
                this.widthTextBox.BackColor = System.Drawing.SystemColors.Window;
                this.widthTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.widthTextBox.ErrorMessageShowingDelay = 3000;
                this.widthTextBox.MaximumAllowed = 1000F;
                this.widthTextBox.MinimumAllowed = 0F;
                this.widthTextBox.Name = "yScaleFactorTextBox";
                this.widthTextBox.NegativeNotAllowed = false;
                this.widthTextBox.ShowErrorMessageAtTextChange = false;
                this.widthTextBox.ShowScientificNotations = false;
                this.widthTextBox.ShowWatermarkText = false;
                this.widthTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.widthTextBox.TextBoxValue = 0.5F;
                this.widthTextBox.TextFormat = "0.00";
                this.widthTextBox.Tooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.widthTextBox.UseDefaultTabOrder = false;
                this.widthTextBox.WatermarkText = UIStrings.SolidOperations_SelectionMode_Edges;
                this.widthTextBox.ZeroNotAllowed = false;
                this.widthTextBox.TextChanged += new System.EventHandler(this.OnWidthTextChanged);
                // xScaleFactorTextBox
                resources.ApplyResources(this.xScaleFactorTextBox, "xScaleFactorTextBox");
                this.xScaleFactorTextBox.AllowEmptyText = false;
                this.xScaleFactorTextBox.AllowEqualToMaximumLimit = true;
                this.xScaleFactorTextBox.AllowEqualToMinimumLimit = true;
                this.xScaleFactorTextBox.AllowIntegersOnly = false;
                this.xScaleFactorTextBox.BackColor = System.Drawing.SystemColors.Window;
                this.xScaleFactorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.xScaleFactorTextBox.ErrorMessageShowingDelay = 3000;
                this.xScaleFactorTextBox.MaximumAllowed = 1000F;
                this.xScaleFactorTextBox.MinimumAllowed = 0F;
                this.xScaleFactorTextBox.Name = "xScaleFactorTextBox";
                this.xScaleFactorTextBox.NegativeNotAllowed = false;
                this.xScaleFactorTextBox.ShowErrorMessageAtTextChange = false;
                this.xScaleFactorTextBox.ShowScientificNotations = false;
                this.xScaleFactorTextBox.ShowWatermarkText = false;
                this.xScaleFactorTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.xScaleFactorTextBox.TextBoxValue = 0F;
                this.xScaleFactorTextBox.TextFormat = "0.00";
                this.xScaleFactorTextBox.Tooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.xScaleFactorTextBox.UseDefaultTabOrder = false;
                this.xScaleFactorTextBox.WatermarkText = UIStrings.SolidOperations_SelectionMode_Edges;
                this.xScaleFactorTextBox.ZeroNotAllowed = false;
                this.xScaleFactorTextBox.TextChanged += new System.EventHandler(this.OnXScaleFactorTextChanged);
                // labelX3
                resources.ApplyResources(this.labelX3, "labelX3");
                this.labelX3.BackColor = System.Drawing.Color.Transparent;
                this.labelX3.Name = "labelX3";
                // yAxisScaleFactorTextBox
                resources.ApplyResources(this.yScaleFactorTextBox, "yAxisScaleFactorTextBox");
                this.yScaleFactorTextBox.AllowEmptyText = false;
                this.yScaleFactorTextBox.AllowEqualToMaximumLimit = true;
                this.yScaleFactorTextBox.AllowEqualToMinimumLimit = true;
                this.yScaleFactorTextBox.AllowIntegersOnly = false;
                this.yScaleFactorTextBox.BackColor = System.Drawing.SystemColors.Window;
                this.yScaleFactorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.yScaleFactorTextBox.ErrorMessageShowingDelay = 3000;
                this.yScaleFactorTextBox.MaximumAllowed = 1000F;
                this.yScaleFactorTextBox.MinimumAllowed = 0F;
                this.yScaleFactorTextBox.Name = "yAxisScaleFactorTextBox";
                this.yScaleFactorTextBox.NegativeNotAllowed = false;
                this.yScaleFactorTextBox.ShowErrorMessageAtTextChange = false;
                this.yScaleFactorTextBox.ShowScientificNotations = false;
                this.yScaleFactorTextBox.ShowWatermarkText = false;
                this.yScaleFactorTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.yScaleFactorTextBox.TextBoxValue = 0F;
                this.yScaleFactorTextBox.TextFormat = "0.00";
                this.yScaleFactorTextBox.Tooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.yScaleFactorTextBox.UseDefaultTabOrder = false;
                this.yScaleFactorTextBox.WatermarkText = UIStrings.SolidOperations_SelectionMode_Edges;
                this.yScaleFactorTextBox.ZeroNotAllowed = false;
                this.yScaleFactorTextBox.TextChanged += new System.EventHandler(this.OnYScaleFactorTextChanged);
                // unifyAxisScaleFactorCheckBox
                resources.ApplyResources(this.unifyAxisScaleFactorCheckBox, "unifyAxisScaleFactorCheckBox");
                this.unifyAxisScaleFactorCheckBox.Name = "unifyAxisScaleFactorCheckBox";
                this.unifyAxisScaleFactorCheckBox.CheckedChanged += new System.EventHandler(this.OnUnifyAxisScaleFactorCheckedChanged);
                // containerGroupPanel
                resources.ApplyResources(this.containerGroupPanel, "containerGroupPanel");
                this.containerGroupPanel.BackColor = System.Drawing.Color.Transparent;
                this.containerGroupPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.containerGroupPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.containerGroupPanel.Controls.Add(this.heightTextBox);
                this.containerGroupPanel.Controls.Add(this.unifyAxisScaleFactorCheckBox);
                this.containerGroupPanel.Controls.Add(this.labelX1);
                this.containerGroupPanel.Controls.Add(this.yScaleFactorTextBox);
                this.containerGroupPanel.Controls.Add(this.labelX4);
                this.containerGroupPanel.Controls.Add(this.labelX3);
                this.containerGroupPanel.Controls.Add(this.widthTextBox);
                this.containerGroupPanel.Controls.Add(this.xScaleFactorTextBox);
                this.containerGroupPanel.Controls.Add(this.labelX2);
                this.containerGroupPanel.Name = "containerGroupPanel";
                this.containerGroupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.containerGroupPanel.Style.BackColorGradientAngle = 90;
                this.containerGroupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.containerGroupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.containerGroupPanel.Style.BorderBottomWidth = 1;
                this.containerGroupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.containerGroupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.containerGroupPanel.Style.BorderLeftWidth = 1;
                this.containerGroupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.containerGroupPanel.Style.BorderRightWidth = 1;
                this.containerGroupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.containerGroupPanel.Style.BorderTopWidth = 1;
                this.containerGroupPanel.Style.CornerDiameter = 4;
                this.containerGroupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.containerGroupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.containerGroupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.containerGroupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                // basePanel
                resources.ApplyResources(this.basePanel, "basePanel");
                this.basePanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.basePanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.basePanel.Controls.Add(this.containerGroupPanel);
                this.basePanel.Controls.Add(this.acceptButton);
                this.basePanel.Controls.Add(this.cancelButton);
                this.basePanel.Name = "basePanel";
                this.basePanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.basePanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.basePanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.basePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this.basePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.basePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.basePanel.Style.GradientAngle = 90;
                // SetScaleDialog
                this.AcceptButton = this.acceptButton;
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.cancelButton;
                this.ControlBox = false;
                this.Controls.Add(this.basePanel);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.IconTooltip = UIStrings.SolidOperations_SelectionMode_Edges;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "SetScaleDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnFormKeyDown);
                this.containerGroupPanel.ResumeLayout(false);
                this.containerGroupPanel.PerformLayout();
                this.basePanel.ResumeLayout(false);
                this.ResumeLayout(false);

            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        #endregion
    }
}

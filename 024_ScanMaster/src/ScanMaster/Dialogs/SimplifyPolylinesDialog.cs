/*
 * A small tool dialog that collects a polyline-simplification tolerance and lets the user pick an
 * add or remove segment brush. Initialize must be called before ShowForm. It seeds the tolerance
 * box from the receiver's environment and stores the receiver that ShowForm uses to display the
 * form. After that, valid edits that change the stored tolerance raise PreviewRequested, OK
 * validates and raises ValuesEntered, and Cancel raises Terminated. The two brush buttons behave
 * as an exclusive pair, and each raises its own event only when it becomes checked.
 */
using System;
using System.Windows.Forms;

namespace ScanMaster.Dialogs
{
    class SimplifyPolylinesDialog : DevComponents.DotNetBar.Office2007Form, Ixtador.Forms.Cad.Dialog.ISimplifyPolylinesDialog, Ixtador.Forms.Cad.ICanvasDialog
    {
        /// <summary>
        /// Holds the last validated tolerance. The TextChanged handler compares against it so that
        /// a preview is requested only when the numeric value actually changes.
        /// </summary>
        private float simplifyTolerance;

        /// <summary>
        /// Set by Initialize and dereferenced by ShowForm, so showing the form before Initialize
        /// fails with a null reference.
        /// </summary>
        private Ixtador.Forms.Cad.IActionReceiver actionReceiver;

        private EventHandler valuesEntered;

        private EventHandler terminated;

        private EventHandler previewRequested;

        private EventHandler segmentRemoveBrushSelected;

        private EventHandler segmentAddBrushSelected;

        private EventHandler dialogClosed;

        private System.ComponentModel.IContainer components;

        private DevComponents.DotNetBar.Controls.GroupPanel toleranceGroupPanel;

        private DevComponents.DotNetBar.LabelX toleranceLabel;

        private Ixtador.Forms.NumericTextBox toleranceTextBox;

        private DevComponents.DotNetBar.ButtonX cancelButton;

        private DevComponents.DotNetBar.ButtonX okButton;

        private DevComponents.DotNetBar.ButtonX addBrushButton;

        private DevComponents.DotNetBar.ButtonX removeBrushButton;

        private DevComponents.DotNetBar.PanelEx mainPanel;

        public event EventHandler ValuesEntered
        {
            add
            {
                // Lock-free subscribe: it reads the current delegate and builds the combined one.
                // It publishes only if the field still holds what was read, and otherwise retries
                // with the newer value, so concurrent subscribers are not lost.
                EventHandler eventHandler = this.valuesEntered;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.valuesEntered, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                // Same compare-and-swap loop as the add accessor, using Delegate.Remove.
                EventHandler eventHandler = this.valuesEntered;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.valuesEntered, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// The setter writes only the field and does not touch the text box. A value set here is
        /// not displayed, and the next valid edit or OK click replaces it.
        /// </summary>
        public float SimplifyTolerance
        {
            get
            {
                return this.simplifyTolerance;
            }
            set
            {
                this.simplifyTolerance = value;
            }
        }

        public event EventHandler Terminated
        {
            add
            {
                // Same compare-and-swap subscription pattern as ValuesEntered.
                EventHandler eventHandler = this.terminated;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.terminated, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = this.terminated;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.terminated, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public SimplifyPolylinesDialog()
        {
            this.InitializeComponent();


            // Runs after InitializeComponent because it assigns tab indices on controls that only
            // exist once the designer code has created them.
            this.SetTabOrder();
        }

        public event EventHandler PreviewRequested
        {
            add
            {
                // Same compare-and-swap subscription pattern as ValuesEntered.
                EventHandler eventHandler = this.previewRequested;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.previewRequested, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = this.previewRequested;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.previewRequested, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public event EventHandler SegmentRemoveBrushSelected
        {
            add
            {
                // Same compare-and-swap subscription pattern as ValuesEntered.
                EventHandler eventHandler = this.segmentRemoveBrushSelected;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.segmentRemoveBrushSelected, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = this.segmentRemoveBrushSelected;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.segmentRemoveBrushSelected, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public event EventHandler SegmentAddBrushSelected
        {
            add
            {
                // Same compare-and-swap subscription pattern as ValuesEntered.
                EventHandler eventHandler = this.segmentAddBrushSelected;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.segmentAddBrushSelected, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = this.segmentAddBrushSelected;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.segmentAddBrushSelected, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public event EventHandler DialogClosed
        {
            add
            {
                // Same compare-and-swap subscription pattern as ValuesEntered.
                EventHandler eventHandler = this.dialogClosed;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.dialogClosed, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = this.dialogClosed;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.dialogClosed, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// The tolerance setup reads the parameter directly rather than the field, so it does not
        /// depend on the assignment that follows. A null receiver fails inside InitializeTolerance
        /// when its Environment is read.
        /// </summary>
        public void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver)
        {
            this.InitializeTolerance(actReceiver);
            this.actionReceiver = actReceiver;
        }

        public void ShowForm()
        {
            // Display is delegated to the receiver, which decides how the dialog is shown.
            this.actionReceiver.ShowDialog(this);
        }

        public void CloseForm()
        {
            // Focus is handed back to the owning window before closing. With no owner, the form
            // simply closes.
            Form owner = base.Owner;
            if (owner != null)
            {
                owner.Focus();
            }
            this.Close();
        }

        /// <summary>
        /// Constant tag that identifies this dialog kind to the canvas code.
        /// </summary>
        public Ixtador.Forms.Cad.CanvasDialogType DialogType
        {
            get
            {
                return Ixtador.Forms.Cad.CanvasDialogType.SimplifyPolylinesTolerance;
            }
        }

        public void HideForm()
        {
            // Hides without closing or disposing, so the entered tolerance and brush state remain
            // if the form is shown again.
            this.Hide();
        }

        /// <summary>
        /// Replaces the designer's tab indices with a fixed order: tolerance, add, remove, OK,
        /// cancel. Leaving the text box sends focus to the add brush button.
        /// </summary>
        private void SetTabOrder()
        {
            this.toleranceTextBox.TabIndex = 0;
            this.addBrushButton.TabIndex = 1;
            this.removeBrushButton.TabIndex = 2;
            this.okButton.TabIndex = 3;
            this.cancelButton.TabIndex = 4;
            this.toleranceTextBox.ControlToFocusOnLeave = this.addBrushButton;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Ixtador.Forms.NumericTextBox[] array = new Ixtador.Forms.NumericTextBox[]
            {
                this.toleranceTextBox
            };
            // Runs the same validation as the text-change handler against the limits set in
            // InitializeTolerance.
            bool flag = Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(array);
            if (flag)
            {
                this.simplifyTolerance = this.toleranceTextBox.TextBoxValue;
                // The designer gives okButton DialogResult.OK, so on success the form closes with
                // OK after this handler returns. ValuesEntered is raised before that happens.
                this.DialogResult = DialogResult.OK;
                if (this.valuesEntered != null)
                {
                    valuesEntered(this, new EventArgs());
                }
            }
            else
            {
                // Overrides the button's own DialogResult so an invalid entry keeps the dialog
                // open instead of closing it.
                this.DialogResult = DialogResult.None;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Also changes okButton's own DialogResult, which stays Cancel for the rest of this
            // instance's life. The OK handler still sets the form's result explicitly on each
            // click.
            this.okButton.DialogResult = DialogResult.Cancel;
            this.DialogResult = DialogResult.Cancel;
            if (this.terminated != null)
            {
                terminated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Runs on every text change and validates the box each time. For example, typing "1.50"
        /// after "1.5" keeps TextBoxValue at 1.5, so no preview is raised. Invalid text leaves
        /// simplifyTolerance at its last valid value.
        /// </summary>
        private void ToleranceTextBox_TextChanged(object sender, EventArgs e)
        {
            Ixtador.Forms.NumericTextBox[] array = new Ixtador.Forms.NumericTextBox[]
            {
                this.toleranceTextBox
            };
            bool flag = Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(array);
            if (flag)
            {
                bool flag2 = this.simplifyTolerance != this.toleranceTextBox.TextBoxValue;
                if (flag2)
                {
                    this.simplifyTolerance = this.toleranceTextBox.TextBoxValue;
                    if (this.previewRequested != null)
                    {
                        previewRequested(this, new EventArgs());
                    }
                }
            }
        }

        private void AddBrushButton_Click(object sender, EventArgs e)
        {
            // Clicking an already checked add button does nothing and raises no event.
            bool @checked = this.addBrushButton.Checked;
            if (!@checked)
            {
                // Unchecks the other button first so the two brush buttons are never both checked
                // after this handler runs.
                this.removeBrushButton.Checked = false;
                this.addBrushButton.Checked = true;
                if (this.segmentAddBrushSelected != null)
                {
                    segmentAddBrushSelected(this, new EventArgs());
                }
            }
        }

        private void RemoveBrushButton_Click(object sender, EventArgs e)
        {
            // Mirror of the add handler: a click on an already checked remove button is ignored.
            bool @checked = this.removeBrushButton.Checked;
            if (!@checked)
            {
                this.removeBrushButton.Checked = true;
                this.addBrushButton.Checked = false;
                if (this.segmentRemoveBrushSelected != null)
                {
                    segmentRemoveBrushSelected(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Derives all limits from the environment's maximum M: the default is M/10, the minimum is
        /// M/1000, and the maximum is M/0.01, which is M*100. Each value is rounded by formatting
        /// it with "N2" in the invariant culture and parsing it back. With M = 500 this gives
        /// default 50.00, minimum 0.50, and maximum 50,000.00. The invariant parse accepts the
        /// thousands separator that "N2" inserts. Whenever M &lt; 5, the minimum rounds to 0.00.
        /// </summary>
        private void InitializeTolerance(Ixtador.Forms.Cad.IActionReceiver receiver)
        {
            // The default value is assigned before the minimum and maximum are narrowed. At that
            // point the designer's full float range still applies.
            this.toleranceTextBox.TextBoxValue = float.Parse((receiver.Environment.OnscreenValueBoxesMaxValue / 10.0f).ToString("N2", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
            // Keeps the stored tolerance equal to the displayed value. Later edits to the same
            // value then raise no preview.
            this.simplifyTolerance = toleranceTextBox.TextBoxValue;
            this.toleranceTextBox.MinimumAllowed = float.Parse((receiver.Environment.OnscreenValueBoxesMaxValue / 1000f).ToString("N2", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
            this.toleranceTextBox.MaximumAllowed = float.Parse((receiver.Environment.OnscreenValueBoxesMaxValue / 0.01f).ToString("N2", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
            // The display format is replaced last and follows the application's decimal-places
            // preference rather than the designer's "N2".
            this.toleranceTextBox.TextFormat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(ScanMasterDesigner.Framework.ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
        }

        /// <summary>
        /// Standard form disposal: designer components are released only on an explicit dispose,
        /// not from the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. The text box starts with the full float range and format "N2", and
        /// InitializeTolerance narrows both. AcceptButton and CancelButton route Enter and Escape
        /// to the OK and Cancel handlers. ControlBox is off, so the title bar has no close box.
        /// </summary>
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimplifyPolylinesDialog));
            this.toleranceLabel = new DevComponents.DotNetBar.LabelX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.removeBrushButton = new DevComponents.DotNetBar.ButtonX();
            this.addBrushButton = new DevComponents.DotNetBar.ButtonX();
            this.toleranceTextBox = new Ixtador.Forms.NumericTextBox();
            this.toleranceGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.mainPanel = new DevComponents.DotNetBar.PanelEx();
            this.toleranceGroupPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            base.SuspendLayout();
            // 
            // toleranceLabel
            // 
            resources.ApplyResources(this.toleranceLabel, "cux");
            toleranceLabel.Name = "cux";
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cuz");
            this.cancelButton.Name = "cuz";
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.BackColor = System.Drawing.Color.Transparent;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "cva");
            this.okButton.Name = "cva";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // removeBrushButton
            // 
            this.removeBrushButton.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.removeBrushButton.Checked = false;
            this.removeBrushButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            resources.ApplyResources(this.removeBrushButton, "cvc");
            this.removeBrushButton.Name = "cvc";
            this.removeBrushButton.Click += new EventHandler(this.RemoveBrushButton_Click);
            // 
            // addBrushButton
            // 
            this.addBrushButton.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.addBrushButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            resources.ApplyResources(this.addBrushButton, "cvb");
            this.addBrushButton.Name = "cvb";
            this.addBrushButton.Click += new EventHandler(this.AddBrushButton_Click);
            // 
            // toleranceTextBox
            // 
            this.toleranceTextBox.AllowEmptyText = false;
            this.toleranceTextBox.AllowEqualToMaximumLimit = true;
            this.toleranceTextBox.AllowEqualToMinimumLimit = true;
            this.toleranceTextBox.AllowIntegersOnly = false;
            this.toleranceTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.toleranceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.toleranceTextBox.ErrorMessageShowingDelay = 1000;
            resources.ApplyResources(this.toleranceTextBox, "cuy");
            this.toleranceTextBox.MaximumAllowed = 3.402823E+38F;
            this.toleranceTextBox.MinimumAllowed = -3.402823E+38F;
            this.toleranceTextBox.Name = "cuy";
            this.toleranceTextBox.NegativeNotAllowed = false;
            this.toleranceTextBox.ShowErrorMessageAtTextChange = false;
            this.toleranceTextBox.ShowScientificNotations = false;
            this.toleranceTextBox.ShowWatermarkText = false;
            this.toleranceTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.toleranceTextBox.TextBoxValue = 0f;
            this.toleranceTextBox.TextFormat = "N2";
            this.toleranceTextBox.Tooltip = "";
            this.toleranceTextBox.UseDefaultTabOrder = true;
            this.toleranceTextBox.WatermarkText = "";
            this.toleranceTextBox.ZeroNotAllowed = false;
            this.toleranceTextBox.TextChanged += new EventHandler(this.ToleranceTextBox_TextChanged);
            // 
            // toleranceGroupPanel
            // 
            this.toleranceGroupPanel.BackColor = System.Drawing.Color.Transparent;
            toleranceGroupPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.toleranceGroupPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.toleranceGroupPanel.Controls.Add(this.removeBrushButton);
            this.toleranceGroupPanel.Controls.Add(this.addBrushButton);
            this.toleranceGroupPanel.Controls.Add(this.toleranceLabel);
            this.toleranceGroupPanel.Controls.Add(this.toleranceTextBox);
            resources.ApplyResources(this.toleranceGroupPanel, "cuw");
            toleranceGroupPanel.Name = "cuw";
            this.toleranceGroupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.toleranceGroupPanel.Style.BackColorGradientAngle = 90;
            this.toleranceGroupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.toleranceGroupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.toleranceGroupPanel.Style.BorderBottomWidth = 1;
            this.toleranceGroupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.toleranceGroupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.toleranceGroupPanel.Style.BorderLeftWidth = 1;
            this.toleranceGroupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.toleranceGroupPanel.Style.BorderRightWidth = 1;
            this.toleranceGroupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.toleranceGroupPanel.Style.BorderTopWidth = 1;
            this.toleranceGroupPanel.Style.CornerDiameter = 4;
            this.toleranceGroupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.toleranceGroupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.toleranceGroupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.toleranceGroupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            // 
            // mainPanel
            // 
            mainPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.mainPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.mainPanel.Controls.Add(this.toleranceGroupPanel);
            this.mainPanel.Controls.Add(this.okButton);
            this.mainPanel.Controls.Add(this.cancelButton);
            resources.ApplyResources(this.mainPanel, "cvd");
            mainPanel.Name = "cvd";
            this.mainPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.mainPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.mainPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.mainPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.mainPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.mainPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.mainPanel.Style.GradientAngle = 90;
            // 
            // FormSimplifyPolylines
            // 
            base.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.cancelButton;
            base.ControlBox = false;
            base.Controls.Add(this.mainPanel);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormSimplifyPolylines";
            base.ShowInTaskbar = false;
            this.toleranceGroupPanel.ResumeLayout(false);
            this.toleranceGroupPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}

/*
 * Dialog for entering spiral parameters. SetSpiral takes a spiral and an action receiver, sets the
 * limits of the numeric boxes, converts the spiral's lengths from inches into document units for a
 * new spiral, and fills the boxes and check boxes from it. On OK, the four numeric boxes are
 * validated together. If they pass, all seven values are copied back into the held spiral, which
 * the caller reads through Spiral. SetSpiral must follow the constructor before the dialog is
 * used, because the limit code reads the receiver and the owner's project settings. Each member
 * passes any exception to QPK and rethrows it with its stack trace kept.
 */
namespace A
{
    internal class LFK : DevComponents.DotNetBar.Office2007Form, Ixtador.Forms.Cad.ICanvasDialog
    {
        /// <summary>
        /// Held spiral. It is null until SetSpiral runs, and it is the target that OkButton_Click
        /// writes the edited values into.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorSpiral spiral;
        /// <summary>
        /// Supplies the document units and the environment's on-screen maximum. SetSpiral assigns
        /// it before anything else because SetLimits dereferences it.
        /// </summary>
        private Ixtador.Forms.Cad.IActionReceiver actionReceiver;
        /// <summary>
        /// Project context whose ProjectSettings.XFactor feeds the minimum pitch in SetPitchLimits.
        /// </summary>
        private IScanProjectContext owner;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.CheckBoxX clockwiseCheckBox;
        private DevComponents.DotNetBar.Controls.CheckBoxX returnToStartCheckBox;
        private Ixtador.Forms.NumericTextBox outerRotationsTextBox;
        private DevComponents.DotNetBar.LabelX label4;
        private DevComponents.DotNetBar.LabelX label3;
        private Ixtador.Forms.NumericTextBox innerRotationsTextBox;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel;
        private Ixtador.Forms.NumericTextBox innerRadiusTextBox;
        private Ixtador.Forms.NumericTextBox pitchTextBox;
        private DevComponents.DotNetBar.LabelX label2;
        private DevComponents.DotNetBar.Controls.CheckBoxX outwardsCheckBox;
        private DevComponents.DotNetBar.LabelX label1;
        private DevComponents.DotNetBar.ButtonX okButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.PanelEx mainPanel;

        public LFK(IScanProjectContext owner)
        {
            InitializeComponent();
            this.owner = owner;
        }

        /// <summary>
        /// Returns the held spiral as it is: null before SetSpiral, and carrying the edited values
        /// after a validated OK.
        /// </summary>
        public Ixtador.Framework.Shapes.IxtadorSpiral Spiral
        {
            get
            {
                try
                {
                    return spiral;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Ixtador.Forms.Cad.CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    return (Ixtador.Forms.Cad.CanvasDialogType)ROK.A(122914);
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void SetSpiral(Ixtador.Framework.Shapes.IxtadorSpiral value, Ixtador.Forms.Cad.IActionReceiver receiver, bool isEditing)
        {
            try
            {
                // Stored before SetLimits because the limit setters read actionReceiver.Document
                // and Environment; swapping these two lines would throw on a fresh dialog.
                actionReceiver = receiver;
                SetLimits();

                spiral = value;
                // A new spiral arrives with its lengths in inches, so inner radius, outer radius
                // and pitch are converted to document units; rotations and flags have no unit.
                // When editing, the spiral is taken as already being in document units, so
                // converting it again would scale it twice. Outer radius is converted even though
                // no box shows it.
                if (!isEditing)
                {
                    value.InnerRadius = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, actionReceiver.Document.Units, value.InnerRadius);
                    value.OuterRadius = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, actionReceiver.Document.Units, value.OuterRadius);
                    value.Pitch = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, actionReceiver.Document.Units, value.Pitch);
                }

                // The boxes are filled after SetLimits, so their values are set against the
                // runtime limits rather than the ones from InitializeComponent.
                pitchTextBox.TextBoxValue = value.Pitch;
                innerRadiusTextBox.TextBoxValue = value.InnerRadius;
                innerRotationsTextBox.TextBoxValue = value.InnerRotations;
                outerRotationsTextBox.TextBoxValue = value.OuterRotations;
                clockwiseCheckBox.Checked = value.Clockwise;
                outwardsCheckBox.Checked = value.Outwards;
                returnToStartCheckBox.Checked = value.ReturnToStart;

                SetTabOrder(isEditing);
            }
            catch (System.Exception exception)
            {
                QPK.E(exception, this, value, receiver, isEditing);
                throw;
            }
        }

        private void SetTabOrder(bool isEditing)
        {
            try
            {
                // The tab indexes and the ControlToFocusOnLeave chain both run pitch, inner
                // radius, outer rotations, inner rotations, then the clockwise box.
                pitchTextBox.TabIndex = ROK.A(122918);
                innerRadiusTextBox.TabIndex = ROK.A(122922);
                outerRotationsTextBox.TabIndex = ROK.A(122926);
                innerRotationsTextBox.TabIndex = ROK.A(122930);
                clockwiseCheckBox.TabIndex = ROK.A(122934);
                outwardsCheckBox.TabIndex = ROK.A(122938);
                returnToStartCheckBox.TabIndex = ROK.A(122942);
                okButton.TabIndex = ROK.A(122946);
                cancelButton.TabIndex = ROK.A(122950);

                if (isEditing)
                {
                    pitchTextBox.ControlToFocusOnLeave = innerRadiusTextBox;
                    innerRadiusTextBox.ControlToFocusOnLeave = outerRotationsTextBox;
                    outerRotationsTextBox.ControlToFocusOnLeave = innerRotationsTextBox;
                    innerRotationsTextBox.ControlToFocusOnLeave = clockwiseCheckBox;
                }
                else
                {
                    pitchTextBox.ControlToFocusOnLeave = innerRadiusTextBox;
                    innerRadiusTextBox.ControlToFocusOnLeave = outerRotationsTextBox;
                    outerRotationsTextBox.ControlToFocusOnLeave = innerRotationsTextBox;
                    innerRotationsTextBox.ControlToFocusOnLeave = clockwiseCheckBox;
                }
            }
            catch (System.Exception exception)
            {
                QPK.D(exception, this, isEditing);
                throw;
            }
        }

        private void SetPitchLimits()
        {
            // Declared outside the try so the catch can pass it on. It is still 0 if the failure
            // happens before the assignment.
            float minimumPitch = default(float);
            try
            {
                // Minimum pitch is computed in inches and is inversely proportional to XFactor:
                // doubling XFactor halves it. It is then converted to document units to match what
                // the box shows.
                minimumPitch = (ROK.esw(122954) / owner.ScanProject.ProjectSettings.XFactor) / ROK.esw(122958) * ROK.esw(122962);

                pitchTextBox.MinimumAllowed = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, actionReceiver.Document.Units, minimumPitch);
                pitchTextBox.MaximumAllowed = actionReceiver.Environment.OnscreenValueBoxesMaxValue / ROK.esw(122966);
            }
            catch (System.Exception exception)
            {
                QPK.D(exception, this, minimumPitch);
                throw;
            }
        }

        private void SetLimits()
        {
            try
            {
                // These runtime limits replace the ones set in InitializeComponent. Inner radius
                // may reach the environment's on-screen maximum, while the rotation bounds are
                // fixed.
                innerRadiusTextBox.MinimumAllowed = ROK.esw(122970);
                innerRadiusTextBox.MaximumAllowed = actionReceiver.Environment.OnscreenValueBoxesMaxValue;
                innerRotationsTextBox.MinimumAllowed = ROK.esw(122974);
                innerRotationsTextBox.MaximumAllowed = ROK.esw(122978);
                outerRotationsTextBox.MinimumAllowed = ROK.esw(122982);
                outerRotationsTextBox.MaximumAllowed = ROK.esw(122986);

                SetPitchLimits();
            }
            catch (System.Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // All four numeric boxes are checked in one call. On failure only the dialog
                // result is set and the spiral is left untouched, so a rejected entry changes
                // nothing.
                if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(new Ixtador.Forms.NumericTextBox[] { pitchTextBox, innerRadiusTextBox, innerRotationsTextBox, outerRotationsTextBox }))
                {
                    DialogResult = (System.Windows.Forms.DialogResult)ROK.A(123010);
                    return;
                }

                // Values are read back in the units they were shown in, so the spiral ends up in
                // document units whether or not SetSpiral converted it.
                this.spiral.Pitch = this.pitchTextBox.TextBoxValue;
                this.spiral.InnerRadius = innerRadiusTextBox.TextBoxValue;
                this.spiral.InnerRotations = innerRotationsTextBox.TextBoxValue;
                this.spiral.OuterRotations = outerRotationsTextBox.TextBoxValue;
                this.spiral.Clockwise = clockwiseCheckBox.Checked;
                this.spiral.Outwards = outwardsCheckBox.Checked;
                this.spiral.ReturnToStart = returnToStartCheckBox.Checked;
                DialogResult = (System.Windows.Forms.DialogResult)ROK.A(123014);
            }
            catch (System.Exception exception)
            {
                QPK.B(exception, this, sender, e);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // components is disposed only on an explicit Dispose, not from a finalizer,
                // following the standard dispose pattern.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (System.Exception exception)
            {
                QPK.D(exception, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Builds and styles every control under suspended layout. It places the inputs and labels
        /// in groupPanel, puts that panel and the two buttons in mainPanel, and wires
        /// OkButton_Click. The limits and values set here are overwritten later by SetLimits and
        /// SetSpiral. AcceptButton and CancelButton bind Enter and Escape to the OK and cancel
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                System.ComponentModel.ComponentResourceManager componentResourceManager
                    = new System.ComponentModel.ComponentResourceManager(typeof(LFK));

                okButton = new DevComponents.DotNetBar.ButtonX();
                cancelButton = new DevComponents.DotNetBar.ButtonX();
                label1 = new DevComponents.DotNetBar.LabelX();
                clockwiseCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                outwardsCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                label2 = new DevComponents.DotNetBar.LabelX();
                pitchTextBox = new Ixtador.Forms.NumericTextBox();
                outerRotationsTextBox = new Ixtador.Forms.NumericTextBox();
                innerRadiusTextBox = new Ixtador.Forms.NumericTextBox();
                groupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                returnToStartCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                innerRotationsTextBox = new Ixtador.Forms.NumericTextBox();
                label3 = new DevComponents.DotNetBar.LabelX();
                label4 = new DevComponents.DotNetBar.LabelX();
                mainPanel = new DevComponents.DotNetBar.PanelEx();

                groupPanel.SuspendLayout();
                mainPanel.SuspendLayout();
                SuspendLayout();

                okButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(123018);
                okButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(123022);
                okButton.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(123026);
                componentResourceManager.ApplyResources(okButton, QOK.A(83097));
                okButton.Name = QOK.A(83097);
                okButton.Click += OkButton_Click;

                cancelButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(123030);
                cancelButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(123034);
                cancelButton.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(123038);
                componentResourceManager.ApplyResources(cancelButton, QOK.A(83113));
                cancelButton.Name = QOK.A(83113);

                label1.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(label1, QOK.A(83015));
                label1.Name = QOK.A(83015);

                clockwiseCheckBox.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(clockwiseCheckBox, QOK.A(235371));
                clockwiseCheckBox.Name = QOK.A(235371);

                outwardsCheckBox.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(outwardsCheckBox, QOK.A(235396));
                outwardsCheckBox.Name = QOK.A(235396);

                label2.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(label2, QOK.A(228187));
                label2.Name = QOK.A(228187);

                pitchTextBox.AllowEmptyText = ROK.A(123042) != 0;
                pitchTextBox.AllowEqualToMaximumLimit = ROK.A(123046) != 0;
                pitchTextBox.AllowEqualToMinimumLimit = ROK.A(123050) != 0;
                pitchTextBox.AllowIntegersOnly = ROK.A(123054) != 0;
                pitchTextBox.BackColor = System.Drawing.SystemColors.Window;
                pitchTextBox.ErrorMessageShowingDelay = ROK.A(123058);
                componentResourceManager.ApplyResources(pitchTextBox, QOK.A(235433));
                pitchTextBox.MaximumAllowed = ROK.esw(123062);
                pitchTextBox.MinimumAllowed = ROK.esw(123066);
                pitchTextBox.Name = QOK.A(235433);
                pitchTextBox.NegativeNotAllowed = ROK.A(123070) != 0;
                pitchTextBox.ShowErrorMessageAtTextChange = ROK.A(123074) != 0;
                pitchTextBox.ShowScientificNotations = ROK.A(123078) != 0;
                pitchTextBox.ShowWatermarkText = ROK.A(123082) != 0;
                pitchTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                pitchTextBox.TextBoxValue = ROK.esw(123086);
                pitchTextBox.TextFormat = QOK.A(83010);
                pitchTextBox.Tooltip = "";
                pitchTextBox.WatermarkText = "";
                pitchTextBox.ZeroNotAllowed = ROK.A(123090) != 0;

                outerRotationsTextBox.AllowEmptyText = ROK.A(123094) != 0;
                outerRotationsTextBox.AllowEqualToMaximumLimit = ROK.A(123098) != 0;
                outerRotationsTextBox.AllowEqualToMinimumLimit = ROK.A(123102) != 0;
                outerRotationsTextBox.AllowIntegersOnly = ROK.A(123106) != 0;
                outerRotationsTextBox.BackColor = System.Drawing.SystemColors.Window;
                outerRotationsTextBox.ErrorMessageShowingDelay = ROK.A(123110);
                componentResourceManager.ApplyResources(outerRotationsTextBox, QOK.A(235450));
                outerRotationsTextBox.MaximumAllowed = ROK.esw(123114);
                outerRotationsTextBox.MinimumAllowed = ROK.esw(123118);
                outerRotationsTextBox.Name = QOK.A(235450);
                outerRotationsTextBox.NegativeNotAllowed = ROK.A(123122) != 0;
                outerRotationsTextBox.ShowErrorMessageAtTextChange = ROK.A(123126) != 0;
                outerRotationsTextBox.ShowScientificNotations = ROK.A(123130) != 0;
                outerRotationsTextBox.ShowWatermarkText = ROK.A(123134) != 0;
                outerRotationsTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                outerRotationsTextBox.TextBoxValue = ROK.esw(123138);
                outerRotationsTextBox.TextFormat = QOK.A(83010);
                outerRotationsTextBox.Tooltip = "";
                outerRotationsTextBox.WatermarkText = "";
                outerRotationsTextBox.ZeroNotAllowed = ROK.A(123142) != 0;

                innerRadiusTextBox.AllowEmptyText = ROK.A(123146) != 0;
                innerRadiusTextBox.AllowEqualToMaximumLimit = ROK.A(123150) != 0;
                innerRadiusTextBox.AllowEqualToMinimumLimit = ROK.A(123154) != 0;
                innerRadiusTextBox.AllowIntegersOnly = ROK.A(123158) != 0;
                innerRadiusTextBox.BackColor = System.Drawing.SystemColors.Window;
                innerRadiusTextBox.ErrorMessageShowingDelay = ROK.A(123162);
                componentResourceManager.ApplyResources(innerRadiusTextBox, QOK.A(235485));
                innerRadiusTextBox.MaximumAllowed = ROK.esw(123166);
                innerRadiusTextBox.MinimumAllowed = ROK.esw(123170);
                innerRadiusTextBox.Name = QOK.A(235485);
                innerRadiusTextBox.NegativeNotAllowed = ROK.A(123174) != 0;
                innerRadiusTextBox.ShowErrorMessageAtTextChange = ROK.A(123178) != 0;
                innerRadiusTextBox.ShowScientificNotations = ROK.A(123182) != 0;
                innerRadiusTextBox.ShowWatermarkText = ROK.A(123186) != 0;
                innerRadiusTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                innerRadiusTextBox.TextBoxValue = ROK.esw(123190);
                innerRadiusTextBox.TextFormat = QOK.A(83010);
                innerRadiusTextBox.Tooltip = "";
                innerRadiusTextBox.WatermarkText = "";
                innerRadiusTextBox.ZeroNotAllowed = ROK.A(123194) != 0;

                groupPanel.CanvasColor = System.Drawing.SystemColors.Control;
                groupPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(123198);
                groupPanel.Controls.Add(returnToStartCheckBox);
                groupPanel.Controls.Add(innerRotationsTextBox);
                groupPanel.Controls.Add(label3);
                groupPanel.Controls.Add(label4);
                groupPanel.Controls.Add(innerRadiusTextBox);
                groupPanel.Controls.Add(outerRotationsTextBox);
                groupPanel.Controls.Add(pitchTextBox);
                groupPanel.Controls.Add(outwardsCheckBox);
                groupPanel.Controls.Add(clockwiseCheckBox);
                groupPanel.Controls.Add(label2);
                groupPanel.Controls.Add(label1);
                componentResourceManager.ApplyResources(groupPanel, QOK.A(82741));
                groupPanel.Name = QOK.A(82741);
                groupPanel.Style.BackColor2SchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123202);
                groupPanel.Style.BackColorGradientAngle = ROK.A(123206);
                groupPanel.Style.BackColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123210);
                groupPanel.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(123214);
                groupPanel.Style.BorderBottomWidth = ROK.A(123218);
                groupPanel.Style.BorderColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123222);
                groupPanel.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(123226);
                groupPanel.Style.BorderLeftWidth = ROK.A(123230);
                groupPanel.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(123234);
                groupPanel.Style.BorderRightWidth = ROK.A(123238);
                groupPanel.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(123242);
                groupPanel.Style.BorderTopWidth = ROK.A(123246);
                groupPanel.Style.CornerDiameter = ROK.A(123250);
                groupPanel.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(123254);
                groupPanel.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(123258);
                groupPanel.Style.TextColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123262);
                groupPanel.Style.TextLineAlignment
                    = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(123266);

                returnToStartCheckBox.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(returnToStartCheckBox, QOK.A(235514));
                returnToStartCheckBox.Name = QOK.A(235514);

                innerRotationsTextBox.AllowEmptyText = ROK.A(123270) != 0;
                innerRotationsTextBox.AllowEqualToMaximumLimit = ROK.A(123274) != 0;
                innerRotationsTextBox.AllowEqualToMinimumLimit = ROK.A(123278) != 0;
                innerRotationsTextBox.AllowIntegersOnly = ROK.A(123282) != 0;
                innerRotationsTextBox.BackColor = System.Drawing.SystemColors.Window;
                innerRotationsTextBox.ErrorMessageShowingDelay = ROK.A(123286);
                componentResourceManager.ApplyResources(innerRotationsTextBox, QOK.A(235547));
                innerRotationsTextBox.MaximumAllowed = ROK.esw(123290);
                innerRotationsTextBox.MinimumAllowed = ROK.esw(123294);
                innerRotationsTextBox.Name = QOK.A(235547);
                innerRotationsTextBox.NegativeNotAllowed = ROK.A(123298) != 0;
                innerRotationsTextBox.ShowErrorMessageAtTextChange = ROK.A(123302) != 0;
                innerRotationsTextBox.ShowScientificNotations = ROK.A(123306) != 0;
                innerRotationsTextBox.ShowWatermarkText = ROK.A(123310) != 0;
                innerRotationsTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                innerRotationsTextBox.TextBoxValue = ROK.esw(123314);
                innerRotationsTextBox.TextFormat = QOK.A(83010);
                innerRotationsTextBox.Tooltip = "";
                innerRotationsTextBox.WatermarkText = "";
                innerRotationsTextBox.ZeroNotAllowed = ROK.A(123318) != 0;

                label3.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(label3, QOK.A(228217));
                label3.Name = QOK.A(228217);

                label4.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(label4, QOK.A(228337));
                label4.Name = QOK.A(228337);

                mainPanel.CanvasColor = System.Drawing.SystemColors.Control;
                mainPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(123322);
                mainPanel.Controls.Add(groupPanel);
                mainPanel.Controls.Add(okButton);
                mainPanel.Controls.Add(cancelButton);
                componentResourceManager.ApplyResources(mainPanel, QOK.A(83145));
                mainPanel.Name = QOK.A(83145);
                mainPanel.Style.Alignment
                    = (System.Drawing.StringAlignment)ROK.A(123326);
                mainPanel.Style.BackColor1.ColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123330);
                mainPanel.Style.BackColor2.ColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123334);
                mainPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(123338);
                mainPanel.Style.BorderColor.ColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123342);
                mainPanel.Style.ForeColor.ColorSchemePart
                    = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(123346);
                mainPanel.Style.GradientAngle = ROK.A(123350);

                AcceptButton = okButton;
                componentResourceManager.ApplyResources(this, QOK.A(133482));
                AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ROK.A(123354);
                CancelButton = cancelButton;
                ControlBox = ROK.A(123358) != 0;
                Controls.Add(mainPanel);
                FormBorderStyle = (System.Windows.Forms.FormBorderStyle)ROK.A(123362);
                MaximizeBox = ROK.A(123366) != 0;
                MinimizeBox = ROK.A(123370) != 0;
                Name = QOK.A(235582);
                ShowIcon = ROK.A(123374) != 0;
                ShowInTaskbar = ROK.A(123378) != 0;
                groupPanel.ResumeLayout(ROK.A(123382) != 0);
                groupPanel.PerformLayout();
                mainPanel.ResumeLayout(ROK.A(123386) != 0);
                ResumeLayout(ROK.A(123390) != 0);
            }
            catch (System.Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }
}

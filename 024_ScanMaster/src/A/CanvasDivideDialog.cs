/*
 * Hosts a modal dialog that asks how many subparts to divide into and whether to keep or break the
 * original shapes, and reports the user's choices through events. Control handlers copy the text
 * box value and the break check box into two cached fields, which the public properties return,
 * then raise ValueEntered, RadioButtonListChanged or DivideAccepted. Callers are expected to call
 * Initialize before ShowForm so the allowed range and check box states are in place. Each member
 * passes any exception to QPK together with the instance and its arguments, then rethrows it.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Forms;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
    class CanvasDivideDialog : Office2007Form, Ixtador.Forms.Cad.Dialog.IDivideDialog, Ixtador.Forms.Cad.ICanvasDialog
    {
        /// <summary>
        /// Cached subpart count returned by NumberOfSubparts; refreshed from the text box on OK, on
        /// valid text changes and on either check box change.
        /// </summary>
        private int numberOfSubparts;
        /// <summary>
        /// Cached state of the break check box; the keep check box's own state is never stored.
        /// </summary>
        private bool breakOriginalShapes;
        private IContainer components;
        private GroupPanel optionsGroupPanel;
        private NumericTextBox subpartsTextBox;
        private ButtonX okButton;
        private ButtonX cancelButton;
        private LabelX subpartsLabel;
        private CheckBoxX keepShapesCheckBox;
        private CheckBoxX breakShapesCheckBox;
        private PanelEx mainPanel;

        /// <summary>
        /// The cached fields are seeded from the control defaults so the properties hold usable
        /// values before any event fires.
        /// </summary>
        public CanvasDivideDialog()
        {
            InitializeComponent();
            numberOfSubparts = (int)subpartsTextBox.TextBoxValue;
            breakOriginalShapes = breakShapesCheckBox.Checked;
            // Leaving the text box moves focus to the keep check box.
            subpartsTextBox.ControlToFocusOnLeave = keepShapesCheckBox;
            // Replaces the text format set in InitializeComponent with one built from the
            // application's preferred decimal places.
            subpartsTextBox.TextFormat = StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
        }

        public event EventHandler ValueEntered;

        public event EventHandler RadioButtonListChanged;

        public event EventHandler DivideAccepted;

        public event EventHandler Terminated;

        public event EventHandler DialogClosed;

        /// <summary>
        /// The setter changes only the cached field, not the text box, so the next control event
        /// overwrites a value set here.
        /// </summary>
        public int NumberOfSubparts
        {
            get
            {
                try
                {
                    return numberOfSubparts;
                } catch (Exception fm) {
                    QPK.A(fm, (object)this); throw;
                }
            }
            set
            {
                try
                {
                    numberOfSubparts = value;
                } catch (Exception fm) {
                    QPK.D(fm, (object)this, (object)value); throw;
                }
            }
        }

        public bool BreakOriginalShapes
        {
            get
            {
                try
                {
                    return breakOriginalShapes;
                } catch (Exception fm) {
                    QPK.A(fm, (object)this); throw;
                }
            }
            set
            {
                try
                {
                    breakOriginalShapes = value;
                } catch (Exception fm) {
                    QPK.D(fm, (object)this, (object)value); throw;
                }
            }
        }

        public Ixtador.Forms.Cad.CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    return (Ixtador.Forms.Cad.CanvasDialogType)ROK.A(115622);
                } catch (Exception fm) {
                    QPK.A(fm, (object)this); throw;
                }
            }
        }

        /// <summary>
        /// Only when validation passes are the cached values refreshed and DivideAccepted raised;
        /// on failure the validator shows its error and the previous values stay.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds the array of text boxes passed to the validator, holding only
                // subpartsTextBox.
                NumericTextBox[] textBoxes = new NumericTextBox[ROK.A(115594)];
                textBoxes[ROK.A(115598)] = subpartsTextBox;
                if (NumericTextBox.ValidateTextBoxesAndShowError(textBoxes))
                {
                    numberOfSubparts = (int)subpartsTextBox.TextBoxValue;
                    breakOriginalShapes = breakShapesCheckBox.Checked;
                    // The null check skips raising the event when nobody has subscribed.
                    if (DivideAccepted != null)
                    {
                        DivideAccepted(this, new EventArgs());
                    }
                }
            } catch (Exception fm) {
                QPK.B(fm, (object)this, sender, (object)e); throw;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Terminated != null)
                {
                    Terminated(this, new EventArgs());
                }
            } catch (Exception fm) {
                QPK.B(fm, (object)this, sender, (object)e); throw;
            }
        }

        /// <summary>
        /// Gives live feedback: invalid text leaves the cached values unchanged and raises nothing,
        /// so listeners see only values that passed validation.
        /// </summary>
        private void SubpartsTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                NumericTextBox[] textBoxes = new NumericTextBox[ROK.A(115602)];
                textBoxes[ROK.A(115606)] = subpartsTextBox;
                if (NumericTextBox.ValidateTextBoxesAndShowError(textBoxes))
                {
                    numberOfSubparts = (int)subpartsTextBox.TextBoxValue;
                    breakOriginalShapes = breakShapesCheckBox.Checked;
                    if (ValueEntered != null)
                    {
                        ValueEntered(this, new EventArgs());
                    }
                }
            } catch (Exception fm) {
                QPK.B(fm, (object)this, sender, (object)e); throw;
            }
        }

        /// <summary>
        /// Unlike the text handler, this casts the text box value without validating it first.
        /// </summary>
        private void KeepShapesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both check box handlers refresh both cached values the same way, so either
                // toggle leaves the fields matching the controls.
                numberOfSubparts = (int)subpartsTextBox.TextBoxValue;
                breakOriginalShapes = breakShapesCheckBox.Checked;
                if (RadioButtonListChanged != null)
                {
                    RadioButtonListChanged(this, new EventArgs());
                }
            } catch (Exception fm) {
                QPK.B(fm, (object)this, sender, (object)e); throw;
            }
        }

        private void BreakShapesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                numberOfSubparts = (int)subpartsTextBox.TextBoxValue;
                breakOriginalShapes = breakShapesCheckBox.Checked;
                if (RadioButtonListChanged != null)
                {
                    RadioButtonListChanged(this, new EventArgs());
                }
            } catch (Exception fm) {
                QPK.B(fm, (object)this, sender, (object)e); throw;
            }
        }

        /// <summary>
        /// Overwrites the minimum and maximum given in InitializeComponent; takes effect only once
        /// Initialize runs.
        /// </summary>
        private void SetLimits()
        {
            try
            {
                subpartsTextBox.MinimumAllowed = ROK.esw(115610);
                subpartsTextBox.MaximumAllowed = ROK.esw(115614);
            } catch (Exception fm) {
                QPK.A(fm, (object)this); throw;
            }
        }

        /// <summary>
        /// Applies the range limits and, when shapes cannot be divided, disables the break option
        /// and forces the keep check box to a fixed state, which raises its CheckedChanged handler
        /// if the state changes.
        /// </summary>
        public void Initialize(bool canDivideShapes, Ixtador.Forms.Cad.IActionReceiver actReceiver)
        {
            try
            {
                SetLimits();
                breakShapesCheckBox.Enabled = canDivideShapes;
                if (!canDivideShapes)
                {
                    keepShapesCheckBox.Checked = ROK.A(115618) != 0;
                }
            } catch (Exception fm) {
                QPK.B(fm, (object)this, (object)canDivideShapes, (object)actReceiver); throw;
            }
        }

        public void ShowForm()
        {
        }

        /// <summary>
        /// Shows modally, owned by the given control when one is supplied, and blocks until the
        /// dialog closes.
        /// </summary>
        public void ShowForm(Control owner)
        {
            try
            {
                if (owner != null)
                {
                    ShowDialog(owner);
                    return;
                }
                ShowDialog();
            } catch (Exception fm) {
                QPK.D(fm, (object)this, (object)owner); throw;
            }
        }

        /// <summary>
        /// Focuses the owner before closing so the owning window regains focus; owner is declared
        /// before the try so the catch can report it.
        /// </summary>
        public void CloseDialog()
        {
            Form owner = null;
            try
            {
                owner = Owner;
                if (owner != null)
                {
                    owner.Focus();
                }
                Close();
            } catch (Exception fm) {
                QPK.D(fm, (object)this, (object)owner); throw;
            }
        }

        public void HideForm()
        {
            try
            {
                Hide();
            } catch (Exception fm) {
                QPK.A(fm, (object)this); throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            } catch (Exception fm) {
                QPK.D(fm, (object)this, (object)disposing); throw;
            }
        }

        /// <summary>
        /// Builds and lays out the controls, wires the handlers and sets initial values that the
        /// constructor then reads into the cached fields.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(CanvasDivideDialog));
                okButton = new ButtonX();
                cancelButton = new ButtonX();
                subpartsLabel = new LabelX();
                keepShapesCheckBox = new CheckBoxX();
                breakShapesCheckBox = new CheckBoxX();
                subpartsTextBox = new NumericTextBox();
                optionsGroupPanel = new GroupPanel();
                mainPanel = new PanelEx();
                optionsGroupPanel.SuspendLayout();
                mainPanel.SuspendLayout();
                SuspendLayout();

                okButton.AccessibleRole = (AccessibleRole)ROK.A(115626);
                okButton.BackColor = Color.Transparent;
                okButton.ColorTable = (eButtonColor)ROK.A(115630);
                okButton.DialogResult = (DialogResult)ROK.A(115634);
                resources.ApplyResources(okButton, QOK.A(220455));
                okButton.Name = QOK.A(220455);
                okButton.Click += new EventHandler(OkButton_Click);

                cancelButton.AccessibleRole = (AccessibleRole)ROK.A(115638);
                cancelButton.BackColor = Color.Transparent;
                cancelButton.ColorTable = (eButtonColor)ROK.A(115642);
                cancelButton.DialogResult = (DialogResult)ROK.A(115646);
                resources.ApplyResources(cancelButton, QOK.A(83113));
                cancelButton.Name = QOK.A(83113);
                cancelButton.Click += new EventHandler(CancelButton_Click);

                resources.ApplyResources(subpartsLabel, QOK.A(232101));
                subpartsLabel.BackColor = Color.Transparent;
                subpartsLabel.Name = QOK.A(232101);

                resources.ApplyResources(keepShapesCheckBox, QOK.A(232140));
                keepShapesCheckBox.BackColor = Color.Transparent;
                keepShapesCheckBox.CheckBoxStyle = (eCheckBoxStyle)ROK.A(115650);
                keepShapesCheckBox.Checked = ROK.A(115654) != 0;
                keepShapesCheckBox.CheckState = (CheckState)ROK.A(115658);
                keepShapesCheckBox.CheckValue = QOK.A(82824);
                keepShapesCheckBox.Name = QOK.A(232140);
                keepShapesCheckBox.CheckedChanged += new EventHandler(KeepShapesCheckBox_CheckedChanged);

                resources.ApplyResources(breakShapesCheckBox, QOK.A(232171));
                breakShapesCheckBox.BackColor = Color.Transparent;
                breakShapesCheckBox.CheckBoxStyle = (eCheckBoxStyle)ROK.A(115662);
                breakShapesCheckBox.Name = QOK.A(232171);
                breakShapesCheckBox.TabStop = ROK.A(115666) != 0;
                breakShapesCheckBox.CheckedChanged += new EventHandler(BreakShapesCheckBox_CheckedChanged);

                subpartsTextBox.AllowEmptyText = ROK.A(115670) != 0;
                subpartsTextBox.AllowEqualToMaximumLimit = ROK.A(115674) != 0;
                subpartsTextBox.AllowEqualToMinimumLimit = ROK.A(115678) != 0;
                subpartsTextBox.AllowIntegersOnly = ROK.A(115682) != 0;
                subpartsTextBox.BackColor = SystemColors.Window;
                subpartsTextBox.BorderStyle = (BorderStyle)ROK.A(115686);
                subpartsTextBox.ErrorMessageShowingDelay = ROK.A(115690);
                resources.ApplyResources(subpartsTextBox, QOK.A(232200));
                subpartsTextBox.MaximumAllowed = ROK.esw(115694);
                subpartsTextBox.MinimumAllowed = ROK.esw(115698);
                subpartsTextBox.Name = QOK.A(232200);
                subpartsTextBox.NegativeNotAllowed = ROK.A(115702) != 0;
                subpartsTextBox.ShowErrorMessageAtTextChange = ROK.A(115706) != 0;
                subpartsTextBox.ShowScientificNotations = ROK.A(115710) != 0;
                subpartsTextBox.ShowWatermarkText = ROK.A(115714) != 0;
                subpartsTextBox.TextBoxBackgroundColor = SystemColors.Window;
                subpartsTextBox.TextBoxValue = ROK.esw(115718);
                subpartsTextBox.TextFormat = QOK.A(83010);
                subpartsTextBox.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;
                subpartsTextBox.UseDefaultTabOrder = ROK.A(115722) != 0;
                subpartsTextBox.WatermarkText = UIStrings.SolidOperations_SelectionMode_Neutral;
                subpartsTextBox.ZeroNotAllowed = ROK.A(115726) != 0;
                subpartsTextBox.TextChanged += new EventHandler(SubpartsTextBox_TextChanged);

                optionsGroupPanel.BackColor = Color.Transparent;
                optionsGroupPanel.CanvasColor = SystemColors.Control;
                optionsGroupPanel.ColorSchemeStyle = (eDotNetBarStyle)ROK.A(115730);
                optionsGroupPanel.Controls.Add(keepShapesCheckBox);
                optionsGroupPanel.Controls.Add(breakShapesCheckBox);
                resources.ApplyResources(optionsGroupPanel, QOK.A(82741));
                optionsGroupPanel.Name = QOK.A(82741);
                optionsGroupPanel.Style.BackColor2SchemePart = (eColorSchemePart)ROK.A(115734);
                optionsGroupPanel.Style.BackColorGradientAngle = ROK.A(115738);
                optionsGroupPanel.Style.BackColorSchemePart = (eColorSchemePart)ROK.A(115742);
                optionsGroupPanel.Style.BorderBottom = (eStyleBorderType)ROK.A(115746);
                optionsGroupPanel.Style.BorderBottomWidth = ROK.A(115750);
                optionsGroupPanel.Style.BorderColorSchemePart = (eColorSchemePart)ROK.A(115754);
                optionsGroupPanel.Style.BorderLeft = (eStyleBorderType)ROK.A(115758);
                optionsGroupPanel.Style.BorderLeftWidth = ROK.A(115762);
                optionsGroupPanel.Style.BorderRight = (eStyleBorderType)ROK.A(115766);
                optionsGroupPanel.Style.BorderRightWidth = ROK.A(115770);
                optionsGroupPanel.Style.BorderTop = (eStyleBorderType)ROK.A(115774);
                optionsGroupPanel.Style.BorderTopWidth = ROK.A(115778);
                optionsGroupPanel.Style.CornerDiameter = ROK.A(115782);
                optionsGroupPanel.Style.CornerType = (eCornerType)ROK.A(115786);
                optionsGroupPanel.Style.TextAlignment = (eStyleTextAlignment)ROK.A(115790);
                optionsGroupPanel.Style.TextColorSchemePart = (eColorSchemePart)ROK.A(115794);
                optionsGroupPanel.Style.TextLineAlignment = (eStyleTextAlignment)ROK.A(115798);

                mainPanel.CanvasColor = SystemColors.Control;
                mainPanel.ColorSchemeStyle = (eDotNetBarStyle)ROK.A(115802);
                mainPanel.Controls.Add(subpartsLabel);
                mainPanel.Controls.Add(optionsGroupPanel);
                mainPanel.Controls.Add(subpartsTextBox);
                mainPanel.Controls.Add(okButton);
                mainPanel.Controls.Add(cancelButton);
                resources.ApplyResources(mainPanel, QOK.A(83145));
                mainPanel.Name = QOK.A(83145);
                mainPanel.Style.Alignment = (StringAlignment)ROK.A(115806);
                mainPanel.Style.BackColor1.ColorSchemePart = (eColorSchemePart)ROK.A(115810);
                mainPanel.Style.BackColor2.ColorSchemePart = (eColorSchemePart)ROK.A(115814);
                mainPanel.Style.Border = (eBorderType)ROK.A(115818);
                mainPanel.Style.BorderColor.ColorSchemePart = (eColorSchemePart)ROK.A(115822);
                mainPanel.Style.ForeColor.ColorSchemePart = (eColorSchemePart)ROK.A(115826);
                mainPanel.Style.GradientAngle = ROK.A(115830);

                AcceptButton = okButton;
                resources.ApplyResources(this, QOK.A(133482));
                AutoScaleMode = (AutoScaleMode)ROK.A(115834);
                CancelButton = cancelButton;
                ControlBox = ROK.A(115838) != 0;
                Controls.Add(mainPanel);
                FormBorderStyle = (FormBorderStyle)ROK.A(115842);
                MaximizeBox = ROK.A(115846) != 0;
                MinimizeBox = ROK.A(115850) != 0;
                Name = QOK.A(232231);
                ShowIcon = ROK.A(115854) != 0;
                ShowInTaskbar = ROK.A(115858) != 0;
                optionsGroupPanel.ResumeLayout(ROK.A(115862) != 0);
                optionsGroupPanel.PerformLayout();
                mainPanel.ResumeLayout(ROK.A(115866) != 0);
                mainPanel.PerformLayout();
                ResumeLayout(ROK.A(115870) != 0);
            } catch (Exception fm) {
                QPK.A(fm, (object)this); throw;
            }
        }
    }
}

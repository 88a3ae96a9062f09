/*
 * Lets the user pick a tolerance for joining shapes and one of three closing options, and asks
 * listeners for a preview whenever either changes. Initialize must run first: it derives the
 * tolerance limits from the document's bounding-box diagonal through the given receiver, stores
 * that receiver for ShowForm, syncs the option field from the radio buttons and requests an
 * initial preview. The fields jointolerance and m_closingOption mirror the controls and are what
 * the JoiningTolerance and ClosingOption properties return. Handlers refresh these fields before
 * raising PreviewRequested, ValuesEntered or Terminated.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace Ixtador.Forms.Cad.Dialog
{
    using Ixtador.Framework.Algorithms;
    using System.Drawing;

    public class JoiningToleranceDialog : Form, IJoiningToleranceDialog, ICanvasDialog
    {
        #region Private members
        /// <summary>
        /// Three significant digits, used by RoundToFormat to trim the computed limits.
        /// </summary>
        private const string ToleranceFormat = "G3";
        private float jointolerance;
        private ClosingOption m_closingOption;
        private IActionReceiver mActionReceiver;
        private System.ComponentModel.IContainer components;
        #endregion

        public JoiningToleranceDialog() 
        { 
            InitializeComponent();
        }

        #region Event handler methods

        /// <summary>
        /// Only a validated value that differs from the stored one raises PreviewRequested, so
        /// repeated text events carrying the same number cause no extra previews.
        /// </summary>
        private void OnJoiningToleranceChanged(object sender, EventArgs args)
        {
            if (NumericTextBox.ValidateTextBoxes(m_nudJoinTolerance) == true)
            {
                if (this.jointolerance != m_nudJoinTolerance.Value)
                {
                    this.jointolerance = m_nudJoinTolerance.Value;
                    if (PreviewRequested != null)
                    {
                        PreviewRequested(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The OK button's own DialogResult would close the modal form. Resetting it to None on
        /// invalid input keeps the dialog open so the user can correct the value.
        /// </summary>
        private void OnOkBtnClick(object sender, EventArgs args)
        {
            if (NumericTextBox.ValidateTextBoxes(m_nudJoinTolerance) == true)
            {
                this.jointolerance = m_nudJoinTolerance.Value;

                // All values are OK, so the dialog result should be OK
                this.DialogResult = DialogResult.OK;

                if (this.ValuesEntered != null)
                {
                    this.ValuesEntered(this, new EventArgs());
                }
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        private void OnCancelBtnClick(object sender, EventArgs args)
        {
            m_btnOk.DialogResult = DialogResult.Cancel;

            this.DialogResult = DialogResult.Cancel;
            if (this.Terminated != null)
            {
                this.Terminated(this, new EventArgs());
            }            
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Bounds scale with the drawing. For a diagonal of 1234.5678, Minimum is 1.2345678e-5,
        /// rounded to 1.23e-05, and Maximum is 1.2345678, rounded to 1.23. The stored tolerance is
        /// then refreshed from the control.
        /// </summary>
        private void SetIncrementAndSmallIncrement(IActionReceiver actReceiver)
        {
            m_nudJoinTolerance.Minimum = RoundToFormat(actReceiver.Document.DocumentBoundingBox.Diagonal / 1e+08f);
            m_nudJoinTolerance.Maximum = RoundToFormat(actReceiver.Document.DocumentBoundingBox.Diagonal / 1000f);
            this.jointolerance = m_nudJoinTolerance.Value;
        }

        /// <summary>
        /// Formats to three significant digits and parses back with the invariant culture, so the
        /// decimal separator round-trips under any user locale; for example, 0.0123456 becomes
        /// "0.0123" and then 0.0123.
        /// </summary>
        private static float RoundToFormat(float value)
        {
            return float.Parse(value.ToString(ToleranceFormat, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        #endregion

        #region Event handler method declarations

        public event EventHandler ValuesEntered;
        public event EventHandler Terminated;
        public event EventHandler PreviewRequested;
        public event EventHandler WindowClosed;
        #endregion


        #region IJoiningToleranceDialog Members

        public float JoiningTolerance
        {
            get
            {
                return jointolerance;
            }
            // Because the field is assigned first, OnJoiningToleranceChanged finds no difference
            // if the control reports this change, and it raises no PreviewRequested.
            set
            {
                jointolerance = value;
                m_nudJoinTolerance.Value = value;
            }
        }

        public void ShowForm() 
        { 
            mActionReceiver.ShowDialog(this);
        }

        public void CloseForm() 
        {
            this.Close(); 
        }

        public void HideForm() 
        { 
            this.Hide();
        }

        /// <summary>
        /// The limits are computed from the argument because mActionReceiver is assigned only
        /// afterwards. If no radio button is checked, m_closingOption keeps its previous value.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            SetIncrementAndSmallIncrement(actReceiver);
            mActionReceiver = actReceiver;

            if (m_radioButtonNumericalRobust.Checked == true)
            {
                m_closingOption = ClosingOption.NUMERIC_ROBUST;
            }
            else if (m_radioButtonGeometricRobust.Checked == true)
            {
                m_closingOption = ClosingOption.GEOMETRIC_ROBUST;
            }
            else if (m_radioButtonNumericalQuick.Checked == true)
            {
                m_closingOption = ClosingOption.NUMERIC_QUICK;
            }

            if ( NumericTextBox.ValidateTextBoxes(m_nudJoinTolerance) == true )
            {
                this.jointolerance =  m_nudJoinTolerance.Value;
                if ( PreviewRequested != null )
                {
                    PreviewRequested(this, new EventArgs());
                }
            }
        }

        public ClosingOption ClosingOption
        {
            get { return m_closingOption; }
            // Checking a radio button runs OnRadioButtonListChanged, which re-reads the option and
            // can raise PreviewRequested. Any value other than the three leaves the buttons as
            // they are while the field still takes it.
            set
            {
                m_closingOption = value;
                if (value == ClosingOption.NUMERIC_ROBUST)
                {
                    m_radioButtonNumericalRobust.Checked = true;
                }
                else if (value == ClosingOption.GEOMETRIC_ROBUST)
                {
                    m_radioButtonGeometricRobust.Checked = true;
                }
                else if (value == ClosingOption.NUMERIC_QUICK)
                {
                    m_radioButtonNumericalQuick.Checked = true;
                }
            }
        }

        #endregion


        #region ICanvasDialog Members

        /// <summary>
        /// Identifies this dialog's kind to code that handles dialogs through ICanvasDialog.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get
            {
                return CanvasDialogType.JoiningTolerance;
            }
        }

        #endregion

        /// <summary>
        /// A switch raises CheckedChanged on both the old and the new button, so this can run twice
        /// per switch and request two previews.
        /// </summary>
        private void OnRadioButtonListChanged(object sender, EventArgs e)
        {
            if (m_radioButtonNumericalRobust.Checked == true)
            {
                m_closingOption = ClosingOption.NUMERIC_ROBUST;
            }
            else if (m_radioButtonGeometricRobust.Checked == true)
            {
                m_closingOption = ClosingOption.GEOMETRIC_ROBUST;
            }
            else if (m_radioButtonNumericalQuick.Checked == true)
            {
                m_closingOption = ClosingOption.NUMERIC_QUICK;
            }

            if (NumericTextBox.ValidateTextBoxes(m_nudJoinTolerance) == true)
            {
                this.jointolerance = m_nudJoinTolerance.Value;
                if (PreviewRequested != null)
                {
                    PreviewRequested(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Releases the component container when disposing explicitly, then lets Form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JoiningToleranceDialog));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_lblJoinTolerance = new System.Windows.Forms.Label();
            this.m_radioButtonNumericalRobust = new System.Windows.Forms.RadioButton();
            this.m_radioButtonNumericalQuick = new System.Windows.Forms.RadioButton();
            this.m_radioButtonGeometricRobust = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_nudJoinTolerance = new Ixtador.Forms.NumericTextBox();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "cancel");
            this.m_btnCancel.Name = "cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.OnCancelBtnClick);
            // 
            // m_btnOk
            // 
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new System.EventHandler(this.OnOkBtnClick);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_lblJoinTolerance
            // 
            resources.ApplyResources(this.m_lblJoinTolerance, "m_lblJoinTolerance");
            this.m_lblJoinTolerance.Name = "m_lblJoinTolerance";
            // 
            // m_radioButtonNumericalRobust
            // 
            resources.ApplyResources(this.m_radioButtonNumericalRobust, "m_radioButtonNumericalRobust");
            this.m_radioButtonNumericalRobust.Checked = true;
            this.m_radioButtonNumericalRobust.Name = "m_radioButtonNumericalRobust";
            this.m_radioButtonNumericalRobust.TabStop = true;
            this.m_radioButtonNumericalRobust.UseVisualStyleBackColor = true;
            this.m_radioButtonNumericalRobust.CheckedChanged += new System.EventHandler(this.OnRadioButtonListChanged);
            // 
            // m_radioButtonNumericalQuick
            // 
            resources.ApplyResources(this.m_radioButtonNumericalQuick, "m_radioButtonNumericalQuick");
            this.m_radioButtonNumericalQuick.Name = "m_radioButtonNumericalQuick";
            this.m_radioButtonNumericalQuick.TabStop = true;
            this.m_radioButtonNumericalQuick.UseVisualStyleBackColor = true;
            this.m_radioButtonNumericalQuick.CheckedChanged += new System.EventHandler(this.OnRadioButtonListChanged);
            // 
            // m_radioButtonGeometricRobust
            // 
            resources.ApplyResources(this.m_radioButtonGeometricRobust, "m_radioButtonGeometricRobust");
            this.m_radioButtonGeometricRobust.Name = "m_radioButtonGeometricRobust";
            this.m_radioButtonGeometricRobust.TabStop = true;
            this.m_radioButtonGeometricRobust.UseVisualStyleBackColor = true;
            this.m_radioButtonGeometricRobust.CheckedChanged += new System.EventHandler(this.OnRadioButtonListChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_radioButtonNumericalRobust);
            this.groupBox2.Controls.Add(this.m_radioButtonGeometricRobust);
            this.groupBox2.Controls.Add(this.m_radioButtonNumericalQuick);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_nudJoinTolerance
            // 
            this.m_nudJoinTolerance.BackColor = System.Drawing.SystemColors.Window;
            this.m_nudJoinTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.m_nudJoinTolerance, "m_nudJoinTolerance");
            this.m_nudJoinTolerance.Maximum = 10000F;
            this.m_nudJoinTolerance.Minimum = 0F;
            this.m_nudJoinTolerance.Name = "m_nudJoinTolerance";
            this.m_nudJoinTolerance.ValidBackColor = System.Drawing.SystemColors.Window;
            this.m_nudJoinTolerance.TextFormat = "NJTC";
            this.m_nudJoinTolerance.TextChanged += new System.EventHandler(this.OnJoiningToleranceChanged);
            // 
            // JoiningToleranceDialog
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.m_nudJoinTolerance);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.m_lblJoinTolerance);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JoiningToleranceDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.GroupBox groupBox1;
        private NumericTextBox m_nudJoinTolerance;
        private System.Windows.Forms.Label m_lblJoinTolerance;
        private System.Windows.Forms.RadioButton m_radioButtonGeometricRobust;
        private System.Windows.Forms.RadioButton m_radioButtonNumericalQuick;
        private System.Windows.Forms.RadioButton m_radioButtonNumericalRobust;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}

/*
 * Collects how many parts to divide shapes into and whether the original shapes are broken or
 * kept. It reports the user's choices to listeners through events rather than return values.
 * Initialize stores the action receiver and sets the count limits and radio state, and it must run
 * before ShowForm, which hands the form to that receiver to show. Each control handler copies the
 * current count and radio state into the backing fields before raising its event, so subscribers
 * read fresh values through NumberOfSubparts and BreakOriginalShapes.
 */
using System;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Ixtador.Forms.Cad.Dialog
{
    using System.Drawing;

    public class DivideDialog : Form, IDivideDialog, ICanvasDialog
    {
        /// <summary>
        /// The fields are seeded from the designer defaults after InitializeComponent. Before any
        /// event, the count is the text box's initial value and breakOriginalShapes is false, since
        /// Keep starts checked.
        /// </summary>
        public DivideDialog()
        {
            InitializeComponent();
            numberOfSubparts = (int)m_nudNumberOfSubparts.Value;
            breakOriginalShapes = m_rbBreakOriginalShapes.Checked;
        }

        /// <summary>
        /// Setting this changes only the field and does not update the text box; the next control
        /// event overwrites the field with the box's value.
        /// </summary>
        public int NumberOfSubparts
        {
            get
            {
                return numberOfSubparts;
            }
            set
            {
                numberOfSubparts = value;
            }
        }

        public bool BreakOriginalShapes
        {
            get
            {
                return breakOriginalShapes;
            }
            set
            {
                breakOriginalShapes = value;
            }
        }

        /// <summary>
        /// The count is copied and DivideAccepted is raised only when the text box validates;
        /// otherwise no event fires from this handler.
        /// </summary>
        private void OnOkBtnClick(object sender, EventArgs args)
        {
            if (NumericTextBox.ValidateTextBoxes(m_nudNumberOfSubparts))
            {
                this.numberOfSubparts = (int)m_nudNumberOfSubparts.Value;
                breakOriginalShapes = m_rbBreakOriginalShapes.Checked;
                if (DivideAccepted != null)
                {
                    this.DivideAccepted(this, new EventArgs());
                }
            }
        }
        private void OnCancelBtnClick(object sender, EventArgs args)
        {
            if (Terminated != null)
            {
                Terminated(this, new EventArgs());
            }
        }

        // Event raised when the number of parts to divide changes
        private void OnNumberOfSubpartsChanged(object sender, EventArgs args)
        {
            if (NumericTextBox.ValidateTextBoxes(m_nudNumberOfSubparts))
            {
                this.numberOfSubparts = (int)m_nudNumberOfSubparts.Value;
                breakOriginalShapes = m_rbBreakOriginalShapes.Checked;
                if (ValueEntered != null)
                {
                    this.ValueEntered(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// CheckedChanged fires on both radio buttons when the selection moves, so one switch runs
        /// this twice and raises RadioButtonListChanged twice. The count is copied here without
        /// validation.
        /// </summary>
        private void OnRadioButtonListChanged(object sender, EventArgs args)
        {
            this.numberOfSubparts = (int)m_nudNumberOfSubparts.Value;
            breakOriginalShapes = m_rbBreakOriginalShapes.Checked;
            if (RadioButtonListChanged != null)
            {
                this.RadioButtonListChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Repeats the designer's limits, so the count stays between 2 and 500.
        /// </summary>
        private void SetIncrementAndSmallIncrement()
        {
            m_nudNumberOfSubparts.Minimum = 2F;
            m_nudNumberOfSubparts.Maximum = 500F;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DivideDialog));
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_lblNumberOfParts = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_rbKeepOriginalShapes = new System.Windows.Forms.RadioButton();
            this.m_rbBreakOriginalShapes = new System.Windows.Forms.RadioButton();
            this.m_nudNumberOfSubparts = new Ixtador.Forms.NumericTextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ok
            // 
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_btnOk, "ok");
            this.m_btnOk.Name = "ok";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.OnOkBtnClick);
            // 
            // cancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "cancel");
            this.m_btnCancel.Name = "cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.OnCancelBtnClick);
            // 
            // m_lblNumberOfParts
            // 
            resources.ApplyResources(this.m_lblNumberOfParts, "m_lblNumberOfParts");
            this.m_lblNumberOfParts.Name = "m_lblNumberOfParts";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_rbKeepOriginalShapes);
            this.groupBox1.Controls.Add(this.m_rbBreakOriginalShapes);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_rbKeepOriginalShapes
            // 
            resources.ApplyResources(this.m_rbKeepOriginalShapes, "m_rbKeepOriginalShapes");
            this.m_rbKeepOriginalShapes.Checked = true;
            this.m_rbKeepOriginalShapes.Name = "m_rbKeepOriginalShapes";
            this.m_rbKeepOriginalShapes.TabStop = true;
            this.m_rbKeepOriginalShapes.UseVisualStyleBackColor = true;
            this.m_rbKeepOriginalShapes.CheckedChanged += new System.EventHandler(this.OnRadioButtonListChanged);
            // 
            // m_rbBreakOriginalShapes
            // 
            resources.ApplyResources(this.m_rbBreakOriginalShapes, "m_rbBreakOriginalShapes");
            this.m_rbBreakOriginalShapes.Name = "m_rbBreakOriginalShapes";
            this.m_rbBreakOriginalShapes.UseVisualStyleBackColor = true;
            this.m_rbBreakOriginalShapes.CheckedChanged += new System.EventHandler(this.OnRadioButtonListChanged);
            // 
            // m_nudNumberOfSubparts
            // 
            this.m_nudNumberOfSubparts.BackColor = System.Drawing.SystemColors.Window;
            this.m_nudNumberOfSubparts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.m_nudNumberOfSubparts, "m_nudNumberOfSubparts");
            this.m_nudNumberOfSubparts.Maximum = 500F;
            this.m_nudNumberOfSubparts.Minimum = 2F;
            this.m_nudNumberOfSubparts.Name = "m_nudNumberOfSubparts";
            this.m_nudNumberOfSubparts.ValidBackColor = System.Drawing.SystemColors.Window;
            this.m_nudNumberOfSubparts.TextFormat = "NDMC";
            this.m_nudNumberOfSubparts.TextChanged += new System.EventHandler(this.OnNumberOfSubpartsChanged);
            // 
            // DivideDialog
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_lblNumberOfParts);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_nudNumberOfSubparts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DivideDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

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

        #region Private members
        /// <summary>
        /// Last count read from the text box; starts at the box's designer value.
        /// </summary>
        private int numberOfSubparts;

        // Indicates if the shapes must be broken: need this for Ok Callback
        private bool breakOriginalShapes;

        private IActionReceiver mActionReceiver;

        private System.ComponentModel.IContainer components;

        #endregion

        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private NumericTextBox m_nudNumberOfSubparts;
        private System.Windows.Forms.Label m_lblNumberOfParts;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton m_rbKeepOriginalShapes;
        private System.Windows.Forms.RadioButton m_rbBreakOriginalShapes;

        #region Event handler method declarations

        /// <summary>
        /// ValueEntered follows a validated count edit, RadioButtonListChanged a radio switch,
        /// DivideAccepted a validated OK and Terminated a Cancel.
        /// </summary>
        public event EventHandler ValueEntered;
        public event EventHandler RadioButtonListChanged;
        public event EventHandler DivideAccepted;
        public event EventHandler Terminated;

        public event EventHandler DialogClosed
        {
            add
            {
            }
            remove
            {
            }
        }

        #endregion


        #region IDivideDialog implementation

        /// <summary>
        /// Setting only Break to false would leave neither button checked, so Keep is checked
        /// explicitly. These assignments can raise RadioButtonListChanged to subscribers attached
        /// before this call.
        /// </summary>
        public void Initialize(bool canDivideShapes, IActionReceiver actReceiver)
        {
            mActionReceiver = actReceiver;
            SetIncrementAndSmallIncrement();
            m_rbBreakOriginalShapes.Checked = canDivideShapes;
            if (!canDivideShapes)
            {
                m_rbKeepOriginalShapes.Checked = true;
            }
        }

        /// <summary>
        /// Needs Initialize first, because the receiver is null until then.
        /// </summary>
        public void ShowForm()
        {
            mActionReceiver.ShowDialog(this);
        }

        public void CloseDialog()
        {
            this.Close();
        }

        public void HideForm()
        {
            this.Hide();
        }

        #endregion

        #region ICanvasDialog implementation

        public CanvasDialogType DialogType
        {
            get
            {
                return CanvasDialogType.Divide;
            }
        }

        #endregion
    }
}

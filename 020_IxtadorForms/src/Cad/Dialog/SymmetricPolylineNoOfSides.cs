/*
 * Asks the user for the number of sides of a symmetric polyline and hands the value back through
 * NumberOfSides. A caller runs Initialize to apply the 3 to 100 limits and fill in the text box,
 * then ShowFormModal, which reports every outcome other than OK as Cancel. While the user types,
 * OnNoOfSideTextChanged enables OK only for a whole number from 1 to 100. A click on OK is undone
 * when the box fails its own validation, so the form stays open.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Ixtador.Forms.Cad.Dialog;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// This dialog is used to create symmetric multi-segmented polylines.
    /// It allows the user to specify the number of sides for the polyline.
    /// </summary>
    public class SymmetricPolylineNoOfSides : Form, ISymmetricPolylineNoOfSides, ICanvasDialog
    {
        #region Constructor
    
        /// <summary>
        /// Constructor.
        /// </summary>
        public SymmetricPolylineNoOfSides()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the OK button click; keeps the dialog open when the
        /// number of sides is not valid.
        /// </summary>
        void OnAcceptButtonClick(System.Object sender, System.EventArgs e)
        {
            if (!NumericTextBox.ValidateTextBoxes(NumericTextBox1))
            {
                // The OK button carries DialogResult.OK, so the form already has that result when
                // this handler runs; resetting it to None keeps the modal dialog open for
                // correction.
                DialogResult = DialogResult.None;
            }            
        }      
        
        /// <summary>
        /// Handles the Cancel button click.
        /// </summary>
        void OnCancelButtonClick(System.Object sender, System.EventArgs e)
        {

        }
        
        void OnNoOfSideTextChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (NumericTextBox1.Text == null)
                    _buttonOK.Enabled = false;
                else
                {
                    if (NumericTextBox1.Text.Length != 0)
                    {
                        // The number must be other than 0 and at most 100, so "7" enables OK while
                        // "0" and "150" disable it; text that is not a number throws
                        // FormatException, handled below.
                        _buttonOK.Enabled = ((Convert.ToInt32(NumericTextBox1.Text.ToString(CultureInfo.InvariantCulture)) != 0 &&
                                             Convert.ToInt32(NumericTextBox1.Text.ToString(CultureInfo.InvariantCulture)) <= 100));
                    }
                    else
                    {
                        // An empty box, such as after every digit is deleted, leaves OK disabled.
                        _buttonOK.Enabled = false;
                    }
                }
            }
            catch (System.FormatException)
            {
                System.Windows.Forms.DialogResult res;
                res = MessageBox.Show(firstMessage,
                                      secondMessage,
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Asterisk,
                                      MessageBoxDefaultButton.Button1,
                                      MessageBoxOptions.RightAlign);
                // Writing "6" raises TextChanged again, and since that text parses, the handler
                // re-enables OK instead of repeating the message.
                NumericTextBox1.Text = defaultString;
            }
        }  
        
        /// <summary>
        /// Called to set defaults for the form.
        /// </summary>
        private void SetControlDefaults()
        {
            // Reapplies the same 3 to 100 range the designer sets, each time Initialize runs.
            NumericTextBox1.Minimum = 3f;
            NumericTextBox1.Maximum = 100f;
        }
        
        private void OnDialog_MouseDown(object sender, MouseEventArgs e)
        {
        }
        #endregion
        
        #region Public Properties
        
        /// <summary>
        /// Returns number of sides for the symmetric semented polyline
        /// </summary>
        public int NumberOfSides
        {
            get
            {
                if (NumericTextBox1.Text != null)
                {
                    if (NumericTextBox1.Text.Length != 0)
                    {
                        // Gives the parsed value only when it lies from 1 to 499, and -1
                        // otherwise: "12" gives 12, while "abc", "" and "600" give -1.
                        int noOfSides =-1;
                        if (int.TryParse(NumericTextBox1.Text, out noOfSides))
                        {
                            if (noOfSides > 0 && noOfSides<500)
                                return noOfSides;
                        }
                        return -1;
                    }
                }
                return -1;
            }
        }
        #endregion
        
        #region Public Methods
        
        /// <summary>
        /// Show model dialog
        /// </summary>
        /// <returns></returns>
        public DialogResult ShowFormModal()
        {
            // ShowDialog blocks until the form closes; any result besides OK reaches the caller as
            // Cancel.
            DialogResult theres = this.ShowDialog(this.Owner);  
            if (theres == DialogResult.OK)
                return theres;
            return DialogResult.Cancel;
        }
        
        /// <summary>
        /// Close dialog
        /// </summary>
        public void CloseForm()
        {
            this.Close();
        }
        
        /// <summary>
        /// Initialize dialog controls
        /// </summary>
        /// <param name="actReceiver"></param>
        /// <param name="numberOfSides"></param>
        public void Initialize(IActionReceiver actReceiver, int numberOfSides)
        {
            SetControlDefaults();
            // When the text actually changes, TextChanged runs and sets the OK button to match the
            // passed count; passing 0 leaves OK disabled.
            NumericTextBox1.Text = numberOfSides.ToString(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// returns type of this dialog
        /// </summary>
        public CanvasDialogType DialogType
        {
            get{ return CanvasDialogType.SymmetricPolylineNoOfSides; }
        } 
        #endregion
    
    
        #region Windows Form Designer Generated code
        
        /// <summary>
        /// OK is wired as AcceptButton and Cancel as CancelButton, so Enter and Escape follow the
        /// same paths as clicks; the box starts at "6" within a 3 to 100 range.
        /// </summary>
        private void InitializeComponent()
        {
            this._buttonOK = new System.Windows.Forms.Button();
            this.NumericTextBox1 = new NumericTextBox();
            this.setLabel = new System.Windows.Forms.Label();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._groupBox = new System.Windows.Forms.GroupBox();
            this._groupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // _buttonOK
            //
            this._buttonOK.AccessibleName = "OK";
            this._buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonOK.Location = new System.Drawing.Point(58, 51);
            this._buttonOK.Name = "buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(75, 23);
            this._buttonOK.TabIndex = 0;
            this._buttonOK.Text = "OK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this.OnAcceptButtonClick);
            //
            // NumericTextBox1
            //
            this.NumericTextBox1.AcceptsReturn = true;
            this.NumericTextBox1.BackColor = System.Drawing.SystemColors.Window;
            this.NumericTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.NumericTextBox1.ErrorMessageShowingDelay = 1000;
            this.NumericTextBox1.Location = new System.Drawing.Point(131, 15);
            this.NumericTextBox1.Maximum = 100F;
            this.NumericTextBox1.MaxLength = 8;
            this.NumericTextBox1.Minimum = 3F;
            this.NumericTextBox1.Name = "NumericTextBox1";
            this.NumericTextBox1.CausesValidation = true;
            this.NumericTextBox1.NegativeNotAllowed = true;
            this.NumericTextBox1.Size = new System.Drawing.Size(55, 20);
            this.NumericTextBox1.TabIndex = 0;
            this.NumericTextBox1.Text = "6";
            this.NumericTextBox1.ValidBackColor = System.Drawing.SystemColors.Window;
            this.NumericTextBox1.Value = 6F;
            this.NumericTextBox1.TextChanged += new System.EventHandler(this.OnNoOfSideTextChanged);
            //
            // setLabel
            //
            this.setLabel.AutoSize = true;
            this.setLabel.Location = new System.Drawing.Point(10, 18);
            this.setLabel.Name = "labelSuperscriptScaleFactorBox";
            this.setLabel.Size = new System.Drawing.Size(112, 13);
            this.setLabel.TabIndex = 2;
            this.setLabel.Text = "Number of Sides:";
            //
            // _buttonCancel
            //
            this._buttonCancel.AccessibleName = "Cancel";
            this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonCancel.Location = new System.Drawing.Point(138, 51);
            this._buttonCancel.Name = "buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(75, 23);
            this._buttonCancel.TabIndex = 3;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this.OnCancelButtonClick);
            //
            // _groupBox
            //
            this._groupBox.Controls.Add(this.setLabel);
            this._groupBox.Controls.Add(this.NumericTextBox1);
            this._groupBox.Location = new System.Drawing.Point(2, 0);
            this._groupBox.Name = "GroupBoxSuperscripts";
            this._groupBox.Size = new System.Drawing.Size(210, 45);
            this._groupBox.TabIndex = 4;
            this._groupBox.TabStop = false;
            //
            // SymmetricPolylineNoOfSides
            //
            this.AcceptButton = this._buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._buttonCancel;
            this.ClientSize = new System.Drawing.Size(214, 77);
            this.Controls.Add(this._groupBox);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymmetricPolylineNoOfSides";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Symmetric Polyline";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnDialog_MouseDown);
            this._groupBox.ResumeLayout(false);
            this._groupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        
        #region Store Resources

        private const string firstMessage = "Please enter a valid number of sides.";

        private const string secondMessage = "Number of Sides";

        /// <summary>
        /// Written back into the box after a non-numeric entry; it matches the designer's starting
        /// text.
        /// </summary>
        private const string defaultString = "6";

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Label for the number of sides
        /// </summary>
        private System.Windows.Forms.Label setLabel;

        /// <summary>
        /// User Chose OK
        /// </summary>
        private System.Windows.Forms.Button _buttonOK;

        /// <summary>
        /// User chose Cancel
        /// </summary>
        private System.Windows.Forms.Button _buttonCancel;
        
        /// <summary>
        /// The single input field, read by NumberOfSides, checked on OK and watched by
        /// OnNoOfSideTextChanged.
        /// </summary>
        NumericTextBox NumericTextBox1;
        
        /// <summary>
        /// _groupBox defines a group for the no. of sides control.
        /// </summary>
        private System.Windows.Forms.GroupBox _groupBox;
        
        #endregion
    }
}

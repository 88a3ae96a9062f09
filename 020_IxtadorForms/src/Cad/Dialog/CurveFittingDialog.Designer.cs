namespace Ixtador.Forms.Cad.Dialog
{
    partial class CurveFittingDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveFittingDialog));
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._errorValueLabel = new System.Windows.Forms.Label();
            this._trackBarLabel = new System.Windows.Forms.Label();
            this._errorValueTrackBar = new System.Windows.Forms.TrackBar();
            this._deleteInitialCheckBox = new System.Windows.Forms.CheckBox();
            this._groupBox = new System.Windows.Forms.GroupBox();
            this._resetButton = new System.Windows.Forms.Button();
            this._errorValueTextBox = new NumericTextBox();
            this._originalPointsLabel = new System.Windows.Forms.Label();
            this._approximatedPointsLabel = new System.Windows.Forms.Label();
            this._originalPointsNumber = new System.Windows.Forms.Label();
            this._approximatedPointsNumber = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._errorValueTrackBar)).BeginInit();
            this._groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okPressedHandler);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelPressedHandler);
            // 
            // _errorValueLabel
            // 
            resources.ApplyResources(this._errorValueLabel, "_errorValueLabel");
            this._errorValueLabel.Name = "_errorValueLabel";
            // 
            // _trackBarLabel
            // 
            resources.ApplyResources(this._trackBarLabel, "_trackBarLabel");
            this._trackBarLabel.Name = "_trackBarLabel";
            // 
            // _errorValueTrackBar
            // 
            resources.ApplyResources(this._errorValueTrackBar, "_errorValueTrackBar");
            this._errorValueTrackBar.Maximum = 100;
            this._errorValueTrackBar.Minimum = -100;
            this._errorValueTrackBar.Name = "_errorValueTrackBar";
            this._errorValueTrackBar.Scroll += new System.EventHandler(this.IndividualErrorChanged);
            // 
            // _deleteInitialCheckBox
            // 
            resources.ApplyResources(this._deleteInitialCheckBox, "_deleteInitialCheckBox");
            this._deleteInitialCheckBox.Name = "_deleteInitialCheckBox";
            this._deleteInitialCheckBox.UseVisualStyleBackColor = true;
            this._deleteInitialCheckBox.CheckedChanged += new System.EventHandler(this._deleteCheckedChanged);
            // 
            // _groupBox
            // 
            this._groupBox.Controls.Add(this._resetButton);
            this._groupBox.Controls.Add(this._errorValueLabel);
            this._groupBox.Controls.Add(this._errorValueTextBox);
            this._groupBox.Controls.Add(this._errorValueTrackBar);
            this._groupBox.Controls.Add(this._trackBarLabel);
            resources.ApplyResources(this._groupBox, "_groupBox");
            this._groupBox.Name = "_groupBox";
            this._groupBox.TabStop = false;
            // 
            // _resetButton
            // 
            resources.ApplyResources(this._resetButton, "_resetButton");
            this._resetButton.Name = "_resetButton";
            this._resetButton.UseVisualStyleBackColor = true;
            this._resetButton.Click += new System.EventHandler(this._resetButton_Click);
            // 
            // _errorValueTextBox
            // 
            this._errorValueTextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this._errorValueTextBox, "_errorValueTextBox");
            this._errorValueTextBox.Maximum = 3.402823E+38F;
            this._errorValueTextBox.Minimum = 0F;
            this._errorValueTextBox.Name = "_errorValueTextBox";
            this._errorValueTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._errorValueTextBox.Value = 0.01F;
            this._errorValueTextBox.ValueFormat = "G";
            this._errorValueTextBox.ShowErrorMessageAtTextChange = true;
            this._errorValueTextBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            // 
            // _originalPointsLabel
            // 
            resources.ApplyResources(this._originalPointsLabel, "_originalPointsLabel");
            this._originalPointsLabel.Name = "_originalPointsLabel";
            // 
            // _approximatedPointsLabel
            // 
            resources.ApplyResources(this._approximatedPointsLabel, "_approximatedPointsLabel");
            this._approximatedPointsLabel.Name = "_approximatedPointsLabel";
            // 
            // _originalPointsNumber
            // 
            resources.ApplyResources(this._originalPointsNumber, "_originalPointsNumber");
            this._originalPointsNumber.Name = "_originalPointsNumber";
            // 
            // _approximatedPointsNumber
            // 
            resources.ApplyResources(this._approximatedPointsNumber, "_approximatedPointsNumber");
            this._approximatedPointsNumber.Name = "_approximatedPointsNumber";
            // 
            // CurveFittingDialog
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this._approximatedPointsNumber);
            this.Controls.Add(this._originalPointsNumber);
            this.Controls.Add(this._approximatedPointsLabel);
            this.Controls.Add(this._originalPointsLabel);
            this.Controls.Add(this._groupBox);
            this.Controls.Add(this._deleteInitialCheckBox);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CurveFittingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this._errorValueTrackBar)).EndInit();
            this._groupBox.ResumeLayout(false);
            this._groupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private NumericTextBox _errorValueTextBox;
        private System.Windows.Forms.Label _errorValueLabel;
        private System.Windows.Forms.Label _trackBarLabel;
        private System.Windows.Forms.TrackBar _errorValueTrackBar;
        private System.Windows.Forms.CheckBox _deleteInitialCheckBox;
        private System.Windows.Forms.GroupBox _groupBox;
        private System.Windows.Forms.Button _resetButton;
        private System.Windows.Forms.Label _originalPointsLabel;
        private System.Windows.Forms.Label _approximatedPointsLabel;
        private System.Windows.Forms.Label _originalPointsNumber;
        private System.Windows.Forms.Label _approximatedPointsNumber;
    }
}

namespace Ixtador.Forms.Cad.Dialog
{
    partial class BezierPathSmoothnessDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BezierPathSmoothnessDialog));
            this._cancelButton = new System.Windows.Forms.Button();
            this._acceptButton = new System.Windows.Forms.Button();
            this._groupBox = new System.Windows.Forms.GroupBox();
            this._toleranceLabel = new System.Windows.Forms.Label();
            this._tolLength = new NumericTextBox();
            this._groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._termination);
            // 
            // _acceptButton
            // 
            this._acceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._acceptButton, "_acceptButton");
            this._acceptButton.Name = "_acceptButton";
            this._acceptButton.Click += new System.EventHandler(this.key_entered);
            // 
            // _groupBox
            // 
            this._groupBox.Controls.Add(this._toleranceLabel);
            this._groupBox.Controls.Add(this._tolLength);
            resources.ApplyResources(this._groupBox, "_groupBox");
            this._groupBox.Name = "_groupBox";
            this._groupBox.TabStop = false;
            // 
            // _toleranceLabel
            // 
            resources.ApplyResources(this._toleranceLabel, "_toleranceLabel");
            this._toleranceLabel.Name = "_toleranceLabel";
            // 
            // _tolLength
            // 
            this._tolLength.NegativeNotAllowed = true;
            this._tolLength.AllowDrop = true;
            this._tolLength.BackColor = System.Drawing.SystemColors.Window;
            this._tolLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._tolLength, "_tolLength");
            this._tolLength.Maximum = 1000F;
            this._tolLength.Minimum = 0F;
            this._tolLength.Name = "_tolLength";
            this._tolLength.ValidBackColor = System.Drawing.SystemColors.Window;
            this._tolLength.Value = 0.0001F;
            this._tolLength.ValueFormat = "FORMAT";
            this._tolLength.AllowEmptyText = false;
            this._tolLength.ShowErrorMessageAtTextChange = true;
            this._tolLength.TextChanged += new System.EventHandler(this._tolLengthValueChanged);
            // 
            // BezierPathSmoothnessDialog
            // 
            this.AcceptButton = this._acceptButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this._groupBox);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._acceptButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BezierPathSmoothnessDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this._groupBox.ResumeLayout(false);
            this._groupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private NumericTextBox _tolLength;
        private System.Windows.Forms.Label _toleranceLabel;
        private System.Windows.Forms.GroupBox _groupBox;
        private System.Windows.Forms.Button _acceptButton;
        private System.Windows.Forms.Button _cancelButton;
    }
}

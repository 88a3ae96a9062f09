namespace Ixtador.Forms.Cad.Dialog
{
    partial class SpiralEditingDialog
    {
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.Accept_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.Amplitude_End_Label = new System.Windows.Forms.Label();
            this.Arc_Label = new System.Windows.Forms.Label();
            this.Control_points_Lines_Check_Box = new System.Windows.Forms.CheckBox();
            this.Insert_Point_Constant_Check_Box = new System.Windows.Forms.CheckBox();
            this.Banking_Max_Label = new System.Windows.Forms.Label();
            this.Amplitude_Start_Label = new System.Windows.Forms.Label();
            this.Amplitude_End_Numeric_TextBox = new NumericTextBox();
            this.Arc_Numeric_TextBox = new NumericTextBox();
            this.Control_Steps_Between_Points_Numeric_TextBox = new NumericTextBox();
            this.Banking_Max_Numeric_TextBox = new NumericTextBox();
            this.Amplitude_Start_Numeric_TextBox = new NumericTextBox();
            this.Spiral_Group_Box = new System.Windows.Forms.GroupBox();
            this.Prewiew_Check_Box = new System.Windows.Forms.CheckBox();
            this.Control_Points_Lap_Numeric_TextBox = new NumericTextBox();
            this.Control_Points_Lap_Label = new System.Windows.Forms.Label();
            this.Control_Steps_Between_Points_Label = new System.Windows.Forms.Label();
            this.Apply_Button = new System.Windows.Forms.Button();
            this.Spiral_Group_Box.SuspendLayout();
            this.SuspendLayout();
            // 
            // Accept_Button
            // 
            this.Accept_Button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Accept_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Accept_Button.Location = new System.Drawing.Point(203, 183);
            this.Accept_Button.Name = "Accept_Button";
            this.Accept_Button.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Accept_Button.Size = new System.Drawing.Size(75, 23);
            this.Accept_Button.TabIndex = 0;
            this.Accept_Button.Text = "OK";
            this.Accept_Button.Click += new System.EventHandler(this.Accept_Button_Click);
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(286, 183);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(75, 23);
            this.Cancel_Button.TabIndex = 1;
            this.Cancel_Button.Text = "Cancel";
            // 
            // Amplitude_End_Label
            // 
            this.Amplitude_End_Label.BackColor = System.Drawing.Color.Transparent;
            this.Amplitude_End_Label.Location = new System.Drawing.Point(10, 8);
            this.Amplitude_End_Label.Name = "Amplitude_End_Label";
            this.Amplitude_End_Label.Size = new System.Drawing.Size(75, 23);
            this.Amplitude_End_Label.TabIndex = 4;
            this.Amplitude_End_Label.Text = "Final amplitude";
            // 
            // Arc_Label
            // 
            this.Arc_Label.BackColor = System.Drawing.Color.Transparent;
            this.Arc_Label.Location = new System.Drawing.Point(10, 79);
            this.Arc_Label.Name = "Arc_Label";
            this.Arc_Label.Size = new System.Drawing.Size(75, 23);
            this.Arc_Label.TabIndex = 4;
            this.Arc_Label.Text = "Arc";
            // 
            // Control_points_Lines_Check_Box
            // 
            this.Control_points_Lines_Check_Box.BackColor = System.Drawing.Color.Transparent;
            this.Control_points_Lines_Check_Box.Location = new System.Drawing.Point(188, 5);
            this.Control_points_Lines_Check_Box.Name = "Control_points_Lines_Check_Box";
            this.Control_points_Lines_Check_Box.Size = new System.Drawing.Size(100, 23);
            this.Control_points_Lines_Check_Box.TabIndex = 7;
            this.Control_points_Lines_Check_Box.Text = "Control lines";
            this.Control_points_Lines_Check_Box.CheckedChanged += new System.EventHandler(this.Control_points_Lines_Check_Box_CheckedChanged);
            // 
            // Insert_Point_Constant_Check_Box
            // 
            this.Insert_Point_Constant_Check_Box.BackColor = System.Drawing.Color.Transparent;
            this.Insert_Point_Constant_Check_Box.Location = new System.Drawing.Point(188, 27);
            this.Insert_Point_Constant_Check_Box.Name = "Insert_Point_Constant_Check_Box";
            this.Insert_Point_Constant_Check_Box.Size = new System.Drawing.Size(111, 23);
            this.Insert_Point_Constant_Check_Box.TabIndex = 8;
            this.Insert_Point_Constant_Check_Box.Text = "Constant insert point";
            this.Insert_Point_Constant_Check_Box.CheckedChanged += new System.EventHandler(this.Insert_Point_Constant_Check_Box_CheckedChanged);
            // 
            // Banking_Max_Label
            // 
            this.Banking_Max_Label.BackColor = System.Drawing.Color.Transparent;
            this.Banking_Max_Label.Location = new System.Drawing.Point(10, 31);
            this.Banking_Max_Label.Name = "Banking_Max_Label";
            this.Banking_Max_Label.Size = new System.Drawing.Size(75, 23);
            this.Banking_Max_Label.TabIndex = 4;
            this.Banking_Max_Label.Text = "Max banking";
            // 
            // Amplitude_Start_Label
            // 
            this.Amplitude_Start_Label.BackColor = System.Drawing.Color.Transparent;
            this.Amplitude_Start_Label.Location = new System.Drawing.Point(10, 58);
            this.Amplitude_Start_Label.Name = "Amplitude_Start_Label";
            this.Amplitude_Start_Label.Size = new System.Drawing.Size(75, 23);
            this.Amplitude_Start_Label.TabIndex = 4;
            this.Amplitude_Start_Label.Text = "Initial amplitude";
            // 
            // Amplitude_End_Numeric_TextBox
            // 
            this.Amplitude_End_Numeric_TextBox.AllowEmptyText = false;
            this.Amplitude_End_Numeric_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Amplitude_End_Numeric_TextBox.Location = new System.Drawing.Point(95, 10);
            this.Amplitude_End_Numeric_TextBox.Maximum = 10F;
            this.Amplitude_End_Numeric_TextBox.MaxLength = 8;
            this.Amplitude_End_Numeric_TextBox.Minimum = 1E-06F;
            this.Amplitude_End_Numeric_TextBox.Name = "Amplitude_End_Numeric_TextBox";
            this.Amplitude_End_Numeric_TextBox.AllowIntegersOnly = false;
            this.Amplitude_End_Numeric_TextBox.Size = new System.Drawing.Size(55, 20);
            this.Amplitude_End_Numeric_TextBox.TabIndex = 10;
            this.Amplitude_End_Numeric_TextBox.Text = "0.1";
            this.Amplitude_End_Numeric_TextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.Amplitude_End_Numeric_TextBox.Value = 0.1F;
            this.Amplitude_End_Numeric_TextBox.ValueFormat = "0.###";
            this.Amplitude_End_Numeric_TextBox.AllowEmptyText = false;
            this.Amplitude_End_Numeric_TextBox.TextChanged += new System.EventHandler(this.Amplitude_Final_Numeric_TextBox_TextChanged);
            // 
            // Arc_Numeric_TextBox
            // 
            this.Arc_Numeric_TextBox.AllowEmptyText = false;
            this.Arc_Numeric_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Arc_Numeric_TextBox.Location = new System.Drawing.Point(95, 82);
            this.Arc_Numeric_TextBox.Maximum = 180F;
            this.Arc_Numeric_TextBox.MaxLength = 8;
            this.Arc_Numeric_TextBox.Minimum = -180F;
            this.Arc_Numeric_TextBox.Name = "Arc_Numeric_TextBox";
            this.Arc_Numeric_TextBox.AllowIntegersOnly = true;
            this.Arc_Numeric_TextBox.Size = new System.Drawing.Size(55, 20);
            this.Arc_Numeric_TextBox.TabIndex = 11;
            this.Arc_Numeric_TextBox.Text = "0";
            this.Arc_Numeric_TextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.Arc_Numeric_TextBox.Value = 0F;
            this.Arc_Numeric_TextBox.ValueFormat = "0.###";
            this.Arc_Numeric_TextBox.AllowEmptyText = true;
            this.Arc_Numeric_TextBox.TextChanged += new System.EventHandler(this.Rotation_Numeric_TextBox_TextChanged);
            // 
            // Control_Steps_Between_Points_Numeric_TextBox
            // 
            this.Control_Steps_Between_Points_Numeric_TextBox.AllowEmptyText = false;
            this.Control_Steps_Between_Points_Numeric_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Control_Steps_Between_Points_Numeric_TextBox.Location = new System.Drawing.Point(95, 106);
            this.Control_Steps_Between_Points_Numeric_TextBox.Maximum = 999F;
            this.Control_Steps_Between_Points_Numeric_TextBox.MaxLength = 8;
            this.Control_Steps_Between_Points_Numeric_TextBox.Minimum = 0F;
            this.Control_Steps_Between_Points_Numeric_TextBox.Name = "Control_Steps_Between_Points_Numeric_TextBox";
            this.Control_Steps_Between_Points_Numeric_TextBox.AllowIntegersOnly = true;
            this.Control_Steps_Between_Points_Numeric_TextBox.Size = new System.Drawing.Size(55, 20);
            this.Control_Steps_Between_Points_Numeric_TextBox.TabIndex = 12;
            this.Control_Steps_Between_Points_Numeric_TextBox.Text = "5";
            this.Control_Steps_Between_Points_Numeric_TextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.Control_Steps_Between_Points_Numeric_TextBox.Value = 5F;
            this.Control_Steps_Between_Points_Numeric_TextBox.ValueFormat = "0";
            this.Control_Steps_Between_Points_Numeric_TextBox.AllowEmptyText = true;
            this.Control_Steps_Between_Points_Numeric_TextBox.TextChanged += new System.EventHandler(this.Number_Of_Steps_Between_Control_Points_Numeric_TextBox_TextChanged);
            // 
            // Banking_Max_Numeric_TextBox
            // 
            this.Banking_Max_Numeric_TextBox.AllowEmptyText = false;
            this.Banking_Max_Numeric_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Banking_Max_Numeric_TextBox.Location = new System.Drawing.Point(95, 34);
            this.Banking_Max_Numeric_TextBox.Maximum = 10F;
            this.Banking_Max_Numeric_TextBox.MaxLength = 8;
            this.Banking_Max_Numeric_TextBox.Minimum = 0F;
            this.Banking_Max_Numeric_TextBox.Name = "Banking_Max_Numeric_TextBox";
            this.Banking_Max_Numeric_TextBox.AllowIntegersOnly = false;
            this.Banking_Max_Numeric_TextBox.Size = new System.Drawing.Size(55, 20);
            this.Banking_Max_Numeric_TextBox.TabIndex = 13;
            this.Banking_Max_Numeric_TextBox.Text = "0";
            this.Banking_Max_Numeric_TextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.Banking_Max_Numeric_TextBox.Value = 0F;
            this.Banking_Max_Numeric_TextBox.ValueFormat = "0.###";
            this.Banking_Max_Numeric_TextBox.AllowEmptyText = true;
            this.Banking_Max_Numeric_TextBox.TextChanged += new System.EventHandler(this.Banking_Max_Numeric_TextBox_TextChanged);
            // 
            // Amplitude_Start_Numeric_TextBox
            // 
            this.Amplitude_Start_Numeric_TextBox.AllowEmptyText = false;
            this.Amplitude_Start_Numeric_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Amplitude_Start_Numeric_TextBox.Location = new System.Drawing.Point(95, 58);
            this.Amplitude_Start_Numeric_TextBox.Maximum = 10F;
            this.Amplitude_Start_Numeric_TextBox.MaxLength = 8;
            this.Amplitude_Start_Numeric_TextBox.Minimum = 1E-05F;
            this.Amplitude_Start_Numeric_TextBox.Name = "Amplitude_Start_Numeric_TextBox";
            this.Amplitude_Start_Numeric_TextBox.AllowIntegersOnly = false;
            this.Amplitude_Start_Numeric_TextBox.Size = new System.Drawing.Size(55, 20);
            this.Amplitude_Start_Numeric_TextBox.TabIndex = 14;
            this.Amplitude_Start_Numeric_TextBox.Text = "1";
            this.Amplitude_Start_Numeric_TextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.Amplitude_Start_Numeric_TextBox.Value = 1F;
            this.Amplitude_Start_Numeric_TextBox.ValueFormat = "0.###";
            this.Amplitude_Start_Numeric_TextBox.AllowEmptyText = false;
            this.Amplitude_Start_Numeric_TextBox.TextChanged += new System.EventHandler(this.Amplitude_Start_Numeric_TextBox_TextChanged);
            // 
            // Spiral_Group_Box
            // 
            this.Spiral_Group_Box.Controls.Add(this.Prewiew_Check_Box);
            this.Spiral_Group_Box.Controls.Add(this.Control_Points_Lap_Numeric_TextBox);
            this.Spiral_Group_Box.Controls.Add(this.Control_Points_Lap_Label);
            this.Spiral_Group_Box.Controls.Add(this.Control_Steps_Between_Points_Label);
            this.Spiral_Group_Box.Controls.Add(this.Apply_Button);
            this.Spiral_Group_Box.Controls.Add(this.Amplitude_Start_Numeric_TextBox);
            this.Spiral_Group_Box.Controls.Add(this.Banking_Max_Numeric_TextBox);
            this.Spiral_Group_Box.Controls.Add(this.Control_Steps_Between_Points_Numeric_TextBox);
            this.Spiral_Group_Box.Controls.Add(this.Arc_Numeric_TextBox);
            this.Spiral_Group_Box.Controls.Add(this.Amplitude_End_Numeric_TextBox);
            this.Spiral_Group_Box.Controls.Add(this.Insert_Point_Constant_Check_Box);
            this.Spiral_Group_Box.Controls.Add(this.Control_points_Lines_Check_Box);
            this.Spiral_Group_Box.Controls.Add(this.Arc_Label);
            this.Spiral_Group_Box.Controls.Add(this.Amplitude_Start_Label);
            this.Spiral_Group_Box.Controls.Add(this.Banking_Max_Label);
            this.Spiral_Group_Box.Controls.Add(this.Amplitude_End_Label);
            this.Spiral_Group_Box.Location = new System.Drawing.Point(12, 12);
            this.Spiral_Group_Box.Name = "Spiral_Group_Box";
            this.Spiral_Group_Box.Size = new System.Drawing.Size(349, 165);
            this.Spiral_Group_Box.TabIndex = 15;
            // 
            // Prewiew_Check_Box
            // 
            this.Prewiew_Check_Box.BackColor = System.Drawing.Color.Transparent;
            this.Prewiew_Check_Box.Location = new System.Drawing.Point(188, 50);
            this.Prewiew_Check_Box.Name = "Prewiew_Check_Box";
            this.Prewiew_Check_Box.Size = new System.Drawing.Size(100, 23);
            this.Prewiew_Check_Box.TabIndex = 19;
            this.Prewiew_Check_Box.Text = "Preview";
            this.Prewiew_Check_Box.CheckedChanged += new System.EventHandler(this.Prewiew_Check_Box_CheckedChanged);
            // 
            // Control_Points_Lap_Numeric_TextBox
            // 
            this.Control_Points_Lap_Numeric_TextBox.AllowEmptyText = false;
            this.Control_Points_Lap_Numeric_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Control_Points_Lap_Numeric_TextBox.Location = new System.Drawing.Point(95, 130);
            this.Control_Points_Lap_Numeric_TextBox.Maximum = 999F;
            this.Control_Points_Lap_Numeric_TextBox.MaxLength = 8;
            this.Control_Points_Lap_Numeric_TextBox.Minimum = 0F;
            this.Control_Points_Lap_Numeric_TextBox.Name = "Control_Points_Lap_Numeric_TextBox";
            this.Control_Points_Lap_Numeric_TextBox.AllowIntegersOnly = true;
            this.Control_Points_Lap_Numeric_TextBox.Size = new System.Drawing.Size(55, 20);
            this.Control_Points_Lap_Numeric_TextBox.TabIndex = 18;
            this.Control_Points_Lap_Numeric_TextBox.Text = "5";
            this.Control_Points_Lap_Numeric_TextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.Control_Points_Lap_Numeric_TextBox.Value = 5F;
            this.Control_Points_Lap_Numeric_TextBox.ValueFormat = "0";
            this.Control_Points_Lap_Numeric_TextBox.AllowEmptyText = true;
            this.Control_Points_Lap_Numeric_TextBox.TextChanged += new System.EventHandler(this.Number_Control_Points_Per_Lap_Numeric_TextBox_TextChanged);
            // 
            // Control_Points_Lap_Label
            // 
            this.Control_Points_Lap_Label.BackColor = System.Drawing.Color.Transparent;
            this.Control_Points_Lap_Label.Location = new System.Drawing.Point(10, 128);
            this.Control_Points_Lap_Label.Name = "Control_Points_Lap_Label";
            this.Control_Points_Lap_Label.Size = new System.Drawing.Size(82, 23);
            this.Control_Points_Lap_Label.TabIndex = 17;
            this.Control_Points_Lap_Label.Text = "Points per lap";
            // 
            // Control_Steps_Between_Points_Label
            // 
            this.Control_Steps_Between_Points_Label.BackColor = System.Drawing.Color.Transparent;
            this.Control_Steps_Between_Points_Label.Location = new System.Drawing.Point(10, 104);
            this.Control_Steps_Between_Points_Label.Name = "Control_Steps_Between_Points_Label";
            this.Control_Steps_Between_Points_Label.Size = new System.Drawing.Size(82, 23);
            this.Control_Steps_Between_Points_Label.TabIndex = 16;
            this.Control_Steps_Between_Points_Label.Text = "Steps";
            // 
            // Apply_Button
            // 
            this.Apply_Button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Apply_Button.Location = new System.Drawing.Point(264, 133);
            this.Apply_Button.Name = "Apply_Button";
            this.Apply_Button.Size = new System.Drawing.Size(75, 23);
            this.Apply_Button.TabIndex = 15;
            this.Apply_Button.Text = "Apply";
            this.Apply_Button.Click += new System.EventHandler(this.Apply_Button_Click);
            // 
            // SpiralEditingDialog
            // 
            this.AcceptButton = this.Accept_Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(374, 211);
            this.ControlBox = false;
            this.Controls.Add(this.Spiral_Group_Box);
            this.Controls.Add(this.Cancel_Button);
            this.Controls.Add(this.Accept_Button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpiralEditingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Spiral";
            this.Spiral_Group_Box.ResumeLayout(false);
            this.Spiral_Group_Box.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label Arc_Label;
        private System.Windows.Forms.Label Amplitude_Start_Label;
        private System.Windows.Forms.CheckBox Control_points_Lines_Check_Box;
        private System.Windows.Forms.CheckBox Prewiew_Check_Box;
        private NumericTextBox Control_Steps_Between_Points_Numeric_TextBox;
        private System.Windows.Forms.Label Control_Steps_Between_Points_Label;
        private System.Windows.Forms.Label Control_Points_Lap_Label;
        private NumericTextBox Control_Points_Lap_Numeric_TextBox;
        private System.Windows.Forms.Button Apply_Button;
        private System.Windows.Forms.GroupBox Spiral_Group_Box;
        private NumericTextBox Amplitude_Start_Numeric_TextBox;
        private NumericTextBox Banking_Max_Numeric_TextBox;
        private NumericTextBox Amplitude_End_Numeric_TextBox;
        private NumericTextBox Arc_Numeric_TextBox;
        private System.Windows.Forms.Label Banking_Max_Label;
        private System.Windows.Forms.CheckBox Insert_Point_Constant_Check_Box;
        private System.Windows.Forms.Label Amplitude_End_Label;
        private System.Windows.Forms.Button Accept_Button;
        private System.Windows.Forms.Button Cancel_Button;
    }
}

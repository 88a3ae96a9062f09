namespace ScanMaster.Automation

{

    internal partial class TimerMwDialog

    {

        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.ButtonX buttonOk;

        private DevComponents.DotNetBar.ButtonX buttonCancel;

        private System.Windows.Forms.RichTextBox richTextBoxPreview;

        private DevComponents.DotNetBar.Controls.TextBoxX textBoxMwName;

        private DevComponents.DotNetBar.LabelX labelXName;

        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExTemplates;

        private DevComponents.DotNetBar.LabelX labelXTemplates;

        private DevComponents.DotNetBar.PanelEx panelEx1;



        protected override void Dispose(bool disposing)

        {

            if (disposing)

            {

                if (components != null)

                    components.Dispose();

            }

            base.Dispose(disposing);

        }



        private void InitializeComponent()

        {

            buttonOk = new DevComponents.DotNetBar.ButtonX();

            buttonCancel = new DevComponents.DotNetBar.ButtonX();

            richTextBoxPreview = new System.Windows.Forms.RichTextBox();

            textBoxMwName = new DevComponents.DotNetBar.Controls.TextBoxX();

            labelXName = new DevComponents.DotNetBar.LabelX();

            comboBoxExTemplates = new DevComponents.DotNetBar.Controls.ComboBoxEx();

            labelXTemplates = new DevComponents.DotNetBar.LabelX();

            panelEx1 = new DevComponents.DotNetBar.PanelEx();

            panelEx1.SuspendLayout();

            SuspendLayout();

            // 

            // buttonOk

            // 

            buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;

            buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;

            buttonOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            buttonOk.Location = new System.Drawing.Point(316, 226);

            buttonOk.Name = "buttonOk";

            buttonOk.Size = new System.Drawing.Size(75, 23);

            buttonOk.TabIndex = 3;

            buttonOk.Text = "&OK";

            buttonOk.Click += new System.EventHandler(buttonOk_Click);

            // 

            // buttonCancel

            // 

            buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;

            buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;

            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            buttonCancel.Location = new System.Drawing.Point(400, 226);

            buttonCancel.Name = "buttonCancel";

            buttonCancel.Size = new System.Drawing.Size(75, 23);

            buttonCancel.TabIndex = 4;

            buttonCancel.Text = "&Cancel";

            // 

            // richTextBoxPreview

            // 

            richTextBoxPreview.BackColor = System.Drawing.Color.White;

            richTextBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            richTextBoxPreview.Location = new System.Drawing.Point(5, 55);

            richTextBoxPreview.Name = "richTextBoxPreview";

            richTextBoxPreview.ReadOnly = true;

            richTextBoxPreview.Size = new System.Drawing.Size(470, 165);

            richTextBoxPreview.TabIndex = 2;

            richTextBoxPreview.Text = "";

            // 

            // textBoxMwName

            // 

            textBoxMwName.BackColor = System.Drawing.Color.White;

            // 

            // 

            // 

            textBoxMwName.Border.Class = "TextBoxBorder";

            textBoxMwName.Location = new System.Drawing.Point(88, 13);

            textBoxMwName.Name = "textBoxMwName";

            textBoxMwName.ReadOnly = true;

            textBoxMwName.Size = new System.Drawing.Size(347, 20);

            textBoxMwName.TabIndex = 2;

            // 

            // labelXName

            // 

            labelXName.AutoSize = true;
            labelXName.BackColor = System.Drawing.Color.Transparent;

            labelXName.Location = new System.Drawing.Point(46, 16);

            labelXName.Name = "labelXName";

            labelXName.Size = new System.Drawing.Size(36, 14);

            labelXName.TabIndex = 8;

            labelXName.Text = "Name:";

            // 

            // comboBoxExTemplates

            // 

            comboBoxExTemplates.DisplayMember = "Text";

            comboBoxExTemplates.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;

            comboBoxExTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

            comboBoxExTemplates.FormattingEnabled = true;

            comboBoxExTemplates.ItemHeight = 14;

            comboBoxExTemplates.Location = new System.Drawing.Point(88, 35);

            comboBoxExTemplates.Name = "comboBoxExTemplates";

            comboBoxExTemplates.Size = new System.Drawing.Size(387, 20);

            comboBoxExTemplates.TabIndex = 1;

            // 

            // labelXTemplates

            // 

            labelXTemplates.AutoSize = true;
            labelXTemplates.BackColor = System.Drawing.Color.Transparent;

            labelXTemplates.Location = new System.Drawing.Point(28, 38);

            labelXTemplates.Name = "labelXTemplates";

            labelXTemplates.Size = new System.Drawing.Size(54, 14);

            labelXTemplates.TabIndex = 11;

            labelXTemplates.Text = "Template:";

            // 

            // panelEx1

            // 

            panelEx1.CanvasColor = System.Drawing.SystemColors.Control;

            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;

            panelEx1.Controls.Add(comboBoxExTemplates);

            panelEx1.Controls.Add(buttonOk);

            panelEx1.Controls.Add(richTextBoxPreview);

            panelEx1.Controls.Add(labelXTemplates);

            panelEx1.Controls.Add(labelXName);

            panelEx1.Controls.Add(buttonCancel);

            panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;

            panelEx1.Location = new System.Drawing.Point(0, 0);

            panelEx1.Name = "panelEx1";

            panelEx1.Size = new System.Drawing.Size(484, 261);

            panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;

            panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;

            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;

            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;

            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;

            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;

            panelEx1.Style.GradientAngle = 90;

            panelEx1.TabIndex = 12;

            // 

            // FmMwWait

            // 

            AcceptButton = buttonOk;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            CancelButton = buttonCancel;

            ClientSize = new System.Drawing.Size(484, 261);

            ControlBox = false;

            Controls.Add(textBoxMwName);

            Controls.Add(panelEx1);

            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;

            MaximizeBox = false;

            MinimizeBox = false;

            Name = "FmMwWait";

            ShowIcon = false;

            ShowInTaskbar = false;

            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            Text = "Create Timer";

            panelEx1.ResumeLayout(false);

            panelEx1.PerformLayout();

            ResumeLayout(false);

        }

    }

}

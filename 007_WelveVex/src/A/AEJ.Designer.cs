using System.ComponentModel;
using System.Windows.Forms;

namespace A
{
    partial class AEJ
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AEJ));
            this.pageContainer = new Panel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.controlDisplayName = new Label();
            this.txtControlName = new TextBox();
            this.SuspendLayout();
            // 
            // pageContainer
            // 
            resources.ApplyResources(this.pageContainer, "pageContainer");
            this.pageContainer.Name = "pageContainer";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // controlDisplayName
            // 
            resources.ApplyResources(this.controlDisplayName, "controlDisplayName");
            this.controlDisplayName.Name = "controlDisplayName";
            // 
            // txtControlName
            // 
            resources.ApplyResources(this.txtControlName, "txtControlName");
            this.txtControlName.Name = "txtControlName";
            // 
            // DialogControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtControlName);
            this.Controls.Add(this.controlDisplayName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pageContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel pageContainer;
        private Button btnCancel;
        private Button btnOK;
        private Label controlDisplayName;
        private TextBox txtControlName;

    }
}

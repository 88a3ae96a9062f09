namespace RALVELIO
{
    partial class Apply2DImageCanvasButton
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                btnApply.Dispose();
                ribBarSurfaceMarking.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ribBarSurfaceMarking = new DevComponents.DotNetBar.RibbonBar();
            this.btnApply = new DevComponents.DotNetBar.ButtonItem();
            this.SuspendLayout();
            // 
            // ribBarSurfaceMarking
            // 
            this.ribBarSurfaceMarking.AutoOverflowEnabled = true;
            this.ribBarSurfaceMarking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribBarSurfaceMarking.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnApply});
            this.ribBarSurfaceMarking.LicenseKey = "00000000-0000-0000-0000-000000000000";
            this.ribBarSurfaceMarking.Location = new System.Drawing.Point(0, 0);
            this.ribBarSurfaceMarking.Name = "ribBarSurfaceMarking";
            this.ribBarSurfaceMarking.Size = new System.Drawing.Size(40, 55);
            this.ribBarSurfaceMarking.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribBarSurfaceMarking.TabIndex = 8;
            this.ribBarSurfaceMarking.TitleVisible = false;
            // 
            // btnApply
            // 
            this.btnApply.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnApply.Image = global::RALVELIO.Properties.Resources.Apply;
            this.btnApply.ImagePaddingHorizontal = 8;
            this.btnApply.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnApply.Name = "btnApply";
            this.btnApply.SubItemsExpandWidth = 14;
            this.btnApply.Text = "Apply ";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // Apply2DImageCanvasButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ribBarSurfaceMarking);
            this.Name = "Apply2DImageCanvasButton";
            this.Size = new System.Drawing.Size(40, 55);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.RibbonBar ribBarSurfaceMarking;
        private DevComponents.DotNetBar.ButtonItem btnApply;
    }
}

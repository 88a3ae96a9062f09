namespace RALVELIO
{
    partial class CoordinateSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                txtX.Dispose();
                txtY.Dispose();
                txtZ.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtX = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtZ = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtY = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // txtX
            // 
            this.txtX.Border.Class = "TextBoxBorder";
            this.txtX.Location = new System.Drawing.Point(0, 0);
            this.txtX.Name = "txtX";
            this.txtX.Size = new System.Drawing.Size(56, 23);
            this.txtX.TabIndex = 9;
            this.txtX.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtX_KeyUp);
            this.txtX.Leave += new System.EventHandler(this.txtX_Leave);
            // 
            // txtZ
            // 
            this.txtZ.Border.Class = "TextBoxBorder";
            this.txtZ.Location = new System.Drawing.Point(110, 0);
            this.txtZ.Name = "txtZ";
            this.txtZ.Size = new System.Drawing.Size(56, 23);
            this.txtZ.TabIndex = 8;
            this.txtZ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtZ_KeyUp);
            this.txtZ.Leave += new System.EventHandler(this.txtZ_Leave);
            // 
            // txtY
            // 
            this.txtY.Border.Class = "TextBoxBorder";
            this.txtY.Location = new System.Drawing.Point(55, 0);
            this.txtY.Name = "txtY";
            this.txtY.Size = new System.Drawing.Size(56, 23);
            this.txtY.TabIndex = 7;
            this.txtY.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtY_KeyUp);
            this.txtY.Leave += new System.EventHandler(this.txtY_Leave);
            // 
            // CoordinateSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtX);
            this.Controls.Add(this.txtZ);
            this.Controls.Add(this.txtY);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CoordinateSelector";
            this.Size = new System.Drawing.Size(166, 23);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.Controls.TextBoxX txtX;
        private DevComponents.DotNetBar.Controls.TextBoxX txtZ;
        private DevComponents.DotNetBar.Controls.TextBoxX txtY;
    }
}

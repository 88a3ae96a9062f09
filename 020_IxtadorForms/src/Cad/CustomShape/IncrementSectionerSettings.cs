/*
 * A settings panel with five numeric boxes (ant count, increment, alpha, beta, evaporation rate)
 * inside one group box that fills the control. Any edit in a box raises SettingsChanged. The
 * Import and Export buttons start and stop a timer the owner passes in, and the Reset and Finish
 * buttons raise the Reset and Finish events. The owner reads the current values back through the
 * typed properties.
 */
using System;
using Ixtador.Framework.Shapes;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Ixtador.Framework;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// Control to change settings related to the ant colony algorithm
    /// used with the increment sectioner.
    /// </summary>
    public class IncrementSectionerSettings : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label AntCountLabel;
        private NumericTextBox AntCountText;
        
        private System.Windows.Forms.Label IncrementLabel;
        private NumericTextBox IncrementText;

        private System.Windows.Forms.Label alphaLabel;
        private NumericTextBox alphaText;

        private System.Windows.Forms.Label betaLabel;
        private NumericTextBox betaText;

        private System.Windows.Forms.Label evaporateLabel;
        private NumericTextBox evaporateText;

        
        private System.Windows.Forms.GroupBox settings;

        /// <summary>
        /// These delegate fields back the three public events through explicit add and remove
        /// accessors. Each stays null until something subscribes, which is why every raise checks
        /// for null first.
        /// </summary>
        private System.EventHandler SettingsChangedEvent;
        private System.EventHandler ResetEvent;
        private System.EventHandler FinishEvent;

        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button finishButton;

        /// <summary>
        /// The timer comes from the caller and is only started or stopped here. Dispose never
        /// touches it, so the owner keeps responsibility for disposing it.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Constructor for settings control.
        /// </summary>
        /// <param name="timer">
        /// Timer in the settings window used by the sectioner
        /// to step through each possible increment value. 
        /// </param>
        public IncrementSectionerSettings(System.Windows.Forms.Timer timer)
        {
            this.timer = timer;
            this.InitializeComponent();
        }

        /// <summary>
        /// Event to alert sectioner when settings have changed.
        /// </summary>
        public event EventHandler SettingsChanged
        {
            add { this.SettingsChangedEvent += value; }
            remove { this.SettingsChangedEvent -= value; }
        }

        /// <summary>
        /// Event to reset settings back to default values.
        /// </summary>
        public event EventHandler Reset
        {
            add { this.ResetEvent += value; }
            remove { this.ResetEvent -= value; }
        }

        /// <summary>
        /// Event to alert sectioner that algorithm is finished.
        /// </summary>
        public event EventHandler Finish
        {
            add { this.FinishEvent += value; }
            remove { this.FinishEvent -= value; }
        }

        private void HandleInfoChanged(object sender, EventArgs e)
        {
          if (this.SettingsChangedEvent != null)
          {
            // The event arguments are passed as null, so subscribers must not read anything from
            // e.
            this.SettingsChangedEvent(this, null);
          }
        }

        private void ExitButtonClick(Object sender, EventArgs e)
        {
          // The Import button's Click is wired to this handler, so pressing Import resumes the
          // timer.
          this.timer.Start();
        }

        private void StartButtonClick(Object sender, EventArgs e)
        {
          // The Export button's Click is wired to this handler, so pressing Export pauses the
          // timer.
          this.timer.Stop();
        }

        /// <summary>
        /// The number of ants used by the algorithm.
        /// </summary>
        public int AntCount
        {
            // The box holds a floating value, and the int cast drops any fraction, so an entry of
            // 3.7 reads back as 3.
            get { return (int)this.AntCountText.Value; }
            set { this.AntCountText.Value = value; }
        }

        /// <summary>
        /// The increment used by the sectioner.
        /// </summary>
        public double Increment
        {
            get { return this.IncrementText.Value; }
            // Setting narrows the value to float. Reading 0.1 back therefore gives the nearest
            // float, about 0.1000000015, not exactly 0.1.
            set { this.IncrementText.Value = (float)value; }
        }

        /// <summary>
        /// The alpha value of the algorithm.
        /// </summary>
        public double Alpha
        {
            // Alpha and beta are the only boxes whose minimum is -100; the others start at 0. The
            // default 1F widens to exactly 1.0, so ArcProbability takes its alpha == 1.0 branch
            // with the default setting.
            get { return this.alphaText.Value; }
            set { this.alphaText.Value = (float)value; }
        }

        /// <summary>
        /// The beta value of the algorithm.
        /// </summary>
        public double Beta
        {
            get { return this.betaText.Value; }
            set { this.betaText.Value = (float)value; }
        }

        /// <summary>
        /// The evaporation rate of the pheromone.
        /// </summary>
        public double Evaporation
        {
            // The box accepts 0 up to the float maximum and defaults to 1.0.
            get { return this.evaporateText.Value; }
            set { this.evaporateText.Value = (float)value; }
        }

        private void ImportButtonClicked(Object sender, EventArgs e)
        {
          if (this.ResetEvent != null)
          {
            // The Reset button's Click is wired to this handler, so this raises Reset.
            this.ResetEvent(this, null);
          }
        }

        private void ExportButtonClicked(Object sender, EventArgs e)
        {
          if (this.FinishEvent != null)
          {
            // The Finish button's Click is wired to this handler, so this raises Finish.
            this.FinishEvent(this, null);
          }
        }

        /// <Summary>
        /// Clean up any resources being used.
        /// </Summary>
        protected override void Dispose(bool disposing)
        {
          if (disposing && (components != null))
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.AntCountLabel = new System.Windows.Forms.Label();
          this.IncrementLabel = new System.Windows.Forms.Label();
          this.alphaLabel = new System.Windows.Forms.Label();
          this.betaLabel = new System.Windows.Forms.Label();
          this.evaporateLabel = new System.Windows.Forms.Label();
          this.settings = new System.Windows.Forms.GroupBox();
          this.finishButton = new System.Windows.Forms.Button();
          this.resetButton = new System.Windows.Forms.Button();
          this.exportButton = new System.Windows.Forms.Button();
          this.importButton = new System.Windows.Forms.Button();
          this.evaporateText = new Ixtador.Forms.Utility.NumericTextBox();
          this.AntCountText = new Ixtador.Forms.Utility.NumericTextBox();
          this.IncrementText = new Ixtador.Forms.Utility.NumericTextBox();
          this.betaText = new Ixtador.Forms.Utility.NumericTextBox();
          this.alphaText = new Ixtador.Forms.Utility.NumericTextBox();
          this.settings.SuspendLayout();
          this.SuspendLayout();
          // 
          // AntCountLabel
          // 
          this.AntCountLabel.AutoSize = true;
          this.AntCountLabel.Location = new System.Drawing.Point(6, 15);
          this.AntCountLabel.Name = "AntCountLabel";
          this.AntCountLabel.Size = new System.Drawing.Size(59, 13);
          this.AntCountLabel.TabIndex = 3;
          this.AntCountLabel.Text = "Ant Count:";
          // 
          // IncrementLabel
          // 
          this.IncrementLabel.AutoSize = true;
          this.IncrementLabel.Location = new System.Drawing.Point(6, 41);
          this.IncrementLabel.Name = "IncrementLabel";
          this.IncrementLabel.Size = new System.Drawing.Size(54, 13);
          this.IncrementLabel.TabIndex = 5;
          this.IncrementLabel.Text = "Increment:";
          // 
          // alphaLabel
          // 
          this.alphaLabel.AutoSize = true;
          this.alphaLabel.Location = new System.Drawing.Point(6, 67);
          this.alphaLabel.Name = "alphaLabel";
          this.alphaLabel.Size = new System.Drawing.Size(34, 13);
          this.alphaLabel.TabIndex = 7;
          this.alphaLabel.Text = "Alpha:";
          // 
          // betaLabel
          // 
          this.betaLabel.AutoSize = true;
          this.betaLabel.Location = new System.Drawing.Point(6, 93);
          this.betaLabel.Name = "betaLabel";
          this.betaLabel.Size = new System.Drawing.Size(29, 13);
          this.betaLabel.TabIndex = 9;
          this.betaLabel.Text = "Beta:";
          // 
          // evaporateLabel
          // 
          this.evaporateLabel.Location = new System.Drawing.Point(6, 114);
          this.evaporateLabel.Name = "evaporateLabel";
          this.evaporateLabel.Size = new System.Drawing.Size(70, 32);
          this.evaporateLabel.TabIndex = 11;
          this.evaporateLabel.Text = "Evaporation Rate:";
          // 
          // settings
          // 
          this.settings.Controls.Add(this.finishButton);
          this.settings.Controls.Add(this.resetButton);
          this.settings.Controls.Add(this.exportButton);
          this.settings.Controls.Add(this.importButton);
          this.settings.Controls.Add(this.evaporateText);
          this.settings.Controls.Add(this.evaporateLabel);
          this.settings.Controls.Add(this.AntCountText);
          this.settings.Controls.Add(this.AntCountLabel);
          this.settings.Controls.Add(this.betaLabel);
          this.settings.Controls.Add(this.IncrementText);
          this.settings.Controls.Add(this.betaText);
          this.settings.Controls.Add(this.IncrementLabel);
          this.settings.Controls.Add(this.alphaLabel);
          this.settings.Controls.Add(this.alphaText);
          this.settings.Dock = System.Windows.Forms.DockStyle.Fill;
          this.settings.Location = new System.Drawing.Point(0, 0);
          this.settings.Name = "settings";
          this.settings.Size = new System.Drawing.Size(138, 213);
          this.settings.TabIndex = 12;
          this.settings.TabStop = false;
          // 
          // finishButton
          // 
          this.finishButton.Location = new System.Drawing.Point(70, 184);
          this.finishButton.Name = "finishButton";
          this.finishButton.Size = new System.Drawing.Size(55, 23);
          this.finishButton.TabIndex = 13;
          this.finishButton.Text = Strings.Cad_Finish;
          this.finishButton.UseVisualStyleBackColor = true;
          this.finishButton.Click += this.ExportButtonClicked;
          // 
          // resetButton
          // 
          this.resetButton.Location = new System.Drawing.Point(10, 184);
          this.resetButton.Name = "resetButton";
          this.resetButton.Size = new System.Drawing.Size(55, 23);
          this.resetButton.TabIndex = 13;
          this.resetButton.Text = Strings.Cad_Reset;
          this.resetButton.UseVisualStyleBackColor = true;
          this.resetButton.Click += this.ImportButtonClicked;
          // 
          // exportButton
          // 
          this.exportButton.Location = new System.Drawing.Point(70, 156);
          this.exportButton.Name = "exportButton";
          this.exportButton.Size = new System.Drawing.Size(55, 23);
          this.exportButton.TabIndex = 13;
          this.exportButton.Text = Strings.Cad_Export;
          this.exportButton.UseVisualStyleBackColor = true;
          this.exportButton.Click += this.StartButtonClick;
          // 
          // importButton
          // 
          this.importButton.Location = new System.Drawing.Point(10, 156);
          this.importButton.Name = "importButton";
          this.importButton.Size = new System.Drawing.Size(54, 24);
          this.importButton.TabIndex = 12;
          this.importButton.Text = Strings.Cad_Import;
          this.importButton.UseVisualStyleBackColor = true;
          this.importButton.Click += this.ExitButtonClick;
          // 
          // evaporateText
          // 
          this.evaporateText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.evaporateText.Location = new System.Drawing.Point(82, 117);
          this.evaporateText.MaximumValue = 3.402823E+38F;
          this.evaporateText.MinimumValue = 0F;
          this.evaporateText.Name = "evaporateText";
          this.evaporateText.NumberOnly = true;
          this.evaporateText.Size = new System.Drawing.Size(44, 20);
          this.evaporateText.TabIndex = 10;
          this.evaporateText.Text = "1.0";
          this.evaporateText.Value = 1F;
          this.evaporateText.ValueAsText = null;
          this.evaporateText.Changed += this.HandleInfoChanged;
          // 
          // AntCountText
          // 
          this.AntCountText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.AntCountText.Location = new System.Drawing.Point(82, 13);
          this.AntCountText.MaximumValue = 3.402823E+38F;
          this.AntCountText.MinimumValue = 0F;
          this.AntCountText.Name = "AntCountText";
          this.AntCountText.NumberOnly = true;
          this.AntCountText.Size = new System.Drawing.Size(44, 20);
          this.AntCountText.TabIndex = 2;
          this.AntCountText.Text = "1.0";
          this.AntCountText.Value = 1F;
          this.AntCountText.ValueAsText = null;
          this.AntCountText.Changed += this.HandleInfoChanged;
          // 
          // IncrementText
          // 
          this.IncrementText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.IncrementText.Location = new System.Drawing.Point(82, 39);
          this.IncrementText.MaximumValue = 3.402823E+38F;
          this.IncrementText.MinimumValue = 0F;
          this.IncrementText.Name = "IncrementText";
          this.IncrementText.NumberOnly = true;
          this.IncrementText.Size = new System.Drawing.Size(44, 20);
          this.IncrementText.TabIndex = 4;
          this.IncrementText.Text = "0.2";
          this.IncrementText.Value = 0.2F;
          this.IncrementText.ValueAsText = null;
          this.IncrementText.Changed += this.HandleInfoChanged;
          // 
          // betaText
          // 
          this.betaText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.betaText.Location = new System.Drawing.Point(82, 91);
          this.betaText.MaximumValue = 3.402823E+38F;
          this.betaText.MinimumValue = -100F;
          this.betaText.Name = "betaText";
          this.betaText.NumberOnly = false;
          this.betaText.Size = new System.Drawing.Size(44, 20);
          this.betaText.TabIndex = 8;
          this.betaText.Text = "1.0";
          this.betaText.Value = 1F;
          this.betaText.ValueAsText = null;
          this.betaText.Changed += this.HandleInfoChanged;
          // 
          // alphaText
          // 
          this.alphaText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.alphaText.Location = new System.Drawing.Point(82, 65);
          this.alphaText.MaximumValue = 3.402823E+38F;
          this.alphaText.MinimumValue = -100F;
          this.alphaText.Name = "alphaText";
          this.alphaText.NumberOnly = false;
          this.alphaText.Size = new System.Drawing.Size(44, 20);
          this.alphaText.TabIndex = 6;
          this.alphaText.Text = "1.0";
          this.alphaText.Value = 1F;
          this.alphaText.ValueAsText = null;
          this.alphaText.Changed += this.HandleInfoChanged;
          // 
          // IncrementSectionerSettings
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.settings);
          this.Name = "IncrementSectionerSettings";
          this.Size = new System.Drawing.Size(138, 213);
          this.settings.ResumeLayout(false);
          this.settings.PerformLayout();
          this.ResumeLayout(false);
        }
        #endregion

    }
}

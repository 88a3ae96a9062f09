namespace WelveVex.Extension.Forms
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a wait form which can display a progress bar and a message.
    /// </summary>
    internal class WaitForm : UserControl
    {
        private System.Windows.Forms.Label labelMessage;

        private System.Windows.Forms.ProgressBar progressBarProgress;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForm"/> class.
        /// </summary>
        internal WaitForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForm"/> class.
        /// </summary>
        /// <param name="text">The text to display.</param>
        /// <param name="value">The progress value to display.</param>
        /// <param name="total">The progress total value to display.</param>
        internal WaitForm(string text, int value, int total)
            : this()
        {
            // The value is clamped into 0..total because ProgressBar.Value throws outside
            // Minimum..Maximum. For example, 12 of 10 shows 10 and -3 shows 0. The total itself
            // must not be negative, since Maximum rejects it.
            if (value > total)
            {
                value = total;
            }

            if (value < 0)
            {
                value = 0;
            }

            this.labelMessage.Text = text;
            // Minimum and Maximum are set before Value so that the value is checked against the
            // new range and not the designer defaults.
            this.progressBarProgress.Minimum = 0;
            this.progressBarProgress.Maximum = total;
            this.progressBarProgress.Value = value;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit dispose, not from the
            // finalizer path.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.progressBarProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            //
            // labelMessage
            //
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMessage.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelMessage.Location = new System.Drawing.Point(9, 7);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(75, 13);
            this.labelMessage.TabIndex = 2;
            this.labelMessage.Text = "labelMessage";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // progressBarProgress
            //
            this.progressBarProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarProgress.Location = new System.Drawing.Point(11, 22);
            this.progressBarProgress.Name = "progressBarProgress";
            this.progressBarProgress.Size = new System.Drawing.Size(501, 19);
            this.progressBarProgress.TabIndex = 3;
            //
            // WF
            //
            this.Controls.Add(this.progressBarProgress);
            this.Controls.Add(this.labelMessage);
            this.Name = "WF";
            this.Size = new System.Drawing.Size(522, 49);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

namespace A
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    internal partial class ErrorReportForm : Form
    {
        /// <summary>
        /// Worker thread for the current send. It stays null until the first retry, so every
        /// use must check for null.
        /// </summary>
        private Thread sendThread;
        public CJ al;
        private HJ completedCallback;
        private HJ uiCompletedCallback;
        private IContainer components;
        private Button retryButton;
        private Button cancelButton;
        private Button saveButton;
        private Panel buttonPanel;
        private Panel headerPanel;
        private Label headerLabel;
        private Label infoLabel;
        private Label detailLabel;
        private Panel infoPanel;
        private Label warningLabel;
        private Panel progressPanel;
        private Label statusLabel;
        private Label inputLabel;
        private TextBox inputTextBox;

        public ErrorReportForm() => this.InitializeComponent();

        /// <summary>
        /// Each click starts a new worker thread. A failure while starting it is reported the same
        /// way as a failure during the send.
        /// </summary>
        private void RetryButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.saveButton.Visible = RI.A(44000) != 0;
                this.retryButton.Visible = RI.A(44004) != 0;
                this.cancelButton.Text = AJ.G;
                this.ShowProgress();
                this.sendThread = new Thread(new ThreadStart(this.SendReport));
                this.sendThread.Start();
            }
            catch (Exception ex)
            {
                this.OnSendCompleted(null, new GJ(RI.A(44008) != 0, ex));
            }
        }

        /// <summary>
        /// Runs on the worker thread. Exceptions are caught here because an unhandled exception on
        /// a worker thread ends the process.
        /// </summary>
        private void SendReport()
        {
            try
            { QJ.A(this.al.A); }
            catch (Exception ex)
            { this.OnSendCompleted(null, new GJ(RI.A(44012) != 0, ex)); }
        }

        /// <summary>
        /// May be called from the worker thread. Invoke marshals the result to the UI thread that
        /// owns the controls and waits until the callback returns. If the form's handle is already
        /// gone, Invoke throws and the result is dropped.
        /// </summary>
        private void OnSendCompleted(object sender, GJ e)
        {
            try
            {
                HJ hj = this.uiCompletedCallback;
                object[] objArray = new object[RI.A(44016)];
                objArray[RI.A(44020)] = e;
                this.Invoke(hj, objArray);
            }
            catch
            { }
        }

        private void ShowSendResult(object sender, GJ e)
        {
            try
            {
                if (e.A)
                {
                    this.cancelButton.Text = AJ.H;
                    this.statusLabel.Text = AJ.K;
                }
                else
                {
                    this.statusLabel.Text = e.A.Message;
                    this.retryButton.Visible = RI.A(44024) != 0;
                    this.retryButton.Text = AJ.I;
                }
            }
            catch
            { }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            try
            {
                // C runs before ShowInfo, so the texts are set after C has finished.
                this.C();
                this.ShowInfo();
            }
            catch
            { }
        }

        private void ShowInfo()
        {
            try
            {
                this.progressPanel.Visible = RI.A(44032) != 0;
                this.infoPanel.Visible = RI.A(44036) != 0;
                this.infoPanel.Dock = (DockStyle)RI.A(44040);
                this.warningLabel.Text = this.al.bp;
                this.infoLabel.Text = string.Format(AJ.B, (object)QJ.B);
                this.detailLabel.Text = string.Format(AJ.C, (object)QJ.B);
            }
            catch
            { }
        }

        private void ShowProgress()
        {
            try
            {
                this.infoPanel.Visible = RI.A(44044) != 0;
                this.progressPanel.Visible = RI.A(44048) != 0;
                this.progressPanel.Dock = (DockStyle)RI.A(44052);
                this.statusLabel.Text = AJ.J;
            }
            catch
            { }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = AJ.D;
                saveFileDialog1.DefaultExt = AJ.L;
                saveFileDialog1.Filter = AJ.M;
                // The directory and file name are applied only when present and longer than the
                // configured threshold. Otherwise the dialog's own defaults stay.
                if (this.al.bq != null && this.al.bq.Length > RI.A(44056))
                    saveFileDialog1.InitialDirectory = this.al.bq;
                if (this.al.br != null)
                {
                    if (this.al.br.Length > RI.A(44060))
                        saveFileDialog1.FileName = this.al.br;
                }
                if ((int)saveFileDialog1.ShowDialog() == RI.A(44064))
                {
                    QJ.A(this.al.A, saveFileDialog1.FileName);
                    // Close only after the package has been written. A failed write lands in the
                    // catch, which keeps the dialog open.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(string.Format(AJ.F, (object)ex.Message), string.Format(AJ.E, (object)QJ.A), (MessageBoxButtons)RI.A(44068), (MessageBoxIcon)RI.A(44072));
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The worker is stopped before closing so that it does not try to Invoke on a
                // closed form.
                if (this.sendThread != null && this.sendThread.IsAlive)
                    this.sendThread.Abort();
                this.Close();
            }
            catch
            { }
        }

        /// <summary>
        /// Every keystroke is copied to the static QJ.C, so the last typed value outlives this
        /// dialog.
        /// </summary>
        private void InputTextBox_TextChanged(object sender, EventArgs e) => QJ.C = this.inputTextBox.Text;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.retryButton = new Button();
            this.cancelButton = new Button();
            this.saveButton = new Button();
            this.buttonPanel = new Panel();
            this.inputTextBox = new TextBox();
            this.inputLabel = new Label();
            this.headerPanel = new Panel();
            this.headerLabel = new Label();
            this.infoLabel = new Label();
            this.detailLabel = new Label();
            this.infoPanel = new Panel();
            this.warningLabel = new Label();
            this.progressPanel = new Panel();
            this.statusLabel = new Label();
            this.buttonPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.progressPanel.SuspendLayout();
            this.SuspendLayout();
            this.retryButton.Anchor = (AnchorStyles)RI.A(44076);
            this.retryButton.Location = new Point(RI.A(44080), RI.A(44084));
            this.retryButton.Margin = new Padding(RI.A(44088), RI.A(44092), RI.A(44096), RI.A(44100));
            this.retryButton.Name = QI.A(23596);
            this.retryButton.Size = new Size(RI.A(44104), RI.A(44108));
            this.retryButton.TabIndex = RI.A(44112);
            this.retryButton.Text = QI.A(23611);
            this.retryButton.UseVisualStyleBackColor = RI.A(44116) != 0;
            this.retryButton.Click += new EventHandler(this.RetryButton_Click);
            this.cancelButton.Anchor = (AnchorStyles)RI.A(44120);
            this.cancelButton.DialogResult = (DialogResult)RI.A(44124);
            this.cancelButton.Location = new Point(RI.A(44128), RI.A(44132));
            this.cancelButton.Margin = new Padding(RI.A(44136), RI.A(44140), RI.A(44144), RI.A(44148));
            this.cancelButton.Name = QI.A(23646);
            this.cancelButton.Size = new Size(RI.A(44152), RI.A(44156));
            this.cancelButton.TabIndex = RI.A(44160);
            this.cancelButton.Text = QI.A(23669);
            this.cancelButton.UseVisualStyleBackColor = RI.A(44164) != 0;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.saveButton.Anchor = (AnchorStyles)RI.A(44168);
            this.saveButton.Location = new Point(RI.A(44172), RI.A(44176));
            this.saveButton.Margin = new Padding(RI.A(44180), RI.A(44184), RI.A(44188), RI.A(44192));
            this.saveButton.Name = QI.A(23680);
            this.saveButton.Size = new Size(RI.A(44196), RI.A(44200));
            this.saveButton.TabIndex = RI.A(44204);
            this.saveButton.Text = QI.A(23707);
            this.saveButton.UseVisualStyleBackColor = RI.A(44208) != 0;
            this.saveButton.Click += new EventHandler(this.SaveButton_Click);
            this.buttonPanel.Controls.Add((Control)this.inputTextBox);
            this.buttonPanel.Controls.Add((Control)this.inputLabel);
            this.buttonPanel.Controls.Add((Control)this.retryButton);
            this.buttonPanel.Controls.Add((Control)this.cancelButton);
            this.buttonPanel.Controls.Add((Control)this.saveButton);
            this.buttonPanel.Dock = (DockStyle)RI.A(44212);
            this.buttonPanel.Location = new Point(RI.A(44216), RI.A(44220));
            this.buttonPanel.Margin = new Padding(RI.A(44224), RI.A(44228), RI.A(44232), RI.A(44236));
            this.buttonPanel.Name = QI.A(10400);
            this.buttonPanel.Size = new Size(RI.A(44240), RI.A(44244));
            this.buttonPanel.TabIndex = RI.A(44248);
            this.inputTextBox.Anchor = (AnchorStyles)RI.A(44252);
            this.inputTextBox.Location = new Point(RI.A(44256), RI.A(44260));
            this.inputTextBox.Margin = new Padding(RI.A(44264), RI.A(44268), RI.A(44272), RI.A(44276));
            this.inputTextBox.Name = QI.A(23738);
            this.inputTextBox.Size = new Size(RI.A(44280), RI.A(44284));
            this.inputTextBox.TabIndex = RI.A(44288);
            this.inputTextBox.TextChanged += new EventHandler(this.InputTextBox_TextChanged);
            this.inputLabel.Location = new Point(RI.A(44292), RI.A(44296));
            this.inputLabel.Margin = new Padding(RI.A(44300), RI.A(44304), RI.A(44308), RI.A(44312));
            this.inputLabel.Name = QI.A(23755);
            this.inputLabel.Size = new Size(RI.A(44316), RI.A(44320));
            this.inputLabel.TabIndex = RI.A(44324);
            this.inputLabel.Text = QI.A(23772);
            this.inputLabel.TextAlign = (ContentAlignment)RI.A(44328);
            this.headerPanel.BackColor = SystemColors.Highlight;
            this.headerPanel.Controls.Add((Control)this.headerLabel);
            this.headerPanel.Dock = (DockStyle)RI.A(44332);
            this.headerPanel.ForeColor = SystemColors.HighlightText;
            this.headerPanel.Location = new Point(RI.A(44336), RI.A(44340));
            this.headerPanel.Margin = new Padding(RI.A(44344), RI.A(44348), RI.A(44352), RI.A(44356));
            this.headerPanel.Name = QI.A(10460);
            this.headerPanel.Size = new Size(RI.A(44360), RI.A(44364));
            this.headerPanel.TabIndex = RI.A(44368);
            this.headerLabel.Font = new Font(QI.A(17647), RI.eiu(44372), (FontStyle)RI.A(44376), (GraphicsUnit)RI.A(44380), (byte)RI.A(44384));
            this.headerLabel.Location = new Point(RI.A(44388), RI.A(44392));
            this.headerLabel.Margin = new Padding(RI.A(44396), RI.A(44400), RI.A(44404), RI.A(44408));
            this.headerLabel.Name = QI.A(23912);
            this.headerLabel.Size = new Size(RI.A(44412), RI.A(44416));
            this.headerLabel.TabIndex = RI.A(44420);
            this.headerLabel.Text = QI.A(23933);
            this.infoLabel.Anchor = (AnchorStyles)RI.A(44424);
            this.infoLabel.Font = new Font(QI.A(17647), RI.eiu(44428), (FontStyle)RI.A(44432), (GraphicsUnit)RI.A(44436), (byte)RI.A(44440));
            this.infoLabel.Location = new Point(RI.A(44444), RI.A(44448));
            this.infoLabel.Margin = new Padding(RI.A(44452), RI.A(44456), RI.A(44460), RI.A(44464));
            this.infoLabel.Name = QI.A(23948);
            this.infoLabel.Size = new Size(RI.A(44468), RI.A(44472));
            this.infoLabel.TabIndex = RI.A(44476);
            this.infoLabel.Text = QI.A(23975);
            this.detailLabel.Anchor = (AnchorStyles)RI.A(44480);
            this.detailLabel.Location = new Point(RI.A(44484), RI.A(44488));
            this.detailLabel.Margin = new Padding(RI.A(44492), RI.A(44496), RI.A(44500), RI.A(44504));
            this.detailLabel.Name = QI.A(23998);
            this.detailLabel.Size = new Size(RI.A(44508), RI.A(44512));
            this.detailLabel.TabIndex = RI.A(44516);
            this.detailLabel.Text = QI.A(24047);
            this.infoPanel.Controls.Add((Control)this.warningLabel);
            this.infoPanel.Controls.Add((Control)this.detailLabel);
            this.infoPanel.Controls.Add((Control)this.infoLabel);
            this.infoPanel.Location = new Point(RI.A(44520), RI.A(44524));
            this.infoPanel.Margin = new Padding(RI.A(44528), RI.A(44532), RI.A(44536), RI.A(44540));
            this.infoPanel.Name = QI.A(24094);
            this.infoPanel.Size = new Size(RI.A(44544), RI.A(44548));
            this.infoPanel.TabIndex = RI.A(44552);
            this.warningLabel.Anchor = (AnchorStyles)RI.A(44556);
            this.warningLabel.Font = new Font(QI.A(17647), RI.eiu(44560), (FontStyle)RI.A(44564), (GraphicsUnit)RI.A(44568), (byte)RI.A(44572));
            this.warningLabel.ForeColor = Color.Red;
            this.warningLabel.Location = new Point(RI.A(44576), RI.A(44580));
            this.warningLabel.Margin = new Padding(RI.A(44584), RI.A(44588), RI.A(44592), RI.A(44596));
            this.warningLabel.Name = QI.A(24133);
            this.warningLabel.Size = new Size(RI.A(44600), RI.A(44604));
            this.warningLabel.TabIndex = RI.A(44608);
            this.warningLabel.Text = QI.A(24172);
            this.progressPanel.Controls.Add((Control)this.statusLabel);
            this.progressPanel.Location = new Point(RI.A(44612), RI.A(44616));
            this.progressPanel.Margin = new Padding(RI.A(44620), RI.A(44624), RI.A(44628), RI.A(44632));
            this.progressPanel.Name = QI.A(24207);
            this.progressPanel.Size = new Size(RI.A(44636), RI.A(44640));
            this.progressPanel.TabIndex = RI.A(44644);
            this.statusLabel.Anchor = (AnchorStyles)RI.A(44648);
            this.statusLabel.AutoSize = RI.A(44652) != 0;
            this.statusLabel.Font = new Font(QI.A(17647), RI.eiu(44656), (FontStyle)RI.A(44660), (GraphicsUnit)RI.A(44664), (byte)RI.A(44668));
            this.statusLabel.Location = new Point(RI.A(44672), RI.A(44676));
            this.statusLabel.Margin = new Padding(RI.A(44680), RI.A(44684), RI.A(44688), RI.A(44692));
            this.statusLabel.Name = QI.A(24238);
            this.statusLabel.Size = new Size(RI.A(44696), RI.A(44700));
            this.statusLabel.TabIndex = RI.A(44704);
            this.statusLabel.Text = QI.A(18203);
            this.AutoScaleDimensions = new SizeF(RI.eiu(44708), RI.eiu(44712));
            this.AutoScaleMode = (AutoScaleMode)RI.A(44716);
            this.BackColor = SystemColors.Window;
            this.CancelButton = (IButtonControl)this.cancelButton;
            this.ClientSize = new Size(RI.A(44720), RI.A(44724));
            this.ControlBox = RI.A(44728) != 0;
            this.Controls.Add((Control)this.infoPanel);
            this.Controls.Add((Control)this.progressPanel);
            this.Controls.Add((Control)this.headerPanel);
            this.Controls.Add((Control)this.buttonPanel);
            this.FormBorderStyle = (FormBorderStyle)RI.A(44732);
            this.Margin = new Padding(RI.A(44736), RI.A(44740), RI.A(44744), RI.A(44748));
            this.MaximizeBox = RI.A(44752) != 0;
            this.MinimizeBox = RI.A(44756) != 0;
            this.Name = QI.A(24265);
            this.ShowInTaskbar = RI.A(44760) != 0;
            this.StartPosition = (FormStartPosition)RI.A(44764);
            this.Text = QI.A(24265);
            this.Load += new EventHandler(this.Form_Load);
            this.FormClosing += new FormClosingEventHandler(this.B);
            this.buttonPanel.ResumeLayout(RI.A(44768) != 0);
            this.buttonPanel.PerformLayout();
            this.headerPanel.ResumeLayout(RI.A(44772) != 0);
            this.infoPanel.ResumeLayout(RI.A(44776) != 0);
            this.progressPanel.ResumeLayout(RI.A(44780) != 0);
            this.progressPanel.PerformLayout();
            this.ResumeLayout(RI.A(44784) != 0);
        }
    }
}

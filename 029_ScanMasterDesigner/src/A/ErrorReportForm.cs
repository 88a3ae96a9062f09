/*
 * Dialog that shows an error and lets the user add a comment, send a report, save it to a file or
 * close. On load the info panel is shown; Send swaps in the status panel and runs SendReport on a
 * new thread. Failures are routed through OnSendCompleted, which uses Invoke so the status
 * controls are changed on the UI thread. ReportArgs must be assigned before the form loads,
 * because ShowInfo, SendReport and OnSaveClick all read it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ScanMasterDesigner.Framework;

namespace A
{
	internal partial class ErrorReportForm : System.Windows.Forms.Form
	{
		public ErrorReportForm()
		{
			this.InitializeComponent();
		}

		private void OnSendClick(object sender, EventArgs e)
		{
			try
			{
				this.saveButton.Visible = (IDL.A(22008) != 0);
				this.sendButton.Visible = (IDL.A(22012) != 0);
				this.closeButton.Text = ErrorReportStrings.SendingButtonText;
				this.ShowStatus();
				// A new thread is created on each click, so a Retry after a failure starts a fresh
				// send; sendThread keeps only the latest thread for OnCloseClick.
				this.sendThread = new Thread(new ThreadStart(this.SendReport));
				this.sendThread.Start();
			}
			catch (Exception ex)
			{
				// A failure while starting the send takes the same route as a failure inside it,
				// so the user sees the error in the status label.
				bool checkExe = IDL.A(22016) != 0;
				this.OnSendCompleted(null, new ReportSentEventArgs(checkExe, ex));
			}
		}

		private void SendReport()
		{
			try
			{
				bool flag = HEL.A(this.ReportArgs.Exception);
			}
			catch (Exception ex)
			{
				// This runs on the worker thread, which is why OnSendCompleted marshals to the UI
				// thread instead of touching controls directly.
				this.OnSendCompleted(null, new ReportSentEventArgs(IDL.A(22020) != 0, ex));
			}
		}

		private void OnSendCompleted(object message, ReportSentEventArgs args)
		{
			try
			{
				object[] parameters = new object[IDL.A(22024)];
				parameters[IDL.A(22028)] = args;
				// Invoke blocks the worker until updateCallback has run on the UI thread; if the
				// form has already closed, Invoke throws and the catch drops the result.
				base.Invoke(this.updateCallback, parameters);
			}
			catch
			{
			}
		}

		private void UpdateStatus(object message, ReportSentEventArgs args)
		{
			try
			{
				if (args.Sent)
				{
					this.closeButton.Text = ErrorReportStrings.CloseButtonText;
					this.statusLabel.Text = ErrorReportStrings.SentText;
				}
				else
				{
					// On failure the send button is relabelled as Retry, so clicking it again runs
					// OnSendClick from the start.
					this.statusLabel.Text = args.Error.Message;
					this.sendButton.Visible = (IDL.A(22032) != 0);
					this.sendButton.Text = ErrorReportStrings.RetryText;
				}
			}
			catch
			{
			}
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			try
			{
				this.InitializeSendCallbacks();
				this.ShowInfo();
			}
			catch
			{
			}
		}

		private void ShowInfo()
		{
			try
			{
				this.statusPanel.Visible = (IDL.A(22040) != 0);
				this.infoPanel.Visible = (IDL.A(22044) != 0);
				this.infoPanel.Dock = (DockStyle)IDL.A(22048);
				// If ReportArgs is unset, the exception here is swallowed and the labels keep
				// their designer texts.
				this.messageLabel.Text = this.ReportArgs.Message;
				this.titleLabel.Text = string.Format(ErrorReportStrings.HeaderFormat, HEL.Caption);
				this.descriptionLabel.Text = string.Format(ErrorReportStrings.DescriptionFormat, HEL.Caption);
			}
			catch
			{
			}
		}

		private void ShowStatus()
		{
			try
			{
				this.infoPanel.Visible = (IDL.A(22052) != 0);
				this.statusPanel.Visible = (IDL.A(22056) != 0);
				this.statusPanel.Dock = (DockStyle)IDL.A(22060);
				this.statusLabel.Text = ErrorReportStrings.SendingText;
			}
			catch
			{
			}
		}

		private void OnSaveClick(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = ErrorReportStrings.SaveDialogTitle;
				saveFileDialog.DefaultExt = ErrorReportStrings.ReportFileExtension;
				saveFileDialog.Filter = ErrorReportStrings.ReportFileFilter;
				// The directory and file name are applied only when set and longer than the IDL.A
				// threshold; otherwise the dialog's defaults stay.
				if (this.ReportArgs.SaveDirectory != null)
				{
					bool flag2 = this.ReportArgs.SaveDirectory.Length > IDL.A(22064);
					if (flag2)
					{
						saveFileDialog.InitialDirectory = this.ReportArgs.SaveDirectory;
					}
				}
				bool flag3 = this.ReportArgs.SaveFileName != null && this.ReportArgs.SaveFileName.Length > IDL.A(22068);
				if (flag3)
				{
					saveFileDialog.FileName = this.ReportArgs.SaveFileName;
				}
				// The report is written and the form closed only when the dialog result equals the
				// IDL.A value; any other result leaves the form open.
				bool flag4 = (int)saveFileDialog.ShowDialog() == IDL.A(22072);
				if (flag4)
				{
					HEL.A(this.ReportArgs.Exception, saveFileDialog.FileName);
					base.Close();
				}
			}
			catch (Exception ex)
			{
				// A failed save is shown in a message box, and the form stays open so the user can
				// save again or send instead.
				DialogResult dialogResult = MessageBox.Show(string.Format(ErrorReportStrings.SaveErrorMessageFormat, ex.Message), string.Format(ErrorReportStrings.SaveErrorCaptionFormat, HEL.Title), (MessageBoxButtons)IDL.A(22076), (MessageBoxIcon)IDL.A(22080));
			}
		}

		private void OnCloseClick(object sender, EventArgs e)
		{
			try
			{
				// Stops a send that is still running so its worker cannot Invoke into a closed
				// form.
				if (this.sendThread != null)
				{
					if (this.sendThread.IsAlive)
					{
						this.sendThread.Abort();
					}
				}
				base.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Every edit stores the current comment text in HEL.Note, so the text at send time is what
		/// gets used.
		/// </summary>
		private void OnCommentChanged(object sender, EventArgs e)
		{
			HEL.Note = this.commentTextBox.Text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls, taking layout numbers from IDL.A and IDL.afx and texts from HDL.A,
		/// with layout suspended until all of them are set. The info and status panels are both
		/// added to the form, and ShowInfo and ShowStatus keep only one of them visible.
		/// closeButton is also the CancelButton, so Escape closes the form through OnCloseClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.sendButton = new Button();
			this.closeButton = new Button();
			this.saveButton = new Button();
			this.buttonPanel = new Panel();
			this.commentTextBox = new TextBox();
			this.commentLabel = new Label();
			this.headerPanel = new Panel();
			this.headerLabel = new Label();
			this.titleLabel = new Label();
			this.descriptionLabel = new Label();
			this.infoPanel = new Panel();
			this.messageLabel = new Label();
			this.statusPanel = new Panel();
			this.statusLabel = new Label();
			this.buttonPanel.SuspendLayout();
			this.headerPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.statusPanel.SuspendLayout();
			base.SuspendLayout();
			this.sendButton.Anchor = (AnchorStyles)IDL.A(22084);
			this.sendButton.Location = new System.Drawing.Point(IDL.A(22088), IDL.A(22092));
			this.sendButton.Margin = new Padding(IDL.A(22096), IDL.A(22100), IDL.A(22104), IDL.A(22108));
			this.sendButton.Name = (HDL.A(65191));
			this.sendButton.Size = new System.Drawing.Size(IDL.A(22112), IDL.A(22116));
			this.sendButton.TabIndex = (IDL.A(22120));
			this.sendButton.Text = (HDL.A(65206));
			this.sendButton.UseVisualStyleBackColor = (IDL.A(22124) != 0);
			this.sendButton.Click += new EventHandler(this.OnSendClick);
			this.closeButton.Anchor = (AnchorStyles)IDL.A(22128);
			this.closeButton.DialogResult = (DialogResult)IDL.A(22132);
			this.closeButton.Location = new System.Drawing.Point(IDL.A(22136), IDL.A(22140));
			this.closeButton.Margin = new Padding(IDL.A(22144), IDL.A(22148), IDL.A(22152), IDL.A(22156));
			this.closeButton.Name = (HDL.A(65241));
			this.closeButton.Size = new System.Drawing.Size(IDL.A(22160), IDL.A(22164));
			this.closeButton.TabIndex = (IDL.A(22168));
			this.closeButton.Text = (HDL.A(41936));
			this.closeButton.UseVisualStyleBackColor = (IDL.A(22172) != 0);
			this.closeButton.Click += new EventHandler(this.OnCloseClick);
			this.saveButton.Anchor = (AnchorStyles)IDL.A(22176);
			this.saveButton.Location = new System.Drawing.Point(IDL.A(22180), IDL.A(22184));
			this.saveButton.Margin = new Padding(IDL.A(22188), IDL.A(22192), IDL.A(22196), IDL.A(22200));
			this.saveButton.Name = (HDL.A(65264));
			this.saveButton.Size = new System.Drawing.Size(IDL.A(22204), IDL.A(22208));
			this.saveButton.TabIndex = (IDL.A(22212));
			this.saveButton.Text = (HDL.A(65291));
			this.saveButton.UseVisualStyleBackColor = (IDL.A(22216) != 0);
			this.saveButton.Click += new EventHandler(this.OnSaveClick);
			this.buttonPanel.Controls.Add(this.commentTextBox);
			this.buttonPanel.Controls.Add(this.commentLabel);
			this.buttonPanel.Controls.Add(this.sendButton);
			this.buttonPanel.Controls.Add(this.closeButton);
			this.buttonPanel.Controls.Add(this.saveButton);
			this.buttonPanel.Dock = (DockStyle)IDL.A(22220);
			this.buttonPanel.Location = new System.Drawing.Point(IDL.A(22224), IDL.A(22228));
			this.buttonPanel.Margin = new Padding(IDL.A(22232), IDL.A(22236), IDL.A(22240), IDL.A(22244));
			this.buttonPanel.Name = (HDL.A(39877));
			this.buttonPanel.Size = new System.Drawing.Size(IDL.A(22248), IDL.A(22252));
			this.buttonPanel.TabIndex = (IDL.A(22256));
			this.commentTextBox.Anchor = (AnchorStyles)IDL.A(22260);
			this.commentTextBox.Location = new System.Drawing.Point(IDL.A(22264), IDL.A(22268));
			this.commentTextBox.Margin = new Padding(IDL.A(22272), IDL.A(22276), IDL.A(22280), IDL.A(22284));
			this.commentTextBox.Name = (HDL.A(65322));
			this.commentTextBox.Size = new System.Drawing.Size(IDL.A(22288), IDL.A(22292));
			this.commentTextBox.TabIndex = (IDL.A(22296));
			this.commentTextBox.TextChanged += new EventHandler(this.OnCommentChanged);
			this.commentLabel.Location = new System.Drawing.Point(IDL.A(22300), IDL.A(22304));
			this.commentLabel.Margin = new Padding(IDL.A(22308), IDL.A(22312), IDL.A(22316), IDL.A(22320));
			this.commentLabel.Name = (HDL.A(65339));
			this.commentLabel.Size = new System.Drawing.Size(IDL.A(22324), IDL.A(22328));
			this.commentLabel.TabIndex = (IDL.A(22332));
			this.commentLabel.Text = (HDL.A(65356));
			this.commentLabel.TextAlign = (ContentAlignment)IDL.A(22336);
			this.headerPanel.BackColor = SystemColors.Highlight;
			this.headerPanel.Controls.Add(this.headerLabel);
			this.headerPanel.Dock = (DockStyle)IDL.A(22340);
			this.headerPanel.ForeColor = SystemColors.HighlightText;
			this.headerPanel.Location = new System.Drawing.Point(IDL.A(22344), IDL.A(22348));
			this.headerPanel.Margin = new Padding(IDL.A(22352), IDL.A(22356), IDL.A(22360), IDL.A(22364));
			this.headerPanel.Name = (HDL.A(39890));
			this.headerPanel.Size = new System.Drawing.Size(IDL.A(22368), IDL.A(22372));
			this.headerPanel.TabIndex = (IDL.A(22376));
			this.headerLabel.Font = new System.Drawing.Font(HDL.A(49197), IDL.afx(22380), (FontStyle)IDL.A(22384), (GraphicsUnit)IDL.A(22388), (byte)IDL.A(22392));
			this.headerLabel.Location = new System.Drawing.Point(IDL.A(22396), IDL.A(22400));
			this.headerLabel.Margin = new Padding(IDL.A(22404), IDL.A(22408), IDL.A(22412), IDL.A(22416));
			this.headerLabel.Name = (HDL.A(65496));
			this.headerLabel.Size = new System.Drawing.Size(IDL.A(22420), IDL.A(22424));
			this.headerLabel.TabIndex = (IDL.A(22428));
			this.headerLabel.Text = (HDL.A(65517));
			this.titleLabel.Anchor = (AnchorStyles)IDL.A(22432);
			this.titleLabel.Font = new Font(HDL.A(49197), IDL.afx(22436), (FontStyle)IDL.A(22440), (GraphicsUnit)IDL.A(22444), (byte)IDL.A(22448));
			this.titleLabel.Location = new System.Drawing.Point(IDL.A(22452), IDL.A(22456));
			this.titleLabel.Margin = new Padding(IDL.A(22460), IDL.A(22464), IDL.A(22468), IDL.A(22472));
			this.titleLabel.Name = (HDL.A(65532));
			this.titleLabel.Size = new System.Drawing.Size(IDL.A(22476), IDL.A(22480));
			this.titleLabel.TabIndex = (IDL.A(22484));
			this.titleLabel.Text = (HDL.A(65559));
			this.descriptionLabel.Anchor = (AnchorStyles)IDL.A(22488);
			this.descriptionLabel.Location = new System.Drawing.Point(IDL.A(22492), IDL.A(22496));
			this.descriptionLabel.Margin = new Padding(IDL.A(22500), IDL.A(22504), IDL.A(22508), IDL.A(22512));
			this.descriptionLabel.Name = (HDL.A(65582));
			this.descriptionLabel.Size = new System.Drawing.Size(IDL.A(22516), IDL.A(22520));
			this.descriptionLabel.TabIndex = (IDL.A(22524));
			this.descriptionLabel.Text = (HDL.A(65631));
			this.infoPanel.Controls.Add(this.messageLabel);
			this.infoPanel.Controls.Add(this.descriptionLabel);
			this.infoPanel.Controls.Add(this.titleLabel);
			this.infoPanel.Location = new System.Drawing.Point(IDL.A(22528), IDL.A(22532));
			this.infoPanel.Margin = new Padding(IDL.A(22536), IDL.A(22540), IDL.A(22544), IDL.A(22548));
			this.infoPanel.Name = (HDL.A(65678));
			this.infoPanel.Size = new System.Drawing.Size(IDL.A(22552), IDL.A(22556));
			this.infoPanel.TabIndex = (IDL.A(22560));
			this.messageLabel.Anchor = (AnchorStyles)IDL.A(22564);
			this.messageLabel.Font = new Font(HDL.A(49197), IDL.afx(22568), (FontStyle)IDL.A(22572), (GraphicsUnit)IDL.A(22576), (byte)IDL.A(22580));
			this.messageLabel.ForeColor = System.Drawing.Color.Red;
			this.messageLabel.Location = new System.Drawing.Point(IDL.A(22584), IDL.A(22588));
			this.messageLabel.Margin = new Padding(IDL.A(22592), IDL.A(22596), IDL.A(22600), IDL.A(22604));
			this.messageLabel.Name = (HDL.A(65717));
			this.messageLabel.Size = new System.Drawing.Size(IDL.A(22608), IDL.A(22612));
			this.messageLabel.TabIndex = (IDL.A(22616));
			this.messageLabel.Text = (HDL.A(65756));
			this.statusPanel.Controls.Add(this.statusLabel);
			this.statusPanel.Location = new System.Drawing.Point(IDL.A(22620), IDL.A(22624));
			this.statusPanel.Margin = new Padding(IDL.A(22628), IDL.A(22632), IDL.A(22636), IDL.A(22640));
			this.statusPanel.Name = (HDL.A(65791));
			this.statusPanel.Size = new System.Drawing.Size(IDL.A(22644), IDL.A(22648));
			this.statusPanel.TabIndex = (IDL.A(22652));
			this.statusLabel.Anchor = (AnchorStyles)IDL.A(22656);
			this.statusLabel.AutoSize = (IDL.A(22660) != 0);
			this.statusLabel.Font = new System.Drawing.Font(HDL.A(49197), IDL.afx(22664), (FontStyle)IDL.A(22668), (GraphicsUnit)IDL.A(22672), (byte)IDL.A(22676));
			this.statusLabel.Location = new System.Drawing.Point(IDL.A(22680), IDL.A(22684));
			this.statusLabel.Margin = new Padding(IDL.A(22688), IDL.A(22692), IDL.A(22696), IDL.A(22700));
			this.statusLabel.Name = (HDL.A(65822));
			this.statusLabel.Size = new System.Drawing.Size(IDL.A(22704), IDL.A(22708));
			this.statusLabel.TabIndex = (IDL.A(22712));
			this.statusLabel.Text = (HDL.A(65849));
			base.AutoScaleDimensions = new System.Drawing.SizeF(IDL.afx(22716), IDL.afx(22720));
			base.AutoScaleMode = (AutoScaleMode)IDL.A(22724);
			this.BackColor = SystemColors.Window;
			base.CancelButton = this.closeButton;
			base.ClientSize = new System.Drawing.Size(IDL.A(22728), IDL.A(22732));
			base.ControlBox = (IDL.A(22736) != 0);
			base.Controls.Add(this.infoPanel);
			base.Controls.Add(this.statusPanel);
			base.Controls.Add(this.headerPanel);
			base.Controls.Add(this.buttonPanel);
			base.FormBorderStyle = (FormBorderStyle)IDL.A(22740);
			base.Margin = new Padding(IDL.A(22744), IDL.A(22748), IDL.A(22752), IDL.A(22756));
			base.MaximizeBox = (IDL.A(22760) != 0);
			base.MinimizeBox = (IDL.A(22764) != 0);
			base.Name = (HDL.A(65862));
			base.ShowInTaskbar = (IDL.A(22768) != 0);
			base.StartPosition = (FormStartPosition)IDL.A(22772);
			this.Text = (HDL.A(65862));
			base.Load += new EventHandler(this.OnFormLoad);
			base.FormClosing += new FormClosingEventHandler(this.AbortSendOnClosing);
			this.buttonPanel.ResumeLayout(IDL.A(22776) != 0);
			this.buttonPanel.PerformLayout();
			this.headerPanel.ResumeLayout(IDL.A(22780) != 0);
			this.infoPanel.ResumeLayout(IDL.A(22784) != 0);
			this.statusPanel.ResumeLayout(IDL.A(22788) != 0);
			this.statusPanel.PerformLayout();
			base.ResumeLayout(IDL.A(22792) != 0);
		}

		/// <summary>
		/// Null until the first send; only the latest thread is kept.
		/// </summary>
		private Thread sendThread;

		/// <summary>
		/// Public so the caller can set the report before showing the form.
		/// </summary>
		public ErrorReportEventArgs ReportArgs;

		private ReportSentEventHandler reportCallback;

		private ReportSentEventHandler updateCallback;

		private IContainer components;

		private Button sendButton;

		private Button closeButton;

		private Button saveButton;

		private Panel buttonPanel;

		private Panel headerPanel;

		private Label headerLabel;

		private Label titleLabel;

		private Label descriptionLabel;

		private Panel infoPanel;

		private Label messageLabel;

		private Panel statusPanel;

		private Label statusLabel;

		private Label commentLabel;

		private TextBox commentTextBox;
	}
}

/*
 * A modal dialog that installs a license file picked by the user as license.dat one directory
 * above the current working directory. The user chooses a file with btnExport, which puts its path
 * in the text box. btnImport reads that path, checks that the file exists and is named
 * license.dat, asks before overwriting an existing target, and copies the file through
 * CopyLicenseFile. A successful copy sets DialogResult to OK, which closes the dialog. Every
 * message box uses MessageBoxOptions.DefaultDesktopOnly when Session.InMatlab is true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Management;
using System.IO;
using Ixtador.Framework;

namespace Ixtador.Framework.Security
{
	/// <summary>
	/// The layout is fixed at 600x500 with no control box, so the user can leave only through btnOK
	/// or a successful import.
	/// </summary>
	public class FormLicenseRequest : Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox groupOptions;
		private System.Windows.Forms.TextBox lblExportAuthInfoFileName;
		private System.Windows.Forms.TextBox lblImportAuthInfoFileName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblFingerprint;
		private System.Windows.Forms.Label lblMachineName;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnExport;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components;

		public FormLicenseRequest()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLicenseRequest));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.groupOptions = new System.Windows.Forms.GroupBox();
            this.lblExportAuthInfoFileName = new System.Windows.Forms.TextBox();
            this.lblImportAuthInfoFileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblFingerprint = new System.Windows.Forms.Label();
            this.lblMachineName = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.groupOptions);
            this.panel1.Controls.Add(this.lblExportAuthInfoFileName);
            this.panel1.Controls.Add(this.lblImportAuthInfoFileName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.lblFingerprint);
            this.panel1.Controls.Add(this.lblMachineName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 500);
            this.panel1.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(176, 432);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 24);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(168, 328);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(344, 24);
            this.btnImport.TabIndex = 20;
            this.btnImport.Text = "Choose &File";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(168, 248);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(344, 24);
            this.btnExport.TabIndex = 19;
            this.btnExport.Text = "Export &Authorization Information";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // groupOptions
            // 
            this.groupOptions.Location = new System.Drawing.Point(80, 206);
            this.groupOptions.Name = "groupOptions";
            this.groupOptions.Size = new System.Drawing.Size(432, 9);
            this.groupOptions.TabIndex = 16;
            this.groupOptions.TabStop = false;
            // 
            // lblExportAuthInfoFileName
            // 
            this.lblExportAuthInfoFileName.Location = new System.Drawing.Point(169, 280);
            this.lblExportAuthInfoFileName.Name = "lblExportAuthInfoFileName";
            this.lblExportAuthInfoFileName.Size = new System.Drawing.Size(344, 20);
            this.lblExportAuthInfoFileName.TabIndex = 18;
            // 
            // lblImportAuthInfoFileName
            // 
            this.lblImportAuthInfoFileName.Location = new System.Drawing.Point(169, 360);
            this.lblImportAuthInfoFileName.Name = "lblImportAuthInfoFileName";
            this.lblImportAuthInfoFileName.ReadOnly = true;
            this.lblImportAuthInfoFileName.Size = new System.Drawing.Size(344, 20);
            this.lblImportAuthInfoFileName.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(81, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(432, 48);
            this.label1.TabIndex = 15;
            this.label1.Text = "$Export_Message";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(81, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 32);
            this.label3.TabIndex = 14;
            this.label3.Text = "Machine Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(81, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(144, 24);
            this.label4.TabIndex = 13;
            this.label4.Text = "Fingerprint:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFingerprint
            // 
            this.lblFingerprint.Location = new System.Drawing.Point(233, 128);
            this.lblFingerprint.Name = "lblFingerprint";
            this.lblFingerprint.Size = new System.Drawing.Size(280, 24);
            this.lblFingerprint.TabIndex = 12;
            this.lblFingerprint.Text = "<2cjd-)xcje-sdlc-2dc)-cejwl]";
            this.lblFingerprint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMachineName
            // 
            this.lblMachineName.Location = new System.Drawing.Point(233, 96);
            this.lblMachineName.Name = "lblMachineName";
            this.lblMachineName.Size = new System.Drawing.Size(280, 24);
            this.lblMachineName.TabIndex = 11;
            this.lblMachineName.Text = resources.GetString("lblMachineName.Text");
            this.lblMachineName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormLicenseRequest
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(600, 500);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormLicenseRequest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IXTADOR Licensing Information";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns true when the copy succeeds, or when both paths are the same string and no copy
		/// is attempted. It returns false after showing a message on an access or I/O error. Any
		/// other exception reaches the caller.
		/// </summary>
		private static bool CopyLicenseFile(string sourceFile, string destinationFile)
		{
			try
			{
				// This is an exact string comparison, so two different spellings of the same file
				// still go to File.Copy, which overwrites the destination.
				if (sourceFile != destinationFile)
					File.Copy(sourceFile, destinationFile, true);

				return true;
			}
			catch(System.UnauthorizedAccessException ex)
			{
				// The value 0 means no extra options, so outside Matlab the box behaves normally.
				MessageBoxOptions options = (MessageBoxOptions)(Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0);

				DialogResult result = MessageBox.Show(Strings.IMPORTDENIED, Title.ACAD, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);

				return false;
			}
			catch(System.IO.IOException ioe)
			{
				// UnauthorizedAccessException is caught first, so this branch covers the remaining
				// I/O failures, such as a locked target file.
				MessageBoxOptions options = (Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0);

				DialogResult result = MessageBox.Show(Strings.COULDNTWRITE + Strings.NOREGISTRY, Title.ACAD, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);

				return false;
			}
		}

        #region Events
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			// The path comes from the text box that btnExport_Click fills. Empty text does
			// nothing.
			if(lblExportAuthInfoFileName.Text != null)
			{
                if (lblExportAuthInfoFileName.Text.Length > 0)
                {
                    // The typed path passes through StringExtensions.RemoveWhiteSpace before the
                    // FileInfo is built.
                    FileInfo file = new FileInfo(StringExtensions.RemoveWhiteSpace(lblExportAuthInfoFileName.Text));

                    if (file.Exists)
                    {
                        // The match is exact and case-sensitive, so "License.dat" falls to the
                        // else branch and nothing is copied.
                        if (file.Name == "license.dat")
                        {
                            // Example: with a current directory of C:\App\bin, the target is
                            // C:\App\bin\..\license.dat, which is C:\App\license.dat.
                            string fileName = Environment.CurrentDirectory + "\\.." + "\\license.dat";

                            // ask before replacing an existing license file...
                            if (file.FullName != fileName && File.Exists(fileName))
                            {
                                MessageBoxOptions options = (MessageBoxOptions)(Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0);

                                // Only Yes continues. No leaves the dialog open with nothing
                                // copied.
                                if (MessageBox.Show(Strings.PROMPTOVERWRITE, Title.ACAD, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.Yes)
                                {
                                    if (CopyLicenseFile(file.FullName, fileName))
                                    {
                                        DialogResult res = MessageBox.Show(Strings.LICENSE_APPLIED, Title.RESTARTREQUIRED, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                                        // Assigning DialogResult on a modal form closes it and
                                        // returns OK to ShowDialog.
                                        DialogResult = DialogResult.OK;
                                    }
                                }
                            }
                            else
                            {
                                if (CopyLicenseFile(file.FullName, fileName))
                                {
                                    MessageBoxOptions options = (MessageBoxOptions)(Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0);

                                    DialogResult result = MessageBox.Show(Strings.LICENSE_APPLIED, Title.ACAD, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                                    DialogResult = DialogResult.OK;

                                }
                            }
                        }
                        else
                        {
                            // A file with any other name is not copied. Only the RESTARTACAD
                            // message is shown.
                            MessageBoxOptions options = (MessageBoxOptions)(Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0);

                            DialogResult result = MessageBox.Show(Strings.RESTARTACAD, Title.ACAD, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                        }
                    }
                    else
                    {
                        // The path was typed or picked, but no file exists there.
                        MessageBoxOptions options = (MessageBoxOptions)(Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0);

                        DialogResult result = MessageBox.Show(Strings.DIDNTFINDLICFILE, Title.ACAD, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                    }
                }
			}
		}

		/// <summary>
		/// The designer also sets DialogResult.OK on this button, so the dialog closes on click
		/// either way.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			// Cancelling the picker leaves the current path in the text box unchanged.
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = Strings.DATAFILES;

			if(dialog.ShowDialog() == DialogResult.OK)
				lblExportAuthInfoFileName.Text = dialog.FileName;
		}
		#endregion
    }
}

/*
 * Lets the user choose how the application is licensed and saves that choice as LicenseConfig.xml
 * in ApplicationFolders.LicenseFileFolder. The choices are the LicenseUser option
 * (chxUseSimulation), a license file, or a dongle. The constructor reads any saved choice through
 * GetExistingMechanism and checks the matching radio option, and LoadForm fills in the machine
 * fingerprint. The radio handlers enable the license-file panel only for the file option. On OK,
 * ClickOnOK checks the choice: it looks for a dongle, or copies the chosen license file next to
 * the executable. On failure it shows an error and sets Cancel, then WriteLicenseFile serializes
 * the result. SetLicenseMechanism does the same write without showing the dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Xml;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Security;
using ScanMasterDesigner.License;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar;

namespace ScanMasterDesigner.Framework
{
	internal class LicenseRequestForm_old : Office2007Form
	{
		/// <summary>
		/// Identifier passed to IxtadorLicenseProvider.GetFingerprint in LoadForm, taken from
		/// MsgStr.CpuIdName when the form is created.
		/// </summary>
		string m_strCpuIdName = MsgStr.CpuIdName;
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.PanelEx panelEx1;
		private DevComponents.DotNetBar.Controls.CheckBoxX chxEnterDongle;
		private DevComponents.DotNetBar.Controls.CheckBoxX chxEnterLicenseFile;
		private DevComponents.DotNetBar.Controls.CheckBoxX chxUseSimulation;
		private DevComponents.DotNetBar.LabelX labelX1;
		/// <summary>
		/// Holds the fingerprint and license-path boxes; ChangedCheckValue enables it only while
		/// the license-file option is checked.
		/// </summary>
		private DevComponents.DotNetBar.PanelEx panelEx2;
		private DevComponents.DotNetBar.Controls.TextBoxX tbxFingerprintKey;
		private DevComponents.DotNetBar.LabelX labelX2;
		private DevComponents.DotNetBar.Controls.TextBoxX tbxLicenseFilePathName;
		private DevComponents.DotNetBar.LabelX labelX3;
		private DevComponents.DotNetBar.ButtonX btnOK;
		private DevComponents.DotNetBar.ButtonX btnCancel;

		public LicenseRequestForm_old()
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();

			// Preselects the radio option that matches the saved config; a value outside these
			// three cases leaves every option unchecked.
			LicenseMechanism licenseMechanism = GetExistingMechanism();
			switch (licenseMechanism)
			{
				case LicenseMechanism.LicenseUser:
					chxUseSimulation.Checked = true;
					break;
				case LicenseMechanism.UseLicenseFile:
					chxEnterLicenseFile.Checked = true;
					break;
				case LicenseMechanism.Dongle:
					chxEnterDongle.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Reads back the file that WriteLicenseFile writes. A missing file gives LicenseUser. A
		/// LicenseMechanism element directly under a top-level LicenseConfig element gives its
		/// parsed text. A readable file without that element gives Dongle, and any load or parse
		/// failure gives UseLicenseFile.
		/// </summary>
		static LicenseMechanism GetExistingMechanism()
		{
			string licenseConfigFileName = Path.Combine(ApplicationFolders.LicenseFileFolder, "LicenseConfig.xml");

			if (!File.Exists(licenseConfigFileName))
				return LicenseMechanism.LicenseUser;

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(licenseConfigFileName);
				foreach(XmlNode node in doc.ChildNodes)
				{
					if (node.Name == "LicenseConfig")
					{
						foreach(XmlNode node1 in node.ChildNodes)
						{
							if (node1.Name == "LicenseMechanism")
							{
								// This Enum.Parse overload is case-sensitive, so text that differs
								// only in case throws and lands in the catch, yielding
								// UseLicenseFile.
								return (LicenseMechanism)Enum.Parse(typeof(LicenseMechanism), node1.InnerText);
							}
						}
					}
				}
				return LicenseMechanism.Dongle;
			}
			catch
			{
				return LicenseMechanism.UseLicenseFile;
			}
		}

		/// <summary>
		/// Maps the checked option to a mechanism and persists it; btnOK already carries
		/// DialogResult.OK from the designer, and the error branches set Cancel instead. Example:
		/// with the dongle option checked but CheckForDongle returning false, the error is shown,
		/// Cancel is set, and selected keeps its starting UseLicenseFile value, which is then
		/// written.
		/// </summary>
		private void ClickOnOK(object sender, EventArgs e)
		{
			LicenseMechanism selected = LicenseMechanism.UseLicenseFile;
			if (chxUseSimulation.Checked)
			{
				selected = LicenseMechanism.LicenseUser;
			}
			else if(chxEnterDongle.Checked)
			{
				if (FeatureManager.CheckForDongle())
				{
					selected = LicenseMechanism.Dongle;
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					MessageBoxOptions options =
						System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
					string message = MsgStr.ErrorMsg_FeatureManager_DongleNotFound;
					string caption = Ixtador.Framework.ApplicationInformation.ApplicationName;
					DialogResult result = 
						MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, options);
					this.DialogResult = DialogResult.Cancel;
				}
			}
			else if (chxEnterLicenseFile.Checked)
			{
				bool found = false;
				// Only an absolute path is accepted; a relative entry, or a path to a file that
				// doesn't exist, ends in the not-found message below.
				if (Path.IsPathRooted(tbxLicenseFilePathName.Text))
				{
					string sourceFileName = Path.GetFullPath(tbxLicenseFilePathName.Text);
					if (new FileInfo(sourceFileName).Exists)
					{
						string destFileName = Path.Combine(Application.StartupPath, MsgStr.ScanMasterDesignerUserLicensePathName);
						// The copy is skipped when the chosen file already is the destination,
						// compared ignoring case, because File.Copy onto itself fails; File.Copy
						// also refuses to overwrite, hence the delete first.
						if (0 != string.Compare(sourceFileName, destFileName, StringComparison.CurrentCultureIgnoreCase))
						{
							if (File.Exists(destFileName))
								File.Delete(destFileName);
							File.Copy(tbxLicenseFilePathName.Text, destFileName);
						}
						found = true;
						selected = LicenseMechanism.UseLicenseFile;
						this.DialogResult = DialogResult.OK;
					}
				}

				if (!found)
				{
					MessageBoxOptions options =
						System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
					string message = MsgStr.ErrorMsg_LicenseRequester_LicenseFileNotFound;
					string caption = Ixtador.Framework.ApplicationInformation.ApplicationName;
					DialogResult result = 
						MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, options);
					this.DialogResult = DialogResult.Cancel;
				}
			}

			if (selected != LicenseMechanism.None)
			{
				WriteLicenseFile(selected);
			}
		}

		/// <summary>
		/// Serializes a LicenseConfig holding only the mechanism; the StreamWriter replaces any
		/// existing file at the same path GetExistingMechanism reads.
		/// </summary>
		static void WriteLicenseFile(LicenseMechanism licenseMechanism)
		{
			string licenseConfigFileName = Path.Combine(ApplicationFolders.LicenseFileFolder, "LicenseConfig.xml");

			LicenseConfig licenseConfig = new LicenseConfig();
			licenseConfig.LicenseMechanism = licenseMechanism;

			StreamWriter sw = new StreamWriter(licenseConfigFileName);
			FastXmlSerializer.Serialize(sw, licenseConfig);
			sw.Close();
		}

		private void ClickOnCancel(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wired to all three radio options, so every change re-evaluates whether the license-file
		/// panel is usable.
		/// </summary>
		private void ChangedCheckValue(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			panelEx2.Enabled = chxEnterLicenseFile.Checked;
			panelEx2.Refresh();
		}

		private void ClickOnFingerprintKeyCopy(object sender, EventArgs e)
		{
			System.Windows.Forms.Clipboard.SetText(tbxFingerprintKey.Text);
		}

		/// <summary>
		/// Prefills the dialog with the expected license file name; choosing a file copies its path
		/// into the box and enables OK.
		/// </summary>
		private void ClickOnLicenseFileNameBrowse(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.FileName = MsgStr.ScanMasterDesignerUserLicensePathName;
			string name = MsgStr.UserLicenseFilterName;
			openFileDialog.Filter = name + MsgStr.UserLicenseFilter;
			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				tbxLicenseFilePathName.Text = openFileDialog.FileName;
				btnOK.Enabled = true;
			}
		}

		/// <summary>
		/// Writes the config directly, without showing the dialog.
		/// </summary>
		public static void SetLicenseMechanism(LicenseMechanism licenseMechanism)
		{
			WriteLicenseFile(licenseMechanism);
		}

		private void LoadForm(object sender, EventArgs e)
		{
			// Computed on Load rather than in the constructor; the custom button on this box
			// copies this text to the clipboard.
			this.tbxFingerprintKey.Text = Ixtador.Framework.Security.IxtadorLicenseProvider.GetFingerprint(m_strCpuIdName);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 디자이너에서 생성한 코드 
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseRequestForm_old));
			this.labelX2 = new DevComponents.DotNetBar.LabelX();
			this.labelX3 = new DevComponents.DotNetBar.LabelX();
			this.btnOK = new DevComponents.DotNetBar.ButtonX();
			this.btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.chxEnterDongle = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
			this.tbxFingerprintKey = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.tbxLicenseFilePathName = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.chxEnterLicenseFile = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.chxUseSimulation = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.panelEx2.SuspendLayout();
			this.panelEx1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelX2
			// 
			resources.ApplyResources(this.labelX2, "labelX2");
			this.labelX2.Name = "labelX2";
			// 
			// labelX3
			// 
			resources.ApplyResources(this.labelX3, "labelX3");
			this.labelX3.Name = "labelX3";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.ClickOnOK);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.ClickOnCancel);
			// 
			// chxEnterDongle
			// 
			resources.ApplyResources(this.chxEnterDongle, "chxEnterDongle");
			this.chxEnterDongle.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.chxEnterDongle.Name = "chxEnterDongle";
			this.chxEnterDongle.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ChangedCheckValue);
			// 
			// panelEx2
			// 
			resources.ApplyResources(this.panelEx2, "panelEx2");
			this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.panelEx2.Controls.Add(this.tbxFingerprintKey);
			this.panelEx2.Controls.Add(this.tbxLicenseFilePathName);
			this.panelEx2.Controls.Add(this.labelX2);
			this.panelEx2.Controls.Add(this.labelX3);
			this.panelEx2.Name = "panelEx2";
			this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelEx2.Style.GradientAngle = 90;
			// 
			// tbxFingerprintKey
			// 
			resources.ApplyResources(this.tbxFingerprintKey, "tbxFingerprintKey");
			// 
			// 
			// 
			this.tbxFingerprintKey.Border.Class = "TextBoxBorder";
			this.tbxFingerprintKey.ButtonCustom.DisplayPosition = ((int)(resources.GetObject("tbxFingerprintKey.ButtonCustom.DisplayPosition")));
			this.tbxFingerprintKey.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("tbxFingerprintKey.ButtonCustom.Image")));
			this.tbxFingerprintKey.ButtonCustom.Text = resources.GetString("tbxFingerprintKey.ButtonCustom.Text");
			this.tbxFingerprintKey.ButtonCustom.Visible = true;
			this.tbxFingerprintKey.ButtonCustom2.DisplayPosition = ((int)(resources.GetObject("tbxFingerprintKey.ButtonCustom2.DisplayPosition")));
			this.tbxFingerprintKey.ButtonCustom2.Image = ((System.Drawing.Image)(resources.GetObject("tbxFingerprintKey.ButtonCustom2.Image")));
			this.tbxFingerprintKey.ButtonCustom2.Text = resources.GetString("tbxFingerprintKey.ButtonCustom2.Text");
			this.tbxFingerprintKey.Name = "tbxFingerprintKey";
			this.tbxFingerprintKey.ButtonCustomClick += new System.EventHandler(this.ClickOnFingerprintKeyCopy);
			// 
			// tbxLicenseFilePathName
			// 
			resources.ApplyResources(this.tbxLicenseFilePathName, "tbxLicenseFilePathName");
			// 
			// 
			// 
			this.tbxLicenseFilePathName.Border.Class = "TextBoxBorder";
			this.tbxLicenseFilePathName.ButtonCustom.DisplayPosition = ((int)(resources.GetObject("tbxLicenseFilePathName.ButtonCustom.DisplayPosition")));
			this.tbxLicenseFilePathName.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("tbxLicenseFilePathName.ButtonCustom.Image")));
			this.tbxLicenseFilePathName.ButtonCustom.Text = resources.GetString("tbxLicenseFilePathName.ButtonCustom.Text");
			this.tbxLicenseFilePathName.ButtonCustom.Visible = true;
			this.tbxLicenseFilePathName.ButtonCustom2.DisplayPosition = ((int)(resources.GetObject("tbxLicenseFilePathName.ButtonCustom2.DisplayPosition")));
			this.tbxLicenseFilePathName.ButtonCustom2.Image = ((System.Drawing.Image)(resources.GetObject("tbxLicenseFilePathName.ButtonCustom2.Image")));
			this.tbxLicenseFilePathName.ButtonCustom2.Text = resources.GetString("tbxLicenseFilePathName.ButtonCustom2.Text");
			this.tbxLicenseFilePathName.Name = "tbxLicenseFilePathName";
			this.tbxLicenseFilePathName.ButtonCustomClick += new System.EventHandler(this.ClickOnLicenseFileNameBrowse);
			// 
			// chxEnterLicenseFile
			// 
			resources.ApplyResources(this.chxEnterLicenseFile, "chxEnterLicenseFile");
			this.chxEnterLicenseFile.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.chxEnterLicenseFile.Name = "chxEnterLicenseFile";
			this.chxEnterLicenseFile.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ChangedCheckValue);
			// 
			// chxUseSimulation
			// 
			resources.ApplyResources(this.chxUseSimulation, "chxUseSimulation");
			this.chxUseSimulation.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.chxUseSimulation.Name = "chxUseSimulation";
			this.chxUseSimulation.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ChangedCheckValue);
			// 
			// panelEx1
			// 
			resources.ApplyResources(this.panelEx1, "panelEx1");
			this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.panelEx1.Controls.Add(this.labelX1);
			this.panelEx1.Controls.Add(this.chxEnterDongle);
			this.panelEx1.Controls.Add(this.chxUseSimulation);
			this.panelEx1.Controls.Add(this.chxEnterLicenseFile);
			this.panelEx1.Controls.Add(this.panelEx2);
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelEx1.Style.GradientAngle = 90;
			// 
			// labelX1
			// 
			resources.ApplyResources(this.labelX1, "labelX1");
			this.labelX1.Name = "labelX1";
			// 
			// LicenseRequestForm_old
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ControlBox = false;
			this.Controls.Add(this.panelEx1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "LicenseRequestForm_old";
			this.TitleText = "License Request";
			this.Load += new System.EventHandler(this.LoadForm);
			this.panelEx2.ResumeLayout(false);
			this.panelEx2.PerformLayout();
			this.panelEx1.ResumeLayout(false);
			this.panelEx1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

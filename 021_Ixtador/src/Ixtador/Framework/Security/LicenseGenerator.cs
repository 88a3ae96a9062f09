/*
 * Edits license data held in a typed DataSet, made of customer rows and per-workstation
 * authorization rows, and writes it out as an XML license file carrying an enveloped XML digital
 * signature made with the RSA key from PrivateKeyXml. A DataGrid and bound text and date controls
 * show the data. The product combo filters the views by Workstation_ID, and the category combo and
 * the current row keep each other in step through two handlers guarded by InUpdate. Saving writes
 * the DataSet XML, then reloads that file, signs it and overwrites it. Opening clears the DataSet
 * and reads a chosen file with DTDs prohibited. The constructor's data setup runs only when the
 * license type is not ELITE, and PrivateKeyXml and FingerprintContents are only read here, so the
 * host assigns them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

namespace Ixtador.Framework.Security
{
	/// <summary>
	/// License Generator Component
	/// </summary>
	public class LicenseGenerator : System.Windows.Forms.UserControl
	{
		#region Private Members

		/// <summary>
		/// Raised by OnProductSelectionChanged while it moves the category combo to match the
		/// current row, so OnAuthorizationInfoPositionChanged does not write that selection back
		/// into the row.
		/// </summary>
		private bool m_bInUpdate;
		private string m_private_Key_Xml;
		private string m_fingerPrintContents;
		private string m_default_License_File_Name;
		/// <summary>
		/// Source of the DataGrid; its RowFilter follows the product combo.
		/// </summary>
		private DataView m_authorizationView;
		/// <summary>
		/// Built over the same table and given the same RowFilter as m_authorizationView.
		/// </summary>
		private DataView m_productsView;

		#endregion

		#region Private Controls

		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.DataGridTextBoxColumn workstationID;
		private System.Windows.Forms.DataGridTextBoxColumn workstationName;
		private System.Windows.Forms.DataGridBoolColumn enableWorkstation;
		private System.Windows.Forms.DataGridBoolColumn enableBugTracker;
		private System.Windows.Forms.DataGridBoolColumn enableProbeCoreManager;
		private System.Windows.Forms.Button addCustomerInformationButton;
		private System.Windows.Forms.Button openLicenseButton;
		private System.Windows.Forms.DataGridTableStyle authorizationInfoTableStyle;
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, so it stays null when the
		/// constructor's setup is skipped.
		/// </summary>
		private DataSetAuthorizationInfo authorizationInfoDataSet;
		private System.Windows.Forms.Panel customerInformationPanel;
		private System.Windows.Forms.Label customerNameLabel;
		private System.Windows.Forms.TextBox textBoxCustomerName;
		private System.Windows.Forms.Label customerEmailLabel;
		private System.Windows.Forms.TextBox textBoxEmailCustomer;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartDateTime;
		private System.Windows.Forms.Label startDateLabel;
		private System.Windows.Forms.Label endDateLabel;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndDateTime;
		private System.Windows.Forms.Label categoryLabel;
		private System.Windows.Forms.ComboBox comboBoxCategory;
		private System.Windows.Forms.Button btnfingerPrint;
		private System.Windows.Forms.Panel publicAuthorizationInformationGroupBox;
		private System.Windows.Forms.GroupBox publicPrivateAuthorizationInformationGroupBox;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Button addAuthorizationInfoButton;
		private System.Windows.Forms.Label authorizationInfoLabel;
		private System.Windows.Forms.TabControl tabControlProductList;
		private System.Windows.Forms.Panel panelProduct;
		private System.Windows.Forms.Label productListLabel;
		private System.Windows.Forms.ComboBox productListComboBox;
		private System.Windows.Forms.TabPage tabPageAdvanced;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Button btnOpenK;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary> 
		public LicenseGenerator()
		{
			InitializeComponent();

			// Ordinal, case-sensitive match: only the exact text ELITE skips the data setup and
			// event wiring below.
			if(String.Compare(LicenseUtil.LicenseType.ToString(), "ELITE", StringComparison.Ordinal) != 0)
			{
				this.m_default_License_File_Name = "IxtadorLicense.lic";
				this.authorizationInfoDataSet = new DataSetAuthorizationInfo();
				RefreshProductList();
				this.m_authorizationView = new DataView(this.authorizationInfoDataSet.AuthorizationInfo);
				this.m_productsView = new DataView(this.authorizationInfoDataSet.AuthorizationInfo);
				// InitializeComponent sets DataMember to AuthorizationInfo; it is cleared here
				// because the source is now a DataView, which has no member of that name.
				this.dataGrid.DataMember = String.Empty;
				this.dataGrid.DataSource = this.m_authorizationView;
				this.textBoxCustomerName.DataBindings.Add(new Binding("Text", this.authorizationInfoDataSet, "Company_Name"));
				this.textBoxEmailCustomer.DataBindings.Add(new Binding("Text", this.authorizationInfoDataSet, "Email_Address"));
				this.dateTimePickerStartDateTime.DataBindings.Add(new Binding("Text", this.authorizationInfoDataSet, "ValidFrom"));
				this.dateTimePickerEndDateTime.DataBindings.Add(new Binding("Text", this.authorizationInfoDataSet, "ValidTo"));
				((CurrencyManager)this.BindingContext[this.authorizationInfoDataSet, "AuthorizationInfo"]).PositionChanged += new EventHandler(this.OnProductSelectionChanged);
				// Set before SelectedIndexChanged is hooked, so this first selection does not run
				// OnAuthorizationInfoPositionChanged, which would show a prompt while the table is
				// still empty.
				this.comboBoxCategory.SelectedIndex = 0;

				// comboBoxCategory writes into the current row, and productListComboBox changes
				// the row filter.
				this.comboBoxCategory.SelectedIndexChanged += new EventHandler(this.OnAuthorizationInfoPositionChanged);
				this.productListComboBox.SelectedIndexChanged += new EventHandler(this.OnProdcutComboBoxSelectedIndexChanged);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Copied into new customer rows and, by the fingerprint button, into the current
		/// authorization row.
		/// </summary>
		public string FingerprintContents
		{
			get { return this.m_fingerPrintContents;}
			set {this.m_fingerPrintContents = value;}
		}

		public string DefaultLicenseFileName
		{
			get {return this.m_default_License_File_Name;}
			set {this.m_default_License_File_Name = value;}
		}

		/// <summary>
		/// See m_bInUpdate.
		/// </summary>
		private bool InUpdate
		{
			get { return this.m_bInUpdate; }
			set { this.m_bInUpdate = value;}
		}

		/// <summary>
		/// Used to build the signing key on save and handed to the license provider before a file
		/// is opened.
		/// </summary>
		public string PrivateKeyXml
		{
			get { return this.m_private_Key_Xml;}
			set {this.m_private_Key_Xml = value;}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Runs before a save: it marks all rows of both tables as unchanged, then only informs the
		/// user when there are no authorization rows or the current row has an empty FingerPrint.
		/// It never stops the save.
		/// </summary>
		private void InitializingAuthorizationDataSet()
		{
			this.authorizationInfoDataSet.CustomerInfo.AcceptChanges();
			this.authorizationInfoDataSet.AuthorizationInfo.AcceptChanges();

			CurrencyManager cm = (CurrencyManager)this.BindingContext[this.authorizationInfoDataSet, "AuthorizationInfo"];
			if(cm.Count > 0)
			{
				string distributorName = 
					(((DataRowView)cm.Current)["FingerPrint"]) as string;

				if(distributorName == null || distributorName.Length == 0)
				{
                    // The RightToLeft resource must be text Convert.ToBoolean accepts, such as
                    // True or False; otherwise a FormatException is thrown here.
                    MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString
                                               ("RightToLeft").ToString()))?
                        MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

					DialogResult result = MessageBox.Show("Note:  No distributor settings yet detected.",
						LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information,
						MessageBoxDefaultButton.Button1, MessBoxOptions);
				}
			}
			else
			{
                MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString("RightToLeft").ToString()))?
                    MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

                DialogResult result = MessageBox.Show("Note:  This might be the first authorization request.",
                      LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Information,
					  MessageBoxDefaultButton.Button1, MessBoxOptions);
			}
		}

		/// <summary>
		/// Signs an in-memory document the same way SignXmlFile does, but does not save it.
		/// </summary>
		private void SignXmlDoc(XmlDocument doc)
		{
			
			// Create the SignedXml message.
			SignedXml signedXml = new SignedXml(doc);

			// Add the key to the SignedXml message.
			signedXml.SigningKey = Authorization.CreateKeyPair(this.m_private_Key_Xml);

			// The SignedInfo is canonicalized with the W3C C14N algorithm without comments before
			// it is signed.
			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;

			
			// Create a reference to be signed
			Reference reference = new Reference("");
			// An empty URI makes the reference cover the whole document.
			reference.Uri = "";

			// The enveloped transform leaves the Signature element out of the digest, so appending
			// the signature to the signed document does not change its own digest. The argument
			// true keeps comments in the transform output.
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(true));
			
			// Add the reference to the SignedXml message
			signedXml.AddReference(reference);

			// Compute the signature.
			signedXml.ComputeSignature();

			// Get the XML representation of the signature 
			// and append it to the document.

			XmlElement xmlSignature = signedXml.GetXml();
			// The Signature element becomes the last child of the root element.
			XmlNode newNode = doc.DocumentElement.AppendChild(xmlSignature);
		}

		/// <summary>
		/// Loads the file just written by WriteXml, signs it, and rewrites the same path with the
		/// Signature element added under the root.
		/// </summary>
		private void SignXmlFile(string fileName)
		{
			
			// Load the file.
			XmlDocument doc = new XmlDocument();

			// Whitespace nodes are kept, so the digest is computed over the document as it was
			// loaded.
			doc.PreserveWhitespace = true;
			doc.Load(fileName);

			// Create the SignedXml message.
			SignedXml signedXml = new SignedXml(doc);

			// Add the key to the SignedXml message.
			signedXml.SigningKey = Authorization.CreateKeyPair(this.m_private_Key_Xml);

			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;

			
			// Create a reference to be signed
			Reference reference = new Reference("");
			reference.Uri = "";

			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(true));

			// Add the reference to the SignedXml message
			signedXml.AddReference(reference);

			// Compute the signature.
			signedXml.ComputeSignature();

			// Get the XML representation of the signature 
			// and append it to the document.

			XmlElement xmlSignature = signedXml.GetXml();
			XmlNode newNode = doc.DocumentElement.AppendChild(xmlSignature);

			// Constructs a new file
			FileStream	fileStream = File.Open(fileName, FileMode.Create);
			// File.Open with FileMode.Create truncates the file that was loaded above, so the
			// signed document replaces the unsigned one.
			XmlTextWriter xmlWriter = new XmlTextWriter(fileStream, Encoding.UTF8);
			xmlWriter.Formatting = System.Xml.Formatting.Indented;
			
			// Resave out XML message containing the signature
			doc.WriteTo(xmlWriter);
			xmlWriter.Flush();
			xmlWriter.Close();
			fileStream.Close();

		}

		/// <summary>
		/// Returns the full text of an embedded manifest resource. An unknown name gives a null
		/// stream, and the StreamReader constructor then throws ArgumentNullException.
		/// </summary>
		private string GetXmlResourceTemplate(string xmlResourceNamed)
		{
			Stream xmlStream = GetType().Assembly.GetManifestResourceStream(xmlResourceNamed);
			StreamReader xmlStreamReader = new StreamReader(xmlStream);
			string xmlResourceContent = xmlStreamReader.ReadToEnd();
			xmlStreamReader.Close();
			xmlStream.Close();

			return xmlResourceContent;
	
		}

		/// <summary>
		/// Opens or creates the named RSA container in the machine key store and writes the key
		/// pair as XML to two files in the current directory. Because the container is named,
		/// repeated calls reuse the same stored key.
		/// </summary>
		private static void GeneratePublicPrivateKeyXmlSignature()
		{
			CspParameters cspParams = new CspParameters();
			cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
			cspParams.KeyContainerName = "Ixtador.Xml.Signature.Pair";
			// Per CspParameters, key number 2 selects the signature key rather than the exchange
			// key.
			cspParams.KeyNumber = 2;

			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
			// true includes the private parameters. The public-only form below is what a verifier
			// needs.
			string RSA = rsa.ToXmlString(true);
			string RSAPublicKey = rsa.ToXmlString(false);

			XmlDocument doc;
			XmlTextWriter xmlWriter;


			doc = new XmlDocument();
			doc.LoadXml(RSA);
			// Relative paths resolve against the process's current directory.
			xmlWriter = new XmlTextWriter(@"PrivateKeyAuthorizeSignature.xml", Encoding.UTF8);
			doc.WriteTo(xmlWriter);
			xmlWriter.Flush();

			doc.RemoveAll();
			doc.LoadXml(RSAPublicKey);
			xmlWriter = new XmlTextWriter(@"PublicKeyAuthorizeSignature.xml", Encoding.UTF8);
			doc.WriteTo(xmlWriter);
			xmlWriter.Flush();
		}

		/// <summary>
		/// Filters both views to rows whose Workstation_ID equals the selected product. Selecting
		/// the text Evaluation leaves the previous filters in place.
		/// </summary>
		private void OnCategoryLicenseSelectionChanged()
		{
			if(!this.productListComboBox.Text.Equals("Evaluation"))
			{
				// Single quotes are doubled for RowFilter syntax, for example O'Neil becomes
				// Workstation_ID = 'O''Neil'.
				this.m_productsView.RowFilter = 
					"Workstation_ID = '" + this.productListComboBox.Text.Replace("'", "''") + "'";
				this.m_authorizationView.RowFilter = 
					"Workstation_ID = '" + this.productListComboBox.Text.Replace("'", "''") + "'";
			}

		}

		/// <summary>
		/// Replaces any customer row with one placeholder row: a default name and email, the
		/// current time as both dates, the Evaluation category and the current FingerprintContents.
		/// </summary>
		private void AddCustomerInformationButtonClicked()
		{
			this.authorizationInfoDataSet.CustomerInfo.Clear();
			DataSetAuthorizationInfo.CustomerInfoRow customerInfoRow = 
				this.authorizationInfoDataSet.CustomerInfo.AddCustomerInfoRow("Customer Name",
				"customer@mail.example",
				DateTime.Now,
				DateTime.Now,
				LicenseCategory.Evaluation.ToString(),
				this.m_fingerPrintContents);

		}

		/// <summary>
		/// The DataSet is written without a schema and then signed in place. If signing throws
		/// anything other than ApplicationException, the unsigned file stays on disk and the
		/// exception leaves this method.
		/// </summary>
		private void SaveLicenseToolStripMenuItemClicked()
		{
			try
			{
				// checking if the customer information was completed
				InitializingAuthorizationDataSet();

				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "Licence files (*.lic)|*.lic";
				saveFileDialog.AddExtension = true;
				saveFileDialog.FileName = this.m_default_License_File_Name;
				if(saveFileDialog.ShowDialog() == DialogResult.OK)
				{

					this.authorizationInfoDataSet.WriteXml(saveFileDialog.FileName, XmlWriteMode.IgnoreSchema);
					SignXmlFile(saveFileDialog.FileName);
				}
			}
			catch(System.ApplicationException exception)
			{
                MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString("RightToLeft").ToString()))?
                    MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

				DialogResult dialogResult = MessageBox.Show(exception.Message, 
					LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1,MessBoxOptions);
			}
		}

		/// <summary>
		/// Only XmlException is caught. Other errors, such as I/O failures, propagate to the
		/// caller.
		/// </summary>
		private void OpenLicenseToolStripmenuItemClicked()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Licence files (*.lic)|*.lic";
			openFileDialog.AddExtension = true;
			openFileDialog.FileName = this.m_default_License_File_Name;
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// The provider receives the key before any rows are read.
					LicenseUtil.IxtadorLicenseProvider.SetLicenseKey(this.m_private_Key_Xml);
					// Cleared before reading, so a file that fails to parse leaves the previous
					// data gone and possibly some rows from the failed read.
					this.authorizationInfoDataSet.Clear();
					XmlReaderSettings readerSettings = new XmlReaderSettings();
					// A file with a DOCTYPE raises XmlException, which lands in the catch below.
					// With a null resolver, no external resources are fetched.
					readerSettings.DtdProcessing = DtdProcessing.Prohibit;
					readerSettings.XmlResolver = null;
					using(XmlReader xmlReader = XmlReader.Create(openFileDialog.FileName, readerSettings))
					{
						this.authorizationInfoDataSet.ReadXml(xmlReader);
					}
					((CurrencyManager)this.BindingContext[this.authorizationInfoDataSet, "AuthorizationInfo"]).Refresh();
					RefreshProductList();
				}
				catch(System.Xml.XmlException)
				{
					MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString("RightToLeft").ToString()))?
                        MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

                    DialogResult result = MessageBox.Show("Cannot load the selected Licence file", 
						LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessBoxOptions);
				}
				
			} 
		}

		/// <summary>
		/// Hooked to comboBoxCategory. It writes the chosen category's name into
		/// AuthorizationCategory of the current row, or prompts for customer information when the
		/// table has no rows.
		/// </summary>
		private void OnAuthorizationInfoPositionChanged(object sender, System.EventArgs e)
		{
			if(!this.InUpdate)
			{
				CurrencyManager cm = (CurrencyManager)this.BindingContext[this.authorizationInfoDataSet, "AuthorizationInfo"];
				if(cm.Count > 0)
				{
					DataRowView drv = cm.Current as DataRowView;
					if(drv != null)
					{
						drv.BeginEdit();
						// Index 0 is Probe, 1 is UXO and 2 is ProbeUXO. Any other index, such as
						// -1 with nothing selected, leaves the column untouched.
						switch(comboBoxCategory.SelectedIndex)
						{
							case 0:
						drv["AuthorizationCategory"] = LicenseCategory.Probe.ToString();
								break;
							case 1:
						drv["AuthorizationCategory"] = LicenseCategory.UXO.ToString();
								break;
							case 2:
						drv["AuthorizationCategory"] = LicenseCategory.ProbeUXO.ToString();
								break;
						}

						drv.EndEdit();
					}
				}
				else
				{
                    MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString("RightToLeft").ToString()))?
                        MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

					DialogResult result = MessageBox.Show("Please add a Customer information first",
						LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information,
						MessageBoxDefaultButton.Button1, MessBoxOptions);
				}
			}
		}

		/// <summary>
		/// Hooked to PositionChanged of the AuthorizationInfo binding. It moves comboBoxCategory to
		/// the row's category, the reverse of OnAuthorizationInfoPositionChanged, while InUpdate
		/// blocks that handler.
		/// </summary>
		private void OnProductSelectionChanged(object sender, System.EventArgs e)
		{
			this.InUpdate = true;			
			this.comboBoxCategory.SuspendLayout();

			CurrencyManager cm = (CurrencyManager)sender;
			if(cm.Count > 0)
			{
				DataRowView drv = cm.Current as DataRowView;
				if(drv != null)
				{
					string licenseLabel = drv["AuthorizationCategory"].ToString();
					// Enum.Parse is case-sensitive and throws ArgumentException for text that is
					// not a LicenseCategory name. A value that parses but is not one of the three
					// cases, such as Evaluation, leaves the combo unchanged.
					switch((LicenseCategory)Enum.Parse(typeof(LicenseCategory),licenseLabel))
					{
						case LicenseCategory.Probe:
							this.comboBoxCategory.SelectedIndex = 0;
							break;
						case LicenseCategory.UXO:
							this.comboBoxCategory.SelectedIndex = 1;
							break;
						case LicenseCategory.ProbeUXO:
							this.comboBoxCategory.SelectedIndex = 2;
							break;
					}
				}

				this.comboBoxCategory.ResumeLayout(false);
				this.InUpdate = false;
			}

		}
		
		/// <summary>
		/// Wired to addAuthorizationInfoButton; it creates the placeholder customer row.
		/// </summary>
		private void OnComputeButtonClicked(object sender, System.EventArgs e)
		{
			AddCustomerInformationButtonClicked();
		}
		
		/// <summary>
		/// Wired to btnfingerPrint; it copies FingerprintContents into FingerPrint of the current
		/// authorization row.
		/// </summary>
		private void OnPasteFingerPrintButtonClick(object sender, System.EventArgs e)
		{
			string fingerPrintContents = Convert.ToString(this.m_fingerPrintContents);

			CurrencyManager cm = (CurrencyManager)this.BindingContext[this.authorizationInfoDataSet, "AuthorizationInfo"];
			if(cm.Count > 0)
			{
				DataRowView drv = cm.Current as DataRowView;
				if(drv != null)
				{
					drv.BeginEdit();
					drv["FingerPrint"] = fingerPrintContents;
					drv.EndEdit();
				}
			}
			else
			{
                MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString("RightToLeft").ToString()))?
                    MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

				DialogResult result = MessageBox.Show("Please add a Customer information first",
					LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
					MessageBoxButtons.OK,
					MessageBoxIcon.Information,
					MessageBoxDefaultButton.Button1, MessBoxOptions);
			}
		}

		/// <summary>
		/// Wired to addCustomerInformationButton.
		/// </summary>
		private void OnOpenLicenseFileButtonClicked(object sender, System.EventArgs e)
		{
			OpenLicenseToolStripmenuItemClicked();
		}

		/// <summary>
		/// Wired to openLicenseButton.
		/// </summary>
		private void OnSaveLicenseFileButtonClicked(object sender, System.EventArgs e)
		{
			SaveLicenseToolStripMenuItemClicked();
		}

		private void OnProdcutComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnCategoryLicenseSelectionChanged();
		}

		/// <summary>
		/// Wired to btnOpenK. FrmAdd receives every workstation ID already in the product combo and
		/// the currently selected one, and on OK the entry is added through a license object built
		/// over this DataSet.
		/// </summary>
		private void OnAddAuthorizationInfoButtonClicked(object sender, System.EventArgs e)
		{
			FrmAdd frmAdd = new FrmAdd();

			//Displaying existing authorization information list to avoid duplicate entries of
			//workstation
			foreach (string workstation in this.productListComboBox.Items)
			{
				frmAdd.AddExistingWorkstation(workstation);
			}
			frmAdd.DisplayExitingWorkstationConfiguration(this.productListComboBox.Text);
			if (frmAdd.ShowDialog() == DialogResult.OK)
			{
				IxtadorLicenseProvider ixtadorLicenseProvider = LicenseUtil.IxtadorLicenseProvider;
				// The category combo's item text must match a LicenseCategory name exactly, or
				// Enum.Parse throws.
				LicenseCategory licenseCategory = (LicenseCategory)Enum.Parse(typeof(LicenseCategory), this.comboBoxCategory.Text);
				IxtadorLicense ixtadorLicense = ixtadorLicenseProvider.CreateLicense(this.authorizationInfoDataSet, licenseCategory);
				// An ID already in the license is not added again; the user is told instead.
				if(!ixtadorLicense.ContainsWorkstation(frmAdd.WorkstationID))
				{
					ixtadorLicense.SetWorkstationConfiguration(frmAdd.WorkstationID, frmAdd.WorkstationName, frmAdd.IsWorkstationEnabled);
				}
				else
				{
					frmAdd.DialogResult = DialogResult.None;					

                    MessageBoxOptions MessBoxOptions = (Convert.ToBoolean(LicenseUtil.ResourceManager.GetString("RightToLeft").ToString()))?
                        MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

					DialogResult result = MessageBox.Show("Workstationd ID already exists. Please check Workstation information ",
						LicenseUtil.ResourceManager.GetString("IXTADOR_Platform").ToString(),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information,
						MessageBoxDefaultButton.Button1, MessBoxOptions);
				}
				// Both objects are ended on either path, and then any new ID is added to the
				// product combo.
				ixtadorLicense.EndEdit();
				frmAdd.EndEdit();
				RefreshProductList();
			}
		}

		/// <summary>
		/// Replaces all rows with the given list in list order, then rebuilds both views and
		/// rebinds the grid.
		/// </summary>
		private void FillAuthorizationInfo(IList<AuthorizationInfo> authorizationInfoList)
		{
			this.authorizationInfoDataSet.Clear();
			for(int i = 0; i<authorizationInfoList.Count; i++)
			{
				AuthorizationInfo authorizationInfo = authorizationInfoList[i];
				AddAuthorizationInfo(authorizationInfo.AuthorizationCategory, authorizationInfo.WorkstationInformation,
					authorizationInfo.EnableProbeCoreManager, authorizationInfo.EnableBugTracker,
					authorizationInfo.EnableWorkstation, authorizationInfo.UsePublicKey,
					authorizationInfo.ValidTo);

			}
			RefreshProductList();
			// The new views have no RowFilter, so the grid shows every row until the product combo
			// changes again.
			this.m_authorizationView = new DataView(this.authorizationInfoDataSet.AuthorizationInfo);
			this.m_productsView = new DataView(this.authorizationInfoDataSet.AuthorizationInfo);
			this.dataGrid.DataMember = String.Empty;
			this.dataGrid.DataSource = this.m_authorizationView;
		}

		private void AddAuthorizationInfo(string authorizationCategory, string workstationInformation, 
			bool enableProbeCoreManager, bool enableBugTracker, bool enableWorkstation, bool publicKeyEnable, 
			string validTo)
		{
			DataSetAuthorizationInfo.AuthorizationInfoRow authorizationInfoRow = 
				this.authorizationInfoDataSet.AuthorizationInfo.AddAuthorizationInfoRow(authorizationCategory, workstationInformation,
				enableProbeCoreManager, enableBugTracker, enableWorkstation, 
				publicKeyEnable, validTo);
		}

		/// <summary>
		/// Only adds IDs that are missing; entries for rows that were cleared or removed stay in
		/// the combo. For rows A, B, A with A already listed, only B is added.
		/// </summary>
		private void RefreshProductList()
		{
			foreach(DataSetAuthorizationInfo.AuthorizationInfoRow authorizationInfoRow in this.authorizationInfoDataSet.AuthorizationInfo.Rows)
			{
				if(this.productListComboBox.Items.IndexOf(authorizationInfoRow.Workstation_ID) < 0)
				{
					this.productListComboBox.Items.Add(authorizationInfoRow.Workstation_ID);
				}
			}
		}

		/// <summary>
		/// No components container is held, so only the base class is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Public entry that replaces the current authorization rows with the supplied list.
		/// </summary>
		public void AddAuthorizationInfo(IList<AuthorizationInfo> authorizationInfoList)
		{
			FillAuthorizationInfo(authorizationInfoList);
		}		

		/// <summary>
		/// Same path as the save button, including the informational prompts.
		/// </summary>
		public void SaveLicenseFile()
		{
			SaveLicenseToolStripMenuItemClicked();
		}


		/// <summary>
		/// Same path as the open button.
		/// </summary>
		public void OpenLicenseFile()
		{
			OpenLicenseToolStripmenuItemClicked();
		}

		#endregion

        #region This Code Not Seen By Developer
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager IxtaDor_WinResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(LicenseGenerator));
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.authorizationInfoTableStyle = new System.Windows.Forms.DataGridTableStyle();
            this.workstationID = new System.Windows.Forms.DataGridTextBoxColumn();
            this.workstationName = new System.Windows.Forms.DataGridTextBoxColumn();
            this.enableWorkstation = new System.Windows.Forms.DataGridBoolColumn();
            this.enableBugTracker = new System.Windows.Forms.DataGridBoolColumn();
            this.enableProbeCoreManager = new System.Windows.Forms.DataGridBoolColumn();
            this.addCustomerInformationButton = new System.Windows.Forms.Button();
            this.openLicenseButton = new System.Windows.Forms.Button();
            this.customerInformationPanel = new System.Windows.Forms.Panel();
            this.btnfingerPrint = new System.Windows.Forms.Button();
            this.authorizationInfoLabel = new System.Windows.Forms.Label();
            this.addAuthorizationInfoButton = new System.Windows.Forms.Button();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.dateTimePickerEndDateTime = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStartDateTime = new System.Windows.Forms.DateTimePicker();
            this.textBoxEmailCustomer = new System.Windows.Forms.TextBox();
            this.customerEmailLabel = new System.Windows.Forms.Label();
            this.textBoxCustomerName = new System.Windows.Forms.TextBox();
            this.customerNameLabel = new System.Windows.Forms.Label();
            this.startDateLabel = new System.Windows.Forms.Label();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.publicAuthorizationInformationGroupBox = new System.Windows.Forms.Panel();
            this.btnOpenK = new System.Windows.Forms.Button();
            this.publicPrivateAuthorizationInformationGroupBox = new System.Windows.Forms.GroupBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.tabControlProductList = new System.Windows.Forms.TabControl();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.panelProduct = new System.Windows.Forms.Panel();
            this.productListComboBox = new System.Windows.Forms.ComboBox();
            this.productListLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.customerInformationPanel.SuspendLayout();
            this.publicAuthorizationInformationGroupBox.SuspendLayout();
            this.tabControlProductList.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.panelProduct.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.DataMember = "AuthorizationInfo";
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.authorizationInfoTableStyle});
            // 
            // authorizationInfoTableStyle
            // 
            this.authorizationInfoTableStyle.DataGrid = this.dataGrid;
            this.authorizationInfoTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.workstationID,
            this.workstationName,
            this.enableWorkstation,
            this.enableBugTracker,
            this.enableProbeCoreManager});
            this.authorizationInfoTableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.authorizationInfoTableStyle.MappingName = "AuthorizationInfo";
            // 
            // workstationID
            // 
            this.workstationID.Format = "";
            this.workstationID.FormatInfo = null;
            IxtaDor_WinResourceManager.ApplyResources(this.workstationID, "workstationID");
            this.workstationID.ReadOnly = true;
            // 
            // workstationName
            // 
            this.workstationName.Format = "";
            this.workstationName.FormatInfo = null;
            IxtaDor_WinResourceManager.ApplyResources(this.workstationName, "workstationName");
            // 
            // enableWorkstation
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.enableWorkstation, "enableWorkstation");
            this.enableWorkstation.AllowNull = false;
            // 
            // enableBugTracker
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.enableBugTracker, "enableBugTracker");
            this.enableBugTracker.AllowNull = false;
            // 
            // enableProbeCoreManager
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.enableProbeCoreManager, "enableProbeCoreManager");
            this.enableProbeCoreManager.AllowNull = false;
            // 
            // addCustomerInformationButton
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.addCustomerInformationButton, "addCustomerInformationButton");
            this.addCustomerInformationButton.Name = "addCustomerInformationButton";
            this.addCustomerInformationButton.Click += new System.EventHandler(this.OnOpenLicenseFileButtonClicked);
            // 
            // openLicenseButton
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.openLicenseButton, "openLicenseButton");
            this.openLicenseButton.Name = "openLicenseButton";
            this.openLicenseButton.Click += new System.EventHandler(this.OnSaveLicenseFileButtonClicked);
            // 
            // customerInformationPanel
            // 
            this.customerInformationPanel.Controls.Add(this.btnfingerPrint);
            this.customerInformationPanel.Controls.Add(this.authorizationInfoLabel);
            this.customerInformationPanel.Controls.Add(this.addAuthorizationInfoButton);
            this.customerInformationPanel.Controls.Add(this.comboBoxCategory);
            this.customerInformationPanel.Controls.Add(this.categoryLabel);
            this.customerInformationPanel.Controls.Add(this.dateTimePickerEndDateTime);
            this.customerInformationPanel.Controls.Add(this.dateTimePickerStartDateTime);
            this.customerInformationPanel.Controls.Add(this.textBoxEmailCustomer);
            this.customerInformationPanel.Controls.Add(this.customerEmailLabel);
            this.customerInformationPanel.Controls.Add(this.textBoxCustomerName);
            this.customerInformationPanel.Controls.Add(this.customerNameLabel);
            this.customerInformationPanel.Controls.Add(this.startDateLabel);
            this.customerInformationPanel.Controls.Add(this.endDateLabel);
            this.customerInformationPanel.Controls.Add(this.label31);
            IxtaDor_WinResourceManager.ApplyResources(this.customerInformationPanel, "customerInformationPanel");
            this.customerInformationPanel.Name = "customerInformationPanel";
            // 
            // btnfingerPrint
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.btnfingerPrint, "btnfingerPrint");
            this.btnfingerPrint.Name = "btnfingerPrint";
            this.btnfingerPrint.Click += new System.EventHandler(this.OnPasteFingerPrintButtonClick);
            // 
            // authorizationInfoLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.authorizationInfoLabel, "authorizationInfoLabel");
            this.authorizationInfoLabel.Name = "authorizationInfoLabel";
            // 
            // addAuthorizationInfoButton
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.addAuthorizationInfoButton, "addAuthorizationInfoButton");
            this.addAuthorizationInfoButton.Name = "addAuthorizationInfoButton";
            this.addAuthorizationInfoButton.Click += new System.EventHandler(this.OnComputeButtonClicked);
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            IxtaDor_WinResourceManager.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.Items.AddRange(new object[] {
            IxtaDor_WinResourceManager.GetString("comboBoxCategory.Items"),
            IxtaDor_WinResourceManager.GetString("comboBoxCategory.Items1"),
            IxtaDor_WinResourceManager.GetString("comboBoxCategory.Items2")});
            this.comboBoxCategory.Name = "comboBoxCategory";
            // 
            // categoryLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.categoryLabel, "categoryLabel");
            this.categoryLabel.Name = "categoryLabel";
            // 
            // dateTimePickerEndDateTime
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.dateTimePickerEndDateTime, "dateTimePickerEndDateTime");
            this.dateTimePickerEndDateTime.Name = "dateTimePickerEndDateTime";
            // 
            // dateTimePickerStartDateTime
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.dateTimePickerStartDateTime, "dateTimePickerStartDateTime");
            this.dateTimePickerStartDateTime.Name = "dateTimePickerStartDateTime";
            // 
            // textBoxEmailCustomer
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.textBoxEmailCustomer, "textBoxEmailCustomer");
            this.textBoxEmailCustomer.Name = "textBoxEmailCustomer";
            // 
            // customerEmailLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.customerEmailLabel, "customerEmailLabel");
            this.customerEmailLabel.Name = "customerEmailLabel";
            // 
            // textBoxCustomerName
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.textBoxCustomerName, "textBoxCustomerName");
            this.textBoxCustomerName.Name = "textBoxCustomerName";
            // 
            // customerNameLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.customerNameLabel, "customerNameLabel");
            this.customerNameLabel.Name = "customerNameLabel";
            // 
            // startDateLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.startDateLabel, "startDateLabel");
            this.startDateLabel.Name = "startDateLabel";
            // 
            // endDateLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.endDateLabel, "endDateLabel");
            this.endDateLabel.Name = "endDateLabel";
            // 
            // label31
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // publicAuthorizationInformationGroupBox
            // 
            this.publicAuthorizationInformationGroupBox.Controls.Add(this.btnOpenK);
            this.publicAuthorizationInformationGroupBox.Controls.Add(this.publicPrivateAuthorizationInformationGroupBox);
            this.publicAuthorizationInformationGroupBox.Controls.Add(this.openLicenseButton);
            this.publicAuthorizationInformationGroupBox.Controls.Add(this.addCustomerInformationButton);
            IxtaDor_WinResourceManager.ApplyResources(this.publicAuthorizationInformationGroupBox, "publicAuthorizationInformationGroupBox");
            this.publicAuthorizationInformationGroupBox.Name = "publicAuthorizationInformationGroupBox";
            // 
            // btnOpenK
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.btnOpenK, "btnOpenK");
            this.btnOpenK.Name = "btnOpenK";
            this.btnOpenK.Click += new System.EventHandler(this.OnAddAuthorizationInfoButtonClicked);
            // 
            // publicPrivateAuthorizationInformationGroupBox
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.publicPrivateAuthorizationInformationGroupBox, "publicPrivateAuthorizationInformationGroupBox");
            this.publicPrivateAuthorizationInformationGroupBox.Name = "publicPrivateAuthorizationInformationGroupBox";
            this.publicPrivateAuthorizationInformationGroupBox.TabStop = false;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            IxtaDor_WinResourceManager.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            IxtaDor_WinResourceManager.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // tabControlProductList
            // 
            this.tabControlProductList.Controls.Add(this.tabPageAdvanced);
            IxtaDor_WinResourceManager.ApplyResources(this.tabControlProductList, "tabControlProductList");
            this.tabControlProductList.Name = "tabControlProductList";
            this.tabControlProductList.SelectedIndex = 0;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.tabPageAdvanced.Controls.Add(this.dataGrid);
            IxtaDor_WinResourceManager.ApplyResources(this.tabPageAdvanced, "tabPageAdvanced");
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = false;
            // 
            // panelProduct
            // 
            this.panelProduct.Controls.Add(this.productListComboBox);
            this.panelProduct.Controls.Add(this.productListLabel);
            IxtaDor_WinResourceManager.ApplyResources(this.panelProduct, "panelProduct");
            this.panelProduct.Name = "panelProduct";
            // 
            // productListComboBox
            // 
            this.productListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            IxtaDor_WinResourceManager.ApplyResources(this.productListComboBox, "productListComboBox");
            this.productListComboBox.Name = "productListComboBox";
            // 
            // productListLabel
            // 
            IxtaDor_WinResourceManager.ApplyResources(this.productListLabel, "productListLabel");
            this.productListLabel.Name = "productListLabel";
            // 
            // LicenseGenerator
            // 
            this.Controls.Add(this.tabControlProductList);
            this.Controls.Add(this.panelProduct);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.publicAuthorizationInformationGroupBox);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.customerInformationPanel);
            this.Name = "LicenseGenerator";
            IxtaDor_WinResourceManager.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.customerInformationPanel.ResumeLayout(false);
            this.customerInformationPanel.PerformLayout();
            this.publicAuthorizationInformationGroupBox.ResumeLayout(false);
            this.tabControlProductList.ResumeLayout(false);
            this.tabPageAdvanced.ResumeLayout(false);
            this.panelProduct.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}

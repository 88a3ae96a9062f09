/*
 * Shows the job documents stored on one named scan device in a modal dialog and lets the user
 * reload, rename or delete them. Each action first asks the ScanDeviceManager for a status
 * snapshot. With status 1 it shows the not-connected error, with status 0 it goes ahead, and with
 * a null snapshot or any other status it does nothing. Each list row carries its
 * StoredScanDocumentEntry in Tag, so the rename and delete handlers can pass the entry straight
 * back to the manager. Every method except the constructor passes its exception and locals to CBL
 * and then rethrows.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using ScanMasterDesigner;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace A
{
	internal class ZXK : Office2007Form
	{
		/// <summary>
		/// Set once by the constructor; every device query and operation in the dialog goes through
		/// this manager with deviceName as the key.
		/// </summary>
		private ScanDeviceManager scanDeviceManager;

		private string deviceName;

		private IContainer components = null;

		private System.Windows.Forms.ColumnHeader fileNameColumnHeader;

		private System.Windows.Forms.ColumnHeader locationColumnHeader;

		private ButtonX okButton;

		private ButtonX cancelButton;

		private ButtonX reloadButton;

		private ButtonX renameButton;

		private ButtonX deleteButton;

		private ListViewEx jobListView;

		private GroupPanel groupPanel;

		private PanelEx panel;

		/// <summary>
		/// InitializeComponent must run before RefreshJobList, because the refresh writes to
		/// jobListView, which is created there.
		/// </summary>
		public ZXK(ScanDeviceManager scanDeviceManager, string deviceName)
		{
			InitializeComponent();
			this.scanDeviceManager = scanDeviceManager;
			this.deviceName = deviceName;
			RefreshJobList();
		}

		/// <summary>
		/// Rebuilds the list from the device's stored-document array, one row per entry; an empty
		/// array leaves the list empty. The locals are declared before the try so the catch can
		/// hand their last values to CBL.
		/// </summary>
		private void LoadStoredDocuments()
		{
			string deviceClass = default(string);
			StoredScanDocumentEntry[] entries = default(StoredScanDocumentEntry[]);
			int index = default(int);
			StoredScanDocumentEntry entry = default(StoredScanDocumentEntry);
			ListViewItem flashItem = default(ListViewItem);
			ListViewItem tempItem = default(ListViewItem);
			ListViewItem usbItem = default(ListViewItem);
			try
			{
				// Clearing first keeps repeated reloads from duplicating rows.
				jobListView.Items.Clear();
				StoredScanDocumentEntry[] storedScanDocumentList = scanDeviceManager.GetStoredScanDocumentList(deviceName);
				deviceClass = scanDeviceManager.GetDeviceClass(deviceName);
				entries = storedScanDocumentList;
				index = 0;
				while (index < entries.Length)
				{
					entry = entries[index];
					// StorageLocation 1 gets the Flash prefix, 2 gets the Temp prefix, and any
					// other value falls to the USB prefix. For example, an entry with location 2
					// and file name "a" on device class X becomes the row ["a", TempOn + X].
					if ((int)entry.StorageLocation == 1)
					{
						string[] flashColumns = new string[2];
						flashColumns[0] = entry.FileName;
						flashColumns[1] = LocalizingResources.DynamicUIData_ManageJobDataDialog_FlashOn + deviceClass;
						flashItem = new ListViewItem(flashColumns);
						// The handlers cast this Tag back to StoredScanDocumentEntry, so each row
						// must carry its entry.
						flashItem.Tag = entry;
						jobListView.Items.Add(flashItem);
					}
					else if ((int)entry.StorageLocation == 2)
					{
						string[] tempColumns = new string[2];
						tempColumns[0] = entry.FileName;
						tempColumns[1] = LocalizingResources.DynamicUIData_ManageJobDataDialog_TempOn + deviceClass;
						tempItem = new ListViewItem(tempColumns);
						tempItem.Tag = entry;
						jobListView.Items.Add(tempItem);
					}
					else
					{
						string[] usbColumns = new string[2];
						usbColumns[0] = entry.FileName;
						usbColumns[1] = LocalizingResources.DynamicUIData_ManageJobDataDialog_USBOn + deviceClass;
						usbItem = new ListViewItem(usbColumns);
						usbItem.Tag = entry;
						jobListView.Items.Add(usbItem);
					}
					index++;
				}
			}
			catch (Exception ex)
			{
				CBL.G(ex, this, deviceClass, entries, index, entry, flashItem, tempItem, usbItem);
				throw;
			}
		}

		/// <summary>
		/// Only status 0 loads documents. A null snapshot or any status other than 0 or 1 leaves
		/// the current list untouched and shows nothing.
		/// </summary>
		private void RefreshJobList()
		{
			DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
			MessageBoxOptions options = default(MessageBoxOptions);
			try
			{
				deviceStatusSnapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
				if (deviceStatusSnapshot != null)
				{
					switch ((int)deviceStatusSnapshot.ConnectionStatus)
					{
					case 1:
						// Right-aligns message text when the UI culture reads right to left;
						// otherwise no options are set.
						options = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0);
						MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
						break;
					case 0:
						LoadStoredDocuments();
						break;
					}
				}
			}
			catch (Exception ex)
			{
				CBL.B(ex, this, deviceStatusSnapshot, options);
				throw;
			}
		}

		private void ReloadButton_Click(object sender, EventArgs e)
		{
			try
			{
				RefreshJobList();
			}
			catch (Exception ex)
			{
				CBL.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Renames the selected document after the user confirms a new name in RenameJobFileDialog.
		/// Cancelling that dialog changes nothing and skips the reload.
		/// </summary>
		private void RenameButton_Click(object sender, EventArgs e)
		{
			MessageBoxOptions options = default(MessageBoxOptions);
			DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
			StoredScanDocumentEntry entry = default(StoredScanDocumentEntry);
			RenameJobFileDialog renameDialog = default(RenameJobFileDialog);
			string newFileName = default(string);
			try
			{
				if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					options = 0;
				}
				else
				{
					options = MessageBoxOptions.RightAlign;
				}
				deviceStatusSnapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
				if (deviceStatusSnapshot != null)
				{
					if ((int)deviceStatusSnapshot.ConnectionStatus == 1)
					{
						MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
					}
					else if (deviceStatusSnapshot.ConnectionStatus == 0)
					{
						// MultiSelect is false, so SelectedItems[0] is the only possible
						// selection.
						if (jobListView.SelectedItems != null && jobListView.SelectedItems.Count > 0)
						{
							entry = (StoredScanDocumentEntry)jobListView.SelectedItems[0].Tag;
							renameDialog = new RenameJobFileDialog(entry.FileName);
							if (renameDialog.ShowDialog() == DialogResult.OK)
							{
								newFileName = renameDialog.NewFileName;
								// Only StoredScanDocumentOperationFailedException is caught here
								// and shown to the user. Any other exception reaches the outer
								// catch and is rethrown.
								try
								{
									scanDeviceManager.RenameStoredScanDocument(deviceName, entry, newFileName);
								}
								catch (StoredScanDocumentOperationFailedException ex)
								{
									MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
								}
								// Runs after both success and a reported failure, so the list
								// shows what the device holds after the attempt.
								LoadStoredDocuments();
							}
						}
						else
						{
							MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_SelectFileRenameDelete, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
						}
					}
				}
			}
			catch (Exception ex)
			{
				CBL.G(ex, this, sender, e, options, deviceStatusSnapshot, entry, renameDialog, newFileName);
				throw;
			}
		}

		/// <summary>
		/// Deletes the selected document once the user answers Yes. The checks for connection and
		/// selection match the rename handler.
		/// </summary>
		private void DeleteButton_Click(object sender, EventArgs e)
		{
			MessageBoxOptions options = default(MessageBoxOptions);
			DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
			StoredScanDocumentEntry entry = default(StoredScanDocumentEntry);

			try
			{
				options = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0);
				deviceStatusSnapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
				if (deviceStatusSnapshot != null)
				{
					if ((int)deviceStatusSnapshot.ConnectionStatus == 1)
					{
						MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
					}
					else if (deviceStatusSnapshot.ConnectionStatus == 0)
					{
						if (jobListView.SelectedItems != null && jobListView.SelectedItems.Count > 0)
						{
							entry = (StoredScanDocumentEntry)jobListView.SelectedItems[0].Tag;
							// Button2 (No) is the default, so pressing Enter in the prompt does
							// not delete.
							if (MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_DeleteFileConfirm, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options) == DialogResult.Yes)
							{
								try
								{
									scanDeviceManager.DeleteStoredScanDocument(deviceName, entry);
								}
								catch (StoredScanDocumentOperationFailedException ex)
								{
									MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
								}
								LoadStoredDocuments();
							}
						}
						else
						{
							MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_SelectFileRenameDelete, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
						}
					}
				}
			}
			catch (Exception ex)
			{
				CBL.F(ex, this, sender, e, options, deviceStatusSnapshot, entry);
				throw;
			}
		}

		/// <summary>
		/// Disposes the designer's component container only when disposing is true, then hands off
		/// to the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				CBL.D(ex, this, disposing);
				throw;
			}
		}

		/// <summary>
		/// Builds the controls and subscribes the reload, rename and delete buttons to their
		/// handlers. OK and Cancel close the dialog only through their DialogResult values and have
		/// no handlers. Layout stays suspended until every property is set. The resource keys and
		/// control names (for example "buttonConfirm" for the delete button) must match the form's
		/// resource file.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = default(ComponentResourceManager);

			try
			{
				resources = new ComponentResourceManager(typeof(global::A.ZXK));
				groupPanel = new GroupPanel();
				jobListView = new ListViewEx();
				fileNameColumnHeader = new System.Windows.Forms.ColumnHeader();
				locationColumnHeader = new System.Windows.Forms.ColumnHeader();
				deleteButton = new ButtonX();
				renameButton = new ButtonX();
				reloadButton = new ButtonX();
				cancelButton = new ButtonX();
				okButton = new ButtonX();
				panel = new PanelEx();
				groupPanel.SuspendLayout();
				panel.SuspendLayout();
				SuspendLayout();
				resources.ApplyResources(groupPanel, "groupPanel1");
				groupPanel.BackColor = Color.Transparent;
				groupPanel.CanvasColor = SystemColors.Control;
				groupPanel.ColorSchemeStyle = eDotNetBarStyle.OfficeXP;
				groupPanel.Controls.Add(jobListView);
				groupPanel.Controls.Add(deleteButton);
				groupPanel.Controls.Add(renameButton);
				groupPanel.Controls.Add(reloadButton);
				groupPanel.Name = "groupPanel1";
				groupPanel.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
				groupPanel.Style.BackColorGradientAngle = 90;
				groupPanel.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
				groupPanel.Style.BorderBottom = eStyleBorderType.Solid;
				groupPanel.Style.BorderBottomWidth = 1;
				groupPanel.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
				groupPanel.Style.BorderLeft = eStyleBorderType.Solid;
				groupPanel.Style.BorderLeftWidth = 1;
				groupPanel.Style.BorderRight = eStyleBorderType.Solid;
				groupPanel.Style.BorderRightWidth = 1;
				groupPanel.Style.BorderTop = eStyleBorderType.Solid;
				groupPanel.Style.BorderTopWidth = 1;
				groupPanel.Style.CornerDiameter = 4;
				groupPanel.Style.CornerType = eCornerType.Rounded;
				groupPanel.Style.TextAlignment = eStyleTextAlignment.Center;
				groupPanel.Style.TextColorSchemePart = eColorSchemePart.PanelText;
				groupPanel.Style.TextLineAlignment = eStyleTextAlignment.Near;
				resources.ApplyResources(jobListView, "listViewEx1");
				jobListView.Border.Class = "ListViewBorder";
				jobListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[2]
				{
					fileNameColumnHeader,
					locationColumnHeader
				});
				jobListView.FullRowSelect = true;
				jobListView.MultiSelect = false;
				jobListView.Name = "listViewEx1";
				jobListView.UseCompatibleStateImageBehavior = false;
				jobListView.View = View.Details;
				resources.ApplyResources(fileNameColumnHeader, "columnHeader1");
				resources.ApplyResources(locationColumnHeader, "columnHeader2");
				resources.ApplyResources(deleteButton, "buttonConfirm");
				deleteButton.AccessibleRole = AccessibleRole.Client;
				deleteButton.ColorTable = eButtonColor.OrangeWithBackground;
				deleteButton.Name = "buttonConfirm";
				deleteButton.Click += new EventHandler(DeleteButton_Click);
				resources.ApplyResources(renameButton, "buttonRename");
				renameButton.AccessibleRole = AccessibleRole.Client;
				renameButton.ColorTable = eButtonColor.OrangeWithBackground;
				renameButton.Name = "buttonRename";
				renameButton.Click += new EventHandler(RenameButton_Click);
				resources.ApplyResources(reloadButton, "buttonReload");
				reloadButton.AccessibleRole = AccessibleRole.Client;
				reloadButton.ColorTable = eButtonColor.OrangeWithBackground;
				reloadButton.Name = "buttonReload";
				reloadButton.Click += new EventHandler(ReloadButton_Click);
				resources.ApplyResources(cancelButton, "buttonCancel");
				cancelButton.AccessibleRole = AccessibleRole.Client;
				cancelButton.ColorTable = eButtonColor.OrangeWithBackground;
				cancelButton.DialogResult = DialogResult.Cancel;
				cancelButton.Name = "buttonCancel";
				resources.ApplyResources(okButton, "buttonOk");
				okButton.AccessibleRole = AccessibleRole.Client;
				okButton.ColorTable = eButtonColor.OrangeWithBackground;
				okButton.DialogResult = DialogResult.OK;
				okButton.Name = "buttonOk";
				resources.ApplyResources(panel, "panelEx1");
				panel.CanvasColor = SystemColors.Control;
				panel.ColorSchemeStyle = eDotNetBarStyle.OfficeXP;
				panel.Controls.Add(groupPanel);
				panel.Controls.Add(cancelButton);
				panel.Controls.Add(okButton);
				panel.Name = "panelEx1";
				panel.Style.Alignment = StringAlignment.Near;
				panel.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
				panel.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
				panel.Style.Border = eBorderType.SingleLine;
				panel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
				panel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
				panel.Style.GradientAngle = 90;
				AcceptButton = okButton;
				resources.ApplyResources(this, "$this");
				AutoScaleMode = AutoScaleMode.Font;
				CancelButton = cancelButton;
				ControlBox = false;
				Controls.Add(panel);
				FormBorderStyle = FormBorderStyle.FixedDialog;
				MaximizeBox = false;
				MinimizeBox = false;
				Name = "ManageJobDataDialog";
				ShowIcon = false;
				groupPanel.ResumeLayout(false);
				panel.ResumeLayout(false);
				ResumeLayout(false);
			}
			catch (Exception ex)
			{
				CBL.D(ex, this, resources);
				throw;
			}
		}
	}
}

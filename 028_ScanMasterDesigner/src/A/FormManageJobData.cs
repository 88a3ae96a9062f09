/*
 * A modal dialog lists the scan documents stored on one named device and lets the user rename or
 * delete the selected one. The constructor and the Refresh button both go through
 * CheckConnectionAndLoadJobList. That method reads a status snapshot and calls LoadJobList only
 * when the device reports Connected; a Disconnected device gets an error box instead. Rename and
 * Delete repeat the same status check, act on the entry held in the first selected row's Tag, and
 * reload the list afterwards. Every method except the constructor passes the exception and its
 * locals to HYK and rethrows.
 */
using System;
using WelveVex.ScanDevice;
using DevComponents.DotNetBar;
using Ixtador.Framework;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner;

namespace A
{
	internal class FormManageJobData : Office2007Form
	{
		/// <summary>
		/// Set once in the constructor and used for every device query and operation, always
		/// together with deviceName.
		/// </summary>
		private ScanDeviceManager scanDeviceManager;

		/// <summary>
		/// Identifies which device every scanDeviceManager call in this dialog targets.
		/// </summary>
		private string deviceName;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ColumnHeader columnHeaderName;

		private System.Windows.Forms.ColumnHeader columnHeaderLocation;

		private ButtonX buttonXOK;

		private ButtonX buttonXCancel;

		private ButtonX buttonXRefreshJobList;

		private ButtonX buttonXRenameSelectedRecipieOnMachine;

		private ButtonX buttonXDeleteSelectedRecipieFromMachine;

		private DevComponents.DotNetBar.Controls.ListViewEx listViewExJobOnMachine;

		private DevComponents.DotNetBar.Controls.GroupPanel groupPanelManageJobData;

		private DevComponents.DotNetBar.PanelEx panelEx1;

		/// <summary>
		/// InitializeComponent has to run first, because CheckConnectionAndLoadJobList fills
		/// listViewExJobOnMachine, which is only created there.
		/// </summary>
		public FormManageJobData(ScanDeviceManager scanDeviceManager, string deviceName)
		{
			InitializeComponent();
			this.scanDeviceManager = scanDeviceManager;
			this.deviceName = deviceName;
			CheckConnectionAndLoadJobList();
		}

		/// <summary>
		/// Rebuilds the list from the device: one row per stored entry, showing the file name and a
		/// localized location label followed by the device class.
		/// </summary>
		private void LoadJobList()
		{
		// The locals are declared outside the try so the catch can hand them to HYK with whatever
		// values they held when the failure happened.
		string deviceClass = default(string);
		StoredScanDocumentEntry[] entries = default(StoredScanDocumentEntry[]);
		int index = default(int);
		StoredScanDocumentEntry storedScanDocumentEntry = default(StoredScanDocumentEntry);
		System.Windows.Forms.ListViewItem flashItem = default(System.Windows.Forms.ListViewItem);
		System.Windows.Forms.ListViewItem temporaryItem = default(System.Windows.Forms.ListViewItem);
		System.Windows.Forms.ListViewItem usbItem = default(System.Windows.Forms.ListViewItem);
			try
			{
				// Clearing first keeps repeated loads after refresh, rename or delete from
				// duplicating rows.
				listViewExJobOnMachine.Items.Clear();
				StoredScanDocumentEntry[] storedScanDocumentList = scanDeviceManager.GetStoredScanDocumentList(deviceName);
				// The device class is appended to the location label, so each row reads as the
				// flash, USB or temp prefix plus this class.
				deviceClass = scanDeviceManager.GetDeviceClass(deviceName);
				entries = storedScanDocumentList;
				index = 0;
				while (index < entries.Length)
				{
					storedScanDocumentEntry = entries[index];
					// Flash and TempOnDevice are matched explicitly, and every other
					// StorageLocation value falls into the USB branch. Any further location value
					// would therefore show with the USB label.
					if (storedScanDocumentEntry.StorageLocation == StorageLocation.Flash)
					{
						flashItem = new System.Windows.Forms.ListViewItem(new string[]
						{
							storedScanDocumentEntry.FileName,
							LocalizingResources.DynamicUIData_ManageJobDataDialog_FlashOn + deviceClass
						})
						{
							// The entry itself is kept in Tag, so rename and delete can cast it
							// back instead of looking it up by file name.
							Tag = storedScanDocumentEntry
						};
						listViewExJobOnMachine.Items.Add(flashItem);
					}
					else if (storedScanDocumentEntry.StorageLocation != StorageLocation.TempOnDevice)
					{
						usbItem = new System.Windows.Forms.ListViewItem(new string[]
						{
							storedScanDocumentEntry.FileName,
							LocalizingResources.DynamicUIData_ManageJobDataDialog_USBOn + deviceClass
						})
						{
							Tag = storedScanDocumentEntry
						};
						listViewExJobOnMachine.Items.Add(usbItem);
					}
					else
					{
						temporaryItem = new System.Windows.Forms.ListViewItem(new string[]
						{
							storedScanDocumentEntry.FileName,
							LocalizingResources.DynamicUIData_ManageJobDataDialog_TempOn + deviceClass
						})
						{
							Tag = storedScanDocumentEntry
						};
						listViewExJobOnMachine.Items.Add(temporaryItem);
					}
					index++;
				}
			}
			catch (Exception ex)
			{
				HYK.G(ex, this, deviceClass, entries, index, storedScanDocumentEntry, flashItem, temporaryItem, usbItem);
				throw;
			}
		}

		/// <summary>
		/// A null snapshot, or a status that is neither Connected nor Disconnected, does nothing:
		/// no message is shown and the list is not reloaded.
		/// </summary>
		private void CheckConnectionAndLoadJobList()
		{
		DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
		System.Windows.Forms.MessageBoxOptions messageBoxOptions = default(System.Windows.Forms.MessageBoxOptions);
			try
			{
				deviceStatusSnapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
				if (deviceStatusSnapshot != null)
				{
					if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Disconnected)
					{
						// For right-to-left UI cultures the box is right-aligned with RTL reading;
						// otherwise no options (0) are passed.
						messageBoxOptions = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading) : 0);
						System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
					}
					else if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
					{
						LoadJobList();
					}
				}
			}
			catch (Exception ex)
			{
				HYK.B(ex, this, deviceStatusSnapshot, messageBoxOptions);
				throw;
			}
		}

		private void buttonXRefreshJobList_Click(object sender, EventArgs e)
		{
			try
			{
				CheckConnectionAndLoadJobList();
			}
			catch (Exception ex)
			{
				HYK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Renames the selected file to the name entered in RenameJobFileDialog, then reloads the list.
		/// </summary>
		private void buttonXRenameSelectedRecipieOnMachine_Click(object sender, EventArgs e)
		{
		System.Windows.Forms.MessageBoxOptions messageBoxOptions = default(System.Windows.Forms.MessageBoxOptions);
		DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
		StoredScanDocumentEntry storedScanDocumentEntry = default(StoredScanDocumentEntry);
		RenameJobFileDialog renameDialog = default(RenameJobFileDialog);
		string text = default(string);
			try
			{
				// The options are computed before the status check because every branch below may
				// show a message box.
				messageBoxOptions = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading) : 0);
				deviceStatusSnapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
				if (deviceStatusSnapshot != null)
				{
					if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Disconnected)
					{
						System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
					}
					else if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
					{
						// Only the first selected row is used. MultiSelect is turned off in
						// InitializeComponent, so at most one row can be selected anyway.
						if (listViewExJobOnMachine.SelectedItems != null && listViewExJobOnMachine.SelectedItems.Count > 0)
						{
							storedScanDocumentEntry = (StoredScanDocumentEntry)listViewExJobOnMachine.SelectedItems[0].Tag;
							renameDialog = new RenameJobFileDialog(storedScanDocumentEntry.FileName);
							// If the dialog is cancelled, the device is left untouched and the
							// list is not reloaded.
							if (renameDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
							{
								text = renameDialog.NewFileName;
								// Only StoredScanDocumentOperationFailedException is handled here,
								// by showing its message as information. Any other exception
								// reaches the outer catch.
								try
								{
									scanDeviceManager.RenameStoredScanDocument(deviceName, storedScanDocumentEntry, text);
								}
								catch (StoredScanDocumentOperationFailedException ex)
								{
									System.Windows.Forms.MessageBox.Show(ex.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
								}
								// The reload runs whether the rename succeeded or reported a
								// failure, so the list shows the device's actual state.
								LoadJobList();
							}
						}
						else
						{
							System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_SelectFileRenameDelete, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
						}
					}
				}
			}
			catch (Exception ex)
			{
				HYK.G(ex, this, sender, e, messageBoxOptions, deviceStatusSnapshot, storedScanDocumentEntry, renameDialog, text);
				throw;
			}
		}

		private void buttonXDeleteSelectedRecipieFromMachine_Click(object sender, EventArgs e)
		{
		System.Windows.Forms.MessageBoxOptions messageBoxOptions = default(System.Windows.Forms.MessageBoxOptions);
		DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
		StoredScanDocumentEntry storedScanDocumentEntry = default(StoredScanDocumentEntry);
			try
			{
				// The same right-to-left choice as in the rename handler, written as an if/else.
				if (!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					messageBoxOptions = 0;
				}
				else
				{
					messageBoxOptions = System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading;
				}
				deviceStatusSnapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
				if (deviceStatusSnapshot != null)
				{
					if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Disconnected)
					{
						System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
					}
					else if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
					{
						if (listViewExJobOnMachine.SelectedItems != null && listViewExJobOnMachine.SelectedItems.Count > 0)
						{
							storedScanDocumentEntry = (StoredScanDocumentEntry)listViewExJobOnMachine.SelectedItems[0].Tag;
							// Button2 (No) is the default, so pressing Enter on the confirmation
							// does not delete.
							if (System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_DeleteFileConfirm, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2, messageBoxOptions) == System.Windows.Forms.DialogResult.Yes)
							{
								try
								{
									// A reported deletion failure is shown as information and the
									// flow still continues to the reload below.
									scanDeviceManager.DeleteStoredScanDocument(deviceName, storedScanDocumentEntry);
								}
								catch (StoredScanDocumentOperationFailedException ex)
								{
									System.Windows.Forms.MessageBox.Show(ex.Message, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
								}
								LoadJobList();
							}
						}
						else
						{
							System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_SelectFileRenameDelete, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
						}
					}
				}
			}
			catch (Exception ex)
			{
				HYK.F(ex, this, sender, e, messageBoxOptions, deviceStatusSnapshot, storedScanDocumentEntry);
				throw;
			}
		}

		/// <summary>
		/// The designer components are released only when disposing is true. The base class is
		/// disposed in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				HYK.D(ex, this, disposing);
				throw;
			}
		}

		/// <summary>
		/// OK and Cancel have DialogResult set and are registered as AcceptButton and CancelButton,
		/// so they close the dialog without click handlers. The list is a single-select, full-row
		/// Details view with name and location columns.
		/// </summary>
		private void InitializeComponent()
		{
		System.ComponentModel.ComponentResourceManager resources = default(System.ComponentModel.ComponentResourceManager);
			try
			{
				resources = new System.ComponentModel.ComponentResourceManager(typeof(FormManageJobData));
				groupPanelManageJobData = new DevComponents.DotNetBar.Controls.GroupPanel();
				listViewExJobOnMachine = new DevComponents.DotNetBar.Controls.ListViewEx();
				columnHeaderName = new System.Windows.Forms.ColumnHeader();
				columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
				buttonXDeleteSelectedRecipieFromMachine = new ButtonX();
				buttonXRenameSelectedRecipieOnMachine = new ButtonX();
				buttonXRefreshJobList = new ButtonX();
				buttonXCancel = new ButtonX();
				buttonXOK = new ButtonX();
				panelEx1 = new DevComponents.DotNetBar.PanelEx();
				groupPanelManageJobData.SuspendLayout();
				panelEx1.SuspendLayout();
				base.SuspendLayout();
				resources.ApplyResources(groupPanelManageJobData, "GroupPanelManageJobData");
				groupPanelManageJobData.BackColor = System.Drawing.Color.Transparent;
				groupPanelManageJobData.CanvasColor = System.Drawing.SystemColors.Control;
				groupPanelManageJobData.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				groupPanelManageJobData.Controls.Add(listViewExJobOnMachine);
				groupPanelManageJobData.Controls.Add(buttonXDeleteSelectedRecipieFromMachine);
				groupPanelManageJobData.Controls.Add(buttonXRenameSelectedRecipieOnMachine);
				groupPanelManageJobData.Controls.Add(buttonXRefreshJobList);
				groupPanelManageJobData.Name = "GroupPanelManageJobData";
				groupPanelManageJobData.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				groupPanelManageJobData.Style.BackColorGradientAngle = 90;
				groupPanelManageJobData.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				groupPanelManageJobData.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
				groupPanelManageJobData.Style.BorderBottomWidth = 1;
				groupPanelManageJobData.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				groupPanelManageJobData.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
				groupPanelManageJobData.Style.BorderLeftWidth = 1;
				groupPanelManageJobData.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
				groupPanelManageJobData.Style.BorderRightWidth = 1;
				groupPanelManageJobData.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
				groupPanelManageJobData.Style.BorderTopWidth = 1;
				groupPanelManageJobData.Style.CornerDiameter = 4;
				groupPanelManageJobData.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				groupPanelManageJobData.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
				groupPanelManageJobData.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				groupPanelManageJobData.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
				resources.ApplyResources(listViewExJobOnMachine, "listViewExJobOnMachine");
				listViewExJobOnMachine.Border.Class = "ListViewBorder";
				listViewExJobOnMachine.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
				{
					columnHeaderName,
					columnHeaderLocation
				});
				listViewExJobOnMachine.FullRowSelect = true;
				listViewExJobOnMachine.MultiSelect = false;
				listViewExJobOnMachine.Name = "listViewExJobOnMachine";
				listViewExJobOnMachine.UseCompatibleStateImageBehavior = false;
				listViewExJobOnMachine.View = System.Windows.Forms.View.Details;
				resources.ApplyResources(columnHeaderName, "columnHeaderName");
				resources.ApplyResources(columnHeaderLocation, "columnHeaderLocation");
				resources.ApplyResources(buttonXDeleteSelectedRecipieFromMachine, "buttonXDeleteSelectedRecipieFromMachine");
				buttonXDeleteSelectedRecipieFromMachine.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				buttonXDeleteSelectedRecipieFromMachine.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				buttonXDeleteSelectedRecipieFromMachine.Name = "buttonXDeleteSelectedRecipieFromMachine";
				buttonXDeleteSelectedRecipieFromMachine.Click += new EventHandler(buttonXDeleteSelectedRecipieFromMachine_Click);
				resources.ApplyResources(buttonXRenameSelectedRecipieOnMachine, "buttonXRenameSelectedRecipieOnMachine");
				buttonXRenameSelectedRecipieOnMachine.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				buttonXRenameSelectedRecipieOnMachine.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				buttonXRenameSelectedRecipieOnMachine.Name = "buttonXRenameSelectedRecipieOnMachine";
				buttonXRenameSelectedRecipieOnMachine.Click += new EventHandler(buttonXRenameSelectedRecipieOnMachine_Click);
				resources.ApplyResources(buttonXRefreshJobList, "buttonXRefreshJobList");
				buttonXRefreshJobList.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				buttonXRefreshJobList.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				buttonXRefreshJobList.Name = "buttonXRefreshJobList";
				buttonXRefreshJobList.Click += new EventHandler(buttonXRefreshJobList_Click);
				resources.ApplyResources(buttonXCancel, "buttonXCancel");
				buttonXCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				buttonXCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				buttonXCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				buttonXCancel.Name = "buttonXCancel";
				resources.ApplyResources(buttonXOK, "buttonXOK");
				buttonXOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				buttonXOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				buttonXOK.DialogResult = System.Windows.Forms.DialogResult.OK;
				buttonXOK.Name = "buttonXOK";
				resources.ApplyResources(panelEx1, "panelEx1");
				panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
				panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				panelEx1.Controls.Add(groupPanelManageJobData);
				panelEx1.Controls.Add(buttonXCancel);
				panelEx1.Controls.Add(buttonXOK);
				panelEx1.Name = "panelEx1";
				panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
				panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
				panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				panelEx1.Style.GradientAngle = 90;
				base.AcceptButton = buttonXOK;
				resources.ApplyResources(this, "$this");
				base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				base.CancelButton = buttonXCancel;
				base.ControlBox = false;
				base.Controls.Add(panelEx1);
				base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				base.MaximizeBox = false;
				base.MinimizeBox = false;
				base.Name = "FormManageJobData";
				base.ShowIcon = false;
				groupPanelManageJobData.ResumeLayout(false);
				panelEx1.ResumeLayout(false);
				base.ResumeLayout(false);
			}
			catch (Exception ex)
			{
				HYK.D(ex, this, resources);
				throw;
			}
		}
	}
}

/*
 * Shows the scan documents stored on one named device and lets the user rename or delete them
 * through ScanDeviceManager. The constructor builds the controls, keeps the manager and device
 * name, then fills the list. Each action first takes a device status snapshot. A null snapshot
 * does nothing, NotConnected shows an error, Connected goes ahead, and any other status does
 * nothing. Each list item keeps its StoredScanDocumentEntry in Tag, and rename and delete read it
 * back from there. After a rename or delete attempt the list reloads, even if the device reported
 * a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

using ScanMasterDesigner;
using Ixtador.Framework;

namespace A
{
	//<summary>		
	// Summary description for ManageJobDataDialog.
	//</summary>
	internal class LHK : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Set once in the constructor. Every device call in the dialog passes this manager
		/// together with deviceName.
		/// </summary>
		private ScanDeviceManager scanDeviceManager ;
		private string deviceName ;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ColumnHeader fileNameColumn;
		private System.Windows.Forms.ColumnHeader locationColumn;
		private DevComponents.DotNetBar.ButtonX okButton;
		private DevComponents.DotNetBar.ButtonX cancelButton;
		private DevComponents.DotNetBar.ButtonX refreshButton;
		private DevComponents.DotNetBar.ButtonX renameButton;
		private DevComponents.DotNetBar.ButtonX deleteButton;
		private DevComponents.DotNetBar.Controls.ListViewEx fileListView;
		private DevComponents.DotNetBar.Controls.GroupPanel groupPanel;
		private DevComponents.DotNetBar.PanelEx panel;
	
		/// <summary>
		/// InitializeComponent must run before RefreshFileList, because LoadFileList writes into
		/// fileListView.
		/// </summary>
		public LHK( ScanDeviceManager scanDeviceManager, string deviceName )
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			this.scanDeviceManager = scanDeviceManager;
			this.deviceName = deviceName ;
			this.RefreshFileList();
		}

		/// <summary>
		/// Rebuilds the list from scratch without checking the connection, so callers check the
		/// status first. The second column is a localized prefix plus the device class, for example
		/// the Flash prefix followed by the class string.
		/// </summary>
		private void LoadFileList()
		{
			StoredScanDocumentEntry[] entries ;
			string deviceClass ;
			int index;
			StoredScanDocumentEntry entry;
			bool isFlash;
			ListViewItem flashItem;
			ListViewItem usbItem;
			fileListView.Items.Clear();
			entries = scanDeviceManager.GetStoredScanDocumentList( deviceName );
			deviceClass = scanDeviceManager.GetDeviceClass( deviceName );
			for (index = 0; index < entries.Length; index += 1)
			{
				entry = entries[index];
				// Any storage location other than Flash gets the USB label.
				isFlash = entry.StorageLocation == StorageLocation.Flash;
				if (isFlash)
				{
					flashItem = new ListViewItem(new string[] { entry.FileName, ScanMasterDesigner.LocalizingResources.DynamicUIData_ManageJobDataDialog_FlashOn + deviceClass });
					// The entry is stored in Tag so the rename and delete handlers can get it back
					// from the selected row.
					flashItem.Tag = entry;
					System.Windows.Forms.ListViewItem addedItem = fileListView.Items.Add(flashItem);
				}
				else
				{
					usbItem = new ListViewItem(new string[] { entry.FileName, ScanMasterDesigner.LocalizingResources.DynamicUIData_ManageJobDataDialog_USBOn + deviceClass });
					usbItem.Tag = entry;
					fileListView.Items.Add(usbItem);
				}
			}
		}

		/// <summary>
		/// When the status is neither NotConnected nor Connected, or the snapshot is null, the list
		/// is left as it was and is not cleared.
		/// </summary>
		private void RefreshFileList()
		{
			DeviceStatusSnapshot snapshot;
			bool hasSnapshot, isDisconnected, isConnected;
			MessageBoxOptions options;
			snapshot = scanDeviceManager.GetDeviceStatusSnapshot( deviceName );
			hasSnapshot = snapshot != null;
			if ( hasSnapshot ) 
			{
				isDisconnected = snapshot.ConnectionStatus == ConnectionStatus.NotConnected;
				if ( isDisconnected )
				{
					// Right-to-left UI cultures get right-aligned RTL reading. Other cultures use
					// DefaultDesktopOnly.
					options = ( System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ) ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;
					System.Windows.Forms.DialogResult result = MessageBox.Show( LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options );
				}
				else 
				{
					isConnected = snapshot.ConnectionStatus == ConnectionStatus.Connected;
					if ( isConnected )
					{
						this.LoadFileList();
					}
				}
			}
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			this.RefreshFileList();
		}

		/// <summary>
		/// Takes the same status path as RefreshFileList, then needs a selected row before it opens
		/// the rename dialog.
		/// </summary>
		private void renameButton_Click(object sender, EventArgs e)
		{
			MessageBoxOptions options ;
			DeviceStatusSnapshot snapshot ;
			bool hasSnapshot ;
			StoredScanDocumentEntry entry ;
			RenameJobFileDialog renameDialog ;
			bool confirmed ;
			string newFileName ;
			StoredScanDocumentOperationFailedException failure ;
			bool isRightToLeft = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
			options = ( isRightToLeft ) ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;
			snapshot = scanDeviceManager.GetDeviceStatusSnapshot( deviceName );
			hasSnapshot = snapshot != null;
			if ( !hasSnapshot ) 
			{
				return;
			}
			bool flag = snapshot.ConnectionStatus == ConnectionStatus.NotConnected;				
			if ( flag )
			{
				System.Windows.Forms.DialogResult result = MessageBox.Show( LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options );
			}
			else 
			{
				bool flag2 = snapshot.ConnectionStatus == ConnectionStatus.Connected;
				if ( flag2 )
				{
					// A null SelectedItems collection counts as zero selected rows.
					bool flag3 = ( ( fileListView.SelectedItems == null ) ? 0 : fileListView.SelectedItems.Count ) <= 0;
					if ( flag3 ) 
					{
						System.Windows.Forms.DialogResult result = MessageBox.Show( LocalizingResources.ErrorMsg_ManageJobDialog_SelectFileRenameDelete, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options );
						return;
					}
					else 
					{
						// MultiSelect is false, so index 0 is the only possible selection.
						entry = (StoredScanDocumentEntry)fileListView.SelectedItems[ 0 ].Tag;
						renameDialog = new RenameJobFileDialog( entry.FileName );
						// If the rename dialog is cancelled, nothing changes and the list is not
						// reloaded.
						confirmed = renameDialog.ShowDialog() == DialogResult.OK;
						if ( confirmed )
						{
							newFileName = renameDialog.NewFileName;
							// Only StoredScanDocumentOperationFailedException is caught and shown.
							// Other exceptions propagate out of the handler.
							try
							{
								scanDeviceManager.RenameStoredScanDocument( deviceName, entry, newFileName );
							}
							catch( StoredScanDocumentOperationFailedException ex )
							{
								failure = ex;
								System.Windows.Forms.DialogResult result = MessageBox.Show( failure.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options );
							}
							// Reloads whether or not the rename succeeded, so the list shows what
							// the device now holds.
							this.LoadFileList();
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors renameButton_Click, but asks for a Yes/No confirmation in place of the rename
		/// dialog.
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
			MessageBoxOptions options;
			DeviceStatusSnapshot snapshot;
			bool hasSnapshot;
			StoredScanDocumentEntry entry;
			StoredScanDocumentOperationFailedException failure;
			options = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)	? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;
			snapshot = scanDeviceManager.GetDeviceStatusSnapshot(deviceName);
			hasSnapshot = snapshot != null;
			if (!hasSnapshot)
			{
				return;
			}
			bool flag = snapshot.ConnectionStatus == ConnectionStatus.NotConnected;
			if (flag)
			{
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			else
			{
				bool flag2 = snapshot.ConnectionStatus == ConnectionStatus.Connected;
				if (flag2)
				{
					bool flag3 = ((fileListView.SelectedItems == null) ? 0 : fileListView.SelectedItems.Count) <= 0;
					if (flag3)
					{
						System.Windows.Forms.DialogResult result = MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_SelectFileRenameDelete, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
						return;
					}
					else
					{
						entry = (StoredScanDocumentEntry)fileListView.SelectedItems[0].Tag;
						// No is the default button, as in FormManageJobData, so pressing Enter does
						// not delete.
						bool flag4 = System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_ManageJobDialog_DeleteFileConfirm, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options) == DialogResult.Yes;
						// Only Yes deletes. No, or closing the box, leaves the file alone.
						if (flag4)
						{
							try
							{
								scanDeviceManager.DeleteStoredScanDocument(deviceName, entry);
							}
							catch (StoredScanDocumentOperationFailedException ex)
							{
								failure = ex;
								System.Windows.Forms.MessageBox.Show(failure.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
							}
							// Reloads after the attempt, including after a reported failure.
							this.LoadFileList();
						}
					}
				}
			}
		}

		/// <summary>
		/// The container is disposed only when called with disposing true. The base Dispose runs in
		/// every case.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			bool isDisposing, hasComponents;
			isDisposing = disposing;
			if (isDisposing)
			{
				hasComponents = components != null;
				if (hasComponents)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout, text and sizes come from resources keyed by each control's short name. The OK
		/// and Cancel buttons have no click handlers: their DialogResult values close the dialog.
		/// AcceptButton and CancelButton connect them to Enter and Escape.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources;
			resources = new System.ComponentModel.ComponentResourceManager(typeof(LHK));
			groupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
			fileListView = new DevComponents.DotNetBar.Controls.ListViewEx();
			fileNameColumn = new System.Windows.Forms.ColumnHeader();
			locationColumn = new System.Windows.Forms.ColumnHeader();
			deleteButton = new DevComponents.DotNetBar.ButtonX();
			renameButton = new DevComponents.DotNetBar.ButtonX();
			refreshButton = new DevComponents.DotNetBar.ButtonX();
			cancelButton = new DevComponents.DotNetBar.ButtonX();
			okButton = new DevComponents.DotNetBar.ButtonX();
			panel = new DevComponents.DotNetBar.PanelEx();
			
			this.groupPanel.SuspendLayout();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupPanel
			// 
			resources.ApplyResources(this.groupPanel, "ht");
			this.groupPanel.BackColor = System.Drawing.Color.Transparent;
			this.groupPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.groupPanel.Controls.Add(this.fileListView);
			this.groupPanel.Controls.Add(this.deleteButton);
			this.groupPanel.Controls.Add(this.renameButton);
			this.groupPanel.Controls.Add(this.refreshButton);
			this.groupPanel.Name = "ht";
			this.groupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel.Style.BackColorGradientAngle = 90;
			this.groupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.groupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel.Style.BorderBottomWidth = 1;
			this.groupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel.Style.BorderLeftWidth = 1;
			this.groupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel.Style.BorderRightWidth = 1;
			this.groupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel.Style.BorderTopWidth = 1;
			this.groupPanel.Style.CornerDiameter = 4;
			this.groupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.groupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			// 
			// fileListView
			// 
			resources.ApplyResources(this.fileListView, "hs");
			this.fileListView.Border.Class = "ListViewBorder";
			this.fileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.fileNameColumn,
			this.locationColumn});
			this.fileListView.FullRowSelect = true;
			this.fileListView.MultiSelect = false;
			this.fileListView.Name = "hs";
			this.fileListView.UseCompatibleStateImageBehavior = false;
			this.fileListView.View = System.Windows.Forms.View.Details;
			// 
			// fileNameColumn
			// 
			resources.ApplyResources(this.fileNameColumn, "hn");
			// 
			// locationColumn
			// 
			resources.ApplyResources(this.locationColumn, "ho");
			// 
			// deleteButton
			// 
			resources.ApplyResources(this.deleteButton, "E");
			this.deleteButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.deleteButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.deleteButton.Name = "E";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// renameButton
			// 
			resources.ApplyResources(this.renameButton, "D");
			this.renameButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.renameButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
			this.renameButton.Name = "D";
			this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
			// 
			// refreshButton
			// 
			resources.ApplyResources(this.refreshButton, "hr");
			this.refreshButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.refreshButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.refreshButton.Name = "hr";
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "hq");
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.cancelButton.Name = "hq";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "hp");
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Name = "hp";
			// 
			// panel
			// 
			resources.ApplyResources(this.panel, "hu");
			this.panel.CanvasColor = System.Drawing.SystemColors.Control;
			this.panel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.panel.Controls.Add(this.groupPanel);
			this.panel.Controls.Add(this.cancelButton);
			this.panel.Controls.Add(this.okButton);
			this.panel.Name = "hu";
			this.panel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
			this.panel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.panel.Style.GradientAngle = 90;
			// 
			// LHK
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ControlBox = false;
			this.Controls.Add(this.panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LHK";
			this.ShowIcon = false;

			this.groupPanel.ResumeLayout( false );
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}

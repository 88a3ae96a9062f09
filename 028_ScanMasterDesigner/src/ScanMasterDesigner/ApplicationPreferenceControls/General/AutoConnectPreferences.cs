/*
 * Edits which scanning devices the application connects to automatically, each with a retry
 * timeout and a failure-notification flag. UpdateUI fills a checkbox tree with copies of the saved
 * auto-connect entries, all checked, then appends unchecked nodes for detected devices that are
 * not yet listed. The event handlers write the user's edits into the ScanningDeviceAutoConnectInfo
 * held in the selected node's Tag. UpdatePreferences then replaces the saved list with the objects
 * from the checked nodes. The m_isBeingUpdated flag stops the selection, check and checkbox
 * handlers from reacting while UpdateUI fills the tree.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Forms;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner.ApplicationPreferenceControls.General
{
    /// <summary>
    /// Auto connect related preferences
    /// </summary>
    public partial class AutoConnectPreferences : UserControl
    {
        #region Construction / Destruction ...

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoConnectPreferences(IApplicationService applicationService)
        {
            InitializeComponent();
            // UpdateUI needs this service to get detected devices, and ApplicationPreferences
            // reads its ApplicationPreference through it.
            ApplicationServices = applicationService;
        }

        #endregion

        #region Public methods ...

        /// <summary>
        /// Update the GUI with current values
        /// </summary>
        public void UpdateUI()
        {
            // Set while nodes are added so that the AfterSelect, AfterCheck and checkbox handlers
            // skip their work; it is cleared at the end.
            m_isBeingUpdated = true;

            foreach (var scanningDeviceAutoConnectInfo in ApplicationPreference.Instance.AutoConnectDeviceList)
            {
                // A new object is made, so edits in the tree change only this copy until
                // UpdatePreferences puts it into the saved list.
                var autoConnectInfo = new ScanningDeviceAutoConnectInfo();

                autoConnectInfo.NotifyOnFailure = scanningDeviceAutoConnectInfo.NotifyOnFailure;
                autoConnectInfo.RetryTimeout = scanningDeviceAutoConnectInfo.RetryTimeout;
                autoConnectInfo.UniqueName = scanningDeviceAutoConnectInfo.UniqueName;
                autoConnectInfo.FriendlyName = scanningDeviceAutoConnectInfo.FriendlyName;

                var treeNode = new TreeNode();
                treeNode.Tag = autoConnectInfo;
                treeNode.Text = autoConnectInfo.FriendlyName;
                // Saved entries start checked, so they are kept unless the user unchecks them.
                treeNode.Checked = true;
                m_treeDetectedDevices.Nodes.Add(treeNode);
            }

            // Add any additional scanning devices
            var detectedDevices = ApplicationServices.ScanningService.GetDetectedDevices();
            for (var i = 0; i < detectedDevices.Length; i++)
            {
                var scanningDevice = detectedDevices[i];

                var deviceFound = false;

                // Linear search by UniqueName over every node, including nodes added in earlier
                // iterations. A device that is already saved, or detected twice under the same
                // unique name, therefore gets only one node.
                foreach (TreeNode node in m_treeDetectedDevices.Nodes)
                {
                    if ((node.Tag as ScanningDeviceAutoConnectInfo).UniqueName == scanningDevice.DeviceUniqueName)
                    {
                        deviceFound = true;
                        break;
                    }
                }
                if (!deviceFound)
                {
                    //Add to tree view
                    var autoConnectInfo = new ScanningDeviceAutoConnectInfo();

                    // New devices start with notification off and a zero timeout, and their node
                    // is left unchecked, so they are saved only if the user checks them.
                    autoConnectInfo.NotifyOnFailure = false;
                    autoConnectInfo.RetryTimeout = 0;
                    autoConnectInfo.UniqueName = scanningDevice.DeviceUniqueName;
                    autoConnectInfo.FriendlyName = scanningDevice.DeviceFriendlyName;

                    var treeNode = new TreeNode();
                    treeNode.Tag = autoConnectInfo;
                    treeNode.Text = autoConnectInfo.FriendlyName;
                    m_treeDetectedDevices.Nodes.Add(treeNode);
                }
            }

            // Loads the default device from the preferences. UpdatePreferences writes this field
            // back unchanged unless OnEnableAutoConnect has changed it.
            m_selectedDevice = ApplicationPreferences.DefaultSelectedDevice;
            m_isBeingUpdated = false;
        }

        public void UpdatePreferences()
        {
            // The saved list is cleared and rebuilt in tree order from checked nodes only, so
            // unchecking a node removes that device.
            ApplicationPreferences.AutoConnectDeviceList.Clear();
            //Device list setting
            foreach (TreeNode node in m_treeDetectedDevices.Nodes)
            {
                // Ignore unchecked
                if (node.Checked)
                {
                    ApplicationPreferences.AutoConnectDeviceList.Add(node.Tag as ScanningDeviceAutoConnectInfo);
                }
            }

            // Stores m_selectedDevice, which is null after the enable box has been unchecked for a
            // selected node.
            ApplicationPreferences.DefaultSelectedDevice = m_selectedDevice;
        }

        /// <summary>
        /// Validate the preferences against user input. Return true if all the data is valid. 
        /// </summary>
		public bool ValidatePreferences()
        {
            // Uses the same inclusive limits as the box's MinimumAllowed and MaximumAllowed: 60
            // and 600 pass, 59 and 601 fail. Only the value currently in the box is checked, not
            // the timeouts already stored in other nodes.
            return 60.0 <= m_txtTimeout.TextBoxValue && m_txtTimeout.TextBoxValue <= 600.0;
        }

        #endregion

        #region Protected Methods ...

        /// <summary>
        /// Release any un-managed resource at this time
        /// </summary>
        protected override void Dispose(bool disposing)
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

        #endregion

        #region Private members ...

        #region Private methods

        /// <summary>
        /// Runs before the selection moves, so the node being left gets the current box values in
        /// its Tag. An invalid timeout cancels the move, which keeps the user on that node until
        /// the value is fixed.
        /// </summary>
        private void OnTreeScanDevicesBeforeSelect(object sender, TreeViewCancelEventArgs args)
        {
            if (m_treeDetectedDevices.SelectedNode != null)
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(m_txtTimeout))
                {
                    var info = m_treeDetectedDevices.SelectedNode.Tag as ScanningDeviceAutoConnectInfo;
                    info.NotifyOnFailure = m_chckNotifyOnFailure.Checked;
                    // Cast to int; the designer sets the box to AllowIntegersOnly.
                    info.RetryTimeout = (int)m_txtTimeout.TextBoxValue;
                }
                else
                {
                    args.Cancel = true;
                }
            }
        }

        private void OnTreeScanDevicesAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Guarded so that adding nodes during UpdateUI does not call UpdateSelectedDeviceUI.
            if (!m_isBeingUpdated)
            {
                UpdateSelectedDeviceUI();
            }
        }

        private void OnTreeScanDevicesAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!m_isBeingUpdated)
            {
                UpdateSelectedDeviceUI();
                // UpdateSelectedDeviceUI runs before this selection change. Selecting the node
                // whose checkbox changed raises BeforeSelect, which either saves the previous
                // node's values or cancels the selection if its timeout is invalid.
                m_treeDetectedDevices.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// A valid timeout is stored at once in the selected node's entry. An invalid one cancels
        /// validation, so focus stays in the box.
        /// </summary>
        private void OnValidateTimeout(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_treeDetectedDevices.SelectedNode != null)
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(m_txtTimeout))
                {
                    var info = m_treeDetectedDevices.SelectedNode.Tag as ScanningDeviceAutoConnectInfo;
                    info.RetryTimeout = (int)m_txtTimeout.TextBoxValue;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        private void OnRetryOnFailureChanged(object sender, EventArgs e)
        {
            if (!m_isBeingUpdated)
            {
                if (m_treeDetectedDevices.SelectedNode != null)
                {
                    var info = m_treeDetectedDevices.SelectedNode.Tag as ScanningDeviceAutoConnectInfo;
                    // Stored immediately, whereas the timeout is stored only on validation or when
                    // the selection changes.
                    info.NotifyOnFailure = m_chckNotifyOnFailure.Checked;
                }
            }
        }

        private void OnEnableAutoConnect(object sender, EventArgs e)
        {
            if (!m_isBeingUpdated)
            {
                if (m_treeDetectedDevices.SelectedNode != null)
                {
                    // Checking the box makes the selected node's entry the default device.
                    // Unchecking it, or a sender that is not a CheckBoxX, clears the default. With
                    // no node selected, nothing changes.
                    var checkBox = sender as CheckBoxX;
                    if (checkBox != null && checkBox.CheckState == CheckState.Checked)
                    {
                        var info = m_treeDetectedDevices.SelectedNode.Tag as ScanningDeviceAutoConnectInfo;
                        m_selectedDevice = info;
                    }
                    else
                    {
                        m_selectedDevice = null;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// scan service and app pref service
        /// </summary>
        public IApplicationService ApplicationServices
        {
            get { return m_applicationService; }
            set { m_applicationService = value; }
        }

        /// <summary>
        /// Get the application preference.
        /// </summary>
        public ApplicationPreference ApplicationPreferences
        {
            // Read through the service each time it is used, and throws NullReferenceException if
            // ApplicationServices is null.
            get { return ApplicationServices.ApplicationPreference; }
        }
        #endregion

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoConnectPreferences));
            this.m_panelAutoConnect = new DevComponents.DotNetBar.PanelEx();
            this.m_txtTimeout = new Ixtador.Forms.NumericTextBox();
            this.m_chckEnableAutoConnect = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_chckNotifyOnFailure = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_panelSeparator = new DevComponents.DotNetBar.PanelEx();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.m_treeDetectedDevices = new System.Windows.Forms.TreeView();
            this.m_panelAutoConnect.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelAutoConnect
            // 
            this.m_panelAutoConnect.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelAutoConnect.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_panelAutoConnect.Controls.Add(this.m_txtTimeout);
            this.m_panelAutoConnect.Controls.Add(this.m_chckEnableAutoConnect);
            this.m_panelAutoConnect.Controls.Add(this.m_chckNotifyOnFailure);
            this.m_panelAutoConnect.Controls.Add(this.m_panelSeparator);
            this.m_panelAutoConnect.Controls.Add(this.labelX1);
            this.m_panelAutoConnect.Controls.Add(this.labelX2);
            this.m_panelAutoConnect.Controls.Add(this.labelX3);
            this.m_panelAutoConnect.Controls.Add(this.labelX4);
            this.m_panelAutoConnect.Controls.Add(this.m_treeDetectedDevices);
            resources.ApplyResources(this.m_panelAutoConnect, "m_panelAutoConnect");
            this.m_panelAutoConnect.Name = "m_panelAutoConnect";
            this.m_panelAutoConnect.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelAutoConnect.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_panelAutoConnect.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_panelAutoConnect.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_panelAutoConnect.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_panelAutoConnect.Style.GradientAngle = 90;
            // 
            // m_txtTimeout
            // 
            this.m_txtTimeout.AllowEmptyText = false;
            this.m_txtTimeout.AllowEqualToMaximumLimit = true;
            this.m_txtTimeout.AllowEqualToMinimumLimit = true;
            this.m_txtTimeout.AllowIntegersOnly = true;
            this.m_txtTimeout.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.m_txtTimeout, "m_txtTimeout");
            this.m_txtTimeout.ErrorMessageShowingDelay = 2000;
            this.m_txtTimeout.MaximumAllowed = 600D;
            this.m_txtTimeout.MinimumAllowed = 60D;
            this.m_txtTimeout.Name = "m_txtTimeout";
            this.m_txtTimeout.NegativeNotAllowed = true;
            this.m_txtTimeout.ShowErrorMessageAtTextChange = false;
            this.m_txtTimeout.ShowScientificNotations = false;
            this.m_txtTimeout.ShowWatermarkText = false;
            this.m_txtTimeout.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.m_txtTimeout.TextBoxValue = 60D;
            this.m_txtTimeout.TextFormat = "0";
            this.m_txtTimeout.Tooltip = "";
            this.m_txtTimeout.UseDefaultTabOrder = true;
            this.m_txtTimeout.WatermarkText = "";
            this.m_txtTimeout.ZeroNotAllowed = true;
            this.m_txtTimeout.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidateTimeout);
            // 
            // m_chckEnableAutoConnect
            // 
            resources.ApplyResources(this.m_chckEnableAutoConnect, "m_chckEnableAutoConnect");
            this.m_chckEnableAutoConnect.Name = "m_chckEnableAutoConnect";
            this.m_chckEnableAutoConnect.CheckedChanged += new System.EventHandler(this.OnEnableAutoConnect);
            // 
            // m_chckNotifyOnFailure
            // 
            resources.ApplyResources(this.m_chckNotifyOnFailure, "m_chckNotifyOnFailure");
            this.m_chckNotifyOnFailure.Name = "m_chckNotifyOnFailure";
            this.m_chckNotifyOnFailure.CheckedChanged += new System.EventHandler(this.OnRetryOnFailureChanged);
            // 
            // m_panelSeparator
            // 
            resources.ApplyResources(this.m_panelSeparator, "m_panelSeparator");
            this.m_panelSeparator.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelSeparator.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_panelSeparator.Name = "m_panelSeparator";
            this.m_panelSeparator.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelSeparator.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_panelSeparator.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_panelSeparator.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.m_panelSeparator.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_panelSeparator.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_panelSeparator.Style.GradientAngle = 90;
            // 
            // labelX1
            // 
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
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
            // labelX4
            // 
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.Name = "labelX4";
            // 
            // m_treeDetectedDevices
            // 
            this.m_treeDetectedDevices.CheckBoxes = true;
            this.m_treeDetectedDevices.HideSelection = false;
            resources.ApplyResources(this.m_treeDetectedDevices, "m_treeDetectedDevices");
            this.m_treeDetectedDevices.Name = "m_treeDetectedDevices";
            this.m_treeDetectedDevices.ShowLines = false;
            this.m_treeDetectedDevices.ShowPlusMinus = false;
            this.m_treeDetectedDevices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeScanDevicesAfterCheck);
            this.m_treeDetectedDevices.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeScanDevicesBeforeSelect);
            this.m_treeDetectedDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeScanDevicesAfterSelect);
            // 
            // AutoConnectPreferences
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelAutoConnect);
            this.Name = "AutoConnectPreferences";
            this.m_panelAutoConnect.ResumeLayout(false);
            this.m_panelAutoConnect.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Member Variables ...
        /// <summary>
        /// True only while UpdateUI runs. The AfterSelect, AfterCheck and checkbox handlers check
        /// it; BeforeSelect and timeout validation do not.
        /// </summary>
        bool m_isBeingUpdated = false;
        /// <summary>
        /// The default device. It may be the object loaded from the preferences or a node's Tag,
        /// and it may be null.
        /// </summary>
        private ScanningDeviceAutoConnectInfo m_selectedDevice;

        private IApplicationService m_applicationService;

        private System.ComponentModel.IContainer components;
        private PanelEx m_panelAutoConnect;
        private NumericTextBox m_txtTimeout;
        private CheckBoxX m_chckEnableAutoConnect;
        private CheckBoxX m_chckNotifyOnFailure;
        private PanelEx m_panelSeparator;
        private LabelX labelX1;
        private LabelX labelX2;
        private LabelX labelX3;
        private LabelX labelX4;
        /// <summary>
        /// Each node's Tag holds a ScanningDeviceAutoConnectInfo, and the node's check state
        /// decides whether that entry is saved.
        /// </summary>
        private TreeView m_treeDetectedDevices;
        #endregion
    }
}

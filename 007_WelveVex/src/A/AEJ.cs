/*
 * Dialog that hosts a device-property panel for one configuration category and asks for a file
 * name for it. The constructor builds a DeviceConfigurationVM through RGJ, puts the panel that RGJ
 * builds from it into pageContainer, and keeps the ECJ instance for later existence checks. On OK,
 * KEJ validates the typed name and the extension from YEJ is applied. If ECJ reports that the file
 * exists, the user is asked to confirm. The name is then stored in ControlDisplayName before the
 * dialog result is set.
 */
#region Using Directives

using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

#endregion Using Directives

namespace A
{
    internal partial class AEJ : Form
    {

        #region Private Fields

        private ECJ configMain;
        private DeviceConfigurationVM deviceConfigVM;
        private IDevicePropertyPageEditorServices deviceConfigPageEditorServices;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because it creates pageContainer. Both properties
        /// must be set before loadUserControls, which reads them. configMain is needed only later,
        /// by btnOK_Click.
        /// </summary>
        public AEJ(ConfigurationCategory Node, ECJ configurationMain, IDevicePropertyPageEditorServices devicePropertyEditorServices)
        {
            this.InitializeComponent();
            this.DeviceConfigVM = RGJ.createDeviceConfigVM(Node, devicePropertyEditorServices);
            this.DevicePropertyEditorServices = devicePropertyEditorServices;
            this.loadUserControls();
            this.configMain = configurationMain;
        }

        #endregion Constructors

        #region Public Properties

        public DeviceConfigurationVM DeviceConfigVM
        {
            get
            {
                return this.deviceConfigVM;
            }
            set
            {
                this.deviceConfigVM = value;
            }
        }

        public IDevicePropertyPageEditorServices DevicePropertyEditorServices
        {
            get
            {
                return this.deviceConfigPageEditorServices;
            }
	        set 
	        {
                this.deviceConfigPageEditorServices = value;
	        }
        }
        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Clearing first means the container holds only the single panel built from the current
        /// view model and editor services.
        /// </summary>
        private void loadUserControls()
        {
            this.pageContainer.Controls.Clear();
            SGJ devicePropertyPanel = RGJ.createDevicePropertyPanel(this.DeviceConfigVM, this.DevicePropertyEditorServices);
            this.pageContainer.Controls.Add(devicePropertyPanel);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Setting DialogResult closes a modally shown form. On an invalid name or a declined
        /// prompt it is left unset, so the dialog stays open. With an extension of ".xml", an entry
        /// of "laser.cfg" is checked and stored as "laser.xml".
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string errMsg = string.Empty;
            if (KEJ.validateFileName(txtControlName.Text, out errMsg))
            {
                if (!this.configMain.CheckforFileExistance(System.IO.Path.ChangeExtension(txtControlName.Text, YEJ.xmlFileExtention)))
                {
                    this.DeviceConfigVM.ControlDisplayName = System.IO.Path.ChangeExtension(txtControlName.Text, YEJ.xmlFileExtention);
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // The prompt defaults to No (Button2), so pressing Enter declines and leaves
                    // the dialog open. Right-to-left cultures get right-aligned, RTL-reading text,
                    // and others pass no options (0).
                    MessageBoxOptions messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                    if (MessageBox.Show(LocalizingResources.ErrorMsg_General_FileAlreadyExisting, LocalizingResources.MsgBoxTitle_ConfigurationEditor, MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2, messageBoxOptions) == DialogResult.Yes)
                    {
                        this.DeviceConfigVM.ControlDisplayName = System.IO.Path.ChangeExtension(txtControlName.Text, YEJ.xmlFileExtention);
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                // An invalid name shows the message KEJ produced, and no DialogResult is set, so
                // the user can correct the name.
                MessageBoxOptions messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                DialogResult resPopup = MessageBox.Show(errMsg, LocalizingResources.MsgBoxTitle_ConfigurationEditor, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
        }
        #endregion Private Methods
    }

}

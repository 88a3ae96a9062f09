/*
 * Builds the editor objects for an EC1000 device's configuration sections, keyed by
 * `ConfigurationCategory`. `CreateViewModel` either parses a section's XML or starts from a newly
 * constructed config object, wraps it in the matching view model and initializes it. `CreatePage`
 * then takes such a view model and builds the property page that displays it. The intended order
 * of calls is `CreateViewModel`, then `CreatePage`. Any of the three methods returns null for a
 * category it does not handle, so callers must check the result.
 */
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using LocalizingResources = A.LocalizingResources;
using MotionConfigurationVM = A.MotionConfigVM;
using LorneLor.CommonLib.Protocol;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages
{
    /// <summary>
    /// Holds no fields, so nothing is shared between calls and each call returns newly created
    /// objects.
    /// </summary>
    static internal class ConfigurationPageFactory
    {
        #region Members

        #region Internal Methods

        /// <summary>
        /// Only the controller and Lightning II hardware categories have a page here; for any other
        /// category the method returns null without touching the view model.
        /// </summary>
        static internal DeviceConfigurationPageBase CreatePage(DeviceConfigurationVM deviceConfigurationVM,
            IDevicePropertyPageEditorServices propertyPageEditorServices)
        {
            // Stays null when the view model's category matches neither case below.
            DeviceConfigurationPageBase page = null;
            switch (deviceConfigurationVM.ConfigurationCategory)
            {
                case ConfigurationCategory.ControllerConfiguration:
                    page = new ControlConfigurationPropertyPagesSMC(deviceConfigurationVM,
                        propertyPageEditorServices);
                    // Run right after construction so the new page shows the view model's current
                    // values before the caller displays it.
                    page.UpdateUiFromViewModel();
                    break;
                case ConfigurationCategory.LightningIIHardwareConfiguration:
                    page = new LightningIIHardwareConfigurationPropertyPage(deviceConfigurationVM, propertyPageEditorServices);
                    page.UpdateUiFromViewModel();
                    break;
            }

            return page;
        }

        /// <summary>
        /// The page name is used in the error dialog and as the view model's display name. A parse
        /// failure does not stop the view model being built, except in the motion case. In that
        /// failed case the view model comes back as well, possibly holding partial data, after the
        /// error dialog has closed.
        /// </summary>
        static internal DeviceConfigurationVM CreateViewModel(string xmlCode, string pageName,
            ConfigurationCategory catagory, IDevicePropertyPageEditorServices propertyPageEditorServices)
        {
            // Stays null for categories not listed below and for a laser section whose device type
            // is not SMC; callers must handle null.
            DeviceConfigurationVM viewModel = null;

            // Created up front because several branches never pass it as an `out` argument. For
            // those branches, and for unlisted categories, the check after the switch sees this
            // fresh instance.
            DeserializationState state = new DeserializationState();

            switch (catagory)
            {
                case ConfigurationCategory.AdminConfiguration:
                    viewModel = new AdminConfigurationVM(AdminConfiguration.Deserialize(xmlCode, out state), propertyPageEditorServices);
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.ControllerConfiguration:
                    viewModel = new ControlConfigurationVM(ControllerConfiguration.Deserialize(xmlCode, out state), propertyPageEditorServices);
                    viewModel.InitializeVM();
                    break;
                // The section is parsed only for SMC devices. For any other device type the XML is
                // never read and `state` keeps its initial instance.
                case ConfigurationCategory.LaserConfiguration:
                    if (propertyPageEditorServices.DeviceType == DeviceType.SMC)
                    {
                        viewModel = new LaserConfigurationSMCVM(SMCLaserConfiguration.Deserialize(xmlCode, out state));
                        viewModel.InitializeVM();
                    }
                    break;
                case ConfigurationCategory.LensConfiguration:
                    viewModel = new LensConfigurationVM(LensConfiguration.Deserialize(xmlCode, out state));
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.PerformanceAdjustments:
                    viewModel = new PerformanceConfigurationVM(PerformanceAdjustment.Deserialize(xmlCode, out state));
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.CorrectionTable:
                    // This parser takes no state argument, so its failures are not reported
                    // through the dialog below. The same holds for the user and interlock
                    // branches.
                    viewModel = new CorrectionTableConfigurationVM(WelveVex.ScanDevice.ScanInterface.CorrectionTable.Deserialize(xmlCode));
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.UserConfiguration:
                    viewModel = new UserConfigurationVM(UserConfiguration.Deserialize(xmlCode));
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.InterlockConfiguration:
                    // Interlock data is filled in place: an empty instance is created first and
                    // then loaded from the XML.
                    InterlockConfigData interlocks = new InterlockConfigData();
                    interlocks.FromXML(xmlCode);
                    viewModel = new InterlockConfigurationVM(interlocks);
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.ServoConfiguration:
                    viewModel = new ServoConfigurationVM(ServoConfiguration.Deserialize(xmlCode, out state));
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.LightningIIHardwareConfiguration:
                    viewModel = new LightningIIConfigurationVM(LightningIIHardwareConfiguration.Deserialize(xmlCode, out state));
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.SyncMasterConfiguration:
                    viewModel = new SyncMasterConfigurationVM(WelveVex.ScanDevice.EC1000.DeviceConfigClasses.SyncMasterConfiguration.Deserialize(xmlCode, out state), propertyPageEditorServices);
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.PolygonConfiguration:
                    viewModel = new PolygonConfigurationVM(WelveVex.ScanDevice.EC1000.DeviceConfigClasses.PolygonConfiguration.Deserialize(xmlCode, out state),
                        propertyPageEditorServices);
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.MotionConfiguration:
                    var motionConfig = WelveVex.ScanDevice.EC1000.DeviceConfigClasses.MotionConfiguration.Deserialize(xmlCode, out state);
                    // Unlike the other parsed categories, a failed motion parse yields no view
                    // model, so the method returns null after the error dialog.
                    if (state.Success)
                    {
                        viewModel = new MotionConfigurationVM(motionConfig, propertyPageEditorServices);
                        viewModel.InitializeVM();
                    }
                    break;
            }
            // Checked once after the switch, so every category that reported a failure shows the
            // same localized dialog, built from the page name and the parser's message.
            if (!state.Success)
            {
                // For right-to-left UI cultures this passes the Windows Forms `RightAlign` and
                // `RtlReading` flags (0x80000 | 0x100000), so the message box text reads and
                // aligns correctly. For other cultures no options are set.
                System.Windows.Forms.MessageBoxOptions mbOptions = (System.Windows.Forms.MessageBoxOptions)(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? 0x00180000 : 0);
                System.Windows.Forms.MessageBox.Show(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    LocalizingResources.ErrorMsg_DevicePropertyPageDialog_ErrorIn0Message1,
                    pageName,
                    state.ErrorMessage),
                    LocalizingResources.MsgBoxTitle_ConfigurationEditor,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1,
                    mbOptions);
            }
            // The null check covers unhandled categories, non-SMC laser sections and a failed
            // motion parse.
            if (viewModel != null)
                viewModel.ControlDisplayName = pageName;
            return viewModel;
        }

        /// <summary>
        /// Builds a view model around a newly constructed config object instead of parsed XML, so
        /// there is no error reporting here. Unlike the XML overload, this one does not set
        /// `ControlDisplayName`, leaving that to the caller.
        /// </summary>
        static internal DeviceConfigurationVM CreateViewModel(ConfigurationCategory catagory,
            IDevicePropertyPageEditorServices propertyPageEditorServices)
        {
            DeviceConfigurationVM viewModel = null;

            switch (catagory)
            {
                // Each `...Main` category and its plain counterpart share a branch and produce the
                // same view model type.
                case ConfigurationCategory.AdminConfigurationMain:
                case ConfigurationCategory.AdminConfiguration:
                    viewModel = new AdminConfigurationVM(new AdminConfiguration(), propertyPageEditorServices);
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.ControllerConfigurationMain:
                case ConfigurationCategory.ControllerConfiguration:
                    viewModel = new ControlConfigurationVM(new ControllerConfiguration(), propertyPageEditorServices);
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.LaserConfigurationMain:
                case ConfigurationCategory.LaserConfiguration:
                    // Device types other than SMC leave the laser view model null.
                    if (propertyPageEditorServices.DeviceType == DeviceType.SMC)
                    {
                        viewModel = new LaserConfigurationSMCVM(new SMCLaserConfiguration());
                        viewModel.InitializeVM();
                    }
                    break;
                case ConfigurationCategory.LensConfigurationMain:
                case ConfigurationCategory.LensConfiguration:
                    viewModel = new LensConfigurationVM(new LensConfiguration());
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.PerformanceAdjustmentsMain:
                case ConfigurationCategory.PerformanceAdjustments:
                    viewModel = new PerformanceConfigurationVM(new PerformanceAdjustment());
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.CorrectionTableMain:
                case ConfigurationCategory.CorrectionTable:
                    viewModel = new CorrectionTableConfigurationVM(new WelveVex.ScanDevice.ScanInterface.CorrectionTable());
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.InterlockConfigurationMain:
                case ConfigurationCategory.InterlockConfiguration:
                    viewModel = new InterlockConfigurationVM(new InterlockConfigData());
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.UserConfigurationMain:
                case ConfigurationCategory.UserConfiguration:
                    viewModel = new UserConfigurationVM(new UserConfiguration());
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.ServoConfigurationMain:
                case ConfigurationCategory.ServoConfiguration:
                    viewModel = new ServoConfigurationVM(new ServoConfiguration());
                    viewModel.InitializeVM();
                    break;
                case ConfigurationCategory.LightningIIHardwareConfigurationMain:
                case ConfigurationCategory.LightningIIHardwareConfiguration:
                    viewModel = new LightningIIConfigurationVM(new LightningIIHardwareConfiguration());
                    viewModel.InitializeVM();
                    break;
            }

            // Null for the sync master, polygon and motion categories, which have no branch in
            // this overload, as well as for any other unlisted category.
            return viewModel;
        }

        #endregion

        #endregion
    }
}

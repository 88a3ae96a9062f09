using LorneLor.CommonLib.Protocol;
using WelveVex.ScanDevice.ScanInterface;


namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    ///     Serves as a factory for EC1000 view model classes.
    /// </summary>
    internal class ModelFactoryVM
    {
        /// <summary>
        ///  Creates a view model based on the input device configuration data.
        /// </summary>
        /// <param name="configurationData">The device configuration object.</param>
        /// <returns></returns>
        internal DeviceConfigurationVM Create(object configurationData)
        {
            // Disable the visibility of this UI until it is fully developed, bug#48778
            DeviceConfigurationVM viewModelInterlock        = this.CreateInterlocksBinding(configurationData);

            // Only interlock data produces a view model. Any other input, including a correction
            // table, yields null, so callers must handle null.
            return viewModelInterlock;
        }


        /// <summary>
        /// Creates a Interlock view model.
        /// </summary>
        /// <param name="configurationData"></param>
        /// <returns></returns>
        private DeviceConfigurationVM CreateInterlocksBinding(object configurationData)
        {
            // The "as" cast gives null for any other type or a null input instead of throwing.
            InterlockConfigData configureInterlocks = (configurationData as InterlockConfigData);
            InterlockConfigurationVM InterlockConfigurationVM = null;
            if (configureInterlocks != null)
            {
                InterlockConfigurationVM = new InterlockConfigurationVM(configureInterlocks);
            }
            return InterlockConfigurationVM;

        }
    }
}

using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages
{
    /// <summary>
    /// Base of the configuration property pages: a page shows one configuration's view model and
    /// reaches the device's files through the editor services. The designer of each page wires its
    /// edit controls to the All... handlers below, which pass the new value to the control's
    /// manipulator (validate, then set it on the view model) and mark the view model dirty.
    /// </summary>
    internal abstract class DeviceConfigurationPageBase : UserControl
    {
        protected DeviceConfigurationPageBase(DeviceConfigurationVM deviceConfigurationVM, IDevicePropertyPageEditorServices propertyPageEditorServices)
        {
            DeviceConfigurationVM = deviceConfigurationVM;
            PropertyPageEditorServices = propertyPageEditorServices;
        }

        public DeviceConfigurationVM DeviceConfigurationVM { get; private set; }

        public IDevicePropertyPageEditorServices PropertyPageEditorServices { get; private set; }

        /// <summary>Fills the page's controls from its view model.</summary>
        public abstract void UpdateUiFromViewModel();

        public virtual void SaveToDisk(string fileName)
        {
            DeviceConfigurationVM.SaveToDisk(fileName);
        }

        public virtual void SaveCopyToDisk(string fileName)
        {
            DeviceConfigurationVM.SaveCopyToDisk(fileName);
        }

        /// <summary>True when a control of the page holds a value its validator refuses.</summary>
        public abstract bool ContainsErrors();

        public virtual void EnableDisableUIElements(bool enable)
        {
            Enabled = enable;
        }

        protected void AllTextBoxTextChanged(object sender, System.EventArgs e)
        {
            ApplyControlValue(sender, ((Control)sender).Text);
        }

        protected void AllTextBoxLeave(object sender, System.EventArgs e)
        {
            ApplyControlValue(sender, ((Control)sender).Text);
        }

        protected void AllComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.SelectedItem != null)
            {
                ApplyControlValue(sender, comboBox.SelectedItem);
            }
        }

        protected void AllCheckBoxCheckedChanged(object sender, System.EventArgs e)
        {
            ApplyControlValue(sender, ((CheckBox)sender).Checked);
        }

        protected void AllRadioButtonCheckedChanged(object sender, System.EventArgs e)
        {
            ApplyControlValue(sender, ((RadioButton)sender).Checked);
        }

        /// <summary>
        /// A value the manipulator's validator accepts reaches the view model through its setter;
        /// the view model is dirty when the value differs from what its getter read before.
        /// </summary>
        private void ApplyControlValue(object sender, object value)
        {
            UiControlPropertyManipulator manipulator = UiControlPropertyManipulator.Of(sender as Control);
            if (manipulator == null || !manipulator.Validate(value) || manipulator.Setter == null)
            {
                return;
            }

            string before = manipulator.Getter == null ? null : System.Convert.ToString(manipulator.Getter(), System.Globalization.CultureInfo.CurrentCulture);
            if (manipulator.Setter(value) && (manipulator.Getter == null || before != System.Convert.ToString(manipulator.Getter(), System.Globalization.CultureInfo.CurrentCulture)))
            {
                DeviceConfigurationVM.IsDirty = true;
            }
        }
    }
}

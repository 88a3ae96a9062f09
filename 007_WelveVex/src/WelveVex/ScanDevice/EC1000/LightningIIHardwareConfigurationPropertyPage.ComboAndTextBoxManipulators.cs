/*
 * Binds the combo boxes of the Lightning II hardware configuration page to a configuration view
 * model. For each combo box it registers a manipulator in controlManipulatorMapper, keyed by the
 * control itself. Each manipulator bundles three pieces: a getter that reads the current value
 * from the view model, a setter that writes the selected item's tag value back, and a validator
 * that checks the selection through TextFieldValidator.ValidateComboBox. All of them report
 * problems through the shared textBoxErrors provider. Text box bindings are handed off to separate
 * per-group helpers.
 */
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using System.Windows.Forms;


namespace WelveVex.ScanDevice.EC1000
{
    internal partial class LightningIIHardwareConfigurationPropertyPage : DeviceConfigurationPageBase
    {
        /// <summary>
        /// Every lambda registered here captures lightningIIConfigurationVM, so later reads and
        /// writes act on the instance passed in at this call. The entries cover mode, acknowledge
        /// type and acknowledge event for the point, vector, circle and spiral parameter groups,
        /// plus spiral direction.
        /// </summary>
        private void CreateComboBoxManipulators(LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            // Each setter below returns true without any check of its own, so it never reports
            // failure; rejecting a bad selection is left to the Validator. Each validator ignores
            // its first argument and checks only the value v against its own control.
            controlManipulatorMapper.Add(this.cmbPointMode, new UiControlPropertyManipulator
            {
                Control = this.cmbPointMode,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.PointParams.Mode,
                Setter = t =>
                {
                    // The hard cast means every item loaded into cmbPointMode must be a
                    // ComboBoxUIData<PointMode>. An item of any other type throws
                    // InvalidCastException here instead of being rejected.
                    lightningIIConfigurationVM.PointParams.Mode = ((ComboBoxUIData<PointMode>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbPointMode)
            });

            // Acknowledge type is bound with the same pattern for each of the four parameter
            // groups. Only the target sub-object (PointParams, VectorParams, CircleParams or
            // SpiralParams) changes.
            controlManipulatorMapper.Add(this.cmbPointAckType, new UiControlPropertyManipulator
            {
                Control = this.cmbPointAckType,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.PointParams.Acknowledge,
                Setter = t =>
                {
                    // TagValue carries the AcknowledgeType behind the displayed entry, so what the
                    // user sees in the list and what is stored can differ.
                    lightningIIConfigurationVM.PointParams.Acknowledge = ((ComboBoxUIData<AcknowledgeType>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbPointAckType)
            });

            // Acknowledge event uses the AcknowledgeEvent item type. This cast must match how
            // cmbPointAckEvent is populated.
            this.controlManipulatorMapper.Add(this.cmbPointAckEvent, new UiControlPropertyManipulator
            {
                Control = this.cmbPointAckEvent,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.PointParams.AckEvent,
                Setter = t =>
                {
                    // The value is written straight to PointParams.AckEvent, with no conversion
                    // between the combo box item and the stored value.
                    lightningIIConfigurationVM.PointParams.AckEvent = ((ComboBoxUIData<AcknowledgeEvent>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbPointAckEvent)
            });

            // From here on the same three bindings repeat for VectorParams. The mode item type
            // changes to VectorMode.
            this.controlManipulatorMapper.Add(this.cmbVectorMode, new UiControlPropertyManipulator
            {
                Control = this.cmbVectorMode,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.VectorParams.Mode,
                Setter = t =>
                {
                    // If cmbVectorMode were filled with PointMode items, this cast would fail even
                    // though the labels might look alike.
                    lightningIIConfigurationVM.VectorParams.Mode = ((ComboBoxUIData<VectorMode>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbVectorMode)
            });

            // This follows the point acknowledge-type binding, but the getter and setter target
            // VectorParams.
            this.controlManipulatorMapper.Add(this.cmbVectorAckType, new UiControlPropertyManipulator
            {
                Control = this.cmbVectorAckType,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.VectorParams.Acknowledge,
                Setter = t =>
                {
                    lightningIIConfigurationVM.VectorParams.Acknowledge = ((ComboBoxUIData<AcknowledgeType>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbVectorAckType)
            });

            // The vector acknowledge event reuses the AcknowledgeEvent item type. Items from one
            // combo box could therefore be shared with the point and circle equivalents without
            // breaking the casts.
            this.controlManipulatorMapper.Add(this.cmbVectorAckEvent, new UiControlPropertyManipulator
            {
                Control = this.cmbVectorAckEvent,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.VectorParams.AckEvent,
                Setter = t =>
                {
                    lightningIIConfigurationVM.VectorParams.AckEvent = ((ComboBoxUIData<AcknowledgeEvent>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbVectorAckEvent)
            });


            // The circle group follows. Its mode item type is CircleMode.
            this.controlManipulatorMapper.Add(this.cmbCircleMode, new UiControlPropertyManipulator
            {
                Control = this.cmbCircleMode,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.CircleParams.Mode,
                Setter = t =>
                {
                    lightningIIConfigurationVM.CircleParams.Mode = ((ComboBoxUIData<CircleMode>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbCircleMode)
            });

            // The circle acknowledge type follows the same getter, setter and validator shape as
            // the point and vector versions.
            this.controlManipulatorMapper.Add(this.cmbCircleAckType, new UiControlPropertyManipulator
            {
                Control = this.cmbCircleAckType,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.CircleParams.Acknowledge,
                Setter = t =>
                {
                    lightningIIConfigurationVM.CircleParams.Acknowledge =
                        ((ComboBoxUIData<AcknowledgeType>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbCircleAckType)
            });

            // Circle acknowledge event: the setter writes only CircleParams.AckEvent and leaves
            // the other groups untouched.
            this.controlManipulatorMapper.Add(this.cmbCircleAckEvent, new UiControlPropertyManipulator
            {
                Control = this.cmbCircleAckEvent,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.CircleParams.AckEvent,
                Setter = t =>
                {
                    lightningIIConfigurationVM.CircleParams.AckEvent =
                        ((ComboBoxUIData<AcknowledgeEvent>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbCircleAckEvent)
            });

            // Spiral group: SpiralMode items for the mode. The spiral group is the only one that
            // also has a direction binding, below.
            this.controlManipulatorMapper.Add(this.cmbSpiralMode, new UiControlPropertyManipulator
            {
                Control = this.cmbSpiralMode,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.SpiralParams.Mode,
                Setter = t =>
                {
                    lightningIIConfigurationVM.SpiralParams.Mode = ((ComboBoxUIData<SpiralMode>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbSpiralMode)
            });

            // The spiral acknowledge type follows the same pattern, targeting SpiralParams.
            this.controlManipulatorMapper.Add(this.cmbSpiralAckType, new UiControlPropertyManipulator
            {
                Control = this.cmbSpiralAckType,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.SpiralParams.Acknowledge,
                Setter = t =>
                {
                    lightningIIConfigurationVM.SpiralParams.Acknowledge =
                        ((ComboBoxUIData<AcknowledgeType>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbSpiralAckType)
            });

            // The spiral acknowledge event mirrors the other three groups.
            this.controlManipulatorMapper.Add(this.cmbSpiralAckEvent, new UiControlPropertyManipulator
            {
                Control = this.cmbSpiralAckEvent,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.SpiralParams.AckEvent,
                Setter = t =>
                {
                    lightningIIConfigurationVM.SpiralParams.AckEvent =
                        ((ComboBoxUIData<AcknowledgeEvent>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbSpiralAckEvent)
            });

            // Although the control is named cmbDirection with no group prefix, its getter and
            // setter both go through SpiralParams.Direction.
            this.controlManipulatorMapper.Add(this.cmbDirection, new UiControlPropertyManipulator
            {
                Control = this.cmbDirection,
                ErrorProvider = this.textBoxErrors,
                Getter = () => lightningIIConfigurationVM.SpiralParams.Direction,
                Setter = t =>
                {
                    // The cast expects SpiralDirection items. A mismatch surfaces as an exception
                    // at set time, not as a validation error.
                    lightningIIConfigurationVM.SpiralParams.Direction = ((ComboBoxUIData<SpiralDirection>)t).TagValue;
                    return true;
                },
                Validator = (t, v) => TextFieldValidator.ValidateComboBox(v, this.cmbDirection)
            });
        }

        /// <summary>
        /// Text box bindings are split into one helper per group and called in a fixed order. All
        /// five helpers receive the same view model instance.
        /// </summary>
        private void CreateTextBoxManipulators(LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            // Laser settings come first. They are the only group with text boxes but no combo box
            // bindings.
            CreateLaserTextBoxManipulators(lightningIIConfigurationVM);
            CreatePointParametersTextBoxManipulators(lightningIIConfigurationVM);
            CreateVectorParametersTextBoxManipulators(lightningIIConfigurationVM);
            CreateCircleParametersTextBoxManipulators(lightningIIConfigurationVM);
            // Spiral is registered last. This completes the five groups: laser, point, vector,
            // circle and spiral.
            CreateSpiralParametersTextBoxManipulators(lightningIIConfigurationVM);
        }
    }
}

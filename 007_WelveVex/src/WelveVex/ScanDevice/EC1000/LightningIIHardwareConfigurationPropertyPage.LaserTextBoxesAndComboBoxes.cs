/*
 * Binds the laser-parameter text boxes of a hardware configuration page to a view model and fills
 * the page's option combo boxes. CreateLaserTextBoxManipulators builds thirteen
 * UiControlPropertyManipulator entries. Each pairs a text box with a getter and a parsing setter
 * on the view model's LaserParameters, a range validator and the shared textBoxErrors provider,
 * and then registers the entry in controlManipulatorMapper keyed by its control. FillComboBoxes
 * calls four per-shape fill helpers and then builds the spiral direction list. Every list is
 * cleared before it is filled, so an item's index follows the order of its Add call.
 */
using System.Globalization;
using System.Windows.Forms;
using System;

namespace WelveVex.ScanDevice.EC1000
{
    internal partial class LightningIIHardwareConfigurationPropertyPage:
        DevicePropertyPages.DeviceConfigurationPageBase
    {
        /// <summary>
        /// The lambdas capture the lightningIIConfigurationVM parameter itself, so every getter and
        /// setter reads LaserParameters again at the moment it runs rather than holding the object
        /// that was current when the page was built.
        /// </summary>
        private void CreateLaserTextBoxManipulators(DevicePropertyPages.ViewModel.LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            // All thirteen entries share one ErrorProvider and follow one pattern: the getter
            // returns the raw property, the setter parses the control's text and returns true, and
            // the validator checks the text against per-field numeric bounds.
            var manipulatorSpecifications = new DevicePropertyPages.UiControlPropertyManipulator[]
            {
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    // Control is the same text box that the validator receives and that later
                    // becomes the lookup key in controlManipulatorMapper.
                    Control = this.txtOutRiseTime,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.OutRiseTime,
                    Setter = (t) =>
                    {
                        // double.Parse uses the default Float plus AllowThousands style under the
                        // current culture, so "1,5" parses as 15 in a culture that uses a comma
                        // for thousands but as 1.5 in one that uses a comma as the decimal mark.
                        // Text that is not a number in that culture throws FormatException here.
                        lightningIIConfigurationVM.LaserParameters.OutRiseTime = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        // The setter reports success unconditionally, so any rejection of bad text
                        // must come from the validator or from the exception thrown by Parse.
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtOutRiseTime, -10000.0, 10000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtOutFallTime,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.OutFallTime,
                    Setter = (t) =>
                    {
                        // Uses the same culture-sensitive parse as the rise time. The validator
                        // for this field is given the same -10000.0 to 10000.0 bounds, the only
                        // pair in this list that admits negative values.
                        lightningIIConfigurationVM.LaserParameters.OutFallTime = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtOutFallTime, -10000.0, 10000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtLaserOffPWMFrequency,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.OffPWMFrequency,
                    Setter = (t) =>
                    {
                        // The validator passes a lower bound of 0.01 rather than 0.0 for this
                        // frequency, so for example "0.005" falls below the bounds that are
                        // passed, while "2000" sits at the upper one.
                        lightningIIConfigurationVM.LaserParameters.OffPWMFrequency = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtLaserOffPWMFrequency, 0.01, 2000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtLaserOffPWMWidth,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.OffPWMWidth,
                    Setter = (t) =>
                    {
                        // The width bounds passed to the validator run from 0.0 to 1000000.0,
                        // while the vector PWM width further down is given a lower bound of 0.125.
                        lightningIIConfigurationVM.LaserParameters.OffPWMWidth = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtLaserOffPWMWidth, 0.0, 1000000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtLaserOffPower,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.OffPower,
                    Setter = (t) =>
                    {
                        // Both power fields, OffPower here and PulsePower below, are given
                        // validator bounds of 0.0 to 100.0, as is VectorPower later.
                        lightningIIConfigurationVM.LaserParameters.OffPower = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtLaserOffPower, 0.0, 100.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtPulseLaserPower,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.PulsePower,
                    Setter = (t) =>
                    {
                        // Parses with the current culture like the other double setters. The
                        // validator receives the same 0.0 to 100.0 bounds as OffPower.
                        lightningIIConfigurationVM.LaserParameters.PulsePower = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtPulseLaserPower, 0.0, 100.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtCount,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.Count,
                    Setter = (t) =>
                    {
                        // Count is the only integer field. int.Parse with its default Integer
                        // style accepts no thousands separator, so "1,000" throws FormatException
                        // here. The validator checks the text as an unsigned 32-bit value between
                        // 1 and 65535, and every value in that span fits in an int.
                        lightningIIConfigurationVM.LaserParameters.Count = int.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateUint32TextBox(v, this.txtCount, 1u, 65535u, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtPulseLaserPulseWidth,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.PulseWidth,
                    Setter = (t) =>
                    {
                        // The pulse width is given a lower bound of 0.125 in the validator, the
                        // same bound that is used for the vector PWM width.
                        lightningIIConfigurationVM.LaserParameters.PulseWidth = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtPulseLaserPulseWidth, 0.125, 1000000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtLaserOffTime,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.PulseDwell,
                    Setter = (t) =>
                    {
                        // This text box is named txtLaserOffTime but writes PulseDwell. Its
                        // validator is given bounds of 0.0 to 1000000.0.
                        lightningIIConfigurationVM.LaserParameters.PulseDwell = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtLaserOffTime, 0.0, 1000000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtLaserVectorPower,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.VectorPower,
                    Setter = (t) =>
                    {
                        // The vector power setter writes VectorPower, and its validator is given
                        // the same 0.0 to 100.0 bounds as the other power fields.
                        lightningIIConfigurationVM.LaserParameters.VectorPower = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtLaserVectorPower, 0.0, 100.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtVectorPWMFrequency,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.VectorPWMFrequency,
                    Setter = (t) =>
                    {
                        // The vector PWM frequency is given an upper bound of 4000.0, twice the
                        // 2000.0 that is passed for the off-state PWM frequency.
                        lightningIIConfigurationVM.LaserParameters.VectorPWMFrequency = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtVectorPWMFrequency, 0.01, 4000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtPWMWidth,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.VectorPWMWidth,
                    Setter = (t) =>
                    {
                        // Binds txtPWMWidth to VectorPWMWidth, with validator bounds of 0.125 to
                        // 1000000.0.
                        lightningIIConfigurationVM.LaserParameters.VectorPWMWidth = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtPWMWidth, 0.125, 1000000.0, true, true)
                },
                new DevicePropertyPages.UiControlPropertyManipulator
                {
                    Control = this.txtVelocity,
                    ErrorProvider = this.textBoxErrors,
                    Getter = () => lightningIIConfigurationVM.LaserParameters.VectorVelocity,
                    Setter = (t) =>
                    {
                        // The velocity is given validator bounds of 0.1 to 100000.0, so a value of
                        // zero is outside the bounds that are passed.
                        lightningIIConfigurationVM.LaserParameters.VectorVelocity = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                        return true;
                    },
                    Validator = (t, v) => TextFieldValidator.ValidateDoubleTextBox(v, this.txtVelocity, 0.1, 100000.0, true, true)
                }
            };

            // Registration runs only after the whole array has been built, and it follows the
            // array's order, rise time first and velocity last.
            foreach (var manipulatorSpecification in manipulatorSpecifications)
            {
                // Each entry is stored under its own Control, and those controls are the thirteen
                // distinct text boxes listed above.
                this.controlManipulatorMapper.Add(manipulatorSpecification.Control, manipulatorSpecification);
            }
        }

        /// <summary>
        /// Each helper below clears its combo boxes before adding items, so calling this method
        /// again replaces the lists instead of appending duplicates.
        /// </summary>
        private void FillComboBoxes()
        {
            // Populate laser parameters comboboxes
            this.FillPointParametersComboBoxes();
            // The vector, circle and spiral helpers build the same two mode options, four
            // acknowledge types and four acknowledge events, each for its own set of combo boxes.
            this.FillVectorParametersComboBoxes();
            this.FillCircleParametersComboBoxes();
            this.FillSpiralParametersComboBoxes();

            // Populate spiral direction ComboBox
            this.cmbDirection.Items.Clear();
            // Each entry pairs a display Name with the enum value it stands for in TagValue.
            // Because of the Add order, index 0 holds Clockwise and index 1 holds
            // Counterclockwise.
            var directionClockwise = new ComboBoxUIData<DevicePropertyPages.SpiralDirection>
                {
                    Name = "Clockwise",
                    TagValue = DevicePropertyPages.SpiralDirection.CLOCKWISE
                };
            var directionCounterclockwise = new ComboBoxUIData<DevicePropertyPages.SpiralDirection>
                {
                    Name = "Counterclockwise",
                    TagValue = DevicePropertyPages.SpiralDirection.COUNTER_CLOCKWISE
                };

            // The combo box keeps the ComboBoxUIData object itself, so a selected item has to be
            // cast back to ComboBoxUIData<SpiralDirection> to read its TagValue.
            this.cmbDirection.Items.Add(directionClockwise);
            this.cmbDirection.Items.Add(directionCounterclockwise);
        }

        /// <summary>
        /// Fills three spiral combo boxes in turn: mode, acknowledge type and acknowledge event.
        /// Each one is cleared just before it is filled.
        /// </summary>
        private void FillSpiralParametersComboBoxes()
        {
            // Populate spiral mode ComboBox
            this.cmbSpiralMode.Items.Clear();

            // The item's generic argument is SpiralMode, so a selected entry has to be cast to
            // ComboBoxUIData<SpiralMode>, not to the Circle or Vector variant.
            var structured = new ComboBoxUIData<DevicePropertyPages.SpiralMode>
                {
                    Name = "Structured",
                    TagValue = DevicePropertyPages.SpiralMode.STRUCTURED
                };

            var notSupported = new ComboBoxUIData<DevicePropertyPages.SpiralMode>
                {
                    Name = "Not Supported",
                    TagValue = DevicePropertyPages.SpiralMode.NOT_SUPPORTED
                };
            // Structured goes in at index 0 and Not Supported at index 1.
            this.cmbSpiralMode.Items.Add(structured);
            this.cmbSpiralMode.Items.Add(notSupported);

            // Populate spiral acknowledge type ComboBox
            this.cmbSpiralAckType.Items.Clear();
            // The acknowledge type entries are created fresh for this combo box rather than shared
            // with the circle and vector lists.
            var acknowledgeTypeNoAck = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "No Ack",
                    TagValue = DevicePropertyPages.AcknowledgeType.NO_ACK
                };

            var acknowledgeTypeFirstElementOnly = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "First Element Only",
                    TagValue = DevicePropertyPages.AcknowledgeType.FIRST_ELEMENT_ONLY
                };

            // The enum member IRST_PULSE_EACH_TABLE is referenced under that exact name, and the
            // same member appears in the circle and vector lists.
            var acknowledgeTypeFirstPulseInEachTable = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "First Pulse Each Table",
                    TagValue = DevicePropertyPages.AcknowledgeType.IRST_PULSE_EACH_TABLE
                };

            var acknowledgeTypeAllPulses = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "All Pulses",
                    TagValue = DevicePropertyPages.AcknowledgeType.ALL_PULSES
                };

            // After these four calls the indexes are 0 No Ack, 1 First Element Only, 2 First Pulse
            // Each Table and 3 All Pulses.
            this.cmbSpiralAckType.Items.Add(acknowledgeTypeNoAck);
            this.cmbSpiralAckType.Items.Add(acknowledgeTypeFirstElementOnly);
            this.cmbSpiralAckType.Items.Add(acknowledgeTypeFirstPulseInEachTable);
            this.cmbSpiralAckType.Items.Add(acknowledgeTypeAllPulses);

            // Populate spiral acknowledge event ComboBox
            this.cmbSpiralAckEvent.Items.Clear();
            // The acknowledge event items use the AcknowledgeEvent enum, which is a separate type
            // from AcknowledgeType above.
            var acknowledgeEventWaitA = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Wait A",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.WAIT_A
                };
            var acknowledgeEventWaitB = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Wait B",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.WAIT_B
                };
            var acknowledgeEventLastData = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Last Data",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.LAST_DATA
                };
            var acknowledgeEventSoftware = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Software",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.SOFTWARE
                };

            // After these four calls the indexes are 0 Wait A, 1 Wait B, 2 Last Data and 3
            // Software.
            this.cmbSpiralAckEvent.Items.Add(acknowledgeEventWaitA);
            this.cmbSpiralAckEvent.Items.Add(acknowledgeEventWaitB);
            this.cmbSpiralAckEvent.Items.Add(acknowledgeEventLastData);
            this.cmbSpiralAckEvent.Items.Add(acknowledgeEventSoftware);
        }

        /// <summary>
        /// Same layout as the spiral helper, with CircleMode replacing SpiralMode. Its mode,
        /// acknowledge type and acknowledge event lists are filled in that order.
        /// </summary>
        private void FillCircleParametersComboBoxes()
        {
            // Populate circle mode ComboBox
            this.cmbCircleMode.Items.Clear();
            var structured = new ComboBoxUIData<DevicePropertyPages.CircleMode>
                {
                    Name = "Structured",
                    TagValue = DevicePropertyPages.CircleMode.STRUCTURED
                };

            var notSupported = new ComboBoxUIData<DevicePropertyPages.CircleMode>
                {
                    Name = "Not Supported",
                    TagValue = DevicePropertyPages.CircleMode.NOT_SUPPORTED
                };
            // As in the other mode lists, Structured is at index 0 and Not Supported at index 1.
            this.cmbCircleMode.Items.Add(structured);
            this.cmbCircleMode.Items.Add(notSupported);

            // Populate circle acknowledge type ComboBox
            this.cmbCircleAckType.Items.Clear();
            // These instances are new objects for the circle combo box, separate from those built
            // for the spiral and vector lists.
            var acknowledgeTypeNoAck = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "No Ack",
                    TagValue = DevicePropertyPages.AcknowledgeType.NO_ACK
                };

            var acknowledgeTypeFirstElementOnly = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "First Element Only",
                    TagValue = DevicePropertyPages.AcknowledgeType.FIRST_ELEMENT_ONLY
                };

            var acknowledgeTypeFirstPulseInEachTable = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "First Pulse Each Table",
                    TagValue = DevicePropertyPages.AcknowledgeType.IRST_PULSE_EACH_TABLE
                };

            var acknowledgeTypeAllPulses = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "All Pulses",
                    TagValue = DevicePropertyPages.AcknowledgeType.ALL_PULSES
                };

            // Uses the same item order as the spiral list, so one index means the same acknowledge
            // type in both combo boxes.
            this.cmbCircleAckType.Items.Add(acknowledgeTypeNoAck);
            this.cmbCircleAckType.Items.Add(acknowledgeTypeFirstElementOnly);
            this.cmbCircleAckType.Items.Add(acknowledgeTypeFirstPulseInEachTable);
            this.cmbCircleAckType.Items.Add(acknowledgeTypeAllPulses);

            // Populate circle acknowledge event ComboBox
            this.cmbCircleAckEvent.Items.Clear();
            // The circle acknowledge event items mirror the spiral ones and are built from the
            // same four AcknowledgeEvent values.
            var acknowledgeEventWaitA = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Wait A",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.WAIT_A
                };
            var acknowledgeEventWaitB = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Wait B",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.WAIT_B
                };
            var acknowledgeEventLastData = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Last Data",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.LAST_DATA
                };
            var acknowledgeEventSoftware = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Software",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.SOFTWARE
                };

            // Uses the same index order as the spiral event list, from Wait A at 0 to Software at
            // 3.
            this.cmbCircleAckEvent.Items.Add(acknowledgeEventWaitA);
            this.cmbCircleAckEvent.Items.Add(acknowledgeEventWaitB);
            this.cmbCircleAckEvent.Items.Add(acknowledgeEventLastData);
            this.cmbCircleAckEvent.Items.Add(acknowledgeEventSoftware);
        }

        /// <summary>
        /// Same layout as the circle and spiral helpers, with VectorMode as the mode enum. It fills
        /// cmbVectorMode, cmbVectorAckType and cmbVectorAckEvent.
        /// </summary>
        private void FillVectorParametersComboBoxes()
        {
            // Populate vector mode ComboBox
            this.cmbVectorMode.Items.Clear();
            var structured = new ComboBoxUIData<DevicePropertyPages.VectorMode>
                {
                    Name = "Structured",
                    TagValue = DevicePropertyPages.VectorMode.STRUCTURED
                };

            var notSupported = new ComboBoxUIData<DevicePropertyPages.VectorMode>
                {
                    Name = "Not Supported",
                    TagValue = DevicePropertyPages.VectorMode.NOT_SUPPORTED
                };
            // Structured is at index 0 and Not Supported at index 1, matching the circle and
            // spiral mode lists.
            this.cmbVectorMode.Items.Add(structured);
            this.cmbVectorMode.Items.Add(notSupported);

            // Populate vector acknowledge type ComboBox
            this.cmbVectorAckType.Items.Clear();
            // New AcknowledgeType items are built for the vector combo box, so no item object is
            // shared between two combo boxes.
            var acknowledgeTypeNoAck = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "No Ack",
                    TagValue = DevicePropertyPages.AcknowledgeType.NO_ACK
                };

            var acknowledgeTypeFirstElementOnly = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "First Element Only",
                    TagValue = DevicePropertyPages.AcknowledgeType.FIRST_ELEMENT_ONLY
                };

            var acknowledgeTypeFirstPulseInEachTable = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "First Pulse Each Table",
                    TagValue = DevicePropertyPages.AcknowledgeType.IRST_PULSE_EACH_TABLE
                };

            var acknowledgeTypeAllPulses = new ComboBoxUIData<DevicePropertyPages.AcknowledgeType>
                {
                    Name = "All Pulses",
                    TagValue = DevicePropertyPages.AcknowledgeType.ALL_PULSES
                };

            // Uses the same index order as the circle and spiral acknowledge type lists.
            this.cmbVectorAckType.Items.Add(acknowledgeTypeNoAck);
            this.cmbVectorAckType.Items.Add(acknowledgeTypeFirstElementOnly);
            this.cmbVectorAckType.Items.Add(acknowledgeTypeFirstPulseInEachTable);
            this.cmbVectorAckType.Items.Add(acknowledgeTypeAllPulses);

            // Populate vector acknowledge event ComboBox
            this.cmbVectorAckEvent.Items.Clear();
            // The vector acknowledge event items use the same four AcknowledgeEvent values as the
            // other two shapes.
            var acknowledgeEventWaitA = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Wait A",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.WAIT_A
                };
            var acknowledgeEventWaitB = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Wait B",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.WAIT_B
                };
            var acknowledgeEventLastData = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Last Data",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.LAST_DATA
                };
            var acknowledgeEventSoftware = new ComboBoxUIData<DevicePropertyPages.AcknowledgeEvent>
                {
                    Name = "Software",
                    TagValue = DevicePropertyPages.AcknowledgeEvent.SOFTWARE
                };

            // With these four calls the vector event list has the same indexes as the circle and
            // spiral event lists.
            this.cmbVectorAckEvent.Items.Add(acknowledgeEventWaitA);
            this.cmbVectorAckEvent.Items.Add(acknowledgeEventWaitB);
            this.cmbVectorAckEvent.Items.Add(acknowledgeEventLastData);
            this.cmbVectorAckEvent.Items.Add(acknowledgeEventSoftware);
        }
    }
}

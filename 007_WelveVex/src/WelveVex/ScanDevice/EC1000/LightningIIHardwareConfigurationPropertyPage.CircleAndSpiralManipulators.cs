using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;


namespace WelveVex.ScanDevice.EC1000
{
    partial class LightningIIHardwareConfigurationPropertyPage : DeviceConfigurationPageBase
    {

        private void CreateCircleParametersTextBoxManipulators(LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            var maxCircleVelocity = new UiControlPropertyManipulator
            {
                Control = txtCircleMaxVelocity,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.MaxVelocity; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.MaxVelocity = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    var servoConfigVM = DevicePropertyPageServices.GetDevicePropertyPageVM(ActiveFileType.ActiveServoConfigFile) as ServoConfigurationVM;
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtCircleMaxVelocity, 0, servoConfigVM.MaxVelocityX * 1000, false, true);
                }
            };
            controlManipulatorMapper.Add(txtCircleMaxVelocity, maxCircleVelocity);

            var maxCircleAccelRatio = new UiControlPropertyManipulator
            {
                Control = txtCircleMaxAccelRatio,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.MaxAccelerationRatio; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.MaxAccelerationRatio = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtCircleMaxAccelRatio, 1, 500, true, true);
                }
            };
            controlManipulatorMapper.Add(txtCircleMaxAccelRatio, maxCircleAccelRatio);

            var maxCircleFreqRatio = new UiControlPropertyManipulator
            {
                Control = txtMaxFrequencyRatio,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.MaxFreqRatio; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.MaxFreqRatio = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtMaxFrequencyRatio, 1, 500, true, true);
                }
            };
            controlManipulatorMapper.Add(txtMaxFrequencyRatio, maxCircleFreqRatio);

            var revPerSec = new UiControlPropertyManipulator
            {
                Control = txtRevsPerCircle,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.RevsPerCircle; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.RevsPerCircle = int.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateUint32TextBox(v, txtRevsPerCircle, 1, 10000, true, true);
                }
            };
            controlManipulatorMapper.Add(txtRevsPerCircle, revPerSec);

            var circleSettleTime = new UiControlPropertyManipulator
            {
                Control = txtCircleSettleTC,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.CircleSettleTC; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.CircleSettleTC = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtCircleSettleTC, 0, 10, true, true);
                }
            };
            controlManipulatorMapper.Add(txtCircleSettleTC, circleSettleTime);

            var circleLinkRate = new UiControlPropertyManipulator
            {
                Control = txtCircleLinkRate,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.CircleLinkRate; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.CircleLinkRate = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtCircleLinkRate, -2, 2, true, true);
                }
            };
            controlManipulatorMapper.Add(txtCircleLinkRate, circleLinkRate);

            var circleLinkError = new UiControlPropertyManipulator
            {
                Control = txtCircleLinkError,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.LinkError; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.LinkError = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtCircleLinkError, 0, GetFullFieldDistance(), true, true);
                }
            };
            controlManipulatorMapper.Add(txtCircleLinkError, circleLinkError);

            var circleLinkSettleTime = new UiControlPropertyManipulator
            {
                Control = txtCircleLinkSettleTC,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.LinkSettleTC; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.LinkSettleTC = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtCircleLinkSettleTC, 1, 10, true, true);
                }
            };
            controlManipulatorMapper.Add(txtCircleLinkSettleTC, circleLinkSettleTime);

            var linkRateOfCircle = new UiControlPropertyManipulator
            {
                Control = txtLinkRateOfCircle,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.LinkRate; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.LinkRate = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtLinkRateOfCircle, 0.2, 1, true, true);
                }
            };
            controlManipulatorMapper.Add(txtLinkRateOfCircle, linkRateOfCircle);

            var deltaZ = new UiControlPropertyManipulator
            {
                Control = txtDeltaZ,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.CircleParams.DeltaZ; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.CircleParams.DeltaZ = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtDeltaZ, -10, 10, true, true);
                }
            };
            controlManipulatorMapper.Add(txtDeltaZ, deltaZ);
        }
        private void CreateSpiralParametersTextBoxManipulators(LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            var deltaRadius = new UiControlPropertyManipulator
            {
                Control = txtSpiralMinRadius,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.MinRadius; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.MinRadius = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralMinRadius, 0, GetFullFieldDistance(), true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralMinRadius, deltaRadius);

            var maxRadus = new UiControlPropertyManipulator
            {
                Control = txtSpiralMaxRadius,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.MaxRadius; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.MaxRadius = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralMaxRadius, 0, GetFullFieldDistance(), true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralMaxRadius, maxRadus);

            var startAngle = new UiControlPropertyManipulator
            {
                Control = txtStartAngle,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.StartAngle; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.StartAngle = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtStartAngle, 0, 360, true, true);
                }
            };
            controlManipulatorMapper.Add(txtStartAngle, startAngle);

            var numStarts = new UiControlPropertyManipulator
            {
                Control = txtNumStarts,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.NumStarts; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.NumStarts = int.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateUint32TextBox(v, txtNumStarts, 1, 100, true, true);
                }
            };
            controlManipulatorMapper.Add(txtNumStarts, numStarts);

            var spiralDeltaRadius = new UiControlPropertyManipulator
            {
                Control = txtSpiralDeltaRadius,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.DeltaRadius; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.DeltaRadius = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralDeltaRadius, 0, GetFullFieldDistance(), true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralDeltaRadius, spiralDeltaRadius);

            var maxSpiralVelocity = new UiControlPropertyManipulator
            {
                Control = txtSpiralMaxVelocity,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.MaxVelocity; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.MaxVelocity = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    var servoConfigVM = DevicePropertyPageServices.GetDevicePropertyPageVM(ActiveFileType.ActiveServoConfigFile) as ServoConfigurationVM;
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralMaxVelocity, 0, servoConfigVM.MaxVelocityX * 1000, true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralMaxVelocity, maxSpiralVelocity);

            var maxSpiralAccelRatio = new UiControlPropertyManipulator
            {
                Control = txtSpiralMaxAccelRatio,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.MaxAccelerationRatio; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.MaxAccelerationRatio = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralMaxAccelRatio, 1, 100, true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralMaxAccelRatio, maxSpiralAccelRatio);

            var spiralMaxFreqRatio = new UiControlPropertyManipulator
            {
                Control = txtSpiralMaxFrequencyRatio,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.MaxFreqRatio; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.MaxFreqRatio = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralMaxFrequencyRatio, 1, 100, true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralMaxFrequencyRatio, spiralMaxFreqRatio);

            var spiralLinkRate = new UiControlPropertyManipulator
            {
                Control = txtSpiralLinkRate,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.LinkRate; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.LinkRate = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralLinkRate, 0.2, 1, true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralLinkRate, spiralLinkRate);

            var spiralLinkError = new UiControlPropertyManipulator
            {
                Control = txtSpiralLinkError,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.LinkError; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.LinkError = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralLinkError, 0, GetFullFieldDistance(), true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralLinkError, spiralLinkError);

            var spiralLinkSettleTime = new UiControlPropertyManipulator
            {
                Control = txtSpiralLinkSettleTC,
                ErrorProvider = textBoxErrors,
                Getter = delegate { return lightningIIConfigurationVM.SpiralParams.LinkSettleTC; },
                Setter = delegate (dynamic t)
                {
                    lightningIIConfigurationVM.SpiralParams.LinkSettleTC = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                },
                Validator = delegate (dynamic t, UiControlPropertyManipulator v)
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, txtSpiralLinkSettleTC, 1, 10, true, true);
                }
            };
            controlManipulatorMapper.Add(txtSpiralLinkSettleTC, spiralLinkSettleTime);
        }
    }
}

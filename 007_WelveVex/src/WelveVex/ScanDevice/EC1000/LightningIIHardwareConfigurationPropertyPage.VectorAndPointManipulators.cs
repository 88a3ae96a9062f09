/*
 * Binds each vector, circle and point parameter text box on the Lightning II page to a property of
 * a LightningIIConfigurationVM. It does this by building one UiControlPropertyManipulator per
 * control and registering it in controlManipulatorMapper under that control. Each manipulator
 * carries three delegates: a Getter that reads the VM value, a Setter that parses the box text
 * with the current culture and writes it back, and a Validator that range-checks the box through
 * TextFieldValidator.ValidateDoubleTextBox and reports through the shared textBoxErrors provider.
 * Most ranges are fixed numbers. The velocity and acceleration limits come from the active servo
 * configuration VM, and the radius and radial error limits come from helper methods, all evaluated
 * each time a validator runs. Each control is registered exactly once across the two methods.
 */
namespace WelveVex.ScanDevice.EC1000
{
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Lightning II configuration.
    /// </summary>
    internal partial class LightningIIHardwareConfigurationPropertyPage : DeviceConfigurationPageBase
    {
        /// <summary>
        /// Create all Vector Parameters TextBox Manipulators.
        /// </summary>
        /// <param name="lightningIIConfigurationVM">The lightningII configuration VM.</param>
        private void CreateVectorParametersTextBoxManipulators(LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            // Every manipulator in this method closes over the lightningIIConfigurationVM
            // argument, so its Getter and Setter keep reading and writing that same instance for
            // as long as the manipulator lives. The end velocity ratio is checked against the
            // bounds 0 and 100.
            UiControlPropertyManipulator analogFineTimingObject = new UiControlPropertyManipulator()
            {
                Control = this.txtEndVelocity,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.EndVelocityRatio; },
                Setter = new Func<object, bool>(t =>
                {
                    // double.Parse with CultureInfo.CurrentCulture uses the user's locale for the
                    // decimal separator, so "0,5" means one half under a culture that uses a
                    // comma. Text that cannot be parsed throws here rather than making the Setter
                    // return false.
                    lightningIIConfigurationVM.VectorParams.EndVelocityRatio = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    // The Setter has no failure path of its own: once parsing succeeds it reports
                    // success, and range checking belongs to the Validator alone.
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The validator ignores its first argument and checks the text box directly,
                    // passing the manipulator so the result can be reported against it.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtEndVelocity, 0, 100, true, true);
                })
            };
            // The manipulator is keyed by the text box itself; the local variable is not used
            // again after this registration.
            this.controlManipulatorMapper.Add(this.txtEndVelocity, analogFineTimingObject);

            // Mid velocity is written to VectorParams exactly as typed, with no unit scaling in
            // the Setter.
            UiControlPropertyManipulator waveformXGainControlObject = new UiControlPropertyManipulator()
            {
                Control = this.txtMidVelocity,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.MidVelocity; },
                Setter = new Func<object, bool>(t =>
                {
                    // Parsed with the current culture like every other field in this file.
                    lightningIIConfigurationVM.VectorParams.MidVelocity = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The upper bound is the active servo configuration's MaxVelocityX multiplied
                    // by 1000, looked up through DevicePropertyPageServices on every validation. A
                    // change to that VM's MaxVelocityX therefore applies the next time this box is
                    // validated. For example, a MaxVelocityX of 2.5 gives a range from 0 to 2500.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtMidVelocity, 0, (DevicePropertyPageServices.GetDevicePropertyPageVM(ActiveFileType.ActiveServoConfigFile) as ServoConfigurationVM).MaxVelocityX * 1000, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtMidVelocity, waveformXGainControlObject);
            // Break angle is checked against 0 to 100, a different upper bound from the 360 used
            // for the circle start angle further down.
            UiControlPropertyManipulator waveformYGainControlObject = new UiControlPropertyManipulator()
            {
                Control = this.txtBreakAngle,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.BreakAngle; },
                Setter = new Func<object, bool>(t =>
                {
                    // The parsed value overwrites VectorParams.BreakAngle directly.
                    lightningIIConfigurationVM.VectorParams.BreakAngle = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtBreakAngle, 0, 100, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtBreakAngle, waveformYGainControlObject);
            // Acceleration uses the same servo VM lookup as mid velocity, but with a different
            // field and no scaling.
            UiControlPropertyManipulator waveformControlObject1 = new UiControlPropertyManipulator()
            {
                Control = this.txtAccelaration,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.Acceleration; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.Acceleration = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The bound is MaxAccelX taken as is, without the factor of 1000 applied to
                    // the velocity bounds, so a MaxAccelX of 500 allows 0 to 500.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtAccelaration, 0, (DevicePropertyPageServices.GetDevicePropertyPageVM(ActiveFileType.ActiveServoConfigFile) as ServoConfigurationVM).MaxAccelX, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtAccelaration, waveformControlObject1);
            // Maximum radial error is the one vector field whose upper limit comes from a method
            // of this page rather than a constant or the servo VM.
            UiControlPropertyManipulator vectorMaximumRadialErrorObject = new UiControlPropertyManipulator()
            {
                Control = this.txtVectorMaxRadialError,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.MaxRadialError; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.MaxRadialError = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // GetMaximumValueOfMaxRadialError is called afresh on every validation, so the
                    // accepted range follows whatever that method returns at that moment.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtVectorMaxRadialError, 0, this.GetMaximumValueOfMaxRadialError(), true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtVectorMaxRadialError, vectorMaximumRadialErrorObject);
            // Vertex settle time constant accepts values between 0 and 10.
            UiControlPropertyManipulator vertexSetlteTimeConstantObject = new UiControlPropertyManipulator()
            {
                Control = this.txtVertexSettleTC,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.VertexSettleTC; },
                Setter = new Func<object, bool>(t =>
                {
                    // Written straight into VectorParams.VertexSettleTC.
                    lightningIIConfigurationVM.VectorParams.VertexSettleTC = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtVertexSettleTC, 0, 10, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtVertexSettleTC, vertexSetlteTimeConstantObject);
            // Vector link rate shares its range with the point link rate defined in the next
            // method.
            UiControlPropertyManipulator vectorLinkRateObject = new UiControlPropertyManipulator()
            {
                Control = this.txtVectorLinkRate,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.LinkRate; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.LinkRate = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The lower bound is 0.2 rather than 0, so an entry of 0.1 is rejected while
                    // 0.2 through 1 pass.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtVectorLinkRate, 0.2, 1, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtVectorLinkRate, vectorLinkRateObject);
            // Vector link settle time constant mirrors the point link settle time constant's
            // range.
            UiControlPropertyManipulator vectorLinkSettleTimeConstantObject = new UiControlPropertyManipulator()
            {
                Control = this.txtVectorLinkSettleTC,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.LinkSettleTC; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.LinkSettleTC = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The literal 000000.0 is simply the double 0, so the range is 0 to 10, the
                    // same as for the point link settle time constant.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtVectorLinkSettleTC, 000000.0, 10, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtVectorLinkSettleTC, vectorLinkSettleTimeConstantObject);
            // Maximum acceleration ratio has the widest fixed range among the vector fields.
            UiControlPropertyManipulator vectorMaximumAccelerationRatioObject = new UiControlPropertyManipulator()
            {
                Control = this.txtMaxAccelrationRatio,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.MaxAccelerationRatio; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.MaxAccelerationRatio = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The lower bound is 1, not 0, so a ratio of 0.5 fails validation while
                    // anything from 1 to 100000 passes.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtMaxAccelrationRatio, 1, 100000, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtMaxAccelrationRatio, vectorMaximumAccelerationRatioObject);

            // Laser on and laser off adjustments take signed values, so negative entries are valid
            // here, unlike most other fields.
            UiControlPropertyManipulator vectorLaserOnAdjustObject = new UiControlPropertyManipulator()
            {
                Control = this.txtVectorLaserOnAdjust,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.LaserOnAdjust; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.LaserOnAdjust = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The range is symmetric, -10000 to 10000, and matches both the laser off
                    // adjustment and the point laser on adjustment.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtVectorLaserOnAdjust, -10000, 10000, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtVectorLaserOnAdjust, vectorLaserOnAdjustObject);

            // Same pattern and range as the laser on adjustment, writing LaserOffAdjust instead.
            UiControlPropertyManipulator vectorLaserOffAdjustObject = new UiControlPropertyManipulator()
            {
                Control = this.txtVectorLaserOffAdjust,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.VectorParams.LaserOffAdjust; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.VectorParams.LaserOffAdjust = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // A value such as -250 passes, since only magnitudes beyond 10000 in either
                    // direction are rejected.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtVectorLaserOffAdjust, -10000, 10000, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtVectorLaserOffAdjust, vectorLaserOffAdjustObject);

            // The circle fields that follow write to CircleParams rather than VectorParams but are
            // registered in the same mapper.
            UiControlPropertyManipulator circleParamsMinRadiusObject = new UiControlPropertyManipulator()
            {
                Control = this.txtMinRadius,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.CircleParams.MinRadius; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.CircleParams.MinRadius = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The upper bound is GetFullFieldDistance(), evaluated at validation time.
                    // Minimum, maximum and delta radius are each checked only against 0 and that
                    // distance, so this code does not compare them with one another.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtMinRadius, 0, GetFullFieldDistance(), true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtMinRadius, circleParamsMinRadiusObject);
            // Maximum radius uses the identical range to the minimum radius.
            UiControlPropertyManipulator circleParamsMaxRadiusObject = new UiControlPropertyManipulator()
            {
                Control = this.txtMaxRadius,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.CircleParams.MaxRadius; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.CircleParams.MaxRadius = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The full field distance is read again here, so all three radius checks share
                    // whatever value that method returns when they run.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtMaxRadius, 0, GetFullFieldDistance(), true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtMaxRadius, circleParamsMaxRadiusObject);
            // Delta radius is bounded the same way as the other two radii.
            UiControlPropertyManipulator circleParamsDeltaRadiusObject = new UiControlPropertyManipulator()
            {
                Control = this.txtDeltaRadius,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.CircleParams.DeltaRadius; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.CircleParams.DeltaRadius = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtDeltaRadius, 0, GetFullFieldDistance(), true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtDeltaRadius, circleParamsDeltaRadiusObject);
            // Circle start angle is limited to one full turn in degrees.
            UiControlPropertyManipulator startAngleObject = new UiControlPropertyManipulator()
            {
                Control = this.txtCircleStartAngle,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.CircleParams.StartAngle; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.CircleParams.StartAngle = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // Both ends, 0 and 360, are passed as the bounds.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtCircleStartAngle, 0, 360, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtCircleStartAngle, startAngleObject);
            // Revolutions per circle has its own validation setup that differs from every other
            // field in this file.
            UiControlPropertyManipulator circleParamsRevolutionsObject = new UiControlPropertyManipulator()
            {
                Control = this.txtFRevPerCircle,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.CircleParams.FRevPerCircle; },
                Setter = new Func<object, bool>(t =>
                {
                    // Written straight into CircleParams.FRevPerCircle.
                    lightningIIConfigurationVM.CircleParams.FRevPerCircle = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The fifth argument is false here, while every other validator in this file
                    // passes true. This field is therefore checked under a different option of
                    // ValidateDoubleTextBox, with the numeric bounds 0 and 10000.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtFRevPerCircle, 0, 10000, false, true);
                })
            };
            // Last registration for the vector and circle section.
            this.controlManipulatorMapper.Add(this.txtFRevPerCircle, circleParamsRevolutionsObject);
        }

        /// <summary>
        /// Create all Point Parameters TextBox Manipulators.
        /// </summary>
        /// <param name="lightningIIConfigurationVM">The lightningII configuration VM.</param>
        private void CreatePointParametersTextBoxManipulators(LightningIIConfigurationVM lightningIIConfigurationVM)
        {
            // The point manipulators repeat the vector pattern against PointParams and close over
            // the same VM argument. Some local names reappear from the other method, which is
            // allowed because each method has its own scope.
            UiControlPropertyManipulator analogFineTimingObject = new UiControlPropertyManipulator()
            {
                Control = this.txtPointLinkRate,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.PointParams.LinkRate; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.PointParams.LinkRate = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // Point link rate has the same range as the vector link rate: 0.2 through 1.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtPointLinkRate, 0.2, 1, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtPointLinkRate, analogFineTimingObject);

            // Point link error accepts values from 0 to 1000.
            UiControlPropertyManipulator linkErrorObject = new UiControlPropertyManipulator()
            {
                Control = this.txtPointLinkError,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.PointParams.LinkError; },
                Setter = new Func<object, bool>(t =>
                {
                    // Written straight into PointParams.LinkError.
                    lightningIIConfigurationVM.PointParams.LinkError = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtPointLinkError, 0, 1000, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtPointLinkError, linkErrorObject);

            // Point link settle time constant, bound to txtPointLinkSettleTC.
            UiControlPropertyManipulator triggerOutputModeObject = new UiControlPropertyManipulator()
            {
                Control = this.txtPointLinkSettleTC,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.PointParams.LinkSettleTC; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.PointParams.LinkSettleTC = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The literal 0.000000 equals 0, so the accepted range is 0 to 10.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtPointLinkSettleTC, 0.000000, 10, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtPointLinkSettleTC, triggerOutputModeObject);
            // Point laser on adjustment, bound to txtPointLaserOnAdjust and written to
            // PointParams.LaserOnAdjust.
            UiControlPropertyManipulator circleParamsMinRadiusObject = new UiControlPropertyManipulator()
            {
                Control = this.txtPointLaserOnAdjust,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.PointParams.LaserOnAdjust; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.PointParams.LaserOnAdjust = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The signed range of -10000 to 10000 matches the vector laser adjustments.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtPointLaserOnAdjust, -10000, 10000, true, true);
                })
            };
            this.controlManipulatorMapper.Add(this.txtPointLaserOnAdjust, circleParamsMinRadiusObject);
            // Point velocity is checked the same way as the vector mid velocity.
            UiControlPropertyManipulator groupTriggerCountsObject = new UiControlPropertyManipulator()
            {
                Control = this.txtPointVelocity,
                ErrorProvider = this.textBoxErrors,
                Getter = () => { return lightningIIConfigurationVM.PointParams.Velocity; },
                Setter = new Func<object, bool>(t =>
                {
                    lightningIIConfigurationVM.PointParams.Velocity = double.Parse(t.ToString(), CultureInfo.CurrentCulture);
                    return true;
                }),
                Validator = new Func<object, UiControlPropertyManipulator, bool>((t, v) =>
                {
                    // The bound is the active servo VM's MaxVelocityX times 1000, looked up on
                    // each validation, so a MaxVelocityX of 2.5 again allows 0 to 2500.
                    return TextFieldValidator.ValidateDoubleTextBox(v, this.txtPointVelocity, 0, (DevicePropertyPageServices.GetDevicePropertyPageVM(ActiveFileType.ActiveServoConfigFile) as ServoConfigurationVM).MaxVelocityX * 1000, true, true);
                })
            };
            // Final registration; together with the previous method, this gives every parameter
            // text box on the page exactly one entry in controlManipulatorMapper.
            this.controlManipulatorMapper.Add(this.txtPointVelocity, groupTriggerCountsObject);
        }
    }
}

/*
 * Links each pair of Low/High radio buttons on this page to one boolean "...High" property of the
 * control configuration view model, for twelve signals in all. For each radio button it builds a
 * UiControlPropertyManipulator that carries the button, the shared textBoxErrors provider and a
 * Setter lambda, then stores it in controlManipulatorMapper with the button as the key. The High
 * button's setter stores the boxed boolean it receives unchanged, and the Low button's setter
 * stores its negation, so both buttons of a pair write the same property. Every setter captures
 * the view model passed to CreateRadioButtonManipulators, so all writes go to that one instance.
 */
using System;
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace WelveVex.ScanDevice.EC1000
{
    internal partial class ControlConfigurationPropertyPagesSMC : DeviceConfigurationPageBase
    {
        /// <summary>
        /// Builds 24 manipulators, two per signal, and registers each under its own radio button.
        /// Each setter unboxes its argument with a (Boolean) cast, so anything other than a boxed
        /// bool throws InvalidCastException, and null throws NullReferenceException. Both are
        /// thrown inside the setter when it runs, not here.
        /// </summary>
        private void CreateRadioButtonManipulators(ControlConfigurationVM controlConfigurationVM)
        {
            // A Low button is stored inverted: when it is checked (true), AuxAbortIsoHigh becomes
            // false, and when it is unchecked (false), AuxAbortIsoHigh becomes true.
            UiControlPropertyManipulator auxAbortIsoLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxAbortIsoLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    // If the setters of both buttons run when the selection moves from High to
                    // Low, High receives false and writes false, and Low receives true and writes
                    // !true = false. Both write the same value, so their order does not matter.
                    controlConfigurationVM.AuxAbortIsoHigh = !(Boolean) t;
                    // The setter never returns false. No value is rejected here, so these setters
                    // give textBoxErrors nothing to report.
                    return true;
                }
            };
            // The radio button instance itself is the lookup key. Each of the 24 controls is added
            // exactly once in this method.
            this.controlManipulatorMapper.Add(this.radioAuxAbortIsoLow, auxAbortIsoLow);

            // A High button passes its checked state straight through: checked means
            // AuxAbortIsoHigh is true.
            UiControlPropertyManipulator auxAbortIsoHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxAbortIsoHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxAbortIsoHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxAbortIsoHigh, auxAbortIsoHigh);

            // StartIso pair, with the same inverted-Low, direct-High scheme writing StartIsoHigh.
            UiControlPropertyManipulator startIsoLow = new UiControlPropertyManipulator()
            {
                Control = radioStartIsoLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.StartIsoHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioStartIsoLow, startIsoLow);

            // Checked writes StartIsoHigh = true. This mirrors the Low button's !t, so the two
            // buttons never disagree.
            UiControlPropertyManipulator startIsoHigh = new UiControlPropertyManipulator()
            {
                Control = radioStartIsoHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.StartIsoHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioStartIsoHigh, startIsoHigh);

            // The local variable names put "start" before "Aux", while the control names are
            // radioAuxStartIso…. Both setters of this pair write AuxStartIsoHigh.
            UiControlPropertyManipulator startAuxIsoLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxStartIsoLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxStartIsoHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxStartIsoLow, startAuxIsoLow);

            // Direct write to AuxStartIsoHigh, the complement of the Low setter above.
            UiControlPropertyManipulator startAuxIsoHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxStartIsoHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxStartIsoHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxStartIsoHigh, startAuxIsoHigh);

            // AuxGpiIso pair: Low checked (true) stores AuxGpiIsoHigh = false.
            UiControlPropertyManipulator auxGpiIsoLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxGpiIsoLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxGpiIsoHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxGpiIsoLow, auxGpiIsoLow);

            // High checked stores AuxGpiIsoHigh = true.
            UiControlPropertyManipulator auxGpiIsoHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxGpiIsoHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxGpiIsoHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxGpiIsoHigh, auxGpiIsoHigh);

            // Extauxin pair, written to ExtauxinHigh; the Low button again stores the negated
            // value.
            UiControlPropertyManipulator extauxinLow = new UiControlPropertyManipulator()
            {
                Control = radioExtauxinLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.ExtauxinHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioExtauxinLow, extauxinLow);

            // Direct write of the checked state to ExtauxinHigh.
            UiControlPropertyManipulator extauxinHigh = new UiControlPropertyManipulator()
            {
                Control = radioExtauxinHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.ExtauxinHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioExtauxinHigh, extauxinHigh);

            // The local names drop the "aux" prefix, but the controls and the property keep it.
            // This setter stores !t into AuxBusyHigh.
            UiControlPropertyManipulator busyLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxBusyLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxBusyHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxBusyLow, busyLow);

            // Checked sets AuxBusyHigh to true.
            UiControlPropertyManipulator busyHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxBusyHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxBusyHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxBusyHigh, busyHigh);

            // AuxReady pair: Low checked (true) stores AuxReadyHigh = false.
            UiControlPropertyManipulator readyLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxReadyLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxReadyHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxReadyLow, readyLow);

            // Direct write of the checked state to AuxReadyHigh.
            UiControlPropertyManipulator readyHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxReadyHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxReadyHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxReadyHigh, readyHigh);

            // AuxLasing pair, inverted for the Low button like every other Low button here.
            UiControlPropertyManipulator lasingLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxLasingLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxLasingHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxLasingLow, lasingLow);

            // High checked stores AuxLasingHigh = true.
            UiControlPropertyManipulator lasingHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxLasingHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxLasingHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxLasingHigh, lasingHigh);

            // AuxJobActive pair: !t goes into AuxJobActiveHigh.
            UiControlPropertyManipulator jobActiveLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxJobActiveLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxJobActiveHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxJobActiveLow, jobActiveLow);

            // Direct write of the checked state to AuxJobActiveHigh.
            UiControlPropertyManipulator jobActiveHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxJobActiveHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxJobActiveHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxJobActiveHigh, jobActiveHigh);

            // LaserStat is the one status pair without the Aux prefix on its controls and
            // property. Its Low button stores !t into LaserStatHigh.
            UiControlPropertyManipulator laserStatLow = new UiControlPropertyManipulator()
            {
                Control = radioLaserStatLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.LaserStatHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioLaserStatLow, laserStatLow);


            // High checked sets LaserStatHigh to true.
            UiControlPropertyManipulator laserStatHigh = new UiControlPropertyManipulator()
            {
                Control = radioLaserStatHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.LaserStatHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioLaserStatHigh, laserStatHigh);

            // AuxGpo pair: Low checked (true) stores AuxGpoHigh = false.
            UiControlPropertyManipulator gpoLow = new UiControlPropertyManipulator()
            {
                Control = radioAuxGpoLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxGpoHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxGpoLow, gpoLow);

            // Direct write of the checked state to AuxGpoHigh.
            UiControlPropertyManipulator gpoHigh = new UiControlPropertyManipulator()
            {
                Control = radioAuxGpoHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.AuxGpoHigh = (Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioAuxGpoHigh, gpoHigh);

            // The controls of this pair are named radioExtausOut…, but both setters write the view
            // model's ExtauxoutHigh. Renaming either side means updating it here by hand.
            UiControlPropertyManipulator extausOutLow = new UiControlPropertyManipulator()
            {
                Control = radioExtausOutLow,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    // Inverted write: Low checked (true) stores ExtauxoutHigh = false.
                    controlConfigurationVM.ExtauxoutHigh = !(Boolean) t;
                    return true;
                }
            };
            this.controlManipulatorMapper.Add(this.radioExtausOutLow, extausOutLow);

            // Last pair; High checked stores ExtauxoutHigh = true.
            UiControlPropertyManipulator extausOutHigh = new UiControlPropertyManipulator()
            {
                Control = radioExtausOutHigh,
                ErrorProvider = textBoxErrors,
                Setter = t =>
                {
                    controlConfigurationVM.ExtauxoutHigh = (Boolean) t;
                    return true;
                }
            };
            // Last registration. When this returns, the mapper holds all 24 radio buttons of this
            // page.
            this.controlManipulatorMapper.Add(this.radioExtausOutHigh, extausOutHigh);
        }
    }
}

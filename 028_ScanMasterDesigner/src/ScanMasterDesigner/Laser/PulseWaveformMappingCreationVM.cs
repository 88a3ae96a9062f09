/*
 * A view model for a dialog that creates or edits one mapping from a pulse waveform value, or an
 * inclusive range of them, to a modulation frequency. The values arrive through bound properties,
 * the frequency validation callback or the two Set methods. Each change re-raises OKButtonCommand,
 * so the OK button's enabled state follows IsModulationFrequencyValid. The two Set methods write
 * the backing fields directly and raise no change notifications. The title switches from "New
 * Mapping" to "Edit Mapping" once editing details are loaded.
 */
using System;
using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Forms.Wpf;

namespace ScanMasterDesigner.Laser
{
    public class PulseWaveformMappingCreationVM : PropertyStoreViewModelBase
    {
        private IList<float?> pulseFrequencies;
        private PulseWaveformMappingEditorVM mappingEditorVM;
        /// <summary>
        /// Backs IsPulseWaveformToEnabled. While it is false, pulseWaveformToValue is normally
        /// null, meaning the mapping covers a single waveform value.
        /// </summary>
        private bool isRangeSelected = false;
        private int pulseWaveformFromValue = 0;
        private int? pulseWaveformToValue = null;
        private float? modulationFrequency = null;
        private string titleText;

        public PulseWaveformMappingCreationVM(IList<float?> existingFrequencyList, PulseWaveformMappingEditorVM mappingEditorVM)
        {
            this.pulseFrequencies = existingFrequencyList;
            this.mappingEditorVM = mappingEditorVM;
            this.isRangeSelected = false;
            ModulationFrequency = null;
            this.TitleText = "New Mapping";
        }

        public float? ModulationFrequency
        {
            get { return modulationFrequency; }
            set { modulationFrequency = value; }
        }

        public int PulseWaveformFromValue
        {
            get { return pulseWaveformFromValue; }
            set { pulseWaveformFromValue = value; 
                // PulseWaveformFromValueMax depends on the To value, and the OK state depends on
                // both values, so these dependents are re-announced alongside the value itself.
                RaisePropertyChanged(() => PulseWaveformFromValue);
                RaisePropertyChanged(() => PulseWaveformFromValueMax);
                RaisePropertyChanged(() => OKButtonCommand);
            }              
        }

        public int? PulseWaveformToValue
        {
            get { return pulseWaveformToValue; }
            set { pulseWaveformToValue = value;
                RaisePropertyChanged(() => PulseWaveformToValue);
                RaisePropertyChanged(() => PulseWaveformFromValueMax);
                RaisePropertyChanged(() => OKButtonCommand);
            }
        }

        public bool IsPulseWaveformToEnabled
        {
            get { return isRangeSelected; }
            set
            {
                isRangeSelected = value;
                // Turning the range on copies From into To, so To >= From holds straight away.
                // Turning it off clears To, and PulseWaveformFromValueMax falls back to 100.
                if (isRangeSelected)
                {
                    PulseWaveformToValue = PulseWaveformFromValue; // Pulse Waveform To can't be smaller than Pulse Waveform From
                }
                else
                {
                    PulseWaveformToValue = null;
                }
                RaisePropertyChanged(() => IsPulseWaveformToEnabled);
                RaisePropertyChanged(() => PulseWaveformToValue);
                RaisePropertyChanged(() => PulseWaveformFromValueMax);
                RaisePropertyChanged(() => OKButtonCommand);
            }
        }

        public DelegateCommand OKButtonCommand
        {
            // A fresh command is built on every read. Raising a change for this property makes the
            // binding fetch one whose CanOKButton sees the current values.
            get { return new DelegateCommand(OnOKButton, CanOKButton); }
        }

        public float ModulationFrequencyMax
        {
            get { return 99999.9f; }
        }

        public float PulseWaveformFromValueMax
        {
            // Limits From to the upper end of the range. For example, with To = 40 the From
            // maximum is 40, and with no range it is 100.
            get 
            {
                if (PulseWaveformToValue != null)
                {                    
                    return PulseWaveformToValue.Value;
                }
                else
                {
                    return PulseWaveformMax;
                }
            }
        }

        public float PulseWaveformMax
        {
            get { return 100; }
        }

        public Action<InputValidationArgs<float>> FrequencyValueChangedCommand
        {
            get { return FrequencyValueChanged; }
        }

        public string TitleText
        {
            get { return this.titleText; }
            set { this.titleText = value; }
        }

        private bool IsModulationFrequencyValid()
        {
            bool isModFreqValid = false;
            // Each comparison with a null nullable is false, so a missing frequency always fails.
            // For example, From 20, To 50 and frequency 5 pass, but To 100 fails because To must
            // be strictly below 100.
            if (PulseWaveformFromValue >= 0 && PulseWaveformFromValue <= this.PulseWaveformFromValueMax
                && ModulationFrequency > 0.0f && ModulationFrequency < this.ModulationFrequencyMax // Modulation freq must be more than 0 and less than Modulate Frequency Maximum value
                && (PulseWaveformToValue == null || (PulseWaveformToValue >= PulseWaveformFromValue) == true // Pulse Waveform To can't be smaller than Pulse Waveform From
                    && PulseWaveformToValue < this.PulseWaveformMax)) // Pulse Waveform To cannot exceed 100
            {
                isModFreqValid = true;
            }
            return isModFreqValid;
        }

        private void OnOKButton()
        {
        }

        private bool CanOKButton()
        {
            return IsModulationFrequencyValid();
        }

        private void FrequencyValueChanged(InputValidationArgs<float> inputArgs)
        {
            // A rejected value sets IsValid to false and returns early. ModulationFrequency then
            // keeps its previous value and the OK state is not re-raised.
            if (inputArgs.Value != null)
            {
                float newVal = (float)inputArgs.Value;
                bool validNum = (newVal > 0 && newVal < ModulationFrequencyMax);
                if (!validNum)
                {
                    inputArgs.IsValid = validNum;
                    return;
                }
                ModulationFrequency = newVal;
                RaisePropertyChanged(() => OKButtonCommand);
            }
            
        }

        public void SetSuggestedPulseWaveform(int pulseWaveform)
        {
            // Clears To but leaves isRangeSelected as it is, and raises no notifications.
            pulseWaveformFromValue = pulseWaveform;
            pulseWaveformToValue = null;
        }

        public void SetEditingMappingDetails(int pulseWaveformFrom, int? pulseWaveformTo, float? modulationFrequency)
        {
            pulseWaveformFromValue = pulseWaveformFrom;
            pulseWaveformToValue = pulseWaveformTo;
            // A range is marked selected only when To differs from From. For example, (30, 30, 5)
            // keeps To = 30 with the range flag unchanged, which limits From to 30.
            if (pulseWaveformTo != null)
            {
                if (PulseWaveformFromValue != pulseWaveformTo.Value)
                {
                    this.isRangeSelected = true;
                }
            }
            ModulationFrequency = modulationFrequency;
            this.TitleText = "Edit Mapping";
        }

    }
}

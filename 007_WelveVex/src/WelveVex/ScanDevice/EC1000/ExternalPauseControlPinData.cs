using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>An input pin whose level pauses the running job: the pin and its pausing level (0 low, 1 high).</summary>
    internal class ExternalPauseControlPinData
    {
        public ExternalPauseControlPinData(ExternalPauseControlPinType pinType, int pinStatus)
        {
            PinType = pinType;
            PinStatus = pinStatus;
        }

        public ExternalPauseControlPinType PinType { get; set; }

        public int PinStatus { get; set; }
    }

    /// <summary>
    /// The pins an SMC controller offers for the external pause: its start input, its four
    /// interlocks and its sixteen auxiliary inputs.
    /// </summary>
    internal static class ExternalPauseControlPinTypeData
    {
        private static readonly ExternalPauseControlPinType[] smcPins = ((ExternalPauseControlPinType[])Enum.GetValues(typeof(ExternalPauseControlPinType)))
            .Where(pin => pin == ExternalPauseControlPinType.Start
                || (pin >= ExternalPauseControlPinType.Interlock1 && pin <= ExternalPauseControlPinType.Interlock4)
                || pin >= ExternalPauseControlPinType.AuxiliaryIn0)
            .ToArray();

        internal static IEnumerable<ExternalPauseControlPinType> PinsForSMC
        {
            get { return smcPins; }
        }

        internal static int FindNumberOfExternalPauseControlPinsForSMC()
        {
            return smcPins.Length;
        }

        internal static bool CanAddPinForSMC(ExternalPauseControlPinType pinType)
        {
            return smcPins.Contains(pinType);
        }

        internal static string GetExternalPauseControlPinNameForSMC(ExternalPauseControlPinType pinType)
        {
            return pinType.ToString();
        }
    }

    /// <summary>Asks for a pin not yet in the list and its pausing level.</summary>
    internal class ExternalPauseControlPinAddingForm : Form
    {
        private readonly ComboBox cmbPin = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 12, Top = 12, Width = 200 };

        private readonly ComboBox cmbStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 12, Top = 42, Width = 200 };

        public ExternalPauseControlPinAddingForm(IList<ExternalPauseControlPinData> existingPins, bool forSMC)
        {
            Text = "Add pin";
            ClientSize = new System.Drawing.Size(224, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            foreach (ExternalPauseControlPinType pin in ExternalPauseControlPinTypeData.PinsForSMC.Where(pin => !existingPins.Any(data => data.PinType == pin)))
            {
                cmbPin.Items.Add(pin);
            }

            cmbStatus.Items.AddRange(new object[] { "Low", "High" });
            cmbPin.SelectedIndex = cmbPin.Items.Count > 0 ? 0 : -1;
            cmbStatus.SelectedIndex = 0;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 56, Top = 76 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 137, Top = 76 };
            Controls.AddRange(new Control[] { cmbPin, cmbStatus, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ExternalPauseControlPinType PinType
        {
            get { return (ExternalPauseControlPinType)cmbPin.SelectedItem; }
        }

        public int PinStatus
        {
            get { return cmbStatus.SelectedIndex; }
        }
    }
}

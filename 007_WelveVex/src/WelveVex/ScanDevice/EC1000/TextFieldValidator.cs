using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Helpers of the configuration pages and their view models. The Validate... methods check a
    /// control's text (numbers in the current culture, as the pages show and parse them), show the
    /// refusal on the manipulator's error provider or clear it, and return whether it is valid.
    /// The two flags of a range say whether its lower and its upper limit are allowed.
    /// </summary>
    internal static class TextFieldValidator
    {
        /// <summary>
        /// Writes a configuration document to its file, replacing the file.
        /// </summary>
        internal static void WriteXmlDocToFile(string fileName, XmlDocument xmlDoc)
        {
            xmlDoc.Save(fileName);
        }

        /// <summary>The combo box's entry equal to the value (an entry of that value), or null.</summary>
        internal static object GetSelectedItem(ComboBox comboBox, object value)
        {
            foreach (object item in comboBox.Items)
            {
                if (item.Equals(value) || (value != null && value.Equals(item)))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>Shows the tab page that holds the control.</summary>
        internal static void NavigateToTab(TabControl tabControl, Control control)
        {
            for (Control parent = control; parent != null; parent = parent.Parent)
            {
                TabPage page = parent as TabPage;
                if (page != null && tabControl.TabPages.Contains(page))
                {
                    tabControl.SelectedTab = page;
                    control.Focus();
                    return;
                }
            }
        }

        internal static bool ValidateComboBox(UiControlPropertyManipulator manipulator, ComboBox comboBox)
        {
            return Result(manipulator, comboBox.SelectedItem != null ? null : "Select a value.");
        }

        internal static bool ValidateFileNameTextBox(UiControlPropertyManipulator manipulator, TextBox textBox, string[] extensions)
        {
            string name = textBox.Text.Trim();
            string error = null;
            if (name.Length > 0)
            {
                if (name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                {
                    error = "The name holds characters a file name cannot hold.";
                }
                else if (System.Array.IndexOf(extensions, System.IO.Path.GetExtension(name).ToLowerInvariant()) < 0)
                {
                    error = "The file must end in " + string.Join(", ", extensions) + ".";
                }
            }

            return Result(manipulator, error);
        }

        internal static bool ValidateDoubleTextBox(UiControlPropertyManipulator manipulator, TextBox textBox, double min, double max, bool minAllowed, bool maxAllowed)
        {
            double value;
            bool parsed = double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
            return Range(manipulator, parsed, value, min, max, minAllowed, maxAllowed);
        }

        internal static bool ValidateFloatTextBox(UiControlPropertyManipulator manipulator, TextBox textBox, bool minAllowed, bool maxAllowed)
        {
            float value;
            bool parsed = float.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
            return Range(manipulator, parsed, value, float.MinValue, float.MaxValue, minAllowed, maxAllowed);
        }

        internal static bool ValidateInt16TextBox(UiControlPropertyManipulator manipulator, TextBox textBox, bool minAllowed, bool maxAllowed)
        {
            short value;
            bool parsed = short.TryParse(textBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
            return Range(manipulator, parsed, value, short.MinValue, short.MaxValue, minAllowed, maxAllowed);
        }

        internal static bool ValidateUInt16TextBox(UiControlPropertyManipulator manipulator, TextBox textBox, bool minAllowed, bool maxAllowed)
        {
            ushort value;
            bool parsed = ushort.TryParse(textBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
            return Range(manipulator, parsed, value, ushort.MinValue, ushort.MaxValue, minAllowed, maxAllowed);
        }

        internal static bool ValidateUint32TextBox(UiControlPropertyManipulator manipulator, TextBox textBox, uint min, uint max, bool minAllowed, bool maxAllowed)
        {
            uint value;
            bool parsed = uint.TryParse(textBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
            return Range(manipulator, parsed, value, min, max, minAllowed, maxAllowed);
        }

        private static bool Range(UiControlPropertyManipulator manipulator, bool parsed, double value, double min, double max, bool minAllowed, bool maxAllowed)
        {
            bool valid = parsed && (minAllowed ? value >= min : value > min) && (maxAllowed ? value <= max : value < max);
            return Result(manipulator, valid ? null : string.Format(CultureInfo.CurrentCulture, "Enter a number from {0} {1} to {2} {3}.",
                min, minAllowed ? "(included)" : "(excluded)", max, maxAllowed ? "(included)" : "(excluded)"));
        }

        private static bool Result(UiControlPropertyManipulator manipulator, string error)
        {
            manipulator.SetError(error);
            return error == null;
        }
    }
}

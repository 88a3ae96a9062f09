using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages
{
    /// <summary>
    /// Ties one edit control of a property page to one view model property: the getter reads it,
    /// the validator checks the control's value (and shows its error on the error provider), the
    /// setter writes it. Setting Control registers the manipulator for that control, where the
    /// page's change handlers find it.
    /// </summary>
    internal class UiControlPropertyManipulator
    {
        private static readonly ConditionalWeakTable<Control, UiControlPropertyManipulator> manipulators = new ConditionalWeakTable<Control, UiControlPropertyManipulator>();

        private Control control;

        public Control Control
        {
            get
            {
                return control;
            }
            set
            {
                control = value;
                manipulators.Remove(value);
                manipulators.Add(value, this);
            }
        }

        public ErrorProvider ErrorProvider { get; set; }

        public Func<object> Getter { get; set; }

        public Func<object, bool> Setter { get; set; }

        public Func<object, UiControlPropertyManipulator, bool> Validator { get; set; }

        /// <summary>The validator's last refusal; empty while the control's value is valid.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>The manipulator registered for the control, or null.</summary>
        internal static UiControlPropertyManipulator Of(Control control)
        {
            UiControlPropertyManipulator manipulator;
            return control != null && manipulators.TryGetValue(control, out manipulator) ? manipulator : null;
        }

        /// <summary>Runs the validator (a manipulator without one accepts every value).</summary>
        internal bool Validate(object value)
        {
            return Validator == null || Validator(value, this);
        }

        /// <summary>Shows or clears the error of the control on the error provider.</summary>
        internal void SetError(string message)
        {
            ErrorMessage = message ?? string.Empty;
            if (ErrorProvider != null && Control != null)
            {
                ErrorProvider.SetError(Control, ErrorMessage);
            }
        }
    }
}

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// A list entry of the pages' combo boxes: the shown name and the value it stands for. Entries
    /// with equal values are equal, so a view model value finds its entry.
    /// </summary>
    internal class ComboBoxUIData<T>
    {
        public string Name { get; set; }

        public T TagValue { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            ComboBoxUIData<T> other = obj as ComboBoxUIData<T>;
            if (other != null)
            {
                return Equals(TagValue, other.TagValue);
            }

            return obj is T && Equals(TagValue, (T)obj);
        }

        public override int GetHashCode()
        {
            return TagValue == null ? 0 : TagValue.GetHashCode();
        }
    }
}

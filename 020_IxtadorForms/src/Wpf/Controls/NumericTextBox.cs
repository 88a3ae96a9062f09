/*
 * Specializes the generic numeric text box for Int32 by supplying current-culture formatting,
 * parsing, bound strings and stepping, alongside a small holder for a validation outcome, value
 * and error message.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Ixtador.Forms.Wpf.Controls
{
    public class InputValidationArgs<T> where T : struct
    {
        private string _Error;
        private bool _IsValid;
        private T? _Value;

        /// <summary>
        /// Input counts as valid until a check sets IsValid to false.
        /// </summary>
        public InputValidationArgs()
        {
            IsValid = true;
        }
        public string Error { get { return _Error; } set { _Error = value; } }
        public bool IsValid { get { return _IsValid; } set { _IsValid = value; } }
        public T? Value { get { return _Value; } set { _Value = value; } }
    }

    public class IntegerTextBox : NumericTextBox<Int32>
    {
        static IntegerTextBox()
        {
            // Only IntegerTextBox gets a default step of 1.
            IncrementProperty.OverrideMetadata(typeof(IntegerTextBox), new PropertyMetadata(1));
        }

        protected override string FormatedText
        {
            get
            {
                // A null Value shows as an empty box.
                string output = Value.HasValue ? Value.Value.ToString(CultureInfo.CurrentCulture) : String.Empty;
                if (output.IndexOf('e') >= 0 || output.IndexOf('E') >= 0)
                {
                    output = Value.Value.ToString("F0", CultureInfo.CurrentCulture);
                }
                return output;
            }
        }

        protected override double MinMaxMidValue()
        {
            double phVal = 0;
            if (Minimum.HasValue && Maximum.HasValue)
                phVal = (Minimum.Value + Maximum.Value) / 2;
            return phVal;
        }
        protected override string MinimumString
        {
            // With no Minimum set, the full Int32 lower limit is reported instead.
            get { return Minimum.HasValue ? Minimum.Value.ToString(CultureInfo.CurrentCulture) : Int32.MinValue.ToString(CultureInfo.CurrentCulture); }
        }

        protected override string MaximumString
        {
            get { return Maximum.HasValue ? Maximum.Value.ToString(CultureInfo.CurrentCulture) : Int32.MaxValue.ToString(CultureInfo.CurrentCulture); }
        }

        protected override bool ConvertToValue(string text, out Int32 value)
        {
            // Returns false for null, empty, non-numeric or out-of-range text, leaving value at 0.
            return Int32.TryParse(text, out value);
        }

        protected override Int32 GetIncrementedValue(Int32 value, int incrementCount)
        {
            // For example, value 5, Increment 1 and incrementCount -3 give 2.
            double temp = value + Increment.Value * incrementCount;
            return Int32.Parse(temp.ToString(NumericFormat, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
        }
    }

}

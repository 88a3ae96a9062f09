using System;
using System.Globalization;
using System.Windows;

namespace Ixtador.Forms.Wpf.Controls
{
    /// <summary>
    /// Wpf control for entering accurate double values
    /// </summary>
    public class DoubleTextBox : NumericTextBox<double>
    {
        /// <summary>
        /// Gives DoubleTextBox its own default step so arrow keys and the mouse wheel move the
        /// value by 0.01 unless Increment is set.
        /// </summary>
        static DoubleTextBox()
        {
            IncrementProperty.OverrideMetadata(typeof(DoubleTextBox), new PropertyMetadata(0.01));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DoubleTextBox()
        {
        }

        #region override

        /// <summary>
        /// Checks for a valid symbol
        /// </summary>
        /// <param name="str">The symbol to check</param>
        /// <returns>Returns whether the symbol is valid or not</returns>
        protected override bool IsSymbolValid(string str)
        {
            // Only the current culture's decimal separator is accepted here, so a '.' typed under
            // a culture that uses ',' is rejected.
            if (str == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
            {
                return true;
            }

            // Anything other than the decimal separator is allowed only if the exponent check in
            // the base class accepts it.
            if (IsExponentialValid(str))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the FormatedText
        /// </summary>
        protected override string FormatedText
        {
            get
            {
                string rText = (Value != null) ? Value.Value.ToString() : string.Empty;

                // A plain ToString can switch to exponent notation for very large or very small
                // values; those are shown again as "E8", with eight digits after the point.
                if (rText.IndexOf('e') >= 0 || rText.IndexOf('E') >= 0)
                {
                    // Value cannot be null here, because rText holds an 'e' or 'E' only when it
                    // came from Value.
                    rText = Value.Value.ToString("E8", System.Threading.Thread.CurrentThread.CurrentCulture);
                }

                return rText;
            }
        }

        /// <summary>
        /// GetMin max Mid value
        /// </summary>
        /// <returns></returns>
        protected override double MinMaxMidValue()
        {
            // With either bound unset the midpoint falls back to 0, not to a value inside the one
            // bound that is set.
            double validMinMaxMidValue = 0;

            if (Minimum != null && Maximum != null)
            {
                // The sum is taken before halving, so two bounds near Double.MaxValue add up to
                // infinity.
                validMinMaxMidValue = (Minimum.Value + Maximum.Value) / 2;
            }

            return validMinMaxMidValue;
        }

        /// <summary>
        /// Convert to Value
        /// </summary>
        /// <param name="text"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool ConvertToValue(string text, out double value)
        {
            // Parses with the current culture's separators, the same culture used for display.
            return Double.TryParse(text, out value);
        }

        /// <summary>
        /// Get Minimum string
        /// </summary>
        protected override string MinimumString
        {
            get
            {
                if (Minimum != null)
                {
                    return GetValueMinFormat(Minimum.Value);
                }
                else
                {
                    // With no Minimum the text shows the whole double range, not an empty string.
                    return Double.MinValue.ToString();
                }
            }
        }

        /// <summary>
        /// Get Maximum string
        /// </summary>
        protected override string MaximumString
        {
            get
            {
                if (Maximum != null)
                {
                    return GetValueMaxFormat(Maximum.Value);
                }
                else
                {
                    return Double.MaxValue.ToString();
                }
            }
        }

        #endregion

        #region private methods

        //------------------------------------------------------
        //
        // Private Methods
        //
        //------------------------------------------------------

        #region private Methods

        private string GetValueMaxFormat(double value)
        {
            // The digit count is read from the text after "#.", so this expects NumberFormat to
            // continue into something Convert.ToInt32 can read.
            int awIndexOf = NumberFormat.IndexOf("#.");
            int aDecimalCount = 0;
            double rMaxValue = 0;

            // Only a match after the first character counts; a NumberFormat that starts with "#."
            // leaves the count at 0.
            if (awIndexOf > 0)
            {
                aDecimalCount = Convert.ToInt32(NumberFormat.Substring(awIndexOf + 2));
            }

            rMaxValue = FloorRound(value, aDecimalCount);

            return rMaxValue.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        //for min
        private string GetValueMinFormat(double value)
        {
            int awIndexOf = NumberFormat.IndexOf("#.");
            int aDecimalCount = 0;
            double rMinValue = 0;

            if (awIndexOf > 0)
            {
                aDecimalCount = Convert.ToInt32(NumberFormat.Substring(awIndexOf + 2));
            }

            rMinValue = CeilingRound(value, aDecimalCount);

            return rMinValue.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
        }
        #endregion
        #endregion private methods

        /// <summary>
        /// Gets the incremented value by the IncrementCount
        /// </summary>
        /// <param name="value">The value to increment</param>
        /// <param name="incrementCount">The amount by which to increment</param>
        /// <returns>Returns the incremented value by the IncrementCount</returns>
        protected override double GetIncrementedValue(double value, int incrementCount)
        {
            // Example: value 1.5, Increment 0.01, incrementCount -3 gives 1.47 before rounding.
            double curValue = value + (double)Increment * incrementCount;
            // Formatting with NumberFormat and parsing back rounds the step to the displayed
            // precision, so binary drift such as 1.4700000000000002 does not pile up over repeated
            // steps.
            return double.Parse(curValue.ToString(NumberFormat, System.Threading.Thread.CurrentThread.CurrentCulture), System.Threading.Thread.CurrentThread.CurrentCulture);
        }
    }
}

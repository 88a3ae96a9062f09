/*
 * Adapts the generic numeric text box to float values. It filters typed symbols, parses text with
 * float.TryParse, and formats the value for display. It also builds the minimum and maximum
 * strings and steps the value by Increment. NumberFormat drives the rounding. Display text goes
 * FormatedText, then FormatValue, then GetValueMin or GetValueMax, and the range strings go
 * through GetValueMinFormat or GetValueMaxFormat to the same two rounding helpers.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Ixtador.Forms.Wpf.Controls
{
    /// <summary>
    /// Wpf control for entering accurate float values
    /// </summary>
    public class FloatTextBox : NumericTextBox<float>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FloatTextBox()
        {
        }

        /// <summary>
        /// Registers 0.01f as the default Increment for this type only, so arrow keys and the wheel
        /// step by hundredths unless Increment is set.
        /// </summary>
        static FloatTextBox()
        {
            IncrementProperty.OverrideMetadata(typeof(FloatTextBox), new PropertyMetadata((float)0.01));
        }

        #region override

        /// <summary>
        /// Checks for a valid symbol
        /// </summary>
        /// <param name="str">The symbol to check</param>
        /// <returns>Returns whether the symbol is valid or not</returns>
        protected override bool IsSymbolValid(string str)
        {
            // The current culture's separator is compared, so typing "," is accepted only where
            // that culture uses a decimal comma.
            if (str == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
            {
                return true;
            }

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
                string s = (Value != null) ? FormatValue(Value.Value) : string.Empty;

                // If the formatted text still contains an exponent, it is replaced by scientific
                // notation with eight fraction digits.
                if (s.IndexOf('e') >= 0 || s.IndexOf('E') >= 0)
                {
                    s = Value.Value.ToString("E8", System.Threading.Thread.CurrentThread.CurrentCulture);
                }

                return s;
            }
        }

        /// <summary>
        /// GetMin MaxMidvalue
        /// </summary>
        /// <returns></returns>
        protected override double MinMaxMidValue()
        {
            float validMinMaxMidValue = 0;

            if (Minimum != null && Maximum != null)
            {
                // Halves the sum as a float, so Minimum 2 and Maximum 5 give 3.5; if either bound
                // is null the midpoint stays 0.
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
        protected override bool ConvertToValue(string text, out float value)
        {
            return float.TryParse(text, out value);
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
                    // Without a Minimum, the full float range bounds the text, formatted in the
                    // current culture without rounding.
                    return float.MinValue.ToString();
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
                    return float.MaxValue.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the incremented value by the IncrementCount
        /// </summary>
        /// <param name="value">The value to increment</param>
        /// <param name="incrementCount">The amount by which to increment</param>
        /// <returns>Returns the incremented value by the IncrementCount</returns>
        protected override float GetIncrementedValue(float value, int incrementCount)
        {
            // The stepped value is pushed through NumberFormat and parsed back, so it lands on the
            // shown precision. With "F2", 1.234 + 0.01 gives "1.24" and then 1.24. Parse throws if
            // NumberFormat yields text it cannot read.
            float curValue = value + (float)Increment * incrementCount;
            return float.Parse(curValue.ToString(NumberFormat, System.Threading.Thread.CurrentThread.CurrentCulture), System.Threading.Thread.CurrentThread.CurrentCulture);
        }
        #endregion override

        #region private

        private string FormatValue(float decValue)
        {
            string rText = decValue.ToString(NumberFormat, System.Threading.Thread.CurrentThread.CurrentCulture);
            bool rFormated = IsUpperCastNeed(decValue);

            // Counts integer digits: 123.4 gives floor(2.09)+1 = 3, while 0.05 gives floor(-1.3)+1
            // = -1.
            int rNumOfDigits = (int)Math.Floor(Math.Log10(Math.Abs(decValue))) + 1;

            int rByValue = 0;

            float rFloatValue = decValue;

            int rIndex = 0;
            bool rGAvail = false;
            // For a "G" format such as "G6", the digits left after the integer part become the
            // decimal count, so 123.456 gets 6 - 3 = 3 places; non-G formats keep the NumberFormat
            // text.
            if (NumberFormat.StartsWith("g", StringComparison.InvariantCultureIgnoreCase))
            {
                if (int.TryParse(NumberFormat.TrimStart(new char[] { 'g', 'G' }), out rIndex))
                {
                    rGAvail = true;

                    if (rIndex > rNumOfDigits)
                    {
                        rByValue = rIndex - rNumOfDigits;
                    }
                }
            }

            if (rGAvail)
            {
                // IsUpperCastNeed picks the rounding helper; the result is then printed with the
                // default float format instead of NumberFormat.
                if (rFormated)
                {
                    rFloatValue = GetValueMin(decValue, rByValue);
                }
                else
                {
                    rFloatValue = GetValueMax(decValue, rByValue);
                }
                rText = rFloatValue.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }

            return rText;
        }

        private string GetValueMaxFormat(float value)
        {
            int awIndexOf = NumberFormat.IndexOf("#.");
            int aDecimalCount = 0;
            float rMaxValue = 0;

            // The digits after "#." give the decimal count, e.g. a format ending in "#.2" gives 2.
            // A match at index 0 leaves the count at 0, and a non-numeric tail makes
            // Convert.ToInt32 throw FormatException.
            if (awIndexOf > 0)
            {
                aDecimalCount = Convert.ToInt32(NumberFormat.Substring(awIndexOf + 2));
            }

            rMaxValue = GetValueMax(value, aDecimalCount);

            return rMaxValue.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        //for min
        private string GetValueMinFormat(float value)
        {
            int awIndexOf = NumberFormat.IndexOf("#.");
            int aDecimalCount = 0;
            float rMinValue = 0;

            if (awIndexOf > 0)
            {
                aDecimalCount = Convert.ToInt32(NumberFormat.Substring(awIndexOf + 2));
            }

            rMinValue = GetValueMin(value, aDecimalCount);

            return rMinValue.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        private float GetValueMax(float value, int decimalCount)
        {
            float rValue = value;
            bool rResult = false;
            if (decimalCount > 0)
            {
                float awNumValue = (float)Math.Pow(10, decimalCount);
                float aValue = value * awNumValue;

                // Scaling is used only while the scaled value fits strictly inside the Int32
                // range; otherwise, or with no decimals, the value is rounded up to a whole
                // number.
                if (aValue > Int32.MinValue && aValue < Int32.MaxValue)
                {
                    int rTempValue = (int)aValue;
                    // Truncates toward zero but carries up when the dropped fraction is at least
                    // 0.99, absorbing float error. With 2 decimals, 1.2399 becomes 124 hundredths
                    // (1.24), while 1.237 becomes 1.23.
                    double rPendingValue = aValue - rTempValue + 0.01;
                    if (1 <= rPendingValue)
                        rTempValue++;

                    rValue = (float)(rTempValue / awNumValue);
                    rResult = true;
                }
            }
            if (!rResult)
                rValue = (float)Math.Ceiling(value);

            return rValue;
        }

        private float GetValueMin(float value, int decimalCount)
        {
            float rValue = value;
            bool rResult = false;
            if (decimalCount > 0)
            {
                float awNumValue = (float)Math.Pow(10, decimalCount);
                float aValue = value * awNumValue;
                // Same Int32 guard as GetValueMax; the fallback here is Math.Floor instead of
                // Math.Ceiling.
                if (aValue > Int32.MinValue && aValue < Int32.MaxValue)
                {
                    int rTempValue = (int)aValue;
                    // Rounds up any leftover above 0.001, so with 2 decimals 1.231 becomes 1.24
                    // and 1.23 stays 1.23. For negatives the fraction is negative, so -1.231 only
                    // truncates to -1.23.
                    if (aValue - rTempValue > .001)
                        rTempValue++;

                    rValue = (float)(rTempValue / awNumValue);
                    rResult = true;
                }
            }
            if (!rResult)
                rValue = (float)Math.Floor(value);

            return rValue;
        }
        #endregion private
    }
}

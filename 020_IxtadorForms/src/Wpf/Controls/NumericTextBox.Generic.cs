/*
 * Implements a WPF text box that edits a nullable numeric value of type T, leaving parsing,
 * formatting, stepping and the range reference value to derived classes. Typed and pasted
 * characters go through InputNumber, which filters them with IsSymbolValid and rewrites the text
 * and caret itself, with special handling for the decimal separator and the negative sign. Each
 * text change sets IsChanged and revalidates. UpdateValueFromText later copies the parsed text
 * into Value only when it passes the zero, range and ValidationHandler checks. Changing Value or
 * any rule property re-runs ValidateValue, and DoIncrement steps by Increment, stopping at Minimum
 * or Maximum where allowed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Ixtador.Forms.Wpf.Controls
{
    public abstract class NumericTextBox<T> : InputTextBoxBase where T : struct, IComparable
    {
        #region Dependency property

        /// <summary>
        /// A Format change recommits the current input; GenerateFormatedText reads Format and gives
        /// a G format with a digit count special treatment.
        /// </summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            nameof(Format),
            typeof(string),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(FormatChanged));
        /// <summary>
        /// Value binds two-way by default, so a binding on it writes edits back to its source
        /// without Mode=TwoWay; a null Value hides the error display.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(T?),
            typeof(NumericTextBox<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ValueChanged));
        /// <summary>
        /// Minimum and Maximum default to null, which leaves that side unbounded; whether the bound
        /// value itself is accepted depends on CanSetMinimum and CanSetMaximum.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum),
            typeof(T?),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(null, OnMinimumChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum),
            typeof(T?),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(null, OnMaximumChanged));
        public static readonly DependencyProperty IsZeroAllowedProperty = DependencyProperty.Register(
            nameof(IsZeroAllowed),
            typeof(bool),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(true, OnIsZeroAllowedChanged));
        public static readonly DependencyProperty CanSetMinimumProperty = DependencyProperty.Register(
            nameof(CanSetMinimum),
            typeof(bool),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(true, OnCanSetMinimumChanged));
        public static readonly DependencyProperty CanSetMaximumProperty = DependencyProperty.Register(
            nameof(CanSetMaximum),
            typeof(bool),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(true, OnCanSetMaximumChanged));
        public static readonly DependencyProperty ValidationHandlerProperty = DependencyProperty.Register(
            nameof(ValidationHandler),
            typeof(Action<InputValidationArgs<T>>),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(null, OnValidationHandlerChanged));
        /// <summary>
        /// Increment has no change callback: it is read only when DoIncrement runs, and null or
        /// zero turns stepping off.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment),
            typeof(T?),
            typeof(NumericTextBox<T>),
            new PropertyMetadata(null));

        #endregion

        /// <summary>
        /// Supplied by derived classes: the text for the current Value, the bounds as shown in
        /// range messages, parsing of typed text, the value IsUpperCastNeed compares against, and a
        /// single stepping operation.
        /// </summary>
        protected abstract string FormatedText { get; }
        protected abstract string MinimumString { get; }
        protected abstract string MaximumString { get; }

        protected abstract bool ConvertToValue(string text, out T value);
        protected abstract double MinMaxMidValue();
        protected abstract T GetIncrementedValue(T value, int incrementCount);

        protected NumericTextBox()
        {
        }

        protected T ZeroValue => default(T);
        /// <summary>
        /// The Format under the names the float, double and integer boxes read it by.
        /// </summary>
        protected string NumberFormat => Format;

        protected string NumericFormat => Format;

        /// <summary>
        /// The exponent letter of a number in scientific notation.
        /// </summary>
        protected static bool IsExponentialValid(string str)
        {
            return str == "E" || str == "e";
        }

        /// <summary>
        /// Both are read from the current culture on every access, so under a culture whose decimal
        /// separator is a comma, the editing code looks for ',' instead of '.'.
        /// </summary>
        protected string NegativeSign => NumberFormatInfo.CurrentInfo.NegativeSign;
        protected string DecimalSeparator => NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        /// <summary>
        /// The negative sign may be typed unless a Minimum of zero or more is set. Example: Minimum
        /// 0 makes this false, so IsSymbolValid rejects '-'; Minimum -5 or no Minimum makes it
        /// true.
        /// </summary>
        private bool IsNegativeAllowed
        {
            get
            {
                if (Minimum != null)
                {
                    T minimumValue = Minimum.Value;
                    return minimumValue.CompareTo(ZeroValue) < 0;
                }
                return true;
            }
        }

        public T? Value
        {
            get => (T?) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        public T? Minimum
        {
            get => (T?) GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public T? Maximum
        {
            get => (T?) GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public bool IsZeroAllowed
        {
            get => (bool) GetValue(IsZeroAllowedProperty);
            set => SetValue(IsZeroAllowedProperty, value);
        }

        /// <summary>
        /// A stored true is turned false when Minimum equals zero and zero is not allowed, which
        /// makes the bound exclusive. Minimum must be non-null here, since Minimum.Value on an
        /// empty nullable throws InvalidOperationException; MinMaxCheck and DoIncrement read this
        /// only after testing Minimum.
        /// </summary>
        public bool CanSetMinimum
        {
            get
            {
                T zero;
                var result = ConvertToValue("0", out zero);
                bool canSetMinimum = (bool) GetValue(CanSetMinimumProperty);
                // Example: with Minimum 0 and IsZeroAllowed false this returns false, so
                // MinMaxCheck requires a value strictly above 0.
                if (Minimum.Value.CompareTo(zero) == 0)
                {
                    if (!IsZeroAllowed)
                        canSetMinimum = false;
                }
                return canSetMinimum;
            }
            set => SetValue(CanSetMinimumProperty, value);
        }

        public bool CanSetMaximum
        {
            get
            {
                T zero;
                var result = ConvertToValue("0", out zero);
                bool canSetMaximum = (bool) GetValue(CanSetMaximumProperty);
                if (Maximum.Value.CompareTo(zero) == 0)
                {
                    if (!IsZeroAllowed)
                        canSetMaximum = false;
                }
                return canSetMaximum;
            }
            set => SetValue(CanSetMaximumProperty, value);
        }

        public Action<InputValidationArgs<T>> ValidationHandler
        {
            get => (Action<InputValidationArgs<T>>)GetValue(ValidationHandlerProperty);
            set => SetValue(ValidationHandlerProperty, value);
        }

        public T? Increment
        {
            get => (T?) GetValue(IncrementProperty);
            set => SetValue(IncrementProperty, value);
        }

        /// <summary>
        /// Reading this runs the full text validation, so it also updates the error message and its
        /// visibility as a side effect.
        /// </summary>
        public bool IsValueValid
        {
            get
            {
                T res;
                return IsTextValid(Text, out res);
            }
        }

        /// <summary>
        /// Static change callbacks forward to the instance method; the as cast makes them do
        /// nothing for any other DependencyObject.
        /// </summary>
        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnValueChanged(e);
        }

        /// <summary>
        /// Runs whenever Value changes, whether through a binding, UpdateValueFromText or
        /// DoIncrement. CommitCurrentInput comes first, then the new value is validated, and a null
        /// value only hides the error.
        /// </summary>
        private void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            CommitCurrentInput();
            if (e.NewValue == null)
            {
                ValidationCheck(false);
            }
            else
            {
                var value = (T) e.NewValue;
                ValidateValue(value);
            }
            // IsChanged is cleared so that UpdateValueFromText does not later commit text typed
            // before this change.
            IsChanged = false;
        }

        private static void FormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnFormatChanged(e);
        }

        private void OnFormatChanged(DependencyPropertyChangedEventArgs e)
        {
            CommitCurrentInput();
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnMinimumChanged(e);
        }

        /// <summary>
        /// A new bound can make the current Value invalid, or valid again, so it is re-checked;
        /// only the error display changes, and Value itself stays as it is.
        /// </summary>
        private void OnMinimumChanged(DependencyPropertyChangedEventArgs e)
        {
            CommitCurrentInput();
            if (Value != null)
            {
                bool result = ValidateValue(Value.Value);
            }
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnMaximumChanged(e);
        }

        private void OnMaximumChanged(DependencyPropertyChangedEventArgs e)
        {
            CommitCurrentInput();
            if (Value != null)
            {
                bool result = ValidateValue(Value.Value);
            }
        }

        private static void OnIsZeroAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnIsZeroAllowedChanged(e);
        }

        private void OnIsZeroAllowedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Value != null)
            {
                bool result = ValidateValue(Value.Value);
            }
        }

        private static void OnCanSetMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnCanSetMinimumChanged(e);
        }

        private void OnCanSetMinimumChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Value != null)
            {
                bool result = ValidateValue(Value.Value);
            }
        }

        private static void OnCanSetMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnCanSetMaximumChanged(e);
        }

        private void OnCanSetMaximumChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Value != null)
            {
                bool result = ValidateValue(Value.Value);
            }
        }

        /// <summary>
        /// Each change is validated at once so the error shows while typing, and IsChanged marks
        /// the text as newer than Value; nothing is written to Value here.
        /// </summary>
        protected override void OnTextChanged(string oldValue, string newValue)
        {
            T value;
            bool result = IsTextValidWithoutMinMaxTest(newValue, out value);
            IsChanged = true;
        }

        /// <summary>
        /// Full check of a text. Empty text sets the value-required message; any other text must
        /// parse and then pass ValidateValue. The trailing ValidationCheck sets the final
        /// visibility and shows the error whenever result is false.
        /// </summary>
        private bool IsTextValid(string text, out T value)
        {
            bool result = false;
            value = new T();
            if (!string.IsNullOrEmpty(text))
            {
                if (ConvertToValue(text, out value))
                {
                    if (ValidateValue(value))
                    {
                        result = true;
                    }
                }
            }
            else
                SetError(GuiApp.Language.Lang_Validation_ValueRequired);

            ValidationCheck(!result);
            return result;
        }

        /// <summary>
        /// Runs the checks in a fixed order: zero, then range, then ValidationHandler. It stops at
        /// the first failure, so that check's SetError message is the one shown. Example: with
        /// IsZeroAllowed false and Minimum 1, a value of 0 reports the zero message, not the range
        /// message.
        /// </summary>
        private bool ValidateValue(T value)
        {
            bool result = false;
            if (IsZeroAllowedCheck(value))
            {
                if (MinMaxCheck(value))
                {
                    if (ValidationHandlerCheck(value))
                    {
                        result = true;
                    }
                }
            }
            ValidationCheck(!result);
            return result;
        }

        /// <summary>
        /// Despite the name, it applies the same zero, range and handler checks as IsTextValid, in
        /// the same order.
        /// </summary>
        private bool IsTextValidWithoutMinMaxTest(string text, out T value)
        {
            bool result = false;
            value = new T();
            if (!string.IsNullOrEmpty(text))
            {
                if (ConvertToValue(text, out value))
                {
                    if (IsValueValidWithoutMinMaxTest(value))
                    {
                        result = true;
                    }
                }
            }
            else
                SetError(GuiApp.Language.Lang_Validation_ValueRequired);

            ValidationCheck(!result);
            return result;
        }

        private bool IsValueValidWithoutMinMaxTest(T value)
        {
            bool result = false;
            if (IsZeroAllowedCheck(value))
            {
                if (MinMaxCheck(value))
                {
                    if (ValidationHandlerCheckWithoutMinMaxTest(value))
                    {
                        result = true;
                    }
                }
            }
            ValidationCheck(!result);
            return result;
        }

        private bool ValidationHandlerCheckWithoutMinMaxTest(T value)
        {
            if (ValidationHandler != null)
            {
                var args = new InputValidationArgs<T>{ Value = value};
                ValidationHandler(args);
                if (!args.IsValid)
                {
                    SetError(args.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The handler receives a new InputValidationArgs holding the value and reports back
        /// through IsValid and Error; when IsValid is false, its Error becomes the shown message.
        /// With no handler, every value passes.
        /// </summary>
        private bool ValidationHandlerCheck(T value)
        {
            if (ValidationHandler != null)
            {
                var args = new InputValidationArgs<T>{ Value = value};
                ValidationHandler(args);
                if (!args.IsValid)
                {
                    SetError(args.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The value is compared with default(T) through CompareTo, so only a value equal to zero
        /// is rejected, and only while IsZeroAllowed is false.
        /// </summary>
        private bool IsZeroAllowedCheck(T value)
        {
            if (!IsZeroAllowed)
            {
                if (value.CompareTo(ZeroValue) == 0)
                {
                    SetError(GuiApp.Language.Lang_Validation_ValueCanNotBeZero);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each bound is inclusive when its CanSet flag is true and exclusive otherwise, and the
        /// maximum is tested only if the minimum passed. Example: Minimum 1 and Maximum 10, both
        /// inclusive: 0 and 11 fail, 1 and 10 pass; with CanSetMaximum false, 10 fails too.
        /// </summary>
        private bool MinMaxCheck(T value)
        {
            bool result = true;
            if (Minimum != null)
            {
                result = result && (CanSetMinimum ? Minimum.Value.CompareTo(value) <= 0 : Minimum.Value.CompareTo(value) < 0);
            }

            if (result)
            {
                if (Maximum != null)
                {
                    result = result && (CanSetMaximum ? Maximum.Value.CompareTo(value) >= 0 : Maximum.Value.CompareTo(value) > 0);
                }
            }

            if (!result)
            {
                // The message depends on which bounds are inclusive. Every message gets both
                // MinimumString and MaximumString as format arguments, and the format string
                // decides which it shows.
                bool hasMinimum = (Minimum != null) && CanSetMinimum;
                bool hasMaximum = (Maximum != null) && CanSetMaximum;
                if (hasMaximum && hasMinimum)
                {
                    SetError(string.Format(GuiApp.Language.Lang_Validation_ValueMustBetweenFormat, MinimumString, MaximumString));
                }
                else if (hasMinimum)
                {
                    SetError(string.Format(GuiApp.Language.Lang_Validation_ValueMustGreaterThanOrEqualTo, MinimumString, MaximumString));
                }
                else if (hasMaximum)
                {
                    SetError(string.Format(GuiApp.Language.Lang_Validation_ValueMustLessThanOrEqualTo, MinimumString, MaximumString));
                }
                else
                {
                    SetError(string.Format(GuiApp.Language.Lang_Validation_ValueMustGreaterThanOrEqualTo, MinimumString, MaximumString));
                }
            }
            return result;
        }

        private static void OnValidationHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericTextBox = d as NumericTextBox<T>;
            numericTextBox?.OnValidationHandlerChanged(e);
        }

        private void OnValidationHandlerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Value != null)
            {
                bool result = ValidateValue(Value.Value);
            }
        }

        /// <summary>
        /// Moves the single decimal separator to the cursor. Every existing separator is removed,
        /// and the cursor shifts left for each one removed before it. One separator is then
        /// inserted at the cursor, with a leading 0 when it lands at the start or just after the
        /// sign. Example with '.': "12.5" with cursor 4 becomes "125" with cursor 3, then "125.";
        /// because the cursor is now at the end, a 0 is appended and lengthInput1 becomes 1.
        /// </summary>
        private string ConvertDecimalPoint(string str, ref int cursorPosition, ref int lengthInput1)
        {
            while (true)
            {
                int index = str.IndexOf(DecimalSeparator);
                if (index == -1)
                    break;
                str = str.Remove(index, 1);
                if (cursorPosition > index)
                    --cursorPosition;
            }
            bool startsWithNegativeSign = false;
            if (str.Length > 0)
            {
                char c = str[0];
                startsWithNegativeSign = c.ToString() == NegativeSign;
            }
            // With a leading sign, a cursor before or just after the sign produces the sign, "0"
            // and the separator, followed by the digits, with the cursor after the separator.
            // Example: "-5" with cursor 0 or 1 becomes "-0.5" with cursor 3.
            if (startsWithNegativeSign)
            {
                if (cursorPosition == 0)
                {
                    str = NegativeSign + "0" + DecimalSeparator + str.Substring(1);
                    cursorPosition += 3;
                }
                else if (cursorPosition == 1)
                {
                    str = NegativeSign + "0" + DecimalSeparator + str.Substring(1);
                    cursorPosition += 2;
                }
                else
                {
                    str = str.Substring(0, cursorPosition) + DecimalSeparator + str.Substring(cursorPosition);
                    ++cursorPosition;
                }
            }
            else if (cursorPosition == 0)
            {
                str = "0" + DecimalSeparator + str;
                cursorPosition += 2;
            }
            else
            {
                str = str.Substring(0, cursorPosition) + DecimalSeparator + str.Substring(cursorPosition);
                ++cursorPosition;
            }
            // The appended 0 is left selected, so the next typed digit replaces it instead of
            // following it.
            if (cursorPosition == str.Length)
            {
                lengthInput1 = 1;
                str += "0";
            }
            return str;
        }

        /// <summary>
        /// Applies one typed string to the text. Any selection is removed first; then the
        /// separator, the sign or the digits are handled at the old selection start, and the text,
        /// caret and selection are written back. Strings that fail IsSymbolValid are dropped and
        /// change nothing.
        /// </summary>
        private void InputNumber(string input)
        {
            if (IsSymbolValid(input))
            {
                string inputStr = Text;
                int lengthInput1 = 0;
                if (SelectionLength > 0)
                {
                    inputStr = inputStr.Remove(SelectionStartIndex, SelectionLength);
                }
                int cursorPosition = SelectionStartIndex;
                // The base IsSymbolValid accepts only digits and the negative sign, so this branch
                // is reached only when a derived override also accepts the separator.
                if (input == DecimalSeparator)
                {
                    inputStr = ConvertDecimalPoint(inputStr, ref cursorPosition, ref lengthInput1);
                }
                else if (input == NegativeSign)
                {
                    inputStr = ConvertMinus(inputStr, ref cursorPosition);
                }
                else
                {
                    inputStr = inputStr.Substring(0, cursorPosition) + input + (cursorPosition < inputStr.Length ? inputStr.Substring(cursorPosition) : String.Empty);
                    cursorPosition += input.Length;
                }

                SetText(inputStr);
                SetSelectionStartIndex(cursorPosition);
                SetCaretIndex(cursorPosition);
                SetSelectionLength(lengthInput1);
            }
        }

        /// <summary>
        /// Toggles a leading negative sign while keeping the caret on the same character. Example:
        /// "12" with cursor 2 becomes "-12" with cursor 3, and "-12" with cursor 0 becomes "12"
        /// with cursor 0, clamped instead of -1.
        /// </summary>
        private string ConvertMinus(string str, ref int cursorPosition)
        {
            if (str.Length > 0)
            {
                char c = str[0];
                if (c.ToString() == NegativeSign)
                {
                    cursorPosition = cursorPosition == 0 ? 0 : cursorPosition - 1;
                    return str.Substring(1);
                }
            }
            ++cursorPosition;
            return NegativeSign + str;
        }

        /// <summary>
        /// Clears the error text when result is false. The error is shown only when result is
        /// true and collapsed otherwise.
        /// </summary>
        private void ValidationCheck(bool result)
        {
            // Callers pass !valid, so the parameter means there is an error: a valid outcome
            // clears and hides the message, and an invalid one shows whatever SetError last wrote.
            if (!result)
            {
                SetError(null);
            }
            ErrorVisibility = result ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// True only when both bounds are set and the value lies below MinMaxMidValue();
        /// GenerateFormatedText then rounds up instead of down.
        /// </summary>
        protected bool IsUpperCastNeed(double value)
        {
            bool isUpperCastNeed = false;
            if (Minimum != null)
            {
                if (Maximum != null)
                {
                    double dMiddleVal = MinMaxMidValue();
                    if (dMiddleVal.CompareTo(value) > 0)
                    {
                        isUpperCastNeed = true;
                    }
                }
            }
            return isUpperCastNeed;
        }

        /// <summary>
        /// For a G format with a digit count, Format only sets the number of decimal places. The
        /// digits of the integer part are counted, the rest of the precision becomes decimal
        /// places, and the value is floored or ceiled to them, then printed with the culture's
        /// default formatting. Other formats, and a bare G, use Format directly.
        /// </summary>
        protected string GenerateFormatedText(double currentValue)
        {
            string formatedText = currentValue.ToString(Format, CultureInfo.CurrentCulture);
            bool cast = IsUpperCastNeed(currentValue);
            // Counts the digits before the decimal point: 123.456 gives floor(2.09)+1 = 3, and 0.5
            // gives floor(-0.30)+1 = 0.
            int intLen = (int) Math.Floor(Math.Log10(Math.Abs(currentValue))) + 1;

            int precision = 0;
            double castPart = currentValue;
            int finalReduce = 0;
            bool bGFormat = false;
            if (Format.StartsWith("g", StringComparison.InvariantCultureIgnoreCase))
            {
                if (int.TryParse(Format.TrimStart('g', 'G'), out precision))
                {
                    bGFormat = true;
                    // Example: G5 with 123.456 gives finalReduce 2, so FloorRound yields 123.45.
                    // When the precision does not exceed the integer digits, finalReduce stays 0
                    // and the value is rounded to a whole number.
                    if (precision > intLen)
                        finalReduce = precision - intLen;
                }
            }

            if (bGFormat)
            {
                // Values below MinMaxMidValue() round up and all others round down, so the cut
                // moves the shown value toward it; without both bounds, the value is always
                // floored.
                if (cast)
                {
                    castPart = CeilingRound(currentValue, finalReduce);
                }
                else
                {
                    castPart = FloorRound(currentValue, finalReduce);
                }
                formatedText = castPart.ToString(CultureInfo.CurrentCulture);
            }

            return formatedText;
        }

        /// <summary>
        /// Rounds toward negative infinity at number decimal places, and number 0 or less means
        /// whole numbers. Example: FloorRound(2.379, 2) = 2.37 and FloorRound(-1.25, 1) = -1.3.
        /// </summary>
        protected double FloorRound(double currentValue, int number)
        {
            double floor = currentValue;
            if (number > 0)
            {
                double multiplier = Math.Pow(10, number);
                floor = Math.Floor(currentValue * multiplier) / multiplier;
            }
            else
            {
                floor = Math.Floor(currentValue);
            }
            return floor;
        }

        protected double CeilingRound(double currentValue, int number)
        {
            double ceiling = currentValue;
            if (number > 0)
            {
                double multiplier = Math.Pow(10, number);
                ceiling = Math.Ceiling(currentValue * multiplier) / multiplier;
            }
            else
            {
                ceiling = Math.Ceiling(currentValue);
            }
            return ceiling;
        }

        /// <summary>
        /// Accepts the negative sign as a whole string when IsNegativeAllowed, and otherwise only
        /// strings made entirely of digits, so the base class refuses the decimal separator and
        /// letters. Char.IsDigit also accepts decimal digits of other scripts, and an empty string
        /// passes.
        /// </summary>
        protected virtual bool IsSymbolValid(string str)
        {
            bool result;

            // Negative sign
            if (IsNegativeAllowed)
            {
                if (str == NumberFormatInfo.CurrentInfo.NegativeSign)
                    return true;
            }

            // Digit check
            string checkDigtString = str;
            for (int i = 0; i < checkDigtString.Length; i++)
            {
                result = Char.IsDigit(checkDigtString[i]);
                if (!result)
                    return false;
            }
            return true;   
        }

        /// <summary>
        /// Commits edited text only. When IsChanged is set, valid text is written to Value, which
        /// runs OnValueChanged, and invalid text goes to CommitCurrentInput instead. IsChanged is
        /// cleared either way.
        /// </summary>
        protected override void UpdateValueFromText()
        {
            if (IsChanged)
            {
                T value;
                if (IsTextValid(Text, out value))
                {
                    Value = value;
                }
                else
                    CommitCurrentInput();
                IsChanged = false;
            }
        }

        /// <summary>
        /// Text comes from the derived FormatedText; a missing Value hides any error instead of
        /// flagging the empty text.
        /// </summary>
        protected override void UpdateTextFromValue()
        {
            SetText(FormatedText);
            if (!Value.HasValue)
                ValidationCheck(false);
        }

        protected override void OnPreviewTextBoxTextInput(TextCompositionEventArgs e)
        {
            InputNumber(e.Text);
            // Marking the event handled stops the TextBox from inserting the text itself, so
            // InputNumber is the only path by which typed characters reach Text.
            e.Handled = true;
        }

        /// <summary>
        /// Starts from the typed text when it was edited and parses, and otherwise from Value; with
        /// neither, nothing changes. Comparing the step result with Value picks the direction. A
        /// step that reaches or crosses a bound sets that bound, but only when the bound is
        /// inclusive and Value is not already on it.
        /// </summary>
        protected override void DoIncrement(int incrementCount)
        {
            if (Increment != null)
            {
                if (!Equals(Increment.Value, ZeroValue))
                {
                    T value = new T();
                    bool isCurrentValueValid = true;
                    if (!IsChanged || !ConvertToValue(Text, out value))
                    {
                        if (Value != null)
                            value = Value.Value;
                        else
                            isCurrentValueValid = false;
                    }

                    if (isCurrentValueValid)
                    {
                        T newValue = GetIncrementedValue(value, incrementCount);
                        // With Value null, this first branch is taken whichever way the step went.
                        // Example: Minimum 0 and Value 0.5, a step to -0.5 sets Value to 0 when
                        // CanSetMinimum is true; the next step from 0 leaves it at 0.
                        if (Value == null || newValue.CompareTo(Value.Value) < 0)
                        {
                            if (Minimum == null)
                                Value = newValue;
                            else
                            {
                                if (Minimum.Value.CompareTo(newValue) < 0)
                                    Value = newValue;
                                else if (Value == null || Minimum.Value.CompareTo(Value.Value) < 0)
                                {
                                    if (CanSetMinimum)
                                    {
                                        Value = Minimum.Value;
                                    }
                                }
                            }
                        }
                        else if (Value == null || newValue.CompareTo(Value.Value) > 0)
                        {
                            if (Maximum == null)
                                Value = newValue;
                            else
                            {
                                if (Maximum.Value.CompareTo(newValue) > 0)
                                    Value = newValue;
                                else if (Value == null || Maximum.Value.CompareTo(Value.Value) > 0)
                                {
                                    if (CanSetMaximum)
                                    {
                                        Value = Maximum.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Cleared so that a later UpdateValueFromText does not overwrite the stepped Value
            // with older typed text.
            IsChanged = false;
        }

        /// <summary>
        /// Feeds the clipboard through InputNumber one character at a time, so pasted text gets the
        /// same filtering and caret handling as typing. Example with the base IsSymbolValid:
        /// pasting "1a2" inserts "12", and a '-' in it toggles the sign.
        /// </summary>
        protected override void OnTextPasting(string clipboardText)
        {
            foreach (var c in clipboardText)
            {
                InputNumber(c.ToString());
            }
        }

        /// <summary>
        /// Same checks as IsTextValid, but without the ValidationCheck at its end.
        /// </summary>
        protected override bool IsValidValue()
        {
            // SetError still runs inside the individual checks, so the error text can change here
            // even though its visibility does not.
            var value = Text;
            bool result = false;
            T v = default(T);
            if (!string.IsNullOrEmpty(value))
            {
                if (ConvertToValue(value, out v))
                {
                    if (IsZeroAllowedCheck(v))
                    {
                        if (MinMaxCheck(v))
                        {
                            if (ValidationHandlerCheck(v))
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}

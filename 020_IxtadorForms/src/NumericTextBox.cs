/*
 * A TextBox subclass that limits input to numbers: it filters each keystroke and paste, checks the
 * text against integer, sign, zero and minimum/maximum rules, and reports problems through an
 * ErrorProvider. Every text change runs InternalIsValueValidAndSetError, which stores its verdict
 * in errType; SetControlState turns that verdict into a message, either at once or when
 * showErrMessageTimer fires. OnKeyDown, IsInputKey and NumericTextBox_KeyPress share the
 * valueEntered flag, which marks an entry session, and raise ValueEnteringStarted,
 * ValueEnteringFinished and ValueEnteringCanceled. The control also draws a watermark over empty
 * text, greys itself when disabled, and replaces the context menu with its own. Static helpers
 * validate, or finish entry on, several boxes at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;
using Ixtador.Framework;
using Ixtador.Framework.Native;

namespace Ixtador.Forms
{
    [ToolboxItem(true)]
    [DefaultProperty("AllowIntegersOnly")]
    [ToolboxBitmap(typeof(NumericTextBox), "Numeric TextBox.ico")]
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Raised once per entry session, on the first accepted edit while valueEntered is false.
        /// </summary>
        public event EventHandler ValueEnteringStarted;
        /// <summary>
        /// Raised when Tab or Enter confirms a valid value; a handler that sets Cancel keeps the
        /// focus here instead of moving it on.
        /// </summary>
        public event CancelEventHandler ValueEnteringFinished;
        /// <summary>
        /// Raised by Escape during an entry session, and by ResetControlFocus when the value is
        /// invalid.
        /// </summary>
        public event EventHandler ValueEnteringCanceled;

        #region Private Variables
        /// <summary>
        /// The characters that KeyPress delivers for Ctrl+C, Ctrl+V, Ctrl+X, Ctrl+Z and Escape;
        /// AllowedKeyval and NumericTextBox_KeyPress compare against them.
        /// </summary>
        private const char CtrlC = '\u0003';
        private const char CtrlV = '\u0016';
        private const char CtrlX = '\u0018';
        private const char CtrlZ = '\u001A';
        private const char EscapeKey = '\u001B';

        private float minimumAllowed;
        private float maximumAllowed;
        /// <summary>
        /// True from the first accepted edit until the entry is confirmed, cancelled or the control
        /// is left; it gates the entering events and the Undo menu item.
        /// </summary>
        private bool valueEntered;
        private bool integersOnly;
        private bool negativeNotAllowed;
        private bool zeroNotAllowed;
        private IContainer components;
        private ErrorProvider errProv;
        private string textFormat;
        private Control nextToFocus;
        /// <summary>
        /// True while a message set through ShowError is showing; SetControlState then leaves the
        /// error provider alone so automatic validation does not overwrite it.
        /// </summary>
        private bool showControlToolTip;
        private Timer showErrMessageTimer;
        private bool showErrorMessageAtTextChange;
        private int errorMessageShowingDelay;
        /// <summary>
        /// Result of the latest InternalIsValueValidAndSetError call; read later by
        /// SetControlState, including from the timer tick.
        /// </summary>
        private errorTypes errType;
        private bool allowEmptyField;
        /// <summary>
        /// True while the watermark replaces the text; SwitchWatermarkVisiblity compares against it
        /// so that it only acts on a change.
        /// </summary>
        private bool watermarkActive;
        /// <summary>
        /// Copy of the current font, refreshed on every FontChanged, which RemoveWatermark
        /// reapplies.
        /// </summary>
        private Font defaultFont;
        private string watermarkText;
        private bool showWatermark;
        private bool showScientificNotations;
        private bool allowEqualToMinimumLimit;
        private bool allowEqualToMaximumLimit;
        private ToolTip toolTip1;
        private bool useDefaultTabOrder;
        /// <summary>
        /// The colours the user chose; the disabled greys are applied on top of them and never
        /// stored here.
        /// </summary>
        private Color defaultBackColor;
        private Color defaultTextColor;
        /// <summary>
        /// Set only while SetBackColor or SetForeColor assigns a colour, so the change handlers do
        /// not mistake the disabled grey for the user's colour.
        /// </summary>
        private bool changingColors;

        #endregion

        #region Constructor
        public NumericTextBox()
            : base()
        {
            //Initialize Components
            InitializeComponent();

            //subscribe to text box font change event
            this.FontChanged += new EventHandler(NumericTextBox_FontChanged);

            //Set the initial text of water mark to empty
            watermarkText = string.Empty;

            //Use the water mark by default
            showWatermark = true;


            //Default System error provider
            errProv = new ErrorProvider();
            // The constructor sets up the limits, formats and colours before any text arrives; the
            // limits start at the full float range, so only the sign and zero flags restrict
            // values until callers set them.
            errProv.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;

            //Default Text Format
            minimumAllowed = float.MinValue;
            // With float.MaxValue as the limit and allowEqualToMaximumLimit left false, only
            // values strictly below it pass IsInAllowedLowerLimit.
            maximumAllowed = float.MaxValue;
            // "0.#" keeps at most one decimal, e.g. 2.46 is shown as "2.5".
            textFormat = "0.#";
            showErrorMessageAtTextChange = true;

            //Allow empty string in the text box as valid
            this.AllowEmptyText = true;

            //Default maximum length of the text
            this.MaxLength = 8;

            //No selection by default
            this.SelectionLength = 0;

            //Set default error showing delay to 1 Second
            errorMessageShowingDelay = 1000;

            //intialize error type
            errType = errorTypes.none;

            //Accept values equal to the minimum limit by default
            allowEqualToMinimumLimit = true;

            // The colours are captured after the base constructor has applied the defaults, and
            // before the change handlers are attached, so that they hold the starting colours.
            toolTip1 = new ToolTip();
            defaultFont = (Font)this.Font.Clone();
            this.defaultBackColor = this.BackColor;
            this.defaultTextColor = this.ForeColor;
            this.useDefaultTabOrder = true;

            //subscribe to the events that change the colors of the text box
            this.EnabledChanged += new EventHandler(NumericTextBox_EnabledChanged);
            this.BackColorChanged += new EventHandler(NumericTextBox_BackColorChanged);
            this.ForeColorChanged += new EventHandler(NumericTextBox_ForeColorChanged);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Setting the format also reformats the current text when it converts; e.g. "3.14159" with
        /// format "0.00" becomes "3.14". This assignment to Text raises TextChanged and so runs
        /// validation again.
        /// </summary>
        [Category("Numeric Formating")]
        public string TextFormat
        {
            get { return this.textFormat; }
            set
            {
                this.textFormat = value;
                float flt;
                if (DataConversions.ConvertToFloat(this.Text, out flt))
                {
                    this.Text = flt.ToString(this.textFormat, CultureInfo.CurrentCulture);
                }
            }
        }

        [Category("Numeric Formating")]
        public Color TextBoxBackgroundColor
        {
            get { return this.BackColor; }
            // Assigning BackColor raises BackColorChanged, which stores the colour as
            // defaultBackColor and keeps the grey while the control is disabled.
            set { this.BackColor = value; }
        }

        /// <summary>
        /// The limit is rounded through TextFormat before it is stored, so it matches what can be
        /// displayed; e.g. with "0.#", 12.34 is formatted as "12.3" and stored as 12.3. Because the
        /// format is read at assignment time, set TextFormat first.
        /// </summary>
        [Category("Numeric Formating")]
        public float MaximumAllowed
        {
            get { return maximumAllowed; }
            set { maximumAllowed = float.Parse(value.ToString(this.textFormat, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture); }
        }
        [Category("Numeric Formating")]
        public float MinimumAllowed
        {
            get { return minimumAllowed; }
            set { minimumAllowed = float.Parse(value.ToString(this.textFormat, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture); }
        }

        [Category("Numeric Formating")]
        public bool AllowIntegersOnly
        {
            get { return integersOnly; }
            set { integersOnly = value; }
        }
        [Category("Numeric Formating")]
        public bool NegativeNotAllowed
        {
            get { return negativeNotAllowed; }
            set { negativeNotAllowed = value; }
        }
        [Category("Numeric Formating")]
        public bool ZeroNotAllowed
        {
            get { return zeroNotAllowed; }
            set { zeroNotAllowed = value; }
        }

        [Category("Numeric Formating")]
        public bool ShowScientificNotations
        {
            get { return showScientificNotations; }
            set { showScientificNotations = value; }
        }

        [Category("Numeric Formating")]
        public float TextBoxValue
        {
            // Text that does not convert, including empty text, reads as 0, so a 0 here does not
            // prove that the user entered zero.
            get
            {
                float flt;
                if (DataConversions.ConvertToFloat(this.Text, out flt))
                {
                    return flt;
                }
                else
                {
                    return 0;
                }
            }
            // In integer mode the value is truncated toward zero by the cast (3.9 gives "3", -3.9
            // gives "-3"); otherwise it goes through GetStringToDisplay. Text is assigned only
            // when it differs, so setting the same value raises no TextChanged and no
            // revalidation.
            set
            {
                //Before setting the value to text box, remove the watermark
                this.SwitchWatermarkVisiblity(false);

                string numString = string.Empty;

                if (this.integersOnly == true)
                {
                    int valueInInt = (int)value;
                    numString = valueInInt.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    //check whether value of parameter matches the textformat. if not modify the value so that it will match with text format
                    numString = GetStringToDisplay(value);
                }

                if (this.Text != numString)
                {
                    this.Text = numString;

                    //Redraw the text box
                    this.Invalidate();

                    // A read-only box replays ScrollToStart so the view is reset after its text is
                    // replaced.
                    if (this.ReadOnly)
                    {
                        ScrollToStart();
                    }

                    // Clears any error left by the TextChanged validation that the assignment
                    // above just triggered.
                    SetNormalTheme();
                }
            }
        }

        /// <summary>
        /// The names the dialogs and actions give the value, the limits, the format and the
        /// background colour.
        /// </summary>
        public float Value { get { return TextBoxValue; } set { TextBoxValue = value; } }

        public float Maximum { get { return MaximumAllowed; } set { MaximumAllowed = value; } }

        public float Minimum { get { return MinimumAllowed; } set { MinimumAllowed = value; } }

        public string ValueFormat { get { return TextFormat; } set { TextFormat = value; } }

        public Color ValidBackColor { get { return TextBoxBackgroundColor; } set { TextBoxBackgroundColor = value; } }

        public bool ShowErrorMessageAtTextChange
        {
            get { return showErrorMessageAtTextChange; }
            set { showErrorMessageAtTextChange = value; }
        }

        public int ErrorMessageShowingDelay
        {
            get { return errorMessageShowingDelay; }
            set { errorMessageShowingDelay = value; }
        }

        [Category("Numeric Formating"),
        Obsolete("Use 'IsValueValidAndSetError' Method instead")]
        public bool ValueIsValidAndSetError
        {
            // Validates and then shows the matching error at once, bypassing the error timer; the
            // same code backs IsValueValidAndSetError.
            get
            {
                bool valid = InternalIsValueValidAndSetError(this.Text);
                SetControlState(errType);

                return valid;
            }
        }

        [Category("Numeric Formating")]
        public bool ValueIsValid
        {
            // Clears any shown error and checks without showing one. Unlike
            // InternalIsValueValidAndSetError, IsValueValid treats empty text as invalid whatever
            // AllowEmptyText says.
            get
            {
                SetNormalTheme();
                return IsValueValid(this.Text);
            }
        }


        /// <summary>
        /// Gets or Sets a value indicating whether user is allowed to leave
        /// empty string in this text box. When TRUE, the IsValueValide(and/or 
        /// IsValueValidAndSetError) of this text box will not be Not Valid 
        /// when empty<c>String.Empty</c> string is returned as text.
        /// </summary>
        public bool AllowEmptyText
        {
            get { return allowEmptyField; }
            set { allowEmptyField = value; }
        }

        #endregion
        #region PrivateFunctions

        /// <summary>
        /// Sign, zero and conversion are checked through GetDataErrorType, and only when they pass
        /// is the text checked against both limits.
        /// </summary>
        private bool IsValueValid(string value)
        {
            bool isValid = false;
            if (string.IsNullOrEmpty(value))
            {
                isValid = false;
            }
            else if (this.GetDataErrorType(value) == errorTypes.none)
            {
                if (this.IsInAllowedLowerLimit(value))
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Resets errType, then records the first failing rule: emptyString when empty text is not
        /// allowed, a GetDataErrorType error, or limitError when the value falls outside the
        /// limits. Empty text that is allowed counts as valid and also brings back the watermark
        /// when that is enabled.
        /// </summary>
        private bool InternalIsValueValidAndSetError(string value)
        {
            errType = errorTypes.none;
            bool isValid = false;

            if (string.IsNullOrEmpty(value))
            {
                if (this.allowEmptyField)
                {
                    isValid = true;

                    //If show watermark is enabled then just enable that
                    if (showWatermark)
                    {
                        this.SwitchWatermarkVisiblity(true);
                    }
                }
                else
                {
                    isValid = false;
                    errType = errorTypes.emptyString;
                }
            }
            else
            {
                //Set the Data Error Type
                errType = this.GetDataErrorType(value);

                if (errType == errorTypes.none)
                {
                    if (this.IsInAllowedLowerLimit(value))
                    {
                        isValid = true;
                        errType = errorTypes.none;
                    }
                    else
                    {
                        isValid = false;
                        errType = errorTypes.limitError;
                    }
                }
            }

            return isValid;
        }


        /// <summary>
        /// Sets the control which gets the focus when value entering is finished.
        /// </summary>
        public Control ControlToFocusOnLeave
        {
            set { nextToFocus = value; }
        }

        static char decimalSeperator
        {
            // Reads the first character of the currency decimal separator of the current culture;
            // keystrokes and the display strings are both compared against it.
            get { return CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0]; }
        }

        #region Limit Properties
        public bool AllowEqualToMinimumLimit
        {
            get { return allowEqualToMinimumLimit; }
            set { allowEqualToMinimumLimit = value; }
        }

        public bool AllowEqualToMaximumLimit
        {
            get { return allowEqualToMaximumLimit; }
            set { allowEqualToMaximumLimit = value; }
        }
        #endregion

        /// <summary>
        /// The text is held in a ToolTip that belongs to this control, so reading it returns
        /// whatever was last set here.
        /// </summary>
        public string Tooltip
        {
            get { return toolTip1.GetToolTip(this); }
            set { toolTip1.SetToolTip(this, value); }
        }
        /// <summary>
        /// When true, a plain Tab is handled in IsInputKey (validation and ValueEnteringFinished)
        /// and swallowed in NumericTextBox_KeyPress; when false, Tab is treated like Enter in
        /// NumericTextBox_KeyPress.
        /// </summary>
        public bool UseDefaultTabOrder
        {
            get { return useDefaultTabOrder; }
            set { useDefaultTabOrder = value; }
        }
        #endregion

        #region Events Functions

        //Validate the value whenever the text changes

        private void NumericTextBox_TextChanged(Object sender, EventArgs e)
        {
            //Set the State as Normal
            this.showControlToolTip = false;
            // Each edit starts from a clean state: a custom error from ShowError is dropped and
            // the error icon is cleared before the new text is judged.
            this.SetNormalTheme();
            errType = errorTypes.none;

            //Only Show the Error Message if the "ShowErrorMessageAtTextChange" Property is enabled.
            if (this.showErrorMessageAtTextChange)
            {
                //Validate the data of the Textbox  
                //If Present is there then Set the appearance 
                bool valid = InternalIsValueValidAndSetError(this.Text);

                // A delay of 0 shows the error at once; any other delay defers it to OnTimerTick,
                // which reads errType at that moment, so the message matches the latest text.
                if (this.errorMessageShowingDelay == 0)
                {
                    //Set the control apperance also
                    SetControlState(errType);
                }
                else
                {
                    this.showErrMessageTimer.Interval = this.errorMessageShowingDelay;
                    this.showErrMessageTimer.Start();
                }
            }
            else
            {
                //To turn off the Field Level Error Icon
                bool valid = IsValueValid(this.Text);
            }
        }

        /// <summary>
        /// Maps an error kind to a message on the error provider. It does nothing while a ShowError
        /// message is active, and for none it clears the provider.
        /// </summary>
        private void SetControlState(errorTypes errorType)
        {
            if (showControlToolTip == false)
            {
                if (errorType == errorTypes.none)
                {
                    //If error type is "none", reset
                    SetNormalTheme();
                    return;
                }
                else if (errorType == errorTypes.cannotConvertToFloat)
                {
                    errProv.SetError(this, Properties.Resources.ERR_CannotConvertToNumber);
                    return;
                }
                else if (errorType == errorTypes.cannotConvertToInt)
                {
                    errProv.SetError(this, Properties.Resources.ERR_CannotConvertToInteger);
                    return;
                }
                else if (errorType == errorTypes.limit)
                {
                    errProv.SetError(this, Properties.Resources.ERR_NumberOutOfLimit);
                    return;
                }
                else if (errorType == errorTypes.limitError)
                {
                    // The limits are written with one decimal by default, zero as "0", and values
                    // between -1 and 1 with three decimals; e.g. a minimum of 0, 0.5 and 10 become
                    // "0", "0.500" and "10.0".
                    String minLimit = this.minimumAllowed.ToString("0.0", CultureInfo.CurrentCulture);
                    String maxLimit = this.maximumAllowed.ToString("0.0", CultureInfo.CurrentCulture);

                    if (this.minimumAllowed == 0)
                    {
                        minLimit = this.minimumAllowed.ToString("0", CultureInfo.CurrentCulture);
                    }
                    else if ((minimumAllowed > 0 && minimumAllowed < 1) || (minimumAllowed < 0 && minimumAllowed > -1))
                    {
                        minLimit = this.minimumAllowed.ToString("0.000", CultureInfo.CurrentCulture);
                    }

                    if (this.maximumAllowed == 0)
                    {
                        maxLimit = this.maximumAllowed.ToString("0", CultureInfo.CurrentCulture);
                    }
                    else if ((maximumAllowed > 0 && maximumAllowed < 1) || (maximumAllowed < 0 && maximumAllowed > -1))
                    {
                        maxLimit = this.maximumAllowed.ToString("0.000", CultureInfo.CurrentCulture);
                    }

                    string strErrorMessage = string.Empty;
                    // One of four resource formats is chosen by which bounds accept an equal
                    // value, and both limits are passed each time. E.g. with the defaults (equal
                    // to minimum allowed, equal to maximum not), lowMixed is true and FullMixed
                    // false, so the _Min format is used.
                    bool lowMixed = IsLowerAllowed();
                    bool FullMixed = IsUpperAllowed();

                    if (!FullMixed && !lowMixed)
                    {
                        strErrorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ERR_NumberOutOfLimit_Both, minLimit, maxLimit);

                    }
                    else if (!FullMixed)
                    {
                        strErrorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ERR_NumberOutOfLimit_Min, minLimit, maxLimit);
                    }
                    else if (!lowMixed)
                    {
                        strErrorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ERR_NumberOutOfLimit_Max, minLimit, maxLimit);
                    }
                    else
                    {
                        strErrorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ERR_NumberOutOfLimit_None, minLimit, maxLimit);

                    }

                    errProv.SetError(this, strErrorMessage);

                    return;
                }
                else if (errorType == errorTypes.emptyString)
                {
                    errProv.SetError(this, Properties.Resources.ERR_EmptyField);

                    return;
                }
                else if (errorType == errorTypes.zeroError)
                {
                    errProv.SetError(this, Properties.Resources.ERR_ZeroNotAllowed);
                }
            }
        }

        /// <summary>
        /// True only when values equal to the minimum are accepted and the minimum is not a zero
        /// that ZeroNotAllowed forbids; e.g. a minimum of 0 with ZeroNotAllowed set gives false
        /// even though the flag allows equality.
        /// </summary>
        private bool IsLowerAllowed()
        {
            bool lowMixed = false;
            if (allowEqualToMinimumLimit)
            {
                if (minimumAllowed == 0 && zeroNotAllowed)
                {
                    lowMixed = false;
                }
                else
                {
                    lowMixed = true;
                }
            }
            return lowMixed;
        }

        /// <summary>
        /// Same rule as IsLowerAllowed, applied to the maximum.
        /// </summary>
        private bool IsUpperAllowed()
        {
            bool highMixed = false;
            if (allowEqualToMaximumLimit)
            {
                if (maximumAllowed == 0 && zeroNotAllowed)
                {
                    highMixed = false;
                }
                else
                {
                    highMixed = true;
                }
            }
            return highMixed;
        }

        //Cancel Certain Keys from opening control
        protected override bool IsInputKey(Keys keyData)
        {
            // Alt combinations keep the base behaviour, so menu mnemonics still work.
            if ((keyData & Keys.Alt) == Keys.Alt)
            {
                return base.IsInputKey(keyData);
            }

            switch (keyData & Keys.KeyCode)
            {
                case Keys.Tab:
                    // Plain Tab or Shift+Tab count as input keys unless the default tab order is
                    // used; with Ctrl held, Tab is left to the container.
                    bool defaultReturn = ((keyData & Keys.Control) == 0) && !this.UseDefaultTabOrder;
                    // Only a plain Tab (Shift+Tab fails the equality test) runs this path.
                    // Returning true makes Tab an input key, so it stays in this control;
                    // returning false leaves it to the container, which moves the focus. A valid
                    // value with a live session and a handler that does not cancel returns false;
                    // an invalid value returns true and shows its error, keeping the user here.
                    if (this.UseDefaultTabOrder && keyData == Keys.Tab)
                    {
                        defaultReturn = false;
                        if (InternalIsValueValidAndSetError(this.Text))
                        {
                            defaultReturn = true;

                            //if no error then perform the value entering finish
                            if ((valueEntered) && ValueEnteringFinished != null)
                            {
                                //Fire Field Leaving Event
                                CancelEventArgs evntArgs = new CancelEventArgs();
                                showControlToolTip = false;
                                ValueEnteringFinished(this, evntArgs);
                                if (evntArgs.Cancel)
                                {
                                    //if want to cancel the focus to this control, do that
                                    this.Focus();
                                }
                                else
                                {
                                    valueEntered = false;
                                    defaultReturn = false;
                                }

                            }
                            else
                            {
                                // Valid text but no entry session, or no ValueEnteringFinished
                                // handler: Tab moves on without raising the event.
                                defaultReturn = false;
                            }
                        }
                        else
                        {
                            //if the value is not valid then go to defalt action and move to next control
                            defaultReturn = true;
                            SetControlState(errType);
                        }
                    }
                    return defaultReturn;

                case Keys.Escape:
                    // With ShowScientificNotations set, Escape is not claimed as an input key;
                    // otherwise the base class decides.
                    if (this.ShowScientificNotations)
                        return false;
                    return base.IsInputKey(keyData);

                // Claiming these keys keeps them from being used for navigation outside the
                // control.
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                    return true;

                default:
                    return base.IsInputKey(keyData);
            }
        }




        /// <summary>
        /// First-level whitelist for KeyPress: digits, '-', the decimal separator, Backspace, Tab,
        /// Enter and the Ctrl/Escape characters. Any other character, including '+', is rejected
        /// before any further check.
        /// </summary>
        private static bool AllowedKeyval(char key)
        {
            bool defaultAction = false;
            if (Char.IsDigit(key))
            {
                defaultAction = true;
            }
            if (key == '-' || key == decimalSeperator)
            {
                defaultAction = true;
            }
            if (key == (char)Keys.Back || key == (char)Keys.Tab || key == (char)Keys.Enter)
            {
                defaultAction = true;
            }
            if (key == CtrlV || key == CtrlC || key == (char)Keys.Enter || key == CtrlX ||
                key == CtrlZ || key == EscapeKey)
            {
                defaultAction = true;
            }
            return defaultAction;
        }

        /// <summary>
        /// Decides whether a typed character may reach the base TextBox. Handled starts as true
        /// (rejected), and each accepted branch clears it. Characters that would change the text
        /// are checked by splicing them into the current selection and testing the result with
        /// IsAllowedIndividually; e.g. empty text plus '-' gives "-", which passes unless negatives
        /// are forbidden.
        /// </summary>
        private void NumericTextBox_KeyPress(KeyPressEventArgs e)
        {
            string newTxt = string.Empty;

            //Reject the key by default
            e.Handled = true;

            if (AllowedKeyval(e.KeyChar) == true)
            {
                if (e.KeyChar == CtrlZ)
                {
                    //For Undo Function
                    e.Handled = false;
                }
                else if (e.KeyChar == CtrlC)
                {
                    //For Copy Function
                    e.Handled = false;
                }
                else if (e.KeyChar == CtrlX)
                {
                    //For Cut Function
                    e.Handled = false;
                }
                else if (e.KeyChar == CtrlV)
                {
                    //For Paste Function
                    string paste = Clipboard.GetText();

                    // Paste through Ctrl+V is checked against the text as it would read after
                    // replacing the selection; the base control then does the paste if Handled is
                    // cleared.
                    if (IsValidDecimalOrInt(paste))
                    {
                        newTxt = this.Text.Substring(0, this.SelectionStart) + paste +
                                 this.Text.Substring(this.SelectionStart + this.SelectionLength,
                                 this.Text.Length - (this.SelectionStart + this.SelectionLength));

                        if (IsAllowedIndividually(newTxt))
                        {
                            e.Handled = false;
                        }
                    }

                }
                else if (e.KeyChar == '-')
                {
                    // A '-' is refused before the splice check when negatives are forbidden.
                    if (!this.negativeNotAllowed)
                    {
                        newTxt = this.Text.Substring(0, this.SelectionStart) + e.KeyChar.ToString() +
                            this.Text.Substring(this.SelectionStart + this.SelectionLength, this.Text.Length -
                            (this.SelectionStart + this.SelectionLength));

                        if (IsAllowedIndividually(newTxt))
                        {
                            e.Handled = false;
                        }
                    }
                }
                else if (e.KeyChar == decimalSeperator)
                {
                    newTxt = this.Text.Substring(0, this.SelectionStart) + e.KeyChar.ToString() +
                        this.Text.Substring(this.SelectionStart + this.SelectionLength, this.Text.Length -
                        (this.SelectionStart + this.SelectionLength));

                    if (IsAllowedIndividually(newTxt))
                    {
                        e.Handled = false;
                    }
                }
                else if (e.KeyChar == (char)ConsoleKey.Backspace)
                {
                    //For Backspace
                    if (this.SelectionLength == 0)
                    {
                        //If nothing is selected, use normal logic
                        if (this.SelectionStart > 0)
                        {
                            newTxt = this.Text.Substring(0, this.SelectionStart - 1);
                            if (this.Text.Equals(newTxt) == false)
                            {
                                e.Handled = false;
                            }
                        }
                    }
                    else
                    {
                        //If the selection is there and key is backspace, clear the selected text.
                        e.Handled = false;
                    }
                }
                else if (e.KeyChar == (char)ConsoleKey.Tab || e.KeyChar == (char)ConsoleKey.Enter)
                {
                    // With the default tab order, Tab was already dealt with in IsInputKey, so the
                    // character is swallowed here.
                    if (e.KeyChar == (char)ConsoleKey.Tab && this.useDefaultTabOrder)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        // Enter (or Tab without the default order) confirms the entry: a valid
                        // value raises ValueEnteringFinished, ends the session and moves the focus
                        // to ControlToFocusOnLeave unless a handler cancels; an invalid value
                        // shows its error and the focus stays. The key is consumed in every case.
                        if (InternalIsValueValidAndSetError(this.Text))
                        {
                            e.Handled = true;
                            CancelEventArgs evntArgs = new CancelEventArgs();
                            showControlToolTip = false;
                            //if the next control focus event is cancelled, then keep the focus on this control
                            if (ValueEnteringFinished != null)
                            {
                                ValueEnteringFinished(this, evntArgs);
                            }

                            if (evntArgs.Cancel == true)
                            {
                                this.Focus();
                            }
                            else
                            {
                                valueEntered = false;
                                if (nextToFocus != null)
                                {
                                    nextToFocus.Focus();
                                }
                            }
                        }
                        else
                        {
                            SetControlState(errType);
                        }
                    }
                }
                else if (e.KeyChar == (char)ConsoleKey.Escape)
                {
                    e.Handled = false;
                }
                else
                {
                    // Digits land here and are accepted without a text check; full validation
                    // happens in TextChanged.
                    e.Handled = false;
                }

                //If the key was accepted, value entering has started
                if (valueEntered == false)
                {
                    // Every accepted character other than Tab, Enter and Escape starts a session,
                    // including Ctrl+C and Ctrl+Z, so copying also raises ValueEnteringStarted.
                    if ((e.KeyChar != (char)ConsoleKey.Tab) &&
                            (e.KeyChar != (char)ConsoleKey.Enter) && (e.KeyChar != (char)ConsoleKey.Escape))
                    {
                        if (!e.Handled)
                        {
                            valueEntered = true;
                            if (ValueEnteringStarted != null)
                            {
                                ValueEnteringStarted(this, EventArgs.Empty);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts partial text that cannot convert yet but can grow into a number: a lone
        /// separator (unless integers only), "-" (unless negatives are forbidden), "+", "-" or "+"
        /// followed by the separator. Anything else must pass GetDataTypeError, which skips the
        /// zero and limit checks, so an entry that reads as zero for now is not blocked.
        /// </summary>
        private bool IsAllowedIndividually(string txt)
        {
            String decimalsep = decimalSeperator.ToString();
            bool isAllowed = false;
            if (string.IsNullOrEmpty(txt))
            {
                isAllowed = false;
            }
            else if (txt == decimalsep)
            {
                if (this.integersOnly)
                {
                    isAllowed = false;
                }
                else
                {
                    isAllowed = true;
                }
            }
            else if (txt == "-")
            {
                if (this.negativeNotAllowed)
                {
                    isAllowed = false;
                }
                else
                {
                    isAllowed = true;
                }
            }
            else if (txt == "+")
            {
                isAllowed = true;
            }
            else if (txt == "-" + decimalsep)
            {
                if (this.negativeNotAllowed || this.integersOnly)
                {
                    if (this.negativeNotAllowed)
                    {
                        isAllowed = false;
                    }
                    else if (this.integersOnly)
                    {
                        isAllowed = false;
                    }
                }
                else
                {
                    isAllowed = true;
                }
            }
            else if (txt == "+" + decimalsep)
            {
                if (this.integersOnly)
                {
                    isAllowed = false;
                }
                else
                {
                    isAllowed = true;
                }
            }
            else
            {
                if (GetDataTypeError(txt) == errorTypes.none)
                {
                    isAllowed = true;
                }
            }

            return isAllowed;
        }

        /// <summary>
        /// Checks clipboard text before pasting: it must be non-empty, contain no '+', and may
        /// contain '-' only when negatives are allowed and the caret is at position 0. Other
        /// characters are left to the later conversion and splice checks.
        /// </summary>
        private bool IsValidDecimalOrInt(String pasteText)
        {
            bool isValid = false;

            if (String.IsNullOrEmpty(pasteText) == false)
            {
                isValid = true;
            }

            for (int i = 0; i < pasteText.Length; i++)
            {
                if ((pasteText[i]) == '+')
                {
                    isValid = false;
                    break;
                }
                else if ((pasteText[i]) == '-')
                {
                    if (this.negativeNotAllowed)
                    {
                        isValid = false;
                        break;
                    }

                    if (SelectionStart != 0)
                    {
                        isValid = false;
                        break;
                    }
                }
            }
            return isValid;
        }
        #endregion

        /// <summary>
        /// The base handlers are not called, so ContextMenuChanged and ContextMenuStripChanged are
        /// not raised when OnMouseDown assigns its menu.
        /// </summary>
        protected override void OnContextMenuChanged(EventArgs e)
        {
            //do nothing
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            //do nothing
        }

        /// <summary>
        /// Deleting a selection from the menu counts as an edit and starts an entry session.
        /// </summary>
        private void OnDelete(object sender, EventArgs e)
        {
            if (this.SelectionLength > 0)
            {
                this.SelectedText = string.Empty;
                if (valueEntered == false)
                {
                    valueEntered = true;
                    if (ValueEnteringStarted != null)
                    {
                        ValueEnteringStarted(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The caret position is restored after the cut, so it stays where the removed text began.
        /// </summary>
        private void OnCut(object sender, EventArgs e)
        {
            if (this.SelectionLength > 0)
            {
                int startPosition = this.SelectionStart;
                this.Cut();
                this.SelectionStart = startPosition;

                if (valueEntered == false)
                {
                    valueEntered = true;
                    if (ValueEnteringStarted != null)
                    {
                        ValueEnteringStarted(this, EventArgs.Empty);
                    }
                }
            }
        }

        private void OnPaste(object sender, EventArgs e)
        {
            string paste = Clipboard.GetText();

            float localFloat; 
            // The clipboard text must pass IsValidDecimalOrInt and convert to a float. The splice
            // check uses the float's default string, but Paste inserts the raw clipboard text.
            if (IsValidDecimalOrInt(paste))
            {
                if (DataConversions.ConvertToFloat(paste, out localFloat) == true)
                {
                    string newTxt = this.Text.Substring(0, this.SelectionStart) + localFloat.ToString() +
                                    this.Text.Substring(this.SelectionStart + this.SelectionLength,
                                             this.Text.Length - (this.SelectionStart + this.SelectionLength));

                    if (IsAllowedIndividually(newTxt))
                    {
                        //If selection is valid, then Paste the Text in Text box 
                        this.Paste();

                        if (valueEntered == false)
                        {
                            valueEntered = true;
                            if (ValueEnteringStarted != null)
                            {
                                ValueEnteringStarted(this, EventArgs.Empty);
                            }
                        }
                    }
                }
            }
        }

        private void OnCopy(object sender, EventArgs e)
        {
            // Copy does not change the text, so unlike cut it does not start a session.
            if (this.SelectionLength > 0)
            {
                int startPosition = this.SelectionStart;
                this.Copy();
                this.SelectionStart = startPosition;
            }
        }

        private void OnSelectAll(object sender, EventArgs e)
        {
            ScrollToStart();
        }

        private void OnUndo(object sender, EventArgs e)
        {
            this.Undo();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            //When mouse is pressed remove the watermark
            this.SwitchWatermarkVisiblity(false);

            // A right-click builds a new menu on every press, enables the items from the current
            // state, assigns it as ContextMenu and returns without calling the base handler. Undo
            // is enabled only during an entry session; cut, copy and delete need a selection;
            // Select All needs some unselected text.
            if (e.Button == MouseButtons.Right)
            {
                //set focus on the currect control, if right button is pressed 
                this.Focus();

                //Create new context Menu
                ContextMenu cMenu = new ContextMenu();

                //Create new Menu items
                MenuItem cut = new MenuItem("C&ut", new EventHandler(OnCut));
                MenuItem copy = new MenuItem("&Copy", new EventHandler(OnCopy));
                MenuItem paste = new MenuItem("&Paste", new EventHandler(OnPaste));
                MenuItem delete = new MenuItem("&Delete", new EventHandler(OnDelete));
                MenuItem selectAll = new MenuItem("Select &All", new EventHandler(OnSelectAll));
                MenuItem undo = new MenuItem("&Undo", new EventHandler(OnUndo));
                MenuItem seperator = new MenuItem("-");
                MenuItem seperator2 = new MenuItem("-");

                //Attach Menu items in context menu
                cMenu.MenuItems.Add(undo);
                cMenu.MenuItems.Add(seperator);
                cMenu.MenuItems.Add(cut);
                cMenu.MenuItems.Add(copy);
                cMenu.MenuItems.Add(paste);
                cMenu.MenuItems.Add(delete);
                cMenu.MenuItems.Add(seperator2);
                cMenu.MenuItems.Add(selectAll);

                paste.Enabled = true;

                if (valueEntered)
                {
                    undo.Enabled = true;
                }
                else
                {
                    undo.Enabled = false;
                }

                if (SelectionLength > 0)
                {
                    cut.Enabled = true;
                    copy.Enabled = true;
                    delete.Enabled = true;
                }
                else
                {
                    cut.Enabled = false;
                    copy.Enabled = false;
                    delete.Enabled = false;
                }
                if (SelectionLength < Text.Length)
                {
                    selectAll.Enabled = true;
                }
                else
                {
                    selectAll.Enabled = false;
                }
                //Show the context menu
                this.ContextMenu = cMenu;
                return;
            }
            else if (e.Clicks == 2)
            {
                //Select the text on double click
                ScrollToStart();
            }
            // Left clicks, and the double-click path after ScrollToStart, still reach the base
            // handler.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The custom filter runs first, and the base handler (and so the KeyPress event) sees only
        /// characters that were accepted.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            this.NumericTextBox_KeyPress(e);

            if (!e.Handled)
            {
                base.OnKeyPress(e);
            }
        }

        /// <summary>
        /// Creates the error provider and the error timer inside the components container and
        /// attaches the TextChanged validator. The 60 ms interval is replaced by
        /// errorMessageShowingDelay before each start.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            errProv = new ErrorProvider(components);
            showErrMessageTimer = new Timer(components);
            ((System.ComponentModel.ISupportInitialize)(errProv)).BeginInit();
            this.SuspendLayout();

            showErrMessageTimer.Interval = 60;
            showErrMessageTimer.Tick += new EventHandler(OnTimerTick);
            this.TextChanged += new EventHandler(NumericTextBox_TextChanged);

            ((System.ComponentModel.ISupportInitialize)(errProv)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The base handler, and with it the KeyDown event, runs only for Escape outside an entry
        /// session. Delete starts a session only when it would remove something: a selection, or a
        /// character after the caret.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            //When any key pressed remove the watermark
            this.SwitchWatermarkVisiblity(false);

            //IF KEY IS DELETE
            if (e.KeyData == Keys.Delete)
            {
                if (this.SelectionLength == 0)
                {
                    if (this.SelectionStart < this.Text.Length)
                    {
                        e.Handled = false;

                        valueEntered = true;

                        if (ValueEnteringStarted != null)
                        {
                            ValueEnteringStarted(this, EventArgs.Empty);
                        }

                    }
                }
                else
                {
                    e.Handled = false;

                    valueEntered = true;

                    if (ValueEnteringStarted != null)
                    {
                        ValueEnteringStarted(this, EventArgs.Empty);
                    }
                }
            }
            else if (e.KeyData == Keys.Escape)
            {
                // Escape during a session ends it and raises ValueEnteringCanceled; the text
                // itself is not restored here.
                if (valueEntered)
                {
                    valueEntered = false;
                    if (ValueEnteringCanceled != null)
                    {
                        ValueEnteringCanceled(this, EventArgs.Empty);
                    }
                }
                else
                {
                    // Pass the key to the base key handling
                    KeyEventArgs arg2 = new KeyEventArgs(e.KeyData);
                    base.OnKeyDown(arg2);
                }
            }
            else
            {
                if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down) ||
                    (e.KeyCode == Keys.Home) || (e.KeyCode == Keys.End))
                {
                    e.Handled = false;
                }
            }

            //Select all when ctrl+A button pressed
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                // SuppressKeyPress stops the Ctrl+A character from reaching OnKeyPress, where
                // AllowedKeyval would reject it.
                this.SelectAll();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Left empty, so the KeyUp event is never raised for this control.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            //do nothing
        }

        /// <summary>
        /// Full type check used by validation: conversion (integer or float by mode), then a
        /// negative value when negatives are forbidden (limit), then zero when zero is forbidden
        /// (zeroError). A negative number is reported as limit before zero is considered.
        /// </summary>
        private errorTypes GetDataErrorType(string txtStr)
        {
            errorTypes errType = errorTypes.none;

            int intNum;
            float floatNum;

            if (this.integersOnly == true)
            {
                //If textbox accepts only integer values and the number 
                if (!DataConversions.ConvertToInt(txtStr, out intNum))
                {
                    errType = errorTypes.cannotConvertToInt;
                }
                else
                {
                    //if the textbox allows only integers and negative number can not be 
                    //negativeNotAllowed is true and the number is lower than zero will enter this if..      
                    if ((this.negativeNotAllowed == true) && (intNum < 0))
                    {
                        errType = errorTypes.limit;
                    }
                    else if ((this.zeroNotAllowed == true) && (intNum == 0))
                    {
                        errType = errorTypes.zeroError;
                    }
                }
            }
            else
            {
                //If textbox accepts decimal numbers and the number cannot be converted to float
                if (!DataConversions.ConvertToFloat(txtStr, out floatNum))
                {
                    errType = errorTypes.cannotConvertToFloat;
                }
                else
                {
                    //negativeNotAllowed is true and the number is lower than zero will enter this if..      
                    if ((this.negativeNotAllowed == true) && (floatNum < 0))
                    {
                        errType = errorTypes.limit;
                    }
                    else if ((this.zeroNotAllowed == true) && (floatNum == 0))
                    {
                        errType = errorTypes.zeroError;
                    }
                }
            }
            return errType;
        }

        /// <summary>
        /// Same as GetDataErrorType without the zero check; used only while typing, through
        /// IsAllowedIndividually.
        /// </summary>
        private errorTypes GetDataTypeError(string txtStr)
        {
            errorTypes errType = errorTypes.none;

            int intNum;
            float floatNum;

            if (this.integersOnly == true)
            {
                //If textbox accepts only integer values and the number 
                if (!DataConversions.ConvertToInt(txtStr, out intNum))
                {
                    errType = errorTypes.cannotConvertToInt;
                }
                else
                {
                    //if the textbox allows only integers and negative number can not be 
                    //negativeNotAllowed is true and the number is lower than zero will enter this if..      
                    if ((this.negativeNotAllowed == true) && (intNum < 0))
                    {
                        errType = errorTypes.limit;
                    }
                }
            }
            else
            {
                //If textbox accepts decimal numbers and the number cannot be converted to float
                if (!DataConversions.ConvertToFloat(txtStr, out floatNum))
                {
                    errType = errorTypes.cannotConvertToFloat;
                }
                else
                {
                    //negativeNotAllowed is true and the number is lower than zero will enter this if..      
                    if ((this.negativeNotAllowed == true) && (floatNum < 0))
                    {
                        errType = errorTypes.limit;
                    }
                }
            }
            return errType;
        }

        /// <summary>
        /// Despite the name, checks both bounds. Each bound is inclusive or exclusive according to
        /// its AllowEqualTo flag; e.g. with min 0 and max 10 and the default flags, 0 and 9.9 pass
        /// and 10 fails. Text that does not convert fails.
        /// </summary>
        private bool IsInAllowedLowerLimit(string valueString)
        {
            bool IsAllowed = false;

            if (this.integersOnly == true)
            {
                int val;
                if (DataConversions.ConvertToInt(valueString, out val))
                {
                    if ((allowEqualToMinimumLimit && val >= this.minimumAllowed) || (allowEqualToMinimumLimit == false && val > this.minimumAllowed))
                    {
                        if ((allowEqualToMaximumLimit && val <= this.maximumAllowed) || (allowEqualToMaximumLimit == false && val < this.maximumAllowed))
                        {
                            IsAllowed = true;
                        }
                    }
                }
            }
            else
            {
                float val;
                if (DataConversions.ConvertToFloat(valueString, out val))
                {
                    if ((allowEqualToMinimumLimit && val >= this.minimumAllowed) || (allowEqualToMinimumLimit == false && val > this.minimumAllowed))
                    {
                        if ((allowEqualToMaximumLimit && val <= this.maximumAllowed) || (allowEqualToMaximumLimit == false && val < this.maximumAllowed))
                        {
                            IsAllowed = true;
                        }
                    }
                }
            }

            return IsAllowed;
        }
        #region Subfunctions

        /// <summary>
        /// This function clears the Error Message of the Control.
        /// </summary>
        private void SetNormalTheme()
        {
            //Clear Previous Error messages if present
            errProv.Clear();
        }

        /// <summary>
        /// Formats with TextFormat; when scientific notation is off and the format begins with a
        /// lower-case 'g', the result goes through GetNormalDoubleToShowString to remove any
        /// exponent.
        /// </summary>
        private string GetStringToDisplay(float value)
        {
            string numberInStr = value.ToString(this.textFormat, CultureInfo.CurrentCulture);
            if (!this.showScientificNotations)
            {
                if (!string.IsNullOrEmpty(this.textFormat) &&
                                               this.textFormat.Length > 0)
                {
                    if (this.textFormat[0] == 'g')
                    {
                        numberInStr = GetNormalDoubleToShowString(value);
                    }
                }
            }
            return numberInStr;
        }

        /// <summary>
        /// Returns the index of the first 'E' when the text holds "E+" or "E-", else -1; e.g.
        /// "1.2e+05" gives 3.
        /// </summary>
        private static int GetDegreeUnderScore(String expression)
        {
            int indexOfDegree = -1;
            // A "g" format writes a lower-case marker ("1.2e+05"), so the text is searched in
            // upper case.
            expression = expression.ToUpperInvariant();
            if (expression.Contains("E+"))
            {
                indexOfDegree = expression.IndexOf('E');
            }
            else if (expression.Contains("E-"))
            {
                indexOfDegree = expression.IndexOf('E');
            }
            return indexOfDegree;
        }

        /// <summary>
        /// Rewrites a negative-exponent string as a plain decimal. With ZeroNotAllowed, "1.2e-05"
        /// at position 3 gives the prefix "0.0000" from GetToRightOfPosition and the mantissa 1.2
        /// rounded to "1", so "0.00001". A mantissa that rounds to "10" (e.g. 9.7) drops the last
        /// prefix zero and appends "1", so "0.0001".
        /// </summary>
        private string GetZeroPaddingForSpace(string result, int position, float doubleAsReplacement)
        {
            string resultString = string.Empty;
            float resultAsDouble;
            string preString;
            int roundedDigit;

            if (this.zeroNotAllowed == true)
            {
                resultString = NumericTextBox.GetToRightOfPosition(result, position);
                if (DataConversions.ConvertToFloat(result.Remove(position), out resultAsDouble))
                {
                    preString = resultAsDouble.ToString("F0", CultureInfo.CurrentCulture);
                    if (preString == "10")
                    {
                        resultString = resultString.Remove(resultString.Length - 1, 1);
                        roundedDigit = 1;
                        resultString = resultString + roundedDigit.ToString();
                    }
                    else
                    {
                        resultString = resultString + preString;
                    }
                }
            }
            else
            {
                // Otherwise the digits after the format letter are read as a count n; the result
                // is Math.Pow(value, n - 1) formatted with n - 1 decimals, or "0" when that is
                // zero. A format without a positive count leaves the result empty.
                string firstString = textFormat.Substring(1);
                int fColumnSp = 0;
                if (DataConversions.ConvertToInt(firstString, out fColumnSp) && fColumnSp > 0)
                {
                    float totalCount = (float)Math.Pow(doubleAsReplacement, fColumnSp - 1);
                    if (totalCount == 0)
                    {
                        resultString = "0";
                    }
                    else
                    {
                        string hh = "F";
                        roundedDigit = fColumnSp - 1;
                        resultString = totalCount.ToString(hh + roundedDigit.ToString(), CultureInfo.CurrentCulture);
                    }
                }

            }
            return resultString;
        }

        /// <summary>
        /// Builds "0" plus the decimal separator plus (exponent - 1) zeros from the digits two
        /// characters after position; e.g. "1.2e-05" at position 3 reads "05" and gives "0.0000".
        /// Returns empty when nothing follows or the digits do not convert.
        /// </summary>
        private static string GetToRightOfPosition(string originalString, int position)
        {
            string substring = string.Empty;
            if (position + 2 < originalString.Length)
            {
                string mStr = originalString.Substring(position + 2);
                int mJVal = 0;
                if (DataConversions.ConvertToInt(mStr, out mJVal))
                {
                    string JToShift1 = "0";
                    char decimalPoint = decimalSeperator;
                    substring = JToShift1 + decimalPoint.ToString();
                    for (int i = 0; i < mJVal - 1; i++)
                    {
                        substring = substring + "0";
                    }
                }
            }
            return substring;
        }

        private string GetNormalDoubleToShowString(float inputValue)
        {
            string numberInStr = inputValue.ToString(this.textFormat, CultureInfo.CurrentCulture);
            var degreePos = GetDegreeUnderScore(numberInStr);
            string finalString = numberInStr;
            // A positive exponent is replaced by the value with no decimals, e.g. 120000 formatted
            // as "1.2e+05" becomes "120000"; a negative one goes to GetZeroPaddingForSpace. Text
            // without an exponent is returned as formatted.
            if (!(degreePos < 0))
            {
                if (degreePos < numberInStr.Length - 1)
                {
                    if (numberInStr[degreePos + 1] == '-')
                    {
                        finalString = GetZeroPaddingForSpace(numberInStr, degreePos, inputValue);
                    }
                    else
                    {
                        finalString = inputValue.ToString("F0", CultureInfo.CurrentCulture);
                    }
                }
            }
            return finalString;
        }

        /// <summary>
        /// Finishes the value entering and moves the focus to the control
        /// which is specified with ControlToFocusOnLeave property.
        /// </summary>
        private void ResetControlFocus()
        {
            // Acts only during an entry session, and clears it first. A valid value raises
            // ValueEnteringFinished (cancel keeps focus here) or moves the focus to nextToFocus.
            // An invalid value raises ValueEnteringCanceled and shows no error.
            if (this.valueEntered == true)
            {
                valueEntered = false;
                if (InternalIsValueValidAndSetError(this.Text))
                {
                    if (ValueEnteringFinished != null)
                    {
                        CancelEventArgs evntArgs = new CancelEventArgs();
                        showControlToolTip = false;
                        ValueEnteringFinished(this, evntArgs);
                        if (evntArgs.Cancel == true)
                        {
                            this.Focus();
                        }
                        else
                        {
                            if (nextToFocus != null)
                            {
                                nextToFocus.Focus();
                            }
                        }
                    }
                    else
                    {
                        if (nextToFocus != null)
                        {
                            nextToFocus.Focus();
                        }
                    }
                }
                else
                {
                    if (ValueEnteringCanceled != null)
                    {
                        ValueEnteringCanceled(this, EventArgs.Empty);
                    }
                }
            }
        }

        #endregion

        #region Colors

        /// <summary>
        /// Enabling or disabling reapplies both colours: the stored defaults when enabled, fixed
        /// greys when disabled.
        /// </summary>
        void NumericTextBox_EnabledChanged(object sender, EventArgs e)
        {
            SetBackColor();
            SetForeColor();
        }

        void NumericTextBox_BackColorChanged(object sender, EventArgs e)
        {
            // Outside SetBackColor, a change comes from the user and becomes the new default;
            // SetBackColor then reapplies the grey if the control is disabled.
            if (!changingColors)
            {
                defaultBackColor = this.BackColor;
                SetBackColor();
            }
        }

        void NumericTextBox_ForeColorChanged(object sender, EventArgs e)
        {
            if (!changingColors)
            {
                defaultTextColor = this.ForeColor;
                SetForeColor();
            }
        }

        private void SetBackColor()
        {
            Color backColor = defaultBackColor;
            if (!this.Enabled)
            {
                backColor = Color.FromArgb(224, 224, 224);
            }
            // The guard stays on only around the assignment, so the BackColorChanged it raises
            // does not overwrite defaultBackColor with the grey.
            changingColors = true;
            this.BackColor = backColor;
            changingColors = false;
        }

        private void SetForeColor()
        {
            Color textColor = defaultTextColor;
            if (!this.Enabled)
            {
                textColor = Color.FromArgb(213, 213, 213);
            }
            changingColors = true;
            this.ForeColor = textColor;
            changingColors = false;
        }

        #endregion

        #region Watermark

        /// <summary>
        /// Get/Sets whether Watermark Text is enabled or not
        /// </summary>
        public bool ShowWatermarkText
        {
            get { return this.showWatermark; }
            set { showWatermark = value; }
        }

        /// <summary>
        /// Gets/Sets the Watermark Text
        /// </summary>
        public string WatermarkText
        {
            get { return watermarkText; }
            set
            {
                if (string.IsNullOrEmpty(watermarkText))
                {
                    watermarkText = value;
                }
                else
                {
                    watermarkText = string.Empty;
                }
            }
        }


        /// <summary>
        /// Shows or hides the Watermark Text
        /// </summary>
        private void SwitchWatermarkVisiblity(bool isActive)
        {
            //if watermarkActive =isActive then no action will take place
            if (isActive != this.watermarkActive)
            {
                if (isActive)
                {
                    //addWatermark
                    AddWatermark();
                }
                else
                {
                    // RemoveWaterMarkText
                    RemoveWatermark();
                }
            }
        }

        /// <summary>
        /// Runs only while AddWatermark has turned UserPaint on. It draws the watermark (or the
        /// text) at the top-left corner with a half-transparent GrayText brush; read-only boxes, or
        /// boxes with the watermark turned off, draw nothing here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.ReadOnly)
            {
                if (showWatermark)
                {
                    Font localFont = new Font(this.Font.FontFamily,
                        this.Font.Size, this.Font.Style, this.Font.Unit);

                    SolidBrush drawBrush = new SolidBrush(Color.FromArgb(127, SystemColors.GrayText));

                    e.Graphics.DrawString(watermarkActive ? this.WatermarkText : Text,
                        localFont, drawBrush, new PointF(0, 0));

                    base.OnPaint(e);
                }
            }
        }

        private void AddWatermark()
        {
            if (showWatermark)
            {
                // Clear the text so the watermark is drawn
                Text = string.Empty;

                SetStyle(ControlStyles.UserPaint, true);

                watermarkActive = true;

                this.Invalidate();
            }
        }

        private void RemoveWatermark()
        {
            // Turning UserPaint off returns drawing to the native control; the font is then
            // rebuilt from defaultFont, which raises FontChanged and refreshes that copy.
            watermarkActive = false;
            //Remove all the styles that has been applied to the control
            SetStyle(ControlStyles.UserPaint, false);

            if (defaultFont != null)
            {
                this.Font = new Font(defaultFont.FontFamily, defaultFont.Size,
                defaultFont.Style, defaultFont.Unit, 0);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving ends the session without raising any entering event; an invalid value shows
            // its error at once, bypassing the timer.
            valueEntered = false;

            if (!InternalIsValueValidAndSetError(this.Text))
            {
                SetControlState(errType);
            }

            base.OnLeave(e);
        }
        /// <summary>
        /// These helpers send synthetic mouse messages to the control's own handle, with
        /// coordinates derived from its width; ScrollToStart sends them in a fixed order: press,
        /// release, press, move, release.
        /// </summary>
        private void WmVScroll2()
        {
            NativeMethods.SendMessage(this.Handle, WindowMessage.LeftButtonUp, 0, -Size.Width * 3);
        }

        private void WmVScroll1()
        {
            NativeMethods.SendMessage(this.Handle, WindowMessage.LeftButtonUp, 0, Size.Width * 3);
        }

        private void WmVScroll()
        {
            NativeMethods.SendMessage(this.Handle, WindowMessage.LeftButtonDown, 0, Size.Width * 3);
        }

        private void WmVScroll0()
        {
            NativeMethods.SendMessage(this.Handle, WindowMessage.MouseMove, Size.Width, -Size.Width * 3);
        }

        private void ScrollToStart()
        {
            WmVScroll();
            WmVScroll1();
            WmVScroll();
            WmVScroll0();
            WmVScroll2();
        }

        /// <summary>
        /// Shows the error recorded by the latest validation and stops the timer, so each burst of
        /// edits shows at most one delayed message.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            SetControlState(errType);
            showErrMessageTimer.Stop();
        }

        /// <summary>
        /// Overriding the Max Length Property because value can never go beyond 15 digitis.
        /// </summary>
        public override int MaxLength
        {
            get { return base.MaxLength; }
            set
            {
                // Values above 15 are capped; e.g. 20 stores 15, while the constructor's 8 is
                // kept.
                if (value > 15)
                {
                    base.MaxLength = 15;
                }
                else
                {
                    base.MaxLength = value;
                }
            }
        }

        void NumericTextBox_FontChanged(object sender, EventArgs e)
        {
            // Keeps the copy current so RemoveWatermark brings back the latest font the caller
            // set.
            defaultFont = (Font)this.Font.Clone();
        }

        #endregion

        /// <summary>
        /// Performs validation on number textboxs and returns a bool whether all values are valid or not. This method
        /// does not show any error message.
        /// </summary>
        /// <param name="textBoxes">Parameter array of all text boxes to be validated</param>
        /// <returns>Returns true if all text boxes are valid</returns>
        public static bool ValidateTextBoxes(params NumericTextBox[] textBoxes)
        {
            bool isAllTextBoxValid = true;

            // Every box is checked, even after an invalid one, so all error icons are cleared;
            // empty text counts as invalid here through ValueIsValid.
            for (int i = 0; i < textBoxes.Length; i++)
            {
                textBoxes[i].SetNormalTheme();
                if (textBoxes[i].ValueIsValid == false)
                {
                    isAllTextBoxValid = false;
                }
            }

            return isAllTextBoxValid;
        }

        /// <summary>
        /// Performs validation on number textboxs and returns a bool whether all values are valid or not. This method
        /// will also set the error messages accordingly on textboxes.
        /// </summary>
        /// <param name="textBoxes">Parameter array of all text boxes to be validated</param>
        /// <returns>Returns true if all text boxes are valid</returns>
        public static bool ValidateTextBoxesAndShowError(params NumericTextBox[] textBoxes)
        {
            bool isAllTextBoxValid = true;

            // Every box is checked, so each invalid box shows its own error at once rather than
            // only the first.
            for (int i = 0; i < textBoxes.Length; i++)
            {
                if (textBoxes[i].ValueIsValidAndSetError == false)
                {
                    isAllTextBoxValid = false;
                }
            }

            return isAllTextBoxValid;
        }

        /// <summary>
        /// Clears previous error messages if any.
        /// </summary>
        public void ClearError()
        {
            // Also clears the ShowError flag, so automatic validation messages can appear again.
            showControlToolTip = false;
            SetNormalTheme();
        }

        /// <summary>
        /// Shows the error on this specific control.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public void ShowError(string errorMessage)
        {
            // The flag keeps SetControlState from replacing this message until the text changes,
            // ClearError is called or an entry is confirmed.
            showControlToolTip = true;
            this.errProv.SetError(this, errorMessage);
        }

        /// <summary>
        /// This method will perform the Value Entering Finish on all the textboxes given
        /// in parameter array
        /// </summary>
        /// <param name="textBoxes"></param>
        public static void PerformValueEnteringFinishOnTextBoxes(params NumericTextBox[] textBoxes)
        {
            // Each box with an entry session in progress finishes it; boxes without one are left
            // untouched, and the focus ends wherever the last finishing box sends it.
            for (int i = 0; i < textBoxes.Length; i++)
            {
                textBoxes[i].ResetControlFocus();
            }
        }

        /// <summary>
        /// Determines whether the value is valid, shows error and perform all associative functionalities
        /// </summary>
        /// <returns></returns>
        public bool IsValueValidAndSetError()
        {
            // Shows the error at once, whatever ErrorMessageShowingDelay is set to.
            bool valid = InternalIsValueValidAndSetError(this.Text);
            SetControlState(errType);

            return valid;
        }

        private enum errorTypes
        {
            none,
            /// <summary>
            /// limit marks a negative value when negatives are forbidden, while limitError marks a
            /// value outside the minimum/maximum range; the two get different messages in
            /// SetControlState.
            /// </summary>
            limit,
            zeroError,
            cannotConvertToInt,
            cannotConvertToFloat,
            emptyString,
            limitError
        }
    }
}

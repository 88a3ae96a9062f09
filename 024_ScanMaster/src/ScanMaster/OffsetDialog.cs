namespace ScanMaster {
    using System;
    using System.Windows.Forms;
    using Ixtador.Forms;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework;

    /// <summary>
    /// A modal dialog that enables user to enter the defined offset value.
    /// </summary>
    internal partial class OffsetDialog : DevComponents.DotNetBar.Office2007Form {
        /// <summary>
        /// The entered offset value.
        /// </summary>
        private float offset;

        /// <summary>
        /// Initializes a new instance of the OffsetDialog class.
        /// Default constructor with default value filled.
        /// </summary>
        /// <param name="offsetValue">The default offset value.</param>
        /// <param name="limitMultiplier">
        /// Limit multiplier factor, applied to both the maximum and the minimum limit of the numeric edit box.</param>
        public OffsetDialog(float offsetValue, float limitMultiplier) {
            // InitializeComponent must run first. It creates the text box and sets both limits to
            // 0, and the lines below then replace them. Both limits scale with limitMultiplier: a
            // multiplier of 2 gives a minimum of 10 and a maximum of 76, and a multiplier of 1
            // gives 5 and 38.
            this.InitializeComponent();

            //prepare the textbox maximum limit.
            this.offsetTextBox.MaximumAllowed = 38 * limitMultiplier;

            //prepare the textbox minimum limit.
            this.offsetTextBox.MinimumAllowed = 5 * limitMultiplier;

            //initialize value.
            this.offsetTextBox.TextBoxValue = offsetValue;
            // The field is assigned directly, so Offset holds the passed value even if that value
            // does not pass the text box validation.
            this.Offset = offsetValue;

            //setting the structure to show only certain amount of numeric number
            this.offsetTextBox.TextFormat = StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
        }

        /// <summary>
        /// Gets or sets the entered offset value.
        /// </summary>
        public float Offset {
            get {
                try {
                    return this.offset;
                }
                catch (Exception exception) {
                    Logger.Log(exception, this);
                    throw;
                }
            }

            set {
                try {
                    this.offset = value;
                }
                catch (Exception exception) {
                    Logger.Log(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Occurs when textbox's Text properties is changing.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OffsetTextBox_TextChanged(object sender, EventArgs e) {
            try {
                var textBoxes =
                    new[] {
                        this.offsetTextBox
                    };
                // Offset changes only when the text validates. Invalid text leaves the last valid
                // value in place.
                if (NumericTextBox.ValidateTextBoxesAndShowError(textBoxes)) {
                    this.Offset = this.offsetTextBox.TextBoxValue;
                }
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Event delegate for OK button.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OkButton_Click(object sender, EventArgs e) {
            try {
                var textBoxes =
                    new[] {
                        this.offsetTextBox
                    };
                // The OK button has no DialogResult of its own in the designer. The dialog
                // therefore closes with OK only after validation succeeds, and otherwise it stays
                // open with the error shown.
                if (NumericTextBox.ValidateTextBoxesAndShowError(textBoxes)) {
                    this.DialogResult = DialogResult.OK;
                    this.Offset = this.offsetTextBox.TextBoxValue;
                }
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }
        
        /// <summary>
        /// Event delegate for cancel button.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CancelButton_Click(object sender, EventArgs e) {
            try {
                // The cancel button's DialogResult is Cancel, so a modal caller sees Cancel when
                // the form closes here.
                this.Close();
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }
    }
}

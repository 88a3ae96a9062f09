/*
 * Presents a modal dialog for entering a polyline's number of sides. Callers use Initialize first
 * to set the text box limits and the starting count, then ShowFormModal, and then read
 * NumberOfSides. While the user types, the text-changed handler turns the OK button on or off. On
 * OK, validation can keep the dialog open. NumberOfSides parses the text again on each read,
 * returning -1 outside three to six.
 */
namespace ScanMaster {
    using A;
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Ixtador.Forms;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Dialog;
    using Ixtador.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework;

    internal partial class NumberOfSidesDialogForm : DevComponents.DotNetBar.Office2007Form, ISymmetricPolylineNoOfSides, ICanvasDialog {
        /// <summary>
        /// The decimal format from application preferences replaces the designer's "N1" setting, so
        /// it must come after InitializeComponent.
        /// </summary>
        public NumberOfSidesDialogForm() {
            this.InitializeComponent();
            this.numberOfSidesTextBox.ControlToFocusOnLeave = this.okButton;

            //setting the structure to show only certain amount of numeric number
            this.numberOfSidesTextBox.TextFormat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
        }

        private void OkButton_Click(object sender, EventArgs e) {
            try {
                var textBoxes =
                    new[] {
                        this.numberOfSidesTextBox
                    };
                // The designer gives the OK button DialogResult.OK, which would close the form, so
                // resetting to None on failed validation keeps the dialog open for correction.
                if (!NumericTextBox.ValidateTextBoxesAndShowError(textBoxes)) {
                    this.DialogResult = DialogResult.None;
                }
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e) {
            try {
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }

        private void NumberOfSidesDialogForm_MouseUp(object sender, MouseEventArgs e) {
            try {
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }

        private void NumberOfSidesTextBox_TextChanged(object sender, EventArgs e) {
            try {
                try {
                    // Setting Text in Initialize, or clearing it in the catch below, also runs
                    // this handler. Clearing to empty therefore lands in the else branch and
                    // disables OK.
                    if (this.numberOfSidesTextBox.Text != null && this.numberOfSidesTextBox.Text.Length != 0) {
                        // OK is enabled only when the absolute value exceeds 1. For example, "1"
                        // or "-1" disables it, while "3" and "-3" enable it. Upper limits are not
                        // checked here.
                        this.okButton.Enabled = (Math.Abs(Convert.ToInt32(this.numberOfSidesTextBox.Text, CultureInfo.CurrentCulture)) == 0 || Math.Abs(Convert.ToInt32(this.numberOfSidesTextBox.Text, CultureInfo.CurrentCulture)) <= 1) ? false : true;
                    }
                    else {
                        this.okButton.Enabled = false;
                    }
                }
                catch (FormatException) {
                    MessageBox.Show(MJJ.ErrorMsg_SymmetricPolylineNumberOfSides_ValueNotValid, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                    this.numberOfSidesTextBox.Text = "";
                }
            }
            catch (Exception exception) {
                Logger.Log(exception, this, sender, e);
                throw;
            }
        }

        private void InitializeLimits() {
            try {
                // The designer leaves AllowEqualToMinimumLimit false, so only the maximum of 6 is
                // marked as allowed-when-equal.
                this.numberOfSidesTextBox.MinimumAllowed = 2;
                this.numberOfSidesTextBox.MaximumAllowed = 6;
                this.numberOfSidesTextBox.AllowEqualToMaximumLimit = true;
            }
            catch (Exception exception) {
                Logger.Log(exception, this);
                throw;
            }
        }

        public int NumberOfSides {
            get {
                int num = 0;
                try {
                    if (this.numberOfSidesTextBox.Text != null && this.numberOfSidesTextBox.Text.Length != 0) {
                        num = 0;
                        // Only 3 through 6 are accepted. For example, "2" and "7" yield -1, "6"
                        // yields 6, and text that cannot be parsed also yields -1.
                        if (!int.TryParse(this.numberOfSidesTextBox.Text, out num) || num <= 2 || num >= 7) {
                            return -1;
                        }
                        return num;
                    }
                    return -1;
                }
                catch (Exception exception) {
                    Logger.Log(exception, this, num);
                    throw;
                }
            }
        }

        public System.Windows.Forms.DialogResult ShowFormModal() {
            try {
                var dialogResult = ShowDialog();
                // Any result other than OK, such as None or Abort, is reported to the caller as
                // Cancel.
                return dialogResult == System.Windows.Forms.DialogResult.OK ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception exception) {
                Logger.Log(exception, this);
                throw;
            }
        }

        public void CloseForm() {
            try {
                Close();
            }
            catch (Exception exception) {
                Logger.Log(exception, this);
                throw;
            }
        }

        public void Initialize(IActionReceiver actReceiver, int numberOfSides) {
            try {
                // Limits are applied before the text is set, so the limits are already in place
                // when the text-changed handler runs.
                this.InitializeLimits();
                this.numberOfSidesTextBox.Text = numberOfSides.ToString(CultureInfo.CurrentCulture);
            }
            catch (Exception exception) {
                Logger.Log(exception, this, actReceiver, numberOfSides);
                throw;
            }
        }

        public CanvasDialogType DialogType {
            get {
                try {
                    return CanvasDialogType.SymmetricPolylineNoOfSides;
                }
                catch (Exception exception) {
                    Logger.Log(exception, this);
                    throw;
                }
            }
        }
    }
}

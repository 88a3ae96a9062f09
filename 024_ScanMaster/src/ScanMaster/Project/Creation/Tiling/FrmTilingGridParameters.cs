using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Ixtador.Forms;
using Ixtador.Framework;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Project;

namespace ScanMaster.Project.Creation.Tiling
{
    /// <summary>
    /// The form for setting the tiling grid parameters.
    /// </summary>
    internal partial class FrmTilingGridParameters : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// An integer representing the number of rows.
        /// </summary>
        private int m_rows;

        /// <summary>
        /// An integer representing the number of columns.
        /// </summary>
        private int m_columns;

        /// <summary>
        /// A float value representing the horizontal step size.
        /// </summary>
        private float m_horizontalStep;

        /// <summary>
        /// A float value representing the vertical step size.
        /// </summary>
        private float m_verticalStep;

        /// <summary>
        /// A flag that indicates whether the steps are being synchronized.
        /// </summary>
        private bool m_synchronizing;

        /// <summary>
        /// The maximum number of rows or columns.
        /// </summary>
        private const int MaximumGridSize = 50;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmTilingGridParameters"/> class.
        /// </summary>
        public FrmTilingGridParameters(int rows, int columns, float horizontalStepSize, float verticalStepSize, ScanMaster.Data.Project.ProjectSettings projectSettings)
        {
            m_rows = rows;
            m_columns = columns;
            m_horizontalStep = horizontalStepSize;
            m_verticalStep = verticalStepSize;

            InitializeComponent();

            // Starting unchecked leaves both step boxes editable.
            m_cbSynchronizeSteps.Checked = false;

            // This copies the constructor values into the text boxes and sets which boxes are
            // enabled. It runs before the limits are set, so the values are not checked against
            // them here.
            SynchronizeSteps();

            m_textBoxHorizontalStepSize.TextFormat = TextFormat.ThreeDigitsAfterDecimalPoint;
            m_textBoxVerticalStepSize.TextFormat = TextFormat.ThreeDigitsAfterDecimalPoint;
            // Setting the maximum allowed
            m_textBoxHorizontalStepSize.MaximumAllowed = ConvertStepSizeToMillimeters(projectSettings.DefaultUnit.UnitType, projectSettings.XFactor);
            m_textBoxVerticalStepSize.MaximumAllowed = ConvertStepSizeToMillimeters(projectSettings.DefaultUnit.UnitType, projectSettings.YFactor);
            m_textBoxWidth.MaximumAllowed = MaximumGridSize;
            m_textBoxHeight.MaximumAllowed = MaximumGridSize;
            // Setting the minimum allowed
            m_textBoxHorizontalStepSize.MinimumAllowed = m_textBoxHorizontalStepSize.MaximumAllowed / 8192;
            m_textBoxVerticalStepSize.MinimumAllowed = m_textBoxVerticalStepSize.MaximumAllowed / 8192;

            // Index 0 is the first grid type item, so a type is already selected when the dialog
            // opens.
            m_cbTilingGridType.SelectedIndex = 0;
        }

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int m_numberOfRows { get { return m_rows; } }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        public int m_numberOfColumns { get { return m_columns; } }

        /// <summary>
        /// Gets a float value representing the horizontal step size.
        /// </summary>
        public float m_horizontalStepSize { get { return m_horizontalStep; } }

        /// <summary>
        /// Gets a float value representing the vertical step size.
        /// </summary>
        public float m_verticalStepSize { get { return m_verticalStep; } }

        /// <summary>
        /// Gets the checked state of the synchronize steps check box.
        /// </summary>
        public bool m_isHead { get { return m_cbSynchronizeSteps.Checked; }}

        /// <summary>
        /// Gets the selected grid type.
        /// </summary>
        public TilingGridType m_gridType { get { return (TilingGridType)m_cbTilingGridType.SelectedIndex; }}

        /// <summary>
        /// Converts the unit of the step size to mm.
        /// </summary>
        /// <param name="unitType">The unit type of the step size.</param>
        /// <param name="factor">The calibration factor of the axis.</param>
        private static float ConvertStepSizeToMillimeters(UnitType unitType, float factor)
        {
            switch (unitType)
            {
                case UnitType.um:
                    // For micrometres the result is also divided by the project normalize factor,
                    // so the two units do not scale the same way. A zero factor would give
                    // infinity rather than an exception, because this is float division.
                    return Ixtador.Framework.Constants.MicrometersInOneMillimeter / factor / Ixtador.Framework.Constants.ProjectDefaultNormalizeFactor;
                case UnitType.mm:
                // Any unit other than um falls through to the millimetre conversion.
                default:
                    return Ixtador.Framework.Constants.MillimetersInOneMillimeter / factor;
            }
        }

        /// <summary>
        /// Synchronizes the steps parameters as necessary.
        /// </summary>
        private void SynchronizeSteps()
        {
            // The previous flag is saved and restored instead of cleared, so a nested call does
            // not end an outer synchronization early.
            var previousSynchronizing = m_synchronizing;
            m_synchronizing = true;
            m_textBoxHorizontalStepSize.TextBoxValue = m_horizontalStep;
            m_textBoxVerticalStepSize.TextBoxValue = m_verticalStep;
            m_textBoxWidth.TextBoxValue = m_columns;
            m_textBoxHeight.TextBoxValue = m_rows;
            // When the switch is on, only the step boxes are disabled; the row and column boxes
            // stay editable in both states.
            if (m_cbSynchronizeSteps.Checked == true)
            {
                m_textBoxWidth.Enabled = true;
                m_textBoxHeight.Enabled = true;
                m_textBoxVerticalStepSize.Enabled = false;
                m_textBoxHorizontalStepSize.Enabled = false;
            }
            else
            {
                m_textBoxWidth.Enabled = true;
                m_textBoxHeight.Enabled = true;
                m_textBoxVerticalStepSize.Enabled = true;
                m_textBoxHorizontalStepSize.Enabled = true;
            }

            m_synchronizing = previousSynchronizing;
        }

        /// <summary>
        /// Validates and stores all changes before closing the dialog.
        /// </summary>
        private void m_SaveAndClose_Click(object sender, EventArgs e)
        {
            // A failed check sets DialogResult to None so that the OK button, whose DialogResult
            // is OK, does not close the form; the user can correct the entry and try again.
            if (!NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { m_textBoxVerticalStepSize, m_textBoxHorizontalStepSize, m_textBoxHeight, m_textBoxWidth }))
            {
                DialogResult = DialogResult.None;
                return;
            }

            // The grid type is read by casting SelectedIndex, so the item order in the combo box
            // must match the TilingGridType values.
            if (m_cbTilingGridType.SelectedItem == null)
            {
                string message = ScanMaster.Resources.Strings.UndoRedoToken_TillingPleaseSelectGridTypeFirst;
                // Right-to-left UI cultures get a mirrored message box.
                var options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                DialogResult result = MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                DialogResult = DialogResult.None;
                return;
            }

            // The stored fields change only after every check has passed, so a cancelled or
            // rejected dialog leaves the values given to the constructor in the properties.
            m_horizontalStep = m_textBoxHorizontalStepSize.TextBoxValue;
            m_verticalStep = m_textBoxVerticalStepSize.TextBoxValue;
            // The width and height boxes also accept non-integers, so this cast truncates toward
            // zero: an entry of 3.7 becomes 3 columns.
            m_columns = (int)m_textBoxWidth.TextBoxValue;
            m_rows = (int)m_textBoxHeight.TextBoxValue;

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Uses when the checkbox "Synchronize Steps" is checked/unchked to sync all the values as necessary
        /// </summary>
        private void m_cbIsHead_CheckedChanged(object sender, EventArgs e)
        {
            var horizontalStep = m_textBoxHorizontalStepSize.TextBoxValue;
            var verticalStep = m_textBoxVerticalStepSize.TextBoxValue;
            var width = m_textBoxWidth.TextBoxValue;
            var height = m_textBoxHeight.TextBoxValue;
            SynchronizeSteps();
            var previousSynchronizing = m_synchronizing;
            m_synchronizing = true;
            m_textBoxHorizontalStepSize.TextBoxValue = horizontalStep;
            m_textBoxVerticalStepSize.TextBoxValue = verticalStep;
            m_textBoxWidth.TextBoxValue = width;
            m_textBoxHeight.TextBoxValue = height;
            m_synchronizing = previousSynchronizing;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}

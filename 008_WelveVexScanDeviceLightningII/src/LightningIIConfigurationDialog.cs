/*
 * Runs a modal WinForms dialog that loads a LightningII hardware configuration into text and combo
 * boxes, checks the entries and writes them back into the same configuration object. The caller
 * assigns HardwareConfig before showing the dialog, and Load fills each group, converting stored
 * values into display units. OK is refused while the device is in use. Otherwise the tabs are
 * validated in a fixed order that stops at the first bad field, and all groups are rebuilt only if
 * some field differs from its stored value. Browsing for a correction table validates it, copies
 * it into the device folder and updates the configuration at once.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using WelveVex.ScanDevice.LightningII.HardwareConfiguration;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.LightningII
{
    internal partial class LightningIIConfigurationDialog : Form
    {
        /// <summary>
        /// Device folder. The file browser opens here and chosen tables are copied here. The
        /// correction-table text box holds only a file name, which is joined to this path wherever
        /// the full path is needed: in validation, change detection and saving.
        /// </summary>
        private readonly string lightningIIRelativePath;

        /// <summary>
        /// The configuration being edited. It is never created in this class, so HardwareConfig
        /// must be set before the form loads, or every Initialize method fails on a null reference.
        /// The Set methods and CopyCorrectionFile write into this same instance.
        /// </summary>
        private LightningIIHardwareConfiguration hardwareConfig;
        /// <summary>
        /// Native engine handle passed to GetMaximumVelocity and GetMaximumAcceleration. Those
        /// calls supply the upper bounds for the speed and acceleration fields each time validation
        /// runs, not once at load.
        /// </summary>
        private IntPtr lIIEngineHandler;
        /// <summary>
        /// Only its ConnectionStatus is read, in btnOk_Click, to refuse saving while the device
        /// reports IN_USE.
        /// </summary>
        private LightningIIDevice lIIDevice;
        /// <summary>
        /// Starts false and is only ever set to true, by IsValueChanged. btnOk_Click reads it to
        /// decide whether to write the controls back, and callers can read it through IsChanged
        /// after the dialog closes.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// Calibration read from the last validated correction table, applied once its path is stored.
        /// </summary>
        private CalibrationParamerters pendingCalibrationParams;
        /// <summary>
        /// Degrees-to-radians factor, about 0.0174533. It turns the entered full field angle into
        /// the radius and radial-error bounds; for example, 40 degrees times this factor is about
        /// 0.698.
        /// </summary>
        private const float PIByOneEighty = 3.14159265f / 180f;

        /// <summary>
        /// Gets or sets hardware config.
        /// </summary>
        internal LightningIIHardwareConfiguration HardwareConfig
        {
            // Returns the instance the dialog edits. After OK the caller sees the rebuilt point,
            // vector, circle, spiral, laser and transform groups directly, with nothing copied
            // back.
            get
            {
                return hardwareConfig;
            }

            // Must be assigned before the form is shown, because the Load handler reads every
            // parameter group from this object.
            set
            {
                this.hardwareConfig = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this object is changed.
        /// </summary>
        public bool IsChanged
        {
            // True once a field differed from the stored configuration at an OK press that passed
            // validation. It stays false if the dialog was cancelled or OK found nothing edited.
            get
            {
                return isChanged;
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the LightningIIConfigurationDialog class
        /// </summary>
        public LightningIIConfigurationDialog(string lightningIIFolderRelativePath, LightningIIDevice device, IntPtr lIIEngineHandler)
        {
            // The designer controls must exist before the panel and combo settings below can touch
            // them.
            InitializeComponent();
            this.lIIEngineHandler = lIIEngineHandler;

            // Only the point panel starts visible. Load then selects list index 0, and the
            // selection handler recomputes which panel is shown.
            pnlPoint.Visible = true;
            pnlVector.Visible = false;
            pnlCircle.Visible = false;
            pnlSpiral.Visible = false;

            // Circle mode is fixed. The combo is disabled here, and InitializeCircleParameters
            // always selects RAMPING, so the user cannot pick another mode.
            cmbCircleMode.Enabled = false;
            // Kept for the browse dialog's start folder, the copy destination and for rebuilding
            // the full correction file path from the bare name in the text box.
            lightningIIRelativePath = lightningIIFolderRelativePath;
            lIIDevice = device;
        }
        #endregion

        /// <summary>
        /// Event handler for the lstShapeparams change event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void lstShapeParams_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. That value falls to the default case
            // below and leaves every panel hidden.
            int selectedIndex = lstShapeParams.SelectedIndex;
            // The four panels share the same area of the shape tab. They are all hidden first, so
            // that after the switch at most one is visible.
            pnlPoint.Visible = false;
            pnlVector.Visible = false;
            pnlCircle.Visible = false;
            pnlSpiral.Visible = false;

            switch (selectedIndex)
            {
                case (int)EShapeParamsSelected.Point:
                {
                    pnlPoint.Visible = true;
                    break;
                }

                case (int)EShapeParamsSelected.Vector:
                {
                    pnlVector.Visible = true;
                    break;
                }

                case (int)EShapeParamsSelected.Circle:
                {
                    pnlCircle.Visible = true;
                    break;
                }

                case (int)EShapeParamsSelected.Spiral:
                {
                    pnlSpiral.Visible = true;
                    break;
                }

                // An index matching none of the four entries leaves all panels hidden; nothing
                // else changes.
                default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Form load event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void LightningIIConfigurationDialog_Load(object sender, EventArgs e)
        {
            // Setting index 0 raises SelectedIndexChanged when the list had no selection, which
            // shows the matching panel before the fields are filled.
            lstShapeParams.SelectedIndex = 0;
            // Each Initialize method reads one group from hardwareConfig and converts it into
            // display units. All of them need HardwareConfig to be set, and their order does not
            // matter because none depends on another.
            InitializePointParameters();
            InitializeVectorParameters();
            InitializeCircleParameters();
            InitializeSpiralParameters();
            InitializeTransformParameters();
            InitializeGeneralParameters();
        }

        /// <summary>
        /// Browse button click event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // A new file dialog is created on each click. It starts in the device folder, so a
            // table already stored there can be picked, and CopyCorrectionFile then stores it
            // without copying.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = lightningIIRelativePath;
            // The filter only lists .xml files, but a typed name can still carry another
            // extension, hence the separate extension test below.
            openFileDialog1.Filter = "xml files (*.xml)|*.xml";
            openFileDialog1.RestoreDirectory = true;

            // Cancelling the file dialog leaves both the text box and hardwareConfig untouched.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string filePath = openFileDialog1.FileName;
                // The && short-circuits, so ValidateCorrectionTable reads the file only when the
                // name ends in .xml. On success it leaves the parsed calibration in
                // pendingCalibrationParams for CopyCorrectionFile to store.
                if (Path.GetExtension(filePath) == ".xml" && ValidateCorrectionTable(filePath))
                {
                    CopyCorrectionFile(openFileDialog1.FileName);
                }
                else
                {
                    // Right-to-left UI cultures get RtlReading and RightAlign for the message box;
                    // otherwise no options (0) are passed. The same pattern is repeated before
                    // every message box in this class.
                    MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                             ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                             : (MessageBoxOptions)0;
                    // Shown both for a name without the .xml extension and for a table that fails
                    // validation. hardwareConfig is not touched on this path.
                    MessageBox.Show(LocalizingResources.ErrMsg_LightningIIConfigurationDialogInvalidCorrectionTable, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                }
            }
        }

        /// <summary>
        /// ok button click event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Checked before any validation, so nothing is validated or written while the device
            // reports IN_USE.
            if (lIIDevice.ConnectionStatus == DeviceConnectionStatus.IN_USE)
            {
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                             ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                             : (MessageBoxOptions)0;

                MessageBox.Show(LocalizingResources.ErrMsg_LightningIIConfigurationDialog_CardNotAvailable, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                // btnOk carries DialogResult.OK from the designer. Resetting the result to None
                // inside the Click handler keeps the modal dialog open.
                this.DialogResult = DialogResult.None;
            }
            else if (ValidateFields() == true)
            {
                // Sets isChanged to true at the first difference it finds. It runs only after
                // every field has parsed and passed its range check, so its parse attempts are
                // expected to succeed.
                this.IsValueChanged();
                // When any single field differs, all six groups are rebuilt from the controls, not
                // just the one that changed. When none differ, hardwareConfig is left as is. A
                // correction table chosen with Browse was already written to hardwareConfig,
                // whichever branch runs here.
                if (isChanged)
                {
                    SetPointParametersToHardwareConfiguration();
                    SetVectorParametersToHardwareConfiguration();
                    SetCircleParametersToHardwareConfiguration();
                    SetSpiralParametersToHardwareConfiguration();
                    SetLaserParametersToHardwareConfiguration();
                    SetTransformParametersToHardwareConfiguration();
                }

                // Closes the dialog with OK whether or not anything changed. Callers tell the two
                // cases apart through IsChanged.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // ValidateFields has already shown its message and moved focus to the failing box.
                // None keeps the dialog open so the value can be corrected.
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Copy the selected correction Table to the lightning II folder
        /// </summary>
        /// <param name="sourcePath">source file path</param>
        private void CopyCorrectionFile(string sourcePath)
        {
            // Computed up front because the overwrite question and the copy-error message may both
            // need the options.
            MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                             ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                             : (MessageBoxOptions)0;
            // Only the file name is kept for display; the text box never shows a directory.
            string filename = Path.GetFileName(sourcePath);

            // A file already in the device folder, compared ignoring case under current-culture
            // rules, is used where it is. A file from any other folder is first copied into the
            // device folder.
            if (string.Compare(Path.GetDirectoryName(sourcePath), lightningIIRelativePath, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                // For example, lens.xml picked from another folder becomes lens.xml inside the
                // device folder, and any directory structure of the source is dropped.
                string destFile = Path.Combine(lightningIIRelativePath, filename);
                bool copyFile = true;
                // An existing file of the same name is only replaced after the user answers Yes.
                // Answering No leaves the folder, hardwareConfig and the text box unchanged.
                if (File.Exists(destFile))
                {
                    if (MessageBox.Show(LocalizingResources.ErrMsg_LightningIIConfigDlg_CopyDestinationPath, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options) == DialogResult.No)
                    {
                        copyFile = false;
                    }
                }

                if (copyFile)
                {
                    try
                    {
                        // Overwrite is passed as true because either the user agreed above or no
                        // file of that name existed.
                        File.Copy(sourcePath, destFile, true);
                        // These three assignments come after the copy, so an IOException from
                        // File.Copy skips them and the previous path, calibration and text stay.
                        // They write to hardwareConfig immediately, before OK, and nothing in this
                        // dialog reverts them on Cancel.
                        hardwareConfig.CorrectionFilePath = destFile;
                        hardwareConfig.CalibrationParams = pendingCalibrationParams;
                        txtCorrectionTableFile.Text = filename;
                    }
                    catch(IOException)
                    {
                        // Only IOException is handled here. The user is told the copy failed, and
                        // the dialog stays open with the old table.
                        MessageBox.Show(LocalizingResources.ErrMsg_LightningIIConfigDlg_FileCopyError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                    }
                }
            }
            else
            {
                // Same-folder case: no copy is needed, so the chosen path and its pending
                // calibration are stored directly, again before OK.
                hardwareConfig.CorrectionFilePath = sourcePath;
                hardwareConfig.CalibrationParams = pendingCalibrationParams;
                txtCorrectionTableFile.Text = filename;
            }
        } 

        /// <summary>
        /// Validates all the input fields
        /// </summary>
        /// <returns>true - if all input fields are valid, false - otherwise</returns>
        private bool ValidateFields()
        {
            // The else-if chain stops at the first group that fails, so OK shows at most one error
            // message. Transformation comes first because the vector, circle and spiral bounds are
            // computed from the focal length and full field angle text.
            bool valid = true;

            if (ValidateTransformationFields() == false)
            {
                valid = false;
            }
            else if (ValidatePointParameterFields() == false)
            {
                valid = false;
            }
            else if (ValidateVectorParameterFields() == false)
            {
                valid = false;
            }
            else if (ValidateCircleParameterFields() == false)
            {
                valid = false;
            }
            else if (ValidateSpiralParameterFields() == false)
            {
                valid = false;
            }
            else if (ValidateGeneralFields() == false)
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Float counterpart of ValidateIntValueField with the same valid[] contract. valid[0] is
        /// false for empty text, valid[1] when the text does not parse with NumberStyles.Any in the
        /// current culture, and valid[2] when a bound is broken. For example, 0 fails with minimum
        /// 0 exclusive, while 100 passes with maximum 100 inclusive.
        /// </summary>
        private static bool ValidateFloatValueField(string textValue, double minimum, double maximum, bool minimumIncluded, bool maximumIncluded, bool[] valid)
        {
            bool success = true;

            // All three flags are reset on each call because the caller reuses one array across
            // fields. ShowErrorMessage then reads whichever flag is false.
            valid[0] = true;
            valid[1] = true;
            valid[2] = true;

            if (!string.IsNullOrEmpty(textValue))
            {
                float actual;

                if (float.TryParse(textValue, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
                {
                    // An inclusive minimum rejects only values below it; an exclusive minimum also
                    // rejects a value equal to it. The float is widened to double for the
                    // comparison.
                    if (minimumIncluded)
                    {
                        if (actual < minimum)
                        {
                            valid[2] = false;
                            success = false;
                        }
                    }
                    else if (actual <= minimum)
                    {
                        valid[2] = false;
                        success = false;
                    }

                    // The maximum is checked even after a minimum failure. Both checks only clear
                    // valid[2] and success, so a double failure gives the same result as a single
                    // one.
                    if (maximumIncluded)
                    {
                        if (actual > maximum)
                        {
                            valid[2] = false;
                            success = false;
                        }
                    }
                    else if (actual >= maximum)
                    {
                        valid[2] = false;
                        success = false;
                    }
                }
                else
                {
                    // Unparseable text leaves the range flag true, so ShowErrorMessage reports a
                    // type error rather than a range error.
                    valid[1] = false;
                    success = false;
                }
            }
            else
            {
                // Null or empty text is reported through valid[0], which ShowErrorMessage checks
                // before the other flags.
                success = false;
                valid[0] = false;
            }

            return success;
        }

        /// <summary>
        /// Checks whether any entered value differs from the hardware configuration.
        /// </summary>
        private void IsValueChanged()
        {
            // Compares each control with hardwareConfig in roughly the order the Initialize
            // methods fill them. Text is converted back into stored units the way the Set methods
            // do it, and the method returns at the first difference. Text that does not parse is
            // skipped rather than counted as a change.
            float actual;
            int actualValue;
            // A 1e-11 tolerance is used only for the circle radii and the spiral pitch; every
            // other field is compared exactly, including float-to-double comparisons.
            const double UnitEpsilon = 0.00000000001d;

            // Combo indexes are compared with the integer value of the stored enum, matching the
            // direct casts used by the Initialize and Set methods.
            if (cmbPointMode.SelectedIndex != (int)hardwareConfig.PointParams.Mode)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtPointLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Percent fields are compared in display form. The stored value goes through
                // AngleConversion.ToPercent, the same conversion that filled the box.
                if (actual != AngleConversion.ToPercent(hardwareConfig.PointParams.LinkRate))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtPointLinkError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // The text is divided by 1000d to undo the display scale before comparing; for
                // example, text 250 is compared as 0.25.
                if ((actual / 1000d) != hardwareConfig.PointParams.LinkError)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtPointLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.PointParams.LinkSettleTc)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (cmbPointAckType.SelectedIndex != (int)hardwareConfig.PointParams.Acknowledge)
            {
                this.isChanged = true;
                return;
            }

            // The entry equal to EAcknowledge.Software is compared by meaning, against
            // AcknowledgeEvent.SOFTWARE. Every other index is compared with the stored event's
            // integer value. This mirrors how SetPointParametersToHardwareConfiguration writes the
            // event.
            if (cmbPointAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                if (hardwareConfig.PointParams.AckEvent != AcknowledgeEvent.SOFTWARE)
                {
                    this.isChanged = true;
                    return;
                }
            }
            else if ((int)hardwareConfig.PointParams.AckEvent != cmbPointAckEvent.SelectedIndex)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtPointVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.PointParams.Velocity)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtPointLaserOnAdjust.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Laser on adjust is shown scaled by 1,000,000, so text 5 is compared as 0.000005.
                if ((actual / 1000000d) != hardwareConfig.PointParams.LaserOnAdj)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (cmbVectorMode.SelectedIndex != (int)hardwareConfig.VectorParams.Mode)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtEndVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // End velocity is a ratio shown as a percentage, so text 80 is compared as 0.8.
                if ((actual / 100d) != hardwareConfig.VectorParams.EndVelocityRatio)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtMidVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.VectorParams.MidVelocity)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtBreakAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Break angle, acceleration and the settle time constants are stored unscaled and
                // compared exactly as entered.
                if (actual != hardwareConfig.VectorParams.BreakAngle)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtAccelaration.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.VectorParams.Accel)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVectorMaxRadialError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.VectorParams.MaxRadialError)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVertexSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.VectorParams.VertexSettleTc)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVectorLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.VectorParams.LinkRate))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVectorLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.VectorParams.LinkSettleTc)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtMaxAccelrationRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.VectorParams.MaxAccelRatio))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (cmbVectorAckType.SelectedIndex != (int)hardwareConfig.VectorParams.Acknowledge)
            {
                this.isChanged = true;
                return;
            }

            if (cmbVectorAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                if (hardwareConfig.VectorParams.AckEvent != AcknowledgeEvent.SOFTWARE)
                {
                    this.isChanged = true;
                    return;
                }
            }
            else if ((int)hardwareConfig.VectorParams.AckEvent != cmbVectorAckEvent.SelectedIndex)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtVectorLaserOnAdjust.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000000d) != hardwareConfig.VectorParams.LaserOnAdjust)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVectorLaserOffAdjust.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000000d) != hardwareConfig.VectorParams.LaserOffAdjust)
                {
                    this.isChanged = true;
                    return;
                }
            }

            // InitializeCircleParameters always selects RAMPING, so a stored circle mode other
            // than RAMPING registers as a change here even if the user edited nothing.
            if (cmbCircleMode.SelectedIndex != (int)hardwareConfig.CircleParams.Mode)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtMinRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Tolerant comparison: a change counts only if the difference is at least 1e-11
                // either way. For example, stored 0.0001 displays as 0.1, which parses to 0.1f;
                // divided by 1000 that is about 1.0000000149e-4. The difference is near 1.5e-12,
                // so the field counts as unchanged.
                if ((((double)actual / 1000) - hardwareConfig.CircleParams.MinRadius) >= UnitEpsilon
                   || ((double)actual / 1000) - hardwareConfig.CircleParams.MinRadius <= (-UnitEpsilon))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtMaxRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((((double)actual / 1000) - hardwareConfig.CircleParams.MaxRadius) >= UnitEpsilon
                   || ((double)actual / 1000) - hardwareConfig.CircleParams.MaxRadius <= (-UnitEpsilon))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtDeltaRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.CircleParams.DeltaRadius)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleMaxVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.CircleParams.MaxVelocity)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleMaxAccelRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.CircleParams.MaxAccelRatio))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtMaxFrequencyRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.CircleParams.MaxFreqRatio))
                {
                    this.isChanged = true;
                    return;
                }
            }

            // Integer fields are parsed with int.TryParse's default settings, as in
            // ValidateIntValueField, so both accept the same text.
            if (int.TryParse(txtRevsPerCircle.Text, out actualValue))
            {
                if (actualValue != hardwareConfig.CircleParams.RevsPerCircle)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.CircleParams.CircleLinkRate))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.CircleParams.CircleSettleTc)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtLinkRateOfCircle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.CircleParams.LinkRate))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleLinkError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.CircleParams.LinkError)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.CircleParams.LinkSettleTc)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (cmbCircleAckType.SelectedIndex != (int)hardwareConfig.CircleParams.Acknowledge)
            {
                this.isChanged = true;
                return;
            }

            if (cmbCircleAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                if (hardwareConfig.CircleParams.AckEvent != AcknowledgeEvent.SOFTWARE)
                {
                    this.isChanged = true;
                    return;
                }
            }
            else if ((int)hardwareConfig.CircleParams.AckEvent != cmbCircleAckEvent.SelectedIndex)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtDeltaZ.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.CircleParams.DeltaZ)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtCircleStartAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.CircleParams.StartAngle)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtFRevPerCircle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.CircleParams.FRevPerCircle)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (cmbSpiralMode.SelectedIndex != (int)hardwareConfig.SpiralParams.Mode)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtSpiralMinRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.SpiralParams.MinRadius)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralMaxRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.SpiralParams.MaxRadius)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtStartAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.SpiralParams.StartAngle)
                {
                    this.isChanged = true;
                    return;
                }
            }

            // Direction is compared by meaning: the AntiClockWise entry must match
            // COUNTER_CLOCKWISE, and any other selection must match CLOCKWISE.
            if (cmbDirection.SelectedIndex == (int)ESpiralDirection.AntiClockWise)
            {
                if (hardwareConfig.SpiralParams.Direction != SpiralDirection.COUNTER_CLOCKWISE)
                {
                    this.isChanged = true;
                    return;
                }
            }
            else if (hardwareConfig.SpiralParams.Direction != SpiralDirection.CLOCKWISE)
            {
                this.isChanged = true;
                return;
            }

            if (int.TryParse(txtNumStarts.Text, out actualValue))
            {
                if (actualValue != hardwareConfig.SpiralParams.NumStarts)
                {
                    this.isChanged = true;
                    return;
                }
            }

            // Spiral pitch uses the same 1e-11 tolerance as the circle radii; the spiral radii
            // above are compared exactly.
            if (float.TryParse(txtSpiralDeltaRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((((double)actual / 1000) - hardwareConfig.SpiralParams.DeltaRadius) >= UnitEpsilon
                   || ((double)actual / 1000) - hardwareConfig.SpiralParams.DeltaRadius <= (-UnitEpsilon))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralMaxVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.SpiralParams.MaxVelocity)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralMaxAccelRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.SpiralParams.MaxAccelRatio))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralMaxFrequencyRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.SpiralParams.MaxFreqRatio))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != AngleConversion.ToPercent(hardwareConfig.SpiralParams.LinkRate))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralLinkError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((actual / 1000d) != hardwareConfig.SpiralParams.LinkError)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtSpiralLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (actual != hardwareConfig.SpiralParams.LinkSettleTc)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (cmbSpiralAckType.SelectedIndex != (int)hardwareConfig.SpiralParams.Acknowledge)
            {
                this.isChanged = true;
                return;
            }

            if (cmbSpiralAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                if (hardwareConfig.SpiralParams.AckEvent != AcknowledgeEvent.SOFTWARE)
                {
                    this.isChanged = true;
                    return;
                }
            }
            else if ((int)hardwareConfig.SpiralParams.AckEvent != cmbSpiralAckEvent.SelectedIndex)
            {
                this.isChanged = true;
                return;
            }

            if (float.TryParse(txtOutFallTime.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Rise, fall, dwell and pulse-width times are shown scaled by 1,000,000, so text 2
                // is compared as 0.000002.
                if (((double)hardwareConfig.LaserParameters.OutFallTime) != ((double)actual / 1000000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtOutRiseTime.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if ((hardwareConfig.LaserParameters.OutRiseTime) != ((double)actual / 1000000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (int.TryParse(txtCount.Text, out actualValue))
            {
                if (hardwareConfig.LaserParameters.Count != actualValue)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtLaserOffTime.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (((double)hardwareConfig.LaserParameters.PulseDwell) != ((double)actual / 1000000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtPulseLaserPower.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Power and PWM frequency values are stored as entered and compared without
                // scaling.
                if (hardwareConfig.LaserParameters.PulsePower != actual)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtPulseLaserPulseWidth.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (((double)hardwareConfig.LaserParameters.PulseWidth) != ((double)actual / 1000000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtLaserVectorPower.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (hardwareConfig.LaserParameters.VectorPower != actual)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVectorPWMFrequency.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (hardwareConfig.LaserParameters.VectorPwmFrequency != actual)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtPWMWidth.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (((double)hardwareConfig.LaserParameters.VectorPwmWidth) != ((double)actual / 1000000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Vector velocity uses the same ×1000 display scale as the other speed fields.
                if (((double)hardwareConfig.LaserParameters.VectorVelocity) != ((double)actual / 1000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtLaserOffPWMFrequency.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (hardwareConfig.LaserParameters.OffPwmFrequency != actual)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtLaserOffPWMWidth.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (((double)hardwareConfig.LaserParameters.OffPwmWidth) != ((double)actual / 1000000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtLaserOffPower.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                if (hardwareConfig.LaserParameters.OffPower != actual)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtFullFieldAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // The angle is stored through AngleConversion.ToRadian and displayed through
                // ToDegree, so the comparison is made in the displayed form.
                if (AngleConversion.ToDegree(hardwareConfig.FullFieldAngle) != actual)
                {
                    this.isChanged = true;
                    return;
                }
            }

            if (float.TryParse(txtFocalLength.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out actual))
            {
                // Focal length is displayed ×1000, rounded to three places, and compared here
                // after dividing the text by 1000.
                if (hardwareConfig.FocalLength != ((double)actual / 1000))
                {
                    this.isChanged = true;
                    return;
                }
            }

            // The text box holds only a file name, so the stored path is compared with that name
            // joined to the device folder. An empty box must match the stored path exactly, as an
            // empty string.
            if (!string.IsNullOrEmpty(txtCorrectionTableFile.Text))
            {
                if (hardwareConfig.CorrectionFilePath != Path.Combine(lightningIIRelativePath, txtCorrectionTableFile.Text))
                {
                    this.isChanged = true;
                    return;
                }
            }
            else if (hardwareConfig.CorrectionFilePath != txtCorrectionTableFile.Text)
            {
                this.isChanged = true;
                return;
            }
        }
        
        /// <summary>
        /// Validates an integer value field
        /// </summary>
        /// <param name="textValue">string to be validated</param>
        /// <param name="minimum">lower limit</param>
        /// <param name="maximum">upper limit</param>
        /// <param name="minimumIncluded">if true, minimum comparison is inclusive</param>
        /// <param name="maximumIncluded">if true, maximum comparison is inclusive</param>
        /// <param name="valid">output parameter, which contains information about the validity
        /// check results in the same order as listed below<br/>
        /// 1. textValue.IsEmpty<br/>
        /// 2. textValue is a number<br/>
        /// 3. textValue is with in boundary
        /// </param>
        /// <returns> True - if valid, False - otherwise.</returns>
        private static bool ValidateIntValueField(string textValue, double minimum, double maximum, bool minimumIncluded, bool maximumIncluded, bool[] valid)
        {
            bool success = true;

            valid[0] = true;
            valid[1] = true;
            valid[2] = true;

            if (!string.IsNullOrEmpty(textValue))
            {
                int actual;

                // Parsing uses int.TryParse, so text with a decimal point, such as 1.5, fails as
                // not a number rather than out of range. The int is widened to double for the
                // bound comparisons; for example, a count of 65536 against maximum 65535 inclusive
                // clears valid[2].
                if (int.TryParse(textValue, out actual))
                {
                    if (minimumIncluded)
                    {
                        if (actual < minimum)
                        {
                            valid[2] = false;
                            success = false;
                        }
                    }
                    else if (actual <= minimum)
                    {
                        valid[2] = false;
                        success = false;
                    }

                    if (maximumIncluded)
                    {
                        if (actual > maximum)
                        {
                            valid[2] = false;
                            success = false;
                        }
                    }
                    else if (actual >= maximum)
                    {
                        valid[2] = false;
                        success = false;
                    }
                }
                else
                {
                    valid[1] = false;
                    success = false;
                }
            }
            else
            {
                success = false;
                valid[0] = false;
            }

            return success;
        }

        /// <summary>
        /// Shows error message dialog box
        /// </summary>
        /// <param name="valid">array of boolean values which denotes the validity checks of a particular field</param>
        /// <param name="minimum">boundary minimum value</param>
        /// <param name="maximum">boudary maximum value</param>
        /// <param name="fieldType">fields data type</param>
        /// <param name="fieldName">name of the field with invalid value</param>
        /// <param name="fieldCategory">which parameter has the invalid value</param>
        /// <param name="minimumIncluded">true - if boundary minimum value is included, false - otherwise</param>
        /// <param name="maximumIncluded">true - if boundary maximum value is included, false - otherwise</param>
        private static void ShowErrorMessage(bool[] valid, double minimum, double maximum, string fieldType, string fieldName, string fieldCategory, bool minimumIncluded, bool maximumIncluded)
        {
            string message = string.Empty;
            MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                             ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                             : (MessageBoxOptions)0;

            // Flags are checked in priority order: empty, then not a number, then out of range.
            // Only the first false flag picks the message, and if all three are true the message
            // stays empty.
            if (!valid[0])
            {
                message = string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrMsg_LightningIIConfigurationDialog_EmptyField, fieldName, fieldCategory);
            }
            else if (!valid[1])
            {
                // The integer wording is chosen by an ordinal, case-insensitive match of fieldType
                // against the integer type resource. Any other type gets the general wording.
                if (string.Compare(fieldType, NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeInt, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    message = string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrMsg_LightningIIConfigurationDialog_InvalidFieldTypeInt, fieldName, fieldCategory, fieldType);
                }
                else
                {
                    message = string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrMsg_LightningIIConfigurationDialog_InvalidFieldType, fieldName, fieldCategory, fieldType);
                }
            }
            else if (!valid[2])
            {
                // Round minimum and maximum to limit the digits to 5 places
                minimum = Math.Round(minimum, 5);
                // For example, a computed radius bound of 69.8131739... is shown as 69.81317.
                maximum = Math.Round(maximum, 5);

                // If both boundary limit inclusive
                if (minimumIncluded & maximumIncluded)
                {
                    // Both ends inclusive, as for most fields in this dialog, gives the plain
                    // range message with both bounds filled in.
                    message = string.Format(CultureInfo.CurrentCulture.NumberFormat, LocalizingResources.ErrMsg_LightningIIConfigurationDialog_InvalidField, fieldName, fieldCategory, minimum, maximum);
                }
                else if (maximumIncluded)
                {
                    // Only the maximum inclusive, as for FRevPerCircle, whose minimum is
                    // exclusive.
                    message = string.Format(CultureInfo.CurrentCulture.NumberFormat, LocalizingResources.ErrMsg_LightningIIConfigurationDialog_InvalidField_MaxIncluded, fieldName, fieldCategory, minimum, maximum);
                }
                else
                {
                    // Every remaining pairing, meaning any case where the maximum is exclusive,
                    // uses the min-included wording.
                    message = string.Format(CultureInfo.CurrentCulture.NumberFormat, LocalizingResources.ErrMsg_LightningIIConfigurationDialog_InvalidField_MinIncluded, fieldName, fieldCategory, minimum, maximum);
                }
            }

            // Shown with the same right-to-left options as the other message boxes. The caller
            // then switches tabs and sets focus.
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
        }

        /// <summary>
        /// Validates the point param fields
        /// </summary>
        /// <returns>TRUE - if all input fields are valid</returns>
        private bool ValidatePointParameterFields()
        {
            // Each check below first overwrites fieldName, fieldType, the bounds and fieldObj.
            // When the chain stops, these describe the failing field for the error message and the
            // focus call, and later checks run only while every earlier one passed.
            string fieldName = string.Empty;
            string fieldType = string.Empty;
            bool valid = true;
            // One flag array is shared by all checks in this method; each validator call resets
            // it.
            bool[] fieldValid = new bool[3];
            double minimum = double.MinValue;
            double maximum = double.MaxValue;

            bool minimumIncluded = true;
            bool maximumIncluded = true;
            TextBox fieldObj = null;

            fieldName = lblPointLinkRate.Text;
            fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
            // Link rate is a percentage from 1 to 100 inclusive.
            minimum = 1;
            maximum = 100;
            fieldObj = txtPointLinkRate;
            
            valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPointLinkRate.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);

            if (valid)
            {
                fieldName = lblPointLinkError.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 1000;
                fieldObj = txtPointLinkError;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPointLinkError.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblPointLinkSettleTC.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10;
                fieldObj = txtPointLinkSettleTC;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPointLinkSettleTC.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblPointMarkSpeed.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                // The upper bound comes from the engine each time OK is pressed, scaled by 1000 to
                // match the box's display unit; the Set method divides by 1000. The minimum of 0
                // is inclusive, so a point velocity of 0 passes.
                maximum = LightningIIApiNativeMethods.GetMaximumVelocity(this.lIIEngineHandler) * 1000;
                fieldObj = txtPointVelocity;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPointVelocity.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblPointLaserOnAdjust.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                // Laser on adjust may be negative: -10000 to 10000 in display units.
                minimum = -10000;
                maximum = 10000;
                fieldObj = txtPointLaserOnAdjust;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPointLaserOnAdjust.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (!valid)
            {
                // The category shown in the message is the text of the point entry in the shape
                // list.
                ShowErrorMessage(fieldValid, minimum, maximum, fieldType, fieldName, lstShapeParams.Items[(int)EShapeParamsSelected.Point].ToString(), minimumIncluded, maximumIncluded);
                // Switching the tab and the list selection, which runs
                // lstShapeParams_SelectedIndexChanged, makes the failing box visible before it
                // receives focus.
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.Shape;
                lstShapeParams.SelectedIndex = (int)EShapeParamsSelected.Point;
                fieldObj.Focus();
            }

            return valid;
        }

        /// <summary>
        /// Validates the vector param fields
        /// </summary>
        /// <returns>TRUE - if all input fields are valid</returns>
        private bool ValidateVectorParameterFields()
        {
            string fieldName = string.Empty;
            string fieldType = string.Empty;
            double minimum = double.MinValue;
            double maximum = double.MaxValue;
            bool valid = true;
            bool[] fieldValid = new bool[3];
            bool minimumIncluded = true;
            bool maximumIncluded = true;
            TextBox fieldObj = null;

            fieldName = lblEndMarkSpeed.Text;
            fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
            // End velocity is a percentage from 0 to 100, with both ends allowed.
            minimum = 0;
            maximum = 100;
            fieldObj = txtEndVelocity;
            valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtEndVelocity.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);

            if (valid)
            {
                fieldName = lblMidMarkSpeed.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                // Mid velocity must be at least 1, unlike the point velocity, which accepts 0.
                minimum = 1;
                maximum = LightningIIApiNativeMethods.GetMaximumVelocity(this.lIIEngineHandler) * 1000;
                fieldObj = txtMidVelocity;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtMidVelocity.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblAccel.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                // The acceleration bound comes from the engine and is scaled by 1000, like the
                // velocity bounds.
                maximum = LightningIIApiNativeMethods.GetMaximumAcceleration(this.lIIEngineHandler) * 1000;
                fieldObj = txtAccelaration;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtAccelaration.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblBreakAngle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 100;
                fieldObj = txtBreakAngle;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtBreakAngle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                // fullFieldAngle first receives the angle text and is then reused for the focal
                // length. If either parse fails, maximum keeps the 100 left by the break angle
                // check.
                float fullFieldAngle = 180f;
                fieldName = lblMaxRadialError.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                if (float.TryParse(txtFullFieldAngle.Text, out fullFieldAngle))
                {
                    float angle = fullFieldAngle;
                    if (float.TryParse(txtFocalLength.Text, out fullFieldAngle))
                    {
                        // Radial error bound = angle × PIByOneEighty × 0.1 × focal length; for
                        // example, 40 and 100 give about 6.98.
                        maximum = angle * PIByOneEighty * 0.1 * fullFieldAngle;
                    }
                }

                fieldObj = txtVectorMaxRadialError;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVectorMaxRadialError.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblVertexSettleTC.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10;
                fieldObj = txtVertexSettleTC;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVertexSettleTC.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblVectorLinkRate.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtVectorLinkRate;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVectorLinkRate.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblVectorLinkSettleTC.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10;
                fieldObj = txtVectorLinkSettleTC;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVectorLinkSettleTC.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblVectorMaxAccelRatio.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                // The maximum acceleration ratio accepts up to 100000, far above the 100 used for
                // the other ratio fields.
                maximum = 100000;
                fieldObj = txtMaxAccelrationRatio;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtMaxAccelrationRatio.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblVectorLaserOnAdjust.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = -10000;
                maximum = 10000;
                fieldObj = txtVectorLaserOnAdjust;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVectorLaserOnAdjust.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblVectorLaserOffAdjust.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = -10000;
                maximum = 10000;
                fieldObj = txtVectorLaserOffAdjust;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVectorLaserOffAdjust.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (!valid)
            {
                // Same failure handling as the point check, with the vector entry named as
                // category and selected in the list.
                ShowErrorMessage(fieldValid, minimum, maximum, fieldType, fieldName, lstShapeParams.Items[(int)EShapeParamsSelected.Vector].ToString(), minimumIncluded, maximumIncluded);
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.Shape;
                lstShapeParams.SelectedIndex = (int)EShapeParamsSelected.Vector;
                fieldObj.Focus();
            }

            return valid;
        }

        /// <summary>
        /// Validates the circle param fields
        /// </summary>
        /// <returns>TRUE - if all input fields are valid</returns>
        private bool ValidateCircleParameterFields()
        {
            string fieldName = string.Empty;
            string fieldType = string.Empty;
            double minimum = double.MinValue;
            double maximum = double.MaxValue;
            bool valid = true;
            bool[] fieldValid = new bool[3];
            bool minimumIncluded = true;
            bool maximumIncluded = true;
            // These 180 defaults remain only if parsing the angle or focal length fails below.
            float fullFieldAngle = 180f;
            float circumference = 180f;
            float fieldAngle = 180f;
            TextBox fieldObj = null;

            // Radius
            fieldName = lblCircleInnerRadius.Text;
            fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
            minimum = 0;
            // circumference = angle × PIByOneEighty × focal length; it bounds both radii, the
            // pitch and the link error. For example, 40 and 100 give about 69.81. If either parse
            // fails, the inner radius has no upper bound (double.MaxValue), while later checks use
            // circumference's starting value of 180.
            if (float.TryParse(this.txtFullFieldAngle.Text, out fullFieldAngle))
            {
                fieldAngle = fullFieldAngle;
                if (float.TryParse(txtFocalLength.Text, out fullFieldAngle))
                {
                    circumference = fieldAngle * PIByOneEighty * fullFieldAngle;
                    maximum = circumference;
                }
            }

            fieldObj = txtMinRadius;
            valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtMinRadius.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);

            if (valid)
            {
                fieldName = lblCircleOuterRadius.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = circumference;
                fieldObj = txtMaxRadius;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtMaxRadius.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            // Pitch
            if (valid)
            {
                fieldName = lblCirclePitch.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = circumference;
                fieldObj = txtDeltaRadius;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtDeltaRadius.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            // Start angle
            if (valid)
            {
                fieldName = lblCircleStartAngle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 360;
                fieldObj = txtCircleStartAngle;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleStartAngle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            // FRevPerCircle
            if (valid)
            {
                fieldName = lblCircleFRevPerCircle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10000;
                fieldObj = txtFRevPerCircle;
                // FRevPerCircle must be strictly greater than 0, so 0 is rejected while 0.5
                // passes.
                minimumIncluded = false;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtFRevPerCircle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            // Velocity
            if (valid)
            {
                fieldName = lblCircleMarkSpeed.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = LightningIIApiNativeMethods.GetMaximumVelocity(this.lIIEngineHandler) * 1000;
                fieldObj = txtCircleMaxVelocity;
                // Restores an inclusive minimum for the checks that follow. Without this line,
                // every later circle check would also reject its minimum value, and their messages
                // would use the wrong wording.
                minimumIncluded = true;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleMaxVelocity.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            // Acceletration
            if (valid)
            {
                fieldName = lblCircleMaxAccelRatio.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtCircleMaxAccelRatio;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleMaxAccelRatio.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblCircleMaxFreqRatio.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtMaxFrequencyRatio;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtMaxFrequencyRatio.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblRepetitionsPerCircle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeInt;
                minimum = 1;
                maximum = 10000;
                fieldObj = txtRevsPerCircle;
                // Revolutions per circle must be a whole number from 1 to 10000.
                valid = LightningIIConfigurationDialog.ValidateIntValueField(txtRevsPerCircle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblCircleLinkRate.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtCircleLinkRate;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleLinkRate.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblCircleSettleTC.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10;
                fieldObj = txtCircleSettleTC;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleSettleTC.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblLinkRateOfCircle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtLinkRateOfCircle;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtLinkRateOfCircle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblCircleLinkError.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = circumference;
                fieldObj = txtCircleLinkError;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleLinkError.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblCircleLinkSettleTC.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10;
                fieldObj = txtCircleLinkSettleTC;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtCircleLinkSettleTC.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblDeltaZ.Text;
                // DeltaZ has no range check; only emptiness is tested, so any non-empty text
                // passes. Clearing fieldValid[0] makes ShowErrorMessage use the empty-field
                // message, whatever the earlier flags held.
                if (string.IsNullOrEmpty(txtDeltaZ.Text))
                {
                    valid = false;
                    fieldValid[0] = false;
                }

                fieldObj = txtDeltaZ;
            }

            if (!valid)
            {
                ShowErrorMessage(fieldValid, minimum, maximum, fieldType, fieldName, lstShapeParams.Items[(int)EShapeParamsSelected.Circle].ToString(), minimumIncluded, maximumIncluded);
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.Shape;
                lstShapeParams.SelectedIndex = (int)EShapeParamsSelected.Circle;
                fieldObj.Focus();
            }

            return valid;
        }

        /// <summary>
        /// Validates the spiral param fields
        /// </summary>
        /// <returns>TRUE - if all input fields are valid</returns>
        private bool ValidateSpiralParameterFields()
        {
            string fieldName = string.Empty;
            string fieldType = string.Empty;
            double minimum = double.MinValue;
            double maximum = double.MaxValue;
            bool valid = true;
            bool[] fieldValid = new bool[3];
            bool minimumIncluded = true;
            bool maximumIncluded = true;
            float fullFieldAngle = 180f;
            float circumference = 180f;
            float fieldAngle = 180f;

            TextBox fieldObj = null;

            fieldName = lblSpiralInnerRadius.Text;
            fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
            minimum = 0;
            // Uses the same circumference bound as the circle checks, with the same fallbacks when
            // a parse fails.
            if (float.TryParse(txtFullFieldAngle.Text, out fullFieldAngle))
            {
                fieldAngle = fullFieldAngle;
                if (float.TryParse(txtFocalLength.Text, out fullFieldAngle))
                {
                    circumference = fieldAngle * PIByOneEighty * fullFieldAngle;
                    maximum = circumference;
                }
            }

            fieldObj = txtSpiralMinRadius;

            valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralMinRadius.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);

            if (valid)
            {
                fieldName = lblSpiralOuterRadius.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = circumference;
                fieldObj = txtSpiralMaxRadius;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralMaxRadius.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralStartAngle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 360;
                fieldObj = txtStartAngle;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtStartAngle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblNumStarts.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeInt;
                minimum = 1;
                maximum = 100;
                fieldObj = txtNumStarts;
                // The number of starts is a whole number from 1 to 100.
                valid = LightningIIConfigurationDialog.ValidateIntValueField(txtNumStarts.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralPitch.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = circumference;
                fieldObj = txtSpiralDeltaRadius;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralDeltaRadius.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralMarkSpeed.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = LightningIIApiNativeMethods.GetMaximumVelocity(this.lIIEngineHandler) * 1000;
                fieldObj = txtSpiralMaxVelocity;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralMaxVelocity.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralMaxAccelRatio.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtSpiralMaxAccelRatio;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralMaxAccelRatio.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralMaxFreqRatio.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtSpiralMaxFrequencyRatio;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralMaxFrequencyRatio.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralLinkRate.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 1;
                maximum = 100;
                fieldObj = txtSpiralLinkRate;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralLinkRate.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralLinkError.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = circumference;
                fieldObj = txtSpiralLinkError;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralLinkError.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = lblSpiralLinkSettleTC.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 10;
                fieldObj = txtSpiralLinkSettleTC;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtSpiralLinkSettleTC.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (!valid)
            {
                ShowErrorMessage(fieldValid, minimum, maximum, fieldType, fieldName, lstShapeParams.Items[(int)EShapeParamsSelected.Spiral].ToString(), minimumIncluded, maximumIncluded);
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.Shape;
                lstShapeParams.SelectedIndex = (int)EShapeParamsSelected.Spiral;
                fieldObj.Focus();
            }

            return valid;
        }

        /// <summary>
        /// Validates the general config param fields
        /// </summary>
        /// <returns>TRUE - if all input fields are valid</returns>
        private bool ValidateTransformationFields()
        {
            string fieldName = string.Empty;
            string fieldType = string.Empty;
            bool valid = true;

            // Bounds are floats here and widen to double when passed to the validator and to
            // ShowErrorMessage.
            float minimum;
            float maximum ;
            bool[] fieldValid = new bool[3];
            bool minimumIncluded = true;
            bool maximumIncluded = true;
            TextBox fieldObj = null;
            MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                             ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                             : (MessageBoxOptions)0;

            fieldName = lblFocalLength.Text;
            fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
            minimum = 0;
            // Focal length from 0 to 1000000 inclusive, in display units.
            maximum = 1000000;
            fieldObj = txtFocalLength;
            valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtFocalLength.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);

            if (valid)
            {
                fieldName = lblFullFieldAngle.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                // Full field angle from 0 to 180 inclusive. The value later feeds the radius and
                // radial-error bounds of the shape checks.
                maximum = 180;
                fieldObj = txtFullFieldAngle;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtFullFieldAngle.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }
            
            if (!valid)
            {
                ShowErrorMessage(fieldValid, minimum, maximum, fieldType, fieldName, tabTransformation.Text, minimumIncluded, maximumIncluded);
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.Transformation;
                fieldObj.Focus();
            }

            // Runs only when both numbers passed and a name is present. The name is joined to the
            // device folder, so a table removed since it was chosen stops the save. An empty name
            // means no correction table and is accepted.
            if (valid && !string.IsNullOrEmpty(txtCorrectionTableFile.Text) && !File.Exists(Path.Combine(lightningIIRelativePath, txtCorrectionTableFile.Text)))
            {
                MessageBox.Show(LocalizingResources.ErrMsg_LightningIIConfigurationDialog_FileNotExist, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.Transformation;
                txtCorrectionTableFile.Focus();
                valid = false;
            }

            return valid;
        }

        private bool ValidateGeneralFields()
        {
            string fieldName = string.Empty;
            string fieldType = string.Empty;
            double minimum = double.MinValue;
            double maximum = double.MaxValue;
            bool valid = true;
            bool[] fieldValid = new bool[3];
            bool minimumIncluded = true;
            bool maximumIncluded = true;
            TextBox fieldObj = null;

            fieldName = lblRiseTime.Text;
            fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
            minimum = -10000;
            maximum = 10000;
            fieldObj = txtOutRiseTime;
            valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtOutRiseTime.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);

            if (valid)
            {
                fieldName = lblFallTime.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = -10000;
                maximum = 10000;
                fieldObj = txtOutFallTime;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtOutFallTime.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }
        
            if (valid)
            {
                // Field names on this tab are prefixed with the group box caption and a space,
                // because several groups use the same label wording.
                fieldName = grpBoxLaserOffParams.Text + " " + lblLaserOffFreq.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                // The PWM frequency must be at least 0.01, so 0 is rejected.
                minimum = 0.01;
                maximum = 2000;
                fieldObj = txtLaserOffPWMFrequency;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtLaserOffPWMFrequency.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpBoxLaserOffParams.Text + " " + lblLaserOffPulseWidth.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 1000000;
                fieldObj = txtLaserOffPWMWidth;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtLaserOffPWMWidth.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpBoxLaserOffParams.Text + " " + lblLaserOffPower.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 100;
                fieldObj = txtLaserOffPower;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtLaserOffPower.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpPulsLaser.Text + " " + lblPulseLaserPower.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 100;
                fieldObj = txtPulseLaserPower;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPulseLaserPower.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpPulsLaser.Text + " " + lblCount.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeInt;
                minimum = 1;
                maximum = 65535;
                fieldObj = txtCount;
                // The pulse count is a whole number from 1 to 65535.
                valid = LightningIIConfigurationDialog.ValidateIntValueField(txtCount.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpPulsLaser.Text + " " + lblPulseLaserPulseWidth.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                // The pulse width must be at least 0.125 in display units.
                minimum = 0.125;
                maximum = 1000000;
                fieldObj = txtPulseLaserPulseWidth;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPulseLaserPulseWidth.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpPulsLaser.Text + " " + lblLaserOffTime.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 1000000;
                fieldObj = txtLaserOffTime;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtLaserOffTime.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }
      
            if (valid)
            {
                fieldName = grpBoxLaserVector.Text + " " + lblLaserVectorPower.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0;
                maximum = 100;
                fieldObj = txtLaserVectorPower;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtLaserVectorPower.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpBoxLaserVector.Text + " " + lblLaserVectorFreq.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0.01;
                maximum = 4000;
                fieldObj = txtVectorPWMFrequency;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVectorPWMFrequency.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpBoxLaserVector.Text + " " + lblLaserVectorPulseWidth.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                minimum = 0.125;
                maximum = 1000000;
                fieldObj = txtPWMWidth;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtPWMWidth.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (valid)
            {
                fieldName = grpBoxLaserVector.Text + " " + lblLaserVectorMarkSpeed.Text;
                fieldType = NonLocalizingResources.LightningIIConfigurationDialog_FieldTypeFloat;
                // Vector velocity accepts 0.1 to 100000 in display units. Unlike the shape speed
                // fields, this bound does not come from the engine.
                minimum = 0.1;
                maximum = 100000;
                fieldObj = txtVelocity;
                valid = LightningIIConfigurationDialog.ValidateFloatValueField(txtVelocity.Text, minimum, maximum, minimumIncluded, maximumIncluded, fieldValid);
            }

            if (!valid)
            {
                // The category is the General tab caption. The tab is switched so that the focused
                // box is visible.
                ShowErrorMessage(fieldValid, minimum, maximum, fieldType, fieldName, tabGeneral.Text, minimumIncluded, maximumIncluded);
                tabConConfiguration.SelectedIndex = (int)ETabControlSelect.General;
                fieldObj.Focus();
            }
            return valid;
        }

        /// <summary>
        /// Validates the Keyword /Data strings of the XML.
        /// </summary>
        /// <param name="filename">name of the source xml file</param>
        /// <returns>true if the correction table xml is valid and false if invalid</returns>
        private bool ValidateCorrectionTable(string filename)
        {
            // Returns true only if the file holds a Data element of the correction-table type and
            // its text deserializes. As a side effect it keeps the scale factors, mirror
            // distances and galvo half angles until CopyCorrectionFile applies them.
            bool isValid = false;
            bool blockFound = false;
            try
            {
                // The XmlTextReader is used only to find the marker element; the table content is
                // parsed later from a separate read of the whole file.
                XmlTextReader correctionTableReader = new XmlTextReader(filename);
                if (correctionTableReader != null)
                {
                    // A null resolver stops the reader from fetching external resources referenced
                    // by the file.
                    correctionTableReader.XmlResolver = null;
                    // Read is evaluated before blockFound, so one more node is read after the
                    // marker. Malformed XML just past the marker therefore also ends in the
                    // XmlException handler below.
                    while (correctionTableReader.Read() && blockFound == false)
                    {
                        // A match needs the Data element name, at least one attribute and a type
                        // attribute equal to the correction-table type resource. A file without
                        // such an element returns false.
                        if (correctionTableReader.Name == NonLocalizingResources.LightningIIConfigurationDialog_Data
                            && correctionTableReader.HasAttributes
                            && correctionTableReader.GetAttribute(NonLocalizingResources.LightningIIConfigurationDialog_Type) == NonLocalizingResources.LightningIIConfigurationDialog_CorrectionTableDataType)
                        {
                            // Set before deserializing, so that only a FormatException below can
                            // turn the result back to false.
                            isValid = true;
                            blockFound = true;
                            try
                            {
                                CorrectionTable correctionTable = new CorrectionTable();
                                CalibrationParamerters calibrationParams = new CalibrationParamerters();
                                string xmlString;
                                // The whole file is read into one string for
                                // CorrectionTable.Deserialize.
                                using (var reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read)))
                                {
                                    xmlString = reader.ReadToEnd();
                                }
                                // Everything from the first NUL character onward is dropped before
                                // deserializing; text with no NUL is passed whole.
                                int indexOf = xmlString.IndexOf('\0');
                                if (indexOf != -1)
                                {
                                    xmlString = xmlString.Substring(0, indexOf);
                                }

                                correctionTable = CorrectionTable.Deserialize(xmlString);
                                
                                // Update the hardwareConfiguration values
                                calibrationParams.XCalibrationFactor = correctionTable.ScaleFactorXX;
                                // The scale factors, distances and half angles are taken from the
                                // table as they are, without unit conversion.
                                calibrationParams.YCalibrationFactor = correctionTable.ScaleFactorYY;
                                calibrationParams.ZCalibrationFactor = correctionTable.ScaleFactorZZ;
                                calibrationParams.XyMirrorDistInMm = correctionTable.MirrorDistXToYUnitsMM;
                                calibrationParams.YMirrorToRefSurfaceDistInMm = correctionTable.MirrorToRefSurfaceDistYUnitsMM;
                                calibrationParams.RefSurfaceToWorkSurfaceDistInMm = correctionTable.RefSurfaceToWorkSurfaceDistMM;

                                calibrationParams.XGalvoMechHalfAngleDeg = correctionTable.GalvoMechanicalHalfAngleDegX;
                                calibrationParams.YGalvoMechHalfAngleDeg = correctionTable.GalvoMechanicalHalfAngleDegY;

                                // Held until CopyCorrectionFile stores the path, so a declined
                                // or failed copy keeps the previous calibration.
                                pendingCalibrationParams = calibrationParams;
                            }
                            catch (FormatException)
                            {
                                // A FormatException marks the file invalid.
                                // pendingCalibrationParams keeps whatever it held before this
                                // call.
                                isValid = false;
                            }
                        }
                    }

                    correctionTableReader.Close();
                }
            }
            catch(XmlException)
            {
                // Malformed XML met while scanning counts as an invalid table rather than an
                // error, so the browse handler shows the invalid-table message.
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Initialize point parameter fields.
        /// </summary>
        private void InitializePointParameters()
        {
            // Combo indexes are set from the integer values of the stored enums. IsValueChanged
            // and the Set method use the same index-to-enum correspondence.
            cmbPointMode.SelectedIndex = (int)hardwareConfig.PointParams.Mode;
            txtPointLinkRate.Text = AngleConversion.ToPercent(hardwareConfig.PointParams.LinkRate).ToString(CultureInfo.CurrentCulture);
            // Distances are displayed ×1000 and cast to float before formatting, so the box shows
            // float precision; for example, 0.00025 displays as 0.25.
            txtPointLinkError.Text = ((float)(hardwareConfig.PointParams.LinkError * 1000)).ToString(CultureInfo.CurrentCulture);
            txtPointLinkSettleTC.Text = hardwareConfig.PointParams.LinkSettleTc.ToString(CultureInfo.CurrentCulture);
            cmbPointAckType.SelectedIndex = (int)hardwareConfig.PointParams.Acknowledge;

            int index = (int)hardwareConfig.PointParams.AckEvent;
            // A stored event whose integer value is 4 is shown at combo index 3; any other value
            // is used as the index directly. The designer gives this combo four entries, indexes 0
            // to 3.
            cmbPointAckEvent.SelectedIndex = (index == 4) ? 3 : index;
            txtPointVelocity.Text = ((float)(hardwareConfig.PointParams.Velocity * 1000)).ToString(CultureInfo.CurrentCulture);
            // Laser on adjust is displayed ×1,000,000, so 0.000005 shows as 5.
            txtPointLaserOnAdjust.Text = ((float)(hardwareConfig.PointParams.LaserOnAdj * 1000000)).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Initialize vector parameter fields.
        /// </summary>
        private void InitializeVectorParameters()
        {
            cmbVectorMode.SelectedIndex = (int)hardwareConfig.VectorParams.Mode;
            // The end velocity ratio is displayed as a percentage, so 0.8 shows as 80.
            txtEndVelocity.Text = ((float)(hardwareConfig.VectorParams.EndVelocityRatio * 100)).ToString(CultureInfo.CurrentCulture);
            txtMidVelocity.Text = ((float)(hardwareConfig.VectorParams.MidVelocity * 1000)).ToString(CultureInfo.CurrentCulture);
            txtBreakAngle.Text = ((float)hardwareConfig.VectorParams.BreakAngle).ToString(CultureInfo.CurrentCulture);
            txtAccelaration.Text = (hardwareConfig.VectorParams.Accel).ToString(CultureInfo.CurrentCulture);
            txtVectorMaxRadialError.Text = ((float)(hardwareConfig.VectorParams.MaxRadialError * 1000)).ToString(CultureInfo.CurrentCulture);
            txtVertexSettleTC.Text = hardwareConfig.VectorParams.VertexSettleTc.ToString(CultureInfo.CurrentCulture);
            txtVectorLinkRate.Text = AngleConversion.ToPercent(hardwareConfig.VectorParams.LinkRate).ToString(CultureInfo.CurrentCulture);
            txtVectorLinkSettleTC.Text = hardwareConfig.VectorParams.LinkSettleTc.ToString(CultureInfo.CurrentCulture);
            txtMaxAccelrationRatio.Text = AngleConversion.ToPercent(hardwareConfig.VectorParams.MaxAccelRatio).ToString(CultureInfo.CurrentCulture);
            cmbVectorAckType.SelectedIndex = (int)hardwareConfig.VectorParams.Acknowledge;

            int index = (int)hardwareConfig.VectorParams.AckEvent;
            cmbVectorAckEvent.SelectedIndex = (index == 4) ? 3 : index;
            txtVectorLaserOnAdjust.Text = ((float)(hardwareConfig.VectorParams.LaserOnAdjust * 1000000)).ToString(CultureInfo.CurrentCulture);
            txtVectorLaserOffAdjust.Text = ((float)(hardwareConfig.VectorParams.LaserOffAdjust * 1000000)).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Initialize circle parameter fields.
        /// </summary>
        private void InitializeCircleParameters()
        {
            // The stored circle mode is ignored for display: RAMPING is always selected, and the
            // combo was disabled in the constructor.
            cmbCircleMode.SelectedIndex = (int)CircleMode.RAMPING; // Ramping only
            txtMinRadius.Text = ((float)(hardwareConfig.CircleParams.MinRadius * 1000)).ToString(CultureInfo.CurrentCulture);
            txtMaxRadius.Text = ((float)(hardwareConfig.CircleParams.MaxRadius * 1000)).ToString(CultureInfo.CurrentCulture);
            txtDeltaRadius.Text = ((float)(hardwareConfig.CircleParams.DeltaRadius * 1000)).ToString(CultureInfo.CurrentCulture);
            txtCircleMaxVelocity.Text = ((float)(hardwareConfig.CircleParams.MaxVelocity * 1000)).ToString(CultureInfo.CurrentCulture);
            txtCircleMaxAccelRatio.Text = AngleConversion.ToPercent(hardwareConfig.CircleParams.MaxAccelRatio).ToString(CultureInfo.CurrentCulture);
            txtMaxFrequencyRatio.Text = AngleConversion.ToPercent(hardwareConfig.CircleParams.MaxFreqRatio).ToString(CultureInfo.CurrentCulture);
            // Revolutions per circle is a whole number and is shown without scaling.
            txtRevsPerCircle.Text = (hardwareConfig.CircleParams.RevsPerCircle).ToString(CultureInfo.CurrentCulture);
            txtCircleLinkRate.Text = AngleConversion.ToPercent(hardwareConfig.CircleParams.CircleLinkRate).ToString(CultureInfo.CurrentCulture);
            txtCircleSettleTC.Text = hardwareConfig.CircleParams.CircleSettleTc.ToString(CultureInfo.CurrentCulture);
            txtLinkRateOfCircle.Text = AngleConversion.ToPercent(hardwareConfig.CircleParams.LinkRate).ToString(CultureInfo.CurrentCulture);
            txtCircleLinkError.Text = ((float)(hardwareConfig.CircleParams.LinkError * 1000)).ToString(CultureInfo.CurrentCulture);
            txtCircleLinkSettleTC.Text = hardwareConfig.CircleParams.LinkSettleTc.ToString(CultureInfo.CurrentCulture);
            cmbCircleAckType.SelectedIndex = (int)hardwareConfig.CircleParams.Acknowledge;

            int index = (int)hardwareConfig.CircleParams.AckEvent;
            cmbCircleAckEvent.SelectedIndex = (index == 4) ? 3 : index;
            txtDeltaZ.Text = ((float)(hardwareConfig.CircleParams.DeltaZ * 1000)).ToString(CultureInfo.CurrentCulture);
            txtCircleStartAngle.Text = ((float)hardwareConfig.CircleParams.StartAngle).ToString(CultureInfo.CurrentCulture);
            txtFRevPerCircle.Text = ((float)hardwareConfig.CircleParams.FRevPerCircle).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Initialize smart spiral parameter fields.
        /// </summary>
        private void InitializeSpiralParameters()
        {
            cmbSpiralMode.SelectedIndex = (int)hardwareConfig.SpiralParams.Mode;
            txtSpiralMinRadius.Text = ((float)(hardwareConfig.SpiralParams.MinRadius * 1000)).ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxRadius.Text = ((float)(hardwareConfig.SpiralParams.MaxRadius * 1000)).ToString(CultureInfo.CurrentCulture);
            txtStartAngle.Text = hardwareConfig.SpiralParams.StartAngle.ToString(CultureInfo.CurrentCulture);

            int index = (int)hardwareConfig.SpiralParams.Direction;
            // A stored direction whose integer value is 1 is shown at combo index 0; any other
            // value is shown at index 1.
            cmbDirection.SelectedIndex = (index == 1) ? 0 : 1;
            txtNumStarts.Text = hardwareConfig.SpiralParams.NumStarts.ToString(CultureInfo.CurrentCulture);
            txtSpiralDeltaRadius.Text = ((float)(hardwareConfig.SpiralParams.DeltaRadius * 1000)).ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxVelocity.Text = ((float)(hardwareConfig.SpiralParams.MaxVelocity * 1000)).ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxAccelRatio.Text = AngleConversion.ToPercent(hardwareConfig.SpiralParams.MaxAccelRatio).ToString(CultureInfo.CurrentCulture);

            txtSpiralMaxFrequencyRatio.Text = AngleConversion.ToPercent(hardwareConfig.SpiralParams.MaxFreqRatio).ToString(CultureInfo.CurrentCulture);
            txtSpiralLinkRate.Text = AngleConversion.ToPercent(hardwareConfig.SpiralParams.LinkRate).ToString(CultureInfo.CurrentCulture);
            txtSpiralLinkError.Text = ((float)(hardwareConfig.SpiralParams.LinkError * 1000)).ToString(CultureInfo.CurrentCulture);
            txtSpiralLinkSettleTC.Text = (hardwareConfig.SpiralParams.LinkSettleTc).ToString(CultureInfo.CurrentCulture);
            cmbSpiralAckType.SelectedIndex = (int)hardwareConfig.SpiralParams.Acknowledge;

            index = (int)hardwareConfig.SpiralParams.AckEvent;
            // Same event-to-index mapping as the point, vector and circle groups: stored value 4
            // shows at index 3.
            cmbSpiralAckEvent.SelectedIndex = (index == 4) ? 3 : index;
        }

        /// <summary>
        /// Initialize transformation parameter fields.
        /// </summary>
        private void InitializeTransformParameters()
        {
            // The stored angle goes through AngleConversion.ToDegree;
            // SetTransformParametersToHardwareConfiguration stores it back through ToRadian.
            txtFullFieldAngle.Text = AngleConversion.ToDegree(hardwareConfig.FullFieldAngle).ToString(CultureInfo.CurrentCulture);
            // Focal length is shown ×1000 and rounded to three decimals; for example, 0.1 shows as
            // 100 and 0.12345678 as 123.457.
            txtFocalLength.Text = Math.Round(hardwareConfig.FocalLength * 1000, 3).ToString(CultureInfo.CurrentCulture);
            // Only the file name is shown. Validation and saving rebuild the full path by joining
            // it to the device folder.
            txtCorrectionTableFile.Text = Path.GetFileName(hardwareConfig.CorrectionFilePath);
        }

        /// <summary>
        /// Initialize general parameter fields.
        /// </summary>
        private void InitializeGeneralParameters()
        {
            // General parameter
            txtOutFallTime.Text = ((float)(hardwareConfig.LaserParameters.OutFallTime * 1000000)).ToString(CultureInfo.CurrentCulture);
            // Times are displayed ×1,000,000 and velocity ×1000; powers, frequencies and the count
            // are shown as stored.
            txtOutRiseTime.Text = ((float)(hardwareConfig.LaserParameters.OutRiseTime * 1000000)).ToString(CultureInfo.CurrentCulture);
            txtCount.Text = (hardwareConfig.LaserParameters.Count).ToString(CultureInfo.CurrentCulture);
            txtLaserOffTime.Text = ((float)(hardwareConfig.LaserParameters.PulseDwell * 1000000)).ToString(CultureInfo.CurrentCulture);
            txtPulseLaserPower.Text = (hardwareConfig.LaserParameters.PulsePower).ToString(CultureInfo.CurrentCulture);
            txtPulseLaserPulseWidth.Text = ((float)(hardwareConfig.LaserParameters.PulseWidth * 1000000)).ToString(CultureInfo.CurrentCulture);
            txtLaserVectorPower.Text = hardwareConfig.LaserParameters.VectorPower.ToString(CultureInfo.CurrentCulture);
            txtVectorPWMFrequency.Text = hardwareConfig.LaserParameters.VectorPwmFrequency.ToString(CultureInfo.CurrentCulture);
            txtPWMWidth.Text = ((float)(hardwareConfig.LaserParameters.VectorPwmWidth * 1000000)).ToString(CultureInfo.CurrentCulture);
            txtVelocity.Text = ((float)(hardwareConfig.LaserParameters.VectorVelocity * 1000)).ToString(CultureInfo.CurrentCulture);

            // Laser on/off parameters
            txtLaserOffPWMFrequency.Text = hardwareConfig.LaserParameters.OffPwmFrequency.ToString(CultureInfo.CurrentCulture);
            txtLaserOffPWMWidth.Text = ((float)(hardwareConfig.LaserParameters.OffPwmWidth * 1000000)).ToString(CultureInfo.CurrentCulture);
            txtLaserOffPower.Text = hardwareConfig.LaserParameters.OffPower.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Set point parameter fields to hardware configuration.
        /// </summary>
        private void SetPointParametersToHardwareConfiguration()
        {
            float tempValue;
            // A new PointParameters replaces the old one at the end. A field whose text does not
            // parse keeps the new object's initial value, not the previous setting. This method
            // runs only after validation, when every field has parsed.
            PointParameters point = new PointParameters();
            // The combo index is cast straight to the enum, the inverse of
            // InitializePointParameters.
            point.Mode = (PointMode)cmbPointMode.SelectedIndex;
            if (float.TryParse(txtPointLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Percent text is converted back with AngleConversion.ToDecimal, the counterpart
                // of the ToPercent used for display.
                point.LinkRate = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtPointLinkError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Dividing by 1000 undoes the display scale, so 250 becomes 0.25.
                point.LinkError = tempValue / 1000d;
            }

            if (float.TryParse(txtPointLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                point.LinkSettleTc = tempValue;
            }

            point.Acknowledge = (AcknowledgeType)cmbPointAckType.SelectedIndex;
            // The EAcknowledge.Software entry is written as AcknowledgeEvent.SOFTWARE, and other
            // indexes are cast directly. This pairs with the index special case in
            // InitializePointParameters.
            if (cmbPointAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                point.AckEvent = AcknowledgeEvent.SOFTWARE;
            }
            else
            {
                point.AckEvent = (AcknowledgeEvent)cmbPointAckEvent.SelectedIndex;
            }

            if (float.TryParse(txtPointVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                point.Velocity = tempValue / 1000d;
            }

            if (float.TryParse(txtPointLaserOnAdjust.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Dividing by 1,000,000 undoes the display scale, so 5 becomes 0.000005.
                point.LaserOnAdj = tempValue / 1000000d;
            }

            // Whole-object assignment: the existing PointParameters is never edited in place, so
            // nothing else holding it sees partial changes from this method.
            hardwareConfig.PointParams = point;
        }

        /// <summary>
        /// Set vector parameter fields to hardware configuration.
        /// </summary>
        private void SetVectorParametersToHardwareConfiguration()
        {
            float tempValue;
            // Built fresh like the point group, so unparsed fields keep the new object's initial
            // values.
            VectorParameters vHDParams = new VectorParameters();
            vHDParams.Mode = (VectorMode)cmbVectorMode.SelectedIndex;
            if (float.TryParse(txtEndVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out  tempValue))
            {
                // Percentage back to ratio: 80 becomes 0.8.
                vHDParams.EndVelocityRatio = tempValue / 100d;
            }

            if (float.TryParse(txtMidVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.MidVelocity = tempValue / 1000d;
            }

            if (float.TryParse(txtBreakAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.BreakAngle = tempValue;
            }

            if (float.TryParse(txtAccelaration.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.Accel = tempValue;
            }

            if (float.TryParse(txtVectorMaxRadialError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.MaxRadialError = tempValue / 1000d;
            }

            if (float.TryParse(txtVertexSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.VertexSettleTc = tempValue;
            }

            if (float.TryParse(txtVectorLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.LinkRate = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtVectorLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.LinkSettleTc = tempValue;
            }

            if (float.TryParse(txtMaxAccelrationRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // The maximum acceleration ratio goes back through ToDecimal, like the other
                // percent fields.
                vHDParams.MaxAccelRatio = AngleConversion.ToDecimal(tempValue);
            }

            vHDParams.Acknowledge = (AcknowledgeType)cmbVectorAckType.SelectedIndex;
            if (cmbVectorAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                vHDParams.AckEvent = AcknowledgeEvent.SOFTWARE;
            }
            else
            {
                vHDParams.AckEvent = (AcknowledgeEvent)cmbVectorAckEvent.SelectedIndex;
            }

            if (float.TryParse(txtVectorLaserOnAdjust.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.LaserOnAdjust = tempValue / 1000000d;
            }

            if (float.TryParse(txtVectorLaserOffAdjust.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                vHDParams.LaserOffAdjust = tempValue / 1000000d;
            }

            // The whole vector group is replaced in one assignment.
            hardwareConfig.VectorParams = vHDParams;
        }

        /// <summary>
        /// Set circle parameter fields to hardware configuration.
        /// </summary>
        private void SetCircleParametersToHardwareConfiguration()
        {
            float tempValue;
            int itemp;

            // Built fresh, so any field that fails to parse keeps the new object's initial value.
            CircleParameters circleParams = new CircleParameters();
            // Always RAMPING in practice, because the combo is fixed to that entry and disabled.
            circleParams.Mode = (CircleMode)cmbCircleMode.SelectedIndex;
            if (float.TryParse(txtMinRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MinRadius = tempValue / 1000d;
            }

            if (float.TryParse(txtMaxRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxRadius = tempValue / 1000d;
            }

            if (float.TryParse(txtDeltaRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.DeltaRadius = tempValue / 1000d;
            }

            if (float.TryParse(txtCircleMaxVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxVelocity = tempValue / 1000d;
            }

            if (float.TryParse(txtCircleMaxAccelRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxAccelRatio = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtMaxFrequencyRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxFreqRatio = AngleConversion.ToDecimal(tempValue);
            }

            // Revolutions are parsed with int.TryParse's default settings, as in validation.
            if (int.TryParse(txtRevsPerCircle.Text, out itemp))
            {
                circleParams.RevsPerCircle = itemp;
            }

            if (float.TryParse(txtCircleLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.CircleLinkRate = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtCircleSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.CircleSettleTc = tempValue;
            }

            if (float.TryParse(txtLinkRateOfCircle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.LinkRate = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtCircleLinkError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.LinkError = tempValue / 1000d;
            }

            if (float.TryParse(txtCircleLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.LinkSettleTc = tempValue;
            }

            circleParams.Acknowledge = (AcknowledgeType)cmbCircleAckType.SelectedIndex;
            if (cmbCircleAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                circleParams.AckEvent = AcknowledgeEvent.SOFTWARE;
            }
            else
            {
                circleParams.AckEvent = (AcknowledgeEvent)cmbCircleAckEvent.SelectedIndex;
            }

            if (float.TryParse(txtDeltaZ.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // DeltaZ is stored only if its text parses; validation checked only that the box
                // is not empty.
                circleParams.DeltaZ = tempValue / 1000d;
            }

            if (float.TryParse(txtCircleStartAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.StartAngle = tempValue;
            }

            if (float.TryParse(txtFRevPerCircle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.FRevPerCircle = tempValue;
            }

            // The whole circle group is replaced in one assignment.
            hardwareConfig.CircleParams = circleParams;
        }

        /// <summary>
        /// Set spiral parameter fields to hardware configuration.
        /// </summary>
        private void SetSpiralParametersToHardwareConfiguration()
        {
            float tempValue;
            int itemp;
            // Built fresh; unparsed fields keep the new object's initial values.
            SpiralParameters circleParams = new SpiralParameters();
            circleParams.Mode = (SpiralMode)cmbSpiralMode.SelectedIndex;
            if (float.TryParse(txtSpiralMinRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MinRadius = tempValue / 1000d;
            }

            if (float.TryParse(txtSpiralMaxRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxRadius = tempValue / 1000d;
            }

            if (float.TryParse(txtStartAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.StartAngle = tempValue;
            }

            // Direction is written by meaning, the inverse of the index mapping in
            // InitializeSpiralParameters.
            if (cmbDirection.SelectedIndex == (int)ESpiralDirection.AntiClockWise)
            {
                circleParams.Direction = SpiralDirection.COUNTER_CLOCKWISE;
            }
            else
            {
                circleParams.Direction = SpiralDirection.CLOCKWISE;
            }

            if (int.TryParse(txtNumStarts.Text, out itemp))
            {
                circleParams.NumStarts = itemp;
            }

            if (float.TryParse(txtSpiralDeltaRadius.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.DeltaRadius = tempValue / 1000d;
            }

            if (float.TryParse(txtSpiralMaxVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxVelocity = tempValue / 1000d;
            }

            if (float.TryParse(txtSpiralMaxAccelRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxAccelRatio = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtSpiralMaxFrequencyRatio.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.MaxFreqRatio = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtSpiralLinkRate.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.LinkRate = AngleConversion.ToDecimal(tempValue);
            }

            if (float.TryParse(txtSpiralLinkError.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.LinkError = tempValue / 1000d;
            }

            if (float.TryParse(txtSpiralLinkSettleTC.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                circleParams.LinkSettleTc = tempValue;
            }

            circleParams.Acknowledge = (AcknowledgeType)cmbSpiralAckType.SelectedIndex;
            if (cmbSpiralAckEvent.SelectedIndex == (int)EAcknowledge.Software)
            {
                circleParams.AckEvent = AcknowledgeEvent.SOFTWARE;
            }
            else
            {
                circleParams.AckEvent = (AcknowledgeEvent)cmbSpiralAckEvent.SelectedIndex;
            }

            // The whole spiral group is replaced in one assignment.
            hardwareConfig.SpiralParams = circleParams;
        }
        /// <summary>
        /// Set laser parameter fields to hardware configuration.
        /// </summary>
        private void SetLaserParametersToHardwareConfiguration()
        {
            float tempValue;
            int itemp;
            // Built fresh; unparsed fields keep the new object's initial values.
            LightningIILaserParameters generalParams = new LightningIILaserParameters();
            if (float.TryParse(txtOutFallTime.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Times are divided by 1,000,000, so 2 becomes 0.000002.
                generalParams.OutFallTime = tempValue / 1000000d;
            }

            if (float.TryParse(txtOutRiseTime.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.OutRiseTime = tempValue / 1000000d;
            }

            if (int.TryParse(txtCount.Text, out itemp))
            {
                generalParams.Count = itemp;
            }

            if (float.TryParse(txtLaserOffTime.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.PulseDwell = tempValue / 1000000d;
            }

            if (float.TryParse(txtPulseLaserPower.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.PulsePower = tempValue;
            }

            if (float.TryParse(txtPulseLaserPulseWidth.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.PulseWidth = tempValue / 1000000d;
            }

            if (float.TryParse(txtLaserVectorPower.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.VectorPower = tempValue;
            }

            if (float.TryParse(txtVectorPWMFrequency.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.VectorPwmFrequency = tempValue;
            }

            if (float.TryParse(txtPWMWidth.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.VectorPwmWidth = tempValue / 1000000d;
            }

            if (float.TryParse(txtVelocity.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Velocity is divided by 1000, undoing the ×1000 display scale.
                generalParams.VectorVelocity = tempValue / 1000d;
            }

            if (float.TryParse(txtLaserOffPWMFrequency.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.OffPwmFrequency = tempValue;
            }

            if (float.TryParse(txtLaserOffPWMWidth.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.OffPwmWidth = tempValue / 1000000d;
            }

            if (float.TryParse(txtLaserOffPower.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                generalParams.OffPower = tempValue;
            }

            // The whole laser group is replaced in one assignment.
            hardwareConfig.LaserParameters = generalParams;
        }

        /// <summary>
        /// Set transformation matrix fields to hardware configuration.
        /// </summary>
        private void SetTransformParametersToHardwareConfiguration()
        {
            float tempValue;
            if (float.TryParse(txtFullFieldAngle.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Degrees from the box are stored through ToRadian; the display side uses
                // ToDegree.
                hardwareConfig.FullFieldAngle = AngleConversion.ToRadian(tempValue);
            }

            if (float.TryParse(txtFocalLength.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out tempValue))
            {
                // Dividing by 1000 undoes the display scale, so 100 becomes 0.1.
                hardwareConfig.FocalLength = tempValue / 1000d;
            }

            // A non-empty name becomes the device folder joined with the name, replacing whatever
            // path was stored, including one set by CopyCorrectionFile. An empty box stores an
            // empty path.
            if (!string.IsNullOrEmpty(txtCorrectionTableFile.Text))
            {
                hardwareConfig.CorrectionFilePath = Path.Combine(lightningIIRelativePath, txtCorrectionTableFile.Text);
            }
            else
            {
                hardwareConfig.CorrectionFilePath = txtCorrectionTableFile.Text;
            }
        }
    }
}

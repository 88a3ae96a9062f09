using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The SMC control configuration page's controls (as its InitializeComponent makes them), its
    /// construction, the filling of its controls from the view model, its errors and its buttons'
    /// handlers.
    /// </summary>
    internal partial class ControlConfigurationPropertyPagesSMC
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabControl tabControlControlConfig;
        private System.Windows.Forms.TabPage tabPageControlConfig;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtStartupJob;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnMotionFile;
        private System.Windows.Forms.Button btnPolygonFile;
        private System.Windows.Forms.Button btnSyncMasterFile;
        private System.Windows.Forms.ComboBox cmbMotionFile;
        private System.Windows.Forms.ComboBox cmbPolygonFile;
        private System.Windows.Forms.ComboBox cmbSyncMasterFile;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button btnVectorFile;
        private System.Windows.Forms.ComboBox cmbVectorFile;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btnServoFile;
        private System.Windows.Forms.ComboBox cmbServoFile;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Button btnPerformanceFile;
        private System.Windows.Forms.Button btnUserFile;
        private System.Windows.Forms.Button btnLaserFile;
        private System.Windows.Forms.Button btnLensFile;
        private System.Windows.Forms.Button btnCorrectionFileFour;
        private System.Windows.Forms.Button btnCorrectionFileThree;
        private System.Windows.Forms.Button btnCorrectionFileTwo;
        private System.Windows.Forms.Button btnCorrectionFileOne;
        private System.Windows.Forms.ComboBox cmbPerformanceFile;
        private System.Windows.Forms.ComboBox cmbUserFile;
        private System.Windows.Forms.ComboBox cmbLaserFile;
        private System.Windows.Forms.ComboBox cmbLensFile;
        private System.Windows.Forms.ComboBox cmbCorrFile4;
        private System.Windows.Forms.ComboBox cmbCorrFile3;
        private System.Windows.Forms.ComboBox cmbCorrFile2;
        private System.Windows.Forms.ComboBox cmbCorrFile1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox chkSwapXandY_Head2;
        private System.Windows.Forms.CheckBox chkFlipX_Head2;
        private System.Windows.Forms.CheckBox chkFlipZ_Head2;
        private System.Windows.Forms.CheckBox chkFlipY_Head2;
        private System.Windows.Forms.GroupBox grbHead1;
        private System.Windows.Forms.CheckBox chkSwapXandY_Head1;
        private System.Windows.Forms.CheckBox chkFlipX_Head1;
        private System.Windows.Forms.CheckBox chkFlipZ_Head1;
        private System.Windows.Forms.CheckBox chkFlipY_Head1;
        private System.Windows.Forms.CheckBox chkRtcCompatibility;
        private System.Windows.Forms.GroupBox grbCamera;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox txtCameraYOffset;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox txtCameraXOffset;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.GroupBox grbSyncMasterConfig;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.CheckBox chkSyncMasterEnabled;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.TextBox txtGalvoTrackingDelayY;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.TextBox txtGalvoTrackingDelayX;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox chkEnableMotion;
        private System.Windows.Forms.CheckBox chkEnablePolygonScanning;
        private System.Windows.Forms.CheckBox chkEnableZCompensation;
        private System.Windows.Forms.TextBox txtLaserPipelineDelay;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox chkEnableDirectJumps;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ComboBox cmbAxisDacXYRange;
        private System.Windows.Forms.CheckBox chkEnableZNotReadyException;
        private System.Windows.Forms.CheckBox chkEnableZServos;
        private System.Windows.Forms.CheckBox chkEnableXYNotReadyException;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioXYEnableActiveHigh;
        private System.Windows.Forms.RadioButton radioXYEnableActiveLow;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioZEnableActiveHigh;
        private System.Windows.Forms.RadioButton radioZEnableActiveLow;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.RadioButton radioXYReadyActiveHigh;
        private System.Windows.Forms.RadioButton radioXYReadyActiveLow;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.RadioButton radioZReadyActiveHigh;
        private System.Windows.Forms.RadioButton radioZReadyActiveLow;
        private System.Windows.Forms.ComboBox cmbAxisDacZRange;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.ComboBox cmbServoInterfaceType;
        private System.Windows.Forms.Label lblXY2AddressMode;
        private System.Windows.Forms.ComboBox cmbXy2AddressingMode;
        private System.Windows.Forms.Label lblXY2StatusTiming;
        private System.Windows.Forms.ComboBox cmbXy2StatusTiming;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox chkDeassertAll;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.CheckBox chkInt1NoCurrentFlow;
        private System.Windows.Forms.CheckBox chkInt1GenerateException;
        private System.Windows.Forms.CheckBox chkInt2NoCurrentFlow;
        private System.Windows.Forms.CheckBox chkInt3NoCurrentFlow;
        private System.Windows.Forms.CheckBox chkInt4NoCurrentFlow;
        private System.Windows.Forms.CheckBox chkInt2GenerateException;
        private System.Windows.Forms.CheckBox chkInt3GenerateException;
        private System.Windows.Forms.CheckBox chkInt4GenerateException;
        private System.Windows.Forms.TabPage tabPageMotfConfig;
        private System.Windows.Forms.Panel pnlRangeCheckMode;
        private System.Windows.Forms.ComboBox cmbGalvoCommandRangeCheckModePort;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtRangeCheckModeValue;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.CheckBox chkRangeCheckMode;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbMotfDirection;
        private System.Windows.Forms.ComboBox cmbMotfMode;
        private System.Windows.Forms.TextBox txtMotfCalibrationFactor;
        private System.Windows.Forms.TextBox txtMotfGainFactor;
        private System.Windows.Forms.CheckBox chkMotfCapeable;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cmbIsrGenMode;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.ComboBox cmbMicroSteppingMode;
        private System.Windows.Forms.TextBox txtInitialZ;
        private System.Windows.Forms.ComboBox cmbCommandGenerationMode;
        private System.Windows.Forms.TextBox txtInitialY;
        private System.Windows.Forms.Label lblISRgenMode;
        private System.Windows.Forms.TextBox txtInitialX;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TabPage tabPageExternalPauseControlledPin;
        private System.Windows.Forms.Button btnMoveDownExternalPausePin;
        private System.Windows.Forms.Button btnMoveUpExternalPausePin;
        private System.Windows.Forms.Button btnDeleteExternalPausePin;
        private System.Windows.Forms.Button btnAddExternalPausePin;
        private System.Windows.Forms.DataGridView dgExternalPauseControlledPin;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox outputsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.RadioButton radioExtausOutLow;
        private System.Windows.Forms.RadioButton radioExtausOutHigh;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.RadioButton radioAuxJobActiveLow;
        private System.Windows.Forms.RadioButton radioAuxJobActiveHigh;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.RadioButton radioAuxLasingLow;
        private System.Windows.Forms.RadioButton radioAuxLasingHigh;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.RadioButton radioAuxReadyLow;
        private System.Windows.Forms.RadioButton radioAuxReadyHigh;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.RadioButton radioAuxBusyLow;
        private System.Windows.Forms.RadioButton radioAuxBusyHigh;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.RadioButton radioAuxGpoLow;
        private System.Windows.Forms.RadioButton radioAuxGpoHigh;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.GroupBox inputsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.RadioButton radioLaserStatLow;
        private System.Windows.Forms.RadioButton radioLaserStatHigh;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.RadioButton radioExtauxinLow;
        private System.Windows.Forms.RadioButton radioExtauxinHigh;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.RadioButton radioAuxGpiIsoLow;
        private System.Windows.Forms.RadioButton radioAuxGpiIsoHigh;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.RadioButton radioAuxStartIsoLow;
        private System.Windows.Forms.RadioButton radioAuxStartIsoHigh;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton radioStartIsoLow;
        private System.Windows.Forms.RadioButton radioStartIsoHigh;
        private System.Windows.Forms.Label j;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label AUX_ABORT_ISO;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton radioAuxAbortIsoLow;
        private System.Windows.Forms.RadioButton radioAuxAbortIsoHigh;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.ErrorProvider textBoxErrors;

        /// <summary>Each edit control's manipulator, keyed by the control.</summary>
        private readonly Dictionary<Control, UiControlPropertyManipulator> controlManipulatorMapper = new Dictionary<Control, UiControlPropertyManipulator>();

        /// <summary>True while UpdateUiFromViewModel writes the view model's values into the controls.</summary>
        private bool suspendUiEvents;

        public ControlConfigurationPropertyPagesSMC(DeviceConfigurationVM deviceConfigurationVM, IDevicePropertyPageEditorServices propertyPageEditorServices)
            : base(deviceConfigurationVM, propertyPageEditorServices)
        {
            InitializeComponent();
            FillComboBoxes(propertyPageEditorServices);
            UpdateInitialExternalPinsOfControlConfigurationVM();
            CreateUIManipulatorMappingTables();
            SetToolTipsOfControls();
        }

        public override void UpdateUiFromViewModel()
        {
            var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
            bool wasDirty = controlConfigurationVM.IsDirty;
            suspendUiEvents = true;
            SelectItem(cmbCorrFile1, controlConfigurationVM.ActiveCorrectionFile1);
            SelectItem(cmbCorrFile2, controlConfigurationVM.ActiveCorrectionFile2);
            SelectItem(cmbCorrFile3, controlConfigurationVM.ActiveCorrectionFile3);
            SelectItem(cmbCorrFile4, controlConfigurationVM.ActiveCorrectionFile4);
            SelectItem(cmbLaserFile, controlConfigurationVM.ActiveLaserFile);
            SelectItem(cmbLensFile, controlConfigurationVM.ActiveLensFile);
            SelectItem(cmbPerformanceFile, controlConfigurationVM.ActivePerformanceFile);
            SelectItem(cmbUserFile, controlConfigurationVM.ActiveUserFile);
            SelectItem(cmbServoFile, controlConfigurationVM.ActiveServoConfigurationFile);
            SelectItem(cmbVectorFile, controlConfigurationVM.ActiveVectorFile);
            SelectItem(cmbSyncMasterFile, controlConfigurationVM.ActiveSyncMasterFile);
            SelectItem(cmbPolygonFile, controlConfigurationVM.ActivePolygonConfigurationFile);
            SelectItem(cmbMotionFile, controlConfigurationVM.ActiveMotionConfigurationFile);
            SelectItem(cmbXy2StatusTiming, controlConfigurationVM.Xy2StatusTiming);
            SelectItem(cmbXy2AddressingMode, controlConfigurationVM.Xy2AddressingMode);
            SelectItem(cmbServoInterfaceType, controlConfigurationVM.ServoInterfaceType);
            SelectItem(cmbMotfMode, controlConfigurationVM.MotfModeType);
            SelectItem(cmbMotfDirection, controlConfigurationVM.MotfDirectionType);
            SelectItem(cmbCommandGenerationMode, controlConfigurationVM.CommandGenerationModeType);
            SelectItem(cmbMicroSteppingMode, controlConfigurationVM.MicroStepMode);
            SelectItem(cmbIsrGenMode, controlConfigurationVM.IsrGenMode);
            SelectItem(cmbGalvoCommandRangeCheckModePort, controlConfigurationVM.RangeCheckModePort);

            txtStartupJob.Text = controlConfigurationVM.StartUpJob;
            txtLaserPipelineDelay.Text = controlConfigurationVM.LaserPipelineDelay.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtMotfGainFactor.Text = controlConfigurationVM.MotfCalibrationGain.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtMotfCalibrationFactor.Text = controlConfigurationVM.MotfEncoderCalibration.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtRangeCheckModeValue.Text = controlConfigurationVM.RangeCheckModeValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtInitialX.Text = controlConfigurationVM.InitPositionX.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtInitialY.Text = controlConfigurationVM.InitPositionY.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtInitialZ.Text = controlConfigurationVM.InitPositionZ.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtCameraXOffset.Text = controlConfigurationVM.CameraXOffset.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtCameraYOffset.Text = controlConfigurationVM.CameraYOffset.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtGalvoTrackingDelayX.Text = controlConfigurationVM.GalvoTrackingDelayX.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtGalvoTrackingDelayY.Text = controlConfigurationVM.GalvoTrackingDelayY.ToString(System.Globalization.CultureInfo.CurrentCulture);

            // The flip and swap boxes show GalvoAxisConfig's bits; the RTC box comes first, as
            // its setter presets them.
            int galvoAxisConfig = controlConfigurationVM.GalvoAxisConfig;
            chkRtcCompatibility.Checked = controlConfigurationVM.RtcCompatible;
            foreach (GalvoAxisConfig bit in Enum.GetValues(typeof(GalvoAxisConfig)))
            {
                ((CheckBox)Controls.Find(bit.ToString(), true)[0]).Checked = (galvoAxisConfig & (1 << (int)bit)) != 0;
            }

            chkEnableDirectJumps.Checked = controlConfigurationVM.EnableDirectJumps;
            chkDeassertAll.Checked = controlConfigurationVM.DeassertAll;
            chkInt1NoCurrentFlow.Checked = controlConfigurationVM.Int1CurrentFlow;
            chkInt2NoCurrentFlow.Checked = controlConfigurationVM.Int2CurrentFlow;
            chkInt3NoCurrentFlow.Checked = controlConfigurationVM.Int3CurrentFlow;
            chkInt4NoCurrentFlow.Checked = controlConfigurationVM.Int4CurrentFlow;
            chkInt1GenerateException.Checked = controlConfigurationVM.Int1GenerateException;
            chkInt2GenerateException.Checked = controlConfigurationVM.Int2GenerateException;
            chkInt3GenerateException.Checked = controlConfigurationVM.Int3GenerateException;
            chkInt4GenerateException.Checked = controlConfigurationVM.Int4GenerateException;
            chkRangeCheckMode.Checked = controlConfigurationVM.RangeCheckModeEnabled;
            chkMotfCapeable.Checked = controlConfigurationVM.MotfCapable;
            chkSyncMasterEnabled.Checked = controlConfigurationVM.SyncMasterEnabled;
            chkEnablePolygonScanning.Checked = controlConfigurationVM.PolygonScanningEnabled;
            chkEnableMotion.Checked = controlConfigurationVM.MotionEnabled;
            chkEnableZCompensation.Checked = controlConfigurationVM.EnableZCompensation;

            SetPolarity(radioAuxAbortIsoHigh, radioAuxAbortIsoLow, controlConfigurationVM.AuxAbortIsoHigh);
            SetPolarity(radioStartIsoHigh, radioStartIsoLow, controlConfigurationVM.StartIsoHigh);
            SetPolarity(radioAuxStartIsoHigh, radioAuxStartIsoLow, controlConfigurationVM.AuxStartIsoHigh);
            SetPolarity(radioAuxGpiIsoHigh, radioAuxGpiIsoLow, controlConfigurationVM.AuxGpiIsoHigh);
            SetPolarity(radioExtauxinHigh, radioExtauxinLow, controlConfigurationVM.ExtauxinHigh);
            SetPolarity(radioAuxBusyHigh, radioAuxBusyLow, controlConfigurationVM.AuxBusyHigh);
            SetPolarity(radioAuxReadyHigh, radioAuxReadyLow, controlConfigurationVM.AuxReadyHigh);
            SetPolarity(radioAuxLasingHigh, radioAuxLasingLow, controlConfigurationVM.AuxLasingHigh);
            SetPolarity(radioAuxJobActiveHigh, radioAuxJobActiveLow, controlConfigurationVM.AuxJobActiveHigh);
            SetPolarity(radioLaserStatHigh, radioLaserStatLow, controlConfigurationVM.LaserStatHigh);
            SetPolarity(radioAuxGpoHigh, radioAuxGpoLow, controlConfigurationVM.AuxGpoHigh);
            SetPolarity(radioExtausOutHigh, radioExtausOutLow, controlConfigurationVM.ExtauxoutHigh);

            PopulateExternalPausePins(0);
            UpdateRangeCheckModeUI();
            suspendUiEvents = false;
            controlConfigurationVM.IsDirty = wasDirty;
        }

        public override bool ContainsErrors()
        {
            return ValidateAndShowErrorsOfPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private static void SelectItem(ComboBox comboBox, object value)
        {
            comboBox.SelectedItem = value == null ? null : TextFieldValidator.GetSelectedItem(comboBox, value);
        }

        private static void SetPolarity(RadioButton high, RadioButton low, bool isHigh)
        {
            high.Checked = isHigh;
            low.Checked = !isHigh;
        }

        /// <summary>A click on the tabs while a value is refused shows that value again.</summary>
        private void tabSelectionChanged(object sender, EventArgs e)
        {
            ValidateAndShowErrorsOfPage();
        }

        /// <summary>The startup job is one of the jobs stored on the controller.</summary>
        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            using (Form chooser = new Form { Text = "Startup job", ClientSize = new System.Drawing.Size(260, 220), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                ListBox jobs = new ListBox { Dock = DockStyle.Top, Height = 180 };
                foreach (StoredScanDocumentEntry entry in PropertyPageEditorServices.GetStoredScanDocumentList())
                {
                    jobs.Items.Add(entry.FileName);
                }

                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 175, Top = 188 };
                chooser.Controls.AddRange(new Control[] { jobs, ok });
                chooser.AcceptButton = ok;
                if (chooser.ShowDialog(this) == DialogResult.OK && jobs.SelectedItem != null)
                {
                    txtStartupJob.Text = jobs.SelectedItem.ToString();
                }
            }
        }

        private void AddFileFromDisk(ActiveFileType fileType, ComboBox comboBox, Func<IEnumerable<string>> files)
        {
            SelectNewActiveFile(PropertyPageEditorServices.AddFileFromDisk(fileType), comboBox, files());
        }

        private void BtnCorrectionFileOneClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveCorrectionTableFile1, cmbCorrFile1, () => PropertyPageEditorServices.CorrectionTableFiles);
        }

        private void BtnCorrectionFileTwoClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveCorrectionTableFile2, cmbCorrFile2, () => PropertyPageEditorServices.CorrectionTableFiles);
        }

        private void BtnCorrectionFileThreeClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveCorrectionTableFile3, cmbCorrFile3, () => PropertyPageEditorServices.CorrectionTableFiles);
        }

        private void BtnCorrectionFileFourClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveCorrectionTableFile4, cmbCorrFile4, () => PropertyPageEditorServices.CorrectionTableFiles);
        }

        private void BtnLaserFileClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveLaserConfigFile, cmbLaserFile, () => PropertyPageEditorServices.LaserConfigFiles);
        }

        private void BtnLensFileClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveLensConfigFiles, cmbLensFile, () => PropertyPageEditorServices.LensConfigFiles);
        }

        private void BtnPerformanceFileClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActivePerformanceConfigFile, cmbPerformanceFile, () => PropertyPageEditorServices.PerformanceAdjustFiles);
        }

        private void BtnUserFileClick(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveUserConfigFile, cmbUserFile, () => PropertyPageEditorServices.UserConfigFiles);
        }

        private void btnServoFile_Click(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveServoConfigFile, cmbServoFile, () => PropertyPageEditorServices.ServoConfigFiles);
        }

        private void btnVectorFile_Click(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveVectorFile, cmbVectorFile, () => PropertyPageEditorServices.VectorFiles);
        }

        private void btnSyncMasterFile_Click(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveSyncMasterConfigFile, cmbSyncMasterFile, () => PropertyPageEditorServices.SyncMasterFiles);
        }

        private void btnPolygonFile_Click(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActivePolygonConfigFile, cmbPolygonFile, () => PropertyPageEditorServices.PolygonFiles);
        }

        private void btnMotionFile_Click(object sender, EventArgs e)
        {
            AddFileFromDisk(ActiveFileType.ActiveMotionConfigFile, cmbMotionFile, () => PropertyPageEditorServices.MotionFiles);
        }

        /// <summary>A row deleted in the grid takes its pin out of the list.</summary>
        private void dgExternalPauseControlledPin_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            var pinData = e.Row.Tag as ExternalPauseControlPinData;
            if (pinData != null)
            {
                (DeviceConfigurationVM as ControlConfigurationVM).ExternalPauseControlledPins.Remove(pinData);
                if (!suspendUiEvents)
                {
                    DeviceConfigurationVM.IsDirty = true;
                }
            }
        }
    }
}

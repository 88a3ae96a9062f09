/*
 * Builds one UiControlPropertyManipulator for each combo box on the SMC control configuration page
 * and ties it to a property of the ControlConfigurationVM that is passed in. Each manipulator
 * holds three delegates: a Getter that reads the view-model property, a Setter that writes the
 * selected item back, and a Validator that hands off to TextFieldValidator.ValidateComboBox. All
 * of them report through the shared textBoxErrors provider. File-selection combos store the item's
 * string form and then announce the new value through
 * PropertyPageEditorServices.ActiveFileChanged, while mode combos unwrap a typed ComboBoxUIData
 * tag. Every manipulator is stored in controlManipulatorMapper, keyed by its own combo box.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
    internal partial class ControlConfigurationPropertyPagesSMC : DeviceConfigurationPageBase
    {
        /// <summary>
        /// Every delegate created here captures controlConfigurationVM, so getters and setters act
        /// on that instance whenever they run later; they do not take a snapshot of its values now.
        /// The method registers 22 manipulators and returns nothing, and the page reaches them only
        /// through controlManipulatorMapper.
        /// </summary>
        private void CreateComboBoxManipulators(ControlConfigurationVM controlConfigurationVM)
        {
            // This block and the twelve file combos after it share one pattern. Control and
            // Validator name the same combo box, so validation always checks the box this
            // manipulator owns. The Validator ignores the raw value t and works from the
            // manipulator v and the combo box.
            UiControlPropertyManipulator correctionFile1 = new UiControlPropertyManipulator() {
                Control = this.cmbCorrFile1,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveCorrectionFile1; },
                Setter = delegate (object t) {
                    // The selected item is stored through ToString, so whatever object the combo
                    // holds becomes its string form in the view model. For a plain string item,
                    // that is simply its text.
                    controlConfigurationVM.ActiveCorrectionFile1 = t.ToString();
                    // The notification is sent after the assignment and passes the view-model
                    // property rather than t. Listeners therefore receive the value as the
                    // property holds it once its setter has run, and ActiveCorrectionTableFile1
                    // tells them which slot changed.
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveCorrectionTableFile1,
                        controlConfigurationVM.ActiveCorrectionFile1);
                    // Every setter in this method returns true unconditionally, so rejecting a
                    // value is left entirely to the Validator delegate.
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbCorrFile1); },
            };

            // Keying by the combo box itself lets page code find the manipulator from the control
            // that raised an event. Each combo box is used as a key exactly once in this method.
            this.controlManipulatorMapper.Add(this.cmbCorrFile1, correctionFile1);


            // Second correction slot, the same as the first except for the combo box, the
            // ActiveCorrectionFile2 property and the ActiveCorrectionTableFile2 slot.
            UiControlPropertyManipulator correctionFile2 = new UiControlPropertyManipulator() {
                Control = this.cmbCorrFile2,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveCorrectionFile2; },
                Setter = delegate (object t) {
                    // Stored as the item's string form, like every file combo.
                    controlConfigurationVM.ActiveCorrectionFile2 = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveCorrectionTableFile2,
                        controlConfigurationVM.ActiveCorrectionFile2);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbCorrFile2); },
            };

            this.controlManipulatorMapper.Add(this.cmbCorrFile2, correctionFile2);


            // Third correction slot. When copying these blocks, keep the combo box, the view-model
            // property and the ActiveFileType member in step, or the change will be reported under
            // a different slot than the one edited.
            UiControlPropertyManipulator correctionFile3 = new UiControlPropertyManipulator() {
                Control = this.cmbCorrFile3,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveCorrectionFile3; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveCorrectionFile3 = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveCorrectionTableFile3,
                        controlConfigurationVM.ActiveCorrectionFile3);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbCorrFile3); },
            };

            this.controlManipulatorMapper.Add(this.cmbCorrFile3, correctionFile3);


            // Fourth and last correction slot, paired with ActiveCorrectionTableFile4.
            UiControlPropertyManipulator correctionFile4 = new UiControlPropertyManipulator() {
                Control = this.cmbCorrFile4,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveCorrectionFile4; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveCorrectionFile4 = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveCorrectionTableFile4,
                        controlConfigurationVM.ActiveCorrectionFile4);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbCorrFile4); },
            };

            this.controlManipulatorMapper.Add(this.cmbCorrFile4, correctionFile4);


            // The laser, lens, performance, user, servo, vector, sync master, polygon and motion
            // file combos below repeat the correction-file pattern, each paired with its own
            // ActiveFileType member.
            UiControlPropertyManipulator laserFile = new UiControlPropertyManipulator() {
                Control = this.cmbLaserFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveLaserFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveLaserFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveLaserConfigFile,
                        controlConfigurationVM.ActiveLaserFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbLaserFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbLaserFile, laserFile);


            // The lens combo writes the ActiveLensFile property but reports under
            // ActiveLensConfigFiles; these two names are paired here even though they differ.
            UiControlPropertyManipulator lensFile = new UiControlPropertyManipulator() {
                Control = this.cmbLensFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveLensFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveLensFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveLensConfigFiles,
                        controlConfigurationVM.ActiveLensFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbLensFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbLensFile, lensFile);


            // The performance file is reported under ActivePerformanceConfigFile after the view
            // model is updated.
            UiControlPropertyManipulator performanceFile = new UiControlPropertyManipulator() {
                Control = this.cmbPerformanceFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActivePerformanceFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActivePerformanceFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActivePerformanceConfigFile,
                        controlConfigurationVM.ActivePerformanceFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbPerformanceFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbPerformanceFile, performanceFile);


            // The user file is reported under ActiveUserConfigFile.
            UiControlPropertyManipulator userFile = new UiControlPropertyManipulator() {
                Control = this.cmbUserFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveUserFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveUserFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveUserConfigFile,
                        controlConfigurationVM.ActiveUserFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbUserFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbUserFile, userFile);


            // The servo file setter writes ActiveServoConfigurationFile and reports under
            // ActiveServoConfigFile.
            UiControlPropertyManipulator servoFile = new UiControlPropertyManipulator() {
                Control = this.cmbServoFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveServoConfigurationFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveServoConfigurationFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveServoConfigFile,
                        controlConfigurationVM.ActiveServoConfigurationFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbServoFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbServoFile, servoFile);


            // The vector file is reported under ActiveVectorFile, the one file slot whose
            // ActiveFileType name has no Config part.
            UiControlPropertyManipulator vectorFile = new UiControlPropertyManipulator() {
                Control = this.cmbVectorFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveVectorFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveVectorFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveVectorFile,
                        controlConfigurationVM.ActiveVectorFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbVectorFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbVectorFile, vectorFile);

            // The sync master file is reported under ActiveSyncMasterConfigFile.
            UiControlPropertyManipulator syncMasterFile = new UiControlPropertyManipulator() {
                Control = this.cmbSyncMasterFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveSyncMasterFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveSyncMasterFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveSyncMasterConfigFile,
                        controlConfigurationVM.ActiveSyncMasterFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbSyncMasterFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbSyncMasterFile, syncMasterFile);

            // The polygon file setter writes ActivePolygonConfigurationFile and reports under
            // ActivePolygonConfigFile.
            UiControlPropertyManipulator polygonFile = new UiControlPropertyManipulator() {
                Control = this.cmbPolygonFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActivePolygonConfigurationFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActivePolygonConfigurationFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActivePolygonConfigFile,
                        controlConfigurationVM.ActivePolygonConfigurationFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbPolygonFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbPolygonFile, polygonFile);


            // Last file combo: it writes ActiveMotionConfigurationFile and reports under
            // ActiveMotionConfigFile.
            UiControlPropertyManipulator motionFile = new UiControlPropertyManipulator() {
                Control = this.cmbMotionFile,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ActiveMotionConfigurationFile; },
                Setter = delegate (object t) {
                    controlConfigurationVM.ActiveMotionConfigurationFile = t.ToString();
                    PropertyPageEditorServices.ActiveFileChanged(ActiveFileType.ActiveMotionConfigFile,
                        controlConfigurationVM.ActiveMotionConfigurationFile);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbMotionFile); },
            };

            this.controlManipulatorMapper.Add(this.cmbMotionFile, motionFile);


            // The two XY2 combos store strings like the file combos but send no ActiveFileChanged
            // notification, so their values reach only the view model.
            UiControlPropertyManipulator xy2StatusTiming = new UiControlPropertyManipulator() {
                Control = this.cmbXy2StatusTiming,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.Xy2StatusTiming; },
                Setter = delegate (object t) {
                    controlConfigurationVM.Xy2StatusTiming = t.ToString();

                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbXy2StatusTiming); },
            };

            this.controlManipulatorMapper.Add(this.cmbXy2StatusTiming, xy2StatusTiming);


            // This combo and its label are shown or hidden by the servo interface type setter
            // further down. They appear only while that type is 1.
            UiControlPropertyManipulator xy2AddressMode = new UiControlPropertyManipulator() {
                Control = this.cmbXy2AddressingMode,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.Xy2AddressingMode; },
                Setter = delegate (object t) {
                    controlConfigurationVM.Xy2AddressingMode = t.ToString();

                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbXy2AddressingMode); },
            };

            this.controlManipulatorMapper.Add(this.cmbXy2AddressingMode, xy2AddressMode);

            // Servo interface type is the only combo whose setter changes the visibility of other
            // controls. It stores an int tag rather than a string.
            UiControlPropertyManipulator servoInterfaceType = new UiControlPropertyManipulator() {
                Control = this.cmbServoInterfaceType,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.ServoInterfaceType; },
                Setter = delegate (object t) {
                    // The setter expects the selected item to be a ComboBoxUIData<int>, so this
                    // combo must be filled with items of exactly that type.
                    ComboBoxUIData<int> val = t as ComboBoxUIData<int>;

                    // The view model keeps the tag, not the display text, and the visibility test
                    // below reads the tag back from the view model.
                    controlConfigurationVM.ServoInterfaceType = val.TagValue;
                    bool enablemode = controlConfigurationVM.ServoInterfaceType == 1; // serial is value 1 in enum SMC Mode ---
                    // The chained assignment gives all four controls the same value. With a tag of
                    // 1, enablemode is true and both XY2 labels and combos appear; with 0 or any
                    // other tag, all four are hidden.
                    this.lblXY2StatusTiming.Visible = this.cmbXy2StatusTiming.Visible =
                    this.lblXY2AddressMode.Visible = this.cmbXy2AddressingMode.Visible = enablemode;
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbServoInterfaceType); },
            };

            this.controlManipulatorMapper.Add(this.cmbServoInterfaceType, servoInterfaceType);


            // The remaining combos follow one typed pattern. Each setter unwraps ComboBoxUIData<T>
            // for the enum T of the view-model property and stores its TagValue, so each combo
            // must hold items of that exact T.
            UiControlPropertyManipulator motfMode = new UiControlPropertyManipulator() {
                Control = this.cmbMotfMode,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.MotfModeType; },
                Setter = delegate (object t) {
                    ComboBoxUIData<MotfMode> val = t as ComboBoxUIData<MotfMode>;
                    controlConfigurationVM.MotfModeType = val.TagValue;
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbMotfMode); }
            };

            this.controlManipulatorMapper.Add(this.cmbMotfMode, motfMode);


            // The MOTF direction uses the same typed store with MotfDirection and has no side
            // effect on other controls.
            UiControlPropertyManipulator motfDirection = new UiControlPropertyManipulator() {
                Control = this.cmbMotfDirection,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.MotfDirectionType; },
                Setter = delegate (object t) {
                    ComboBoxUIData<MotfDirection> val = t as ComboBoxUIData<MotfDirection>;
                    controlConfigurationVM.MotfDirectionType = val.TagValue;
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbMotfDirection); }
            };

            this.controlManipulatorMapper.Add(this.cmbMotfDirection, motfDirection);


            // Command generation mode is the only typed combo whose setter does more than store
            // the tag.
            UiControlPropertyManipulator commandGenerationModeType = new UiControlPropertyManipulator() {
                Control = this.cmbCommandGenerationMode,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.CommandGenerationModeType; },
                Setter = delegate (object t) {
                    ComboBoxUIData<CommandGenerationMode> val = t as
                        ComboBoxUIData<CommandGenerationMode>;

                    controlConfigurationVM.CommandGenerationModeType = val.TagValue;
                    // This call runs only after the view model holds the new mode, and it receives
                    // the value read back from the view model, so dependent controls are adjusted
                    // to the stored mode.
                    UpdateUiOnCommandgenerationModeChange(controlConfigurationVM.CommandGenerationModeType);
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbCommandGenerationMode); }
            };

            this.controlManipulatorMapper.Add(this.cmbCommandGenerationMode, commandGenerationModeType);

            // Micro-stepping mode is a plain typed store of a MicroStepMode tag.
            UiControlPropertyManipulator microSteppingMode = new UiControlPropertyManipulator() {
                Control = this.cmbMicroSteppingMode,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.MicroStepMode; },
                Setter = delegate (object t) {
                    ComboBoxUIData<MicroStepMode> val = t as ComboBoxUIData<MicroStepMode>;

                    controlConfigurationVM.MicroStepMode = val.TagValue;

                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbMicroSteppingMode); }
            };

            this.controlManipulatorMapper.Add(this.cmbMicroSteppingMode, microSteppingMode);


            // ISR generation mode is a plain typed store of an ISRGenMode tag.
            UiControlPropertyManipulator isrGenModeType = new UiControlPropertyManipulator() {
                Control = this.cmbIsrGenMode,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.IsrGenMode; },
                Setter = delegate (object t) {
                    ComboBoxUIData<ISRGenMode> val = t as ComboBoxUIData<ISRGenMode>;

                    controlConfigurationVM.IsrGenMode = val.TagValue;
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbIsrGenMode); }
            };

            this.controlManipulatorMapper.Add(this.cmbIsrGenMode, isrGenModeType);

            // The galvo command range check port stores a GalvoCommandRangePortType tag in
            // RangeCheckModePort.
            UiControlPropertyManipulator galvoCommandRangeCheckModePort = new UiControlPropertyManipulator() {
                Control = this.cmbGalvoCommandRangeCheckModePort,
                ErrorProvider = this.textBoxErrors,
                Getter = delegate { return controlConfigurationVM.RangeCheckModePort; },
                Setter = delegate (object t) {
                    ComboBoxUIData<GalvoCommandRangePortType> val = t as ComboBoxUIData<GalvoCommandRangePortType>;

                    controlConfigurationVM.RangeCheckModePort = val.TagValue;
                    return true;
                },
                Validator = delegate (object t, UiControlPropertyManipulator v) { return TextFieldValidator.ValidateComboBox(v, this.cmbGalvoCommandRangeCheckModePort); }
            };

            // Last registration. Any combo box added to the page needs its own block and Add call
            // here before it can take part in getting, setting and validation.
            this.controlManipulatorMapper.Add(this.cmbGalvoCommandRangeCheckModePort, galvoCommandRangeCheckModePort);
        }

        /// <summary>
        /// Adjusts dependent controls after the command generation mode changes; every mode leaves
        /// the micro-stepping and ISR boxes as they are.
        /// </summary>
        private void UpdateUiOnCommandgenerationModeChange(CommandGenerationMode commandGenerationMode)
        {
        }
    }
}

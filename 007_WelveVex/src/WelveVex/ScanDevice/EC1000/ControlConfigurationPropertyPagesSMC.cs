/*
 * Fills the selection lists of a control configuration page and builds a manipulator object for
 * each checkbox. Each manipulator holds the control, the shared textBoxErrors provider and a
 * setter that carries the checkbox state into a ControlConfigurationVM. FillComboBoxes pairs most
 * display texts with a typed tag value, and it takes the available file names from the editor
 * services passed in. CreateUIManipulatorMappingTables resolves the view model once and hands it
 * to builders for each kind of control. Each builder registers its manipulators in
 * controlManipulatorMapper, keyed by the control instance. The setters capture the view model and
 * do nothing until other code invokes them with a control's value.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LocalizingResources = A.LocalizingResources;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using static WelveVex.ScanDevice.EC1000.DevicePropertyPages.UiControlPropertyManipulator;
using System.IO; 
using Ixtador.Framework;


namespace WelveVex.ScanDevice.EC1000
{
    partial class ControlConfigurationPropertyPagesSMC : DeviceConfigurationPageBase
    {
        /// <summary>
        /// Each combo box is filled in the order its items will appear. For ComboBoxUIData entries,
        /// Name is the visible text and TagValue is the value the page can read back, so a label
        /// can be reworded or localized without changing what is stored. propertyPageEditorServices
        /// is first dereferenced at the first file picker. A null argument therefore throws
        /// NullReferenceException there, after the MOTF mode and direction boxes have already been
        /// filled.
        /// </summary>
        private void FillComboBoxes(IDevicePropertyPageEditorServices propertyPageEditorServices)
        {
            // Only the MotfMode members UseEncoder and SimulateEncoder are offered, so no other
            // MotfMode value can be chosen from this box.
            cmbMotfMode.Items.Clear();
            cmbMotfMode.Items.Add(new ComboBoxUIData<MotfMode>()
                { Name = LocalizingResources.DynamicUIData_ControlConfigPropertyPages_cmbMotfMode_UseEncoder, TagValue = MotfMode.UseEncoder });
            cmbMotfMode.Items.Add(new ComboBoxUIData<MotfMode>()
                { Name = LocalizingResources.DynamicUIData_ControlConfigPropertyPages_cmbMotfMode_SimulateEncoder, TagValue = MotfMode.SimulateEncoder});

            // The four localized labels are numbered Mode1 to Mode4, and this listing alone ties
            // each number to its direction: Mode1 is X left-to-right, Mode2 is Y bottom-to-top,
            // Mode3 is X right-to-left and Mode4 is Y top-to-bottom.
            cmbMotfDirection.Items.Clear();
            cmbMotfDirection.Items.Add(new ComboBoxUIData<MotfDirection>() { Name = LocalizingResources.DynamicUIData_ControlConfigPropertyPages_cmbMotfDirection_Mode1, TagValue = MotfDirection.LeftToRightInTheXAxis });
            cmbMotfDirection.Items.Add(new ComboBoxUIData<MotfDirection>() { Name = LocalizingResources.DynamicUIData_ControlConfigPropertyPages_cmbMotfDirection_Mode2, TagValue = MotfDirection.BottomToTopInTheYAxis });
            cmbMotfDirection.Items.Add(new ComboBoxUIData<MotfDirection>() { Name = LocalizingResources.DynamicUIData_ControlConfigPropertyPages_cmbMotfDirection_Mode3, TagValue = MotfDirection.RightToLeftInTheXAxis });
            cmbMotfDirection.Items.Add(new ComboBoxUIData<MotfDirection>() { Name = LocalizingResources.DynamicUIData_ControlConfigPropertyPages_cmbMotfDirection_Mode4, TagValue = MotfDirection.TopToBottomInTheYAxis });
            
            // The four correction-table pickers share one source list, so all four show the same
            // names, and choosing a file in one leaves it available in the others. The source is
            // enumerated once per call, so a lazily evaluated sequence is evaluated four times
            // here.
            FillFileSelectorComboBox(cmbCorrFile1, propertyPageEditorServices.CorrectionTableFiles);
            FillFileSelectorComboBox(cmbCorrFile2, propertyPageEditorServices.CorrectionTableFiles);
            FillFileSelectorComboBox(cmbCorrFile3, propertyPageEditorServices.CorrectionTableFiles);
            FillFileSelectorComboBox(cmbCorrFile4, propertyPageEditorServices.CorrectionTableFiles);
            // Each remaining picker draws from its own list in the editor services. All of them go
            // through FillFileSelectorComboBox, so they show bare .xml file names with no folder,
            // whatever path or extension the services supply.
            FillFileSelectorComboBox(cmbLaserFile, propertyPageEditorServices.LaserConfigFiles);
            FillFileSelectorComboBox(cmbLensFile, propertyPageEditorServices.LensConfigFiles);
            FillFileSelectorComboBox(cmbPerformanceFile, propertyPageEditorServices.PerformanceAdjustFiles);
            FillFileSelectorComboBox(cmbUserFile, propertyPageEditorServices.UserConfigFiles);
            FillFileSelectorComboBox(cmbServoFile, propertyPageEditorServices.ServoConfigFiles);
            FillFileSelectorComboBox(cmbVectorFile, propertyPageEditorServices.VectorFiles);
            FillFileSelectorComboBox(cmbSyncMasterFile, propertyPageEditorServices.SyncMasterFiles);
            FillFileSelectorComboBox(cmbPolygonFile, propertyPageEditorServices.PolygonFiles);
            FillFileSelectorComboBox(cmbMotionFile, propertyPageEditorServices.MotionFiles);

            //Axis DAC Ranges
            cmbAxisDacXYRange.Items.Clear();
            // The tag is an option code, not a voltage: "+2.5 V" stores 0, "+5 V" stores 1 and
            // "+10 V" stores 2. The labels are literal text and are not localized.
            cmbAxisDacXYRange.Items.Add(new ComboBoxUIData<int>() { Name = "+2.5 V", TagValue = 0 });
            cmbAxisDacXYRange.Items.Add(new ComboBoxUIData<int>() { Name = "+5 V", TagValue = 1 });
            cmbAxisDacXYRange.Items.Add(new ComboBoxUIData<int>() { Name = "+10 V", TagValue = 2 });

            // Z uses the same three codes as XY but has its own list, so each box holds its own
            // selection.
            cmbAxisDacZRange.Items.Clear();
            cmbAxisDacZRange.Items.Add(new ComboBoxUIData<int>() { Name = "+2.5 V", TagValue = 0 });
            cmbAxisDacZRange.Items.Add(new ComboBoxUIData<int>() { Name = "+5 V", TagValue = 1 });
            cmbAxisDacZRange.Items.Add(new ComboBoxUIData<int>() { Name = "+10 V", TagValue = 2 });
            
            //XY2-100 Status Timing
            cmbXy2StatusTiming.Items.Clear();
            // These entries are plain localized strings with no tag, so a selection can only be
            // identified by its text or its index. Late is index 0 and Early is index 1, and
            // reordering these two lines changes which text sits at each index.
            cmbXy2StatusTiming.Items.Add(LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_Late);
            cmbXy2StatusTiming.Items.Add(LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_Early);

            //XY2-100 Addressing Mode
            cmbXy2AddressingMode.Items.Clear();
            // These entries are also untagged: the 16-bit entry is index 0 and the 20-bit entry is
            // index 1.
            cmbXy2AddressingMode.Items.Add(LocalizingResources.DynamicUiData_ControlConfigurationPropertyPageXY2_16Bit);
            cmbXy2AddressingMode.Items.Add(LocalizingResources.DynamicUiData_ControlConfigurationPropertyPageXY2_20Bit);

            //Servo Interface Type
            cmbServoInterfaceType.Items.Clear();
            // The tag is the code 0, 1 or 2 in list order. The interface names are literal,
            // unlocalized text.
            cmbServoInterfaceType.Items.Add(new ComboBoxUIData<int>() { Name = "NVL-100", TagValue = 0});
            cmbServoInterfaceType.Items.Add(new ComboBoxUIData<int>() { Name = "XY2-100", TagValue = 1});
            cmbServoInterfaceType.Items.Add(new ComboBoxUIData<int>() { Name = "SL2-100", TagValue = 2});

            //Galvo Command Range Check
            cmbGalvoCommandRangeCheckModePort.Items.Clear();
            // This box gets twenty-three entries: UserOut1 to UserOut4, AuxiliaryOut0 to
            // AuxiliaryOut15, then SystemStatusPort, AuxiliaryOutPort and LaserDigitalPort. Each
            // label is localized, and each tag is the matching GalvoCommandRangePortType member,
            // so the list order does not have to follow the enum's numeric order.
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_UserOut1, TagValue = GalvoCommandRangePortType.UserOut1 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_UserOut2, TagValue = GalvoCommandRangePortType.UserOut2 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_UserOut3, TagValue = GalvoCommandRangePortType.UserOut3 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_UserOut4, TagValue = GalvoCommandRangePortType.UserOut4 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut0, TagValue = GalvoCommandRangePortType.AuxiliaryOut0 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut1, TagValue = GalvoCommandRangePortType.AuxiliaryOut1 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut2, TagValue = GalvoCommandRangePortType.AuxiliaryOut2 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut3, TagValue = GalvoCommandRangePortType.AuxiliaryOut3 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut4, TagValue = GalvoCommandRangePortType.AuxiliaryOut4 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut5, TagValue = GalvoCommandRangePortType.AuxiliaryOut5 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut6, TagValue = GalvoCommandRangePortType.AuxiliaryOut6 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut7, TagValue = GalvoCommandRangePortType.AuxiliaryOut7 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut8, TagValue = GalvoCommandRangePortType.AuxiliaryOut8 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut9, TagValue = GalvoCommandRangePortType.AuxiliaryOut9 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut10, TagValue = GalvoCommandRangePortType.AuxiliaryOut10 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut11, TagValue = GalvoCommandRangePortType.AuxiliaryOut11 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut12, TagValue = GalvoCommandRangePortType.AuxiliaryOut12 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut13, TagValue = GalvoCommandRangePortType.AuxiliaryOut13 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut14, TagValue = GalvoCommandRangePortType.AuxiliaryOut14 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOut15, TagValue = GalvoCommandRangePortType.AuxiliaryOut15 });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_SystemStatusPort, TagValue = GalvoCommandRangePortType.SystemStatusPort });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_AuxiliaryOutPort, TagValue = GalvoCommandRangePortType.AuxiliaryOutPort });
            cmbGalvoCommandRangeCheckModePort.Items.Add(new ComboBoxUIData<GalvoCommandRangePortType>() { Name = LocalizingResources.DynamicUiData_ControlConfigurationPropertyPage_LaserDigitalPort, TagValue = GalvoCommandRangePortType.LaserDigitalPort });

            //Command Generation Mode
            var item1 = new ComboBoxUIData<CommandGenerationMode>() { Name = "ScanPack", TagValue = CommandGenerationMode.ScanPack };
            // The command generation mode, micro-stepping mode and ISR generation mode boxes use
            // literal labels with typed tags. Building the items as locals first and then adding
            // them has the same effect as adding them inline.
            var item2 = new ComboBoxUIData<CommandGenerationMode>() { Name = "Traditional", TagValue = CommandGenerationMode.Traditional };
            // ScanPack is added first, so it is index 0 of this box and Traditional is index 1.
            cmbCommandGenerationMode.Items.Add(item1);
            cmbCommandGenerationMode.Items.Add(item2);

            //MicroStepping Mode
            var item5 = new ComboBoxUIData<MicroStepMode>() { Name = "Free", TagValue = MicroStepMode.Free };
            var item6 = new ComboBoxUIData<MicroStepMode>() { Name = "ISR", TagValue = MicroStepMode.ISR };
            // Free is index 0 and ISR is index 1.
            cmbMicroSteppingMode.Items.Add(item5);
            cmbMicroSteppingMode.Items.Add(item6);

            // GM Gen mode
            var item7 = new ComboBoxUIData<ISRGenMode>() { Name = "Frame Sync", TagValue = ISRGenMode.FrameSync };
            // The label "Frame Sync" contains a space and the member FrameSync does not. The tag,
            // not the text, carries the value.
            var item8 = new ComboBoxUIData<ISRGenMode>() { Name = "Program", TagValue = ISRGenMode.Program };
            cmbIsrGenMode.Items.Add(item7);
            cmbIsrGenMode.Items.Add(item8);
        }

        /// <summary>
        /// Turns a list of file paths into unique bare file names with an .xml extension. Example:
        /// "C:\out\lens.sin" and "D:\old\lens.xml" both become "lens.xml" and appear once. "motion"
        /// with no extension becomes "motion.xml", and "a.b.sin" becomes "a.b.xml". An empty list
        /// leaves the box empty, and a null list throws NullReferenceException when the foreach
        /// starts.
        /// </summary>
        private static void FillFileSelectorComboBox(ComboBox comboBox, IEnumerable<string> files)
        {
	        // Clearing first means a refill does not keep names from an earlier call.
	        comboBox.Items.Clear();
	        foreach (string fileName in files)
	        {
				//Convert the extension from .sin to .xml
				//This solves the problem of opening old data output folders that contain SINs that are no longer used
				//For the control configuration property pages, we don't want to see sins... we only want to see the new xmls
		        string xmlFileName = System.IO.Path.ChangeExtension(System.IO.Path.GetFileName(fileName), ".xml");
				// Items.Contains compares strings by value, so a duplicate is dropped only on an
				// exact, case-sensitive match; "Lens.xml" and "lens.xml" would both be listed. The
				// check scans the whole list for every file name.
				if (!comboBox.Items.Contains(xmlFileName))
				{
					// Names are added in first-seen order; this method does no sorting of its own.
					comboBox.Items.Add(xmlFileName);
				}
	        }
        }

        /// <summary>
        /// The as cast yields null when DeviceConfigurationVM is not a ControlConfigurationVM. The
        /// setters capture whatever reference results, so a type mismatch surfaces only when a
        /// setter that dereferences the view model runs, not while the tables are being built.
        /// </summary>
        private void CreateUIManipulatorMappingTables()
        {
            //creates lookup tables mapping UI Controls to model update functions
            //this method contains a lot of boilerplate code, however it is required
            //use of macros or reflection is discouraged because this is build time code checked into source control.
            //not runtime code that developers never see

            var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
            // Each builder adds entries to the shared controlManipulatorMapper. The data-grid
            // builder is the only one called without the view model.
            CreateComboBoxManipulators(controlConfigurationVM);
            CreateTextBoxManipulators(controlConfigurationVM);
            CreateRadioButtonManipulators(controlConfigurationVM);
            CreateCheckBoxManipulators(controlConfigurationVM);
            CreateDataGridManipulators();
        }
        /// <summary>
        /// Registers one manipulator per checkbox. All of them share textBoxErrors, and every
        /// setter returns true unconditionally. Setters that copy the state unbox their argument
        /// with (bool), so they throw InvalidCastException for a value of another type and
        /// NullReferenceException for null.
        /// </summary>
        private void CreateCheckBoxManipulators(ControlConfigurationVM controlConfigurationVM)
        {
            // This is a direct copy of the checked state into EnableDirectJumps; nothing else is
            // updated.
            var chkEnableDirectJumpsManipulator = new UiControlPropertyManipulator()
            {
                Control = chkEnableDirectJumps,
                ErrorProvider = textBoxErrors,
                Setter =
                    (t) =>
                    {
                        controlConfigurationVM.EnableDirectJumps = (bool)t;
                        return true;
                    }
            };
            // The key is the control instance itself, so a lookup needs the same control object
            // rather than its name.
            controlManipulatorMapper.Add(chkEnableDirectJumps, chkEnableDirectJumpsManipulator);

            var chkRtcCompatibilityManipulator = new UiControlPropertyManipulator()
            {
                Control = chkRtcCompatibility,
                ErrorProvider = textBoxErrors,
                Setter =
                    (t) =>
                    {
                        // RtcCompatible is written before UpdateGalvoAxisConfigBitMask is called.
                        // Because the helper also receives the view model, any read it makes of
                        // RtcCompatible sees the new value.
                        controlConfigurationVM.RtcCompatible = (bool)t;
                        UpdateGalvoAxisConfigBitMask(chkRtcCompatibility, controlConfigurationVM);
                        return true;
                    }
            };
            controlManipulatorMapper.Add(chkRtcCompatibility, chkRtcCompatibilityManipulator);

            var chkFlipX_Head1Manipulator = new UiControlPropertyManipulator()
            {
                Control = chkFlipX_Head1,
                ErrorProvider = textBoxErrors,
                Setter =
                        (t) =>
                        {
                            // The flip and swap boxes set no view-model property of their own.
                            // This setter ignores t and passes its control and the view model to
                            // UpdateGalvoAxisConfigBitMask, so any effect of the checked state
                            // comes from that call alone.
                            UpdateGalvoAxisConfigBitMask(chkFlipX_Head1, controlConfigurationVM);
                            return true;
                        }
            };
            controlManipulatorMapper.Add(chkFlipX_Head1, chkFlipX_Head1Manipulator);

            var chkFlipY_Head1Manipulator = new UiControlPropertyManipulator()
                {
                    Control = chkFlipY_Head1,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                UpdateGalvoAxisConfigBitMask(chkFlipY_Head1, controlConfigurationVM);
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkFlipY_Head1, chkFlipY_Head1Manipulator);

        	var chkFlipZ_Head1Manipulator = new UiControlPropertyManipulator()
	        {
		        Control = chkFlipZ_Head1,
		        ErrorProvider = textBoxErrors,
		        Setter = (t) =>
		        {
			        // The Z flip for head 1 follows the same pattern, handing its own control to
			        // the helper.
			        UpdateGalvoAxisConfigBitMask(chkFlipZ_Head1, controlConfigurationVM);
			        return true;
		        }
	        };
			controlManipulatorMapper.Add(chkFlipZ_Head1, chkFlipZ_Head1Manipulator);

            var chkSwapXandY_Head1Manipulator = new UiControlPropertyManipulator()
                {
                    Control = chkSwapXandY_Head1,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                UpdateGalvoAxisConfigBitMask(chkSwapXandY_Head1, controlConfigurationVM);
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkSwapXandY_Head1, chkSwapXandY_Head1Manipulator);

            // The head 2 boxes repeat the head 1 set of X, Y and Z flip plus X/Y swap. Each passes
            // its own control to the same helper, which is how the helper can tell the eight boxes
            // apart.
            var chkFlipX_Head2Manipulator = new UiControlPropertyManipulator()
                {
                    Control = chkFlipX_Head2,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                UpdateGalvoAxisConfigBitMask(chkFlipX_Head2, controlConfigurationVM);
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkFlipX_Head2, chkFlipX_Head2Manipulator);

            var chkFlipY_Head2Manipulator = new UiControlPropertyManipulator()
                {
                    Control = chkFlipY_Head2,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                UpdateGalvoAxisConfigBitMask(chkFlipY_Head2, controlConfigurationVM);
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkFlipY_Head2, chkFlipY_Head2Manipulator);

			var chkFlipZ_Head2Manipulator = new UiControlPropertyManipulator()
			{
				Control = chkFlipZ_Head2,
				ErrorProvider = textBoxErrors,
		        Setter = (t) =>
		        {
			        UpdateGalvoAxisConfigBitMask(chkFlipZ_Head2, controlConfigurationVM);
			        return true;
		        }
			};
			controlManipulatorMapper.Add(chkFlipZ_Head2, chkFlipZ_Head2Manipulator);

            var chkSwapXandY_Head2Manipulator = new UiControlPropertyManipulator()
                {
                    Control = chkSwapXandY_Head2,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                UpdateGalvoAxisConfigBitMask(chkSwapXandY_Head2, controlConfigurationVM);
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkSwapXandY_Head2, chkSwapXandY_Head2Manipulator);

            var chkDeassertAllManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkDeassertAll,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                // DeassertAll takes the checked state directly, with no further
                                // update.
                                controlConfigurationVM.DeassertAll = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkDeassertAll, chkDeassertAllManipulator);

            // Numbered inputs Int1 to Int4 each get two boxes, one writing IntNCurrentFlow and one
            // writing IntNGenerateException. Each box writes only its own numbered property, so
            // the eight setters are independent of one another.
            var chkInt1NoCurrentFlowManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt1NoCurrentFlow,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int1CurrentFlow = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt1NoCurrentFlow, chkInt1NoCurrentFlowManipulator);

            var chkInt2NoCurrentFlowManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt2NoCurrentFlow,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int2CurrentFlow = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt2NoCurrentFlow, chkInt2NoCurrentFlowManipulator);

            var chkInt3NoCurrentFlowManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt3NoCurrentFlow,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int3CurrentFlow = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt3NoCurrentFlow, chkInt3NoCurrentFlowManipulator);

            var chkInt4NoCurrentFlowManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt4NoCurrentFlow,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int4CurrentFlow = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt4NoCurrentFlow, chkInt4NoCurrentFlowManipulator);

            // The exception flags for inputs 1 to 4 are also plain copies of the checked state,
            // one property per box.
            var chkInt1GenerateExceptionManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt1GenerateException,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int1GenerateException = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt1GenerateException, chkInt1GenerateExceptionManipulator);

            var chkInt2GenerateExceptionManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt2GenerateException,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int2GenerateException = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt2GenerateException, chkInt2GenerateExceptionManipulator);

            var chkInt3GenerateExceptionManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt3GenerateException,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int3GenerateException = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt3GenerateException, chkInt3GenerateExceptionManipulator);

            var chkInt4GenerateExceptionManipulator = new UiControlPropertyManipulator()
                {
                    Control = chkInt4GenerateException,
                    ErrorProvider = textBoxErrors,
                    Setter =
                        (t) =>
                            {
                                controlConfigurationVM.Int4GenerateException = (bool)t;
                                return true;
                            }
                };
            controlManipulatorMapper.Add(chkInt4GenerateException, chkInt4GenerateExceptionManipulator);

            var chkRangeCheckModeManipulator = new UiControlPropertyManipulator()
            {
                Control = chkRangeCheckMode,
                ErrorProvider = textBoxErrors,
                Setter =
                    (t) =>
                    {
                        // The property is set before UpdateRangeCheckModeUI runs. If the two lines
                        // were swapped, a refresh that reads the view model would see the previous
                        // value.
                        controlConfigurationVM.RangeCheckModeEnabled = (bool)t;
                        UpdateRangeCheckModeUI();

                        return true;
                    }
            };
            controlManipulatorMapper.Add(chkRangeCheckMode, chkRangeCheckModeManipulator);

            // The control name chkMotfCapeable and the property MotfCapable are spelled
            // differently. The mapping goes through the control reference, so the two names need
            // not match.
            var chkMotfCapeableManipulator = new UiControlPropertyManipulator()
            {
                Control = chkMotfCapeable,
                ErrorProvider = textBoxErrors,
                Setter =
                    (t) =>
                        {
                            controlConfigurationVM.MotfCapable = (bool)t;
                            return true;
                        }
            };
            controlManipulatorMapper.Add(chkMotfCapeable, chkMotfCapeableManipulator);

            var syncMasterCapeableManipulator = new UiControlPropertyManipulator()
            {
                Control = chkSyncMasterEnabled,
                ErrorProvider = textBoxErrors,
                Setter = (t) =>
                {
                    // SyncMasterEnabled, PolygonScanningEnabled, MotionEnabled and
                    // EnableZCompensation below are plain copies of the checked state. None of
                    // them triggers a UI refresh or a bit-mask update.
                    controlConfigurationVM.SyncMasterEnabled = (bool)t;
                    return true;
                }
            };
            controlManipulatorMapper.Add(chkSyncMasterEnabled, syncMasterCapeableManipulator);

            var chkPolygonEnableManipulator = new UiControlPropertyManipulator()
            {
                Control = chkEnablePolygonScanning,
                ErrorProvider = textBoxErrors,
                Setter = (t) =>
                {
                    controlConfigurationVM.PolygonScanningEnabled = (bool)t;
                    return true;
                }
            };
            controlManipulatorMapper.Add(chkEnablePolygonScanning, chkPolygonEnableManipulator);

            var chkMotionEnableManipulator = new UiControlPropertyManipulator()
            {
                Control = chkEnableMotion,
                ErrorProvider = textBoxErrors,
                Setter = (t) =>
                {
                    controlConfigurationVM.MotionEnabled = (bool)t;
                    return true;
                }
            };
            controlManipulatorMapper.Add(chkEnableMotion, chkMotionEnableManipulator);

            var chkZCompensationEnableManipulator = new UiControlPropertyManipulator()
            {
                Control = chkEnableZCompensation,
                ErrorProvider = textBoxErrors,
                Setter = (t) =>
                {
                    controlConfigurationVM.EnableZCompensation = (bool)t;
                    return true;
                }
            };
            // A checkbox without an Add call in this method has no entry, and so no setter, in
            // controlManipulatorMapper.
            controlManipulatorMapper.Add(chkEnableZCompensation, chkZCompensationEnableManipulator);
        }
    }
}

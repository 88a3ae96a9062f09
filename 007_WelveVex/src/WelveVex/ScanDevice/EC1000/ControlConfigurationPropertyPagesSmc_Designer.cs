namespace WelveVex.ScanDevice.EC1000 {
    using System;

    /// <summary>
    /// Property page for the general system configuration on a per system level for SMC - Designer.
    /// </summary>
    internal partial class ControlConfigurationPropertyPagesSMC {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(){
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlConfigurationPropertyPagesSMC));
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            label22 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            toolTip = new System.Windows.Forms.ToolTip(components);
            tabControlControlConfig = new System.Windows.Forms.TabControl();
            tabPageControlConfig = new System.Windows.Forms.TabPage();
            groupBox2 = new System.Windows.Forms.GroupBox();
            btnBrowse = new System.Windows.Forms.Button();
            label28 = new System.Windows.Forms.Label();
            txtStartupJob = new System.Windows.Forms.TextBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            btnMotionFile = new System.Windows.Forms.Button();
            btnPolygonFile = new System.Windows.Forms.Button();
            btnSyncMasterFile = new System.Windows.Forms.Button();
            cmbMotionFile = new System.Windows.Forms.ComboBox();
            cmbPolygonFile = new System.Windows.Forms.ComboBox();
            cmbSyncMasterFile = new System.Windows.Forms.ComboBox();
            label59 = new System.Windows.Forms.Label();
            label38 = new System.Windows.Forms.Label();
            label37 = new System.Windows.Forms.Label();
            btnVectorFile = new System.Windows.Forms.Button();
            cmbVectorFile = new System.Windows.Forms.ComboBox();
            label31 = new System.Windows.Forms.Label();
            btnServoFile = new System.Windows.Forms.Button();
            cmbServoFile = new System.Windows.Forms.ComboBox();
            label30 = new System.Windows.Forms.Label();
            btnPerformanceFile = new System.Windows.Forms.Button();
            btnUserFile = new System.Windows.Forms.Button();
            btnLaserFile = new System.Windows.Forms.Button();
            btnLensFile = new System.Windows.Forms.Button();
            btnCorrectionFileFour = new System.Windows.Forms.Button();
            btnCorrectionFileThree = new System.Windows.Forms.Button();
            btnCorrectionFileTwo = new System.Windows.Forms.Button();
            btnCorrectionFileOne = new System.Windows.Forms.Button();
            cmbPerformanceFile = new System.Windows.Forms.ComboBox();
            cmbUserFile = new System.Windows.Forms.ComboBox();
            cmbLaserFile = new System.Windows.Forms.ComboBox();
            cmbLensFile = new System.Windows.Forms.ComboBox();
            cmbCorrFile4 = new System.Windows.Forms.ComboBox();
            cmbCorrFile3 = new System.Windows.Forms.ComboBox();
            cmbCorrFile2 = new System.Windows.Forms.ComboBox();
            cmbCorrFile1 = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            tabPage1 = new System.Windows.Forms.TabPage();
            groupBox3 = new System.Windows.Forms.GroupBox();
            groupBox7 = new System.Windows.Forms.GroupBox();
            chkSwapXandY_Head2 = new System.Windows.Forms.CheckBox();
            chkFlipX_Head2 = new System.Windows.Forms.CheckBox();
            chkFlipZ_Head2 = new System.Windows.Forms.CheckBox();
            chkFlipY_Head2 = new System.Windows.Forms.CheckBox();
            grbHead1 = new System.Windows.Forms.GroupBox();
            chkSwapXandY_Head1 = new System.Windows.Forms.CheckBox();
            chkFlipX_Head1 = new System.Windows.Forms.CheckBox();
            chkFlipZ_Head1 = new System.Windows.Forms.CheckBox();
            chkFlipY_Head1 = new System.Windows.Forms.CheckBox();
            chkRtcCompatibility = new System.Windows.Forms.CheckBox();
            grbCamera = new System.Windows.Forms.GroupBox();
            label57 = new System.Windows.Forms.Label();
            label53 = new System.Windows.Forms.Label();
            label52 = new System.Windows.Forms.Label();
            txtCameraYOffset = new System.Windows.Forms.TextBox();
            label51 = new System.Windows.Forms.Label();
            txtCameraXOffset = new System.Windows.Forms.TextBox();
            label47 = new System.Windows.Forms.Label();
            grbSyncMasterConfig = new System.Windows.Forms.GroupBox();
            label58 = new System.Windows.Forms.Label();
            chkSyncMasterEnabled = new System.Windows.Forms.CheckBox();
            label54 = new System.Windows.Forms.Label();
            txtGalvoTrackingDelayY = new System.Windows.Forms.TextBox();
            label56 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            txtGalvoTrackingDelayX = new System.Windows.Forms.TextBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            chkEnableMotion = new System.Windows.Forms.CheckBox();
            chkEnablePolygonScanning = new System.Windows.Forms.CheckBox();
            chkEnableZCompensation = new System.Windows.Forms.CheckBox();
            txtLaserPipelineDelay = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            chkEnableDirectJumps = new System.Windows.Forms.CheckBox();
            groupBox5 = new System.Windows.Forms.GroupBox();
            cmbAxisDacXYRange = new System.Windows.Forms.ComboBox();
            chkEnableZNotReadyException = new System.Windows.Forms.CheckBox();
            chkEnableZServos = new System.Windows.Forms.CheckBox();
            chkEnableXYNotReadyException = new System.Windows.Forms.CheckBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panel1 = new System.Windows.Forms.Panel();
            radioXYEnableActiveHigh = new System.Windows.Forms.RadioButton();
            radioXYEnableActiveLow = new System.Windows.Forms.RadioButton();
            label42 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            radioZEnableActiveHigh = new System.Windows.Forms.RadioButton();
            radioZEnableActiveLow = new System.Windows.Forms.RadioButton();
            label21 = new System.Windows.Forms.Label();
            panel5 = new System.Windows.Forms.Panel();
            radioXYReadyActiveHigh = new System.Windows.Forms.RadioButton();
            radioXYReadyActiveLow = new System.Windows.Forms.RadioButton();
            label24 = new System.Windows.Forms.Label();
            panel6 = new System.Windows.Forms.Panel();
            radioZReadyActiveHigh = new System.Windows.Forms.RadioButton();
            radioZReadyActiveLow = new System.Windows.Forms.RadioButton();
            cmbAxisDacZRange = new System.Windows.Forms.ComboBox();
            label17 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            groupBox4 = new System.Windows.Forms.GroupBox();
            label60 = new System.Windows.Forms.Label();
            cmbServoInterfaceType = new System.Windows.Forms.ComboBox();
            lblXY2AddressMode = new System.Windows.Forms.Label();
            cmbXy2AddressingMode = new System.Windows.Forms.ComboBox();
            lblXY2StatusTiming = new System.Windows.Forms.Label();
            cmbXy2StatusTiming = new System.Windows.Forms.ComboBox();
            tabPage2 = new System.Windows.Forms.TabPage();
            chkDeassertAll = new System.Windows.Forms.CheckBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            label14 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            chkInt1NoCurrentFlow = new System.Windows.Forms.CheckBox();
            chkInt1GenerateException = new System.Windows.Forms.CheckBox();
            chkInt2NoCurrentFlow = new System.Windows.Forms.CheckBox();
            chkInt3NoCurrentFlow = new System.Windows.Forms.CheckBox();
            chkInt4NoCurrentFlow = new System.Windows.Forms.CheckBox();
            chkInt2GenerateException = new System.Windows.Forms.CheckBox();
            chkInt3GenerateException = new System.Windows.Forms.CheckBox();
            chkInt4GenerateException = new System.Windows.Forms.CheckBox();
            tabPageMotfConfig = new System.Windows.Forms.TabPage();
            pnlRangeCheckMode = new System.Windows.Forms.Panel();
            cmbGalvoCommandRangeCheckModePort = new System.Windows.Forms.ComboBox();
            label27 = new System.Windows.Forms.Label();
            txtRangeCheckModeValue = new System.Windows.Forms.TextBox();
            label26 = new System.Windows.Forms.Label();
            chkRangeCheckMode = new System.Windows.Forms.CheckBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            cmbMotfDirection = new System.Windows.Forms.ComboBox();
            cmbMotfMode = new System.Windows.Forms.ComboBox();
            txtMotfCalibrationFactor = new System.Windows.Forms.TextBox();
            txtMotfGainFactor = new System.Windows.Forms.TextBox();
            chkMotfCapeable = new System.Windows.Forms.CheckBox();
            tabPage3 = new System.Windows.Forms.TabPage();
            label34 = new System.Windows.Forms.Label();
            cmbIsrGenMode = new System.Windows.Forms.ComboBox();
            label33 = new System.Windows.Forms.Label();
            cmbMicroSteppingMode = new System.Windows.Forms.ComboBox();
            txtInitialZ = new System.Windows.Forms.TextBox();
            cmbCommandGenerationMode = new System.Windows.Forms.ComboBox();
            txtInitialY = new System.Windows.Forms.TextBox();
            lblISRgenMode = new System.Windows.Forms.Label();
            txtInitialX = new System.Windows.Forms.TextBox();
            label32 = new System.Windows.Forms.Label();
            label36 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            tabPageExternalPauseControlledPin = new System.Windows.Forms.TabPage();
            btnMoveDownExternalPausePin = new System.Windows.Forms.Button();
            btnMoveUpExternalPausePin = new System.Windows.Forms.Button();
            btnDeleteExternalPausePin = new System.Windows.Forms.Button();
            btnAddExternalPausePin = new System.Windows.Forms.Button();
            dgExternalPauseControlledPin = new System.Windows.Forms.DataGridView();
            tabPage4 = new System.Windows.Forms.TabPage();
            outputsGroupBox = new System.Windows.Forms.GroupBox();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            panel16 = new System.Windows.Forms.Panel();
            radioExtausOutLow = new System.Windows.Forms.RadioButton();
            radioExtausOutHigh = new System.Windows.Forms.RadioButton();
            panel13 = new System.Windows.Forms.Panel();
            radioAuxJobActiveLow = new System.Windows.Forms.RadioButton();
            radioAuxJobActiveHigh = new System.Windows.Forms.RadioButton();
            panel12 = new System.Windows.Forms.Panel();
            radioAuxLasingLow = new System.Windows.Forms.RadioButton();
            radioAuxLasingHigh = new System.Windows.Forms.RadioButton();
            panel11 = new System.Windows.Forms.Panel();
            radioAuxReadyLow = new System.Windows.Forms.RadioButton();
            radioAuxReadyHigh = new System.Windows.Forms.RadioButton();
            panel10 = new System.Windows.Forms.Panel();
            radioAuxBusyLow = new System.Windows.Forms.RadioButton();
            radioAuxBusyHigh = new System.Windows.Forms.RadioButton();
            label43 = new System.Windows.Forms.Label();
            label44 = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            label46 = new System.Windows.Forms.Label();
            label49 = new System.Windows.Forms.Label();
            panel15 = new System.Windows.Forms.Panel();
            radioAuxGpoLow = new System.Windows.Forms.RadioButton();
            radioAuxGpoHigh = new System.Windows.Forms.RadioButton();
            label50 = new System.Windows.Forms.Label();
            inputsGroupBox = new System.Windows.Forms.GroupBox();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            panel14 = new System.Windows.Forms.Panel();
            radioLaserStatLow = new System.Windows.Forms.RadioButton();
            radioLaserStatHigh = new System.Windows.Forms.RadioButton();
            panel9 = new System.Windows.Forms.Panel();
            radioExtauxinLow = new System.Windows.Forms.RadioButton();
            radioExtauxinHigh = new System.Windows.Forms.RadioButton();
            panel8 = new System.Windows.Forms.Panel();
            radioAuxGpiIsoLow = new System.Windows.Forms.RadioButton();
            radioAuxGpiIsoHigh = new System.Windows.Forms.RadioButton();
            panel7 = new System.Windows.Forms.Panel();
            radioAuxStartIsoLow = new System.Windows.Forms.RadioButton();
            radioAuxStartIsoHigh = new System.Windows.Forms.RadioButton();
            panel4 = new System.Windows.Forms.Panel();
            radioStartIsoLow = new System.Windows.Forms.RadioButton();
            radioStartIsoHigh = new System.Windows.Forms.RadioButton();
            j = new System.Windows.Forms.Label();
            label39 = new System.Windows.Forms.Label();
            label40 = new System.Windows.Forms.Label();
            label41 = new System.Windows.Forms.Label();
            AUX_ABORT_ISO = new System.Windows.Forms.Label();
            panel3 = new System.Windows.Forms.Panel();
            radioAuxAbortIsoLow = new System.Windows.Forms.RadioButton();
            radioAuxAbortIsoHigh = new System.Windows.Forms.RadioButton();
            label48 = new System.Windows.Forms.Label();
            textBoxErrors = new System.Windows.Forms.ErrorProvider(components);
            tableLayoutPanel2.SuspendLayout();
            tabControlControlConfig.SuspendLayout();
            tabPageControlConfig.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox7.SuspendLayout();
            grbHead1.SuspendLayout();
            grbCamera.SuspendLayout();
            grbSyncMasterConfig.SuspendLayout();
            groupBox6.SuspendLayout();
            groupBox5.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel5.SuspendLayout();
            panel6.SuspendLayout();
            groupBox4.SuspendLayout();
            tabPage2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tabPageMotfConfig.SuspendLayout();
            pnlRangeCheckMode.SuspendLayout();
            tabPage3.SuspendLayout();
            tabPageExternalPauseControlledPin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgExternalPauseControlledPin)).BeginInit();
            tabPage4.SuspendLayout();
            outputsGroupBox.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            panel16.SuspendLayout();
            panel13.SuspendLayout();
            panel12.SuspendLayout();
            panel11.SuspendLayout();
            panel10.SuspendLayout();
            panel15.SuspendLayout();
            inputsGroupBox.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            panel14.SuspendLayout();
            panel9.SuspendLayout();
            panel8.SuspendLayout();
            panel7.SuspendLayout();
            panel4.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(textBoxErrors)).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(label22, 0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label22
            // 
            resources.ApplyResources(label22, "label22");
            label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(label23, "label23");
            label23.Name = "label23";
            // 
            // tabControlControlConfig
            // 
            tabControlControlConfig.Controls.Add(tabPageControlConfig);
            tabControlControlConfig.Controls.Add(tabPage1);
            tabControlControlConfig.Controls.Add(tabPage2);
            tabControlControlConfig.Controls.Add(tabPageMotfConfig);
            tabControlControlConfig.Controls.Add(tabPage3);
            tabControlControlConfig.Controls.Add(tabPageExternalPauseControlledPin);
            tabControlControlConfig.Controls.Add(tabPage4);
            resources.ApplyResources(tabControlControlConfig, "tabControlControlConfig");
            tabControlControlConfig.Name = "tabControlControlConfig";
            tabControlControlConfig.SelectedIndex = 0;
            tabControlControlConfig.Click += new System.EventHandler(tabSelectionChanged);
            // 
            // tabPageControlConfig
            // 
            tabPageControlConfig.Controls.Add(groupBox2);
            tabPageControlConfig.Controls.Add(groupBox1);
            resources.ApplyResources(tabPageControlConfig, "tabPageControlConfig");
            tabPageControlConfig.Name = "tabPageControlConfig";
            tabPageControlConfig.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnBrowse);
            groupBox2.Controls.Add(label28);
            groupBox2.Controls.Add(txtStartupJob);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(btnBrowse, "btnBrowse");
            btnBrowse.Name = "btnBrowse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(BtnBrowse_Click);
            // 
            // label28
            // 
            resources.ApplyResources(label28, "label28");
            label28.Name = "label28";
            // 
            // txtStartupJob
            // 
            resources.ApplyResources(txtStartupJob, "txtStartupJob");
            txtStartupJob.Name = "txtStartupJob";
            txtStartupJob.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtStartupJob.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnMotionFile);
            groupBox1.Controls.Add(btnPolygonFile);
            groupBox1.Controls.Add(btnSyncMasterFile);
            groupBox1.Controls.Add(cmbMotionFile);
            groupBox1.Controls.Add(cmbPolygonFile);
            groupBox1.Controls.Add(cmbSyncMasterFile);
            groupBox1.Controls.Add(label59);
            groupBox1.Controls.Add(label38);
            groupBox1.Controls.Add(label37);
            groupBox1.Controls.Add(btnVectorFile);
            groupBox1.Controls.Add(cmbVectorFile);
            groupBox1.Controls.Add(label31);
            groupBox1.Controls.Add(btnServoFile);
            groupBox1.Controls.Add(cmbServoFile);
            groupBox1.Controls.Add(label30);
            groupBox1.Controls.Add(btnPerformanceFile);
            groupBox1.Controls.Add(btnUserFile);
            groupBox1.Controls.Add(btnLaserFile);
            groupBox1.Controls.Add(btnLensFile);
            groupBox1.Controls.Add(btnCorrectionFileFour);
            groupBox1.Controls.Add(btnCorrectionFileThree);
            groupBox1.Controls.Add(btnCorrectionFileTwo);
            groupBox1.Controls.Add(btnCorrectionFileOne);
            groupBox1.Controls.Add(cmbPerformanceFile);
            groupBox1.Controls.Add(cmbUserFile);
            groupBox1.Controls.Add(cmbLaserFile);
            groupBox1.Controls.Add(cmbLensFile);
            groupBox1.Controls.Add(cmbCorrFile4);
            groupBox1.Controls.Add(cmbCorrFile3);
            groupBox1.Controls.Add(cmbCorrFile2);
            groupBox1.Controls.Add(cmbCorrFile1);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // btnMotionFile
            // 
            resources.ApplyResources(btnMotionFile, "btnMotionFile");
            btnMotionFile.Name = "btnMotionFile";
            btnMotionFile.UseVisualStyleBackColor = true;
            btnMotionFile.Click += new System.EventHandler(btnMotionFile_Click);
            // 
            // btnPolygonFile
            // 
            resources.ApplyResources(btnPolygonFile, "btnPolygonFile");
            btnPolygonFile.Name = "btnPolygonFile";
            btnPolygonFile.UseVisualStyleBackColor = true;
            btnPolygonFile.Click += new System.EventHandler(btnPolygonFile_Click);
            // 
            // btnSyncMasterFile
            // 
            resources.ApplyResources(btnSyncMasterFile, "btnSyncMasterFile");
            btnSyncMasterFile.Name = "btnSyncMasterFile";
            btnSyncMasterFile.UseVisualStyleBackColor = true;
            btnSyncMasterFile.Click += new System.EventHandler(btnSyncMasterFile_Click);
            // 
            // cmbMotionFile
            // 
            cmbMotionFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbMotionFile.FormattingEnabled = true;
            resources.ApplyResources(cmbMotionFile, "cmbMotionFile");
            cmbMotionFile.Name = "cmbMotionFile";
            cmbMotionFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbPolygonFile
            // 
            cmbPolygonFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPolygonFile.FormattingEnabled = true;
            resources.ApplyResources(cmbPolygonFile, "cmbPolygonFile");
            cmbPolygonFile.Name = "cmbPolygonFile";
            cmbPolygonFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbSyncMasterFile
            // 
            cmbSyncMasterFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSyncMasterFile.FormattingEnabled = true;
            resources.ApplyResources(cmbSyncMasterFile, "cmbSyncMasterFile");
            cmbSyncMasterFile.Name = "cmbSyncMasterFile";
            cmbSyncMasterFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label59
            // 
            resources.ApplyResources(label59, "label59");
            label59.Name = "label59";
            // 
            // label38
            // 
            resources.ApplyResources(label38, "label38");
            label38.Name = "label38";
            // 
            // label37
            // 
            resources.ApplyResources(label37, "label37");
            label37.Name = "label37";
            // 
            // btnVectorFile
            // 
            resources.ApplyResources(btnVectorFile, "btnVectorFile");
            btnVectorFile.Name = "btnVectorFile";
            btnVectorFile.UseVisualStyleBackColor = true;
            btnVectorFile.Click += new System.EventHandler(btnVectorFile_Click);
            // 
            // cmbVectorFile
            // 
            cmbVectorFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbVectorFile.FormattingEnabled = true;
            resources.ApplyResources(cmbVectorFile, "cmbVectorFile");
            cmbVectorFile.Name = "cmbVectorFile";
            cmbVectorFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label31
            // 
            resources.ApplyResources(label31, "label31");
            label31.Name = "label31";
            // 
            // btnServoFile
            // 
            resources.ApplyResources(btnServoFile, "btnServoFile");
            btnServoFile.Name = "btnServoFile";
            btnServoFile.UseVisualStyleBackColor = true;
            btnServoFile.Click += new System.EventHandler(btnServoFile_Click);
            // 
            // cmbServoFile
            // 
            cmbServoFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbServoFile.FormattingEnabled = true;
            resources.ApplyResources(cmbServoFile, "cmbServoFile");
            cmbServoFile.Name = "cmbServoFile";
            cmbServoFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label30
            // 
            resources.ApplyResources(label30, "label30");
            label30.Name = "label30";
            // 
            // btnPerformanceFile
            // 
            resources.ApplyResources(btnPerformanceFile, "btnPerformanceFile");
            btnPerformanceFile.Name = "btnPerformanceFile";
            btnPerformanceFile.UseVisualStyleBackColor = true;
            btnPerformanceFile.Click += new System.EventHandler(BtnPerformanceFileClick);
            // 
            // btnUserFile
            // 
            resources.ApplyResources(btnUserFile, "btnUserFile");
            btnUserFile.Name = "btnUserFile";
            btnUserFile.UseVisualStyleBackColor = true;
            btnUserFile.Click += new System.EventHandler(BtnUserFileClick);
            // 
            // btnLaserFile
            // 
            resources.ApplyResources(btnLaserFile, "btnLaserFile");
            btnLaserFile.Name = "btnLaserFile";
            btnLaserFile.UseVisualStyleBackColor = true;
            btnLaserFile.Click += new System.EventHandler(BtnLaserFileClick);
            // 
            // btnLensFile
            // 
            resources.ApplyResources(btnLensFile, "btnLensFile");
            btnLensFile.Name = "btnLensFile";
            btnLensFile.UseVisualStyleBackColor = true;
            btnLensFile.Click += new System.EventHandler(BtnLensFileClick);
            // 
            // btnCorrectionFileFour
            // 
            resources.ApplyResources(btnCorrectionFileFour, "btnCorrectionFileFour");
            btnCorrectionFileFour.Name = "btnCorrectionFileFour";
            btnCorrectionFileFour.UseVisualStyleBackColor = true;
            btnCorrectionFileFour.Click += new System.EventHandler(BtnCorrectionFileFourClick);
            // 
            // btnCorrectionFileThree
            // 
            resources.ApplyResources(btnCorrectionFileThree, "btnCorrectionFileThree");
            btnCorrectionFileThree.Name = "btnCorrectionFileThree";
            btnCorrectionFileThree.UseVisualStyleBackColor = true;
            btnCorrectionFileThree.Click += new System.EventHandler(BtnCorrectionFileThreeClick);
            // 
            // btnCorrectionFileTwo
            // 
            resources.ApplyResources(btnCorrectionFileTwo, "btnCorrectionFileTwo");
            btnCorrectionFileTwo.Name = "btnCorrectionFileTwo";
            btnCorrectionFileTwo.UseVisualStyleBackColor = true;
            btnCorrectionFileTwo.Click += new System.EventHandler(BtnCorrectionFileTwoClick);
            // 
            // btnCorrectionFileOne
            // 
            resources.ApplyResources(btnCorrectionFileOne, "btnCorrectionFileOne");
            btnCorrectionFileOne.Name = "btnCorrectionFileOne";
            btnCorrectionFileOne.UseVisualStyleBackColor = true;
            btnCorrectionFileOne.Click += new System.EventHandler(BtnCorrectionFileOneClick);
            // 
            // cmbPerformanceFile
            // 
            cmbPerformanceFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPerformanceFile.FormattingEnabled = true;
            resources.ApplyResources(cmbPerformanceFile, "cmbPerformanceFile");
            cmbPerformanceFile.Name = "cmbPerformanceFile";
            cmbPerformanceFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbUserFile
            // 
            cmbUserFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbUserFile.FormattingEnabled = true;
            resources.ApplyResources(cmbUserFile, "cmbUserFile");
            cmbUserFile.Name = "cmbUserFile";
            cmbUserFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbLaserFile
            // 
            cmbLaserFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbLaserFile.FormattingEnabled = true;
            resources.ApplyResources(cmbLaserFile, "cmbLaserFile");
            cmbLaserFile.Name = "cmbLaserFile";
            cmbLaserFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbLensFile
            // 
            cmbLensFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbLensFile.FormattingEnabled = true;
            resources.ApplyResources(cmbLensFile, "cmbLensFile");
            cmbLensFile.Name = "cmbLensFile";
            cmbLensFile.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbCorrFile4
            // 
            cmbCorrFile4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCorrFile4.FormattingEnabled = true;
            resources.ApplyResources(cmbCorrFile4, "cmbCorrFile4");
            cmbCorrFile4.Name = "cmbCorrFile4";
            cmbCorrFile4.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbCorrFile3
            // 
            cmbCorrFile3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCorrFile3.FormattingEnabled = true;
            resources.ApplyResources(cmbCorrFile3, "cmbCorrFile3");
            cmbCorrFile3.Name = "cmbCorrFile3";
            cmbCorrFile3.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbCorrFile2
            // 
            cmbCorrFile2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCorrFile2.FormattingEnabled = true;
            resources.ApplyResources(cmbCorrFile2, "cmbCorrFile2");
            cmbCorrFile2.Name = "cmbCorrFile2";
            cmbCorrFile2.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbCorrFile1
            // 
            cmbCorrFile1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCorrFile1.FormattingEnabled = true;
            resources.ApplyResources(cmbCorrFile1, "cmbCorrFile1");
            cmbCorrFile1.Name = "cmbCorrFile1";
            cmbCorrFile1.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(groupBox3);
            tabPage1.Controls.Add(grbCamera);
            tabPage1.Controls.Add(grbSyncMasterConfig);
            tabPage1.Controls.Add(groupBox6);
            tabPage1.Controls.Add(groupBox5);
            tabPage1.Controls.Add(groupBox4);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(groupBox7);
            groupBox3.Controls.Add(grbHead1);
            groupBox3.Controls.Add(chkRtcCompatibility);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(chkSwapXandY_Head2);
            groupBox7.Controls.Add(chkFlipX_Head2);
            groupBox7.Controls.Add(chkFlipZ_Head2);
            groupBox7.Controls.Add(chkFlipY_Head2);
            resources.ApplyResources(groupBox7, "groupBox7");
            groupBox7.Name = "groupBox7";
            groupBox7.TabStop = false;
            // 
            // chkSwapXandY_Head2
            // 
            resources.ApplyResources(chkSwapXandY_Head2, "chkSwapXandY_Head2");
            chkSwapXandY_Head2.Name = "chkSwapXandY_Head2";
            chkSwapXandY_Head2.UseVisualStyleBackColor = true;
            chkSwapXandY_Head2.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkFlipX_Head2
            // 
            resources.ApplyResources(chkFlipX_Head2, "chkFlipX_Head2");
            chkFlipX_Head2.Name = "chkFlipX_Head2";
            chkFlipX_Head2.UseVisualStyleBackColor = true;
            chkFlipX_Head2.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkFlipZ_Head2
            // 
            resources.ApplyResources(chkFlipZ_Head2, "chkFlipZ_Head2");
            chkFlipZ_Head2.Name = "chkFlipZ_Head2";
            chkFlipZ_Head2.UseVisualStyleBackColor = true;
            chkFlipZ_Head2.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkFlipY_Head2
            // 
            resources.ApplyResources(chkFlipY_Head2, "chkFlipY_Head2");
            chkFlipY_Head2.Name = "chkFlipY_Head2";
            chkFlipY_Head2.UseVisualStyleBackColor = true;
            chkFlipY_Head2.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // grbHead1
            // 
            grbHead1.Controls.Add(chkSwapXandY_Head1);
            grbHead1.Controls.Add(chkFlipX_Head1);
            grbHead1.Controls.Add(chkFlipZ_Head1);
            grbHead1.Controls.Add(chkFlipY_Head1);
            resources.ApplyResources(grbHead1, "grbHead1");
            grbHead1.Name = "grbHead1";
            grbHead1.TabStop = false;
            // 
            // chkSwapXandY_Head1
            // 
            resources.ApplyResources(chkSwapXandY_Head1, "chkSwapXandY_Head1");
            chkSwapXandY_Head1.Name = "chkSwapXandY_Head1";
            chkSwapXandY_Head1.UseVisualStyleBackColor = true;
            chkSwapXandY_Head1.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkFlipX_Head1
            // 
            resources.ApplyResources(chkFlipX_Head1, "chkFlipX_Head1");
            chkFlipX_Head1.Name = "chkFlipX_Head1";
            chkFlipX_Head1.UseVisualStyleBackColor = true;
            chkFlipX_Head1.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkFlipZ_Head1
            // 
            resources.ApplyResources(chkFlipZ_Head1, "chkFlipZ_Head1");
            chkFlipZ_Head1.Name = "chkFlipZ_Head1";
            chkFlipZ_Head1.UseVisualStyleBackColor = true;
            chkFlipZ_Head1.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkFlipY_Head1
            // 
            resources.ApplyResources(chkFlipY_Head1, "chkFlipY_Head1");
            chkFlipY_Head1.Name = "chkFlipY_Head1";
            chkFlipY_Head1.UseVisualStyleBackColor = true;
            chkFlipY_Head1.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkRtcCompatibility
            // 
            resources.ApplyResources(chkRtcCompatibility, "chkRtcCompatibility");
            chkRtcCompatibility.Name = "chkRtcCompatibility";
            chkRtcCompatibility.UseVisualStyleBackColor = true;
            chkRtcCompatibility.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // grbCamera
            // 
            grbCamera.Controls.Add(label57);
            grbCamera.Controls.Add(label53);
            grbCamera.Controls.Add(label52);
            grbCamera.Controls.Add(txtCameraYOffset);
            grbCamera.Controls.Add(label51);
            grbCamera.Controls.Add(txtCameraXOffset);
            grbCamera.Controls.Add(label47);
            resources.ApplyResources(grbCamera, "grbCamera");
            grbCamera.Name = "grbCamera";
            grbCamera.TabStop = false;
            // 
            // label57
            // 
            resources.ApplyResources(label57, "label57");
            label57.Name = "label57";
            // 
            // label53
            // 
            resources.ApplyResources(label53, "label53");
            label53.Name = "label53";
            // 
            // label52
            // 
            resources.ApplyResources(label52, "label52");
            label52.Name = "label52";
            // 
            // txtCameraYOffset
            // 
            resources.ApplyResources(txtCameraYOffset, "txtCameraYOffset");
            txtCameraYOffset.Name = "txtCameraYOffset";
            txtCameraYOffset.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            // 
            // label51
            // 
            resources.ApplyResources(label51, "label51");
            label51.Name = "label51";
            // 
            // txtCameraXOffset
            // 
            resources.ApplyResources(txtCameraXOffset, "txtCameraXOffset");
            txtCameraXOffset.Name = "txtCameraXOffset";
            txtCameraXOffset.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            // 
            // label47
            // 
            resources.ApplyResources(label47, "label47");
            label47.Name = "label47";
            // 
            // grbSyncMasterConfig
            // 
            grbSyncMasterConfig.Controls.Add(label58);
            grbSyncMasterConfig.Controls.Add(chkSyncMasterEnabled);
            grbSyncMasterConfig.Controls.Add(label54);
            grbSyncMasterConfig.Controls.Add(txtGalvoTrackingDelayY);
            grbSyncMasterConfig.Controls.Add(label56);
            grbSyncMasterConfig.Controls.Add(label55);
            grbSyncMasterConfig.Controls.Add(txtGalvoTrackingDelayX);
            resources.ApplyResources(grbSyncMasterConfig, "grbSyncMasterConfig");
            grbSyncMasterConfig.Name = "grbSyncMasterConfig";
            grbSyncMasterConfig.TabStop = false;
            // 
            // label58
            // 
            resources.ApplyResources(label58, "label58");
            label58.Name = "label58";
            // 
            // chkSyncMasterEnabled
            // 
            resources.ApplyResources(chkSyncMasterEnabled, "chkSyncMasterEnabled");
            chkSyncMasterEnabled.Name = "chkSyncMasterEnabled";
            chkSyncMasterEnabled.UseVisualStyleBackColor = true;
            chkSyncMasterEnabled.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // label54
            // 
            resources.ApplyResources(label54, "label54");
            label54.Name = "label54";
            // 
            // txtGalvoTrackingDelayY
            // 
            resources.ApplyResources(txtGalvoTrackingDelayY, "txtGalvoTrackingDelayY");
            txtGalvoTrackingDelayY.Name = "txtGalvoTrackingDelayY";
            txtGalvoTrackingDelayY.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            // 
            // label56
            // 
            resources.ApplyResources(label56, "label56");
            label56.Name = "label56";
            // 
            // label55
            // 
            resources.ApplyResources(label55, "label55");
            label55.Name = "label55";
            // 
            // txtGalvoTrackingDelayX
            // 
            resources.ApplyResources(txtGalvoTrackingDelayX, "txtGalvoTrackingDelayX");
            txtGalvoTrackingDelayX.Name = "txtGalvoTrackingDelayX";
            txtGalvoTrackingDelayX.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(chkEnableMotion);
            groupBox6.Controls.Add(chkEnablePolygonScanning);
            groupBox6.Controls.Add(chkEnableZCompensation);
            groupBox6.Controls.Add(txtLaserPipelineDelay);
            groupBox6.Controls.Add(label15);
            groupBox6.Controls.Add(chkEnableDirectJumps);
            resources.ApplyResources(groupBox6, "groupBox6");
            groupBox6.Name = "groupBox6";
            groupBox6.TabStop = false;
            // 
            // chkEnableMotion
            // 
            resources.ApplyResources(chkEnableMotion, "chkEnableMotion");
            chkEnableMotion.Name = "chkEnableMotion";
            chkEnableMotion.UseVisualStyleBackColor = true;
            chkEnableMotion.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkEnablePolygonScanning
            // 
            resources.ApplyResources(chkEnablePolygonScanning, "chkEnablePolygonScanning");
            chkEnablePolygonScanning.Name = "chkEnablePolygonScanning";
            chkEnablePolygonScanning.UseVisualStyleBackColor = true;
            chkEnablePolygonScanning.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkEnableZCompensation
            // 
            resources.ApplyResources(chkEnableZCompensation, "chkEnableZCompensation");
            chkEnableZCompensation.Name = "chkEnableZCompensation";
            chkEnableZCompensation.UseVisualStyleBackColor = true;
            chkEnableZCompensation.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // txtLaserPipelineDelay
            // 
            resources.ApplyResources(txtLaserPipelineDelay, "txtLaserPipelineDelay");
            txtLaserPipelineDelay.Name = "txtLaserPipelineDelay";
            txtLaserPipelineDelay.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtLaserPipelineDelay.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // chkEnableDirectJumps
            // 
            resources.ApplyResources(chkEnableDirectJumps, "chkEnableDirectJumps");
            chkEnableDirectJumps.Name = "chkEnableDirectJumps";
            chkEnableDirectJumps.UseVisualStyleBackColor = true;
            chkEnableDirectJumps.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(cmbAxisDacXYRange);
            groupBox5.Controls.Add(chkEnableZNotReadyException);
            groupBox5.Controls.Add(chkEnableZServos);
            groupBox5.Controls.Add(chkEnableXYNotReadyException);
            groupBox5.Controls.Add(tableLayoutPanel1);
            groupBox5.Controls.Add(cmbAxisDacZRange);
            groupBox5.Controls.Add(label17);
            groupBox5.Controls.Add(label18);
            resources.ApplyResources(groupBox5, "groupBox5");
            groupBox5.Name = "groupBox5";
            groupBox5.TabStop = false;
            // 
            // cmbAxisDacXYRange
            // 
            cmbAxisDacXYRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAxisDacXYRange.FormattingEnabled = true;
            cmbAxisDacXYRange.Items.AddRange(new object[] { resources.GetString("cmbAxisDacXYRange.Items"), resources.GetString("cmbAxisDacXYRange.Items1"), resources.GetString("cmbAxisDacXYRange.Items2") });
            resources.ApplyResources(cmbAxisDacXYRange, "cmbAxisDacXYRange");
            cmbAxisDacXYRange.Name = "cmbAxisDacXYRange";
            cmbAxisDacXYRange.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // chkEnableZNotReadyException
            // 
            resources.ApplyResources(chkEnableZNotReadyException, "chkEnableZNotReadyException");
            chkEnableZNotReadyException.Name = "chkEnableZNotReadyException";
            chkEnableZNotReadyException.UseVisualStyleBackColor = true;
            chkEnableZNotReadyException.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkEnableZServos
            // 
            resources.ApplyResources(chkEnableZServos, "chkEnableZServos");
            chkEnableZServos.Name = "chkEnableZServos";
            chkEnableZServos.UseVisualStyleBackColor = true;
            chkEnableZServos.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkEnableXYNotReadyException
            // 
            resources.ApplyResources(chkEnableXYNotReadyException, "chkEnableXYNotReadyException");
            chkEnableXYNotReadyException.Name = "chkEnableXYNotReadyException";
            chkEnableXYNotReadyException.UseVisualStyleBackColor = true;
            chkEnableXYNotReadyException.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panel1, 1, 0);
            tableLayoutPanel1.Controls.Add(label42, 0, 0);
            tableLayoutPanel1.Controls.Add(label13, 0, 1);
            tableLayoutPanel1.Controls.Add(panel2, 1, 1);
            tableLayoutPanel1.Controls.Add(label21, 0, 2);
            tableLayoutPanel1.Controls.Add(panel5, 1, 2);
            tableLayoutPanel1.Controls.Add(label24, 0, 3);
            tableLayoutPanel1.Controls.Add(panel6, 1, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            panel1.Controls.Add(radioXYEnableActiveHigh);
            panel1.Controls.Add(radioXYEnableActiveLow);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // radioXYEnableActiveHigh
            // 
            resources.ApplyResources(radioXYEnableActiveHigh, "radioXYEnableActiveHigh");
            radioXYEnableActiveHigh.Name = "radioXYEnableActiveHigh";
            radioXYEnableActiveHigh.UseVisualStyleBackColor = true;
            radioXYEnableActiveHigh.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioXYEnableActiveLow
            // 
            radioXYEnableActiveLow.Checked = true;
            resources.ApplyResources(radioXYEnableActiveLow, "radioXYEnableActiveLow");
            radioXYEnableActiveLow.Name = "radioXYEnableActiveLow";
            radioXYEnableActiveLow.TabStop = true;
            radioXYEnableActiveLow.UseVisualStyleBackColor = true;
            radioXYEnableActiveLow.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // label42
            // 
            resources.ApplyResources(label42, "label42");
            label42.Name = "label42";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // panel2
            // 
            panel2.Controls.Add(radioZEnableActiveHigh);
            panel2.Controls.Add(radioZEnableActiveLow);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // radioZEnableActiveHigh
            // 
            resources.ApplyResources(radioZEnableActiveHigh, "radioZEnableActiveHigh");
            radioZEnableActiveHigh.Name = "radioZEnableActiveHigh";
            radioZEnableActiveHigh.UseVisualStyleBackColor = true;
            radioZEnableActiveHigh.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioZEnableActiveLow
            // 
            radioZEnableActiveLow.Checked = true;
            resources.ApplyResources(radioZEnableActiveLow, "radioZEnableActiveLow");
            radioZEnableActiveLow.Name = "radioZEnableActiveLow";
            radioZEnableActiveLow.TabStop = true;
            radioZEnableActiveLow.UseVisualStyleBackColor = true;
            radioZEnableActiveLow.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // panel5
            // 
            panel5.Controls.Add(radioXYReadyActiveHigh);
            panel5.Controls.Add(radioXYReadyActiveLow);
            resources.ApplyResources(panel5, "panel5");
            panel5.Name = "panel5";
            // 
            // radioXYReadyActiveHigh
            // 
            resources.ApplyResources(radioXYReadyActiveHigh, "radioXYReadyActiveHigh");
            radioXYReadyActiveHigh.Name = "radioXYReadyActiveHigh";
            radioXYReadyActiveHigh.UseVisualStyleBackColor = true;
            radioXYReadyActiveHigh.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioXYReadyActiveLow
            // 
            radioXYReadyActiveLow.Checked = true;
            resources.ApplyResources(radioXYReadyActiveLow, "radioXYReadyActiveLow");
            radioXYReadyActiveLow.Name = "radioXYReadyActiveLow";
            radioXYReadyActiveLow.TabStop = true;
            radioXYReadyActiveLow.UseVisualStyleBackColor = true;
            radioXYReadyActiveLow.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            label24.Name = "label24";
            // 
            // panel6
            // 
            panel6.Controls.Add(radioZReadyActiveHigh);
            panel6.Controls.Add(radioZReadyActiveLow);
            resources.ApplyResources(panel6, "panel6");
            panel6.Name = "panel6";
            // 
            // radioZReadyActiveHigh
            // 
            resources.ApplyResources(radioZReadyActiveHigh, "radioZReadyActiveHigh");
            radioZReadyActiveHigh.Name = "radioZReadyActiveHigh";
            radioZReadyActiveHigh.UseVisualStyleBackColor = true;
            radioZReadyActiveHigh.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioZReadyActiveLow
            // 
            radioZReadyActiveLow.Checked = true;
            resources.ApplyResources(radioZReadyActiveLow, "radioZReadyActiveLow");
            radioZReadyActiveLow.Name = "radioZReadyActiveLow";
            radioZReadyActiveLow.TabStop = true;
            radioZReadyActiveLow.UseVisualStyleBackColor = true;
            radioZReadyActiveLow.CheckedChanged += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // cmbAxisDacZRange
            // 
            cmbAxisDacZRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAxisDacZRange.FormattingEnabled = true;
            cmbAxisDacZRange.Items.AddRange(new object[] { resources.GetString("cmbAxisDacZRange.Items"), resources.GetString("cmbAxisDacZRange.Items1"), resources.GetString("cmbAxisDacZRange.Items2") });
            resources.ApplyResources(cmbAxisDacZRange, "cmbAxisDacZRange");
            cmbAxisDacZRange.Name = "cmbAxisDacZRange";
            cmbAxisDacZRange.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(label60);
            groupBox4.Controls.Add(cmbServoInterfaceType);
            groupBox4.Controls.Add(lblXY2AddressMode);
            groupBox4.Controls.Add(cmbXy2AddressingMode);
            groupBox4.Controls.Add(lblXY2StatusTiming);
            groupBox4.Controls.Add(cmbXy2StatusTiming);
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // label60
            // 
            resources.ApplyResources(label60, "label60");
            label60.Name = "label60";
            // 
            // cmbServoInterfaceType
            // 
            cmbServoInterfaceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbServoInterfaceType.FormattingEnabled = true;
            cmbServoInterfaceType.Items.AddRange(new object[] { resources.GetString("cmbServoInterfaceType.Items"), resources.GetString("cmbServoInterfaceType.Items1"), resources.GetString("cmbServoInterfaceType.Items2") });
            resources.ApplyResources(cmbServoInterfaceType, "cmbServoInterfaceType");
            cmbServoInterfaceType.Name = "cmbServoInterfaceType";
            cmbServoInterfaceType.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // lblXY2AddressMode
            // 
            resources.ApplyResources(lblXY2AddressMode, "lblXY2AddressMode");
            lblXY2AddressMode.Name = "lblXY2AddressMode";
            // 
            // cmbXy2AddressingMode
            // 
            cmbXy2AddressingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbXy2AddressingMode.FormattingEnabled = true;
            cmbXy2AddressingMode.Items.AddRange(new object[] { resources.GetString("cmbXy2AddressingMode.Items"), resources.GetString("cmbXy2AddressingMode.Items1"), resources.GetString("cmbXy2AddressingMode.Items2") });
            resources.ApplyResources(cmbXy2AddressingMode, "cmbXy2AddressingMode");
            cmbXy2AddressingMode.Name = "cmbXy2AddressingMode";
            cmbXy2AddressingMode.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // lblXY2StatusTiming
            // 
            resources.ApplyResources(lblXY2StatusTiming, "lblXY2StatusTiming");
            lblXY2StatusTiming.Name = "lblXY2StatusTiming";
            // 
            // cmbXy2StatusTiming
            // 
            cmbXy2StatusTiming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbXy2StatusTiming.FormattingEnabled = true;
            cmbXy2StatusTiming.Items.AddRange(new object[] { resources.GetString("cmbXy2StatusTiming.Items"), resources.GetString("cmbXy2StatusTiming.Items1"), resources.GetString("cmbXy2StatusTiming.Items2") });
            resources.ApplyResources(cmbXy2StatusTiming, "cmbXy2StatusTiming");
            cmbXy2StatusTiming.Name = "cmbXy2StatusTiming";
            cmbXy2StatusTiming.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(chkDeassertAll);
            tabPage2.Controls.Add(tableLayoutPanel3);
            resources.ApplyResources(tabPage2, "tabPage2");
            tabPage2.Name = "tabPage2";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // chkDeassertAll
            // 
            resources.ApplyResources(chkDeassertAll, "chkDeassertAll");
            chkDeassertAll.Name = "chkDeassertAll";
            chkDeassertAll.UseVisualStyleBackColor = true;
            chkDeassertAll.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(label14, 0, 0);
            tableLayoutPanel3.Controls.Add(label19, 0, 1);
            tableLayoutPanel3.Controls.Add(label20, 0, 2);
            tableLayoutPanel3.Controls.Add(label25, 0, 3);
            tableLayoutPanel3.Controls.Add(chkInt1NoCurrentFlow, 1, 0);
            tableLayoutPanel3.Controls.Add(chkInt1GenerateException, 2, 0);
            tableLayoutPanel3.Controls.Add(chkInt2NoCurrentFlow, 1, 1);
            tableLayoutPanel3.Controls.Add(chkInt3NoCurrentFlow, 1, 2);
            tableLayoutPanel3.Controls.Add(chkInt4NoCurrentFlow, 1, 3);
            tableLayoutPanel3.Controls.Add(chkInt2GenerateException, 2, 1);
            tableLayoutPanel3.Controls.Add(chkInt3GenerateException, 2, 2);
            tableLayoutPanel3.Controls.Add(chkInt4GenerateException, 2, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // label25
            // 
            resources.ApplyResources(label25, "label25");
            label25.Name = "label25";
            // 
            // chkInt1NoCurrentFlow
            // 
            resources.ApplyResources(chkInt1NoCurrentFlow, "chkInt1NoCurrentFlow");
            chkInt1NoCurrentFlow.Name = "chkInt1NoCurrentFlow";
            chkInt1NoCurrentFlow.UseVisualStyleBackColor = true;
            chkInt1NoCurrentFlow.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt1GenerateException
            // 
            resources.ApplyResources(chkInt1GenerateException, "chkInt1GenerateException");
            chkInt1GenerateException.Name = "chkInt1GenerateException";
            chkInt1GenerateException.UseVisualStyleBackColor = true;
            chkInt1GenerateException.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt2NoCurrentFlow
            // 
            resources.ApplyResources(chkInt2NoCurrentFlow, "chkInt2NoCurrentFlow");
            chkInt2NoCurrentFlow.Name = "chkInt2NoCurrentFlow";
            chkInt2NoCurrentFlow.UseVisualStyleBackColor = true;
            chkInt2NoCurrentFlow.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt3NoCurrentFlow
            // 
            resources.ApplyResources(chkInt3NoCurrentFlow, "chkInt3NoCurrentFlow");
            chkInt3NoCurrentFlow.Name = "chkInt3NoCurrentFlow";
            chkInt3NoCurrentFlow.UseVisualStyleBackColor = true;
            chkInt3NoCurrentFlow.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt4NoCurrentFlow
            // 
            resources.ApplyResources(chkInt4NoCurrentFlow, "chkInt4NoCurrentFlow");
            chkInt4NoCurrentFlow.Name = "chkInt4NoCurrentFlow";
            chkInt4NoCurrentFlow.UseVisualStyleBackColor = true;
            chkInt4NoCurrentFlow.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt2GenerateException
            // 
            resources.ApplyResources(chkInt2GenerateException, "chkInt2GenerateException");
            chkInt2GenerateException.Name = "chkInt2GenerateException";
            chkInt2GenerateException.UseVisualStyleBackColor = true;
            chkInt2GenerateException.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt3GenerateException
            // 
            resources.ApplyResources(chkInt3GenerateException, "chkInt3GenerateException");
            chkInt3GenerateException.Name = "chkInt3GenerateException";
            chkInt3GenerateException.UseVisualStyleBackColor = true;
            chkInt3GenerateException.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // chkInt4GenerateException
            // 
            resources.ApplyResources(chkInt4GenerateException, "chkInt4GenerateException");
            chkInt4GenerateException.Name = "chkInt4GenerateException";
            chkInt4GenerateException.UseVisualStyleBackColor = true;
            chkInt4GenerateException.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // tabPageMotfConfig
            // 
            tabPageMotfConfig.Controls.Add(pnlRangeCheckMode);
            tabPageMotfConfig.Controls.Add(chkRangeCheckMode);
            tabPageMotfConfig.Controls.Add(label12);
            tabPageMotfConfig.Controls.Add(label11);
            tabPageMotfConfig.Controls.Add(label10);
            tabPageMotfConfig.Controls.Add(label9);
            tabPageMotfConfig.Controls.Add(cmbMotfDirection);
            tabPageMotfConfig.Controls.Add(cmbMotfMode);
            tabPageMotfConfig.Controls.Add(txtMotfCalibrationFactor);
            tabPageMotfConfig.Controls.Add(txtMotfGainFactor);
            tabPageMotfConfig.Controls.Add(chkMotfCapeable);
            resources.ApplyResources(tabPageMotfConfig, "tabPageMotfConfig");
            tabPageMotfConfig.Name = "tabPageMotfConfig";
            tabPageMotfConfig.UseVisualStyleBackColor = true;
            // 
            // pnlRangeCheckMode
            // 
            pnlRangeCheckMode.Controls.Add(cmbGalvoCommandRangeCheckModePort);
            pnlRangeCheckMode.Controls.Add(label27);
            pnlRangeCheckMode.Controls.Add(txtRangeCheckModeValue);
            pnlRangeCheckMode.Controls.Add(label26);
            resources.ApplyResources(pnlRangeCheckMode, "pnlRangeCheckMode");
            pnlRangeCheckMode.Name = "pnlRangeCheckMode";
            // 
            // cmbGalvoCommandRangeCheckModePort
            // 
            cmbGalvoCommandRangeCheckModePort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbGalvoCommandRangeCheckModePort.FormattingEnabled = true;
            resources.ApplyResources(cmbGalvoCommandRangeCheckModePort, "cmbGalvoCommandRangeCheckModePort");
            cmbGalvoCommandRangeCheckModePort.Name = "cmbGalvoCommandRangeCheckModePort";
            cmbGalvoCommandRangeCheckModePort.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label27
            // 
            resources.ApplyResources(label27, "label27");
            label27.Name = "label27";
            // 
            // txtRangeCheckModeValue
            // 
            txtRangeCheckModeValue.AcceptsTab = true;
            resources.ApplyResources(txtRangeCheckModeValue, "txtRangeCheckModeValue");
            txtRangeCheckModeValue.Name = "txtRangeCheckModeValue";
            txtRangeCheckModeValue.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtRangeCheckModeValue.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // label26
            // 
            resources.ApplyResources(label26, "label26");
            label26.Name = "label26";
            // 
            // chkRangeCheckMode
            // 
            resources.ApplyResources(chkRangeCheckMode, "chkRangeCheckMode");
            chkRangeCheckMode.Name = "chkRangeCheckMode";
            chkRangeCheckMode.UseVisualStyleBackColor = true;
            chkRangeCheckMode.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // cmbMotfDirection
            // 
            cmbMotfDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbMotfDirection.FormattingEnabled = true;
            resources.ApplyResources(cmbMotfDirection, "cmbMotfDirection");
            cmbMotfDirection.Name = "cmbMotfDirection";
            cmbMotfDirection.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // cmbMotfMode
            // 
            cmbMotfMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbMotfMode.FormattingEnabled = true;
            resources.ApplyResources(cmbMotfMode, "cmbMotfMode");
            cmbMotfMode.Name = "cmbMotfMode";
            cmbMotfMode.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // txtMotfCalibrationFactor
            // 
            resources.ApplyResources(txtMotfCalibrationFactor, "txtMotfCalibrationFactor");
            txtMotfCalibrationFactor.Name = "txtMotfCalibrationFactor";
            txtMotfCalibrationFactor.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtMotfCalibrationFactor.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // txtMotfGainFactor
            // 
            resources.ApplyResources(txtMotfGainFactor, "txtMotfGainFactor");
            txtMotfGainFactor.Name = "txtMotfGainFactor";
            txtMotfGainFactor.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtMotfGainFactor.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // chkMotfCapeable
            // 
            resources.ApplyResources(chkMotfCapeable, "chkMotfCapeable");
            chkMotfCapeable.Name = "chkMotfCapeable";
            chkMotfCapeable.UseVisualStyleBackColor = true;
            chkMotfCapeable.CheckedChanged += new System.EventHandler(AllCheckBoxCheckedChanged);
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(label34);
            tabPage3.Controls.Add(cmbIsrGenMode);
            tabPage3.Controls.Add(label33);
            tabPage3.Controls.Add(cmbMicroSteppingMode);
            tabPage3.Controls.Add(txtInitialZ);
            tabPage3.Controls.Add(cmbCommandGenerationMode);
            tabPage3.Controls.Add(txtInitialY);
            tabPage3.Controls.Add(lblISRgenMode);
            tabPage3.Controls.Add(txtInitialX);
            tabPage3.Controls.Add(label32);
            tabPage3.Controls.Add(label36);
            tabPage3.Controls.Add(label35);
            resources.ApplyResources(tabPage3, "tabPage3");
            tabPage3.Name = "tabPage3";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // label34
            // 
            resources.ApplyResources(label34, "label34");
            label34.Name = "label34";
            // 
            // cmbIsrGenMode
            // 
            cmbIsrGenMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cmbIsrGenMode, "cmbIsrGenMode");
            cmbIsrGenMode.FormattingEnabled = true;
            cmbIsrGenMode.Name = "cmbIsrGenMode";
            cmbIsrGenMode.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // label33
            // 
            resources.ApplyResources(label33, "label33");
            label33.Name = "label33";
            // 
            // cmbMicroSteppingMode
            // 
            cmbMicroSteppingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cmbMicroSteppingMode, "cmbMicroSteppingMode");
            cmbMicroSteppingMode.FormattingEnabled = true;
            cmbMicroSteppingMode.Name = "cmbMicroSteppingMode";
            cmbMicroSteppingMode.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // txtInitialZ
            // 
            resources.ApplyResources(txtInitialZ, "txtInitialZ");
            txtInitialZ.Name = "txtInitialZ";
            txtInitialZ.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtInitialZ.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // cmbCommandGenerationMode
            // 
            cmbCommandGenerationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCommandGenerationMode.FormattingEnabled = true;
            resources.ApplyResources(cmbCommandGenerationMode, "cmbCommandGenerationMode");
            cmbCommandGenerationMode.Name = "cmbCommandGenerationMode";
            cmbCommandGenerationMode.SelectedIndexChanged += new System.EventHandler(AllComboBoxSelectedIndexChanged);
            // 
            // txtInitialY
            // 
            resources.ApplyResources(txtInitialY, "txtInitialY");
            txtInitialY.Name = "txtInitialY";
            txtInitialY.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtInitialY.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // lblISRgenMode
            // 
            resources.ApplyResources(lblISRgenMode, "lblISRgenMode");
            lblISRgenMode.Name = "lblISRgenMode";
            // 
            // txtInitialX
            // 
            resources.ApplyResources(txtInitialX, "txtInitialX");
            txtInitialX.Name = "txtInitialX";
            txtInitialX.TextChanged += new System.EventHandler(AllTextBoxTextChanged);
            txtInitialX.Leave += new System.EventHandler(AllTextBoxLeave);
            // 
            // label32
            // 
            resources.ApplyResources(label32, "label32");
            label32.Name = "label32";
            // 
            // label36
            // 
            resources.ApplyResources(label36, "label36");
            label36.Name = "label36";
            // 
            // label35
            // 
            resources.ApplyResources(label35, "label35");
            label35.Name = "label35";
            // 
            // tabPageExternalPauseControlledPin
            // 
            tabPageExternalPauseControlledPin.Controls.Add(btnMoveDownExternalPausePin);
            tabPageExternalPauseControlledPin.Controls.Add(btnMoveUpExternalPausePin);
            tabPageExternalPauseControlledPin.Controls.Add(btnDeleteExternalPausePin);
            tabPageExternalPauseControlledPin.Controls.Add(btnAddExternalPausePin);
            tabPageExternalPauseControlledPin.Controls.Add(dgExternalPauseControlledPin);
            resources.ApplyResources(tabPageExternalPauseControlledPin, "tabPageExternalPauseControlledPin");
            tabPageExternalPauseControlledPin.Name = "tabPageExternalPauseControlledPin";
            tabPageExternalPauseControlledPin.UseVisualStyleBackColor = true;
            // 
            // btnMoveDownExternalPausePin
            // 
            resources.ApplyResources(btnMoveDownExternalPausePin, "btnMoveDownExternalPausePin");
            btnMoveDownExternalPausePin.Name = "btnMoveDownExternalPausePin";
            btnMoveDownExternalPausePin.UseVisualStyleBackColor = true;
            btnMoveDownExternalPausePin.Click += new System.EventHandler(btnMoveDownExternalPausePin_Click);
            // 
            // btnMoveUpExternalPausePin
            // 
            resources.ApplyResources(btnMoveUpExternalPausePin, "btnMoveUpExternalPausePin");
            btnMoveUpExternalPausePin.Name = "btnMoveUpExternalPausePin";
            btnMoveUpExternalPausePin.UseVisualStyleBackColor = true;
            btnMoveUpExternalPausePin.Click += new System.EventHandler(btnMoveUpExternalPausePin_Click);
            // 
            // btnDeleteExternalPausePin
            // 
            resources.ApplyResources(btnDeleteExternalPausePin, "btnDeleteExternalPausePin");
            btnDeleteExternalPausePin.Name = "btnDeleteExternalPausePin";
            btnDeleteExternalPausePin.UseVisualStyleBackColor = true;
            btnDeleteExternalPausePin.Click += new System.EventHandler(btnDeleteExternalPausePin_Click);
            // 
            // btnAddExternalPausePin
            // 
            resources.ApplyResources(btnAddExternalPausePin, "btnAddExternalPausePin");
            btnAddExternalPausePin.Name = "btnAddExternalPausePin";
            btnAddExternalPausePin.UseVisualStyleBackColor = true;
            btnAddExternalPausePin.Click += new System.EventHandler(btnAddExternalPausePin_Click);
            // 
            // dgExternalPauseControlledPin
            // 
            dgExternalPauseControlledPin.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(dgExternalPauseControlledPin, "dgExternalPauseControlledPin");
            dgExternalPauseControlledPin.Name = "dgExternalPauseControlledPin";
            dgExternalPauseControlledPin.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(dgExternalPauseControlledPin_UserDeletingRow);
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(outputsGroupBox);
            tabPage4.Controls.Add(inputsGroupBox);
            resources.ApplyResources(tabPage4, "tabPage4");
            tabPage4.Name = "tabPage4";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // outputsGroupBox
            // 
            outputsGroupBox.Controls.Add(tableLayoutPanel5);
            resources.ApplyResources(outputsGroupBox, "outputsGroupBox");
            outputsGroupBox.Name = "outputsGroupBox";
            outputsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(tableLayoutPanel5, "tableLayoutPanel5");
            tableLayoutPanel5.Controls.Add(panel16, 1, 5);
            tableLayoutPanel5.Controls.Add(panel13, 1, 3);
            tableLayoutPanel5.Controls.Add(panel12, 1, 2);
            tableLayoutPanel5.Controls.Add(panel11, 1, 1);
            tableLayoutPanel5.Controls.Add(panel10, 1, 0);
            tableLayoutPanel5.Controls.Add(label43, 0, 0);
            tableLayoutPanel5.Controls.Add(label44, 0, 1);
            tableLayoutPanel5.Controls.Add(label45, 0, 2);
            tableLayoutPanel5.Controls.Add(label46, 0, 3);
            tableLayoutPanel5.Controls.Add(label49, 0, 4);
            tableLayoutPanel5.Controls.Add(panel15, 1, 4);
            tableLayoutPanel5.Controls.Add(label50, 0, 5);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // panel16
            // 
            panel16.Controls.Add(radioExtausOutLow);
            panel16.Controls.Add(radioExtausOutHigh);
            resources.ApplyResources(panel16, "panel16");
            panel16.Name = "panel16";
            // 
            // radioExtausOutLow
            // 
            resources.ApplyResources(radioExtausOutLow, "radioExtausOutLow");
            radioExtausOutLow.Name = "radioExtausOutLow";
            radioExtausOutLow.TabStop = true;
            radioExtausOutLow.UseVisualStyleBackColor = true;
            radioExtausOutLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioExtausOutHigh
            // 
            resources.ApplyResources(radioExtausOutHigh, "radioExtausOutHigh");
            radioExtausOutHigh.Name = "radioExtausOutHigh";
            radioExtausOutHigh.TabStop = true;
            radioExtausOutHigh.UseVisualStyleBackColor = true;
            radioExtausOutHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel13
            // 
            panel13.Controls.Add(radioAuxJobActiveLow);
            panel13.Controls.Add(radioAuxJobActiveHigh);
            resources.ApplyResources(panel13, "panel13");
            panel13.Name = "panel13";
            // 
            // radioAuxJobActiveLow
            // 
            resources.ApplyResources(radioAuxJobActiveLow, "radioAuxJobActiveLow");
            radioAuxJobActiveLow.Name = "radioAuxJobActiveLow";
            radioAuxJobActiveLow.TabStop = true;
            radioAuxJobActiveLow.UseVisualStyleBackColor = true;
            radioAuxJobActiveLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxJobActiveHigh
            // 
            resources.ApplyResources(radioAuxJobActiveHigh, "radioAuxJobActiveHigh");
            radioAuxJobActiveHigh.Name = "radioAuxJobActiveHigh";
            radioAuxJobActiveHigh.TabStop = true;
            radioAuxJobActiveHigh.UseVisualStyleBackColor = true;
            radioAuxJobActiveHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel12
            // 
            panel12.Controls.Add(radioAuxLasingLow);
            panel12.Controls.Add(radioAuxLasingHigh);
            resources.ApplyResources(panel12, "panel12");
            panel12.Name = "panel12";
            // 
            // radioAuxLasingLow
            // 
            resources.ApplyResources(radioAuxLasingLow, "radioAuxLasingLow");
            radioAuxLasingLow.Name = "radioAuxLasingLow";
            radioAuxLasingLow.TabStop = true;
            radioAuxLasingLow.UseVisualStyleBackColor = true;
            radioAuxLasingLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxLasingHigh
            // 
            resources.ApplyResources(radioAuxLasingHigh, "radioAuxLasingHigh");
            radioAuxLasingHigh.Name = "radioAuxLasingHigh";
            radioAuxLasingHigh.TabStop = true;
            radioAuxLasingHigh.UseVisualStyleBackColor = true;
            radioAuxLasingHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel11
            // 
            panel11.Controls.Add(radioAuxReadyLow);
            panel11.Controls.Add(radioAuxReadyHigh);
            resources.ApplyResources(panel11, "panel11");
            panel11.Name = "panel11";
            // 
            // radioAuxReadyLow
            // 
            resources.ApplyResources(radioAuxReadyLow, "radioAuxReadyLow");
            radioAuxReadyLow.Name = "radioAuxReadyLow";
            radioAuxReadyLow.TabStop = true;
            radioAuxReadyLow.UseVisualStyleBackColor = true;
            radioAuxReadyLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxReadyHigh
            // 
            resources.ApplyResources(radioAuxReadyHigh, "radioAuxReadyHigh");
            radioAuxReadyHigh.Name = "radioAuxReadyHigh";
            radioAuxReadyHigh.TabStop = true;
            radioAuxReadyHigh.UseVisualStyleBackColor = true;
            radioAuxReadyHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel10
            // 
            panel10.Controls.Add(radioAuxBusyLow);
            panel10.Controls.Add(radioAuxBusyHigh);
            resources.ApplyResources(panel10, "panel10");
            panel10.Name = "panel10";
            // 
            // radioAuxBusyLow
            // 
            resources.ApplyResources(radioAuxBusyLow, "radioAuxBusyLow");
            radioAuxBusyLow.Name = "radioAuxBusyLow";
            radioAuxBusyLow.TabStop = true;
            radioAuxBusyLow.UseVisualStyleBackColor = true;
            radioAuxBusyLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxBusyHigh
            // 
            resources.ApplyResources(radioAuxBusyHigh, "radioAuxBusyHigh");
            radioAuxBusyHigh.Name = "radioAuxBusyHigh";
            radioAuxBusyHigh.TabStop = true;
            radioAuxBusyHigh.UseVisualStyleBackColor = true;
            radioAuxBusyHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // label43
            // 
            resources.ApplyResources(label43, "label43");
            label43.Name = "label43";
            // 
            // label44
            // 
            resources.ApplyResources(label44, "label44");
            label44.Name = "label44";
            // 
            // label45
            // 
            resources.ApplyResources(label45, "label45");
            label45.Name = "label45";
            // 
            // label46
            // 
            resources.ApplyResources(label46, "label46");
            label46.Name = "label46";
            // 
            // label49
            // 
            resources.ApplyResources(label49, "label49");
            label49.Name = "label49";
            // 
            // panel15
            // 
            panel15.Controls.Add(radioAuxGpoLow);
            panel15.Controls.Add(radioAuxGpoHigh);
            resources.ApplyResources(panel15, "panel15");
            panel15.Name = "panel15";
            // 
            // radioAuxGpoLow
            // 
            resources.ApplyResources(radioAuxGpoLow, "radioAuxGpoLow");
            radioAuxGpoLow.Name = "radioAuxGpoLow";
            radioAuxGpoLow.TabStop = true;
            radioAuxGpoLow.UseVisualStyleBackColor = true;
            radioAuxGpoLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxGpoHigh
            // 
            resources.ApplyResources(radioAuxGpoHigh, "radioAuxGpoHigh");
            radioAuxGpoHigh.Name = "radioAuxGpoHigh";
            radioAuxGpoHigh.TabStop = true;
            radioAuxGpoHigh.UseVisualStyleBackColor = true;
            radioAuxGpoHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // label50
            // 
            resources.ApplyResources(label50, "label50");
            label50.Name = "label50";
            // 
            // inputsGroupBox
            // 
            inputsGroupBox.Controls.Add(tableLayoutPanel4);
            resources.ApplyResources(inputsGroupBox, "inputsGroupBox");
            inputsGroupBox.Name = "inputsGroupBox";
            inputsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
            tableLayoutPanel4.Controls.Add(panel14, 1, 5);
            tableLayoutPanel4.Controls.Add(panel9, 1, 4);
            tableLayoutPanel4.Controls.Add(panel8, 1, 3);
            tableLayoutPanel4.Controls.Add(panel7, 1, 2);
            tableLayoutPanel4.Controls.Add(panel4, 1, 1);
            tableLayoutPanel4.Controls.Add(j, 0, 4);
            tableLayoutPanel4.Controls.Add(label39, 0, 1);
            tableLayoutPanel4.Controls.Add(label40, 0, 2);
            tableLayoutPanel4.Controls.Add(label41, 0, 3);
            tableLayoutPanel4.Controls.Add(AUX_ABORT_ISO, 0, 0);
            tableLayoutPanel4.Controls.Add(panel3, 1, 0);
            tableLayoutPanel4.Controls.Add(label48, 0, 5);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // panel14
            // 
            panel14.Controls.Add(radioLaserStatLow);
            panel14.Controls.Add(radioLaserStatHigh);
            resources.ApplyResources(panel14, "panel14");
            panel14.Name = "panel14";
            // 
            // radioLaserStatLow
            // 
            resources.ApplyResources(radioLaserStatLow, "radioLaserStatLow");
            radioLaserStatLow.Name = "radioLaserStatLow";
            radioLaserStatLow.TabStop = true;
            radioLaserStatLow.UseVisualStyleBackColor = true;
            radioLaserStatLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioLaserStatHigh
            // 
            resources.ApplyResources(radioLaserStatHigh, "radioLaserStatHigh");
            radioLaserStatHigh.Name = "radioLaserStatHigh";
            radioLaserStatHigh.TabStop = true;
            radioLaserStatHigh.UseVisualStyleBackColor = true;
            radioLaserStatHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel9
            // 
            panel9.Controls.Add(radioExtauxinLow);
            panel9.Controls.Add(radioExtauxinHigh);
            resources.ApplyResources(panel9, "panel9");
            panel9.Name = "panel9";
            // 
            // radioExtauxinLow
            // 
            resources.ApplyResources(radioExtauxinLow, "radioExtauxinLow");
            radioExtauxinLow.Name = "radioExtauxinLow";
            radioExtauxinLow.TabStop = true;
            radioExtauxinLow.UseVisualStyleBackColor = true;
            radioExtauxinLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioExtauxinHigh
            // 
            resources.ApplyResources(radioExtauxinHigh, "radioExtauxinHigh");
            radioExtauxinHigh.Name = "radioExtauxinHigh";
            radioExtauxinHigh.TabStop = true;
            radioExtauxinHigh.UseVisualStyleBackColor = true;
            radioExtauxinHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel8
            // 
            panel8.Controls.Add(radioAuxGpiIsoLow);
            panel8.Controls.Add(radioAuxGpiIsoHigh);
            resources.ApplyResources(panel8, "panel8");
            panel8.Name = "panel8";
            // 
            // radioAuxGpiIsoLow
            // 
            resources.ApplyResources(radioAuxGpiIsoLow, "radioAuxGpiIsoLow");
            radioAuxGpiIsoLow.Name = "radioAuxGpiIsoLow";
            radioAuxGpiIsoLow.TabStop = true;
            radioAuxGpiIsoLow.UseVisualStyleBackColor = true;
            radioAuxGpiIsoLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxGpiIsoHigh
            // 
            resources.ApplyResources(radioAuxGpiIsoHigh, "radioAuxGpiIsoHigh");
            radioAuxGpiIsoHigh.Name = "radioAuxGpiIsoHigh";
            radioAuxGpiIsoHigh.TabStop = true;
            radioAuxGpiIsoHigh.UseVisualStyleBackColor = true;
            radioAuxGpiIsoHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel7
            // 
            panel7.Controls.Add(radioAuxStartIsoLow);
            panel7.Controls.Add(radioAuxStartIsoHigh);
            resources.ApplyResources(panel7, "panel7");
            panel7.Name = "panel7";
            // 
            // radioAuxStartIsoLow
            // 
            resources.ApplyResources(radioAuxStartIsoLow, "radioAuxStartIsoLow");
            radioAuxStartIsoLow.Name = "radioAuxStartIsoLow";
            radioAuxStartIsoLow.TabStop = true;
            radioAuxStartIsoLow.UseVisualStyleBackColor = true;
            radioAuxStartIsoLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxStartIsoHigh
            // 
            resources.ApplyResources(radioAuxStartIsoHigh, "radioAuxStartIsoHigh");
            radioAuxStartIsoHigh.Name = "radioAuxStartIsoHigh";
            radioAuxStartIsoHigh.TabStop = true;
            radioAuxStartIsoHigh.UseVisualStyleBackColor = true;
            radioAuxStartIsoHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // panel4
            // 
            panel4.Controls.Add(radioStartIsoLow);
            panel4.Controls.Add(radioStartIsoHigh);
            resources.ApplyResources(panel4, "panel4");
            panel4.Name = "panel4";
            // 
            // radioStartIsoLow
            // 
            resources.ApplyResources(radioStartIsoLow, "radioStartIsoLow");
            radioStartIsoLow.Name = "radioStartIsoLow";
            radioStartIsoLow.TabStop = true;
            radioStartIsoLow.UseVisualStyleBackColor = true;
            radioStartIsoLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioStartIsoHigh
            // 
            resources.ApplyResources(radioStartIsoHigh, "radioStartIsoHigh");
            radioStartIsoHigh.Name = "radioStartIsoHigh";
            radioStartIsoHigh.TabStop = true;
            radioStartIsoHigh.UseVisualStyleBackColor = true;
            radioStartIsoHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // j
            // 
            resources.ApplyResources(j, "j");
            j.Name = "j";
            // 
            // label39
            // 
            resources.ApplyResources(label39, "label39");
            label39.Name = "label39";
            // 
            // label40
            // 
            resources.ApplyResources(label40, "label40");
            label40.Name = "label40";
            // 
            // label41
            // 
            resources.ApplyResources(label41, "label41");
            label41.Name = "label41";
            // 
            // AUX_ABORT_ISO
            // 
            resources.ApplyResources(AUX_ABORT_ISO, "AUX_ABORT_ISO");
            AUX_ABORT_ISO.Name = "AUX_ABORT_ISO";
            // 
            // panel3
            // 
            panel3.Controls.Add(radioAuxAbortIsoLow);
            panel3.Controls.Add(radioAuxAbortIsoHigh);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // radioAuxAbortIsoLow
            // 
            resources.ApplyResources(radioAuxAbortIsoLow, "radioAuxAbortIsoLow");
            radioAuxAbortIsoLow.Name = "radioAuxAbortIsoLow";
            radioAuxAbortIsoLow.TabStop = true;
            radioAuxAbortIsoLow.UseVisualStyleBackColor = true;
            radioAuxAbortIsoLow.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // radioAuxAbortIsoHigh
            // 
            resources.ApplyResources(radioAuxAbortIsoHigh, "radioAuxAbortIsoHigh");
            radioAuxAbortIsoHigh.Name = "radioAuxAbortIsoHigh";
            radioAuxAbortIsoHigh.TabStop = true;
            radioAuxAbortIsoHigh.UseVisualStyleBackColor = true;
            radioAuxAbortIsoHigh.Click += new System.EventHandler(AllRadioButtonCheckedChanged);
            // 
            // label48
            // 
            resources.ApplyResources(label48, "label48");
            label48.Name = "label48";
            // 
            // textBoxErrors
            // 
            textBoxErrors.ContainerControl = this;
            // 
            // ControlConfigurationPropertyPagesSMC
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tabControlControlConfig);
            Name = "ControlConfigurationPropertyPagesSMC";
            tableLayoutPanel2.ResumeLayout(false);
            tabControlControlConfig.ResumeLayout(false);
            tabPageControlConfig.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPage1.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            grbHead1.ResumeLayout(false);
            grbHead1.PerformLayout();
            grbCamera.ResumeLayout(false);
            grbCamera.PerformLayout();
            grbSyncMasterConfig.ResumeLayout(false);
            grbSyncMasterConfig.PerformLayout();
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel6.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tabPageMotfConfig.ResumeLayout(false);
            tabPageMotfConfig.PerformLayout();
            pnlRangeCheckMode.ResumeLayout(false);
            pnlRangeCheckMode.PerformLayout();
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            tabPageExternalPauseControlledPin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgExternalPauseControlledPin)).EndInit();
            tabPage4.ResumeLayout(false);
            outputsGroupBox.ResumeLayout(false);
            tableLayoutPanel5.ResumeLayout(false);
            panel16.ResumeLayout(false);
            panel16.PerformLayout();
            panel13.ResumeLayout(false);
            panel13.PerformLayout();
            panel12.ResumeLayout(false);
            panel12.PerformLayout();
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            panel10.ResumeLayout(false);
            panel10.PerformLayout();
            panel15.ResumeLayout(false);
            panel15.PerformLayout();
            inputsGroupBox.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            panel14.ResumeLayout(false);
            panel14.PerformLayout();
            panel9.ResumeLayout(false);
            panel9.PerformLayout();
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(textBoxErrors)).EndInit();
            ResumeLayout(false);
        }
    }
}

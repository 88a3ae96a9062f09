using WelveVex.ScanDevice.LightningII.HardwareConfiguration;

namespace WelveVex.ScanDevice.LightningII
{
    internal partial class LightningIIConfigurationDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightningIIConfigurationDialog));
            this.tabConConfiguration = new System.Windows.Forms.TabControl();
            this.tabTransformation = new System.Windows.Forms.TabPage();
            this.label87 = new System.Windows.Forms.Label();
            this.label86 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtCorrectionTableFile = new System.Windows.Forms.TextBox();
            this.lblCorrectionTableFile = new System.Windows.Forms.Label();
            this.txtFullFieldAngle = new System.Windows.Forms.TextBox();
            this.lblFullFieldAngle = new System.Windows.Forms.Label();
            this.txtFocalLength = new System.Windows.Forms.TextBox();
            this.lblFocalLength = new System.Windows.Forms.Label();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.grpGeneralLasers = new System.Windows.Forms.GroupBox();
            this.label91 = new System.Windows.Forms.Label();
            this.label90 = new System.Windows.Forms.Label();
            this.lblFallTime = new System.Windows.Forms.Label();
            this.txtOutRiseTime = new System.Windows.Forms.TextBox();
            this.txtOutFallTime = new System.Windows.Forms.TextBox();
            this.lblRiseTime = new System.Windows.Forms.Label();
            this.grpBoxLaserOffParams = new System.Windows.Forms.GroupBox();
            this.label107 = new System.Windows.Forms.Label();
            this.label109 = new System.Windows.Forms.Label();
            this.label110 = new System.Windows.Forms.Label();
            this.txtLaserOffPWMWidth = new System.Windows.Forms.TextBox();
            this.txtLaserOffPWMFrequency = new System.Windows.Forms.TextBox();
            this.txtLaserOffPower = new System.Windows.Forms.TextBox();
            this.lblLaserOffPulseWidth = new System.Windows.Forms.Label();
            this.lblLaserOffFreq = new System.Windows.Forms.Label();
            this.lblLaserOffPower = new System.Windows.Forms.Label();
            this.grpBoxLaserVector = new System.Windows.Forms.GroupBox();
            this.label106 = new System.Windows.Forms.Label();
            this.label99 = new System.Windows.Forms.Label();
            this.label100 = new System.Windows.Forms.Label();
            this.label101 = new System.Windows.Forms.Label();
            this.txtVelocity = new System.Windows.Forms.TextBox();
            this.txtPWMWidth = new System.Windows.Forms.TextBox();
            this.txtVectorPWMFrequency = new System.Windows.Forms.TextBox();
            this.txtLaserVectorPower = new System.Windows.Forms.TextBox();
            this.lblLaserVectorMarkSpeed = new System.Windows.Forms.Label();
            this.lblLaserVectorPulseWidth = new System.Windows.Forms.Label();
            this.lblLaserVectorFreq = new System.Windows.Forms.Label();
            this.lblLaserVectorPower = new System.Windows.Forms.Label();
            this.grpPulsLaser = new System.Windows.Forms.GroupBox();
            this.label98 = new System.Windows.Forms.Label();
            this.label97 = new System.Windows.Forms.Label();
            this.label96 = new System.Windows.Forms.Label();
            this.txtPulseLaserPulseWidth = new System.Windows.Forms.TextBox();
            this.txtPulseLaserPower = new System.Windows.Forms.TextBox();
            this.txtLaserOffTime = new System.Windows.Forms.TextBox();
            this.txtCount = new System.Windows.Forms.TextBox();
            this.lblPulseLaserPulseWidth = new System.Windows.Forms.Label();
            this.lblPulseLaserPower = new System.Windows.Forms.Label();
            this.lblLaserOffTime = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.tabShape = new System.Windows.Forms.TabPage();
            this.pnlVector = new System.Windows.Forms.Panel();
            this.txtBreakAngle = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblBreakAngle = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.txtVectorLaserOffAdjust = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtVectorLaserOnAdjust = new System.Windows.Forms.TextBox();
            this.txtMaxAccelrationRatio = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtVertexSettleTC = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.txtVectorMaxRadialError = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.lblVectorLaserOffAdjust = new System.Windows.Forms.Label();
            this.lblVectorMaxAccelRatio = new System.Windows.Forms.Label();
            this.lblVectorLaserOnAdjust = new System.Windows.Forms.Label();
            this.lblVectorAckEvent = new System.Windows.Forms.Label();
            this.lblVectorAckType = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtVectorLinkRate = new System.Windows.Forms.TextBox();
            this.txtMidVelocity = new System.Windows.Forms.TextBox();
            this.txtVectorLinkSettleTC = new System.Windows.Forms.TextBox();
            this.txtAccelaration = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtEndVelocity = new System.Windows.Forms.TextBox();
            this.lblVectorLinkRate = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblVectorLinkSettleTC = new System.Windows.Forms.Label();
            this.lblMidMarkSpeed = new System.Windows.Forms.Label();
            this.lblAccel = new System.Windows.Forms.Label();
            this.cmbVectorAckEvent = new System.Windows.Forms.ComboBox();
            this.cmbVectorAckType = new System.Windows.Forms.ComboBox();
            this.lblVertexSettleTC = new System.Windows.Forms.Label();
            this.cmbVectorMode = new System.Windows.Forms.ComboBox();
            this.lblMaxRadialError = new System.Windows.Forms.Label();
            this.lblEndMarkSpeed = new System.Windows.Forms.Label();
            this.lblVectorMode = new System.Windows.Forms.Label();
            this.lstShapeParams = new System.Windows.Forms.ListBox();
            this.pnlSpiral = new System.Windows.Forms.Panel();
            this.label60 = new System.Windows.Forms.Label();
            this.txtSpiralDeltaRadius = new System.Windows.Forms.TextBox();
            this.lblSpiralPitch = new System.Windows.Forms.Label();
            this.cmbDirection = new System.Windows.Forms.ComboBox();
            this.txtNumStarts = new System.Windows.Forms.TextBox();
            this.lblNumStarts = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.txtSpiralLinkError = new System.Windows.Forms.TextBox();
            this.lblSpiralLinkError = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.txtSpiralLinkSettleTC = new System.Windows.Forms.TextBox();
            this.txtSpiralMaxAccelRatio = new System.Windows.Forms.TextBox();
            this.label67 = new System.Windows.Forms.Label();
            this.txtSpiralMaxFrequencyRatio = new System.Windows.Forms.TextBox();
            this.label68 = new System.Windows.Forms.Label();
            this.txtSpiralMaxVelocity = new System.Windows.Forms.TextBox();
            this.lblSpiralLinkSettleTC = new System.Windows.Forms.Label();
            this.lblSpiralMaxAccelRatio = new System.Windows.Forms.Label();
            this.lblDirection = new System.Windows.Forms.Label();
            this.lblSpiralAckEvent = new System.Windows.Forms.Label();
            this.lblSpiralAckType = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.txtSpiralLinkRate = new System.Windows.Forms.TextBox();
            this.txtSpiralMaxRadius = new System.Windows.Forms.TextBox();
            this.txtStartAngle = new System.Windows.Forms.TextBox();
            this.label76 = new System.Windows.Forms.Label();
            this.txtSpiralMinRadius = new System.Windows.Forms.TextBox();
            this.lblSpiralLinkRate = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.lblSpiralOuterRadius = new System.Windows.Forms.Label();
            this.lblSpiralStartAngle = new System.Windows.Forms.Label();
            this.cmbSpiralAckEvent = new System.Windows.Forms.ComboBox();
            this.cmbSpiralAckType = new System.Windows.Forms.ComboBox();
            this.lblSpiralMaxFreqRatio = new System.Windows.Forms.Label();
            this.cmbSpiralMode = new System.Windows.Forms.ComboBox();
            this.lblSpiralMarkSpeed = new System.Windows.Forms.Label();
            this.lblSpiralInnerRadius = new System.Windows.Forms.Label();
            this.lblSpiralMode = new System.Windows.Forms.Label();
            this.pnlCircle = new System.Windows.Forms.Panel();
            this.txtFRevPerCircle = new System.Windows.Forms.TextBox();
            this.lblCircleFRevPerCircle = new System.Windows.Forms.Label();
            this.txtCircleStartAngle = new System.Windows.Forms.TextBox();
            this.lblCircleStartAngle = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.txtDeltaZ = new System.Windows.Forms.TextBox();
            this.lblDeltaZ = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.txtCircleLinkError = new System.Windows.Forms.TextBox();
            this.lblCircleLinkError = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.txtCircleLinkRate = new System.Windows.Forms.TextBox();
            this.lblCircleLinkRate = new System.Windows.Forms.Label();
            this.txtCircleSettleTC = new System.Windows.Forms.TextBox();
            this.txtRevsPerCircle = new System.Windows.Forms.TextBox();
            this.txtCircleMaxAccelRatio = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtMaxFrequencyRatio = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.txtCircleMaxVelocity = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.lblCircleSettleTC = new System.Windows.Forms.Label();
            this.lblCircleMaxAccelRatio = new System.Windows.Forms.Label();
            this.lblRepetitionsPerCircle = new System.Windows.Forms.Label();
            this.lblCircleAckEvent = new System.Windows.Forms.Label();
            this.lblCirlceAckType = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.txtLinkRateOfCircle = new System.Windows.Forms.TextBox();
            this.txtMaxRadius = new System.Windows.Forms.TextBox();
            this.txtCircleLinkSettleTC = new System.Windows.Forms.TextBox();
            this.txtDeltaRadius = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.txtMinRadius = new System.Windows.Forms.TextBox();
            this.lblLinkRateOfCircle = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.lblCircleLinkSettleTC = new System.Windows.Forms.Label();
            this.lblCircleOuterRadius = new System.Windows.Forms.Label();
            this.lblCirclePitch = new System.Windows.Forms.Label();
            this.cmbCircleAckEvent = new System.Windows.Forms.ComboBox();
            this.cmbCircleAckType = new System.Windows.Forms.ComboBox();
            this.lblCircleMaxFreqRatio = new System.Windows.Forms.Label();
            this.cmbCircleMode = new System.Windows.Forms.ComboBox();
            this.lblCircleMarkSpeed = new System.Windows.Forms.Label();
            this.lblCircleInnerRadius = new System.Windows.Forms.Label();
            this.lblCirlceMode = new System.Windows.Forms.Label();
            this.pnlPoint = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPointVelocity = new System.Windows.Forms.TextBox();
            this.txtPointLinkError = new System.Windows.Forms.TextBox();
            this.txtPointLaserOnAdjust = new System.Windows.Forms.TextBox();
            this.txtPointLinkSettleTC = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtPointLinkRate = new System.Windows.Forms.TextBox();
            this.lblPointMarkSpeed = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblPointLaserOnAdjust = new System.Windows.Forms.Label();
            this.lblPointLinkError = new System.Windows.Forms.Label();
            this.lblPointLinkSettleTC = new System.Windows.Forms.Label();
            this.cmbPointAckEvent = new System.Windows.Forms.ComboBox();
            this.cmbPointAckType = new System.Windows.Forms.ComboBox();
            this.lblPointAckEvent = new System.Windows.Forms.Label();
            this.cmbPointMode = new System.Windows.Forms.ComboBox();
            this.lblPointAckType = new System.Windows.Forms.Label();
            this.lblPointLinkRate = new System.Windows.Forms.Label();
            this.lblPointMode = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tabConConfiguration.SuspendLayout();
            this.tabTransformation.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.grpGeneralLasers.SuspendLayout();
            this.grpBoxLaserOffParams.SuspendLayout();
            this.grpBoxLaserVector.SuspendLayout();
            this.grpPulsLaser.SuspendLayout();
            this.tabShape.SuspendLayout();
            this.pnlVector.SuspendLayout();
            this.pnlSpiral.SuspendLayout();
            this.pnlCircle.SuspendLayout();
            this.pnlPoint.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabConConfiguration
            // 
            this.tabConConfiguration.Controls.Add(this.tabTransformation);
            this.tabConConfiguration.Controls.Add(this.tabGeneral);
            this.tabConConfiguration.Controls.Add(this.tabShape);
            resources.ApplyResources(this.tabConConfiguration, "tabConConfiguration");
            this.tabConConfiguration.Name = "tabConConfiguration";
            this.tabConConfiguration.SelectedIndex = 0;
            // 
            // tabTransformation
            // 
            this.tabTransformation.Controls.Add(this.label87);
            this.tabTransformation.Controls.Add(this.label86);
            this.tabTransformation.Controls.Add(this.btnBrowse);
            this.tabTransformation.Controls.Add(this.txtCorrectionTableFile);
            this.tabTransformation.Controls.Add(this.lblCorrectionTableFile);
            this.tabTransformation.Controls.Add(this.txtFullFieldAngle);
            this.tabTransformation.Controls.Add(this.lblFullFieldAngle);
            this.tabTransformation.Controls.Add(this.txtFocalLength);
            this.tabTransformation.Controls.Add(this.lblFocalLength);
            resources.ApplyResources(this.tabTransformation, "tabTransformation");
            this.tabTransformation.Name = "tabTransformation";
            this.tabTransformation.UseVisualStyleBackColor = true;
            // 
            // label87
            // 
            resources.ApplyResources(this.label87, "label87");
            this.label87.Name = "label87";
            // 
            // label86
            // 
            resources.ApplyResources(this.label86, "label86");
            this.label86.Name = "label86";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtCorrectionTableFile
            // 
            resources.ApplyResources(this.txtCorrectionTableFile, "txtCorrectionTableFile");
            this.txtCorrectionTableFile.Name = "txtCorrectionTableFile";
            this.txtCorrectionTableFile.ReadOnly = true;
            // 
            // lblCorrectionTableFile
            // 
            resources.ApplyResources(this.lblCorrectionTableFile, "lblCorrectionTableFile");
            this.lblCorrectionTableFile.Name = "lblCorrectionTableFile";
            // 
            // txtFullFieldAngle
            // 
            resources.ApplyResources(this.txtFullFieldAngle, "txtFullFieldAngle");
            this.txtFullFieldAngle.Name = "txtFullFieldAngle";
            // 
            // lblFullFieldAngle
            // 
            resources.ApplyResources(this.lblFullFieldAngle, "lblFullFieldAngle");
            this.lblFullFieldAngle.Name = "lblFullFieldAngle";
            // 
            // txtFocalLength
            // 
            resources.ApplyResources(this.txtFocalLength, "txtFocalLength");
            this.txtFocalLength.Name = "txtFocalLength";
            // 
            // lblFocalLength
            // 
            resources.ApplyResources(this.lblFocalLength, "lblFocalLength");
            this.lblFocalLength.Name = "lblFocalLength";
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.grpGeneralLasers);
            this.tabGeneral.Controls.Add(this.grpBoxLaserOffParams);
            this.tabGeneral.Controls.Add(this.grpBoxLaserVector);
            this.tabGeneral.Controls.Add(this.grpPulsLaser);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // grpGeneralLasers
            // 
            this.grpGeneralLasers.Controls.Add(this.label91);
            this.grpGeneralLasers.Controls.Add(this.label90);
            this.grpGeneralLasers.Controls.Add(this.lblFallTime);
            this.grpGeneralLasers.Controls.Add(this.txtOutRiseTime);
            this.grpGeneralLasers.Controls.Add(this.txtOutFallTime);
            this.grpGeneralLasers.Controls.Add(this.lblRiseTime);
            resources.ApplyResources(this.grpGeneralLasers, "grpGeneralLasers");
            this.grpGeneralLasers.Name = "grpGeneralLasers";
            this.grpGeneralLasers.TabStop = false;
            // 
            // label91
            // 
            resources.ApplyResources(this.label91, "label91");
            this.label91.Name = "label91";
            // 
            // label90
            // 
            resources.ApplyResources(this.label90, "label90");
            this.label90.Name = "label90";
            // 
            // lblFallTime
            // 
            resources.ApplyResources(this.lblFallTime, "lblFallTime");
            this.lblFallTime.Name = "lblFallTime";
            // 
            // txtOutRiseTime
            // 
            resources.ApplyResources(this.txtOutRiseTime, "txtOutRiseTime");
            this.txtOutRiseTime.Name = "txtOutRiseTime";
            // 
            // txtOutFallTime
            // 
            resources.ApplyResources(this.txtOutFallTime, "txtOutFallTime");
            this.txtOutFallTime.Name = "txtOutFallTime";
            // 
            // lblRiseTime
            // 
            resources.ApplyResources(this.lblRiseTime, "lblRiseTime");
            this.lblRiseTime.Name = "lblRiseTime";
            // 
            // grpBoxLaserOffParams
            // 
            this.grpBoxLaserOffParams.Controls.Add(this.label107);
            this.grpBoxLaserOffParams.Controls.Add(this.label109);
            this.grpBoxLaserOffParams.Controls.Add(this.label110);
            this.grpBoxLaserOffParams.Controls.Add(this.txtLaserOffPWMWidth);
            this.grpBoxLaserOffParams.Controls.Add(this.txtLaserOffPWMFrequency);
            this.grpBoxLaserOffParams.Controls.Add(this.txtLaserOffPower);
            this.grpBoxLaserOffParams.Controls.Add(this.lblLaserOffPulseWidth);
            this.grpBoxLaserOffParams.Controls.Add(this.lblLaserOffFreq);
            this.grpBoxLaserOffParams.Controls.Add(this.lblLaserOffPower);
            resources.ApplyResources(this.grpBoxLaserOffParams, "grpBoxLaserOffParams");
            this.grpBoxLaserOffParams.Name = "grpBoxLaserOffParams";
            this.grpBoxLaserOffParams.TabStop = false;
            // 
            // label107
            // 
            resources.ApplyResources(this.label107, "label107");
            this.label107.Name = "label107";
            // 
            // label109
            // 
            resources.ApplyResources(this.label109, "label109");
            this.label109.Name = "label109";
            // 
            // label110
            // 
            resources.ApplyResources(this.label110, "label110");
            this.label110.Name = "label110";
            // 
            // txtLaserOffPWMWidth
            // 
            resources.ApplyResources(this.txtLaserOffPWMWidth, "txtLaserOffPWMWidth");
            this.txtLaserOffPWMWidth.Name = "txtLaserOffPWMWidth";
            // 
            // txtLaserOffPWMFrequency
            // 
            resources.ApplyResources(this.txtLaserOffPWMFrequency, "txtLaserOffPWMFrequency");
            this.txtLaserOffPWMFrequency.Name = "txtLaserOffPWMFrequency";
            // 
            // txtLaserOffPower
            // 
            resources.ApplyResources(this.txtLaserOffPower, "txtLaserOffPower");
            this.txtLaserOffPower.Name = "txtLaserOffPower";
            // 
            // lblLaserOffPulseWidth
            // 
            resources.ApplyResources(this.lblLaserOffPulseWidth, "lblLaserOffPulseWidth");
            this.lblLaserOffPulseWidth.Name = "lblLaserOffPulseWidth";
            // 
            // lblLaserOffFreq
            // 
            resources.ApplyResources(this.lblLaserOffFreq, "lblLaserOffFreq");
            this.lblLaserOffFreq.Name = "lblLaserOffFreq";
            // 
            // lblLaserOffPower
            // 
            resources.ApplyResources(this.lblLaserOffPower, "lblLaserOffPower");
            this.lblLaserOffPower.Name = "lblLaserOffPower";
            // 
            // grpBoxLaserVector
            // 
            this.grpBoxLaserVector.Controls.Add(this.label106);
            this.grpBoxLaserVector.Controls.Add(this.label99);
            this.grpBoxLaserVector.Controls.Add(this.label100);
            this.grpBoxLaserVector.Controls.Add(this.label101);
            this.grpBoxLaserVector.Controls.Add(this.txtVelocity);
            this.grpBoxLaserVector.Controls.Add(this.txtPWMWidth);
            this.grpBoxLaserVector.Controls.Add(this.txtVectorPWMFrequency);
            this.grpBoxLaserVector.Controls.Add(this.txtLaserVectorPower);
            this.grpBoxLaserVector.Controls.Add(this.lblLaserVectorMarkSpeed);
            this.grpBoxLaserVector.Controls.Add(this.lblLaserVectorPulseWidth);
            this.grpBoxLaserVector.Controls.Add(this.lblLaserVectorFreq);
            this.grpBoxLaserVector.Controls.Add(this.lblLaserVectorPower);
            resources.ApplyResources(this.grpBoxLaserVector, "grpBoxLaserVector");
            this.grpBoxLaserVector.Name = "grpBoxLaserVector";
            this.grpBoxLaserVector.TabStop = false;
            // 
            // label106
            // 
            resources.ApplyResources(this.label106, "label106");
            this.label106.Name = "label106";
            // 
            // label99
            // 
            resources.ApplyResources(this.label99, "label99");
            this.label99.Name = "label99";
            // 
            // label100
            // 
            resources.ApplyResources(this.label100, "label100");
            this.label100.Name = "label100";
            // 
            // label101
            // 
            resources.ApplyResources(this.label101, "label101");
            this.label101.Name = "label101";
            // 
            // txtVelocity
            // 
            resources.ApplyResources(this.txtVelocity, "txtVelocity");
            this.txtVelocity.Name = "txtVelocity";
            // 
            // txtPWMWidth
            // 
            resources.ApplyResources(this.txtPWMWidth, "txtPWMWidth");
            this.txtPWMWidth.Name = "txtPWMWidth";
            // 
            // txtVectorPWMFrequency
            // 
            resources.ApplyResources(this.txtVectorPWMFrequency, "txtVectorPWMFrequency");
            this.txtVectorPWMFrequency.Name = "txtVectorPWMFrequency";
            // 
            // txtLaserVectorPower
            // 
            resources.ApplyResources(this.txtLaserVectorPower, "txtLaserVectorPower");
            this.txtLaserVectorPower.Name = "txtLaserVectorPower";
            // 
            // lblLaserVectorMarkSpeed
            // 
            resources.ApplyResources(this.lblLaserVectorMarkSpeed, "lblLaserVectorMarkSpeed");
            this.lblLaserVectorMarkSpeed.Name = "lblLaserVectorMarkSpeed";
            // 
            // lblLaserVectorPulseWidth
            // 
            resources.ApplyResources(this.lblLaserVectorPulseWidth, "lblLaserVectorPulseWidth");
            this.lblLaserVectorPulseWidth.Name = "lblLaserVectorPulseWidth";
            // 
            // lblLaserVectorFreq
            // 
            resources.ApplyResources(this.lblLaserVectorFreq, "lblLaserVectorFreq");
            this.lblLaserVectorFreq.Name = "lblLaserVectorFreq";
            // 
            // lblLaserVectorPower
            // 
            resources.ApplyResources(this.lblLaserVectorPower, "lblLaserVectorPower");
            this.lblLaserVectorPower.Name = "lblLaserVectorPower";
            // 
            // grpPulsLaser
            // 
            this.grpPulsLaser.Controls.Add(this.label98);
            this.grpPulsLaser.Controls.Add(this.label97);
            this.grpPulsLaser.Controls.Add(this.label96);
            this.grpPulsLaser.Controls.Add(this.txtPulseLaserPulseWidth);
            this.grpPulsLaser.Controls.Add(this.txtPulseLaserPower);
            this.grpPulsLaser.Controls.Add(this.txtLaserOffTime);
            this.grpPulsLaser.Controls.Add(this.txtCount);
            this.grpPulsLaser.Controls.Add(this.lblPulseLaserPulseWidth);
            this.grpPulsLaser.Controls.Add(this.lblPulseLaserPower);
            this.grpPulsLaser.Controls.Add(this.lblLaserOffTime);
            this.grpPulsLaser.Controls.Add(this.lblCount);
            resources.ApplyResources(this.grpPulsLaser, "grpPulsLaser");
            this.grpPulsLaser.Name = "grpPulsLaser";
            this.grpPulsLaser.TabStop = false;
            // 
            // label98
            // 
            resources.ApplyResources(this.label98, "label98");
            this.label98.Name = "label98";
            // 
            // label97
            // 
            resources.ApplyResources(this.label97, "label97");
            this.label97.Name = "label97";
            // 
            // label96
            // 
            resources.ApplyResources(this.label96, "label96");
            this.label96.Name = "label96";
            // 
            // txtPulseLaserPulseWidth
            // 
            resources.ApplyResources(this.txtPulseLaserPulseWidth, "txtPulseLaserPulseWidth");
            this.txtPulseLaserPulseWidth.Name = "txtPulseLaserPulseWidth";
            // 
            // txtPulseLaserPower
            // 
            resources.ApplyResources(this.txtPulseLaserPower, "txtPulseLaserPower");
            this.txtPulseLaserPower.Name = "txtPulseLaserPower";
            // 
            // txtLaserOffTime
            // 
            resources.ApplyResources(this.txtLaserOffTime, "txtLaserOffTime");
            this.txtLaserOffTime.Name = "txtLaserOffTime";
            // 
            // txtCount
            // 
            resources.ApplyResources(this.txtCount, "txtCount");
            this.txtCount.Name = "txtCount";
            // 
            // lblPulseLaserPulseWidth
            // 
            resources.ApplyResources(this.lblPulseLaserPulseWidth, "lblPulseLaserPulseWidth");
            this.lblPulseLaserPulseWidth.Name = "lblPulseLaserPulseWidth";
            // 
            // lblPulseLaserPower
            // 
            resources.ApplyResources(this.lblPulseLaserPower, "lblPulseLaserPower");
            this.lblPulseLaserPower.Name = "lblPulseLaserPower";
            // 
            // lblLaserOffTime
            // 
            resources.ApplyResources(this.lblLaserOffTime, "lblLaserOffTime");
            this.lblLaserOffTime.Name = "lblLaserOffTime";
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // tabShape
            // 
            this.tabShape.Controls.Add(this.pnlVector);
            this.tabShape.Controls.Add(this.lstShapeParams);
            this.tabShape.Controls.Add(this.pnlSpiral);
            this.tabShape.Controls.Add(this.pnlCircle);
            this.tabShape.Controls.Add(this.pnlPoint);
            resources.ApplyResources(this.tabShape, "tabShape");
            this.tabShape.Name = "tabShape";
            this.tabShape.UseVisualStyleBackColor = true;
            // 
            // pnlVector
            // 
            this.pnlVector.Controls.Add(this.txtBreakAngle);
            this.pnlVector.Controls.Add(this.label6);
            this.pnlVector.Controls.Add(this.lblBreakAngle);
            this.pnlVector.Controls.Add(this.label33);
            this.pnlVector.Controls.Add(this.txtVectorLaserOffAdjust);
            this.pnlVector.Controls.Add(this.label25);
            this.pnlVector.Controls.Add(this.txtVectorLaserOnAdjust);
            this.pnlVector.Controls.Add(this.txtMaxAccelrationRatio);
            this.pnlVector.Controls.Add(this.label3);
            this.pnlVector.Controls.Add(this.txtVertexSettleTC);
            this.pnlVector.Controls.Add(this.label32);
            this.pnlVector.Controls.Add(this.txtVectorMaxRadialError);
            this.pnlVector.Controls.Add(this.label31);
            this.pnlVector.Controls.Add(this.lblVectorLaserOffAdjust);
            this.pnlVector.Controls.Add(this.lblVectorMaxAccelRatio);
            this.pnlVector.Controls.Add(this.lblVectorLaserOnAdjust);
            this.pnlVector.Controls.Add(this.lblVectorAckEvent);
            this.pnlVector.Controls.Add(this.lblVectorAckType);
            this.pnlVector.Controls.Add(this.label4);
            this.pnlVector.Controls.Add(this.txtVectorLinkRate);
            this.pnlVector.Controls.Add(this.txtMidVelocity);
            this.pnlVector.Controls.Add(this.txtVectorLinkSettleTC);
            this.pnlVector.Controls.Add(this.txtAccelaration);
            this.pnlVector.Controls.Add(this.label5);
            this.pnlVector.Controls.Add(this.txtEndVelocity);
            this.pnlVector.Controls.Add(this.lblVectorLinkRate);
            this.pnlVector.Controls.Add(this.label7);
            this.pnlVector.Controls.Add(this.lblVectorLinkSettleTC);
            this.pnlVector.Controls.Add(this.lblMidMarkSpeed);
            this.pnlVector.Controls.Add(this.lblAccel);
            this.pnlVector.Controls.Add(this.cmbVectorAckEvent);
            this.pnlVector.Controls.Add(this.cmbVectorAckType);
            this.pnlVector.Controls.Add(this.lblVertexSettleTC);
            this.pnlVector.Controls.Add(this.cmbVectorMode);
            this.pnlVector.Controls.Add(this.lblMaxRadialError);
            this.pnlVector.Controls.Add(this.lblEndMarkSpeed);
            this.pnlVector.Controls.Add(this.lblVectorMode);
            resources.ApplyResources(this.pnlVector, "pnlVector");
            this.pnlVector.Name = "pnlVector";
            // 
            // txtBreakAngle
            // 
            resources.ApplyResources(this.txtBreakAngle, "txtBreakAngle");
            this.txtBreakAngle.Name = "txtBreakAngle";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblBreakAngle
            // 
            resources.ApplyResources(this.lblBreakAngle, "lblBreakAngle");
            this.lblBreakAngle.Name = "lblBreakAngle";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // txtVectorLaserOffAdjust
            // 
            resources.ApplyResources(this.txtVectorLaserOffAdjust, "txtVectorLaserOffAdjust");
            this.txtVectorLaserOffAdjust.Name = "txtVectorLaserOffAdjust";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // txtVectorLaserOnAdjust
            // 
            resources.ApplyResources(this.txtVectorLaserOnAdjust, "txtVectorLaserOnAdjust");
            this.txtVectorLaserOnAdjust.Name = "txtVectorLaserOnAdjust";
            // 
            // txtMaxAccelrationRatio
            // 
            resources.ApplyResources(this.txtMaxAccelrationRatio, "txtMaxAccelrationRatio");
            this.txtMaxAccelrationRatio.Name = "txtMaxAccelrationRatio";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtVertexSettleTC
            // 
            resources.ApplyResources(this.txtVertexSettleTC, "txtVertexSettleTC");
            this.txtVertexSettleTC.Name = "txtVertexSettleTC";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // txtVectorMaxRadialError
            // 
            resources.ApplyResources(this.txtVectorMaxRadialError, "txtVectorMaxRadialError");
            this.txtVectorMaxRadialError.Name = "txtVectorMaxRadialError";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // lblVectorLaserOffAdjust
            // 
            resources.ApplyResources(this.lblVectorLaserOffAdjust, "lblVectorLaserOffAdjust");
            this.lblVectorLaserOffAdjust.Name = "lblVectorLaserOffAdjust";
            // 
            // lblVectorMaxAccelRatio
            // 
            resources.ApplyResources(this.lblVectorMaxAccelRatio, "lblVectorMaxAccelRatio");
            this.lblVectorMaxAccelRatio.Name = "lblVectorMaxAccelRatio";
            // 
            // lblVectorLaserOnAdjust
            // 
            resources.ApplyResources(this.lblVectorLaserOnAdjust, "lblVectorLaserOnAdjust");
            this.lblVectorLaserOnAdjust.Name = "lblVectorLaserOnAdjust";
            // 
            // lblVectorAckEvent
            // 
            resources.ApplyResources(this.lblVectorAckEvent, "lblVectorAckEvent");
            this.lblVectorAckEvent.Name = "lblVectorAckEvent";
            // 
            // lblVectorAckType
            // 
            resources.ApplyResources(this.lblVectorAckType, "lblVectorAckType");
            this.lblVectorAckType.Name = "lblVectorAckType";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtVectorLinkRate
            // 
            resources.ApplyResources(this.txtVectorLinkRate, "txtVectorLinkRate");
            this.txtVectorLinkRate.Name = "txtVectorLinkRate";
            // 
            // txtMidVelocity
            // 
            resources.ApplyResources(this.txtMidVelocity, "txtMidVelocity");
            this.txtMidVelocity.Name = "txtMidVelocity";
            // 
            // txtVectorLinkSettleTC
            // 
            resources.ApplyResources(this.txtVectorLinkSettleTC, "txtVectorLinkSettleTC");
            this.txtVectorLinkSettleTC.Name = "txtVectorLinkSettleTC";
            // 
            // txtAccelaration
            // 
            resources.ApplyResources(this.txtAccelaration, "txtAccelaration");
            this.txtAccelaration.Name = "txtAccelaration";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtEndVelocity
            // 
            resources.ApplyResources(this.txtEndVelocity, "txtEndVelocity");
            this.txtEndVelocity.Name = "txtEndVelocity";
            // 
            // lblVectorLinkRate
            // 
            resources.ApplyResources(this.lblVectorLinkRate, "lblVectorLinkRate");
            this.lblVectorLinkRate.Name = "lblVectorLinkRate";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblVectorLinkSettleTC
            // 
            resources.ApplyResources(this.lblVectorLinkSettleTC, "lblVectorLinkSettleTC");
            this.lblVectorLinkSettleTC.Name = "lblVectorLinkSettleTC";
            // 
            // lblMidMarkSpeed
            // 
            resources.ApplyResources(this.lblMidMarkSpeed, "lblMidMarkSpeed");
            this.lblMidMarkSpeed.Name = "lblMidMarkSpeed";
            // 
            // lblAccel
            // 
            resources.ApplyResources(this.lblAccel, "lblAccel");
            this.lblAccel.Name = "lblAccel";
            // 
            // cmbVectorAckEvent
            // 
            this.cmbVectorAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVectorAckEvent.FormattingEnabled = true;
            this.cmbVectorAckEvent.Items.AddRange(new object[] {
            resources.GetString("cmbVectorAckEvent.Items"),
            resources.GetString("cmbVectorAckEvent.Items1"),
            resources.GetString("cmbVectorAckEvent.Items2"),
            resources.GetString("cmbVectorAckEvent.Items3")});
            resources.ApplyResources(this.cmbVectorAckEvent, "cmbVectorAckEvent");
            this.cmbVectorAckEvent.Name = "cmbVectorAckEvent";
            // 
            // cmbVectorAckType
            // 
            this.cmbVectorAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVectorAckType.FormattingEnabled = true;
            this.cmbVectorAckType.Items.AddRange(new object[] {
            resources.GetString("cmbVectorAckType.Items"),
            resources.GetString("cmbVectorAckType.Items1"),
            resources.GetString("cmbVectorAckType.Items2"),
            resources.GetString("cmbVectorAckType.Items3")});
            resources.ApplyResources(this.cmbVectorAckType, "cmbVectorAckType");
            this.cmbVectorAckType.Name = "cmbVectorAckType";
            // 
            // lblVertexSettleTC
            // 
            resources.ApplyResources(this.lblVertexSettleTC, "lblVertexSettleTC");
            this.lblVertexSettleTC.Name = "lblVertexSettleTC";
            // 
            // cmbVectorMode
            // 
            this.cmbVectorMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVectorMode.FormattingEnabled = true;
            this.cmbVectorMode.Items.AddRange(new object[] {
            resources.GetString("cmbVectorMode.Items"),
            resources.GetString("cmbVectorMode.Items1")});
            resources.ApplyResources(this.cmbVectorMode, "cmbVectorMode");
            this.cmbVectorMode.Name = "cmbVectorMode";
            // 
            // lblMaxRadialError
            // 
            resources.ApplyResources(this.lblMaxRadialError, "lblMaxRadialError");
            this.lblMaxRadialError.Name = "lblMaxRadialError";
            // 
            // lblEndMarkSpeed
            // 
            resources.ApplyResources(this.lblEndMarkSpeed, "lblEndMarkSpeed");
            this.lblEndMarkSpeed.Name = "lblEndMarkSpeed";
            // 
            // lblVectorMode
            // 
            resources.ApplyResources(this.lblVectorMode, "lblVectorMode");
            this.lblVectorMode.Name = "lblVectorMode";
            // 
            // lstShapeParams
            // 
            resources.ApplyResources(this.lstShapeParams, "lstShapeParams");
            this.lstShapeParams.FormattingEnabled = true;
            this.lstShapeParams.Items.AddRange(new object[] {
            resources.GetString("lstShapeParams.Items"),
            resources.GetString("lstShapeParams.Items1"),
            resources.GetString("lstShapeParams.Items2"),
            resources.GetString("lstShapeParams.Items3")});
            this.lstShapeParams.Name = "lstShapeParams";
            this.lstShapeParams.SelectedIndexChanged += new System.EventHandler(this.lstShapeParams_SelectedIndexChanged);
            // 
            // pnlSpiral
            // 
            this.pnlSpiral.Controls.Add(this.label60);
            this.pnlSpiral.Controls.Add(this.txtSpiralDeltaRadius);
            this.pnlSpiral.Controls.Add(this.lblSpiralPitch);
            this.pnlSpiral.Controls.Add(this.cmbDirection);
            this.pnlSpiral.Controls.Add(this.txtNumStarts);
            this.pnlSpiral.Controls.Add(this.lblNumStarts);
            this.pnlSpiral.Controls.Add(this.label62);
            this.pnlSpiral.Controls.Add(this.txtSpiralLinkError);
            this.pnlSpiral.Controls.Add(this.lblSpiralLinkError);
            this.pnlSpiral.Controls.Add(this.label64);
            this.pnlSpiral.Controls.Add(this.txtSpiralLinkSettleTC);
            this.pnlSpiral.Controls.Add(this.txtSpiralMaxAccelRatio);
            this.pnlSpiral.Controls.Add(this.label67);
            this.pnlSpiral.Controls.Add(this.txtSpiralMaxFrequencyRatio);
            this.pnlSpiral.Controls.Add(this.label68);
            this.pnlSpiral.Controls.Add(this.txtSpiralMaxVelocity);
            this.pnlSpiral.Controls.Add(this.lblSpiralLinkSettleTC);
            this.pnlSpiral.Controls.Add(this.lblSpiralMaxAccelRatio);
            this.pnlSpiral.Controls.Add(this.lblDirection);
            this.pnlSpiral.Controls.Add(this.lblSpiralAckEvent);
            this.pnlSpiral.Controls.Add(this.lblSpiralAckType);
            this.pnlSpiral.Controls.Add(this.label75);
            this.pnlSpiral.Controls.Add(this.txtSpiralLinkRate);
            this.pnlSpiral.Controls.Add(this.txtSpiralMaxRadius);
            this.pnlSpiral.Controls.Add(this.txtStartAngle);
            this.pnlSpiral.Controls.Add(this.label76);
            this.pnlSpiral.Controls.Add(this.txtSpiralMinRadius);
            this.pnlSpiral.Controls.Add(this.lblSpiralLinkRate);
            this.pnlSpiral.Controls.Add(this.label78);
            this.pnlSpiral.Controls.Add(this.lblSpiralOuterRadius);
            this.pnlSpiral.Controls.Add(this.lblSpiralStartAngle);
            this.pnlSpiral.Controls.Add(this.cmbSpiralAckEvent);
            this.pnlSpiral.Controls.Add(this.cmbSpiralAckType);
            this.pnlSpiral.Controls.Add(this.lblSpiralMaxFreqRatio);
            this.pnlSpiral.Controls.Add(this.cmbSpiralMode);
            this.pnlSpiral.Controls.Add(this.lblSpiralMarkSpeed);
            this.pnlSpiral.Controls.Add(this.lblSpiralInnerRadius);
            this.pnlSpiral.Controls.Add(this.lblSpiralMode);
            resources.ApplyResources(this.pnlSpiral, "pnlSpiral");
            this.pnlSpiral.Name = "pnlSpiral";
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            // 
            // txtSpiralDeltaRadius
            // 
            resources.ApplyResources(this.txtSpiralDeltaRadius, "txtSpiralDeltaRadius");
            this.txtSpiralDeltaRadius.Name = "txtSpiralDeltaRadius";
            // 
            // lblSpiralPitch
            // 
            resources.ApplyResources(this.lblSpiralPitch, "lblSpiralPitch");
            this.lblSpiralPitch.Name = "lblSpiralPitch";
            // 
            // cmbDirection
            // 
            this.cmbDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDirection.FormattingEnabled = true;
            this.cmbDirection.Items.AddRange(new object[] {
            resources.GetString("cmbDirection.Items"),
            resources.GetString("cmbDirection.Items1")});
            resources.ApplyResources(this.cmbDirection, "cmbDirection");
            this.cmbDirection.Name = "cmbDirection";
            // 
            // txtNumStarts
            // 
            resources.ApplyResources(this.txtNumStarts, "txtNumStarts");
            this.txtNumStarts.Name = "txtNumStarts";
            // 
            // lblNumStarts
            // 
            resources.ApplyResources(this.lblNumStarts, "lblNumStarts");
            this.lblNumStarts.Name = "lblNumStarts";
            // 
            // label62
            // 
            resources.ApplyResources(this.label62, "label62");
            this.label62.Name = "label62";
            // 
            // txtSpiralLinkError
            // 
            resources.ApplyResources(this.txtSpiralLinkError, "txtSpiralLinkError");
            this.txtSpiralLinkError.Name = "txtSpiralLinkError";
            // 
            // lblSpiralLinkError
            // 
            resources.ApplyResources(this.lblSpiralLinkError, "lblSpiralLinkError");
            this.lblSpiralLinkError.Name = "lblSpiralLinkError";
            // 
            // label64
            // 
            resources.ApplyResources(this.label64, "label64");
            this.label64.Name = "label64";
            // 
            // txtSpiralLinkSettleTC
            // 
            resources.ApplyResources(this.txtSpiralLinkSettleTC, "txtSpiralLinkSettleTC");
            this.txtSpiralLinkSettleTC.Name = "txtSpiralLinkSettleTC";
            // 
            // txtSpiralMaxAccelRatio
            // 
            resources.ApplyResources(this.txtSpiralMaxAccelRatio, "txtSpiralMaxAccelRatio");
            this.txtSpiralMaxAccelRatio.Name = "txtSpiralMaxAccelRatio";
            // 
            // label67
            // 
            resources.ApplyResources(this.label67, "label67");
            this.label67.Name = "label67";
            // 
            // txtSpiralMaxFrequencyRatio
            // 
            resources.ApplyResources(this.txtSpiralMaxFrequencyRatio, "txtSpiralMaxFrequencyRatio");
            this.txtSpiralMaxFrequencyRatio.Name = "txtSpiralMaxFrequencyRatio";
            // 
            // label68
            // 
            resources.ApplyResources(this.label68, "label68");
            this.label68.Name = "label68";
            // 
            // txtSpiralMaxVelocity
            // 
            resources.ApplyResources(this.txtSpiralMaxVelocity, "txtSpiralMaxVelocity");
            this.txtSpiralMaxVelocity.Name = "txtSpiralMaxVelocity";
            // 
            // lblSpiralLinkSettleTC
            // 
            resources.ApplyResources(this.lblSpiralLinkSettleTC, "lblSpiralLinkSettleTC");
            this.lblSpiralLinkSettleTC.Name = "lblSpiralLinkSettleTC";
            // 
            // lblSpiralMaxAccelRatio
            // 
            resources.ApplyResources(this.lblSpiralMaxAccelRatio, "lblSpiralMaxAccelRatio");
            this.lblSpiralMaxAccelRatio.Name = "lblSpiralMaxAccelRatio";
            // 
            // lblDirection
            // 
            resources.ApplyResources(this.lblDirection, "lblDirection");
            this.lblDirection.Name = "lblDirection";
            // 
            // lblSpiralAckEvent
            // 
            resources.ApplyResources(this.lblSpiralAckEvent, "lblSpiralAckEvent");
            this.lblSpiralAckEvent.Name = "lblSpiralAckEvent";
            // 
            // lblSpiralAckType
            // 
            resources.ApplyResources(this.lblSpiralAckType, "lblSpiralAckType");
            this.lblSpiralAckType.Name = "lblSpiralAckType";
            // 
            // label75
            // 
            resources.ApplyResources(this.label75, "label75");
            this.label75.Name = "label75";
            // 
            // txtSpiralLinkRate
            // 
            resources.ApplyResources(this.txtSpiralLinkRate, "txtSpiralLinkRate");
            this.txtSpiralLinkRate.Name = "txtSpiralLinkRate";
            // 
            // txtSpiralMaxRadius
            // 
            resources.ApplyResources(this.txtSpiralMaxRadius, "txtSpiralMaxRadius");
            this.txtSpiralMaxRadius.Name = "txtSpiralMaxRadius";
            // 
            // txtStartAngle
            // 
            resources.ApplyResources(this.txtStartAngle, "txtStartAngle");
            this.txtStartAngle.Name = "txtStartAngle";
            // 
            // label76
            // 
            resources.ApplyResources(this.label76, "label76");
            this.label76.Name = "label76";
            // 
            // txtSpiralMinRadius
            // 
            resources.ApplyResources(this.txtSpiralMinRadius, "txtSpiralMinRadius");
            this.txtSpiralMinRadius.Name = "txtSpiralMinRadius";
            // 
            // lblSpiralLinkRate
            // 
            resources.ApplyResources(this.lblSpiralLinkRate, "lblSpiralLinkRate");
            this.lblSpiralLinkRate.Name = "lblSpiralLinkRate";
            // 
            // label78
            // 
            resources.ApplyResources(this.label78, "label78");
            this.label78.Name = "label78";
            // 
            // lblSpiralOuterRadius
            // 
            resources.ApplyResources(this.lblSpiralOuterRadius, "lblSpiralOuterRadius");
            this.lblSpiralOuterRadius.Name = "lblSpiralOuterRadius";
            // 
            // lblSpiralStartAngle
            // 
            resources.ApplyResources(this.lblSpiralStartAngle, "lblSpiralStartAngle");
            this.lblSpiralStartAngle.Name = "lblSpiralStartAngle";
            // 
            // cmbSpiralAckEvent
            // 
            this.cmbSpiralAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpiralAckEvent.FormattingEnabled = true;
            this.cmbSpiralAckEvent.Items.AddRange(new object[] {
            resources.GetString("cmbSpiralAckEvent.Items"),
            resources.GetString("cmbSpiralAckEvent.Items1"),
            resources.GetString("cmbSpiralAckEvent.Items2"),
            resources.GetString("cmbSpiralAckEvent.Items3")});
            resources.ApplyResources(this.cmbSpiralAckEvent, "cmbSpiralAckEvent");
            this.cmbSpiralAckEvent.Name = "cmbSpiralAckEvent";
            // 
            // cmbSpiralAckType
            // 
            this.cmbSpiralAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpiralAckType.FormattingEnabled = true;
            this.cmbSpiralAckType.Items.AddRange(new object[] {
            resources.GetString("cmbSpiralAckType.Items"),
            resources.GetString("cmbSpiralAckType.Items1"),
            resources.GetString("cmbSpiralAckType.Items2"),
            resources.GetString("cmbSpiralAckType.Items3")});
            resources.ApplyResources(this.cmbSpiralAckType, "cmbSpiralAckType");
            this.cmbSpiralAckType.Name = "cmbSpiralAckType";
            // 
            // lblSpiralMaxFreqRatio
            // 
            resources.ApplyResources(this.lblSpiralMaxFreqRatio, "lblSpiralMaxFreqRatio");
            this.lblSpiralMaxFreqRatio.Name = "lblSpiralMaxFreqRatio";
            // 
            // cmbSpiralMode
            // 
            this.cmbSpiralMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpiralMode.FormattingEnabled = true;
            this.cmbSpiralMode.Items.AddRange(new object[] {
            resources.GetString("cmbSpiralMode.Items"),
            resources.GetString("cmbSpiralMode.Items1")});
            resources.ApplyResources(this.cmbSpiralMode, "cmbSpiralMode");
            this.cmbSpiralMode.Name = "cmbSpiralMode";
            // 
            // lblSpiralMarkSpeed
            // 
            resources.ApplyResources(this.lblSpiralMarkSpeed, "lblSpiralMarkSpeed");
            this.lblSpiralMarkSpeed.Name = "lblSpiralMarkSpeed";
            // 
            // lblSpiralInnerRadius
            // 
            resources.ApplyResources(this.lblSpiralInnerRadius, "lblSpiralInnerRadius");
            this.lblSpiralInnerRadius.Name = "lblSpiralInnerRadius";
            // 
            // lblSpiralMode
            // 
            resources.ApplyResources(this.lblSpiralMode, "lblSpiralMode");
            this.lblSpiralMode.Name = "lblSpiralMode";
            // 
            // pnlCircle
            // 
            this.pnlCircle.Controls.Add(this.txtFRevPerCircle);
            this.pnlCircle.Controls.Add(this.lblCircleFRevPerCircle);
            this.pnlCircle.Controls.Add(this.txtCircleStartAngle);
            this.pnlCircle.Controls.Add(this.lblCircleStartAngle);
            this.pnlCircle.Controls.Add(this.label58);
            this.pnlCircle.Controls.Add(this.txtDeltaZ);
            this.pnlCircle.Controls.Add(this.lblDeltaZ);
            this.pnlCircle.Controls.Add(this.label56);
            this.pnlCircle.Controls.Add(this.txtCircleLinkError);
            this.pnlCircle.Controls.Add(this.lblCircleLinkError);
            this.pnlCircle.Controls.Add(this.label34);
            this.pnlCircle.Controls.Add(this.label55);
            this.pnlCircle.Controls.Add(this.txtCircleLinkRate);
            this.pnlCircle.Controls.Add(this.lblCircleLinkRate);
            this.pnlCircle.Controls.Add(this.txtCircleSettleTC);
            this.pnlCircle.Controls.Add(this.txtRevsPerCircle);
            this.pnlCircle.Controls.Add(this.txtCircleMaxAccelRatio);
            this.pnlCircle.Controls.Add(this.label36);
            this.pnlCircle.Controls.Add(this.txtMaxFrequencyRatio);
            this.pnlCircle.Controls.Add(this.label37);
            this.pnlCircle.Controls.Add(this.txtCircleMaxVelocity);
            this.pnlCircle.Controls.Add(this.label38);
            this.pnlCircle.Controls.Add(this.lblCircleSettleTC);
            this.pnlCircle.Controls.Add(this.lblCircleMaxAccelRatio);
            this.pnlCircle.Controls.Add(this.lblRepetitionsPerCircle);
            this.pnlCircle.Controls.Add(this.lblCircleAckEvent);
            this.pnlCircle.Controls.Add(this.lblCirlceAckType);
            this.pnlCircle.Controls.Add(this.label44);
            this.pnlCircle.Controls.Add(this.txtLinkRateOfCircle);
            this.pnlCircle.Controls.Add(this.txtMaxRadius);
            this.pnlCircle.Controls.Add(this.txtCircleLinkSettleTC);
            this.pnlCircle.Controls.Add(this.txtDeltaRadius);
            this.pnlCircle.Controls.Add(this.label45);
            this.pnlCircle.Controls.Add(this.txtMinRadius);
            this.pnlCircle.Controls.Add(this.lblLinkRateOfCircle);
            this.pnlCircle.Controls.Add(this.label47);
            this.pnlCircle.Controls.Add(this.lblCircleLinkSettleTC);
            this.pnlCircle.Controls.Add(this.lblCircleOuterRadius);
            this.pnlCircle.Controls.Add(this.lblCirclePitch);
            this.pnlCircle.Controls.Add(this.cmbCircleAckEvent);
            this.pnlCircle.Controls.Add(this.cmbCircleAckType);
            this.pnlCircle.Controls.Add(this.lblCircleMaxFreqRatio);
            this.pnlCircle.Controls.Add(this.cmbCircleMode);
            this.pnlCircle.Controls.Add(this.lblCircleMarkSpeed);
            this.pnlCircle.Controls.Add(this.lblCircleInnerRadius);
            this.pnlCircle.Controls.Add(this.lblCirlceMode);
            resources.ApplyResources(this.pnlCircle, "pnlCircle");
            this.pnlCircle.Name = "pnlCircle";
            // 
            // txtFRevPerCircle
            // 
            resources.ApplyResources(this.txtFRevPerCircle, "txtFRevPerCircle");
            this.txtFRevPerCircle.Name = "txtFRevPerCircle";
            // 
            // lblCircleFRevPerCircle
            // 
            resources.ApplyResources(this.lblCircleFRevPerCircle, "lblCircleFRevPerCircle");
            this.lblCircleFRevPerCircle.Name = "lblCircleFRevPerCircle";
            // 
            // txtCircleStartAngle
            // 
            resources.ApplyResources(this.txtCircleStartAngle, "txtCircleStartAngle");
            this.txtCircleStartAngle.Name = "txtCircleStartAngle";
            // 
            // lblCircleStartAngle
            // 
            resources.ApplyResources(this.lblCircleStartAngle, "lblCircleStartAngle");
            this.lblCircleStartAngle.Name = "lblCircleStartAngle";
            // 
            // label58
            // 
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";
            // 
            // txtDeltaZ
            // 
            resources.ApplyResources(this.txtDeltaZ, "txtDeltaZ");
            this.txtDeltaZ.Name = "txtDeltaZ";
            // 
            // lblDeltaZ
            // 
            resources.ApplyResources(this.lblDeltaZ, "lblDeltaZ");
            this.lblDeltaZ.Name = "lblDeltaZ";
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // txtCircleLinkError
            // 
            resources.ApplyResources(this.txtCircleLinkError, "txtCircleLinkError");
            this.txtCircleLinkError.Name = "txtCircleLinkError";
            // 
            // lblCircleLinkError
            // 
            resources.ApplyResources(this.lblCircleLinkError, "lblCircleLinkError");
            this.lblCircleLinkError.Name = "lblCircleLinkError";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // txtCircleLinkRate
            // 
            resources.ApplyResources(this.txtCircleLinkRate, "txtCircleLinkRate");
            this.txtCircleLinkRate.Name = "txtCircleLinkRate";
            // 
            // lblCircleLinkRate
            // 
            resources.ApplyResources(this.lblCircleLinkRate, "lblCircleLinkRate");
            this.lblCircleLinkRate.Name = "lblCircleLinkRate";
            // 
            // txtCircleSettleTC
            // 
            resources.ApplyResources(this.txtCircleSettleTC, "txtCircleSettleTC");
            this.txtCircleSettleTC.Name = "txtCircleSettleTC";
            // 
            // txtRevsPerCircle
            // 
            resources.ApplyResources(this.txtRevsPerCircle, "txtRevsPerCircle");
            this.txtRevsPerCircle.Name = "txtRevsPerCircle";
            // 
            // txtCircleMaxAccelRatio
            // 
            resources.ApplyResources(this.txtCircleMaxAccelRatio, "txtCircleMaxAccelRatio");
            this.txtCircleMaxAccelRatio.Name = "txtCircleMaxAccelRatio";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // txtMaxFrequencyRatio
            // 
            resources.ApplyResources(this.txtMaxFrequencyRatio, "txtMaxFrequencyRatio");
            this.txtMaxFrequencyRatio.Name = "txtMaxFrequencyRatio";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // txtCircleMaxVelocity
            // 
            resources.ApplyResources(this.txtCircleMaxVelocity, "txtCircleMaxVelocity");
            this.txtCircleMaxVelocity.Name = "txtCircleMaxVelocity";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // lblCircleSettleTC
            // 
            resources.ApplyResources(this.lblCircleSettleTC, "lblCircleSettleTC");
            this.lblCircleSettleTC.Name = "lblCircleSettleTC";
            // 
            // lblCircleMaxAccelRatio
            // 
            resources.ApplyResources(this.lblCircleMaxAccelRatio, "lblCircleMaxAccelRatio");
            this.lblCircleMaxAccelRatio.Name = "lblCircleMaxAccelRatio";
            // 
            // lblRepetitionsPerCircle
            // 
            resources.ApplyResources(this.lblRepetitionsPerCircle, "lblRepetitionsPerCircle");
            this.lblRepetitionsPerCircle.Name = "lblRepetitionsPerCircle";
            // 
            // lblCircleAckEvent
            // 
            resources.ApplyResources(this.lblCircleAckEvent, "lblCircleAckEvent");
            this.lblCircleAckEvent.Name = "lblCircleAckEvent";
            // 
            // lblCirlceAckType
            // 
            resources.ApplyResources(this.lblCirlceAckType, "lblCirlceAckType");
            this.lblCirlceAckType.Name = "lblCirlceAckType";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // txtLinkRateOfCircle
            // 
            resources.ApplyResources(this.txtLinkRateOfCircle, "txtLinkRateOfCircle");
            this.txtLinkRateOfCircle.Name = "txtLinkRateOfCircle";
            // 
            // txtMaxRadius
            // 
            resources.ApplyResources(this.txtMaxRadius, "txtMaxRadius");
            this.txtMaxRadius.Name = "txtMaxRadius";
            // 
            // txtCircleLinkSettleTC
            // 
            resources.ApplyResources(this.txtCircleLinkSettleTC, "txtCircleLinkSettleTC");
            this.txtCircleLinkSettleTC.Name = "txtCircleLinkSettleTC";
            // 
            // txtDeltaRadius
            // 
            resources.ApplyResources(this.txtDeltaRadius, "txtDeltaRadius");
            this.txtDeltaRadius.Name = "txtDeltaRadius";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // txtMinRadius
            // 
            resources.ApplyResources(this.txtMinRadius, "txtMinRadius");
            this.txtMinRadius.Name = "txtMinRadius";
            // 
            // lblLinkRateOfCircle
            // 
            resources.ApplyResources(this.lblLinkRateOfCircle, "lblLinkRateOfCircle");
            this.lblLinkRateOfCircle.Name = "lblLinkRateOfCircle";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // lblCircleLinkSettleTC
            // 
            resources.ApplyResources(this.lblCircleLinkSettleTC, "lblCircleLinkSettleTC");
            this.lblCircleLinkSettleTC.Name = "lblCircleLinkSettleTC";
            // 
            // lblCircleOuterRadius
            // 
            resources.ApplyResources(this.lblCircleOuterRadius, "lblCircleOuterRadius");
            this.lblCircleOuterRadius.Name = "lblCircleOuterRadius";
            // 
            // lblCirclePitch
            // 
            resources.ApplyResources(this.lblCirclePitch, "lblCirclePitch");
            this.lblCirclePitch.Name = "lblCirclePitch";
            // 
            // cmbCircleAckEvent
            // 
            this.cmbCircleAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCircleAckEvent.FormattingEnabled = true;
            this.cmbCircleAckEvent.Items.AddRange(new object[] {
            resources.GetString("cmbCircleAckEvent.Items"),
            resources.GetString("cmbCircleAckEvent.Items1"),
            resources.GetString("cmbCircleAckEvent.Items2"),
            resources.GetString("cmbCircleAckEvent.Items3")});
            resources.ApplyResources(this.cmbCircleAckEvent, "cmbCircleAckEvent");
            this.cmbCircleAckEvent.Name = "cmbCircleAckEvent";
            // 
            // cmbCircleAckType
            // 
            this.cmbCircleAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCircleAckType.FormattingEnabled = true;
            this.cmbCircleAckType.Items.AddRange(new object[] {
            resources.GetString("cmbCircleAckType.Items"),
            resources.GetString("cmbCircleAckType.Items1"),
            resources.GetString("cmbCircleAckType.Items2"),
            resources.GetString("cmbCircleAckType.Items3")});
            resources.ApplyResources(this.cmbCircleAckType, "cmbCircleAckType");
            this.cmbCircleAckType.Name = "cmbCircleAckType";
            // 
            // lblCircleMaxFreqRatio
            // 
            resources.ApplyResources(this.lblCircleMaxFreqRatio, "lblCircleMaxFreqRatio");
            this.lblCircleMaxFreqRatio.Name = "lblCircleMaxFreqRatio";
            // 
            // cmbCircleMode
            // 
            this.cmbCircleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCircleMode.FormattingEnabled = true;
            this.cmbCircleMode.Items.AddRange(new object[] {
            resources.GetString("cmbCircleMode.Items"),
            resources.GetString("cmbCircleMode.Items1")});
            resources.ApplyResources(this.cmbCircleMode, "cmbCircleMode");
            this.cmbCircleMode.Name = "cmbCircleMode";
            // 
            // lblCircleMarkSpeed
            // 
            resources.ApplyResources(this.lblCircleMarkSpeed, "lblCircleMarkSpeed");
            this.lblCircleMarkSpeed.Name = "lblCircleMarkSpeed";
            // 
            // lblCircleInnerRadius
            // 
            resources.ApplyResources(this.lblCircleInnerRadius, "lblCircleInnerRadius");
            this.lblCircleInnerRadius.Name = "lblCircleInnerRadius";
            // 
            // lblCirlceMode
            // 
            resources.ApplyResources(this.lblCirlceMode, "lblCirlceMode");
            this.lblCirlceMode.Name = "lblCirlceMode";
            // 
            // pnlPoint
            // 
            this.pnlPoint.Controls.Add(this.label2);
            this.pnlPoint.Controls.Add(this.label1);
            this.pnlPoint.Controls.Add(this.txtPointVelocity);
            this.pnlPoint.Controls.Add(this.txtPointLinkError);
            this.pnlPoint.Controls.Add(this.txtPointLaserOnAdjust);
            this.pnlPoint.Controls.Add(this.txtPointLinkSettleTC);
            this.pnlPoint.Controls.Add(this.label16);
            this.pnlPoint.Controls.Add(this.txtPointLinkRate);
            this.pnlPoint.Controls.Add(this.lblPointMarkSpeed);
            this.pnlPoint.Controls.Add(this.label8);
            this.pnlPoint.Controls.Add(this.lblPointLaserOnAdjust);
            this.pnlPoint.Controls.Add(this.lblPointLinkError);
            this.pnlPoint.Controls.Add(this.lblPointLinkSettleTC);
            this.pnlPoint.Controls.Add(this.cmbPointAckEvent);
            this.pnlPoint.Controls.Add(this.cmbPointAckType);
            this.pnlPoint.Controls.Add(this.lblPointAckEvent);
            this.pnlPoint.Controls.Add(this.cmbPointMode);
            this.pnlPoint.Controls.Add(this.lblPointAckType);
            this.pnlPoint.Controls.Add(this.lblPointLinkRate);
            this.pnlPoint.Controls.Add(this.lblPointMode);
            resources.ApplyResources(this.pnlPoint, "pnlPoint");
            this.pnlPoint.Name = "pnlPoint";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtPointVelocity
            // 
            resources.ApplyResources(this.txtPointVelocity, "txtPointVelocity");
            this.txtPointVelocity.Name = "txtPointVelocity";
            // 
            // txtPointLinkError
            // 
            resources.ApplyResources(this.txtPointLinkError, "txtPointLinkError");
            this.txtPointLinkError.Name = "txtPointLinkError";
            // 
            // txtPointLaserOnAdjust
            // 
            resources.ApplyResources(this.txtPointLaserOnAdjust, "txtPointLaserOnAdjust");
            this.txtPointLaserOnAdjust.Name = "txtPointLaserOnAdjust";
            // 
            // txtPointLinkSettleTC
            // 
            resources.ApplyResources(this.txtPointLinkSettleTC, "txtPointLinkSettleTC");
            this.txtPointLinkSettleTC.Name = "txtPointLinkSettleTC";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // txtPointLinkRate
            // 
            resources.ApplyResources(this.txtPointLinkRate, "txtPointLinkRate");
            this.txtPointLinkRate.Name = "txtPointLinkRate";
            // 
            // lblPointMarkSpeed
            // 
            resources.ApplyResources(this.lblPointMarkSpeed, "lblPointMarkSpeed");
            this.lblPointMarkSpeed.Name = "lblPointMarkSpeed";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblPointLaserOnAdjust
            // 
            resources.ApplyResources(this.lblPointLaserOnAdjust, "lblPointLaserOnAdjust");
            this.lblPointLaserOnAdjust.Name = "lblPointLaserOnAdjust";
            // 
            // lblPointLinkError
            // 
            resources.ApplyResources(this.lblPointLinkError, "lblPointLinkError");
            this.lblPointLinkError.Name = "lblPointLinkError";
            // 
            // lblPointLinkSettleTC
            // 
            resources.ApplyResources(this.lblPointLinkSettleTC, "lblPointLinkSettleTC");
            this.lblPointLinkSettleTC.Name = "lblPointLinkSettleTC";
            // 
            // cmbPointAckEvent
            // 
            this.cmbPointAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointAckEvent.FormattingEnabled = true;
            this.cmbPointAckEvent.Items.AddRange(new object[] {
            resources.GetString("cmbPointAckEvent.Items"),
            resources.GetString("cmbPointAckEvent.Items1"),
            resources.GetString("cmbPointAckEvent.Items2"),
            resources.GetString("cmbPointAckEvent.Items3")});
            resources.ApplyResources(this.cmbPointAckEvent, "cmbPointAckEvent");
            this.cmbPointAckEvent.Name = "cmbPointAckEvent";
            // 
            // cmbPointAckType
            // 
            this.cmbPointAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointAckType.FormattingEnabled = true;
            this.cmbPointAckType.Items.AddRange(new object[] {
            resources.GetString("cmbPointAckType.Items"),
            resources.GetString("cmbPointAckType.Items1"),
            resources.GetString("cmbPointAckType.Items2"),
            resources.GetString("cmbPointAckType.Items3")});
            resources.ApplyResources(this.cmbPointAckType, "cmbPointAckType");
            this.cmbPointAckType.Name = "cmbPointAckType";
            // 
            // lblPointAckEvent
            // 
            resources.ApplyResources(this.lblPointAckEvent, "lblPointAckEvent");
            this.lblPointAckEvent.Name = "lblPointAckEvent";
            // 
            // cmbPointMode
            // 
            this.cmbPointMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointMode.FormattingEnabled = true;
            this.cmbPointMode.Items.AddRange(new object[] {
            resources.GetString("cmbPointMode.Items"),
            resources.GetString("cmbPointMode.Items1")});
            resources.ApplyResources(this.cmbPointMode, "cmbPointMode");
            this.cmbPointMode.Name = "cmbPointMode";
            // 
            // lblPointAckType
            // 
            resources.ApplyResources(this.lblPointAckType, "lblPointAckType");
            this.lblPointAckType.Name = "lblPointAckType";
            // 
            // lblPointLinkRate
            // 
            resources.ApplyResources(this.lblPointLinkRate, "lblPointLinkRate");
            this.lblPointLinkRate.Name = "lblPointLinkRate";
            // 
            // lblPointMode
            // 
            resources.ApplyResources(this.lblPointMode, "lblPointMode");
            this.lblPointMode.Name = "lblPointMode";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // LightningIIConfigurationDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabConConfiguration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LightningIIConfigurationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.LightningIIConfigurationDialog_Load);
            this.tabConConfiguration.ResumeLayout(false);
            this.tabTransformation.ResumeLayout(false);
            this.tabTransformation.PerformLayout();
            this.tabGeneral.ResumeLayout(false);
            this.grpGeneralLasers.ResumeLayout(false);
            this.grpGeneralLasers.PerformLayout();
            this.grpBoxLaserOffParams.ResumeLayout(false);
            this.grpBoxLaserOffParams.PerformLayout();
            this.grpBoxLaserVector.ResumeLayout(false);
            this.grpBoxLaserVector.PerformLayout();
            this.grpPulsLaser.ResumeLayout(false);
            this.grpPulsLaser.PerformLayout();
            this.tabShape.ResumeLayout(false);
            this.pnlVector.ResumeLayout(false);
            this.pnlVector.PerformLayout();
            this.pnlSpiral.ResumeLayout(false);
            this.pnlSpiral.PerformLayout();
            this.pnlCircle.ResumeLayout(false);
            this.pnlCircle.PerformLayout();
            this.pnlPoint.ResumeLayout(false);
            this.pnlPoint.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabConConfiguration;
        private System.Windows.Forms.TabPage tabShape;
        private System.Windows.Forms.TabPage tabTransformation;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ListBox lstShapeParams;
        private System.Windows.Forms.Panel pnlPoint;
        private System.Windows.Forms.TextBox txtPointVelocity;
        private System.Windows.Forms.TextBox txtPointLinkError;
        private System.Windows.Forms.TextBox txtPointLaserOnAdjust;
        private System.Windows.Forms.TextBox txtPointLinkSettleTC;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtPointLinkRate;
        private System.Windows.Forms.Label lblPointMarkSpeed;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblPointLaserOnAdjust;
        private System.Windows.Forms.Label lblPointLinkError;
        private System.Windows.Forms.Label lblPointLinkSettleTC;
        private System.Windows.Forms.ComboBox cmbPointAckEvent;
        private System.Windows.Forms.ComboBox cmbPointAckType;
        private System.Windows.Forms.Label lblPointAckEvent;
        private System.Windows.Forms.ComboBox cmbPointMode;
        private System.Windows.Forms.Label lblPointAckType;
        private System.Windows.Forms.Label lblPointLinkRate;
        private System.Windows.Forms.Label lblPointMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlVector;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtVectorLinkRate;
        private System.Windows.Forms.TextBox txtMidVelocity;
        private System.Windows.Forms.TextBox txtVectorLinkSettleTC;
        private System.Windows.Forms.TextBox txtAccelaration;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtEndVelocity;
        private System.Windows.Forms.Label lblVectorLinkRate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblVectorLinkSettleTC;
        private System.Windows.Forms.Label lblMidMarkSpeed;
        private System.Windows.Forms.Label lblAccel;
        private System.Windows.Forms.ComboBox cmbVectorAckEvent;
        private System.Windows.Forms.ComboBox cmbVectorAckType;
        private System.Windows.Forms.Label lblVertexSettleTC;
        private System.Windows.Forms.ComboBox cmbVectorMode;
        private System.Windows.Forms.Label lblMaxRadialError;
        private System.Windows.Forms.Label lblEndMarkSpeed;
        private System.Windows.Forms.Label lblVectorMode;
        private System.Windows.Forms.Label lblVectorMaxAccelRatio;
        private System.Windows.Forms.Label lblVectorLaserOnAdjust;
        private System.Windows.Forms.Label lblVectorAckEvent;
        private System.Windows.Forms.Label lblVectorAckType;
        private System.Windows.Forms.Label lblVectorLaserOffAdjust;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtVertexSettleTC;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox txtVectorMaxRadialError;
        private System.Windows.Forms.TextBox txtMaxAccelrationRatio;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtVectorLaserOffAdjust;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtVectorLaserOnAdjust;
        private System.Windows.Forms.Panel pnlCircle;
        private System.Windows.Forms.TextBox txtCircleSettleTC;
        private System.Windows.Forms.TextBox txtRevsPerCircle;
        private System.Windows.Forms.TextBox txtCircleMaxAccelRatio;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox txtMaxFrequencyRatio;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox txtCircleMaxVelocity;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label lblCircleSettleTC;
        private System.Windows.Forms.Label lblCircleMaxAccelRatio;
        private System.Windows.Forms.Label lblRepetitionsPerCircle;
        private System.Windows.Forms.Label lblCircleAckEvent;
        private System.Windows.Forms.Label lblCirlceAckType;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox txtLinkRateOfCircle;
        private System.Windows.Forms.TextBox txtMaxRadius;
        private System.Windows.Forms.TextBox txtCircleLinkSettleTC;
        private System.Windows.Forms.TextBox txtDeltaRadius;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox txtMinRadius;
        private System.Windows.Forms.Label lblLinkRateOfCircle;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label lblCircleLinkSettleTC;
        private System.Windows.Forms.Label lblCircleOuterRadius;
        private System.Windows.Forms.Label lblCirclePitch;
        private System.Windows.Forms.ComboBox cmbCircleAckEvent;
        private System.Windows.Forms.ComboBox cmbCircleAckType;
        private System.Windows.Forms.Label lblCircleMaxFreqRatio;
        private System.Windows.Forms.ComboBox cmbCircleMode;
        private System.Windows.Forms.Label lblCircleMarkSpeed;
        private System.Windows.Forms.Label lblCircleInnerRadius;
        private System.Windows.Forms.Label lblCirlceMode;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.TextBox txtCircleLinkRate;
        private System.Windows.Forms.Label lblCircleLinkRate;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.TextBox txtCircleLinkError;
        private System.Windows.Forms.Label lblCircleLinkError;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.TextBox txtDeltaZ;
        private System.Windows.Forms.Label lblDeltaZ;
        private System.Windows.Forms.Panel pnlSpiral;
        private System.Windows.Forms.TextBox txtNumStarts;
        private System.Windows.Forms.Label lblNumStarts;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.TextBox txtSpiralLinkError;
        private System.Windows.Forms.Label lblSpiralLinkError;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.TextBox txtSpiralLinkSettleTC;
        private System.Windows.Forms.TextBox txtSpiralMaxAccelRatio;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.TextBox txtSpiralMaxFrequencyRatio;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.TextBox txtSpiralMaxVelocity;
        private System.Windows.Forms.Label lblSpiralLinkSettleTC;
        private System.Windows.Forms.Label lblSpiralMaxAccelRatio;
        private System.Windows.Forms.Label lblDirection;
        private System.Windows.Forms.Label lblSpiralAckEvent;
        private System.Windows.Forms.Label lblSpiralAckType;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.TextBox txtSpiralLinkRate;
        private System.Windows.Forms.TextBox txtSpiralMaxRadius;
        private System.Windows.Forms.TextBox txtStartAngle;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.TextBox txtSpiralMinRadius;
        private System.Windows.Forms.Label lblSpiralLinkRate;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.Label lblSpiralOuterRadius;
        private System.Windows.Forms.Label lblSpiralStartAngle;
        private System.Windows.Forms.ComboBox cmbSpiralAckEvent;
        private System.Windows.Forms.ComboBox cmbSpiralAckType;
        private System.Windows.Forms.Label lblSpiralMaxFreqRatio;
        private System.Windows.Forms.ComboBox cmbSpiralMode;
        private System.Windows.Forms.Label lblSpiralMarkSpeed;
        private System.Windows.Forms.Label lblSpiralInnerRadius;
        private System.Windows.Forms.Label lblSpiralMode;
        private System.Windows.Forms.ComboBox cmbDirection;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.TextBox txtSpiralDeltaRadius;
        private System.Windows.Forms.Label lblSpiralPitch;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtCorrectionTableFile;
        private System.Windows.Forms.Label lblCorrectionTableFile;
        private System.Windows.Forms.TextBox txtFullFieldAngle;
        private System.Windows.Forms.Label lblFullFieldAngle;
        private System.Windows.Forms.TextBox txtFocalLength;
        private System.Windows.Forms.Label lblFocalLength;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.GroupBox grpPulsLaser;
        private System.Windows.Forms.TextBox txtPulseLaserPulseWidth;
        private System.Windows.Forms.TextBox txtPulseLaserPower;
        private System.Windows.Forms.TextBox txtLaserOffTime;
        private System.Windows.Forms.TextBox txtCount;
        private System.Windows.Forms.Label lblPulseLaserPulseWidth;
        private System.Windows.Forms.Label lblPulseLaserPower;
        private System.Windows.Forms.Label lblLaserOffTime;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Label label98;
        private System.Windows.Forms.Label label97;
        private System.Windows.Forms.Label label96;
        private System.Windows.Forms.GroupBox grpBoxLaserVector;
        private System.Windows.Forms.Label label99;
        private System.Windows.Forms.Label label100;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.TextBox txtVelocity;
        private System.Windows.Forms.TextBox txtPWMWidth;
        private System.Windows.Forms.TextBox txtVectorPWMFrequency;
        private System.Windows.Forms.TextBox txtLaserVectorPower;
        private System.Windows.Forms.Label lblLaserVectorMarkSpeed;
        private System.Windows.Forms.Label lblLaserVectorPulseWidth;
        private System.Windows.Forms.Label lblLaserVectorFreq;
        private System.Windows.Forms.Label lblLaserVectorPower;
        private System.Windows.Forms.GroupBox grpBoxLaserOffParams;
        private System.Windows.Forms.Label label107;
        private System.Windows.Forms.Label label109;
        private System.Windows.Forms.Label label110;
        private System.Windows.Forms.TextBox txtLaserOffPWMWidth;
        private System.Windows.Forms.TextBox txtLaserOffPWMFrequency;
        private System.Windows.Forms.TextBox txtLaserOffPower;
        private System.Windows.Forms.Label lblLaserOffPulseWidth;
        private System.Windows.Forms.Label lblLaserOffFreq;
        private System.Windows.Forms.Label lblLaserOffPower;
        private System.Windows.Forms.Label label106;
        private System.Windows.Forms.TextBox txtFRevPerCircle;
        private System.Windows.Forms.Label lblCircleFRevPerCircle;
        private System.Windows.Forms.TextBox txtCircleStartAngle;
        private System.Windows.Forms.Label lblCircleStartAngle;
        private System.Windows.Forms.GroupBox grpGeneralLasers;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.Label lblFallTime;
        private System.Windows.Forms.TextBox txtOutRiseTime;
        private System.Windows.Forms.TextBox txtOutFallTime;
        private System.Windows.Forms.Label lblRiseTime;
        private System.Windows.Forms.TextBox txtBreakAngle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblBreakAngle;
    }
}

namespace WelveVex.ScanDevice.EC1000
{
    partial class LightningIIHardwareConfigurationPropertyPage
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabConConfiguration = new System.Windows.Forms.TabControl();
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlCircle = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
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
            this.pnlVector = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPercentage = new System.Windows.Forms.Label();
            this.txtBreakAngle = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblBreakAngle = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.txtVectorLaserOffAdjust = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtVectorLaserOnAdjust = new System.Windows.Forms.TextBox();
            this.txtMaxAccelrationRatio = new System.Windows.Forms.TextBox();
            this.txtVertexSettleTC = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.txtVectorMaxRadialError = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.lblVectorLaserOffAdjust = new System.Windows.Forms.Label();
            this.lblVectorMaxAccelRatio = new System.Windows.Forms.Label();
            this.lblVectorLaserOnAdjust = new System.Windows.Forms.Label();
            this.lblVectorAckEvent = new System.Windows.Forms.Label();
            this.lblVectorAckType = new System.Windows.Forms.Label();
            this.txtVectorLinkRate = new System.Windows.Forms.TextBox();
            this.txtMidVelocity = new System.Windows.Forms.TextBox();
            this.txtVectorLinkSettleTC = new System.Windows.Forms.TextBox();
            this.txtAccelaration = new System.Windows.Forms.TextBox();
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
            this.pnlSpiral = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.txtSpiralDeltaRadius = new System.Windows.Forms.TextBox();
            this.lblSpiralPitch = new System.Windows.Forms.Label();
            this.cmbDirection = new System.Windows.Forms.ComboBox();
            this.txtNumStarts = new System.Windows.Forms.TextBox();
            this.lblNumStarts = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.txtSpiralLinkError = new System.Windows.Forms.TextBox();
            this.lblSpiralLinkError = new System.Windows.Forms.Label();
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
            this.pnlPoint = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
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
            this.lblPointLinkRate = new System.Windows.Forms.Label();
            this.lblPointMode = new System.Windows.Forms.Label();
            this.lstShapeParams = new System.Windows.Forms.ListBox();
            this.textBoxErrors = new System.Windows.Forms.ErrorProvider(this.components);
            this.tabConConfiguration.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.grpGeneralLasers.SuspendLayout();
            this.grpBoxLaserOffParams.SuspendLayout();
            this.grpBoxLaserVector.SuspendLayout();
            this.grpPulsLaser.SuspendLayout();
            this.tabShape.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlCircle.SuspendLayout();
            this.pnlVector.SuspendLayout();
            this.pnlSpiral.SuspendLayout();
            this.pnlPoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxErrors)).BeginInit();
            this.SuspendLayout();
            // 
            // tabConConfiguration
            // 
            this.tabConConfiguration.Controls.Add(this.tabGeneral);
            this.tabConConfiguration.Controls.Add(this.tabShape);
            this.tabConConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabConConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tabConConfiguration.Name = "tabConConfiguration";
            this.tabConConfiguration.SelectedIndex = 0;
            this.tabConConfiguration.Size = new System.Drawing.Size(510, 450);
            this.tabConConfiguration.TabIndex = 1;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.grpGeneralLasers);
            this.tabGeneral.Controls.Add(this.grpBoxLaserOffParams);
            this.tabGeneral.Controls.Add(this.grpBoxLaserVector);
            this.tabGeneral.Controls.Add(this.grpPulsLaser);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(502, 424);
            this.tabGeneral.TabIndex = 2;
            this.tabGeneral.Text = "Laser";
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
            this.grpGeneralLasers.Location = new System.Drawing.Point(6, 13);
            this.grpGeneralLasers.Name = "grpGeneralLasers";
            this.grpGeneralLasers.Size = new System.Drawing.Size(215, 76);
            this.grpGeneralLasers.TabIndex = 38;
            this.grpGeneralLasers.TabStop = false;
            this.grpGeneralLasers.Text = "General Laser Parameters";
            // 
            // label91
            // 
            this.label91.AutoSize = true;
            this.label91.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label91.Location = new System.Drawing.Point(188, 20);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(18, 13);
            this.label91.TabIndex = 41;
            this.label91.Text = "μs";
            // 
            // label90
            // 
            this.label90.AutoSize = true;
            this.label90.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label90.Location = new System.Drawing.Point(188, 47);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(18, 13);
            this.label90.TabIndex = 40;
            this.label90.Text = "μs";
            // 
            // lblFallTime
            // 
            this.lblFallTime.AutoSize = true;
            this.lblFallTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFallTime.Location = new System.Drawing.Point(22, 46);
            this.lblFallTime.Name = "lblFallTime";
            this.lblFallTime.Size = new System.Drawing.Size(49, 13);
            this.lblFallTime.TabIndex = 38;
            this.lblFallTime.Text = "Fall Time";
            // 
            // txtOutRiseTime
            // 
            this.txtOutRiseTime.Location = new System.Drawing.Point(108, 19);
            this.txtOutRiseTime.Name = "txtOutRiseTime";
            this.txtOutRiseTime.Size = new System.Drawing.Size(74, 20);
            this.txtOutRiseTime.TabIndex = 0;
            this.txtOutRiseTime.Text = "0";
            this.txtOutRiseTime.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtOutRiseTime.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtOutFallTime
            // 
            this.txtOutFallTime.Location = new System.Drawing.Point(108, 45);
            this.txtOutFallTime.Name = "txtOutFallTime";
            this.txtOutFallTime.Size = new System.Drawing.Size(74, 20);
            this.txtOutFallTime.TabIndex = 1;
            this.txtOutFallTime.Text = "0";
            this.txtOutFallTime.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtOutFallTime.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblRiseTime
            // 
            this.lblRiseTime.AutoSize = true;
            this.lblRiseTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRiseTime.Location = new System.Drawing.Point(22, 22);
            this.lblRiseTime.Name = "lblRiseTime";
            this.lblRiseTime.Size = new System.Drawing.Size(54, 13);
            this.lblRiseTime.TabIndex = 39;
            this.lblRiseTime.Text = "Rise Time";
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
            this.grpBoxLaserOffParams.Location = new System.Drawing.Point(6, 95);
            this.grpBoxLaserOffParams.Name = "grpBoxLaserOffParams";
            this.grpBoxLaserOffParams.Size = new System.Drawing.Size(215, 100);
            this.grpBoxLaserOffParams.TabIndex = 37;
            this.grpBoxLaserOffParams.TabStop = false;
            this.grpBoxLaserOffParams.Text = "Laser Off Parameters";
            this.grpBoxLaserOffParams.Visible = false;
            // 
            // label107
            // 
            this.label107.AutoSize = true;
            this.label107.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label107.Location = new System.Drawing.Point(188, 46);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(18, 13);
            this.label107.TabIndex = 44;
            this.label107.Text = "μs";
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label109.Location = new System.Drawing.Point(191, 74);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(15, 13);
            this.label109.TabIndex = 36;
            this.label109.Text = "%";
            // 
            // label110
            // 
            this.label110.AutoSize = true;
            this.label110.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label110.Location = new System.Drawing.Point(188, 20);
            this.label110.Name = "label110";
            this.label110.Size = new System.Drawing.Size(26, 13);
            this.label110.TabIndex = 36;
            this.label110.Text = "kHz";
            // 
            // txtLaserOffPWMWidth
            // 
            this.txtLaserOffPWMWidth.Location = new System.Drawing.Point(108, 44);
            this.txtLaserOffPWMWidth.Name = "txtLaserOffPWMWidth";
            this.txtLaserOffPWMWidth.Size = new System.Drawing.Size(74, 20);
            this.txtLaserOffPWMWidth.TabIndex = 3;
            this.txtLaserOffPWMWidth.Text = "0";
            this.txtLaserOffPWMWidth.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtLaserOffPWMWidth.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtLaserOffPWMFrequency
            // 
            this.txtLaserOffPWMFrequency.Location = new System.Drawing.Point(108, 17);
            this.txtLaserOffPWMFrequency.Name = "txtLaserOffPWMFrequency";
            this.txtLaserOffPWMFrequency.Size = new System.Drawing.Size(74, 20);
            this.txtLaserOffPWMFrequency.TabIndex = 2;
            this.txtLaserOffPWMFrequency.Text = "93750";
            this.txtLaserOffPWMFrequency.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtLaserOffPWMFrequency.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtLaserOffPower
            // 
            this.txtLaserOffPower.Location = new System.Drawing.Point(108, 70);
            this.txtLaserOffPower.Name = "txtLaserOffPower";
            this.txtLaserOffPower.Size = new System.Drawing.Size(74, 20);
            this.txtLaserOffPower.TabIndex = 4;
            this.txtLaserOffPower.Text = "2";
            this.txtLaserOffPower.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtLaserOffPower.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblLaserOffPulseWidth
            // 
            this.lblLaserOffPulseWidth.AutoSize = true;
            this.lblLaserOffPulseWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserOffPulseWidth.Location = new System.Drawing.Point(22, 45);
            this.lblLaserOffPulseWidth.Name = "lblLaserOffPulseWidth";
            this.lblLaserOffPulseWidth.Size = new System.Drawing.Size(64, 13);
            this.lblLaserOffPulseWidth.TabIndex = 38;
            this.lblLaserOffPulseWidth.Text = "Pulse Width";
            // 
            // lblLaserOffFreq
            // 
            this.lblLaserOffFreq.AutoSize = true;
            this.lblLaserOffFreq.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserOffFreq.Location = new System.Drawing.Point(22, 20);
            this.lblLaserOffFreq.Name = "lblLaserOffFreq";
            this.lblLaserOffFreq.Size = new System.Drawing.Size(57, 13);
            this.lblLaserOffFreq.TabIndex = 37;
            this.lblLaserOffFreq.Text = "Frequency";
            // 
            // lblLaserOffPower
            // 
            this.lblLaserOffPower.AutoSize = true;
            this.lblLaserOffPower.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserOffPower.Location = new System.Drawing.Point(22, 70);
            this.lblLaserOffPower.Name = "lblLaserOffPower";
            this.lblLaserOffPower.Size = new System.Drawing.Size(66, 13);
            this.lblLaserOffPower.TabIndex = 36;
            this.lblLaserOffPower.Text = "Laser Power";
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
            this.grpBoxLaserVector.Location = new System.Drawing.Point(226, 13);
            this.grpBoxLaserVector.Name = "grpBoxLaserVector";
            this.grpBoxLaserVector.Size = new System.Drawing.Size(240, 127);
            this.grpBoxLaserVector.TabIndex = 36;
            this.grpBoxLaserVector.TabStop = false;
            this.grpBoxLaserVector.Text = "Vector Laser Parameters";
            this.grpBoxLaserVector.Visible = false;
            // 
            // label106
            // 
            this.label106.AutoSize = true;
            this.label106.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label106.Location = new System.Drawing.Point(200, 70);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(18, 13);
            this.label106.TabIndex = 44;
            this.label106.Text = "μs";
            // 
            // label99
            // 
            this.label99.AutoSize = true;
            this.label99.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label99.Location = new System.Drawing.Point(200, 96);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(33, 13);
            this.label99.TabIndex = 43;
            this.label99.Text = "mm/s";
            // 
            // label100
            // 
            this.label100.AutoSize = true;
            this.label100.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label100.Location = new System.Drawing.Point(200, 21);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(15, 13);
            this.label100.TabIndex = 36;
            this.label100.Text = "%";
            // 
            // label101
            // 
            this.label101.AutoSize = true;
            this.label101.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label101.Location = new System.Drawing.Point(200, 46);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(26, 13);
            this.label101.TabIndex = 36;
            this.label101.Text = "kHz";
            // 
            // txtVelocity
            // 
            this.txtVelocity.Location = new System.Drawing.Point(117, 94);
            this.txtVelocity.Name = "txtVelocity";
            this.txtVelocity.Size = new System.Drawing.Size(74, 20);
            this.txtVelocity.TabIndex = 12;
            this.txtVelocity.Text = "2";
            this.txtVelocity.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVelocity.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtPWMWidth
            // 
            this.txtPWMWidth.Location = new System.Drawing.Point(117, 68);
            this.txtPWMWidth.Name = "txtPWMWidth";
            this.txtPWMWidth.Size = new System.Drawing.Size(74, 20);
            this.txtPWMWidth.TabIndex = 11;
            this.txtPWMWidth.Text = "0";
            this.txtPWMWidth.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPWMWidth.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtVectorPWMFrequency
            // 
            this.txtVectorPWMFrequency.Location = new System.Drawing.Point(117, 43);
            this.txtVectorPWMFrequency.Name = "txtVectorPWMFrequency";
            this.txtVectorPWMFrequency.Size = new System.Drawing.Size(74, 20);
            this.txtVectorPWMFrequency.TabIndex = 10;
            this.txtVectorPWMFrequency.Text = "100000";
            this.txtVectorPWMFrequency.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVectorPWMFrequency.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtLaserVectorPower
            // 
            this.txtLaserVectorPower.Location = new System.Drawing.Point(117, 17);
            this.txtLaserVectorPower.Name = "txtLaserVectorPower";
            this.txtLaserVectorPower.Size = new System.Drawing.Size(74, 20);
            this.txtLaserVectorPower.TabIndex = 9;
            this.txtLaserVectorPower.Text = "100";
            this.txtLaserVectorPower.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtLaserVectorPower.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblLaserVectorMarkSpeed
            // 
            this.lblLaserVectorMarkSpeed.AutoSize = true;
            this.lblLaserVectorMarkSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserVectorMarkSpeed.Location = new System.Drawing.Point(22, 96);
            this.lblLaserVectorMarkSpeed.Name = "lblLaserVectorMarkSpeed";
            this.lblLaserVectorMarkSpeed.Size = new System.Drawing.Size(65, 13);
            this.lblLaserVectorMarkSpeed.TabIndex = 39;
            this.lblLaserVectorMarkSpeed.Text = "Mark Speed";
            // 
            // lblLaserVectorPulseWidth
            // 
            this.lblLaserVectorPulseWidth.AutoSize = true;
            this.lblLaserVectorPulseWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserVectorPulseWidth.Location = new System.Drawing.Point(22, 71);
            this.lblLaserVectorPulseWidth.Name = "lblLaserVectorPulseWidth";
            this.lblLaserVectorPulseWidth.Size = new System.Drawing.Size(64, 13);
            this.lblLaserVectorPulseWidth.TabIndex = 38;
            this.lblLaserVectorPulseWidth.Text = "Pulse Width";
            // 
            // lblLaserVectorFreq
            // 
            this.lblLaserVectorFreq.AutoSize = true;
            this.lblLaserVectorFreq.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserVectorFreq.Location = new System.Drawing.Point(22, 46);
            this.lblLaserVectorFreq.Name = "lblLaserVectorFreq";
            this.lblLaserVectorFreq.Size = new System.Drawing.Size(57, 13);
            this.lblLaserVectorFreq.TabIndex = 37;
            this.lblLaserVectorFreq.Text = "Frequency";
            // 
            // lblLaserVectorPower
            // 
            this.lblLaserVectorPower.AutoSize = true;
            this.lblLaserVectorPower.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserVectorPower.Location = new System.Drawing.Point(22, 21);
            this.lblLaserVectorPower.Name = "lblLaserVectorPower";
            this.lblLaserVectorPower.Size = new System.Drawing.Size(66, 13);
            this.lblLaserVectorPower.TabIndex = 36;
            this.lblLaserVectorPower.Text = "Laser Power";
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
            this.grpPulsLaser.Location = new System.Drawing.Point(6, 201);
            this.grpPulsLaser.Name = "grpPulsLaser";
            this.grpPulsLaser.Size = new System.Drawing.Size(214, 126);
            this.grpPulsLaser.TabIndex = 4;
            this.grpPulsLaser.TabStop = false;
            this.grpPulsLaser.Text = "Point Laser Parameters";
            this.grpPulsLaser.Visible = false;
            // 
            // label98
            // 
            this.label98.AutoSize = true;
            this.label98.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label98.Location = new System.Drawing.Point(191, 72);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(18, 13);
            this.label98.TabIndex = 43;
            this.label98.Text = "μs";
            // 
            // label97
            // 
            this.label97.AutoSize = true;
            this.label97.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label97.Location = new System.Drawing.Point(188, 19);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(15, 13);
            this.label97.TabIndex = 36;
            this.label97.Text = "%";
            // 
            // label96
            // 
            this.label96.AutoSize = true;
            this.label96.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label96.Location = new System.Drawing.Point(191, 98);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(18, 13);
            this.label96.TabIndex = 36;
            this.label96.Text = "μs";
            // 
            // txtPulseLaserPulseWidth
            // 
            this.txtPulseLaserPulseWidth.Location = new System.Drawing.Point(108, 71);
            this.txtPulseLaserPulseWidth.Name = "txtPulseLaserPulseWidth";
            this.txtPulseLaserPulseWidth.Size = new System.Drawing.Size(74, 20);
            this.txtPulseLaserPulseWidth.TabIndex = 7;
            this.txtPulseLaserPulseWidth.Text = "0";
            this.txtPulseLaserPulseWidth.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPulseLaserPulseWidth.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtPulseLaserPower
            // 
            this.txtPulseLaserPower.Location = new System.Drawing.Point(108, 16);
            this.txtPulseLaserPower.Name = "txtPulseLaserPower";
            this.txtPulseLaserPower.Size = new System.Drawing.Size(74, 20);
            this.txtPulseLaserPower.TabIndex = 5;
            this.txtPulseLaserPower.Text = "100";
            this.txtPulseLaserPower.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPulseLaserPower.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtLaserOffTime
            // 
            this.txtLaserOffTime.Location = new System.Drawing.Point(108, 97);
            this.txtLaserOffTime.Name = "txtLaserOffTime";
            this.txtLaserOffTime.Size = new System.Drawing.Size(74, 20);
            this.txtLaserOffTime.TabIndex = 8;
            this.txtLaserOffTime.Text = "0.001";
            this.txtLaserOffTime.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtLaserOffTime.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(108, 42);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(74, 20);
            this.txtCount.TabIndex = 6;
            this.txtCount.Text = "3";
            this.txtCount.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCount.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblPulseLaserPulseWidth
            // 
            this.lblPulseLaserPulseWidth.AutoSize = true;
            this.lblPulseLaserPulseWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPulseLaserPulseWidth.Location = new System.Drawing.Point(22, 71);
            this.lblPulseLaserPulseWidth.Name = "lblPulseLaserPulseWidth";
            this.lblPulseLaserPulseWidth.Size = new System.Drawing.Size(64, 13);
            this.lblPulseLaserPulseWidth.TabIndex = 39;
            this.lblPulseLaserPulseWidth.Text = "Pulse Width";
            // 
            // lblPulseLaserPower
            // 
            this.lblPulseLaserPower.AutoSize = true;
            this.lblPulseLaserPower.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPulseLaserPower.Location = new System.Drawing.Point(22, 19);
            this.lblPulseLaserPower.Name = "lblPulseLaserPower";
            this.lblPulseLaserPower.Size = new System.Drawing.Size(66, 13);
            this.lblPulseLaserPower.TabIndex = 38;
            this.lblPulseLaserPower.Text = "Laser Power";
            // 
            // lblLaserOffTime
            // 
            this.lblLaserOffTime.AutoSize = true;
            this.lblLaserOffTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLaserOffTime.Location = new System.Drawing.Point(22, 97);
            this.lblLaserOffTime.Name = "lblLaserOffTime";
            this.lblLaserOffTime.Size = new System.Drawing.Size(76, 13);
            this.lblLaserOffTime.TabIndex = 37;
            this.lblLaserOffTime.Text = "Laser Off Time";
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCount.Location = new System.Drawing.Point(22, 45);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(35, 13);
            this.lblCount.TabIndex = 36;
            this.lblCount.Text = "Count";
            // 
            // tabShape
            // 
            this.tabShape.Controls.Add(this.panel1);
            this.tabShape.Controls.Add(this.lstShapeParams);
            this.tabShape.Location = new System.Drawing.Point(4, 22);
            this.tabShape.Name = "tabShape";
            this.tabShape.Padding = new System.Windows.Forms.Padding(3);
            this.tabShape.Size = new System.Drawing.Size(502, 424);
            this.tabShape.TabIndex = 0;
            this.tabShape.Text = "Shapes";
            this.tabShape.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlCircle);
            this.panel1.Controls.Add(this.pnlVector);
            this.panel1.Controls.Add(this.pnlSpiral);
            this.panel1.Controls.Add(this.pnlPoint);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(100, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(399, 418);
            this.panel1.TabIndex = 6;
            // 
            // pnlCircle
            // 
            this.pnlCircle.Controls.Add(this.label11);
            this.pnlCircle.Controls.Add(this.label3);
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
            this.pnlCircle.Location = new System.Drawing.Point(0, 2);
            this.pnlCircle.Name = "pnlCircle";
            this.pnlCircle.Size = new System.Drawing.Size(402, 409);
            this.pnlCircle.TabIndex = 4;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(250, 209);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(27, 13);
            this.label11.TabIndex = 52;
            this.label11.Text = "Rad";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(16, 239);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(339, 13);
            this.label3.TabIndex = 51;
            this.label3.Text = "* ScanScript default value.  Overridden by SMD/SMAPI shape values.";
            // 
            // txtFRevPerCircle
            // 
            this.txtFRevPerCircle.Location = new System.Drawing.Point(169, 7);
            this.txtFRevPerCircle.Name = "txtFRevPerCircle";
            this.txtFRevPerCircle.Size = new System.Drawing.Size(74, 20);
            this.txtFRevPerCircle.TabIndex = 6;
            this.txtFRevPerCircle.Text = "1";
            this.txtFRevPerCircle.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtFRevPerCircle.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblCircleFRevPerCircle
            // 
            this.lblCircleFRevPerCircle.AutoSize = true;
            this.lblCircleFRevPerCircle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleFRevPerCircle.Location = new System.Drawing.Point(12, 12);
            this.lblCircleFRevPerCircle.Name = "lblCircleFRevPerCircle";
            this.lblCircleFRevPerCircle.Size = new System.Drawing.Size(111, 13);
            this.lblCircleFRevPerCircle.TabIndex = 50;
            this.lblCircleFRevPerCircle.Text = "Revolutions Per Circle";
            // 
            // txtCircleStartAngle
            // 
            this.txtCircleStartAngle.Location = new System.Drawing.Point(169, 32);
            this.txtCircleStartAngle.Name = "txtCircleStartAngle";
            this.txtCircleStartAngle.Size = new System.Drawing.Size(74, 20);
            this.txtCircleStartAngle.TabIndex = 5;
            this.txtCircleStartAngle.Text = "0";
            this.txtCircleStartAngle.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleStartAngle.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblCircleStartAngle
            // 
            this.lblCircleStartAngle.AutoSize = true;
            this.lblCircleStartAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleStartAngle.Location = new System.Drawing.Point(12, 36);
            this.lblCircleStartAngle.Name = "lblCircleStartAngle";
            this.lblCircleStartAngle.Size = new System.Drawing.Size(59, 13);
            this.lblCircleStartAngle.TabIndex = 48;
            this.lblCircleStartAngle.Text = "Start Angle";
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label58.Location = new System.Drawing.Point(333, 317);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(23, 13);
            this.label58.TabIndex = 43;
            this.label58.Text = "mm";
            this.label58.Visible = false;
            // 
            // txtDeltaZ
            // 
            this.txtDeltaZ.Location = new System.Drawing.Point(253, 314);
            this.txtDeltaZ.Name = "txtDeltaZ";
            this.txtDeltaZ.Size = new System.Drawing.Size(74, 20);
            this.txtDeltaZ.TabIndex = 16;
            this.txtDeltaZ.Text = "0";
            this.txtDeltaZ.Visible = false;
            this.txtDeltaZ.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtDeltaZ.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblDeltaZ
            // 
            this.lblDeltaZ.AutoSize = true;
            this.lblDeltaZ.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDeltaZ.Location = new System.Drawing.Point(220, 318);
            this.lblDeltaZ.Name = "lblDeltaZ";
            this.lblDeltaZ.Size = new System.Drawing.Size(39, 13);
            this.lblDeltaZ.TabIndex = 41;
            this.lblDeltaZ.Text = "DeltaZ";
            this.lblDeltaZ.Visible = false;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label56.Location = new System.Drawing.Point(248, 108);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(23, 13);
            this.label56.TabIndex = 40;
            this.label56.Text = "mm";
            // 
            // txtCircleLinkError
            // 
            this.txtCircleLinkError.Location = new System.Drawing.Point(169, 105);
            this.txtCircleLinkError.Name = "txtCircleLinkError";
            this.txtCircleLinkError.Size = new System.Drawing.Size(74, 20);
            this.txtCircleLinkError.TabIndex = 4;
            this.txtCircleLinkError.Text = "0";
            this.txtCircleLinkError.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleLinkError.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblCircleLinkError
            // 
            this.lblCircleLinkError.AutoSize = true;
            this.lblCircleLinkError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleLinkError.Location = new System.Drawing.Point(12, 108);
            this.lblCircleLinkError.Name = "lblCircleLinkError";
            this.lblCircleLinkError.Size = new System.Drawing.Size(52, 13);
            this.lblCircleLinkError.TabIndex = 38;
            this.lblCircleLinkError.Text = "Link Error";
            // 
            // txtCircleLinkRate
            // 
            this.txtCircleLinkRate.Location = new System.Drawing.Point(169, 206);
            this.txtCircleLinkRate.Name = "txtCircleLinkRate";
            this.txtCircleLinkRate.Size = new System.Drawing.Size(74, 20);
            this.txtCircleLinkRate.TabIndex = 11;
            this.txtCircleLinkRate.Text = "1";
            this.txtCircleLinkRate.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleLinkRate.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblCircleLinkRate
            // 
            this.lblCircleLinkRate.AutoSize = true;
            this.lblCircleLinkRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleLinkRate.Location = new System.Drawing.Point(14, 210);
            this.lblCircleLinkRate.Name = "lblCircleLinkRate";
            this.lblCircleLinkRate.Size = new System.Drawing.Size(112, 13);
            this.lblCircleLinkRate.TabIndex = 34;
            this.lblCircleLinkRate.Text = "Ellipticity Phase Adjust";
            // 
            // txtCircleSettleTC
            // 
            this.txtCircleSettleTC.Location = new System.Drawing.Point(107, 318);
            this.txtCircleSettleTC.Name = "txtCircleSettleTC";
            this.txtCircleSettleTC.Size = new System.Drawing.Size(74, 20);
            this.txtCircleSettleTC.TabIndex = 12;
            this.txtCircleSettleTC.Text = "1";
            this.txtCircleSettleTC.Visible = false;
            this.txtCircleSettleTC.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleSettleTC.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtRevsPerCircle
            // 
            this.txtRevsPerCircle.Location = new System.Drawing.Point(107, 264);
            this.txtRevsPerCircle.Name = "txtRevsPerCircle";
            this.txtRevsPerCircle.Size = new System.Drawing.Size(74, 20);
            this.txtRevsPerCircle.TabIndex = 10;
            this.txtRevsPerCircle.Text = "1";
            this.txtRevsPerCircle.Visible = false;
            this.txtRevsPerCircle.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtRevsPerCircle.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtCircleMaxAccelRatio
            // 
            this.txtCircleMaxAccelRatio.Location = new System.Drawing.Point(169, 155);
            this.txtCircleMaxAccelRatio.Name = "txtCircleMaxAccelRatio";
            this.txtCircleMaxAccelRatio.Size = new System.Drawing.Size(74, 20);
            this.txtCircleMaxAccelRatio.TabIndex = 8;
            this.txtCircleMaxAccelRatio.Text = "50";
            this.txtCircleMaxAccelRatio.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleMaxAccelRatio.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label36.Location = new System.Drawing.Point(249, 158);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(15, 13);
            this.label36.TabIndex = 28;
            this.label36.Text = "%";
            // 
            // txtMaxFrequencyRatio
            // 
            this.txtMaxFrequencyRatio.Location = new System.Drawing.Point(169, 180);
            this.txtMaxFrequencyRatio.Name = "txtMaxFrequencyRatio";
            this.txtMaxFrequencyRatio.Size = new System.Drawing.Size(74, 20);
            this.txtMaxFrequencyRatio.TabIndex = 9;
            this.txtMaxFrequencyRatio.Text = "50";
            this.txtMaxFrequencyRatio.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtMaxFrequencyRatio.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label37.Location = new System.Drawing.Point(248, 60);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(33, 13);
            this.label37.TabIndex = 26;
            this.label37.Text = "mm/s";
            // 
            // txtCircleMaxVelocity
            // 
            this.txtCircleMaxVelocity.Location = new System.Drawing.Point(169, 56);
            this.txtCircleMaxVelocity.Name = "txtCircleMaxVelocity";
            this.txtCircleMaxVelocity.Size = new System.Drawing.Size(74, 20);
            this.txtCircleMaxVelocity.TabIndex = 2;
            this.txtCircleMaxVelocity.Text = "1";
            this.txtCircleMaxVelocity.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleMaxVelocity.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label38.Location = new System.Drawing.Point(332, 287);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(23, 13);
            this.label38.TabIndex = 24;
            this.label38.Text = "mm";
            this.label38.Visible = false;
            // 
            // lblCircleSettleTC
            // 
            this.lblCircleSettleTC.AutoSize = true;
            this.lblCircleSettleTC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleSettleTC.Location = new System.Drawing.Point(12, 321);
            this.lblCircleSettleTC.Name = "lblCircleSettleTC";
            this.lblCircleSettleTC.Size = new System.Drawing.Size(139, 13);
            this.lblCircleSettleTC.TabIndex = 23;
            this.lblCircleSettleTC.Text = "Circle Settle Time Constants";
            this.lblCircleSettleTC.Visible = false;
            // 
            // lblCircleMaxAccelRatio
            // 
            this.lblCircleMaxAccelRatio.AutoSize = true;
            this.lblCircleMaxAccelRatio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleMaxAccelRatio.Location = new System.Drawing.Point(12, 159);
            this.lblCircleMaxAccelRatio.Name = "lblCircleMaxAccelRatio";
            this.lblCircleMaxAccelRatio.Size = new System.Drawing.Size(89, 13);
            this.lblCircleMaxAccelRatio.TabIndex = 22;
            this.lblCircleMaxAccelRatio.Text = "X Ellipticity Adjust";
            // 
            // lblRepetitionsPerCircle
            // 
            this.lblRepetitionsPerCircle.AutoSize = true;
            this.lblRepetitionsPerCircle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRepetitionsPerCircle.Location = new System.Drawing.Point(12, 267);
            this.lblRepetitionsPerCircle.Name = "lblRepetitionsPerCircle";
            this.lblRepetitionsPerCircle.Size = new System.Drawing.Size(107, 13);
            this.lblRepetitionsPerCircle.TabIndex = 19;
            this.lblRepetitionsPerCircle.Text = "Repetitions per Circle";
            this.lblRepetitionsPerCircle.Visible = false;
            // 
            // lblCircleAckEvent
            // 
            this.lblCircleAckEvent.AutoSize = true;
            this.lblCircleAckEvent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleAckEvent.Location = new System.Drawing.Point(9, 374);
            this.lblCircleAckEvent.Name = "lblCircleAckEvent";
            this.lblCircleAckEvent.Size = new System.Drawing.Size(103, 13);
            this.lblCircleAckEvent.TabIndex = 20;
            this.lblCircleAckEvent.Text = "Acknowledge Event";
            this.lblCircleAckEvent.Visible = false;
            // 
            // lblCirlceAckType
            // 
            this.lblCirlceAckType.AutoSize = true;
            this.lblCirlceAckType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCirlceAckType.Location = new System.Drawing.Point(14, 355);
            this.lblCirlceAckType.Name = "lblCirlceAckType";
            this.lblCirlceAckType.Size = new System.Drawing.Size(99, 13);
            this.lblCirlceAckType.TabIndex = 21;
            this.lblCirlceAckType.Text = "Acknowledge Type";
            this.lblCirlceAckType.Visible = false;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label44.Location = new System.Drawing.Point(332, 342);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(23, 13);
            this.label44.TabIndex = 16;
            this.label44.Text = "mm";
            this.label44.Visible = false;
            // 
            // txtLinkRateOfCircle
            // 
            this.txtLinkRateOfCircle.Location = new System.Drawing.Point(169, 80);
            this.txtLinkRateOfCircle.Name = "txtLinkRateOfCircle";
            this.txtLinkRateOfCircle.Size = new System.Drawing.Size(74, 20);
            this.txtLinkRateOfCircle.TabIndex = 3;
            this.txtLinkRateOfCircle.Text = "100";
            this.txtLinkRateOfCircle.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtLinkRateOfCircle.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtMaxRadius
            // 
            this.txtMaxRadius.Location = new System.Drawing.Point(253, 260);
            this.txtMaxRadius.Name = "txtMaxRadius";
            this.txtMaxRadius.Size = new System.Drawing.Size(74, 20);
            this.txtMaxRadius.TabIndex = 14;
            this.txtMaxRadius.Text = "0.1";
            this.txtMaxRadius.Visible = false;
            this.txtMaxRadius.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtMaxRadius.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtCircleLinkSettleTC
            // 
            this.txtCircleLinkSettleTC.Location = new System.Drawing.Point(169, 130);
            this.txtCircleLinkSettleTC.Name = "txtCircleLinkSettleTC";
            this.txtCircleLinkSettleTC.Size = new System.Drawing.Size(74, 20);
            this.txtCircleLinkSettleTC.TabIndex = 7;
            this.txtCircleLinkSettleTC.Text = "1";
            this.txtCircleLinkSettleTC.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtCircleLinkSettleTC.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtDeltaRadius
            // 
            this.txtDeltaRadius.Location = new System.Drawing.Point(253, 285);
            this.txtDeltaRadius.Name = "txtDeltaRadius";
            this.txtDeltaRadius.Size = new System.Drawing.Size(74, 20);
            this.txtDeltaRadius.TabIndex = 15;
            this.txtDeltaRadius.Text = "0.01";
            this.txtDeltaRadius.Visible = false;
            this.txtDeltaRadius.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtDeltaRadius.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label45.Location = new System.Drawing.Point(249, 183);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(15, 13);
            this.label45.TabIndex = 6;
            this.label45.Text = "%";
            // 
            // txtMinRadius
            // 
            this.txtMinRadius.Location = new System.Drawing.Point(253, 340);
            this.txtMinRadius.Name = "txtMinRadius";
            this.txtMinRadius.Size = new System.Drawing.Size(74, 20);
            this.txtMinRadius.TabIndex = 13;
            this.txtMinRadius.Text = "0";
            this.txtMinRadius.Visible = false;
            this.txtMinRadius.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtMinRadius.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblLinkRateOfCircle
            // 
            this.lblLinkRateOfCircle.AutoSize = true;
            this.lblLinkRateOfCircle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLinkRateOfCircle.Location = new System.Drawing.Point(12, 84);
            this.lblLinkRateOfCircle.Name = "lblLinkRateOfCircle";
            this.lblLinkRateOfCircle.Size = new System.Drawing.Size(53, 13);
            this.lblLinkRateOfCircle.TabIndex = 3;
            this.lblLinkRateOfCircle.Text = "Link Rate";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label47.Location = new System.Drawing.Point(332, 262);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(23, 13);
            this.label47.TabIndex = 6;
            this.label47.Text = "mm";
            this.label47.Visible = false;
            // 
            // lblCircleLinkSettleTC
            // 
            this.lblCircleLinkSettleTC.AutoSize = true;
            this.lblCircleLinkSettleTC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleLinkSettleTC.Location = new System.Drawing.Point(12, 133);
            this.lblCircleLinkSettleTC.Name = "lblCircleLinkSettleTC";
            this.lblCircleLinkSettleTC.Size = new System.Drawing.Size(133, 13);
            this.lblCircleLinkSettleTC.TabIndex = 4;
            this.lblCircleLinkSettleTC.Text = "Link Settle Time Constants";
            // 
            // lblCircleOuterRadius
            // 
            this.lblCircleOuterRadius.AutoSize = true;
            this.lblCircleOuterRadius.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleOuterRadius.Location = new System.Drawing.Point(219, 263);
            this.lblCircleOuterRadius.Name = "lblCircleOuterRadius";
            this.lblCircleOuterRadius.Size = new System.Drawing.Size(69, 13);
            this.lblCircleOuterRadius.TabIndex = 3;
            this.lblCircleOuterRadius.Text = "Outer Radius";
            this.lblCircleOuterRadius.Visible = false;
            // 
            // lblCirclePitch
            // 
            this.lblCirclePitch.AutoSize = true;
            this.lblCirclePitch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCirclePitch.Location = new System.Drawing.Point(219, 288);
            this.lblCirclePitch.Name = "lblCirclePitch";
            this.lblCirclePitch.Size = new System.Drawing.Size(31, 13);
            this.lblCirclePitch.TabIndex = 4;
            this.lblCirclePitch.Text = "Pitch";
            this.lblCirclePitch.Visible = false;
            // 
            // cmbCircleAckEvent
            // 
            this.cmbCircleAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCircleAckEvent.FormattingEnabled = true;
            this.cmbCircleAckEvent.Location = new System.Drawing.Point(160, 371);
            this.cmbCircleAckEvent.Name = "cmbCircleAckEvent";
            this.cmbCircleAckEvent.Size = new System.Drawing.Size(49, 21);
            this.cmbCircleAckEvent.TabIndex = 18;
            this.cmbCircleAckEvent.Visible = false;
            this.cmbCircleAckEvent.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // cmbCircleAckType
            // 
            this.cmbCircleAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCircleAckType.FormattingEnabled = true;
            this.cmbCircleAckType.Location = new System.Drawing.Point(157, 344);
            this.cmbCircleAckType.Name = "cmbCircleAckType";
            this.cmbCircleAckType.Size = new System.Drawing.Size(52, 21);
            this.cmbCircleAckType.TabIndex = 17;
            this.cmbCircleAckType.Visible = false;
            this.cmbCircleAckType.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblCircleMaxFreqRatio
            // 
            this.lblCircleMaxFreqRatio.AutoSize = true;
            this.lblCircleMaxFreqRatio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleMaxFreqRatio.Location = new System.Drawing.Point(12, 184);
            this.lblCircleMaxFreqRatio.Name = "lblCircleMaxFreqRatio";
            this.lblCircleMaxFreqRatio.Size = new System.Drawing.Size(89, 13);
            this.lblCircleMaxFreqRatio.TabIndex = 5;
            this.lblCircleMaxFreqRatio.Text = "Y Ellipticity Adjust";
            // 
            // cmbCircleMode
            // 
            this.cmbCircleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCircleMode.FormattingEnabled = true;
            this.cmbCircleMode.Location = new System.Drawing.Point(79, 289);
            this.cmbCircleMode.Name = "cmbCircleMode";
            this.cmbCircleMode.Size = new System.Drawing.Size(102, 21);
            this.cmbCircleMode.TabIndex = 1;
            this.cmbCircleMode.Visible = false;
            this.cmbCircleMode.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblCircleMarkSpeed
            // 
            this.lblCircleMarkSpeed.AutoSize = true;
            this.lblCircleMarkSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleMarkSpeed.Location = new System.Drawing.Point(12, 60);
            this.lblCircleMarkSpeed.Name = "lblCircleMarkSpeed";
            this.lblCircleMarkSpeed.Size = new System.Drawing.Size(72, 13);
            this.lblCircleMarkSpeed.TabIndex = 9;
            this.lblCircleMarkSpeed.Text = "Mark Speed *";
            // 
            // lblCircleInnerRadius
            // 
            this.lblCircleInnerRadius.AutoSize = true;
            this.lblCircleInnerRadius.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCircleInnerRadius.Location = new System.Drawing.Point(219, 343);
            this.lblCircleInnerRadius.Name = "lblCircleInnerRadius";
            this.lblCircleInnerRadius.Size = new System.Drawing.Size(67, 13);
            this.lblCircleInnerRadius.TabIndex = 8;
            this.lblCircleInnerRadius.Text = "Inner Radius";
            this.lblCircleInnerRadius.Visible = false;
            // 
            // lblCirlceMode
            // 
            this.lblCirlceMode.AutoSize = true;
            this.lblCirlceMode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCirlceMode.Location = new System.Drawing.Point(35, 292);
            this.lblCirlceMode.Name = "lblCirlceMode";
            this.lblCirlceMode.Size = new System.Drawing.Size(34, 13);
            this.lblCirlceMode.TabIndex = 7;
            this.lblCirlceMode.Text = "Mode";
            this.lblCirlceMode.Visible = false;
            // 
            // pnlVector
            // 
            this.pnlVector.Controls.Add(this.label10);
            this.pnlVector.Controls.Add(this.label1);
            this.pnlVector.Controls.Add(this.lblPercentage);
            this.pnlVector.Controls.Add(this.txtBreakAngle);
            this.pnlVector.Controls.Add(this.label6);
            this.pnlVector.Controls.Add(this.lblBreakAngle);
            this.pnlVector.Controls.Add(this.label33);
            this.pnlVector.Controls.Add(this.txtVectorLaserOffAdjust);
            this.pnlVector.Controls.Add(this.label25);
            this.pnlVector.Controls.Add(this.txtVectorLaserOnAdjust);
            this.pnlVector.Controls.Add(this.txtMaxAccelrationRatio);
            this.pnlVector.Controls.Add(this.txtVertexSettleTC);
            this.pnlVector.Controls.Add(this.label32);
            this.pnlVector.Controls.Add(this.txtVectorMaxRadialError);
            this.pnlVector.Controls.Add(this.label31);
            this.pnlVector.Controls.Add(this.lblVectorLaserOffAdjust);
            this.pnlVector.Controls.Add(this.lblVectorMaxAccelRatio);
            this.pnlVector.Controls.Add(this.lblVectorLaserOnAdjust);
            this.pnlVector.Controls.Add(this.lblVectorAckEvent);
            this.pnlVector.Controls.Add(this.lblVectorAckType);
            this.pnlVector.Controls.Add(this.txtVectorLinkRate);
            this.pnlVector.Controls.Add(this.txtMidVelocity);
            this.pnlVector.Controls.Add(this.txtVectorLinkSettleTC);
            this.pnlVector.Controls.Add(this.txtAccelaration);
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
            this.pnlVector.Location = new System.Drawing.Point(0, 3);
            this.pnlVector.Name = "pnlVector";
            this.pnlVector.Size = new System.Drawing.Size(358, 415);
            this.pnlVector.TabIndex = 3;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(248, 212);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(15, 13);
            this.label10.TabIndex = 39;
            this.label10.Text = "%";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(12, 241);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(339, 13);
            this.label1.TabIndex = 38;
            this.label1.Text = "* ScanScript default value.  Overridden by SMD/SMAPI shape values.";
            // 
            // lblPercentage
            // 
            this.lblPercentage.AutoSize = true;
            this.lblPercentage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPercentage.Location = new System.Drawing.Point(248, 10);
            this.lblPercentage.Name = "lblPercentage";
            this.lblPercentage.Size = new System.Drawing.Size(15, 13);
            this.lblPercentage.TabIndex = 37;
            this.lblPercentage.Text = "%";
            // 
            // txtBreakAngle
            // 
            this.txtBreakAngle.Location = new System.Drawing.Point(169, 57);
            this.txtBreakAngle.Name = "txtBreakAngle";
            this.txtBreakAngle.Size = new System.Drawing.Size(74, 20);
            this.txtBreakAngle.TabIndex = 4;
            this.txtBreakAngle.Text = "0";
            this.txtBreakAngle.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtBreakAngle.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(248, 58);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(27, 13);
            this.label6.TabIndex = 36;
            this.label6.Text = "Deg";
            // 
            // lblBreakAngle
            // 
            this.lblBreakAngle.AutoSize = true;
            this.lblBreakAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBreakAngle.Location = new System.Drawing.Point(12, 63);
            this.lblBreakAngle.Name = "lblBreakAngle";
            this.lblBreakAngle.Size = new System.Drawing.Size(72, 13);
            this.lblBreakAngle.TabIndex = 34;
            this.lblBreakAngle.Text = "Break Angle *";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label33.Location = new System.Drawing.Point(248, 338);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(18, 13);
            this.label33.TabIndex = 33;
            this.label33.Text = "μs";
            this.label33.Visible = false;
            // 
            // txtVectorLaserOffAdjust
            // 
            this.txtVectorLaserOffAdjust.Location = new System.Drawing.Point(169, 336);
            this.txtVectorLaserOffAdjust.Name = "txtVectorLaserOffAdjust";
            this.txtVectorLaserOffAdjust.Size = new System.Drawing.Size(74, 20);
            this.txtVectorLaserOffAdjust.TabIndex = 14;
            this.txtVectorLaserOffAdjust.Text = "0";
            this.txtVectorLaserOffAdjust.Visible = false;
            this.txtVectorLaserOffAdjust.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVectorLaserOffAdjust.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label25.Location = new System.Drawing.Point(248, 313);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(18, 13);
            this.label25.TabIndex = 31;
            this.label25.Text = "μs";
            this.label25.Visible = false;
            // 
            // txtVectorLaserOnAdjust
            // 
            this.txtVectorLaserOnAdjust.Location = new System.Drawing.Point(169, 311);
            this.txtVectorLaserOnAdjust.Name = "txtVectorLaserOnAdjust";
            this.txtVectorLaserOnAdjust.Size = new System.Drawing.Size(74, 20);
            this.txtVectorLaserOnAdjust.TabIndex = 13;
            this.txtVectorLaserOnAdjust.Text = "0";
            this.txtVectorLaserOnAdjust.Visible = false;
            this.txtVectorLaserOnAdjust.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVectorLaserOnAdjust.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtMaxAccelrationRatio
            // 
            this.txtMaxAccelrationRatio.Location = new System.Drawing.Point(169, 208);
            this.txtMaxAccelrationRatio.Name = "txtMaxAccelrationRatio";
            this.txtMaxAccelrationRatio.Size = new System.Drawing.Size(74, 20);
            this.txtMaxAccelrationRatio.TabIndex = 10;
            this.txtMaxAccelrationRatio.Text = "50";
            this.txtMaxAccelrationRatio.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtMaxAccelrationRatio.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtVertexSettleTC
            // 
            this.txtVertexSettleTC.Location = new System.Drawing.Point(169, 132);
            this.txtVertexSettleTC.Name = "txtVertexSettleTC";
            this.txtVertexSettleTC.Size = new System.Drawing.Size(74, 20);
            this.txtVertexSettleTC.TabIndex = 7;
            this.txtVertexSettleTC.Text = "2";
            this.txtVertexSettleTC.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVertexSettleTC.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label32.Location = new System.Drawing.Point(248, 110);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(23, 13);
            this.label32.TabIndex = 26;
            this.label32.Text = "mm";
            // 
            // txtVectorMaxRadialError
            // 
            this.txtVectorMaxRadialError.Location = new System.Drawing.Point(169, 107);
            this.txtVectorMaxRadialError.Name = "txtVectorMaxRadialError";
            this.txtVectorMaxRadialError.Size = new System.Drawing.Size(74, 20);
            this.txtVectorMaxRadialError.TabIndex = 6;
            this.txtVectorMaxRadialError.Text = "10";
            this.txtVectorMaxRadialError.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVectorMaxRadialError.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label31.Location = new System.Drawing.Point(248, 83);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(28, 13);
            this.label31.TabIndex = 24;
            this.label31.Text = "m/s²";
            // 
            // lblVectorLaserOffAdjust
            // 
            this.lblVectorLaserOffAdjust.AutoSize = true;
            this.lblVectorLaserOffAdjust.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorLaserOffAdjust.Location = new System.Drawing.Point(12, 341);
            this.lblVectorLaserOffAdjust.Name = "lblVectorLaserOffAdjust";
            this.lblVectorLaserOffAdjust.Size = new System.Drawing.Size(82, 13);
            this.lblVectorLaserOffAdjust.TabIndex = 23;
            this.lblVectorLaserOffAdjust.Text = "Laser Off Adjust";
            this.lblVectorLaserOffAdjust.Visible = false;
            // 
            // lblVectorMaxAccelRatio
            // 
            this.lblVectorMaxAccelRatio.AutoSize = true;
            this.lblVectorMaxAccelRatio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorMaxAccelRatio.Location = new System.Drawing.Point(14, 212);
            this.lblVectorMaxAccelRatio.Name = "lblVectorMaxAccelRatio";
            this.lblVectorMaxAccelRatio.Size = new System.Drawing.Size(117, 13);
            this.lblVectorMaxAccelRatio.TabIndex = 22;
            this.lblVectorMaxAccelRatio.Text = "Max Acceleration Ratio";
            // 
            // lblVectorLaserOnAdjust
            // 
            this.lblVectorLaserOnAdjust.AutoSize = true;
            this.lblVectorLaserOnAdjust.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorLaserOnAdjust.Location = new System.Drawing.Point(12, 316);
            this.lblVectorLaserOnAdjust.Name = "lblVectorLaserOnAdjust";
            this.lblVectorLaserOnAdjust.Size = new System.Drawing.Size(82, 13);
            this.lblVectorLaserOnAdjust.TabIndex = 19;
            this.lblVectorLaserOnAdjust.Text = "Laser On Adjust";
            this.lblVectorLaserOnAdjust.Visible = false;
            // 
            // lblVectorAckEvent
            // 
            this.lblVectorAckEvent.AutoSize = true;
            this.lblVectorAckEvent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorAckEvent.Location = new System.Drawing.Point(12, 291);
            this.lblVectorAckEvent.Name = "lblVectorAckEvent";
            this.lblVectorAckEvent.Size = new System.Drawing.Size(103, 13);
            this.lblVectorAckEvent.TabIndex = 20;
            this.lblVectorAckEvent.Text = "Acknowledge Event";
            this.lblVectorAckEvent.Visible = false;
            // 
            // lblVectorAckType
            // 
            this.lblVectorAckType.AutoSize = true;
            this.lblVectorAckType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorAckType.Location = new System.Drawing.Point(12, 266);
            this.lblVectorAckType.Name = "lblVectorAckType";
            this.lblVectorAckType.Size = new System.Drawing.Size(99, 13);
            this.lblVectorAckType.TabIndex = 21;
            this.lblVectorAckType.Text = "Acknowledge Type";
            this.lblVectorAckType.Visible = false;
            // 
            // txtVectorLinkRate
            // 
            this.txtVectorLinkRate.Location = new System.Drawing.Point(169, 157);
            this.txtVectorLinkRate.Name = "txtVectorLinkRate";
            this.txtVectorLinkRate.Size = new System.Drawing.Size(74, 20);
            this.txtVectorLinkRate.TabIndex = 8;
            this.txtVectorLinkRate.Text = "50";
            this.txtVectorLinkRate.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVectorLinkRate.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtMidVelocity
            // 
            this.txtMidVelocity.Location = new System.Drawing.Point(169, 32);
            this.txtMidVelocity.Name = "txtMidVelocity";
            this.txtMidVelocity.Size = new System.Drawing.Size(74, 20);
            this.txtMidVelocity.TabIndex = 3;
            this.txtMidVelocity.Text = "5000";
            this.txtMidVelocity.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtMidVelocity.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtVectorLinkSettleTC
            // 
            this.txtVectorLinkSettleTC.Location = new System.Drawing.Point(169, 182);
            this.txtVectorLinkSettleTC.Name = "txtVectorLinkSettleTC";
            this.txtVectorLinkSettleTC.Size = new System.Drawing.Size(74, 20);
            this.txtVectorLinkSettleTC.TabIndex = 9;
            this.txtVectorLinkSettleTC.Text = "4";
            this.txtVectorLinkSettleTC.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtVectorLinkSettleTC.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtAccelaration
            // 
            this.txtAccelaration.Location = new System.Drawing.Point(169, 82);
            this.txtAccelaration.Name = "txtAccelaration";
            this.txtAccelaration.Size = new System.Drawing.Size(74, 20);
            this.txtAccelaration.TabIndex = 5;
            this.txtAccelaration.Text = "50000";
            this.txtAccelaration.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtAccelaration.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtEndVelocity
            // 
            this.txtEndVelocity.Location = new System.Drawing.Point(169, 7);
            this.txtEndVelocity.Name = "txtEndVelocity";
            this.txtEndVelocity.Size = new System.Drawing.Size(74, 20);
            this.txtEndVelocity.TabIndex = 2;
            this.txtEndVelocity.Text = "2000";
            this.txtEndVelocity.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtEndVelocity.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblVectorLinkRate
            // 
            this.lblVectorLinkRate.AutoSize = true;
            this.lblVectorLinkRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorLinkRate.Location = new System.Drawing.Point(12, 163);
            this.lblVectorLinkRate.Name = "lblVectorLinkRate";
            this.lblVectorLinkRate.Size = new System.Drawing.Size(53, 13);
            this.lblVectorLinkRate.TabIndex = 3;
            this.lblVectorLinkRate.Text = "Link Rate";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(248, 34);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(33, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "mm/s";
            // 
            // lblVectorLinkSettleTC
            // 
            this.lblVectorLinkSettleTC.AutoSize = true;
            this.lblVectorLinkSettleTC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorLinkSettleTC.Location = new System.Drawing.Point(12, 188);
            this.lblVectorLinkSettleTC.Name = "lblVectorLinkSettleTC";
            this.lblVectorLinkSettleTC.Size = new System.Drawing.Size(133, 13);
            this.lblVectorLinkSettleTC.TabIndex = 4;
            this.lblVectorLinkSettleTC.Text = "Link Settle Time Constants";
            // 
            // lblMidMarkSpeed
            // 
            this.lblMidMarkSpeed.AutoSize = true;
            this.lblMidMarkSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMidMarkSpeed.Location = new System.Drawing.Point(12, 38);
            this.lblMidMarkSpeed.Name = "lblMidMarkSpeed";
            this.lblMidMarkSpeed.Size = new System.Drawing.Size(92, 13);
            this.lblMidMarkSpeed.TabIndex = 3;
            this.lblMidMarkSpeed.Text = "Mid Mark Speed *";
            // 
            // lblAccel
            // 
            this.lblAccel.AutoSize = true;
            this.lblAccel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAccel.Location = new System.Drawing.Point(12, 88);
            this.lblAccel.Name = "lblAccel";
            this.lblAccel.Size = new System.Drawing.Size(66, 13);
            this.lblAccel.TabIndex = 4;
            this.lblAccel.Text = "Acceleration";
            // 
            // cmbVectorAckEvent
            // 
            this.cmbVectorAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVectorAckEvent.FormattingEnabled = true;
            this.cmbVectorAckEvent.Location = new System.Drawing.Point(167, 286);
            this.cmbVectorAckEvent.Name = "cmbVectorAckEvent";
            this.cmbVectorAckEvent.Size = new System.Drawing.Size(120, 21);
            this.cmbVectorAckEvent.TabIndex = 12;
            this.cmbVectorAckEvent.Visible = false;
            this.cmbVectorAckEvent.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // cmbVectorAckType
            // 
            this.cmbVectorAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVectorAckType.FormattingEnabled = true;
            this.cmbVectorAckType.Location = new System.Drawing.Point(167, 262);
            this.cmbVectorAckType.Name = "cmbVectorAckType";
            this.cmbVectorAckType.Size = new System.Drawing.Size(120, 21);
            this.cmbVectorAckType.TabIndex = 11;
            this.cmbVectorAckType.Visible = false;
            this.cmbVectorAckType.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblVertexSettleTC
            // 
            this.lblVertexSettleTC.AutoSize = true;
            this.lblVertexSettleTC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVertexSettleTC.Location = new System.Drawing.Point(12, 138);
            this.lblVertexSettleTC.Name = "lblVertexSettleTC";
            this.lblVertexSettleTC.Size = new System.Drawing.Size(143, 13);
            this.lblVertexSettleTC.TabIndex = 5;
            this.lblVertexSettleTC.Text = "Vertex Settle Time Constants";
            // 
            // cmbVectorMode
            // 
            this.cmbVectorMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVectorMode.FormattingEnabled = true;
            this.cmbVectorMode.Location = new System.Drawing.Point(169, 362);
            this.cmbVectorMode.Name = "cmbVectorMode";
            this.cmbVectorMode.Size = new System.Drawing.Size(120, 21);
            this.cmbVectorMode.TabIndex = 15;
            this.cmbVectorMode.Visible = false;
            this.cmbVectorMode.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblMaxRadialError
            // 
            this.lblMaxRadialError.AutoSize = true;
            this.lblMaxRadialError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxRadialError.Location = new System.Drawing.Point(12, 113);
            this.lblMaxRadialError.Name = "lblMaxRadialError";
            this.lblMaxRadialError.Size = new System.Drawing.Size(92, 13);
            this.lblMaxRadialError.TabIndex = 9;
            this.lblMaxRadialError.Text = "Max Radial Error *";
            // 
            // lblEndMarkSpeed
            // 
            this.lblEndMarkSpeed.AutoSize = true;
            this.lblEndMarkSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEndMarkSpeed.Location = new System.Drawing.Point(12, 13);
            this.lblEndMarkSpeed.Name = "lblEndMarkSpeed";
            this.lblEndMarkSpeed.Size = new System.Drawing.Size(115, 13);
            this.lblEndMarkSpeed.TabIndex = 8;
            this.lblEndMarkSpeed.Text = "End Mark Speed Ratio";
            // 
            // lblVectorMode
            // 
            this.lblVectorMode.AutoSize = true;
            this.lblVectorMode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVectorMode.Location = new System.Drawing.Point(14, 367);
            this.lblVectorMode.Name = "lblVectorMode";
            this.lblVectorMode.Size = new System.Drawing.Size(34, 13);
            this.lblVectorMode.TabIndex = 7;
            this.lblVectorMode.Text = "Mode";
            this.lblVectorMode.Visible = false;
            // 
            // pnlSpiral
            // 
            this.pnlSpiral.Controls.Add(this.label9);
            this.pnlSpiral.Controls.Add(this.label5);
            this.pnlSpiral.Controls.Add(this.label60);
            this.pnlSpiral.Controls.Add(this.txtSpiralDeltaRadius);
            this.pnlSpiral.Controls.Add(this.lblSpiralPitch);
            this.pnlSpiral.Controls.Add(this.cmbDirection);
            this.pnlSpiral.Controls.Add(this.txtNumStarts);
            this.pnlSpiral.Controls.Add(this.lblNumStarts);
            this.pnlSpiral.Controls.Add(this.label62);
            this.pnlSpiral.Controls.Add(this.txtSpiralLinkError);
            this.pnlSpiral.Controls.Add(this.lblSpiralLinkError);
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
            this.pnlSpiral.Location = new System.Drawing.Point(0, 1);
            this.pnlSpiral.Name = "pnlSpiral";
            this.pnlSpiral.Size = new System.Drawing.Size(358, 412);
            this.pnlSpiral.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(11, 198);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(339, 13);
            this.label9.TabIndex = 49;
            this.label9.Text = "* ScanScript default value.  Overridden by SMD/SMAPI shape values.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(112, 207);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 48;
            this.label5.Text = "Mode";
            this.label5.Visible = false;
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label60.Location = new System.Drawing.Point(236, 332);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(23, 13);
            this.label60.TabIndex = 47;
            this.label60.Text = "mm";
            this.label60.Visible = false;
            // 
            // txtSpiralDeltaRadius
            // 
            this.txtSpiralDeltaRadius.Location = new System.Drawing.Point(157, 330);
            this.txtSpiralDeltaRadius.Name = "txtSpiralDeltaRadius";
            this.txtSpiralDeltaRadius.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralDeltaRadius.TabIndex = 7;
            this.txtSpiralDeltaRadius.Text = "0.01";
            this.txtSpiralDeltaRadius.Visible = false;
            this.txtSpiralDeltaRadius.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralDeltaRadius.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblSpiralPitch
            // 
            this.lblSpiralPitch.AutoSize = true;
            this.lblSpiralPitch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralPitch.Location = new System.Drawing.Point(11, 333);
            this.lblSpiralPitch.Name = "lblSpiralPitch";
            this.lblSpiralPitch.Size = new System.Drawing.Size(31, 13);
            this.lblSpiralPitch.TabIndex = 45;
            this.lblSpiralPitch.Text = "Pitch";
            this.lblSpiralPitch.Visible = false;
            // 
            // cmbDirection
            // 
            this.cmbDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDirection.FormattingEnabled = true;
            this.cmbDirection.Location = new System.Drawing.Point(157, 303);
            this.cmbDirection.Name = "cmbDirection";
            this.cmbDirection.Size = new System.Drawing.Size(149, 21);
            this.cmbDirection.TabIndex = 5;
            this.cmbDirection.Visible = false;
            this.cmbDirection.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // txtNumStarts
            // 
            this.txtNumStarts.Location = new System.Drawing.Point(158, 12);
            this.txtNumStarts.Name = "txtNumStarts";
            this.txtNumStarts.Size = new System.Drawing.Size(74, 20);
            this.txtNumStarts.TabIndex = 6;
            this.txtNumStarts.Text = "2";
            this.txtNumStarts.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtNumStarts.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblNumStarts
            // 
            this.lblNumStarts.AutoSize = true;
            this.lblNumStarts.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumStarts.Location = new System.Drawing.Point(13, 12);
            this.lblNumStarts.Name = "lblNumStarts";
            this.lblNumStarts.Size = new System.Drawing.Size(56, 13);
            this.lblNumStarts.TabIndex = 41;
            this.lblNumStarts.Text = "NumStarts";
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label62.Location = new System.Drawing.Point(502, 136);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(23, 13);
            this.label62.TabIndex = 40;
            this.label62.Text = "mm";
            // 
            // txtSpiralLinkError
            // 
            this.txtSpiralLinkError.Location = new System.Drawing.Point(159, 89);
            this.txtSpiralLinkError.Name = "txtSpiralLinkError";
            this.txtSpiralLinkError.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralLinkError.TabIndex = 12;
            this.txtSpiralLinkError.Text = "0.0001";
            this.txtSpiralLinkError.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralLinkError.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblSpiralLinkError
            // 
            this.lblSpiralLinkError.AutoSize = true;
            this.lblSpiralLinkError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralLinkError.Location = new System.Drawing.Point(13, 92);
            this.lblSpiralLinkError.Name = "lblSpiralLinkError";
            this.lblSpiralLinkError.Size = new System.Drawing.Size(52, 13);
            this.lblSpiralLinkError.TabIndex = 38;
            this.lblSpiralLinkError.Text = "Link Error";
            // 
            // txtSpiralLinkSettleTC
            // 
            this.txtSpiralLinkSettleTC.Location = new System.Drawing.Point(159, 114);
            this.txtSpiralLinkSettleTC.Name = "txtSpiralLinkSettleTC";
            this.txtSpiralLinkSettleTC.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralLinkSettleTC.TabIndex = 13;
            this.txtSpiralLinkSettleTC.Text = "4";
            this.txtSpiralLinkSettleTC.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralLinkSettleTC.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtSpiralMaxAccelRatio
            // 
            this.txtSpiralMaxAccelRatio.Location = new System.Drawing.Point(159, 140);
            this.txtSpiralMaxAccelRatio.Name = "txtSpiralMaxAccelRatio";
            this.txtSpiralMaxAccelRatio.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralMaxAccelRatio.TabIndex = 9;
            this.txtSpiralMaxAccelRatio.Text = "50";
            this.txtSpiralMaxAccelRatio.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralMaxAccelRatio.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label67.Location = new System.Drawing.Point(238, 142);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(15, 13);
            this.label67.TabIndex = 28;
            this.label67.Text = "%";
            // 
            // txtSpiralMaxFrequencyRatio
            // 
            this.txtSpiralMaxFrequencyRatio.Location = new System.Drawing.Point(159, 165);
            this.txtSpiralMaxFrequencyRatio.Name = "txtSpiralMaxFrequencyRatio";
            this.txtSpiralMaxFrequencyRatio.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralMaxFrequencyRatio.TabIndex = 10;
            this.txtSpiralMaxFrequencyRatio.Text = "50";
            this.txtSpiralMaxFrequencyRatio.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralMaxFrequencyRatio.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label68.Location = new System.Drawing.Point(238, 40);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(33, 13);
            this.label68.TabIndex = 26;
            this.label68.Text = "mm/s";
            // 
            // txtSpiralMaxVelocity
            // 
            this.txtSpiralMaxVelocity.Location = new System.Drawing.Point(159, 38);
            this.txtSpiralMaxVelocity.Name = "txtSpiralMaxVelocity";
            this.txtSpiralMaxVelocity.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralMaxVelocity.TabIndex = 8;
            this.txtSpiralMaxVelocity.Text = "1";
            this.txtSpiralMaxVelocity.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralMaxVelocity.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblSpiralLinkSettleTC
            // 
            this.lblSpiralLinkSettleTC.AutoSize = true;
            this.lblSpiralLinkSettleTC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralLinkSettleTC.Location = new System.Drawing.Point(13, 117);
            this.lblSpiralLinkSettleTC.Name = "lblSpiralLinkSettleTC";
            this.lblSpiralLinkSettleTC.Size = new System.Drawing.Size(133, 13);
            this.lblSpiralLinkSettleTC.TabIndex = 23;
            this.lblSpiralLinkSettleTC.Text = "Link Settle Time Constants";
            // 
            // lblSpiralMaxAccelRatio
            // 
            this.lblSpiralMaxAccelRatio.AutoSize = true;
            this.lblSpiralMaxAccelRatio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralMaxAccelRatio.Location = new System.Drawing.Point(13, 143);
            this.lblSpiralMaxAccelRatio.Name = "lblSpiralMaxAccelRatio";
            this.lblSpiralMaxAccelRatio.Size = new System.Drawing.Size(117, 13);
            this.lblSpiralMaxAccelRatio.TabIndex = 22;
            this.lblSpiralMaxAccelRatio.Text = "Max Acceleration Ratio";
            // 
            // lblDirection
            // 
            this.lblDirection.AutoSize = true;
            this.lblDirection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDirection.Location = new System.Drawing.Point(11, 306);
            this.lblDirection.Name = "lblDirection";
            this.lblDirection.Size = new System.Drawing.Size(78, 13);
            this.lblDirection.TabIndex = 19;
            this.lblDirection.Text = "Spiral Direction";
            this.lblDirection.Visible = false;
            // 
            // lblSpiralAckEvent
            // 
            this.lblSpiralAckEvent.AutoSize = true;
            this.lblSpiralAckEvent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralAckEvent.Location = new System.Drawing.Point(12, 382);
            this.lblSpiralAckEvent.Name = "lblSpiralAckEvent";
            this.lblSpiralAckEvent.Size = new System.Drawing.Size(103, 13);
            this.lblSpiralAckEvent.TabIndex = 20;
            this.lblSpiralAckEvent.Text = "Acknowledge Event";
            this.lblSpiralAckEvent.Visible = false;
            // 
            // lblSpiralAckType
            // 
            this.lblSpiralAckType.AutoSize = true;
            this.lblSpiralAckType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralAckType.Location = new System.Drawing.Point(12, 357);
            this.lblSpiralAckType.Name = "lblSpiralAckType";
            this.lblSpiralAckType.Size = new System.Drawing.Size(99, 13);
            this.lblSpiralAckType.TabIndex = 21;
            this.lblSpiralAckType.Text = "Acknowledge Type";
            this.lblSpiralAckType.Visible = false;
            // 
            // label75
            // 
            this.label75.AutoSize = true;
            this.label75.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label75.Location = new System.Drawing.Point(236, 227);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(23, 13);
            this.label75.TabIndex = 16;
            this.label75.Text = "mm";
            this.label75.Visible = false;
            // 
            // txtSpiralLinkRate
            // 
            this.txtSpiralLinkRate.Location = new System.Drawing.Point(159, 64);
            this.txtSpiralLinkRate.Name = "txtSpiralLinkRate";
            this.txtSpiralLinkRate.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralLinkRate.TabIndex = 11;
            this.txtSpiralLinkRate.Text = "50";
            this.txtSpiralLinkRate.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralLinkRate.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtSpiralMaxRadius
            // 
            this.txtSpiralMaxRadius.Location = new System.Drawing.Point(157, 249);
            this.txtSpiralMaxRadius.Name = "txtSpiralMaxRadius";
            this.txtSpiralMaxRadius.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralMaxRadius.TabIndex = 3;
            this.txtSpiralMaxRadius.Text = "0.1";
            this.txtSpiralMaxRadius.Visible = false;
            this.txtSpiralMaxRadius.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralMaxRadius.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtStartAngle
            // 
            this.txtStartAngle.Location = new System.Drawing.Point(157, 274);
            this.txtStartAngle.Name = "txtStartAngle";
            this.txtStartAngle.Size = new System.Drawing.Size(74, 20);
            this.txtStartAngle.TabIndex = 4;
            this.txtStartAngle.Text = "0";
            this.txtStartAngle.Visible = false;
            this.txtStartAngle.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtStartAngle.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label76
            // 
            this.label76.AutoSize = true;
            this.label76.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label76.Location = new System.Drawing.Point(238, 167);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(15, 13);
            this.label76.TabIndex = 6;
            this.label76.Text = "%";
            // 
            // txtSpiralMinRadius
            // 
            this.txtSpiralMinRadius.Location = new System.Drawing.Point(157, 224);
            this.txtSpiralMinRadius.Name = "txtSpiralMinRadius";
            this.txtSpiralMinRadius.Size = new System.Drawing.Size(74, 20);
            this.txtSpiralMinRadius.TabIndex = 2;
            this.txtSpiralMinRadius.Text = "0.005";
            this.txtSpiralMinRadius.Visible = false;
            this.txtSpiralMinRadius.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtSpiralMinRadius.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblSpiralLinkRate
            // 
            this.lblSpiralLinkRate.AutoSize = true;
            this.lblSpiralLinkRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralLinkRate.Location = new System.Drawing.Point(13, 67);
            this.lblSpiralLinkRate.Name = "lblSpiralLinkRate";
            this.lblSpiralLinkRate.Size = new System.Drawing.Size(53, 13);
            this.lblSpiralLinkRate.TabIndex = 3;
            this.lblSpiralLinkRate.Text = "Link Rate";
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label78.Location = new System.Drawing.Point(236, 252);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(23, 13);
            this.label78.TabIndex = 6;
            this.label78.Text = "mm";
            this.label78.Visible = false;
            // 
            // lblSpiralOuterRadius
            // 
            this.lblSpiralOuterRadius.AutoSize = true;
            this.lblSpiralOuterRadius.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralOuterRadius.Location = new System.Drawing.Point(11, 256);
            this.lblSpiralOuterRadius.Name = "lblSpiralOuterRadius";
            this.lblSpiralOuterRadius.Size = new System.Drawing.Size(69, 13);
            this.lblSpiralOuterRadius.TabIndex = 3;
            this.lblSpiralOuterRadius.Text = "Outer Radius";
            this.lblSpiralOuterRadius.Visible = false;
            // 
            // lblSpiralStartAngle
            // 
            this.lblSpiralStartAngle.AutoSize = true;
            this.lblSpiralStartAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralStartAngle.Location = new System.Drawing.Point(11, 281);
            this.lblSpiralStartAngle.Name = "lblSpiralStartAngle";
            this.lblSpiralStartAngle.Size = new System.Drawing.Size(59, 13);
            this.lblSpiralStartAngle.TabIndex = 4;
            this.lblSpiralStartAngle.Text = "Start Angle";
            this.lblSpiralStartAngle.Visible = false;
            // 
            // cmbSpiralAckEvent
            // 
            this.cmbSpiralAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpiralAckEvent.FormattingEnabled = true;
            this.cmbSpiralAckEvent.Location = new System.Drawing.Point(158, 382);
            this.cmbSpiralAckEvent.Name = "cmbSpiralAckEvent";
            this.cmbSpiralAckEvent.Size = new System.Drawing.Size(149, 21);
            this.cmbSpiralAckEvent.TabIndex = 15;
            this.cmbSpiralAckEvent.Visible = false;
            this.cmbSpiralAckEvent.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // cmbSpiralAckType
            // 
            this.cmbSpiralAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpiralAckType.FormattingEnabled = true;
            this.cmbSpiralAckType.Location = new System.Drawing.Point(158, 353);
            this.cmbSpiralAckType.Name = "cmbSpiralAckType";
            this.cmbSpiralAckType.Size = new System.Drawing.Size(149, 21);
            this.cmbSpiralAckType.TabIndex = 14;
            this.cmbSpiralAckType.Visible = false;
            this.cmbSpiralAckType.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblSpiralMaxFreqRatio
            // 
            this.lblSpiralMaxFreqRatio.AutoSize = true;
            this.lblSpiralMaxFreqRatio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralMaxFreqRatio.Location = new System.Drawing.Point(13, 168);
            this.lblSpiralMaxFreqRatio.Name = "lblSpiralMaxFreqRatio";
            this.lblSpiralMaxFreqRatio.Size = new System.Drawing.Size(108, 13);
            this.lblSpiralMaxFreqRatio.TabIndex = 5;
            this.lblSpiralMaxFreqRatio.Text = "Max Frequency Ratio";
            // 
            // cmbSpiralMode
            // 
            this.cmbSpiralMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpiralMode.FormattingEnabled = true;
            this.cmbSpiralMode.Location = new System.Drawing.Point(157, 198);
            this.cmbSpiralMode.Name = "cmbSpiralMode";
            this.cmbSpiralMode.Size = new System.Drawing.Size(148, 21);
            this.cmbSpiralMode.TabIndex = 1;
            this.cmbSpiralMode.Visible = false;
            this.cmbSpiralMode.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblSpiralMarkSpeed
            // 
            this.lblSpiralMarkSpeed.AutoSize = true;
            this.lblSpiralMarkSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralMarkSpeed.Location = new System.Drawing.Point(13, 41);
            this.lblSpiralMarkSpeed.Name = "lblSpiralMarkSpeed";
            this.lblSpiralMarkSpeed.Size = new System.Drawing.Size(72, 13);
            this.lblSpiralMarkSpeed.TabIndex = 9;
            this.lblSpiralMarkSpeed.Text = "Mark Speed *";
            // 
            // lblSpiralInnerRadius
            // 
            this.lblSpiralInnerRadius.AutoSize = true;
            this.lblSpiralInnerRadius.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpiralInnerRadius.Location = new System.Drawing.Point(11, 231);
            this.lblSpiralInnerRadius.Name = "lblSpiralInnerRadius";
            this.lblSpiralInnerRadius.Size = new System.Drawing.Size(67, 13);
            this.lblSpiralInnerRadius.TabIndex = 8;
            this.lblSpiralInnerRadius.Text = "Inner Radius";
            this.lblSpiralInnerRadius.Visible = false;
            // 
            // pnlPoint
            // 
            this.pnlPoint.Controls.Add(this.label4);
            this.pnlPoint.Controls.Add(this.label2);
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
            this.pnlPoint.Controls.Add(this.lblPointLinkRate);
            this.pnlPoint.Controls.Add(this.lblPointMode);
            this.pnlPoint.Location = new System.Drawing.Point(0, 0);
            this.pnlPoint.Name = "pnlPoint";
            this.pnlPoint.Size = new System.Drawing.Size(358, 394);
            this.pnlPoint.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(19, 166);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Acknowledge Type";
            this.label4.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(238, 193);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(18, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "μs";
            this.label2.Visible = false;
            // 
            // txtPointVelocity
            // 
            this.txtPointVelocity.Location = new System.Drawing.Point(160, 87);
            this.txtPointVelocity.Name = "txtPointVelocity";
            this.txtPointVelocity.Size = new System.Drawing.Size(74, 20);
            this.txtPointVelocity.TabIndex = 7;
            this.txtPointVelocity.Text = "0";
            this.txtPointVelocity.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPointVelocity.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtPointLinkError
            // 
            this.txtPointLinkError.Location = new System.Drawing.Point(160, 37);
            this.txtPointLinkError.Name = "txtPointLinkError";
            this.txtPointLinkError.Size = new System.Drawing.Size(74, 20);
            this.txtPointLinkError.TabIndex = 3;
            this.txtPointLinkError.Text = "0";
            this.txtPointLinkError.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPointLinkError.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtPointLaserOnAdjust
            // 
            this.txtPointLaserOnAdjust.Location = new System.Drawing.Point(159, 191);
            this.txtPointLaserOnAdjust.Name = "txtPointLaserOnAdjust";
            this.txtPointLaserOnAdjust.Size = new System.Drawing.Size(74, 20);
            this.txtPointLaserOnAdjust.TabIndex = 8;
            this.txtPointLaserOnAdjust.Text = "0";
            this.txtPointLaserOnAdjust.Visible = false;
            this.txtPointLaserOnAdjust.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPointLaserOnAdjust.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // txtPointLinkSettleTC
            // 
            this.txtPointLinkSettleTC.Location = new System.Drawing.Point(160, 62);
            this.txtPointLinkSettleTC.Name = "txtPointLinkSettleTC";
            this.txtPointLinkSettleTC.Size = new System.Drawing.Size(74, 20);
            this.txtPointLinkSettleTC.TabIndex = 4;
            this.txtPointLinkSettleTC.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPointLinkSettleTC.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label16.Location = new System.Drawing.Point(239, 91);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(33, 13);
            this.label16.TabIndex = 6;
            this.label16.Text = "mm/s";
            // 
            // txtPointLinkRate
            // 
            this.txtPointLinkRate.Location = new System.Drawing.Point(160, 12);
            this.txtPointLinkRate.Name = "txtPointLinkRate";
            this.txtPointLinkRate.Size = new System.Drawing.Size(74, 20);
            this.txtPointLinkRate.TabIndex = 2;
            this.txtPointLinkRate.Text = "50";
            this.txtPointLinkRate.TextChanged += new System.EventHandler(this.AllTextBoxTextChanged);
            this.txtPointLinkRate.Leave += new System.EventHandler(this.AllTextBoxLeave);
            // 
            // lblPointMarkSpeed
            // 
            this.lblPointMarkSpeed.AutoSize = true;
            this.lblPointMarkSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointMarkSpeed.Location = new System.Drawing.Point(13, 88);
            this.lblPointMarkSpeed.Name = "lblPointMarkSpeed";
            this.lblPointMarkSpeed.Size = new System.Drawing.Size(93, 13);
            this.lblPointMarkSpeed.TabIndex = 3;
            this.lblPointMarkSpeed.Text = "Speed while Firing";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(239, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(23, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "mm";
            // 
            // lblPointLaserOnAdjust
            // 
            this.lblPointLaserOnAdjust.AutoSize = true;
            this.lblPointLaserOnAdjust.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointLaserOnAdjust.Location = new System.Drawing.Point(12, 191);
            this.lblPointLaserOnAdjust.Name = "lblPointLaserOnAdjust";
            this.lblPointLaserOnAdjust.Size = new System.Drawing.Size(82, 13);
            this.lblPointLaserOnAdjust.TabIndex = 4;
            this.lblPointLaserOnAdjust.Text = "Laser On Adjust";
            this.lblPointLaserOnAdjust.Visible = false;
            // 
            // lblPointLinkError
            // 
            this.lblPointLinkError.AutoSize = true;
            this.lblPointLinkError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointLinkError.Location = new System.Drawing.Point(12, 36);
            this.lblPointLinkError.Name = "lblPointLinkError";
            this.lblPointLinkError.Size = new System.Drawing.Size(52, 13);
            this.lblPointLinkError.TabIndex = 3;
            this.lblPointLinkError.Text = "Link Error";
            // 
            // lblPointLinkSettleTC
            // 
            this.lblPointLinkSettleTC.AutoSize = true;
            this.lblPointLinkSettleTC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointLinkSettleTC.Location = new System.Drawing.Point(12, 62);
            this.lblPointLinkSettleTC.Name = "lblPointLinkSettleTC";
            this.lblPointLinkSettleTC.Size = new System.Drawing.Size(133, 13);
            this.lblPointLinkSettleTC.TabIndex = 4;
            this.lblPointLinkSettleTC.Text = "Link Settle Time Constants";
            // 
            // cmbPointAckEvent
            // 
            this.cmbPointAckEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointAckEvent.FormattingEnabled = true;
            this.cmbPointAckEvent.Location = new System.Drawing.Point(161, 165);
            this.cmbPointAckEvent.Name = "cmbPointAckEvent";
            this.cmbPointAckEvent.Size = new System.Drawing.Size(148, 21);
            this.cmbPointAckEvent.TabIndex = 6;
            this.cmbPointAckEvent.Visible = false;
            this.cmbPointAckEvent.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // cmbPointAckType
            // 
            this.cmbPointAckType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointAckType.FormattingEnabled = true;
            this.cmbPointAckType.Location = new System.Drawing.Point(161, 142);
            this.cmbPointAckType.Name = "cmbPointAckType";
            this.cmbPointAckType.Size = new System.Drawing.Size(148, 21);
            this.cmbPointAckType.TabIndex = 5;
            this.cmbPointAckType.Visible = false;
            this.cmbPointAckType.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblPointAckEvent
            // 
            this.lblPointAckEvent.AutoSize = true;
            this.lblPointAckEvent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointAckEvent.Location = new System.Drawing.Point(12, 141);
            this.lblPointAckEvent.Name = "lblPointAckEvent";
            this.lblPointAckEvent.Size = new System.Drawing.Size(103, 13);
            this.lblPointAckEvent.TabIndex = 5;
            this.lblPointAckEvent.Text = "Acknowledge Event";
            this.lblPointAckEvent.Visible = false;
            // 
            // cmbPointMode
            // 
            this.cmbPointMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPointMode.FormattingEnabled = true;
            this.cmbPointMode.Location = new System.Drawing.Point(160, 215);
            this.cmbPointMode.Name = "cmbPointMode";
            this.cmbPointMode.Size = new System.Drawing.Size(148, 21);
            this.cmbPointMode.TabIndex = 1;
            this.cmbPointMode.Visible = false;
            this.cmbPointMode.SelectedIndexChanged += new System.EventHandler(this.AllComboBoxSelectedIndexChanged);
            // 
            // lblPointLinkRate
            // 
            this.lblPointLinkRate.AutoSize = true;
            this.lblPointLinkRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointLinkRate.Location = new System.Drawing.Point(12, 10);
            this.lblPointLinkRate.Name = "lblPointLinkRate";
            this.lblPointLinkRate.Size = new System.Drawing.Size(53, 13);
            this.lblPointLinkRate.TabIndex = 8;
            this.lblPointLinkRate.Text = "Link Rate";
            // 
            // lblPointMode
            // 
            this.lblPointMode.AutoSize = true;
            this.lblPointMode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPointMode.Location = new System.Drawing.Point(14, 218);
            this.lblPointMode.Name = "lblPointMode";
            this.lblPointMode.Size = new System.Drawing.Size(34, 13);
            this.lblPointMode.TabIndex = 7;
            this.lblPointMode.Text = "Mode";
            this.lblPointMode.Visible = false;
            // 
            // lstShapeParams
            // 
            this.lstShapeParams.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstShapeParams.FormattingEnabled = true;
            this.lstShapeParams.Items.AddRange(new object[] {
            "Point Parameters",
            "Vector Parameters",
            "Circle Parameters",
            "Spiral Parameters"});
            this.lstShapeParams.Location = new System.Drawing.Point(3, 3);
            this.lstShapeParams.Name = "lstShapeParams";
            this.lstShapeParams.Size = new System.Drawing.Size(97, 418);
            this.lstShapeParams.TabIndex = 1;
            this.lstShapeParams.SelectedIndexChanged += new System.EventHandler(this.lstShapeParams_SelectedIndexChanged);
            // 
            // textBoxErrors
            // 
            this.textBoxErrors.ContainerControl = this;
            // 
            // LightningIIHardwareConfigurationPropertyPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabConConfiguration);
            this.Name = "LightningIIHardwareConfigurationPropertyPage";
            this.Size = new System.Drawing.Size(510, 450);
            this.tabConConfiguration.ResumeLayout(false);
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
            this.panel1.ResumeLayout(false);
            this.pnlCircle.ResumeLayout(false);
            this.pnlCircle.PerformLayout();
            this.pnlVector.ResumeLayout(false);
            this.pnlVector.PerformLayout();
            this.pnlSpiral.ResumeLayout(false);
            this.pnlSpiral.PerformLayout();
            this.pnlPoint.ResumeLayout(false);
            this.pnlPoint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxErrors)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Shows a LightningIIConfigurationVM's laser, point, vector, circle and spiral settings in text
 * boxes and combo boxes, and forwards saving and error checks to the view model and the base page.
 * The constructor builds the controls, fills the combo boxes, builds the control-to-manipulator
 * maps, and then sets which shape panel is showing. UpdateUiFromViewModel copies every value from
 * the view model into its control, converting numbers with the current culture and picking combo
 * items through TextFieldValidator. It sets suspendUiEvents to true for the whole copy and clears
 * it at the end. Both the mapping tables and the refresh read the view model that the base
 * constructor receives.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// LightningIIHardwareConfigurationPropertyPage provides the implementation for configuration
    /// of the Lightning II board.  The page allows users to view and change the laser and shape
    /// parameters of the device configuration.
    /// </summary>
    internal partial class LightningIIHardwareConfigurationPropertyPage : DevicePropertyPages.DeviceConfigurationPageBase
    {
        /// <summary>
        /// True only while UpdateUiFromViewModel is writing view-model values into controls; it
        /// starts false and goes back to false after the last combo box is set.
        /// </summary>
        private bool suspendUiEvents = false;

        private IContainer components;
        private TabControl tabConConfiguration;
        private TabPage tabGeneral;
        private GroupBox grpGeneralLasers;
        private Label label91;
        private Label label90;
        private Label lblFallTime;
        private TextBox txtOutRiseTime;
        private TextBox txtOutFallTime;
        private Label lblRiseTime;
        private GroupBox grpBoxLaserOffParams;
        private Label label107;
        private Label label109;
        private Label label110;
        private TextBox txtLaserOffPWMWidth;
        private TextBox txtLaserOffPWMFrequency;
        private TextBox txtLaserOffPower;
        private Label lblLaserOffPulseWidth;
        private Label lblLaserOffFreq;
        private Label lblLaserOffPower;
        private GroupBox grpBoxLaserVector;
        private Label label106;
        private Label label99;
        private Label label100;
        private Label label101;
        private TextBox txtVelocity;
        private TextBox txtPWMWidth;
        private TextBox txtVectorPWMFrequency;
        private TextBox txtLaserVectorPower;
        private Label lblLaserVectorMarkSpeed;
        private Label lblLaserVectorPulseWidth;
        private Label lblLaserVectorFreq;
        private Label lblLaserVectorPower;
        private GroupBox grpPulsLaser;
        private Label label98;
        private Label label97;
        private Label label96;
        private TextBox txtPulseLaserPulseWidth;
        private TextBox txtPulseLaserPower;
        private TextBox txtLaserOffTime;
        private TextBox txtCount;
        private Label lblPulseLaserPulseWidth;
        private Label lblPulseLaserPower;
        private Label lblLaserOffTime;
        private Label lblCount;
        private TabPage tabShape;
        private ListBox lstShapeParams;
        private Panel pnlSpiral;
        private Label label60;
        private TextBox txtSpiralDeltaRadius;
        private Label lblSpiralPitch;
        private ComboBox cmbDirection;
        private TextBox txtNumStarts;
        private Label lblNumStarts;
        private Label label62;
        private TextBox txtSpiralLinkError;
        private Label lblSpiralLinkError;
        private TextBox txtSpiralLinkSettleTC;
        private TextBox txtSpiralMaxAccelRatio;
        private Label label67;
        private TextBox txtSpiralMaxFrequencyRatio;
        private Label label68;
        private TextBox txtSpiralMaxVelocity;
        private Label lblSpiralLinkSettleTC;
        private Label lblSpiralMaxAccelRatio;
        private Label lblDirection;
        private Label lblSpiralAckEvent;
        private Label lblSpiralAckType;
        private Label label75;
        private TextBox txtSpiralLinkRate;
        private TextBox txtSpiralMaxRadius;
        private TextBox txtStartAngle;
        private Label label76;
        private TextBox txtSpiralMinRadius;
        private Label lblSpiralLinkRate;
        private Label label78;
        private Label lblSpiralOuterRadius;
        private Label lblSpiralStartAngle;
        private ComboBox cmbSpiralAckEvent;
        private ComboBox cmbSpiralAckType;
        private Label lblSpiralMaxFreqRatio;
        private ComboBox cmbSpiralMode;
        private Label lblSpiralMarkSpeed;
        private Label lblSpiralInnerRadius;
        private Panel pnlCircle;
        private TextBox txtFRevPerCircle;
        private Label lblCircleFRevPerCircle;
        private TextBox txtCircleStartAngle;
        private Label lblCircleStartAngle;
        private Label label58;
        private TextBox txtDeltaZ;
        private Label lblDeltaZ;
        private Label label56;
        private TextBox txtCircleLinkError;
        private Label lblCircleLinkError;
        private TextBox txtCircleLinkRate;
        private Label lblCircleLinkRate;
        private TextBox txtCircleSettleTC;
        private TextBox txtRevsPerCircle;
        private TextBox txtCircleMaxAccelRatio;
        private Label label36;
        private TextBox txtMaxFrequencyRatio;
        private Label label37;
        private TextBox txtCircleMaxVelocity;
        private Label label38;
        private Label lblCircleSettleTC;
        private Label lblCircleMaxAccelRatio;
        private Label lblRepetitionsPerCircle;
        private Label lblCircleAckEvent;
        private Label lblCirlceAckType;
        private Label label44;
        private TextBox txtLinkRateOfCircle;
        private TextBox txtMaxRadius;
        private TextBox txtCircleLinkSettleTC;
        private TextBox txtDeltaRadius;
        private Label label45;
        private TextBox txtMinRadius;
        private Label lblLinkRateOfCircle;
        private Label label47;
        private Label lblCircleLinkSettleTC;
        private Label lblCircleOuterRadius;
        private Label lblCirclePitch;
        private ComboBox cmbCircleAckEvent;
        private ComboBox cmbCircleAckType;
        private Label lblCircleMaxFreqRatio;
        private ComboBox cmbCircleMode;
        private Label lblCircleMarkSpeed;
        private Label lblCircleInnerRadius;
        private Label lblCirlceMode;
        private Panel pnlVector;
        private TextBox txtBreakAngle;
        private Label label6;
        private Label lblBreakAngle;
        private Label label33;
        private TextBox txtVectorLaserOffAdjust;
        private Label label25;
        private TextBox txtVectorLaserOnAdjust;
        private TextBox txtMaxAccelrationRatio;
        private TextBox txtVertexSettleTC;
        private Label label32;
        private TextBox txtVectorMaxRadialError;
        private Label label31;
        private Label lblVectorLaserOffAdjust;
        private Label lblVectorMaxAccelRatio;
        private Label lblVectorLaserOnAdjust;
        private Label lblVectorAckEvent;
        private Label lblVectorAckType;
        private TextBox txtVectorLinkRate;
        private TextBox txtMidVelocity;
        private TextBox txtVectorLinkSettleTC;
        private TextBox txtAccelaration;
        private TextBox txtEndVelocity;
        private Label lblVectorLinkRate;
        private Label label7;
        private Label lblVectorLinkSettleTC;
        private Label lblMidMarkSpeed;
        private Label lblAccel;
        private ComboBox cmbVectorAckEvent;
        private ComboBox cmbVectorAckType;
        private Label lblVertexSettleTC;
        private ComboBox cmbVectorMode;
        private Label lblMaxRadialError;
        private Label lblEndMarkSpeed;
        private Label lblVectorMode;
        private Panel pnlPoint;
        private Label label2;
        private TextBox txtPointVelocity;
        private TextBox txtPointLinkError;
        private TextBox txtPointLaserOnAdjust;
        private TextBox txtPointLinkSettleTC;
        private Label label16;
        private TextBox txtPointLinkRate;
        private Label lblPointMarkSpeed;
        private Label label8;
        private Label lblPointLaserOnAdjust;
        private Label lblPointLinkError;
        private Label lblPointLinkSettleTC;
        private ComboBox cmbPointAckEvent;
        private ComboBox cmbPointAckType;
        private Label lblPointAckEvent;
        private ComboBox cmbPointMode;
        private Label lblPointLinkRate;
        private Label lblPointMode;
        private Panel panel1;
        private ErrorProvider textBoxErrors;
        private Label lblPercentage;
        private Label label1;
        private Label label4;
        private Label label5;
        private Label label9;
        private Label label3;
        private Label label10;
        private Label label11;

        /// <summary>
        /// Set in the constructor to the same services object that is also passed to the base
        /// constructor, so both refer to one instance unless a caller later assigns a different
        /// one.
        /// </summary>
        public IDevicePropertyPageEditorServices DevicePropertyPageServices { get; set; }

        /// <summary>
        /// The order matters: InitializeComponent creates every control that the later calls touch,
        /// FillComboBoxes loads the items that UpdateUiFromViewModel later looks up, and the
        /// mapping tables are built last because they need both the controls and
        /// DeviceConfigurationVM from the base constructor.
        /// </summary>
        public LightningIIHardwareConfigurationPropertyPage(DeviceConfigurationVM deviceConfigurationVM, IDevicePropertyPageEditorServices propertyPageEditorServices) : base(deviceConfigurationVM, propertyPageEditorServices)
        {
            InitializeComponent();
            DevicePropertyPageServices = propertyPageEditorServices;
            FillComboBoxes();
            CreateUIManipulatorMappingTables();

            // Only the point panel starts visible; the vector, circle and spiral panels are hidden
            // until something else changes their Visible flags.
            pnlPoint.Visible = true;
            pnlVector.Visible = false;
            pnlCircle.Visible = false;
            pnlSpiral.Visible = false;
            // The circle mode combo is read-only for the user, but UpdateUiFromViewModel still
            // sets its selected item from CircleParams.Mode, so it displays the stored value
            // without allowing edits.
            cmbCircleMode.Enabled = false;
            // Changing SelectedIndex from -1 to 0 raises the list box's SelectedIndexChanged
            // event; if the list had no items, WinForms would throw ArgumentOutOfRangeException
            // here.
            lstShapeParams.SelectedIndex = 0;
        }

        /// <summary>
        /// Field initializers run before the base constructor and the constructor body, so this
        /// dictionary already exists when CreateUIManipulatorMappingTables fills it. Keys are the
        /// control instances themselves, so each control can map to at most one manipulator.
        /// </summary>
        private Dictionary<Control, UiControlPropertyManipulator> controlManipulatorMapper = new Dictionary<Control, UiControlPropertyManipulator>();

        /// <summary>
        /// Refreshes every control from the view model. The 'as' cast returns null when
        /// DeviceConfigurationVM is not a LightningIIConfigurationVM, and the first property read
        /// then throws NullReferenceException.
        /// </summary>
        public override void UpdateUiFromViewModel()
        {
            var lightningIIConfigurationVM = DeviceConfigurationVM as LightningIIConfigurationVM;
            // Raised before the first write so that anything checking the flag can tell that the
            // changes below come from code, not from typing.
            suspendUiEvents = true;
            // Numbers are formatted with the current culture, so 1.5 appears as "1,5" under a
            // culture that uses a comma decimal separator; code reading these boxes back must
            // parse with the same culture.
            txtOutRiseTime.Text = lightningIIConfigurationVM.LaserParameters.OutRiseTime.ToString(CultureInfo.CurrentCulture);
            txtOutFallTime.Text = lightningIIConfigurationVM.LaserParameters.OutFallTime.ToString(CultureInfo.CurrentCulture);
            txtLaserOffPWMFrequency.Text = lightningIIConfigurationVM.LaserParameters.OffPWMFrequency.ToString(CultureInfo.CurrentCulture);
            txtLaserOffPWMWidth.Text = lightningIIConfigurationVM.LaserParameters.OffPWMWidth.ToString(CultureInfo.CurrentCulture);
            txtLaserOffPower.Text = lightningIIConfigurationVM.LaserParameters.OffPower.ToString(CultureInfo.CurrentCulture);
            txtPulseLaserPower.Text = lightningIIConfigurationVM.LaserParameters.PulsePower.ToString(CultureInfo.CurrentCulture);
            txtCount.Text = lightningIIConfigurationVM.LaserParameters.Count.ToString(CultureInfo.CurrentCulture);
            txtPulseLaserPulseWidth.Text = lightningIIConfigurationVM.LaserParameters.PulseWidth.ToString(CultureInfo.CurrentCulture);
            // The "laser off time" box shows the PulseDwell value, so its name does not match the
            // property it holds.
            txtLaserOffTime.Text = lightningIIConfigurationVM.LaserParameters.PulseDwell.ToString(CultureInfo.CurrentCulture);
            txtLaserVectorPower.Text = lightningIIConfigurationVM.LaserParameters.VectorPower.ToString(CultureInfo.CurrentCulture);
            txtVectorPWMFrequency.Text = lightningIIConfigurationVM.LaserParameters.VectorPWMFrequency.ToString(CultureInfo.CurrentCulture);
            txtPWMWidth.Text = lightningIIConfigurationVM.LaserParameters.VectorPWMWidth.ToString(CultureInfo.CurrentCulture);
            // txtVelocity belongs to the laser vector group and shows VectorVelocity, not the
            // point or shape velocities below.
            txtVelocity.Text = lightningIIConfigurationVM.LaserParameters.VectorVelocity.ToString(CultureInfo.CurrentCulture);

            // Point shape values; these boxes sit on pnlPoint, the panel the constructor makes
            // visible first.
            txtPointLinkRate.Text = lightningIIConfigurationVM.PointParams.LinkRate.ToString(CultureInfo.CurrentCulture);
            txtPointLinkError.Text = lightningIIConfigurationVM.PointParams.LinkError.ToString(CultureInfo.CurrentCulture);
            txtPointLinkSettleTC.Text = lightningIIConfigurationVM.PointParams.LinkSettleTC.ToString(CultureInfo.CurrentCulture);
            txtPointLaserOnAdjust.Text = lightningIIConfigurationVM.PointParams.LaserOnAdjust.ToString(CultureInfo.CurrentCulture);
            txtPointVelocity.Text = lightningIIConfigurationVM.PointParams.Velocity.ToString(CultureInfo.CurrentCulture);

            // txtEndVelocity shows a ratio (EndVelocityRatio), while txtMidVelocity on the next
            // line shows an absolute MidVelocity.
            txtEndVelocity.Text = lightningIIConfigurationVM.VectorParams.EndVelocityRatio.ToString(CultureInfo.CurrentCulture);
            txtMidVelocity.Text = lightningIIConfigurationVM.VectorParams.MidVelocity.ToString(CultureInfo.CurrentCulture);
            txtBreakAngle.Text = lightningIIConfigurationVM.VectorParams.BreakAngle.ToString(CultureInfo.CurrentCulture);
            txtAccelaration.Text = lightningIIConfigurationVM.VectorParams.Acceleration.ToString(CultureInfo.CurrentCulture);
            txtVectorMaxRadialError.Text = lightningIIConfigurationVM.VectorParams.MaxRadialError.ToString(CultureInfo.CurrentCulture);
            txtVertexSettleTC.Text = lightningIIConfigurationVM.VectorParams.VertexSettleTC.ToString(CultureInfo.CurrentCulture);
            txtVectorLinkRate.Text = lightningIIConfigurationVM.VectorParams.LinkRate.ToString(CultureInfo.CurrentCulture);
            txtVectorLinkSettleTC.Text = lightningIIConfigurationVM.VectorParams.LinkSettleTC.ToString(CultureInfo.CurrentCulture);
            // txtMaxAccelrationRatio is spelled as it stands and holds the vector
            // MaxAccelerationRatio.
            txtMaxAccelrationRatio.Text = lightningIIConfigurationVM.VectorParams.MaxAccelerationRatio.ToString(CultureInfo.CurrentCulture);
            txtVectorLaserOnAdjust.Text = lightningIIConfigurationVM.VectorParams.LaserOnAdjust.ToString(CultureInfo.CurrentCulture);
            txtVectorLaserOffAdjust.Text = lightningIIConfigurationVM.VectorParams.LaserOffAdjust.ToString(CultureInfo.CurrentCulture);

            txtMinRadius.Text = lightningIIConfigurationVM.CircleParams.MinRadius.ToString(CultureInfo.CurrentCulture);
            txtMaxRadius.Text = lightningIIConfigurationVM.CircleParams.MaxRadius.ToString(CultureInfo.CurrentCulture);
            txtDeltaRadius.Text = lightningIIConfigurationVM.CircleParams.DeltaRadius.ToString(CultureInfo.CurrentCulture);
            txtCircleStartAngle.Text = lightningIIConfigurationVM.CircleParams.StartAngle.ToString(CultureInfo.CurrentCulture);
            // txtFRevPerCircle and txtRevsPerCircle (below) show two separate properties,
            // FRevPerCircle and RevsPerCircle.
            txtFRevPerCircle.Text = lightningIIConfigurationVM.CircleParams.FRevPerCircle.ToString(CultureInfo.CurrentCulture);
            txtCircleMaxVelocity.Text = lightningIIConfigurationVM.CircleParams.MaxVelocity.ToString(CultureInfo.CurrentCulture);
            txtCircleMaxAccelRatio.Text = lightningIIConfigurationVM.CircleParams.MaxAccelerationRatio.ToString(CultureInfo.CurrentCulture);
            txtMaxFrequencyRatio.Text = lightningIIConfigurationVM.CircleParams.MaxFreqRatio.ToString(CultureInfo.CurrentCulture);
            txtRevsPerCircle.Text = lightningIIConfigurationVM.CircleParams.RevsPerCircle.ToString(CultureInfo.CurrentCulture);
            txtCircleSettleTC.Text = lightningIIConfigurationVM.CircleParams.CircleSettleTC.ToString(CultureInfo.CurrentCulture);
            // The circle has two link-rate boxes: txtCircleLinkRate shows CircleLinkRate, and
            // txtLinkRateOfCircle below shows LinkRate.
            txtCircleLinkRate.Text = lightningIIConfigurationVM.CircleParams.CircleLinkRate.ToString(CultureInfo.CurrentCulture);
            txtCircleLinkError.Text = lightningIIConfigurationVM.CircleParams.LinkError.ToString(CultureInfo.CurrentCulture);
            // txtCircleLinkSettleTC shows LinkSettleTC, while txtCircleSettleTC above shows the
            // separate CircleSettleTC.
            txtCircleLinkSettleTC.Text = lightningIIConfigurationVM.CircleParams.LinkSettleTC.ToString(CultureInfo.CurrentCulture);
            txtLinkRateOfCircle.Text = lightningIIConfigurationVM.CircleParams.LinkRate.ToString(CultureInfo.CurrentCulture);
            txtDeltaZ.Text = lightningIIConfigurationVM.CircleParams.DeltaZ.ToString(CultureInfo.CurrentCulture);

            // The spiral reuses names from the circle (MinRadius, MaxRadius, DeltaRadius), but
            // here they come from SpiralParams and go to the txtSpiral boxes and txtStartAngle,
            // not the circle boxes.
            txtSpiralMinRadius.Text = lightningIIConfigurationVM.SpiralParams.MinRadius.ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxRadius.Text = lightningIIConfigurationVM.SpiralParams.MaxRadius.ToString(CultureInfo.CurrentCulture);
            txtStartAngle.Text = lightningIIConfigurationVM.SpiralParams.StartAngle.ToString(CultureInfo.CurrentCulture);
            // NumStarts appears in the text box as an integer or a number, formatted with the
            // current culture like the others.
            txtNumStarts.Text = lightningIIConfigurationVM.SpiralParams.NumStarts.ToString(CultureInfo.CurrentCulture);
            txtSpiralDeltaRadius.Text = lightningIIConfigurationVM.SpiralParams.DeltaRadius.ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxVelocity.Text = lightningIIConfigurationVM.SpiralParams.MaxVelocity.ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxAccelRatio.Text = lightningIIConfigurationVM.SpiralParams.MaxAccelerationRatio.ToString(CultureInfo.CurrentCulture);
            txtSpiralMaxFrequencyRatio.Text = lightningIIConfigurationVM.SpiralParams.MaxFreqRatio.ToString(CultureInfo.CurrentCulture);
            txtSpiralLinkRate.Text = lightningIIConfigurationVM.SpiralParams.LinkRate.ToString(CultureInfo.CurrentCulture);
            txtSpiralLinkError.Text = lightningIIConfigurationVM.SpiralParams.LinkError.ToString(CultureInfo.CurrentCulture);
            txtSpiralLinkSettleTC.Text = lightningIIConfigurationVM.SpiralParams.LinkSettleTC.ToString(CultureInfo.CurrentCulture);

            // TextFieldValidator.GetSelectedItem finds the entry in the combo's own items that
            // matches the view-model value, so FillComboBoxes must already have run. Setting
            // SelectedItem raises SelectedIndexChanged when the selection changes, which is why
            // these lines sit inside the suspended region.
            cmbPointMode.SelectedItem = TextFieldValidator.GetSelectedItem(cmbPointMode, lightningIIConfigurationVM.PointParams.Mode);
            cmbPointAckType.SelectedItem = TextFieldValidator.GetSelectedItem(cmbPointAckType, lightningIIConfigurationVM.PointParams.Acknowledge);
            cmbPointAckEvent.SelectedItem = TextFieldValidator.GetSelectedItem(cmbPointAckEvent, lightningIIConfigurationVM.PointParams.AckEvent);

            // The vector combos follow the same Mode, Acknowledge and AckEvent pattern as the
            // point combos above.
            cmbVectorMode.SelectedItem = TextFieldValidator.GetSelectedItem(cmbVectorMode, lightningIIConfigurationVM.VectorParams.Mode);
            cmbVectorAckType.SelectedItem = TextFieldValidator.GetSelectedItem(cmbVectorAckType, lightningIIConfigurationVM.VectorParams.Acknowledge);
            cmbVectorAckEvent.SelectedItem = TextFieldValidator.GetSelectedItem(cmbVectorAckEvent, lightningIIConfigurationVM.VectorParams.AckEvent);

            // This runs even though cmbCircleMode is disabled, because a disabled combo box can
            // still have its selection set from code.
            cmbCircleMode.SelectedItem = TextFieldValidator.GetSelectedItem(cmbCircleMode, lightningIIConfigurationVM.CircleParams.Mode);
            cmbCircleAckType.SelectedItem = TextFieldValidator.GetSelectedItem(cmbCircleAckType, lightningIIConfigurationVM.CircleParams.Acknowledge);
            cmbCircleAckEvent.SelectedItem = TextFieldValidator.GetSelectedItem(cmbCircleAckEvent, lightningIIConfigurationVM.CircleParams.AckEvent);

            cmbSpiralMode.SelectedItem = TextFieldValidator.GetSelectedItem(cmbSpiralMode, lightningIIConfigurationVM.SpiralParams.Mode);
            cmbSpiralAckType.SelectedItem = TextFieldValidator.GetSelectedItem(cmbSpiralAckType, lightningIIConfigurationVM.SpiralParams.Acknowledge);
            cmbSpiralAckEvent.SelectedItem = TextFieldValidator.GetSelectedItem(cmbSpiralAckEvent, lightningIIConfigurationVM.SpiralParams.AckEvent);

            // Direction exists only for the spiral, so no other shape has a direction combo box.
            cmbDirection.SelectedItem = TextFieldValidator.GetSelectedItem(cmbDirection, lightningIIConfigurationVM.SpiralParams.Direction);
            // Cleared only after every control has been written, so handlers that run during any
            // of the assignments above still see the flag as true.
            suspendUiEvents = false;
        }

        /// <summary>
        /// Passes the file name unchanged to the view model; any difference between saving a copy
        /// and a normal save is handled there, not by this page.
        /// </summary>
        public override void SaveCopyToDisk(string fileName)
        {
            DeviceConfigurationVM.SaveCopyToDisk(fileName);
        }

        /// <summary>
        /// Passes the file name to the view model's SaveToDisk, with no validation on this page
        /// first; callers that need checked values should call ContainsErrors before this.
        /// </summary>
        public override void SaveToDisk(string fileName)
        {
            DeviceConfigurationVM.SaveToDisk(fileName);
        }

        /// <summary>
        /// Returns the result of ValidateAndShowErrorsOfPage unchanged, so any side effects of that
        /// method, such as showing errors, happen on every call. It is not a pure query.
        /// </summary>
        public override bool ContainsErrors()
        {
            return ValidateAndShowErrorsOfPage();
        }

        /// <summary>
        /// The enable flag is ignored, so controls keep whatever Enabled state the constructor and
        /// designer gave them.
        /// </summary>
        public override void EnableDisableUIElements(bool enable)
        {
        }

        /// <summary>
        /// Fills controlManipulatorMapper: text-box entries first, then combo-box entries. Both
        /// receive the result of the same 'as' cast, which is null if the view model is of another
        /// type.
        /// </summary>
        private void CreateUIManipulatorMappingTables()
        {
            var lightningIIConfigurationVM = DeviceConfigurationVM as LightningIIConfigurationVM;
            CreateTextBoxManipulators(lightningIIConfigurationVM);
            CreateComboBoxManipulators(lightningIIConfigurationVM);
        }
    }
}

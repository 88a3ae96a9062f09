using System.Linq;
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The Lightning II page's point parameters' lists, the shape list's panels, the page's errors
    /// and the scan field's limits.
    /// </summary>
    internal partial class LightningIIHardwareConfigurationPropertyPage
    {
        /// <summary>Point lists: the point modes, then the same acknowledge choices as the other shapes.</summary>
        private void FillPointParametersComboBoxes()
        {
            this.cmbPointMode.Items.Clear();
            this.cmbPointMode.Items.Add(new ComboBoxUIData<PointMode> { Name = "Structured", TagValue = PointMode.STRUCTURED });
            this.cmbPointMode.Items.Add(new ComboBoxUIData<PointMode> { Name = "Unstructured", TagValue = PointMode.UNSTRUCTURED });

            this.cmbPointAckType.Items.Clear();
            this.cmbPointAckType.Items.Add(new ComboBoxUIData<AcknowledgeType> { Name = "No Ack", TagValue = AcknowledgeType.NO_ACK });
            this.cmbPointAckType.Items.Add(new ComboBoxUIData<AcknowledgeType> { Name = "First Element Only", TagValue = AcknowledgeType.FIRST_ELEMENT_ONLY });
            this.cmbPointAckType.Items.Add(new ComboBoxUIData<AcknowledgeType> { Name = "First Pulse Each Table", TagValue = AcknowledgeType.IRST_PULSE_EACH_TABLE });
            this.cmbPointAckType.Items.Add(new ComboBoxUIData<AcknowledgeType> { Name = "All Pulses", TagValue = AcknowledgeType.ALL_PULSES });

            this.cmbPointAckEvent.Items.Clear();
            this.cmbPointAckEvent.Items.Add(new ComboBoxUIData<AcknowledgeEvent> { Name = "Wait A", TagValue = AcknowledgeEvent.WAIT_A });
            this.cmbPointAckEvent.Items.Add(new ComboBoxUIData<AcknowledgeEvent> { Name = "Wait B", TagValue = AcknowledgeEvent.WAIT_B });
            this.cmbPointAckEvent.Items.Add(new ComboBoxUIData<AcknowledgeEvent> { Name = "Last Data", TagValue = AcknowledgeEvent.LAST_DATA });
            this.cmbPointAckEvent.Items.Add(new ComboBoxUIData<AcknowledgeEvent> { Name = "Software", TagValue = AcknowledgeEvent.SOFTWARE });
        }

        /// <summary>Shows the panel of the shape chosen in the list (point, vector, circle, spiral).</summary>
        private void lstShapeParams_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            pnlPoint.Visible = lstShapeParams.SelectedIndex == 0;
            pnlVector.Visible = lstShapeParams.SelectedIndex == 1;
            pnlCircle.Visible = lstShapeParams.SelectedIndex == 2;
            pnlSpiral.Visible = lstShapeParams.SelectedIndex == 3;
        }

        /// <summary>
        /// Shows the first control whose value was refused (its tab, and its shape's panel);
        /// true when there is one.
        /// </summary>
        private bool ValidateAndShowErrorsOfPage()
        {
            Control control = controlManipulatorMapper.Where(e => !string.IsNullOrEmpty(e.Value.ErrorMessage)).Select(e => e.Key).FirstOrDefault();
            if (control == null)
            {
                return false;
            }

            Panel[] panels = { pnlPoint, pnlVector, pnlCircle, pnlSpiral };
            for (int index = 0; index < panels.Length; index++)
            {
                if (panels[index].Contains(control))
                {
                    lstShapeParams.SelectedIndex = index;
                }
            }

            TextFieldValidator.NavigateToTab(tabConConfiguration, control);
            return true;
        }

        /// <summary>The scan field's width: the lens's focal length times its full field angle in radians (f-theta).</summary>
        private double GetFullFieldDistance()
        {
            var lightningIIConfigurationVM = DeviceConfigurationVM as LightningIIConfigurationVM;
            return lightningIIConfigurationVM.FocalLength * lightningIIConfigurationVM.FullFieldAngle;
        }

        /// <summary>A radial error reaches at most the scan field's radius.</summary>
        private double GetMaximumValueOfMaxRadialError()
        {
            return GetFullFieldDistance() / 2;
        }
    }
}

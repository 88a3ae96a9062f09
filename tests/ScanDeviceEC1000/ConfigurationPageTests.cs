using System.Windows.Forms;
using LorneLor.CommonLib.Protocol;
using Tests.LorneLorSession;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    /// <summary>
    /// The controller's configuration as the designer configures it: the SMC device reads the
    /// controller's configuration files and writes the edited ones back; a property page shows its
    /// configuration and hands the edits to it.
    /// </summary>
    [Collection("Controller")]
    public class ConfigurationPageTests
    {
        private readonly ControllerFixture m_oFixture;

        public ConfigurationPageTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        [Fact]
        public void LightningIIPageShowsItsConfigurationAndWritesTheEditsBack()
        {
            var services = new SMCConfigurationEditor(null);
            services.ViewModels["Servo.xml"] = new ServoConfigurationVM(new ServoConfiguration()) { MaxVelocityX = 10, MaxAccelX = 100000 };
            services.ActiveFileChanged(ActiveFileType.ActiveServoConfigFile, "Servo.xml");
            DeviceConfigurationVM viewModel = ConfigurationPageFactory.CreateViewModel(
                LightningIIConfigurationTests.HardwareXml, "L2.xml", ConfigurationCategory.LightningIIHardwareConfiguration, services);
            using (DeviceConfigurationPageBase page = ConfigurationPageFactory.CreatePage(viewModel, services))
            {
                var count = (TextBox)page.Controls.Find("txtCount", true)[0];
                var offPower = (TextBox)page.Controls.Find("txtLaserOffPower", true)[0];
                Assert.Equal("4", count.Text);
                Assert.False(viewModel.IsDirty);

                count.Text = "6";
                offPower.Text = "150";
                Assert.True(viewModel.IsDirty);
                Assert.Equal(0, ((LightningIIConfigurationVM)viewModel).LaserParameters.OffPower);
                Assert.NotEmpty(UiControlPropertyManipulator.Of(offPower).ErrorMessage);
                offPower.Text = "35";
                Assert.Empty(UiControlPropertyManipulator.Of(offPower).ErrorMessage);
            }

            viewModel.UpdateData();
            DeserializationState state;
            LightningIIHardwareConfiguration saved = LightningIIHardwareConfiguration.Deserialize(viewModel.XmlData, out state);
            Assert.Equal(6, saved.LaserParameters.Count);
            Assert.Equal(35, saved.LaserParameters.OffPower, 6);
        }

        [Fact]
        public void LightningIIPageRefusesAFractionalCountOfRevolutionsPerCircle()
        {
            var services = new SMCConfigurationEditor(null);
            services.ViewModels["Servo.xml"] = new ServoConfigurationVM(new ServoConfiguration()) { MaxVelocityX = 10, MaxAccelX = 100000 };
            services.ActiveFileChanged(ActiveFileType.ActiveServoConfigFile, "Servo.xml");
            var viewModel = (LightningIIConfigurationVM)ConfigurationPageFactory.CreateViewModel(
                LightningIIConfigurationTests.HardwareXml, "L2.xml", ConfigurationCategory.LightningIIHardwareConfiguration, services);
            using (DeviceConfigurationPageBase page = ConfigurationPageFactory.CreatePage(viewModel, services))
            {
                var revs = (TextBox)page.Controls.Find("txtRevsPerCircle", true)[0];
                revs.Text = "2.5";
                Assert.NotEmpty(UiControlPropertyManipulator.Of(revs).ErrorMessage);
                Assert.Equal(3, viewModel.CircleParams.RevsPerCircle);
                revs.Text = "5";
                Assert.Equal(5, viewModel.CircleParams.RevsPerCircle);
            }
        }

        [Fact]
        public void DeviceReadsTheControllersFilesAndWritesTheEditedOnesBack()
        {
            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                var control = new ControlConfigData { LaserFile = "Fiber20", PipelineDelay = 3 };
                Assert.Equal(0u, device.SendFixedData(control.ToXML(), "ControlConfig.xml", 10));
                Assert.Equal(0u, device.SendFixedData(new LaserConfigData { LaserName = "Fiber", MaxBits = 255 }.ToXML(), "Fiber20.xml", 10));

                Assert.Equal(ConnectCallStatus.Success, device.LoadConfigFiles().ConnectionStatus);
                var controlVM = (ControlConfigurationVM)device.Configuration.ViewModels["ControlConfig.xml"];
                var laserVM = (LaserConfigurationSMCVM)device.Configuration.ViewModels["Fiber20.xml"];
                Assert.Equal(3, controlVM.LaserPipelineDelay);
                Assert.Equal(255, laserVM.BitValueMax);

                controlVM.LaserPipelineDelay = 9;
                controlVM.CameraXOffset = 1.5f;
                controlVM.IsDirty = true;
                Assert.Equal(0u, device.Configuration.Save());

                string xml;
                Assert.Equal(0u, device.RequestFixedData("ControlConfig.xml", (int)FixedDataType.FDT_ControlConfig, out xml, 10));
                var saved = new ControlConfigData();
                saved.FromXML(xml);
                Assert.Equal(9u, saved.PipelineDelay);
                Assert.Equal("Fiber20", saved.LaserFile);
                DeserializationState state;
                Assert.Equal(1.5f, ControllerConfiguration.Deserialize(xml, out state).CameraXOffset);
            }
            finally
            {
                device.Disconnect();
            }
        }
    }
}

using System.IO;
using System.Linq;
using LorneLor.CommonLib.Protocol;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    public class ConfigurationTests
    {
        private const string ServoXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><XmlData name=\"ServoConfiguration\" version=\"1.0.1\"><ServoParameters>"
            + "<ServoParameters><AxisId>X</AxisId><MaxVelocity>200</MaxVelocity></ServoParameters>"
            + "<ServoParameters><AxisId>Y</AxisId><MaxVelocity>210</MaxVelocity></ServoParameters>"
            + "<ServoParameters><AxisId>Z</AxisId><MaxVelocity>50</MaxVelocity></ServoParameters></ServoParameters></XmlData>";

        private const string MotionXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Data type=\"MotionConfigData\" rev=\"1.0\">"
            + "<MotionAxis Channel=\"{0}\"><FriendlyName>Table</FriendlyName><MotionType>{1}</MotionType><StepResolution>0.5</StepResolution></MotionAxis></Data>";

        [Fact]
        public void ServoConfigurationIsEditedOnItsPageAndSavedToItsFile()
        {
            DeserializationState state;
            var page = new ServoConfigurationVM(ServoConfiguration.Deserialize(ServoXml, out state));
            Assert.True(state.Success);
            page.InitializeVM();
            Assert.Equal(210f, page.MaxVelocityY);
            Assert.True(page.IsZAxisDataExist);

            page.MaxVelocityY = 300f;
            page.UpdateData();
            string file = Path.GetTempFileName();
            try
            {
                page.SaveToDisk(file);
                ServoConfiguration saved = ServoConfiguration.Deserialize(File.ReadAllText(file), out state);
                Assert.True(state.Success);
                Assert.Equal(300f, saved.ServoParametersY.MaxVelocity);
                Assert.Equal(200f, saved.ServoParametersX.MaxVelocity);
                Assert.Equal("Z", saved.ServoParametersZ.AxisId);
                Assert.Equal(50f, saved.ServoParametersZ.MaxVelocity);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ABadConfigurationIsReportedThroughItsState()
        {
            DeserializationState state;
            ServoConfiguration.Deserialize("<XmlData><ServoParameters>", out state);
            Assert.False(state.Success);
            Assert.StartsWith("The servo configuration is not well-formed XML", state.ErrorMessage);

            // A value that is no number names the element that held it; the rest keeps its defaults.
            ServoConfiguration config = ServoConfiguration.Deserialize(ServoXml.Replace(">210<", ">fast<"), out state);
            Assert.False(state.Success);
            Assert.Contains("ServoParameters", state.ErrorMessage);
            Assert.Equal(200f, config.ServoParametersX.MaxVelocity);
            Assert.Null(config.ServoParametersZ);
        }

        [Fact]
        public void OffsetsInMillimetresStayInMillimetres()
        {
            DeserializationState state;
            var adjustment = new PerformanceAdjustment { XOffset = 2f, YOffset = 1.5f, OffsetUnitType = OffsetUnitType.Millimeters };
            PerformanceAdjustment read = PerformanceAdjustment.Deserialize(adjustment.Serialize(), out state);
            Assert.True(state.Success);
            Assert.Equal(OffsetUnitType.Millimeters, read.OffsetUnitType);
            Assert.Equal(2f, read.XOffset);

            adjustment.OffsetUnitType = OffsetUnitType.Bits;
            adjustment.YOffset = 3f;
            Assert.Equal(OffsetUnitType.Bits, PerformanceAdjustment.Deserialize(adjustment.Serialize(), out state).OffsetUnitType);
        }

        [Fact]
        public void TheMotionFileChosenOnTheControlPageIsWrittenBack()
        {
            DeserializationState state;
            var page = new ControlConfigurationVM(ControllerConfiguration.Deserialize(new ControlConfigData { MotionFile = "Motion1" }.ToXML(), out state), new SMCConfigurationEditor(null));
            page.InitializeVM();
            Assert.Equal("Motion1.xml", page.ActiveMotionConfigurationFile);

            page.ActiveMotionConfigurationFile = "Motion2.xml";
            page.UpdateData();
            var saved = new ControlConfigData();
            saved.FromXML(page.XmlData);
            Assert.Equal("Motion2", saved.MotionFile);
        }

        [Fact]
        public void AMotionFileWhoseChannelsStartAtOneIsReportedThroughItsState()
        {
            DeserializationState state;
            MotionConfiguration.Deserialize(string.Format(MotionXml, 1, "linear"), out state);
            Assert.False(state.Success);
        }

        [Fact]
        public void AMotionAxisWithoutMotionTypeIsSavedWithAnEmptyOne()
        {
            DeserializationState state;
            MotionConfiguration motion = MotionConfiguration.Deserialize(string.Format(MotionXml, 0, ""), out state);
            Assert.True(state.Success);

            MotionConfiguration saved = MotionConfiguration.Deserialize(motion.Serialize(), out state);
            Assert.True(state.Success);
            Assert.Equal("Table", saved.MotionConfigs[0].FriendlyName);
            Assert.Null(saved.MotionConfigs[0].MotionType);
        }

        [Fact]
        public void AClonedMotionPageKeepsEachAxis()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Data type=\"MotionConfigData\" rev=\"1.0\">"
                + "<MotionAxis Channel=\"0\"><FriendlyName>Table</FriendlyName></MotionAxis><MotionAxis Channel=\"1\"><FriendlyName>Lift</FriendlyName></MotionAxis></Data>";
            DeviceConfigurationVM page = ConfigurationPageFactory.CreateViewModel(xml, "Motion.xml", ConfigurationCategory.MotionConfiguration, new SMCConfigurationEditor(null));

            var clone = (A.MotionConfigVM)page.Clone();
            Assert.Equal(new[] { "Table", "Lift" }, clone.MotionConfigs.Select(axis => axis.FriendlyName));
        }

        [Fact]
        public void PolygonJumpSpeedIsKeptWhenThePageWritesItsSettingsBack()
        {
            var polygon = new PolygonConfiguration { JumpSpeed = 5f };
            var page = new PolygonConfigurationVM(polygon, null);
            page.InitializeVM();
            page.UpdateData();
            Assert.Equal(5f, polygon.JumpSpeed);
        }

        [Fact]
        public void OutputToneStatusReadsBackAsItWasWritten()
        {
            var settings = new OutputSettingsUI { Contrast = ONOFF.True };
            Assert.Equal(ONOFF.True, new OutputSettingsUI(settings.SerializeFieldValues()).Contrast);
        }
    }
}

using System.IO;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    public class LightningIIConfigurationTests
    {
        internal const string HardwareXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Data type=\"L2HardwareConfig\">"
            + "<ReadLicenseFromCard>1</ReadLicenseFromCard><IoConfigurationFile>io.xml</IoConfigurationFile>"
            + "<Transformation><FocalLength>0.16</FocalLength><FullFieldAngle>0.7</FullFieldAngle><CorrectionTableFile>head.ctb</CorrectionTableFile></Transformation>"
            + "<PointParameters><Velocity>2.5</Velocity><LinkError>0.001</LinkError><Mode>1</Mode></PointParameters>"
            + "<VectorParameters><EndVelocityFactor>0.5</EndVelocityFactor><Accel>9000</Accel></VectorParameters>"
            + "<CircleParameters><MaxRadius>0.002</MaxRadius><RevsPerCircle>3</RevsPerCircle></CircleParameters>"
            + "<SpiralParameters><NumStarts>2</NumStarts></SpiralParameters>"
            + "<LaserParameters><OutFallTime>0.000002</OutFallTime><PulseLaser><Count>4</Count></PulseLaser><LaserVector><Velocity>1.5</Velocity></LaserVector></LaserParameters></Data>";

        [Fact]
        public void HardwareConfigurationIsShownInScreenUnitsAndSavedInDeviceUnits()
        {
            DeserializationState state;
            var page = new LightningIIConfigurationVM(LightningIIHardwareConfiguration.Deserialize(HardwareXml, out state));
            Assert.True(state.Success);
            page.InitializeVM();
            Assert.Equal(160, page.FocalLength);
            Assert.Equal(2500, page.PointParams.Velocity);
            Assert.Equal(50, page.VectorParams.EndVelocityRatio);
            Assert.Equal(2, page.CircleParams.MaxRadius);
            Assert.Equal(4, page.LaserParameters.Count);

            page.PointParams.Velocity = 3000;
            page.FocalLength = 254;
            page.UpdateData();
            string file = Path.GetTempFileName();
            try
            {
                page.SaveToDisk(file);
                LightningIIHardwareConfiguration saved = LightningIIHardwareConfiguration.Deserialize(File.ReadAllText(file), out state);
                Assert.True(state.Success);
                Assert.Equal(0.254, saved.FocalLength, 9);
                Assert.Equal(3, saved.PointParams.Velocity, 9);
                Assert.Equal(0.5, saved.VectorParams.EndVelocityRatio, 9);
                Assert.Equal(3, saved.CircleParams.RevsPerCircle);
                Assert.Equal(2, saved.SpiralParams.NumStarts);
                Assert.Equal(1.5, saved.LaserParameters.VectorVelocity, 9);
                Assert.Equal("head.ctb", saved.CorrectionFilePath);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData(25f)]
        [InlineData(20f)]
        public void ASpeedOfTwentyBitsAMicrosecondOrMoreGetsTheFastestSteps(float bitsPerMicrosecond)
        {
            var speed = WelveVex.ScanDevice.LightningII.SpeedKeyValue.CalculateOptimizedIntegerValuesForSpeed(bitsPerMicrosecond);
            Assert.Equal(200, speed.BitsPerStep);
            Assert.Equal(10, speed.TimeStepInMicrosecond);
        }
    }
}

using System.IO;
using System.Xml;
using Ixtador.Framework.Serialize;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.ScanDevice
{
    public class ScanDeviceConfigurationTests
    {
        [Fact]
        public void ConfigurationFileNamesItsGatewaysByDllNamespaceAndClass()
        {
            const string xml = "<Configuration><HardwareConfigurationPath>Hw</HardwareConfigurationPath><EnableSMC>true</EnableSMC>"
                + "<ScanDeviceManagerConfigurations><ScanDeviceManagerConfiguration><FriendlyName>Sim</FriendlyName><DLL>Sim.Gateway</DLL>"
                + "<Namespace>Sim.Gateway</Namespace><Class>SimDeviceGateway</Class></ScanDeviceManagerConfiguration></ScanDeviceManagerConfigurations></Configuration>";
            var configuration = (ScanDeviceConfiguration)new FastXmlSerializer(typeof(ScanDeviceConfiguration)).Deserialize(XmlReader.Create(new StringReader(xml)));

            Assert.True(configuration.EnableSMC);
            Assert.False(configuration.EnableEC1000);
            Assert.Equal("Hw", configuration.HardwareConfigurationPath);
            var gateway = Assert.Single(configuration.ScanDeviceManagerConfigurations);
            Assert.Equal("Sim.Gateway", gateway.DLLName);
            Assert.Equal("SimDeviceGateway", gateway.ClassName);
            // SMC is served by the EC1000 library under its own class.
            Assert.Equal("WelveVex.ScanDevice.EC1000", ScanDeviceManagerConfiguration.SMCConfiguration.DLLName);
        }

        [Fact]
        public void StatusNotEnabledNamesBothCategories()
        {
            var error = new DeviceStatusCategoryNotEnabledException(DeviceStatusCategories.ConnectionStatus, DeviceStatusCategories.LaserPositionStatus);
            Assert.Contains("LaserPositionStatus", error.Message);
            Assert.Contains("ConnectionStatus", error.Message);
        }
    }
}

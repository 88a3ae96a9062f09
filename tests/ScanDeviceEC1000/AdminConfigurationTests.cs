using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    public class AdminConfigurationTests
    {
        private const string AdminXml = "<Device type=\"AdminConfiguration\">"
            + "<DataChannel><u16Port>5000</u16Port><LogFile>data.log</LogFile><ControlFile>ctl.xml</ControlFile><EnableStreamToFile>True</EnableStreamToFile><StreamFile>s.bin</StreamFile></DataChannel>"
            + "<Priority><u16Port>5001</u16Port></Priority>"
            + "<Settings><FriendlyName>Head 1</FriendlyName><Client>RS232</Client><PendantPort>Com1</PendantPort><APIPortSpeed>38400</APIPortSpeed><IPMode>AutoDetect</IPMode><IPAddress>10.0.0.9</IPAddress></Settings></Device>";

        [Fact]
        public void TheControllersAdminConfigurationIsReadAndWrittenBack()
        {
            DeserializationState state;
            AdminConfiguration admin = AdminConfiguration.Deserialize(AdminXml, out state);
            Assert.True(state.Success);
            Assert.Equal(5000, admin.DataChannel.Port);
            Assert.Equal("ctl.xml", admin.DataChannel.ControlFile);
            Assert.True(admin.DataChannel.EnableStreamToFile);
            Assert.Equal(5001, admin.PriorityChannel.Port);
            Assert.Equal(EC1000ClientType.RS232, admin.ControllerSettings.Client);
            Assert.Equal(Comport.Com1, admin.ControllerSettings.PendantPort);
            Assert.Equal(38400u, admin.ControllerSettings.ApiPortSpeed);

            AdminConfiguration smc = AdminConfiguration.Deserialize(admin.Serialize(DeviceType.SMC), out state);
            Assert.True(state.Success);
            Assert.Equal("s.bin", smc.DataChannel.StreamFile);
            Assert.Equal("data.log", smc.DataChannel.LogFile);
            Assert.Equal("Head 1", smc.ControllerSettings.FriendlyName);
            Assert.Equal(IPMode.AutoDetect, smc.ControllerSettings.IPMode);
            Assert.Equal("10.0.0.9", smc.ControllerSettings.IPAddress);

            AdminConfiguration ec1000 = AdminConfiguration.Deserialize(admin.Serialize(DeviceType.EC1000), out state);
            Assert.Equal(Comport.Com1, ec1000.ControllerSettings.PendantPort);
            Assert.Null(ec1000.ControllerSettings.IPAddress);
        }

        [Fact]
        public void AValueThatIsNotANumberIsReportedWithItsElement()
        {
            DeserializationState state;
            AdminConfiguration.Deserialize("<Device type=\"AdminConfiguration\"><DataChannel><u16Port>x</u16Port></DataChannel></Device>", out state);
            Assert.False(state.Success);
            Assert.Contains("node:DataChannel", state.ErrorMessage);
        }

        [Fact]
        public void ADeviceElementWithoutAttributesIsReportedThroughItsState()
        {
            DeserializationState state;
            AdminConfiguration.Deserialize("<Device><Priority><u16Port>5001</u16Port></Priority></Device>", out state);
            Assert.False(state.Success);
        }
    }
}

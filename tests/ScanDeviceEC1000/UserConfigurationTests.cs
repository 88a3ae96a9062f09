using LorneLor.CommonLib.Protocol;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    public class UserConfigurationTests
    {
        [Fact]
        public void UserPageReadsTheControllersFileAndWritesItsEditsBack()
        {
            var page = new UserConfigurationVM(UserConfiguration.Deserialize("<?xml version=\"1.0\"?><Data type=\"UserConfigData\" rev=\"3.0\">"
                + "<XOff>12</XOff><YOff>-4</YOff><XGain>1.5</XGain><Rotation>0.25</Rotation><UserVar1>Lot</UserVar1></Data>"));
            page.InitializeVM();
            Assert.Equal(12f, page.XOffset);
            Assert.Equal(1.5f, page.XGain);
            Assert.Equal("Lot", page.UserVar1);
            page.YOffset = 7;
            page.UserVar2 = "Shift";
            page.UpdateData();

            var saved = new UserConfigData();
            saved.FromXML(page.XmlData);
            Assert.Equal(12, saved.XOffset);
            Assert.Equal(7, saved.YOffset);
            Assert.Equal(0.25f, saved.Rotation);
            Assert.Equal("Lot", saved.UserVar1);
            Assert.Equal("Shift", saved.UserVar2);
        }

        // The controller reads an offset with a decimal point as millimetres and a whole number
        // as bits; a file the page saves in millimetres reads back in millimetres.
        [Fact]
        public void OffsetsWithADecimalPointAreMillimetres()
        {
            const string File = "<?xml version=\"1.0\"?><Data type=\"UserConfigData\" rev=\"3.0\"><XOff>{0}</XOff><YOff>-4</YOff></Data>";
            Assert.Equal(OffsetUnitType.Millimeters, UserConfiguration.Deserialize(string.Format(File, "3.0")).OffsetUnitType);
            Assert.Equal(OffsetUnitType.Millimeters, UserConfiguration.Deserialize(string.Format(File, "2.5")).OffsetUnitType);
            UserConfiguration bits = UserConfiguration.Deserialize(string.Format(File, "12"));
            Assert.Equal(OffsetUnitType.Bits, bits.OffsetUnitType);

            bits.OffsetUnitType = OffsetUnitType.Millimeters;
            UserConfiguration saved = UserConfiguration.Deserialize(bits.Serialize());
            Assert.Equal(OffsetUnitType.Millimeters, saved.OffsetUnitType);
            Assert.Equal(12f, saved.XOffset);
        }
    }
}

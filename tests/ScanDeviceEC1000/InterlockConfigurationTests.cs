using LorneLor.CommonLib.Protocol;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    public class InterlockConfigurationTests
    {
        [Fact]
        public void EditedInterlockTextsAreWrittenBackPerLanguage()
        {
            var data = new InterlockConfigData();
            data.FromXML("<?xml version=\"1.0\"?><Data type=\"Interlocks\" rev=\"1.0\">"
                + "<Language languageName=\"en\"><Interlock1>Door</Interlock1><Interlock2>Lid</Interlock2></Language>"
                + "<Language languageName=\"de\"><Interlock1>Tür</Interlock1></Language></Data>");
            var page = new InterlockConfigurationVM(data);
            page.InitializeVM();
            Assert.Equal(2, page.InterlockDefinitionVMList.Count);
            page.InterlockDefinitionVMList[1].InterlockFourDescription = "Not-Aus";
            page.UpdateData();

            var saved = new InterlockConfigData();
            saved.FromXML(page.XmlData);
            Assert.Equal(2, saved.InterlockDefinitions.Count);
            Assert.Equal("Lid", saved.InterlockDefinitions[0].InterlockTwoDescription);
            Assert.Equal("de", saved.InterlockDefinitions[1].LanguageName);
            Assert.Equal("Tür", saved.InterlockDefinitions[1].InterlockOneDescription);
            Assert.Equal("Not-Aus", saved.InterlockDefinitions[1].InterlockFourDescription);
        }
    }
}

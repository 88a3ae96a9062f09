using System.Globalization;
using System.IO;
using System.Linq;
using A;
using ScanMaster.Data.Automation.DllAutomation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Job 4, tiling and trace-and-align marking: the script templates the marking reads are the
    // part's resources, and each takes every value its filling code hands it.
    public class ScriptTemplateTests
    {
        private static object[] Values(int count)
        {
            return Enumerable.Range(0, count).Select(i => (object)("value" + i + ";")).ToArray();
        }

        [Theory]
        [InlineData(false, 24)]
        [InlineData(true, 27)]
        public void TheTilingScriptTakesEveryValueOfTheTiling(bool withXYTable, int count)
        {
            var values = Values(count);

            var script = FMK.TilingScript(withXYTable, values);

            Assert.All(values, value => Assert.Contains((string)value, script));
        }

        [Fact]
        public void TheTraceAndAlignScriptRepeatsItsMarks()
        {
            string template;
            using (var reader = new StreamReader(typeof(FMK).Assembly.GetManifestResourceStream(Constants.TraceAlignScriptResource)))
            {
                template = reader.ReadToEnd();
            }

            var script = string.Format(CultureInfo.InvariantCulture, template, "0a1b", "//Script_0a1b_0\r\nMarkinscriptReplace\r\n", 3);

            Assert.Contains("0a1b", script);
            Assert.Contains("< 3;", script);
            Assert.Contains("MarkinscriptReplace", script);
        }

        // A DLL automation object's setup script, which the marking adds to the scan document, is
        // written from the part's script texts (ResourceMessage): the DLL's meta table, each
        // class's meta table and member setup, then the DLL's load.
        [Fact]
        public void TheDllsSetUpScriptIsWrittenFromThePartsScriptTexts()
        {
            var dll = new DllManipulationObject { VariableName = "Tools", FilePath = @"C:\Libs\Tools.dll" };
            var space = new ClassNamespace { Name = "Lib" };
            space.ClassList.Add(new DllClass { ClassName = "Lib.Counter" });
            dll.NamespaceList.Add(space);
            ScanDocument scanDocument = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);

            CNK.AddScanngingScriptChunkBlock(dll, scanDocument);

            var lines = scanDocument.Scripts.Single().Script.Split('\n').Select(line => line.Trim()).ToList();
            var order = new[] { "ScanMaster 2;Automation;NewTable.classes;MetaNewDll", "ScanMaster 2;Automation;NewTable", "ScanMaster 3;SetMember;XYMove'1';Xscale;'*3'", "////ScanMaster 2;DllInitialize;'*0';dll;;" }.Select(text => lines.IndexOf(text)).ToArray();
            Assert.True(order[0] > 0);
            Assert.Equal(order.OrderBy(index => index), order);
        }
    }
}

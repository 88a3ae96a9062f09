using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using A;
using Ixtador.Framework;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Laser;
using ScanMaster.GUI.ScanProject;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Tiling and trace-and-align marking: the script templates the marking reads are the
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

            var script = TilingCellDocumentBuilder.TilingScript(withXYTable, values);

            Assert.All(values, value => Assert.Contains((string)value, script));
        }

        [Fact]
        public void TheTraceAndAlignScriptRepeatsItsMarks()
        {
            string template;
            using (var reader = new StreamReader(typeof(TilingCellDocumentBuilder).Assembly.GetManifestResourceStream(Constants.TraceAlignScriptResource)))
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

            DllScriptGenerator.AddScanngingScriptChunkBlock(dll, scanDocument);

            var lines = scanDocument.Scripts.Single().Script.Split('\n').Select(line => line.Trim()).ToList();
            var order = new[] { "ScanMaster 2;Automation;NewTable.classes;MetaNewDll", "ScanMaster 2;Automation;NewTable", "ScanMaster 3;SetMember;XYMove'1';Xscale;'*3'", "////ScanMaster 2;DllInitialize;'*0';dll;;" }.Select(text => lines.IndexOf(text)).ToArray();
            Assert.True(order[0] > 0);
            Assert.Equal(order.OrderBy(index => index), order);
        }

        // 3D projects: a surface marking process marked into a scan document opens its
        // script block there through the scan document's metadata write, as the engraving does,
        // and its template takes the thirteen values its script writer hands it (its editor SurfaceMarkingEditorVM
        // does not load under Mono: it holds a WPF window); an engraving's script takes its
        // layers' names and heights; a new before or after function is its template named, taking
        // the argument the process's script hands it. The engraving editor needs the project
        // editor TwoDScanProjectEditorVM, so it is taken with the state its constructor gives it.
        [Fact]
        public void TheThreeDProcessesScriptsAreFilledFromTheirTemplates()
        {
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            typeof(ScanDocument).GetMethod(ScanMaster.Properties.Resources.Strings_Script.ScanDocument_StartScriptBlock_Method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(document, new object[] { ScanMaster.Properties.Resources.Strings_Script.ScanDocument_StartScriptBlock_Method_Arg, "1" });
            var metaData = (Dictionary<string, string>)typeof(ScanDocument).GetField("metaData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(document);
            Assert.Equal("1", metaData["ScriptBlock"]);
            var values = Values(13);
            var script = string.Format(CultureInfo.InvariantCulture, ScriptTemplateHelper.ReadTemplate("ScanMaster.Scan3D.Resources", "MarkingProcessTemplate_FreeStyle.txt"), values);
            Assert.All(values, value => Assert.Contains((string)value, script));

            var engraving = new EngravingProcess { Name = "Relief", BeforeLayerFunctionName = "Focus" };
            var section = new EngravingSection(new LaserProperties());
            section.EngravingSectionData.MaximumZ = 2;
            section.EngravingSectionData.NoOfLayers = 3;
            engraving.EngravingSectionList.Add(section);
            var engraver = (Engraving3DVM)FormatterServices.GetUninitializedObject(typeof(Engraving3DVM));
            typeof(PropertyStoreViewModelBase).GetField("_store", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(engraver, new Dictionary<string, object>());
            typeof(Engraving3DVM).GetField("_engravingProcess", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(engraver, engraving);
            typeof(Engraving3DVM).GetProperty("Units").SetValue(engraver, Unit.Millimeters);
            typeof(Engraving3DVM).GetField("_scriptId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(engraver, "123456789");
            var tree = new EngravingLayerTreeVM(engraver);
            typeof(Engraving3DVM).GetField("_engravingLayerTree", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(engraver, tree);
            tree.RepopulateEngravingLayerTree();

            var engravingScript = (string)typeof(Engraving3DVM).GetMethod("GenerateScript", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engraver, null);

            Assert.Contains("123456789", engravingScript);
            Assert.Contains("\"Relief_0_0\",\"Relief_0_1\",\"Relief_0_2\"", engravingScript);
            Assert.Contains(string.Join(",", tree.EngravingSectionVMList[0].LayerList.Select(layer => layer.ZValue)), engravingScript);
            Assert.Contains("EditorFunctionScripts.Focus(layer3D);", engravingScript);

            foreach (var template in new[] { "BeforeMarkingFunction_MakeNew:image3D", "AfterMarkingFunction_MakeNew:image3D", "BeforeLayerFunction_MakeNew:layer3D", "AfterLayerFunction_MakeNew:layer3D" })
            {
                string[] parts = template.Split(':');
                Assert.StartsWith("function Polish(" + parts[1] + ")", string.Format(CultureInfo.InvariantCulture, ScriptTemplateHelper.ReadTemplate("ScanMaster.Scan3D.Resources", parts[0] + ".txt"), "Polish"));
            }
        }

        // The image's code view script (ImageScriptBuilder): a setting is written again only when
        // it changed since the item before. (The builder's shape items read hidden strings, so the
        // items here are plain script texts, added through its item step.)
        [Fact]
        public void TheImageScriptWritesASettingAgainOnlyWhenItChanged()
        {
            var builder = new ImageScriptBuilder();
            MethodInfo addItem = typeof(ImageScriptBuilder).GetMethod("AddItem", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(ScriptItem) }, null);
            builder.SetPower(50);
            addItem.Invoke(builder, new object[] { new ScriptText("first") });
            addItem.Invoke(builder, new object[] { new ScriptText("second") });
            builder.SetPower(60);
            addItem.Invoke(builder, new object[] { new ScriptText("third") });

            var lines = builder.Script.Split('\n').Select(line => line.Trim()).ToList();

            Assert.Equal(new[] { "$Power 50", "first", "second", "$Power 60", "third" }, lines.Where(line => line.Length > 0));
        }
    }
}

using System.Globalization;
using System.IO;
using System.Linq;
using A;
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
    }
}

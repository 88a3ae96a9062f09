using System.IO;
using System.Reflection;
using Xunit;

namespace Tests.ScanMasterDesigner
{
    // The start: App's static constructor loads System.Web from the designer's embedded
    // resource before Main (App is WPF, which does not run here), so the resource must hold an
    // assembly that loads.
    public class StartTests
    {
        [Fact]
        public void TheEmbeddedSystemWebLoads()
        {
            Assembly designer = Assembly.Load("ScanMasterDesigner");
            using (Stream stream = designer.GetManifestResourceStream("ScanMasterDesigner.Resources.Runtime.SystemWeb.dll"))
            {
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);

                Assert.Equal("System.Web", Assembly.Load(buffer).GetName().Name);
            }
        }
    }
}

using System.Collections.ObjectModel;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using Xunit;

namespace Tests.ScanMasterPart
{
    public class ContextHelperTests
    {
        [Fact]
        public void ADynamicBarcodeAddsItsVariableToTheProjectVariables()
        {
            var barcode = new IxtadorBarcode { Extender = new PropertyExtender() };
            barcode.Extender.RegisterProperty(BarcodeProperties.PropertyName, new BarcodeProperties { IsDynamic = true, VariableName = "Lot" });
            var variables = new Collection<A.ProjectVariable>();

            A.ContextHelper.AddDynamicProperty(barcode, variables);

            Assert.Equal("Lot", Assert.Single(variables).Name);
        }
    }
}

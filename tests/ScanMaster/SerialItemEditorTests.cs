using ScanMaster.Data.SerialNumber;
using ScanMaster.SerialNumber.ViewModel;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Job 7, serial numbers: the serial item editor gives each style its editor, and the item it
    // makes carries the counter's start, step and width to the serialization engine (a native
    // host, not here, counts on from them).
    public class SerialItemEditorTests
    {
        [Fact]
        public void TheNumberStyleMakesACounterWithItsStartStepAndWidth()
        {
            var editor = new SerialItemEditorVM("Number") { SerializeStyle = SerialItemDataStyle.SerialNumeber };
            var counter = Assert.IsType<NumberSerialItemVM>(editor.ItemVM);
            counter.StartNumber = 5;
            counter.Increment = 3;
            counter.IsFormattingEnabled = true;
            counter.FixedLength = 4;

            var item = Assert.IsType<NumberSerialItemData>(editor.GenerateSerializationItem());

            Assert.Equal("SN : 5", item.ItemText);
            Assert.Equal(3, item.Increment);
            Assert.Equal(4, item.FixedLength);
        }

        [Fact]
        public void AUserNameItemOpensInTheFixedTextEditorAfterACounterWasShown()
        {
            var editor = new SerialItemEditorVM("User") { SerializeStyle = SerialItemDataStyle.SerialNumeber };
            var userName = new UserSerialItemData();

            editor.InitializeEditor(userName);

            Assert.IsType<FixedLengthSerialItemVM>(editor.ItemVM);
            Assert.Same(userName, editor.GenerateSerializationItem());
        }
    }
}

using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using A;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.SerialNumber.ViewModel;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Serial numbers: the serial item editor gives each style its editor, and the item it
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

        /// <summary>The project's services, of which the variable dialog reads the variable names and the project.</summary>
        private class ProjectServices : RealProxy
        {
            private readonly ScanProject project;
            public ProjectServices(ScanProject project) : base(typeof(IScanProjectContext)) { this.project = project; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = call.MethodName == "get_ScanProject" ? project : call.MethodName == "get_VariableNames" ? new List<string> { "VARIABLE_1" } : (object)null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        // What the serial dialogs hand on once their OK gives a true result (the dialogs are WPF,
        // which does not load here): the item dialog's text typed into the fixed text editor, the
        // same item edited in a new dialog, and the variable dialog's settings, which SerialVariableDialogHelper adds to
        // the project's variables, under a name no variable has; a taken name is refused.
        [Fact]
        public void ATextItemTypedAndEditedGoesIntoTheVariableTheDialogMakes()
        {
            var added = new SerialItemEditorVM("VARIABLE_2");
            ((FixedLengthSerialItemVM)added.ItemVM).ItemText = "LOT-";
            var item = Assert.IsType<TextSerialItemData>(added.GenerateSerializationItem());
            var edited = new SerialItemEditorVM("VARIABLE_2");
            edited.InitializeEditor(item);
            ((FixedLengthSerialItemVM)edited.ItemVM).ItemText = "BATCH-";
            Assert.Same(item, edited.GenerateSerializationItem());
            Assert.Equal("Fixed Text : BATCH-", item.ItemText);

            var variable = new SerialVariableEditorViewModel(false, (IScanProjectContext)new ProjectServices(new ScanProject()).GetTransparentProxy());
            Assert.Equal("VARIABLE_2", variable.SerializationVariableName);
            variable.SerializationVariableName = "variable_1";
            Assert.Equal("VARIABLE_2", variable.SerializationVariableName);
            variable.SerializationVariableName = "Lot";
            variable.SerializationItemList.Add(item);
            var settings = variable.CreateVariableSettings();
            Assert.Equal("Lot", settings.VariableName);
            Assert.Same(item, Assert.Single(settings.SerializationItemList));
        }
    }
}

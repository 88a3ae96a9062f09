using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using A;
using ScanMasterDesigner.Framework.Wizards;
using ScanMasterDesigner.Framework.Wpf;
using Xunit;

namespace Tests.ScanMasterPart
{
    // 3D projects: the 3D model wizard as its editor WizardEditorVM builds it (WizardVM over the first
    // page CreateNewModelPageVM, made without its constructor, whose title is a hidden string).
    public class ModelWizardTests
    {
        // Next on a page with no page after it (here the existing document's choice) ends the
        // wizard, as Finish does, and leaves the page shown; a blank model is finished, not taken
        // on. Finish itself adds the model to the project, which Mono cannot make (its lights hold
        // WPF colours).
        [Fact]
        public void NextOnALastPageEndsTheWizard()
        {
            var page = (CreateNewModelPageVM)FormatterServices.GetUninitializedObject(typeof(CreateNewModelPageVM));
            typeof(PropertyStoreViewModelBase).GetField("_store", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, new Dictionary<string, object>());
            page.ImportFromExisting3Ddocument = true;
            var wizard = new WizardVM(page);
            int completed = 0;
            wizard.Completed += (sender, e) => completed++;
            Assert.True(wizard.NextCommand.CanExecute(null));
            wizard.NextCommand.Execute(null);
            Assert.Equal(1, completed);
            Assert.Same(page, wizard.CurrentPage);

            page.ImportFromExisting3Ddocument = false;
            page.CreateBlankModel = true;
            Assert.False(wizard.NextCommand.CanExecute(null));
            Assert.True(wizard.FinishCommand.CanExecute(null));
        }
    }
}

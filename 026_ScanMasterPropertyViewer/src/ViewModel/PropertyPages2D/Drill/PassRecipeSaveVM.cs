using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.Drill
{
    /// <summary>
    /// The model of the dialog that saves a drill shape's passes into a drilling recipe: the names
    /// of the recipes of the pattern's drilling type to choose from, and the one chosen.
    /// </summary>
    public class PassRecipeSaveVM : PropertyStoreViewModelBase
    {
        public PassRecipeSaveVM(List<string> drillRecipeNames)
        {
            this.DrillRecipeNames = drillRecipeNames;
        }

        public List<string> DrillRecipeNames { get; }

        public string DrillRecipeName
        {
            get => this.GetFromStore(() => this.DrillRecipeName);
            set => this.SetToStore(() => this.DrillRecipeName, value);
        }
    }
}

using ScanMaster.Data.Drill;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// One pulse recipe of a jump and drill pass, as the pass recipe view model lists it.
    /// </summary>
    public class PulseRecipeVM : PropertyStoreViewModelBase
    {
        public PulseRecipeVM(DrillShapePropertyPageVM drillShapeVM, DrillPassRecipe passRecipe, DrillPulseRecipe pulseRecipe)
        {
            PulseRecipe = pulseRecipe;
        }

        /// <summary>
        /// The pulse recipe shown; fixed at construction.
        /// </summary>
        public DrillPulseRecipe PulseRecipe { get; private set; }
    }
}

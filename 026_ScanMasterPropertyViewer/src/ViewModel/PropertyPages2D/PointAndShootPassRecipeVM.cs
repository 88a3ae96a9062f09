using ScanMaster.Data.Drill;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Pass recipe view model for point and shoot passes; it shows what every pass shows.
    /// </summary>
    public class PointAndShootPassRecipeVM : PassRecipeVM
    {
        public PointAndShootPassRecipeVM(DrillShapePropertyPageVM drillShapeVM, DrillPassRecipe passRecipe)
            : base(drillShapeVM, passRecipe)
        {
        }
    }
}

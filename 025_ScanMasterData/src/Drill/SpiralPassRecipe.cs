/*
 * A pass recipe that reuses everything from CirclePassRecipe and reports itself as the Spiral
 * type.
 */
namespace ScanMaster.Data.Drill
{
    public class SpiralPassRecipe : CirclePassRecipe
    {
        public override DrillPassRecipeType PassRecipeType { get { return DrillPassRecipeType.Spiral; } }
    }
}

/*
 * Drives the property-page view model for one circle pass of a drill shape. The constructor builds
 * a laser property sub-page with repeat count enabled and loads it from the pass's own laser
 * properties. UseShapeLaserProperties is read and written through PropertyPageService, which
 * receives per-shape getter and setter delegates; both delegates find the shape's pass by matching
 * PassName. The getter reads from the recipe-mode or manual-mode pass list, depending on the
 * shape's flag, while the setter writes only to the manual-mode list.
 */
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.Data.Drill;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMasterDesigner.Framework;
using System.Collections.Generic;
using System.Linq;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    internal class CirclePassRecipeVM : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.PassRecipeVM
    {
        public CirclePassRecipeVM(ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.DrillShapePropertyPageVM drillShapeVM, ScanMaster.Data.Drill.DrillPassRecipe passRecipe)
            : base(drillShapeVM, passRecipe)
        {
            // The sub-page is filled from this cast's LaserProperties, so the constructor relies
            // on the given pass being a CirclePassRecipe.
            var circlePassRecipe = passRecipe as CirclePassRecipe;

            this.LaserPropertyPageVM = new LaserPropertyPageVM(drillShapeVM, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
            this.LaserPropertyPageVM.EnableRepeatCount(true);
            this.LaserPropertyPageVM.SetLaserProperties(circlePassRecipe.LaserProperties);
        }

        public override bool IsPatternType => true;

        public bool? UseShapeLaserProperties
        {
            // The service evaluates GetUseShapeLaserProperties for the shapes it handles and
            // returns a nullable result.
            get => PropertyPageService.GetBoolPropertyValue(GetUseShapeLaserProperties);

            set
            {
                // A null value is ignored, so nothing is written to shapes or the store.
                if (value.HasValue)
                {
                    // The store is updated and notifications raised only when the service reports
                    // that the shapes were changed.
                    if (PropertyPageService.SetBoolPropertyValue(SetUseShapeLaserProperties, value, true))
                    {
                        base.SetToStore(() => UseShapeLaserProperties, value);
                        // Both properties are raised so that views bound to the laser sub-page
                        // refresh along with the checkbox.
                        DoRaiseAll();
                    }
                }
            }
        }

        public LaserPropertyPageVM LaserPropertyPageVM
        {
            get => base.GetFromStore(() => this.LaserPropertyPageVM);
            set => base.SetToStore(() => this.LaserPropertyPageVM, value);
        }

        private void DoRaiseAll()
        {
            base.RaisePropertyChanged(() => UseShapeLaserProperties);

            base.RaisePropertyChanged(() => LaserPropertyPageVM);
        }

        /// <summary>
        /// Writes only to the manual-mode recipe, even for a shape whose UsePassRecipesOfDrllRecipe
        /// is set, which the getter reads from the recipe-mode list instead.
        /// </summary>
        private void SetUseShapeLaserProperties(IxtadorShape shape, bool useShapeLaserProperties)
        {
            // Uses FirstOrDefault, so a selected shape whose manual-mode recipe has no pass with this
            // name is skipped by the null check below.
            var passRecipe = ((shape as DrillShape).DrillRecipeOfManualMode.PassRecipeList
                .FirstOrDefault(item => item.PassName == this.PassRecipe.PassName));

            if (passRecipe != null)
            {
                var circlePassRecipe = passRecipe as CirclePassRecipe;
                if (circlePassRecipe != null)
                {
                    circlePassRecipe.UseShapeLaserProperties = useShapeLaserProperties;
                }
            }
        }

        private bool GetUseShapeLaserProperties(IxtadorShape shape)
        {
            var drillShape = shape as DrillShape;

            IReadOnlyList<DrillPassRecipe> passRecipeList;
            // Picks the list the shape actually uses, so the reported flag matches the active
            // recipe.
            if (drillShape.UsePassRecipesOfDrllRecipe)
            {
                passRecipeList = drillShape.DrillRecipeOfUseRecipeMode.PassRecipeList;
            }
            else
            {
                passRecipeList = drillShape.DrillRecipeOfManualMode.PassRecipeList;
            }

            var passRecipe = passRecipeList.FirstOrDefault(item => item.PassName == this.PassRecipe.PassName);

            if (passRecipe != null)
            {
                var circlePassRecipe = passRecipe as CirclePassRecipe;
                if (circlePassRecipe != null)
                {
                    //Drill Shape의 Laser Properies의 값이 없어질 수 있으니, Pass의 Shape Laser Properties 값을 사용해야함
                    return circlePassRecipe.UseShapeLaserProperties;
                }
            }

            // A shape with no circle pass of this name reports false.
            return false;
        }
    }
}

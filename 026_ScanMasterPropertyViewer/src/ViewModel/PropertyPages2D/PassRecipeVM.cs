using ScanMaster.Data.Drill;
using ScanMasterDesigner.Framework.Wpf;
using System.Linq.Expressions;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    ///Contains the common members of DrillPassRecipeVM
    /// </summary>
    public class PassRecipeVM : PropertyStoreViewModelBase
    {
        private DrillPassRecipe m_PassRecipe;
        private DrillShapePropertyPageVM m_DrillShapeVM;
 
        public PassRecipeVM(DrillShapePropertyPageVM drillShapeVM, DrillPassRecipe passRecipe)
        {

            DrillShapeVM = drillShapeVM;
            // Fixed at construction; the private setter keeps a view model bound to a single pass.
            PassRecipe = passRecipe;

        }
        /// <summary>
        /// The selected drill pass recipe.
        /// </summary>
        public DrillPassRecipe PassRecipe
        {
            get { return m_PassRecipe; }
            private set { m_PassRecipe = value; }
        }

        /// <summary>
        /// The two axis drill shape property page for pulse and beam recipe. 
        /// </summary>
        protected DrillShapePropertyPageVM DrillShapeVM
        {
            get
            {
                return m_DrillShapeVM;
            }
            set
            {
                m_DrillShapeVM = value;
            }
        }

        /// <summary>
        /// Same object as DrillShapeVM, exposed under its base type for the shared property get and
        /// set helpers.
        /// </summary>
        protected TwoDShapePropertyPageVM PropertyPageService
        {
            get
            {
                return this.DrillShapeVM;
            }

        }

        /// <summary>
        /// Pass recipe name. 
        /// </summary>
        public string PassRecipeName
        {
            get
            {
                if (PassRecipe != null)
                {
                    return PassRecipe.PassName;
                }

                // An empty name is returned when no pass is set, instead of null.
                return string.Empty;
            }
        }

        /// <summary>
        /// Indicate if the pass recipe is a pattern drilling.
        /// </summary>
        public virtual bool IsPatternType
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Indicate if pass recipes are used. if not, only one pass is used for the shape to drill.
        /// </summary>
        public bool UsePassRecipes
        {
            get
            {
                bool? userPassRecipe = DrillShapeVM.DrillInfoVM.UsePassRecipes;
                // A null value, such as a mixed selection, counts as not using pass recipes.
                return userPassRecipe == true;
            }
        }
        /// <summary>
        /// Does nothing by default; subclasses override it to raise their own change notifications.
        /// </summary>
        public virtual  void UpdateUI()
        {
        }
    }
}

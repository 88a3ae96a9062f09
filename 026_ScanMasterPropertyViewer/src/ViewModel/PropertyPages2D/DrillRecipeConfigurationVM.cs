using Ixtador.Framework;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.View.Drill;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The model of the drill recipe configuration window: a new recipe to add and a stored one
    /// to edit. Both are saved to the recipe folder when the window is accepted.
    /// </summary>
    public class DrillRecipeConfigurationVM : PropertyStoreViewModelBase
    {
        public DrillRecipeConfigurationVM(JumpAndDrillingLaserProperties jumpAndDrillingLaserProperties, Unit unit, LaserSettings laserSettings, bool showModulationAsFrequency, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            JumpAndDrillingLaserProperties = jumpAndDrillingLaserProperties;
            Unit = unit;
            LaserSettings = laserSettings;
            ShowModulationAsFrequency = showModulationAsFrequency;
            IsReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
        }

        public JumpAndDrillingLaserProperties JumpAndDrillingLaserProperties { get; private set; }

        public Unit Unit { get; private set; }

        public LaserSettings LaserSettings { get; private set; }

        public bool ShowModulationAsFrequency { get; private set; }

        public bool IsReverseMappingFromFrequencyToWaveformEnabled { get; private set; }

        /// <summary>
        /// The recipe added by this window, or null.
        /// </summary>
        public DrillingRecipe NewDrillRecipe
        {
            get { return GetFromStore(() => NewDrillRecipe); }
            private set { SetToStore(() => NewDrillRecipe, value); }
        }

        /// <summary>
        /// The stored recipe edited by this window, or null.
        /// </summary>
        public DrillingRecipe EditedDrillRecipe
        {
            get { return GetFromStore(() => EditedDrillRecipe); }
            private set { SetToStore(() => EditedDrillRecipe, value); }
        }

        public void SetDrillRecipe(DrillingRecipe recipe)
        {
            NewDrillRecipe = recipe;
        }

        public void UpdateDrillRecipe(DrillingRecipe recipe)
        {
            EditedDrillRecipe = recipe;
        }

        /// <summary>
        /// Shows the window; when it is accepted the new and the edited recipe are saved under
        /// their names. Only an explicit accept gives true.
        /// </summary>
        public bool ShowWindow()
        {
            bool accepted = WindowHelper.ShowDialog(new DrillConfigurationWindow { DataContext = this }) == true;
            if (accepted)
            {
                if (NewDrillRecipe != null)
                    DrillShapePropertyUtil.SaveNewDrillRecipe(NewDrillRecipe);
                if (EditedDrillRecipe != null)
                    DrillShapePropertyUtil.SaveNewDrillRecipe(EditedDrillRecipe);
            }
            return accepted;
        }
    }
}

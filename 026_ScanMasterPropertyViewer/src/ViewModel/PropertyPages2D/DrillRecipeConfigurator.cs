/*
 * Lazily builds a drill recipe configuration view model from laser settings, jump-and-drilling
 * laser properties, a project unit and two display flags, then passes recipe and show-window calls
 * to it. LoadDrillConfigurationEditor is the main entry point: it stores every input and then
 * rebuilds the view model at once. If a recipe call or ShowConfigurationWidow comes first, the
 * ConfigurationVM getter builds the view model from whatever fields are set at that moment.
 */
using ScanMaster.Data.Drill;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMaster.Data.Laser;
using ScanMaster.Data;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Laser Drill recipe configurator.
    /// </summary>
    public class DrillRecipeConfigurator: IDrillConfigurationEditor
    {
        LaserSettings m_laserWaveformInfo;
        /// <summary>
        /// The view model for drill recipe configuration.
        /// </summary>
        DrillRecipeConfigurationVM m_ConfigurationVM;

        /// <summary>
        /// Passed to each newly built view model; changing it later affects only view models built
        /// after the change.
        /// </summary>
        bool m_ShowModulationAsFrequency;
        /// <summary>
        /// The unit of the project.
        /// </summary>
        Unit m_ProjectUnit;

        /// <summary>
        /// Read only by the lazy ConfigurationVM getter; SetJumpAndDrillingLaserProperties assigns
        /// it.
        /// </summary>
        JumpAndDrillingLaserProperties m_JumpAndDrillingLaserProperties;

        bool m_IsReverseMappingFromFrequencyToWaveformEnabled;


        /// <summary>
        /// Initializes a new instance of the DrillRecipeConfigurator class.
        /// </summary>
        /// <param name="laserSettings">The laser settings.</param>
        /// <param name="showModulationAsFrequency">The field to indicate if laser modulation is shown as frequency.</param>
        public DrillRecipeConfigurator(LaserSettings laserSettings,  bool showModulationAsFrequency)
        {
            this.m_laserWaveformInfo = laserSettings;
            this.m_ShowModulationAsFrequency = showModulationAsFrequency;
        }

        /// <summary>
        /// Builds the view model only when none exists yet, using the stored properties, unit and
        /// reverse-mapping flag; before any load these fields still hold their default values.
        /// </summary>
        DrillRecipeConfigurationVM ConfigurationVM
        {
            get
            {
                if (m_ConfigurationVM == null)
                {

                        CreateConfigurationVM(m_JumpAndDrillingLaserProperties, m_ProjectUnit, m_IsReverseMappingFromFrequencyToWaveformEnabled);

                }

                return m_ConfigurationVM;
            }
        }

        /// <summary>
        /// Always replaces the current view model, so a recipe set on the previous one is not
        /// carried over. The unit and flag given here go straight to the new view model and are not
        /// stored in the fields.
        /// </summary>
        internal void SetJumpAndDrillingLaserProperties(JumpAndDrillingLaserProperties jumpAndDrillingLaserProperties, Unit unit, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            m_JumpAndDrillingLaserProperties = jumpAndDrillingLaserProperties;
            CreateConfigurationVM(jumpAndDrillingLaserProperties, unit, isReverseMappingFromFrequencyToWaveformEnabled);
        }

        /// <summary>
        /// Goes through ConfigurationVM, so it builds a view model first if none exists.
        /// </summary>
        internal void SetDrillRecipe(DrillingRecipe recipe)
        {
            this.ConfigurationVM.SetDrillRecipe(recipe);
        }



        internal void UpdateDrillRecipe(DrillingRecipe recipe)
        {
            this.ConfigurationVM.UpdateDrillRecipe(recipe);
        }

        /// <summary>
        /// Also reads m_laserWaveformInfo and m_ShowModulationAsFrequency, so those fields must be
        /// set before this is called.
        /// </summary>
        void CreateConfigurationVM(JumpAndDrillingLaserProperties jumpAndDrillingLaserProperties, Unit unit, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
                m_ConfigurationVM = new DrillRecipeConfigurationVM(jumpAndDrillingLaserProperties, unit, m_laserWaveformInfo, m_ShowModulationAsFrequency, isReverseMappingFromFrequencyToWaveformEnabled);
        }

        /// <summary>
        /// Loads the laser settings and properties into the configuration editor.
        /// </summary>
        public void LoadDrillConfigurationEditor(Unit unit, LaserSettings laserSettings, JumpAndDrillingLaserProperties jumpAndDrillingLaserProperties, bool showModulationAsFrequency, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            // These assignments must come before the call on the last line, because that call
            // builds the view model from these fields.
            this.m_laserWaveformInfo = laserSettings;
            this.m_ShowModulationAsFrequency = showModulationAsFrequency;
            m_ProjectUnit = unit;
            m_IsReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
                SetJumpAndDrillingLaserProperties(jumpAndDrillingLaserProperties, unit, isReverseMappingFromFrequencyToWaveformEnabled);
        }

        /// <summary>
        /// Show configuration window and return its result.
        /// </summary>
        public bool ShowConfigurationWidow()
        {

            // Returns the window's result unchanged.
            return this.ConfigurationVM.ShowWindow();
        }

         
        
    }
}

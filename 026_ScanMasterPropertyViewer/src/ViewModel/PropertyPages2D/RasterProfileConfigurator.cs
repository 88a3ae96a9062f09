/*
 * Implements IRasterConfigurationEditor by holding a single RasterProfileConfigurationVM and
 * forwarding calls to it. LoadRasterConfigurationEditor records the unit type and resolution unit
 * style and then builds a fresh view model. ShowConfigurationWidow and the save and restore
 * methods go through a lazy property, which builds a view model from the recorded settings if none
 * exists yet. SelectedRasterProfile reads the current view model but never creates one.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMaster.PropertyViewer.View;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.View.Shapes2D;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public class RasterProfileConfigurator:IRasterConfigurationEditor
    {
        private RasterProfileConfigurationVM m_configurationVM;
        private UnitType m_unitType;
        /// <summary>
        /// Fixed at construction and passed to every view model this class builds.
        /// </summary>
        private bool m_bAcceptEmptyProfile;
        private RasterResolutionUnitStyle m_rasterResolutionUnitStyle;
        
        public RasterProfileConfigurator(bool isEmptyProfileAccept)
        {
            this.m_bAcceptEmptyProfile = isEmptyProfileAccept;
        }

        /// <summary>
        /// Builds the view model on first use from the last recorded unit settings; before
        /// LoadRasterConfigurationEditor runs, those settings are the enum defaults.
        /// </summary>
        private RasterProfileConfigurationVM ConfigurationVM
        {
            get
            {
                if (this.m_configurationVM == null)
                    CreateNewConfigurationVM(this.m_unitType, this.m_rasterResolutionUnitStyle);

                return this.m_configurationVM;
            }
        }

        public RasterParameters SelectedRasterProfile
        {
            get
            {
                // Returns null rather than creating a view model, so there is no selection until
                // one has been built.
                if (this.m_configurationVM == null)
                    return null;

                return this.m_configurationVM.SelectedRasterProfile;
            }
        }

        internal void LoadConfigurationVM(UnitType unitType, RasterResolutionUnitStyle rasterUnitStyle)
        {
            // Replaces any existing view model and its selection; the settings passed here are not
            // copied into the fields.
            this.m_configurationVM = new RasterProfileConfigurationVM(unitType, this.m_bAcceptEmptyProfile, rasterUnitStyle);
        }

        internal void SaveOldRasterParameter(RasterParameters oldParameterProfile)
        {
            this.ConfigurationVM.SaveOldRasterParameter(oldParameterProfile);
        }

        internal void RestoreOldRasterParameter(RasterParameters oldParameterProfile)
        {
            this.ConfigurationVM.RestoreOldRasterParameter(oldParameterProfile);
        }

        private void CreateNewConfigurationVM(UnitType unitType, RasterResolutionUnitStyle rasterUnitStyle)
        {
            this.m_configurationVM = new RasterProfileConfigurationVM(unitType, this.m_bAcceptEmptyProfile, rasterUnitStyle);
        }

        public void LoadRasterConfigurationEditor(UnitType unitType, RasterResolutionUnitStyle rasterResolutionUnitStyle)
        {
            // Recorded before the view model is built, so any later lazy creation uses these same
            // settings.
            this.m_unitType = unitType;
            this.m_rasterResolutionUnitStyle = rasterResolutionUnitStyle;
            LoadConfigurationVM(unitType, rasterResolutionUnitStyle);
        }

        public bool ShowConfigurationWidow()
        {
            // Goes through the lazy property, so the window can open even if
            // LoadRasterConfigurationEditor was never called.
            return this.ConfigurationVM.ShowConfigurationWindow();
        }
    }
}

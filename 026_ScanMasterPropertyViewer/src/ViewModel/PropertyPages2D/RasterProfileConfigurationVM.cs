using Ixtador.Framework;
using ScanMaster.PropertyViewer.View.Raster;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The model of the raster profile configuration window: the raster profile chosen, and the
    /// copy of a profile's values kept while it is edited so they can be put back.
    /// </summary>
    public class RasterProfileConfigurationVM : PropertyStoreViewModelBase
    {
        private RasterParameters savedRasterParameter;

        public RasterProfileConfigurationVM(UnitType unitType, bool isEmptyProfileAccepted, RasterResolutionUnitStyle rasterResolutionUnitStyle)
        {
            UnitType = unitType;
            IsEmptyProfileAccepted = isEmptyProfileAccepted;
            RasterResolutionUnitStyle = rasterResolutionUnitStyle;
        }

        public UnitType UnitType { get; private set; }

        public bool IsEmptyProfileAccepted { get; private set; }

        public RasterResolutionUnitStyle RasterResolutionUnitStyle { get; private set; }

        /// <summary>
        /// The raster profile chosen in the window, or null.
        /// </summary>
        public RasterParameters SelectedRasterProfile
        {
            get { return GetFromStore(() => SelectedRasterProfile); }
            set { SetToStore(() => SelectedRasterProfile, value); }
        }

        public void SaveOldRasterParameter(RasterParameters oldParameterProfile)
        {
            savedRasterParameter = new RasterParameters();
            savedRasterParameter.Copy(oldParameterProfile);
        }

        /// <summary>
        /// Puts the kept values back into the profile; nothing happens when none were kept.
        /// </summary>
        public void RestoreOldRasterParameter(RasterParameters oldParameterProfile)
        {
            if (savedRasterParameter != null)
                oldParameterProfile.Copy(savedRasterParameter);
        }

        /// <summary>
        /// Shows the window; only an explicit accept gives true.
        /// </summary>
        public bool ShowConfigurationWindow()
        {
            return WindowHelper.ShowDialog(new RasterConfigurationWindow { DataContext = this }) == true;
        }
    }
}

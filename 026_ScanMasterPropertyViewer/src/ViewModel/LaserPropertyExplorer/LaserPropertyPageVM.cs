using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.View.LaserPropertyExplorer;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// The laser property page of a pass recipe, a drill pattern or a material library profile.
    /// It edits the laser properties it is given in place, so its owner's object holds the edits.
    /// </summary>
    [DataTemplateView(typeof(LaserPropertyPage))]
    public class LaserPropertyPageVM : PropertyStoreViewModelBase
    {
        // The owner's units, laser settings and change notices, and whether a frequency maps back
        // to a waveform.
        private readonly ILaserPropertyViewService laserPropertyViewService;
        private readonly bool isReverseMappingFromFrequencyToWaveformEnabled;

        public LaserPropertyPageVM(ILaserPropertyViewService laserPropertyViewService, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            this.laserPropertyViewService = laserPropertyViewService;
            this.isReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
            ShowRepeatCount = laserPropertyViewService.ShowRepeatCount;
        }

        /// <summary>
        /// Whether the page offers the repeat count; it starts as the owner's ShowRepeatCount.
        /// </summary>
        public bool ShowRepeatCount
        {
            get { return GetFromStore(() => ShowRepeatCount); }
            private set { SetToStore(() => ShowRepeatCount, value); }
        }

        /// <summary>
        /// The laser properties the page shows and edits, or null when none are set.
        /// </summary>
        public LaserProperties LaserProperties
        {
            get { return GetFromStore(() => LaserProperties); }
            private set { SetToStore(() => LaserProperties, value); }
        }

        /// <summary>
        /// The wobble pattern type by its name (Circular, Lissajous, Custom), or null
        /// when no laser properties are set.
        /// </summary>
        public string SelectedWobbleType
        {
            get { return LaserProperties == null ? null : LaserProperties.WobblePatternType.ToString(); }
        }

        /// <summary>
        /// The wobble pattern when it is of that kind, else null.
        /// </summary>
        public CircularWobblePattern CircularWobblePattern
        {
            get { return LaserProperties == null ? null : LaserProperties.WobblePattern as CircularWobblePattern; }
        }

        public LissajousWobblePattern LissajousWobblePattern
        {
            get { return LaserProperties == null ? null : LaserProperties.WobblePattern as LissajousWobblePattern; }
        }

        public CustomWobblePattern CustomWobblePattern
        {
            get { return LaserProperties == null ? null : LaserProperties.WobblePattern as CustomWobblePattern; }
        }

        /// <summary>
        /// Whether the properties apply a saved wobble recipe: it names one.
        /// </summary>
        public bool ApplyWobbleRecipe
        {
            get { return !string.IsNullOrEmpty(SelectedWobbleRecipeName); }
        }

        public string SelectedWobbleRecipeName
        {
            get { return LaserProperties == null ? null : LaserProperties.SelectedWobbleRecipeName; }
        }

        public void EnableRepeatCount(bool enable)
        {
            ShowRepeatCount = enable;
        }

        /// <summary>
        /// Shows the given laser properties for editing; null clears the page. The same object
        /// handed again (its owner has copied new values into it) is shown again too.
        /// </summary>
        public void SetLaserProperties(LaserProperties laserProperties)
        {
            if (!SetToStore(() => LaserProperties, laserProperties))
            {
                RaisePropertyChanged(() => LaserProperties);
            }
        }
    }
}

using A;
using ScanMaster;
using System.ComponentModel;

namespace ScanMaster {
    /// <summary>
    /// Combines the UI settings of several laser property entries into one summary.
    /// </summary>
    internal class LaserPropertyUIConfigSummary<T> where T : struct {
        private bool isVisible;

        private bool isEnabled;

        /// <summary>
        /// Gets or sets whether the entry will be visible in the UI. Implementation of INotifyPropertyChanged is not needed because this is never expected to change.
        /// </summary>
        public bool IsVisible {
            get {
                return isVisible;
            }

            set {
                isVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the entry will be editable in the UI. Implementation of INotifyPropertyChanged is not needed because this is never expected to change.
        /// </summary>
        public bool IsEnabled {
            get {
                return isEnabled;
            }

            set {
                isEnabled = value;
            }
        }
        public LaserPropertyUIConfigSummary()
        {
        }

        /// <summary>
        /// IsVisible changes only when the incoming config is hidden and the summary is still
        /// visible, and IsEnabled works the same way. A config that is both visible and enabled
        /// leaves the summary unchanged, so Reset must run before merging a new set.
        /// </summary>
        internal virtual void Merge(ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.LaserPropertyUIConfig<T> config) {
            if (!config.IsVisible) {
                if (IsVisible) {
                    IsVisible = ConstantTable.Get(124) != 0;
                }
            }

            if (!config.IsEnabled) {
                if (IsEnabled) {
                    IsEnabled = ConstantTable.Get(128) != 0;
                }
            }
        }

        internal virtual void Reset() {
            IsVisible = ConstantTable.Get(132) != 0;
            IsEnabled = ConstantTable.Get(136) != 0;
        }
    }
}

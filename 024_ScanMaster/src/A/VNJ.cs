namespace A
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// The project's images seen together (the composite image): it is selected when all of them
    /// are.
    /// </summary>
    internal class VNJ : PropertyStoreViewModelBase
    {
        private readonly ObservableCollection<ScanImageVM> scanImageVMCollection;

        public VNJ(ObservableCollection<ScanImageVM> scanImageVMCollection)
        {
            this.scanImageVMCollection = scanImageVMCollection;
        }

        public ObservableCollection<ScanImageVM> ScanImageVMCollection => scanImageVMCollection;

        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        /// <summary>
        /// Reads the selection again from the images.
        /// </summary>
        public void UpdateIsSelected()
        {
            IsSelected = scanImageVMCollection.Count > 0 && scanImageVMCollection.All(image => image.IsSelected);
        }
    }
}

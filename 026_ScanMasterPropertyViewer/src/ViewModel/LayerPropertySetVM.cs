using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel
{
    /// <summary>
    /// The layers as the layer properties dialog edits them. IsPropertyChanged is set by any
    /// change to one of its entries.
    /// </summary>
    public class LayerPropertySetVM : PropertyStoreViewModelBase
    {
        public LayerPropertySetVM()
        {
            LayerPropertySet = new ObservableCollection<LayerPropertyVM>();
        }

        public ObservableCollection<LayerPropertyVM> LayerPropertySet { get; private set; }

        public LayerPropertyVM SelectedLayerProperty
        {
            get { return GetFromStore(() => SelectedLayerProperty); }
            set { SetToStore(() => SelectedLayerProperty, value); }
        }

        public bool IsPropertyChanged { get; set; }
    }

    /// <summary>
    /// One layer in the layer properties dialog; OriginalName finds the layer again after Name
    /// was edited.
    /// </summary>
    public class LayerPropertyVM : PropertyStoreViewModelBase
    {
        public LayerPropertySetVM LayerPropertySetVM { get; set; }

        public string OriginalName { get; set; }

        public string Name
        {
            get { return GetFromStore(() => Name); }
            set { Changed(SetToStore(() => Name, value)); }
        }

        public bool IsHidden
        {
            get { return GetFromStore(() => IsHidden); }
            set { Changed(SetToStore(() => IsHidden, value)); }
        }

        public bool IsNotSelectable
        {
            get { return GetFromStore(() => IsNotSelectable); }
            set { Changed(SetToStore(() => IsNotSelectable, value)); }
        }

        public bool IsLocked
        {
            get { return GetFromStore(() => IsLocked); }
            set { Changed(SetToStore(() => IsLocked, value)); }
        }

        private void Changed(bool changed)
        {
            if (changed && LayerPropertySetVM != null)
            {
                LayerPropertySetVM.IsPropertyChanged = true;
            }
        }
    }
}

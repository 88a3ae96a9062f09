namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Bindable data for a group of a ribbon tab: its header, its items, and the layouts it takes
    /// as the ribbon narrows.
    /// </summary>
    public class RibbonGroupData : PropertyStoreViewModelBase
    {
        public RibbonGroupData()
        {
            RibbonItemDataCollection = new ObservableCollection<RibbonItemData>();
            GroupSizeDefinitions = new ObservableCollection<RibbonItemSize[]>();
            this.IsVisible = true;
        }

        [PropertyStore("Header")]
        public string Header { get { return GetFromStore(() => this.Header); } set { SetToStore(() => this.Header, value); } }

        [PropertyStore("IsVisible")]
        public bool IsVisible { get { return GetFromStore(() => this.IsVisible); } set { SetToStore(() => this.IsVisible, value); } }

        [PropertyStore("RibbonItemDataCollection")]
        public ObservableCollection<RibbonItemData> RibbonItemDataCollection { get { return GetFromStore(() => this.RibbonItemDataCollection); } private set { SetToStore(() => this.RibbonItemDataCollection, value); } }

        /// <summary>
        /// The group's layouts, widest first: the size of each item in one layout.
        /// </summary>
        [PropertyStore("GroupSizeDefinitions")]
        public ObservableCollection<RibbonItemSize[]> GroupSizeDefinitions { get { return GetFromStore(() => this.GroupSizeDefinitions); } private set { SetToStore(() => this.GroupSizeDefinitions, value); } }

        /// <summary>
        /// Adds the next layout: one <see cref="RibbonItemSize"/> value per item.
        /// </summary>
        public void AddGroupSizeDefinition(int[] itemSizes)
        {
            RibbonItemSize[] sizes = new RibbonItemSize[itemSizes.Length];
            for (int index = 0; index < itemSizes.Length; index++)
            {
                sizes[index] = (RibbonItemSize)itemSizes[index];
            }
            GroupSizeDefinitions.Add(sizes);
        }
    }
}

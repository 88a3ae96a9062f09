namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Bindable data for a ribbon menu button and the entries of its menu.
    /// </summary>
    public class RibbonMenuButtonData : RibbonButtonData
    {
        public RibbonMenuButtonData()
        {
            RibbonItemDataCollection = new ObservableCollection<RibbonItemData>();
        }

        [PropertyStore("RibbonItemDataCollection")]
        public ObservableCollection<RibbonItemData> RibbonItemDataCollection { get { return GetFromStore(() => this.RibbonItemDataCollection); } private set { SetToStore(() => this.RibbonItemDataCollection, value); } }
    }
}

namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;

    /// <summary>
    /// Bindable data for a ribbon control group: items laid out together in a row or a column.
    /// </summary>
    public class RibbonControlGroupData : RibbonItemData
    {
        public RibbonControlGroupData()
        {
            RibbonItemDataCollection = new ObservableCollection<RibbonItemData>();
            Orientation = Orientation.Horizontal;
        }

        [PropertyStore("RibbonItemDataCollection")]
        public ObservableCollection<RibbonItemData> RibbonItemDataCollection { get { return GetFromStore(() => this.RibbonItemDataCollection); } private set { SetToStore(() => this.RibbonItemDataCollection, value); } }

        [PropertyStore("Orientation")]
        public Orientation Orientation { get { return GetFromStore(() => this.Orientation); } set { SetToStore(() => this.Orientation, value); } }
    }
}

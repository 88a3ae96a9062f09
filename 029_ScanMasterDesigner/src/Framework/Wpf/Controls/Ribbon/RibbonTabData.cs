namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Bindable data for a ribbon tab. A contextual tab names the header of its
    /// <see cref="ContextualRibbonTabGroupData"/>.
    /// </summary>
    public class RibbonTabData : PropertyStoreViewModelBase
    {
        public RibbonTabData()
        {
            RibbonGroupDataCollection = new ObservableCollection<RibbonGroupData>();
        }

        [PropertyStore("Header")]
        public string Header { get { return GetFromStore(() => this.Header); } set { SetToStore(() => this.Header, value); } }

        [PropertyStore("ContextualTabGroupHeader")]
        public string ContextualTabGroupHeader { get { return GetFromStore(() => this.ContextualTabGroupHeader); } set { SetToStore(() => this.ContextualTabGroupHeader, value); } }

        [PropertyStore("RibbonGroupDataCollection")]
        public ObservableCollection<RibbonGroupData> RibbonGroupDataCollection { get { return GetFromStore(() => this.RibbonGroupDataCollection); } private set { SetToStore(() => this.RibbonGroupDataCollection, value); } }
    }
}

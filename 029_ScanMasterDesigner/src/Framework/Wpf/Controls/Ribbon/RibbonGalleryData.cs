/*
 * Ribbon gallery data holding a collection of child ribbon items and the gallery's vertical scroll
 * bar setting, both kept in the inherited property store.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Windows;
    using System.Windows.Controls;
    using DevComponents.DotNetBar;
    using System.Windows.Threading;
    using System.ComponentModel.DataAnnotations;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMaster.Data;
    using System.Collections.ObjectModel;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using Ixtador.Framework;

    public class RibbonGalleryData : RibbonItemData
    {
        /// <summary>
        /// Created once in the constructor and read-only to callers, who add or remove items rather
        /// than swap the collection.
        /// </summary>
        [PropertyStore("RibbonItemDataCollection")]
        public ObservableCollection<RibbonItemData> RibbonItemDataCollection { get { return GetFromStore<ObservableCollection<RibbonItemData>>(() => this.RibbonItemDataCollection); } private set { SetToStore(() => this.RibbonItemDataCollection, value); } }

        [PropertyStore("VerticalScrollBarVisibility")]
        public ScrollBarVisibility VerticalScrollBarVisibility { get { return GetFromStore(() => this.VerticalScrollBarVisibility); } set { SetToStore(() => this.VerticalScrollBarVisibility, value); } }

        public RibbonGalleryData()
        {
            RibbonItemDataCollection = new ObservableCollection<RibbonItemData>();
        }
    }


}

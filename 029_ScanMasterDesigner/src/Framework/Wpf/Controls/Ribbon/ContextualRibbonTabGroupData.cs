/*
 * View model for a group of contextual ribbon tabs: a header, a visibility flag and the tabs the
 * group owns. All three are kept in the PropertyStoreViewModelBase store and are read or written
 * through lambdas that name each property.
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

    /// <summary>
    /// Represents contextual tab groups that will appear
    /// in the Ribbon.
    /// </summary>
    public class ContextualRibbonTabGroupData : PropertyStoreViewModelBase
    {
        [PropertyStore("Header")]
        public string Header { get { return GetFromStore(() => this.Header); } set { SetToStore(() => this.Header, value); } }

        [PropertyStore("IsVisible")]
        public bool IsVisible { get { return GetFromStore(() => this.IsVisible); } set { SetToStore(() => this.IsVisible, value); } }

        /// <summary>
        /// The setter is private, so callers fill the collection created in the constructor instead
        /// of replacing it.
        /// </summary>
        [PropertyStore("RibbonTabDataCollection")]
        public ObservableCollection<RibbonTabData> RibbonTabDataCollection { get { return GetFromStore(() => this.RibbonTabDataCollection); } private set { SetToStore(() => this.RibbonTabDataCollection, value); } }

        /// <summary>
        /// A new group starts with IsVisible false and an empty tab collection.
        /// </summary>
        public ContextualRibbonTabGroupData()
        {
            RibbonTabDataCollection = new ObservableCollection<RibbonTabData>();
            this.IsVisible = false;
        }
    }
}

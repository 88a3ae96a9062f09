using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Options
{
    /// <summary>
    /// Model of the options wizard (OptionsWizardView), which reports each change of the item
    /// selected in its tree.
    /// </summary>
    internal class OptionsWizardViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Shows the page of the selected item. The wizard's view lists no items and holds no
        /// page region, so there is no page to show.
        /// </summary>
        public void ShowView()
        {
        }
    }
}

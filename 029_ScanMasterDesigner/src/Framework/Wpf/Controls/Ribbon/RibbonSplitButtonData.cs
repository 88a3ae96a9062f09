namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Windows.Controls;

    /// <summary>
    /// Bindable data for a ribbon split button: a button that runs its command, beside a menu.
    /// </summary>
    public class RibbonSplitButtonData : RibbonMenuButtonData
    {
        public RibbonSplitButtonData()
        {
        }

        /// <summary>
        /// Chooses the containers of the menu's entries; null for plain menu items.
        /// </summary>
        [PropertyStore("ItemContainerTemplateSelector")]
        public ItemContainerTemplateSelector ItemContainerTemplateSelector { get { return GetFromStore(() => this.ItemContainerTemplateSelector); } set { SetToStore(() => this.ItemContainerTemplateSelector, value); } }
    }
}

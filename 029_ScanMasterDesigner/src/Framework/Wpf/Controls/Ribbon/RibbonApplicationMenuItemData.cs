namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// Bindable data for an entry of the ribbon's application menu.
    /// </summary>
    public class RibbonApplicationMenuItemData : RibbonMenuItemData
    {
        public RibbonApplicationMenuItemData()
        {
        }
    }
}

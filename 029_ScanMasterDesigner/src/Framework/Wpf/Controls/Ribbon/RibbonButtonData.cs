namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// Bindable data for a ribbon button.
    /// </summary>
    public class RibbonButtonData : RibbonItemData
    {
        public RibbonButtonData()
        {
        }
    }
}

namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// Bindable data for an entry of a ribbon menu.
    /// </summary>
    public class RibbonMenuItemData : RibbonItemData
    {
        public RibbonMenuItemData()
        {
        }

        /// <summary>
        /// Whether the entry shows its large image rather than its small one.
        /// </summary>
        [PropertyStore("UseLargeImage")]
        public bool UseLargeImage { get { return GetFromStore(() => this.UseLargeImage); } set { SetToStore(() => this.UseLargeImage, value); } }

        /// <summary>
        /// The small image as a bitmap, for entries whose icon is taken from a file (an external
        /// tool's program) rather than from a resource.
        /// </summary>
        [PropertyStore("SmallBitmapImage")]
        public System.Drawing.Bitmap SmallBitmapImage { get { return GetFromStore(() => this.SmallBitmapImage); } set { SetToStore(() => this.SmallBitmapImage, value); } }
    }
}

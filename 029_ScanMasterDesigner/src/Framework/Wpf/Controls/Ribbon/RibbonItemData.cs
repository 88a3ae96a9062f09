namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Bindable data shared by every ribbon item: its label, the command it runs (with the
    /// command's name, by which images, tooltips and shortcuts are looked up), its images and its
    /// tooltip.
    /// </summary>
    public class RibbonItemData : PropertyStoreViewModelBase
    {
        public RibbonItemData()
        {
            this.IsVisible = true;
        }

        [PropertyStore("Label")]
        public string Label { get { return GetFromStore(() => this.Label); } set { SetToStore(() => this.Label, value); } }

        [PropertyStore("CommandName")]
        public string CommandName { get { return GetFromStore(() => this.CommandName); } set { SetToStore(() => this.CommandName, value); } }

        [PropertyStore("Command")]
        public ICommand Command { get { return GetFromStore(() => this.Command); } set { SetToStore(() => this.Command, value); } }

        [PropertyStore("SmallImage")]
        public Uri SmallImage { get { return GetFromStore(() => this.SmallImage); } set { SetToStore(() => this.SmallImage, value); } }

        [PropertyStore("LargeImage")]
        public Uri LargeImage { get { return GetFromStore(() => this.LargeImage); } set { SetToStore(() => this.LargeImage, value); } }

        [PropertyStore("ToolTipTitle")]
        public string ToolTipTitle { get { return GetFromStore(() => this.ToolTipTitle); } set { SetToStore(() => this.ToolTipTitle, value); } }

        [PropertyStore("ToolTipDescription")]
        public string ToolTipDescription { get { return GetFromStore(() => this.ToolTipDescription); } set { SetToStore(() => this.ToolTipDescription, value); } }

        /// <summary>
        /// The footer of the tooltip: the item's keyboard shortcut.
        /// </summary>
        [PropertyStore("ToolTipFooterTitle")]
        public string ToolTipFooterTitle { get { return GetFromStore(() => this.ToolTipFooterTitle); } set { SetToStore(() => this.ToolTipFooterTitle, value); } }

        [PropertyStore("IsVisible")]
        public bool IsVisible { get { return GetFromStore(() => this.IsVisible); } set { SetToStore(() => this.IsVisible, value); } }

        [PropertyStore("CanAddToQuickAccessToolBar")]
        public bool CanAddToQuickAccessToolBar { get { return GetFromStore(() => this.CanAddToQuickAccessToolBar); } set { SetToStore(() => this.CanAddToQuickAccessToolBar, value); } }

        /// <summary>
        /// Takes over the other item's data, so that one command can stand as another kind of item
        /// (a new-project menu entry as a button, for example).
        /// </summary>
        public void CopyRibbonItemData(RibbonItemData source)
        {
            this.Label = source.Label;
            this.CommandName = source.CommandName;
            this.Command = source.Command;
            this.SmallImage = source.SmallImage;
            this.LargeImage = source.LargeImage;
            this.ToolTipTitle = source.ToolTipTitle;
            this.ToolTipDescription = source.ToolTipDescription;
            this.ToolTipFooterTitle = source.ToolTipFooterTitle;
            this.IsVisible = source.IsVisible;
            this.CanAddToQuickAccessToolBar = source.CanAddToQuickAccessToolBar;
        }
    }
}

namespace A
{
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

    /// <summary>
    /// A tool window of the 2D workspace (TwoDWorkspace2DViewModel makes it and hands it the active project); it shows
    /// no view of its own.
    /// </summary>
    internal sealed class GTJ : ToolWindowVM
    {
        public GTJ()
        {
            ContentId = "GTJ";
        }

        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get { return GetFromStore(() => ScanProjectVM); }
            set { SetToStore(() => ScanProjectVM, value); }
        }
    }
}

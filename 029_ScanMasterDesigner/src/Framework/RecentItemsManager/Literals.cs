namespace ScanMasterDesigner.Framework.RecentItemsManager
{
    /// <summary>
    /// The texts of the recent items list, read from the framework's resources.
    /// </summary>
    internal static class Literals
    {
        internal static string ErrorMsg_RecentItems_FileDoesNotExist => Properties.Resources.ErrorMsg_RecentItems_FileDoesNotExist;

        internal static string ToolTip_RecentItems_ClickToOpen => Properties.Resources.ToolTip_RecentItems_ClickToOpen;

        internal static string ToolTip_RecentItems_ScanMasterProject => Properties.Resources.ToolTip_RecentItems_ScanMasterProject;
    }
}

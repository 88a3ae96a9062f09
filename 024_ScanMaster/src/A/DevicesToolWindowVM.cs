namespace A
{
    using ScanMaster.View;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

    /// <summary>
    /// The devices tool window of the 2D workspace: the device explorer of the application's
    /// scanning service.
    /// </summary>
    [DataTemplateView(typeof(DevicesToolView))]
    internal sealed class DevicesToolWindowVM : ToolWindowVM
    {
        public DevicesToolWindowVM()
        {
            Name = MJJ.ToolWindow_Name_Devices;
            ContentId = "DevicesToolWindow";
        }

        public IView DeviceExplorerView
        {
            get { return GetFromStore(() => DeviceExplorerView); }
            set { SetToStore(() => DeviceExplorerView, value); }
        }

        /// <summary>
        /// The explorer is made once, from the project service's scanning service.
        /// </summary>
        internal void WE(ITwoDScanProjectService projectService)
        {
            if (DeviceExplorerView == null)
            {
                DeviceExplorerView = projectService.ApplicationService.ScanningService.CreateDeviceExplorerView();
            }
        }
    }
}

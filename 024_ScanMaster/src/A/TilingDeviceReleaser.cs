namespace A
{
    using ScanMasterDesigner.Framework;
    using WelveVex.ScanDevice;

    /// <summary>
    /// The device the tiling panel runs its XY table script on (PartSizeTilingPanelVM acquires it before the run),
    /// released when the run's scan document stops scanning.
    /// </summary>
    internal sealed class TilingDeviceReleaser
    {
        internal IScanningService scanningService;

        internal ScanningDevice device;

        internal void OnDocumentScanningStatusChanged(object sender, DocumentScanningStatusEventArgs e)
        {
            if (e.ScanningStatus != DocumentScanningStatus.Scanning)
            {
                ((ScanDocument)sender).DocumentScanningStatusChanged -= OnDocumentScanningStatusChanged;
                scanningService.ReleaseDevice(device);
            }
        }
    }
}

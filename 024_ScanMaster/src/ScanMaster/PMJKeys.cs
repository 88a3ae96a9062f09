namespace ScanMaster
{
    /// <summary>
    /// The upload job dialog's fixed texts: the project and job file extensions it swaps, the job
    /// file filter, the scan type marker A and the scan type it lists. They are read from the
    /// part's resource "ScanMaster.PMJKeys" through a resource manager, as the part's other
    /// resource classes read theirs.
    /// </summary>
    internal static class PMJKeys
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static string Get(string name)
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                resourceMan = new global::System.Resources.ResourceManager("ScanMaster.PMJKeys", typeof(PMJKeys).Assembly);
            }
            return resourceMan.GetString(name);
        }

        internal static string A => Get("A");

        internal static string DefaultScanType => Get("DefaultScanType");

        internal static string DynamicUIData_UploadJobDialog_DestinationFileExt => Get("DynamicUIData_UploadJobDialog_DestinationFileExt");

        internal static string DynamicUIData_UploadJobDialog_EOBD_Filter => Get("DynamicUIData_UploadJobDialog_EOBD_Filter");

        internal static string DynamicUIData_UploadJobDialog_Watermark_InteralProjectFileExt => Get("DynamicUIData_UploadJobDialog_Watermark_InteralProjectFileExt");

        internal static string DynamicUIData_UploadJobDialog_Watermark_LaserScanningJobExt => Get("DynamicUIData_UploadJobDialog_Watermark_LaserScanningJobExt");
    }
}

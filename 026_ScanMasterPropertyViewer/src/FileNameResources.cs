namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Names of the files the property viewer keeps in the profile folder.
    /// </summary>
    internal static class FileNameResources
    {
        /// <summary>
        /// The laser profile (material) library, the file MaterialManager reads the same library from.
        /// </summary>
        internal const string LaserProfileLibraryFileName = "MaterialLibrary.xml";
    }
}

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Names of the files and folders the property viewer keeps in the profile folder.
    /// </summary>
    internal static class FileNameResources
    {
        /// <summary>
        /// The laser profile (material) library, the file MaterialManager reads the same library from.
        /// </summary>
        internal const string LaserProfileLibraryFileName = "MaterialLibrary.xml";

        /// <summary>
        /// The hatch profiles' folder, where the preferences save the default hatch profile.
        /// </summary>
        internal const string HatchProfileFolderPath = "HatchProfile";

        /// <summary>
        /// A library folder's config file (whether the folder shows in the profile menu).
        /// </summary>
        internal static string FileName_DirConfigXml
        {
            get { return PropertyViewerDotNetBar.Resources.FileName_DirConfigXml; }
        }
    }
}

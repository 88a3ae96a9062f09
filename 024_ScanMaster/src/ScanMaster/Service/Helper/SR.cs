namespace ScanMaster.Service.Helper
{
    using A;
    using ScanMaster.Designer.Framework;

    /// <summary>
    /// The texts and switches the project file manager saves with.
    /// </summary>
    internal static class SR
    {
        public static string SMExtension => ScanMasterDesignerMessage.ProjectFileExtension;

        /// <summary>
        /// Prefix of an autosaved copy's file name, beside the project or in the autosave folder.
        /// </summary>
        public static string DriveName => "~";

        /// <summary>
        /// A project is saved with the user present (read-only files are reported) and written
        /// with its preview image.
        /// </summary>
        public static bool isCompressedSM => true;

        /// <summary>
        /// An autosaved copy is written with its preview image too.
        /// </summary>
        public static bool IsSavedWithError => true;

        public static string SaveProjectMessage => "Save project";

        /// <summary>
        /// Followed by the version the project was written with (major.minor.build).
        /// </summary>
        public static string ProjectVersionIsNotSupported => "The project was written in a file format this version does not save: ";

        public static string DoYouWantToSaveItInNewFormat => ". Do you want to save it in the current format?";
    }
}

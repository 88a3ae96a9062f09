namespace WelveVex.Extension.SMAPI.License
{
    /// <summary>
    /// Licence feature numbers. The first three are the ids of the extension's LicensedFeatureId
    /// (003); the next two follow on in the order of LicenseFeature. Manufacturing features are
    /// the LicenseFeature members after the API features (NickMarking to SURFACE_MARKING), checked
    /// by their own value.
    /// </summary>
    internal static class LicenseConstants
    {
        internal const int VECTOR_FILE_READING_FEATURE = 1;
        internal const int SHAPE_OPERATIONS_FEATURE = 3;
        internal const int CANVAS_FEATURE = 4;
        internal const int SCAN_PATH_OPTIMIZATION_FEATURE = 5;
        internal const int THREED_PROCESSING_FEATURE = 6;
        internal const int FIRST_MANUFACTURING_FEATURE = (int)LicenseFeature.NickMarking;
        internal const int LAST_MANUFACTURING_FEATURE = (int)LicenseFeature.SURFACE_MARKING;
    }
}

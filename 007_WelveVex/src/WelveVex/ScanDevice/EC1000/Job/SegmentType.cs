namespace WelveVex.ScanDevice.EC1000.Job;

/// <summary>
/// Kinds of segments a job holds
/// </summary>
internal enum SegmentType
{
    /// <summary>
    /// Values are stored in job files, so existing numbers must stay unchanged.
    /// </summary>
    Header = 0,
    BinaryVectorImage = 1,
    RasterImage = 2,
    FontTable = 3,
    ScriptModules = 4,
    ScriptUser = 5,
    PreviewImage = 6,
    ScanMasterLicenseData = 7,
    RequiredLicenses = 8,
    BoundingRectangle = 9,
}

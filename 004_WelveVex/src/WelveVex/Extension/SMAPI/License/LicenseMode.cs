namespace WelveVex.Extension.SMAPI.License
{
    /// <summary>
    /// How licences are checked; chosen by the LicenseManager.Enable* calls. Invalid until one of
    /// them has been called.
    /// </summary>
    internal enum LicenseMode
    {
        Invalid,
        DeviceBased,
        DongleBased,
        SoftLicense,
        Evaluation,
        NetworkLicenseHub
    }
}

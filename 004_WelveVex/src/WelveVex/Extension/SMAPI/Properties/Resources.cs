namespace WelveVex.Extension.SMAPI.Properties
{
    /// <summary>
    /// The part's messages. Their resource file is not part of the first commit; the texts say
    /// what the names say.
    /// </summary>
    internal static class Resources
    {
        internal static string MissingLicenseMessage
        {
            get { return "A valid licence for surface marking is missing."; }
        }
    }
}

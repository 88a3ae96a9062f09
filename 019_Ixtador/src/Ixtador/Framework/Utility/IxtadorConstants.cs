namespace Ixtador.Framework.Utility
{
    /// <summary>
    /// Constants the file writers share.
    /// </summary>
    internal static class IxtadorConstants
    {
        /// <summary>
        /// The culture the writers format numbers in while writing: a point as the decimal
        /// separator, as the older (VB 6) writers wrote them.
        /// </summary>
        internal const string VB_6_CULTURE_NAME = "en-US";
    }
}

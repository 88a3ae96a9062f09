namespace Ixtador.Forms.Wpf
{
    /// <summary>
    /// Contains the XmlnsDefinition mapping for IxtadorForm library.
    /// </summary>
    public static class XmlnsDefinitions
    {
        /// <summary>
        /// Xmlns prefix for the IXTADOR forms library.
        /// </summary>
        public const string XmlnsPrefix = "ixtadorForms";

        /// <summary>
        /// Xmlns namespace of the IXTADOR form library.
        /// </summary>
        public const string XmlnsNamespace = "http://schemas.vendor.example/ixtador/forms/wpf";
    }
}

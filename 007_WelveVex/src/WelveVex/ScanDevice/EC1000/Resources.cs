namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Messages of the configuration readers (servo configuration: T362, performance
    /// adjustments: T360).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// {0}: the XML parser's message.
        /// </summary>
        internal static string ErrorXmlMalformedT362
        {
            get { return "The servo configuration is not well-formed XML: {0}"; }
        }

        /// <summary>
        /// {0}: the element, {1}: the start of its value.
        /// </summary>
        internal static string ErrorXmlContainsBadDataT362
        {
            get { return "The servo configuration element {0} holds an invalid value: {1}"; }
        }

        internal static string ErrorXmlMalformedT360
        {
            get { return "The performance adjustments are not well-formed XML: {0}"; }
        }

        internal static string ErrorXmlContainsBadDataT360
        {
            get { return "The performance adjustments element {0} holds an invalid value: {1}"; }
        }

        /// <summary>
        /// Custom numeric format of the numeric text boxes: the integer part ("0") and one
        /// optional digit per decimal place ("#").
        /// </summary>
        internal static string StringExtensions_GetNumericTextBoxTextFormat_ZeroFormat
        {
            get { return "0."; }
        }

        internal static string StringExtensions_GetNumericTextBoxTextFormat_DigitPlaceholder
        {
            get { return "#"; }
        }

        /// <summary>
        /// Element of the output settings of a device's settings.
        /// </summary>
        internal static string TagImageEnhancementSettings
        {
            get { return "ImageEnhancementSettings"; }
        }
    }
}

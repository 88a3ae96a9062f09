using ScanMaster.Data.SerialNumber;

namespace ScanMaster.PropertyViewer.ViewModel.SerialNumber
{
    /// <summary>
    /// Texts of the serialization variables, as the serial number services give them.
    /// </summary>
    public static class SerializationUtil
    {
        /// <summary>
        /// The variable's current text; with ignoreNewLine its line breaks are left out, as a text
        /// shape of one line shows it.
        /// </summary>
        public static string GetSerializedText(bool ignoreControlChars, SerialNumberVariableSettings serializationVariable, bool ignoreNewLine, ISerialNumberServices serialNumberServices)
        {
            string text = serialNumberServices.GetState(serializationVariable, ignoreControlChars);
            if (ignoreNewLine && text != null)
            {
                text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            }
            return text;
        }
    }
}

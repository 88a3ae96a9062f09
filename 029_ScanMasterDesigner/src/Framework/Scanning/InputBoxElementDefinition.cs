namespace ScanMasterDesigner.Framework.Scanning
{
    /// <summary>
    /// One input of the script's input dialog: the type, the text shown on it, its value and, for
    /// radio buttons, its group. A check box or radio button holds "Checked" or an empty string.
    /// </summary>
    public class InputBoxElementDefinition
    {
        public const string CheckedValue = "Checked";

        public InputBoxElementDefinition(string inputType, string text, string value, string groupName)
        {
            InputType = inputType;
            Text = text;
            Value = value;
            GroupName = groupName;
        }

        public string InputType { get; private set; }

        public string Text { get; private set; }

        public string Value { get; set; }

        public string GroupName { get; private set; }

        /// <summary>
        /// The result line the script reads: "text" = "value".
        /// </summary>
        public string ToResultString()
        {
            return "\"" + Text + "\" = \"" + Value + "\"";
        }
    }
}

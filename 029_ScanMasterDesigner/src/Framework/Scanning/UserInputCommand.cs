namespace ScanMasterDesigner.Framework.Scanning
{
    /// <summary>
    /// The input box command of the script API: its command and result ids and the input type
    /// strings its arguments name (see <see cref="ScriptApiCommand.InputBoxCommandId"/>).
    /// </summary>
    public static class UserInputCommand
    {
        public const string CommandId = ScriptApiCommand.InputBoxCommandId;

        public const string CommandResult = ScriptApiCommand.InputBoxCommandResultId;

        public const string TextBox = "TextBox";

        public const string RadioButton = "RadioButton";

        public const string CheckBox = "CheckBox";
    }
}

/*
 * Carries the indent unit and empty-line handling into IndentationReformatter. By default each
 * level is one tab and empty lines stay untouched.
 */
namespace ScriptEditor.ViewModel.Indentation
{
    /// <summary>
    /// Holds the settings for the ScanScriptIndentationStrategy.
    /// </summary>
    sealed class IndentationSettings
    {
        string indentString = "\t";
        bool leaveEmptyLines = true;

        public string IndentString
        {
            get { return indentString; }
            set { indentString = value; }
        }

        public bool LeaveEmptyLines
        {
            get { return leaveEmptyLines; }
            set { leaveEmptyLines = value; }
        }
    }
}

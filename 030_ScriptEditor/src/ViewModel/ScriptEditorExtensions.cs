using System.Collections.ObjectModel;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace ScriptEditor.ViewModel
{
    /// <summary>
    /// Extension methods of TextEditor
    /// </summary>
    public static class ScriptEditorExtensions
    {
        /// <summary>
        /// Gets the selected lines
        /// </summary>
        /// <param name="textEditor">The source text editor</param>
        /// <returns>The collection of selected document lines</returns>
        public static Collection<DocumentLine> GetSelectedLines(this TextEditor textEditor)
        {
            // Returns an empty collection when nothing is selected; callers treat that as "use the
            // caret line".
            Collection<DocumentLine> selectedLines = new Collection<DocumentLine>();
            if (textEditor.SelectionLength > 0)
            {
                int startLine = textEditor.Document.GetLineByOffset(textEditor.SelectionStart).LineNumber;
                int endLine = textEditor.Document.GetLineByOffset(textEditor.SelectionStart + textEditor.SelectionLength - 1).LineNumber;
                for (int cnt = startLine; cnt <= endLine; cnt++)
                {
                    selectedLines.Add(textEditor.Document.GetLineByNumber(cnt));
                }
            }

            return selectedLines;
        }

        /// <summary>
        /// Gets the selected string on this textbox
        /// </summary>
        /// <param name="textEditor">The text editor element</param>
        /// <returns>Returns an empty string if no string is selected; Otherwise returns selected string.</returns>
        public static string GetSelectedString(this TextEditor textEditor)
        {
            string content = textEditor.SelectedText;
            // Never returns null; a missing selection gives an empty string.
            return !string.IsNullOrEmpty(content) ? content : string.Empty;
        }
    }
}

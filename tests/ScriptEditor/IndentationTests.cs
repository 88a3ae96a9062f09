using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using ScriptEditor.ViewModel.Indentation;
using Xunit;

namespace Tests.ScriptEditor
{
    public class IndentationTests
    {
        // Reformatting a script indents each block one tab in from its opener; else and end come
        // back out to their opener's level.
        [Fact]
        public void BlocksAreIndentedByTheirKeywords()
        {
            var document = new TextDocument("function Mark(x)\nif x then\nScan(x)\nelse\nStop()\nend\nend");

            // As the editor's indentation strategy reformats a range of lines.
            new IndentationReformatter().Reformat(new TextDocumentAccessor(document, 1, document.LineCount), new IndentationSettings { IndentString = "\t", LeaveEmptyLines = true });

            Assert.Equal("function Mark(x)\n\tif x then\n\t\tScan(x)\n\telse\n\t\tStop()\n\tend\nend", document.Text);
        }
    }
}

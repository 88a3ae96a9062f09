// Stand-in for the indentation strategies of ICSharpCode.AvalonEdit (not served by NuGet here):
// only the members that 030_ScriptEditor calls.
using System;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Indentation
{
    /// <summary>Indents lines of a document when the user presses Enter or asks for it.</summary>
    public interface IIndentationStrategy
    {
        void IndentLine(TextDocument document, DocumentLine line);

        void IndentLines(TextDocument document, int beginLine, int endLine);
    }

    /// <summary>Gives a line the leading white space of the line above it.</summary>
    public class DefaultIndentationStrategy : IIndentationStrategy
    {
        public virtual void IndentLine(TextDocument document, DocumentLine line)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (line.LineNumber < 2)
            {
                return;
            }
            // The line is read again by its number, as edits before it may have moved it.
            line = document.GetLineByNumber(line.LineNumber);
            string indent = LeadingWhiteSpace(document.GetText(document.GetLineByNumber(line.LineNumber - 1)));
            string own = LeadingWhiteSpace(document.GetText(line));
            if (indent != own)
            {
                document.Replace(line.Offset, own.Length, indent);
            }
        }

        /// <summary>Indents each line of the range in turn.</summary>
        public virtual void IndentLines(TextDocument document, int beginLine, int endLine)
        {
            for (int number = beginLine; number <= endLine; number++)
            {
                IndentLine(document, document.GetLineByNumber(number));
            }
        }

        private static string LeadingWhiteSpace(string text)
        {
            int length = 0;
            while (length < text.Length && (text[length] == ' ' || text[length] == '\t'))
            {
                length++;
            }
            return text.Substring(0, length);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Indentation.CSharp
{
    /// <summary>Walks lines one by one and lets their text be read and replaced.</summary>
    public interface IDocumentAccessor
    {
        string Text { get; set; }

        bool MoveNext();
    }

    /// <summary>Walks the lines minLine to maxLine of a TextDocument (line 0 reads as line 1).</summary>
    public sealed class TextDocumentAccessor : IDocumentAccessor
    {
        private readonly TextDocument document;
        private readonly int maxLine;
        private int lineNumber;
        private DocumentLine line;

        public TextDocumentAccessor(TextDocument document, int minLine, int maxLine)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
            this.maxLine = Math.Min(maxLine, document.LineCount);
            lineNumber = Math.Max(minLine, 1) - 1;
        }

        /// <summary>The current line's text; empty before the first MoveNext.</summary>
        public string Text
        {
            get => line == null ? string.Empty : document.GetText(line);
            set
            {
                document.Replace(line, value);
                line = document.GetLineByNumber(lineNumber);
            }
        }

        public bool MoveNext()
        {
            if (lineNumber >= maxLine)
            {
                return false;
            }
            lineNumber++;
            line = document.GetLineByNumber(lineNumber);
            return true;
        }
    }
}

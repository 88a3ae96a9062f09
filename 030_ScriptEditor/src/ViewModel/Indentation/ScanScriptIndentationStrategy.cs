/*
 * Connects the ScanScript indentation rules to AvalonEdit. Both entry points wrap the document in
 * a TextDocumentAccessor and pass it through Indent to a new IndentationReformatter, with settings
 * built per call. IndentLine re-indents one line and moves the caret past the new indent, so
 * TextEditor must be set first. IndentLines re-indents a range.
 */
using System;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Document;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Indentation.CSharp;


namespace ScriptEditor.ViewModel.Indentation
{
    class ScanScriptIndentationStrategy : DefaultIndentationStrategy
    {
        private string indentationString = "\t";
        public TextEditor TextEditor { get; set; }

        public ScanScriptIndentationStrategy()
            :base()
        {
        }
        public string IndentationString
        {
            get { return indentationString; }
        }
        public int Indent(ICSharpCode.AvalonEdit.Indentation.CSharp.IDocumentAccessor document, bool keepEmptyLines)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            var settings = new IndentationSettings();
            settings.IndentString = IndentationString;
            settings.LeaveEmptyLines = keepEmptyLines;

            var formatter = new IndentationReformatter();
            return formatter.Reformat(document, settings);
        }

        public override void IndentLine(TextDocument document, DocumentLine line)
        {
            int lineNumber = line.LineNumber;
            // Reads lines from the start of the document, so the level is rebuilt from the top
            // each time, but only this line is rewritten.
            TextDocumentAccessor iDoc = new TextDocumentAccessor(document, lineNumber, lineNumber);
            // keepEmptyLines is false here, so an empty line that was just created still receives
            // its indent.
            int newOffset = Indent(iDoc, false);

                // newOffset is a level count. Since each level is one tab character, it is also
                // the character offset, e.g. level 2 puts the caret at line start + 2.
                TextEditor.TextArea.Caret.Offset = line.Offset + newOffset;
            if (iDoc.Text.Length == 0)
                base.IndentLine(document, line);
        }

        public override void IndentLines(TextDocument document, int beginLine, int endLine)
        {
            // true leaves blank lines in the range without any indentation.
            Indent(new TextDocumentAccessor(document, beginLine, endLine), true);
        }


    }
}

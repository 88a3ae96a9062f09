// Stand-in for the text document model of ICSharpCode.AvalonEdit (not served by NuGet here):
// only the members that 030_ScriptEditor calls. It keeps the text, its lines, edits and undo.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>One line of a document, taken when asked for; offsets count from the document start.</summary>
    public sealed class DocumentLine
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
            TotalLength = length + delimiterLength;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        /// <summary>Length without the line break.</summary>
        public int Length { get; }

        public int EndOffset => Offset + Length;

        /// <summary>Length with the line break.</summary>
        public int TotalLength { get; }
    }

    /// <summary>A range of a document.</summary>
    public class TextSegment
    {
        public int StartOffset { get; set; }

        public int Length { get; set; }

        public int EndOffset => StartOffset + Length;
    }

    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, string removedText, string insertedText)
        {
            Offset = offset;
            RemovedText = removedText;
            InsertedText = insertedText;
        }

        public int Offset { get; }

        public string RemovedText { get; }

        public string InsertedText { get; }

        /// <summary>Where an offset stands after the change: one after the removed text moves with the text after it, one inside it stays within the inserted text.</summary>
        internal int GetNewOffset(int offset) => offset > Offset && offset >= Offset + RemovedText.Length ? offset + InsertedText.Length - RemovedText.Length : Math.Min(offset, Offset + InsertedText.Length);
    }

    public interface IUndoableOperation
    {
        void Undo();

        void Redo();
    }

    /// <summary>Undo and redo of a document's edits.</summary>
    public sealed class UndoStack
    {
        // 030 reads these two fields by name through reflection to count the steps.
        private Utils.Deque<IUndoableOperation> undostack = new Utils.Deque<IUndoableOperation>();
        private Utils.Deque<IUndoableOperation> redostack = new Utils.Deque<IUndoableOperation>();

        public bool CanUndo => undostack.Count > 0;

        public bool CanRedo => redostack.Count > 0;

        internal bool Replaying { get; private set; }

        internal void Push(IUndoableOperation operation)
        {
            undostack.PushBack(operation);
            redostack.Clear();
        }

        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }
            IUndoableOperation operation = undostack.PopBack();
            Replaying = true;
            try { operation.Undo(); } finally { Replaying = false; }
            redostack.PushBack(operation);
        }

        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }
            IUndoableOperation operation = redostack.PopBack();
            Replaying = true;
            try { operation.Redo(); } finally { Replaying = false; }
            undostack.PushBack(operation);
        }

        public void ClearAll()
        {
            undostack.Clear();
            redostack.Clear();
        }
    }

    /// <summary>The text of an editor, split into lines at "\r\n", "\n" or "\r".</summary>
    public sealed class TextDocument
    {
        private string text = string.Empty;
        private List<DocumentLine> lines;

        public TextDocument()
        {
            UndoStack = new UndoStack();
        }

        public TextDocument(string initialText) : this()
        {
            text = initialText ?? throw new ArgumentNullException(nameof(initialText));
        }

        public event EventHandler<DocumentChangeEventArgs> Changed;

        public event EventHandler TextChanged;

        public UndoStack UndoStack { get; }

        /// <summary>Setting the text replaces the whole document as one undoable edit.</summary>
        public string Text
        {
            get => text;
            set => Replace(0, text.Length, value ?? throw new ArgumentNullException(nameof(value)));
        }

        public int TextLength => text.Length;

        public int LineCount => Lines.Count;

        private List<DocumentLine> Lines
        {
            get
            {
                if (lines == null)
                {
                    lines = new List<DocumentLine>();
                    int start = 0;
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] == '\r' || text[i] == '\n')
                        {
                            int delimiter = text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                            lines.Add(new DocumentLine(lines.Count + 1, start, i - start, delimiter));
                            i += delimiter - 1;
                            start = i + 1;
                        }
                    }
                    lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start, 0));
                }
                return lines;
            }
        }

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > LineCount)
            {
                throw new ArgumentOutOfRangeException(nameof(number), number, "Value must be between 1 and " + LineCount);
            }
            return Lines[number - 1];
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            CheckRange(offset, 0);
            foreach (DocumentLine line in Lines)
            {
                if (offset < line.Offset + line.TotalLength)
                {
                    return line;
                }
            }
            return Lines[Lines.Count - 1];
        }

        public string GetText(int offset, int length)
        {
            CheckRange(offset, length);
            return text.Substring(offset, length);
        }

        public string GetText(DocumentLine line) => GetText(line.Offset, line.Length);

        public void Insert(int offset, string text) => Replace(offset, 0, text);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        public void Replace(DocumentLine line, string text) => Replace(line.Offset, line.Length, text);

        public void Replace(int offset, int length, string newText)
        {
            CheckRange(offset, length);
            newText = newText ?? string.Empty;
            string removed = text.Substring(offset, length);
            if (removed.Length == 0 && newText.Length == 0)
            {
                return;
            }
            text = text.Substring(0, offset) + newText + text.Substring(offset + length);
            lines = null;
            if (!UndoStack.Replaying)
            {
                UndoStack.Push(new Edit(this, offset, removed, newText));
            }
            Changed?.Invoke(this, new DocumentChangeEventArgs(offset, removed, newText));
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        private void CheckRange(int offset, int length)
        {
            if (offset < 0 || offset > text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + text.Length);
            }
            if (length < 0 || offset + length > text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "0 <= length, offset + length <= " + text.Length);
            }
        }

        private sealed class Edit : IUndoableOperation
        {
            private readonly TextDocument document;
            private readonly int offset;
            private readonly string removed;
            private readonly string inserted;

            public Edit(TextDocument document, int offset, string removed, string inserted)
            {
                this.document = document;
                this.offset = offset;
                this.removed = removed;
                this.inserted = inserted;
            }

            public void Undo() => document.Replace(offset, inserted.Length, removed);

            public void Redo() => document.Replace(offset, removed.Length, inserted);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Utils
{
    /// <summary>The stack of undo or redo steps of an UndoStack.</summary>
    public sealed class Deque<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public void PushBack(T item) => items.Add(item);

        public T PopBack()
        {
            T item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return item;
        }

        public void Clear() => items.Clear();
    }
}

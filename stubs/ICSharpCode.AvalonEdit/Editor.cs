// Stand-in for the editor controls of ICSharpCode.AvalonEdit (not served by NuGet here): only the
// members that 030_ScriptEditor calls. WPF does not run here, so nothing is drawn; caret and
// selection keep their offsets in the document.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>A position as line and column, both counted from 1.</summary>
    public struct TextViewPosition
    {
        public TextViewPosition(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; set; }

        public int Column { get; set; }
    }

    /// <summary>The text editor control: a TextArea showing a TextDocument.</summary>
    public class TextEditor : Control
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            "Document", typeof(TextDocument), typeof(TextEditor), new FrameworkPropertyMetadata(null, OnDocumentChanged));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            "SyntaxHighlighting", typeof(IHighlightingDefinition), typeof(TextEditor), new FrameworkPropertyMetadata(null));

        public TextEditor()
        {
            TextArea = new TextArea();
            Document = new TextDocument();
        }

        public event EventHandler DocumentChanged;

        public event EventHandler TextChanged;

        public TextArea TextArea { get; }

        public TextDocument Document
        {
            get => (TextDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>The highlighting the text is shown with; nothing is drawn here.</summary>
        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }

        public string Text
        {
            get => Document?.Text ?? string.Empty;
            set => Document.Text = value;
        }

        public int CaretOffset
        {
            get => TextArea.Caret.Offset;
            set => TextArea.Caret.Offset = value;
        }

        public int SelectionStart
        {
            get => TextArea.SelectionStart;
            set => TextArea.SelectionStart = value;
        }

        public int SelectionLength
        {
            get => TextArea.SelectionLength;
            set => TextArea.SelectionLength = value;
        }

        public string SelectedText => SelectionLength == 0 ? string.Empty : Document.GetText(SelectionStart, SelectionLength);

        /// <summary>Puts the selected text on the clipboard.</summary>
        public void Copy()
        {
            if (SelectionLength > 0)
            {
                Clipboard.SetText(SelectedText);
            }
        }

        /// <summary>Puts the selected text on the clipboard and removes it.</summary>
        public void Cut()
        {
            if (SelectionLength > 0 && !IsReadOnly)
            {
                Copy();
                ReplaceSelection(string.Empty);
            }
        }

        /// <summary>Puts the clipboard's text in place of the selection, or at the caret.</summary>
        public void Paste()
        {
            if (Clipboard.ContainsText() && !IsReadOnly)
            {
                ReplaceSelection(Clipboard.GetText());
            }
        }

        private void ReplaceSelection(string text)
        {
            int start = SelectionLength > 0 ? SelectionStart : CaretOffset;
            Document.Replace(start, SelectionLength, text);
            SelectionLength = 0;
            CaretOffset = start + text.Length;
        }

        /// <summary>Nothing is laid out here, so no point maps to a text position.</summary>
        public TextViewPosition? GetPositionFromPoint(Point point) => null;

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextEditor editor = (TextEditor)d;
            if (e.OldValue is TextDocument oldDocument)
            {
                oldDocument.TextChanged -= editor.OnTextChanged;
            }
            if (e.NewValue is TextDocument newDocument)
            {
                newDocument.TextChanged += editor.OnTextChanged;
            }
            editor.TextArea.Document = (TextDocument)e.NewValue;
            editor.DocumentChanged?.Invoke(editor, EventArgs.Empty);
        }

        private void OnTextChanged(object sender, EventArgs e) => TextChanged?.Invoke(this, e);
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The editing area: document, caret, selection, margins and typing events.</summary>
    public class TextArea : Control
    {
        private int selectionStart;
        private int selectionLength;

        public TextArea()
        {
            Caret = new Caret(this);
            TextView = new TextView();
            IndentationStrategy = new DefaultIndentationStrategy();
        }

        public event TextCompositionEventHandler TextEntering;

        public event TextCompositionEventHandler TextEntered;

        public TextDocument Document { get; set; }

        public Caret Caret { get; }

        public TextView TextView { get; }

        public ObservableCollection<UIElement> LeftMargins { get; } = new ObservableCollection<UIElement>();

        public IIndentationStrategy IndentationStrategy { get; set; }

        internal int SelectionStart
        {
            get => selectionStart;
            set
            {
                selectionStart = Math.Max(0, Math.Min(value, Document?.TextLength ?? 0));
                selectionLength = Math.Min(selectionLength, (Document?.TextLength ?? 0) - selectionStart);
            }
        }

        internal int SelectionLength
        {
            get => selectionLength;
            set => selectionLength = Math.Max(0, Math.Min(value, (Document?.TextLength ?? 0) - selectionStart));
        }
    }

    /// <summary>The caret of a TextArea, kept as an offset into the document.</summary>
    public sealed class Caret
    {
        private readonly TextArea textArea;
        private int offset;

        internal Caret(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public event EventHandler PositionChanged;

        public int Offset
        {
            get => Math.Min(offset, textArea.Document?.TextLength ?? 0);
            set
            {
                int newOffset = Math.Max(0, Math.Min(value, textArea.Document?.TextLength ?? 0));
                if (newOffset != offset)
                {
                    offset = newOffset;
                    PositionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int Line => textArea.Document == null ? 1 : textArea.Document.GetLineByOffset(Offset).LineNumber;

        public int Column => textArea.Document == null ? 1 : Offset - textArea.Document.GetLineByOffset(Offset).Offset + 1;

        /// <summary>A line or column outside the document is moved to its nearest end.</summary>
        public TextViewPosition Position
        {
            get => new TextViewPosition(Line, Column);
            set
            {
                TextDocument document = textArea.Document;
                if (document == null)
                {
                    return;
                }
                DocumentLine line = document.GetLineByNumber(Math.Max(1, Math.Min(value.Line, document.LineCount)));
                Offset = line.Offset + Math.Max(0, Math.Min(value.Column - 1, line.Length));
            }
        }

        /// <summary>Nothing is drawn here, so there is no view to scroll.</summary>
        public void BringCaretToView()
        {
        }
    }

    /// <summary>A margin shown left of the text.</summary>
    public abstract class AbstractMargin : FrameworkElement
    {
    }
}

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>Changes how lines are shown.</summary>
    public interface IVisualLineTransformer
    {
    }

    /// <summary>The part of a shown line whose look a transformer changes.</summary>
    public class VisualLineElement
    {
        public Brush BackgroundBrush { get; set; }
    }

    /// <summary>The view of a TextArea's lines.</summary>
    public class TextView
    {
        public Collection<IVisualLineTransformer> LineTransformers { get; } = new Collection<IVisualLineTransformer>();

        /// <summary>Nothing is drawn here.</summary>
        public void Redraw()
        {
        }
    }

    /// <summary>A transformer that colours parts of each document line.</summary>
    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>Nothing is drawn here, so no element is changed.</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
        }
    }
}

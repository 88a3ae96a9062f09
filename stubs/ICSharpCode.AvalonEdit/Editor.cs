// Stand-in for the editor controls of ICSharpCode.AvalonEdit (not served by NuGet here): only the
// members that 030_ScriptEditor calls. The TextArea draws the document's lines in the editor's font
// with the caret, the selection and the backgrounds its line transformers give, scrolls them as its
// ScrollViewer's IScrollInfo, and edits the document from typed text and the editing keys.
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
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

    /// <summary>The text editor control: a TextArea showing a TextDocument, hosted in a ScrollViewer.</summary>
    public class TextEditor : Control
    {
        private readonly ScrollViewer scrollViewer;

        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            "Document", typeof(TextDocument), typeof(TextEditor), new FrameworkPropertyMetadata(null, OnDocumentChanged));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false, (d, e) => ((TextEditor)d).TextArea.ReadOnly = (bool)e.NewValue));

        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            "SyntaxHighlighting", typeof(IHighlightingDefinition), typeof(TextEditor), new FrameworkPropertyMetadata(null));

        public TextEditor()
        {
            TextArea = new TextArea();
            scrollViewer = new ScrollViewer
            {
                Content = TextArea,
                CanContentScroll = true,
                Focusable = false,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            AddVisualChild(scrollViewer);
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

        /// <summary>The highlighting registered for the text; its colours are not applied.</summary>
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
                TextArea.ReplaceSelection(string.Empty);
            }
        }

        /// <summary>Puts the clipboard's text in place of the selection, or at the caret.</summary>
        public void Paste()
        {
            if (Clipboard.ContainsText() && !IsReadOnly)
            {
                TextArea.ReplaceSelection(Clipboard.GetText());
            }
        }

        /// <summary>The line and column at a point of this editor; null below the last line.</summary>
        public TextViewPosition? GetPositionFromPoint(Point point) => TextArea.GetPosition(TranslatePoint(point, TextArea), false);

        /// <summary>The ScrollViewer is the one child, measured and arranged over the whole editor.</summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => scrollViewer;

        /// <summary>Focus given to the editor goes on to its TextArea.</summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
            {
                e.Handled = TextArea.Focus();
            }
        }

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
    public class TextArea : Control, IScrollInfo
    {
        private static readonly Brush SelectionBrush = new SolidColorBrush(Color.FromArgb(96, 51, 153, 255));
        private TextDocument document;
        private int selectionStart;
        private int selectionLength;
        private Size extent;
        private Size viewport;
        private Vector scrollOffset;

        public TextArea()
        {
            Caret = new Caret(this);
            TextView = new TextView(this);
            IndentationStrategy = new DefaultIndentationStrategy();
            Focusable = true;
            Cursor = Cursors.IBeam;
            Caret.PositionChanged += (sender, e) => InvalidateVisual();
            IsKeyboardFocusedChanged += (sender, e) => InvalidateVisual();
            LeftMargins.CollectionChanged += OnLeftMarginsChanged;
        }

        public event TextCompositionEventHandler TextEntering;

        public event TextCompositionEventHandler TextEntered;

        public TextDocument Document
        {
            get => document;
            set
            {
                if (document != null)
                {
                    document.Changed -= OnDocumentChanged;
                    document.TextChanged -= OnDocumentTextChanged;
                }
                document = value;
                if (document != null)
                {
                    document.Changed += OnDocumentChanged;
                    document.TextChanged += OnDocumentTextChanged;
                }
                OnDocumentTextChanged(this, EventArgs.Empty);
            }
        }

        public Caret Caret { get; }

        public TextView TextView { get; }

        public ObservableCollection<UIElement> LeftMargins { get; } = new ObservableCollection<UIElement>();

        public IIndentationStrategy IndentationStrategy { get; set; }

        internal bool ReadOnly { get; set; }

        internal int SelectionStart
        {
            get => Math.Min(selectionStart, Document?.TextLength ?? 0);
            set
            {
                selectionStart = Math.Max(0, Math.Min(value, Document?.TextLength ?? 0));
                selectionLength = Math.Min(selectionLength, (Document?.TextLength ?? 0) - selectionStart);
                InvalidateVisual();
            }
        }

        internal int SelectionLength
        {
            get => Math.Max(0, Math.Min(selectionLength, (Document?.TextLength ?? 0) - SelectionStart));
            set
            {
                selectionLength = Math.Max(0, Math.Min(value, (Document?.TextLength ?? 0) - selectionStart));
                InvalidateVisual();
            }
        }

        internal double LineHeight => Math.Ceiling(FontFamily.LineSpacing * FontSize);

        private double TextLeft => LeftMargins.Sum(margin => margin.DesiredSize.Width) + 4;

        /// <summary>Puts the text in place of the selection, or at the caret, and moves the caret after it.</summary>
        internal void ReplaceSelection(string text)
        {
            int start = SelectionLength > 0 ? SelectionStart : Caret.Offset;
            Document.Replace(start, SelectionLength, text);
            SelectionLength = 0;
            Caret.Offset = start + text.Length;
            Caret.BringCaretToView();
        }

        /// <summary>The line and column at a point of this area; with clamp false, null above the first or below the last line.</summary>
        internal TextViewPosition? GetPosition(Point point, bool clamp)
        {
            int number = (int)Math.Floor((point.Y + scrollOffset.Y) / LineHeight) + 1;
            if (Document == null || !clamp && (number < 1 || number > Document.LineCount))
            {
                return null;
            }
            DocumentLine line = Document.GetLineByNumber(Math.Max(1, Math.Min(number, Document.LineCount)));
            string text = Document.GetText(line);
            double x = point.X - TextLeft + scrollOffset.X;
            double left = 0;
            int column = 0;
            while (column < text.Length)
            {
                double right = Format(text.Substring(0, column + 1)).WidthIncludingTrailingWhitespace;
                if (x < (left + right) / 2)
                {
                    break;
                }
                left = right;
                column++;
            }
            return new TextViewPosition(line.LineNumber, column + 1);
        }

        /// <summary>The point left of the caret at the bottom of its line.</summary>
        internal Point GetCaretBottom()
        {
            DocumentLine line = Document.GetLineByOffset(Caret.Offset);
            return new Point(TextLeft - scrollOffset.X + XOf(line, Caret.Offset), line.LineNumber * LineHeight - scrollOffset.Y);
        }

        /// <summary>Scrolls as little as shows the caret.</summary>
        internal void ScrollToCaret()
        {
            if (Document == null)
            {
                return;
            }
            DocumentLine line = Document.GetLineByOffset(Caret.Offset);
            double top = (line.LineNumber - 1) * LineHeight;
            double x = XOf(line, Caret.Offset);
            SetVerticalOffset(Math.Min(Math.Max(scrollOffset.Y, top + LineHeight - viewport.Height), top));
            SetHorizontalOffset(Math.Min(Math.Max(scrollOffset.X, x + TextLeft + 2 - viewport.Width), x));
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            if (e.Handled || Document == null || ReadOnly || string.IsNullOrEmpty(e.Text) || char.IsControl(e.Text[0]))
            {
                return;
            }
            TextEntering?.Invoke(this, e);
            if (!e.Handled)
            {
                ReplaceSelection(e.Text);
                e.Handled = true;
                TextEntered?.Invoke(this, e);
            }
        }

        /// <summary>The arrows, Home and End move the caret (Shift extends the selection); Back, Delete, Tab and Return edit.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Document == null)
            {
                return;
            }
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            int caret = Caret.Offset;
            DocumentLine line = Document.GetLineByOffset(caret);
            int before = caret == line.Offset && line.LineNumber > 1 ? Document.GetLineByNumber(line.LineNumber - 1).EndOffset : caret - 1;
            e.Handled = true;
            switch (e.Key)
            {
                case Key.Left: MoveCaret(before, shift); break;
                case Key.Right: MoveCaret(caret == line.EndOffset ? line.Offset + line.TotalLength : caret + 1, shift); break;
                case Key.Up: MoveCaret(OffsetInLine(line.LineNumber - 1, caret - line.Offset), shift); break;
                case Key.Down: MoveCaret(OffsetInLine(line.LineNumber + 1, caret - line.Offset), shift); break;
                case Key.Home: MoveCaret(line.Offset, shift); break;
                case Key.End: MoveCaret(line.EndOffset, shift); break;
                case Key.Back when !ReadOnly && SelectionLength == 0 && caret > 0:
                    Document.Remove(before, caret - before);
                    Caret.BringCaretToView();
                    break;
                case Key.Delete when !ReadOnly && SelectionLength == 0 && caret < Document.TextLength:
                    Document.Remove(caret, caret == line.EndOffset ? line.TotalLength - line.Length : 1);
                    break;
                case Key.Back when !ReadOnly:
                case Key.Delete when !ReadOnly:
                    ReplaceSelection(string.Empty);
                    break;
                case Key.Tab when !ReadOnly && Keyboard.Modifiers == ModifierKeys.None:
                    ReplaceSelection("\t");
                    break;
                case Key.Return when !ReadOnly:
                    ReplaceSelection(Environment.NewLine);
                    DocumentLine newLine = Document.GetLineByOffset(Caret.Offset);
                    string rest = Document.GetText(Caret.Offset, newLine.EndOffset - Caret.Offset);
                    int tail = Document.TextLength - Caret.Offset - (rest.Length - rest.TrimStart(' ', '\t').Length);
                    IndentationStrategy?.IndentLine(Document, newLine);
                    Caret.Offset = Document.TextLength - tail;
                    Caret.BringCaretToView();
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Focus();
            if (Document != null && CaptureMouse())
            {
                MoveCaret(OffsetAt(e.GetPosition(this)), (Keyboard.Modifiers & ModifierKeys.Shift) != 0);
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured && e.LeftButton == MouseButtonState.Pressed)
            {
                MoveCaret(OffsetAt(e.GetPosition(this)), true);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (TextView != null && (e.Property == FontFamilyProperty || e.Property == FontSizeProperty))
            {
                OnDocumentTextChanged(this, EventArgs.Empty);
            }
        }

        protected override int VisualChildrenCount => LeftMargins.Count;

        protected override Visual GetVisualChild(int index) => LeftMargins[index];

        /// <summary>The extent is the widest line by its characters and all lines' height.</summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement margin in LeftMargins)
            {
                margin.Measure(new Size(double.PositiveInfinity, availableSize.Height));
            }
            string widest = Document == null ? string.Empty : Enumerable.Range(1, Document.LineCount).Select(number => Document.GetText(Document.GetLineByNumber(number))).OrderByDescending(text => text.Length).First();
            extent = new Size(TextLeft + Format(widest).WidthIncludingTrailingWhitespace + 2, (Document?.LineCount ?? 1) * LineHeight);
            return SetViewport(new Size(double.IsInfinity(availableSize.Width) ? extent.Width : availableSize.Width, double.IsInfinity(availableSize.Height) ? extent.Height : availableSize.Height));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double x = 0;
            foreach (UIElement margin in LeftMargins)
            {
                margin.Arrange(new Rect(x, 0, margin.DesiredSize.Width, finalSize.Height));
                x += margin.DesiredSize.Width;
            }
            return SetViewport(finalSize);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background ?? Brushes.White, null, new Rect(RenderSize));
            if (Document == null)
            {
                return;
            }
            double left = TextLeft - scrollOffset.X;
            double height = LineHeight;
            int selectionEnd = SelectionStart + SelectionLength;
            drawingContext.PushClip(new RectangleGeometry(new Rect(TextLeft, 0, Math.Max(0, RenderSize.Width - TextLeft), RenderSize.Height)));
            for (int number = (int)(scrollOffset.Y / height) + 1; number <= Document.LineCount && (number - 1) * height < scrollOffset.Y + RenderSize.Height; number++)
            {
                DocumentLine line = Document.GetLineByNumber(number);
                double top = (number - 1) * height - scrollOffset.Y;
                foreach (DocumentColorizingTransformer transformer in TextView.LineTransformers.OfType<DocumentColorizingTransformer>())
                {
                    foreach (Tuple<int, int, VisualLineElement> part in transformer.Colorize(line).Where(part => part.Item3.BackgroundBrush != null))
                    {
                        drawingContext.DrawRectangle(part.Item3.BackgroundBrush, null, new Rect(left + XOf(line, part.Item1), top, Math.Max(0, XOf(line, part.Item2) - XOf(line, part.Item1)), height));
                    }
                }
                if (SelectionLength > 0 && SelectionStart <= line.EndOffset && selectionEnd > line.Offset)
                {
                    double from = XOf(line, Math.Max(SelectionStart, line.Offset));
                    double to = XOf(line, Math.Min(selectionEnd, line.EndOffset)) + (selectionEnd > line.EndOffset ? height / 3 : 0);
                    drawingContext.DrawRectangle(SelectionBrush, null, new Rect(left + from, top, to - from, height));
                }
                drawingContext.DrawText(Format(Document.GetText(line)), new Point(left, top));
            }
            if (IsKeyboardFocused)
            {
                Point caret = GetCaretBottom();
                drawingContext.DrawRectangle(Foreground, null, new Rect(caret.X, caret.Y - height, 1, height));
            }
            drawingContext.Pop();
        }

        private void OnLeftMarginsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (UIElement margin in e.OldItems ?? new UIElement[0])
            {
                RemoveVisualChild(margin);
            }
            foreach (UIElement margin in e.NewItems ?? new UIElement[0])
            {
                AddVisualChild(margin);
                if (margin is AbstractMargin abstractMargin)
                {
                    abstractMargin.TextView = TextView;
                }
            }
            InvalidateMeasure();
        }

        /// <summary>The selection and the caret keep to the text they stood at.</summary>
        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            int selectionEnd = e.GetNewOffset(selectionStart + selectionLength);
            selectionStart = e.GetNewOffset(selectionStart);
            selectionLength = selectionEnd - selectionStart;
            Caret.OnDocumentChanged(e);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            InvalidateMeasure();
            TextView.Redraw();
        }

        private void MoveCaret(int offset, bool extend)
        {
            int anchor = SelectionLength == 0 ? Caret.Offset : Caret.Offset == SelectionStart ? SelectionStart + SelectionLength : SelectionStart;
            offset = Math.Max(0, Math.Min(offset, Document.TextLength));
            selectionStart = extend ? Math.Min(anchor, offset) : offset;
            selectionLength = extend ? Math.Abs(offset - anchor) : 0;
            Caret.Offset = offset;
            Caret.BringCaretToView();
            InvalidateVisual();
        }

        private int OffsetInLine(int number, int column)
        {
            DocumentLine line = Document.GetLineByNumber(Math.Max(1, Math.Min(number, Document.LineCount)));
            return line.LineNumber == number ? line.Offset + Math.Min(column, line.Length) : number < 1 ? 0 : Document.TextLength;
        }

        private int OffsetAt(Point point)
        {
            TextViewPosition position = GetPosition(point, true).Value;
            return Document.GetLineByNumber(position.Line).Offset + position.Column - 1;
        }

        private double XOf(DocumentLine line, int offset) => offset <= line.Offset ? 0 : Format(Document.GetText(line.Offset, Math.Min(offset, line.EndOffset) - line.Offset)).WidthIncludingTrailingWhitespace;

        private FormattedText Format(string text) => new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);

        private Size SetViewport(Size size)
        {
            viewport = size;
            scrollOffset = new Vector(Math.Max(0, Math.Min(scrollOffset.X, extent.Width - viewport.Width)), Math.Max(0, Math.Min(scrollOffset.Y, extent.Height - viewport.Height)));
            ScrollOwner?.InvalidateScrollInfo();
            return size;
        }

        #region IScrollInfo

        public bool CanVerticallyScroll { get; set; }
        public bool CanHorizontallyScroll { get; set; }
        public double ExtentWidth => extent.Width;
        public double ExtentHeight => extent.Height;
        public double ViewportWidth => viewport.Width;
        public double ViewportHeight => viewport.Height;
        public double HorizontalOffset => scrollOffset.X;
        public double VerticalOffset => scrollOffset.Y;
        public ScrollViewer ScrollOwner { get; set; }
        public void LineUp() => SetVerticalOffset(scrollOffset.Y - LineHeight);
        public void LineDown() => SetVerticalOffset(scrollOffset.Y + LineHeight);
        public void LineLeft() => SetHorizontalOffset(scrollOffset.X - LineHeight);
        public void LineRight() => SetHorizontalOffset(scrollOffset.X + LineHeight);
        public void PageUp() => SetVerticalOffset(scrollOffset.Y - viewport.Height);
        public void PageDown() => SetVerticalOffset(scrollOffset.Y + viewport.Height);
        public void PageLeft() => SetHorizontalOffset(scrollOffset.X - viewport.Width);
        public void PageRight() => SetHorizontalOffset(scrollOffset.X + viewport.Width);
        public void MouseWheelUp() => SetVerticalOffset(scrollOffset.Y - 3 * LineHeight);
        public void MouseWheelDown() => SetVerticalOffset(scrollOffset.Y + 3 * LineHeight);
        public void MouseWheelLeft() => LineLeft();
        public void MouseWheelRight() => LineRight();

        /// <summary>An offset past the end is brought back when the area is next measured.</summary>
        public void SetHorizontalOffset(double offset)
        {
            scrollOffset.X = Math.Max(0, offset);
            InvalidateMeasure();
            TextView.Redraw();
        }

        public void SetVerticalOffset(double offset)
        {
            scrollOffset.Y = Math.Max(0, offset);
            InvalidateMeasure();
            TextView.Redraw();
        }

        public Rect MakeVisible(Visual visual, Rect rectangle) => rectangle;

        #endregion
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

        internal void OnDocumentChanged(DocumentChangeEventArgs e) => Offset = e.GetNewOffset(offset);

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

        /// <summary>Scrolls the TextArea to show the caret.</summary>
        public void BringCaretToView() => textArea.ScrollToCaret();
    }

    /// <summary>A margin shown left of the text, in line with the TextView of the area it is added to.</summary>
    public abstract class AbstractMargin : FrameworkElement
    {
        public TextView TextView { get; internal set; }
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

    /// <summary>The lines of a TextArea as they are shown.</summary>
    public class TextView
    {
        private readonly TextArea textArea;

        internal TextView(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public Collection<IVisualLineTransformer> LineTransformers { get; } = new Collection<IVisualLineTransformer>();

        public double DefaultLineHeight => textArea.LineHeight;

        public double VerticalOffset => textArea.VerticalOffset;

        /// <summary>The top of a line, counted from the top of the document.</summary>
        public double GetVisualTopByDocumentLine(int line) => (line - 1) * DefaultLineHeight;

        /// <summary>Draws the lines and the margins again.</summary>
        public void Redraw()
        {
            textArea.InvalidateVisual();
            foreach (UIElement margin in textArea.LeftMargins)
            {
                margin.InvalidateVisual();
            }
        }
    }

    /// <summary>A transformer that colours parts of each document line.</summary>
    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        private List<Tuple<int, int, VisualLineElement>> parts;

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>The parts of the line that ColorizeLine changes, as start offset, end offset and look.</summary>
        internal List<Tuple<int, int, VisualLineElement>> Colorize(DocumentLine line)
        {
            parts = new List<Tuple<int, int, VisualLineElement>>();
            ColorizeLine(line);
            return parts;
        }

        /// <summary>Gives the part of the line being coloured from startOffset to endOffset the look the action sets.</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            VisualLineElement element = new VisualLineElement();
            action(element);
            parts?.Add(Tuple.Create(startOffset, endOffset, element));
        }
    }
}

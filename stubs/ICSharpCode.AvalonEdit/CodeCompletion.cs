// Stand-in for the completion and insight windows of ICSharpCode.AvalonEdit (not served by NuGet
// here): only the members that 030_ScriptEditor calls. The windows open borderless below the caret
// without taking the focus; the completion window lists its entries, follows the typed text and
// inserts the chosen one.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>An entry of a completion list.</summary>
    public interface ICompletionData
    {
        string Text { get; }
    }

    /// <summary>The overloads shown by an OverloadInsightWindow.</summary>
    public interface IOverloadProvider : INotifyPropertyChanged
    {
        int SelectedIndex { get; set; }
    }

    /// <summary>A popup window bound to a text range of a TextArea; Escape in the area closes it.</summary>
    public class CompletionWindowBase : Window
    {
        public CompletionWindowBase(TextArea textArea)
        {
            TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            StartOffset = EndOffset = textArea.Caret.Offset;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.Height;
            ShowActivated = false;
            ShowInTaskbar = false;
            Owner = GetWindow(textArea);
            PresentationSource source = PresentationSource.FromVisual(textArea);
            if (source != null)
            {
                Point caret = source.CompositionTarget.TransformFromDevice.Transform(textArea.PointToScreen(textArea.GetCaretBottom()));
                Left = caret.X;
                Top = caret.Y;
            }
            textArea.PreviewKeyDown += OnTextAreaKeyDown;
        }

        public TextArea TextArea { get; }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            DetachEvents();
        }

        protected virtual void DetachEvents()
        {
            TextArea.PreviewKeyDown -= OnTextAreaKeyDown;
        }

        private protected virtual void OnTextAreaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }
    }

    /// <summary>The list of a CompletionWindow.</summary>
    public class CompletionList : INotifyPropertyChanged
    {
        private ICompletionData selectedItem;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised by RequestInsertion; the window inserts the selected entry.</summary>
        public event EventHandler InsertionRequested;

        public IList<ICompletionData> CompletionData { get; } = new ObservableCollection<ICompletionData>();

        public ICompletionData SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedItem)));
            }
        }

        /// <summary>Selects the first entry whose text starts with the given text, ignoring case.</summary>
        public void SelectItem(string text)
        {
            SelectedItem = CompletionData.FirstOrDefault(d => d.Text != null && d.Text.StartsWith(text ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }

        public void RequestInsertion(EventArgs e) => InsertionRequested?.Invoke(this, e);
    }

    /// <summary>
    /// A window that lists the entries of its CompletionList; what is typed between StartOffset and
    /// the caret selects the first entry it begins, and moving the caret out of that range closes it.
    /// Up and Down choose, Return or a double click inserts the chosen entry over the range.
    /// </summary>
    public class CompletionWindow : CompletionWindowBase
    {
        private readonly ListBox listBox;

        public CompletionWindow(TextArea textArea) : base(textArea)
        {
            listBox = new ListBox { ItemsSource = CompletionList.CompletionData, DisplayMemberPath = nameof(ICompletionData.Text), MaxHeight = 200 };
            listBox.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(CompletionList.SelectedItem)) { Source = CompletionList, Mode = BindingMode.TwoWay });
            listBox.SelectionChanged += (sender, e) =>
            {
                if (listBox.SelectedItem != null)
                {
                    listBox.ScrollIntoView(listBox.SelectedItem);
                }
            };
            listBox.MouseDoubleClick += (sender, e) => CompletionList.RequestInsertion(e);
            Content = listBox;
            CompletionList.InsertionRequested += OnInsertionRequested;
            textArea.Document.Changed += OnDocumentChanged;
            textArea.Caret.PositionChanged += OnCaretPositionChanged;
        }

        public CompletionList CompletionList { get; } = new CompletionList();

        protected override void DetachEvents()
        {
            TextArea.Document.Changed -= OnDocumentChanged;
            TextArea.Caret.PositionChanged -= OnCaretPositionChanged;
            base.DetachEvents();
        }

        private protected override void OnTextAreaKeyDown(object sender, KeyEventArgs e)
        {
            base.OnTextAreaKeyDown(sender, e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                e.Handled = true;
                listBox.SelectedIndex = Math.Max(0, Math.Min(listBox.SelectedIndex + (e.Key == Key.Up ? -1 : 1), listBox.Items.Count - 1));
            }
            else if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                e.Handled = true;
                CompletionList.RequestInsertion(e);
            }
        }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            Close();
            ICompletionData item = CompletionList.SelectedItem;
            if (item != null)
            {
                TextArea.Document.Replace(StartOffset, EndOffset - StartOffset, item.Text);
                TextArea.Caret.Offset = StartOffset + item.Text.Length;
            }
        }

        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            if (e.Offset < StartOffset || e.Offset + e.RemovedText.Length > EndOffset)
            {
                Close();
                return;
            }
            EndOffset += e.InsertedText.Length - e.RemovedText.Length;
            CompletionList.SelectItem(TextArea.Document.GetText(StartOffset, EndOffset - StartOffset));
        }

        private void OnCaretPositionChanged(object sender, EventArgs e)
        {
            if (TextArea.Caret.Offset < StartOffset || TextArea.Caret.Offset > EndOffset)
            {
                Close();
            }
        }
    }

    /// <summary>A window that shows the overloads of a call.</summary>
    public class OverloadInsightWindow : CompletionWindowBase
    {
        public OverloadInsightWindow(TextArea textArea) : base(textArea)
        {
        }

        public IOverloadProvider Provider { get; set; }
    }
}

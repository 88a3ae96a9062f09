// Stand-in for the completion and insight windows of ICSharpCode.AvalonEdit (not served by NuGet
// here): only the members that 030_ScriptEditor calls. WPF does not run here; these are plain windows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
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

    /// <summary>A popup window bound to a text range of a TextArea.</summary>
    public class CompletionWindowBase : Window
    {
        public CompletionWindowBase(TextArea textArea)
        {
            TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            StartOffset = EndOffset = textArea.Caret.Offset;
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
        }
    }

    /// <summary>The list of a CompletionWindow.</summary>
    public class CompletionList
    {
        public IList<ICompletionData> CompletionData { get; } = new List<ICompletionData>();

        public ICompletionData SelectedItem { get; set; }

        /// <summary>Selects the first entry whose text starts with the given text, ignoring case.</summary>
        public void SelectItem(string text)
        {
            SelectedItem = CompletionData.FirstOrDefault(d => d.Text != null && d.Text.StartsWith(text ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Nothing is shown here, so no entry is picked to insert.</summary>
        public void RequestInsertion(EventArgs e)
        {
        }
    }

    /// <summary>A window that offers the entries of its CompletionList.</summary>
    public class CompletionWindow : CompletionWindowBase
    {
        public CompletionWindow(TextArea textArea) : base(textArea)
        {
        }

        public CompletionList CompletionList { get; } = new CompletionList();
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

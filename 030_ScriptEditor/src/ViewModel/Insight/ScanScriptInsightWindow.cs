/*
 * Shows overload tips for a function call and keeps them only while the caret stays inside that
 * call. At construction it records the caret offset and asks
 * ScriptIntellisenseHelper.GetFunctionRegions for offsets, read as start/end pairs, to set
 * StartOffset and EndOffset. Each caret move repeats the lookup and closes the window once no pair
 * contains the caret. The selection lives in the provider's SelectedIndex, which SelectedItem maps
 * onto Items and reports through SelectedItemChanged. Document edits are forwarded as
 * DocumentChanged.
 */
using System;
using System.Linq;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Document;
using System.Collections.ObjectModel;
using ScriptEditor.Intellisense;

namespace ScriptEditor.ViewModel.Insight
{
    class ScanScriptInsightWindow : OverloadInsightWindow
    {
        public event EventHandler<TextChangeEventArgs> DocumentChanged;
        public event EventHandler SelectedItemChanged;
        private int initialCaretOffset;
        private TextDocument document;
        private Caret caret;
        readonly ObservableCollection<IInsightItem> items = new ObservableCollection<IInsightItem>();
        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, e);
            }
        }
        public event EventHandler CaretPositionChanged;
        public ScanScriptInsightWindow(TextArea textArea) : base(textArea) 
        {
            this.Provider = new ScanScriptOverloadInsightDataProvider(this);
            // Index changes made directly on the provider also raise SelectedItemChanged.
            this.Provider.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SelectedIndex")
                    OnSelectedItemChanged(EventArgs.Empty);
            };

            // Both region lookups use this stored offset rather than the current caret, so the
            // regions stay tied to the call where the window opened.
            initialCaretOffset = textArea.Caret.Offset;
            UpdateEffectiveRegion(textArea.Document.Text, initialCaretOffset);
            AttachEvents();
        }
        void UpdateEffectiveRegion(string text, int caretOffset)
        {
            Collection<int> regions = ScriptIntellisenseHelper.GetFunctionRegions(text, initialCaretOffset + 1);
            if (regions.Count > 0)
            {
                // An odd count leaves the last region without an end. The last offset is repeated
                // to close it, e.g. [10, 25, 40] becomes [10, 25, 40, 40].
                if (regions.Count % 2 != 0)
                {
                    regions.Add(regions[regions.Count - 1]);
                }
                for (int i = 0; i < regions.Count; i += 2)
                {
                    // If several pairs contain the caret, the last matching pair sets the range.
                    if (regions[i] <= caretOffset && regions[i + 1] >= caretOffset)
                    {
                        this.StartOffset = regions[i];
                        this.EndOffset = regions[i + 1];
                    }
                }
            }
        }
        protected virtual void OnCaretPositionChanged(EventArgs e)
        {
            if (CaretPositionChanged != null)
            {
                CaretPositionChanged(this, e);
            }
        }
        public ObservableCollection<IInsightItem> Items
        {
            get { return items; }
        }
        public IInsightItem SelectedItem
        {
            get
            {
                int i = Provider.SelectedIndex;
                // A negative or out-of-range index, e.g. before any item is added, gives null.
                if (i < 0 || i >= items.Count)
                {
                    return null;
                }
                else
                {
                    return items[i];
                }
            }
            set
            {
                // An item not in Items makes IndexOf return -1, which clears the selection.
                Provider.SelectedIndex = items.IndexOf(value);
                OnSelectedItemChanged(EventArgs.Empty);
            }
        }

        void AttachEvents()
        {
            // Kept in fields so DetachEvents unsubscribes from the same document and caret that
            // were subscribed.
            document = TextArea.Document;
            caret = TextArea.Caret;

            if (document != null)
            {
                document.Changed += document_Changed;
            }

            if (caret != null)
            {
                caret.PositionChanged += caret_PositionChanged;
            }
        }

        void caret_PositionChanged(object sender, EventArgs e)
        {
            string text = TextArea.Document.Text;
            int offset = TextArea.Caret.Offset;
            Collection<int> regions = ScriptIntellisenseHelper.GetFunctionRegions(text, initialCaretOffset + 1);
            if (regions.Count > 0)
            {
                // A single offset at or before the caret counts as an unclosed call, so the window
                // stays open.
                if (regions.Count == 1 && regions[0] <= offset)
                {
                    return;
                }
                if (regions.Count % 2 != 0)
                {
                    regions.Add(regions[regions.Count - 1]);
                }
                for (int i = 0; i < regions.Count; i += 2)
                {
                    if (regions[i] <= offset && regions[i + 1] >= offset)
                    {
                        return;
                    }
                }
            }
            // Reached when no regions are found or the caret lies outside every pair.
            base.Close();
        }

        protected override void DetachEvents()
        {
            if (document != null)
            {
                document.Changed -= document_Changed;
            }

            if (caret != null)
            {
                caret.PositionChanged -= caret_PositionChanged;
            }

            base.DetachEvents();
        }

        void document_Changed(object sender, DocumentChangeEventArgs e)
        {
            if (DocumentChanged != null)
            {
                DocumentChanged(this, new TextChangeEventArgs());
            }
        }
    }
}

/*
 * Drives the find and replace panel for an AvalonEdit editor. Bound flags and texts decide what to
 * search, and the commands select, replace or close. Navigation builds a regex from the escaped
 * search text, wrapped in \b for whole words, and moves the editor selection and caret. Replace
 * operations reuse that navigation. Highlighting is separate: StartHighlight scans the text with
 * ordinal IndexOf, fills the shared TextDocumentColorizer and redraws. Editor must be assigned
 * before the find or replace flags are set, and TextDocumentColorizer must be assigned before
 * closing.
 */
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ScriptEditor.ViewModel.Utilities;
using ScriptEditor.Intellisense;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit;

namespace ScriptEditor.ViewModel.Utilities
{
    public class FindReplaceHandlerVM : PropertyStoreViewModelBase 
    {
        /// <summary>
        /// Backing field for Editor; the search, replace and highlight methods read and move its
        /// caret and selection, some through this field and some through the property.
        /// </summary>
        ICSharpCode.AvalonEdit.TextEditor editor;

		#region Commands
		public DelegateCommand SelectNext { get; set; }
        public DelegateCommand SelectPrevious { get; set; }
        public DelegateCommand ReplaceCurrent { get; set; }
        public DelegateCommand ReplaceAll { get; set; }
        public DelegateCommand Close { get; set; }
        #endregion

        #region Properties

        public TextDocumentColorizer TextDocumentColorizer { get; set; }

        public ICSharpCode.AvalonEdit.TextEditor Editor
        {
            get
            {
                return editor;
            }
            set
            {
                // Detaches the handler from the previous editor first, so an editor that has been
                // swapped out no longer triggers highlighting for this instance.
                if (editor != null)
                {
                    editor.TextChanged -= editor_TextChanged;
                }

                editor = value;
                editor.TextChanged += editor_TextChanged;
            }
        }

        public bool FindStarted
        {
            get { return GetFromStore(() => FindStarted); }
            set
            {
                SetToStore(() => FindStarted, value);
                // Setting the flag either way refills TextToFind from the editor through
                // GetSelectedString, which reruns highlighting through the TextToFind setter, so
                // Editor must already be assigned.
                TextToFind = editor.GetSelectedString();
            }
        }

        public bool ReplaceStarted
        {
            get { return GetFromStore(() => ReplaceStarted); }
            set
            {
                SetToStore(() => ReplaceStarted, value);
                // Same as FindStarted: the search text is refilled from the editor whenever the
                // flag is set, true or false.
                TextToFind =  editor.GetSelectedString();
            }
        }

        public bool ActionStarted
        {
            // Computed from the two flags rather than read from the store, so code that changes
            // either flag raises ActionStarted itself, as StartFind, StartReplace and CloseWindow
            // do.
            get { return FindStarted || ReplaceStarted; }
            set { SetToStore(() => ActionStarted, value); }
        }

        public string TextToFind
        {
            get { return GetFromStore(() => TextToFind); }
            set 
            { 
                SetToStore(() => TextToFind, value);
                // A new search text immediately rebuilds the highlights; the two enable flags are
                // derived from it, so their change notifications are raised by hand here.
                StartHighlight();
                RaisePropertyChanged(() => IsSelectPreviousSelectNextEnabled);
                RaisePropertyChanged(()=>IsReplaceEnabled);
            }
        }

        public bool IsReplaceEnabled
        {
            get
            {
                // Replace is offered only for a non-empty search text; null and empty both disable
                // it.
                if (!string.IsNullOrEmpty(TextToFind))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public bool IsSelectPreviousSelectNextEnabled
        {
            get
            {
                // Same rule as IsReplaceEnabled, used for the next and previous commands.
                if (!string.IsNullOrEmpty(TextToFind))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public string TextToReplace
        {
            get { return GetFromStore(() => TextToReplace); }
            set { SetToStore(() => TextToReplace, value); }
        }

        public bool MatchCase
        {
            get { return GetFromStore(() => MatchCase); }
            set
            {
                SetToStore(() => MatchCase, value);
                // Changing a search option rebuilds the highlights so they follow the new matching
                // rule.
                StartHighlight();
            }
        }

        public bool MatchWholeWord
        {
            get { return GetFromStore(() => MatchWholeWord); }
            set
            {
                SetToStore(() => MatchWholeWord, value);
                StartHighlight();
            }
        }

        public bool Highlight
        {
            get { return GetFromStore(() => Highlight); }
            set
            {
                SetToStore(() => Highlight, value);
                // Turning highlighting off also runs StartHighlight, which clears the existing
                // segments and redraws without adding new ones.
                StartHighlight();
            }
        }

        public bool IsFocused
        {
            get { return GetFromStore(() => IsFocused); }
            set { SetToStore(() => IsFocused, value); }
        }

        #endregion

        #region Constructor

        public FindReplaceHandlerVM()
        {
            // Each command wraps a private method; the navigation and replace commands show a
            // message box when the text cannot be found.
            SelectNext = new DelegateCommand(() => SelectNextString());
            SelectPrevious = new DelegateCommand(()=> SelectPreviousString());
            ReplaceCurrent = new DelegateCommand(() => ReplaceCurrentString());
            ReplaceAll = new DelegateCommand(() => ReplaceAllStrings());
            Close = new DelegateCommand(() => CloseWindow());

            // StartHighlight runs here but does nothing, because TextDocumentColorizer is still
            // null while the constructor runs.
            Highlight = true;
            // Starts non-null so ReplaceSelectedString can read its Length before any replacement
            // text is entered.
            TextToReplace = string.Empty;
        }

        #endregion

        #region Implementation of IFindReplaceHandler

        internal void StartFind()
        {
            // ReplaceStarted is cleared after FindStarted is set, so the panel ends in find mode;
            // both setters reread the editor's selected text.
            FindStarted = true;
            ReplaceStarted = false;
            RaisePropertyChanged(() => ActionStarted);
            // Setting false before true makes IsFocused change even when it was already true.
            IsFocused = false;
            IsFocused = true;

        }

        internal void StartReplace()
        {
            // Mirror of StartFind, leaving the panel in replace mode.
            FindStarted = false;
            ReplaceStarted = true;
            RaisePropertyChanged(() => ActionStarted);
            IsFocused = false;
            IsFocused = true;
        }

        /// <summary>
        /// Method called when FindReplace window is closed.
        /// </summary>
        private void CloseWindow()
        {
            FindStarted = false;
            ReplaceStarted = false;
            RaisePropertyChanged(() => ActionStarted);
            // Clears the highlights and redraws, so no green segments stay visible after the panel
            // closes; TextDocumentColorizer must be assigned by now.
            TextDocumentColorizer.ClearHighlightSegments();
            Editor.TextArea.TextView.Redraw();
            IsFocused = false;
         }

        /// <summary>
        /// Method called when Replace All in FindReplace window is invoked.
        /// </summary>
        private void ReplaceAllStrings()
        {
            // A false result means no occurrence was found; an empty search text returns true and
            // so shows nothing.
            if (!TryToReplaceAllStrings())
            {
                // For right-to-left UI cultures the box uses right-to-left reading and right
                // alignment; otherwise no options are passed.
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.FindReplaceHandler_CannotFindTheText, TextToFind), LocalizingResources.FindReplaceHandler_Replace, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
            }
        }

        /// <summary>
        /// Method callen when Replace in FindReplace window is invoked.
        /// </summary>
        private void ReplaceCurrentString()
        {
            if (!TryToReplaceCurrentString())
            {
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.FindReplaceHandler_CannotFindTheText, TextToFind), LocalizingResources.FindReplaceHandler_Replace, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
            }
        }

        /// <summary>
        /// Selects the previous instance of the TextToFind
        /// </summary>
        private void  SelectPreviousString()
        {
            // Passing false allows one wrap-around to the end of the document before the failure
            // message appears.
            if (!TryToSelectPreviousString(false))
            {
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.FindReplaceHandler_CannotFindTheText, TextToFind), LocalizingResources.FindReplaceHandler_Find, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
            }
        }

        /// <summary>
        /// Selects the next instance of the TextToFind
        /// </summary>
        private void SelectNextString()
        {
            // Passing false allows one wrap-around to the start of the document before the failure
            // message appears.
            if (!TryToSelectNextString(false))
            {
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.FindReplaceHandler_CannotFindTheText, TextToFind), LocalizingResources.FindReplaceHandler_Find, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
            }
        }

        /// <summary>
        /// Capable of handling all the conditions for the Select Next while searching the next instance
        /// in the text.
        /// </summary>
        /// <returns></returns>
        private bool TryToSelectNextString(bool reinitializedSearch)
        {
            var currentCaretPosition = Editor.TextArea.Caret.Offset;

            string editorText = Editor.TextArea.Document.Text;
            // Searches only from the caret to the end, so the first match found is the next one
            // after the caret; text before the caret still counts for word boundaries.

            bool elementFound = false;
            int elementIndex = -1;
            // Escaping makes the search text a literal, so characters such as '.' or '(' match
            // only themselves.
            string regex_pattern = Regex.Escape(TextToFind);
            if (MatchWholeWord)
            {
                // \b follows the regex word-character rules, which can differ from the
                // ScriptIntellisenseHelper tests that StartHighlight applies for whole words.
                regex_pattern = string.Format(CultureInfo.InvariantCulture, "\\b{0}\\b", Regex.Escape(TextToFind));
            }

            if (MatchCase)
            {
                // Case-sensitive branch; the else branch differs only by RegexOptions.IgnoreCase.
                Match nextMatch = new Regex(regex_pattern).Match(editorText, currentCaretPosition);
                if (nextMatch.Success)
                {
                    // Example: with the caret at 10 and a match at 14, this gives 4. If there is
                    // no match, the value stays -1, which leads to the wrap-around branch.
                    elementIndex = nextMatch.Index - currentCaretPosition;
                }
                
            }
            else
            {
                Match nextMatch = new Regex(regex_pattern, RegexOptions.IgnoreCase).Match(editorText, currentCaretPosition);
                if (nextMatch.Success)
                {
                    elementIndex = nextMatch.Index - currentCaretPosition;
                }
            }

            if (elementIndex >= 0)
            {
                // The match index is relative to the caret, so the caret offset is added back
                // to give a document offset.
                elementIndex = elementIndex + currentCaretPosition;

                // The line offset is subtracted and then added back, so the selection starts
                // exactly at the match offset.
                DocumentLine elementLine = Editor.TextArea.Document.GetLineByOffset(elementIndex);
                int elementOffsetLine = elementIndex - elementLine.Offset;
                Editor.SelectionStart = elementLine.Offset + elementOffsetLine ;
                // The selection length comes from the search text, not from the match.
                Editor.SelectionLength = TextToFind.Length;
                // The caret goes after the match, so the next call starts searching past it
                // instead of finding the same occurrence again.
                Editor.TextArea.Caret.Offset = elementIndex + TextToFind.Length;
                Editor.TextArea.Caret.BringCaretToView();
                elementFound = true;
            }
            else if (!reinitializedSearch)
            {
                // Wrap-around: the caret moves to the first line and the search runs once more
                // with reinitializedSearch true. This blocks a second wrap and so any endless
                // recursion.
                TextViewPosition findCurrentCaretPosition = editor.TextArea.Caret.Position;
                editor.TextArea.Caret.Position = new TextViewPosition(1, 0);
                elementFound = TryToSelectNextString(true);
                if (!elementFound)
                {
                    // When the wrapped search also fails, the caret returns to where it was, so a
                    // failed search leaves the position unchanged.
                    editor.TextArea.Caret.Position = findCurrentCaretPosition;
                }
            }

            return elementFound;
        }

        /// <summary>
        /// Capable of handling all the conditions for the Select Previous while searching the next instance
        /// in the text.
        /// </summary>
        /// <returns></returns>
        private bool TryToSelectPreviousString(bool reinitializedSearch)
        {
            var currentCaretPosition = Editor.TextArea.Caret.Offset;

            string editorText = Editor.TextArea.Document.Text;
            // Searches only matches that end before the caret; the last one is the previous
            // occurrence.

            bool elementFound = false;
            int elementIndex = -1;
            string regex_pattern = Regex.Escape(TextToFind);
            if (MatchWholeWord)
            {
                regex_pattern = string.Format(CultureInfo.InvariantCulture, "\\b{0}\\b", Regex.Escape(TextToFind));
            }
            if (MatchCase)
            {
                // All matches are collected, and the last one ending at or before the caret wins.
                // Example: caret at 20, with three-character matches at 5 and 18, picks 5, because
                // the one at 18 ends at 21.
                Match lastMatch = Regex.Matches(editorText, regex_pattern).Cast<Match>().LastOrDefault(m => m.Index + m.Length <= currentCaretPosition);
                if (lastMatch != null)
                {
                    elementIndex = lastMatch.Index;
                }

            }
            else
            {
                Match lastMatch = Regex.Matches(editorText, regex_pattern, RegexOptions.IgnoreCase).Cast<Match>().LastOrDefault(m => m.Index + m.Length <= currentCaretPosition);
                if (lastMatch != null)
                {
                    elementIndex = lastMatch.Index;
                }
            }

            if (elementIndex >= 0)
            {
                DocumentLine elementLine = Editor.TextArea.Document.GetLineByOffset(elementIndex);
                int elementOffsetLine = elementIndex - elementLine.Offset;
                Editor.SelectionLength = 0;
                Editor.SelectionStart = elementLine.Offset + elementOffsetLine;
                Editor.SelectionLength = TextToFind.Length;
                // The caret goes to the start of the match, so that match no longer ends before
                // the caret and the next call finds an earlier one.
                Editor.TextArea.Caret.Offset = elementIndex;
                Editor.TextArea.Caret.BringCaretToView();
                elementFound = true;
            }
            else if (!reinitializedSearch)
            {
                TextViewPosition findCurrentCaretPosition = editor.TextArea.Caret.Position;
                int lineCount = Editor.TextArea.Document.LineCount;
                int length = Editor.TextArea.Document.GetLineByNumber(lineCount).TotalLength;
                // Wrap-around to the end: the column is one past the last line's total length,
                // aiming the caret at the document end so every match qualifies on the retry.
                editor.TextArea.Caret.Position = new TextViewPosition(lineCount, length + 1);
                elementFound = TryToSelectPreviousString(true);
                if (!elementFound)
                {
                    editor.TextArea.Caret.Position = findCurrentCaretPosition;
                }
            }

            return elementFound;
        }

        /// <summary>
        /// Capable of handling all the conditions for the Replace All while searching the text
        /// to be replaced in the text.
        /// </summary>
        /// <returns></returns>
        private bool TryToReplaceAllStrings()
        {
            // An empty search text counts as success, so no error box is shown and nothing is
            // replaced.
            if (string.IsNullOrEmpty(TextToFind))
            {
                return true;
            }

            string editorText = Editor.TextArea.Document.Text;
            bool elementFound = false;
            
            string regex_pattern = Regex.Escape(TextToFind);
            if (MatchWholeWord)
            {
                regex_pattern = string.Format(CultureInfo.InvariantCulture, "\\b{0}\\b", Regex.Escape(TextToFind));
            }

            MatchCollection matches = null;

            if (MatchCase)
            {
                // IsMatch only decides whether Matches runs; without a match, matches stays null
                // and the method returns false.
                if (Regex.IsMatch(editorText, regex_pattern))
                {
                    matches = Regex.Matches(editorText, regex_pattern);
                }

            }
            else
            {
                if (Regex.IsMatch(editorText, regex_pattern, RegexOptions.IgnoreCase))
                {
                    matches = Regex.Matches(editorText, regex_pattern, RegexOptions.IgnoreCase);
                }
            }

            if (matches != null && matches.Count > 0)
            {
                // Replacing from the last match to the first keeps earlier offsets valid. Example:
                // "ab" found at 2 and 10 and replaced by "xyz": replacing at 10 first leaves 2
                // untouched, whereas replacing at 2 first would shift the second match to 11.
                for (int i = matches.Count-1; i >= 0; i--)
                {
                    var match = matches[i];

                    // Each replacement edits the document directly and fires TextChanged, which
                    // rebuilds highlights while an action is active and highlighting is on.
                    Editor.TextArea.Document.Replace(match.Index, TextToFind.Length, TextToReplace);
                }
                elementFound = true;
            }

            return elementFound;

        }

        /// <summary>
        /// Capable of handling all the conditions for the Replace next while searching the text
        /// to be replaced in the text.
        /// </summary>
        /// <returns></returns>
        private bool TryToReplaceCurrentString()
        {
            if (string.IsNullOrEmpty(TextToFind))
            {
                return true;
            }

            bool elementFound = false;

            // Remembers the current selection; carretPosition holds its length, not a caret
            // offset.
            var currentSelectionStart = editor.SelectionStart;
            var carretPosition = editor.SelectionLength;

            // Moving the caret to the selection start lets the next search find the selected text
            // itself if it is still a match.
            editor.CaretOffset = editor.SelectionStart;

            // A false result here means no occurrence anywhere, even after wrapping, and the
            // caller then shows the error box.
            if (this.TryToSelectNextString(false))
            {
                // if the previously selected text remained selected, we need to replace that string in the editor,
                // and the try to do again the selection select
                if (editor.SelectionStart == currentSelectionStart && editor.SelectionLength == carretPosition)
                {
                    elementFound = this.ReplaceSelectedString();
                    // The result of this second search is ignored; the replacement already counts
                    // as success.
                    TryToSelectNextString(false);
                }
                else
                {
                    // The search landed on a different occurrence, so this call only selects it
                    // and reports success; a second Replace replaces it.
                    elementFound = true;
                }
            }

            return elementFound;
        }

        private bool ReplaceSelectedString()
        {
            int selectionStart = editor.SelectionStart;
            // Replaces TextToFind.Length characters at the selection start, so the selection must
            // begin at a match.
            Editor.TextArea.Document.Replace(selectionStart, TextToFind.Length, TextToReplace);
            // The caret goes past the inserted text, so the following search cannot match inside
            // the replacement. Example: replacing "a" with "aa" at 4 puts the caret at 6.
            editor.CaretOffset = selectionStart + TextToReplace.Length;

            return true;
        }

        private void editor_TextChanged(object sender, EventArgs e)
        {
            // Edits rebuild the highlights only while the panel is in find or replace mode and
            // highlighting is on.
            if(ActionStarted && Highlight)
            {
                StartHighlight();
            }
        }

        /// <summary>
        /// Method to highlight the textTo find, as decided by the find configuration
        /// </summary>
        private void StartHighlight()
        {
            if (TextDocumentColorizer != null)
            {
                // Segments are cleared even when highlighting is off or the search text is empty;
                // the redraw below then removes them from view.
                TextDocumentColorizer.ClearHighlightSegments();
                if (Highlight == true && !string.IsNullOrEmpty(TextToFind))
                {
                    string documentText = Editor.TextArea.Document.Text;
                    TextDocumentColorizer.ClearHighlightSegments();
                    if (!string.IsNullOrEmpty(TextToFind))
                    {
                        var currentCaretPosition = 0;
                        while (true)
                        {
                            int elementIndex = -1;
                            if (MatchCase)
                            {
                                // Highlighting uses ordinal IndexOf on the plain text, not the
                                // regex used for navigation.
                                elementIndex = documentText.IndexOf(TextToFind, currentCaretPosition, StringComparison.Ordinal);
                            }
                            else
                            {
                                elementIndex = documentText.IndexOf(TextToFind, currentCaretPosition, StringComparison.OrdinalIgnoreCase);
                            }
                            if (elementIndex < 0)
                            {
                                break;
                            }
                            // The search resumes after the whole match, before the whole-word
                            // check, so a rejected hit cannot repeat forever and matches never
                            // overlap. Example: finding "aa" in "aaaa" yields 0 and 2.
                            currentCaretPosition = elementIndex + TextToFind.Length;
                            if (this.MatchWholeWord)
                            {
                                // The end index passed is exclusive: the character at elementIndex
                                // plus the length is the first one after the match.
                                if (!FoundWordIsWholeWord(Editor.TextArea.Document.Text,elementIndex,elementIndex + TextToFind.Length))
                                    continue;
                            }
                            // Each accepted occurrence becomes a segment in the colorizer's shared
                            // list and is painted at the next redraw.
                            var ts = new TextSegment() { StartOffset = elementIndex, Length = TextToFind.Length };
                            TextDocumentColorizer.AddHighlightSegment(ts);
                        }
                    }
                }
                // The redraw runs whether or not segments were added, so cleared highlights
                // disappear as well.
                Editor.TextArea.TextView.Redraw();
            }
        }
        /// <summary>
        /// The start is a boundary at offset 0, or after a character that passes one of the three
        /// ScriptIntellisenseHelper tests. The end is a boundary at the text end, or before such a
        /// character. Example: a match at 0 in a three-character text, with endIndex 3, passes both
        /// sides without reading any character.
        /// </summary>
        private static bool FoundWordIsWholeWord(string textContent,int startIndex,int endIndex)
        {
            bool isStartPartWholeWord = false;
            bool isEndPartWholeWord = false;

            // Short-circuiting on startIndex > 0 keeps index -1 from being read; startIndex 0 is
            // accepted by the last test.
            if ((startIndex > 0 && (ScriptIntellisenseHelper.CurrentCharIsDelemiter(textContent[startIndex - 1]) 
                || ScriptIntellisenseHelper.CurrentCharIsDot(textContent[startIndex - 1])
                || ScriptIntellisenseHelper.CurrentCharIsInvalidCharactor(textContent[startIndex - 1]))) || startIndex == 0)
            {
                isStartPartWholeWord = true;
            }

            // Length > endIndex guards the read; endIndex equal to Length means the match ends the
            // text.
            if ((textContent.Length > endIndex && (ScriptIntellisenseHelper.CurrentCharIsDelemiter(textContent[endIndex]) 
                || ScriptIntellisenseHelper.CurrentCharIsDot(textContent[endIndex])
                || ScriptIntellisenseHelper.CurrentCharIsInvalidCharactor(textContent[endIndex]))) || textContent.Length == endIndex)
            {
                isEndPartWholeWord = true;
            }

            return isEndPartWholeWord && isStartPartWholeWord;
        }

        #endregion
    }
}

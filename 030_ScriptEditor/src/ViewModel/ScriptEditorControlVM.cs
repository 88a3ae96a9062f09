using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Controls.Primitives;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScriptEditor.Intellisense;
using ScriptEditor.ViewModel.Bookmarking;
using ScriptEditor.ViewModel.CodeCompletion;
using ScriptEditor.ViewModel.Highlighting;
using ScriptEditor.ViewModel.Utilities;
using ScanScriptFunction = ScriptEditor.Intellisense.ScanScriptFunction;

namespace ScriptEditor.ViewModel
{
    /// <summary>
    /// View Model class for the script editor control
    /// </summary>
    public class ScriptEditorControlVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Text editor associated with this ScriptEditorControlVM
        /// </summary>
        private TextEditor editor;

        /// <summary>
        /// Code completion data provider for the script editor
        /// </summary>
        private CodeCompletionDataProvider codeCompletionDataProvider;

        /// <summary>
        /// The colorizer instance to show color for non syntax coloring effects.
        /// </summary>
        private TextDocumentColorizer colorizer;

        /// <summary>
        /// The text content backup
        /// </summary>
        private string backupTextContent;

        /// <summary>
        /// Gets or sets the Comment command
        /// </summary>
        public DelegateCommand Comment { get; set; }

        /// <summary>
        /// Gets or sets the Uncomment command
        /// </summary>
        public DelegateCommand Uncomment { get; set; }

        /// <summary>
        /// Gets or sets the cut delegate command.
        /// </summary>
        public DelegateCommand Cut { get; set; }

        /// <summary>
        /// Gets or sets the copy delegate command.
        /// </summary>
        public DelegateCommand Copy { get; set; }

        /// <summary>
        /// Gets or sets the paste delegate command.
        /// </summary>
        public DelegateCommand Paste { get; set; }

        /// <summary>
        /// Gets or sets the delete delegate command.
        /// </summary>
        public DelegateCommand Delete { get; set; }

        /// <summary>
        /// Script Modified Event
        /// </summary>
        public event EventHandler ScriptModified;

        /// <summary>
        /// Gets or sets the document of text editor
        /// </summary>
        public TextDocument TextDocument
        {
            // Values live in the base class property store, keyed by the property named in the
            // lambda.
            get => GetFromStore(() => this.TextDocument);
            set
            {
                // Stores only when the reference differs, so reassigning the same document raises
                // no change notification.
                if (this.TextDocument != value)
                {
                    this.SetToStore(() => this.TextDocument, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the caret location on the script document
        /// </summary>
        internal CaretLocation CaretLocation
        {
            get => this.GetFromStore(() => this.CaretLocation);
            set => this.SetToStore(() => this.CaretLocation, value);
        }

        /// <summary>
        /// Gets or sets the script content
        /// </summary>
        public string Script
        {
            // Returns the cached copy, which the TextChanged handler refreshes on every edit,
            // instead of reading the document.
            get => this.backupTextContent;

            set
            {
                // A null value is ignored, leaving both the cache and the document unchanged.
                if (value != null)
                {
                    // Setting the document text raises TextChanged, which refreshes the cache
                    // again, marks the document dirty and raises ScriptModified.
                    this.backupTextContent = value;
                    this.TextDocument.Text = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Editor pane is visible or not
        /// </summary>
        public bool IsVisible
        {
            get => this.GetFromStore(() => this.IsVisible);
            set => this.SetToStore(() => this.IsVisible, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether user can edit the script 
        /// </summary>
        public bool ReadOnly
        {
            get => this.GetFromStore(() => this.ReadOnly);
            set
            {
                // Stores the flag first so that SetReadOnly, and a later
                // UpdateAssociateTextEditor, apply the same value to the editor.
                this.SetToStore(() => this.ReadOnly, value);
                this.SetReadOnly(value);
                this.IsVisible = !value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the text document can undo the last operation
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return this.TextDocument.UndoStack.CanUndo;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the text document can execute last undone operation
        /// </summary>
        public bool CanRedo
        {
            get
            {
                return this.TextDocument.UndoStack.CanRedo;
            }
        }

        /// <summary>
        /// Gets the number of redo-able items in the undo stack.
        /// </summary>
        public int RedoItemCount
        {
            get
            {
                // The undo stack exposes no count, so its private field is read by name; if
                // GetField finds no such field it returns null and the next line throws.
                FieldInfo info = typeof(UndoStack).GetField("redostack", BindingFlags.NonPublic | BindingFlags.Instance);
                return ((ICSharpCode.AvalonEdit.Utils.Deque<IUndoableOperation>)info.GetValue(this.TextDocument.UndoStack)).Count;
            }
        }

        /// <summary>
        /// Gets the number of undo-able items in the undo stack.
        /// </summary>
        public int UndoItemCount
        {
            get
            {
                // Reads the private undo field by name, like RedoItemCount, and has the same
                // dependence on that field existing.
                FieldInfo info = typeof(UndoStack).GetField("undostack", BindingFlags.NonPublic | BindingFlags.Instance);
                return ((ICSharpCode.AvalonEdit.Utils.Deque<IUndoableOperation>)info.GetValue(this.TextDocument.UndoStack)).Count;
            }
        }

        /// <summary>
        /// Gets or sets the BookmarkManagerVM of this ScriptEditorControlVM
        /// </summary>
        public BookmarkManagerVM BookmarkManagerVM { get; set; }

        /// <summary>
        /// Gets or sets the HighlightingManager used in the editor
        /// </summary>
        public HighlightingManager HighlightingManager { get; set; }

        /// <summary>
        /// Gets or sets the view model used to find and replace
        /// </summary>
        public FindReplaceHandlerVM FindReplaceHandlerVM { get; set; }

        /// <summary>
        /// Gets or sets the goto line handler view model
        /// </summary>
        internal GotoLineHandlerVM GotoLineHandlerVM { get; set; }

        /// <summary>
        /// Gets the global data blocks
        /// </summary>
        public IntellisenseDataBlock GlobalIntellisenseDataBlock
        {
            get
            {
                if (this.codeCompletionDataProvider != null)
                {
                    return this.codeCompletionDataProvider.SelfGlobalIntellicenseData;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the Stringfont to display text
        /// </summary>
        public string Font
        {
            get
            {
                // Falls back to the localized default font when no preference instance exists.
                if (ApplicationPreference.Instance != null)
                {
                    return ApplicationPreference.Instance.ScriptEditorFont;
                }

                return LocalizingResources.FontFamily_Consolas;
            }
        }

        /// <summary>
        /// Gets the float font size to display text
        /// </summary>
        public float FontSize
        {
            get
            {
                // Falls back to size 10 when no preference instance exists.
                if (ApplicationPreference.Instance != null)
                {
                    return ApplicationPreference.Instance.ScriptEditorFontSize;
                }

                return 10;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document is dirty
        /// </summary>
        public bool IsDirty
        {
            get;
            set;
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ScriptEditorControlVM class.
        /// </summary>
        public ScriptEditorControlVM()
        {
            // The TextChanged handler is attached to this document only, the one created here.
            this.TextDocument = new TextDocument();
            this.TextDocument.TextChanged += this.TextDocument_TextChanged;
            this.BookmarkManagerVM = new BookmarkManagerVM();
            this.colorizer = new TextDocumentColorizer();
            // A new view model starts out dirty.
            this.IsDirty = true;

            // code completion
            this.codeCompletionDataProvider = new CodeCompletionDataProvider(this) { TextDocument = this.TextDocument };

            this.FindReplaceHandlerVM = new FindReplaceHandlerVM();
            this.GotoLineHandlerVM = new GotoLineHandlerVM();

            this.Comment = new DelegateCommand(() => { this.CommentText(); });
            this.Uncomment = new DelegateCommand(() => { this.UncommentText(); });
            this.Cut = new DelegateCommand(() => { this.CutText(); });
            this.Copy = new DelegateCommand(() => { this.CopyText(); });
            this.Paste = new DelegateCommand(() => { this.PasteText(); });
            this.Delete = new DelegateCommand(() => { this.DeleteText(); });

            // This subscription lets font preference changes reach the bindings of this view
            // model.
            ApplicationPreference.Instance.ApplicationPreferenceChanged += this.ApplicationPreference_Changing;
        }

        /// <summary>
        /// Start update of the code completion provider
        /// </summary>
        public void Initialize()
        {
            this.codeCompletionDataProvider.StartUpdate();
        }

        /// <summary>
        /// Handle with ApplicationPreferenceChanged event.
        /// </summary>
        /// <param name="sender">the control sending the event</param>
        /// <param name="e">data for the event</param>
        private void ApplicationPreference_Changing(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            // Only the two font preferences are forwarded; other preference changes are ignored.
            switch (e.ChangedPropertyName)
            {
                case nameof(ApplicationPreference.ScriptEditorFontSize):
                    this.RaisePropertyChanged(() => this.FontSize);
                    break;

                case nameof(ApplicationPreference.ScriptEditorFont):
                    this.RaisePropertyChanged(() => this.Font);
                    break;

                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Updates the associated text editor of this ScriptEditorControlVM.
        /// The selection and vertical scroll position of the previous editor are restored when the document of the new editor changes.
        /// </summary>
        /// <param name="textEditor">The text editor to associate with this view model</param>
        internal void UpdateAssociateTextEditor(TextEditor textEditor)
        {
            // Selection and scroll offset default to zero when no editor was associated before.
            int selectionStart = 0;
            int selectionLength = 0;
            double verticalScrollOffset = 0;
            // The state is read from the outgoing editor before the field is overwritten.
            if (this.editor != null)
            {
                selectionStart = this.editor.SelectionStart;
                selectionLength = this.editor.SelectionLength;
                verticalScrollOffset = ((IScrollInfo)this.editor.TextArea).VerticalOffset;
            }

            this.editor = textEditor;
            // The handler captures the saved values, so every later document change on this editor
            // reapplies the same selection and scroll position.
            this.editor.DocumentChanged += (sender, e) =>
            {
                // The start is applied only if it fits the new text; with a saved start of 120 and
                // a new text of 100 characters, the start is left as it is.
                if (selectionStart <= this.editor.Text.Length)
                {
                    this.editor.SelectionStart = selectionStart;
                }

                if (selectionStart + selectionLength <= this.editor.Text.Length)
                {
                    this.editor.SelectionLength = selectionLength;
                }

                ((IScrollInfo)this.editor.TextArea).SetVerticalOffset(verticalScrollOffset);
            };

            // Completion has to point at the new editor before its update restarts.
            this.codeCompletionDataProvider.TextEditor = textEditor;

            // restart the structure update
            this.codeCompletionDataProvider.StartUpdate();

            // Applies the stored read-only flag, because SetReadOnly does nothing while no editor
            // is associated.
            this.SetReadOnly(this.ReadOnly);

            // add the colorizer
            this.editor.TextArea.TextView.LineTransformers.Add(this.colorizer);

            // hand the editor and colorizer to find and replace
            this.FindReplaceHandlerVM.Editor = this.editor;
            // Find/replace marks its matches through the same colorizer that the text view uses.
            this.FindReplaceHandlerVM.TextDocumentColorizer = this.colorizer;

            // Add the goto function to the editor
            this.GotoLineHandlerVM.Editor = this.editor;
        }

        /// <summary>
        /// call the update function of code completion data provider
        /// </summary>
        internal void UpdateCodeCompletionDataProvider()
        {
            this.codeCompletionDataProvider.RequestUpdate();
        }

        /// <summary>
        /// Generate all the possible code completion data
        /// </summary>
        /// <param name="textArea">The text area</param>
        /// <param name="preSelectionString">The presection string of completion window</param>
        /// <returns>The code completion data list</returns>
        internal ICompletionData[] GenerateCompletionData(TextArea textArea, out string preSelectionString)
        {
            return this.codeCompletionDataProvider.GenerateCompletionData(textArea, out preSelectionString);
        }

        /// <summary>
        /// Updates the list of script data blocks
        /// </summary>
        /// <param name="dynamicDataBlockSet">list of dynamic data blocks</param>
        public void UpdateDataBlockSet(IList<IntellisenseDataBlock> dynamicDataBlockSet)
        {
            if (this.codeCompletionDataProvider != null)
            {
                this.codeCompletionDataProvider.UpdateDataBlockSet(dynamicDataBlockSet);
            }
        }

        /// <summary>
        /// Sets the data block for functions, lib and variables declared in ScanMaster Designer
        /// </summary>
        /// <param name="dataBlock">data block containg functions, libraries and variables</param>
        public void SetGlobalScriptData(IntellisenseDataBlock dataBlock)
        {
            if (this.codeCompletionDataProvider != null)
            {
                this.codeCompletionDataProvider.GlobalIntellicenseDataBlock = dataBlock;
            }
        }

        /// <summary>
        /// Retrieves the list of insight data
        /// </summary>
        /// <param name="textArea">The text area element</param>
        /// <param name="commitKey">Key that trigger the insight window</param>
        /// <param name="overloadNumber">Overload number</param>
        /// <returns>Returns the list of insight data</returns>
        internal List<CodeCompletionItemInsightData> GetInsightItemList(TextArea textArea, char commitKey, out int overloadNumber)
        {
            // Defaults: no overload selected and no parameter index found yet.
            overloadNumber = 0;
            int parameterIndex = -1;
            bool isParameterIndexInvalid = false;
            List<CodeCompletionItemInsightData> insightItemList = new List<CodeCompletionItemInsightData>();
            // The lookup starts one character before the caret, on the key just typed, and is
            // clamped to zero at the start of the document.
            int currentOffset = (textArea.Caret.Offset > 0) ? textArea.Caret.Offset - 1 : 0;
            Collection<string> fullNamespace = ScriptIntellisenseHelper.GetFullNamespaceOfFunction(textArea.Document.Text, currentOffset, commitKey.ToString(), ref parameterIndex, ref isParameterIndexInvalid);

            // Insight is offered only when a name path was found around the caret and the
            // parameter index is valid and non-negative.
            if (fullNamespace.Count > 0 && !isParameterIndexInvalid && fullNamespace != null && fullNamespace.Count > 0 && parameterIndex >= 0)
            {
                // Add all insight items for functions and subfunctions(libraries).
                IntellisenseDataBlock dataBlock = ScriptIntellisenseHelper.FilterAccordingToCaretPos(
                    this.codeCompletionDataProvider.GlobalIntellicenseDataBlock,
                    this.codeCompletionDataProvider.UserVariableList,
                    this.codeCompletionDataProvider.UserFunctionList,
                    textArea.Caret.Offset,
                    this.TextDocument);

                // Lookup order: declared variable, then library, then user function, then the
                // combined data block set; the first match returns, and name comparisons ignore
                // case.
                foreach (ScanScriptVariable variable in dataBlock.VariableSet)
                {
                    if (string.Compare(variable.VariableName, fullNamespace[fullNamespace.Count - 1], StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // A variable is replaced by its type name, so members are looked up on the
                        // type.
                        string containerName = variable.VariableType;
                        fullNamespace[fullNamespace.Count - 1] = containerName;
                        insightItemList.AddRange(ScriptIntellisenseHelper.GetInsightData(this.codeCompletionDataProvider.CumiliativeDataBlockSet, fullNamespace));

                        // Start new function overload number identification only when comma operator is pressed.
                        if (commitKey == ',')
                        {
                            // A comma moves to the next parameter, so the index is incremented
                            // before the overload that fits it is chosen.
                            overloadNumber = ScriptIntellisenseHelper.GetDefaultOverloadNumber(this.codeCompletionDataProvider.CumiliativeDataBlockSet, fullNamespace, ++parameterIndex);
                        }

                        return insightItemList;
                    }
                }

                foreach (ScanScriptLibrary lib in dataBlock.LibrarySet)
                {
                    if (string.Compare(lib.Name, fullNamespace[fullNamespace.Count - 1], StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        insightItemList.AddRange(dataBlock.GetInsightData(fullNamespace));
                        return insightItemList;
                    }
                }

                // User functions are matched only for an unqualified name, with no dotted prefix.
                if (fullNamespace.Count == 1)
                {
                    ScanScriptFunction[] userFunctions = this.codeCompletionDataProvider.UserFunctionList;
                    if (userFunctions != null)
                    {
                        foreach (ScanScriptFunction function in userFunctions)
                        {
                            if (string.Compare(function.Name, fullNamespace[0], StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                insightItemList.AddRange(function.GetFunctionOverloadInsightData());

                                // Start new function overload number identification only when comma operator is pressed.
                                if (commitKey == ',')
                                {
                                    // A comma moves to the next parameter here too, so the index
                                    // is incremented first.
                                    overloadNumber = function.GetDefaultOverloadNumber(++parameterIndex);
                                }

                                return insightItemList;
                            }
                        }
                    }
                }

                // Add insight items for half success case.
                insightItemList.AddRange(ScriptIntellisenseHelper.GetInsightData(this.codeCompletionDataProvider.CumiliativeDataBlockSet, fullNamespace));

                // Start new function overload number identification only when comma operator is pressed.
                if (commitKey == ',')
                {
                    overloadNumber = ScriptIntellisenseHelper.GetDefaultOverloadNumber(this.codeCompletionDataProvider.CumiliativeDataBlockSet, fullNamespace, ++parameterIndex);
                }

                return insightItemList;
            }

            // Returns null, not an empty list, when no function context is found at the caret.
            return null;
        }

        /// <summary>
        /// Appends the script
        /// </summary>
        /// <param name="script">The source script</param>
        public void AppendText(string script)
        {
            // The newline puts the appended script on a line of its own, so an empty document gets
            // a blank first line.
            this.TextDocument.Insert(this.TextDocument.TextLength, "\n" + script);
        }

        /// <summary>
        /// Gets the list of user defined functions in the editor content
        /// </summary>
        /// <returns>The collection of function info</returns>
        public ScanScriptFunction[] GetUserFunctionList()
        {
            if (this.codeCompletionDataProvider != null)
            {
                return this.codeCompletionDataProvider.UserFunctionList;
            }

            return null;
        }

        /// <summary>
        /// Undoes the number of operations from the top of the undo stack.
        /// </summary>
        /// <param name="numberOfLevels">The number of operations to undo</param>
        public void UndoMultiple(int numberOfLevels)
        {
            for (int i = 0; i < numberOfLevels; i++)
            {
                this.TextDocument.UndoStack.Undo();
            }
        }

        /// <summary>
        /// Redoes the number of operations from the top of the redo stack.
        /// </summary>
        /// <param name="numberOfLevels">The number of operations to redo</param>
        public void RedoMultiple(int numberOfLevels)
        {
            for (int i = 0; i < numberOfLevels; i++)
            {
                this.TextDocument.UndoStack.Redo();
            }
        }

        /// <summary>
        /// Cleans the Undo and Redo stack
        /// </summary>
        public void ClearUndoRedoStack()
        {
            this.TextDocument.UndoStack.ClearAll();
        }

        /// <summary>
        /// Add bookmark to current line
        /// </summary>
        /// <param name="lineNumber">Bookmark to add</param>
        public void AddBookmark(int lineNumber)
        {
            // Clearing first keeps at most one error indicator in the list.
            this.BookmarkManagerVM.BookmarkList.Clear();
            this.BookmarkManagerVM.BookmarkList.Add(new Bookmark
            {
                BookmarkType = BookmarkType.ErrorIndicator,
                LineNumber = lineNumber
            });
            if (this.editor != null)
            {
                this.editor.TextArea.Caret.Position = new TextViewPosition(lineNumber, 0);
                this.editor.TextArea.Caret.BringCaretToView();
            }
        }

        /// <summary>
        /// Clear All bookmarks to current line
        /// </summary>
        public void ClearBookmarks()
        {
            this.BookmarkManagerVM.BookmarkList.Clear();
        }

        /// <summary>
        /// The copy command text handler.
        /// </summary>
        public void CopyText()
        {
            this.editor.Copy();
        }

        /// <summary>
        /// The cut command text handler.
        /// </summary>
        public void CutText()
        {
            this.editor.Cut();
        }

        /// <summary>
        /// The delete command text handler.
        /// </summary>
        public void DeleteText()
        {
            if (this.editor.SelectionLength > 0)
            {
                // Does nothing when there is no selection.
                this.TextDocument.Remove(this.editor.SelectionStart, this.editor.SelectionLength);
            }
        }

        /// <summary>
        /// The paste command text handler.
        /// </summary>
        public void PasteText()
        {
            this.editor.Paste();
        }

        /// <summary>
        /// Saves the current document
        /// </summary>
        /// <param name="fileName">File name with extension</param>
        /// <returns>True if saved otherwise false</returns>
        public bool Save(string fileName)
        {
            // The given name only fills in the dialog; the file is written to whatever path the
            // user confirms.
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.FileName = fileName;
            sfd.Filter = LocalizingResources.ScriptEditor_Filter_LaserScanScript;
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // With Encoding.UTF8, File.WriteAllText writes a byte order mark before the text.
                System.IO.File.WriteAllText(sfd.FileName, this.editor.Document.Text, Encoding.UTF8);
                return true;
            }

            // Returns false when the dialog is cancelled, and nothing is written.
            return false;
        }

        /// <summary>
        /// Comments the selected lines
        /// </summary>
        public void CommentText()
        {
            Collection<DocumentLine> documentLines = this.editor.GetSelectedLines();
            StringBuilder commentedText;
            int startOffset;
            int endOffset;
            // With no selection, only the caret line is commented.
            if (documentLines.Count > 0)
            {
                commentedText = new StringBuilder();
                for (int cnt = 0; cnt < documentLines.Count; cnt++)
                {
                    DocumentLine documentLine = documentLines[cnt];
                    string line = this.TextDocument.GetText(documentLine);
                    // "--" is prepended at column 1, before any indentation, and already commented
                    // lines get a second prefix.
                    string commentedLine = string.Format(CultureInfo.InvariantCulture, "--{0}", line);
                    // The last line is appended without a newline, because the replaced range ends
                    // at that line's EndOffset, before its delimiter.
                    if (cnt == documentLines.Count - 1)
                    {
                        commentedText.Append(commentedLine);
                    }
                    else
                    {
                        // AppendLine writes Environment.NewLine, so delimiters inside the
                        // selection become that sequence.
                        commentedText.AppendLine(commentedLine);
                    }
                }

                startOffset = documentLines[0].Offset;
                endOffset = documentLines[documentLines.Count - 1].EndOffset;
                // One Replace covers all selected lines, so the edit is one document change.
                this.TextDocument.Replace(startOffset, endOffset - startOffset, commentedText.ToString());
            }
            else
            {
                int lineNumber = this.editor.TextArea.Caret.Position.Line;
                // With no selection, "--" is inserted at the start of the caret line.
                this.TextDocument.Insert(this.TextDocument.GetLineByNumber(lineNumber).Offset, "--");
            }
        }

        /// <summary>
        /// Uncomments the selected lines
        /// </summary>
        public void UncommentText()
        {
            Collection<DocumentLine> documentLines = this.editor.GetSelectedLines();
            StringBuilder unCommentText;
            int startOffset;
            int endOffset;
            // Selected lines are rebuilt as in CommentText and replaced by one Replace call.
            if (documentLines.Count > 0)
            {
                unCommentText = new StringBuilder();
                for (int cnt = 0; cnt < documentLines.Count; cnt++)
                {
                    DocumentLine documentLine = documentLines[cnt];
                    string unCommentedLine = GetCommentRemovedText(this.TextDocument.GetText(documentLine));
                    if (cnt == documentLines.Count - 1)
                    {
                        unCommentText.Append(unCommentedLine);
                    }
                    else
                    {
                        unCommentText.AppendLine(unCommentedLine);
                    }
                }

                startOffset = documentLines[0].Offset;
                endOffset = documentLines[documentLines.Count - 1].EndOffset;
                this.TextDocument.Replace(startOffset, endOffset - startOffset, unCommentText.ToString());
            }
            else
            {
                int lineNumber = this.editor.TextArea.Caret.Position.Line;
                DocumentLine documentLine = this.TextDocument.GetLineByNumber(lineNumber);
                string unCommentedLine = GetCommentRemovedText(this.TextDocument.GetText(documentLine));
                // Without a selection only the caret line is uncommented.
                this.TextDocument.Replace(documentLine, unCommentedLine);
            }
        }

        /// <summary>
        /// Starts the find window
        /// </summary>
        public void StartFind()
        {
            this.FindReplaceHandlerVM.StartFind();
        }

        /// <summary>
        /// Starts the replace window
        /// </summary>
        public void StartReplace()
        {
            this.FindReplaceHandlerVM.StartReplace();
        }

        /// <summary>
        /// Starts the goto window
        /// </summary>
        public void StartGoTo()
        {
            this.GotoLineHandlerVM.StartGotoLine();
        }

        /// <summary>
        /// Undo the last operation
        /// </summary>
        public void UndoText()
        {
            this.TextDocument.UndoStack.Undo();
        }

        /// <summary>
        /// Redo the last undone operation
        /// </summary>
        public void RedoText()
        {
            this.TextDocument.UndoStack.Redo();
        }

        /// <summary>
        /// Shut down the background processing
        /// </summary>
        public void OnRemoving()
        {
            this.codeCompletionDataProvider.ShutDown();
        }

        /// <summary>
        /// Initialize the static class
        /// </summary>
        public static void LoadDependencies()
        {
            // Script IntellisenseData Block declaration
            CodeCompletionDataProvider.LoadDefaultIntellisenseDataBlockSet();
            ScanScriptHighlightingStrategy.Init();
        }

        /// <summary>
        /// Sets the focus to text editor
        /// </summary>
        public void OnActivated()
        {
            DispatcherHelper.BeginInvokeOnMain(new Action(() =>
                {
                    if (this.editor != null)
                    {
                        // Runs later at Input priority, after the call returns; the editor gets
                        // both logical and keyboard focus.
                        this.editor.Focus();
                        System.Windows.Input.Keyboard.Focus(this.editor);
                    }
                }),
                System.Windows.Threading.DispatcherPriority.Input);
        }

        /// <summary>
        /// Sets the readonly value of text editor
        /// </summary>
        /// <param name="value">yes or no</param>
        private void SetReadOnly(bool value)
        {
            // Before an editor is associated, this does nothing; UpdateAssociateTextEditor applies
            // the stored value later.
            if (this.editor != null)
            {
                this.editor.IsReadOnly = value;

                // Action on Binding UI behaviors
                this.codeCompletionDataProvider.PauseUpdate(value);
            }
        }

        /// <summary>
        /// Gets the comment removed text
        /// </summary>
        /// <param name="line">The source line</param>
        /// <returns>The comment removed line</returns>
        private static string GetCommentRemovedText(string line)
        {
            // If the line has no letter or digit, the last index is used, so a "--" near the end
            // can still be removed.
            int code = line.Length - 1;
            for (int cnt = 0; cnt < line.Length; cnt++)
            {
                if (Char.IsLetterOrDigit(line[cnt]))
                {
                    code = cnt;
                    break;
                }
            }

            // Only the first "--" is removed, and only when it comes before the first letter or
            // digit: "  --x = 1" gives "  x = 1", "x = 1 -- note" stays unchanged, "----" gives
            // "--", and an empty line is returned as is.
            int commentLocation = line.IndexOf("--", StringComparison.Ordinal);
            if (commentLocation != -1 && code > commentLocation)
            {
                return line.Remove(commentLocation, 2);
            }

            return line;
        }

        /// <summary>
        /// Text Document Text changed handler
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event arguments</param>
        private void TextDocument_TextChanged(object sender, EventArgs e)
        {
            // The cache is refreshed before listeners run, so ScriptModified handlers read the new
            // text through Script.
            this.backupTextContent = this.TextDocument.Text;

            // Update the document and CC data base on the new text
            this.UpdateCodeCompletionDataProvider();

            // Mark as Dirty
            this.IsDirty = true;

            if (this.ScriptModified != null)
            {
                this.ScriptModified(this, new EventArgs());
            }
        }
    }
}

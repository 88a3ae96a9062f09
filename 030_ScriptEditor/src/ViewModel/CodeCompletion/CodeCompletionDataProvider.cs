using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ScriptEditor.ViewModel;
using ScriptEditor.Intellisense;

namespace ScriptEditor.ViewModel.CodeCompletion
{
    internal class CodeCompletionDataProvider
    {
        /// <summary>
        /// Provides intellisense support/data for scanmaster scripting in
        /// ScriptEditor. Maintains an in-memory cache of intellisense data.
        /// Periodically updates the in-memory cache, based on user modifications.
        /// Provides logic for determining whether intellisense is appropriate
        /// in a given scenario, and also provides logic for intellisense suppression
        /// (under certain circumstances).
        /// </summary>

        #region Constructor.
        public CodeCompletionDataProvider(ScriptEditorControlVM scriptEditorControler)
        {
            this.scriptEditorControler = scriptEditorControler;
            currentUserVariableList = new List<ScanScriptVariable>();
            currentFunctionOverloadList = new List<ScanScriptFunctionOverload>();
            LoadDefaultIntellisenseDataBlockSet();
            CommitChangesToIntellisenseBlockSet();
        }
        #endregion

        #region Vars.
        private Thread intellisenceUpdatingThread;
        private bool intellisenceNeedToUpdate;
        private bool abortIntellisenseUpdateThread;
        private bool pauseIntellisenseUpdateThread;
        private IntellisenseDataBlock globalIntellicenseDataBlock;
        private static object defaultIntellisenseDataBlockSetLock = new object(); // *** Lock.
        private static Collection<IntellisenseDataBlock> defaultIntellisenseDataBlockSet;
        private ScanScriptVariable[] userVariableList = new ScanScriptVariable[0];
        private ScanScriptFunction[] userFunctionList = new ScanScriptFunction[0];
        private bool backupTextContentNeedToUpdate;
        private string backupTextContent;
        private ScriptEditorControlVM scriptEditorControler;
        private Collection<IntellisenseDataBlock> dynamicIntellisenseDataBlockSet = new Collection<IntellisenseDataBlock>();
        private Collection<IntellisenseDataBlock> cumiliativeDataBlockSet = new Collection<IntellisenseDataBlock>();
        private List<ScanScriptVariable> currentUserVariableList;
        private List<ScanScriptFunctionOverload> currentFunctionOverloadList;
        #endregion

        #region Properties.
        public TextEditor TextEditor { get; set; }
        public TextDocument TextDocument { get; set; }

        public IntellisenseDataBlock SelfGlobalIntellicenseData
        {
            get
            {
                // Need to update the backup to ensure an up-to-date
                // intellisense symbol table for this operation.
                UpdateBackupTextContent();
                // This runs synchronously on the caller's thread. If the script is dirty it
                // rebuilds the user lists from the fresh backup before they are filtered.
                UpdateIntellisence();

                // Filtering [for some miracle] due to caret position.
                IntellisenseDataBlock filteredDataBlock = ScriptIntellisenseHelper.FilterAccordingToCaretPos(globalIntellicenseDataBlock, userVariableList, userFunctionList, TextDocument.TextLength, TextDocument);
                foreach (var item in filteredDataBlock.VariableSet)
                {
                    if (item.VarScope == Scope.Global)
                    {
                        // Global variables and all function overloads get StartIndex -1 on the
                        // filtered objects. Whether this affects the cached entries depends on
                        // FilterAccordingToCaretPos.
                        item.StartIndex = -1;
                    }
                }
                foreach (var item in filteredDataBlock.FunctionSet)
                {
                    foreach (var funcOverload in item.FunctionOverloads)
                    {
                        funcOverload.StartIndex = -1;
                    }
                }
                return filteredDataBlock;
            }
        }

        /// <summary>
        /// GlobalIntellicenseDataBlock.
        /// </summary>
        public IntellisenseDataBlock GlobalIntellicenseDataBlock
        {
            get
            {
                return globalIntellicenseDataBlock;
            }
            set
            {
                globalIntellicenseDataBlock = value;
                UpdateBackupTextContent();
                UpdateIntellisence();
            }
        }

        /// <summary>
        /// Synchronously gets the user variable list.
        /// Ensures that what is returned up-to-date.
        /// </summary>
        public ScanScriptVariable[] UserVariableList
        {
            get
            {
                // Ensure up-to-date.
                userVariableList = UpdateUserVariableList(TextDocument);
                return userVariableList;
            }
        }

        /// <summary>
        /// Synchronously gets the user function list.
        /// </summary>
        public ScanScriptFunction[] UserFunctionList
        {
            get
            {
                userFunctionList = UpdateUserFunctionList(TextDocument);
                return userFunctionList;
            }
        }

        /// <summary>
        /// Exposes the cumulative data block set.
        /// </summary>
        public Collection<IntellisenseDataBlock> CumiliativeDataBlockSet
        {
            get { return cumiliativeDataBlockSet; }
        }

        public ScanScriptVariable[] ProjectVariableList
        {
            get
            {
                List<ScanScriptVariable> projectVars = new List<ScanScriptVariable>();
                foreach (IntellisenseDataBlock block in cumiliativeDataBlockSet)
                {
                    if (block.VariableSet != null && block.VariableSet.Count > 0)
                    {
                        projectVars.AddRange(block.VariableSet);
                    }
                }
                return projectVars.ToArray();
            }
        }

        #endregion

        #region Methods.
        /// <summary>
        /// Immidately flags that the cache should be updated at the next
        /// cycle of the update thread.
        /// </summary>
        public void RequestUpdate()
        {
            pauseIntellisenseUpdateThread = false;
            backupTextContentNeedToUpdate = true;
            // Only the backup flag is raised here. The updater thread copies the text on the UI
            // thread, and that copy raises intellisenceNeedToUpdate in turn.
            intellisenceNeedToUpdate = false;
        }

        /// <summary>
        /// Starts the update thread.
        /// </summary>
        public void StartUpdate()
        {
            pauseIntellisenseUpdateThread = false;
            abortIntellisenseUpdateThread = false;
            backupTextContentNeedToUpdate = false;
            intellisenceNeedToUpdate = false;
            UpdateBackupTextContent();
            // Only one updater thread is ever created. Calling StartUpdate again only resets the
            // flags and refreshes the backup.
            if (intellisenceUpdatingThread == null)
            {
                intellisenceUpdatingThread = new Thread(new ThreadStart(IntellisenceUpdater));
                intellisenceUpdatingThread.Name = "Intellisence Updater Thread";
                intellisenceUpdatingThread.IsBackground = true;
                intellisenceUpdatingThread.Start();
            }
        }

        /// <summary>
        /// Pauses or unpauses the update thread.
        /// </summary>
        public void PauseUpdate(bool pause)
        {
            pauseIntellisenseUpdateThread = pause;
        }

        /// <summary>
        /// Returns an array of completion data to be passed to the
        /// code completion data provider.
        /// </summary>
        public ICompletionData[] GenerateCompletionData(TextArea textArea, out string preSelectionString)
        {
            if (CanGenerateCompletionData(textArea))
            {
                // Get the entity list and return any matching completion data.
                // From here, preSelection string can be passed back to the 
                // completion window, so that, after opening completion window
                // (for 'dot completion'), we can automatically select the
                // item in question, e.g.: main_table.|a_selectable_item(
                preSelectionString = string.Empty;
                int preSelectionStringLength = 0;
                Collection<string> entityList = ScriptIntellisenseHelper.GetEntitiesBesideControlSpace(textArea.Document.Text, textArea.Caret.Offset,
                                                preSelectionStringLength, ref preSelectionString);
                if (entityList != null && entityList.Count > 0) // Something is before the period.
                {
                    bool globalVariableFlag = false;
                    // globalVariableFlag is always false at this point, so the scope lookup always
                    // runs.
                    if (!globalVariableFlag)
                    {
                        // check to see if its a global variable.
                        IntellisenseDataBlock scopeBlock = ScriptIntellisenseHelper.FilterAccordingToCaretPos(globalIntellicenseDataBlock, userVariableList, userFunctionList, textArea.Caret.Offset, TextDocument);
                        foreach (ScanScriptVariable item in scopeBlock.VariableSet)
                        {
                            if (String.Compare(item.VariableName, entityList[entityList.Count - 1], StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // if it is a global variable its type will be returned.
                                globalVariableFlag = true;
                                // The last entity is replaced by the variable's type, so member
                                // completion resolves against that type rather than the name. For
                                // example, "t." where t is a Table becomes "Table".
                                entityList[entityList.Count - 1] = item.VariableType;
                                break;
                            }
                        }

                        // A library matched by name returns its own sorted members at once and
                        // skips the general entity lookup.
                        foreach (ScanScriptLibrary scanScriptLibrary in scopeBlock.LibrarySet)
                        {
                            if (String.Compare(scanScriptLibrary.Name, entityList[entityList.Count - 1], StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Library properties and functions are populated.
                                globalVariableFlag = true;
                                List<CodeCompletionData> dataList = new List<CodeCompletionData>();
                                foreach (ScanScriptProperty item in scanScriptLibrary.PropertySet)
                                {
                                    dataList.Add(new CodeCompletionData(item.Name, item.Description,
                                                                        item.ImageKey));
                                }

                                foreach (ScanScriptFunction function in scanScriptLibrary.FunctionSet)
                                {
                                    dataList.Add(new CodeCompletionData(function.Name, function.Description,
                                                                        function.ImageKey));
                                }

                                dataList.Sort(delegate(CodeCompletionData first, CodeCompletionData second)
                                    {
                                        return string.Compare(first.Text, second.Text, StringComparison.OrdinalIgnoreCase);
                                    });
                                var dataArray = dataList.ToArray();
                                return dataArray;
                            }
                        }
                    }
                    // Project and built-in variables are tried only when no scoped user variable
                    // or library matched.
                    if (!globalVariableFlag)
                    {
                        // check to see if its a project variable
                        foreach (ScanScriptVariable item in ProjectVariableList)
                        {
                            if (String.Compare(item.VariableName, entityList[entityList.Count - 1], StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                globalVariableFlag = true;
                                entityList[entityList.Count - 1] = item.VariableType;
                                break;
                            }
                        }
                    }

                    List<CodeCompletionData> dataList2 = new List<CodeCompletionData>();
                    
                    IEnumerable<CodeCompletionData> filteredData = ScriptIntellisenseHelper.GetCompletionDataForEntities(CumiliativeDataBlockSet, entityList);
                    if (filteredData != null)
                        dataList2 = new List<CodeCompletionData>(filteredData);

                    dataList2.Sort(delegate(CodeCompletionData first, CodeCompletionData second)
                    {
                        return string.Compare(first.Text, second.Text, StringComparison.OrdinalIgnoreCase);
                    });
                    var items = dataList2.ToArray();
                    return items;
                }
                else // Nothing is before the period.
                {
                    List<CodeCompletionData> dataList = new List<CodeCompletionData>();
                    // First the variables already 'blocked'.
                    dataList.AddRange(ScriptIntellisenseHelper.GetCompletionData(CumiliativeDataBlockSet));
                    // Then the user variables and functions.
                    IntellisenseDataBlock scopeBlock = ScriptIntellisenseHelper.FilterAccordingToCaretPos(GlobalIntellicenseDataBlock, userVariableList, userFunctionList, textArea.Caret.Offset, TextDocument);
                    foreach (ScanScriptVariable item in scopeBlock.VariableSet)
                    {
                        if (item.VarScope == Scope.Global)
                        {
                            CodeCompletionData data = new CodeCompletionData(item.VariableName,
                                string.Format(CultureInfo.InvariantCulture, "{0}: {1}", "Global Variable ", item.Description),
                                ImageType.ScanScriptVariable);
                            dataList.Add(data);
                        }
                        else if (item.VarScope == Scope.Local)
                        {
                            CodeCompletionData data = new CodeCompletionData(item.VariableName,
                                string.Format(CultureInfo.InvariantCulture, "{0}: {1}", "Local Variable ", item.Description),
                                ImageType.ScanScriptVariable);
                            dataList.Add(data);

                        }
                    }
                    foreach (ScanScriptFunction function in scopeBlock.FunctionSet)
                    {
                        dataList.Add(new CodeCompletionData(function.Name, function.GetFunctionDescription(), ImageType.ScanScriptFunction));
                    }
                    foreach (ScanScriptLibrary library in scopeBlock.LibrarySet)
                    {
                        dataList.Add(new CodeCompletionData(library.Name, 
                            string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Global Variable ", "Table"), ImageType.ScanScriptVariable));
                    }
                    dataList.Sort(delegate(CodeCompletionData first, CodeCompletionData second)
                    {
                        return string.Compare(first.Text, second.Text, StringComparison.OrdinalIgnoreCase);
                    });
                    
                    var items = dataList.ToArray();
                    return items;
                }
            }
            else
            {
                preSelectionString = string.Empty;
                return null;
            }
        }

        /// <summary>
        /// Determines appropriate cases in which member completion data should be generated.
        /// </summary>
        /// <param name="textArea">The current textarea.</param>
        /// <returns>A boolean indicating whether member completion data should be generated.</returns>
        private bool CanGenerateCompletionData(TextArea textArea)
        {
            // The "> 0" test rules out offset 0. So a caret at offset 1 or 2 reads '\0' for that
            // slot, not the first character of the text.
            char caretCharMinusOne = textArea.Document.Text.Length > textArea.Caret.Offset - 1 && textArea.Caret.Offset - 1 > 0
                                ? textArea.Document.Text[textArea.Caret.Offset - 1] : '\0';
            char caretCharMinusTwo = textArea.Document.Text.Length > textArea.Caret.Offset - 2 && textArea.Caret.Offset - 2 > 0
                                ? textArea.Document.Text[textArea.Caret.Offset - 2] : '\0';

            string previousWord = ScriptIntellisenseHelper.GetLastWord(textArea.Document.Text, textArea.Caret.Offset);
            bool generateFlag = true;

            // Either check can clear generateFlag, and the comment and string checks below never
            // set it back. This means completion runs only when all of them allow it.
            if (!NotNearIntellisenseSuppressingArrangement(previousWord, caretCharMinusTwo, caretCharMinusOne))
            {
                generateFlag = false;
            }

            #region Suppression based on comments and lines.
            int lastNonCommentStart = -1;
            int lastNonCommentEnd = -1;
            int caretPos = textArea.Caret.Offset;
            if (caretPos > textArea.Document.Text.Length)
                caretPos = textArea.Document.Text.Length;

            int currentLoopStartIndex = 0;
            int currentLoopEndIndex = 0;
            while (true)
            {
                int blockCommentStart = -1;
                int blockCommentEnd = -1;

                // The "--[[" and "]]" scans each keep their own cursor and always search only up
                // to the caret. Each match moves its cursor one past the match start, so the loop
                // ends once neither marker is found again. What is left is the last opener and the
                // last closer before the caret.
                if (caretPos - currentLoopStartIndex >= 4)
                    blockCommentStart = textArea.Document.Text.IndexOf("--[[", currentLoopStartIndex, caretPos - currentLoopStartIndex,
                                                                       StringComparison.Ordinal);

                if (caretPos - currentLoopEndIndex >= 2)
                    blockCommentEnd = textArea.Document.Text.IndexOf("]]", currentLoopEndIndex, caretPos - currentLoopEndIndex,
                                                                       StringComparison.Ordinal);

                if (blockCommentEnd == -1 && blockCommentStart == -1)
                    break;

                if (blockCommentStart != -1)
                {
                    lastNonCommentStart = blockCommentStart;
                    currentLoopStartIndex = blockCommentStart + 1;
                }
                if(blockCommentEnd != -1)
                {
                    lastNonCommentEnd = blockCommentEnd;
                    currentLoopEndIndex = blockCommentEnd + 1;
                }
            }

            // The caret counts as inside a block comment when the last "--[[" before it starts
            // after the last "]]". For example, an opener at 10 and a closer at 4 give 10 > 4, so
            // completion is suppressed. With no closer at all, lastNonCommentEnd stays -1, so any
            // opener wins.
            if (lastNonCommentStart != -1 && lastNonCommentStart > lastNonCommentEnd)
            {
                // We are currently within a '--[[' ... ']]'  block.
                generateFlag = false;
            }
            else
            {
                DocumentLine line = textArea.Document.GetLineByOffset(textArea.Caret.Offset);
                // Caret.Column is 1-based, so on a line of length 8 with the caret at column 9 the
                // take is clamped to 8. This keeps GetText inside the line.
                int lineLength = textArea.Caret.Column > line.Length ? line.Length : textArea.Caret.Column;
                // Any "--" between the line start and the caret turns completion off. A "--"
                // inside a string on the same line also counts.
                if (textArea.Document.GetText(line.Offset, lineLength).IndexOf("--", StringComparison.OrdinalIgnoreCase) >= 0) // this condition is critical.
                {
                    generateFlag = false;
                }
            }
            #endregion

            #region Suppression based on strings.
            int totalStrCount = 0;
            int searchStartOffset = textArea.Document.GetLineByOffset(textArea.Caret.Offset).Offset; // The document lines.
            int nextIndex = -1;
            while (true)
            {
                // Only the quotes on the caret's line, up to the caret, are counted. Quotes on
                // earlier lines play no part.
                nextIndex = textArea.Document.Text.IndexOf("\"", searchStartOffset, caretPos - searchStartOffset, StringComparison.Ordinal);
                if (nextIndex == -1)
                    break;
                ++totalStrCount;
                searchStartOffset = nextIndex + 1;
            }

            // Escaped quotes are counted like any others.
            if (totalStrCount % 2 == 1)
            {
                // We are after an odd number of '"'s, so we are inside an open string.
                generateFlag = false;
            }
            #endregion

            return generateFlag;
        }
        /// <summary>
        /// Removes all entries from the dynamic intellisense block set.
        /// </summary>
        internal void ClearDynamicIntellisenseDataBlock()
        {
            dynamicIntellisenseDataBlockSet.Clear();
        }

        /// <summary>
        /// Wipes and then repopulates the cumulative data block set.
        /// </summary>
        internal void CommitChangesToIntellisenseBlockSet()
        {
            // The static defaults always come first, then the dynamic blocks, in the order they
            // were added.
            cumiliativeDataBlockSet.Clear();
            foreach (var item in defaultIntellisenseDataBlockSet)
            {
                cumiliativeDataBlockSet.Add(item);
            }
            foreach (var item in dynamicIntellisenseDataBlockSet)
            {
                cumiliativeDataBlockSet.Add(item);
            }
        }

        internal void UpdateDataBlockSet(IList<IntellisenseDataBlock> dynamicDataBlockset)
        {
            ClearDynamicIntellisenseDataBlock();
            foreach (var item in dynamicDataBlockset)
            {
                dynamicIntellisenseDataBlockSet.Add(item);
            }
            CommitChangesToIntellisenseBlockSet();
        }

        /// <summary>
        /// Shuts down code completion.
        /// </summary>
        internal void ShutDown()
        {
            // Sets the flag only. The thread ends on its next check, which can be up to one 200 ms
            // sleep later.
            abortIntellisenseUpdateThread = true;
        }

        /// <summary>
        /// Loads the default intellisense data from the xml file beside the
        /// application, once for all instances.
        /// </summary>
        public static void LoadDefaultIntellisenseDataBlockSet()
        {
            // The defaults are loaded once per process and shared by every provider. Later calls
            // find the set already filled and do nothing.
            lock (defaultIntellisenseDataBlockSetLock)
            {
                if (defaultIntellisenseDataBlockSet == null)
                {
                    string xmlFilePath = Path.Combine(System.Windows.Forms.Application.StartupPath, NonLocalizingResources.ScriptIntellisenseXmlFileName);
                    defaultIntellisenseDataBlockSet = new Collection<IntellisenseDataBlock>();
                    defaultIntellisenseDataBlockSet.Add(ScriptIntellisenseExports.DeserializeStaticDataBock(xmlFilePath));
                }
            }
        }
        #endregion

        #region Methods/Internal.
        /// <summary>
        /// Intellisense updating thread function.
        /// </summary>
        private void IntellisenceUpdater()
        {
            while (!abortIntellisenseUpdateThread)
            {
                // The thread polls every 200 ms. It wakes only when not paused and an update is
                // flagged, or when abort is set. The flags are plain bools with no lock or
                // volatile.
                while ((pauseIntellisenseUpdateThread || ((intellisenceNeedToUpdate == false) && (backupTextContentNeedToUpdate == false))) && !abortIntellisenseUpdateThread)
                {
                    Thread.Sleep(200);
                }

                // After the wait, abort may be set while pause is false, so one last update can
                // still run before the outer loop exits.
                if (pauseIntellisenseUpdateThread == false)
                {
                    // intellisenceNeedToUpdate is checked first. UpdateBackupTextContent sets it
                    // again, so a backup refresh is always followed by a symbol update on a later
                    // cycle.
                    if (intellisenceNeedToUpdate == true)
                    {
                        intellisenceNeedToUpdate = false;
                        UpdateIntellisence();
                    }
                    else if (backupTextContentNeedToUpdate == true)
                    {
                        backupTextContentNeedToUpdate = false;

                        // If a scripteditorcontrol form was not ever instantiated
                        // yet (no texeditor), then don't attempt to dispatch
                        // a textbox handling action -> Exception.
                        if (TextEditor != null)
                        {
                            // The document text is read on the editor's dispatcher thread. The
                            // symbol rebuild then runs on this thread on the next cycle.
                            TextEditor.Dispatcher.BeginInvoke(
                                new Action(() =>
                                    {
                                        UpdateBackupTextContent();
                                    }
                                ));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the backup textbox content.
        /// </summary>
        private void UpdateBackupTextContent()
        {
            // Need to update the intellisence after this too (backup text has changed).
            backupTextContent = this.TextDocument.Text;
            intellisenceNeedToUpdate = true;
        }

        /// <summary>
        /// Updates the intellisence data (and related). Differs from StartUpdate().
        /// </summary>
        private void UpdateIntellisence()
        {
            // The rebuild happens only when the controller reports unsaved changes. Clearing
            // IsDirty afterwards means the later Update* calls reuse currentUserVariableList and
            // currentFunctionOverloadList without rescanning.
            if (scriptEditorControler.IsDirty)
            {
                if (String.IsNullOrEmpty(backupTextContent))
                {
                    backupTextContent = string.Empty;
                }
                // The scan runs on a separate TextDocument built from the backup string, not on
                // the live editor document. This is so it can run off the UI thread.
                TextDocument textDocument = new TextDocument(backupTextContent);
                userVariableList = UpdateUserVariableList(textDocument);
                userFunctionList = UpdateUserFunctionList(textDocument);

                scriptEditorControler.IsDirty = false;
            }
        }

        /// <summary>
        /// Updates the user variable list.
        /// </summary>
        private ScanScriptVariable[] UpdateUserVariableList(TextDocument textDocument)
        {
            List<ScanScriptVariable> userVariableList = new List<ScanScriptVariable>();
            if (globalIntellicenseDataBlock != null)
            {
                userVariableList.AddRange(globalIntellicenseDataBlock.VariableSet);
                foreach (var item in globalIntellicenseDataBlock.LibrarySet)
                {
                    userVariableList.Add(new ScanScriptVariable(item.Name, Scope.Global, -1, -1, true, 
                        "Table", "User Table"));
                }
            }
            // Only update user list if textbox is being modified (when there are changes).
            if (scriptEditorControler.IsDirty)
            {
                // Want to clear the user variable list here since intellisense may not always be up-to-date.
                // We don't want to end up with duplicate types.
                currentUserVariableList.Clear();

                List<RawUserVariable> rawVarList = GetRawVarialbleList(textDocument.Text);
                int totalCount = rawVarList.Count;
                for (int i = 0; i < totalCount; i++)
                {
                    RawUserVariable rawVar = rawVarList[i];
                    if (rawVar.Local)
                    {
                        // Raw variables are processed in text order. This lets the global checks
                        // see locals and globals already declared earlier in the list.
                        DeclareLocalEntity(textDocument, currentUserVariableList, rawVar);
                    }
                    else
                    {
                        DeclareGlobalEntity(textDocument, currentUserVariableList, rawVar);
                    }
                }
            }
            if (currentUserVariableList.Count > 0)
            {
                userVariableList.AddRange(currentUserVariableList);
            }

            return userVariableList.ToArray();
        }

        public ScanScriptFunction[] UpdateUserFunctionList(TextDocument textDocument)
        {
            List<ScanScriptFunction> userFunctionList = new List<ScanScriptFunction>();

            if (globalIntellicenseDataBlock != null)
            {
                userFunctionList.AddRange(globalIntellicenseDataBlock.FunctionSet);
            }
            // Only update user list if textbox is being modified (when there are changes).
            if (scriptEditorControler.IsDirty)
            {
                currentFunctionOverloadList.Clear();

                // Occurrences of "function " found inside comments or strings are skipped below.
                // ArgumentOutOfRangeException from any single occurrence drops only that
                // occurrence.
                Collection<int> functionOccurences = ScriptIntellisenseHelper.GetAllOccurencesOfString(textDocument.Text, "function ");

                foreach (int i in functionOccurences)
                {
                    try
                    {
                        // Get the start of the line (if commented out, then ignore!!!, if inside a string, ignore!!!).
                        int lineStart = textDocument.GetLineByOffset(i).Offset;
                        if (ScriptIntellisenseHelper.InsideComments(textDocument.Text, i, lineStart) == true
                            || ScriptIntellisenseHelper.InsideString(textDocument.Text, i, lineStart) == true)
                        {
                            continue;
                        }

                        ScanScriptFunctionOverload functionOverLoad = ScriptIntellisenseHelper.GetUserFunctionOverload(textDocument.Text, i);

                        if (functionOverLoad != null)
                        {
                            currentFunctionOverloadList.Add(functionOverLoad);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
            }
            foreach (var item in currentFunctionOverloadList)
            {
                // Because multiple functions can be declared with the same name, but different
                // parameters, be sure to insert the new function overload to an existing function, if it exists.
                bool isInserted = false;
                // Matching is case-insensitive. No break is taken, so an overload is added to
                // every function with that name. The loop modifies FunctionOverloads on the
                // objects taken from globalIntellicenseDataBlock.FunctionSet, so repeated calls
                // can keep adding overloads to those shared objects.
                for (int i = 0; i < userFunctionList.Count; i++)
                {
                    if (string.Compare(userFunctionList[i].Name, item.MethodSignatureName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        userFunctionList[i].FunctionOverloads.Add(item);
                        isInserted = true;
                    }
                }
                // If this function already existed, then we don't have to add the user function since we have already
                // Added it as a function overload. So check above, see is it inserted, otherwise..
                if (!isInserted)
                {
                    ScanScriptFunction scriptFunction = new ScanScriptFunction();
                    scriptFunction.Name = item.MethodSignatureName;
                    scriptFunction.Descriptions = ScriptIntellisenseHelper.GetUserFunctionDescription();
                    scriptFunction.ImageKey = ImageType.ScanScriptFunction;
                    scriptFunction.FunctionOverloads.Add(item);
                    userFunctionList.Add(scriptFunction);
                }
            }
            return userFunctionList.ToArray();
        }

        /// <summary>
        /// Gets a raw variable list.
        /// </summary>
        private static List<RawUserVariable> GetRawVarialbleList(string textContent)
        {
            List<NonEvaluatingRegions> nonEvaluatingRegions = ScriptIntellisenseHelper.GetNonEvaluatingRegions(textContent);

            List<RawUserVariable> rawVarList = new List<RawUserVariable>();
            Regex regex = new Regex("=");// Declarations are assignments, afterall.

            // Every '=' in the text is a candidate declaration, including those in "==", "~=",
            // "<=" and ">=". The tokenizers and the non-evaluating region check decide which ones
            // become variables.
            foreach (Match m in regex.Matches(textContent))
            {
                // Get the string before and after the assignment operator (on the same line).
                int index = m.Index;
                bool local = false;
                List<List<string>> leftSide = ScriptIntellisenseHelper.TokenizeLeftSideFromFirstLevelCommas(textContent, index, nonEvaluatingRegions, ref local);
                List<List<string>> rightSide = ScriptIntellisenseHelper.TokenizeRightSideFromFirstLevelCommas(textContent, index, nonEvaluatingRegions);

                // The left side is a valid var name?
                int rightSideIndex = 0;
                for (int i = 0; i < leftSide.Count; i++)
                {
                    // Only a single-token left entry that is a valid name and sits outside
                    // comments and strings is kept. Something like "a.b = 1" has more than one
                    // token, so it is dropped.
                    if (leftSide[i].Count == 1 && ScriptIntellisenseHelper.ValidVariableName(leftSide[i][0]) && !PositionInsideNonEvaluatingRegion(nonEvaluatingRegions, index))
                    {
                        // It is valid - so add it.
                        if (i < rightSide.Count)
                        {
                            rawVarList.Add(new RawUserVariable(leftSide[i][0], rightSide[i], index, local, rightSideIndex));
                        }
                        else if (rightSide.Count > 0)
                        {
                            rawVarList.Add(new RawUserVariable(leftSide[i][0], rightSide[rightSide.Count - 1], index, local, ++rightSideIndex));
                        }
                        else
                        {
                            rawVarList.Add(new RawUserVariable(leftSide[i][0], new List<string>(), index, local, 0));
                        }
                    }
                }
            }

            return rawVarList;
        }

        private void DeclareGlobalEntity(TextDocument textDocument, List<ScanScriptVariable> userVarList, RawUserVariable userVar)
        {
            // The type is resolved before any duplicate check, so the Adjustment branches below
            // can compare types.
            string varType = GetUserVariableType(textDocument, userVar.AssociatedEntity, userVar.Position, userVar.ReturnTypeNumber);

            bool dotSupport = false;
            if (!String.IsNullOrEmpty(varType))
                dotSupport = true;

            ScanScriptVariable newVar = new ScanScriptVariable(userVar.VariableName, Scope.Global, userVar.Position, -1, dotSupport, varType, varType);
            // Checks run in this order: a project or built-in variable with the same name hides
            // the script global; then a local in scope at this position; then an earlier global.
            // Each of the last two checks can append newVar itself when the type differs, and then
            // returns true, so the add here is skipped.
            if (!GlobalExistInCanvesVars(newVar.VariableName) && !GlobalIsAlreadyDeclaredLocal(newVar, userVarList, userVar.Position) && !GlobalIsAlreadyDeclaredGlobal(newVar, userVarList) && newVar.VariableName != null)
            {
                userVarList.Add(newVar);
            }
        }

        private void DeclareLocalEntity(TextDocument textDocument, List<ScanScriptVariable> userVarList, RawUserVariable userVar)
        {
            // Get the scope of it.
            int startIndex = userVar.Position; // Local vars declaration start at their definition.
            // The local's scope runs from the assignment to the matching end found by GetEndIndex
            // on the rest of the text. If there is no match, this is past the text end: length of
            // the rest plus 10 past the position.
            int endIndex = GetEndIndex(textDocument.Text.Substring(userVar.Position, textDocument.Text.Length - userVar.Position)) + userVar.Position;

            string varType = GetUserVariableType(textDocument, userVar.AssociatedEntity, userVar.Position, userVar.ReturnTypeNumber);

            bool dotSupport = false;
            if (!String.IsNullOrEmpty(varType))
                dotSupport = true;

            ScanScriptVariable newVar = new ScanScriptVariable(userVar.VariableName, Scope.Local, startIndex, endIndex, dotSupport, varType, varType);

            // If the variable was able to be parsed, have a good feeling
            // that it's syntax is clean, so add it to the list.
            if (newVar.VariableName != null)
            {
                userVarList.Add(newVar);
            }
        }

        private static bool PositionInsideNonEvaluatingRegion(List<NonEvaluatingRegions> nonEvaluatingRegions, int position)
        {
            for (int i = 0, totalCount = nonEvaluatingRegions.Count; i < totalCount; i++)
            {
                if (position >= nonEvaluatingRegions[i].StartIndex && position <= nonEvaluatingRegions[i].EndIndex)
                {
                    return true;
                }
            }
            return false;
        }

        private string GetUserVariableType(TextDocument textDocument, Collection<string> entityList, int position, int returnTypeIndex)
        {
            // A right side of exactly "{}" makes the variable a Table.
            if (entityList != null && entityList.Count == 1 && String.Compare(entityList[0], "{}", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // found that user variable is actually declared table name!!! return 'Table'
                return "Table";
            }

            string returnType = ScriptIntellisenseHelper.GetReturnType(this.CumiliativeDataBlockSet, entityList, returnTypeIndex);
            if (!string.IsNullOrEmpty(returnType))
            {
                return returnType;
            }


            // The fallback runs only for the first return value. Multi-assignment extras with
            // index > 0 stay untyped unless GetReturnType already resolved them.
            if (entityList != null && entityList.Count > 0 && !String.IsNullOrEmpty(entityList[0]) && returnTypeIndex == 0)
            {                 
                // Check whether theres variable present in the assigned 
                // right hand side.
                foreach (IntellisenseDataBlock block in this.CumiliativeDataBlockSet)
                {
                    if (block != null)
                    {
                        foreach (ScanScriptVariable variable in block.VariableSet)
                        {
                            // If variable name matches the last string
                            // in the list (that previosly did not match
                            // anything in intellisense).
                            if (String.Compare(entityList[entityList.Count - 1], variable.VariableName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Then replace the last word in the left side list with the
                                // variable's 'true' type.
                                string var_variableType = variable.VariableType;
                                // This writes the resolved type into the caller's AssociatedEntity
                                // collection in place. Later lookups on the same raw variable see
                                // the type, not the name.
                                entityList[entityList.Count - 1] = var_variableType;

                                // Try to get the return type again (since the type
                                // may be there now, whereas it wasnt before).
                                return ScriptIntellisenseHelper.GetReturnType(this.CumiliativeDataBlockSet, entityList, returnTypeIndex);
                            }
                        }
                    }
                }

                // If we are here, variable/function must be defined earlier.
                IntellisenseDataBlock scopeBlock = ScriptIntellisenseHelper.FilterAccordingToCaretPos(
                    GlobalIntellicenseDataBlock, userVariableList, userFunctionList, position, textDocument);
                foreach (ScanScriptVariable variable in scopeBlock.VariableSet)
                {
                    if (String.Compare(entityList[entityList.Count - 1], variable.VariableName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Then replace the last word in the left side list with the
                        // variable's 'true' type.
                        string var_variableType = variable.VariableType;
                        entityList[entityList.Count - 1] = var_variableType;

                        // Try to get the return type again (since the type
                        // may be there now, whereas it wasnt before).
                        return ScriptIntellisenseHelper.GetReturnType(this.CumiliativeDataBlockSet, entityList, returnTypeIndex);
                    }
                }

                foreach (var item in scopeBlock.LibrarySet)
                {
                    if (String.Compare(entityList[entityList.Count - 1], item.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return "Table";
                    }
                }
            }
            return String.Empty;
        }

        private bool GlobalExistInCanvesVars(string newVariableName)
        {
            foreach (IntellisenseDataBlock block in this.CumiliativeDataBlockSet)
            {
                if (block != null)
                {
                    foreach (ScanScriptVariable var in block.VariableSet)
                    {
                        if (String.Compare(var.VariableName, newVariableName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            //found variable exist in canves variable list, then skip the varible declared in script editor
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        private static bool GlobalIsAlreadyDeclaredLocal(ScanScriptVariable newVar, List<ScanScriptVariable> varlist, int position)
        {
            for (int i = 0, totalCount = varlist.Count; i < totalCount; i++)
            {
                ScanScriptVariable scanScriptVariable = varlist[i];
                if (String.Compare(scanScriptVariable.VariableName, newVar.VariableName, StringComparison.OrdinalIgnoreCase) == 0 &&
                    scanScriptVariable.VarScope == Scope.Local &&
                    position >= scanScriptVariable.StartIndex &&
                    position <= scanScriptVariable.StopIndex)
                {
                    // Adjustment?
                    if (scanScriptVariable.DotSupport != newVar.DotSupport || scanScriptVariable.VariableType != newVar.VariableType)
                    {
                        // A global assignment that falls inside an enclosing local of the same
                        // name is treated as a new local entry. It keeps the old local's scope end
                        // but has a different type.
                        newVar.VarScope = Scope.Local;
                        newVar.StopIndex = scanScriptVariable.StopIndex;
                        varlist.Add(newVar);
                    }
                    return true;
                }
            }
            return false;
        }

        private static bool GlobalIsAlreadyDeclaredGlobal(ScanScriptVariable newVar, List<ScanScriptVariable> varlist)
        {
            // *** If the previous var is declared
            // ayt a global level (varlist) -> no
            // need to include it, just overwrite
            // old varlist value.
            if (varlist.Count > 0)
            {
                // Searches from the end so the latest global with that name decides. A
                // redeclaration is added only when the type or dot support changes. Otherwise the
                // earlier entry is kept.
                for (int i = varlist.Count - 1; i >= 0; i--)
                {
                    ScanScriptVariable var = varlist[i];
                    if (var.VariableName.ToUpper(CultureInfo.InvariantCulture) == newVar.VariableName.ToUpper(CultureInfo.InvariantCulture) &&
                        var.VarScope == Scope.Global)
                    {
                        // Adjustment?
                        if (var.DotSupport != newVar.DotSupport || var.VariableType != newVar.VariableType)
                        {
                            varlist.Add(newVar);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        // Want to get the nearest 'end' keyword that matches the
        // inital 'for|while|repeat|if' keyword. Comments and strings
        // are filtered out!
        private static int GetEndIndex(string text)
        {
            int index = 0;
            int endCounter = 0;
            string word = string.Empty;
            while (GetNextString(text, ref word, ref index))
            {
                // The scan starts at the declaration and counts openers negatively and
                // "end"/"until" positively. For example, "x=1 if c then end end" gives -1 then 0,
                // then 1 at the second end. That second end closes the block holding the local.
                if (word == "if" || word == "for" || word == "while" || word == "repeat")
                {
                    --endCounter;
                }
                else if (word == "end" || word == "until")
                {
                    ++endCounter;
                }

                // First endCounter that is greater than zero is the
                // matching 'end'.
                if (endCounter > 0)
                {
                    // The returned index is the scan position after the closing word's trailing
                    // delimiter.
                    return index;
                }
            }
            // If no closer is found, the scope runs past the text end. This keeps the local in
            // scope to the end of the document.
            return text.Length + 10;
        }

        private static bool GetNextString(string text, ref string word, ref int index)
        {
            string nextWord = string.Empty;
            for (int i = index; i < text.Length; i++)
            {
                // index moves one step for each character read, including the delimiter that ends
                // the word. The next call therefore resumes just past it.
                index = index + 1;
                if (text[i] != ' ' && text[i] != '\r' && text[i] != '\n' && text[i] != ')' && text[i] != '(' && text[i] != ',' &&
                     text[i] != '{' && text[i] != '}' && text[i] != ']' && text[i] != '[' && text[i] != '=' && text[i] != '\t' && text[i] != '.')
                {
                    nextWord += text[i];
                }
                else if (!String.IsNullOrEmpty(nextWord))
                {
                    word = nextWord;
                    return true;
                }
            }

            // A word at the very end of the text with no delimiter after it is never returned.
            return false;
        }

        private bool NotNearIntellisenseSuppressingArrangement(string previousWord, char previousDelimiterChar, char currentChar)
        {
            // ".." is string concatenation, so member completion is not offered after it.
            if (previousDelimiterChar == '.' && currentChar == '.')
            {
                return false;
            }

            foreach (IntellisenseDataBlock dataBlock in this.CumiliativeDataBlockSet)
            {
                // Suppression applies if the word before the caret is a keyword that is flagged
                // SuppressAutoComplete in any block.
                ScanScriptKeyword keyword = ScriptIntellisenseHelper.GetEntityInEntitySet(dataBlock.KeywordSet, previousWord) as ScanScriptKeyword;
                if (keyword != null)
                {
                    if (keyword.SuppressAutoComplete == true)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
    }
}

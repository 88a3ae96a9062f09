/*
 * Wraps one ScriptChunk from the scan project in an editor view model. Text editing, undo and
 * redo, bookmarks, search and saving are handed to a ScriptEditorControlVM that the constructor
 * creates. Edits reported by the control mark the project dirty and rebuild the undo and redo
 * history lists, which two UndoRedoHistoryVM instances show; clicking an entry there undoes or
 * redoes that many steps after a license check. Editor commands are checked twice:
 * CanExecuteEditorCommand reports whether a command is available, and ExecuteEditorCommand checks
 * rights again before acting. Name, the marking flag and deletion write straight into the
 * ScriptChunk and the project's UserScripts list, while the script text is copied back only when
 * UpdateScriptChunk is called.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.Data.Script;
using ScanMaster.ViewModel;
using ScanMaster.View;
using ScriptEditor.Intellisense;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using ScriptEditor.ViewModel;
using License = ScanMasterDesigner.License;

namespace A
{
    /// <summary>
    /// Editor tab for a single user script; the attribute names ScriptEditorView as its view.
    /// </summary>
    [DataTemplateView(typeof(ScriptEditorView))]
    internal sealed class ScriptEditorVM : EditorVMBase
    {
        #region Fields
        /// <summary>
        /// History list for undo; its click command receives a step count and undoes that many
        /// steps.
        /// </summary>
        private UndoRedoHistoryVM undoHistoryData;
        /// <summary>
        /// History list for redo, built the same way with the redo click command.
        /// </summary>
        private UndoRedoHistoryVM redoHistoryData;
        #endregion
        /// <summary>
        /// Script is assigned before ScriptModified is subscribed, so loading the text does not
        /// reach the handler or mark the project dirty. The undo stack is cleared after the text is
        /// set so history starts empty, and UpdateHistoryData runs last because it reads the
        /// control's undo and redo counts.
        /// </summary>
        public ScriptEditorVM(ScanMaster.Data.Script.ScriptChunk scriptChunk, TwoDScanProjectEditorVM scanProjectVM) : base(scanProjectVM)
        {
            this.ScriptChunk = scriptChunk;

            ScriptEditorControlVM = new ScriptEditorControlVM
            {
                ReadOnly = false
            };

            ScriptEditorControlVM.Script = scriptChunk.Script;
            ScriptEditorControlVM.ScriptModified += OnScriptEditor_ScriptModifed;

            // UndoHistoryClickCommand builds a new DelegateCommand on every read, so each history
            // list keeps the instance it receives here.
            this.undoHistoryData = new UndoRedoHistoryVM
            {
                UndoRedoHistoryClickCommand = UndoHistoryClickCommand
            };

            this.redoHistoryData = new UndoRedoHistoryVM
            {
                UndoRedoHistoryClickCommand = RedoHistoryClickCommand
            };

            this.ScriptEditorControlVM.ClearUndoRedoStack();
            this.ScriptEditorControlVM.Initialize();
            this.UpdateHistoryData();

            // Routed through the setter, which acts only when the value differs from what the
            // store currently returns, and in that case also writes the chunk and flags the
            // project dirty.
            this.IsMarkingEnabledScript = scriptChunk.IsMarkingEnabledScript;
        }

        #region Public Properties
        public ScriptChunk ScriptChunk
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads and writes the chunk's name directly; change notification is raised only on a real
        /// change, so assigning the same name does nothing.
        /// </summary>
        public override string Name
        {
            get { return this.ScriptChunk.Name; }
            set
            {
                if (this.ScriptChunk.Name != value)
                {
                    this.ScriptChunk.Name = value;
                    this.RaisePropertyChanged(() => this.Name);
                }
            }
        }

        public override EditorKind EditorType
        {
            get { return EditorKind.C; }
        }
                
        /// <summary>
        /// After a selection change, WPF is asked to requery CanExecute on all commands, so command
        /// states such as those from CanExecuteEditorCommand refresh for the newly selected editor.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;

                // Notify if we changed selection
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
        }
        /// <summary>
        /// Each read creates a fresh DelegateCommand; it is available under the script export
        /// right, and running it saves the script under its name.
        /// </summary>
        public DelegateCommand ExportCommand => new DelegateCommand(this.ExecuteExportProject, () => UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Export));

        /// <summary>
        /// Uses the project-level export right, unlike ExportCommand's script-level rule.
        /// </summary>
        public bool CanExecuteExport => UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ExportProject);

        /// <summary>
        /// Delete depends on the right to add and remove scripts, rename on the element-rename
        /// right; both select this editor before acting.
        /// </summary>
        public DelegateCommand DeleteCommand => new DelegateCommand(this.ExecuteDeleteCommand, () => UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.AddRemove));
        public DelegateCommand RenameCommand => new DelegateCommand(this.ExecuteRenameCommand, () => UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementRename));

        /// <summary>
        /// Undo and redo availability mirror the control's state and drive the Undo and Redo cases
        /// of the editor commands.
        /// </summary>
        public bool CanUndo => this.ScriptEditorControlVM.CanUndo;

        public bool CanRedo => this.ScriptEditorControlVM.CanRedo;

        public override UndoRedoHistoryVM UndoHistoryData => this.undoHistoryData;

        public override UndoRedoHistoryVM RedoHistoryData => this.redoHistoryData;

        /// <summary>
        /// The int argument is the number of steps to undo or redo.
        /// </summary>
        private DelegateCommand<int> UndoHistoryClickCommand => new DelegateCommand<int>(this.ExecuteUndoHistoryClick);

        private DelegateCommand<int> RedoHistoryClickCommand => new DelegateCommand<int>(this.ExecuteRedoHistoryClick);

        public ScriptEditorControlVM ScriptEditorControlVM
        {
            get { return this.GetFromStore(() => this.ScriptEditorControlVM); }
            set { this.SetToStore(() => this.ScriptEditorControlVM, value); }
        }

        /// <summary>
        /// The script editor has only a code view, so this always reports true and ignores writes.
        /// </summary>
        public override bool CodeViewSelected
        {
            get { return true; }
            set { }
        }
        /// <summary>
        /// True when the current user may view scripts.
        /// </summary>
        public bool IsScrptEnabled => (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.View));

        /// <summary>
        /// On a change, the flag goes to both the ScriptChunk and the property store, and the
        /// project is marked unsaved.
        /// </summary>
        public bool IsMarkingEnabledScript
        {
            get { return this.GetFromStore(() => this.IsMarkingEnabledScript); }
            set
            {
                if (value != this.IsMarkingEnabledScript)
                {
                    this.ScriptChunk.IsMarkingEnabledScript = value;
                    this.SetToStore(() => this.IsMarkingEnabledScript, value);
                    this.ScanProjectVM.ProjectEditorDirty = true;
                }
            }
        }     
        #endregion

        #region Private Event Handler
        /// <summary>
        /// Every text change marks the project unsaved and rebuilds the history lists so their
        /// lengths follow the control's stacks.
        /// </summary>
        private void OnScriptEditor_ScriptModifed(Object sender, EventArgs e)
        {
            this.ScanProjectVM.ProjectEditorDirty = true;

            this.UpdateHistoryData();
        }
                
        /// <summary>
        /// Rebuilds the history lists; unlike the modification handler it leaves the dirty flag
        /// untouched.
        /// </summary>
        private void OnScriptEditor_SelectionPositionChanged(Object sender, EventArgs e)
        {
            this.UpdateHistoryData();
        }
        #endregion Private Event Handler

        #region Private Methods
        /// <summary>
        /// The control exposes only counts, so each list is filled with one generic title per step.
        /// For example, 3 undo steps and 0 redo steps give three identical undo entries and an
        /// empty redo list.
        /// </summary>
        private void UpdateHistoryData()
         {
            String title = EMJ.ScriptEditor_ModifyScript;

            // Update undo items
            Int32 undoItemCount = this.ScriptEditorControlVM.UndoItemCount;
            String[] undoItems = new String[undoItemCount];
            for (Int32 index = 0; index < undoItemCount; ++index)
            {
                undoItems[index] = title;
            }

            Int32 redoItemCount = this.ScriptEditorControlVM.RedoItemCount;
            String[] redoItems = new String[redoItemCount]; 
            for (Int32 index = 0; index < redoItemCount; ++index)
            {
                redoItems[index] = title;
            }

            this.UndoHistoryData.UpdateHistory(undoItems);
            this.RedoHistoryData.UpdateHistory(redoItems);


        }

        /// <summary>
        /// PopupLicense gates the undo; only when it returns true are the given number of steps
        /// undone and the project marked dirty.
        /// </summary>
        private void ExecuteUndo(Int32 steps)
        {
            if (License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.UndoRedo))
            {
                this.ScriptEditorControlVM.UndoMultiple(steps);

                this.RaiseHistoryEventCommands();
            }

        }

        /// <summary>
        /// Same license gate as ExecuteUndo, applied to redoing several steps.
        /// </summary>
        private void ExecuteRedo(Int32 steps)
        {
            if (License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.UndoRedo))
            {

                this.ScriptEditorControlVM.RedoMultiple(steps);

                this.RaiseHistoryEventCommands();
            }
        }


        /// <summary>
        /// Flags the shared project services dirty after a multi-step undo or redo.
        /// </summary>
        private void RaiseHistoryEventCommands()
        {
            ScanProjectServices.ProjectEditorDirty = true;
        }

        
        
        /// <summary>
        /// The project tree's editor selection is cleared and this editor reselected before the
        /// control saves the text under the script's name.
        /// </summary>
        private void ExecuteSave()
        {
            this.ScanProjectVM.ScanProjectTreeVM.ClearEditorSelection();
            this.IsSelected = true;
            this.ScriptEditorControlVM.Save(this.Name);
        }

        /// <summary>
        /// Export is carried out as a save.
        /// </summary>
        private void ExecuteExportProject()
        {
            this.ExecuteSave();
        }

        /// <summary>
        /// Selects this editor first, as saving does, then runs the deletion, which may ask for
        /// confirmation.
        /// </summary>
        private void ExecuteDeleteCommand()
        {
            this.ScanProjectVM.ScanProjectTreeVM.ClearEditorSelection();
            this.IsSelected = true;
            this.DeleteEditor();
        }

        /// <summary>
        /// Selects this editor first, then opens the rename dialog.
        /// </summary>
        private void ExecuteRenameCommand()
        {
            this.ScanProjectVM.ScanProjectTreeVM.ClearEditorSelection();
            this.IsSelected = true;
            this.RenameEditor();
        }

        private void ExecuteUndoHistoryClick(Int32 steps)
        {
            this.ExecuteUndo(steps);
        }

        private void ExecuteRedoHistoryClick(Int32 steps)
        {
            this.ExecuteRedo(steps);
        }
        #endregion Private Methods

        #region Protected Methods

        
        /// <summary>
        /// True only while the project holds more than one script editor; for example 2 editors
        /// give true and 1 gives false.
        /// </summary>
        protected Boolean CanExecuteDelete()
        {
            return this.ScanProjectVM.ScriptEditorVMCollection.Count > 1;
        }
        
        /// <summary>
        /// SuppressDeleteMessageShowToUser skips the Yes/No prompt and counts as confirmation. On
        /// confirmation the chunk is removed from UserScripts by its index, the project is marked
        /// dirty, the control is told it is being removed, and the editor closes.
        /// </summary>
        public override void DeleteEditor()
        {
            Boolean confirmedToDelete = this.SuppressDeleteMessageShowToUser;
            if (!this.SuppressDeleteMessageShowToUser)
            {
                System.Windows.Forms.DialogResult result = MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DeleteScript, System.Windows.Forms.MessageBoxButtons.YesNo, this.Name);
                confirmedToDelete = (result == System.Windows.Forms.DialogResult.Yes);
            }
            if (confirmedToDelete)
            {
                Int32 index = this.ScanProjectVM.ScanProject.UserScripts.IndexOf(this.ScriptChunk);
                this.ScanProjectVM.ScanProject.UserScripts.RemoveAt(index);

                this.ScanProjectVM.ProjectEditorDirty = true;
                this.ScriptEditorControlVM.OnRemoving();
                this.CloseEditor();
            }
        }

        /// <summary>
        /// Shows a name dialog filled with the current name and checked by ValidateScriptName; only
        /// a confirmed dialog renames the script and marks the project dirty.
        /// </summary>
        protected override void RenameEditor()
        {
            InputBox inputBox = new InputBox
            {
                Title = MJJ.ScanMaster_EnterNewName
            };
            var inputBoxDataItem = inputBox.AddInputBoxDataItem(MJJ.Entity_Name, this.Name, this.ValidateScriptName);

            Boolean? showResult = WindowHelper.ShowDialog(inputBox);
            if (showResult.Value)
            {
                this.Name = inputBoxDataItem.Value;
                this.ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// Returns the message produced by the general name validator, replaced by the
        /// duplicate-name message when the duplicate check fails.
        /// </summary>
        private String ValidateScriptName(String value)
        {
            string errorMessage;
            if (UserTextInputValidator.IsValidShapeOrLayerEntityName(value, MJJ.Entity_Script, out errorMessage))
            {
                // The name is checked for duplicates only after the general name rules pass.
                // Keeping the current name is allowed: a match is ignored when the value equals
                // this script's own name. Comparison uses IsEqual, without case, on both sides.
                if (this.ScanProjectVM.ScanProject.UserScripts.Any(chunk => chunk.Name.IsEqual(value, true) && !this.ScriptChunk.Name.IsEqual(value, true)))
                {
                    errorMessage = MJJ.ErrorMsg_ScanProjectExplorer_ScriptNameDuplicated;
                }
            }

            return errorMessage;
        }

        #endregion rotected Methods

        #region Public Methods
        /// <summary>
        /// The project first subscribes this editor for SVI element setup. The control then
        /// receives the project's current intellisense data blocks before its own OnActivated runs,
        /// so completion reflects the project as it is now.
        /// </summary>
        public override void OnActivated()
        {

            this.ScanProjectVM.SubscrInitializeSVIElements(this);

            List<IntellisenseDataBlock> intellisenseDataBlockList = this.ScanProjectVM.GetIntellisenseDataBlocksList();
            this.ScriptEditorControlVM.UpdateDataBlockSet(intellisenseDataBlockList);
            this.ScriptEditorControlVM.OnActivated();

        }

        /// <summary>
        /// Copies the control's text back into the chunk; until this runs, edits exist only in the
        /// control.
        /// </summary>
        internal void UpdateScriptChunk()
        {
            this.ScriptChunk.Script = this.ScriptEditorControlVM.Script;
        }

        /// <summary>
        /// Bookmark and append calls pass straight through to the control.
        /// </summary>
        internal void AddBookmark(Int32 line)
        {
            this.ScriptEditorControlVM.AddBookmark(line);
        }

        internal void AppendText(String text)
        {
            this.ScriptEditorControlVM.AppendText(text);
        }

        internal void ClearBookmarks()
        {
            this.ScriptEditorControlVM.ClearBookmarks();
        }

        /// <summary>
        /// Undo and Redo follow the control's stacks. Cut, Copy, Paste and Delete need both their
        /// license feature and the script modify right. Find and GoTo are always available, while
        /// Save, Comment, Uncomment and Replace need only the modify right. Any other command is
        /// unavailable.
        /// </summary>
        public override Boolean CanExecuteEditorCommand(EditorCommandType commandId, Object arg)
        {
            switch (commandId)
            {
                case EditorCommandType.Undo: return this.CanUndo;
                case EditorCommandType.Redo: return this.CanRedo;
                case EditorCommandType.Cut: return License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Cut) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify);
                case EditorCommandType.Copy: return License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Copy) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify);
                case EditorCommandType.Paste: return License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Paste) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify);
                case EditorCommandType.Delete: return License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Delete) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify);
                case EditorCommandType.Save: return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify);
                case EditorCommandType.Find:
                case EditorCommandType.GoTo: return true;
                case EditorCommandType.Comment:
                case EditorCommandType.Uncomment:
                case EditorCommandType.Replace: return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify);
                default: return false;
            }
        }
        /// <summary>
        /// Each case checks its rule again here instead of relying on CanExecuteEditorCommand. Save
        /// additionally needs the ExportSvi license, and Find and GoTo need the view right, neither
        /// of which the availability check requires.
        /// </summary>
        public override void ExecuteEditorCommand(EditorCommandType commandId, Object arg)
        {
            switch (commandId)
            {
                case EditorCommandType.Copy:
                    if (License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Copy) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.CopyText();
                    }
                    break;
                case EditorCommandType.Cut:
                    if (License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Cut) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.CutText();
                    }
                    break;
                case EditorCommandType.Delete:
                    if (License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Delete) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.DeleteText();
                    }
                    break;
                case EditorCommandType.Paste:
                    if (License.FeatureManager.PopupLicense(License.FeatureMatrix.Marking.Standard.Paste) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.PasteText();
                    }
                    break;

                case EditorCommandType.Save:
                    if (License.FeatureManager.Allows(License.FeatureMatrix.Marking.ImportExport.ExportSvi) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.Save(this.Name);
                    }
                    break;

                case EditorCommandType.Comment:
                    if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.CommentText();
                    }
                    break;
                case EditorCommandType.Uncomment:
                    if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.UncommentText();
                    }
                    break;

                case EditorCommandType.Find:
                    if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.View))
                    {
                        this.ScriptEditorControlVM.StartFind();
                    }
                    break;

                case EditorCommandType.Replace:
                    if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.Modify))
                    {
                        this.ScriptEditorControlVM.StartReplace();
                    }
                    break;

                case EditorCommandType.GoTo:
                    if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ScanScript.View))
                    {
                        this.ScriptEditorControlVM.StartGoTo();
                    }
                    break;

                // A single-step undo refreshes the history lists right away, without the license
                // check used by history clicks.
                case EditorCommandType.Undo:
                    if (this.CanUndo)
                    {
                        this.ScriptEditorControlVM.UndoText();
                        this.UpdateHistoryData();
                    }
                    break;

                case EditorCommandType.Redo:
                    if (this.CanRedo)
                    {
                        this.ScriptEditorControlVM.RedoText();
                        this.UpdateHistoryData();
                    }
                    break;
            }
        }

        /// <summary>
        /// Closing notifies the control of removal, as deletion does.
        /// </summary>
        public override void OnClosed()
        {
            this.ScriptEditorControlVM.OnRemoving();
        }

        #endregion Public Methods

    }
}

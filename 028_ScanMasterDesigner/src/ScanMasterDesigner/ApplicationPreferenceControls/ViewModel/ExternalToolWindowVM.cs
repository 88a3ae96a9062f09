
/*
 * Backs an editor window for a list of external tools, working on copies of the tools passed in.
 * The user can add, remove, reorder and edit them, and a save is committed only when every tool
 * passes validation. Edits flow through the ExternalTool* properties, which act on the selected
 * tool, rebuild its list slot and revalidate it. Each Validate method both returns a result and
 * rewrites the matching error string, so reading the Show*Error properties also refreshes the
 * error texts. UpdateUI re-raises every bound property after each change so the view re-reads both
 * the values and those validation results.
 */
namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    using ScanMasterDesigner.Framework.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Framework;
    using Framework.Extensions;

    public partial class ExternalToolWindowVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The tool whose fields the detail editors show and change; null means nothing is
        /// selected, and every detail getter then falls back to a default.
        /// </summary>
        private ExternalTool selectedExternalTool;
        private ObservableCollection<ExternalTool> externalToolList;
        /// <summary>
        /// The three error fields start empty and are rewritten only by the Validate methods, or by
        /// RemoveExternalTool for the command error.
        /// </summary>
        private string titleError;
        private string commandError;
        private string workingDirError;

        /// <summary>
        /// Builds a new ExternalTool for each entry and copies Title, Arguments, Command, both Show
        /// flags and WorkingDir into it. Edits made here therefore change these copies, not the
        /// objects in toolList. A null toolList throws at the Count check. An empty one leaves the
        /// list empty and the selection null.
        /// </summary>
        public ExternalToolWindowVM(Collection<ExternalTool> toolList)
        {
            this.titleError = string.Empty;
            this.commandError = string.Empty;
            this.workingDirError = string.Empty;
            this.externalToolList = new ObservableCollection<ExternalTool>();
            if (toolList.Count > 0)
            {
                foreach (ExternalTool editedExternalTool in toolList)
                {
                    ExternalTool externalToolCopy = new ExternalTool(editedExternalTool.Title);
                    externalToolCopy.Arguments = editedExternalTool.Arguments;
                    externalToolCopy.Command = editedExternalTool.Command;
                    externalToolCopy.ShowInDeviceMenu = editedExternalTool.ShowInDeviceMenu;
                    externalToolCopy.ShowInMainToolBar = editedExternalTool.ShowInMainToolBar;
                    externalToolCopy.WorkingDir = editedExternalTool.WorkingDir;
                    this.externalToolList.Add(externalToolCopy);
                }
            }
            // Raises change notifications for every bound property so the view starts from the
            // copied list with nothing selected.
            this.UpdateUI();
        }

        /// <summary>
        /// The same collection instance for the whole life of the view model; all add, remove, move
        /// and edit steps change it in place, so a bound list sees each change as collection
        /// notifications.
        /// </summary>
        public ObservableCollection<ExternalTool> ExternalToolList
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return this.externalToolList;
                }
            }
        }

        /// <summary>
        /// Gets the add external tool command.
        /// </summary>
        /// <value>The add external tool command.</value>
        public DelegateCommand AddExternalToolCommand
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    // Each read of a command property returns a new DelegateCommand bound to the
                    // private handler below.
                    return new DelegateCommand(this.AddExternalTool);
                }
            }
        }

        /// <summary>
        /// Gets the remove external tool command.
        /// </summary>
        /// <value>The remove external tool command.</value>
        public DelegateCommand RemoveExternalToolCommand
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    // HasExternalTools acts as the can-execute check, so Remove, Up and Down are
                    // offered only while the list holds at least one tool.
                    return new DelegateCommand(this.RemoveExternalTool, this.HasExternalTools);
                }
            }
        }

        /// <summary>
        /// Gets the up external tool command.
        /// </summary>
        /// <value>The up external tool command.</value>
        public DelegateCommand UpExternalToolCommand
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return new DelegateCommand(this.UpExternalTool, this.HasExternalTools);
                }
            }
        }

        /// <summary>
        /// Gets the down external tool command.
        /// </summary>
        /// <value>The down external tool command.</value>
        public DelegateCommand DownExternalToolCommand
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return new DelegateCommand(this.DownExternalTool, this.HasExternalTools);
                }
            }
        }

        /// <summary>
        /// Gets the open dialog command.
        /// </summary>
        /// <value>The open dialog command.</value>
        public DelegateCommand OpenDialogCommand
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return new DelegateCommand(this.OpenDialog);
                }
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public DelegateCommand SaveCommand
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return new DelegateCommand(this.Save);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected external tool.
        /// </summary>
        /// <value>The selected external tool.</value>
        public ExternalTool SelectedExternalTool
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return this.selectedExternalTool;
                }
            }
            // Assigning null stores it but raises nothing and runs no validation, so callers that
            // clear the selection call UpdateUI themselves, as RemoveExternalTool does.
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    this.selectedExternalTool = value;
                    if (this.selectedExternalTool != null)
                    {
                        base.RaisePropertyChanged(() => SelectedExternalTool);
                        // ValidateExternalTool runs for its side effect of rewriting the error
                        // strings for the newly selected tool; its result is not used here.
                        bool isValidExternalTool = this.ValidateExternalTool(this.selectedExternalTool);
                        this.UpdateUI();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the external tool title.
        /// </summary>
        /// <value>The external tool title.</value>
        public string ExternalToolTitle
        {
            get
            {
                // With no selection the getter yields an empty string, so a bound text box shows
                // nothing instead of failing.
                string result = string.Empty;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool != null)
                    {
                        result = this.selectedExternalTool.Title;
                    }
                    return result;
                }
            }
            // Expects a selected tool that is present in the list; otherwise IndexOf gives -1 and
            // RemoveAt throws. Removing and reinserting at the same index makes the
            // ObservableCollection raise Remove and Add, so a bound list redraws the changed
            // title. For example, a tool at index 2 goes back to index 2.
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    var externalTool = this.SelectedExternalTool;
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    this.externalToolList.RemoveAt(index);
                    externalTool.Title = value;
                    this.externalToolList.Insert(index, externalTool);
                    // Reassigns the selection after the reinsert, since a bound list may drop its
                    // selection when the item is removed. The setter also revalidates all three
                    // fields and refreshes the UI.
                    this.SelectedExternalTool = externalTool;
                    // Runs title validation again for the new value so TitleError matches it
                    // before the final UpdateUI.
                    bool isValidTitle = this.ValidateTitle(value);
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the external tool command.
        /// </summary>
        /// <value>The external tool command.</value>
        public string ExternalToolCommand
        {
            get
            {
                string result = string.Empty;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool != null)
                    {
                        result = this.SelectedExternalTool.Command;
                    }
                    return result;
                }
            }
            // Follows the same remove, change, reinsert and reselect steps as the title setter,
            // then validates the command. ValidateCommand checks that the path names an existing
            // file.
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    var externalTool = this.SelectedExternalTool;
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    this.externalToolList.RemoveAt(index);
                    externalTool.Command = value;
                    this.externalToolList.Insert(index, externalTool);
                    this.SelectedExternalTool = externalTool;
                    bool isValidCommand = this.ValidateCommand(value);
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the external tool arguments.
        /// </summary>
        /// <value>The external tool arguments.</value>
        public string ExternalToolArguments
        {
            get
            {
                string result = string.Empty;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool != null)
                    {
                        result = this.selectedExternalTool.Arguments;
                    }
                    return result;
                }
            }
            // Follows the same steps as the other field setters. Arguments has no validator, so
            // only the revalidation inside the SelectedExternalTool setter runs.
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    var externalTool = this.SelectedExternalTool;
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    this.externalToolList.RemoveAt(index);
                    externalTool.Arguments = value;
                    this.externalToolList.Insert(index, externalTool);
                    this.SelectedExternalTool = externalTool;
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the external tool working dir.
        /// </summary>
        /// <value>The external tool working dir.</value>
        public string ExternalToolWorkingDir
        {
            get
            {
                string result = string.Empty;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.SelectedExternalTool != null)
                    {
                        result = this.SelectedExternalTool.WorkingDir;
                    }
                    return result;
                }
            }
            // Follows the same steps, then checks the new path with ValidateWorkingDir. OpenDialog
            // also uses this setter to fill the directory from a chosen file.
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    var externalTool = this.SelectedExternalTool;
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    this.externalToolList.RemoveAt(index);
                    externalTool.WorkingDir = value;
                    this.externalToolList.Insert(index, externalTool);
                    this.SelectedExternalTool = externalTool;
                    bool isValidWorkingDir = this.ValidateWorkingDir(value);
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the can show in main tool bar.
        /// </summary>
        /// <value>The can show in main tool bar.</value>
        public bool CanShowInMainToolBar
        {
            get
            {
                // With no selection both flag getters return true, not false.
                bool result = true;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.SelectedExternalTool != null)
                    {
                        result = this.SelectedExternalTool.ShowInMainToolBar;
                    }
                    return result;
                }
            }
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    // Follows the same remove, change, reinsert and reselect steps as the text
                    // setters, here for the main toolbar flag.
                    var externalTool = this.SelectedExternalTool;
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    this.externalToolList.RemoveAt(index);
                    externalTool.ShowInMainToolBar = value;
                    this.externalToolList.Insert(index, externalTool);
                    this.SelectedExternalTool = externalTool;
                    base.RaisePropertyChanged(() => this.selectedExternalTool);
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the can show in device menu.
        /// </summary>
        /// <value>The can show in device menu.</value>
        public bool CanShowInDeviceMenu
        {
            get
            {
                bool result = true;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.SelectedExternalTool != null)
                    {
                        result = this.SelectedExternalTool.ShowInDeviceMenu;
                    }
                    return result;
                }
            }
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    // Follows the same steps for the device menu flag. No validation targets it,
                    // beyond the full revalidation the selection setter runs.
                    var externalTool = this.SelectedExternalTool;
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    this.externalToolList.RemoveAt(index);
                    externalTool.ShowInDeviceMenu = value;
                    this.externalToolList.Insert(index, externalTool);
                    this.SelectedExternalTool = externalTool;
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [can show tool details].
        /// </summary>
        /// <value><c>true</c> if [can show tool details]; otherwise, <c>false</c>.</value>
        public bool CanShowToolDetails
        {
            // True exactly when a tool is selected. UpdateUI raises it so the view can enable or
            // show the detail editors.
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool == null)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the title error.
        /// </summary>
        /// <value>The title error.</value>
        public string TitleError
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return this.titleError;
                }
            }

            // Each error setter raises its own change notification, because the Validate methods
            // assign these properties, not the fields, while a binding watches them.
            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    this.titleError = value;
                    base.RaisePropertyChanged(() => TitleError);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command error.
        /// </summary>
        /// <value>The command error.</value>
        public string CommandError
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return this.commandError;
                }
            }

            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    this.commandError = value;
                    base.RaisePropertyChanged(() => CommandError);
                }
            }
        }

        /// <summary>
        /// Gets or sets the working directory error.
        /// </summary>
        /// <value>The working directory error.</value>
        public string WorkingDirError
        {
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return this.workingDirError;
                }
            }

            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    this.workingDirError = value;
                    base.RaisePropertyChanged(() => WorkingDirError);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [commit done].
        /// </summary>
        /// <value><c>true</c> if [commit done]; otherwise, <c>false</c>.</value>
        public bool CommitDone
        {
            // Kept in the base class's property store, not in a field. Save sets it to true once
            // validation passes, and code outside this class can observe that change.
            get
            {
                using (ExceptionLogger.LogStartFinish())
                {
                    return base.GetFromStore(() => CommitDone);
                }
            }

            set
            {
                using (ExceptionLogger.LogStartFinish(value))
                {
                    bool isSetNew = base.SetToStore(() => CommitDone, value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show command error].
        /// </summary>
        /// <value><c>true</c> if [show command error]; otherwise, <c>false</c>.</value>
        public bool ShowCommandError
        {
            // Reading this property calls ValidateCommand, which also rewrites CommandError.
            // UpdateUI raising it therefore both refreshes the flag and updates the message.
            get
            {
                bool result = false;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool != null)
                    {
                        result = !this.ValidateCommand(this.selectedExternalTool.Command);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show title error].
        /// </summary>
        /// <value><c>true</c> if [show title error]; otherwise, <c>false</c>.</value>
        public bool ShowTitleError
        {
            get
            {
                bool result = false;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool != null)
                    {
                        // Reading this runs ValidateTitle, which also rewrites TitleError for the
                        // selected tool.
                        result = !this.ValidateTitle(this.selectedExternalTool.Title);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show working dir error].
        /// </summary>
        /// <value><c>true</c> if [show working dir error]; otherwise, <c>false</c>.</value>
        public bool ShowWorkingDirError
        {
            get
            {
                bool result = false;
                using (ExceptionLogger.LogStartFinish())
                {
                    if (this.selectedExternalTool != null)
                    {
                        // Reading this property calls ValidateWorkingDir and so also refreshes
                        // WorkingDirError as a side effect.
                        result = !this.ValidateWorkingDir(this.selectedExternalTool.WorkingDir);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Adds the external tool.
        /// </summary>
        private void AddExternalTool()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                // Builds the new title from a localized base name. IsValidTitle is the predicate
                // that checks a candidate against the titles already in the list, so the generated
                // name differs from them by that check.
                ExternalTool externalTool = new ExternalTool(
                    UserTextInputValidator.GenerateUniqueVariableName(LocalizingResources.ExternalToolr_AddExternalTool,
                    new Func<string, bool>((string userName) => { return this.IsValidTitle(userName); })));
                // The tool must be in the list and held in the field before ExternalToolTitle is
                // set. That setter looks up the selected tool's index and would fail on a tool
                // that is not in the list.
                this.externalToolList.Add(externalTool);
                this.selectedExternalTool = externalTool;
                // Assigning the title goes through the setter's reinsert, reselect and validate
                // path. This validates the new tool, whose command and working directory are still
                // empty, and shows their errors.
                this.ExternalToolTitle = externalTool.Title;
                base.RaisePropertyChanged(() => SelectedExternalTool);
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Removes the external tool.
        /// </summary>
        private void RemoveExternalTool()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                if (this.SelectedExternalTool != null)
                {
                    // Asks the user for confirmation, with the tool's title passed into the
                    // message. Only a Yes answer removes the tool.
                    if (MessageBoxUtil.ShowQuestion(LocalizingResources.ExternalToolr_DeleteExternalTool,
                        MessageBoxButtons.YesNo,
                        this.SelectedExternalTool.Title) == DialogResult.Yes)
                    {
                        var isRemoved = this.externalToolList.Remove(this.SelectedExternalTool);
                        // Selects the first remaining tool. When the list is now empty,
                        // FirstOrDefault gives null and the setter then does nothing visible, so
                        // the explicit notification and UpdateUI below still refresh the view.
                        this.SelectedExternalTool = this.ExternalToolList.FirstOrDefault();
                        base.RaisePropertyChanged(() => SelectedExternalTool);
                        this.UpdateUI();
                        // With no tools left, the command error text is cleared here. The title
                        // and working directory error strings keep their last values.
                        if (this.externalToolList.Count == 0)
                        {
                            this.CommandError = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the external tool up.
        /// </summary>
        private void UpExternalTool()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                if (this.SelectedExternalTool != null)
                {
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    // The top item cannot move further up. For example, with the selection at
                    // index 2, it is removed and reinserted at 1, and then selected at 1.
                    if (index > 0)
                    {
                        var externalTool = this.externalToolList[index];
                        this.externalToolList.RemoveAt(index);
                        this.externalToolList.Insert(index - 1, externalTool);
                        this.SelectedExternalTool = this.externalToolList[index - 1];
                        base.RaisePropertyChanged(() => SelectedExternalTool);
                        this.UpdateUI();
                    }
                }
            }
        }

        /// <summary>
        /// Moves the external tool down.
        /// </summary>
        private void DownExternalTool()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                if (this.SelectedExternalTool != null)
                {
                    var index = this.externalToolList.IndexOf(this.SelectedExternalTool);
                    // The last item cannot move down. With 3 tools and the selection at index 1 it
                    // moves to index 2, while a selection at index 2 stays where it is.
                    if (index < this.externalToolList.Count - 1)
                    {
                        var externalTool = this.externalToolList[index];
                        this.externalToolList.RemoveAt(index);
                        this.externalToolList.Insert(index + 1, externalTool);
                        this.SelectedExternalTool = this.externalToolList[index + 1];
                        base.RaisePropertyChanged(() => SelectedExternalTool);
                        this.UpdateUI();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the dialog.
        /// </summary>
        private void OpenDialog()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                // The file filter comes from the localized resources. Cancelling or closing the
                // dialog leaves the tool unchanged.
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = LocalizingResources.ExternalToolsWindow_Filter;
                var dialogResult = openFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    // The command is written straight onto the selected tool object, not through
                    // ExternalToolCommand. The working directory assignment on the next line then
                    // runs the reinsert and revalidate path for both fields.
                    this.selectedExternalTool.Command = openFileDialog.FileName;
                    // The working directory becomes the folder of the chosen file; for example, a
                    // file Tools\viewer.exe gives Tools.
                    this.ExternalToolWorkingDir = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                    // Both checks run again so CommandError and WorkingDirError reflect the chosen
                    // file before the final UpdateUI.
                    var validCommand = this.ValidateCommand(openFileDialog.FileName);
                    var validWorkingDir = this.ValidateWorkingDir(this.ExternalToolWorkingDir);
                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        private void Save()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                // When any tool fails, AreExternalToolsValid has already selected it and shown its
                // errors, and CommitDone stays unchanged.
                if (this.AreExternalToolsValid())
                {
                    Collection<ExternalTool> toolList = new Collection<ExternalTool>();
                    foreach (ExternalTool editedExternalTool in this.externalToolList)
                    {
                        toolList.Add(editedExternalTool);
                    }
                    // Setting CommitDone is the only outcome of a successful save seen in this
                    // class. The edited tools stay in ExternalToolList for the caller to read.
                    this.CommitDone = true;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified external tool is valid.
        /// </summary>
        /// <param name="externalTool">The external tool.</param>
        /// <returns></returns>
        private bool ValidateExternalTool(ExternalTool externalTool)
        {
            // Checks short-circuit in the order title, command, working directory. When the title
            // fails, CommandError and WorkingDirError keep their previous values instead of being
            // refreshed.
            using (ExceptionLogger.LogStartFinish(externalTool))
            {
                if (this.ValidateTitle(externalTool.Title))
                {
                    if (this.ValidateCommand(externalTool.Command))
                    {
                        return this.ValidateWorkingDir(externalTool.WorkingDir);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified title is valid.
        /// </summary>
        /// <param name="externalTool">The title.</param>
        /// <returns></returns>
        private bool ValidateTitle(string externalTool)
        {
            using (ExceptionLogger.LogStartFinish(externalTool))
            {
                // Any non-empty title passes, including one made only of spaces. Uniqueness is not
                // checked here, only when a new tool is named.
                if (!string.IsNullOrEmpty(externalTool))
                {
                    this.TitleError = string.Empty;
                    return true;
                }
                else
                {
                    this.TitleError = LocalizingResources.ErrorMsg_ExternalTool_InvalidToolName;
                    return false;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified command is valid.
        /// </summary>
        /// <param name="externalTool">The command.</param>
        /// <returns></returns>
        private bool ValidateCommand(string externalTool)
        {
            using (ExceptionLogger.LogStartFinish(externalTool))
            {
                // Gives two messages: an empty or null path gets the invalid command text, while a
                // non-empty path that File.Exists rejects, such as a folder path, gets the
                // does-not-exist text.
                if (!string.IsNullOrEmpty(externalTool))
                {
                    if (File.Exists(externalTool))
                    {
                        this.CommandError = string.Empty;
                        return true;
                    }
                    else
                    {
                        this.CommandError = LocalizingResources.ErrorMsg_ExternalTool_CommandDoesNotExist;
                        return false;
                    }
                }
                else
                {
                    this.CommandError = LocalizingResources.ErrorMsg_ExternalTool_InvalidCommand;
                    return false;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified working dir is valid.
        /// </summary>
        /// <param name="externalTool">The working dir.</param>
        /// <returns></returns>
        private bool ValidateWorkingDir(string externalTool)
        {
            using (ExceptionLogger.LogStartFinish(externalTool))
            {
                // Empty and non-existing paths both produce the same does-not-exist message. Only
                // a path that Directory.Exists accepts clears the error.
                if (!string.IsNullOrEmpty(externalTool))
                {
                    if (Directory.Exists(externalTool))
                    {
                        this.WorkingDirError = string.Empty;
                        return true;
                    }
                    else
                    {
                        this.WorkingDirError = LocalizingResources.ErrorMsg_ExternalToolWindow_WorkingDirectoryDoesNotExist;
                        return false;
                    }
                }
                else
                {
                    this.WorkingDirError = LocalizingResources.ErrorMsg_ExternalToolWindow_WorkingDirectoryDoesNotExist;
                    return false;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified title is not used by any external tool.
        /// </summary>
        /// <param name="userName">The title.</param>
        /// <returns></returns>
        private bool IsValidTitle(string userName)
        {
            using (ExceptionLogger.LogStartFinish(userName))
            {
                // Returns true when no tool's title matches the candidate through IsEqual, so an
                // empty list accepts any candidate. This is the uniqueness test used when naming a
                // new tool.
                return this.ExternalToolList.All((ExternalTool t) => userName.IsEqual(t.Title, true) == false);
            }
        }

        /// <summary>
        /// Determines whether all external tools are valid.
        /// </summary>
        /// <returns></returns>
        private bool AreExternalToolsValid()
        {
            // An empty list counts as valid.
            using (ExceptionLogger.LogStartFinish())
            {
                var result = true;
                foreach (ExternalTool editedExternalTool in this.externalToolList)
                {
                    // Stops at the first tool that fails and selects it through the field. The
                    // following notification and UpdateUI then show that tool's errors, which
                    // ValidateExternalTool has just written.
                    var isValidExternalTool = this.ValidateExternalTool(editedExternalTool);
                    if (isValidExternalTool == false)
                    {
                        result = false;
                        this.selectedExternalTool = editedExternalTool;
                        base.RaisePropertyChanged(() => SelectedExternalTool);
                        this.UpdateUI();
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Determines whether this instance has any external tools.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has external tools; otherwise, <c>false</c>.
        /// </returns>
        private bool HasExternalTools()
        {
            using (ExceptionLogger.LogStartFinish())
            {
                // Used as the can-execute condition for the Remove, Up and Down commands.
                if (this.externalToolList.Count != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        public void UpdateUI()
        {
            // Re-raises every property the view binds to. Because the three Show*Error getters
            // call the validators, this also refreshes the error strings for the selected tool
            // each time it runs.
            using (ExceptionLogger.LogStartFinish())
            {
                base.RaisePropertyChanged(() => ExternalToolTitle);
                base.RaisePropertyChanged(() => ExternalToolCommand);
                base.RaisePropertyChanged(() => ExternalToolArguments);
                base.RaisePropertyChanged(() => ExternalToolWorkingDir);
                base.RaisePropertyChanged(() => CanShowInDeviceMenu);
                base.RaisePropertyChanged(() => CanShowInMainToolBar);
                base.RaisePropertyChanged(() => CanShowToolDetails);
                base.RaisePropertyChanged(() => SelectedExternalTool);
                base.RaisePropertyChanged(() => ShowTitleError);
                base.RaisePropertyChanged(() => ShowCommandError);
                base.RaisePropertyChanged(() => ShowWorkingDirError);
            }
        }
    }
}

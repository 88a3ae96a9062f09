/*
 * Keeps the list of open project editors, tracks which one is active, and routes file opening to
 * the registered project type managers. Opening a file ends in OpenWithProjectTypeManagers,
 * whether the path comes from a dialog, a user file browser or the command line; that method
 * offers the path to each manager in turn until one returns a stopping status. AddNewProjectEditor
 * puts an editor in the list and makes it active. Changing the active editor fires Deselecting,
 * Selecting and Selected around ribbon and scanning-device updates. Closing, crash saving and
 * new-name generation all walk the same ProjectEditors collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System.IO;
using ScanMasterDesigner.Framework.Extensions;
using System.Text;
using Microsoft.Win32;
using System.Windows.Input;

namespace ScanMasterDesigner
{
    /// <summary>
    /// ProjectEditors and ActiveProjectEditor hold the state that every other member reads or
    /// changes; the active editor is kept in the base class's property store, not in a field.
    /// </summary>
    public class ProjectEditorManager : PropertyStoreViewModelBase, IProjectEditorManager
    {
        /// <summary>
        /// Fallback device name used only while no editor is active. Once an editor is active,
        /// SelectedDeviceUniqueName reads and writes that editor's value instead, and nothing here
        /// copies this field into an editor when one becomes active.
        /// </summary>
        private string selectedDeviceUniqueName;
        private ObservableCollection<global::ScanMasterDesigner.Framework.IProjectEditor> projectEditors;
        private global::ScanMasterDesigner.Framework.IApplicationService applicationService;
        private global::ScanMasterDesigner.Framework.IRibbonManager ribbonManager;
        
        /// <summary>
        /// Starts with an empty editor collection, so ActiveProjectEditor stays null until
        /// AddNewProjectEditor or an explicit assignment sets it.
        /// </summary>
        public ProjectEditorManager(global::ScanMasterDesigner.Framework.IApplicationService applicationService)
        {
            ApplicationService = applicationService;
            ProjectEditors = new ObservableCollection<global::ScanMasterDesigner.Framework.IProjectEditor>();
        }
        
        public ObservableCollection<global::ScanMasterDesigner.Framework.IProjectEditor> ProjectEditors
        {
            get
            {
                // A plain field read wrapped so any exception is passed to A.CBL.A with this
                // instance and then rethrown unchanged; the same wrapping surrounds every member
                // below.
                try
                {
                    return projectEditors;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
            
            private set
            {
                try
                {
                    projectEditors = value;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public global::ScanMasterDesigner.Framework.IApplicationService ApplicationService
        {
            get
            {
                try
                {
                    return applicationService;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
            
            private set
            {
                try
                {
                    applicationService = value;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public global::ScanMasterDesigner.Framework.IRibbonManager RibbonManager
        {
            get
            {
                try
                {
                    return ribbonManager;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
            
            private set
            {
                try
                {
                    ribbonManager = value;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        
        public global::ScanMasterDesigner.Framework.IProjectEditor ActiveProjectEditor
        {
            get
            {
                try
                {
                    // The lambda is never invoked here; GetFromStore receives it as an expression
                    // that names the property, and the value comes from the base class's store.
                    return GetFromStore<global::ScanMasterDesigner.Framework.IProjectEditor>(() => ActiveProjectEditor
                                                                                            );
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
            
            set
            {
                try
                {
                    // Work happens only on a real change, so assigning the editor that is already
                    // active fires no Deselecting, Selecting or ribbon update.
                    if (ActiveProjectEditor != value)
                    {
                        // The old editor gets Deselecting before the new one gets Selecting, and
                        // both run before the store changes, so inside these callbacks
                        // ActiveProjectEditor still returns the old editor.
                        if (ActiveProjectEditor != null)
                        {
                            ActiveProjectEditor.Deselecting();
                        }
                        if (value != null)
                        {
                            value.Selecting();
                        }
                        // Stored only after both callbacks. The ribbon tab update and quick access
                        // reset that follow see the new editor, and they also run when the new
                        // value is null.
                        SetToStore<global::ScanMasterDesigner.Framework.IProjectEditor>(() => ActiveProjectEditor, 
                                                                                       value);
                        ApplicationService.RibbonManager.UpdateRibbonTabs();
                        ApplicationService.RibbonManager.SetQatItems(null);

                        // Scanning device selection and the Selected callback come after the
                        // ribbon refresh. Both are skipped when activation is cleared to null.
                        if (value != null)
                        {
                            ApplicationService.ScanningService.SelectAcquiredScanningDevice(value);
                            value.Selected();
                        }
                    }
                    // Placed outside the change check, so command CanExecute states are re-queried
                    // on every assignment, even one that changes nothing.
                    CommandManager.InvalidateRequerySuggested();
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Delegates to the active editor when there is one; otherwise it uses the local fallback
        /// field, so the same property means different storage depending on activation.
        /// </summary>
        public string SelectedDeviceUniqueName
        {
            get
            {
                try
                {
                    if (ActiveProjectEditor != null)
                    {
                        return ActiveProjectEditor.SelectedDeviceUniqueName;
                    }
                    return selectedDeviceUniqueName;
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
            
            set
            {
                try
                {
                    if (ActiveProjectEditor != null)
                    {
                        ActiveProjectEditor.SelectedDeviceUniqueName = value;
                    }
                    else
                    {
                        selectedDeviceUniqueName = value;
                    }
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Joins the arguments, from a starting index given by A.DAL.A onward, into one string with
        /// a separator string appended after each. It then cuts that string at each occurrence of a
        /// character from A.DAL.A. Each piece runs from an offset before one occurrence up to the
        /// next occurrence, or to the end for the last one, and is trimmed before it is added.
        /// </summary>
        private static List<string> ParseCommandLineArgs(string[] args)
        {
            List<string> files = default(List<string>);
            string joined = default(string);
            int start = default(int), next = default(int), index = default(int);
            try
            {
                files = new List<string>();
                joined = string.Empty;
                index = global::A.DAL.A(3900);
                for (; index < args.Length; index += global::A.DAL.A(3904))
                {
                    joined = joined + args[index] + global::A.CAL.A(19036);
                }
                // start is the first occurrence. next is the following one, searched from an
                // offset past start given by A.DAL.A.
                start = joined.IndexOf((char)global::A.DAL.A(3908));
                next = joined.IndexOf((char)global::A.DAL.A(3912), start + global::A.DAL.A(3916));
                // start takes next's value each round, and IndexOf returns -1 once no further
                // occurrence exists; the loop condition compares start against a bound from
                // A.DAL.A.
                while (start >= global::A.DAL.A(3944))
                {
                    // With no later occurrence the piece runs to the end of the joined string;
                    // otherwise its length is measured up to next.
                    if (next < global::A.DAL.A(3920))
                    {
                        files.Add(joined.Substring(start - global::A.DAL.A(3924)).Trim());
                    }
                    else
                    {
                        files.Add(joined.Substring(start - global::A.DAL.A(3928), next - global::A.DAL.A(3932) - start).Trim());
                    }
                    start = next;
                    next = joined.IndexOf((char)global::A.DAL.A(3936), start + global::A.DAL.A(3940));
                }
                // For an empty array the joined string is empty and IndexOf gives -1 for start.
                return files;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.F(ex, (object)args, (object)files, (object)joined, (object)start, (object)next, 
                               (object)index);
                throw;
            }
        }
        
        /// <summary>
        /// Builds a dialog filter from every project type's openable extensions, then asks for a
        /// file in one of two ways depending on the current user's permissions. Users allowed to
        /// browse get an OpenFileDialog that remembers the last folder and filter index. Users
        /// limited to job lists get a UserFileBrowser over their own file set. Users with neither
        /// permission get no prompt. The chosen path goes to OpenFile(string).
        /// </summary>
        public void OpenFile()
        {
            StringBuilder filter = default(StringBuilder);
            global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.IProjectTypeManager> managers = default(global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.IProjectTypeManager>);
            global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.ProjectFileExtensionInfo> extensionInfos = default(global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.ProjectFileExtensionInfo>);
            global::ScanMasterDesigner.Framework.ProjectFileExtensionInfo extensionInfo = default(global::ScanMasterDesigner.Framework.ProjectFileExtensionInfo);
            global::System.Collections.Generic.IEnumerator<string> extensions = default(global::System.Collections.Generic.IEnumerator<string>);
            string extension = default(string);
            OpenFileDialog dialog = default(OpenFileDialog);
            string lastDirectory = default(string);
            global::System.Nullable<bool> dialogResult = default(global::System.Nullable<bool>);
            UserFileBrowser fileBrowser = default(UserFileBrowser);
            try
            {
                filter = new StringBuilder();
                // Each manager contributes one group per ProjectFileExtensionInfo: its
                // description, a separator string, then each extension placed between a prefix
                // string and a suffix string.
                managers = ApplicationService.ProjectTypeManagers.GetEnumerator();
                try
                {
                    while (managers.MoveNext())
                    {
                        extensionInfos = managers.Current.OpeningSupportedFileExtensions.GetEnumerator();
                        try
                        {
                            while (extensionInfos.MoveNext())
                            {
                                extensionInfo = extensionInfos.Current;
                                filter.Append(extensionInfo.Description);
                                filter.Append(global::A.CAL.A(19039));
                                extensions = extensionInfo.FileExtensions.GetEnumerator();
                                try
                                {
                                    while (extensions.MoveNext())
                                    {
                                        extension = extensions.Current;
                                        filter.Append(global::A.CAL.A(2585));
                                        filter.Append(extension);
                                        filter.Append(global::A.CAL.A(19042));
                                    }
                                }
                                finally
                                {
                                    if (extensions != null)
                                    {
                                        extensions.Dispose();
                                    }
                                }
                                // Drops a number of characters, given by A.DAL.A, from the end of
                                // this group's extension list before the group's closing separator
                                // is appended.
                                filter.Remove(filter.Length - global::A.DAL.A(3948), global::A.DAL.A(3952));
                                filter.Append(global::A.CAL.A(19039));
                            }
                        }
                        finally
                        {
                            if (extensionInfos != null)
                            {
                                extensionInfos.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (managers != null)
                    {
                        managers.Dispose();
                    }
                }
                // Trims the end of the complete filter once more, after all groups, by a count
                // given by A.DAL.A.
                filter.Remove(filter.Length - global::A.DAL.A(3956), global::A.DAL.A(3960));
                
                // The browsing permission is checked first and wins; the job-list browser is used
                // only when browsing is not allowed.
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing))
                {
                    dialog = new OpenFileDialog();
                    dialog.Filter = filter.ToString();
                    dialog.AddExtension = global::A.DAL.A(3964) != 0;
                    dialog.RestoreDirectory = global::A.DAL.A(3968) != 0;
                    // The restored FilterIndex picks a group by position, and group order follows
                    // the enumeration order of ApplicationService.ProjectTypeManagers, so changing
                    // manager order changes which group the saved index selects.
                    dialog.FilterIndex = ApplicationPreference.Instance.LastOpenProjectFileFilterIndex;

                    lastDirectory = ApplicationPreference.Instance.LastOpenProjectFileDirectory;
                    // A remembered folder that no longer exists is ignored, leaving the dialog's
                    // default folder.
                    if (!string.IsNullOrEmpty(lastDirectory))
                    {
                        if (Directory.Exists(lastDirectory))
                        {
                            dialog.InitialDirectory = lastDirectory;
                        }
                    }
                    dialogResult = dialog.ShowDialog();
                    if (dialogResult.Value)
                    {
                        // Preferences are written before the file is opened, so they are kept even
                        // if opening then shows an error or throws.
                        ApplicationPreference.Instance.LastOpenProjectFileDirectory = Path.GetDirectoryName(dialog.FileName);
                        ApplicationPreference.Instance.LastOpenProjectFileFilterIndex = dialog.FilterIndex;

                        OpenFile(dialog.FileName);
                    }
                }
                else if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly))
                {
                    // The browser is limited to the current user's FileSet. Its dialog result is
                    // cast to int and compared with a value from A.DAL.A before FileName is
                    // opened.
                    fileBrowser = new UserFileBrowser(UserManager.CurrentUser.UserName, UserManager.CurrentUser.FileSet, ApplicationService);
                    if ((int)fileBrowser.ShowDialog() == global::A.DAL.A(3972))
                    {
                        OpenFile(fileBrowser.FileName);
                    }
                }
            }
            catch (global::System.Exception ex)
            {
                // Gathers every local, including partly built ones such as the enumerators, into
                // an array that is passed with the exception to A.CBL.A before rethrowing.
                object[] state = new object[global::A.DAL.A(3976)];
                state[global::A.DAL.A(3980)] = this;
                state[global::A.DAL.A(3984)] = filter;
                state[global::A.DAL.A(3988)] = managers;
                state[global::A.DAL.A(3992)] = extensionInfos;
                state[global::A.DAL.A(3996)] = extensionInfo;
                state[global::A.DAL.A(4000)] = extensions;
                state[global::A.DAL.A(4004)] = extension;
                state[global::A.DAL.A(4008)] = dialog;
                state[global::A.DAL.A(4012)] = lastDirectory;
                state[global::A.DAL.A(4016)] = (object)dialogResult;
                state[global::A.DAL.A(4020)] = fileBrowser;
                global::A.CBL.A(ex, state);
                throw;
            }
        }
        
        /// <summary>
        /// Tries the project type managers and decides whether to show a localized not-supported
        /// error naming the file. If the returned status is None or equals a value from A.DAL.A,
        /// opened is set from another value. The error is shown only when opened ends up false.
        /// Nothing is returned, so callers learn of a failure only through the message box.
        /// </summary>
        public void OpenFile(string fileName)
        {
            bool opened = default(bool);
            global::ScanMasterDesigner.Framework.ProjectFileOpenStatus status = default(global::ScanMasterDesigner.Framework.ProjectFileOpenStatus);
            try
            {
                // Both locals get starting values; the status one is overwritten at once by the
                // managers' result.
                opened = global::A.DAL.A(4024) != 0;
                status = (global::ScanMasterDesigner.Framework.ProjectFileOpenStatus)global::A.DAL.A(4028);
                status = OpenWithProjectTypeManagers(fileName);
                if (status == global::ScanMasterDesigner.Framework.ProjectFileOpenStatus.None
                    || (int)status == global::A.DAL.A(4032))
                {
                    opened = global::A.DAL.A(4036) != 0;
                }
                if (!opened)
                {
                    string message = LocalizingResources.ProjectEditor_NotSupportedFile;
                    object[] args = new object[global::A.DAL.A(4040)];
                    args[global::A.DAL.A(4044)] = fileName;
                    MessageBoxUtil.ShowError(message, args);
                }
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.E(ex, (object)this, (object)fileName, (object)opened, (object)status);
                throw;
            }
        }
        
        /// <summary>
        /// Uses the same manager lookup as OpenFile(string) but shows no message. The returned flag
        /// depends only on whether the status is exactly None, unlike OpenFile(string), which also
        /// accepts a second status value.
        /// </summary>
        public bool OpenReopenFile(string fileName)
        {
            try
            {
                if (OpenWithProjectTypeManagers(fileName) == global::ScanMasterDesigner.Framework.ProjectFileOpenStatus.None)
                {
                    return global::A.DAL.A(4048) != 0;
                }
                return global::A.DAL.A(4052) != 0;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.D(ex, (object)this, (object)fileName);
                throw;
            }
        }
        
        /// <summary>
        /// Offers fileName to each manager in ApplicationService.ProjectTypeManagers in enumeration
        /// order. It stops at the first that returns None or a status equal to a value from
        /// A.DAL.A, and reports the last status returned. With no managers, the starting status
        /// from A.DAL.A comes back unchanged.
        /// </summary>
        private ScanMasterDesigner.Framework.ProjectFileOpenStatus OpenWithProjectTypeManagers(string fileName)
        {
            global::ScanMasterDesigner.Framework.ProjectFileOpenStatus status = default(global::ScanMasterDesigner.Framework.ProjectFileOpenStatus);
            global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.IProjectTypeManager> managers = default(global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.IProjectTypeManager>);
            try
            {
                status = (global::ScanMasterDesigner.Framework.ProjectFileOpenStatus)global::A.DAL.A(4056);
                managers = ApplicationService.ProjectTypeManagers.GetEnumerator();
                try
                {
                    while (managers.MoveNext())
                    {
                        // Once a manager returns a stopping status, later managers are never
                        // asked, so manager order decides which one handles a file that several
                        // would accept.
                        status = managers.Current.TryOpenProject(fileName);
                        if (status == global::ScanMasterDesigner.Framework.ProjectFileOpenStatus.None
                            || (int)status == global::A.DAL.A(4060))
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (managers != null)
                    {
                        managers.Dispose();
                    }
                }
                return status;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.E(ex, (object)this, (object)fileName, (object)status, (object)managers);
                throw;
            }
        }

        /// <summary>
        /// Asks each editor to close, sharing one closingOption passed by ref, so a choice made
        /// while closing one editor is seen by the next. The first editor that refuses ends the
        /// loop, and allClosed takes a failure value from A.DAL.A. Editors visited before it have
        /// already handled their request.
        /// </summary>
        public bool TryCloseAllProjectEditors()
        {
            bool allClosed = default(bool);
            global::ScanMasterDesigner.Framework.ProjectClosingOption closingOption = default(global::ScanMasterDesigner.Framework.ProjectClosingOption);
            int index = default(int);
            try
            {
                allClosed = global::A.DAL.A(4064) != 0;
                closingOption = (global::ScanMasterDesigner.Framework.ProjectClosingOption)global::A.DAL.A(4068);
                // The index is derived from Count and moved by subtraction, walking toward lower
                // indexes. If a close request leads to RemoveProjectEditor, removing the current
                // item leaves the lower, unvisited indexes in place.
                index = ProjectEditors.Count - global::A.DAL.A(4072);
                for (; index >= global::A.DAL.A(4088); index -= global::A.DAL.A(4084))
                {
                    // RequestClose receives a flag from A.DAL.A and the shared option.
                    if (!ProjectEditors[index].RequestClose(global::A.DAL.A(4076) != 0, ref closingOption))
                    {
                        allClosed = global::A.DAL.A(4080) != 0;
                        break;
                    }
                }
                return allClosed;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.E(ex, (object)this, (object)allClosed, (object)closingOption, (object)index);
                throw;
            }
        }
        
        /// <summary>
        /// Same loop as TryCloseAllProjectEditors, but it passes over the active editor, compared
        /// by reference.
        /// </summary>
        public bool TryCloseAllProjectEditorsButActive()
        {
            bool allClosed = default(bool);
            global::ScanMasterDesigner.Framework.ProjectClosingOption closingOption = default(global::ScanMasterDesigner.Framework.ProjectClosingOption);
            int index = default(int);
            global::ScanMasterDesigner.Framework.IProjectEditor editor = default(global::ScanMasterDesigner.Framework.IProjectEditor);
            try
            {
                allClosed = global::A.DAL.A(4092) != 0;
                closingOption = (global::ScanMasterDesigner.Framework.ProjectClosingOption)global::A.DAL.A(4096);
                index = ProjectEditors.Count - global::A.DAL.A(4100);
                for (; index >= global::A.DAL.A(4116); index -= global::A.DAL.A(4112))
                {
                    editor = ProjectEditors[index];
                    // ActiveProjectEditor is read on every pass, so if closing one editor changes
                    // activation, the newly active editor is also passed over.
                    if (ActiveProjectEditor != editor)
                    {
                        if (!editor.RequestClose(global::A.DAL.A(4104) != 0, ref closingOption))
                        {
                            allClosed = global::A.DAL.A(4108) != 0;
                            break;
                        }
                    }
                }
                return allClosed;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.C(ex, (object)this, (object)allClosed, (object)closingOption, (object)index, (object)editor);
                throw;
            }
        }
        
        /// <summary>
        /// Calls SaveProjectOnCrashing with the same folder on each editor held by the manager
        /// exposed through ApplicationService, rather than on this instance's list directly. There
        /// is no per-editor catch, so an exception from one editor stops the remaining saves and
        /// reaches the caller after the enumerator is disposed.
        /// </summary>
        public void SaveAllOpenedFilesOnCrashing(string savingFolder)
        {
            global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.IProjectEditor> editors = default(global::System.Collections.Generic.IEnumerator<global::ScanMasterDesigner.Framework.IProjectEditor>);
            try
            {
                // An ObservableCollection enumerator throws if the collection changes during the
                // loop, so SaveProjectOnCrashing must not add or remove editors.
                editors = ApplicationService.ProjectEditorManager.ProjectEditors.GetEnumerator();
                try
                {
                    while (editors.MoveNext())
                    {
                        editors.Current.SaveProjectOnCrashing(savingFolder);
                    }
                }
                finally
                {
                    if (editors != null)
                    {
                        editors.Dispose();
                    }
                }
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.B(ex, (object)this, (object)savingFolder, (object)editors);
                throw;
            }
        }
        
        /// <summary>
        /// Opens each existing file named by the parsed command-line arguments, skipping any whose
        /// extension compares equal to a string from A.CAL.A under a comparison mode from A.DAL.A.
        /// </summary>
        public void OpenCommandLineArgFiles(string[] commandLineArgs)
        {
            global::System.Collections.Generic.List<string>.Enumerator files = default(global::System.Collections.Generic.List<string>.Enumerator);
            string file = default(string);
            FileInfo fileInfo = default(FileInfo);
            try
            {
                files = ParseCommandLineArgs(commandLineArgs).GetEnumerator();
                try
                {
                    while (files.MoveNext())
                    {
                        file = files.Current;
                        // The four caught exception types are ignored, so the next file is still
                        // tried; this also covers those types if they come out of OpenFile. Any
                        // other exception ends the loop and is rethrown.
                        try
                        {
                            fileInfo = new FileInfo(file);
                            // Files that do not exist are skipped without any message.
                            if (fileInfo.Exists)
                            {
                                if (string.Compare(fileInfo.Extension, global::A.CAL.A(19045), (global::System.StringComparison)global::A.DAL.A(4120)) 
                                    != 0)
                                {
                                    OpenFile(file);
                                }
                            }
                        }
                        catch (global::System.ArgumentException)
                        {
                        }
                        catch (global::System.IO.PathTooLongException)
                        {
                        }
                        catch (global::System.NotSupportedException)
                        {
                        }
                        catch (global::System.IO.FileLoadException)
                        {
                        }
                    }
                }
                finally
                {
                    // List<string>.Enumerator is a struct, so Dispose is called directly with no
                    // null check.
                    files.Dispose();
                }
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.C(ex, (object)this, (object)commandLineArgs, (object)files, (object)file, 
                               (object)fileInfo);
                throw;
            }
        }

        /// <summary>
        /// Adds before activating, so the editor is already in ProjectEditors when Selecting and
        /// Selected fire on it. Adding the same editor twice lists it twice, because the collection
        /// does not reject duplicates.
        /// </summary>
        public void AddNewProjectEditor(global::ScanMasterDesigner.Framework.IProjectEditor projectEditor)
        {
            try
            {
                ProjectEditors.Add(projectEditor);
                ActiveProjectEditor = projectEditor;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.D(ex, (object)this, (object)projectEditor);
                throw;
            }
        }
        
        /// <summary>
        /// Removes the first matching entry. ActiveProjectEditor is cleared only when the list
        /// becomes empty, so removing the active editor while others remain leaves it pointing at
        /// the removed editor until something assigns another.
        /// </summary>
        public void RemoveProjectEditor(global::ScanMasterDesigner.Framework.IProjectEditor projectEditor)
        {
            try
            {
                ProjectEditors.Remove(projectEditor);
                if (ProjectEditors.Count == 0)
                {
                    // Assigning null runs Deselecting on the old editor and the ribbon refresh,
                    // but skips scanning device selection.
                    ActiveProjectEditor = null;
                }
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.D(ex, (object)this, (object)projectEditor);
                throw;
            }
        }
        
        public void OnProjectNameChanged(global::ScanMasterDesigner.Framework.IProjectEditor projectEditor)
        {
            try
            {
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.D(ex, (object)this, (object)projectEditor);
                throw;
            }
        }
        
        /// <summary>
        /// New names start from the localized project-name prefix and take the first free number.
        /// </summary>
        public string GetNameForNewProject()
        {
            string prefix = default(string);
            try
            {
                prefix = LocalizingResources.ProjectEditorManager_ProjectName;

                return GetNextAvailableProjectName(prefix);
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.D(ex, (object)this, (object)prefix);
                throw;
            }
        }
        
        /// <summary>
        /// Formats candidates from prefix and a counter using a format string from A.CAL.A, and
        /// returns the first candidate that passes IsNameUnused for every open editor. With no open
        /// editors, Enumerable.All returns true for the first candidate. The counter starts at and
        /// steps by values from A.DAL.A, and the loop has no upper bound.
        /// </summary>
        public string GetNextAvailableProjectName(string prefix)
        {
            int index = default(int);
            ProjectNameMatcher matcher = default(ProjectNameMatcher);
            string name = default(string);
            try
            {
                matcher = new ProjectNameMatcher();
                matcher.Candidate = prefix;
                index = global::A.DAL.A(4124);
                while (true)
                {
                    // The matcher's Candidate is replaced on each pass, and the delegate built
                    // from matcher.IsNameUnused reads that updated value when Enumerable.All calls
                    // it.
                    ProjectNameMatcher target = matcher;
                    string format = global::A.CAL.A(19054);
                    object[] args = new object[global::A.DAL.A(4128)];
                    args[global::A.DAL.A(4132)] = prefix;
                    args[global::A.DAL.A(4136)] = (object)index;
                    target.Candidate = StringExtensions.FormatInvariant(format, args);
                    if (global::System.Linq.Enumerable.All<global::ScanMasterDesigner.Framework.IProjectEditor>(ProjectEditors, 
                                                                                                               new global::System.Func<global::ScanMasterDesigner.Framework.IProjectEditor, bool>(matcher.IsNameUnused)))
                    {
                        name = matcher.Candidate;
                        break;
                    }
                    index += global::A.DAL.A(4140);
                }
                return name;
            }
            catch (global::System.Exception ex)
            {
                global::A.CBL.B(ex, (object)this, (object)prefix, (object)index);
                throw;
            }
        }

        /// <summary>
        /// Holds the current candidate name so it can be tested against each editor through a
        /// method-group delegate.
        /// </summary>
        private sealed class ProjectNameMatcher
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ProjectNameMatcher"/> class.
            /// </summary>
            public ProjectNameMatcher()
            {
            }

            public string Candidate;

            /// <summary>
            /// Uses IndexOf, a substring search, not an equality test, and compares the result with
            /// a bound from A.DAL.A using a StringComparison from A.DAL.A. For example, a project
            /// name containing the candidate at position 3 gives 3, while a name without it gives
            /// -1.
            /// </summary>
            internal bool IsNameUnused(global::ScanMasterDesigner.Framework.IProjectEditor projectEditor)
            {
                try
                {
                    return projectEditor.ProjectName.IndexOf(Candidate, (global::System.StringComparison)global::A.DAL.A(10044)) < global::A.DAL.A(10048);
                }
                catch (global::System.Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)projectEditor);
                    throw;
                }
            }
        }
    }
}

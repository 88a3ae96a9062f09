/*
 * Implements IProjectEditor with members that do no work. Getters return an empty string, null or
 * false, the methods have empty bodies, and the only state kept is the selected device name. Every
 * member wraps its body in a try block whose catch logs the exception, together with the instance
 * and arguments, through ExceptionLogging and rethrows it. Any failure therefore reaches the
 * caller unchanged after being recorded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using System.Windows;
using System.Windows.Forms;

namespace ScanMasterDesigner
{
    class MainProjectEditor : IProjectEditor
    {
        /// <summary>
        /// Backing field of SelectedDeviceUniqueName. The attribute hides it from the debugger's
        /// variable windows, and it stays null until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _selectedDeviceUniqueName;

        /// <summary>
        /// Always reads as an empty string. The setter discards value, so a name assigned here is
        /// never read back.
        /// </summary>
        public string ProjectName
        {
            get
            {
                try
                {
                    return string.Empty;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Always null, so callers get no project type manager from this editor.
        /// </summary>
        public IProjectTypeManager ProjectTypeManager
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Selecting, Deselecting and Selected all have empty bodies, so calling them in any order
        /// changes nothing.
        /// </summary>
        public void Selecting()
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this);
                throw;
            }
        }

        public void Deselecting()
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this);
                throw;
            }
        }

        public void Selected()
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Answers every close request with false, whatever isSelfClosed is.
        /// </summary>
        public bool RequestClose(bool isSelfClosed)
        {
            try
            {
                return false;
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, isSelfClosed);
                throw;
            }
        }

        /// <summary>
        /// Also returns false. The ref parameter is never written, so dirtyProjectSavingOption
        /// comes back exactly as the caller passed it.
        /// </summary>
        public bool RequestClose(bool isSelfClosed, ref ProjectClosingOption dirtyProjectSavingOption)
        {
            try
            {
                return false;
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, isSelfClosed, dirtyProjectSavingOption);
                throw;
            }
        }

        /// <summary>
        /// Auto-save does nothing; likewise SaveProjectOnCrashing writes nothing and uses
        /// savingFolder only when logging a failure.
        /// </summary>
        public void RequestAutoSave()
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this);
                throw;
            }
        }

        public void SaveProjectOnCrashing(string savingFolder)
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, savingFolder);
                throw;
            }
        }

        /// <summary>
        /// Returns null rather than an empty array, so a caller that iterates the result has to
        /// check for null first.
        /// </summary>
        public ToolStripItem[] GetTabContextMenuItems()
        {
            try
            {
                return null;
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Shortcut commands are ignored whatever the string is, including null.
        /// </summary>
        public void DispatchShortcutKeyCommand(string command)
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, command);
                throw;
            }
        }

        /// <summary>
        /// Reports false for every command, so no command is ever offered as executable by this
        /// editor.
        /// </summary>
        public bool CanExecuteCommand(string command)
        {
            try
            {
                return false;
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, command);
                throw;
            }
        }

        /// <summary>
        /// Both ribbon collections return null, so this editor contributes no ribbon tabs or
        /// contextual tab groups.
        /// </summary>
        public ObservableCollection<RibbonTabData> RibbonTabDataCollection
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// No view is supplied; a host that displays View receives null.
        /// </summary>
        public FrameworkElement View
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Navigation and highlighting ignore both the chunk name and the line number.
        /// </summary>
        public void NavigateToScriptError(string scriptChunkName, int lineNumber)
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, scriptChunkName, lineNumber);
                throw;
            }
        }

        public void HighlightScriptError(string scriptChunkName, int lineNumber)
        {
            try
            {

            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, scriptChunkName, lineNumber);
                throw;
            }
        }

        /// <summary>
        /// No context menu items and, below, no close command are provided; both getters return
        /// null.
        /// </summary>
        public System.Collections.Generic.IList<ProjectContextMenuItem> ContextMenuItems
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        public DelegateCommand CloseProjectCommand
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain pass-through to the field: any value set, null included, is returned unchanged by
        /// the getter.
        /// </summary>
        public string SelectedDeviceUniqueName
        {
            get
            {
                try
                {
                    return _selectedDeviceUniqueName;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _selectedDeviceUniqueName = value;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this, value);
                    throw;
                }
            }
        }
    }
}

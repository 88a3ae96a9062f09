/*
 * Restores and schedules auto-saved project backups. LoadAutoSavedFileList drops preference
 * entries whose files are gone and builds one AutoSaveFileVM per remaining file. It wires each
 * row's open, save-as and discard events and shows a viewer bound to this object. Open and save-as
 * go to RecoverFile, which offers the file to each project type manager in turn.
 * InitializeAutoSave starts a UI timer whose ticks ask every open project editor to auto-save, and
 * Dispose stops that timer. Loading and discard-all both work on
 * ApplicationPreference.Instance.AutoSavedDocuments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Collections.ObjectModel;
using System.Threading;


using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner
{
    public class AutoSaveManager : PropertyStoreViewModelBase, IDisposable
    {
        #region Field Declaration
        /// <summary>
        /// Created by InitializeAutoSave; Dispose stops and disposes it, so it expects
        /// InitializeAutoSave to have run first.
        /// </summary>
        private System.Windows.Forms.Timer autoSaveTimer;
        /// <summary>
        /// Null until LoadAutoSavedFileList finds a remaining entry; its DataContext is then this
        /// manager.
        /// </summary>
        private AutoSaveViewer autoSaveViewer;
        private IApplicationService applicationService;
        private bool disposed = false;
        #endregion

        #region Constructors & Destructors
        public AutoSaveManager(IApplicationService applicationService)
        {
            this.ApplicationService = applicationService;
        }
        #endregion

        #region Public Properties

        public IApplicationService ApplicationService
        {
            get
            {
                return this.applicationService;
            }
            private set
            {
                this.applicationService = value;
            }
        }

        /// <summary>
        /// The list of the recorded backups to pick from; made when there is at least one.
        /// </summary>
        public AutoSaveViewer AutoSaveViewer
        {
            get { return autoSaveViewer; }
        }

        public System.Collections.ObjectModel.ObservableCollection<AutoSaveFileVM> RecoveryListDataCollection
        {
            get { return GetFromStore(() => this.RecoveryListDataCollection); }
            private set { SetToStore(() => this.RecoveryListDataCollection, value); }
        }
        /// <summary>
        /// Each read builds a new DelegateCommand around the handler; no instance is cached.
        /// </summary>
        public DelegateCommand DiscardAllCommand
        {
            get
            {
                return new DelegateCommand(HandleDiscardAllCommand);
            }
        }

        public DelegateCommand CloseCommand
        {
            get
            {
                return new DelegateCommand(HandleCloseCommand);
            }
        }
        #endregion

        #region Public Method
        public bool IsVisible
        {
            get { return GetFromStore(() => this.IsVisible); }
            set { SetToStore(() => this.IsVisible, value); }
        }

        /// <summary>
        /// Hides the viewer by clearing IsVisible and then raising the change notification
        /// explicitly.
        /// </summary>
        void changeVisible()
        {
            IsVisible = false;
            RaisePropertyChanged(() => this.IsVisible);
        }

        void HandleCloseCommand()
        {
            changeVisible();
        }
        void HandleDiscardAllCommand()
        {
            Collection<string> autoSavedDocuments = ApplicationPreference.Instance.AutoSavedDocuments;
            // A delete that fails with an I/O or access error is swallowed so the remaining files
            // are still tried; the list is cleared afterwards whether or not every delete
            // succeeded.
            foreach (string document in autoSavedDocuments)
            {
                try
                {
                    File.Delete(document);
                }
                catch (IOException)
                {

                }
                catch (UnauthorizedAccessException)
                {

                }
            }
            autoSavedDocuments.Clear();
            RecoveryListDataCollection.Clear();
            RaisePropertyChanged(() => this.RecoveryListDataCollection);
            changeVisible();
        }
        #endregion
        #region Public Method
        /// <summary>
        /// Offers the file to each project type manager in order; the first that reports Open or
        /// Cancelled ends the search, and any other status moves on to the next. For example, if
        /// the first of two managers returns neither status and the second returns Open, both are
        /// tried and no error appears. If none accept, an error naming the file is shown.
        /// </summary>
        public void RecoverFile(string fileName, RecoveryOption recoveryOption)
        {
            bool isSupported = false;
            foreach (var provider in ApplicationService.ProjectTypeManagers)
            {
                ProjectFileOpenStatus openStatus = provider.TryRecoverProject(fileName, recoveryOption);
                if (openStatus == ProjectFileOpenStatus.Open || openStatus == ProjectFileOpenStatus.Cancelled)
                {
                    isSupported = true;
                    break;
                }
            }
            if (!isSupported)
            {
                DialogResult result = MessageBoxUtil.ShowError(LocalizingResources.AutoSaveManager_NotSupportedFile,
                    fileName);
            }
        }
        #endregion
        #region Load AutoSaved FileList
        public void LoadAutoSavedFileList()
        {
            List<string> list = new List<string>();
            Collection<string> autoSavedDocuments = ApplicationPreference.Instance.AutoSavedDocuments;
            // Missing files are gathered first and removed in a second loop, because removing from
            // the collection while foreach enumerates it would throw.
            foreach (string fileName in autoSavedDocuments)
            {
                if (!File.Exists(fileName))
                    list.Add(fileName);
            }
            foreach (string item in list)
            {
                ApplicationPreference.Instance.AutoSavedDocuments.Remove(item);
            }
            autoSavedDocuments = ApplicationPreference.Instance.AutoSavedDocuments;
            // With no entries left, neither the recovery list nor the viewer is created and
            // IsVisible is not changed.
            if (autoSavedDocuments.Count > 0)
            {
                RecoveryListDataCollection = new System.Collections.ObjectModel.ObservableCollection<AutoSaveFileVM>();
                foreach (string fileName in autoSavedDocuments)
                {
                    AutoSaveFileVM autoSaveFile = new AutoSaveFileVM();
                    FileInfo fileInfo = new FileInfo(fileName);
                    // Existence is checked again, so a file removed between the two passes is left
                    // out of the list.
                    if (fileInfo.Exists)
                    {
                        // Length is cast to int before formatting.
                        autoSaveFile.Size = LocalizingResources.AutoSaveManager_Size + ((int)fileInfo.Length).BytesToString();
                        autoSaveFile.FileName = fileInfo.Name;
                        autoSaveFile.LastSaved = LocalizingResources.AutoSaveManager_LastSaved + fileInfo.LastWriteTime.ToString();
                        autoSaveFile.FullName = fileInfo.FullName;
                        autoSaveFile.FileOpenRequested += new EventHandler<AutoSaveFileEventArgs>(HandleAutoSavedFileOpenRequested);
                        autoSaveFile.FileSaveAsRequested += new EventHandler<AutoSaveFileEventArgs>(HandleAutoSavedFileSaveAsRequested);
                        autoSaveFile.FileDiscardRequested += new EventHandler<AutoSaveFileEventArgs>(HandleAutoSavedFileDiscardRequested);

                        RecoveryListDataCollection.Add(autoSaveFile);
                    }
                }
                autoSaveViewer = new AutoSaveViewer();
                autoSaveViewer.DataContext = this;
                IsVisible = true;
                RaisePropertyChanged(() => this.IsVisible);
            }
        }

        /// <summary>
        /// Removes the row from the displayed list only; the file and its preference entry stay in
        /// place. A null sender is ignored.
        /// </summary>
        void HandleAutoSavedFileDiscardRequested(object sender, AutoSaveFileEventArgs e)
        {
            if (sender != null)
            {
                AutoSaveFileVM item = (AutoSaveFileVM)sender;
                RecoveryListDataCollection.Remove(item);
                RaisePropertyChanged(() => this.RecoveryListDataCollection);
            }
        }
        #endregion

        #region Initialize Auto Save
        public void InitializeAutoSave()
        {
            autoSaveTimer = new System.Windows.Forms.Timer();
            // Minutes from preferences become milliseconds, e.g. 5 gives 5 * 60 * 1000 = 300000; a
            // zero or negative setting leaves the timer's own interval unchanged.
            if(ApplicationPreference.Instance.AutoSaveInterval > 0)
                autoSaveTimer.Interval = ApplicationPreference.Instance.AutoSaveInterval * 60 * 1000;
            // A Windows Forms timer raises Tick on the UI thread, so each auto-save request is
            // made there.
            autoSaveTimer.Tick += new EventHandler(HandleAutoSaveTimerTick);
            autoSaveTimer.Start();
        }
        #endregion

        #region HandleAutoSaveTimerTick
        void HandleAutoSaveTimerTick(object sender, EventArgs e)
        {
            AutoProjectSave();
        }
        #endregion

        #region Auto Projects Save
        void AutoProjectSave()
        {
            // Counts down from the last editor to index 0; each editor present gets one
            // RequestAutoSave per tick.
            for(int i= ApplicationService.ProjectEditorManager.ProjectEditors.Count-1;i>=0;i=i-1)
            {
                ApplicationService.ProjectEditorManager.ProjectEditors[i].RequestAutoSave();
            }
        }
        #endregion

        #region Handle AutoSaved File OpenRequested
        /// <summary>
        /// Both handlers pass the event's FilePath to RecoverFile and differ only in
        /// RecoveryOption.
        /// </summary>
        void HandleAutoSavedFileOpenRequested(object sender, AutoSaveFileEventArgs e)
        {
            RecoverFile(e.FilePath, RecoveryOption.Open);
        }

        void HandleAutoSavedFileSaveAsRequested(object sender, AutoSaveFileEventArgs e)
        {
            RecoverFile(e.FilePath, RecoveryOption.SaveAs);
        } 

        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the timer is touched only when
        /// disposing is true, as it is when called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.autoSaveTimer.Stop();
                    this.autoSaveTimer.Dispose();
                }
                disposed = true;
            }
        }
        #endregion
    }
}

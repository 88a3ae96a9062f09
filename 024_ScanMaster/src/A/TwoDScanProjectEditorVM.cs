namespace A
{
    using System;
    using ScanMaster.Data.Project;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// View model of one opened scan project: its editors (images, models, scripts, wizards,
    /// automation steps, marking processes) and the state the editors share.
    /// </summary>
    internal partial class TwoDScanProjectEditorVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The 2D project type manager builds the editor over the project it creates or reads
        /// (isNewProject tells the two apart).
        /// </summary>
        public TwoDScanProjectEditorVM(ScanProject scanProject, IProjectTypeManager projectTypeManager, bool isNewProject)
        {
            ScanProject = scanProject;
            ProjectTypeManager = projectTypeManager;
            InitializeEditors(isNewProject);
        }

        /// <summary>
        /// Builds the project's editors (TwoDScanProjectEditorVM.ProjectEditor.cs).
        /// </summary>
        partial void InitializeEditors(bool isNewProject);

        /// <summary>
        /// The project's data: images, scripts, automation objects, hardware, settings.
        /// </summary>
        public ScanProject ScanProject { get; }

        public IProjectTypeManager ProjectTypeManager { get; }

        /// <summary>
        /// The laser settings of the project's laser type, as the application holds them.
        /// </summary>
        public ScanMaster.Data.Laser.LaserSettings LaserSettings
        {
            get
            {
                try
                {
                    return ProjectTypeManager.ApplicationService.GetLaserSettingOfLaserType(ScanProject.ProjectSettings.LaserType);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public string ProjectName
        {
            get
            {
                try
                {
                    return GetFromStore(() => ProjectName);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ProjectName, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Set when the project holds changes not yet saved.
        /// </summary>
        public bool ProjectEditorDirty
        {
            get
            {
                try
                {
                    return GetFromStore(() => ProjectEditorDirty);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ProjectEditorDirty, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Marking repeats when it ends (the type manager's automatic scanning).
        /// </summary>
        public bool IsRepeatMarking
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsRepeatMarking);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => IsRepeatMarking, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsMarkingStarted
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsMarkingStarted);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => IsMarkingStarted, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The jump path overlay also draws the jumps between the pieces of one shape.
        /// </summary>
        public bool ShowJumpsInsideShapes
        {
            get
            {
                try
                {
                    return GetFromStore(() => ShowJumpsInsideShapes);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ShowJumpsInsideShapes, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        private readonly System.Collections.ObjectModel.ObservableCollection<WelveVex.ScanDevice.Base.ScriptMessage> scriptMessages = new System.Collections.ObjectModel.ObservableCollection<WelveVex.ScanDevice.Base.ScriptMessage>();

        /// <summary>
        /// The messages the scripts of the project's scan documents sent, oldest first: the output
        /// tool window shows them.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<WelveVex.ScanDevice.Base.ScriptMessage> ScriptMessages
        {
            get
            {
                try
                {
                    return scriptMessages;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// A message a script of the project's running scan document sends (its report or its
        /// error) goes to the output, as the device errors of such a run do. The scan document
        /// raises it on its own thread, so the list is added to on the main thread.
        /// </summary>
        internal void AddScriptMessage(WelveVex.ScanDevice.Base.ScriptMessage scriptMessage)
        {
            try
            {
                DispatcherHelper.BeginInvokeOnMain(new Action<WelveVex.ScanDevice.Base.ScriptMessage>(ScriptMessages.Add), scriptMessage);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, scriptMessage);
                throw;
            }
        }

        /// <summary>
        /// The messages of a scan document the project marks.
        /// </summary>
        private void OnScriptMessageReceived(object sender, WelveVex.ScanDevice.Base.ScriptMessageEventArgs e)
        {
            try
            {
                AddScriptMessage(e.ScriptMessage);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// A job that ends (done or aborted) gives the device back with its project cleared, so
        /// the start/stop toggle starts again.
        /// </summary>
        private void OnDocumentScanningStatusChanged(object sender, WelveVex.ScanDevice.DocumentScanningStatusEventArgs e)
        {
            try
            {
                if (e.ScanningStatus == WelveVex.ScanDevice.DocumentScanningStatus.Stopped && sender == scanningDocument)
                {
                    Scan2DHelper.ScanningHelper.ReleaseDevice(TwoDScanProjectService.ApplicationService.ScanningService.SelectedDevice);
                    IsMarkingStarted = false;
                    scanningDocument = null;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }
    }
}

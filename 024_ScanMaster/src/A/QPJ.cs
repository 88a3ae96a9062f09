namespace A
{
    using ScanMaster.Data.Project;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// View model of one opened scan project: its editors (images, models, scripts, wizards,
    /// automation steps, marking processes) and the state the editors share.
    /// </summary>
    internal partial class QPJ : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The 2D project type manager builds the editor over the project it creates or reads
        /// (isNewProject tells the two apart).
        /// </summary>
        public QPJ(ScanProject scanProject, IProjectTypeManager projectTypeManager, bool isNewProject)
        {
            ScanProject = scanProject;
            ProjectTypeManager = projectTypeManager;
            InitializeEditors(isNewProject);
        }

        /// <summary>
        /// Builds the project's editors (QPJ.2.cs).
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
            get { return ProjectTypeManager.ApplicationService.GetLaserSettingOfLaserType(ScanProject.ProjectSettings.LaserType); }
        }

        public string ProjectName
        {
            get { return GetFromStore(() => ProjectName); }
            set { SetToStore(() => ProjectName, value); }
        }

        /// <summary>
        /// Set when the project holds changes not yet saved.
        /// </summary>
        public bool ProjectEditorDirty
        {
            get { return GetFromStore(() => ProjectEditorDirty); }
            set { SetToStore(() => ProjectEditorDirty, value); }
        }

        /// <summary>
        /// Marking repeats when it ends (the type manager's automatic scanning).
        /// </summary>
        public bool IsRepeatMarking
        {
            get { return GetFromStore(() => IsRepeatMarking); }
            set { SetToStore(() => IsRepeatMarking, value); }
        }

        public bool IsMarkingStarted
        {
            get { return GetFromStore(() => IsMarkingStarted); }
            set { SetToStore(() => IsMarkingStarted, value); }
        }

        /// <summary>
        /// The jump path overlay also draws the jumps between the pieces of one shape.
        /// </summary>
        public bool ShowJumpsInsideShapes
        {
            get { return GetFromStore(() => ShowJumpsInsideShapes); }
            set { SetToStore(() => ShowJumpsInsideShapes, value); }
        }

        /// <summary>
        /// A message a script of the project's running scan document sends (its report or its
        /// error) goes to the output, as the device errors of such a run do.
        /// </summary>
        internal void WE(WelveVex.ScanDevice.Base.ScriptMessage scriptMessage)
        {
            System.Console.WriteLine(scriptMessage.ToString());
        }
    }
}

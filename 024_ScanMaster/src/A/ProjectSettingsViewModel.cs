/*
 * Gathers the per-page settings view models of the 2D scan project editor under one owner, all
 * built on the ProjectSettings object taken from the project context. The pages are held in the
 * base class property store, keyed by a lambda naming each property. UpdateProjectSettingsCommand
 * runs CommitSettings. That method checks validity through the transformation page and then has
 * each page save in a fixed order. If the check fails, it flags the transformation page and shows
 * an error instead. Pages given this instance as owner can read XFactor, YFactor and DefaultUnit
 * and can broadcast changes through ProjectSettingChanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Forms;
using Ixtador.Framework;
using ScanMaster.Data.Project;
using ScanMaster.Scan3D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    internal class ProjectSettingsViewModel : PropertyStoreViewModelBase, IProjectSettingsOwner
    {
        public const string ProjectUnitPropertyName = "ProjectUnit";

        /// <summary>
        /// Backing field for UpdateProjectSettingsCommand, filled once in the constructor with a
        /// command bound to OnUpdateProjectSettings.
        /// </summary>
        private DelegateCommand updateProjectSettingsCommand;

        private ProjectSettings projectSettings;

        /// <summary>
        /// All pages share the ProjectSettings instance taken from the project context. Several
        /// pages also get this view model so they can raise setting changes through RaiseProjectSettingChanged. The order
        /// of construction here does not set the save order, which CommitSettings fixes.
        /// </summary>
        public ProjectSettingsViewModel(TwoDScanProjectEditorVM projectContext, IApplicationService applicationService)
        {
            // Must run first, because every page built below receives ProjectSettings. Moving it
            // later would hand those pages a null reference.
            ProjectSettings = projectContext.ScanProject.ProjectSettings;
            UpdateProjectSettingsCommand = new DelegateCommand(OnUpdateProjectSettings);
            TraceAlignProjectSettingsVM = new TraceAlignProjectSettingsVM(ProjectSettings, this, applicationService);
            TransformationProjectSettingsVM = new TransformationVM(ProjectSettings, this);
            MarkingAreaProjectSettingsVM = new OVJ(ProjectSettings, this, applicationService);
            LaserProjectSettingsVM = new LaserProjectSettingsVM(ProjectSettings, this, applicationService);
            // This page gets only the settings object and no owner, so it cannot raise
            // ProjectSettingChanged through this view model.
            ScriptingProjectSettingsVM = new ScriptingProjectSettingsVM(ProjectSettings);
            // This page receives only the project context, not the ProjectSettings instance or
            // this owner.
            TextEmbedProjectSettingsVM = new TVJ(projectContext);
            GeneralProjectSettingsVM = new GeneralProjectSettingsVM(projectContext, ProjectSettings, this, applicationService);
            PolygonScanningHeadSettingsVM = new PolygonScanningHeadSettingsVM(projectContext, ProjectSettings, this, applicationService);
        }

        public DelegateCommand UpdateProjectSettingsCommand
        {
            get => this.updateProjectSettingsCommand;
            set => this.updateProjectSettingsCommand = value;
        }

        /// <summary>
        /// Each page property reads and writes the base property store rather than a field. A page
        /// replaced through its setter is the one CommitSettings later saves.
        /// </summary>
        public TransformationVM TransformationProjectSettingsVM
        {
            get => base.GetFromStore(() => TransformationProjectSettingsVM);
            set => base.SetToStore(() => TransformationProjectSettingsVM, value);
        }
        public OVJ MarkingAreaProjectSettingsVM
        {
            get => base.GetFromStore(() => MarkingAreaProjectSettingsVM);
            set => base.SetToStore(() => MarkingAreaProjectSettingsVM, value);
        }
        public LaserProjectSettingsVM LaserProjectSettingsVM
        {
            get => base.GetFromStore(() => LaserProjectSettingsVM);
            set => base.SetToStore(() => LaserProjectSettingsVM, value);
        }
        public TraceAlignProjectSettingsVM TraceAlignProjectSettingsVM
        {
            get => base.GetFromStore(() => TraceAlignProjectSettingsVM);
            set => base.SetToStore(() => TraceAlignProjectSettingsVM, value);
        }
        public ScriptingProjectSettingsVM ScriptingProjectSettingsVM
        {
            get => base.GetFromStore(() => ScriptingProjectSettingsVM);
            set => base.SetToStore(() => ScriptingProjectSettingsVM, value);
        }
        public GeneralProjectSettingsVM GeneralProjectSettingsVM
        {
            get => base.GetFromStore(() => GeneralProjectSettingsVM);
            set => base.SetToStore(() => GeneralProjectSettingsVM, value);
        }
        public TVJ TextEmbedProjectSettingsVM
        {
            get => base.GetFromStore(() => TextEmbedProjectSettingsVM);
            set => base.SetToStore(() => TextEmbedProjectSettingsVM, value);
        }
        public PolygonScanningHeadSettingsVM PolygonScanningHeadSettingsVM
        {
            get => base.GetFromStore(() => PolygonScanningHeadSettingsVM);
            set => base.SetToStore(() => PolygonScanningHeadSettingsVM, value);
        }

        public ProjectSettings ProjectSettings
        {
            get => this.projectSettings;
            set => this.projectSettings = value;
        }

        /// <summary>
        /// Read live from the marking area page on each access rather than cached, so XFactor and
        /// YFactor follow that page's current values.
        /// </summary>
        public float XFactor
        {
            get => MarkingAreaProjectSettingsVM.XFactor;
        }
        public float YFactor
        {
            get => MarkingAreaProjectSettingsVM.YFactor;
        }

        /// <summary>
        /// Set inside CommitSettings before any page saves, and only when validation passes.
        /// </summary>
        public bool CommitDone
        {
            get => base.GetFromStore(() => CommitDone);
            set => base.SetToStore(() => CommitDone, value);
        }
        /// <summary>
        /// Set only on the failure path of CommitSettings, before the error message is shown.
        /// </summary>
        public bool TransformationProjectSettingsVMIsSelected
        {
            get => base.GetFromStore(() => TransformationProjectSettingsVMIsSelected);
            set => base.SetToStore(() => TransformationProjectSettingsVMIsSelected, value);
        }
        /// <summary>
        /// Read from the shared ProjectSettings on each access, so a unit change saved by a page
        /// shows up here at once.
        /// </summary>
        public Unit DefaultUnit
        {
            get => ProjectSettings.DefaultUnit;
        }
        public event EventHandler<ProjectSettingChangedEventArgs> ProjectSettingChanged;
        /// <summary>
        /// Raises ProjectSettingChanged with the setting name and value for any listener. When no handler is attached
        /// the call does nothing.
        /// </summary>
        public void RaiseProjectSettingChanged(string name, object value)
        {
            // Without this check, raising the event with no subscribers would throw a
            // NullReferenceException.
            if (this.ProjectSettingChanged != null)
            {
                this.ProjectSettingChanged(this, new ProjectSettingChangedEventArgs(name, value));
            }
        }
        /// <summary>
        /// All pages save, or none do. AreSettingsValid is checked once up front, and each page's
        /// save is called only when it returns true.
        /// </summary>
        private void CommitSettings()
        {
            if (AreSettingsValid())
            {
                // CommitDone takes whether ROK.A(49999) is nonzero, assigned before the first page
                // save.
                CommitDone = ROK.A(49999) != 0;
                TransformationProjectSettingsVM.SaveSettings();
                MarkingAreaProjectSettingsVM.ZE();
                LaserProjectSettingsVM.SaveSettings();
                ScriptingProjectSettingsVM.SaveSettings();
                GeneralProjectSettingsVM.SaveSettings();
                TextEmbedProjectSettingsVM.WE();
                TraceAlignProjectSettingsVM.SaveSettings();
                // GeneralProjectSettingsVM is saved twice, SaveSettings above and ApplyEditorUnits here, and ApplyEditorUnits runs after
                // the polygon head page. Keep this order when adding or moving page saves.
                PolygonScanningHeadSettingsVM.SaveSettings();
                GeneralProjectSettingsVM.ApplyEditorUnits();
                return;
            }
            // On failure no page is saved. The selection flag takes whether ROK.A(50003) is
            // nonzero, then the error box is shown and its result is not used further.
            TransformationProjectSettingsVMIsSelected = ROK.A(50003) != 0;
            DialogResult dialogResult = MessageBoxUtil.ShowError(MJJ.ProjectSettings_CouldNotSaveDueToError);
        }
        /// <summary>
        /// Validity rests only on the transformation page's fai result; no other page is consulted
        /// here, so invalid input on another page does not block the commit.
        /// </summary>
        public bool AreSettingsValid()
        {
            return TransformationProjectSettingsVM.fai();
        }
        /// <summary>
        /// Command handler that forwards straight to CommitSettings, so every save goes through the
        /// same validation gate.
        /// </summary>
        private void OnUpdateProjectSettings()
        {
            CommitSettings();
        }
    }
    /// <summary>
    /// Plain pair of a display name and a PlotLengthUnit with no checks. A new instance holds a
    /// null name and the enum's default value until both are set.
    /// </summary>
    internal class FileUnitItem
    {
        private string unitName;
        private PlotLengthUnit unitId;

        public string UnitName
        {
            get => this.unitName;
            set => this.unitName = value;
        }
        public PlotLengthUnit UnitId
        {
            get => this.unitId;
            set => this.unitId = value;
        }
    }
}

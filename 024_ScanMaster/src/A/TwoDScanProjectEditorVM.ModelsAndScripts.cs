namespace A
{
    using System;
    using System.Collections.Generic;
    using ScanMaster.AutoBuild;
    using ScanMaster.Data.Automation;
    using ScanMaster.Data.Automation.Tiling;
    using ScanMaster.Data.Image3D;
    using ScanMaster.Data.Image3D.Engraving;
    using ScanMaster.Data.Image3D.SurfaceMarking;
    using ScanMaster.Data.Script;
    using ScanMaster.GUI.ScanProject;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework.Extensions;
    using ScriptEditor.Intellisense;

    /// <summary>
    /// The project's 3D models, scripts and marking processes with their editors (Model3DEditorVM, ScriptEditorVM and
    /// the marking process editors MarkingProcessVM), each kept in step with the project's list.
    /// </summary>
    internal partial class TwoDScanProjectEditorVM
    {
        public SyncedCollection<Model3D, Model3DEditorVM> Model3DVMCollection { get; private set; }

        public SyncedCollection<ScriptChunk, ScriptEditorVM> ScriptEditorVMCollection { get; private set; }

        public SyncedCollection<MarkingProcess, MarkingProcessVM> MarkingProcessVMCollection { get; private set; }

        /// <summary>
        /// The editors of the project's automation objects: a tiling's is the tiling panel (PartSizeTilingPanelVM), a
        /// tray's TrayMarkingEditorVM, a database connection's DatabaseConnectivityEditorVM, a DLL's
        /// DllAutomationEditorVM.
        /// </summary>
        public SyncedCollection<AutomationBase, AutomationObjectVM> AutomationObjectEditorVMCollection { get; private set; }

        /// <summary>
        /// The project tree's folders of the models, scripts and marking processes.
        /// </summary>
        public Model3DFolderVM Model3DEditorGroupVM { get; private set; }

        public ScriptEditorFolderVM ScriptEditorGroupVM { get; private set; }

        public MarkingProcessFolderVM MarkingProcessEditorGroupVM { get; private set; }

        /// <summary>
        /// Builds the editors of the models first, as a marking process's editor finds its model
        /// among them, then those of the scripts and the marking processes.
        /// </summary>
        private void InitializeEditors3D()
        {
            try
            {
                Model3DVMCollection = new SyncedCollection<Model3D, Model3DEditorVM>(ScanProject.Model3DList, model => new Model3DEditorVM(model, this));
                Model3DEditorGroupVM = new Model3DFolderVM(this, Model3DVMCollection);
                ScriptEditorVMCollection = new SyncedCollection<ScriptChunk, ScriptEditorVM>(ScanProject.UserScripts, script => new ScriptEditorVM(script, this));
                ScriptEditorGroupVM = new ScriptEditorFolderVM(this, ScriptEditorVMCollection);
                MarkingProcessVMCollection = new SyncedCollection<MarkingProcess, MarkingProcessVM>(ScanProject.MarkingProcessList, CreateMarkingProcessEditor);
                MarkingProcessEditorGroupVM = new MarkingProcessFolderVM(this, MarkingProcessVMCollection);
                AutomationObjectEditorVMCollection = new SyncedCollection<AutomationBase, AutomationObjectVM>(ScanProject.AutomationObjects, CreateAutomationEditor);
                AutomationObjectEditorGroupVM = new AutomationObjectEditorGroupVM(this, AutomationObjectEditorVMCollection);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private AutomationObjectVM CreateAutomationEditor(AutomationBase automation)
        {
            try
            {
                TilingAutomationObject tiling = automation as TilingAutomationObject;
                if (tiling != null)
                {
                    return new PartSizeTilingPanelVM(tiling, this);
                }
                ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject tray = automation as ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject;
                if (tray != null)
                {
                    return new TrayMarkingEditorVM(tray, this);
                }
                ScanMaster.Data.Automation.Database.DatabaseConnectionAutomationObject database = automation as ScanMaster.Data.Automation.Database.DatabaseConnectionAutomationObject;
                if (database != null)
                {
                    return new DatabaseConnectivityEditorVM(database, this);
                }
                ScanMaster.Data.Automation.DllAutomation.DllManipulationObject dll = automation as ScanMaster.Data.Automation.DllAutomation.DllManipulationObject;
                return dll == null ? null : new DllAutomationEditorVM(dll, this);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, automation);
                throw;
            }
        }

        /// <summary>
        /// A surface marking process gets the surface marking editor, an engraving the engraving
        /// editor (a process of any other kind fails the cast).
        /// </summary>
        private MarkingProcessVM CreateMarkingProcessEditor(MarkingProcess process)
        {
            try
            {
                SurfaceMarkingProcess surfaceMarkingProcess = process as SurfaceMarkingProcess;
                if (surfaceMarkingProcess != null)
                {
                    return new SurfaceMarkingEditorVM(surfaceMarkingProcess, this);
                }
                return new Engraving3DVM((EngravingProcess)process, this);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, process);
                throw;
            }
        }

        /// <summary>
        /// The editors of the models, scripts, marking processes and automation objects.
        /// </summary>
        private IEnumerable<EditorVMBase> Editors3D()
        {
            try
            {
                List<EditorVMBase> editors = new List<EditorVMBase>();
                if (Model3DVMCollection != null)
                {
                    foreach (Model3DEditorVM editor in Model3DVMCollection)
                    {
                        editors.Add(editor);
                    }
                }
                if (ScriptEditorVMCollection != null)
                {
                    foreach (ScriptEditorVM editor in ScriptEditorVMCollection)
                    {
                        editors.Add(editor);
                    }
                }
                if (MarkingProcessVMCollection != null)
                {
                    foreach (MarkingProcessVM editor in MarkingProcessVMCollection)
                    {
                        editors.Add(editor);
                    }
                }
                if (AutomationObjectEditorVMCollection != null)
                {
                    foreach (AutomationObjectVM editor in AutomationObjectEditorVMCollection)
                    {
                        if (editor != null)
                        {
                            editors.Add(editor);
                        }
                    }
                }
                return editors;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A model changed: the marking processes on it are told.
        /// </summary>
        public void OnModelChanged(Model3D model)
        {
            try
            {
                foreach (MarkingProcessVM process in MarkingProcessVMCollection)
                {
                    process.OnProjectModelChanged(model);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, model);
                throw;
            }
        }

        /// <summary>
        /// The user functions of every script, as the script editors and the marking processes'
        /// function lists offer them; a script editor asks for them when it is shown.
        /// </summary>
        public void SubscrInitializeSVIElements(ScriptEditorVM scriptEditor)
        {
            try
            {
                UserScriptFunctions.Clear();
                foreach (ScriptEditorVM editor in ScriptEditorVMCollection)
                {
                    foreach (ScanScriptFunction function in editor.ScriptEditorControlVM.GetUserFunctionList())
                    {
                        UserScriptFunctions.Add(function);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, scriptEditor);
                throw;
            }
        }

        /// <summary>
        /// The variables the marking processes give the scripts' intellisense.
        /// </summary>
        public List<IntellisenseDataBlock> GetIntellisenseDataBlocksList()
        {
            try
            {
                List<IntellisenseDataBlock> dataBlocks = new List<IntellisenseDataBlock>();
                foreach (MarkingProcessVM process in MarkingProcessVMCollection)
                {
                    dataBlocks.Add(process.GetIntellisenseBlock());
                }
                return dataBlocks;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The editor of a 3D model of the project (null when the model has none yet).
        /// </summary>
        public EditorVMBase GetModelEditor(ScanMaster.Data.Image3D.Model3D model)
        {
            try
            {
                foreach (Model3DEditorVM editor in Model3DVMCollection)
                {
                    if (editor.Model3D == model)
                    {
                        return editor;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, model);
                throw;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<WizardEditorVM> wizardEditorVMCollection = new System.Collections.ObjectModel.ObservableCollection<WizardEditorVM>();

        /// <summary>
        /// The open wizard editors; each removes itself from the list when its wizard completes.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<WizardEditorVM> WizardEditorVMCollection
        {
            get
            {
                try
                {
                    return wizardEditorVMCollection;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
    }
}

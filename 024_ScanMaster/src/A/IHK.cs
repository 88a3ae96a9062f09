/*
 * Interfaces that split the 2D scan project into roles: exporting or previewing a document or
 * selection into a scan document, the editor's panels, the project-type service for ribbon and
 * files, the project's shared services, the tray marking editor and the 3D undo host.
 * IDocumentExporter takes an ITwoDScanProjectService and an IScanProjectServices on each call, and
 * IScanProjectServices hands back its ITwoDScanProjectService, so each is reachable from the
 * other. Undo and redo are keyed by an integer document id, both for the tray marking stack and
 * for the 3D services.
 */
namespace A
{
    using System.Collections.ObjectModel;
    using System.Drawing.Drawing2D;
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using ScanMaster.Data.Laser;
    using ScanMaster.Service;
    using ScanMaster.ViewModel;

    /// <summary>
    /// Bounds, unit, export and preview queries over a project; every method except CreateOptions
    /// takes the two project services as arguments.
    /// </summary>
    internal interface IDocumentExporter
    {
        
        Ixtador.Framework.Shapes.IxtadorRectangle GetDocumentBounds(ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        /// <summary>
        /// Overload with IxtadorShapeFlags. Both bounds queries, ExportDocument and PreviewDocument
        /// come with and without flags; ExportSelection and PreviewSelection come only without.
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorRectangle GetDocumentBounds(ITwoDScanProjectService projectService, IScanProjectServices projectServices, Ixtador.Framework.Shapes.IxtadorShapeFlags flags);

        Ixtador.Framework.Shapes.IxtadorRectangle GetSelectionBounds(ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        Ixtador.Framework.Shapes.IxtadorRectangle GetSelectionBounds(ITwoDScanProjectService projectService, IScanProjectServices projectServices, Ixtador.Framework.Shapes.IxtadorShapeFlags flags);
        /// <summary>
        /// The document unit and the display unit are asked for separately.
        /// </summary>
        Ixtador.Framework.Unit GetDocumentUnit(ITwoDScanProjectService projectService, IScanProjectServices projectServices);
        Ixtador.Framework.Unit GetDisplayUnit(ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        /// <summary>
        /// Takes the target ScanDocument first; the preview methods use the same argument order.
        /// </summary>
        void ExportDocument(WelveVex.ScanDevice.ScanDocument scanDocument, ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        void ExportSelection(WelveVex.ScanDevice.ScanDocument scanDocument, ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        void ExportDocument(WelveVex.ScanDevice.ScanDocument scanDocument, ITwoDScanProjectService projectService, IScanProjectServices projectServices, Ixtador.Framework.Shapes.IxtadorShapeFlags flags);

        void PreviewDocument(WelveVex.ScanDevice.ScanDocument scanDocument, ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        void PreviewSelection(WelveVex.ScanDevice.ScanDocument scanDocument, ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        void PreviewDocument(WelveVex.ScanDevice.ScanDocument scanDocument, ITwoDScanProjectService projectService, IScanProjectServices projectServices, Ixtador.Framework.Shapes.IxtadorShapeFlags flags);

        /// <summary>
        /// Returns an ItemNameMap and is the only member that needs no project services.
        /// </summary>
        ItemNameMap CreateOptions();

        /// <summary>
        /// Yes/no checks for export and preview, taking the same two services as the work methods.
        /// </summary>
        bool CanExport(ITwoDScanProjectService projectService, IScanProjectServices projectServices);

        bool CanPreview(ITwoDScanProjectService projectService, IScanProjectServices projectServices);

       
    }

     /// <summary>
     /// Access to the editor's image, shape tree, property page and laser panel view models; the
     /// tree and the page also have explicit refresh calls.
     /// </summary>
     internal interface IShapeEditorPanels
     {
         ScanImageVM ScanImageVM { get; }

         ScanMaster.PropertyViewer.ShapeTree.MultiSelectShapeTreeVM Shape2DTreeVM { get; }

         ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.PropertyPageTwoDViewModel PropertyPage { get; }

         LaserPropertiesPanelVM LaserPropertiesVM { get; }

         void RefreshShapeTree();

         void RefreshPropertyPage();
     }

     /// <summary>
     /// Project-type manager for 2D scan projects, adding ribbon, workspace, camera, file, progress
     /// and busy-state members to IProjectTypeManager.
     /// </summary>
     internal interface ITwoDScanProjectService : ScanMasterDesigner.Framework.IProjectTypeManager
     {
         ScanMaster.NewStructure.TwoDProjectTypePreference ProjectTypePreference { get; }

         Ribbon2DManager Ribbon2DManager { get; }

         TwoDWorkspace2DViewModel Workspace2DVM { get; }

         Ixtador.Forms.CustomShapes.Camera.CameraManager CameraManager { get; }

         void Activate();

         void Deactivate();

         void SetProjectEditor(TwoDScanProjectEditorVM projectEditor);

         /// <summary>
         /// OpenFile, ImportFile and CanOpenFile each take a file name; CanOpenFile gives a yes/no
         /// answer for it.
         /// </summary>
         void OpenFile(string fileName);

         void ImportFile(string fileName);

         /// <summary>
         /// Progress is a float paired with a message; SetBusy is a separate on/off switch.
         /// </summary>
         void ShowProgress(float progress, string message);

         bool CanOpenFile(string fileName);

         void SetBusy(bool busy);

         ScanMasterDesigner.Framework.Hardware.HardwareProfile GetHardwareProfile(ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity identity);

         void RefreshRibbon();

         /// <summary>
         /// Runs the ribbon or shortcut command of the given name on the active project.
         /// </summary>
         void OpenScanImageShape(string scan2DImageName);

         bool IsShortcutCommandActive(string shortcutCommand);

         void SetAutoStartScan(bool autoStart);

         /// <summary>
         /// The zoom chosen on the ribbon, for the active editor.
         /// </summary>
         void G(string zoomText);

         /// <summary>
         /// An editor's code view was switched on or off: the ribbon's commands follow it.
         /// </summary>
         void C();

         /// <summary>
         /// Shows the active editor's zoom (in percent); the hint is the editor's zoom text or icon.
         /// </summary>
         void H(float zoomFactor, string zoomHint);
     }

     /// <summary>
     /// Services of the open project shared by its editors: document attach, commit, refresh,
     /// variables, laser properties and the project, editor and settings objects.
     /// ProjectEditorDirty is its only settable member.
     /// </summary>
     internal interface IScanProjectServices
     {
         /// <summary>
         /// Same signature as IThreeDServices.AttachDocument and IUndoRedoHost.AttachDocument, each
         /// taking an ImageExtensionParams.
         /// </summary>
         void AttachDocument(ImageExtensionParams document);

         void CommitChanges();

         void RefreshProject();

         void ApplySnapping(ScanMaster.NewStructure.SnappingInfo snappingInfo);

         /// <summary>
         /// Variables are addressed by name, with an index as well for SelectVariable;
         /// VariableExists checks a name.
         /// </summary>
         void SelectVariable(string name, int index);

         void ApplyLaserProperties(Ixtador.Framework.Unit unit, ScanMaster.Data.Laser.LaserProperties properties, string name);

         bool VariableExists(string name);

         void UpdateVariables();

         /// <summary>
         /// Takes the shape document together with its file name and the device license keys to
         /// load with it.
         /// </summary>
         void LoadDocument(Ixtador.Framework.Shapes.ShapeDocument document, string fileName, IEnumerable<ScanMaster.Data.Project.DeviceLicenseKey> licenseKeys);

         float CanvasMaximumValue { get; }

         Collection<ScriptEditor.Intellisense.ScanScriptFunction> UserScriptFunctions { get; }

         ICollection<string> VariableNames { get; }

         Collection<ProjectVariable> ProjectVariableList { get; }

         ScanMaster.Data.Project.ScanProject ScanProject { get; }

         TwoDScanProjectEditorVM ProjectEditor { get; }

         /// <summary>
         /// Back-reference to the 2D project service, the same type IDocumentExporter receives
         /// alongside these services.
         /// </summary>
         ITwoDScanProjectService TwoDScanProjectService { get; }

         ScanMaster.Data.Laser.LaserSettings LaserSettings { get; }

         ThreeDCore.ThreeDCoreMain ThreeDCoreProject { get; }

         bool ProjectEditorDirty { get; set; }

         Ixtador.Framework.Unit CurrentDocumentUnits { get; }

         ScanMaster.PropertyViewer.ViewModel.SerialNumber.ISerialNumberServices SerialNumberServices { get; }
     }

     /// <summary>
     /// Selection, undo, layout and view services of the tray marking editor, plus the value limits
     /// its fields use.
     /// </summary>
     internal interface ITrayMarkingEditorServices
     {
         UndoRedoStack TrayMarkingEditorUndoRedoStack { get; }

         int UndoRedoStackTargetDocumentID { get; }

         /// <summary>
         /// Cells can be tested by object or by CellIndex, while selection changes go by integer
         /// index.
         /// </summary>
         bool IsCellSelected(ScanMaster.Data.Automation.TrayMarking.CellBase cell);

         bool IsCellSelected(ScanMaster.Data.Automation.TrayMarking.CellIndex cellIndex);

         void SelectCell(int index);

         void DeselectCell(int index);

         void ClearSelection();

         void SelectCell(int index, bool addToSelection);

         void RefreshCells();

         ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject TrayMarkingObject { get; }

         /// <summary>
         /// Records the changed object and its state before the change so the change can be undone
         /// on the tray marking undo stack.
         /// </summary>
         void RecordChange(string description, ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject newObject, ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject oldObject);

         void UpdateTrayLayout();

         void UpdateCanvas();

         void RedrawCanvas();

         void MoveReferencePoint(float x, float y);

         void ResetView();

         /// <summary>
         /// Angle, margins and gaps, and canvas size each come as a minimum and maximum pair.
         /// </summary>
         float AngleMaximum { get; }

         float AngleMinimum { get; }

         float MarginsAndGapsMinimum { get; }

         float MarginsAndGapsMaximum { get; }

         float CanvasMaximumLimit { get; }

         float CanvasMimimumLimit { get; }

         /// <summary>
         /// RedrawRequired and ReferencePoint are settable; MoveReferencePoint takes the new
         /// coordinates as two floats.
         /// </summary>
         bool RedrawRequired { get; set; }

         IxtadorPoint ReferencePoint { get; set; }
    }

    /// <summary>
    /// Attach, undo and redo for 3D documents; undo and redo take a document id, and
    /// UndoRedoTargetDocumentId exposes one such id.
    /// </summary>
    internal interface IThreeDServices
    {

        void AttachDocument(ImageExtensionParams document);

        void Undo(int documentId);

        void Redo(int documentId);

        int UndoRedoTargetDocumentId { get; }
    }

    /// <summary>
    /// Holds a single settable flag, CanCommitChanges.
    /// </summary>
    internal interface ICommitChangesHost
    {
        bool CanCommitChanges { get; set; }
    }

    
}

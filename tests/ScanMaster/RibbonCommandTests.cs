using System.Linq;
using A;
using Ixtador.Forms.Cad;
using ScanMaster.NewStructure;
using ScanMaster.Scan3D.Misc;
using WelveVex.ScanDevice;
using Xunit;

namespace Tests.ScanMasterPart
{
    // The 2D ribbon's buttons and the shortcut keys hand the command's name to the type manager
    // (Ribbon2DManager.ExecuteCommand, TwoDScanProjectEditorVM.DispatchShortcutKeyCommand), which starts what the name's lookup
    // gives: a shape to insert, a canvas operation, a new element of the project, an editor
    // command. The type manager and the project editor are WPF view models that do not load here,
    // so the lookup they dispatch on is run.
    public class RibbonCommandTests
    {
        [Fact]
        public void TheRibbonsNamesStartTheActionsTheyName()
        {
            Assert.Equal(InsertingAction.LineSLA, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.ShapesLine));
            Assert.Equal(CanvasOperation.Explode, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.ModifyExplode));
            Assert.Equal(OpenEditorImageTypes.Import, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.BasicElementsImport));
            Assert.Equal(EditorCommandType.Undo, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.StandardUndo));
            Assert.Null(TwoDConstants.UIShortcutCommand.GetValueFromShortcut(Commands.StandardUndo));
            Assert.Equal(EditorCommandType.Add3DShape, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.PrimitivesBox));
            Assert.Equal(Primitive3DShape.Box, TwoDConstants.UIShortcutCommand.GetValueFromShortcut(Commands.PrimitivesBox));
            // No part holds a SyncMaster element and no editor a new tool path: their buttons
            // start nothing, so they read as disabled.
            Assert.Null(TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.AutomationSyncMaster));
            Assert.Null(TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.ProcessesToolPath));
            Assert.Equal(OpenEditorImageTypes.HardwarePause, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.MarkingPause));
            Assert.Equal(OpenEditorImageTypes.DownloadJob, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.MarkingDownload));
        }

        // The tiling tab's names reach the tiling panel as its editor command with the tab's
        // command, the cell mode ones as their own.
        [Fact]
        public void TheTilingTabsNamesReachThePanelsCommands()
        {
            Assert.Equal(EditorCommandType.TilingToolbar, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.TilingPathOptimization));
            Assert.Equal(TilingCommand.PathOptimization, TwoDConstants.UIShortcutCommand.GetValueFromShortcut(Commands.TilingPathOptimization));
            Assert.Equal(EditorCommandType.TilingToolbar, TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(Commands.TilingCellModeExplode));
            Assert.Equal(TilingCommand.CellModeExplode, TwoDConstants.UIShortcutCommand.GetValueFromShortcut(Commands.TilingCellModeExplode));
            Assert.Equal(TilingCommand.CellModeShowJumps, TwoDConstants.UIShortcutCommand.GetValueFromShortcut(Commands.TilingCellModeShowJumps));
        }

        // Every shortcut the type manager offers must have a gesture (the ribbon manager keys its
        // bindings by gesture, and a null one throws) and a name that starts something.
        [Fact]
        public void EveryShortcutHasAGestureAndStartsAnAction()
        {
            string[] startedByTheTypeManager = { Commands.MarkingStart, Commands.MarkingToggleStartStop, Commands.OptimizeShowJumps, TwoDConstants.UIShortcutCommand.CloseActiveScanProject };
            var shortcuts = TwoDConstants.UIShortcutCommand.Values.ToList();

            Assert.All(shortcuts, shortcut => Assert.NotNull(shortcut.Keys));
            Assert.All(shortcuts, shortcut => Assert.True(startedByTheTypeManager.Contains(shortcut.Command) || TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(shortcut.Command) != null, shortcut.Command));
            Assert.Equal(shortcuts.Count, shortcuts.Select(shortcut => shortcut.Command).Distinct().Count());
            Assert.Null(TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(null));
        }

        // The Mark group's start marks what its scope buttons choose, in the marking mode the
        // project editor gives each scan (project A, active element B, selected shapes C).
        [Fact]
        public void StartMarksTheChosenScope()
        {
            Assert.Equal(OpenEditorImageTypes.ScanProject, TwoDConstants.UIShortcutCommand.GetScanOfProjectType(MarkingModeKey.A));
            Assert.Equal(OpenEditorImageTypes.ScanActiveImage, TwoDConstants.UIShortcutCommand.GetScanOfProjectType(MarkingModeKey.B));
            Assert.Equal(OpenEditorImageTypes.ScanSelectedShapes, TwoDConstants.UIShortcutCommand.GetScanOfProjectType(MarkingModeKey.C));
        }

        // The start/stop toggle stops a job that runs or is paused, and otherwise starts the scan
        // of the chosen scope.
        [Fact]
        public void TheToggleStopsARunningJobAndStartsOtherwise()
        {
            Assert.Equal(OpenEditorImageTypes.HardwareStop, TwoDConstants.UIShortcutCommand.GetStartOrStop(DocumentScanningStatus.Scanning, MarkingModeKey.A));
            Assert.Equal(OpenEditorImageTypes.HardwareStop, TwoDConstants.UIShortcutCommand.GetStartOrStop(DocumentScanningStatus.Paused, MarkingModeKey.A));
            Assert.Equal(OpenEditorImageTypes.ScanSelectedShapes, TwoDConstants.UIShortcutCommand.GetStartOrStop(DocumentScanningStatus.Idle, MarkingModeKey.C));
            Assert.Equal(OpenEditorImageTypes.ScanProject, TwoDConstants.UIShortcutCommand.GetStartOrStop(DocumentScanningStatus.None, MarkingModeKey.A));
        }
    }
}

using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Operation;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// The image canvas's operation factory (A.ScanImageOperationActionFactory, set on each image's canvas): the operations the
    /// 2D ribbon starts by value reach the editor's own actions, the others the base factory's; the
    /// same for its insert factory.
    /// The directional, path and nick optimisation and marking quality actions hold WPF windows,
    /// which Mono does not load.
    /// </summary>
    public class ImageCanvasOperationTests
    {
        [Theory]
        [InlineData(CanvasOperation.CutterCompensation, typeof(A.FYJ))]
        [InlineData(CanvasOperation.LeadInLeadOut, typeof(ScanMaster.CommandActions.LeadInOutRefreshAction))]
        [InlineData(CanvasOperation.MoveToLayer, typeof(ScanMaster.CadForms.MoveToLayerAction))]
        [InlineData(CanvasOperation.MoveToImage, typeof(A.MoveToImageAction))]
        [InlineData(CanvasOperation.SimplifyPolylines, typeof(ScanMaster.Sheets.UserInterface.Actions.SimplifyPolylineAction))]
        [InlineData(CanvasOperation.SequenceEdit, typeof(SequenceEditingAction))]
        [InlineData(CanvasOperation.Rotate, typeof(RotatingAction))]
        [InlineData(CanvasOperation.PercOptimize, typeof(ScanMaster.Customize.PercOptimizeAction))]
        [InlineData(CanvasOperation.ExplodeToPrimitives, typeof(ExplodingAction))]
        public void EachOperationReachesItsAction(CanvasOperation operation, Type action)
        {
            Assert.IsType(action, new A.ScanImageOperationActionFactory(null, null).CreateOperationAction(operation));
        }

        // The image canvas's insert factory (A.CustomInsertingActionFactory) makes the spiral,
        // barcode and drill shape inserts, which 020's factory lacks, and leaves the other inserts
        // to it.
        [Theory]
        [InlineData(InsertingAction.Spiral, typeof(ScanMaster.Actions.SpiralInsertingAction))]
        [InlineData(InsertingAction.Barcode, typeof(ScanMaster.Plugin.Action.BarcodeInsertAction))]
        [InlineData((InsertingAction)ScanMaster.Customize.CustomInsertingType.DrillShape, typeof(ScanMaster.Project.Marking.Input.Vector.Actions.DrillShapeInsertingAction))]
        [InlineData(InsertingAction.Circle2Pt, typeof(global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction))]
        public void EachInsertReachesItsAction(InsertingAction insert, Type action)
        {
            Assert.IsType(action, new A.CustomInsertingActionFactory(null, null).CreateInsertingAction(insert));
        }

        // The image canvas's dialog factory (A.CustomCanvasDialogFactory) gives the designer's own dialogs, among them the
        // layer question of the optimisations (a layer select dialog); the other kinds are the base
        // factory's. Its hatch, number of sides, symmetric polygon, scale factor and cutter
        // compensation dialogs hold WPF windows, which Mono does not load.
        [Theory]
        [InlineData(CanvasDialogType.LayerSelect, typeof(ScanMaster.CadForms.MoveToLayerVM))]
        [InlineData(CanvasDialogType.SequenceEdit, typeof(global::Ixtador.Forms.Cad.Dialog.SequenceEditorDialog))]
        [InlineData(CanvasDialogType.TextEditing, typeof(global::Ixtador.Forms.Cad.Dialog.TextEditing))]
        public void EachDialogKindGivesItsDialog(CanvasDialogType kind, Type dialog)
        {
            Assert.IsType(dialog, new A.CustomCanvasDialogFactory(null).CreateDialog(kind));
        }
    }
}

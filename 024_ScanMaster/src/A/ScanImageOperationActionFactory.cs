using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Operation;
using System.Collections;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using ScanMaster.Customize;
using Ixtador.Framework;
using ScanMaster.Data.Shapes;
using ScanMaster.ViewModel;
using ScanMaster.CadForms;
using ScanMaster.CadForms.DirectionalOptimization;
using ScanMaster.CommandActions;
using ScanMaster.Sheets.UserInterface.Actions;
using ScanMaster.CadForms.Actions;
namespace A {
  /// <summary>
  /// The image canvas's operations: sequence editing, and the editor's own polyline
  /// simplification, directional optimisation, cutter compensation, lead-in/out refresh, moves
  /// to another layer or image, path, percussion and nick optimisation and marking quality.
  /// Returning null leaves creation to the base factory.
  /// </summary>
  internal class ScanImageOperationActionFactory : CanvasOperationActionFactory {
    private ScanImageVM document;
    private IScanProjectContext controller;
    /// <summary>
    /// Created empty here and not used anywhere else in this class.
    /// </summary>
    private Dictionary<IxtadorPolyline, IxtadorPolyline> polylineMap;
    public ScanImageOperationActionFactory(ScanImageVM document, IScanProjectContext controller) {
      this.document = document;
      this.controller = controller;
      this.polylineMap = new Dictionary<IxtadorPolyline, IxtadorPolyline>();
    }

    /// <summary>
    /// Picks the action for operationType; the other operations return null.
    /// </summary>
    protected override IAction CreateCustomOperationAction(CanvasOperation operationType) {
      MessageBoxOptions messageBoxOptions = 0;
      ScalingAction scalingAction = null;
      MessageBoxOptions messageBoxOptions2 = 0;
      MessageBoxOptions messageBoxOptions3 = 0;
      MessageBoxOptions messageBoxOptions4 = 0;
      IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
      IxtadorShape current = null;
      MessageBoxOptions messageBoxOptions5 = 0;
      IAction result = null;
      IxtadorShape current2 = null;
      MessageBoxOptions messageBoxOptions6 = 0;
      try {
        if (operationType == CanvasOperation.SequenceEdit) {
          SequenceEditingAction sequenceEditingAction = new SequenceEditingAction();
          // The canvas and the shape tree are redrawn whenever the sequence editor reorders a
          // layer or a shape.
          sequenceEditingAction.LayerIndexChanged += OnLayerIndexChanged;
          sequenceEditingAction.ShapeIndexChanged += OnShapeIndexChanged;
          return sequenceEditingAction;
        }
        if (operationType == CanvasOperation.SimplifyPolylines) {
          return new SimplifyPolylineAction();
        }
        if (operationType == CanvasOperation.DirectionalOptimize) {
          return CreateDirectionalOptimizationAction();
        }
        if (operationType == CanvasOperation.CutterCompensation) {
          return new FYJ(this.controller);
        }
        if (operationType == CanvasOperation.LeadInLeadOut) {
          return new LeadInOutRefreshAction();
        }
        if (operationType == CanvasOperation.MoveToLayer) {
          return new MoveToLayerAction(this.controller);
        }
        if (operationType == CanvasOperation.MoveToImage) {
          return new MoveToImageAction(this.controller);
        }
        if (operationType == CanvasOperation.PathOptimization) {
          return CreatePathOptimizationAction();
        }
        if (operationType == CanvasOperation.PercOptimize) {
          return new PercOptimizeAction(this.controller);
        }
        if (operationType == CanvasOperation.NickOptimize) {
          return CreateNickOptimizeAction();
        }
        if (operationType == CanvasOperation.MarkingQuality) {
          return CreateShowSegmentationAction();
        }
        // Commands not listed here return null.
        return null;
      } catch (Exception ex2) {
        Exception e = ex2;
        QPK.A(e, this, operationType, messageBoxOptions, scalingAction, messageBoxOptions2, messageBoxOptions3, messageBoxOptions4, enumerator, current, messageBoxOptions5, result, current2, messageBoxOptions6);
        throw;
      }
    }

    /// <summary>
    /// The directional optimisation action holds a WPF window; it is made here so that the
    /// factory's other operations do not need WPF loaded.
    /// </summary>
    private static IAction CreateDirectionalOptimizationAction() {
      return new DirectionalOptimizationAction();
    }

    /// <summary>
    /// The path and nick optimisation and the marking quality actions hold WPF windows too, so
    /// they are made apart from the factory's other operations.
    /// </summary>
    private IAction CreatePathOptimizationAction() {
      return new PathOptimizationAction(this.controller);
    }

    private IAction CreateNickOptimizeAction() {
      return new NickOptimizeAction(this.controller);
    }

    private static IAction CreateShowSegmentationAction() {
      return new ShowSegmentationAction();
    }

    /// <summary>
    /// Keeps the drawing and the shape tree in step after the order changes.
    /// </summary>
    private void OnShapeIndexChanged(object sender, ShapeIndexChangedEventArgs args) {
      try {
        this.document.Canvas.UpdateDrawing();
        this.document.Shape2DTreeVM.UpdateShapeTree();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.B(e, this, sender, args);
        throw;
      }
    }

    private void OnLayerIndexChanged(object sender, LayerIndexChangedEventArgs args) {
      try {
        this.document.Canvas.UpdateDrawing();
        this.document.Shape2DTreeVM.UpdateShapeTree();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.B(e, this, sender, args);
        throw;
      }
    }
  }
}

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
using ScanMaster.Design;
using ScanMaster.ViewModel;
namespace A {
  /// <summary>
  /// Maps canvas commands to editing actions. Returning null appears to leave creation to the base
  /// factory. Returning an EBK after a warning is shown cancels the command for the current
  /// selection.
  /// </summary>
  internal class TJJ : CanvasOperationActionFactory {
    private ScanImageVM document;
    private HKJ controller;
    /// <summary>
    /// Created empty here and not used anywhere else in this class.
    /// </summary>
    private Dictionary<IxtadorPolyline, IxtadorPolyline> polylineMap;
    public TJJ(ScanImageVM document, HKJ controller) {
      this.document = document;
      this.controller = controller;
      this.polylineMap = new Dictionary<IxtadorPolyline, IxtadorPolyline>();
    }

    /// <summary>
    /// Picks the action for operationType, checking the selected shapes where a command needs it.
    /// Warnings use right-aligned text when the current UI culture is right-to-left.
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
        if (operationType == CanvasOperation.SequenceEditing) {
          SequenceEditingAction sequenceEditingAction = new SequenceEditingAction();
          // The canvas and the shape tree are redrawn whenever the sequence editor reorders a
          // layer or a shape.
          sequenceEditingAction.LayerIndexChanged += OnLayerIndexChanged;
          sequenceEditingAction.ShapeIndexChanged += OnShapeIndexChanged;
          return sequenceEditingAction;
        }
        if (operationType == CanvasOperation.MirrorVertically || operationType == CanvasOperation.MirrorHorizontally || operationType == CanvasOperation.MirrorRotateCW90 || operationType == CanvasOperation.MirrorRotateCW180 || operationType == CanvasOperation.MirrorRotateCW270 || operationType == CanvasOperation.MirrorRightLeftSwap) {
          // When the selection passes SNJ.B, mirroring returns null and is left to the default
          // handling.
          if (!SNJ.B(this.document.Canvas.SelectedShapes)) {
            messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
            DialogResult dialogResult = MessageBox.Show(MJJ.ErrorMsg_CustomOperationFactory_MirroringNotSupportedShapeTypes, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
            return new EBK();
          }
          return null;
        }
        if (operationType == CanvasOperation.ScalingNone || operationType == CanvasOperation.ScalingUniformAboutPoint || operationType == CanvasOperation.ScalingUniformFromPoint || operationType == CanvasOperation.ScalingFreeformAboutPoint || operationType == CanvasOperation.ScalingFreeformFromPoint) {
          if (SNJ.A(this.document.Canvas.SelectedShapes)) {
            scalingAction = null;
            if (operationType != CanvasOperation.ScalingNone) {
              // The switch relies on the scaling enum values being consecutive from
              // ScalingUniformFromPoint. The offset maps them in this order: 0 is
              // UniformFromPoint, 1 is UniformAboutPoint, 2 is AboutPoint and 3 is FromPoint.
              // Reordering the enum would change which mode is chosen.
              switch (operationType - CanvasOperation.ScalingUniformFromPoint) {
              default:
                return null;
              case 2:
                scalingAction = new ScalingAction(ScalingMode.AboutPoint);
                break;
              case 0:
                scalingAction = new ScalingAction(ScalingMode.UniformFromPoint);
                break;
              case 1:
                scalingAction = new ScalingAction(ScalingMode.UniformAboutPoint);
                break;
              case 3:
                scalingAction = new ScalingAction(ScalingMode.FromPoint);
                break;
              }
            } else {
              scalingAction = new ScalingAction();
            }
            // Aspect ratio is forced when the selection passes the same SNJ.B check used for
            // mirroring.
            scalingAction.AlwaysMaintainAspectRatio = SNJ.B(this.document.Canvas.SelectedShapes);
            return scalingAction;
          }
          // This is reached only when SNJ.A rejects the selection.
          messageBoxOptions2 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
          MessageBox.Show(MJJ.ErrorMsg_CustomOperationFactory_ScalingNotSupportedDynamicPathText, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions2);
          return new EBK();
        }
        if (operationType == CanvasOperation.Grouping) {
          if (SNJ.C(this.document.Canvas.SelectedShapes)) {
            return new QAK();
          }
          messageBoxOptions3 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
          DialogResult dialogResult2 = MessageBox.Show(MJJ.ErrorMsg_CustomOperationFactory_GroupingNotSupported, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions3);
          return new EBK();
        }
        if (operationType == CanvasOperation.ConvertPath) {
          return new PJJ();
        }
        if (operationType == CanvasOperation.PowerOptimization) {
          return new HLJ(this.controller, this.document.ScanImage);
        }
        if (operationType == CanvasOperation.ImageProperties) {
          return new MAK(this.document.ScanImage.LaserProperties, this.controller);
        }
        if (operationType == CanvasOperation.FontWriteOutlines) {
          return new CLJ();
        }
        if (operationType == CanvasOperation.ChangeProperties) {
          return new KBK(this.controller);
        }
        if (operationType == CanvasOperation.PowerRamping) {
          return new KYJ();
        }
        if (operationType == CanvasOperation.BarcodeGenerating) {
          return new HZJ();
        }
        if (operationType == CanvasOperation.Text3dFont) {
          return new WZJ();
        }
        if (operationType == CanvasOperation.HatchingUnidirectional || operationType == CanvasOperation.HatchingCrossHatch || operationType == CanvasOperation.CrossUnidirHatchX || operationType == CanvasOperation.CrossUnidirHatchY || operationType == CanvasOperation.HatchingBidirectional) {
          // When the hatch check passes, null is returned so the default hatching action runs.
          if (SNJ.D(this.document.Canvas.SelectedShapes)) {
            return null;
          }
          messageBoxOptions4 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
          DialogResult dialogResult3 = MessageBox.Show(MJJ.ErrorMsg_CustomOperationFactory_HatchingNotSupported, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions4);
          return new EBK();
        }
        // Only the first text or path-text shape in the selection is checked. If it is dynamic the
        // command is refused. Otherwise null is returned at once. If there is no text shape,
        // control falls through to the later checks, which all return null for array commands.
        if (operationType == CanvasOperation.PathArray || operationType == CanvasOperation.GroupArray) {
          enumerator = this.document.Canvas.SelectedShapes.GetEnumerator();
          try {
            while (enumerator.MoveNext()) {
              current = enumerator.Current;
              if (current is IxtadorText || current is IxtadorPathText) {
                if (current.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic) {
                  messageBoxOptions5 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
                  MessageBox.Show(MJJ.ErrorMsg_CustomOperationFactory_CreatingArrayNotSupported, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions5);
                  result = new EBK();
                  return result;
                }
                result = null;
                return result;
              }
            }
          } finally {
            if (enumerator != null) {
              enumerator.Dispose();
            }
          }
        }
        if (operationType == CanvasOperation.JoinShapes) {
          enumerator = this.document.Canvas.SelectedShapes.GetEnumerator();
          try {
            while (enumerator.MoveNext()) {
              current2 = enumerator.Current;
              // Only the first selected shape decides the result. If that shape is one of the
              // listed kinds, joining is refused; otherwise CustomJoiningAction is returned
              // straight away. With an empty selection the loop ends and the method returns null.
              if (current2 is IxtadorText || current2 is IxtadorPathText || current2 is IxtadorBarcode || current2 is IxtadorSpiral || current2 is IxtadorGroup || current2 is IxtadorPolarArray || current2 is IxtadorRectangularArray || current2 is IxtadorLogo || current2 is IxtadorImage) {
                messageBoxOptions6 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
                DialogResult dialogResult4 = MessageBox.Show(MJJ.ErrorMsg_CustomOperationFactory_JoiningIsNotSupported, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions6);
                result = new EBK();
                return result;
              }
              result = new CustomJoiningAction(this.document.ScanImage);
              return result;
            }
          } finally {
            if (enumerator != null) {
              enumerator.Dispose();
            }
          }
        }
        if (operationType == CanvasOperation.MinimizeDistance) {
          return new OBK();
        }
        if (operationType == CanvasOperation.PolishLines) {
          return new UAK(this.controller);
        }
        if (operationType == CanvasOperation.FillUpLines) {
          return new PAK(this.controller);
        }
        if (operationType == CanvasOperation.GaussGridDistribution) {
          return new PAK(this.controller, true);
        }
        if (operationType == CanvasOperation.Hatching) {
          return new HatchingAction(HatchingStyle.Unidirectional);
        }
        if (operationType == CanvasOperation.BooleanShapesIntermediarie) {
          return new DAK(BooleanOperationType.BooleanShapesIntermediarie);
        }
        if (operationType == CanvasOperation.BooleanShapesIntersection) {
          return new DAK(BooleanOperationType.BooleanShapesIntersection);
        }
        if (operationType == CanvasOperation.BooleanShapesUnion) {
          return new DAK(BooleanOperationType.BooleanShapesUnion);
        }
        if (operationType == CanvasOperation.BooleanShapesDifference) {
          // Difference is built as KBK with the controller, the same action type used for
          // ChangeProperties.
          return new KBK(this.controller);
        }
        if (operationType == CanvasOperation.BooleanShapesExclude) {
          return new FYJ(this.controller);
        }
        if (operationType == CanvasOperation.BooleanShapesDifferenceAnotherDirection) {
          return new DAK(BooleanOperationType.BooleanShapesDifferenceAnotherDirection);
        }
        if (operationType == CanvasOperation.BooleanShapesConvexHull) {
          return new DAK(BooleanOperationType.BooleanShapesConvexHull);
        }
        if (operationType == CanvasOperation.BooleanShapesConcaveHull) {
          return new DAK(BooleanOperationType.BooleanShapesConcaveHull);
        }
        if (operationType == CanvasOperation.DropGsProject) {
          return new JZJ();
        }
        if (operationType == CanvasOperation.BooleanShapesMarkingPath) {
          return new UXJ(this.controller);
        }
        if (operationType == CanvasOperation.ImageConvolve) {
          return new DYJ();
        }
        if (operationType == CanvasOperation.BooleanShapesTextPath) {
          return new LYJ(this.controller);
        }
        if (operationType == CanvasOperation.MoveToOrigin) {
          return new MoveToOriginAction(MoveToOriginStyle.XY, false);
        }
        if (operationType == CanvasOperation.BooleanShapesOffsetPath) {
          return new ZYJ(this.controller);
        }
        if (operationType == CanvasOperation.CreateImageFile) {
          return new TXJ();
        }
        if (operationType == CanvasOperation.PercOptimize) {
          return new PercOptimizeAction(this.controller);
        }
        if (operationType == CanvasOperation.NickOptimize) {
          return new NickOptimizeAction(this.controller);
        }
        if (operationType == CanvasOperation.VectorCreateImageFile) {
          return new SXJ();
        }
        if (operationType == CanvasOperation.JoinLinesEndPoint) {
          return new FZJ(this.controller);
        }
        if (operationType == CanvasOperation.JoinLinesClosestPoint) {
          return new DZJ(this.controller);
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

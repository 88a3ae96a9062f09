/*
 * Turns a CanvasOperation value into a new IAction that carries out that operation on the canvas.
 * CreateOperationAction first asks the virtual CreateCustomOperationAction, and only a null result
 * from it reaches the built-in switch. Many operations share one action class and differ only in
 * the style value passed to its constructor. This holds for distributing, mirroring, make-same
 * sizing, hatching, aligning, array creation and clipping. The factory keeps no state and builds a
 * fresh action on each call. An operation with no case leaves the result null, and that null is
 * returned to the caller.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms.Cad.Operation;
using Ixtador.Forms.Cad.Edit;
using ScanMaster.Customize;

namespace Ixtador.Forms.Cad.Factory
{
    /// <summary>
    /// A canvas operation action factory.
    /// </summary>
    public class CanvasOperationActionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasOperationActionFactory"/> class.
        /// </summary>
        public CanvasOperationActionFactory()
        {
        }
        /// <summary>
        /// Creates a custom operation action if inherited class needs.
        /// </summary>
        /// <param name="operationType">The canvas operation.</param>
        /// <returns>An operation action or <see langword="null"/>.</returns>
        protected virtual IAction CreateCustomOperationAction(CanvasOperation operationType)
        {
            // The base hook always returns null, so the built-in mapping applies unless a derived
            // factory overrides this.
            return null;
        }
        /// <summary>
        /// Creates an operation action.
        /// </summary>
        /// <param name="operationType">The canvas operation.</param>
        /// <returns>An operation action or <see langword="null"/>.</returns>
        public IAction CreateOperationAction(CanvasOperation operationType)
        {
            // A non-null result from the hook skips the switch entirely. A derived factory can
            // therefore replace the action for an operation the switch already handles.
            IAction operationAction = this.CreateCustomOperationAction(operationType);
            
            // The switch runs only when the hook declined, that is, when it returned null.
            if (operationAction == null)
            {
                switch (operationType)
                {
                    case CanvasOperation.LineParallelAssociation:
                        operationAction = new LineParallelRelationAction();
                        break;
                    case CanvasOperation.Rotate:
                        operationAction = new RotatingAction();
                        break;
                    case CanvasOperation.Trim:
                        operationAction = new TrimmingAction();
                        break;
                    case CanvasOperation.Fillet:
                        operationAction = new FilletingAction();
                        break;
                    // Eight distribute operations all map to DistributingAction. The
                    // DistributeStyle argument alone tells them apart, so a new distribute variant
                    // needs a style value and a case here.
                    case CanvasOperation.DistributeLeftEdgesHorizontally:
                        operationAction = new DistributingAction(DistributeStyle.LeftEdgesHorizontally);
                        break;
                    case CanvasOperation.DistributeRightEdgesHorizontally:
                        operationAction = new DistributingAction(DistributeStyle.RightEdgesHorizontally);
                        break;
                    case CanvasOperation.DistributeCenterHorizontally:
                        operationAction = new DistributingAction(DistributeStyle.CenterHorizontally);
                        break;
                    case CanvasOperation.DistributeHorizontally:
                        operationAction = new DistributingAction(DistributeStyle.Horizontally);
                        break;
                    case CanvasOperation.DistributeTopEdgesVertically:
                        operationAction = new DistributingAction(DistributeStyle.TopEdgesVertically);
                        break;
                    case CanvasOperation.DistributeBottomEdgesVertically:
                        operationAction = new DistributingAction(DistributeStyle.BottomEdgesVertically);
                        break;
                    case CanvasOperation.DistributeCenterVertically:
                        operationAction = new DistributingAction(DistributeStyle.CenterVertically);
                        break;
                    case CanvasOperation.DistributeVertically:
                        operationAction = new DistributingAction(DistributeStyle.Vertically);
                        break;
                    case CanvasOperation.Move:
                        operationAction = new MovingAction();
                        break;
                    case CanvasOperation.Break:
                        operationAction = new BreakingAction();
                        break;
                    case CanvasOperation.Extend:
                        operationAction = new ExtendingAction();
                        break;
                    // Mirror and the five fixed mirror or flip operations share MirroringAction.
                    // Plain Mirror passes MirrorStyle.ByDialog, while the others pass an axis or
                    // flip style directly.
                    case CanvasOperation.Mirror:
                        operationAction = new MirroringAction(MirrorStyle.ByDialog);
                        break;
                    case CanvasOperation.MirrorOnXAxis:
                        operationAction = new MirroringAction(MirrorStyle.OnXAxis);
                        break;
                    case CanvasOperation.MirrorOnYAxis:
                        operationAction = new MirroringAction(MirrorStyle.OnYAxis);
                        break;
                    case CanvasOperation.MirrorOnGivenAxis:
                        operationAction = new MirroringAction(MirrorStyle.OnGivenAxis);
                        break;
                    case CanvasOperation.FlipHorizontal:
                        operationAction = new MirroringAction(MirrorStyle.FlipHorizontal);
                        break;
                    case CanvasOperation.FlipVertical:
                        operationAction = new MirroringAction(MirrorStyle.FlipVertical);
                        break;
                    case CanvasOperation.Chamfer:
                        operationAction = new ChamferingAction();
                        break;
                    // The three make-same operations share MakingSameAction and differ only in the
                    // MakeSameSizeStyle they pass.
                    case CanvasOperation.MakeSameSize:
                        operationAction = new MakingSameAction(MakeSameSizeStyle.SameSize);
                        break;
                    case CanvasOperation.MakeSameHeight:
                        operationAction = new MakingSameAction(MakeSameSizeStyle.SameHeight);
                        break;
                    case CanvasOperation.MakeSameWidth:
                        operationAction = new MakingSameAction(MakeSameSizeStyle.SameWidth);
                        break;
                    case CanvasOperation.Divide:
                        operationAction = new DivideAction();
                        break;
                    case CanvasOperation.Group:
                        operationAction = new GroupingAction();
                        break;
                    // Plain Hatch uses the parameterless constructor. The four styled variants
                    // below pass a HatchingStyle explicitly.
                    case CanvasOperation.Hatch:
                        operationAction = new HatchingAction();
                        break;
                    case CanvasOperation.HatchLine:
                        operationAction = new HatchingAction(HatchingStyle.Line);
                        break;
                    case CanvasOperation.HatchOffset:
                        operationAction = new HatchingAction(HatchingStyle.Offset);
                        break;
                    case CanvasOperation.HatchOffsetInOut:
                        operationAction = new HatchingAction(HatchingStyle.OffsetInOut);
                        break;
                    case CanvasOperation.HatchHelix:
                        operationAction = new HatchingAction(HatchingStyle.Helix);
                        break;
                    case CanvasOperation.Pan:
                        operationAction = new PanningAction();
                        break;
                    case CanvasOperation.Scale:
                        // Scale starts in its default mode, waiting for a grip rather than opening
                        // the dialog, and inapplicable menu entries are disabled rather than shown.
                        ScalingAction scaling = new ScalingAction();
                        scaling.NotApplicableMenuShowState = NotApplicableMenuShowingStateInScaling.Disable;
                        operationAction = scaling;
                        break;
                    case CanvasOperation.Paste:
                        operationAction = new PasteAction();
                        break;
                    case CanvasOperation.MoveToOrigin:
                        // MoveToOrigin is always created with the CenterMoveToOrigin style and a
                        // true flag. No other move-to-origin style is reachable through this
                        // factory.
                        operationAction = new MoveToOriginAction(MoveToOriginStyle.CenterMoveToOrigin, true);
                        break;
                    case CanvasOperation.LinearLengthMeasurement:
                        operationAction = new LengthMeasuringAction();
                        break;
                    // Seven align operations share AlignmentingAction and differ only in the
                    // AlignStyle argument.
                    case CanvasOperation.AlignBottomEdge:
                        operationAction = new AlignmentingAction(AlignStyle.BottomEdge);
                        break;
                    case CanvasOperation.AlignTopEdge:
                        operationAction = new AlignmentingAction(AlignStyle.TopEdge);
                        break;
                    case CanvasOperation.AlignLeftEdge:
                        operationAction = new AlignmentingAction(AlignStyle.LeftEdge);
                        break;
                    case CanvasOperation.AlignRightEdge:
                        operationAction = new AlignmentingAction(AlignStyle.RightEdge);
                        break;
                    case CanvasOperation.AlignCentersHorizontal:
                        operationAction = new AlignmentingAction(AlignStyle.CentersHorizontal);
                        break;
                    case CanvasOperation.AlignCentersVertical:
                        operationAction = new AlignmentingAction(AlignStyle.CentersVertical);
                        break;
                    case CanvasOperation.AlignCentersHorizontalAndVertical:
                        operationAction = new AlignmentingAction(AlignStyle.CentersHorizontalAndVertical);
                        break;
                    // Rectangular and polar arrays both use ArrayCreatingAction. The boolean
                    // argument is false for RectangularArray and true for PolarArray.
                    case CanvasOperation.RectangularArray:
                        operationAction = new ArrayCreatingAction(false);
                        break;
                    case CanvasOperation.PolarArray:
                        operationAction = new ArrayCreatingAction(true);
                        break;
                    // Explode and ExplodeToPrimitives fall through to the same case. Both
                    // therefore get an identical ExplodingAction built with no arguments.
                    case CanvasOperation.Explode:
                    case CanvasOperation.ExplodeToPrimitives:
                        operationAction = new ExplodingAction();
                        break;
                    case CanvasOperation.SimplifyPolylines:
                        operationAction = new SimplifyPolylinesAction();
                        break;
                    case CanvasOperation.Join:
                        operationAction = new JoiningAction();
                        break;
                    case CanvasOperation.RemoveOverlaps:
                        operationAction = new OverlapRemovingAction();
                        break;
                    case CanvasOperation.CurveFitting:
                        operationAction = new CurveFittingAction();
                        break;
                    case CanvasOperation.Clone:
                        operationAction = new CloningAction(0.1f, 0.1f);
                        break;
                    case CanvasOperation.Bridge:
                        operationAction = new BridgeAction();
                        break;
                    // Deform maps to CurveBendingAction, so the operation name and the action
                    // class name differ here.
                    case CanvasOperation.Deform:
                        operationAction = new CurveBendingAction();
                        break;
                    // The three boolean operations share ClippingAction. Difference passes
                    // ClipOperation.DifferenceAB, so the order of the operands matters to that
                    // action.
                    case CanvasOperation.Union:
                        operationAction = new ClippingAction(ClipOperation.Union);
                        break;
                    case CanvasOperation.Intersection:
                        operationAction = new ClippingAction(ClipOperation.Intersection);
                        break;
                    case CanvasOperation.Difference:
                        operationAction = new ClippingAction(ClipOperation.DifferenceAB);
                        break;
                    // The true argument sits in the position where EditingActionFactory passes its
                    // one-click boundary box flag.
                    case CanvasOperation.ShapeBoundaryBoxEdit:
                        operationAction = new ShapeBoundaryBoxEditingAction(true);
                        break;
                }
            }

            // The switch has no default branch. An operation without a case, and not handled by
            // the override, therefore returns null.
            return operationAction;
        }
    }
}

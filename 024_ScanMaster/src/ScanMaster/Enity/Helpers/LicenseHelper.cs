/*
 * Translates canvas operations and shape-insertion actions into license features and asks
 * FeatureManager whether they are permitted. Two private GetFeature overloads map each enum value
 * to a FeatureInfo from FeatureMatrix.Marking, or return null when no single feature applies. The
 * public Popup, Allows and PopupInsert methods call GetFeature first and, on a non-null result,
 * return FeatureManager's answer for that feature. Only on null do they fall through to their own
 * switch, which grants some values outright, checks a group of features for one value, and returns
 * false for the rest. Every method reports an exception through ErrorHandler.ShowMessageBox and
 * then rethrows it, and the class keeps no state between calls.
 */
using System;
using ScanMasterDesigner.License;
using Ixtador.Forms.Cad;
using Ixtador.Framework;

namespace ScanMaster.Enity.Helpers
{
    internal static class LicenseHelper
    {
        /// <summary>
        /// Returns the feature that licenses a canvas operation. Several operations share one
        /// feature: MakeBigX, MakeSmallX, MakeBigY and MakeSmallY all return
        /// CanvasOperations.Scale, and Paste and PasteInPlace both return Standard.Paste. A null
        /// result, as for Blank or any value without a case, is the signal Popup and Allows use to
        /// fall back to their own switch. Adding a case here therefore takes that operation out of
        /// their fallback lists, because a non-null feature returns before those lists are reached.
        /// </summary>
        private static FeatureInfo GetFeature(CanvasOperation operation)
        {
            try
            {
                switch (operation)
                {
                    // Blank breaks out of the switch instead of returning, so it reaches the null
                    // return below like any unlisted value.
                    case CanvasOperation.Blank: break;
                    case CanvasOperation.Rotate: return FeatureMatrix.Marking.CanvasOperations.Rotate;
                    case CanvasOperation.Scale: return FeatureMatrix.Marking.CanvasOperations.Scale;
                    case CanvasOperation.Explode: return FeatureMatrix.Marking.CanvasOperations.Explode;
                    case CanvasOperation.Trim: return FeatureMatrix.Marking.CanvasOperations.Trim;
                    case CanvasOperation.Break: return FeatureMatrix.Marking.CanvasOperations.Break;
                    case CanvasOperation.Join: return FeatureMatrix.Marking.CanvasOperations.Join;
                    case CanvasOperation.Chamfer: return FeatureMatrix.Marking.CanvasOperations.Chamfer;
                    case CanvasOperation.Fillet: return FeatureMatrix.Marking.CanvasOperations.Fillet;

                    case CanvasOperation.Extend: return FeatureMatrix.Marking.CanvasOperations.Extend;
                    case CanvasOperation.RectangularArray: return FeatureMatrix.Marking.CanvasOperations.RectangularArray;
                    case CanvasOperation.PolarArray: return FeatureMatrix.Marking.CanvasOperations.PolarArray;
                    case CanvasOperation.SameSize: return FeatureMatrix.Marking.Arrange.MakeSameSize;
                    case CanvasOperation.SameHeight: return FeatureMatrix.Marking.Arrange.MakeSameHeight;
                    case CanvasOperation.SameWidth: return FeatureMatrix.Marking.Arrange.MakeSameWidth;
                    case CanvasOperation.LineHatch: return FeatureMatrix.Marking.Hatch.LineHatch;
                    case CanvasOperation.OffsetHatch: return FeatureMatrix.Marking.Hatch.OffsetHatch;
                    case CanvasOperation.OffsetInOutHatch: return FeatureMatrix.Marking.Hatch.OffsetInOutHatch;
                    case CanvasOperation.HelixHatch: return FeatureMatrix.Marking.Hatch.HelixHatch;
                    case CanvasOperation.LinearDimension: return FeatureMatrix.Marking.MeasureTools.Linear;
                    case CanvasOperation.Pan: return FeatureMatrix.Marking.View.Pan;
                    case CanvasOperation.MoveToOrigin: return FeatureMatrix.Marking.CanvasOperations.MoveToOrigin;
                    case CanvasOperation.AlignLeft: return FeatureMatrix.Marking.Arrange.AlignLeft;
                    case CanvasOperation.AlignRight: return FeatureMatrix.Marking.Arrange.AlignRight;
                    case CanvasOperation.AlignTop: return FeatureMatrix.Marking.Arrange.AlignTop;
                    case CanvasOperation.AlignBottom: return FeatureMatrix.Marking.Arrange.AlignBottom;
                    case CanvasOperation.AlignCenterH: return FeatureMatrix.Marking.Arrange.AlignCentersHorizontally;
                    case CanvasOperation.AlignCenterV: return FeatureMatrix.Marking.Arrange.AlignCentersVertically;
                    case CanvasOperation.AlignCenters: return FeatureMatrix.Marking.Arrange.AlignCenters;
                    case CanvasOperation.DistributeH_RightEdges: return FeatureMatrix.Marking.Arrange.DistributeHorizontallyRightEdges;
                    case CanvasOperation.DistributeH_LeftEdges: return FeatureMatrix.Marking.Arrange.DistributeHorizontallyLeftEdges;
                    case CanvasOperation.DistributeH_Centers: return FeatureMatrix.Marking.Arrange.DistributeHorizontallyCenters;
                    case CanvasOperation.DistributeH: return FeatureMatrix.Marking.Arrange.DistributeHorizontally;
                    case CanvasOperation.DistributeV_TopEdges: return FeatureMatrix.Marking.Arrange.DistributeVerticallyTopEdges;
                    case CanvasOperation.DistributeV_BottomEdges: return FeatureMatrix.Marking.Arrange.DistributeVerticallyBottomEdges;
                    case CanvasOperation.DistributeV_Centers: return FeatureMatrix.Marking.Arrange.DistributeVerticallyCenters;
                    case CanvasOperation.DistributeV: return FeatureMatrix.Marking.Arrange.DistributeVertically;
                    case CanvasOperation.Divide: return FeatureMatrix.Marking.CanvasOperations.Divide;
                    case CanvasOperation.Move: return FeatureMatrix.Marking.CanvasOperations.Move;
                    case CanvasOperation.RemoveOverlaps: return FeatureMatrix.Marking.CanvasOperations.RemoveOverlaps;
                    case CanvasOperation.Smooth: return FeatureMatrix.Marking.CanvasOperations.PolylineSmooth;
                    case CanvasOperation.MarkingOrder: return FeatureMatrix.Marking.CanvasOperations.MarkingOrder;
                    case CanvasOperation.MarkingType: return FeatureMatrix.Marking.CanvasOperations.MarkingQuality;
                    case CanvasOperation.Vector: return FeatureMatrix.Marking.Hatch.LineHatch;


                    case CanvasOperation.TimeOptimisation: return FeatureMatrix.Marking.CanvasOperations.CycleTimeOptimize;

                    case CanvasOperation.MakeBigX: return FeatureMatrix.Marking.CanvasOperations.Scale;
                    case CanvasOperation.MakeSmallX: return FeatureMatrix.Marking.CanvasOperations.Scale;
                    case CanvasOperation.MakeBigY: return FeatureMatrix.Marking.CanvasOperations.Scale;
                    case CanvasOperation.MakeSmallY: return FeatureMatrix.Marking.CanvasOperations.Scale;
                    case CanvasOperation.AllignAngles: return FeatureMatrix.Marking.CanvasOperations.CycleTimeOptimize;

                    // The three labels fall through to one return, so OriginOffset, MirrorX and
                    // MirrorY all yield CanvasOperations.Mirror.
                    case CanvasOperation.OriginOffset:
                    case CanvasOperation.MirrorX:
                    case CanvasOperation.MirrorY: return FeatureMatrix.Marking.CanvasOperations.Mirror;

                    case CanvasOperation.Paste:
                    case CanvasOperation.PasteInPlace:
                        return FeatureMatrix.Marking.Standard.Paste;

                    case CanvasOperation.GroupLayers: return FeatureMatrix.Marking.CanvasOperations.Group;
                }

                // Reached for Blank and for every value without a case; null means no single
                // feature is defined for the operation.
                return null;
            }
            catch (Exception ex)
            {
                // The operation is passed along with the exception for context, and throw; then
                // rethrows it so the caller still fails and the original stack trace is kept.
                ErrorHandler.ShowMessageBox(null, ex, operation);
                throw;
            }
        }

        /// <summary>
        /// Same mapping for shape-insertion actions. The variants of one shape share a feature:
        /// Circle, CircleD, CircleAbsolute and CircleR all return Shapes.Circle, the four line
        /// variants return Shapes.Line, and both arc variants return Shapes.Arc. CopyIn,
        /// Line_Sequence, Cross and any unlisted action get null.
        /// </summary>
        private static FeatureInfo GetFeature(InsertingAction action)
        {
            try
            {
                switch (action)
                {
                    case InsertingAction.Dot: return FeatureMatrix.Marking.Shapes.Dot;
                    case InsertingAction.Ellipse: return FeatureMatrix.Marking.Shapes.Ellipse;
                    case InsertingAction.EllipticalArc: return FeatureMatrix.Marking.Shapes.EllipticalArc;
                    case InsertingAction.Arc_3_Points: return FeatureMatrix.Marking.Shapes.Arc;
                    case InsertingAction.Arc_SCE: return FeatureMatrix.Marking.Shapes.Arc;
                    case InsertingAction.Circle: return FeatureMatrix.Marking.Shapes.Circle;
                    case InsertingAction.CircleD: return FeatureMatrix.Marking.Shapes.Circle;
                    case InsertingAction.CircleAbsolute: return FeatureMatrix.Marking.Shapes.Circle;
                    case InsertingAction.CircleR: return FeatureMatrix.Marking.Shapes.Circle;
                    case InsertingAction.Square_Diagonal: return FeatureMatrix.Marking.Shapes.Rectangle;
                    case InsertingAction.Rectangle_PointSize: return FeatureMatrix.Marking.Shapes.Rectangle;
                    case InsertingAction.Polygon_From_Center: return FeatureMatrix.Marking.Shapes.SymmetricPolygon;
                    case InsertingAction.Polygon_from_Side: return FeatureMatrix.Marking.Shapes.SymmetricPolygon;
                    case InsertingAction.Line: return FeatureMatrix.Marking.Shapes.Line;
                    case InsertingAction.Line_Absolute: return FeatureMatrix.Marking.Shapes.Line;
                    case InsertingAction.Line_D: return FeatureMatrix.Marking.Shapes.Line;
                    case InsertingAction.Line_R: return FeatureMatrix.Marking.Shapes.Line;
                    case InsertingAction.Bezier: return FeatureMatrix.Marking.Shapes.Bezier;
                    case InsertingAction.Text_Row: return FeatureMatrix.Marking.Shapes.Text;
                    case InsertingAction.Text_Column: return FeatureMatrix.Marking.Shapes.Text;
                    case InsertingAction.Raster: return FeatureMatrix.Marking.Shapes.Raster;
                    case InsertingAction.PolyLine_Absolute: return FeatureMatrix.Marking.Shapes.Polyline;
                    case InsertingAction.PolyLine_Relative: return FeatureMatrix.Marking.Shapes.Polyline;
                    case InsertingAction.PathText: return FeatureMatrix.Marking.Shapes.PathText;
                    case InsertingAction.Path: return FeatureMatrix.Marking.Shapes.Path;
                    case InsertingAction.Barcode: return FeatureMatrix.Marking.Shapes.Barcode;
                    case InsertingAction.Ellipse_Absolute: return FeatureMatrix.Marking.Shapes.Ellipse;
                    // Line_Sequence and Cross break out and end at the null return, so PopupInsert
                    // sends them to its default branch, which returns false.
                    case InsertingAction.Line_Sequence:
                        break;
                    case InsertingAction.Cross:
                        break;
                    case InsertingAction.Spiral: return FeatureMatrix.Marking.Shapes.Spiral;
                }

                return null;
            }
            catch (Exception ex)
            {
                // The action is reported with the exception before it is rethrown unchanged.
                ErrorHandler.ShowMessageBox(null, ex, action);
                throw;
            }
        }

        /// <summary>
        /// Checks an operation through FeatureManager.PopupLicense and returns its bool answer.
        /// Example: Popup(CanvasOperation.MirrorY) gets Mirror from GetFeature and returns
        /// PopupLicense(Mirror); Popup(Copy) gets null, matches the fallback list and returns true
        /// without calling FeatureManager; Popup(Blank) gets null, hits default and returns false.
        /// </summary>
        public static bool Popup(CanvasOperation operation)
        {
            // Declared outside the try so the catch block can pass it to the error report; it is
            // still null there if GetFeature itself threw.
            FeatureInfo feature = null;
            try
            {
                feature = GetFeature(operation);
                if (feature != null) return FeatureManager.PopupLicense(feature);

                switch (operation)
                {
                    // TrimTangent has no feature mapping and is granted without any license call.
                    case CanvasOperation.TrimTangent:
                        return true;
                    case CanvasOperation.TrimQuickConnect:
                        {
                            // TrimQuickConnect is not tied to one feature, so PopupLicense is
                            // given the leading true argument and the four hatch features
                            // together, and its answer is returned.
                            return FeatureManager.PopupLicense(true, FeatureMatrix.Marking.Hatch.LineHatch, FeatureMatrix.Marking.Hatch.HelixHatch, FeatureMatrix.Marking.Hatch.OffsetHatch, FeatureMatrix.Marking.Hatch.OffsetInOutHatch);
                        }

                    // These operations get null from GetFeature and are granted without consulting
                    // FeatureManager.
                    case CanvasOperation.Copy:
                    case CanvasOperation.AutoSort:
                    case CanvasOperation.SetNo:
                    case CanvasOperation.SameSizeWidth:
                    case CanvasOperation.SameSizeHeight:
                    case CanvasOperation.PasteAppend:
                    case CanvasOperation.Constrain:
                    case CanvasOperation.SpacingMatch:
                    case CanvasOperation.OptimiseContinuity:
                    case CanvasOperation.Convert:
                        return true;

                    default:
                        // Any other operation with no feature, including Blank, is refused, since
                        // !true evaluates to false.
                        return !true;
                }
            }
            catch (Exception ex)
            {
                // Both the operation and whatever feature was resolved before the failure go into
                // the report.
                ErrorHandler.ShowMessageBox(null, ex, operation, feature);
                throw;
            }
        }

        /// <summary>
        /// Same decision as Popup, but through FeatureManager.Allows instead of PopupLicense. Its
        /// fallback cases match Popup's one for one, so the two methods pass the same feature-less
        /// operations, and TrimQuickConnect is checked against the same four hatch features.
        /// </summary>
        public static bool Allows(CanvasOperation operation)
        {
            // Kept outside the try for the same reason as in Popup: the catch block reports it,
            // and it is null if GetFeature threw.
            FeatureInfo feature = null;
            try
            {
                feature = GetFeature(operation);
                if (feature != null) return FeatureManager.Allows(feature); 
                
                switch (operation)
                {
                    case CanvasOperation.TrimTangent:
                        return true;
                    case CanvasOperation.TrimQuickConnect:
                        {
                            // The same leading true argument and four hatch features as in Popup
                            // are passed, here to Allows.
                            return FeatureManager.Allows(true, FeatureMatrix.Marking.Hatch.LineHatch, FeatureMatrix.Marking.Hatch.HelixHatch, FeatureMatrix.Marking.Hatch.OffsetHatch, FeatureMatrix.Marking.Hatch.OffsetInOutHatch);
                        }

                    case CanvasOperation.Copy:
                    case CanvasOperation.AutoSort:
                    case CanvasOperation.SetNo:
                    case CanvasOperation.SameSizeWidth:
                    case CanvasOperation.SameSizeHeight:
                    case CanvasOperation.PasteAppend:
                    case CanvasOperation.Constrain:
                    case CanvasOperation.SpacingMatch:
                    case CanvasOperation.OptimiseContinuity:
                    case CanvasOperation.Convert:
                        return true;

                    default:
                        // Unmapped operations without an explicit case return false.
                        return !true;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowMessageBox(null, ex, operation, feature);
                throw;
            }
        }

        /// <summary>
        /// Insert-tool counterpart of Popup: GetFeature(action) supplies a shape feature for
        /// PopupLicense. Example: PopupInsert(InsertingAction.Arc_SCE) gets Shapes.Arc and returns
        /// PopupLicense(Arc), while PopupInsert(Cross) gets null and ends in the default branch
        /// with false.
        /// </summary>
        public static bool PopupInsert(InsertingAction action)
        {
            FeatureInfo feature = null;
            try
            {
                feature = GetFeature(action);
                if (feature != null) return FeatureManager.PopupLicense(feature); 
                
                switch (action)
                {
                    case InsertingAction.CopyIn:
                        {
                            // CopyIn has no single shape feature, so the import features are
                            // passed to PopupLicense together with the leading true argument.
                            return FeatureManager.PopupLicense(true, FeatureMatrix.Marking.ImportExport.ImportAi, FeatureMatrix.Marking.ImportExport.ImportDxf, FeatureMatrix.Marking.ImportExport.ImportDxf);
                        }

                    default: 
                        // Line_Sequence, Cross and any other action without a feature return
                        // false.
                        return !true;
                }
            }
            catch (Exception ex)
            {
                // The action and any feature found are reported before the exception is rethrown
                // to the caller.
                ErrorHandler.ShowMessageBox(null, ex, action, feature);
                throw;
            }
        }

    }
}

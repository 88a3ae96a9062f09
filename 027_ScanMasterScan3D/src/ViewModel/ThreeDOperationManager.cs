/*
 * Turns canvas commands into edits of a 3D viewer's data model through native ThreeDCoreMain
 * calls. Most paths follow one order: a modal dialog gathers parameters in the model unit,
 * ThreeDCoreMain builds a data holder (an IntPtr), and the selected visible shape ids are added to
 * it. DoOperation then runs the matching operation, reports any failure in a localized warning
 * box, and the control redraws. DoOperation frees holders except for Cut, Fuse, Common and Mirror,
 * whose callers free them. Several paths set the shared canvas selection mode to Neutral while
 * they work and put the saved mode back afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Ixtador.Framework;
using ScanMaster.Data.Image3D;
using ScanMaster.Scan3D.Misc;
using ScanMaster.Scan3D.View.Dialogs;
using ScanMasterDesigner.Framework.Wpf;
using ThreeDCore;
using Unit = ThreeDCore.Unit;
using RALVELIO;
using Application = System.Windows.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;

namespace ScanMaster.Scan3D.ViewModel;

public static class ThreeDOperationManager
{
    /// <summary>
    /// Inserts a primitive solid: shows the creation dialog that matches the primitive, and on OK
    /// asks ThreeDCoreMain to add the shape to the viewer's data model under a generated name.
    /// Returns true only when the create call returned a non-empty string. A cancelled or closed
    /// dialog, or a primitive value the switch does not handle, leaves result null and yields
    /// false.
    /// </summary>
    public static bool DoPrimitiveInsertion(Primitive3DShape primitive, CanvasHelper3D canvasHelper, Unit unit)
    {
        var control = canvasHelper.ThreeDViewerControl;
        var previousMode = canvasHelper.SelectionMode;

        // Selection is Neutral while the modal dialog is open. The mode saved on the line above is
        // written back after the switch on every path, including cancel.
        canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;

        // Stays null unless a create call runs, so it also serves as the success flag for the
        // return value.
        string result = null;
        var needRedraw = false;

        switch (primitive)
        {
            case Primitive3DShape.Box:
            {
                var createBox = new CreateBox(unit);
                WindowHelper.ShowDialog(createBox);

                // DialogResult is nullable. Null (dialog closed without a result) and false
                // (cancel) both skip creation.
                if (createBox.DialogResult.HasValue)
                {
                    if (createBox.DialogResult.Value)
                    {
                        // The name is the localized shape word followed by the next counter value
                        // from the shape class. The counter is formatted with the invariant
                        // culture so its digits do not vary with locale; if IncrementAndGetIndex
                        // returns 3, the name is that word plus "3". Position X, Y, Z is passed
                        // before the size values.
                        result = ThreeDCoreMain.CreateBox(string.Concat(LocalizingResources.PrimitiveShapes_Box, BoxShape3D.IncrementAndGetIndex().ToString(CultureInfo.InvariantCulture)), control.DataModel,
                                                          createBox.X, createBox.Y, createBox.Z, createBox.BoxLength, createBox.BoxWidth, createBox.BoxHeight);
                        needRedraw = true;
                    }
                }

                break;
            }

            case Primitive3DShape.Cylinder:
            {
                var createCylinder = new CreateCylinder(unit);
                WindowHelper.ShowDialog(createCylinder);

                if (createCylinder.DialogResult.HasValue)
                {
                    if (createCylinder.DialogResult.Value)
                    {
                        result = ThreeDCoreMain.CreateCylinder(string.Concat(LocalizingResources.PrimitiveShapes_Cylinder, CylinderShape3D.IncrementAndGetIndex().ToString(CultureInfo.InvariantCulture)), control.DataModel,
                                                               createCylinder.X, createCylinder.Y, createCylinder.Z, createCylinder.Radius, createCylinder.CylinderHeight);
                        needRedraw = true;
                    }
                }

                break;
            }

            case Primitive3DShape.Cone:
            {
                var createCone = new CreateCone(unit);
                WindowHelper.ShowDialog(createCone);

                if (createCone.DialogResult.HasValue)
                {
                    if (createCone.DialogResult.Value)
                    {
                        result = ThreeDCoreMain.CreateCone(string.Concat(LocalizingResources.PrimitiveShapes_Cone, ConeShape3D.IncrementAndGetIndex().ToString(CultureInfo.InvariantCulture)), control.DataModel,
                                                           createCone.X, createCone.Y, createCone.Z, createCone.BaseRadius, createCone.TopRadius, createCone.ConeHeight);
                        needRedraw = true;
                    }
                }

                break;
            }

            case Primitive3DShape.Sphere:
            {
                var createSphere = new CreateSphere(unit);
                WindowHelper.ShowDialog(createSphere);

                if (createSphere.DialogResult.HasValue)
                {
                    if (createSphere.DialogResult.Value)
                    {
                        result = ThreeDCoreMain.CreateSphere(string.Concat(LocalizingResources.PrimitiveShapes_Sphere, SphereShape3D.IncrementAndGetIndex().ToString(CultureInfo.InvariantCulture)), control.DataModel,
                                                             createSphere.X, createSphere.Y, createSphere.Z, createSphere.Radius);
                        needRedraw = true;
                    }
                }

                break;
            }
        }

        // Redraws only when a shape was actually created, so a cancelled dialog leaves the viewer
        // untouched.
        if (needRedraw)
        {
            control.RedrawModel();
        }

        canvasHelper.SelectionMode = previousMode;

        return !string.IsNullOrEmpty(result);
    }

    /// <summary>
    /// Dispatches a canvas command. Dialog-driven cases show a dialog, build a native holder from
    /// its values, attach the selected shapes or the faces or edges picked on the control, run
    /// DoOperation and redraw. Returns true on a successful operation or on a pure mode change.
    /// Cancelled dialogs and unhandled operation values return false.
    /// </summary>
    public static bool DoCanvas3DOperation(Canvas3DOperation operation, CanvasHelper3D canvasHelper, ScanMaster.Data.Image3D.Model3D model3D)
    {
        var control = canvasHelper.ThreeDViewerControl;
        var result = false;

        switch (operation)
        {
            case Canvas3DOperation.FaceRevolve:
            {
                // The Revolve dialog offers three ways to define the axis: a standard axis, a
                // point plus a direction vector, or two points.
                var revolve = new Revolve(model3D.Unit);
                WindowHelper.ShowDialog(revolve);

                if (revolve.DialogResult.HasValue)
                {
                    if (revolve.DialogResult.Value)
                    {
                        // Stays IntPtr.Zero until one of the three axis definitions below fills
                        // it.
                        var dataModel = IntPtr.Zero;

                        if (revolve.IsStandardAxisSelected)
                        {
                            // The dialog angle is in degrees and is converted to radians here: 90
                            // becomes 90 / 180 * π ≈ 1.5708.
                            dataModel = ThreeDCoreMain.GetRevolveDataHolder(revolve.Axis, (revolve.Angle / 180.0) * Math.PI);
                        }
                        else
                        {
                            // For right-to-left UI cultures the warning box reads and aligns from
                            // the right; otherwise no options (0) are passed. The same expression
                            // appears in DoOperation and BooleanOperation.
                            var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;

                            if (revolve.IsVector)
                            {
                                // A zero direction vector cannot define an axis. The warning is
                                // shown and this break leaves the whole switch, so no holder is
                                // built, nothing is redrawn and the method returns false.
                                if (revolve.I == 0 && revolve.J == 0 && revolve.K == 0)
                                {
                                    MessageBox.Show(LocalizingResources.ErrorMsg_ThreeDOperations_VectorValuesCannotbeZero,
                                                    ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                                    MessageBoxDefaultButton.Button1, options);
                                    break;
                                }

                                dataModel = ThreeDCoreMain.GetRevolveDataHolderWithArbitraryAxis(revolve.X, revolve.Y, revolve.Z, revolve.I, revolve.J, revolve.K, (revolve.Angle / 180.0) * Math.PI, model3D.Unit);
                            }
                            else
                            {
                                // In two-point mode the direction is the second point minus the
                                // first. Two equal points, e.g. (1,2,3) and (1,2,3), give (0,0,0)
                                // and are rejected the same way.
                                if ((revolve.X2 - revolve.X) == 0 && (revolve.Y2 - revolve.Y) == 0 && (revolve.Z2 - revolve.Z) == 0)
                                {
                                    MessageBox.Show(LocalizingResources.ErrorMsg_ThreeDOperations_VectorValuesCannotbeZero, ApplicationInformation.ApplicationName,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                                    break;
                                }

                                // The first point is the axis origin and the difference is the
                                // direction: points (0,0,0) and (0,0,5) give direction (0,0,5), an
                                // axis along +Z.
                                dataModel = ThreeDCoreMain.GetRevolveDataHolderWithArbitraryAxis(revolve.X, revolve.Y, revolve.Z, revolve.X2 - revolve.X, revolve.Y2 - revolve.Y,
                                                                                                  revolve.Z2 - revolve.Z, (revolve.Angle / 180.0) * Math.PI, model3D.Unit);
                            }
                        }

                        // Hands the holder to the control for the faces to revolve. This runs
                        // while the current selection mode is still active, before the switch to
                        // Neutral below.
                        control.SetFacesToBeRevolved(dataModel);
                        var previousMode1 = canvasHelper.SelectionMode;
                        canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                        // DoOperation frees this holder after running, because Revolve is not one
                        // of the types it leaves to the caller.
                        result = DoOperation(Operation3DType.Revolve, dataModel, control);
                        canvasHelper.SelectionMode = previousMode1;
                        control.RedrawModel();
                    }
                }

                break;
            }

            case Canvas3DOperation.FaceExtrusion:
            {
                // Extrusion is interactive: the control enters its own extrusion mode, and the
                // method reports true without waiting for any result.
                control.StartOperation(OperationMode.Extrusion);
                result = true;
                break;
            }

            case Canvas3DOperation.Fillet:
            {
                var fillet = new Fillet(model3D.Unit);
                WindowHelper.ShowDialog(fillet);

                if (fillet.DialogResult.HasValue)
                {
                    if (fillet.DialogResult.Value)
                    {
                        // The fillet radius is read in the model unit. SetEdgesToBeFilleted hands
                        // the holder to the control, then every selected visible shape id is
                        // appended.
                        var data = ThreeDCoreMain.GetFilletDataHolder(fillet.Radius, model3D.Unit);
                        control.SetEdgesToBeFilleted(data);
                        var shapesIds = control.SelectedVisibleShapeIds;

                        foreach (var id in shapesIds)
                        {
                            ThreeDCoreMain.AddShapeIdToHolder(data, id);
                        }

                        var previousMode1 = canvasHelper.SelectionMode;
                        canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                        result = DoOperation(Operation3DType.Fillet, data, control);
                        canvasHelper.SelectionMode = previousMode1;
                        control.RedrawModel();
                    }
                }

                break;
            }

            case Canvas3DOperation.TopAlign:
            {
                // All alignment cases delegate to Align, which acts only when at least two shapes
                // are selected.
                result = Align(Alignment.TopAlign, control);
                break;
            }

            case Canvas3DOperation.BottomAlign:
            {
                result = Align(Alignment.BottomAlign, control);
                break;
            }

            case Canvas3DOperation.LeftAlign:
            {
                result = Align(Alignment.LeftAlign, control);
                break;
            }

            case Canvas3DOperation.RightAlign:
            {
                result = Align(Alignment.RightAlign, control);
                break;
            }

            case Canvas3DOperation.FrontAlign:
            {
                result = Align(Alignment.FrontAlign, control);
                break;
            }

            case Canvas3DOperation.BackAlign:
            {
                result = Align(Alignment.BackAlign, control);
                break;
            }

            case Canvas3DOperation.CenterXAlign:
            {
                result = Align(Alignment.CenterXAlign, control);
                break;
            }

            case Canvas3DOperation.CenterYAlign:
            {
                result = Align(Alignment.CenterYAlign, control);
                break;
            }

            case Canvas3DOperation.CenterZAlign:
            {
                result = Align(Alignment.CenterZAlign, control);
                break;
            }

            case Canvas3DOperation.VerticesSelection:
            {
                // Selection-mode commands only change what the canvas picks next, and always
                // report true.
                canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Vertices;
                result = true;
                break;
            }

            case Canvas3DOperation.EdgesSelection:
            {
                canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Edges;
                result = true;
                break;
            }

            case Canvas3DOperation.FacesSelection:
            {
                canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Faces;
                result = true;
                break;
            }

            case Canvas3DOperation.NeutralSelection:
            {
                canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                result = true;
                break;
            }

            case Canvas3DOperation.Rotate:
            {
                var rotate = new Rotate(model3D.Unit);
                WindowHelper.ShowDialog(rotate);

                if (rotate.DialogResult.HasValue)
                {
                    if (rotate.DialogResult.Value)
                    {
                        var dataModel = IntPtr.Zero;

                        if (rotate.IsStandardAxisSelected)
                        {
                            // Only the standard-axis variant takes no unit. In all three variants
                            // the angle is passed as the dialog gives it, without the
                            // degree-to-radian conversion that Revolve applies.
                            dataModel = ThreeDCoreMain.GetRotationDataHolder(rotate.Axis, rotate.Angle);
                        }
                        else if (rotate.IsVector)
                        {
                            dataModel = ThreeDCoreMain.GetRotationDataHolderWithPointAndVector(rotate.X, rotate.Y, rotate.Z, rotate.I, rotate.J, rotate.K, rotate.Angle, model3D.Unit);
                        }
                        else
                        {
                            dataModel = ThreeDCoreMain.GetRotationDataHolderWithTwoPoints(rotate.X, rotate.Y, rotate.Z, rotate.X2, rotate.Y2, rotate.Z2, rotate.Angle, model3D.Unit);
                        }

                        var shapesIds = control.SelectedVisibleShapeIds;

                        // With nothing selected, the holder is built but no operation runs,
                        // nothing is redrawn and the result stays false.
                        if (shapesIds.Count > 0)
                        {
                            foreach (var id in shapesIds)
                            {
                                ThreeDCoreMain.AddShapeIdToHolder(dataModel, id);
                            }

                            // Rotate is not in DoOperation's exclusion list, so DoOperation frees
                            // this holder.
                            result = DoOperation(Operation3DType.Rotate, dataModel, control);

                            control.RedrawModel();
                        }
                    }
                }

                break;
            }

            case Canvas3DOperation.Scale:
            {
                var selectedObjects = control.SelectedVisibleShapeIds;
                // The selection's extent is measured before the dialog opens, and the Scale dialog
                // is built from these sizes rather than from the model unit.
                GetSelectedShapesBoundingValues(selectedObjects, model3D, out var width, out var height, out var length);
                var scale = new Scale(width, height, length);
                WindowHelper.ShowDialog(scale);

                if (scale.DialogResult.HasValue)
                {
                    if (scale.DialogResult.Value)
                    {
                        var dataModel = IntPtr.Zero;
                        // The holder takes per-axis scale factors and the base point chosen in the
                        // dialog. Unlike Rotate and Move, this path runs the operation even when
                        // the selection is empty.
                        dataModel = ThreeDCoreMain.GetScaleDataHolder(scale.ScaleX, scale.ScaleY, scale.ScaleZ, scale.ScaleBasePoint);

                        foreach (var id in selectedObjects)
                        {
                            ThreeDCoreMain.AddShapeIdToHolder(dataModel, id);
                        }

                        result = DoOperation(Operation3DType.Scale, dataModel, control);

                        control.RedrawModel();
                    }
                }

                break;
            }

            case Canvas3DOperation.Mirror:
            {
                result = Mirror(control, model3D.Unit);
                break;
            }

            case Canvas3DOperation.Move:
            {
                var move = new Move(model3D.Unit);
                WindowHelper.ShowDialog(move);

                if (move.DialogResult.HasValue)
                {
                    if (move.DialogResult.Value)
                    {
                        // The deltas are read in the model unit. Shapes are moved only if at least
                        // one is selected.
                        var dataModel = ThreeDCoreMain.GetMoveDataHolder(move.DeltaX, move.DeltaY, move.DeltaZ, model3D.Unit);
                        var shapesIds = control.SelectedVisibleShapeIds;

                        if (shapesIds.Count > 0)
                        {
                            foreach (var id in shapesIds)
                            {
                                ThreeDCoreMain.AddShapeIdToHolder(dataModel, id);
                            }

                            result = DoOperation(Operation3DType.Move, dataModel, control);

                            control.RedrawModel();
                        }
                    }
                }

                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfBoundingBox:
            {
                // The MoveToOrigin cases differ only in the base point of the selection they pass
                // to MoveToOrigin.
                result = MoveToOrigin(control, BasePoint.CenterOfBoundingVolume);
                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfFront:
            {
                result = MoveToOrigin(control, BasePoint.CenterOfFront);
                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfLeft:
            {
                result = MoveToOrigin(control, BasePoint.CenterOfLeft);
                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfRight:
            {
                result = MoveToOrigin(control, BasePoint.CenterOfRight);
                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfBack:
            {
                result = MoveToOrigin(control, BasePoint.CenterOfBack);
                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfTop:
            {
                result = MoveToOrigin(control, BasePoint.CenterOfTop);
                break;
            }

            case Canvas3DOperation.MoveToOriginCenterOfBottom:
            {
                result = MoveToOrigin(control, BasePoint.CenterOfBottom);
                break;
            }

            case Canvas3DOperation.FaceOrientedAlignment:
            {
                var orientFace = new OrientFace();
                WindowHelper.ShowDialog(orientFace);

                if (orientFace.DialogResult.HasValue)
                {
                    if (orientFace.DialogResult.Value)
                    {
                        // The holder is built from the axis chosen in the dialog.
                        // SetFaceToBeOriented hands it to the control before selection is set to
                        // Neutral.
                        var data = ThreeDCoreMain.GetFaceOrientDataHolder(orientFace.Axis, model3D.Unit);
                        control.SetFaceToBeOriented(data);
                        var previousMode1 = canvasHelper.SelectionMode;
                        canvasHelper.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                        result = DoOperation(Operation3DType.FaceOrientation, data, control);
                        canvasHelper.SelectionMode = previousMode1;
                        control.RedrawModel();
                    }
                }

                break;
            }

            case Canvas3DOperation.Cut:
            {
                // Cut, Fuse and Common share BooleanOperation, which requires exactly two non-mesh
                // shapes.
                result = BooleanOperation(control, Operation3DType.Cut);
                break;
            }

            case Canvas3DOperation.Fuse:
            {
                result = BooleanOperation(control, Operation3DType.Fuse);
                break;
            }

            case Canvas3DOperation.Common:
            {
                result = BooleanOperation(control, Operation3DType.Common);
                break;
            }

            case Canvas3DOperation.MoveOnCanvas:
            {
                // Interactive move and rotate start a mode on the control and report false,
                // whereas FaceExtrusion reports true for the same kind of start.
                control.StartOperation(OperationMode.Move);
                result = false;
                break;
            }

            case Canvas3DOperation.RotateOnCanvas:
            {
                // Sets the angle selector's corner location to (20, 20) before rotation mode
                // starts.
                control.DefaultAngleSelectorRightCornerLocation = new System.Drawing.Point(20, 20);
                control.StartOperation(OperationMode.Rotation);
                result = false;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Runs one operation. The factory creates the operation object for the type, which is bound to
    /// the viewer's data model and the given native holder, and its result is mapped to a localized
    /// warning. Returns true only for OperationResultOk. Every shape-changing path in this class
    /// goes through here.
    /// </summary>
    public static bool DoOperation(Operation3DType operation, IntPtr dataHolder, ThreeDViewer threeDViewerControl)
    {
        var opr = OperationFactory3D.CreateOperation(operation);
        opr.DataModel = threeDViewerControl.DataModel;
        opr.DataHolder = dataHolder;

        var operationResult = opr.DoOperation();
        var err = string.Empty;

        // Every result, OperationResultOk included, passes through this switch. For Ok the default
        // branch builds a message that the check below never shows.
        switch (operationResult)
        {
            case OperationResult.AlignOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_AlignOperation;
                break;

            case OperationResult.BooleanCommonOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_CommonOperation;
                break;

            case OperationResult.BooleanCutOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_CutOperation;
                break;

            case OperationResult.BooleanFuseOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_FuseOperation;
                break;

            case OperationResult.BoxModifyOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_BoxModify;
                break;

            case OperationResult.ConeModifyOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_ConeModify;
                break;

            case OperationResult.CylinderModifyOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_CylinderModify;
                break;

            case OperationResult.DeleteOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_DeleteOperation;
                break;

            case OperationResult.ExtrudeOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_ExtrudeOperation;
                break;

            case OperationResult.FaceOrientOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_FaceOrientAlignment;
                break;

            case OperationResult.FilletOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_FilletOperation;
                break;

            case OperationResult.FuseOperationWithMeshError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_NotValideMeshShapes;
                break;

            case OperationResult.MirrorOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_MirrorOperation;
                break;

            case OperationResult.ModifyOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_ModifyOperation;
                break;

            case OperationResult.MoveOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_MoveOperation;
                break;

            case OperationResult.RevolveOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_RevolveOperation;
                break;

            case OperationResult.RotateOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_RotateOperation;
                break;

            case OperationResult.ScaleOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_ScaleOperation;
                break;

            case OperationResult.SphereModifyOperationError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_SphereModify;
                break;

            // For Common, a sentence about missing overlap is appended, since the common part of
            // two shapes that do not overlap is empty.
            case OperationResult.NoResultingObject:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_NoObject;

                if (operation == Operation3DType.Common)
                {
                    err += LocalizingResources.ErrorMsg_ThreeDOperations_NoOverlappingVolume;
                }

                break;

            case OperationResult.OperationSelectedSurfaceError:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_SelectedFaceError;
                break;

            // Results not listed show the generic message followed by the enum member's name.
            default:
                err = LocalizingResources.ErrorMsg_ThreeDOperations_OperationError + operationResult;
                break;
        }

        // The warning box appears only for non-Ok results, and the method still continues to the
        // freeing step below.
        if (operationResult != OperationResult.OperationResultOk)
        {
            var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
            MessageBox.Show(err, ApplicationInformation.ApplicationName, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
        }

        // Holder ownership: DoOperation frees the holder for every type except Common, Fuse, Cut
        // and Mirror, and BooleanOperation and Mirror free those themselves after this call
        // returns. Adding a type to this list or removing one must be matched in that type's
        // caller.
        if ((operation != Operation3DType.Common) && (operation != Operation3DType.Fuse) &&
            (operation != Operation3DType.Cut) && (operation != Operation3DType.Mirror))
        {
            ThreeDCoreMain.FreeOperationDataHolder(dataHolder);
        }

        return operationResult == OperationResult.OperationResultOk;
    }

    /// <summary>
    /// Computes the sizes shown in the Scale dialog. A single selected shape whose id matches
    /// exactly gives that shape's own Width, Height and Length; otherwise the axis-aligned box
    /// around all matching shapes is used. SingleOrDefault throws if more than one shape carries
    /// that id.
    /// </summary>
    private static void GetSelectedShapesBoundingValues(Collection<string> selectedObjects, ScanMaster.Data.Image3D.Model3D model3D, out double width, out double height, out double length)
    {
        width = 0;
        height = 0;
        length = 0;

        if (selectedObjects.Count == 1)
        {
            // single shape
            var onlyShape = model3D.Shape3DList.SingleOrDefault(s => s.ShapeId == selectedObjects[0]);

            // If the single id matches nothing exactly, control falls through to the loop below,
            // which compares case-insensitively and may still find the shape.
            if (onlyShape != null)
            {
                width = onlyShape.Width;
                height = onlyShape.Height;
                length = onlyShape.Length;
                return;
            }
        }

        // multiple shapes
        var minX = double.MaxValue;
        var minY = double.MaxValue;
        var minZ = double.MaxValue;
        var maxX = double.MinValue;
        var maxY = double.MinValue;
        var maxZ = double.MinValue;

        // Each selected id is compared with every shape in the model. The bounds start at inverted
        // extremes, so the first matching shape sets all six of them.
        foreach (var id in selectedObjects)
        {
            foreach (var s in model3D.Shape3DList)
            {
                if (s.ShapeId.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    if (minX > s.MinX)
                    {
                        minX = s.MinX;
                    }

                    if (minY > s.MinY)
                    {
                        minY = s.MinY;
                    }

                    if (minZ > s.MinZ)
                    {
                        minZ = s.MinZ;
                    }

                    if (maxX < s.MaxX)
                    {
                        maxX = s.MaxX;
                    }

                    if (maxY < s.MaxY)
                    {
                        maxY = s.MaxY;
                    }

                    if (maxZ < s.MaxZ)
                    {
                        maxZ = s.MaxZ;
                    }
                }
            }
        }

        // If minX is still double.MaxValue, no shape matched and all three sizes stay 0. Width
        // comes from Y, length from X and height from Z: shapes spanning X 0..10 and 5..20 give
        // length 20.
        if (minX < double.MaxValue)
        {
            width = maxY - minY;
            length = maxX - minX;
            height = maxZ - minZ;
        }
    }

    /// <summary>
    /// Aligns the selected visible shapes. With fewer than two selected, it returns false without
    /// calling DoOperation or redrawing.
    /// </summary>
    private static bool Align(Alignment alignmentType, ThreeDViewer threeDViewerControl)
    {
        var data = ThreeDCoreMain.GetAlignDataHolder(alignmentType);
        var shapesIds = threeDViewerControl.SelectedVisibleShapeIds;
        var result = false;

        if (shapesIds.Count > 1)
        {
            foreach (var id in shapesIds)
            {
                ThreeDCoreMain.AddShapeIdToHolder(data, id);
            }

            result = DoOperation(Operation3DType.Align, data, threeDViewerControl);
            threeDViewerControl.RedrawModel();
        }

        return result;
    }

    /// <summary>
    /// Shows the Mirror dialog and builds the holder from a standard axis, a point plus a vector,
    /// or two points, each with the KeepOriginal choice and the unit. It runs only when at least
    /// one shape is selected, and it frees the holder itself after DoOperation, because DoOperation
    /// skips freeing for Mirror.
    /// </summary>
    private static bool Mirror(ThreeDViewer threeDViewerControl, Unit unit)
    {
        var mirror = new Mirror(unit);
        WindowHelper.ShowDialog(mirror);
        var result = false;

        if (mirror.DialogResult.HasValue)
        {
            if (mirror.DialogResult.Value)
            {
                var dataModel = IntPtr.Zero;

                if (mirror.IsStandardAxisSelected)
                {
                    dataModel = ThreeDCoreMain.GetMirrorDataHolder(mirror.Axis, mirror.KeepOriginal, unit);
                }
                else if (mirror.IsVector)
                {
                    dataModel = ThreeDCoreMain.GetMirrorDataHolderWithPointAndVector(mirror.X, mirror.Y, mirror.Z, mirror.I, mirror.J, mirror.K, mirror.KeepOriginal, unit);
                }
                else
                {
                    dataModel = ThreeDCoreMain.GetMirrorDataHolderWithTwoPoints(mirror.X, mirror.Y, mirror.Z, mirror.X2, mirror.Y2, mirror.Z2, mirror.KeepOriginal, unit);
                }

                var shapesIds = threeDViewerControl.SelectedVisibleShapeIds;

                if (shapesIds.Count > 0)
                {
                    foreach (var id in shapesIds)
                    {
                        ThreeDCoreMain.AddShapeIdToHolder(dataModel, id);
                    }

                    result = DoOperation(Operation3DType.Mirror, dataModel, threeDViewerControl);

                    threeDViewerControl.RedrawModel();

                    ThreeDCoreMain.FreeOperationDataHolder(dataModel);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Runs Cut, Fuse or Common on exactly two selected shapes. The count comes from
    /// NoOfSelectedShapes, while the ids come from SelectedVisibleShapeIds. Returns true once the
    /// operation has been attempted, even if DoOperation reported a failure and showed a warning.
    /// </summary>
    private static bool BooleanOperation(ThreeDViewer threeDViewerControl, Operation3DType booleanOperation)
    {
        var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;

        if (threeDViewerControl.NoOfSelectedShapes != 2)
        {
            MessageBox.Show(LocalizingResources.ErrorMsg_ThreeDOperations_SelectTwoObjects, ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
            return false;
        }

        var shapesIds = threeDViewerControl.SelectedVisibleShapeIds;
        // This holder carries no parameters; the operation type reaches the core only through
        // DoOperation.
        var data = ThreeDCoreMain.GetOperationDataHolder();

        foreach (var id in shapesIds)
        {
            // Mesh shapes are rejected, and the holder is freed before returning because
            // DoOperation never receives it on this path. If the first id is valid and the second
            // is a mesh, the first id is already in the holder when it is freed.
            if (Shape3D.GetShapeType(threeDViewerControl.DataModel, id) == ShapeType.Mesh)
            {
                MessageBox.Show(LocalizingResources.ErrorMsg_ThreeDOperations_CantUseStlShapesInBooleanOperations, ApplicationInformation.ApplicationName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                ThreeDCoreMain.FreeOperationDataHolder(data);
                return false;
            }

            ThreeDCoreMain.AddShapeIdToHolder(data, id);
        }

        // The success value is ignored here. This method frees the holder afterwards, because
        // DoOperation leaves boolean holders alone.
        DoOperation(booleanOperation, data, threeDViewerControl);

        ThreeDCoreMain.FreeOperationDataHolder(data);

        threeDViewerControl.RedrawModel();
        return true;
    }

    /// <summary>
    /// Builds a move holder from the base point alone and adds the selected shapes. Returns true
    /// whenever at least one shape was selected, whatever DoOperation reports. With nothing
    /// selected, no operation runs and the result is false.
    /// </summary>
    private static bool MoveToOrigin(ThreeDViewer threeDViewerControl, BasePoint basepoint)
    {
        var result = false;
        var dataModel = ThreeDCoreMain.GetMoveDataHolder(basepoint);
        var shapesIds = threeDViewerControl.SelectedVisibleShapeIds;

        if (shapesIds.Count > 0)
        {
            foreach (var id in shapesIds)
            {
                ThreeDCoreMain.AddShapeIdToHolder(dataModel, id);
            }

            DoOperation(Operation3DType.Move, dataModel, threeDViewerControl);

            threeDViewerControl.RedrawModel();
            result = true;
        }

        return result;
    }
}

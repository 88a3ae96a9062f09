/*
 * Scales shapes when the document's unit factor changes, opens a type-specific edit dialog for a
 * single selected shape, and starts canvas operations such as pan, zoom and inserting new shapes.
 * Every dialog edit follows the same order: snapshot the shape, show the dialog, and only on OK
 * issue an undo token, write the values back, refresh the view, record an old-to-new update
 * command, return the token and reselect. Selection changes on the canvas are pushed out to the
 * shape tree, property page, laser data tree and toolbar. Zoom and operation changes go through
 * ScanImageEditorHelper and reset the 2D zoom factor before the canvas starts the new operation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Barcode;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer;
using Ixtador.Framework;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.LILO;
using WelveVex.ScanDevice;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework;
using ScanMaster.Data;

namespace ScanMaster
{
    /// <summary>
    /// ScanImageEditorViewModel
    /// </summary>
    internal sealed partial class ScanImageEditorViewModel : PropertyStoreViewModelBase, IDisposable, IShape2DPropertyPageService, IMultiSelectShapeTreeService, IMultiSelectShapeTreeSupportive
    {
        #region Setup the Canvas
        /// <summary>
        /// Walks the exploded shapes of a polar array. Text and path text are rescaled through
        /// their font settings rather than geometry, and nested groups go back through the group
        /// overload. Every other shape type is scaled with its own Scale call.
        /// </summary>
        private void ApplyScaleToShape(IxtadorPolarArray polarArray, float scale)
        {
            foreach (IxtadorShape shape in polarArray.ExplodedArrayShapes)
            {
                IxtadorShapeType shapeType = shape.ShapeType;
                switch (shapeType)
                {
                    case IxtadorShapeType.Text:
                        ApplyScaleToText(shape as IxtadorText, scale);
                        break;
                    case IxtadorShapeType.PathText:
                        ApplyScaleToPathText(shape as IxtadorPathText, scale);
                        break;
                    case IxtadorShapeType.Group:
                        ApplyScaleToShape(shape as IxtadorGroup, scale);
                        break;
                    default:
                        shape.Scale(scale);
                        break;
                }
            }
        }

        /// <summary>
        /// Scales text by its font height, then corrects FontWidthRatio so the width follows the
        /// same factor. Height and Width are read before and after the font change to measure how
        /// the text actually grew. For example, if height goes from 10 to 20 and width from 40 to
        /// 80, the ratio factor is (80/40)/(20/10) = 1, so FontWidthRatio stays the same.
        /// </summary>
        private void ApplyScaleToText(IxtadorText textShape, float scale)
        {
            float originalHeight = textShape.Height;
            float originalWidth = textShape.Width;
            textShape.FontHeight *= scale;
            float newHeight = textShape.Height;
            float newWidth = textShape.Width;
            // A near-zero original width would make the width quotient meaningless, and a fixed
            // aspect ratio ties width to height. In both cases the ratio just takes the height
            // change, so a height going from 10 to 20 doubles FontWidthRatio.
            if (Math.Abs(originalWidth) < Crossing.DefaultTolerance || textShape.TextGridFixedAspectRatio)
            {
                textShape.FontWidthRatio *= (newHeight / originalHeight);
            }
            else
            {
                textShape.FontWidthRatio *= (newWidth / originalWidth) / (newHeight / originalHeight);
            }
        }

        /// <summary>
        /// Same width correction as ApplyScaleToText, except that path text has no
        /// fixed-aspect-ratio check. Only a near-zero original width switches to the height-only
        /// factor.
        /// </summary>
        private void ApplyScaleToPathText(IxtadorPathText pathTextShape, float scale)
        {
            float originalHeight = pathTextShape.Height;
            float originalWidth = pathTextShape.Width;
            pathTextShape.FontHeight *= scale;
            float newHeight = pathTextShape.Height;
            float newWidth = pathTextShape.Width;
            if (Math.Abs(originalWidth) < Crossing.DefaultTolerance)
            {
                pathTextShape.FontWidthRatio *= (newHeight / originalHeight);
            }
            else
            {
                pathTextShape.FontWidthRatio *= (newWidth / originalWidth) / (newHeight / originalHeight);
            }
        }

        /// <summary>
        /// Scales a lead-in/lead-out shape and its LILO distances, then moves it so that its centre
        /// lands where the original centre ends up after scaling. If Boundary reports no bounds,
        /// the shape is left untouched.
        /// </summary>
        private void ApplyScaleToShape(LeadInLeadOutShape shape, float scale)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            IxtadorPoint center = new IxtadorPoint(0, 0);
            if (shape.Boundary(rect))
            {
                // The centre is cloned before scaling so the later target is computed from the
                // pre-scale position, not from the rectangle used as the scale origin.
                IxtadorPoint loadCenter = rect.Center.Clone();
                // Scaling about the shape's own centre changes its size without moving it. The
                // move at the end then places it.
                shape.Scale(scale, scale, rect.Center);
                // Clip and overlap distances are lengths, so they take the same factor as the
                // geometry.
                shape.LeadInOutProperties.UserInputData.ClipDistance *= scale;
                shape.LeadInOutProperties.UserInputData.OverlapDistance *= scale;
                // The exact type comparison means only LILOLineInfo itself matches, not a
                // subclass. The line variant scales just its two lengths.
                if (shape.LeadInOutProperties.UserInputData.LeadInOutData.GetType() == typeof(LILOLineInfo))
                {
                    ((LILOLineInfo)shape.LeadInOutProperties.UserInputData.LeadInOutData).EndLILOLength *= scale;
                    ((LILOLineInfo)shape.LeadInOutProperties.UserInputData.LeadInOutData).StartLILOLength *= scale;
                }
                // The arc variant also scales both arc radii, so lead arcs keep their shape
                // relative to the contour.
                if (shape.LeadInOutProperties.UserInputData.LeadInOutData.GetType() == typeof(LILOArcInfo))
                {
                    ((LILOArcInfo)shape.LeadInOutProperties.UserInputData.LeadInOutData).EndLILOLength *= scale;
                    ((LILOArcInfo)shape.LeadInOutProperties.UserInputData.LeadInOutData).StartLILOLength *= scale;
                    ((LILOArcInfo)shape.LeadInOutProperties.UserInputData.LeadInOutData).EndArcRadius *= scale;
                    ((LILOArcInfo)shape.LeadInOutProperties.UserInputData.LeadInOutData).StartArcRadius *= scale;
                }
                // The shape is invalidated before being measured again, so the second Boundary
                // call reflects the new geometry and LILO values.
                shape.InvalidateShape();
                center = loadCenter.Clone();
                // The target centre is the old centre scaled by the same factor. With
                // IxtadorPoint.Scale multiplying both coordinates, a centre of (5,5) and a factor
                // of 2 becomes (10,10).
                center.Scale(scale);
                IxtadorRectangle newBounds = new IxtadorRectangle();
                if (shape.Boundary(newBounds))
                {
                    // The offset from the scaled shape's current centre to the target centre. In
                    // the example above the shape is shifted by (5,5).
                    float deltaX = center.X - newBounds.Center.X;
                    float deltaY = center.Y - newBounds.Center.Y;
                    shape.Move(deltaX, deltaY);
                }
            }
        }

        public void ClearUndoRedoStackOfCanvas()
        {
            Canvas.UndoRedoStack.ClearUndoRedoStack();
        }

        /// <summary>
        /// Does nothing without a selection. Otherwise it ends any running action first so that
        /// ZoomSelection starts from a clean state.
        /// </summary>
        public void SetSelectedShapesForZoomToOperation()
        {
            if (Canvas.SelectedShapes.Count > 0)
            {
                Canvas.TerminateCurrentActions();
                Canvas.StartOperation(CanvasOperation.ZoomSelection);
            }
        }

        public void AdjustLILOOfSelectedShapes()
        {
            if (Canvas.SelectedShapes.Count > 0)
            {
                // Opens the LILO dialog for the current selection, passing the document, the scan
                // image's laser properties and the project's laser variables.
                Lilo.ShowLiloDialog(Canvas.SelectedShapes, Canvas.Document, A.ScanImageVM.ScanImage.LaserProperties, pv.ScanProject.LaserVariables);
            }
        }

        public void PanCanvas()
        {
            Canvas.StartOperation(CanvasOperation.Pan);
        }

        /// <summary>
        /// Edits only when exactly one shape is selected. Multiple or empty selections fall through
        /// with no effect. A cancelled dialog leaves the shape and the undo stack unchanged.
        /// </summary>
        internal void EditSelectedShapes()
        {
            if (Canvas.SelectedShapes.Count == 1)
            {
                IxtadorShape selectedShape = Canvas.SelectedShapes[0];
                IxtadorShapeType shapetype = selectedShape.ShapeType;
                switch (shapetype)
                {
                    case IxtadorShapeType.Text:
                        IxtadorText changedTextParameters, OldText;
                        changedTextParameters = selectedShape as IxtadorText;
                        // A shape whose type says Text but which does not cast to IxtadorText is
                        // skipped.
                        if (changedTextParameters == null)
                        {
                            break;
                        }
                        TextPropertyDialogViewModel newTextView = new TextPropertyDialogViewModel(IxtadorShapeType.Text, pv);
                        newTextView.LoadUnitsAndMaximumValue(pv.CurrentDocumentUnits, pv.CanvasMaximumValue);
                        newTextView.SetTextShape(changedTextParameters);
                        // The snapshot is taken before the dialog opens, so undo can restore the
                        // pre-edit state.
                        OldText = selectedShape.Clone() as IxtadorText;
                        if (newTextView.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
                        {
                            // The token is issued only after OK. All changes below are grouped
                            // under it and become one undo step when the token is returned.
                            ActionToken ActionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, Resources.ScanImageEditor_TextPropertyChanged);
                            newTextView.CopyValueTo(changedTextParameters);
                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(changedTextParameters);
                            ICommand newCommand = CreateShapeUpdateCommand(OldText, changedTextParameters);
                            ActionToken.AddCommand(newCommand);
                            Canvas.UndoRedoStack.ReturnToken(ActionToken);
                            // Reselecting the same shapes refreshes the selection-driven views
                            // with the edited values.
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;
                    case IxtadorShapeType.PathText:
                        IxtadorPathText changedPathTextParameters, oldPathText;
                        changedPathTextParameters = selectedShape as IxtadorPathText;
                        if (changedPathTextParameters == null)
                        {
                            break;
                        }
                        TextPropertyDialogViewModel newPathTextView = new TextPropertyDialogViewModel(IxtadorShapeType.PathText, pv);
                        newPathTextView.LoadUnitsAndMaximumValue(pv.CurrentDocumentUnits, pv.CanvasMaximumValue);
                        newPathTextView.SetTextShape(changedPathTextParameters);
                        oldPathText = selectedShape.Clone() as IxtadorPathText;
                        // The clone's associativity and path are set from the live shape, so the
                        // undo snapshot refers to the same path as the edited shape.
                        oldPathText.Associativity = changedPathTextParameters.Associativity;
                        oldPathText.Path = changedPathTextParameters.Path;
                        if (newPathTextView.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
                        {
                            ActionToken ActionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, Resources.ScanImageEditor_TextPropertyChanged);
                            // Path text is written back with SetPathTextShape, not CopyValueTo.
                            // Its update command comes back as a sequence, which the token
                            // accepts.
                            newPathTextView.SetPathTextShape(changedPathTextParameters);
                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(changedPathTextParameters);
                            IEnumerable<ICommand> newCommand = CreateShapeUpdateCommand(oldPathText, changedPathTextParameters);
                            ActionToken.AddCommand(newCommand);
                            Canvas.UndoRedoStack.ReturnToken(ActionToken);
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;
                    case IxtadorShapeType.Barcode:
                        IxtadorBarcode barcodeShape = selectedShape as IxtadorBarcode;
                        if (barcodeShape == null)
                        {
                            break;
                        }
                        BarcodePropertiesViewModel barcodingView = new BarcodePropertiesViewModel(pv);
                        barcodingView.LoadBarcodeSetting(pv.CurrentDocumentUnits, barcodeShape);
                        BarcodePropertiesPage barcodePropertiesPage = new BarcodePropertiesPage(barcodingView);
                        IxtadorBarcode oldBarcodeShape = selectedShape.Clone() as IxtadorBarcode;
                        bool? barcodingResult = WindowHelper.ShowDialog(barcodePropertiesPage);
                        if (barcodingResult == true)
                        {
                            ActionToken ActionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, Resources.ScanImageEditor_TextPropertyChanged);
                            BarcodeSettings barcodeSetting = barcodingView.GetBarcodeEditsSettings();

                            // Dimensions are recalculated from the edited settings before the data
                            // is checked.
                            BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(barcodeSetting);                            
                            int testingBarcodeLength = 0;
                            // If the barcode yields no filled data, the token is disposed without
                            // recording anything, and the break leaves the switch before any value
                            // reaches the shape.
                            if (barcodeSetting.GetBarcodeData(out testingBarcodeLength).FilledData.Length == 0)
                            {
                                Canvas.UndoRedoStack.DisposeToken(ActionToken);
                                break;
                            }

                            barcodeShape.BarcodeSettings = barcodeSetting;
                            barcodeShape.Angle = barcodingView.Angle;
                            barcodeShape.FlipHorizontally = barcodingView.FlipHorizontally;
                            barcodeShape.FlipVertically = barcodingView.FlipVertically;
                            BarcodeProperties barcodeProprey = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                            barcodingView.CopyValueTo(barcodeProprey);
                            barcodeProprey.DotDuration = barcodingView.HatchDotDuration;
                            barcodeProprey.IsDynamic = barcodingView.IsDynamic;
                            barcodeProprey.VariableName = barcodingView.VariableName;
                            // A serialization variable is stored only for a dynamic barcode with
                            // serialization enabled, and only if one is selected. Otherwise just
                            // the serialization flag is written, and any earlier variable id is
                            // kept.
                            if(barcodeProprey.IsDynamic && barcodingView.IsSerializationEnabled)
                            {
                                barcodeProprey.IsSerializationSupport = barcodingView.IsSerializationEnabled;
                                if (barcodingView.SelectedSerializationVariable != null)
                                {
                                    barcodeProprey.SerializationVariableId = barcodingView.SelectedSerializationVariable.VariableId;
                                }
                                barcodeProprey.IsIgnoreNewLineInSerailizationText = barcodingView.IsIgnoreNewLineInSerailizationText;
                            }
                            else
                            {
                                barcodeProprey.IsSerializationSupport = barcodingView.IsSerializationEnabled;
                            }
                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(barcodeShape);
                            ICommand newCommand = CreateShapeUpdateCommand(oldBarcodeShape, barcodeShape);
                            ActionToken.AddCommand(newCommand);
                            Canvas.UndoRedoStack.ReturnToken(ActionToken);
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;
                    case IxtadorShapeType.Spiral:
                        IxtadorSpiral spiral = selectedShape as IxtadorSpiral;
                        IxtadorShape tempShape = selectedShape.Clone();

                        SpiralPropertiesViewModel spiralViewModel = new SpiralPropertiesViewModel(pv);

                        // The view model edits its own Spiral object. The selected spiral changes
                        // only when Copy runs after OK.
                        spiralViewModel.LoadSpiral(spiral, (IActionReceiver)Canvas, false);
                        bool? retVal = WindowHelper.ShowDialog(new SpiralPropertiesPage(spiralViewModel));

                        if (retVal == true)
                        {
                            ActionToken ActionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, ScanProjectControl.UndoRedoToken_SpiralEditingAction_SpiralPropertyChange);

                            spiral.Copy(spiralViewModel.Spiral);

                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(spiral);

                            ICommand newCommand = CreateShapeUpdateCommand(tempShape, spiral);
                            ActionToken.AddCommand(newCommand);
                            Canvas.UndoRedoStack.ReturnToken(ActionToken);
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;
                    case IxtadorShapeType.Hatch:
                        IxtadorHatch hatchShape = selectedShape as IxtadorHatch;
                        IxtadorHatch oldHatchObj = selectedShape.Clone() as IxtadorHatch;
                        IHatchEditingDialog dialog = Canvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.HatchEditingDialog) as IHatchEditingDialog;
                        dialog.Initialize(hatchShape, Canvas);
                        if (dialog.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
                        {
                            ActionToken hatchToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, CommandTitle.UndoRedoToken_HatchEditingAction_AdjustHatchPatternSettings);

                            // The patterns are replaced wholesale with a deep clone of the
                            // dialog's list, so the shape does not share pattern objects with the
                            // dialog.
                            hatchShape.ClearHatchPatterns();
                            hatchShape.AddHatchPatterns(HatchUtil.CreateDeepClone(dialog.PatternList));
                            // Force reload data.
                            hatchShape.InvalidateLoadedData();

                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(hatchShape);

                            IEnumerable<ICommand> hatchCommand = CreateShapeUpdateCommand(oldHatchObj, hatchShape);
                            hatchToken.AddCommand(hatchCommand);
                            Canvas.UndoRedoStack.ReturnToken(hatchToken);
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;

                    case IxtadorShapeType.PolarArray:
                        IxtadorPolarArray polarArray = selectedShape as IxtadorPolarArray;
                        // The snapshot is taken before the dialog is initialised with the live
                        // array.
                        IxtadorShape polarArrayOld = polarArray.Clone();

                        IPolarArrayEditingDialog polarArrayDialog = Canvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.PolarArrayEditingDialog) as IPolarArrayEditingDialog;
                        polarArrayDialog.Initialize(Canvas, polarArray);

                        if (polarArrayDialog.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
                        {
                            ActionToken PolarArrayToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, CommandTitle.UndoRedoToken_PolarArrayEditingAction_AdjustPolarArray);

                            // Dialog values are copied field by field onto the existing array, so
                            // the shape object on the canvas keeps its identity.
                            polarArray.AngleBetweenItems = polarArrayDialog.AngleBetweenItems;
                            polarArray.NumberOfItems = polarArrayDialog.NumberOfItems;
                            polarArray.ShapeListBasePoint.X = polarArrayDialog.BasePointX;
                            polarArray.ShapeListBasePoint.Y = polarArrayDialog.BasePointY;
                            polarArray.RotateEachItem = polarArrayDialog.RotateEachItem;
                            polarArray.Center.Copy(polarArrayDialog.CenterX, polarArrayDialog.CenterY);
                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(polarArray);

                            ICommand newCommand = CreateShapeUpdateCommand(polarArrayOld, polarArray);
                            PolarArrayToken.AddCommand(newCommand);
                            Canvas.UndoRedoStack.ReturnToken(PolarArrayToken);
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;
                    case IxtadorShapeType.RectangularArray:
                        IxtadorRectangularArray rectangularArray = selectedShape as IxtadorRectangularArray;

                        IRectangularArrayEditingDialog rectangularArrayDialog = Canvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.RectangularArrayEditingDialog) as IRectangularArrayEditingDialog;
                        rectangularArrayDialog.Initialize(rectangularArray, Canvas);
                        if (rectangularArrayDialog.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
                        {
                            ActionToken RectangularArrayToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, CommandTitle.UndoRedoToken_RectangularArrayEditingAction_AdjustRectangularArray);

                            // The snapshot is taken after the dialog closes but before any dialog
                            // value is written to the array, so it holds the values the array had
                            // when the dialog returned.
                            IxtadorShape old = rectangularArray.Clone();

                            rectangularArray.ArrayAngle = rectangularArrayDialog.ArrayAngle;
                            rectangularArray.ColumnCount = rectangularArrayDialog.ColumnCount;
                            rectangularArray.ColumnOffset = rectangularArrayDialog.ColumnOffset;
                            rectangularArray.RowCount = rectangularArrayDialog.RowCount;
                            rectangularArray.RowOffset = rectangularArrayDialog.RowOffset;
                            rectangularArray.ArrayScanDirection = rectangularArrayDialog.RectangularArrayScanningDirection;
                            rectangularArray.CellScanDirection = rectangularArrayDialog.RectangularArrayCellScanningDirection;
                            Canvas.InvalidateView(InvalidateViewLevels.ShapeUpdate);
                            Canvas.ShapePropertyChanged(rectangularArray);

                            ICommand newCommand = CreateShapeUpdateCommand(old, rectangularArray);
                            RectangularArrayToken.AddCommand(newCommand);
                            Canvas.UndoRedoStack.ReturnToken(RectangularArrayToken);
                            Canvas.SelectShapes(Canvas.SelectedShapes);
                        }
                        break;
                }
            }
        }

        #endregion Setup the Canvas

        internal void SetCanvasBackground()
        {
            CanvasConfigurationUtility.UpdateCanvasProperties(Canvas);
        }

        public void ZoomReset()
        {
            ZoomReset(pv, Canvas);
        }

        /// <summary>
        /// Uses a scale factor of 4 when no canvas is given, and ten times the canvas zoom factor
        /// otherwise. A ZoomFactor of 0.5 gives 5. The factor and its text form from
        /// ConvertProgZoomRate are both passed to the two-D project service.
        /// </summary>
        public static void ZoomReset(ShellViewModel shell, Ixtador.Forms.Cad.ICanvas canvas)
        {
            float scaleFactor = 4f;
            if (canvas != null)
            {
                scaleFactor = canvas.ZoomFactor * 10;
            }
            string str = ConvertProgZoomRate(scaleFactor);
			shell.TwoDScanProjectService.UpdateTwoDProjectZoomFactor(scaleFactor, str);
        }

        internal static bool IsCanvasOperationHandled(CanvasOperation operation)
        {
            return ScanImageEditorHelper.IsOperationHandled(operation);
        }

        internal void SetCanvasOperation(CanvasOperation operation)
        {
            // A Modify request becomes ModifyControlPoint when exactly one shape is selected and
            // that shape uses a control-point manipulator.
            if (operation == CanvasOperation.Modify)
            {
                if (Canvas.SelectedShapes.Count == 1)
                {
                    if (Canvas.SelectedShapes[0].Manipulator.ManipulatorType == ManipulatorType.ControlPoint)
                    {
                        operation = CanvasOperation.ModifyControlPoint;
                    }
                }
            }
            if (ScanImageEditorHelper.IsCanvasOperationHandled(operation))
            {
                // The operation starts only if the helper accepts it and
                // ContinueTerminatingCurrentActions returns true for the canvas. Otherwise the
                // current state is kept.
                if (ScanImageEditorHelper.ContinueTerminatingCurrentActions(operation, (ICanvas)pw))
                {
                    A.reset2DZoomFactor();
                    Canvas.StartOperation(operation);
                }
            }
        }

        /// <summary>
        /// Starts inserting a new shape only for actions the helper accepts, resetting the 2D zoom
        /// factor first.
        /// </summary>
        internal void SetInsertingAction(InsertingAction action)
        {
            if (ScanImageEditorHelper.IsInsertingShapeActionHandled(action))
            {
                A.reset2DZoomFactor();
                Canvas.StartInsertingNewShape(action);
            }
        }

        /// <summary>
        /// The extra parameter is placed in the inserting-action factory's m_obj before the insert
        /// starts, so it is already set when StartInsertingNewShape runs.
        /// </summary>
        internal void SetInsertingAction(InsertingAction action, object mParam)
        {
            if (ScanImageEditorHelper.IsInsertingShapeActionHandled(action))
            {
                A.reset2DZoomFactor();
                ((ScanImageEditorInsertingActionFactory)pw.InsertingActionFactory).m_obj = mParam;
                Canvas.StartInsertingNewShape(action);
            }
        }

        /// <summary>
        /// Loads the scan image data first, then refreshes laser properties, the shape tree and
        /// lasing parameters, rescales the scan image, and finally selects the image.
        /// </summary>
        internal void InitScanImageEditorOnceLoaded()
        {
            LoadScanImageData();
            A.ScanImageVM.ScanProjectServices.UpdateLaserPropertiesOnUI();
            A.Shape2DTreeVM.UpdateShapeTree();
            A.LaserPropertiesVM.ResetLasingParametersView();
            ScanImageHelper.ScaleUpdateScanImage(pv);
            SelectImage();
        }

        public void SelectSpecifiedLayer(IxtadorLayer layer)
        {
            A.Shape2DTreeVM.SetSelectedLayer(layer);
        }

        /// <summary>
        /// Gets one factor from ConvertToUnits, using the project's default unit, the scan image
        /// document's units and the project's maximum segmentation error. It then applies that
        /// factor to every shape on every layer of the canvas document.
        /// </summary>
        internal void ApplyFactorChange()
        {
            float factor;
            ShapeDocument document = (Canvas as ICanvas).Document;
            factor = Ixtador.Framework.Unit.ConvertToUnits(pv.ScanProject.ProjectSettings.DefaultUnit, A.ScanImageVM.ScanImage.ShapeDocument.Units, pv.ScanProject.ProjectSettings.MaximumSegmentationError);
            foreach (IxtadorLayer layer in document.LayerList)
            {
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    ApplyScaleToShape(shape, factor);
                }
            }
        }

        internal void RaisePropertyChangedForRootName()
        {
            RaisePropertyChanged(() => RootName);
        }

        /// <summary>
        /// Pushes the canvas selection to the shape tree, property page, laser data tree and
        /// toolbar. While qo is true a call returns without work. It is set for the length of the
        /// update, so a call made during the update is ignored.
        /// </summary>
        internal void ApplyCanvasSelectedShapes(IEnumerable<IxtadorShape> selectedShapes, bool isFull = false)
        {
            if (qo == false)
            {
                qo = true;
                A.LaserPropertiesVM.CanShowLaserProperties = true;

                ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(Canvas.Document);

                // With a selection, the tree either mirrors those shapes or, when isFull is set,
                // marks the whole document as selected. With no selection, the tree and laser data
                // fall back to the current layer.
                if (Canvas.SelectedShapes.Count > 0)
                {
                    if (!isFull)
                        A.Shape2DTreeVM.SetSelectedShapes(Canvas.SelectedShapes);
                    else
                        A.Shape2DTreeVM.SetShapeDocumentFullySelect();
                }
                else
                {
                    A.Shape2DTreeVM.SetSelectedLayer(Canvas.CurrentLayer);
                }

                A.PropertyPage.SetShapeList(Canvas.SelectedShapes);

                if (Canvas.SelectedShapes.Count > 0)
                {
                    A.LaserPropertiesVM.UpdateLaserDataTree(Canvas.SelectedShapes);
                }
                else
                {
                    A.LaserPropertiesVM.UpdateLaserDataTree(Canvas.CurrentLayer);
                }

                A.UpdateToolbar();
                qo = false;
            }
        }

        /// <summary>
        /// The largest value the canvas environment allows in its on-screen value boxes.
        /// </summary>
        public float CanvasMaximumLimit
        {
            get
            {
                return this.Canvas.Environment.OnscreenValueBoxesMaxValue;
            }
        }

        public Unit CanvasDocumentUnit
        {
            get
            {
                return this.Canvas.Document.Units;
            }
        }

        /// <summary>
        /// Returns only the project's XFactor. No Y factor is involved here.
        /// </summary>
        public float DeviceScaleFactor
        {
            get
            {
                return A.ScanImageVM.ScanProjectServices.ScanProject.ProjectSettings.XFactor;
            }
        }

        #region IShape2DPropertyPageService Implementations

        /// <summary>
        /// Exposes the canvas document to property-page callers through
        /// IShape2DPropertyPageService.
        /// </summary>
        public ShapeDocument ShapeDocument
        {
            get
            {
                return Canvas.Document;
            }
        }

        #endregion IShape2DPropertyPageService Implementations
    }
}

using A;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.CadForms
{
    /// <summary>	Edit action for editing the <see cref="CutterCompensatedShape" />. </summary>
    /// <remarks>	2018-04-16. </remarks>
    internal class CutterCompensationEditAction : ShapeEditingAction
    {
        #region Definitions
        /// <summary>	Values that represents editing steps. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private enum EditingStep
        {
            /// <summary>	No editing step is in progress. </summary>
            None = 0,
            /// <summary>	Hotspots of the original shape are selected. </summary>
            HotspotsSelected = 1,
            /// <summary>	The shape is being moved. </summary>
            ShapeMoving = 2,
            /// <summary>	The shape is being rotated. </summary>
            ShapeRotating = 4,
            /// <summary>	Selected hotspots are being edited. </summary>
            MultipleEditing = 8,
            /// <summary>	The compensated result is being shown. </summary>
            ResultShowing = 9,
            /// <summary>	The cutter compensation dialog is being shown. </summary>
            DialogShowing = 10
        } /* enum EditingStep */
        #endregion

        #region Private Data Members
        /// <summary>	The current editing step. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private EditingStep editingStep;
        /// <summary>	The edited shape. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private CutterCompensatedShape editedShape;
        /// <summary>	A copy of the shape to be edited. This is used to display correct output in the edit dialog. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private CutterCompensatedShape previewShape;
        /// <summary>	The multiple-editing action. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private ShapeEditingAction multipleEditingAction;
        /// <summary>	A point-getting action. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private PointGettingAction pointGettingAction;
        /// <summary>	The moving cursor position. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private IxtadorPoint movingPoint;
        /// <summary>	The mouse down point. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private IxtadorPoint mouseDownPoint;
        /// <summary>	The cutter compensation property context menu item information. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private ContextMenuItemInfo editCutterCompensationMenuItem;
        /// <summary>	The clip boundary context menu item information. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private ContextMenuItemInfo clipBoundaryMenuItem;
        /// <summary>	The clear context menu information. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private ContextMenuItemInfo clearClipBoundaryMenuItem;
        /// <summary>	The shape rotation action. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private RotationEditingAction rotationAction;
        /// <summary>	The rotation reference point. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private IxtadorPoint rotationReferencePoint;
        /// <summary>	The rotation point in the shape transformation tool. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private IxtadorPoint rotationTriggerPoint;
        /// <summary>	The cutter compensation dialog VM. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private CutterCompensationVM cutterCompensationDialog;
        /// <summary>	True to show cutter compensated output only, false to show both non-compensated and compensated outputs. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private bool showCompensatedOutputOnly;
        /// <summary>	The laser beam width. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private float laserBeamWidth;
        /// <summary>	The document data. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private IScanProjectContext documentData;
        #endregion

        #region Constructors
        /// <summary>	Constructor. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="documentData">	The document data. </param>
        public CutterCompensationEditAction(IScanProjectContext documentData)
        {
            movingPoint = new IxtadorPoint();
            editingStep = EditingStep.None;
            this.documentData = documentData;
            rotationReferencePoint = new IxtadorPoint();
            rotationTriggerPoint = new IxtadorPoint();
        }
        #endregion

        #region Properties
        /// <summary>	Sets the edited shape. </summary>
        /// <remarks>	2018-04-16. </remarks>
        public CutterCompensatedShape EditedShape
        {
            set
            {
                try
                {
                    editedShape = value;
                }
                catch (Exception ex) { ex.Log(this, value); throw; }
            }
        }

        /// <summary>	Gets the rotation reference point. </summary>
        /// <remarks>	2018-04-16. </remarks>
        protected override IxtadorPoint RotationRefPoint { get { try { return rotationReferencePoint; } catch (Exception ex) { ex.Log(this); throw; } } }

        /// <summary>	Gets the rotation trigger point. </summary>
        /// <remarks>	2018-04-16. </remarks>
        public override IxtadorPoint RotationPoint { get { try { return rotationTriggerPoint; } catch (Exception ex) { ex.Log(this); throw; } } }

        /// <summary>	Gets a value indicating whether the shape is rotatable. </summary>
        /// <remarks>	2018-04-16. </remarks>
        public override bool ShapeRotatable { get { try { return true; } catch (Exception ex) { ex.Log(this); throw; } } }
        #endregion

        #region Methods
        #region MouseDown-point-getting related event handlers
        /// <summary>	Event handler. Called by the point-getting action for action completed events. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Action result event information. </param>
        private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // These are declared outside the try so that the catch can log whatever was reached
            // before a failure.
            float dx = default, dy = default;
            ActionToken token = default;
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                // The point-getting action is removed before the result is examined, so it leaves
                // the stack even when the drag was terminated.
                base.IActionReceiver.RemoveAction(pointGettingAction);
                if (e.TerminationOccurred == false)
                {
                    switch (editingStep)
                    {
                        case EditingStep.MultipleEditing:
                            editingStep = EditingStep.HotspotsSelected;
                            // The offset is the final acquired point minus the press point. A
                            // press at (10,5) released at (13,9) moves the selected hotspots by
                            // (3,4).
                            dx = pointGettingAction.AcquiredPoint.X - mouseDownPoint.X;
                            dy = pointGettingAction.AcquiredPoint.Y - mouseDownPoint.Y;
                            token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.UndoRedoToken_MoveShape);
                            // The snapshot must come before the hotspots move. The sub-action
                            // edits the original outline held by the edited shape, so the clone is
                            // the only record of the earlier state.
                            oldShape = editedShape.Clone();
                            if (multipleEditingAction != null) multipleEditingAction.MoveSelectedHotspots(dx, dy);
                            command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                            // Moving hotspots changes the original outline, so the compensated
                            // result has to be recomputed before the canvas is notified.
                            editedShape.InvalidateResultedData();
                            base.IActionReceiver.ShapePropertyChanged(editedShape);
                            token.AddCommand(command);
                            base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                            // Terminate
                            FinishEditing();
                            base.PerformActionCompleted();
                            break;
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, sender, e, dx, dy, token, oldShape, command); throw; }
        }
        #endregion

        #region Action Event Handlers
        /// <summary>	Terminates the running sub-actions. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <returns>	True if exit action is performed, false if not. </returns>
        private bool TerminateSubActions()
        {
            bool exitPerformed = default;
            try
            {
                exitPerformed = false;
                switch (editingStep)
                {
                    case EditingStep.MultipleEditing:
                        // Ending a drag this way raises the point-getting action's completion with
                        // termination set, which removes it without applying the move.
                        pointGettingAction.Terminate();
                        exitPerformed = true;
                        break;
                    case EditingStep.DialogShowing:
                        exitPerformed = true;
                        break;
                    case EditingStep.ShapeRotating:
                        rotationAction.Terminate();
                        exitPerformed = true;
                        break;
                }
                // The multiple-editing sub-action is terminated whatever the step, including None.
                if (multipleEditingAction != null) multipleEditingAction.Terminate();
                return exitPerformed;
            }
            catch (Exception ex) { ex.Log(this, exitPerformed); throw; }
        }
        /// <summary>	Finishes the current editing before the action completes. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private void FinishEditing()
        {
            try
            {

            }
            catch (Exception ex) { ex.Log(this); throw; }
        }
        /// <summary>	Toggles the hotspot and shape selections. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        private bool ToggleMultipleHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            bool toggled = default;
            int selectedCount = default;
            try
            {
                toggled = false;
                selectedCount = 0;
                if (multipleEditingAction != null)
                {
                    toggled |= multipleEditingAction.ToggleHotspotsSelections(mouseEventArgs.X, mouseEventArgs.Y);
                    selectedCount += multipleEditingAction.SelectedHotspotCount;
                }
                if (selectedCount > 0)
                {
                    editingStep = EditingStep.HotspotsSelected;
                }
                else
                {
                    editingStep = EditingStep.None;
                }
                return toggled;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs, toggled, selectedCount); throw; }
        }
        /// <summary>	Clears the hotspots selections. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private void ClearMultipleHotspotsSelections()
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    multipleEditingAction.ClearHotspotsSelections();
                }
            }
            catch (Exception ex) { ex.Log(this); throw; }
        }
        /// <summary>	Adds a hotspots selections. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        private bool AddMultipleHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    return multipleEditingAction.AddHotspotsSelections(mouseEventArgs);
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Determines whether the mouse is on the shape. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        /// <returns>	True if the mouse is on the shape, false otherwise. </returns>
        private bool IsOnShape(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    return multipleEditingAction.OnShape(mouseEventArgs.X, mouseEventArgs.Y);
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Determines whether the mouse is on the hotspots. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        /// <returns>	True if the mouse is on the hotspots, false otherwise. </returns>
        private bool IsOnHotspots(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    return multipleEditingAction.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y);
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Executes the rotation trigger point action. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        private bool TryStartRotation(CanvasMouseEventArgs mouseEventArgs)
        {
            bool started = default;
            float hotspotSize = default, triggerDistance = default, triggerX = default, triggerY = default, threshold = default;
            try
            {
                started = false;
                // The trigger hit box sits beside the trigger point, offset along +X by a multiple
                // of the hotspot size converted from pixels to real units. The tolerance is
                // likewise the selection pixel distance in real units, so the hit area stays the
                // same on screen at any zoom.
                hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
                // The trigger's hit centre is offset to the right of the trigger point, where
                // DrawRotationHotspots draws the arrow, so a click on the arrow starts rotation.
                triggerDistance = ROK.esw(64015) * hotspotSize;
                triggerX = rotationTriggerPoint.X + triggerDistance;
                triggerY = rotationTriggerPoint.Y;
                threshold = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.SelectionPixelDistance);
                if (new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y).InsideThresholdBox(triggerX, triggerY, threshold) == true)
                {
                    // The rotation action gets clones, so it cannot move this action's reference
                    // or trigger points while dragging.
                    rotationAction = new RotationEditingAction(rotationReferencePoint.Clone(), rotationTriggerPoint.Clone());
                    rotationAction.PreviewRequested += RotationAction_PreviewRequested;
                    rotationAction.ActionCompleted += RotationAction_ActionCompleted;
                    // The action is pushed before Initialize, so it is already on the stack when
                    // it sets itself up.
                    base.IActionReceiver.PushAction(rotationAction);
                    rotationAction.Initialize(base.IActionReceiver);
                    started = true;
                }
                return started;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs, started, hotspotSize, triggerDistance, triggerX, triggerY, threshold); throw; }
        }
        #endregion

        #region Shape rotate action handlers
        /// <summary>	Event handler. Called by the rotation action in the case PreviewRequested. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void RotationAction_PreviewRequested(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Event handler. Called by the rotation action in the case ActionCompleted. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Action result event information. </param>
        private void RotationAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            try
            {
                base.IActionReceiver.RemoveAction(rotationAction);
                editingStep = EditingStep.None;
                if (e.TerminationOccurred == false)
                {
                    // A terminated rotation leaves the shape untouched, and this action keeps
                    // running with no step in progress.
                    ApplyRotation(rotationAction.RotationAngle);
                }
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Draws shape rotation guide. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">		 	The graphics. </param>
        /// <param name="rotationAngle"> 	The rotation angle. </param>
        private void DrawRotationGuide(IShapeDraw graphics, float rotationAngle)
        {
            int shapeColor = default;
            try
            {
                shapeColor = base.IActionReceiver.Environment.EditingShapeColor;
                graphics.SetDrawingColor(shapeColor);
                if (multipleEditingAction != null)
                {
                    if (multipleEditingAction.ShapeRotatableInMultipleEditing == true)
                    {
                        multipleEditingAction.DrawRotation(graphics, rotationAngle, rotationReferencePoint);
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, rotationAngle, shapeColor); throw; }
        }
        /// <summary>	Applies the rotation. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="rotationAngle">	The rotation angle. </param>
        private void ApplyRotation(float rotationAngle)
        {
            ActionToken token = default;
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                editingStep = EditingStep.None;
                // When the shape is not editable the step is still reset to None, but no undo
                // entry is made and the action does not complete.
                if (base.IsShapeEditable(editedShape))
                {
                    token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.UndoRedoToken_RotateShape);
                    // The snapshot is taken before Rotate changes the shape in place, so the undo
                    // command holds the pre-rotation geometry.
                    oldShape = editedShape.Clone();
                    editedShape.Rotate(rotationAngle, rotationReferencePoint);

                    command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                    token.AddCommand(command);
                    base.IActionReceiver.ShapePropertyChanged(editedShape);
                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    base.IActionReceiver.UndoRedoStack.ReturnToken(token);

                    // Terminate
                    FinishEditing();
                    base.PerformActionCompleted();
                }
            }
            catch (Exception ex) { ex.Log(this, rotationAngle, token, oldShape, command); throw; }
        }
        #endregion

        #region Drawing helper methods
        /// <summary>	Draw the shape editing hotspots. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">	The graphics. </param>
        /// <param name="highlight">	True to highlight. </param>
        private void DrawRotationHotspots(IShapeDraw graphics, bool highlight)
        {
            int hotspotColor = default, selectedHotspotColor = default;
            float hotspotSize = default;
            int shapeColor = default, arrowColor = default;
            float arcFactor = default, arcRadius = default, arrowAngle = default, arrowX = default, arrowY = default, centerRadius = default;
            try
            {
                hotspotColor = base.IActionReceiver.Environment.EditableHotspotColor;
                selectedHotspotColor = base.IActionReceiver.Environment.EditingSelectedHotspotColor;
                hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
                shapeColor = base.IActionReceiver.Environment.EditingShapeColor;
                arrowColor = highlight == false ? hotspotColor : selectedHotspotColor;

                arcFactor = ROK.esw(64031);
                // All drawn sizes scale with the hotspot size in real units, so the rotation
                // handle keeps a constant size on screen.
                arcRadius = ROK.esw(64035) * hotspotSize;
                graphics.SetDrawingColor(shapeColor);
                graphics.DrawEditableHotspot(rotationTriggerPoint.X, rotationTriggerPoint.Y, hotspotSize / ROK.esw(64039), arrowColor);
                graphics.DrawEllipticalArc(rotationTriggerPoint.X, rotationTriggerPoint.Y, arcRadius, ROK.esw(64043), ROK.esw(64047), ROK.esw(64051) * arcFactor / ROK.esw(64055), ROK.esw(64059) * arcFactor / ROK.esw(64063));
                arrowAngle = arcFactor / ROK.esw(64067);
                arrowX = rotationTriggerPoint.X + arcRadius;
                arrowY = rotationTriggerPoint.Y;
                graphics.DrawHotspotArrow(arrowX, arrowY, arrowAngle, ROK.esw(64071) * hotspotSize / ROK.esw(64075), arrowColor);

                if (highlight == true)
                {
                    if (rotationAction != null)
                    {
                        centerRadius = hotspotSize / ROK.esw(64079);
                        graphics.DrawEditableHotspot(rotationReferencePoint.X, rotationReferencePoint.Y, centerRadius / ROK.esw(64083), selectedHotspotColor);
                        // Rotation center
                        graphics.DrawCircle(rotationReferencePoint.X, rotationReferencePoint.Y, centerRadius);
                        // Rotation guide
                        DrawRotationGuide(graphics, rotationAction.RotationAngle);
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, highlight, hotspotColor, selectedHotspotColor, hotspotSize, shapeColor, arrowColor, arcFactor, arcRadius, arrowAngle, arrowX, arrowY, centerRadius); throw; }
        }
        #endregion

        #region Context menu command click handlers
        /// <summary>	Event handler. Called by the edit cutter compensation menu item in the case Click. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void EditCutterCompensationMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // An active hotspot drag is ended first so that its point-getting action does not
                // stay on the action stack behind the dialog.
                if (editingStep == EditingStep.MultipleEditing)
                {
                    pointGettingAction.Terminate();
                }
                // The step is set before the dialog is created and shown. Draw then switches to
                // the preview layout at once, and Dialog_Closed can tell that the dialog owns the
                // action.
                editingStep = EditingStep.DialogShowing;
                cutterCompensationDialog = (CutterCompensationVM)base.IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.CutterCompensation);
                cutterCompensationDialog.PreviewRequested += Dialog_PreviewRequested;
                cutterCompensationDialog.Terminated += Dialog_Terminated;
                cutterCompensationDialog.ValueEntered += Dialog_ValueEntered;
                cutterCompensationDialog.UIUpdateRequested += Dialog_UIUpdateRequested;
                cutterCompensationDialog.UseDefaultsRequested += Dialog_UseDefaultsRequested;
                cutterCompensationDialog.Closed += Dialog_Closed;
                // The controls are filled from the edited shape before the width limits are set
                // and before the window is shown, so the dialog opens with the shape's current
                // settings.
                InitializeDialogControls();
                UpdateLaserBeamDependentControls();
                cutterCompensationDialog.ShowWindow();
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Event handler. Called when the clip boundary menu item is clicked. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void ClipBoundaryMenuItem_Click(object sender, EventArgs e)
        {
            ActionToken token = default;
            IxtadorShape originalShape = default;
            try
            {
                if (editingStep == EditingStep.MultipleEditing)
                {
                    pointGettingAction.Terminate();
                }
                editingStep = EditingStep.None;
                // A single token covers the delete and the add, so one undo restores the
                // compensated shape in place of its original.
                token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.CutterCompensationEditAction_RemoveCCShape);
                // The original outline is cloned, so the shape that replaces the compensated one
                // does not share state with the deleted shape.
                originalShape = editedShape.OriginalShape.Clone();
                base.IActionReceiver.DeleteShapes(editedShape);
                base.IActionReceiver.AddNewShapes(originalShape);
                base.IActionReceiver.ClearSelectedShapes();
                base.IActionReceiver.UndoRedoStack.ReturnToken(token);

                // The new shape is selected after the token is returned, so the selection change
                // is not recorded as part of the undo step.
                base.IActionReceiver.AddToSelectedShapes(originalShape);
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers | InvalidateViewLevels.ActionLayers, true);

                // Terminate
                FinishEditing();
                base.PerformActionCompleted();
            }
            catch (Exception ex) { ex.Log(this, sender, e, token, originalShape); throw; }
        }
        #endregion

        #region Dialog event handlers
        /// <summary>	Initializes the Dialog controls. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private void InitializeDialogControls()
        {
            float? width = default;
            CutterCompensationDirection? direction = default;
            CutterCompensationExtensionStyle? extensionStyle = default;
            try
            {
                width = editedShape.CutterCompensationInfo.Width;
                direction = editedShape.CutterCompensationInfo.Direction;
                extensionStyle = editedShape.CutterCompensationInfo.ExtensionStyle;
                cutterCompensationDialog.SupportCutterCompensation = true;
                cutterCompensationDialog.CutterCompensationWidth = width;
                cutterCompensationDialog.Direction = direction;
                cutterCompensationDialog.ExtensionStyle = extensionStyle;
            }
            catch (Exception ex) { ex.Log(this, width, direction, extensionStyle); throw; }
        }
        /// <summary>	Updates the laser beam dependent controls. </summary>
        /// <remarks>	2018-04-16. </remarks>
        private void UpdateLaserBeamDependentControls()
        {
            Unit documentUnit = default;
            float beamWidth = default;
            Ixtador.Framework.Unit defaultUnit = default;
            try
            {
                // This is a fallback value that is replaced by the project setting on the next
                // lines. It only remains if reading the settings throws.
                laserBeamWidth = ROK.esw(64179);
                documentUnit = base.IActionReceiver.Document.Units;
                beamWidth = documentData.ScanProject.ProjectSettings.LaserBeamWidth;
                laserBeamWidth = beamWidth;
                // The stored beam width is in the project's default unit. It is rescaled only when
                // the document and default units differ between millimetres and micrometres; for
                // any other document unit the raw value is used unchanged.
                switch (documentUnit.UnitType)
                {
                    case UnitType.Millimeter:
                        defaultUnit = documentData.ScanProject.ProjectSettings.DefaultUnit;
                        laserBeamWidth = defaultUnit.UnitType == UnitType.Micrometer ? beamWidth / ROK.esw(64191) : beamWidth;
                        break;
                    case UnitType.Micrometer:
                        defaultUnit = documentData.ScanProject.ProjectSettings.DefaultUnit;
                        laserBeamWidth = defaultUnit.UnitType == UnitType.Millimeter ? beamWidth * ROK.esw(64203) : beamWidth;
                        break;
                }
                // The maximum width is a fixed length in millimetres, converted into the
                // document's unit, so the limit stays the same physical size whatever unit the
                // document uses. The minimum is not converted.
                cutterCompensationDialog.MaximumCutterCompensationWidth = Ixtador.Framework.Unit.ConvertToUnits(new Unit(UnitType.Millimeter), documentUnit, ROK.esw(64211));
                cutterCompensationDialog.MinimumCutterCompensationWidth = ROK.esw(64215);
            }
            catch (Exception ex) { ex.Log(this, documentUnit, beamWidth, defaultUnit); throw; }
        }
        /// <summary>	Event handler. Called when the dialog value is entered. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void Dialog_ValueEntered(object sender, EventArgs e)
        {
            float? width = default;
            CutterCompensationDirection? direction = default;
            CutterCompensationExtensionStyle? extensionStyle = default;
            IxtadorShape oldShape = default;
            ActionToken token = default;
            ICommand command = default;
            try
            {
                // The step is reset and the window closes before validation. The action
                // therefore ends even when a value is missing or invalid; in that case only a
                // warning is shown and nothing goes onto the undo stack.
                editingStep = EditingStep.None;
                cutterCompensationDialog.CloseWindow();
                width = cutterCompensationDialog.CutterCompensationWidth;
                // Any null width, direction or extension style silently skips the apply. No
                // warning is shown on that path.
                if (width.HasValue == true)
                {
                    direction = cutterCompensationDialog.Direction;
                    if (direction.HasValue == true)
                    {
                        extensionStyle = cutterCompensationDialog.ExtensionStyle;
                        if (extensionStyle.HasValue == true)
                        {
                            // The snapshot is taken before applying, because
                            // ApplyCutterCompensationProperties changes the edited shape in place
                            // on success. The undo command needs the state from before that
                            // change.
                            oldShape = editedShape.Clone();
                            if (ApplyCutterCompensationProperties(editedShape) == true)
                            {
                                token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.CutterCompensationEditAction_ChangeCCProperties);
                                command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                                token.AddCommand(command);
                                base.IActionReceiver.ShapePropertyChanged(editedShape);
                                base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                            }
                            else
                            {
                                MessageBoxUtil.ShowWarning(MJJ.ErrorMsg_CutterCompensationEditAction_CannotApplyCCProperties);
                            }
                        }
                    }
                }
                // The view is invalidated on every exit path, so the preview overlay drawn while
                // the dialog was showing is cleared.
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                // Terminate
                FinishEditing();
                base.PerformActionCompleted();
            }
            catch (Exception ex) { ex.Log(this, sender, e, width, direction, extensionStyle, oldShape, token, command); throw; }
        }
        /// <summary>	Event handler. Called when the dialog is terminated. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void Dialog_Terminated(object sender, EventArgs e)
        {
            try
            {
                editingStep = EditingStep.None;
                cutterCompensationDialog.CloseWindow();
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                // Terminate
                FinishEditing();
                base.PerformActionCompleted();
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }

        /// <summary>	Event handler. Called when the dialog requests a preview. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void Dialog_PreviewRequested(object sender, EventArgs e)
        {
            try
            {
                ApplyCutterCompensationProperties(previewShape);
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Event handler. Called when the dialog requests a UI update. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void Dialog_UIUpdateRequested(object sender, EventArgs e)
        {
            try
            {
                showCompensatedOutputOnly = cutterCompensationDialog.ShowCutterCompensatedOutputOnly;
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Event handler. Called when the dialog requests the default values. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void Dialog_UseDefaultsRequested(object sender, EventArgs e)
        {
            try
            {
                // Defaults use the project laser beam width in document units, as computed when
                // the dialog opened. Only the width is reset; direction and extension style stay
                // as they are.
                cutterCompensationDialog.CutterCompensationWidth = laserBeamWidth;
                // Defaults and previews change only the preview shape. The edited shape is
                // untouched until ValueEntered.
                ApplyCutterCompensationProperties(previewShape);
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Event handler. Called when the dialog is closed. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void Dialog_Closed(object sender, EventArgs e)
        {
            try
            {
                // Closing the window from ValueEntered or Terminated has already reset the step to
                // None. This guard stops the action from being completed twice when the Closed
                // event follows.
                if (editingStep == EditingStep.DialogShowing)
                {
                    editingStep = EditingStep.None;
                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    FinishEditing();
                    base.PerformActionCompleted();
                }
            }
            catch (Exception ex) { ex.Log(this, sender, e); throw; }
        }
        /// <summary>	Applies the cutter compensation properties. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="shape">	The shape. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        private bool ApplyCutterCompensationProperties(CutterCompensatedShape shape)
        {
            bool applied = default;
            float? width = default;
            CutterCompensationDirection? direction = default;
            CutterCompensationExtensionStyle? extensionStyle = default;
            CutterCompensatedShape testShape = default;
            try
            {
                applied = false;
                // The output-only flag is refreshed on every apply, so Draw matches the dialog
                // even if the UI-update event has not fired.
                showCompensatedOutputOnly = cutterCompensationDialog.ShowCutterCompensatedOutputOnly;
                width = cutterCompensationDialog.CutterCompensationWidth;
                direction = cutterCompensationDialog.Direction;
                extensionStyle = cutterCompensationDialog.ExtensionStyle;
                if (width.HasValue == true)
                {
                    if (direction.HasValue == true)
                    {
                        if (extensionStyle.HasValue == true)
                        {
                            // Candidate settings go onto a clone first. The target shape is only
                            // overwritten when the compensation yields at least one resulting
                            // cutter shape, so invalid settings never replace valid ones.
                            testShape = (CutterCompensatedShape)shape.Clone();
                            testShape.CutterCompensationInfo.Width = width.Value;
                            testShape.CutterCompensationInfo.Direction = direction.Value;
                            testShape.CutterCompensationInfo.ExtensionStyle = extensionStyle.Value;
                            testShape.InvalidateResultedData();
                            // Zero resulting cutter shapes counts as invalid. The flag is written
                            // back to the dialog so it can show the state, and the caller gets
                            // false.
                            cutterCompensationDialog.IsValidCCProperties = (testShape.ResultedCutterShapeList.Count > 0);
                            if (cutterCompensationDialog.IsValidCCProperties == true)
                            {
                                applied = true;
                                // Copy replaces the target's contents in place rather than
                                // swapping the reference. Other holders of the edited shape, such
                                // as the canvas, therefore see the change.
                                shape.Copy(testShape);
                            }
                        }
                    }
                }
                return applied;
            }
            catch (Exception ex) { ex.Log(this, shape, applied, width, direction, extensionStyle, testShape); throw; }
        }
        #endregion

        #region Drawing helper methods
        /// <summary>	Draws the clipping boundary. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">	The graphics. </param>
        private void DrawClippingBoundary(IShapeDraw graphics)
        {
            List<IxtadorPoint> boundaryPoints = default;
            int index = default;
            try
            {
                graphics.SetDrawingColor(base.IActionReceiver.Environment.InsertingShapeColor);
                boundaryPoints = editedShape.ClippingBoundaryPointList;
                if (boundaryPoints.Count > 0)
                {
                    index = 1;
                    while (index <= boundaryPoints.Count)
                    {
                        // The modulo wraps the last index back to 0, which closes the outline.
                        // Four points give the edges 0-1, 1-2, 2-3 and 3-0. A single point draws a
                        // zero-length line to itself.
                        graphics.DrawLine(boundaryPoints[index - 1], boundaryPoints[index % boundaryPoints.Count]);
                        index = index + 1;
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, boundaryPoints, index); throw; }
        }
        /// <summary>	Event handler. Called when the clear clip boundary menu item is clicked. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">	 	Event information. </param>
        private void ClearClipBoundaryMenuItem_Click(object sender, EventArgs e)
        {
            ActionToken token = default;
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                // With no boundary there is nothing to undo. No token is issued and the action
                // keeps running.
                if (editedShape.ClippingBoundaryPointList.Count > 0)
                {
                    token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.UndoRedoToken_MoveShape);
                    oldShape = editedShape.Clone();
                    editedShape.RemoveClippingBoundary();
                    // The command is built before the resulted data is invalidated. Both snapshots
                    // therefore carry geometry, with only the boundary points different.
                    command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                    editedShape.InvalidateResultedData();
                    base.IActionReceiver.ShapePropertyChanged(editedShape);
                    token.AddCommand(command);
                    base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    // Terminate
                    FinishEditing();
                    base.PerformActionCompleted();
                }
            }
            catch (Exception ex) { ex.Log(this, sender, e, token, oldShape, command); throw; }
        }
        #endregion
        /// <summary>	Add new hotspots to selections. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    return multipleEditingAction.AddHotspotsSelections(mouseEventArgs);
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Draw moving shapes. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">	The graphics. </param>
        /// <param name="dx">		 	The x coordinate. </param>
        /// <param name="dy">		 	The y coordinate. </param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    multipleEditingAction.DrawMovingShapes(graphics, dx, dy);
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, dx, dy); throw; }
        }
        /// <summary>	Draws a multiple editing. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">	The IShapeDraw interface object which is used to draw the shape editing control. </param>
        /// <param name="dx">		 	The x coordinate. </param>
        /// <param name="dy">		 	The y coordinate. </param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    multipleEditingAction.DrawMultipleEditing(graphics, dx, dy);
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, dx, dy); throw; }
        }
        /// <summary>	Draws a multiple selected hotspots. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">	The IShapeDraw interface object which is used to draw the shape editing control. </param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    multipleEditingAction.DrawMultipleSelectedHotspots(graphics);
                }
            }
            catch (Exception ex) { ex.Log(this, graphics); throw; }
        }
        /// <summary>	Move selected hotspots. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="dx">		 	The x coordinate. </param>
        /// <param name="dy">		 	The y coordinate. </param>
        /// <param name="undoCommands">	The undo commands. </param>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                if (base.IsShapeEditable(editedShape))
                {
                    oldShape = editedShape.Clone();
                    // The sub-action must exist here. This path does not check it for null, unlike
                    // the other delegating members.
                    multipleEditingAction.MoveSelectedHotspots(dx, dy);
                    // The result is invalidated before the command is built, unlike
                    // ClearClipBoundaryMenuItem_Click.
                    editedShape.InvalidateResultedData();
                    command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                    undoCommands.Add(command);
                }
            }
            catch (Exception ex) { ex.Log(this, dx, dy, undoCommands, oldShape, command); throw; }
        }
        /// <summary>	Move shape. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="dx">		 	The x coordinate. </param>
        /// <param name="dy">		 	The y coordinate. </param>
        /// <param name="undoCommands">	The undo commands. </param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                if (base.IsShapeEditable(editedShape))
                {
                    oldShape = editedShape.Clone();
                    editedShape.Move(dx, dy);
                    command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                    undoCommands.Add(command);
                }
            }
            catch (Exception ex) { ex.Log(this, dx, dy, undoCommands, oldShape, command); throw; }
        }
        /// <summary>	Search for the first hotspot containing specified point. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="x">	The x coordinate. </param>
        /// <param name="y">	The y coordinate. </param>
        /// <returns>	True if found, false otherwise. </returns>
        public override bool OnHotspots(float x, float y)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    return multipleEditingAction.OnHotspots(x, y);
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, x, y); throw; }
        }
        /// <summary>	Search for the first shape containing specified point. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="x">	The x coordinate. </param>
        /// <param name="y">	The y coordinate. </param>
        /// <returns>	True if found, false otherwise. </returns>
        public override bool OnShape(float x, float y)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    return multipleEditingAction.OnShape(x, y);
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, x, y); throw; }
        }
        /// <summary>	Toggle hotspots selections. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="x">	The x coordinate. </param>
        /// <param name="y">	The y coordinate. </param>
        /// <returns>	True if it succeeds, false if it fails. </returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    // The base selection list is rebuilt from the sub-action after each toggle, so
                    // both lists stay identical.
                    SelectedHotspots.Clear();
                    bool toggled = multipleEditingAction.ToggleHotspotsSelections(x, y);
                    SelectedHotspots.AddRange(multipleEditingAction.SelectedHotspots);
                    return toggled;
                }
                return false;
            }
            catch (Exception ex) { ex.Log(this, x, y); throw; }
        }
        /// <summary>	Applies the rotation. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="rotationAngle">	The rotation angle. </param>
        protected override void RotationCompleted(float rotationAngle)
        {
            ActionToken token = default;
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                editingStep = EditingStep.None;
                token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.UndoRedoToken_RotateShape);
                oldShape = editedShape.Clone();
                // This path rotates about RotationRefPoint without checking editability, unlike
                // ApplyRotation and RotateShape.
                editedShape.Rotate(rotationAngle, RotationRefPoint);
                command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                token.AddCommand(command);
                base.IActionReceiver.ShapePropertyChanged(editedShape);
                base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                // Terminate
                FinishEditing();
                base.PerformActionCompleted();
            }
            catch (Exception ex) { ex.Log(this, rotationAngle, token, oldShape, command); throw; }
        }
        /// <summary>	Draws shape rotation guide. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">		   	The IShapeDraw interface object which is used to draw the shape editing control. </param>
        /// <param name="rotationAngle">   	The rotation angle. </param>
        /// <param name="rotationRefPoint">	The rotation reference point. </param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            try
            {
                if (multipleEditingAction != null)
                {
                    multipleEditingAction.DrawRotation(graphics, rotationAngle, rotationRefPoint);
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, rotationAngle, rotationRefPoint); throw; }
        }
        /// <summary>	Rotate shape. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="rotationAngle">   	The rotation angle. </param>
        /// <param name="rotationRefPoint">	The rotation reference point. </param>
        /// <param name="undoCommands">	   	The undo commands. </param>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                if (base.IsShapeEditable(editedShape))
                {
                    // ShapeRotatable is always true here, so only editability gates the rotation.
                    if (ShapeRotatable)
                    {
                        oldShape = editedShape.Clone();
                        editedShape.Rotate(rotationAngle, rotationRefPoint);
                        command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                        undoCommands.Add(command);
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, rotationAngle, rotationRefPoint, undoCommands, oldShape, command); throw; }
        }
        /// <summary>	Initializes this action instance. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="actReceiver">	The actReceiver. </param>
        public override void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                base.Initialize(actReceiver);
                // The preview shape is a separate clone, so dialog previews and "use defaults"
                // never touch the edited shape until a value is entered; it must be cloned here,
                // after the edited shape has been set and before any dialog can open.
                previewShape = (CutterCompensatedShape)editedShape.Clone();
                if (editedShape.OriginalShape != null)
                {
                    if (base.IsShapeEditable(editedShape.OriginalShape))
                    {
                        // Point editing, moving and hotspot hit-testing all work on the original
                        // outline, not on the compensated result. If the original shape is missing
                        // or not editable, this sub-action stays null and every helper that
                        // delegates to it returns false or draws nothing.
                        multipleEditingAction = base.IActionReceiver.EditingActionFactory.CreateEditingAction(editedShape.OriginalShape, ShapeEditingStyle.SpecificShapeEditing);
                        if (multipleEditingAction != null)
                        {
                            multipleEditingAction.Initialize(actReceiver);
                            // The sub-action keeps its own hotspot selection, but its own
                            // multiple-editing mode is switched off because this action drives the
                            // drag through its point-getting action.
                            multipleEditingAction.MultipleEditingEnabled = false;
                            // Both rotation points start at the original shape's rotation point.
                            // They are copied by value, so later changes to the sub-action's point
                            // do not move them.
                            rotationReferencePoint.Copy(multipleEditingAction.RotationPoint);
                            rotationTriggerPoint.Copy(multipleEditingAction.RotationPoint);
                        }
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, actReceiver); throw; }
        }
        /// <summary>	Draw the shape editing controls before displaying to resulted data. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="graphics">	The graphics. </param>
        public override void Draw(IShapeDraw graphics)
        {
            float editingDx = default, editingDy = default, movingDx = default, movingDy = default;
            try
            {
                // While the dialog is open, the preview shape's result is drawn over the current
                // shape. The original outline is dashed unless output-only is chosen. Clip
                // boundary and hotspots are hidden.
                switch (editingStep)
                {
                    case EditingStep.DialogShowing:
                        graphics.SetDrawingColor(base.IActionReceiver.Environment.ActionGuidesAndTextColor);
                        graphics.DrawShapes(editedShape);
                        if (showCompensatedOutputOnly == false)
                        {
                            graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                            graphics.EnableDashMode();
                            graphics.DrawShapes(editedShape.OriginalShape);
                            graphics.DisableDashMode();
                        }
                        if (previewShape.ResultedCutterShapeList.Count > 0)
                        {
                            graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingSelectedHotspotColor);
                            graphics.DrawShapes(previewShape.ResultedCutterShapeList);
                        }
                        break;
                    default:
                        // Cutter compensation clip area
                        DrawClippingBoundary(graphics);
                        // Cutter compensation result
                        graphics.SetDrawingColor(base.IActionReceiver.Environment.ActionGuidesAndTextColor);
                        graphics.DrawShapes(editedShape);

                        // Original shape
                        graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                        graphics.EnableDashMode();
                        graphics.DrawShapes(editedShape.OriginalShape);
                        graphics.DisableDashMode();
                        switch (editingStep)
                        {
                            case EditingStep.MultipleEditing:
                                // The offset comes from the point-getting action's live point.
                                // That point is seeded with the press point, so it is zero until
                                // the mouse moves.
                                editingDx = pointGettingAction.AcquiredPoint.X - mouseDownPoint.X;
                                editingDy = pointGettingAction.AcquiredPoint.Y - mouseDownPoint.Y;
                                if (multipleEditingAction != null)
                                {
                                    multipleEditingAction.DrawMultipleEditing(graphics, editingDx, editingDy);
                                    multipleEditingAction.DrawMultipleSelectedHotspots(graphics);
                                }
                                break;
                            case EditingStep.ShapeMoving:
                                movingDx = movingPoint.X - mouseDownPoint.X;
                                movingDy = movingPoint.Y - mouseDownPoint.Y;
                                if (multipleEditingAction != null)
                                {
                                    multipleEditingAction.DrawMovingShapes(graphics, movingDx, movingDy);
                                }
                                break;
                            case EditingStep.ShapeRotating:
                                DrawRotationHotspots(graphics, true);
                                break;
                            case EditingStep.ResultShowing:
                                // Compensated shape
                                if (previewShape.ResultedCutterShapeList.Count > 0)
                                {
                                    graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingSelectedHotspotColor);
                                    graphics.DrawShapes(previewShape.ResultedCutterShapeList);
                                }
                                break;
                            default:
                                if (multipleEditingAction != null) multipleEditingAction.Draw(graphics);
                                base.DrawRotationSupportedHotspots(graphics, true);
                                base.DrawEditingShapeBoundary(graphics, editedShape);
                                break;
                        }
                        // Selected hotspots are drawn again after the default branch, so they sit
                        // on top of the sub-action's ordinary hotspots.
                        if (editingStep == EditingStep.HotspotsSelected)
                        {
                            if (multipleEditingAction != null) multipleEditingAction.DrawMultipleSelectedHotspots(graphics);
                        }
                        break;
                }
            }
            catch (Exception ex) { ex.Log(this, graphics, editingDx, editingDy, movingDx, movingDy); throw; }
        }
        /// <summary>	Appends to the context menu. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="menus">	If non-null, the menus. </param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
                base.AppendToContextMenu(menus);
                // The base class is called before the null check, so a null list reaches the base
                // first.
                if (menus == null) throw new ArgumentNullException("menus");
                if (base.IsShapeEditable(editedShape) == true)
                {
                    if (editingStep != EditingStep.DialogShowing)
                    {
                        if (base.IActionReceiver.Environment.AllowEditing == true)
                        {
                            // Menu items are created lazily once and reused on later menu
                            // openings.
                            if (editCutterCompensationMenuItem == null)
                            {
                                editCutterCompensationMenuItem = new ContextMenuItemInfo("Edit Cutter Compensation...", "EDIT_CutterCompensationEditAction_CC", EditCutterCompensationMenuItem_Click);
                            }
                            if (clipBoundaryMenuItem == null)
                            {
                                clipBoundaryMenuItem = new ContextMenuItemInfo("Apply Cutter Compensation and Clip...", "EDIT_CutterCompensationEditAction_LBC", ClipBoundaryMenuItem_Click);
                            }
                            if (clearClipBoundaryMenuItem == null)
                            {
                                clearClipBoundaryMenuItem = new ContextMenuItemInfo("Clear Clip Boundary", "EDIT_CutterCompensationEditAction_CLP", ClearClipBoundaryMenuItem_Click);
                            }
                            menus.Add(editCutterCompensationMenuItem);
                            menus.Add(clipBoundaryMenuItem);
                            // "Clear Clip Boundary" is offered only when a boundary exists, which
                            // matches the guard in its click handler.
                            if (editedShape.ClippingBoundaryPointList.Count > 0)
                            {
                                menus.Add(clearClipBoundaryMenuItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { ex.Log(this, menus); throw; }
        }
        /// <summary>	Event handler. Called for a key down event. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="keyEventArgs">	The key event arguments. </param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                if (keyEventArgs == null) throw new ArgumentNullException("keyEventArgs");
                switch (keyEventArgs.KeyCode)
                {
                    case Keys.Escape:
                        FinishEditing();
                        // When a sub-action or the dialog was active, Escape cancels only that and
                        // completes with the second flag false. Otherwise the whole edit is left
                        // and the selection is cleared.
                        if (TerminateSubActions() == true)
                        {
                            // Escape while a sub-action is active leaves the shape selected, so
                            // editing can start again at once.
                            base.PerformActionCompleted(new ActionResultEventArgs(false, false));
                        }
                        else
                        {
                            base.PerformActionCompleted(new ActionResultEventArgs(false, true));
                            base.IActionReceiver.ClearSelectedShapes();
                        }
                        keyEventArgs.Handled = true;
                        base.IActionReceiver.InvalidateView(InvalidateViewLevels.All);
                        base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                        break;
                    default:
                        // Keys other than Escape nudge the edited shape, the compensated shape as
                        // a whole, rather than the selected hotspots.
                        this.Nudge(keyEventArgs, this.editedShape);
                        break;
                }
            }
            catch (Exception ex) { ex.Log(this, keyEventArgs); throw; }
        }
        /// <summary>	Event handler. Called for a key up event. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="keyEventArgs">	The key event arguments. </param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {

            }
            catch (Exception ex) { ex.Log(this, keyEventArgs); throw; }
        }
        /// <summary>	Event handler. Called for a mouse down event. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    // Rotation is tested first, and only with no step in progress. A hit on the
                    // trigger then takes precedence over selecting or moving on the same press.
                    if (editingStep == 0)
                    {
                        if (TryStartRotation(mouseEventArgs) == true)
                        {
                            editingStep = EditingStep.ShapeRotating;
                        }
                    }
                }
                if (mouseEventArgs.Button == MouseButtons.Right)
                {
                    if (editingStep == EditingStep.HotspotsSelected)
                    {
                        editingStep = EditingStep.None;
                        mouseEventArgs.Handled = true;
                        ClearMultipleHotspotsSelections();
                        base.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    }
                }
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    if (editingStep == 0 || editingStep == EditingStep.HotspotsSelected)
                    {
                        // Only Ctrl on its own toggles hotspots; Ctrl combined with another
                        // modifier falls through to the plain selection path.
                        if (Control.ModifierKeys == Keys.Control) // Ctrl
                        {
                            if (ToggleMultipleHotspotsSelections(mouseEventArgs))
                            {
                                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                                mouseEventArgs.Handled = true;
                            }
                        }
                        else
                        {
                            // A press on a hotspot starts a drag of the selected hotspots. A press
                            // elsewhere on the shape starts a whole-shape move and clears any
                            // hotspot selection, so the two modes never run together.
                            if (AddMultipleHotspotsSelections(mouseEventArgs))
                            {
                                editingStep = EditingStep.MultipleEditing;
                                pointGettingAction = base.IActionReceiver.CreatePointGettingAction();
                                base.IActionReceiver.PushAction(pointGettingAction);
                                pointGettingAction.Initialize(base.IActionReceiver);
                                // The handler is attached after Initialize. The drag start point
                                // is then seeded below, so the first preview offset is zero.
                                pointGettingAction.ActionCompleted += PointGettingAction_ActionCompleted;
                                mouseEventArgs.Handled = true;
                                mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                pointGettingAction.AcquiredPoint.Copy(mouseDownPoint);
                                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                            }
                            else
                            {
                                if (IsOnShape(mouseEventArgs))
                                {
                                    editingStep = EditingStep.ShapeMoving;
                                    ClearMultipleHotspotsSelections();
                                    mouseEventArgs.Handled = true;
                                    mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    movingPoint.Copy(mouseDownPoint);
                                }
                            }
                        }
                    }
                }
                // Once any step is active the event is marked handled, so the canvas does not also
                // treat this press as a selection click.
                if (editingStep != 0)
                {
                    mouseEventArgs.Handled = true;
                }
                base.MouseDown(mouseEventArgs);
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Event handler. Called for a mouse move event. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");
                // While moving, only the cursor point is recorded here. The shape itself changes
                // once, on mouse up, which keeps a single undo entry per drag.
                if (editingStep == EditingStep.ShapeMoving || editingStep == EditingStep.MultipleEditing)
                {
                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    if (editingStep == EditingStep.ShapeMoving)
                    {
                        movingPoint.X = mouseEventArgs.X;
                        movingPoint.Y = mouseEventArgs.Y;
                    }
                }
                // The move cursor shows over the shape body only when idle and editing is allowed;
                // over a hotspot it does not. During a move it shows regardless.
                if ((base.IActionReceiver.Environment.AllowEditing == true && (IsOnShape(mouseEventArgs) == true && IsOnHotspots(mouseEventArgs) == false && editingStep == 0)) || editingStep == EditingStep.ShapeMoving)
                {
                    base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
                }
                else
                {
                    base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
                mouseEventArgs.Handled = true;
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Event handler. Called for a mouse up event. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            float dx = default, dy = default;
            ActionToken token = default;
            IxtadorShape oldShape = default;
            ICommand command = default;
            try
            {
                if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");
                if (editingStep == EditingStep.ShapeMoving)
                {
                    // The move applied is the release point minus the press point, the same offset
                    // previewed in Draw from the moving point.
                    dx = mouseEventArgs.X - mouseDownPoint.X;
                    dy = mouseEventArgs.Y - mouseDownPoint.Y;
                    token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, MJJ.UndoRedoToken_UnhotspottedEditActionBase_MoveShape);
                    oldShape = editedShape.Clone();
                    editedShape.Move(dx, dy);
                    command = base.CreateShapePropertyChangedCmd(oldShape, editedShape);
                    base.IActionReceiver.ShapePropertyChanged(editedShape);

                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    editingStep = EditingStep.None;
                    token.AddCommand(command);
                    base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    // Terminate
                    FinishEditing();
                    base.PerformActionCompleted();
                }
            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs, dx, dy, token, oldShape, command); throw; }
        }
        /// <summary>	Event handler. Called for a mouse wheel event. </summary>
        /// <remarks>	2018-04-16. </remarks>
        /// <param name="mouseEventArgs">	The mouse event arguments. </param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {

            }
            catch (Exception ex) { ex.Log(this, mouseEventArgs); throw; }
        }
        /// <summary>	Performs termination operation. </summary>
        /// <remarks>	2018-04-16. </remarks>
        public override void Terminate()
        {
            try
            {
                // Running sub-actions are ended before completing, so none stay on the stack after
                // this action ends.
                TerminateSubActions();
                FinishEditing();
                base.PerformActionCompleted(new ActionResultEventArgs(false, true));
            }
            catch (Exception ex) { ex.Log(this); throw; }
        }
        #endregion
    } /* class CutterCompensationEditAction */
}

using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;
using ScanMaster.UndoRedo;
using System.Windows.Forms;

namespace ScanMaster.Shapes
{
    /// <summary>
    /// Supports multiple editing of multiple base level shapes.  That is, multiplally-selected top-level shapes are treated as one logical
    /// shape and editable as one.  The EditingActions of each of the multiple shapes are kept in a list.
    /// </summary>
    class MultipleShapeEditingAction : ShapeEditingAction
    {
        List<ImageShape> ixtadorShapes;
        ImageEditingCanvas canvas;
        EditingStates selectState;
        IxtadorRectangle enclosingSelectionRectangle = new IxtadorRectangle();
        PointGettingAction pointGettingAction;
        IxtadorPoint mouseDownPoint;
        List<IAction> editingActionList;
        IxtadorRectangle enclosingSelectionRectangleOrg;
        IxtadorRectangle enclosingSelectionRectangleCurrent;
        IxtadorPoint mouseLocationCurrent = new IxtadorPoint();

        #region Designers
        public List<ImageShape> IxtadorShapes
        {
            get
            {
                return ixtadorShapes;
            }
            set
            {
                ixtadorShapes = value;
            }
        }
        #endregion

        /// <summary> 
        /// Constructor
        /// </summary> 
        internal MultipleShapeEditingAction(ImageEditingCanvas canvasArg)
        {
            canvas = canvasArg;
            selectState = EditingStates.Idle;
            editingActionList = new List<IAction>();
        }

        /// <summary>  
        /// Moves the hotspots that are chosen for this multiple editing action.  A list of IAction commands are added to the the undoCommands list for
        /// undo and redo convenience.  This method throws an exception in the MultipleShapeEditingAction because MoveSelectedHotspots is not implemented for MultipleShapeEditingActions
        /// </summary> 
        /// <param name="dx">Moving the hotspot in the x direction in logical space</param>  
        /// <param name="dy">Moving the hotspot in the y direction in logical space</param>  
        /// <param name="undoCommands">Undo command are added to this list to support undo/redo purposes.</param>  
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Hotspot moves go through the member editing actions. This container does not
            // implement them itself.
            throw new NotImplementedException(); 
        }

        /// <summary> 
        /// Toggles the selection of the hotspot specified by the x and y argument.  Returns ttrue if any hotspot is toggled.  This method throws an exception
        /// in the MultipleShapeEditingAction because the ToggleHotspotsSelections is not implemented for MultipleShapeEditingActions
        /// </summary> 
        /// <param name="x">x coordinate of the hotspot</param> 
        /// <param name="y">y coordinate of the hotspot</param> 
        /// <returns>true if any hotspot is toggled</returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            throw new NotImplementedException();
        }

        /// <summary> 
        /// Add hotspot(s) to the list of selected hotspot(s) based on the input coordinates in EditingActionEventArgs.  This method throws an exception
        /// in the MultipleShapeEditingAction because the AddHotspotsSelections is not implemented for MultipleShapeEditingActions
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit</param> 
        /// <returns>true if the any member hotspot is selected</returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            throw new NotImplementedException();
        }

        /// <summary> 
        /// This method is a no-op for the MultipleShapeEditingAction.
        /// </summary> 
        /// <param name="graphics">Drawable surface represented by the IShapeDraw</param> 
        /// <param name="dx">Horizontal offset in logical space</param> 
        /// <param name="dy">Vertical offset in logical space</param> 
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }

        /// <summary> 
        /// This method is a no-op for the MultipleShapeEditingAction.
        /// </summary> 
        /// <param name="graphics">Drawable surface represented by the IShapeDraw</param> 
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        /// <summary> 
        /// This method throws an exception because OnShape is not implemented for MultipleShapeEditingActions.
        /// </summary> 
        /// <param name="x">x coordinate in logical (editing canvas) space</param> 
        /// <param name="y">y coordinate in logical (editing canvas) space</param> 
        /// <returns>true if the shape is selected, false that otherwise</returns>
        public override bool OnShape(float x, float y)
        {
            throw new NotImplementedException();
        }

        /// <summary> 
        /// This method throws an exception because OnHotspots is not implemented for MultipleShapeEditingActions.
        /// </summary> 
        /// <param name="x">x coordinate in logical (editing canvas) space</param> 
        /// <param name="y">Y coordinate in logical (editing canvas) space</param> 
        /// <returns>true if any of the HotSpots is hit, flalse otherwise</returns>
        public override bool OnHotspots(float x, float y)
        {
            throw new NotImplementedException();
        }

        /// <summary> 
        /// This method is a no-op because the MultipleShapeEditingAction does not support multiple moving.
        /// </summary> 
        /// <param name="dx">Horizontal distance in logical (editing canvas) space to be moved</param> 
        /// <param name="dy">Vertical distance in logical (editing canvas) space to be moved</param> 
        /// <param name="undoCommands">IAction commands are contained in this list for undo/redo purposes</param> 
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
        }

        /// <summary> 
        /// This method is a no-op because the MultipleShapeEditingAction does not support multiple moving.
        /// </summary> 
        /// <param name="graphics">Drawable surface, represented by the IShapeDraw</param> 
        /// <param name="dx">Distance in logical (editing canvas) space to be moved.</param> 
        /// <param name="dy">Distance in logical (editing canvas) space to be moved.</param> 
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
        }

        #region Events
        public event EventHandler<ActionResultEventArgs> ActionCompleted;
        #endregion

        /// <summary>  
        /// Terminates this MultipleShapeEditingAction.  There should be at least one contained shape; otherwise, this terminate method is redundant.
        /// </summary> 
        public override void Terminate()
        {
            // The hotspot drag is cancelled before the members are terminated, and completion is
            // raised last without going through the ClearSelectedShapes path.
            CancelHotspotsSelections();
            CompleteIndividualEditingActions();
            base.PerformActionCompleted(new ActionResultEventArgs(false, false));
        }

        /// <summary> 
        /// initializes this EditingActionInterpreter.  Set up the data structure to be used during editing such as shubordinate editing actions and
        /// calculate the enclosing rectangles for the multiple selected editing.
        /// </summary> 
        /// <param name="actReceiver">This is used to determine the color for EditingActions during the initialization</param> 
        public override void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                // Initialize requires a receiver, because every later handler uses
                // IActionReceiver.
                throw new ArgumentNullException(DynamicUIData.General_ArgumentNull);
            }
            this.IActionReceiver = actReceiver;

            // Calculate the enclosing rectangle of the child top-level shapes
            CalculateEnclosingRectangle(ixtadorShapes);

            // Before editing, store this enclosing rectangle
            enclosingSelectionRectangleOrg = enclosingSelectionRectangle.Clone();

            List<IxtadorShape> rotatableIxtadorShapes = new List<IxtadorShape>();

            // Convert the Shape into an Editing Action.  This editing action represents the
            // member shape of this MultipleSelectedEditingActionVectorShape
            int i;
            IxtadorShape ixtadorShape;
            for (i = 0; i < ixtadorShapes.Count; i++)
            {
                ixtadorShape = ixtadorShapes[i];

                // Shapes for which the factory returns null get no member editing action, so they
                // are not drawn, hit-tested or moved by a drag, although a nudge still moves them.
                ShapeEditingAction editingAction = IActionReceiver.EditingActionFactory.CreateEditingAction(ixtadorShape, ShapeEditingStyle.MultipleSelected);
                if (editingAction != null)
                {
                    editingAction.Initialize(actReceiver);
                    // Members are switched into multiple-editing mode here and switched back in
                    // CompleteIndividualEditingActions before they terminate.
                    editingAction.MultipleEditingEnabled = true;

                    editingActionList.Add(editingAction);

                    if (editingAction.ShapeRotatableInMultipleEditing == true)
                    {
                        // This list is filled but is not read anywhere in this class.
                        rotatableIxtadorShapes.Add(ixtadorShape);
                    }
                }
            }
        }

        /// <summary> 
        /// Draws the elements(shapes) that are editable in this action.  Graphics is the drawable surface.  While dragging, the enclosing
        /// rectangle of the shapes is drawn at the dragged position.
        /// </summary> 
        /// <param name="graphics">Drawable surface to draw on</param> 
        public override void Draw(IShapeDraw graphics)
        {
            float deltaX;
            float deltaY;
            int i;
            float dx;
            float dy;

            // Editing
            if (selectState == (EditingStates.HotspotSelection | EditingStates.EditingDragging))
            {
                // The hotspot-drag preview uses the point acquired by pointGettingAction, not the
                // raw mouse location.
                deltaX = pointGettingAction.AcquiredPoint.X - mouseDownPoint.X;
                deltaY = pointGettingAction.AcquiredPoint.Y - mouseDownPoint.Y;
                // The preview is drawn only when one of the deltas exceeds the epsilon. With a
                // delta of zero, or within the epsilon, nothing is drawn for this state.
                if (Math.Abs(deltaX) > Constants.PixelsOverCoordinateSpaceOverall_Epsilon || Math.Abs(deltaY) > Constants.PixelsOverCoordinateSpaceOverall_Epsilon)
                {
                    // The rectangle is cloned from the one stored at Initialize, so repeated draws
                    // do not accumulate offsets. For example, Org at (0,0)-(10,10) with a delta of
                    // (3,2) is drawn at (3,2)-(13,12).
                    enclosingSelectionRectangleCurrent = enclosingSelectionRectangleOrg.Clone();
                    enclosingSelectionRectangleCurrent.Move(deltaX, deltaY);
                    graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawRectangle(enclosingSelectionRectangleCurrent);
                    // The drawing color is set back to the guides color after drawing, so later
                    // drawing on the same surface is not left in the editing color.
                    graphics.SetDrawingColor(IActionReceiver.Environment.ActionGuidesAndTextColor);
                }
            }
            else if (selectState == EditingStates.EditingDragging)
            {
                dx = mouseLocationCurrent.X - mouseDownPoint.X;
                dy = mouseLocationCurrent.Y - mouseDownPoint.Y;

                enclosingSelectionRectangleCurrent = enclosingSelectionRectangleOrg.Clone();
                enclosingSelectionRectangleCurrent.Move(dx, dy);
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawRectangle(enclosingSelectionRectangleCurrent);
                graphics.SetDrawingColor(IActionReceiver.Environment.ActionGuidesAndTextColor);
            }
            else
            {
                // When no drag is in progress, each member editing action draws itself.
                for (i = 0; i < editingActionList.Count; i++)
                {
                    ShapeEditingAction eachEditingAction = (ShapeEditingAction)editingActionList[i];
                    eachEditingAction.Draw(graphics);
                }
            }

            // Multiple hotspot selected
            if (selectState == EditingStates.HotspotSelection)
            {
                for (i = 0; i < editingActionList.Count; i++)
                {
                    ShapeEditingAction eachEditingAction = (ShapeEditingAction)editingActionList[i];
                    eachEditingAction.DrawMultipleSelectedHotspots(graphics);
                }
            }
        }

        /// <summary> 
        /// Modifies the state of this action/graphical shape based on the mouse events.  The key player in this method is the state variable.  Different
        /// actions can happen based on the state variable as well as the mouse events input in MouseEventArg 
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit for mouse down</param> 
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(DynamicUIData.General_MouseEventArgs);
            }
            // MouseDown and the arrow-key nudge check for locked shapes and layers. A lock blocks starting any drag
            // with either mouse button.
            if (ShapesEditable() == false)
            {
                return;
            }

            if (mouseEventArgs.Button == CanvasMouseButtons.Right)
            {
                // While a context menu is showing, the right mouse button event is consumed
                if (selectState == EditingStates.ContextMenuShowing)
                {
                    mouseEventArgs.Handled = true;
                    return;
                }
            }
            else if (mouseEventArgs.Button == CanvasMouseButtons.Left)
            {
                // When the state is Idle or a context menu is showing (after a context menu is showing,
                // if the left mouse is clicked, the client application dismiss the context menu, and
                // the state is going back to Idle), react to the left mouse button event
                if (selectState == EditingStates.Idle || selectState == EditingStates.ContextMenuShowing)
                {
                    // A left click with only Control held is consumed and nothing else happens, so
                    // no drag or hotspot selection starts. Control combined with other modifiers
                    // does not match this test.
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        mouseEventArgs.Handled = true;
                        return;
                    }
                    else
                    {
                        // If the mouse is clicked on any hotspot, it is selected and about to be edited
                        if (AddAnyHotspotsSelections(mouseEventArgs) == true)
                        {
                            // Both flags are set, giving the combined state that Draw, MouseMove,
                            // CancelHotspotsSelections and the point-getting completion handler
                            // compare against.
                            selectState = EditingStates.HotspotSelection;
                            selectState |= EditingStates.EditingDragging;
                            pointGettingAction = IActionReceiver.CreatePointGettingAction();
                            // The point-getting action is pushed and initialized before its
                            // AcquiredPoint is seeded with the mouse-down point. Until it reports
                            // a new point, the drag delta is therefore zero.
                            IActionReceiver.PushAction(pointGettingAction);
                            pointGettingAction.Initialize(IActionReceiver);
                            // The handler is attached here and is the only place where hotspot
                            // moves are committed to the undo stack.
                            pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(PointGettingAction_ActionCompleted);

                            mouseEventArgs.Handled = true;
                            mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            pointGettingAction.AcquiredPoint.Copy(mouseDownPoint);
                            IActionReceiver.InvalidateView(InvalidateViewLevels.Editing);
                        }
                        // If the mouse is clicked on one of the shapes, it is about to move them
                        else if (OnAnyShape(mouseEventArgs) == true)
                        {
                            selectState = EditingStates.EditingDragging;

                            // Any hotspot selection left over from earlier is cleared, so a shape
                            // drag does not also carry hotspots.
                            Reset();  //Added to lose any hotspot selected before

                            mouseEventArgs.Handled = true;
                            mouseDownPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            // Seeding the current location with the down point makes the first
                            // drawn offset zero until the mouse moves.
                            mouseLocationCurrent.Copy(mouseDownPoint);
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// Modifies the state of this action/graphical shape based on the mouse events.  The key player in this method is the state variable.  Different
        /// actions can happen based on the state variable as well as the mouse events input in MouseEventArg 
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit for mouse move</param> 
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(DynamicUIData.General_MouseEventArgs);
            }
            if (selectState == EditingStates.EditingDragging || selectState == (EditingStates.HotspotSelection | EditingStates.EditingDragging))
            {
                // Repaint to show the dragging positions temporarily
                IActionReceiver.InvalidateView(InvalidateViewLevels.EditingOnly);
                // Only plain shape dragging tracks the mouse here. Hotspot dragging reads its
                // position from pointGettingAction.AcquiredPoint instead.
                if (selectState == EditingStates.EditingDragging)
                {
                    mouseLocationCurrent.X = mouseEventArgs.X;
                    mouseLocationCurrent.Y = mouseEventArgs.Y;
                }
            }
           
            // && binds tighter than ||, so ContextMenuShowing alone gives the Move cursor,
            // whatever AllowEditing says. The other case needs editing allowed, the state Idle,
            // and the mouse on a shape but not on a hotspot.
            if (IActionReceiver.Environment.AllowEditing == true && (OnAnyShape(mouseEventArgs) == true && OnAnyHotspots(mouseEventArgs) == false && selectState == EditingStates.Idle) ||
                selectState == EditingStates.ContextMenuShowing)
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Move);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
            mouseEventArgs.Handled = true;
        }

        /// <summary> 
        /// Modifies the state of this action/graphical shape based on the mouse events.  The key player in this method is the state variable.  Different
        /// actions can happen based on the state variable as well as the mouse events input in MouseEventArg 
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit for mouse up</param> 
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            float deltaX;
            float deltaY;

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(DynamicUIData.General_MouseEventArgs);
            }

            if (selectState == EditingStates.EditingDragging)
            {
                // The move is taken from mouse-up minus mouse-down, not from the last MouseMove.
                // For example, down at (5,5) and up at (8,4) moves every shape by (3,-1).
                deltaX = mouseEventArgs.X - mouseDownPoint.X;
                deltaY = mouseEventArgs.Y - mouseDownPoint.Y;

                ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, DynamicUIData.EditingActionDynamicDataStandard_UndoRedo_VectorMoveEditingCommand);
                List<ICommand> unitCommandList = new List<ICommand>();
                // Each member adds its own undo commands to one shared list, so the whole move is
                // undone as a single step under one token.
                for (int i = 0; i < editingActionList.Count; i++)
                {
                    ShapeEditingAction eachEditingAction = (ShapeEditingAction)editingActionList[i];
                    eachEditingAction.MoveShape(deltaX, deltaY, unitCommandList);
                }
                // Send notification of change to client
                IActionReceiver.ShapePropertyChanged(ixtadorShapes);
                IActionReceiver.InvalidateView(InvalidateViewLevels.EditingOnly);
                // The state returns to Idle before the members are terminated and completion is
                // raised.
                selectState = EditingStates.Idle;   //Only when the mouse is up, the state becomes the Idle. 
                CompleteIndividualEditingActions();
                PerformActionCompleted();
                // The commands are added after the members complete. An empty token is disposed
                // rather than returned, so a move that produced no commands leaves no undo entry.
                actionToken.AddCommand(unitCommandList);
                if (actionToken.IsEmpty() == true)
                {
                    IActionReceiver.UndoRedoStack.DisposeToken(actionToken);
                }
                else
                {
                    IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
        }

        /// <summary> 
        /// Responds to key event, with the shortcut keys
        /// </summary> 
        /// <param name="keyEventArgs">EventARgs for key input</param> 
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(DynamicUIData.General_KeyEventArgs);
            }
            // Terminate
            if (keyEventArgs.KeyCode == CanvasKeys.Escape)
            {
                // Members are terminated before any hotspot drag is cancelled.
                CompleteIndividualEditingActions();
                // Escape during a hotspot drag only cancels that drag and keeps the shape
                // selection. Otherwise the completion result is raised and the selected shapes are
                // cleared.
                if (CancelHotspotsSelections() == true)
                {
                    PerformActionCompleted(new ActionResultEventArgs(false, true));
                }
                else
                {
                    PerformActionCompleted(new ActionResultEventArgs(false, false));
                    IActionReceiver.ClearSelectedShapes();
                }
                keyEventArgs.Handled = true;
        
                IActionReceiver.InvalidateView(InvalidateViewLevels.Editing);
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
                // Nudge adjustment with key pad
            else if ((keyEventArgs.KeyCode == CanvasKeys.Left) || (keyEventArgs.KeyCode == CanvasKeys.Right) ||
                (keyEventArgs.KeyCode == CanvasKeys.Up) || (keyEventArgs.KeyCode == CanvasKeys.Down))
            {
                // Arrow keys nudge regardless of the drag state, and the nudge resets the state to
                // Idle.
                if (ShapesEditable() == true)
                {
                    NudgeShapeByKey(keyEventArgs);
                }
            }
        }

        /// <summary> 
        /// Calls ClearHotspotsSelections for the ShapeEditingAction contained in the action list
        /// </summary> 
        private void Reset()
        {
            int i;

            for (i = 0; i < editingActionList.Count; i++)
            {
                ((ShapeEditingAction)editingActionList[i]).ClearHotspotsSelections();
            }
        }

        /// <summary> 
        /// Indicates if the input mouse coordinate compared against any of the shapes being edited and returns true if it compares.
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit</param> 
        /// <returns>true if any of the multiple shape contains the coordinate</returns>
        private bool OnAnyShape(CanvasMouseEventArgs mouseEventArgs)
        {
            bool onSomething = false;
            int i;

            // This stops at the first member that reports a hit. An empty action list returns
            // false.
            for (i = 0; i < editingActionList.Count; i++)
            {
                if (((ShapeEditingAction)editingActionList[i]).OnShape(mouseEventArgs.X, mouseEventArgs.Y) == true)
                {
                    onSomething = true;
                    break;
                }
            }
            return onSomething;
        }

        /// <summary> 
        /// Indicates if the input mouse coordinate compared against any of the selected HotspottList and returns true if it compares.
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit</param> 
        /// <returns>true if any hotspot of the multiple shape is hit</returns>
        private bool OnAnyHotspots(CanvasMouseEventArgs mouseEventArgs)
        {
            bool onSomething = false;
            int i;
            for (i = 0; i < editingActionList.Count; i++)
            {
                if (((ShapeEditingAction)editingActionList[i]).OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) == true)
                {
                    onSomething = true;
                    break;
                }
            }
            return onSomething;
        }

        /// <summary> 
        /// Handles PointGettingAction.ActionCompleted event and passes the action to move
        /// </summary> 
        /// <param name="sender">sender object</param> 
        /// <param name="e">EventArgs related to this event</param> 
        private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            float dx;
            float dy;
            ActionToken actionToken;
            List<ICommand> unitCommandList;
            int i;

            // The point-getting action is removed on every completion, including a termination,
            // before the result is checked.
            IActionReceiver.RemoveAction(pointGettingAction);

            // A terminated point-getting action (for example, through Escape via
            // CancelHotspotsSelections) applies no hotspot move.
            if (e.TerminationOccurred == false)
            {
                if (selectState == (EditingStates.HotspotSelection | EditingStates.EditingDragging))
                {
                    // The delta is measured from the mouse-down point to the last acquired point.
                    dx = pointGettingAction.AcquiredPoint.X - mouseDownPoint.X;
                    dy = pointGettingAction.AcquiredPoint.Y - mouseDownPoint.Y;
                    actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, DynamicUIData.EditingActionDynamicDataStandard_UndoRedo_VectorHotspotsEditingCommand);
                    unitCommandList = new List<ICommand>();
                    for (i = 0; i < editingActionList.Count; i++)
                    {
                        ShapeEditingAction eachEditingAction = (ShapeEditingAction)editingActionList[i];
                        // Every member receives the same delta. Each one moves only the hotspots
                        // it has selected and adds its undo commands to the shared list.
                        eachEditingAction.MoveSelectedHotspots(dx, dy, unitCommandList);
                    }
                    CompleteIndividualEditingActions();
                    PerformActionCompleted();
                    IActionReceiver.ShapePropertyChanged(ixtadorShapes);
                    actionToken.AddCommand(unitCommandList);
                    // As with shape moves, an empty command list creates no undo entry.
                    if (actionToken.IsEmpty() == true)
                    {
                        IActionReceiver.UndoRedoStack.DisposeToken(actionToken);
                    }
                    else
                    {
                        IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                    }
                }
            }
        }

        /// <summary> 
        /// Moves the images of the shapes by the key distance
        /// </summary> 
        /// <param name="keyEventArgs">KeyEventArgs</param>
        private void NudgeShapeByKey(CanvasKeyEventArgs keyEventArgs)
        {
            float dx = 0f;
            float dy = 0f;
            // Get the nudge distance
            float nudgeDistance = GetNudgeDistance();

            if (keyEventArgs.KeyCode == CanvasKeys.Left)
            {
                // Up gives a positive dy and Down a negative one, so logical y grows upward.
                dx = -nudgeDistance;
            }
            else if (keyEventArgs.KeyCode == CanvasKeys.Right)
            {
                dx = nudgeDistance;
            }
            else if (keyEventArgs.KeyCode == CanvasKeys.Up)
            {
                dy = nudgeDistance;
            }
            else if (keyEventArgs.KeyCode == CanvasKeys.Down)
            {
                dy = -nudgeDistance;
            }

            // One token collects one command per image, so a nudge of several images is undone in
            // a single step.
            ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, DynamicUIData.DynamicUIData_ScanImageEditor_ImageNudgeCmd);
            int imageIndex;
            ImageEditParameters imageEditParameters;
            CompositeImageShapeChangedCmd shapeChangedCommand;
            // The loop casts each element to ImageShape and uses only ImageIndex and the canvas to
            // apply the offset. The member editing actions are not used.
            foreach (ImageShape imageShape in ixtadorShapes)
            {
                imageIndex = imageShape.ImageIndex;
                imageEditParameters = new ImageEditParameters();
                imageEditParameters.ImageIndex = imageIndex;
                imageEditParameters.Action = ImageEditActions.Nudge;
                imageEditParameters.XOffset = dx;
                imageEditParameters.YOffset = dy;
                canvas.EditImage(imageEditParameters);
                shapeChangedCommand = new CompositeImageShapeChangedCmd(canvas.UndoRedoTargetDocumentId, imageIndex);
                actionToken.AddCommand(shapeChangedCommand);
            }
            selectState = EditingStates.Idle;
            IActionReceiver.InvalidateView(InvalidateViewLevels.EditingOnly);
            PerformActionCompleted();
            // The token is returned even when the list was empty and no command was added.
            IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            keyEventArgs.Handled = true;
        }

        /// <summary> 
        /// Calculates the rectangle enclosing the input shapes.
        /// </summary> 
        /// <param name="imageShapes">Shapes to be enclosed</param>
        /// <returns>true if the rectangle is calculated</returns>
        private bool CalculateEnclosingRectangle(List<ImageShape> imageShapes)
        {
            bool calculated = false;

            if (imageShapes != null)
            {
                // The corners come from the whole list, so Initialize must set IxtadorShapes
                // first. A null list leaves the previous rectangle unchanged.
                IxtadorPoint upperRightCorner = new IxtadorPoint();
                ShapeUtil.BoundaryUpperRightCorner(imageShapes, upperRightCorner);
                IxtadorPoint lowerLeftCorner = new IxtadorPoint();
                ShapeUtil.BoundaryLowerLeftCorner(imageShapes, lowerLeftCorner);
                enclosingSelectionRectangle = new IxtadorRectangle(lowerLeftCorner, upperRightCorner);
                calculated = true;
            }
            return calculated;
        }

        /// <summary> 
        /// Checks whether editing is allowed and none of the shapes is locked or lies on a locked layer.
        /// </summary> 
        /// <returns>true if the shapes can be edited</returns>
        private bool ShapesEditable()
        {
            foreach (IxtadorShape ixtadorShape in ixtadorShapes)
            {
                // AllowEditing is tested inside the loop, so an empty ixtadorShapes list returns
                // true even when editing is not allowed.
                if (IActionReceiver.Environment.AllowEditing == false || (ixtadorShape.ShapeFlag & ShapeFlags.Locked) > 0)
                {
                    return false;
                }
                // A shape is also uneditable when any locked layer holds it, even if the shape's
                // own Locked flag is clear.
                foreach (IxtadorLayer ixtadorLayer in IActionReceiver.Document.LayerList)
                {
                    if ((ixtadorLayer.LayerFlag & LayerFlags.Locked) > 0 && ixtadorLayer.ShapeList.Contains(ixtadorShape))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary> 
        /// Adds the hotspots under the input mouse coordinate to the selections of every shape being edited.
        /// </summary> 
        /// <param name="mouseEventArgs">EventArg for the input x and y coordinates in logical space called shape unit</param> 
        /// <returns>true if any hotspot is selected</returns>
        private bool AddAnyHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            bool anySelected = false;
            int i;

            for (i = 0; i < editingActionList.Count; i++)
            {
                // The bitwise | keeps evaluating every member, so hotspots are added on all shapes
                // even after one reports a hit.
                anySelected = ((ShapeEditingAction)editingActionList[i]).AddHotspotsSelections(mouseEventArgs) | anySelected;
            }
            return anySelected;
        }

        /// <summary> 
        /// Check if the any child shape still has any selected hotspot to edit.
        /// </summary> 
        /// <returns>true if any child shape has any selected hotspot.</returns>
        private bool CancelHotspotsSelections()
        {
            bool wasHotspotSelected = false;

            // Only the combined hotspot-drag state owns a live pointGettingAction, so only that
            // state terminates it. Every other state returns false.
            if (selectState == (EditingStates.HotspotSelection | EditingStates.EditingDragging))
            {
                pointGettingAction.Terminate();
                wasHotspotSelected = true;
            }
            else if (selectState == EditingStates.EditingDragging)
            {
                wasHotspotSelected = false;
            }
            else if (selectState == EditingStates.Idle)
            {
                wasHotspotSelected = false;
            }

            return wasHotspotSelected;
        }

        /// <summary> 
        /// Terminates all the editing actions in the list to invoke ActionTerminated method.  This method needs to be called after
        /// terminating other things in this MultipleShapeEditingAction to avoid exception
        /// </summary> 
        private void CompleteIndividualEditingActions()
        {
            int j;
            // Members are terminated in reverse order of creation, and each is taken out of
            // multiple-editing mode first.
            for (j = editingActionList.Count - 1; j >= 0; j--)
            {
                IAction eachIAction = editingActionList[j];
                ((ShapeEditingAction)eachIAction).MultipleEditingEnabled = false;
                eachIAction.Terminate();
            }
        }

        /// <summary> 
        /// Gets the current nudge distance for this application
        /// </summary> 
        /// <returns>nudge distance</returns>
        private float GetNudgeDistance()
        {
            float nudgeDistance = 0f;

            // The Real distance is read first and is replaced only in Pixel mode.
            NudgeMode nudgeMode = IActionReceiver.Environment.NudgeMode;
            nudgeDistance = IActionReceiver.Environment.NudgeDistanceInReal;
            if (nudgeMode == NudgeMode.Pixel)
            {
                nudgeDistance = IActionReceiver.Environment.NudgeDistanceInPixels;
            }
            // Shift and Alt both halve the distance. Shift is tested first, so holding both still
            // halves only once. For example, 4 becomes 2.
            if ((Control.ModifierKeys & Keys.Shift) > Keys.None)
            {
                nudgeDistance *= 0.5f;
            }
            else if ((Control.ModifierKeys & Keys.Alt) > Keys.None)
            {
                nudgeDistance /= 2f;
            }

            // Use appropriate editing state for calculations (in case real logical units are selected)
            if (nudgeMode == NudgeMode.Pixel)
            {
                nudgeDistance = IActionReceiver.DistanceToReal(nudgeDistance);
            }

            return nudgeDistance;
        }

        /// <summary>
        /// Flag values for the drag state machine. HotspotSelection | EditingDragging gives 5, the
        /// same value as HotspotEditingDragging, so the code compares against the combined flags
        /// and never names 5 directly.
        /// </summary>
        private enum EditingStates
        {
            Idle = 0,
            EditingDragging = 1,
            SelectionBoxDragging = 2,
            HotspotSelection = 4,
            HotspotEditingDragging = 5,
            ContextMenuShowing = 6,
        }
    }
}

namespace ScanMaster.Sheets.UserInterface.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Ixtador.Forms;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Dialog;
    using Ixtador.Framework;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Util;
    using Ixtador.Framework.Factory;

    /// <summary>
    /// This class is used to simplify the polyline by using the user input tolerance
    /// </summary>
    class SimplifyPolylineAction : IAction
    {
        private enum ActionState
        {
            Idle,
            DeselectingVertices,
            SelectingVertices
        }

        /// <summary>
        /// This event is raised when the action is completed. This tells to the receiver that the action is done.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// The receiver on which the action works.
        /// </summary>
        private IActionReceiver _actionReceiver;

        /// <summary>
        /// This list will contain the list of polyline selected to simplify
        /// </summary>
        private List<IxtadorPolyline> _selectedPolylines;

        /// <summary>
        /// This list will indicate the list of vertices to retain while simplifying the polyline
        /// </summary>
        private List<List<int>> _retainedVertices;

        /// <summary>
        /// This list will indicate the list of new polyline created by excluding the vertices of the base polyline
        /// </summary>
        private List<IxtadorPolyline> _modifiedPolylines;

        /// <summary>
        /// This dialog would be used to get the simplify tolerance as well as to notify when the modified polyline is previewed
        /// </summary>
        private ISimplifyPolylinesDialog _simplifyPolyDlg;

        /// <summary>
        /// This is the current state of the actions with respect to the selecting or deselecting the polyline of vertices
        /// </summary>
        private ActionState _state;

        /// <summary>
        /// The position of the mouse
        /// </summary>
        private IxtadorPoint _position;

        /// <summary>
        /// The radius of the circle around the mouse to select or deselect the vertices.
        /// </summary>
        private float _radius = 10;

        /// <summary>
        /// This is the helper tooltip which will be shown near the mouse pointer to tell the user where to click to either select or deselect the vertices.
        /// </summary>
        private CanvasTooltip _canvasTooltip;

        /// <summary>
        /// Flag to track whether Dispose has been called.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public SimplifyPolylineAction()
        {
        }

        /// <summary>
        /// This method handles when the user clicks on the select button to indicate selection of vertices
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void OnSegmentSelect(object sender, EventArgs e)
        {
            this._state = ActionState.SelectingVertices;
            _canvasTooltip.Tooltip = _actionReceiver.GetLocalizeString("<unreadable>");
            _canvasTooltip.Visible = true;
        }

        /// <summary>
     /// This method handles when the user clicks on the deselect button to indicate deselection of vertices
     /// </summary>
     /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void OnSegmentDeselect(object sender, EventArgs e)
        {
            this._state = ActionState.DeselectingVertices;
            _canvasTooltip.Tooltip = _actionReceiver.GetLocalizeString("ClickOnLinesToDeselectVertices");
            _canvasTooltip.Visible = true;
        }

        /// <summary>
        /// This method handles when the dialog is closed.
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void OnClosed(object sender, EventArgs e)
        {
            // Completion is reported only when a brush mode was active, and it is reported as not
            // successful (false). In Idle state, closing the dialog raises nothing.
            if (this._state == ActionState.SelectingVertices || this._state == ActionState.DeselectingVertices)
            {
                this._state = ActionState.Idle;
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(false));
                }
            }
        }

        /// <summary>
        /// This method bhandles when the user clicks on cancel
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void OnTerminated(object sender, EventArgs e)
        {
            // Cancel leaves the canvas shapes as they were; only the dialog is closed and
            // completion is raised.
            this._state = ActionState.Idle;
            this._simplifyPolyDlg.CloseForm();
            if (this.ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }
        
        /// <summary>
        /// This method bhandles when the user clicks on ok or ok & preview button
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void OnValueEntered(object sender, EventArgs e)
        {
            // Pressing OK applies the change to the canvas before completion is reported and the
            // dialog is closed.
            this.SimplifyPolylineAndPreview();

            if (this.ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true, false));
            }

            this._state = ActionState.Idle;
            this._simplifyPolyDlg.CloseForm();
            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// This function simplifies the polyline using the modified selection and then prepare the polyline for preview
        /// </summary>
        private void SimplifyPolylineAndPreview()
        {
            // The selection is cleared first so that only the new polylines end up selected at the
            // end.
            _actionReceiver.ClearSelectedShapes();
            
            List<IxtadorShape> existingShapes = new List<IxtadorShape>();
            List<IxtadorShape> newShapes = new List<IxtadorShape>();

            // _retainedVertices[i] belongs to _selectedPolylines[i]; the two lists are filled
            // together in Initialize and must stay the same length and order.
            for (int i = 0; i < _selectedPolylines.Count; i++)
            {
                IxtadorPolyline currentPolygon = _selectedPolylines[i];
                List<int> retainedVertices = _retainedVertices[i];
                // An empty retained list means the whole polyline is simplified as one run.
                if (retainedVertices.Count > 0)
                {
                    IxtadorPolyline clonedPolyCurr = (IxtadorPolyline)currentPolygon.Clone();
                    clonedPolyCurr.Vertices.Clear();
                    int lastRetained = 0;
                    // Each retained vertex is copied unchanged, and only the runs between retained
                    // vertices are simplified on their own. For example, 10 vertices with [3, 7]
                    // retained give: simplify 0..2, keep 3, simplify 4..6, keep 7, simplify 8..9.
                    // This needs the list sorted ascending, which AddVertices keeps.
                    for (int j = 0; j < retainedVertices.Count; j++)
                    {
                        int currVertex = retainedVertices[j];
                        // When the retained vertex follows straight after the previous one (or is
                        // vertex 0), there is no run before it, so nothing is simplified.
                        if (currVertex != lastRetained)
                        {
                            // create a polyline of all the vertices from the lastRetained vertex to currVertex
                            IxtadorPolyline tempPoly = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            // The run stops before currVertex because currVertex itself is added
                            // unsimplified below.
                            for (int k = lastRetained; k < currVertex; k++)
                            {
                                tempPoly.Vertices.Add(currentPolygon.Vertices[k].Clone2D());
                            }

                            // simplify this poly line
                            PolylineSimplifier.SimplifyPolyline(tempPoly, this._simplifyPolyDlg.SimplifyTolerance);

                            // add to the cloned grid
                            clonedPolyCurr.Vertices.AddRange(tempPoly.Vertices);

                            lastRetained = currVertex + 1;
                        }
                        clonedPolyCurr.Vertices.Add(currentPolygon.Vertices[currVertex].Clone2D());
                        lastRetained = currVertex + 1;
                    }

                    // create a polyline for the last batch of shapes
                    IxtadorPolyline tempPoly1 = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    // This is the tail run after the last retained vertex. It is empty when the
                    // last vertex is retained.
                    for (int k = lastRetained; k < currentPolygon.Vertices.Count; k++)
                    {
                        tempPoly1.Vertices.Add(currentPolygon.Vertices[k].Clone2D());
                    }

                    // simplify this polyline
                    PolylineSimplifier.SimplifyPolyline(tempPoly1, this._simplifyPolyDlg.SimplifyTolerance);

                    // add to the cloned grid
                    clonedPolyCurr.Vertices.AddRange(tempPoly1.Vertices);

                    // add the shapes
                    existingShapes.Add(currentPolygon);
                    newShapes.Add(clonedPolyCurr);
                }
                else
                {
                    // just need to perform simplification
                    IxtadorPolyline clonedPoly = (IxtadorPolyline)currentPolygon.Clone();
                    PolylineSimplifier.SimplifyPolyline(clonedPoly, this._simplifyPolyDlg.SimplifyTolerance);
                    existingShapes.Add(currentPolygon);
                    newShapes.Add(clonedPoly);
                }
            }

            // Both lists get one entry per selected polyline, so this is false only when nothing
            // was selected.
            if (newShapes.Count > 0 || existingShapes.Count > 0)
            {
                // The delete, add and reselect happen between issuing and returning one token, so
                // the whole change undoes as a single step.
                ActionToken tok = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, "SimplifyPolylineAction_CANVAS_ACTION");
                CanvasUtil.GetLayerFromUserAndActivateAsRequired(_actionReceiver, existingShapes);
                _actionReceiver.DeleteShapes(existingShapes);
                _actionReceiver.AddNewShapes(newShapes);
                _actionReceiver.AddToSelectedShapes(newShapes);
                _actionReceiver.UndoRedoStack.ReturnToken(tok);
            }
        }

        /// <summary>
        /// This method handles when the preview button is clicked
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void OnPreviewRequested(object sender, EventArgs e)
        {
            this.Preview();
        }

        /// <summary>
        /// This method will preview the modified polyline
        /// </summary>
        private void Preview()
        {
            // The preview holds only the simplified runs. Retained vertices are left out, so the
            // preview shows gaps where they sit.
            List<IxtadorPolyline> modifiedPolylines = new List<IxtadorPolyline>();
            for (int i = 0; i < _selectedPolylines.Count; i++)
            {
                IxtadorPolyline currentPolygon = _selectedPolylines[i];
                List<int> retainedVertices = _retainedVertices[i];
                int lastRetained = 0;
                for (int j = 0; j < retainedVertices.Count; j++)
                {
                    int currVertex = retainedVertices[j];
                    if (currVertex != lastRetained)
                    {
                        // create a segment of all the vertices from the lastRetained vertex to currVertex
                        IxtadorPolyline tempPoly = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        for (int k = lastRetained; k < currVertex; k++)
                        {
                            // The preview uses the original vertex objects rather than Clone2D
                            // copies, unlike SimplifyPolylineAndPreview.
                            tempPoly.Vertices.Add(currentPolygon.Vertices[k]);
                        }
                        modifiedPolylines.Add(tempPoly);
                        lastRetained = currVertex + 1;
                    }
                    lastRetained = currVertex + 1;
                }

                // for closed polylines, we need to connect the ends of the last polyline and the first polyline
                if (currentPolygon.Closed)
                {
                    // For a closed polyline, the closing edge from the last vertex back to vertex
                    // 0 is previewed as a two-point piece, but only when neither end vertex is
                    // retained.
                    if (!retainedVertices.Contains(0))
                    {
                        if (!retainedVertices.Contains(currentPolygon.Vertices.Count - 1))
                        {
                            IxtadorPolyline tempPoly = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            tempPoly.Vertices.Add(currentPolygon.Vertices[0]);
                            tempPoly.Vertices.Add(currentPolygon.Vertices[currentPolygon.Vertices.Count - 1]);
                            modifiedPolylines.Add(tempPoly);
                        }
                    }
                }

                // create a polyline for the last batch of shapes
                if (lastRetained != currentPolygon.Vertices.Count)
                {
                    IxtadorPolyline tempPoly = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    for (int k = lastRetained; k < currentPolygon.Vertices.Count; k++)
                    {
                        tempPoly.Vertices.Add(currentPolygon.Vertices[k]);
                    }

                    // add to the cloned grid
                    modifiedPolylines.Add(tempPoly);
                }
            }

            // simplify all the polylines
            SimplifyPolylines(modifiedPolylines, this._simplifyPolyDlg.SimplifyTolerance);

            // store the modified polylines
            this._modifiedPolylines = modifiedPolylines;

            // refresh the view
            this._actionReceiver.InvalidateView(InvalidateViewLevels.All, false);
        }

        /// <summary>
        /// This method will simplify all the input polylines with the input tolerance
        /// </summary>
        /// <param name="polylines">The polylines to simplify</param>
        /// <param name="tolerance">The tolerance value</param>
        private static void SimplifyPolylines(List<IxtadorPolyline> polylines, float tolerance)
        {
            foreach (IxtadorPolyline currentPolyline in polylines)
            {
                PolylineSimplifier.SimplifyPolyline(currentPolyline, tolerance);
            }
        }

        /// <summary>
        /// This method removes the selected vertices
        /// </summary>
        /// <param name="mousePosition">The position of the mouse</param>
        private void RemoveVertices(IxtadorPoint mousePosition)
        {
            // The brush radius is given in pixels and converted to drawing units, so it keeps the
            // same screen size at any zoom. A vertex must be strictly inside the circle to be hit.
            float realRadius = _actionReceiver.DistanceToReal(_radius);
            bool isChanged = false;
            for (int i = 0; i < _selectedPolylines.Count; i++)
            {
                IxtadorPolyline currentPolyline = _selectedPolylines[i];
                for (int j = 0; j < currentPolyline.Vertices.Count; j++)
                {
                    if (currentPolyline.Vertices[j].DistanceTo(mousePosition) < realRadius)
                    {
                        // Only vertices that are currently retained are removed. A preview is run
                        // only if something actually changed.
                        if (_retainedVertices[i].Contains(j))
                        {
                            _retainedVertices[i].Remove(j);
                            isChanged = true;
                        }
                    }
                }
            }
            if (isChanged)
            {
                this.Preview();
            }
        }

        /// <summary>
        /// This method adds the selected vertices
        /// </summary>
        /// <param name="mousePosition">The position of the mouse</param>
        private void AddVertices(IxtadorPoint mousePosition)
        {
            float realRadius = _actionReceiver.DistanceToReal(_radius);
            bool isChanged = false;
            for (int i = 0; i < _selectedPolylines.Count; i++)
            {
                IxtadorPolyline currentPolyline = _selectedPolylines[i];
                for (int j = 0; j < currentPolyline.Vertices.Count; j++)
                {
                    if (currentPolyline.Vertices[j].DistanceTo(mousePosition) < realRadius)
                    {
                        // Adding a vertex to the retained list takes it out of simplification. The
                        // list is re-sorted after each insert because the simplify loops depend on
                        // ascending order.
                        if (!_retainedVertices[i].Contains(j))
                        {
                            _retainedVertices[i].Add(j);
                            _retainedVertices[i].Sort();
                            isChanged = true;
                        }
                    }
                }
            }
            if (isChanged)
            {
                this.Preview();
            }
        }

        /// <summary>
        /// This method handle when the dialog is shown
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">The event arguments</param>
        private void SimplifyPolyDlg_DialogShown(object sender, ActionDialogEventArgs e)
        {
            if (this._simplifyPolyDlg != null)
            {
                // Dialog show and hide requests from the receiver are followed only while a brush
                // mode is active.
                if (this._state == ActionState.SelectingVertices || this._state == ActionState.DeselectingVertices)
                {
                    if (e.ShowDialog)
                    {
                        this._simplifyPolyDlg.ShowForm();
                    }
                    else
                    {
                        this._simplifyPolyDlg.HideForm();
                    }
                }
            }
        }

        /// <summary>
        /// This method draws the graphics while the action is active on the canvas
        /// </summary>
        /// <param name="graphics">The graphics object</param>
        public void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(IxtadorColor.Red);
            // The hotspot size is given in pixels and converted, so the markers keep a fixed
            // screen size.
            float hotspotSize = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);
            if (_modifiedPolylines != null)
            {
                foreach (IxtadorPolyline currentPolyline in _modifiedPolylines)
                {
                    graphics.DrawPolyline(currentPolyline);
                }

                foreach (IxtadorPolyline currentPolyline in _modifiedPolylines)
                {
                    foreach (IxtadorPoint currentPoint in currentPolyline.Vertices)
                    {
                        graphics.DrawNonEditableHotspot(currentPoint.X, currentPoint.Y, hotspotSize, IxtadorColor.Blue);
                    }
                }
            }

            // _position stays null until the first mouse event, so no brush is drawn before the
            // mouse has entered the canvas.
            if (this._position != null)
            {
                float realRadius = _actionReceiver.DistanceToReal(_radius);
                graphics.DrawCircle(_position.X, _position.Y, realRadius);
                if (this._state == ActionState.DeselectingVertices || this._state == ActionState.SelectingVertices)
                {
                    // The tooltip is shifted 5 pixels (converted to drawing units) up and to the
                    // right of the cursor.
                    float offset = _actionReceiver.DistanceToReal(5);
                    this._canvasTooltip.Show(graphics, _position.X + offset, _position.Y - offset);
                }
            }
        }

        /// <summary>
        /// This method appends the necessary menus or menu items to be shown to the ContextMenu.
        /// <param name="menus">The menu list to which any menu can be added</param>
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// This method initializes the action
        /// </summary>
        /// <param name="actReceiver">The action receiver object</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            this._actionReceiver = actReceiver;
            this._actionReceiver.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(this.SimplifyPolyDlg_DialogShown);
            this._selectedPolylines = new List<IxtadorPolyline>();
            this._retainedVertices = new List<List<int> >();
            _canvasTooltip = new CanvasTooltip();
            _canvasTooltip.Tooltip = _actionReceiver.GetLocalizeString("ClickOnLinesToDeselectVertices");
            _canvasTooltip.Initialize(actReceiver);

            // check the number of shapes which are polygons
            PagedList<IxtadorShape> selectedPolyList = new PagedList<IxtadorShape>();
            foreach (IxtadorShape currentShape in this._actionReceiver.SelectedShapes)
            {
                if (currentShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    selectedPolyList.Add(currentShape);
                }
            }
            // The action ends at once when no polylines are selected or any of them is locked.
            bool abortAciton = true;
            if (selectedPolyList.Count > 0)
            {
                // A locked shape anywhere in the selection stops the whole action, not just that
                // shape.
                if (!CanvasUtil.IsLockedShapeInShapeList(selectedPolyList, _actionReceiver))
                {
                    abortAciton = false;
                    foreach (IxtadorShape currentShape in selectedPolyList)
                    {
                        this._selectedPolylines.Add((IxtadorPolyline)currentShape);
                        this._retainedVertices.Add(new List<int>());
                    }
                    float defaultTolerance = 40;

                    // now calculate the extents of the polylines and derive the default tolerance from the extent diagonal
                    IxtadorRectangle gridExtents = new IxtadorRectangle();
                    // The default tolerance is 5% of the diagonal of the combined extents. For
                    // example, extents of 300 by 400 give a diagonal of 500 and a tolerance of 25.
                    // If no boundary can be computed, 40 is used instead.
                    if (ShapeUtil.Boundary(_selectedPolylines, gridExtents))
                    {
                        defaultTolerance = gridExtents.LowerLeftPoint.DistanceTo(gridExtents.UpperRightPoint) * (float)0.05;
                    }
                    this._state = ActionState.Idle;
                    this._simplifyPolyDlg = (ISimplifyPolylinesDialog)_actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.SimplifyPolylinesTolerance);
                    this._simplifyPolyDlg.Initialize(this._actionReceiver);
                    // The default tolerance is passed to the dialog only when it is positive, for
                    // example so that a zero-sized extent does not set a tolerance of 0.
                    if (defaultTolerance > 0)
                    {
                        this._simplifyPolyDlg.SimplifyTolerance = defaultTolerance;
                    }
                    this._simplifyPolyDlg.ValuesEntered += new EventHandler(this.OnValueEntered);
                    this._simplifyPolyDlg.Terminated += new EventHandler(this.OnTerminated);
                    this._simplifyPolyDlg.PreviewRequested += new EventHandler(this.OnPreviewRequested);
                    this._simplifyPolyDlg.SegmentAddBrushSelected += new EventHandler(this.OnSegmentSelect);
                    this._simplifyPolyDlg.SegmentRemoveBrushSelected += new EventHandler(this.OnSegmentDeselect);
                    this._simplifyPolyDlg.DialogClosed += new EventHandler(this.OnClosed);
                    // The dialog is shown and an initial preview is drawn before the user changes
                    // any retained vertices, so the whole selection appears simplified at the
                    // start.
                    this._simplifyPolyDlg.ShowForm();
                    this.Preview();
                }
            }
            if (abortAciton)
            {
                ActionCompleted(this, new ActionResultEventArgs(false));
            }
        }

        /// <summary>
        /// This function handles any key down event
        /// </summary>
        /// <param name="keyEventArgs">The event arguments indicating the key pressed</param>        
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // The dialog is closed whenever it exists, then Escape reports completion with
                // default result arguments.
                if (this._simplifyPolyDlg != null)
                {
                    this._simplifyPolyDlg.CloseForm();
                }
                this._state = ActionState.Idle;
                if (this.ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// This method is called when the key is released
        /// </summary>
        /// <param name="keyEventArgs">The event arguments indicating the key released</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// This function handles any mouse down event
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments containing the position of the mouse when clicked.</param>        
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (this._position == null)
                {
                    this._position = new IxtadorPoint();
                }
                this._position.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                // The "deselecting" brush adds vertices to the retained list, and the "selecting"
                // brush removes them from it.
                if (this._state == ActionState.DeselectingVertices)
                {
                    this.AddVertices(this._position);
                }
                else if (this._state == ActionState.SelectingVertices)
                {
                    this.RemoveVertices(this._position);
                }
            }
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// This function handles any mouse move event
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments containing the position of the mouse</param>        
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if (this._position == null)
            {
                this._position = new IxtadorPoint();
            }
            this._position.Copy(mouseEventArgs.X, mouseEventArgs.Y);

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // Dragging with the left button held applies the brush continuously, in the same
                // way as MouseDown.
                if (this._state == ActionState.DeselectingVertices)
                {
                    this.AddVertices(this._position);
                }
                else if (this._state == ActionState.SelectingVertices)
                {
                    this.RemoveVertices(this._position);
                }
            }
            mouseEventArgs.Handled = true;
            // The view is redrawn on every move so the brush circle follows the cursor even when
            // no button is pressed.
            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// This method is called when the mouse button is released
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments containing the position of the mouse</param>        
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// This method is called when the mouse wheel rotates
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments containing the position of the mouse</param>        
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

         /// <summary>
        /// This method is called to terminate the action
        /// </summary>        
        public void Terminate()
        {
            // This follows the same order as Escape: close the dialog if it exists,
            // reset the state, report completion, then redraw.
            if (this._simplifyPolyDlg != null)
            {
                this._simplifyPolyDlg.CloseForm();
            }
            this._state = ActionState.Idle;
            if (this.ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        #region IDisposable Members

        /// <summary>
        /// This method releases the resources used by the action. It takes no parameters and returns no value.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements IDisposable.
        /// </summary>
        /// <param name="disposing">Set to true if disposing</param>
        private void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // Clean up managed resources here
                    if (_canvasTooltip != null)
                    {
                        _canvasTooltip.Dispose();
                    }
                }
            }
            // The flag is set even when Dispose(false) is called, so a later Dispose(true) will
            // not release the tooltip.
            this._isDisposed = true;
        }
        #endregion
    }
}

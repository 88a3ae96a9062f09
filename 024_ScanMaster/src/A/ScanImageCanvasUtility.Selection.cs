/*
 * Records property edits from the property pages as undo commands, and carries selection requests
 * onto the drawing canvas and its side panels. An edit runs OnEachShapePropertyChanging or
 * LayerPropertyChanging first. These open propertyChangeToken on Canvas.UndoRedoStack if none is
 * open and save a before-state. The matching Changed call then turns that state into commands on
 * the token, and OnAllShapePropertyChanged returns the token and refreshes the selection. The
 * fields propertyChangeToken, shapeSnapshot, imageChangeCommand, drillShapeChangeCommand and
 * layerSnapshot carry state between these calls, so the call order matters, while the selection
 * methods set isHandlingCanvasEvent so echoed notifications are ignored.
 */
namespace A
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using Ixtador.Forms.Cad;
	using Ixtador.Framework.Shapes.Associations;
	using Ixtador.Framework.UndoRedo;
	using Ixtador.Framework.Shapes;
	using ScanMaster.Data.Util;
	using ScanMasterDesigner.Framework.Extensions;
	using ScanMasterDesigner.Framework.Wpf;
	using ScanMaster.PropertyViewer.ViewModel;
	using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
	using ScanMaster.Data.SerialNumber;
	using ScanMaster.PropertyViewer.ShapeTree;
	using ScanMaster.Data.Laser;
	using ScanMaster.Data.Project;
	using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
	using ScanMaster.Data.Image2D;
	using ScanMaster.Data.Shapes;

    internal sealed partial class ScanImageCanvasUtility : PropertyStoreViewModelBase, IDisposable, IShape2DPropertyPageService, IMultiSelectShapeTreeService, IMultiSelectShapeTreeSupportive
    {
        /// <summary>
        /// Ends a property edit. With an open token it returns the token, then re-applies the
        /// canvas's current selection to the canvas and the laser properties panel. With no open
        /// token the property page also gets the selection list, in addition to those two
        /// refreshes.
        /// </summary>
        public void OnAllShapePropertyChanged()
        {
            try
            {
                if (propertyChangeToken != null)
                {
                    // The token must be returned before propertyChangeToken is cleared. Otherwise the commands
                    // added during the edit are never committed as a unit, and the next edit would
                    // add its commands to this same token.
                    Canvas.UndoRedoStack.ReturnToken(propertyChangeToken);
                    // The canvas and the laser properties panel are both handed
                    // Canvas.SelectedShapes, so after the edit they refresh from the same list.
                    Canvas.SelectShapes(Canvas.SelectedShapes);
                    editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                    propertyChangeToken = null;
                }
                else
                {
                    editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
                    Canvas.SelectShapes(Canvas.SelectedShapes);
                    editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                }
            }
            catch (Exception ex)
            {
                // Every member here follows the same pattern: it passes any exception, together
                // with this and its locals, to a QPK method, then rethrows it with a bare throw,
                // which keeps the exception's stack trace.
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Runs once per shape after an edit. It turns the before-snapshot taken in
        /// OnEachShapePropertyChanging into undo commands on the open token propertyChangeToken. Nothing is recorded
        /// when no token is open.
        /// </summary>
        public void OnEachShapePropertyChanged(IxtadorShape shapeAfterChange)
        {
            // Locals are declared before the try so the catch block can pass whatever commands
            // were built before a failure to QPK.D.
            IList<ICommand> associationCommands = default(IList<ICommand>);
            IList<ICommand> hatchCommands = default(IList<ICommand>);
            IEnumerable<ICommand> pathTextCommands = default(IEnumerable<ICommand>);
            IList<ICommand> shapeAssociationCommands = default(IList<ICommand>);
            ICommand shapeCommand = default(ICommand);
            try
            {
                if (propertyChangeToken != null)
                {
                    // Images and drills keep their own snapshots, imageChangeCommand and drillShapeChangeCommand, instead of the clone
                    // in shapeSnapshot. They are checked first so the generic clone path never handles them.
                    if (shapeAfterChange.ShapeType == IxtadorShapeType.Image && imageChangeCommand != null)
                    {
                        // The command built in OnEachShapePropertyChanging from the image's
                        // before-state is updated from the changed image and only then added, so
                        // it holds both states.
                        UpdateImageWithoutRasterCommand((IxtadorImage)shapeAfterChange, imageChangeCommand);
                        propertyChangeToken.AddCommand(imageChangeCommand);
                    }
                    else if (shapeAfterChange.ShapeType == DrillShape.DrillShapeType && drillShapeChangeCommand != null)
                    {
                        // Same pairing as for images: the drill command prepared elsewhere is
                        // updated from the changed drill shape before it joins the token.
                        UpdateDrillShapeCommand((DrillShape)shapeAfterChange, drillShapeChangeCommand);
                        propertyChangeToken.AddCommand(drillShapeChangeCommand);
                    }
                    else if (shapeSnapshot != null)
                    {
                        // Hatch and path-text shapes depend on other shapes, a boundary or a path.
                        // Their commands come from dedicated builders that compare the cloned
                        // state in shapeSnapshot with the new state.
                        if (shapeAfterChange.ShapeType == IxtadorShapeType.Hatch)
                        {
                            // Both casts rely on shapeSnapshot having been cloned from this same
                            // hatch in OnEachShapePropertyChanging. If Changing saw a different
                            // shape type, the cast of the snapshot fails.
                            hatchCommands = CreateHatchPropertyChangeCommands((IxtadorHatch)shapeSnapshot, (IxtadorHatch)shapeAfterChange);
                            propertyChangeToken.AddCommand(hatchCommands);
                        }
                        else if (shapeAfterChange.ShapeType == IxtadorShapeType.PathText)
                        {
                            // The path-text builder returns a sequence rather than a list.
                            // AddCommand accepts it directly, so every command it yields joins the
                            // token.
                            pathTextCommands = CreatePathTextPropertyChangeCommands((IxtadorPathText)shapeSnapshot, (IxtadorPathText)shapeAfterChange);
                            propertyChangeToken.AddCommand(pathTextCommands);
                        }
                        else
                        {
                            // For ordinary shapes, the association commands are added to the token
                            // before the shape's own property command, so they sit ahead of it in
                            // the token's command order.
                            shapeAssociationCommands = Canvas.Document.ShapeAssociations.ShapePropertyChanged(shapeAfterChange, documentTargetId);
                            propertyChangeToken.AddCommand(shapeAssociationCommands);
                            // CreateShapePropertyChangeCommand pairs the cloned before-state with
                            // the live shape as the after-state.
                            shapeCommand = CreateShapePropertyChangeCommand(shapeSnapshot, shapeAfterChange);
                            propertyChangeToken.AddCommand(shapeCommand);
                        }
                        // The snapshot is used only once. Clearing it lets the next Changing call
                        // take a new clone, because that call only clones while shapeSnapshot is null.
                        shapeSnapshot = null;
                    }
                    // Runs for every shape while a token is open, whichever branch ran above,
                    // including images, drills and shapes that had no snapshot, and adds the
                    // association commands it returns to the token.
                    associationCommands = Canvas.Document.ShapeAssociations.ShapePropertyChanged(shapeAfterChange, documentTargetId);
                    propertyChangeToken.AddCommand(associationCommands);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shapeAfterChange, associationCommands, hatchCommands, pathTextCommands, shapeAssociationCommands, shapeCommand);
                throw;
            }
        }
        /// <summary>
        /// Refreshes the stored elevation of each path text attached to shape. Only handlers that
        /// are PathTextPathAssociationHandler count, and every other association type is skipped.
        /// </summary>
        public void UpdateAssociatedPathTextElevations(IxtadorShape shape)
        {
            IEnumerator<IShapeAssociationHandler> handlerEnumerator = default(IEnumerator<IShapeAssociationHandler>);
            PathTextPathAssociationHandler pathTextHandler = default(PathTextPathAssociationHandler);
            IxtadorPathText pathText = default(IxtadorPathText);
            try
            {
                // The enumerator is disposed in the finally block, so the handler collection is
                // released even if UpdatePathTextElevation throws partway through.
                handlerEnumerator = Canvas.Document.ShapeAssociations.GetHandlers(shape).GetEnumerator();
                try
                {
                    while (handlerEnumerator.MoveNext())
                    {
                        pathTextHandler = handlerEnumerator.Current as PathTextPathAssociationHandler;
                        if (pathTextHandler != null)
                        {
                            // The as-cast yields null when the associated shape is not a path
                            // text. UpdatePathTextElevation ignores null, so such handlers are
                            // skipped without an error.
                            pathText = pathTextHandler.AssociatedShape as IxtadorPathText;
                            UpdatePathTextElevation(pathText);
                        }
                    }
                }
                finally
                {
                    if (handlerEnumerator != null)
                    {
                        handlerEnumerator.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, handlerEnumerator, pathTextHandler, pathText);
                throw;
            }
        }
        /// <summary>
        /// Walks every layer of the document and refreshes the elevation of each path text shape in
        /// it. Null layers are skipped, but shapes themselves are not null-checked, so a null entry
        /// in a ShapeList would throw on ShapeType.
        /// </summary>
        private void UpdateAllPathTextElevations()
        {
            IEnumerator<IxtadorLayer> layerEnumerator = default(IEnumerator<IxtadorLayer>);
            IxtadorLayer layer = default(IxtadorLayer);
            IEnumerator<IxtadorShape> shapeEnumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape shape = default(IxtadorShape);
            IxtadorPathText pathText = default(IxtadorPathText);
            try
            {
                layerEnumerator = Canvas.Document.LayerList.GetEnumerator();
                try
                {
                    while (layerEnumerator.MoveNext())
                    {
                        layer = layerEnumerator.Current;
                        if (layer != null)
                        {
                            // Each layer gets its own shape enumerator, disposed in the inner
                            // finally before the next layer is read, so only one is ever open at a
                            // time.
                            shapeEnumerator = layer.ShapeList.GetEnumerator();
                            try
                            {
                                while (shapeEnumerator.MoveNext())
                                {
                                    shape = shapeEnumerator.Current;
                                    if (shape.ShapeType == IxtadorShapeType.PathText)
                                    {
                                        // The cast is safe because ShapeType was just checked to
                                        // be PathText.
                                        pathText = (IxtadorPathText)shape;
                                        UpdatePathTextElevation(pathText);
                                    }
                                }
                            }
                            finally
                            {
                                if (shapeEnumerator != null)
                                {
                                    shapeEnumerator.Dispose();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (layerEnumerator != null)
                    {
                        layerEnumerator.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, layerEnumerator, layer, shapeEnumerator, shape, pathText);
                throw;
            }
        }
        /// <summary>
        /// Copies the elevation of a path text's path into the path text's "Elevation" extender
        /// property. A null path text, or one whose Associativity is false, is left untouched.
        /// </summary>
        private void UpdatePathTextElevation(IxtadorPathText pathText)
        {
            float elevation = default(float);
            try
            {
                if (pathText != null && pathText.Associativity)
                {
                    // The extender is created on first use, so a path text never linked before
                    // still gets somewhere to store its elevation.
                    if (pathText.Extender == null)
                    {
                        pathText.Extender = new PropertyExtender();
                    }
                    elevation = pathText.Path.GetElevation();
                    // The property is registered on the first call and only set afterwards. For
                    // example, a first call with a path elevation of 2.5 registers 2.5, and a
                    // later call after the path moves to 3.0 overwrites it with 3.0.
                    if (!pathText.Extender.IsPropertyRegistered("Elevation"))
                    {
                        pathText.Extender.RegisterProperty("Elevation", elevation);
                    }
                    else
                    {
                        pathText.Extender.SetProperty("Elevation", elevation);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, pathText, elevation);
                throw;
            }
        }
        /// <summary>
        /// Saves the before-state of a shape and opens the undo token if needed. A snapshot is
        /// taken only while shapeSnapshot is null, and OnEachShapePropertyChanged clears it, so
        /// each Changing call must be followed by its Changed call before the next shape is
        /// snapshotted.
        /// </summary>
        public void OnEachShapePropertyChanging(IxtadorShape shapeBeforeChange)
        {
            IxtadorHatch hatch = default(IxtadorHatch);
            IxtadorPathText pathText = default(IxtadorPathText);
            try
            {
                if (shapeSnapshot == null)
                {
                    // Images are not cloned. XE produces a separate image snapshot in imageChangeCommand, which
                    // OnEachShapePropertyChanged consumes.
                    if (shapeBeforeChange.ShapeType == IxtadorShapeType.Image)
                    {
                        // Images leave shapeSnapshot null. A later non-image shape in the same
                        // edit is therefore still cloned, while a second image overwrites
                        // imageChangeCommand.
                        imageChangeCommand = CreateImageWithoutRasterChangeCommand((IxtadorImage)shapeBeforeChange);
                    }
                    else
                    {
                        // The clone is the before-state that the Changed call compares against the
                        // live shape.
                        shapeSnapshot = shapeBeforeChange.Clone();
                        if (shapeBeforeChange.ShapeType == IxtadorShapeType.Hatch)
                        {
                            hatch = shapeBeforeChange as IxtadorHatch;
                            ((IxtadorHatch)shapeSnapshot).Associativity = hatch.Associativity;
                            // A new list is filled from BoundaryShapeList, so later edits to the
                            // hatch's own boundary list do not alter this saved copy. The boundary
                            // shapes themselves are shared, not copied.
                            hatchBoundaryShapes = new List<IxtadorShape>();
                            hatchBoundaryShapes.AddRange(hatch.BoundaryShapeList);
                        }
                        else if (shapeBeforeChange.ShapeType == IxtadorShapeType.PathText)
                        {
                            pathText = shapeBeforeChange as IxtadorPathText;
                            ((IxtadorPathText)shapeSnapshot).Associativity = pathText.Associativity;
                            // Keeps a reference to the path the text followed before the change,
                            // alongside the cloned text.
                            pathTextPath = pathText.Path;
                        }
                    }
                }
                // The token is opened only once per edit, so its undo label follows the first
                // shape changed. For example, a hatch then a circle records both under the hatch
                // label.
                if (propertyChangeToken == null)
                {
                    if (shapeBeforeChange.ShapeType == IxtadorShapeType.Hatch)
                    {
                        propertyChangeToken = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.CanvasHelper_HatchPropertyChanged);
                    }
                    else if (shapeBeforeChange.ShapeType == IxtadorShapeType.PathText)
                    {
                        propertyChangeToken = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.CanvasHelper_PathTextPropertyChanged);
                    }
                    else
                    {
                        propertyChangeToken = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.UndoRedoToken_TreeExplorer_ShapePropertyChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shapeBeforeChange, hatch, pathText);
                throw;
            }
        }
        /// <summary>
        /// Mirrors a selection made in the shape tree onto the canvas, then pushes the canvas's
        /// resulting selection back to the tree. The isHandlingCanvasEvent flag blocks the re-entrant callback this
        /// round trip would otherwise cause. A null collection clears the selection.
        /// </summary>
        public void OnSelectedShapeChanged(ObservableCollection<IxtadorShape> selectedShapes)
        {
            // The collector is declared outside the try so the catch can pass it to QPK.B.
            ShapeCollector collector = default(ShapeCollector);
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    collector = new ShapeCollector();
                    // isHandlingCanvasEvent is raised before the canvas is touched, because Canvas.SelectShapes can
                    // notify back into this view model. If an exception is thrown, isHandlingCanvasEvent stays true
                    // and later selection calls are ignored.
                    isHandlingCanvasEvent = true;
                    // The list must exist before ForEach runs, because ShapeCollector.Add writes
                    // straight into collector.shapes.
                    collector.shapes = new List<IxtadorShape>();
                    if (selectedShapes != null)
                    {
                        selectedShapes.ForEach(collector.Add);
                    }
                    // With a null collection, an empty list reaches SelectShapes, which clears the
                    // canvas selection.
                    Canvas.SelectShapes(collector.shapes);
                    // The tree is given Canvas.SelectedShapes rather than the requested list, so
                    // it shows the selection the canvas ended up with.
                    editorPanels.Shape2DTreeVM.SetSelectedShapes(Canvas.SelectedShapes);
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, selectedShapes, collector);
                throw;
            }
        }
        /// <summary>
        /// Asks the jump path overlay to rebuild and then redraws the canvas, in that order.
        /// </summary>
        public void UpdateCanvas()
        {
            try
            {
                jumpPathOverlay.RequestRebuild();
                Canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Keeps the canvas selection in step with a visibility toggle in the tree. When a shape is
        /// hidden, only it is dropped from the selection. When a shown shape is marked selected, it
        /// becomes the only selected shape. A shown shape that is not selected changes nothing.
        /// </summary>
        public void OnShapeVisibilityChanged(ShapeItemViewModel shape2DVM)
        {
            HiddenShapeFilter filter = default(HiddenShapeFilter);
            ReadOnlyCollection<IxtadorShape> selectedShapes = default(ReadOnlyCollection<IxtadorShape>);
            try
            {
                filter = new HiddenShapeFilter();
                filter.shapeItem = shape2DVM;
                if (filter.shapeItem.IsHidden)
                {
                    selectedShapes = Canvas.SelectedShapes;
                    // For example, with A, B and C selected and B hidden, the filter keeps A and
                    // C, comparing each shape to B with !=.
                    Canvas.SelectShapes(selectedShapes.Where(filter.IsOtherShape));
                }
                else if (filter.shapeItem.IsSelected)
                {
                    Canvas.SelectShapes(new[] { filter.shapeItem.Shape });
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape2DVM, filter, selectedShapes);
                throw;
            }
        }
        /// <summary>
        /// Opens the shape edit dialog by delegating to EditSelectedShape.
        /// </summary>
        public void ShowShapeEditDialog()
        {
            try
            {
                EditSelectedShape();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Adds a variable when addNewVaraible is true, otherwise edits
        /// selectedSerializationVariable. If it is an edit and nothing is selected, no dialog is
        /// shown and false is returned. Otherwise the result is whatever the
        /// SerialVariableDialogHelper call returns.
        /// </summary>
        public Boolean ShowSerializationVaraibleEditDialog(Boolean addNewVaraible, ObservableCollection<SerialNumberVariableSettings> serializationVariableList, SerialNumberVariableSettings selectedSerializationVariable, Boolean isIgnoreNewLineInSerailizationText)
        {
            Boolean result = default(Boolean);
            IScanProjectContext projectViewModel = default(IScanProjectContext);
            SerialNumberVariableSettings variable = default(SerialNumberVariableSettings);
            try
            {
                result = false;
                // The project view model is passed to the helper as its project context for both
                // adding and editing.
                projectViewModel = editorPanels.ScanImageVM.ScanProjectVM;
                if (addNewVaraible)
                {
                    result = SerialVariableDialogHelper.AddVariable(serializationVariableList, isIgnoreNewLineInSerailizationText, projectViewModel);
                }
                else if (selectedSerializationVariable != null)
                {
                    variable = selectedSerializationVariable;
                    result = SerialVariableDialogHelper.EditVariable(serializationVariableList, variable, isIgnoreNewLineInSerailizationText, projectViewModel);
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, addNewVaraible, serializationVariableList, selectedSerializationVariable, isIgnoreNewLineInSerailizationText, result, projectViewModel, variable);
                throw;
            }
        }
        /// <summary>
        /// Deletes the variable through SerialVariableDialogHelper.RemoveVariable and returns the variable that should be selected
        /// next.
        /// </summary>
        public SerialNumberVariableSettings DeleteSerializationVariableAndGetNextVariable(ObservableCollection<SerialNumberVariableSettings> serializationVariableList, SerialNumberVariableSettings selectedSerializationVariable)
        {
            IScanProjectContext projectViewModel = default(IScanProjectContext);
            try
            {
                // The project view model is the context for removal, as in the add and edit
                // dialogs.
                projectViewModel = editorPanels.ScanImageVM.ScanProjectVM;
                return SerialVariableDialogHelper.RemoveVariable(serializationVariableList, selectedSerializationVariable, projectViewModel);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, serializationVariableList, selectedSerializationVariable, projectViewModel);
                throw;
            }
        }
        /// <summary>
        /// Checks name uniqueness case-insensitively, using an ordinal comparison, against two
        /// sets: the serial-number variable names and the keys of the project's laser variables.
        /// For example, "Lot" collides with "LOT". When projectServices is null, no names are checked and the
        /// result is false.
        /// </summary>
        public Boolean VariableNameAlreadyExisting(String newName)
        {
            IEnumerator<String> variableNameEnumerator = default(IEnumerator<String>);
            String variableName = default(String);
            Boolean exists = default(Boolean);
            Dictionary<String, LaserVariable>.KeyCollection.Enumerator laserVariableEnumerator = default(Dictionary<String, LaserVariable>.KeyCollection.Enumerator);
            String laserVariableName = default(String);
            try
            {
                if (projectServices != null)
                {
                    // Serial-number variable names are checked first. A match returns true at
                    // once, and the finally block still disposes the enumerator on that early
                    // return.
                    variableNameEnumerator = projectServices.VariableNames.GetEnumerator();
                    try
                    {
                        while (variableNameEnumerator.MoveNext())
                        {
                            variableName = variableNameEnumerator.Current;
                            if (String.Compare(newName, variableName, System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                exists = true;
                                return exists;
                            }
                        }
                    }
                    finally
                    {
                        if (variableNameEnumerator != null)
                        {
                            variableNameEnumerator.Dispose();
                        }
                    }
                    // Laser variable keys are searched only when no serial-number name matched.
                    laserVariableEnumerator = projectServices.ScanProject.LaserVariables.Keys.GetEnumerator();
                    try
                    {
                        while (laserVariableEnumerator.MoveNext())
                        {
                            laserVariableName = laserVariableEnumerator.Current;
                            if (String.Compare(newName, laserVariableName, System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                exists = true;
                                return exists;
                            }
                        }
                    }
                    finally
                    {
                        // The key-collection enumerator is a struct, so it cannot be null and is
                        // disposed without a check.
                        laserVariableEnumerator.Dispose();
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, newName, variableNameEnumerator, variableName, exists, laserVariableEnumerator, laserVariableName);
                throw;
            }
        }
        /// <summary>
        /// Records a layer edit on the token opened by LayerPropertyChanging. The command keeps the
        /// copy from before the change and the layer's index. A call without a preceding
        /// LayerPropertyChanging leaves propertyChangeToken null and throws here.
        /// </summary>
        public void LayerPropertyChanged(IxtadorLayer layerAfterChange)
        {
            Int32 layerIndex = default(Int32);
            ICommand layerCommand = default(ICommand);
            try
            {
                // IndexOf returns -1 if the layer is not in LayerList, and that -1 is stored in
                // the command as it is.
                layerIndex = Canvas.Document.LayerList.IndexOf(layerAfterChange);
                layerCommand = new LayerPropertyChangeCmd(documentTargetId, layerAfterChange, layerSnapshot, layerIndex);
                propertyChangeToken.AddCommand(layerCommand);
                // Clearing the snapshot lets the next LayerPropertyChanging start a fresh one. The
                // token is not returned here; it stays open until OnAllShapePropertyChanged
                // returns whatever token is open.
                layerSnapshot = null;
                UpdateShapePropertyPage();
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, layerAfterChange, layerIndex, layerCommand);
                throw;
            }
        }
        /// <summary>
        /// Opens a layer-labelled token if none is open, then saves the layer's before-state.
        /// Unlike the shape path, every call replaces layerSnapshot, so two Changing calls before
        /// one Changed keep only the later copy.
        /// </summary>
        public void LayerPropertyChanging(IxtadorLayer layerBeforeChange)
        {
            try
            {
                if (propertyChangeToken == null)
                {
                    propertyChangeToken = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.UndoRedoToken_TreeExplorer_LayerPropertyChanged);
                }
                // A new IxtadorLayer is filled with Copy, so later edits to the live layer do not
                // reach the saved state.
                layerSnapshot = new IxtadorLayer();
                layerSnapshot.Copy(layerBeforeChange);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, layerBeforeChange);
                throw;
            }
        }
        /// <summary>
        /// Returns the same project view model as SerialNumberServices, exposed through a different
        /// interface.
        /// </summary>
        public ILaserPropertyEditingHelperService LaserPropertyEditingHelperService
        {
            get
            {
                try
                {
                    return editorPanels.ScanImageVM.ScanProjectVM;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public ScanImage ScanImage
        {
            get
            {
                try
                {
                    return editorPanels.ScanImageVM.ScanImage;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public ScanProject ScanProject
        {
            get
            {
                try
                {
                    // The project here is reached through the editor panels' project view model,
                    // while the laser timing and factor properties below read it through
                    // projectServices.
                    return editorPanels.ScanImageVM.ScanProjectVM.ScanProject;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public IxtadorLayer CanvasCurrentLayer
        {
            get
            {
                try
                {
                    return Canvas.CurrentLayer;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The three laser timing values are read from the project settings through projectServices. They throw
        /// if projectServices or its project is null.
        /// </summary>
        public Single LaserModulationDelay
        {
            get
            {
                try
                {
                    return projectServices.ScanProject.ProjectSettings.LaserModulationDelay;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Single LaserPulseSkew
        {
            get
            {
                try
                {
                    return projectServices.ScanProject.ProjectSettings.LaserPulseSkew;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Single LaserOffLag
        {
            get
            {
                try
                {
                    return projectServices.ScanProject.ProjectSettings.LaserOffLag;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Boolean CanAddLayer
        {
            get
            {
                try
                {
                    // The result is always true, so pages are never stopped from adding a layer.
                    return true;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public ISerialNumberServices SerialNumberServices
        {
            get
            {
                try
                {
                    // Same object as LaserPropertyEditingHelperService, typed as the serial-number
                    // service interface.
                    return editorPanels.ScanImageVM.ScanProjectVM;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public ShapeEditingStyle ShapeEditingMode
        {
            get
            {
                try
                {
                    return Canvas.ShapeEditingMode;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The largest value the canvas's value boxes accept, as the canvas's onscreen limit was
        /// last set for the project's factors and the document's unit.
        /// </summary>
        public Single CanvasMaximumLimit
        {
            get
            {
                try
                {
                    return Canvas.Environment.OnscreenValueBoxesMaxValue;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Ixtador.Framework.Unit CanvasDocumentUnit
        {
            get
            {
                try
                {
                    return Canvas.Document.Units;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The project's X factor (scan controller bits per unit), which the pages' line gap
        /// limits are computed from.
        /// </summary>
        public Single DeviceScaleFactor
        {
            get
            {
                try
                {
                    return projectServices.ScanProject.ProjectSettings.XFactor;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public ShapeDocument ShapeDocument
        {
            get
            {
                try
                {
                    return Canvas.Document;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Selects a whole layer, and only when multi selection is off. With multiSelectionEnabled
        /// true the call does nothing, and so does a call while isHandlingCanvasEvent is set.
        /// </summary>
        public void SelectLayer(IxtadorLayer layer, Boolean multiSelectionEnabled)
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    if (!multiSelectionEnabled)
                    {
                        isHandlingCanvasEvent = true;
                        // Shape selection on the canvas and the property page is cleared before
                        // the layer is selected, so the laser properties panel shows the layer
                        // rather than leftover shapes.
                        Canvas.SelectShapes(new IxtadorShape[0]);
                        editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape>());
                        Canvas.SelectLayer(layer);
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                        editorPanels.LaserPropertiesVM.SelectLayer(layer);
                        editorPanels.InvalidateCommands();
                        isHandlingCanvasEvent = false;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, layer, multiSelectionEnabled);
                throw;
            }
        }
        /// <summary>
        /// Single selection replaces the canvas selection with this shape. Multi selection adds it.
        /// In both cases the panels read back what the canvas now holds, while isHandlingCanvasEvent blocks echo
        /// notifications.
        /// </summary>
        public void SelectShape(IxtadorLayer layer, IxtadorShape shape, Boolean multiSelectionEnabled)
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    isHandlingCanvasEvent = true;
                    if (!multiSelectionEnabled)
                    {
                        // In single selection the panels get the requested shape directly, not
                        // Canvas.SelectedShapes.
                        Canvas.SelectShapes(new[] { shape });
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                        editorPanels.LaserPropertiesVM.SelectShapes(new[] { shape });
                        editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape> { shape });
                        editorPanels.InvalidateCommands();
                    }
                    else
                    {
                        // In multi selection the shape is added to the canvas selection, and the
                        // panels then get the whole combined selection read back from the canvas.
                        Canvas.AddToSelectedShapes(shape);
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                        editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                        editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
                        editorPanels.InvalidateCommands();
                    }
                    // The flag is reset only on success. If an exception is thrown it stays true,
                    // and later selection calls are ignored.
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, layer, shape, multiSelectionEnabled);
                throw;
            }
        }
        /// <summary>
        /// Same as SelectShape for a whole list. It also calls jumpPathOverlay.B afterwards.
        /// </summary>
        public void SelectShapes(IxtadorLayer layer, IList<IxtadorShape> shapeList, Boolean multiSelectionEnabled)
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    isHandlingCanvasEvent = true;
                    if (!multiSelectionEnabled)
                    {
                        // Single selection replaces the canvas selection with shapeList, and multi
                        // selection adds shapeList to it.
                        Canvas.SelectShapes(shapeList);
                    }
                    else
                    {
                        Canvas.AddToSelectedShapes(shapeList);
                    }
                    // Unlike SelectShape, both modes feed the panels Canvas.SelectedShapes, so
                    // they show what the canvas actually holds.
                    editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                    editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                    editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
                    editorPanels.InvalidateCommands();
                    jumpPathOverlay.RequestRebuild();
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, layer, shapeList, multiSelectionEnabled);
                throw;
            }
        }
        /// <summary>
        /// In multi selection only this shape leaves the selection. In single selection the whole
        /// selection is cleared, whichever shape was passed.
        /// </summary>
        public void DeselectShape(IxtadorLayer layer, IxtadorShape shape, Boolean multiSelectionEnabled)
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    isHandlingCanvasEvent = true;
                    if (multiSelectionEnabled)
                    {
                        Canvas.RemoveFromSelectedShapes(shape);
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                        editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                        editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
                        editorPanels.InvalidateCommands();
                    }
                    else
                    {
                        // In this branch the laser properties panel is only allowed to show
                        // properties. It is not handed a new selection.
                        Canvas.SelectShapes(new IxtadorShape[0]);
                        editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape>());
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                    }
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, layer, shape, multiSelectionEnabled);
                throw;
            }
        }
        /// <summary>
        /// Works like DeselectShape for a list: multi selection removes shapeList from the
        /// selection, and single selection clears it entirely.
        /// </summary>
        public void DeselectShapes(IxtadorLayer layer, IList<IxtadorShape> shapeList, Boolean multiSelectionEnabled)
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    isHandlingCanvasEvent = true;
                    if (multiSelectionEnabled)
                    {
                        Canvas.RemoveFromSelectedShapes(shapeList);
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                        editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                        editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
                        editorPanels.InvalidateCommands();
                    }
                    else
                    {
                        Canvas.SelectShapes(new IxtadorShape[0]);
                        editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape>());
                        editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                    }
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, layer, shapeList, multiSelectionEnabled);
                throw;
            }
        }
        /// <summary>
        /// Empties the canvas selection and the property page list, under the same re-entrancy
        /// guard as the other selection methods.
        /// </summary>
        public void ClearSelection()
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    isHandlingCanvasEvent = true;
                    Canvas.SelectShapes(new IxtadorShape[0]);
                    editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape>());
                    editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Selects the scan image itself instead of any shape. It clears the shape selection,
        /// deselects everything in the laser properties panel and marks the scan image in the shape
        /// tree.
        /// </summary>
        public void SelectImage()
        {
            try
            {
                if (!isHandlingCanvasEvent)
                {
                    isHandlingCanvasEvent = true;
                    Canvas.SelectShapes(new IxtadorShape[0]);
                    editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape>());
                    editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                    editorPanels.LaserPropertiesVM.DeselectAll();
                    editorPanels.Shape2DTreeVM.SelectScanImage();
                    jumpPathOverlay.RequestRebuild();
                    editorPanels.InvalidateCommands();
                    isHandlingCanvasEvent = false;
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        public String RootName
        {
            get
            {
                try
                {
                    return editorPanels.ScanImageVM.Name;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Passes the clicked history value unchanged to UndoMultiple.
        /// </summary>
        private void OnUndoHistoryClick(Int32 value)
        {
            try
            {
                UndoMultiple(value);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, value);
                throw;
            }
        }
        /// <summary>
        /// Passes the clicked history value unchanged to RedoMultiple.
        /// </summary>
        private void OnRedoHistoryClick(Int32 value)
        {
            try
            {
                RedoMultiple(value);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, value);
                throw;
            }
        }
        /// <summary>
        /// Carries the target list so its instance method Add can be handed to ForEach as a method
        /// group. shapes must be assigned before Add is called, or Add throws.
        /// </summary>
        private sealed class ShapeCollector
        {
            public List<IxtadorShape> shapes;
            public ShapeCollector()
            {
            }
            internal void Add(IxtadorShape shape)
            {
                try
                {
                    shapes.Add(shape);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the toggled tree item so IsOtherShape can serve as a Where predicate. shapeItem
        /// must be set before the filter is used.
        /// </summary>
        private sealed class HiddenShapeFilter
        {
            public ShapeItemViewModel shapeItem;
            public HiddenShapeFilter()
            {
            }
            internal Boolean IsOtherShape(IxtadorShape shape)
            {
                try
                {
                    // A shape passes unless it is the item's own shape under !=, so only the
                    // hidden shape is filtered out.
                    return shape != shapeItem.Shape;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;

using ScanMaster.CadForms;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using ScanMaster.ViewModel;
using A;

namespace ScanMaster.CadForms.Actions
{
  /// <summary>Contains implementation of a action object that optimizes paths</summary>
  class PathOptimizationAction : IAction
  {
    #region Private members

    /// <summary>Interface on the document context required to perform update operations</summary>
    private IActionReceiver _ActionReceiver;

    /// <summary>Current state of the action</summary>
    private ActionState _CurrentState;

    /// <summary>Indication whether complex shapes need to be exploded</summary>
    private bool _ExplodeComplexShapes;

    /// <summary>View used to define the path optimization options</summary>
    private PathOptimizerVM _PathOptimizerView;

    /// <summary>Boundary covered by the selected shapes</summary>
    private IxtadorRectangle _BoundaryRectangle;

    /// <summary>Boundary of the section in which the start location lies</summary>
    private IxtadorRectangle _SectionBoundaryRectangle;

    /// <summary>Start location of the optimized path</summary>
    private IxtadorPoint _StartPoint;

    /// <summary>List of locked layers holding selected shapes</summary>
    private IList<IxtadorLayer> _SelectedLayerList;

    /// <summary>List of shapes selected for path optimization</summary>
    private IList<IxtadorShape> _SelectedList;

    /// <summary>Main form hosting the active editor</summary>
    private IScanProjectContext _MainForm;

    /// <summary>Laser properties of the active scan image</summary>
    private LaserProperties _LaserProperties;

    /// <summary>Current layer of the active editor</summary>
    private IxtadorLayer _CurrentLayer;

    /// <summary>Handlers attached to the action completed event</summary>
    private EventHandler<ActionResultEventArgs> __ActionCompleted;

    #endregion

    #region Constructor

    /// <summary>Create the path optimization action</summary>
    /// <param name="mainForm">Main form hosting the active editor</param>
    public PathOptimizationAction(IScanProjectContext mainForm)
    {
      // Local Declarations
      ScanImageVM editor;

      // Defaults keep the fields usable when no editor is active. The lists stay empty until
      // Initialize fills them.
      _MainForm = mainForm;
      _StartPoint = new IxtadorPoint();
      _BoundaryRectangle = new IxtadorRectangle();
      _SectionBoundaryRectangle = new IxtadorRectangle();
      _SelectedLayerList = new List<IxtadorLayer>();
      _SelectedList = new List<IxtadorShape>();

      // Retrieve the laser properties and the current layer from the active editor
      editor = mainForm.ProjectEditorVM.ActiveEditor as ScanImageVM;
      // Default laser properties are replaced only when the active editor is a ScanImageEditor.
      // Otherwise _CurrentLayer stays null and ReplaceShapesAfterPathOptimizer does nothing.
      _LaserProperties = new LaserProperties();
      if (editor != null)
      {
        _LaserProperties = editor.ScanImage.LaserProperties;
        _CurrentLayer = editor.Canvas.CurrentLayer;
      }
    }

    #endregion

    #region Private methods

    /// <summary>Create a list of PathOptimizerShapeDetail objects for each of the current selected shapes</summary>
    /// <param name="optimizedShapeDetailList">List of shapes accessible by the PathOptimizerShapeDetail wrapper</param>
    /// <param name="shapeProcessedList">List of shapes processed</param>
    /// <param name="layers">List of layers that the action needs to work with</param>
    private void PerformPathOptimizationAlgorithm(IList<PathOptimizerShapeDetail> optimizedShapeDetailList, IList<IxtadorShape> shapeProcessedList, IList<IxtadorLayer> layers)
    {
      // Local Declarations 
      ActionToken actionToken = null;
      IList<IxtadorShape> sequencedShapeList = null;

      // Order matters here. Layers are unlocked before shapes are deleted and re-added, and locked
      // again afterwards, all under one undo token so that a single undo reverts the whole
      // reorder. The completed event and the redraw happen even when the list was too short to
      // optimize.
      try
      {
        // Check whether there is a valid path optimizer to work with
        if (optimizedShapeDetailList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
        {
          // Retrieve the active token as we are going to break this action it means that the action 
          // needs be stored within the same token as the previous actions
          actionToken = _ActionReceiver.UndoRedoStack.IssueNewToken(_ActionReceiver.CanvasId, MJJ.PathOptimizationAction_PathOptimization);

          // UnLock all the layers and assigned newly selectable properties
          UnlockAllLayersBeforeOperation(layers);

          // Get the selected and updated shape list after the path optimizer runs
          sequencedShapeList = PostPathOptimizationAlgorithm(optimizedShapeDetailList);

          // Clear the shape laser properties that are equal to the layer laser properties
          ReplaceShapesAfterPathOptimizer(sequencedShapeList);

          // Activate the available layers as required. Also check whether the layers are locked. 
          // If they are not activate them and we need to move this over to the main undo stack as 
          // well
          CanvasUtil.GetLayerFromUserAndActivateAsRequired(_ActionReceiver, _SelectedList);

          // Locate the delete shapes from the document as it could have a locked layer 
          // unactivated
          _ActionReceiver.DeleteShapes(_SelectedList);

          // Process the shapes added to the document
          _ActionReceiver.AddNewShapes(sequencedShapeList);

          // Add the shape to be processed list
          _ActionReceiver.AddNewShapes(shapeProcessedList);

          // Update the selected shapes accordingly
          _ActionReceiver.ClearSelectedShapes();
          // Both the reordered shapes and the shapes left out of optimization are selected, so the
          // selection covers everything that was added back.
          _ActionReceiver.AddToSelectedShapes(sequencedShapeList);
          _ActionReceiver.AddToSelectedShapes(shapeProcessedList);

          // Invalidate drawing on the view level
          _ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

          // Return the activated virgin layers back to the locked stage, only restore the layers
          // that were locked earlier
          RestoreAllVirginLayersAfterOperation(layers);

          // Return the token
          _ActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        // Indicate that the view needs to be re-drawn again
        _ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

        // Because the action has now completed we need to make sure that the top layer component
        // can get to know that it can get as a return value
        if (__ActionCompleted != null)
        {
          // Raise the event accordingly
          __ActionCompleted(this, new ActionResultEventArgs());
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, optimizedShapeDetailList, shapeProcessedList, layers, actionToken, sequencedShapeList);
        throw;
      }
    }

    /// <summary>Clear the laser properties of the shapes that are equal to the laser properties of the current layer</summary>
    /// <param name="shapeList">List of shapes to work on</param>
    private void ReplaceShapesAfterPathOptimizer(IList<IxtadorShape> shapeList)
    {
      // Local Declarations
      LaserProperties layerLaserProperties = null;

      // A shape whose laser settings match the current layer's has them set to null, so it follows
      // the layer instead of holding its own copy. Nothing changes when there is no current layer.
      try
      {
        // Only applicable when there is a current layer
        if (_CurrentLayer != null)
        {
          // Get the laser properties of the current layer
          layerLaserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(_CurrentLayer, _LaserProperties);

          foreach (IxtadorShape shape in shapeList)
          {
            // Let the shape inherit the layer laser properties if they are the same
            if (LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape).AreEqualLaserProperties(layerLaserProperties))
            {
              LaserPropertiesUtilityFunctions.SetShapeLaserProperties(shape, (LaserProperties)null);
            }
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shapeList, layerLaserProperties);
        throw;
      }
    }

    /// <summary>Optimize the path within the single selected shape</summary>
    /// <param name="layers">List of layers that the action needs to work with</param>
    private void PerformSingleShapePathOptimization(IList<IxtadorLayer> layers)
    {
      // Local Declarations
      IxtadorShape shape = null;
      IxtadorShape originalShape = null;
      ActionToken actionToken = null;
      ICommand command = null;

      // The clone taken before re-sequencing holds the undo state. The token is issued after the
      // change and records it as a property change of this one shape.
      try
      {
        // Only handle the case of a single selected shape
        if (_SelectedList.Count == 1)
        {
          shape = _SelectedList[0];

          // Keep a copy of the shape for the undo operation
          originalShape = shape.Clone();

          // UnLock all the layers
          UnlockAllLayersBeforeOperation(layers);

          // Re-sequence the content of the shape
          PostPathOptimizationAlgorithm(shape);

          // Record the change as a property change of the shape
          actionToken = _ActionReceiver.UndoRedoStack.IssueNewToken(_ActionReceiver.CanvasId, MJJ.PathOptimizationAction_PathOptimization);
          command = CreatePropertyChangeCommand(originalShape, shape);
          _ActionReceiver.ShapePropertyChanged(shape);
          actionToken.AddCommand(command);

          // Update the selected shapes accordingly
          _ActionReceiver.ClearSelectedShapes();
          _ActionReceiver.AddToSelectedShapes(shape);

          // Invalidate drawing on the view level
          _ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

          // Return the layers back to the locked stage
          RestoreAllVirginLayersAfterOperation(layers);

          // Return the token
          _ActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        // Indicate that the view needs to be re-drawn again
        _ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

        // Indicate that the action has completed
        if (__ActionCompleted != null)
        {
          __ActionCompleted(this, new ActionResultEventArgs());
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, layers, shape, originalShape, actionToken, command);
        throw;
      }
    }

    /// <summary>Create the command that records a change on the shape properties</summary>
    /// <param name="originalShape">Shape before the change</param>
    /// <param name="shape">Shape after the change</param>
    /// <returns>Property change command, null if the shape is not in the document</returns>
    private ICommand CreatePropertyChangeCommand(IxtadorShape originalShape, IxtadorShape shape)
    {
      // Local Declarations
      CompositeIndex index = null;

      try
      {
        // Locate the shape within the document
        index = new ShapeCompositeIndexSearcher(_ActionReceiver.Document).FindShapeIndex(shape);
        if (index != null)
        {
          // The command needs the shape's layer and position so that undo can restore the shape in
          // place. Null is returned when the shape is not found in the document.
          return new ShapePropertyChangeCmd(_ActionReceiver.UndoRedoTargetDocumentId, shape, originalShape, index.ShapeIndex, index.LayerIndex);
        }

        return null;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, originalShape, shape, index);
        throw;
      }
    }

    /// <summary>Lock the layers again after the operation</summary>
    /// <param name="layers">List of layers to lock</param>
    private static void RestoreAllVirginLayersAfterOperation(IList<IxtadorLayer> layers)
    {
      try
      {
        foreach (IxtadorLayer layer in layers)
        {
          // Only the Locked bit is set, so other layer flags keep their values. The list holds
          // only layers that were found locked, so no other layer gets locked.
          layer.LayerFlag |= IxtadorLayerFlags.Locked;
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, layers);
        throw;
      }
    }

    /// <summary>Unlock the layers before the operation</summary>
    /// <param name="layers">List of layers to unlock</param>
    private static void UnlockAllLayersBeforeOperation(IList<IxtadorLayer> layers)
    {
      try
      {
        foreach (IxtadorLayer layer in layers)
        {
          // Only the Locked bit is cleared, so other layer flags keep their values.
          layer.LayerFlag &= ~IxtadorLayerFlags.Locked;
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, layers);
        throw;
      }
    }

    /// <summary>Determine whether any of the selected shapes lies within a locked layer</summary>
    /// <param name="layers">List that receives the locked layers</param>
    /// <returns>Indication whether a selected shape lies within a locked layer</returns>
    private bool DetermineShapesInLockedLayers(IList<IxtadorLayer> layers)
    {
      // Local Declarations
      bool isLocked = false;
      ShapeDocument document = null;
      ShapeCompositeIndexSearcher searcher = null;
      bool isShapeLocked = false;
      CompositeIndex index = null;
      int layerIndex = 0;

      try
      {
        document = _ActionReceiver.Document;
        searcher = new ShapeCompositeIndexSearcher(document);

        foreach (IxtadorShape shape in _SelectedList)
        {
          isShapeLocked = false;

          // Locate the layer of the shape
          index = searcher.FindShapeIndex(shape);
          if (index != null)
          {
            layerIndex = index.LayerIndex;

            // Check whether the layer is locked
            if ((document.LayerList[layerIndex].LayerFlag & IxtadorLayerFlags.Locked) != 0)
            {
              isShapeLocked = true;
              // A layer is added once for each selected shape on it, so it can appear more than
              // once. Setting or clearing the Locked bit again has no further effect.
              layers.Add(document.LayerList[layerIndex]);
            }
          }

          // Scanning continues after the first match so that every locked layer gets collected.
          isLocked |= isShapeLocked;
        }

        return isLocked;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, layers, isLocked, document, searcher, isShapeLocked, index, layerIndex);
        throw;
      }
    }

    /// <summary>Complete the action without performing any optimization</summary>
    private void CompleteAction()
    {
      try
      {
        _CurrentState = ActionState.Terminated;

        // Update the Idle state and view of the document
        _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

        if (__ActionCompleted != null)
        {
          __ActionCompleted(this, new ActionResultEventArgs(AppConstants.FALSE));
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this);
        throw;
      }
    }

    /// <summary>Store the selected shapes that take part in the path optimization</summary>
    private void UpdateShapeListForPathOptimizer()
    {
      try
      {
        // The list is cleared first so that repeated calls do not accumulate shapes.
        _SelectedList.Clear();

        foreach (IxtadorShape shape in _ActionReceiver.SelectedShapes)
        {
          // Skip locked shapes
          if ((shape.ShapeFlag & IxtadorShapeFlags.Locked) == 0)
          {
            // Groups that skip marking are left out
            if (shape.ShapeType == IxtadorShapeType.Group)
            {
              // Groups carrying a skip-marking property are left out. Locked shapes have
              // already been skipped above.
              if (ShapeSupportiveExtensions.GetSkipMarkingProperty(shape) == null)
              {
                _SelectedList.Add(shape);
              }
            }
            else
            {
              _SelectedList.Add(shape);
            }
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this);
        throw;
      }
    }

    /// <summary>Recalculate the start location when the view changes it</summary>
    private void PathOptimizerView_StartLocationChanged(object sender, EventArgs e)
    {
      // Local Declarations
      SortDirection sortDirection = SortDirection.LeftToRight;
      float tolerancePercentage = 0.0f;

      try
      {
        if (_PathOptimizerView != null)
        {
          // Use the entire area unless a localized optimization is requested
          sortDirection = SortDirection.LeftToRight;
          // At 100 percent the section covers the whole boundary. This is used when localized
          // optimization is off.
          tolerancePercentage = 100.0f;
          if (_PathOptimizerView.IsLocalizePathOptimizationUse)
          {
            sortDirection = _PathOptimizerView.SortDirection;
            tolerancePercentage = _PathOptimizerView.TolerancePercentage;
          }

          if (_PathOptimizerView.IsManualStartLocation)
          {
            // Take the start location entered by the user
            ShapeUtil.CalculateSectionBoundary(_BoundaryRectangle, tolerancePercentage, sortDirection, _SectionBoundaryRectangle);
            // With a manual start, the section is still recalculated for drawing, but the start
            // point comes from the dialog values.
            _StartPoint = new IxtadorPoint(_PathOptimizerView.StartLocationX, _PathOptimizerView.StartLocationY);
          }
          else
          {
            // Calculate the start location and show it in the view
            _StartPoint = ShapeUtil.CalculateStartLocation(_BoundaryRectangle, tolerancePercentage, sortDirection, _PathOptimizerView.StartPositionType, _SectionBoundaryRectangle);
            // The dialog is refreshed only when a start location was found. A null start point
            // also stops Draw from showing the marker.
            if (_StartPoint != null)
            {
              _PathOptimizerView.RefreshStartLocationUI(_StartPoint.X, _StartPoint.Y);
            }
          }
        }

        _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, AppConstants.IDLE_STATE);
      }
      catch (Exception exception)
      {
        LogFile.Error.Output(exception, this, sender, e, sortDirection, tolerancePercentage);
        throw;
      }
    }

    /// <summary>Perform the path optimization once the user confirmed the values</summary>
    private void PathOptimizerView_ValueEntered(object sender, EventArgs e)
    {
      // Local Declarations
      IList<PathOptimizerShapeDetail> optimizedList = null;
      IList<IxtadorShape> processedShapeList = null;
      IList<PathOptimizerShapeDetail> shapeDetailList = null;
      int index = 0;
      IxtadorShape shape = null;
      IxtadorShape reversedShape = null;

      try
      {
        // Close the view without completing the action
        _CurrentState = ActionState.Terminated;
        // The state is set to Terminated before closing, so the Closed handler, which acts only in
        // ViewActive, does not report a cancel.
        _PathOptimizerView.CloseWindow();
        _CurrentState = ActionState.Terminated;

        // This value is read before the shapes are prepared, because both preparation and group
        // redraw use it.
        _ExplodeComplexShapes = _PathOptimizerView.ExplodeComplexShapes;

        // A single shape is optimized within itself
        if (_SelectedList.Count == 1)
        {
          // A single selected shape is re-sequenced within itself instead of being reordered among
          // other shapes.
          PerformSingleShapePathOptimization(_SelectedLayerList);
          return;
        }

        processedShapeList = new List<IxtadorShape>();
        shapeDetailList = new List<PathOptimizerShapeDetail>();
        // Shapes that preparation cannot turn into path entries go into processedShapeList and are
        // added back to the document unchanged.
        PrepareShapesForProcessing(shapeDetailList, processedShapeList);

        // Run the path optimization algorithm accordingly
        if (_PathOptimizerView.IsLocalizePathOptimizationUse)
        {
          optimizedList = PathOptimizer.FindClosestPath(shapeDetailList, _PathOptimizerView.TolerancePercentage, _PathOptimizerView.SortDirection, _StartPoint);
        }
        else
        {
          optimizedList = PathOptimizer.FindClosestPath(shapeDetailList, _StartPoint);
        }

        // Replace the shapes that need to be run in reverse
        for (index = AppConstants.MIN_INDEX; index < optimizedList.Count; index++)
        {
          shape = optimizedList[index].Shape;
          if (optimizedList[index].ShapeReversed)
          {
            // The reversed shape replaces the entry only when ReverseShape returns one. Otherwise
            // the entry keeps its original shape.
            reversedShape = ShapeGeometryUtil.ReverseShape(shape);
            if (reversedShape != null)
            {
              optimizedList[index].Shape = reversedShape;
            }
          }
        }

        PerformPathOptimizationAlgorithm(optimizedList, processedShapeList, _SelectedLayerList);
      }
      catch (Exception exception)
      {
        LogFile.Error.Output(exception, this, sender, e, optimizedList, processedShapeList, shapeDetailList, index, shape, reversedShape);
        throw;
      }
    }

    /// <summary>Cancel the action when the view is terminated</summary>
    private void PathOptimizerView_Terminated(object sender, EventArgs e)
    {
      try
      {
        _CurrentState = ActionState.Terminated;
        // The dialog itself requests termination, so the action reports an unsuccessful result.
        _PathOptimizerView.CloseWindow();
        _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

        if (__ActionCompleted != null)
        {
          __ActionCompleted(this, new ActionResultEventArgs(AppConstants.FALSE));
        }
      }
      catch (Exception exception)
      {
        LogFile.Error.Output(exception, this, sender, e);
        throw;
      }
    }

    /// <summary>Cancel the action when the view is closed while still active</summary>
    private void PathOptimizerView_Closed(object sender, EventArgs e)
    {
      try
      {
        // This acts only while the view is active, so a close after confirming or pressing Escape
        // does not raise a second completion.
        if (_CurrentState == ActionState.ViewActive)
        {
          _CurrentState = ActionState.Terminated;
          _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

          if (__ActionCompleted != null)
          {
            __ActionCompleted(this, new ActionResultEventArgs(AppConstants.FALSE));
          }
        }
      }
      catch (Exception exception)
      {
        LogFile.Error.Output(exception, this, sender, e);
        throw;
      }
    }

    /// <summary>Prepare the selected shapes for processing by the path optimizer</summary>
    /// <param name="shapeDetailList">List of detailed shapes</param>
    /// <param name="processedShapeList">List of shapes that are not part of the optimization</param>
    private void PrepareShapesForProcessing(IList<PathOptimizerShapeDetail> shapeDetailList, IList<IxtadorShape> processedShapeList)
    {
      // Local Declarations
      ShapeCompositeIndexSearcher searcher = null;

      try
      {
        searcher = new ShapeCompositeIndexSearcher(_ActionReceiver.Document);

        if (!_PathOptimizerView.IsLocalizePathOptimizationUse)
        {
          foreach (IxtadorShape shape in _SelectedList)
          {
            ShapeGeometryUtil.CollectPathOptimizerDetails(GetShapeForProcessing(shape, searcher), _ActionReceiver.Document.Units, _ExplodeComplexShapes, shapeDetailList, processedShapeList);
          }
        }
        else
        {
          foreach (IxtadorShape shape in _SelectedList)
          {
            // Drill shapes are sorted in the requested direction
            if (shape.ShapeType == DrillShape.DrillShapeType)
            {
              // In localized mode, drill shapes take their corner points from the sort direction
              // instead of going through the general preparation.
              PrepareDrillShapeForProcessing((DrillShape)GetShapeForProcessing(shape, searcher), _PathOptimizerView.SortDirection, shapeDetailList, processedShapeList);
            }
            else
            {
              ShapeGeometryUtil.CollectPathOptimizerDetails(GetShapeForProcessing(shape, searcher), _ActionReceiver.Document.Units, _ExplodeComplexShapes, shapeDetailList, processedShapeList);
            }
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shapeDetailList, processedShapeList, searcher);
        throw;
      }
    }

    /// <summary>Get the shape that is handed over to the path optimizer</summary>
    /// <param name="shape">Selected shape</param>
    /// <param name="searcher">Searcher used to locate the shape within the document</param>
    /// <returns>Shape to process</returns>
    private IxtadorShape GetShapeForProcessing(IxtadorShape shape, ShapeCompositeIndexSearcher searcher)
    {
      try
      {
        return ShapeGeometryUtil.CloneShapeWithLaserProperties(shape, searcher, _LaserProperties, _ActionReceiver.Document);
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shape, searcher);
        throw;
      }
    }

    /// <summary>Create a list of shapes that the path optimizer insert into the optimized path list having the shape substituted</summary>
    /// <param name="pathOptimizerShapeDetailList">List of detailed sequenced objects</param>
    /// <returns>List of shape having its content substituted os path optimizer based on the detailed objects. The
    /// path optimizers needs to be marked back again</returns>
    private IList<IxtadorShape> PostPathOptimizationAlgorithm(IList<PathOptimizerShapeDetail> pathOptimizerShapeDetailList)
    {
      // Local Declarations 
      List<IxtadorShape> sequencedShapeList = null;
      IList<IxtadorRectangle> boundaryRectangleList = null;
      IxtadorPoint startPoint = null;
      IxtadorRectangle boundary = null;
      int index = 0;
      IxtadorShape shape = null;
      try
      {
        sequencedShapeList = new List<IxtadorShape>();
        boundaryRectangleList = null;

        // Need to calculate boundary list if applicable
        if (_PathOptimizerView.IsLocalizePathOptimizationUse)
        {
          // Sections are computed from the boundary of all selected shapes, which is the same area
          // used for the start location.
          boundary = new IxtadorRectangle();

          // Check whether the boundary was properly calculated
          if (ShapeUtil.Boundary(_SelectedList,boundary))
          {
            // Get the boundary list for the rectangle area
            boundaryRectangleList = ShapeUtil.GetBoundaryList(boundary, _PathOptimizerView.TolerancePercentage, _PathOptimizerView.SortDirection);
          }
        }

        // Create a copy of the starting point as required
        startPoint = null;
        // The redraw helpers get a copy, so _StartPoint, which Draw still renders, is not handed
        // to them.
        if (_StartPoint != null)
        {
          startPoint = new IxtadorPoint();

          // Just do a copy on it
          startPoint.Copy(_StartPoint);
        }

        // Rather do a break down here and then insert the points as requried
        for (index = AppConstants.MIN_INDEX; index < pathOptimizerShapeDetailList.Count; index++)
        {
          // Extend for each of the shape
          shape = pathOptimizerShapeDetailList[index].Shape;

          // Check whether the shape is a drill shape and the drill point need to be re-organized
          if (shape.ShapeType == DrillShape.DrillShapeType)
          {
            // Drill points inside the shape are re-sequenced starting from where the previous
            // shape ended.
            ReDrawDrillShape((DrillShape)shape, startPoint, boundaryRectangleList);
          }
          // Check whether the shape is a group shape
          else if (shape.ShapeType == IxtadorShapeType.Group)
          {
            // Represent this as a group shape
            ReDrawCompoundShape((IxtadorGroup)shape, startPoint, boundaryRectangleList);
          }

          // Get the list shape associated with this object
          sequencedShapeList.Add(shape);

          // Create a copy on the end point on the optimized list for the next
          // shape so that we can use it as starting point
          startPoint = new IxtadorPoint();

          // Determine what the end point for a object into the start point
          DetermineShapeEndPoint(pathOptimizerShapeDetailList[index], startPoint);
        }

        // Return the points sequenced accordingly
        return sequencedShapeList;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, pathOptimizerShapeDetailList, sequencedShapeList, boundaryRectangleList, startPoint, boundary, index, shape);
        throw;
      }
    }

    /// <summary>Define a single shape having the path optimizer mechanism associated with it</summary>
    /// <param name="shape">Shape that the path optimizer is defined</param>
    private void PostPathOptimizationAlgorithm(IxtadorShape shape)
    {
      // Local Declarations
      IList<IxtadorRectangle> boundaryRectangleList = null;
      IxtadorPoint startPoint = null;
      IxtadorRectangle boundary = null;

      try
      {
        boundaryRectangleList = null;

        // Need to calculate boundary list if applicable
        if (_PathOptimizerView.IsLocalizePathOptimizationUse)
        {
          boundary = new IxtadorRectangle();

          // Check whether the boundary was properly calculated
          if (ShapeUtil.Boundary(_SelectedList,boundary))
          {
            // Get the boundary list for the rectangle area
            boundaryRectangleList = ShapeUtil.GetBoundaryList(boundary, _PathOptimizerView.TolerancePercentage, _PathOptimizerView.SortDirection);
          }
        }

        // Create a copy of the starting point as required
        startPoint = null;
        if (_StartPoint != null)
        {
          startPoint = new IxtadorPoint();

          // Just do a copy on it
          startPoint.Copy(_StartPoint);
        }

        // Refresh the line
        if (shape.ShapeType == DrillShape.DrillShapeType)
        {
          ReDrawDrillShape((DrillShape)shape, startPoint, boundaryRectangleList);
        }
        // Check whether the shape is a group shape
        else if (shape.ShapeType == IxtadorShapeType.Group)
        {
          // Represent this as a group shape
          ReDrawCompoundShape((IxtadorGroup)shape, startPoint, boundaryRectangleList);
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shape, boundaryRectangleList, startPoint, boundary);
        throw;
      }
    }

    /// <summary>Prepare the shape to have path optimizer functionality</summary>
    /// <param name="shape">Shape that need to be optimized</param>
    /// <param name="sortDirection">Direction in which to sort the path optimizer</param>
    /// <param name="shapeDetailList">List of detailed shapes</param>
    /// <param name="processedShapeList">List of shapes that are not part of the optimization</param>
    private static void PrepareDrillShapeForProcessing(DrillShape shape, SortDirection sortDirection, IList<PathOptimizerShapeDetail> shapeDetailList, IList<IxtadorShape> processedShapeList)
    {
      // Local Declaration
      IxtadorPoint endPoint = null;
      IxtadorPoint startPoint = null;

      try
      {
        endPoint = new IxtadorPoint();
        startPoint = new IxtadorPoint();

        // A drill shape without a valid boundary is not optimized and is passed on unchanged
        // through processedShapeList.
        if (DetermineStartAndEndPoint(shape, sortDirection, endPoint, startPoint))
        {
          // Create a right edge point
          shapeDetailList.Add(new PathOptimizerShapeDetail(shape, endPoint, startPoint, false));
        }
        else
        {
          // Add the shape to the processed shape list
          processedShapeList.Add(shape);
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, shape, sortDirection, shapeDetailList, processedShapeList, endPoint, startPoint);
        throw;
      }
    }

    /// <summary>Determine the initial start and end point based on the shape sort direction</summary>
    /// <param name="shape">Drill shape that is under custody</param>
    /// <param name="sortDirection">Direction in which to sort the start and end point</param>
    /// <param name="startPoint">Calculated start point based on the sort direction</param>
    /// <param name="endPoint">Calculate end point based on the sort direction</param>
    /// <returns>Indication whether the calculation was applicable on the shape</returns>
    private static bool DetermineStartAndEndPoint(DrillShape shape, SortDirection sortDirection, IxtadorPoint startPoint, IxtadorPoint endPoint)
    {
      // Local Declaration
      bool isHandled = false;
      IxtadorRectangle boundary = null;
      IxtadorPoint cornerPoint1 = null;
      IxtadorPoint cornerPoint2 = null;
      try
      {
        // The two points are opposite corners of the bounding box, chosen by the sort direction.
        // For example, a box from (0,0) to (10,5) gives (0,5) and (10,0) for BottomLeft. A
        // direction not listed leaves both points unchanged but still reports success.
        isHandled = false;
        boundary = new IxtadorRectangle();

        // Check whether the shapes boundary is proper
        if (shape.Boundary(boundary))
        {
          // Get the corner points for the shapes
          cornerPoint1 = boundary.LowerLeftPoint;
          cornerPoint2 = boundary.UpperRightPoint;

          // Based on the sort direction defined by the user
          switch (sortDirection)
          {
            case SortDirection.LeftToRight:
              {
                startPoint.Copy(cornerPoint1);
                endPoint.Copy(cornerPoint2);
                break;
              }

            case SortDirection.RightToLeft:
              {
                startPoint.Copy(cornerPoint2);
                endPoint.Copy(cornerPoint1);
                break;
              }

            case SortDirection.TopToBottom:
              {
                startPoint.Copy(cornerPoint1.X, cornerPoint2.Y);
                endPoint.Copy(cornerPoint2.X, cornerPoint1.Y);
                break;
              }

            case SortDirection.BottomToTop:
              {
                startPoint.Copy(cornerPoint2.X, cornerPoint1.Y);
                endPoint.Copy(cornerPoint1.X, cornerPoint2.Y);
                break;
              }
          }

          // Indicate that the calculation was successful
          isHandled = AppConstants.TRUE;
        }

        // Assign the default values as required
        return isHandled;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, shape, sortDirection, startPoint, endPoint, isHandled, boundary, cornerPoint1, cornerPoint2);
        throw;
      }
    }

    /// <summary>Draw a drill shape for the selected drill shape that has been sequenced</summary>
    /// <param name="shape">Drill shape that the modification take place on</param>
    /// <param name="startPoint">Predefined drill shape start point</param>
    /// <param name="boundaryList">List of boundaries for a given area</param>
    private void ReDrawDrillShape(DrillShape shape, IxtadorPoint startPoint, IList<IxtadorRectangle> boundaryList)
    {
      // Local Declaration 
      PagedList<DrillPoint> pointList = null;
      Matrix matrix = null;
      IList<PathOptimizerShapeDetail> shapeDetailList = null;
      IxtadorPoint shapeStartPoint = null;
      IxtadorPoint shapeEndPoint = null;
      List<IxtadorPoint> startPointList = null;
      IList<PathOptimizerShapeDetail> optimizedList = null;
      IxtadorRectangle boundary = null;
      int index = 0;
      DrillPointShape pointShape = null;
      DrillPoint drillPoint = null;
      PathOptimizerShapeDetail detailShape = null;

      try
      {
        // Get the drill point list
        pointList = shape.DrillPointList;

        // Check whether the point list is greater than one
        if (pointList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
        {
          // Calculate transformation matrix applied on the entire group of shapes
          matrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(shape);

          // Prepare a list of point shape detail
          shapeDetailList = new List<PathOptimizerShapeDetail>();
          shapeStartPoint = new IxtadorPoint();
          shapeEndPoint = new IxtadorPoint();
          // These start points later give the bounding box of all drill points, which the
          // sectioned search needs.
          startPointList = new List<IxtadorPoint>();

          // Send all of them for processing
          foreach (DrillPoint point in pointList)
          {
            //  Convert this to a drill point shape
            pointShape = new DrillPointShape(point);

            // Create a new detail object for the shape object
            detailShape = new PathOptimizerShapeDetail();

            // Set the shape value as required
            detailShape.Shape = pointShape;

            // Update the reversed value
            detailShape.ShapeCanReversible = AppConstants.FALSE;

            // Setup the whole point bounding box correctly
            PrepareDrillPointForBoundingCondition(point, matrix, shapeStartPoint, shapeEndPoint);

            // Update the start point and end point values
            detailShape.StartPoint = shapeStartPoint.Clone();
            // Clones are stored because shapeStartPoint and shapeEndPoint are reused and
            // overwritten for every drill point in the loop.
            detailShape.EndPoint = shapeEndPoint.Clone();

            // Add the shape to the detailed list
            shapeDetailList.Add(detailShape);

            // Now add this result to the point list
            startPointList.Add(shapeStartPoint.Clone());
          }

          // Dispose the matrix as it is not required anymore by us
          matrix.Dispose();

          // Send this point list for further path optimization
          optimizedList = null;

          // Need to calculate boundary list if applicable
          if (boundaryList != null)
          {
            // Sectioned search runs only when a boundary list was passed in and the drill points
            // give a valid bounding box. Otherwise optimizedList stays null and the shape is left
            // as it was.
            boundary = new IxtadorRectangle();

            // Check whether the boundary was properly calculated
            if (DetermineBoundaryPoint(startPointList, boundary))
            {
              // Run the path optimization algorithm accordingly
              optimizedList = PathOptimizer.FindClosestPath(shapeDetailList, boundaryList, boundary, _PathOptimizerView.TolerancePercentage, _PathOptimizerView.SortDirection, startPoint);
            }
          }
          // Check whether we can carry out the optimization
          else
          {
            // Perform a full Path Optimization
            optimizedList = PathOptimizer.FindClosestPath(shapeDetailList, startPoint);
          }

          // We need to update the underlying original shape if the path optimization algorithm
          // is proper
          if (optimizedList != null)
          {
            // Update the contents of the local shape point list as required
            if (optimizedList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
            {
              // Remove points from the original point list
              shape.DrillPointList.Clear();

              // Run through and update the values in the point list
              for (index = AppConstants.MIN_INDEX; index < optimizedList.Count; index++)
              {
                // Get the point shape from the detailed object
                pointShape = optimizedList[index].Shape as DrillPointShape;

                // Check whether the shape is proper
                if (pointShape != null)
                {
                  // Update the value accordingly
                  drillPoint = pointShape.Point;
                  // The point list is rebuilt in optimized order. Entries whose shape is not a
                  // DrillPointShape are not added back, and only X, Y, Z and Radius are carried
                  // over.
                  shape.AddPoint(drillPoint.X, drillPoint.Y, drillPoint.Z, drillPoint.Radius);
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shape, startPoint, boundaryList, pointList, matrix, shapeDetailList, shapeStartPoint, shapeEndPoint, startPointList, optimizedList, boundary, index, pointShape, drillPoint, detailShape);
        throw;
      }
    }

    /// <summary>Determine the boundary covered by the entire point collection</summary>
    /// <param name="pointList">List of points to determine the boundary for</param>
    /// <param name="boundary">Boundary that being covered by the entire point collection</param>
    /// <returns>Indication whether a valid boundary was found</returns>
    private static bool DetermineBoundaryPoint(List<IxtadorPoint> pointList, IxtadorRectangle boundary)
    {
      // Local Declarations
      float minimumX = 0.0f;
      float minimumY = 0.0f;
      float maximumX = 0.0f;
      float maximumY = 0.0f;

      try
      {
        // The bounds start at the opposite extremes so the first point sets all four values. With
        // an empty list they stay at the extremes and the method reports no boundary.
        minimumX = float.MaxValue;
        minimumY = float.MaxValue;
        maximumX = float.MinValue;
        maximumY = float.MinValue;

        // Run through the list of Points to look for minimum and maximum points
        foreach (IxtadorPoint point in pointList)
        {
          // Check whether the X is the lowest so far
          if (point.X < minimumX)
          {
            minimumX = point.X;
          }

          // Check whether the Y is the smallest so far
          if (point.Y < minimumY)
          {
            minimumY = point.Y;
          }

          // Check whether the X is the greater so far
          if (point.X > maximumX)
          {
            maximumX = point.X;
          }

          // Check whether the Y is the largest so far
          if (point.Y > maximumY)
          {
            maximumY = point.Y;
          }
        }

        // Only extend the boundary if the boundary is valid
        if (minimumX != float.MaxValue && minimumY != float.MaxValue && maximumX != float.MinValue && maximumY != float.MinValue)
        {
          // This is reached only when at least one point was seen. A single point gives a
          // zero-size boundary; for example, (3,4) sets both corners to (3,4).
          boundary.LowerLeftPoint.X = minimumX;
          boundary.LowerLeftPoint.Y = minimumY;
          boundary.UpperRightPoint.X = maximumX;
          boundary.UpperRightPoint.Y = maximumY;

          // A valid boundary was achieved
          return AppConstants.TRUE;
        }

        // All other values need to be default to FALSE
        return AppConstants.FALSE;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, pointList, boundary, minimumX, minimumY, maximumX, maximumY);
        throw;
      }
    }

    /// <summary>Prepare the drill point inside a shape for processing by the path optimizer algorithm</summary>
    /// <param name="point">Point in question</param>
    /// <param name="matrix">Matrix associated with the assembly</param>
    /// <param name="startPoint">Indicate the starting point to work on</param>
    /// <param name="endPoint">Indicate the end point to work on</param>
    private void PrepareDrillPointForBoundingCondition(DrillPoint point, Matrix matrix, IxtadorPoint startPoint, IxtadorPoint endPoint)
    {
      // Local Declarations
      IxtadorPoint ixtadorCoordinate = null;
      float pointRadius = 0.0f;

      try
      {
        // Create a ixtador coordinate point to work on
        ixtadorCoordinate = point.Clone();
        // The drill point is transformed by the shape's matrix so that it is compared in document
        // coordinates, the same space as the start point given to the optimizer.
        ixtadorCoordinate.Transform(matrix);

        // Point x coordinate
        pointRadius = 2.0f;

        // Copy the points
        startPoint.Copy(ixtadorCoordinate.X + pointRadius, ixtadorCoordinate.Y);
        // Start and end are set to the same location, so a drill point has no direction of travel.
        endPoint.Copy(ixtadorCoordinate.X + pointRadius, ixtadorCoordinate.Y);
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, point, matrix, startPoint, endPoint, ixtadorCoordinate, pointRadius);
        throw;
      }
    }

    /// <summary>Determine the shape end point</summary>
    /// <param name="shapeDetail">Shape details through which to evaluate the end point</param>
    /// <param name="endPoint">End point found</param>
    private void DetermineShapeEndPoint(PathOptimizerShapeDetail shapeDetail, IxtadorPoint endPoint)
    {
      // Local Declarations
      IxtadorShape shape = null;
      DrillShape drillShape = null;
      PagedList<DrillPoint> pointList = null;
      Matrix matrix = null;
      IxtadorPoint point = null;
      IxtadorPoint ixtadorPoint = null;

      try
      {
        shape = shapeDetail.Shape;

        // Determine the shape indentation accordingly
        if (shape.ShapeType == DrillShape.DrillShapeType)
        {
          // Convert this to a drill shape
          drillShape = (DrillShape)shape;

          // Determine the end point through an alternate route
          pointList = drillShape.DrillPointList;

          // Check whether the point list is valid
          if (pointList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
          {
            // Get the transformation matrix
            matrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);

            // The last drill point marks where the head stops, because ReDrawDrillShape has
            // already rebuilt the list in path order. It is transformed into document coordinates
            // so that the next shape starts from that location.
            point = pointList[pointList.Count - AppConstants.ONE_INDEX_OFFSET].Clone();
            point.Transform(matrix);

            // Release the matrix
            matrix.Dispose();

            // Perform the copy operation here
            endPoint.Copy(point);
          }
        }
        // All other shapes use the end point of the detail
        else
        {
          // Retrieve the end point by the same token as a normal shape point
          endPoint.Copy(shapeDetail.EndPoint);
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shapeDetail, endPoint, shape, drillShape, pointList, matrix, point, ixtadorPoint);
        throw;
      }
    }

    /// <summary>Draw a compound representation of an updated shape group</summary>
    /// <param name="shape">Group shape that the representation is done accordingly</param>
    /// <param name="startPoint">Predefined start point</param>
    /// <param name="boundaryList">List of boundaries for an area</param>
    private void ReDrawCompoundShape(IxtadorGroup shape, IxtadorPoint startPoint, IList<IxtadorRectangle> boundaryList)
    {
      // Local Declaration 
      IList<IxtadorShape> shapeList = null;
      IList<PathOptimizerShapeDetail> shapeDetailList = null;
      IList<IxtadorShape> processingShapeList = null;
      List<IxtadorPoint> allStartPointList = null;
      IList<PathOptimizerShapeDetail> optimizedList = null;
      IxtadorRectangle boundary = null;
      int index = 0;
      IxtadorShape shapeObject = null;
      try
      {
        shapeList = shape.ShapeList;

        // Check whether the shape list is proper
        if (shapeList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
        {
          // Prepare a list of point shape detail
          shapeDetailList = new List<PathOptimizerShapeDetail>();
          processingShapeList = new List<IxtadorShape>();
          allStartPointList = new List<IxtadorPoint>();

          // Send a copy of all the objects for processing. We are doing a complete
          // clone copy because contents in the group should not be disturbed
          foreach (IxtadorShape partialShape in shapeList)
          {
            // Every member is cloned before preparation. If the optimizer yields nothing, the
            // group keeps its original members untouched.
            ShapeGeometryUtil.CollectPathOptimizerDetails(partialShape.Clone(), _ActionReceiver.Document.Units, _ExplodeComplexShapes, shapeDetailList, processingShapeList);
          }

          // Send this point list for further path optimization
          optimizedList = null;

          // Need to calculate boundary list if applicable
          if (boundaryList != null)
          {
            boundary = new IxtadorRectangle();

            // Check whether the boundary was properly calculated
            if (DetermineBoundaryPoint(allStartPointList, boundary))
            {
              // Perform a complete Path Optimization
              optimizedList = PathOptimizer.FindClosestPath(shapeDetailList, boundaryList, boundary, _PathOptimizerView.TolerancePercentage, _PathOptimizerView.SortDirection, startPoint);
            }
          }
          // Check whether we can carry out the optimization
          else
          {
            // Perform a full Path Optimization
            optimizedList = PathOptimizer.FindClosestPath(shapeDetailList, startPoint);
          }

          // The group is cleared and refilled only when the optimizer returned a list. Only the
          // shapes in that list are put back into the group.
          if (optimizedList != null)
          {
            // Update the contents of the local shape point list as required
            if (optimizedList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
            {
              // Remove all existing shapes in the group 
              shape.ShapeList.Clear();

              // Insert into the group list
              for (index = AppConstants.MIN_INDEX; index < optimizedList.Count; index++)
              {
                // Update the shape as required
                shapeObject = optimizedList[index].Shape;

                // Check whether the shape is proper
                if (shapeObject != null)
                {
                  // Insert the point into the group
                  shape.ShapeList.Add(shapeObject);
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, shape, startPoint, boundaryList, shapeList, shapeDetailList, processingShapeList, allStartPointList, optimizedList, boundary, index, shapeObject);
        throw;
      }
    }

    #endregion


    #region Public events
    /// <summary>Event gets fired when the action completed</summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted
    {
      add
      {
        // Local Declarations 
        EventHandler<ActionResultEventArgs> currentEvent = null;
        EventHandler<ActionResultEventArgs> originalEvent = null;
        EventHandler<ActionResultEventArgs> combinedEvent = null;

        try
        {
          currentEvent = __ActionCompleted;
          // Lock-free add. The handler is combined into a snapshot of the field, and the result is
          // stored only if the field still holds that snapshot. If another thread changed the
          // field in the meantime, CompareExchange returns the newer value and the loop retries
          // from it, so no handler is lost.
          do
          {
            // Remember the handlers the combination is based on
            originalEvent = currentEvent;

            // Append the handler
            combinedEvent = (EventHandler<ActionResultEventArgs>)Delegate.Combine(originalEvent, value);

            // Swap the event handlers
            currentEvent = Interlocked.CompareExchange(ref __ActionCompleted, combinedEvent, originalEvent);

          } while (currentEvent != originalEvent);
        }
        catch (Exception e)
        {
          LogFile.Error.Output(e, this, value, currentEvent, originalEvent, combinedEvent);
          throw;
        }
      }

      remove
      {
        // Local Declarations 
        EventHandler<ActionResultEventArgs> currentEvent = null;
        EventHandler<ActionResultEventArgs> originalEvent = null;
        EventHandler<ActionResultEventArgs> combinedEvent = null;

        try
        {
          currentEvent = __ActionCompleted;
          // This uses the same compare-and-swap loop as the add accessor. Delegate.Remove returns
          // the snapshot unchanged when value is not in it, and returns null once the last handler
          // is removed.
          do
          {
            // Remember the handlers the removal is based on
            originalEvent = currentEvent;

            // Remove the handler
            combinedEvent = (EventHandler<ActionResultEventArgs>)Delegate.Remove(originalEvent, value);

            // Swap the event handlers
            currentEvent = Interlocked.CompareExchange(ref __ActionCompleted, combinedEvent, originalEvent);

          } while (currentEvent != originalEvent);
        }
        catch (Exception e)
        {
          LogFile.Error.Output(e, this, value, currentEvent, originalEvent, combinedEvent);
          throw;
        }
      }
    }
    #endregion

    #region Public methods

    /// <summary>Draw call by the system mainly on the idle stage of the message loop</summary>
    /// <param name="graphics">Drawing tool required to do the actual draw operation</param>
    public void Draw(IShapeDraw graphics)
    {
      // This draws only while the dialog exists: the dashed section boundary first, then the start
      // marker. The marker's circle radius is DistanceToReal(1.0f).
      try
      {
        // Check whether the view can be used
        if (_PathOptimizerView != null)
        {
          // Check whether the there is a point selected
          if (_SectionBoundaryRectangle != null && _StartPoint != null)
          {
            // Indicate that a drawing operation is in progress
            graphics.EnableDashMode();

            // Set the drawing color as required
            graphics.SetDrawingColor(_ActionReceiver.Environment.ActionGuidesAndTextColor);

            // Draw the defined bounding rectangle
            graphics.DrawRectangle(_SectionBoundaryRectangle);

            // Indicate that a drawing operation is no longer in progress
            graphics.DisableDashMode();

            // Define the color for the movement point
            graphics.SetDrawingColor(IxtadorColor.Red);

            // Draw the target point highlight
            graphics.DrawDot(_StartPoint.X, _StartPoint.Y);

            // Draw a circle at this part of the graphics
            graphics.DrawCircle(_StartPoint.X, _StartPoint.Y, _ActionReceiver.DistanceToReal(1.0f));
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, graphics);
        throw;
      }
    }

    /// <summary>Appends the context menu</summary>
    /// <param name="menus">menu items list.</param>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
    {
      try
      {
        // Since we don't want to support context menu now
        return;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, menus);
        throw;
      }
    }

    /// <summary>Initialize the implementation class</summary>
    /// <param name="actReceiver">Interface on the document context required to perform update operations</param>
    public void Initialize(IActionReceiver actReceiver)
    {
      // Local Declarations 
      bool status = false;
      MessageBoxOptions option = 0;
      try
      {
        // Check for null parameters
        if (actReceiver == null)
        {
          throw new ArgumentNullException("actReceiver");
        }

        // Bind local reference
        _ActionReceiver = actReceiver;
        // The action starts as Terminated so that the early completion paths leave it in a
        // finished state.
        _CurrentState = ActionState.Terminated;

        // Store the current list of selected shapes locally
        UpdateShapeListForPathOptimizer();

        // Check whether there is a shape selected, else just exit the function
        if (_SelectedList.Count > AppConstants.MIN_SIZE_ONE_ELEMENT)
        {
          // The status
          status = AppConstants.TRUE;

          // Create the layer list
          _SelectedLayerList = new List<IxtadorLayer>();

          // Before starting the process of path optimization determine when 
          // there is a shape within a locked layer
          if (DetermineShapesInLockedLayers(_SelectedLayerList))
          {
            // Local Declarations
            string message;
            // The text warns that shapes lie on locked layers. Message box options switch to
            // right-to-left reading for right-to-left UI cultures.
            message = MJJ.PathOptimizationAction_ShapesInLockedLayers;

            // Based on the culture text reading type decide the type of the message box to appear
            option = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;

            // Ask the user whether they wish to proceed
            if (MessageBox.Show(message, ApplicationInformation.ApplicationName, AppConstants.MESSAGEBOX_YES_NO, AppConstants.MESSAGEBOX_ICON_WARNING, AppConstants.MESSAGEBOX_YES_RESULT, option) != DialogResult.Yes)
            {
              // The user does not wish to proceed
              status = AppConstants.FALSE;
            }
          }

          // On the dialog path, the state becomes ViewActive before the window is shown, so
          // Closed, Escape and Terminate can cancel it.
          if (status)
          {
            // Update the boundary value
            ShapeUtil.Boundary(_SelectedList,_BoundaryRectangle);

            // Configure a new view
            _CurrentState = ActionState.ViewActive;

            // Create a new view and attach the event
            _PathOptimizerView = new ScanMaster.CadForms.PathOptimizerVM(_ExplodeComplexShapes);
            // Handlers are attached before Initialize and ShowWindow so that no view event is
            // missed.
            _PathOptimizerView.StartLocationChanged += new EventHandler(PathOptimizerView_StartLocationChanged);
            _PathOptimizerView.Terminated += new EventHandler(PathOptimizerView_Terminated);
            _PathOptimizerView.ValueEntered += new EventHandler(PathOptimizerView_ValueEntered);
            _PathOptimizerView.Closed += new EventHandler(PathOptimizerView_Closed);

            // Initilaize the view
            _PathOptimizerView.Initialize(actReceiver);

            // Indicate that the idle state change and that a redraw of the view is
            // required
            _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, AppConstants.IDLE_STATE);

            // Invoke the method
            _PathOptimizerView.ShowWindow();
          }
          else
          {
            // Force invoke the completed method
            CompleteAction();
          }
        }
        else
        {
          // Force invoke the completed method
          CompleteAction();
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, actReceiver, status, option);
        throw;
      }
    }

    /// <summary>Process a key down event</summary>
    public void KeyDown(CanvasKeyEventArgs keyEventArgs)
    {
      try
      {
        // Check for null
        if (keyEventArgs == null)
        {
          // The arguments are mandatory
          throw new ArgumentNullException("keyEventArgs");
        }

        // Check the key code
        if (keyEventArgs.KeyCode == AppConstants.KEY_ESCAPE)
        {
          // Raise the event for the user control to close cleanly
          if (_CurrentState == ActionState.ViewActive)
          {
            // Make sure the update it is Terminated
            _CurrentState = ActionState.Terminated;


            // Force a close on the view
            _PathOptimizerView.CloseWindow();
          }

          // We have reached a full Terminated state
          _CurrentState = ActionState.Terminated;

          // Indicate that we are done with the key
          keyEventArgs.Handled = true;

          // Update the Idle state and view of the document to remove the unnecessary 
          // dotted line
          _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

          // Indicate that the action has completed
          if (__ActionCompleted != null)
          {
            // Escape raises the completion with default result arguments, unlike the cancel paths,
            // which pass FALSE.
            __ActionCompleted(this, new ActionResultEventArgs());
          }
        }
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, keyEventArgs);
        throw;
      }
    }

    /// <summary>Process a key up event</summary>
    public void KeyUp(CanvasKeyEventArgs keyEventArgs)
    {
      try
      {
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, keyEventArgs);
        throw;
      }
    }

    /// <summary>Process a mouse down event</summary>
    public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
        // Set up the information as required
        mouseEventArgs.Handled = true;
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, mouseEventArgs);
        throw;
      }
    }

    /// <summary>Process a mouse move event</summary>
    public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, mouseEventArgs);
        throw;
      }
    }

    /// <summary>Process a mouse up event</summary>
    public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, mouseEventArgs);
        throw;
      }
    }

    /// <summary>Process a mouse wheel event</summary>
    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this, mouseEventArgs);
        throw;
      }
    }

    /// <summary>Terminate the private member of the action</summary>
    public void Terminate()
    {
      // Terminate reports through the second argument that the user backed off, then clears the
      // dashed guides from the view.
      try
      {
        // Raise the event for the user control to close cleanly
        if (_CurrentState == ActionState.ViewActive)
        {
          // Make sure the update it is Terminated
          _CurrentState = ActionState.Terminated;

          // Close the underlying window cleanly
          _PathOptimizerView.CloseWindow();
        }

        // We have reached a full Terminated state
        _CurrentState = ActionState.Terminated;

        // Force invoke the completed method
        if (__ActionCompleted != null)
        {
          // Pass the value that the user actually backed off
          __ActionCompleted(this, new ActionResultEventArgs(AppConstants.FALSE, AppConstants.TRUE));
        }

        // Update the Idle state and view of the document to remove the unnecessary 
        // dotted line
        _ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
      }
      catch (Exception e)
      {
        LogFile.Error.Output(e, this);
        throw;
      }
    }
    #endregion

    #region Private types

    /// <summary>States the action goes through</summary>
    private enum ActionState
    {
      /// <summary>
      /// The action is Terminated until the dialog is shown, and ViewActive while the dialog is
      /// open.
      /// </summary>
      Terminated,
      ViewActive
    }

    #endregion
  }
}

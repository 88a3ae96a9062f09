/*
 * Converts the selected shapes on a canvas into path shapes in one undoable step, all of it run
 * from Initialize. Shapes that are not locked are filtered and walked recursively, groups and
 * arrays included, to build paths from lines, polylines, cubic Béziers and elliptical arcs. Before
 * the originals are replaced, the user is asked once whether hatch or path-text associations may
 * be broken. The removal commands for those associations go into an undo token that wraps the
 * delete and add. A layer-selection dialog may also run first. The other input handlers only mark
 * events handled or raise ActionCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
namespace A
{
  internal class ConvertToPathAction : IAction
  {
    /// <summary>
    /// Set by Initialize and used by every later handler; KeyDown and Terminate assume Initialize
    /// has already run.
    /// </summary>
    private IActionReceiver ? _actionReceiver;
    /// <summary>
    /// Backing delegate for ActionCompleted, changed only through the lock-free add and remove
    /// accessors below.
    /// </summary>
    private EventHandler<ActionResultEventArgs> ? m_ActionCompletedEvent = null;
    public ConvertToPathAction ( IScanProjectContext owner )
      {
      }
    public event EventHandler<ActionResultEventArgs> ? ActionCompleted
      {
      add
        {
        EventHandler<ActionResultEventArgs> ? eventHandler0;
        EventHandler<ActionResultEventArgs> ? eventHandler1 = this . m_ActionCompletedEvent;
        // Compare-and-swap loop: it combines with a snapshot and retries if another thread
        // replaced the delegate between the read and the swap, so no concurrent subscription is
        // lost.
        do
          {
          eventHandler0 = eventHandler1;
          EventHandler<ActionResultEventArgs> ? eventHandler2 = ( EventHandler<ActionResultEventArgs> ) Delegate . Combine ( eventHandler0 , value );
          eventHandler1 = Interlocked . CompareExchange ( ref this . m_ActionCompletedEvent , eventHandler2 , eventHandler0 );
          }
        while ( eventHandler1 != eventHandler0 );
        }
      remove
        {
        EventHandler<ActionResultEventArgs> ? eventHandler0;
        EventHandler<ActionResultEventArgs> ? eventHandler1 = this . m_ActionCompletedEvent;
        // Same retry loop as add, using Delegate.Remove against the latest snapshot.
        do
          {
          eventHandler0 = eventHandler1;
          EventHandler<ActionResultEventArgs> ? eventHandler2 = ( EventHandler<ActionResultEventArgs> ) Delegate . Remove ( eventHandler0 , value );
          eventHandler1 = Interlocked . CompareExchange ( ref this . m_ActionCompletedEvent , eventHandler2 , eventHandler0 );
          }
        while ( eventHandler1 != eventHandler0 );
        }
      }
    public void Draw ( IShapeDraw graphics )
      {
      }
    public void AppendToContextMenu ( IList<ContextMenuItemInfo> menus )
      {
      }
    /// <summary>
    /// Does the whole conversion at once. The order is: filter locked shapes, split into new and
    /// old, confirm, open an undo token, record the association removals, pick a layer, delete,
    /// add, then return the token.
    /// </summary>
    public void Initialize ( IActionReceiver actReceiver )
      {
      if ( actReceiver == null )
        {
        throw new ArgumentNullException ( "Argument_Null_Refunction" );
        }
            _actionReceiver = actReceiver;
      // With nothing selected, nothing is converted and ActionCompleted is not raised from here.
      if ( _actionReceiver . SelectedShapes . Count > 0 )
        {
        IList<IxtadorShape> shapes = CanvasUtil . GetShapesNotLockedOrNotInLockedLayers ( _actionReceiver . SelectedShapes , _actionReceiver . Document );
        if ( shapes . Count > 0 )
          {
          List<IxtadorShape> newShapes = new List<IxtadorShape> ( );
          List<IxtadorShape> oldShapes = new List<IxtadorShape> ( );
          // newShapes gets the flat list of created paths; oldShapes gets each top-level shape
          // that produced at least one path.
          SplitShapesForConvertToPath ( shapes , newShapes , oldShapes );
          if ( newShapes . Count > 0 )
            {
            // If the user declines the warning, no token is issued and no shape changes, but the
            // selection is still cleared below.
            if ( ConfirmationAssociativityRemoveWhenDetach ( oldShapes ) == true )
              {
              ActionToken actionToken0 = _actionReceiver . UndoRedoStack . IssueNewToken ( _actionReceiver . CanvasId , MJJ . ConvertToPathShape );
              List<ICommand> commands = new List<ICommand> ( );
              // Breaks hatch and path-text links to the shapes about to be deleted, so the token
              // carries those commands before DeleteShapes runs.
              RemoveAssociativeObject ( oldShapes , commands );
              actionToken0 . AddCommand ( commands );
              // Called with the full filtered list, not only the converted shapes. It runs before
              // the delete and add, so any layer change happens first.
              SetUseLayerInfo ( shapes );
              _actionReceiver . DeleteShapes ( oldShapes );
              _actionReceiver . AddNewShapes ( newShapes );
              _actionReceiver . UndoRedoStack . ReturnToken ( actionToken0 );
              }
            }
          _actionReceiver . ClearSelectedShapes ( );
          _actionReceiver . InvalidateView ( InvalidateViewLevels . Canvas , false );
          }
        // Raised with default arguments whenever a selection existed, even if no shape was
        // convertible.
        if ( m_ActionCompletedEvent != null )
          {
          m_ActionCompletedEvent ( this , new ActionResultEventArgs ( ) );
          }
        }
      }
    public void KeyDown ( CanvasKeyEventArgs keyEventArgs )
      {
      if ( keyEventArgs == null )
        {
        throw new ArgumentNullException ( "Argument_Null_Refunction" );
        }
      // Escape ends the action, using the (true) argument form; any other key is ignored.
      if ( keyEventArgs . KeyCode == System.Windows.Input.Key . Escape )
        {
        keyEventArgs . Handled = true;
        if ( m_ActionCompletedEvent != null )
          {
          m_ActionCompletedEvent ( this , new ActionResultEventArgs ( true ) );
          }
        // The null-forgiving operator relies on Initialize having set the receiver before any key
        // event arrives.
        _actionReceiver ! . InvalidateView ( InvalidateViewLevels . Canvas );
        }
      }
    public void KeyUp ( CanvasKeyEventArgs keyEventArgs )
      {
      }
    public void MouseDown ( CanvasMouseEventArgs mouseEventArgs )
      {
      if ( mouseEventArgs == null )
        {
        throw new ArgumentNullException ( "Argument_Null_Refunction" );
        }
      // Only right-button presses are consumed; other buttons pass through unhandled.
      if ( mouseEventArgs . Button == MouseButtons . Right )
        {
        mouseEventArgs . Handled = true;
        }
      }
    public void MouseMove ( CanvasMouseEventArgs mouseEventArgs )
      {
      }
    public void MouseUp ( CanvasMouseEventArgs mouseEventArgs )
      {
      if ( mouseEventArgs == null )
        {
        throw new ArgumentNullException ( "Argument_Null_Refunction" );
        }
      // Every mouse-up is marked handled, whatever the button.
      mouseEventArgs . Handled = true;
      }
    public void MouseWheel ( CanvasMouseEventArgs mouseEventArgs )
      {
      }
    public void Terminate ( )
      {
      if ( m_ActionCompletedEvent != null )
        {
        // Uses the two-argument (true, true) form, unlike the Escape path in KeyDown.
        m_ActionCompletedEvent ( this , new ActionResultEventArgs ( true , true ) );
        }
      _actionReceiver . InvalidateView ( InvalidateViewLevels . Canvas );
      }
    /// <summary>
    /// Offers a layer dialog, and on OK makes the chosen or newly created layer current on the
    /// canvas.
    /// </summary>
    private void SetUseLayerInfo ( IList<IxtadorShape> shapes )
      {
      int layerIndex = -1;
      List<IxtadorShape> shapeList = new List<IxtadorShape> ( );
      for ( int i = 0 ; i < shapes . Count ; i ++ )
        {
        shapeList . Add ( shapes [ i ] );
        }
      // The dialog opens only when the check returns true. That happens when every convertible
      // shape is on one layer, when none is convertible, or when the document has no layers.
      if ( CheckSeveralLayerHasShape ( _actionReceiver ! . Document , shapeList ) )
        {
        ILayerSelectDialog dialog = ( ILayerSelectDialog ) _actionReceiver . CanvasDialogFactory . CreateDialog ( CanvasDialogType . LayerSelectDialog );
        dialog . Initialize ( _actionReceiver );
        if ( dialog . ShowFormModal ( ) == DialogResult . OK )
          {
          string layerName = string . Empty;
          // A new layer name comes from the entered text through CanvasUtil.AddNewLayer. If
          // creation returns null, layerName stays empty and no layer is selected.
          if ( dialog . NewLayerSelect == true )
            {
            IxtadorLayer ? newLayer = CanvasUtil . AddNewLayer ( _actionReceiver , dialog . EnteredTextValue );
            if ( newLayer != null )
              {
              layerName = newLayer . LayerName;
              _actionReceiver . InvalidateView ( InvalidateViewLevels . All );
              }
            }
          else if ( dialog . ExistingLayerSelect == true )
            {
            layerName = dialog . SelectedLayerName;
            }
          if ( layerName != string . Empty )
            {
            // Linear search by name; the first layer with a matching name wins.
            for ( int j = 0 ; j < _actionReceiver ! . Document . LayerList . Count ; j ++ )
              {
              if ( _actionReceiver . Document . LayerList [ j ] . LayerName == layerName )
                {
                layerIndex = j;
                break;
                }
              }
            }
          // The cast needs the receiver to actually be a Canvas, or it throws
          // InvalidCastException.
          if ( layerIndex > - 1 )
            {
            ( ( ICanvas ) ( Ixtador.Forms.Canvas ) _actionReceiver ) . SelectLayer ( _actionReceiver . Document . LayerList [ layerIndex ] );
            }
          }
        }
      }
    /// <summary>
    /// Returns false as soon as two convertible shapes sit on different layer indices. Otherwise it
    /// returns true, including for an empty layer list or no convertible shapes.
    /// </summary>
    public bool CheckSeveralLayerHasShape ( ShapeDocument document , List<IxtadorShape> shapes )
      {
      bool result = true;
      if ( document . LayerList . Count > 0 )
        {
        ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher ( document );
        int firstLayerIndex = - 1;
        foreach ( IxtadorShape shape in shapes )
          {
          if ( ConvertableShape ( shape ) )
            {
            // Non-convertible shapes are skipped, so they never affect the layer comparison.
            CompositeIndex index = searcher . FindShapeIndex ( shape );
            if ( firstLayerIndex == - 1 )
              {
              firstLayerIndex = index . LayerIndex;
              }
            else if ( firstLayerIndex != index . LayerIndex )
              {
              result = false;
              break;
              }
            }
          }
        }
      return result;
      }
    /// <summary>
    /// A fresh convertedShapes list for each top-level shape tells whether that shape or any nested
    /// child produced a path. Only then is the top-level shape queued for deletion.
    /// </summary>
    private void SplitShapesForConvertToPath ( IList<IxtadorShape> shapes , List<IxtadorShape> newShapes , List<IxtadorShape> oldShapes )
      {
      foreach ( IxtadorShape shape in shapes )
        {
        List<IxtadorShape> convertedShapes = new List<IxtadorShape> ( );
        if ( ConvertableShape ( shape ) )
          {
          ConvertToPathShape ( shape , newShapes , convertedShapes );
          // An empty group passes ConvertableShape but yields no path, so it stays in the drawing.
          if ( convertedShapes . Count > 0 )
            {
            oldShapes . Add ( shape );
            }
          }
        }
      }
    /// <summary>
    /// Shows at most one prompt, at the first hatch or path-text association found, and then stops
    /// scanning. It returns true with no prompt when no such association exists.
    /// </summary>
    private bool ConfirmationAssociativityRemoveWhenDetach ( IList<IxtadorShape> shapes )
      {
      bool result = true;
      bool found = false;
      Mediator associations = _actionReceiver ! . Document . ShapeAssociations;
      foreach ( IxtadorShape shape in shapes )
        {
        // The handlers are copied into a new list before iterating.
        List<IShapeAssociationHandler> handlers = new List<IShapeAssociationHandler> ( associations . GetHandlers ( shape ) );
        foreach ( IShapeAssociationHandler handler in handlers )
          {
          if ( handler . AssociatedShape . ShapeType == IxtadorShapeType . Hatch || handler . AssociatedShape . ShapeType == IxtadorShapeType . PathText )
            {
            // Right-to-left reading and alignment are applied only when the current UI culture is
            // right-to-left.
            MessageBoxOptions options = CultureInfo . CurrentUICulture . TextInfo . IsRightToLeft ? MessageBoxOptions . RtlReading | MessageBoxOptions . RightAlign : 0;
            if ( MessageBox . Show ( "strMessageAssociativePartDeleted" , ApplicationInformation . ApplicationName , MessageBoxButtons . YesNo , MessageBoxIcon . Warning , MessageBoxDefaultButton . Button1 , options ) != DialogResult . Yes )
              {
              // Any answer other than Yes cancels the conversion.
              result = false;
              }
            found = true;
            break;
            }
          }
        if ( found == true )
          {
          break;
          }
        }
      return result;
      }
    /// <summary>
    /// For each hatch or path text linked to a shape being replaced, it turns off associativity,
    /// swaps in cloned geometry, unregisters the association and records undo commands in the given
    /// list.
    /// </summary>
    private void RemoveAssociativeObject ( IList<IxtadorShape> shapes , List<ICommand> commands )
      {
      Mediator associations = _actionReceiver ! . Document . ShapeAssociations;
      foreach ( IxtadorShape shape in shapes )
        {
        List<IShapeAssociationHandler> handlers = new List<IShapeAssociationHandler> ( associations . GetHandlers ( shape ) );
        foreach ( IShapeAssociationHandler handler in handlers )
          {
          if ( handler . AssociatedShape . ShapeType == IxtadorShapeType . Hatch )
            {
            IxtadorHatch hatch = ( IxtadorHatch ) handler . AssociatedShape;
            hatch . Associativity = false;
            // Read before ClearBoundaryShapes so it can be passed to the removal command together
            // with the list rebuilt from deep clones.
            ReadOnlyCollection<IxtadorShape> boundaryShapes = hatch . BoundaryShapeList;
            hatch . ClearBoundaryShapes ( );
            // The hatch gets deep clones of its boundaries, so it no longer depends on the shapes
            // about to be deleted.
            hatch . AddBoundaryShapes ( ShapeUtil . CreateDeepClone ( boundaryShapes ) );
            IList<ICommand> unregisterCommands = _actionReceiver . Document . ShapeAssociations . UnregisterAssociatedShape ( hatch , _actionReceiver . UndoRedoTargetDocumentId );
            // The command receives the boundary list read before the clear and the current list,
            // for use by undo and redo.
            ICommand removeCommand = new HatchAssociationRemoveCmd ( _actionReceiver . UndoRedoTargetDocumentId , _actionReceiver . Document , hatch , boundaryShapes , hatch . BoundaryShapeList );
            commands . AddRange ( unregisterCommands );
            commands . Add ( removeCommand );
            }
          else if ( handler . AssociatedShape . ShapeType == IxtadorShapeType . PathText )
            {
            IxtadorPathText pathText = ( IxtadorPathText ) handler . AssociatedShape;
            pathText . Associativity = false;
            // The current path is kept before it is replaced with a clone, so the command can
            // restore the link.
            IxtadorShape? oldPath = pathText . Path;
            pathText . Path = pathText . Path . Clone ( );
            IList<ICommand> unregisterCommands = _actionReceiver . Document . ShapeAssociations . UnregisterAssociatedShape ( pathText , _actionReceiver . UndoRedoTargetDocumentId );
            ICommand removeCommand = new PathTextAssociationRemoveCmd ( _actionReceiver . UndoRedoTargetDocumentId , _actionReceiver . Document , pathText , oldPath , pathText . Path );
            commands . AddRange ( unregisterCommands );
            commands . Add ( removeCommand );
            }
          }
        }
      }
    /// <summary>
    /// Recursive converter that appends each created path to paths and each source shape that
    /// yielded one to convertedShapes. Containers contribute only through their children, so group
    /// and array structure is flattened.
    /// </summary>
    private void ConvertToPathShape ( IxtadorShape shape , List<IxtadorShape> paths , List<IxtadorShape> convertedShapes )
      {
      IxtadorPath? path = null;
      switch ( shape . ShapeType )
        {
        case IxtadorShapeType . Group:
          {
          // A container is expanded only when every child, recursively, is convertible; otherwise
          // none of its children convert.
          if ( ConvertableShape ( shape ) )
            {
            IList<IxtadorShape> children = ( ( IxtadorGroup ) shape ) . ShapeList;
            if ( children . Count > 0 )
              {
              foreach ( IxtadorShape child in children )
                {
                ConvertToPathShape ( child , paths , convertedShapes );
                }
              }
            }
          break;
        }
        case IxtadorShapeType . PolarArray:
          {
          if ( ConvertableShape ( shape ) )
            {
            IList<IxtadorShape> children = ( ( IxtadorPolarArray ) shape ) . BasicShapeList;
            if ( children . Count > 0 )
              {
              foreach ( IxtadorShape child in children )
                {
                ConvertToPathShape ( child , paths , convertedShapes );
                }
              }
            }
          break;
        }
        case IxtadorShapeType . RectangularArray:
          {
          if ( ConvertableShape ( shape ) )
            {
            IList<IxtadorShape> children = ( ( IxtadorRectangularArray ) shape ) . BasicShapeList;
            if ( children . Count > 0 )
              {
              foreach ( IxtadorShape child in children )
                {
                ConvertToPathShape ( child , paths , convertedShapes );
                }
              }
            }
          break;
        }
        case IxtadorShapeType . Polyline:
          {
          IxtadorPolyline polyline = ( IxtadorPolyline ) shape;
          // A polyline with no vertices yields no path and is left unconverted.
          if ( polyline . Vertices . Count > 0 )
            {
            List<IxtadorPoint> vertices = polyline . Vertices;
            path = ( IxtadorPath ) ShapeFactory . CreateShape ( IxtadorShapeType . Path );
            // The path starts at a clone of the first vertex, and all vertices, the first
            // included, form one polyline subpath.
            path . StartPointOfPath = vertices [ 0 ] . Clone ( );
            List<IxtadorPoint> points = new List<IxtadorPoint> ( );
            foreach ( IxtadorPoint vertex in vertices )
              {
              points . Add ( vertex . Clone ( ) );
              }
            PolylineSubpath subpath = new PolylineSubpath ( points );
            path . SubpathList . Add ( subpath );
            path . Closed = polyline . Closed;
            }
          break;
        }
        case IxtadorShapeType . Line:
          {
          IxtadorLine line = ( IxtadorLine ) shape;
          path = ( IxtadorPath ) ShapeFactory . CreateShape ( IxtadorShapeType . Path );
          path . StartPointOfPath = line . StartPoint . Clone ( );
          // A line becomes a two-point polyline subpath; Closed is left at the path's default.
          PolylineSubpath subpath = new PolylineSubpath ( new List<IxtadorPoint> { line . StartPoint . Clone ( ) , line . EndPoint . Clone ( ) } );
          path . SubpathList . Add ( subpath );
          break;
        }
        case IxtadorShapeType . CubicBezierCurve:
          {
          IxtadorBezierPath bezier = ( IxtadorBezierPath ) shape;
          IList<IxtadorPoint> controlPoints = bezier . ControlPoints;
          if ( controlPoints . Count > 0 )
            {
            path = ( IxtadorPath ) ShapeFactory . CreateShape ( IxtadorShapeType . Path );
            path . StartPointOfPath = controlPoints [ 0 ] . Clone ( );
            // Control points are read as cubic segments that share endpoints. With 7 points, i
            // takes 0 and 3, giving segments [0..3] and [3..6]. With 5 points only i = 0 runs, so
            // point 4 is dropped. With 1 to 3 points the path has a start point but no subpath.
            for ( int i = 0 ; i < controlPoints . Count - 3 ; i += 3 )
              {
              List<IxtadorPoint> segmentPoints = new List<IxtadorPoint> ( );
              segmentPoints . Add ( controlPoints [ i ] . Clone ( ) );
              segmentPoints . Add ( controlPoints [ i + 1 ] . Clone ( ) );
              segmentPoints . Add ( controlPoints [ i + 2 ] . Clone ( ) );
              segmentPoints . Add ( controlPoints [ i + 3 ] . Clone ( ) );
              BezierSubpath subpath = new BezierSubpath ( segmentPoints [ 0 ] , segmentPoints [ 1 ] , segmentPoints [ 2 ] , segmentPoints [ 3 ] );
              path . SubpathList . Add ( subpath );
              }
            // CheckClosedBezierPath indexes the first point, so it is reached only when at least
            // one control point exists.
            path . Closed = CheckClosedBezierPath ( bezier );
            }
          break;
        }
        case IxtadorShapeType . EllipticalArc:
          {
          path = PathElliptical ( ( IxtadorEllipticalArc ) shape );
          break;
        }
        }
      if ( path != null )
        {
        convertedShapes . Add ( shape );
        paths . Add ( path );
        }
      }
    #region Ellipse related
    /// <summary>
    /// Builds a path from an elliptical arc. Some manipulator types have their exploded polylines
    /// sampled; otherwise the sweep is split into chunks of at most π/2 radians.
    /// </summary>
    private static IxtadorPath PathElliptical ( IxtadorEllipticalArc arc )
      {
      IxtadorPath? path = null;
      IxtadorPoint startPoint = new IxtadorPoint ( );
      {
      float majorRadius = arc . MajorLength;
      // The minor radius comes from the major length times the ratio; for example, a major length
      // of 2 and a ratio of 0.5 give 1.
      float minorRadius = arc . MajorLength * arc . RatioMinorMajor;
      // Parametric point at the start angle, rotated by the axis angle and moved to the centre.
      // With a = 2, b = 1, start angle 0, axis angle 0 and centre (1, 1), the result is (3, 1).
      startPoint . X = ( float ) ( majorRadius * Math . Cos ( arc . StartAngle ) * Math . Cos ( arc . AxisAngle ) - minorRadius * Math . Sin ( arc . StartAngle ) * Math . Sin ( arc . AxisAngle ) + arc . CenterPoint . X );
      startPoint . Y = ( float ) ( majorRadius * Math . Cos ( arc . StartAngle ) * Math . Sin ( arc . AxisAngle ) + minorRadius * Math . Sin ( arc . StartAngle ) * Math . Cos ( arc . AxisAngle ) + arc . CenterPoint . Y );
      }
      if ( arc . Manipulator . ManipulatorType == ManipulatorType . EllipticalArcD || arc . Manipulator . ManipulatorType == ManipulatorType . EllipticalArcP )
        {
        // The angle step used for exploding is read from the shape's extender properties.
        float angleSegment = arc . Extender . GetProperty < float > ( ExtenderProp_c . AngleSegmentOfArc );
        IList < IxtadorShape > explodedShapes = ShapeExploder . ExplodeShapes ( arc , ExplodeOption . Default , true , angleSegment ) . ResultShapes;
        foreach ( IxtadorShape explodedShape in explodedShapes )
          {
          // Only polyline results become subpaths. If the explode yields none, path stays null,
          // and ConvertToPathShape then skips this arc.
          if ( explodedShape . ShapeType == IxtadorShapeType . Polyline )
            {
            if ( path == null )
              {
              path = ( IxtadorPath ) ShapeFactory . CreateShape ( IxtadorShapeType . Path );
              path . StartPointOfPath = startPoint;
              }
            IxtadorPolyline polyline = ( IxtadorPolyline ) explodedShape;
            List<IxtadorPoint> points = new List<IxtadorPoint> ( );
            foreach ( IxtadorPoint vertex in polyline . Vertices )
              {
              points . Add ( vertex . Clone ( ) );
              }
            PolylineSubpath subpath = new PolylineSubpath ( points );
            path . SubpathList . Add ( subpath );
            }
          }
        }
      else
        {
        path = ( IxtadorPath ) ShapeFactory . CreateShape ( IxtadorShapeType . Path );
        path . StartPointOfPath = startPoint;
        float remainingSweep = arc . SweepAngle;
        float maxAngle = ( float ) ( Math . PI / 2 );
        float axisAngle = arc . AxisAngle;
        float chunkStartAngle = arc . StartAngle;
        // Positive and negative sweeps are chunked in separate loops, so each chunk keeps the sign
        // of the sweep. A zero sweep runs neither loop and returns a path with only a start point.
        if ( remainingSweep > 0 )
          {
          while ( remainingSweep > 0 )
            {
            float sweep = remainingSweep;
            axisAngle = arc . AxisAngle;
            if ( remainingSweep > maxAngle )
              {
              sweep = maxAngle;
              }
            EllipticalArcSubpath subpath = new EllipticalArcSubpath ( chunkStartAngle , sweep , arc . CenterPoint , axisAngle , arc . MajorLength , arc . RatioMinorMajor );
            path . SubpathList . Add ( subpath );
            chunkStartAngle += sweep;
            // Subtracts the full π/2 even for the last, shorter chunk, which ends the loop. A
            // sweep of 4.0 gives chunks 1.5708, 1.5708 and 0.8584, after which the remainder is
            // -0.7124.
            remainingSweep -= maxAngle;
            }
          }
        else
          {
          while ( remainingSweep < 0 )
            {
            float sweep = remainingSweep;
            axisAngle = arc . AxisAngle;
            if ( remainingSweep < - maxAngle )
              {
              sweep = - maxAngle;
              }
            EllipticalArcSubpath subpath = new EllipticalArcSubpath ( chunkStartAngle , sweep , arc . CenterPoint , axisAngle , arc . MajorLength , arc . RatioMinorMajor );
            path . SubpathList . Add ( subpath );
            chunkStartAngle += sweep;
            // Mirror of the positive case: adding π/2 brings the remainder up toward zero.
            remainingSweep += maxAngle;
            }
          }
        }
      return path;
      }
    #endregion
    /// <summary>
    /// True only if every shape in the list is convertible, and it stops at the first that is not.
    /// An empty list is reported as convertible.
    /// </summary>
    private bool ConvertableShape ( IList<IxtadorShape> shapes )
      {
      bool result = true;
      foreach ( IxtadorShape shape in shapes )
        {
        result = ConvertableShape ( shape );
        if ( result != true )
          {
          break;
          }
        }
      return result;
      }
    /// <summary>
    /// A shape type not listed here is not convertible. Arc is not convertible, because
    /// ConvertToPathShape has no case for it, so it would yield no path.
    /// </summary>
    private bool ConvertableShape ( IxtadorShape shape )
      {
      bool result = true;
      IxtadorShapeType shapeType = shape . ShapeType;
      switch ( shapeType )
        {
        // Leaf types that ConvertToPathShape handles directly are convertible outright, though
        // some may still yield no path, such as a polyline with no vertices.
        case IxtadorShapeType . Line:
        case IxtadorShapeType . EllipticalArc:
          result = true;
          break;
        // Containers are convertible only when all their children are, checked recursively through
        // the list overload.
        case IxtadorShapeType . Group:
          result = ConvertableShape ( ( ( IxtadorGroup ) shape ) . ShapeList );
          break;
        case IxtadorShapeType . RectangularArray:
          result = ConvertableShape ( ( ( IxtadorRectangularArray ) shape ) . BasicShapeList );
          break;
        case IxtadorShapeType . PolarArray:
          result = ConvertableShape ( ( ( IxtadorPolarArray ) shape ) . BasicShapeList );
          break;
        case IxtadorShapeType . Polyline:
          result = true;
          break;
        case IxtadorShapeType . CubicBezierCurve:
          result = true;
          break;
        case IxtadorShapeType . Arc:
        case IxtadorShapeType . Ellipse:
          result = false;
          break;
        default:
          result = false;
          break;
        }
      return result;
      }
    /// <summary>
    /// Treats a Bézier as closed when its first and last control points have equal X and Y. It
    /// assumes the list is not empty.
    /// </summary>
    private static bool CheckClosedBezierPath ( IxtadorBezierPath bezier )
      {
      IList<IxtadorPoint> controlPoints = bezier . ControlPoints;
      bool closed = false;
      if ( controlPoints [ 0 ] . EqualXY ( controlPoints [ controlPoints . Count - 1 ] ) )
        {
        closed = true;
        }
      return closed;
      }
  }
}

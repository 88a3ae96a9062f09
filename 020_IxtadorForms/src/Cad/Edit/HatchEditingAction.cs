namespace Ixtador.Forms.Cad.Edit;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

/// <summary>
/// Hatch editing action is an action to edit a hatch.
/// </summary>
public class HatchEditingAction : ShapeEditingAction
{
	#region Nested Types

	/// <summary>
	/// States of the action. Idle and Rotated draw the rotation handles. DialogShowing tells Escape
	/// and Terminate to close the open dialog. Rotated is left on the next mouse-down that is not a
	/// left click on the hatch.
	/// </summary>
	private enum EditState
	{
		Idle,
		Moving,
		DialogShowing,
		Rotated,
		Rotating,
	}

	#endregion

	#region Fields

	/// <summary>
	/// Last pointer position while dragging. Each MouseMove shifts the preview by the delta from
	/// here, then stores the new position.
	/// </summary>
	private IxtadorPoint offset;
	/// <summary>
	/// Pointer position at the drag start. MouseUp applies the whole move from here to the hatch in
	/// one step. For example, a press at (10,20) and a release at (35,20) move the hatch by (25,0).
	/// </summary>
	private IxtadorPoint baseLocation;
	private IxtadorHatch editingHatch;
	private ContextMenuItemInfo actEditHatch;
	private ContextMenuItemInfo ciBreakAssociation;
	/// <summary>
	/// Shapes drawn as the move and rotation preview. They are rebuilt from the hatch tree when the
	/// hatch is set and when a drag starts.
	/// </summary>
	private IList<IxtadorShape> movingShapes;
	private EditState state;
	private Dialog.IHatchEditingDialog hatchEditingDialog;

	/// <summary>
	/// Angle already applied to movingShapes by DrawRotation. Only the difference from it is
	/// applied on each redraw, so the preview turns by the full angle once and not again on every
	/// frame.
	/// </summary>
	private float rotationAngle_ = 0f;

	#endregion

	/// <summary>
	/// Initializes a new instance of the HatchEditingAction class.
	/// </summary>
	public HatchEditingAction()
		: base()
	{
	}

	public HatchEditingAction( IxtadorHatch hatch )
		: this()
	{
		this.EditingHatch = hatch;
	}

	/// <summary>
	/// Gets or sets the editing hatch.
	/// </summary>
	public IxtadorHatch EditingHatch
	{
		get
		{
			return this.editingHatch;
		}

		set
		{
			this.editingHatch = value;
			// The preview shapes are taken here, so a null hatch throws at this point.
			this.movingShapes = ShapeUtil.CreateDeepClone(this.editingHatch.BoundaryShapeList).ToList();
		}
	}

	/// <summary>
	/// Gets rotation reference point 
	/// </summary>
	protected override IxtadorPoint RotationRefPoint
	{
		get { return new IxtadorPoint(this.editingHatch.BasePoint); }
	}

	/// <summary>
	/// Gets rotation point, which is to be dispalyed on editing hatch.
	/// </summary>
	public override IxtadorPoint RotationPoint
	{
		get { return new IxtadorPoint(this.editingHatch.BasePoint); }
	}

	/// <summary>
	/// Gets whether the hatch is rotatable or not.
	/// </summary>
	public override bool ShapeRotatable
	{
		// A hatch whose association is broken cannot rotate. The same check also blocks moving it
		// and drawing its rotation handles.
		get { return !this.editingHatch.Associativity; }
	}

	/// <summary>
	/// Handle edit hatch event
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">arguments</param> 	
	private void EditHatchHandler( object sender, EventArgs e )
	{
		// The clone is taken before the dialog can change anything, so undo restores the earlier
		// patterns.
		var beforeShape = this.editingHatch.Clone();
		var dlgEditHatch = this.CreateHatchEditingDialog( this.IActionReceiver );
		dlgEditHatch.Initialize( this.editingHatch, this.IActionReceiver );

		if( dlgEditHatch.ShowFormModal() == DialogResult.OK) {
			var cmdAction = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "EditHatch");
			// This call runs before the new patterns are assigned and UpdateSurrounded recomputes
			// the fill. The double-click path in MouseDown keeps the same order.
			this.editingHatch.InvalidateLoadedData();
			this.editingHatch.ClearHatchPatterns();
			this.editingHatch.AddHatchPatterns( dlgEditHatch.PatternList );
			this.editingHatch.UpdateLoadedData();
			this.PerformActionCompleted( new ActionResultEventArgs( false, true ) );
			this.IActionReceiver.InvalidateView( InvalidateViewLevels.ShapeLayers );

			// The hatch is reselected before the undo command is built, because
			// UndoRedoModifyShape looks up its composite index and throws if the hatch cannot be
			// found.
			this.IActionReceiver.AddToSelectedShapes( this.editingHatch );
			var cmdRedoModify = this.UndoRedoModifyShape( (IxtadorHatch)beforeShape, this.editingHatch );
			cmdAction.AddCommand( cmdRedoModify );
			this.IActionReceiver.UndoRedoStack.ReturnToken( cmdAction );
		}
	}
	/// <summary>
	/// Handle breaking hatch event
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="e">arguments</param> 	
	private void BreakAssociationHandler( object sender, EventArgs e )
	{
		// The dirty flag is turned off before the association is broken. This keeps undo and redo
		// consistent with the detached state.
		this.editingHatch.Recalculated = true; //UndoRedo時の不整合を阻止

		var cmdAction = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "BreakHatchAssociation");
		// The tree is read before BreakAssociation. The shapes from before and after the break are
		// both passed to the unassociate command, so undo can put back the original links.
		var oldMovingShapes = this.editingHatch.BoundaryShapeList;
		this.editingHatch.Associativity = false;
		this.editingHatch.ClearBoundaryShapes();
		this.editingHatch.AddBoundaryShapes( ShapeUtil.CreateDeepClone( oldMovingShapes ) );
		var cmdRemoveAssociations = this.IActionReceiver.Document.ShapeAssociations.UnregisterAssociatedShape( this.editingHatch, this.IActionReceiver.UndoRedoTargetDocumentId );
		var cmdUnassociate = new HatchAssociationRemoveCmd( this.IActionReceiver.UndoRedoTargetDocumentId, this.IActionReceiver.Document, editingHatch, oldMovingShapes, this.editingHatch.BoundaryShapeList );
		cmdAction.AddCommand( cmdRemoveAssociations );
		cmdAction.AddCommand( cmdUnassociate );
		this.PerformActionCompleted( new ActionResultEventArgs( false, true ) );
		this.IActionReceiver.InvalidateView( InvalidateViewLevels.ShapeLayers );
		this.IActionReceiver.AddToSelectedShapes( this.editingHatch );

		this.IActionReceiver.UndoRedoStack.ReturnToken( cmdAction );
	}

	/// <summary>
	/// Make undo/redo command of modifying shape.
	/// </summary>
	/// <param name="beforeShape">The hatch before it was modified</param>
	/// <param name="afterShape">The hatch after it was modified</param>
	/// <returns>Undoredo command</returns>
	private ICommand UndoRedoModifyShape( IxtadorHatch beforeShape, IxtadorHatch afterShape )
	{
		var compositeIndex = this.IActionReceiver.FindShapeIndex( afterShape );
		if( compositeIndex == null ) {
			// Without a stratum and index the modify command cannot put the shape back in place,
			// so the edit is refused.
			throw new ArgumentNullException(StringTable.Get(33491),StringTable.Get(33669));
		}

		return new HatchPropertyChangeCmd( this.IActionReceiver.UndoRedoTargetDocumentId,
																				 afterShape,
																				 beforeShape,
																				 compositeIndex.ShapeIndex,
																				 compositeIndex.LayerIndex );
	}

	/// <summary>
	/// Draws the hatch
	/// </summary>
	/// <param name="graphics">Shape renderer to be drawn the hatch.</param>
	public override void Draw( IShapeDraw graphics )
	{
		graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
		graphics.DrawShapes(this.editingHatch);
		if (this.state == EditState.Idle || this.state == EditState.Rotated) {
			if( !this.editingHatch.Associativity ) {				
				this.DrawRotationSupportedHotspots(graphics, false);
				this.DrawEditingShapeBoundary( graphics, this.editingHatch );
			}
		}
		else if	(this.state == EditState.Rotating) {
			this.DrawRotationSupportedHotspots(graphics, true);
		}
		else if	(this.state == EditState.Moving) {
			graphics.DrawShapes(this.movingShapes);			
		}		
	}

	/// <summary>
	/// Handles KeyDown event.
	/// </summary>
	/// <param name="keyEventArgs">Arguments</param>
	public override void KeyDown( CanvasKeyEventArgs keyEventArgs )
	{
		if( keyEventArgs == null ) {
			throw new ArgumentNullException(StringTable.Get(27359));
		}

		// Escape only acts while something is in progress; when Idle the key is left unhandled for
		// other handlers. An open dialog is closed before the state is reset.
		if( keyEventArgs.KeyCode == Keys.Escape ) // ESCキー
		{
			if( state != EditState.Idle ) {
				if( state == EditState.DialogShowing ) {
					this.hatchEditingDialog.CloseForm();
				}

				this.state = EditState.Idle;
				this.PerformActionCompleted( new ActionResultEventArgs( true ) );
				this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor( CanvasCursorType.Selecting );
				this.IActionReceiver.InvalidateView( InvalidateViewLevels.ActionLayers );
				keyEventArgs.Handled = true;
			}
		}
	}

	/// <summary>
	/// Handles KeyUp event.
	/// </summary>
	/// <param name="keyEventArgs">Arguments</param>
	public override void KeyUp( CanvasKeyEventArgs keyEventArgs )
	{
	}

	/// <summary>
	/// Handles MouseDown event.
	/// </summary>
	/// <param name="mouseEventArgs">Arguments</param>
	public override void MouseDown( CanvasMouseEventArgs mouseEventArgs )
	{
		if( mouseEventArgs == null ) {
			throw new ArgumentNullException(StringTable.Get(14097));
		}

		// Left clicks on the hatch being edited start a rotation, a move or the edit dialog. Any
		// other click while in Rotated state only clears that state.
		if( this.IsShapeEditable( editingHatch ) && mouseEventArgs.Button == MouseButtons.Left )
		{
			if( state == EditState.Idle )
			{
				// 矩形が回転可能で、回転ポイントをクリックしたら回転モードとする
				if( !this.editingHatch.Associativity
					&& mouseEventArgs.Clicks == 1
					&& this.CanRotate( mouseEventArgs ) )
				{
					this.state = EditState.Rotating;		// 回転モード中
				}
				// 回転中ではなく、この図形が移動可能なら、 この図形をクリックしたら(第一クリック目）を移動モードとする。
				else if (this.IActionReceiver.Environment.AllowEditing )
				{
					// A click with Shift held starts neither a move nor the dialog on the hatch.
					if( ( Control.ModifierKeys & Keys.Shift ) == 0 )	// Shiftキーが押されていないとき
					{
						if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
						{
							if( mouseEventArgs.Clicks > 1 )	// ダブルクリックしたら
							{
								var shapeBeforeModified = this.editingHatch.Clone();
								this.hatchEditingDialog = this.CreateHatchEditingDialog( this.IActionReceiver );
								this.hatchEditingDialog.Initialize( this.editingHatch, this.IActionReceiver );
								
								// DialogShowing is set before the modal ShowDialog call, so Escape
								// or Terminate can close the dialog while it is open. It returns
								// to Idle either way.
								this.state = EditState.DialogShowing;
								if( this.hatchEditingDialog.ShowFormModal() == DialogResult.OK) {
									this.state = EditState.Idle;
									var userAction = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "EditHatch");
									var newHatchings = new List<HatchPattern>( this.hatchEditingDialog.PatternList );
									this.editingHatch.InvalidateLoadedData();
									this.editingHatch.ClearHatchPatterns();
									this.editingHatch.AddHatchPatterns( newHatchings );
									this.editingHatch.UpdateLoadedData();
									this.PerformActionCompleted( new ActionResultEventArgs( false, true ) );
									this.IActionReceiver.InvalidateView( InvalidateViewLevels.ShapeLayers );

									this.IActionReceiver.AddToSelectedShapes( this.editingHatch );
									var cmdRedoModify = this.UndoRedoModifyShape( (IxtadorHatch)shapeBeforeModified, this.editingHatch );
									userAction.AddCommand( cmdRedoModify );
									this.IActionReceiver.UndoRedoStack.ReturnToken( userAction );
								} else {
									this.state = EditState.Idle;
								}

								mouseEventArgs.IsHandled = true;
							}
							// 矩形が移動可能で、図形をクリックしたら移動モードとする
							else if( !this.editingHatch.Associativity )
							{
								// The preview shapes are rebuilt so the drag starts from the
								// hatch's current geometry.
								this.movingShapes = ShapeUtil.CreateDeepClone(this.editingHatch.BoundaryShapeList).ToList();
								this.state = EditState.Moving;
								this.offset = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
								this.baseLocation = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
								mouseEventArgs.IsHandled = true;
							}
						}
					}
				}
			}

			// The event is consumed only if an edit mode was entered, so a plain Idle click still
			// reaches other handlers.
			mouseEventArgs.IsHandled = this.state != EditState.Idle;
		}
		else if( this.state == EditState.Rotated ) {
			this.state = EditState.Idle;
			mouseEventArgs.IsHandled = true;
		}

		base.MouseDown( mouseEventArgs );
	}

	/// <summary>
	/// Handles MouseMove event.
	/// </summary>
	/// <param name="mouseEventArgs">Arguments</param>
	public override void MouseMove( CanvasMouseEventArgs mouseEventArgs )
	{
		// The && condition groups before ||. Dragging always shows the move cursor, even when the
		// pointer leaves the boundary.
		if( this.IActionReceiver.Environment.AllowEditing && !this.editingHatch.Associativity && this.OnShape( mouseEventArgs.X, mouseEventArgs.Y ) || this.state == EditState.Moving)
		{
			this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor( CanvasCursorType.Moving );
		}
		else
		{
			this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor( CanvasCursorType.Selecting );
		}

		if( this.state == EditState.Moving ) {
			ShapeUtil.Move( this.movingShapes, mouseEventArgs.X - this.offset.X, mouseEventArgs.Y - this.offset.Y );
			this.offset.SetPoint( mouseEventArgs.X, mouseEventArgs.Y );
			this.IActionReceiver.InvalidateView( InvalidateViewLevels.ActionLayers );
		}

		mouseEventArgs.IsHandled = true;
	}

	/// <summary>
	/// Handles MouseUp event.
	/// </summary>
	/// <param name="mouseEventArgs">Arguments</param>
	public override void MouseUp( CanvasMouseEventArgs mouseEventArgs )
	{
		if( mouseEventArgs == null ) {
			throw new ArgumentNullException(StringTable.Get(14097));
		}

		if( this.state == EditState.Moving ) {
			this.state = EditState.Idle;
			float dx = mouseEventArgs.X - this.baseLocation.X;
			float dy = mouseEventArgs.Y - this.baseLocation.Y;
			// A press and release at the same point makes no command, so a simple click adds no
			// undo entry.
			if( dx != 0.0f || dy != 0.0f ) {
				var shapeBeforeModified = this.editingHatch.Clone();
				var cmdAction = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "MoveHatch");
				// The real tree is moved by the total delta. The preview only moved movingShapes.
				ShapeUtil.Move(this.editingHatch.BoundaryShapeList, dx, dy);
				this.editingHatch.UpdateLoadedData();
				this.IActionReceiver.InvalidateView( InvalidateViewLevels.ShapeLayers );

				this.IActionReceiver.ShapePropertyChanged( this.editingHatch );
				this.IActionReceiver.AddToSelectedShapes( this.editingHatch );
				var cmdRedoModify = UndoRedoModifyShape((IxtadorHatch)shapeBeforeModified, this.editingHatch);
				cmdAction.AddCommand( cmdRedoModify );
				this.IActionReceiver.UndoRedoStack.ReturnToken( cmdAction );
			}
		}
	}

	/// <summary>
	/// Handles "MouseWheel" event.
	/// </summary>
	/// <param name="mouseEventArgs">Arguments</param>
	public override void MouseWheel( CanvasMouseEventArgs mouseEventArgs )
	{
	}

	/// <summary>
	/// Appends the action specified menus to controls context menu.
	/// </summary>
	/// <param name="menus">Controls context menu items info to be appended action specified menu items.</param>
	public override void AppendToContextMenu( IList<ContextMenuItemInfo> menus )
	{
		base.AppendToContextMenu( menus );

		if( menus == null ) {
			throw new ArgumentNullException(StringTable.Get(27424));
		}

		if( this.actEditHatch == null ) {
			this.actEditHatch = new ContextMenuItemInfo( StringTable.Get(33715), StringTable.Get(33760), new EventHandler( this.EditHatchHandler ) );
		}

		// The break-association menu item is only created and offered when Associativity is
		// true.
		if( this.editingHatch.Associativity ) {
			if( this.ciBreakAssociation == null ) {
				this.ciBreakAssociation = new ContextMenuItemInfo( StringTable.Get(33781), StringTable.Get(33852), new EventHandler( this.BreakAssociationHandler ) );
			}
		}

		if (this.IsShapeEditable( this.editingHatch ) ) {
			// While rotating, no hatch items are added to the menu.
			if( this.state != EditState.Rotating ) // 回転中以外のとき
			{
				if( this.editingHatch.Associativity ) {
					menus.Add( ciBreakAssociation );
				}
				menus.Add( actEditHatch );
			}
		}
	}

	/// <summary>
	/// Terminate hatch editing action.
	/// </summary>
	public override void Terminate()
	{
		if( state == EditState.DialogShowing ) {
			this.hatchEditingDialog.CloseForm();
		}

		this.state = EditState.Idle;
		this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor( CanvasCursorType.Selecting );
		this.IActionReceiver.InvalidateView( InvalidateViewLevels.ShapeLayers );
		this.PerformActionCompleted( new ActionResultEventArgs( true, false ) );
	}

	/// <summary>
	/// Not apply
	/// </summary>
	/// <param name="dx">dx</param>
	/// <param name="dy">dy</param>
	/// <param name="undoCommands">Undo commands.</param>
	public override void MoveSelectedHotspots( float dx, float dy, IList<ICommand> undoCommands )
	{
	}

	/// <summary>
	/// Toggle hot spot selection.
	/// </summary>
	/// <param name="x">Location x.</param>
	/// <param name="y">Location y</param>
	/// <returns>Return True if a hotspot is selected. Return false if no hotspot is selected</returns>
	public override bool ToggleHotspotsSelections( float x, float y )
	{
		return false;
	}

	/// <summary>
	/// Add hot spot selection.
	/// </summary>
	/// <param name="mouseEventArgs">Mouse event args.</param>
	/// <returns>Return True if a hotspot is selected. Return false if no hotspot is selected</returns>
	public override bool AddHotspotsSelections( CanvasMouseEventArgs mouseEventArgs )
	{
		return false;
	}

	/// <summary>
	/// Not apply
	/// </summary>
	/// <param name="graphics">shape graphics.</param>
	/// <param name="dx">delta x</param>
	/// <param name="dy">delta y</param>
	public override void DrawMultipleEditing( IShapeDraw graphics, float dx, float dy )
	{
		return;
	}

	/// <summary>
	/// Not apply
	/// </summary>
	/// <param name="graphics">Shape graphics.</param>
	public override void DrawMultipleSelectedHotspots( IShapeDraw graphics )
	{
		return;
	}

	/// <summary>
	/// Hit test
	/// </summary>
	/// <param name="x">x value in view coordinates</param>
	/// <param name="y">y value in view coordinates</param>
	/// <returns>Return true if a point is on shape. Return false otherwise</returns>
	public override bool OnShape( float x, float y )
	{
		// The hit tolerance is the guide line interval converted to view length, then squared. It
		// is compared with squared distances, which avoids a square root per segment. For example,
		// an interval of 3 view units gives a threshold of 9.
		var distanceModelCoordinates = this.IActionReceiver.DistanceToReal( this.IActionReceiver.Environment.SelectionPixelDistance );
		distanceModelCoordinates *= distanceModelCoordinates;
		var boundaries = this.editingHatch.GetLoadedData();
		float startX = 0, startY = 0;
		float endX, endY;
		var targetX = x; var targetY = y;
		var shortest = float.MaxValue;
		// BoundaryLoops is a flat array of 4 floats per segment: the type, then relative dx and
		// dy. Positions build up from the origin, so every offset is relative to the end of the
		// previous segment.
		for( int i = 0; i < boundaries.Length; i += 4 ) {
			if (boundaries[i] == LogoUtil.LogoDraw) {
				endX = startX + boundaries[i + 1];
				endY = startY + boundaries[i + 2];
				var unitEndX = endX - startX;
				var unitEndY = endY - startY;
				var vecX = targetX - startX;
				var vecY = targetY - startY;
				var dotProduct = unitEndX * vecX + unitEndY * vecY;
				// The projection falls before the segment start, so the nearest point is the start
				// point.
				if (dotProduct <= 0) {
					shortest = (targetX - startX) * (targetX - startX) + (targetY - startY) * (targetY - startY);
				}else {
					var segmentLengthSquared = unitEndX * unitEndX + unitEndY * unitEndY;
					// The projection falls past the segment end, so the nearest point is the end
					// point.
					if (segmentLengthSquared <= dotProduct) {
						shortest = (targetX - endX) * (targetX - endX) + (targetY - endY) * (targetY - endY);
					} else {
						// The projection falls inside the segment, so the nearest point is the
						// interpolated point along it.
						var positionOnLine = dotProduct / segmentLengthSquared;
						shortest = (positionOnLine * unitEndX + startX - targetX) * (positionOnLine * unitEndX + startX - targetX) + (positionOnLine * unitEndY + startY - targetY) * (positionOnLine * unitEndY + startY - targetY);
					}
				}
				if (shortest < distanceModelCoordinates) {
					return true;
				}
        		startX = endX;
				startY = endY;
			}else if(boundaries[i] == LogoUtil.LogoMove) {
				startX += boundaries[i + 1];
				startY += boundaries[i + 2];
			}
		}
		return false;
	}

	/// <summary>
	/// Whether the corresponding shape has hot spots.
	/// </summary>
	/// <param name="x">x value in view coordinates</param>
	/// <param name="y">y value in view coordinates</param>
	/// <returns>Return true if the corresponding shape has hot spots. Return false otherwise.</returns>
	public override bool OnHotspots( float x, float y )
	{
		return false;
	}

	/// <summary>
	/// Move a shape.
	/// </summary>
	/// <param name="dx">dx of the distance moved.</param>
	/// <param name="dy">dy of the distance moved.</param>
	/// <param name="undoCommands">Undo commands.</param>
	public override void MoveShape( float dx, float dy, IList<ICommand> undoCommands )
	{
		if( this.IsShapeEditable( editingHatch ) ) {
			if( !editingHatch.Associativity ) {
				var shapeBeforeModified = this.editingHatch.Clone();
				editingHatch.Move( dx, dy );
				var redoModify = UndoRedoModifyShape((IxtadorHatch)shapeBeforeModified, this.editingHatch);
				undoCommands.Add( redoModify );
			}
		}
	}

	/// <summary>
	/// Draws a moved copy of the hatch.
	/// </summary>
	/// <param name="graphics">The IShapeDraw which draws the hatch.</param>
	/// <param name="dx">dx value of the distance moved.</param>
	/// <param name="dy">dy value of the distance moved.</param>
	public override void DrawMovingShapes( IShapeDraw graphics, float dx, float dy )
	{
		if( this.IsShapeEditable( editingHatch ) ) {
			if( !editingHatch.Associativity ) {
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

				var dupHatch = (IxtadorHatch)editingHatch.Clone();
				dupHatch.Move( dx, dy );
				graphics.DrawShapes( dupHatch );
			}
		}
	}

	/// <summary>
	/// A method to complete rotation action.
	/// </summary>
	/// <param name="rotationAngle">Rotation angle.</param>
	protected override void RotationCompleted( float rotationAngle )
	{
		// The state changes here because this runs right after a double-click. The rotation
		// handles are drawn again and the next click returns to Idle.
		this.state = EditState.Rotated;	// ダブルクリック直後のタイミングのため、矩形の描画状態を変える		
		
		//コマンドスタックに作業内容を記録
		var cmdAction = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "RotateColumnWrap");

		var oldShape = editingHatch.Clone();
		// The hatch rotates about its anchor point, the same point shown as the rotation center.
		editingHatch.Rotate( rotationAngle, this.RotationRefPoint );
		this.IActionReceiver.InvalidateView( InvalidateViewLevels.ShapeLayers );

		this.IActionReceiver.ShapePropertyChanged( this.editingHatch );

		this.IActionReceiver.AddToSelectedShapes( this.editingHatch );
		var cmdRotate = this.CreateShapePropertyChangedCmd(oldShape, this.editingHatch);
		cmdAction.AddCommand( cmdRotate );
		this.IActionReceiver.UndoRedoStack.ReturnToken( cmdAction );
	}

	/// <summary>
	/// Draw hatch rotation.
	/// </summary>
	/// <param name="graphics">Shape renderer.</param>
	/// <param name="rotationAngle">Rotaion angle[Radian].</param>
	/// <param name="rotationRefPoint"> Reference point of rotating.</param>
	public override void DrawRotation( IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint )
	{
		if( !this.editingHatch.Associativity ) {		// 回転可能な状態であれば
			var colorId = this.IActionReceiver.Environment.EditingShapeColor;

			// Only the angle change since the last frame is applied, because movingShapes already
			// carries the earlier rotation.
			ShapeUtil.Rotate( movingShapes, rotationAngle - this.rotationAngle_, rotationRefPoint );

			graphics.SetDrawingColor(colorId);
			graphics.DrawShapes( movingShapes );
			this.rotationAngle_ = rotationAngle;
		}
	}

	/// <summary>
	/// Rotates the hatch and records the undo command.
	/// </summary>
	/// <param name="rotationAngle">Rotation angle drawn as previewing.</param>
	/// <param name="rotationRefPoint">Rotation reference point</param>
	/// <param name="undoCommands">Undo commands.</param>
	public override void RotateShape( float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands )
	{
		if( this.IsShapeEditable( editingHatch ) ) {
			if( this.ShapeRotatable ) {
				if( !editingHatch.Associativity ) {
					var shapeBeforeModified = this.editingHatch.Clone();
					editingHatch.Rotate( rotationAngle, rotationRefPoint );
					var cmdModify = this.CreateShapePropertyChangedCmd(shapeBeforeModified, this.editingHatch);
					undoCommands.Add( cmdModify );
				}
			}
		}
	}

	/// <summary>
	/// Create a dialog of hatch editing.
	/// </summary>
	/// <param name="actReceiver">IActionReceiver.</param>
	/// <returns>Hatch editing dialog.</returns>
	protected virtual Dialog.IHatchEditingDialog CreateHatchEditingDialog( IActionReceiver actReceiver )
	{
		return (Dialog.IHatchEditingDialog)this.IActionReceiver.CanvasDialogFactory.CreateDialog( CanvasDialogType.HatchingEditing );
	}
}

/*
 * Lets the user edit a text laid along a path on the canvas. Two arrow hotspots start at the
 * text's start point on the path: one changes the text's distance from the path, the other slides
 * the text along it. The user can also move the whole text, rotate it, or open a modal editing
 * dialog. Setting EditingPathText derives the shared state the other members read: the polyline
 * the text follows, the start point, both arrow angles, the path length and a preview clone.
 * MouseDown picks an EditingState from what was hit, and MouseMove changes only the preview.
 * MouseUp writes the result into the real text inside an undo token, then lays the text out again.
 */
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
	/// <summary>
	/// 路径文本的编辑动作。
	/// 
	/// 用户可以拖动水平偏移控制点调整文本在路径上的起点位置，拖动垂直偏移控制点调整文本到路径的距离，
	/// 拖动文本主体移动整个文本，也可以旋转文本或者双击打开编辑对话框。
	/// </summary>
	public class PathTextEditingAction : ShapeEditingAction
	{
		/// <summary>
		/// 编辑状态。
		/// </summary>
		private enum EditingState
		{
			/// <summary>
			/// Idle state. MouseDown starts a drag, a rotation or the dialog only from here, and
			/// most finished or cancelled edits come back to it.
			/// </summary>
			None,
			/// <summary>
			/// Set after a rotation is committed. Draw's switch has no branch for it, so only the
			/// idle arrows and outline are drawn while it holds.
			/// </summary>
			RotationCompleted,
			/// <summary>
			/// Dragging the arrow that sets PathTextSpace, the text's signed distance from the
			/// path.
			/// </summary>
			DraggingVerticalOffset,
			/// <summary>
			/// Dragging the along-path arrow, or a bound text's body, to change StartOffset.
			/// </summary>
			DraggingHorizontalOffset,
			/// <summary>
			/// Dragging an unbound text's body, which moves the path shape the text follows.
			/// </summary>
			MovingText,
			/// <summary>
			/// A modal editing dialog is open. Escape and Terminate test for this state so they can
			/// close it.
			/// </summary>
			DialogShowing,
			/// <summary>
			/// A rotation started on the rotation hotspots is under way. Draw then shows only the
			/// rotation hotspots.
			/// </summary>
			Rotating
		}

		/// <summary>
		///	编辑的路径文本对象。
		/// </summary>
		private IxtadorPathText editingPathText;
		/// <summary>
		/// 拖动过程中显示的路径文本。
		/// </summary>
		private IxtadorPathText previewPathText;
		/// <summary>
		/// 文本所在的路径。
		/// </summary>
		private IxtadorPolyline basePath;
		/// <summary>
		/// 当前的编辑状态。
		/// </summary>
		private EditingState state;
		/// <summary>
		/// 调整垂直偏移时使用的辅助线。
		/// </summary>
		private IxtadorLine coincideLine;
		/// <summary>
		/// 鼠标位置在辅助线上的垂足。
		/// </summary>
		private IxtadorPoint perpendicularPoint;
		/// <summary>
		/// 垂直偏移控制点的角度。
		/// </summary>
		private float verticalOffsetAngle;
		/// <summary>
		/// 水平偏移控制点的角度。
		/// </summary>
		private float horizontalOffsetAngle;
		/// <summary>
		/// 文本在路径上的起点位置。
		/// </summary>
		private IxtadorPoint textPosition;
		/// <summary>
		/// 开始拖动时鼠标在路径上距起点的距离。
		/// </summary>
		private float dragStartDistance;
		/// <summary>
		/// 控制点到文本起点的长度。
		/// </summary>
		private float hotMarkLength;
		/// <summary>
		/// 开始移动文本时的鼠标位置。
		/// </summary>
		private IxtadorPoint dragStartPoint;
		/// <summary>
		/// Context menu entry that unbinds the text from its path. It is built lazily the first
		/// time the menu opens while the text is bound, then reused.
		/// </summary>
		private ContextMenuItemInfo addToLabelMenuItem;
		/// <summary>
		/// Context menu entry that opens the editing dialog. It is built on first use and reused
		/// afterwards.
		/// </summary>
		private ContextMenuItemInfo editMenuItem;
		/// <summary>
		/// 路径的长度。
		/// </summary>
		private float pathLength;
		/// <summary>
		/// 是否允许编辑文本到路径的距离。
		/// </summary>
		private bool enableDistanceToPathShapeEditing;
		/// <summary>
		/// 编辑对话框
		/// </summary>
		private ITextEditingDialog editingDialog;
		/// <summary>
		/// 上一次绘制旋转时的角度。
		/// </summary>
		private float lastRotationAngle;


		/// <summary>
		/// 编辑路径文本的构造函数。
		/// </summary>
		public PathTextEditingAction()
		{
			// Distance editing is on by default, so the distance arrow is drawn and can be
			// grabbed.
			this.enableDistanceToPathShapeEditing = true;
		}

		/// <summary>
		/// Lets the caller turn off the distance arrow. Draw and MouseDown both read the flag, so
		/// with false the arrow is neither drawn nor grabbable.
		/// </summary>
		public PathTextEditingAction(bool enableDistanceToPathShapeEditing)
		{
			this.enableDistanceToPathShapeEditing = enableDistanceToPathShapeEditing;
		}

		/// <summary>
		/// Creates the action for the given path text, as the editing action factory does.
		/// </summary>
		public PathTextEditingAction(IxtadorPathText pathText)
			: this()
		{
			// Assigns through the property so every derived field is filled before the action is
			// used.
			this.EditingPathText = pathText;
		}

		/// <summary>
		/// 编辑的路径文本对象。
		/// </summary>
		public IxtadorPathText EditingPathText
		{
			get
			{
				return this.editingPathText;
			}
			set
			{
				this.editingPathText = value;
				// The polyline is chosen from the path shape according to TextDirection. All later
				// offsets, angles and lengths are measured on this polyline.
				this.basePath = PathTextUtil.FindPolylineOfTheShapeAlongTextDirection(this.editingPathText.Path, this.editingPathText.TextDirection);
				// StartOffset is a distance along that polyline. The point at that distance is
				// where both hotspot arrows start.
				this.textPosition = PathTextUtil.FindLocationPointOnThePolyline(this.basePath, this.editingPathText.StartOffset);
				// When no point is found, the arrows start at a new default point, so the
				// arithmetic elsewhere never meets a null textPosition.
				if (this.textPosition == null)
				{
					this.textPosition = new IxtadorPoint();
				}
				// Both angles come from the segment the start point projects onto. The distance
				// arrow is that segment's direction turned a quarter turn.
				this.verticalOffsetAngle = this.GetVerticalOffsetHotAngle(this.textPosition, this.basePath);
				this.horizontalOffsetAngle = this.GetHorizontalOffsetHotAngle(this.textPosition, this.basePath);
				// The preview starts as a fresh clone, so drag previews never touch the real text
				// before MouseUp commits.
				this.previewPathText = (IxtadorPathText)this.editingPathText.Clone();
				// 获取对应的路径的长度。
				this.pathLength = PathTextUtil.FindLengthOfShape(this.basePath);
			}
		}   	
		
		/// <summary>
		/// Can be changed after construction. The change takes effect at the next Draw or
		/// MouseDown.
		/// </summary>
		public bool EnableDistanceToPathShapeEditing
		{
			get
			{
				return this.enableDistanceToPathShapeEditing;
			}
			set
			{
				this.enableDistanceToPathShapeEditing = value;
			}
		}
		/// <summary>
		/// Both rotation points are the centre of the text's current bounds, so the text turns
		/// about its own middle.
		/// </summary>
		protected override IxtadorPoint RotationRefPoint
		{
			get
			{
				return TextCenter(this.editingPathText);
			}
		}
		public override IxtadorPoint RotationPoint
		{
			get
			{
				return TextCenter(this.editingPathText);
			}
		}
		/// <summary>
		/// A text bound to its path (Associativity true) cannot be rotated on its own.
		/// </summary>
		public override bool ShapeRotatable
		{          
			get
			{ 
				return !this.editingPathText.Associativity; 
			}
		}

		/// <summary>
		/// The centre of the text's bounding rectangle.
		/// </summary>
		private static IxtadorPoint TextCenter(IxtadorPathText pathText)
		{
			// Boundary fills the rectangle it is given, so a new one is built on each call.
			IxtadorRectangle bounds = new IxtadorRectangle();
			pathText.Boundary(bounds);
			return bounds.Center;
		}

		/// <summary>
		/// Lays the text out again after a change: its layout is marked stale, the handles are
		/// placed again from its path and offset, and the view is drawn again.
		/// </summary>
		private void InvalidateLayout()
		{
			// The stale data is dropped first, so the setter and the redraw below work from the
			// text's new values.
			this.editingPathText.InvalidateLoadedData();
			// Assigning the field back to the property runs the setter again. It recomputes
			// basePath, textPosition, both arrow angles and pathLength, and makes a fresh preview
			// clone.
			this.EditingPathText = this.editingPathText;
			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}

		/// <summary>
		/// 编辑对象。
		/// </summary>
		private void Edit()
		{
			// Snapshot taken before the dialog can change anything. It becomes the undo side of
			// the command.
			IxtadorShape oldShape = this.editingPathText.Clone();
			this.editingDialog = (ITextEditingDialog)this.IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.PathTextEditing);
			this.editingDialog.Initialize(this.IActionReceiver);
			this.editingDialog.SetTextShape(this.editingPathText);
			// Set before the modal call, so Escape and Terminate can see that the dialog is open
			// and close it.
			this.state = EditingState.DialogShowing;
			// ShowFormModal returns only when the dialog closes. Only an OK result writes the text
			// back.
			if (this.editingDialog.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
			{
				this.state = EditingState.None;
				// The token is issued before the text changes and returned last, so the whole edit
				// becomes one undo step.
				ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.EditPathText);
				// The dialog's RTF output replaces the whole text content.
				this.editingPathText.Text = this.editingDialog.GenerateRtf();
				this.editingPathText.InvalidateLoadedData();
				this.PerformActionCompleted(new ActionResultEventArgs(false, true));
				this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				this.IActionReceiver.ShapePropertyChanged(this.editingPathText);

				// The command pairs the snapshot with the edited text, located by its layer and
				// shape index.
				ICommand tempCommand = this.CreatePathShapeCommand(oldShape as IxtadorPathText, this.editingPathText);
				at.AddCommand(tempCommand);
				this.IActionReceiver.UndoRedoStack.ReturnToken(at);
			}
			else
			{
				// Escape sets the state to None while the dialog is still open, so after an Escape
				// no relayout is done here.
				if (this.state != EditingState.None)
				{
					this.state = EditingState.None;
					this.InvalidateLayout();
				}
			}
		}
		/// <summary>
		/// 获取某个节点的垂直偏移的角度。
		/// </summary>
		private float GetVerticalOffsetHotAngle(IxtadorPoint hotPointCoordinate, IxtadorPolyline basePath)
		{
			System.Collections.Generic.List<IxtadorPoint> pathPointList = basePath.Vertices;
			int i = 0;
			// A null point leaves the first segment in use.
			if (hotPointCoordinate != null)
			{
				i = PathTextUtil.FindProjectedPointSegment(basePath, hotPointCoordinate);
			}
			// The modulo wraps the segment index, so the last index pairs the final vertex with
			// the first. For example, with 4 vertices and i = 3, the segment runs from vertex 3 to
			// vertex 0. Adding PI/2 turns the segment direction a quarter turn.
			return (float)(IxtadorMath.LineAngle(pathPointList[i % pathPointList.Count], pathPointList[(i + 1) % pathPointList.Count]) + System.Math.PI / 2);
		}

		/// <summary>
		/// 获取某个节点的水平偏移的角度。
		/// </summary>
		private float GetHorizontalOffsetHotAngle(IxtadorPoint hotPointCoordinate, IxtadorPolyline basePath)
		{
			System.Collections.Generic.List<IxtadorPoint> pathPointList = basePath.Vertices;
			int i = 0;
			if (hotPointCoordinate != null)
			{
				i = PathTextUtil.FindProjectedPointSegment(basePath, hotPointCoordinate);
			}
			// Same segment as the distance arrow but without the quarter turn, so this arrow
			// points along the path.
			return IxtadorMath.LineAngle(pathPointList[i % pathPointList.Count], pathPointList[(i + 1) % pathPointList.Count]);
		}

		/// <summary>
		/// Builds the guide line for a distance drag. It is two units long, centred on the text's
		/// start point, and runs at the given angle. Its start point and direction define the axis
		/// the mouse is projected onto.
		/// </summary>
		private void InitLayCoincideLine(float angle)
		{
			IxtadorPoint p = this.textPosition;
			float dy = (float)System.Math.Sin(angle);
			float dx = (float)System.Math.Cos(angle);
			this.coincideLine = ShapeFactory.CreateShape(IxtadorShapeType.Line) as IxtadorLine;
			this.coincideLine.StartPoint.X = p.X - dx;
			this.coincideLine.StartPoint.Y = p.Y - dy;
			this.coincideLine.EndPoint.X = p.X + dx;
			this.coincideLine.EndPoint.Y = p.Y + dy;
		}

		/// <summary>
		/// Projects p onto the guide line's axis to get the foot of the perpendicular from the
		/// mouse.
		/// </summary>
		private IxtadorPoint GetLaycCoincideLineTowardPoint(IxtadorPoint p)
		{
			float angle = IxtadorMath.LineAngle(this.coincideLine.StartPoint, this.coincideLine.EndPoint);
			return IxtadorMath.ProjectOnAxis(this.coincideLine.StartPoint, angle, p);
		}

		/// <summary>
		/// Computes a new PathTextSpace from a mouse point. The value is the distance from the
		/// start point to the mouse's foot on the guide line, signed by which side of the path the
		/// foot lies on. When no foot is found it returns false and newOffset keeps the current
		/// PathTextSpace.
		/// </summary>
		private bool GetHorizontalOffsetHot(IxtadorPoint hotPoint, out float newOffset)
		{
			bool b = false;
			newOffset = this.editingPathText.PathTextSpace;
			this.perpendicularPoint = this.GetLaycCoincideLineTowardPoint(hotPoint);
			if (this.perpendicularPoint != null)
			{
				b = true;

				// 计算路径文本的垂直偏移值。
				IxtadorLine baseLine = ShapeFactory.CreateShape(IxtadorShapeType.Line) as IxtadorLine;
				// This base line passes through the start point at verticalOffsetAngle plus PI/2,
				// which is along the path. It splits the plane into the two sides of the path.
				baseLine.StartPoint.X = this.textPosition.X + (float)Math.Cos(this.verticalOffsetAngle + Math.PI / 2);
				baseLine.StartPoint.Y = this.textPosition.Y + (float)Math.Sin(this.verticalOffsetAngle + Math.PI / 2);
				baseLine.EndPoint.X = this.textPosition.X - (float)Math.Cos(this.verticalOffsetAngle + Math.PI / 2);
				baseLine.EndPoint.Y = this.textPosition.Y - (float)Math.Sin(this.verticalOffsetAngle + Math.PI / 2);
				LineEquation lineEquation = new LineEquation(baseLine);
				float dx = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.verticalOffsetAngle);
				float dy = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.verticalOffsetAngle);
				// The distance arrow's tip is the reference side. If the foot gives the same sign
				// in the line equation, the offset is positive; otherwise it is negative. For
				// example, tip +3 and foot -2 give a negative product, so a foot 5 units away
				// yields -5.
				float preSide = (float)lineEquation.SubstitutePoint(dx, dy);
				float currSide = (float)lineEquation.SubstitutePoint(this.perpendicularPoint);
				float dis = IxtadorMath.PointDistance(this.textPosition, this.perpendicularPoint);
				if (preSide * currSide > 0)
				{
					newOffset = dis;
				}
				else
				{
					newOffset = -dis;
				}
			}
			return b;

		}

		/// <summary>
		/// Returns the point at PathTextSpace along the distance arrow's direction from the start
		/// point, which is where the text sits off the path. MouseDown moves the cursor there when
		/// a distance drag starts.
		/// </summary>
		private IxtadorPoint GetMoveVector()
		{
			IxtadorPoint moveVec = new IxtadorPoint();
			float oldValue = this.editingPathText.PathTextSpace;
			//根据文本整体框架水平偏移点坐标获取出用来调整垂直偏移的点的坐标。
			moveVec.X = this.textPosition.X + oldValue * (float)Math.Cos(this.verticalOffsetAngle);
			moveVec.Y = this.textPosition.Y + oldValue * (float)Math.Sin(this.verticalOffsetAngle);

			return moveVec;
		}

		/// <summary>
		/// 获取指定点在路径上的垂足。
		/// </summary>
		private static IxtadorPoint GetMovePoint(IxtadorPolyline line, IxtadorPoint p)
		{
			// Finds the polyline parameter of the point's projection, then turns it back into a
			// point. Callers check the result for null before using it.
			return PolylineUtil.PointOnPolyline(line, PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(line, p));
		}

		/// <summary>
		/// Draws the distance arrow: a line hotMarkLength long from the start point, ending in an
		/// arrowhead sized by the hotspot pixel size in world units.
		/// </summary>
		private void DrawVerticalOffsetMark(IShapeDraw graphics, int color)
		{
			float hotMarkBias = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

			graphics.SetDrawingColor(color);

			float dx = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.verticalOffsetAngle);
			float dy = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.verticalOffsetAngle);
			graphics.DrawLine(this.textPosition.X, this.textPosition.Y, dx, dy);

			graphics.DrawHotspotArrow(dx, dy, this.verticalOffsetAngle, hotMarkBias, color);
		}

		/// <summary>
		/// Draws the along-path arrow the same way as the distance arrow, but at
		/// horizontalOffsetAngle, so it follows the path direction.
		/// </summary>
		private void DrawHorizontalOffsetMark(IShapeDraw graphics, int color)
		{
			float hotMarkBias = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

			graphics.SetDrawingColor(color);

			float dx = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.horizontalOffsetAngle);
			float dy = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.horizontalOffsetAngle);
			graphics.DrawLine(this.textPosition.X, this.textPosition.Y, dx, dy);

			graphics.DrawHotspotArrow(dx, dy, this.horizontalOffsetAngle, hotMarkBias, color);
		}

		/// <summary>
		/// 绘制路径的轮廓线。
		/// </summary>
		private void DrawPathOutline(IShapeDraw graphics)
		{
			// Only an unbound text gets its path drawn here, as a dashed outline in the editing
			// colour.
			if (!this.editingPathText.Associativity)
			{
				graphics.EnableDashMode();
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
				graphics.DrawShape(this.editingPathText.Path);
				graphics.DisableDashMode();
			}
		}

		private void OnAddToLabelButtonClick(object sender, EventArgs e)
		{
			// The snapshot is taken first, so undo gives back the text bound to its path.
			IxtadorPathText oldPathText = (IxtadorPathText)this.editingPathText.Clone();
			// The text stops following the path before the commands are built, so they see it as
			// a text of its own.
			this.editingPathText.Associativity = false;
			// Associativity is already false when the token is issued, and the token is returned
			// only after every command has been added.
			ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.MoveAlignmentPointToTextBase);
			IxtadorShape shape = this.editingPathText.Path;
			// The text gets a clone as its shape, so the original path shape stays with the
			// drawing and in the snapshot.
			this.editingPathText.Path = shape.Clone();
			// Removing the association gives its own undo commands. They go into the token ahead
			// of the property change command.
			IList<ICommand> removeTicketCommands = this.IActionReceiver.Document.ShapeAssociations.UnregisterAssociatedShape(this.editingPathText, this.IActionReceiver.UndoRedoTargetDocumentId);
			ICommand updateCommand = this.CreatePathShapeCommand(oldPathText, this.editingPathText);

			at.AddCommand(removeTicketCommands);
			at.AddCommand(updateCommand);

			this.PerformActionCompleted(new ActionResultEventArgs(false, true));
			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			this.IActionReceiver.ShapePropertyChanged(this.editingPathText);
			this.IActionReceiver.UndoRedoStack.ReturnToken(at);
		}

		/// <summary>
		/// Handler for the edit menu entry. It runs the same dialog flow as a double click.
		/// </summary>
		private void OnMoveToLegendButtonClick(object sender, EventArgs e)
		{
			this.Edit();
		}

		/// <summary>
		/// Builds an undo command for the text at its layer and shape index, holding the old and
		/// new states. The index is looked up from newShape, so the shape must be in the document;
		/// otherwise an ArgumentException is thrown.
		/// </summary>
		private ICommand CreatePathShapeCommand(IxtadorPathText oldShape, IxtadorPathText newShape)
		{
			CompositeIndex index = this.IActionReceiver.FindShapeIndex(newShape);
			if (index == null)
			{
				throw new ArgumentException(Strings.ShapeParentZeroErrorFormat, Strings.FindShapeFatherError);
			}
			ICommand tempCommand = new PathTextPropertyChangeCmd(this.IActionReceiver.UndoRedoTargetDocumentId, newShape, oldShape, index.ShapeIndex, index.LayerIndex);
			return tempCommand;
		}

		/// <summary>
		/// hotMarkLength is two hotspot sizes in world units, so the arrows keep a fixed screen
		/// length. For example, a 5 pixel hotspot at 2 pixels per unit is 2.5 units, which makes
		/// the arrows 5 units long.
		/// </summary>
		public override void Initialize(IActionReceiver actReceiver)
		{
			float distance = actReceiver.DistanceToReal(actReceiver.Environment.HotspotPixelSize);
			this.hotMarkLength = 2 * distance;
			base.Initialize(actReceiver);
		}

		/// <summary>
		/// Draws in two passes. The first pass draws the idle arrows and outline, and is skipped
		/// while moving or rotating. The second pass draws what belongs to the current state.
		/// </summary>
		public override void Draw(IShapeDraw graphics)
		{
			int movingColor = this.IActionReceiver.Environment.EditableHotspotColor;
			int actionColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
			float distance = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
			// Recomputed on every draw, so the arrow length follows the zoom.
			this.hotMarkLength = 2 * distance;
			if (this.state != EditingState.MovingText)
			{
				if (this.state != EditingState.Rotating)
				{
					// The distance arrow is drawn only when distance editing is enabled, which
					// matches MouseDown's hit test.
					if (this.enableDistanceToPathShapeEditing)
					{
						this.DrawVerticalOffsetMark(graphics, movingColor);
					}
					this.DrawHorizontalOffsetMark(graphics, movingColor);
					if (!this.editingPathText.Associativity)
					{
						this.DrawPathOutline(graphics);
					}
				}
			}

			graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
			switch (this.state)
			{
				// During a drag the preview is drawn, and the active arrow is drawn again in the
				// selected hotspot colour over the idle one.
				case EditingState.DraggingHorizontalOffset:
					{
						graphics.DrawShape(this.previewPathText);
						this.DrawHorizontalOffsetMark(graphics, actionColor);
						break;
					}
				case EditingState.DraggingVerticalOffset:
					{
						graphics.DrawShape(this.previewPathText);
						graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
						// The guide line exists only once a distance drag has started.
						if (this.coincideLine != null)
							graphics.DrawDashLine(this.coincideLine);
						if (this.perpendicularPoint != null)
						{
							// The arrow is drawn from textPosition at hotMarkLength, so it stays
							// in place; the preview text shows the new distance.
							this.DrawVerticalOffsetMark(graphics, actionColor);
						}
						break;
					}
				// The moved preview's path is dashed, so the new place of the shape the text
				// follows can be seen.
				case EditingState.MovingText:
					{
						graphics.DrawShape(this.previewPathText);
						graphics.EnableDashMode();
						graphics.DrawShape(this.previewPathText.Path);
						graphics.DisableDashMode();
						break;
					}
				// At rest the real text is drawn. Rotation hotspots and the boundary appear only
				// for an unbound text, since only an unbound text can rotate.
				case EditingState.None:
					{
						graphics.DrawShape(this.editingPathText);
						if (!this.editingPathText.Associativity)
						{
							this.DrawRotationSupportedHotspots(graphics, false);
							this.DrawEditingShapeBoundary(graphics, this.editingPathText);
						}
						break;
					}
				case EditingState.Rotating:
					{
						// During a rotation only the hotspots are drawn here. DrawRotation draws
						// the rotating preview.
						this.DrawRotationSupportedHotspots(graphics, true);
						break;
					}
			}
		}

		/// <summary>
		/// Menu items are created once, cached in fields, and added again on each call.
		/// </summary>
		public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
			base.AppendToContextMenu(menus);
			if (menus == null)
			{
				throw new ArgumentNullException(Strings.MenusIsNull);
			}
			// The unbind item is built only while the text is bound. The add below tests the same
			// flag, so the item is never added while it is null.
			if (this.editingPathText.Associativity && this.addToLabelMenuItem == null)
			{
				this.addToLabelMenuItem = new ContextMenuItemInfo(Strings.AddToLocalText,
					Strings.AddToLocalTextToolTip, new EventHandler(this.OnAddToLabelButtonClick));
			}
			// Neither item is offered for a text that cannot be edited or while a rotation is
			// under way.
			if (this.IsShapeEditable(this.editingPathText) && this.state != EditingState.Rotating)
			{
				if (this.editMenuItem == null)
				{
					this.editMenuItem = new ContextMenuItemInfo(Strings.EditPathText,
						Strings.EditPathTextToolTip, new EventHandler(this.OnMoveToLegendButtonClick));
				}
				menus.Add(this.editMenuItem);
				if (this.editingPathText.Associativity)
				{
					menus.Add(this.addToLabelMenuItem);
				}
			}
		}

		public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException(Strings.KeyEventArgsIsNull);
			}
			// Escape cancels any state other than None, closing an open dialog first. It resets
			// the cursor, redraws, and marks the key handled.
			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				if (this.state != EditingState.None)
				{
					if (this.state == EditingState.DialogShowing)
					{
						this.editingDialog.CloseForm();
					}
					this.state = EditingState.None;
					this.PerformActionCompleted(new ActionResultEventArgs(true));
					this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
					this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
					keyEventArgs.Handled = true;
					return;
				}
			}
			else
			{
				// Every other key goes to Nudge together with the edited text. In the idle state
				// Escape falls through unhandled.
				this.Nudge(keyEventArgs, this.editingPathText);
			}
		}

		public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{ }

		public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(Strings.MouseEventArgsIsNull);
			}

			// Only an editable text and the left button start anything here, and only from None.
			// Every event still reaches the base handler at the end.
			if (this.IsShapeEditable(this.editingPathText))
			{
				if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
				{
					if (this.state == EditingState.None)
					{
						// A double click opens the editing dialog. The steps are the same as in
						// Edit.
						if (mouseEventArgs.Clicks > 1)
						{
							//双击，打开属性对话框
							IxtadorShape oldShape = this.editingPathText.Clone();
							this.editingDialog = (ITextEditingDialog)this.IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.PathTextEditing);
							this.editingDialog.Initialize(this.IActionReceiver);
							this.editingDialog.SetTextShape(this.editingPathText);
							this.state = EditingState.DialogShowing;
							if (this.editingDialog.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
							{
								this.state = EditingState.None;

								ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.EditPathText);
								this.editingPathText.Text = this.editingDialog.GenerateRtf();
								this.editingPathText.InvalidateLoadedData();
								this.PerformActionCompleted(new ActionResultEventArgs(false, true));
								this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
								this.IActionReceiver.ShapePropertyChanged(this.editingPathText);

								ICommand tempCommand = this.CreatePathShapeCommand(oldShape as IxtadorPathText, this.editingPathText);
								at.AddCommand(tempCommand);
								this.IActionReceiver.UndoRedoStack.ReturnToken(at);
							}
							else
							{
								if (this.state != EditingState.None)
								{
									this.state = EditingState.None;
									this.InvalidateLayout();
								}
							}
						}
						else
						{
							// angle1 and angle2 hold the x and y of the distance arrow's tip.
							// offset1 and offset2 hold those of the along-path arrow's tip.
							float angle1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.verticalOffsetAngle);
							float angle2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.verticalOffsetAngle);
							float offset1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.horizontalOffsetAngle);
							float offset2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.horizontalOffsetAngle);

							// Hit tests run in priority order: rotation hotspots, then the
							// distance arrow, then the along-path arrow, then the text body.
							if (!this.editingPathText.Associativity && this.CanRotate(mouseEventArgs))
							{
								this.state = EditingState.Rotating;
								mouseEventArgs.Handled = true;
							}
							else if (this.enableDistanceToPathShapeEditing && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, angle1, angle2))
							{
								this.state = EditingState.DraggingVerticalOffset;
								// The guide line runs along the distance arrow. The cursor jumps
								// to where the text currently sits, so the first move projects to
								// the current distance.
								this.InitLayCoincideLine(this.verticalOffsetAngle);
								IxtadorPoint tempPoint = this.GetMoveVector();
								this.IActionReceiver.SetCursorPosition(tempPoint.X, tempPoint.Y);
								mouseEventArgs.Handled = true;
							}
							else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, offset1, offset2))
							{
								this.state = EditingState.DraggingHorizontalOffset;
								IxtadorPoint refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
								// The mouse is projected onto the path and its distance along the
								// path is stored. MouseMove and MouseUp then apply only the change
								// since this point.
								IxtadorPoint p = PathTextEditingAction.GetMovePoint(this.basePath, refPoint);
								if (p != null)
								{
									this.dragStartDistance = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.basePath, p);
								}
								mouseEventArgs.Handled = true;
								this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
							}
							else if ((Control.ModifierKeys & Keys.Shift) == 0)
							{
								if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
								{
									// An unbound text moves as a whole. Dragging a bound text's
									// body instead slides it along the path, like the along-path
									// arrow.
									if (!this.editingPathText.Associativity)
									{
										this.state = EditingState.MovingText;
										this.dragStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
										mouseEventArgs.Handled = true;
									}
									else
									{
										this.state = EditingState.DraggingHorizontalOffset;
										IxtadorPoint refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
										IxtadorPoint p = PathTextEditingAction.GetMovePoint(this.basePath, refPoint);
										if (p != null)
										{
											this.dragStartDistance = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.basePath, p);
										}
										mouseEventArgs.Handled = true;
										this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
									}
								}
							}
						}
					}
					// Handled tells whether a drag or rotation state is now active. After the
					// dialog closes the state is None, so it is false.
					mouseEventArgs.Handled = (this.state != EditingState.None);
				}
			}
			//添加鼠标事件基类响应处理操作
			base.MouseDown(mouseEventArgs);
		}

		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(Strings.MouseEventArgsIsNull);
			}
			// Each move rebuilds the preview from the real text, so changes never pile up across
			// events.
			if (this.state == EditingState.DraggingHorizontalOffset)
			{
				IxtadorPoint refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				IxtadorPoint p = PathTextEditingAction.GetMovePoint(this.basePath, refPoint);
				if (p != null)
				{
					this.previewPathText = (IxtadorPathText)this.editingPathText.Clone();
					float distanceToStart = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.basePath, p);
					// The new offset is the committed offset plus the distance moved along the
					// path. For example, offset 10, drag started at 30 and mouse now at 45 gives
					// 10 + 15 = 25.
					float old = this.previewPathText.StartOffset + distanceToStart - this.dragStartDistance;
					// Values past the path length wrap round, so on a 100 unit path 130 becomes
					// 30. The pathLength > 0 test stops a zero-length path from looping forever.
					while (this.pathLength > 0 && old >= this.pathLength)
					{
						old = old - this.pathLength;
					}
					// A negative result is clamped to 0 rather than wrapped to the end of the
					// path.
					if (old >= 0)
					{
						this.previewPathText.StartOffset = old;
					}
					else
					{
						this.previewPathText.StartOffset = 0;
					}
				}
			}
			else if (this.state == EditingState.DraggingVerticalOffset)
			{
				IxtadorPoint refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				float temp;
				// When the projection fails, the preview keeps its previous distance.
				if (this.GetHorizontalOffsetHot(refPoint, out temp))
				{
					this.previewPathText.PathTextSpace = temp;
				}
			}
			else if (this.state == EditingState.MovingText)
			{
				// The offset is measured from where the drag began. The preview is cloned afresh,
				// so the move is applied only once.
				float cx = mouseEventArgs.X - this.dragStartPoint.X;
				float cy = mouseEventArgs.Y - this.dragStartPoint.Y;
				if (cx != 0f || cy != 0f)
				{
					this.previewPathText = (IxtadorPathText)this.editingPathText.Clone();
					this.previewPathText.Path.Move(cx, cy);
				}

				this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
			}

			//设置鼠标指针是否为拖动形状的样子。
			if ((this.IActionReceiver.Environment.AllowEditing && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)) || this.state == EditingState.MovingText)
			{
				// The move cursor shows over the body away from the arrows, and throughout a text
				// move.
				this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
			}
			else
			{
				this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
			}
			// Every move is marked handled. Only the action layers are redrawn, since the real
			// text does not change until MouseUp.
			mouseEventArgs.Handled = true;
			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(Strings.MouseEventArgsIsNull);
			}
			// Commits the same offset arithmetic as MouseMove, but on the real text and inside an
			// undo token.
			if (this.state == EditingState.DraggingHorizontalOffset)
			{
				IxtadorPoint refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				IxtadorPoint p = PathTextEditingAction.GetMovePoint(this.basePath, refPoint);
				if (p != null)
				{
					// The state is reset before the relayout, so the redraw shows the idle view.
					this.state = EditingState.None;
					IxtadorShape oldShape = this.editingPathText.Clone();

					ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.EditPathTextTopic);
					float distanceToStart = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.basePath, p);
					float old = this.editingPathText.StartOffset + distanceToStart - this.dragStartDistance;
					while (this.pathLength > 0 && old >= this.pathLength)
					{
						old = old - this.pathLength;
					}
					if (old >= 0)
					{
						this.editingPathText.StartOffset = old;
					}
					else
					{
						this.editingPathText.StartOffset = 0;
					}

					this.InvalidateLayout();
					this.IActionReceiver.ShapePropertyChanged(this.editingPathText);

					ICommand tempCommand = this.CreatePathShapeCommand(oldShape as IxtadorPathText, this.editingPathText);
					at.AddCommand(tempCommand);
					this.IActionReceiver.UndoRedoStack.ReturnToken(at);
				}
				else
				{
					// When the release point has no projection on the path, nothing is committed.
					// The relayout also replaces the preview with a fresh clone.
					this.state = EditingState.None;
					this.InvalidateLayout();
				}
			}
			else if (this.state == EditingState.DraggingVerticalOffset)
			{
				IxtadorPoint refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				// The out parameter overwrites this starting value.
				float temp = this.editingPathText.PathTextSpace;
				if (this.GetHorizontalOffsetHot(refPoint, out temp))
				{
					this.state = EditingState.None;
					IxtadorShape oldShape = this.editingPathText.Clone();

					ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.EditPathTextTopic);
					this.editingPathText.PathTextSpace = temp;
					this.InvalidateLayout();
					this.IActionReceiver.ShapePropertyChanged(this.editingPathText);

					ICommand tempCommand = this.CreatePathShapeCommand(oldShape as IxtadorPathText, this.editingPathText);
					at.AddCommand(tempCommand);
					this.IActionReceiver.UndoRedoStack.ReturnToken(at);
				}
				else
				{
					this.state = EditingState.None;
					this.InvalidateLayout();
				}
			}

			//拖动文本外部框架
			if (this.state == EditingState.MovingText)
			{
				this.state = EditingState.None;
				float cx = mouseEventArgs.X - this.dragStartPoint.X;
				float cy = mouseEventArgs.Y - this.dragStartPoint.Y;
				// A click without movement leaves the text untouched and records no undo step.
				if (cx != 0f || cy != 0f)
				{
					IxtadorShape oldShape = this.editingPathText.Clone();

					ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.EditPathTextTopic);
					// Only the path shape is moved. The text's place on the canvas is derived from
					// the path when the layout is rebuilt.
					this.editingPathText.Path.Move(cx, cy);
					this.editingPathText.InvalidateLoadedData();
					this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

					this.InvalidateLayout();
					this.IActionReceiver.ShapePropertyChanged(this.editingPathText);

					ICommand tempCommand = this.CreatePathShapeCommand(oldShape as IxtadorPathText, this.editingPathText);
					at.AddCommand(tempCommand);
					this.IActionReceiver.UndoRedoStack.ReturnToken(at);
				}
			}

			mouseEventArgs.Handled = true;
			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{ }

		public override void Terminate()
		{
			// Only a dialog opened by Edit or by a double click needs closing here.
			if (this.state == EditingState.DialogShowing)
			{
				this.editingDialog.CloseForm();
			}
			this.state = EditingState.None;
			this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			this.PerformActionCompleted(new ActionResultEventArgs(true, false));
		}

		public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
		{ }

		/// <summary>
		/// Hotspot id 0 is the distance arrow and id 1 is the along-path arrow. With nothing
		/// selected, the first arrow hit is toggled. With one selected, a hit on that same arrow
		/// toggles it, and a hit on the other arrow is ignored.
		/// </summary>
		public override bool ToggleHotspotsSelections(float x, float y)
		{
			bool result = false;

			float angle1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.verticalOffsetAngle);
			float angle2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.verticalOffsetAngle);
			float offset1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.horizontalOffsetAngle);
			float offset2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.horizontalOffsetAngle);
			if (this.IsShapeEditable(this.editingPathText))
			{
				if (this.SelectedHotspots.Count == 0)
				{
					if (this.OnHotspot(x, y, angle1, angle2))
					{
						this.ToggleHotspot(0);
						result = true;
					}
					else if (this.OnHotspot(x, y, offset1, offset2))
					{
						this.ToggleHotspot(1);
						result = true;
					}
				}
				else if (this.SelectedHotspots.Count == 1)
				{
					if (this.OnHotspot(x, y, angle1, angle2))
					{
						if (this.SelectedHotspots[0].HotspotId == 0)
						{
							this.ToggleHotspot(0);
							result = true;
						}
					}
					else if (this.OnHotspot(x, y, offset1, offset2))
					{
						if (this.SelectedHotspots[0].HotspotId == 1)
						{
							this.ToggleHotspot(1);
							result = true;
						}
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Works like ToggleHotspotsSelections but never removes anything. With nothing selected,
		/// the arrow hit is added. A hit on the arrow already selected reports true and leaves the
		/// selection unchanged.
		/// </summary>
		public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(Strings.MouseEventArgsIsNull);
			}
			bool result = false;
			if (this.IsShapeEditable(this.editingPathText))
			{
				float angle1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.verticalOffsetAngle);
				float angle2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.verticalOffsetAngle);
				float offset1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.horizontalOffsetAngle);
				float offset2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.horizontalOffsetAngle);
				if (this.SelectedHotspots.Count == 0)
				{
					if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, angle1, angle2))
					{
						this.AddHotspot(0);
						result = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, offset1, offset2))
					{
						this.AddHotspot(1);
						result = true;
					}
				}
				else if (this.SelectedHotspots.Count == 1)
				{
					if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, angle1, angle2))
					{
						if (this.SelectedHotspots[0].HotspotId == 0)
						{
							result = true;
						}
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, offset1, offset2))
					{
						if (this.SelectedHotspots[0].HotspotId == 1)
						{
							result = true;
						}
					}
				}
			}
			return result;
		}

		public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
		{ }

		public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
		{ }

		public override bool OnShape(float x, float y)
		{
			// The text's own shortest distance to the point is used. A negative value counts as no
			// hit.
			float distance = this.editingPathText.ShortestDistanceFromPoint(new IxtadorPoint(x, y));

			// Any non-negative distance within half the cursor test size counts as on the
			// shape.
			if (distance >= 0)
			{
				// The tolerance is half the selection distance in world units. For example, 6
				// pixels at 2 pixels per unit allows 1.5 units.
				return (distance <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Tests both arrow tips, whatever enableDistanceToPathShapeEditing says. MouseMove uses
		/// the result to choose the cursor.
		/// </summary>
		public override bool OnHotspots(float x, float y)
		{
			float angle1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.verticalOffsetAngle);
			float angle2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.verticalOffsetAngle);
			float offset1 = this.textPosition.X + this.hotMarkLength * (float)Math.Cos(this.horizontalOffsetAngle);
			float offset2 = this.textPosition.Y + this.hotMarkLength * (float)Math.Sin(this.horizontalOffsetAngle);
			if (this.OnHotspot(x, y, angle1, angle2))
			{
				return true;
			}
			if (this.OnHotspot(x, y, offset1, offset2))
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Move for a multiple selection. Only an unbound, editable text moves, and its undo
		/// command goes into the caller's list instead of a token here.
		/// </summary>
		public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
		{
			if (this.IsShapeEditable(this.editingPathText))
			{
				if (!this.editingPathText.Associativity)
				{
					IxtadorShape oldShape = this.editingPathText.Clone();
					this.editingPathText.Move(dx, dy);
					ICommand tempCommand = this.CreatePathShapeCommand(oldShape as IxtadorPathText, this.editingPathText);
					undoCommands.Add(tempCommand);
				}
			}
		}

		/// <summary>
		/// Draws a moved clone of an unbound text, so the real text stays put until MoveShape runs.
		/// </summary>
		public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
		{
			if (this.IsShapeEditable(this.editingPathText))
			{
				if (!this.editingPathText.Associativity)
				{
					graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
					IxtadorPathText offsetShape = (IxtadorPathText)this.editingPathText.Clone();
					offsetShape.Move(dx, dy);
					graphics.DrawShape(offsetShape);
				}
			}
		}

		/// <summary>
		/// Commits a rotation about the text's centre as one undo step, using the generic property
		/// change command.
		/// </summary>
		protected override void RotationCompleted(float rotationAngle)//处理完成之后，旋转的角度根据这传入的角度来完成
		{
			this.state = EditingState.RotationCompleted;
			ActionToken at = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.RotatePathText);
			IxtadorShape oldShape = this.editingPathText.Clone();
			this.editingPathText.Rotate(rotationAngle, this.RotationRefPoint);
			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			this.InvalidateLayout();
			this.IActionReceiver.ShapePropertyChanged(this.editingPathText);

			ICommand tempCommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPathText);
			at.AddCommand(tempCommand);
			this.IActionReceiver.UndoRedoStack.ReturnToken(at);
		}

		public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
		{
			if (!this.editingPathText.Associativity)
			{
				int shapeColor = this.IActionReceiver.Environment.EditingShapeColor;

				// The preview is rotated by the change since the last call, so lastRotationAngle
				// must hold the angle already applied. For example, calls at 0.2 and then 0.5
				// rotate by 0.2 and then 0.3.
				this.previewPathText.Rotate(rotationAngle - this.lastRotationAngle, rotationRefPoint);
				graphics.SetDrawingColor(shapeColor);

				graphics.DrawShape(this.previewPathText);
				graphics.EnableDashMode();
				graphics.DrawShape(this.previewPathText.Path);
				graphics.DisableDashMode();

				this.lastRotationAngle = rotationAngle;
			}
		}

		/// <summary>
		/// Rotation for a multiple selection. It applies only to an editable, rotatable, unbound
		/// text, and adds its command to the caller's list.
		/// </summary>
		public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
		{
			if (this.IsShapeEditable(this.editingPathText))
			{
				if (this.ShapeRotatable)
				{
					if (!this.editingPathText.Associativity)
					{
						IxtadorShape oldShape = this.editingPathText.Clone();
						this.editingPathText.Rotate(rotationAngle, rotationRefPoint);
						ICommand tempCommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPathText);
						undoCommands.Add(tempCommand);
					}
				}
			}
		}
	}
}

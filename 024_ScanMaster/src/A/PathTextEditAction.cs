/*
 * Lets the user edit one path text on the canvas. They can slide its start along the path, drag
 * its spacing hotspot, move or rotate it, edit the text in a modal dialog, and break its link to
 * the path shape. Setting PathText computes the location polyline, the start point, both hotspot
 * angles and the six transform elements, and the drawing, hit-test and drag code reads these
 * values. MouseDown picks an InternalState, MouseMove updates the pathTextTemp preview, and
 * MouseUp writes the result into the real shape. Dialog, drag and rotation commits clone the
 * shape, get an undo token, change the shape, and add a command built by CreateTextChangeCmds from
 * the clone and the changed shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;

using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Edit;
using ScanMaster.ViewModel;

namespace A
{
	/// <summary>
	/// Edit action for one path text. Most handlers branch on actionState, and the hotspot geometry
	/// is cached in fields by the PathText setter, so PathText must be set before any drawing or
	/// mouse handler runs.
	/// </summary>
	internal class PathTextEditAction : ShapeEditingAction
	{
		/// <summary>
		/// The shape being edited; committed changes are written into this instance.
		/// </summary>
		private IxtadorPathText pathText;
		/// <summary>
		/// Preview copy that the drag handlers change and Draw shows; the committed shape is left
		/// untouched until MouseUp.
		/// </summary>
		private IxtadorPathText pathTextTemp;
		/// <summary>
		/// Polyline that follows the path in the current text direction, in the path text's local
		/// frame; start-offset lookups and hotspot angles are measured along it.
		/// </summary>
		private IxtadorPolyline pathTextLocationShape;
		/// <summary>
		/// Current interaction mode. Several checks compare it with 0, which is
		/// InternalState.Default.
		/// </summary>
		private PathTextEditAction.InternalState actionState;
		/// <summary>
		/// Axis line built by InitializeRotationJig in the transformed frame; a spacing drag
		/// projects the cursor onto it.
		/// </summary>
		private IxtadorLine axisLine;
		/// <summary>
		/// Cursor position projected onto axisLine during a spacing drag; Draw only shows the text
		/// indicator in ChangingStartOffset once this is set.
		/// </summary>
		private IxtadorPoint startPointOnAxisLine;
		/// <summary>
		/// Angle in radians, perpendicular to the location segment that holds the start point; the
		/// text and spacing hotspot tip lies indicatorLength along it.
		/// </summary>
		private float textHotspotAngle;
		/// <summary>
		/// Angle in radians along the location segment that holds the start point; the position
		/// hotspot tip lies indicatorLength along it.
		/// </summary>
		private float positionHotspotAngle;
		/// <summary>
		/// Start of the text on the location polyline, in the local, untransformed frame; the mp
		/// matrix is applied to it before it is drawn or compared with cursor positions.
		/// </summary>
		private IxtadorPoint pathTextStartPoint;
		/// <summary>
		/// Offset along the location polyline of the point grabbed at mouse down; later drags add
		/// only the change from this value, so the text does not jump to the cursor.
		/// </summary>
		private float startPointOffset;
		private ContextMenuItemInfo removeAssociationMenu;
		private ContextMenuItemInfo changeTextDirectionMenu;
		/// <summary>
		/// Total length of the location polyline; start-offset candidates at or above it are
		/// wrapped back by subtracting it.
		/// </summary>
		private float pathTextLocationShapeLength;
		private bool allowShowingTextHotspot;
		private ITextEditingDialog textEditingDialog;
		/// <summary>
		/// Angle already applied to pathTextTemp by DrawRotation, so each redraw rotates only by
		/// the new part of the angle.
		/// </summary>
		private float previousRotationAngle;
		private IScanProjectContext host;
		/// <summary>
		/// Cursor at the start of a body drag, passed through the mp transform; MouseMove and
		/// MouseUp subtract it from the current cursor to get the move delta.
		/// </summary>
		private IxtadorPoint firstMovingStartPoint;
		/// <summary>
		/// Length of both hotspot indicators in world units: five hotspot sizes, recomputed in
		/// Initialize and on every Draw.
		/// </summary>
		private float indicatorLength;
		/// <summary>
		/// The six fields from here to mdy hold the path text's transformation matrix so Transform
		/// calls can take plain floats; the constructor sets them to identity.
		/// </summary>
		private float mp11;
		private float mp12;
		private float mp21;
		private float mp22;
		private float mdx;
		private float mdy;
		/// <summary>
		/// Starts with the text hotspot hidden and an identity matrix (1,0,0,1,0,0), so transforms
		/// are no-ops until PathText is assigned.
		/// </summary>
		public PathTextEditAction(IScanProjectContext host)
		{
			this.host = host;
			this.allowShowingTextHotspot = Convert.ToBoolean(0);
			this.mp11 = Convert.ToSingle(1);
			this.mp12 = Convert.ToSingle(0);
			this.mp21 = Convert.ToSingle(0);
			this.mp22 = Convert.ToSingle(1);
			this.mdx = Convert.ToSingle(0);
			this.mdy = Convert.ToSingle(0);
		}
		/// <summary>
		/// Chains to the host constructor first, so the identity matrix is set, then overrides the
		/// text hotspot visibility.
		/// </summary>
		public PathTextEditAction(bool allowShowingTextHotspot, IScanProjectContext host) : this(host)
		{
			this.allowShowingTextHotspot = allowShowingTextHotspot;
		}
		public IxtadorPathText PathText
		{
			get
			{
				return this.pathText;
			}
			// The steps run in order: the location polyline must exist before the start point, the
			// hotspot angles and the length can be computed from it.
			set
			{
				float startOffset = default(float);
				IxtadorEllipticalArc ixtadorEllipticalArc = default(IxtadorEllipticalArc);
				Matrix transformationMatrix = default(Matrix);

				this.pathText = value;
				// The location shape is rebuilt from the new path text, so a later change to the
				// shape's direction or path needs PathText to be set again.
				this.pathTextLocationShape = this.GetPathTextLocationShape(this.pathText, this.pathText.TextDirection);
				startOffset = this.pathText.StartOffset;
				ixtadorEllipticalArc = (this.pathText.Path as IxtadorEllipticalArc);
				if (ixtadorEllipticalArc != null)
				{
					// For an arc driven by an Internal or Anchor manipulator, the stored offset is
					// negated in the Normal direction. For example, StartOffset 12 becomes -12,
					// while in any other direction it stays 12.
					if (ixtadorEllipticalArc.Manipulator.ManipulatorType == ShapeManipulatorType.Internal || ixtadorEllipticalArc.Manipulator.ManipulatorType == ShapeManipulatorType.Anchor)
					{
						startOffset = ((this.pathText.TextDirection == PathTextDirection.Normal) ? (0f - this.pathText.StartOffset) : this.pathText.StartOffset);
						if (ixtadorEllipticalArc.Clockwise)
						{
							startOffset *= 1f;
						}
					}
				}
				this.pathTextStartPoint = PathTextUtil.FindLocationPointOnPathText(this.pathText, this.pathTextLocationShape, startOffset);
				// If no location point is found, a default IxtadorPoint is used so the angle and
				// drawing code still has a start point.
				if (this.pathTextStartPoint == null)
				{
					this.pathTextStartPoint = new IxtadorPoint();
				}
				this.textHotspotAngle = this.GetTextHotspotAngle(this.pathTextStartPoint, this.pathTextLocationShape);
				this.positionHotspotAngle = this.GetPositionHotspotAngle(this.pathTextStartPoint, this.pathTextLocationShape);
				// Resets the preview to a fresh copy of the shape just assigned.
				this.pathTextTemp = (IxtadorPathText)this.pathText.Clone();
				this.pathTextLocationShapeLength = PathTextUtil.FindLengthOfShape(this.pathTextLocationShape);
				// Matrix.Elements is ordered M11, M12, M21, M22, dx, dy. Elements[1] is therefore
				// stored in mp12 and Elements[2] in mp21, and every Transform call here passes
				// mp11, mp12, mp21, mp22 in that order.
				transformationMatrix = this.pathText.TransformationMatrix.Clone();
				this.mp11 = transformationMatrix.Elements[0];
				this.mp12 = transformationMatrix.Elements[1];
				this.mp21 = transformationMatrix.Elements[2];
				this.mp22 = transformationMatrix.Elements[3];
				this.mdx = transformationMatrix.Elements[4];
				this.mdy = transformationMatrix.Elements[5];
			}
		}
		public bool AllowShowingTextHotspot
		{
			get
			{
				return this.allowShowingTextHotspot;
			}
			set
			{
				this.allowShowingTextHotspot = value;
			}
		}
		/// <summary>
		/// Both rotation points use the path text's BasePoint. RotationCompleted maps the reference
		/// point back through the inverse matrix before rotating.
		/// </summary>
		protected override IxtadorPoint RotationRefPoint
		{
			get
			{
				return this.pathText.BasePoint.ToIxtadorPoint();
			}
		}
		public override IxtadorPoint RotationPoint
		{
			get
			{
				return this.pathText.BasePoint.ToIxtadorPoint();
			}
		}
		/// <summary>
		/// Rotation is only offered while the text is not associated with a path shape; associated
		/// text follows its path instead.
		/// </summary>
		public override bool ShapeRotatable
		{
			get
			{
				return this.pathText.Associativity == Convert.ToBoolean(0);
			}
		}
		/// <summary>
		/// Opens the modal text dialog. On OK it records a single undo step that goes from a clone
		/// taken before the dialog opened to the edited shape.
		/// </summary>
		private void ShowTextEditingDialog()
		{
			IxtadorShape shape = default(IxtadorShape);
			ActionToken token = default(ActionToken);
			ICommand command = default(ICommand);

			// Snapshot taken before the dialog can change the shape; it becomes the "old" side of
			// the undo command.
			shape = this.pathText.Clone();
			this.textEditingDialog = (ITextEditingDialog)base.IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.TextEditingDialog);
			this.textEditingDialog.Initialize(base.IActionReceiver);
			this.textEditingDialog.SetTextShape(this.pathText);

			this.textEditingDialog.EnableMultilineSupport = Convert.ToBoolean(0);
			// The dialog offers text reversal only when PathTextUtil reports that this path text
			// can be reversed; multiline input is always turned off.
			if (PathTextUtil.IsThisPathTextReversible(this.pathText))
			{
				this.textEditingDialog.EnableTextReverseSupport = Convert.ToBoolean(1);
			}
			else
			{
				this.textEditingDialog.EnableTextReverseSupport = Convert.ToBoolean(0);
			}

			// EditingText tells Draw, KeyDown and Terminate that the modal dialog is open, so
			// Escape or Terminate can close it.
			this.actionState = PathTextEditAction.InternalState.EditingText;
			if (this.textEditingDialog.ShowFormModal() == WindowResult.Ok)
			{
				this.actionState = PathTextEditAction.InternalState.Default;
				// The token is issued before the dialog result is applied, so the command added
				// below joins this undo step.
				token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "$StringTable|PathText123text");
				((VEK)this.textEditingDialog).B(this.pathText);
				base.PerformActionCompleted(new ActionResultEventArgs(Convert.ToBoolean(1), Convert.ToBoolean(0)));
				base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
				base.IActionReceiver.ShapePropertyChanged(this.pathText);
				// The command compares the snapshot with the now-edited pathText. It must be built
				// after the edit, and CreateTextChangeCmds throws if the shape is no longer in the
				// document.
				command = this.CreateTextChangeCmds((IxtadorPathText)shape, this.pathText);
				token.AddCommand(command);
				base.IActionReceiver.UndoRedoStack.ReturnToken(token);
			}
			else if (this.actionState != 0)
			{
				this.actionState = PathTextEditAction.InternalState.Default;
				base.PerformActionCompleted();
			}
		}
		/// <summary>
		/// Direction perpendicular to the location-shape segment that contains the start point,
		/// whose direction runs from its first vertex to the next. For clockwise anchor-manipulated arcs the previous vertex is used
		/// instead, so the arrow points the other way. The modulo wraps the last segment back to
		/// vertex 0.
		/// </summary>
		private float GetTextHotspotAngle(IxtadorPoint startPoint, IxtadorPolyline locationShape)
		{
			List<IxtadorPoint> vertices = default(List<IxtadorPoint>);
			int segmentIndex = default(int);
			int index = default(int);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);

			vertices = locationShape.Vertices;
			segmentIndex = 0;
			if (startPoint != null)
			{
				segmentIndex = PathTextUtil.FindProjectedPointSegment(locationShape, startPoint);
			}

			// Example with 4 vertices and segmentIndex 3: the start vertex is 3 and the next index
			// wraps to 0.
			IxtadorPoint ixtadorPoint2 = vertices[segmentIndex % vertices.Count].Clone();
			index = (segmentIndex + 1) % vertices.Count;
			if (this.pathText.Path.Manipulator.ManipulatorType == ShapeManipulatorType.Anchor)
			{
				if ((this.pathText.Path as IxtadorEllipticalArc).Clockwise)
				{
					// The clockwise case steps back instead. With segmentIndex 0 and 4 vertices
					// this picks vertex 3.
					index = ((segmentIndex == 0) ? (vertices.Count - 1) : (segmentIndex - 1));
				}
			}

			ixtadorPoint = vertices[index].Clone();
			return (float)ixtadorPoint2.DirectionAngleTo(ixtadorPoint) + (float)(Math.PI / 2.0);
		}
		/// <summary>
		/// Computes the segment direction itself, which GetTextHotspotAngle turns perpendicular. The two are kept as separate
		/// fields because the text hotspot and the position hotspot are drawn and hit-tested
		/// separately.
		/// </summary>
		private float GetPositionHotspotAngle(IxtadorPoint startPoint, IxtadorPolyline locationShape)
		{
			List<IxtadorPoint> vertices = default(List<IxtadorPoint>);
			int segmentIndex = default(int);
			int index = default(int);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);

			vertices = locationShape.Vertices;
			segmentIndex = 0;
			if (startPoint != null)
			{
				segmentIndex = PathTextUtil.FindProjectedPointSegment(locationShape, startPoint);
			}

			index = (segmentIndex + 1) % vertices.Count;
			if (this.pathText.Path.Manipulator.ManipulatorType == ShapeManipulatorType.Anchor && (this.pathText.Path as IxtadorEllipticalArc).Clockwise)
			{
				index = ((segmentIndex == 0) ? (vertices.Count - 1) : (segmentIndex - 1));
			}
			IxtadorPoint ixtadorPoint2 = vertices[segmentIndex % vertices.Count].Clone();
			ixtadorPoint = vertices[index].Clone();
			return (float)ixtadorPoint2.DirectionAngleTo(ixtadorPoint);
		}
		/// <summary>
		/// Builds a guide line through the start point along rotationAngle, reaching offset to each
		/// side, then transforms it. Example: a 60 by 80 boundary has a diagonal of 100, so offset
		/// is 50 and the line is 100 long.
		/// </summary>
		private void InitializeRotationJig(float rotationAngle)
		{
			IxtadorPoint rotatingCenter = this.pathTextStartPoint;
			float sinAngle = (float)Math.Sin(rotationAngle);
			float cosAngle = (float)Math.Cos(rotationAngle);
			// Fallback half-length, used when the path is not an elliptical arc and its boundary
			// cannot be computed.
			float offset = 50f;
			IxtadorRectangle rect = new IxtadorRectangle();
			if (this.pathText.Path.ShapeType == IxtadorShapeType.EllipticalArc)
			{
				// For an elliptical arc the major length is used as the half-length.
				offset = ((IxtadorEllipticalArc)this.pathText.Path).MajorLength;
			}
			else if (this.pathText.Path.Boundary(rect))
			{
				offset = (float)(Math.Sqrt(rect.Width * rect.Width + rect.Height * rect.Height) / 2.0);
			}

			IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
			line.StartPoint.X = rotatingCenter.X - offset * cosAngle;
			line.StartPoint.Y = rotatingCenter.Y - offset * sinAngle;
			line.EndPoint.X = rotatingCenter.X + offset * cosAngle;
			line.EndPoint.Y = rotatingCenter.Y + offset * sinAngle;
			this.axisLine = (IxtadorLine)line.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
		}
		/// <summary>
		/// Projects the candidate onto the infinite line through axisLine's start, in axisLine's
		/// direction. The result is in the same transformed frame as axisLine.
		/// </summary>
		private IxtadorPoint CalculateStartPointOnAxisLine(IxtadorPoint startPointCandidate)
		{
			float angle = this.axisLine.StartPoint.DirectionAngleTo(this.axisLine.EndPoint);
			return PointUtil.ProjectedPointOnGivenLine(this.axisLine.StartPoint, angle, startPointCandidate);
		}
		/// <summary>
		/// Turns a cursor position into a signed spacing value. The distance comes from the
		/// projection on the axis, and the sign tells which side of the perpendicular line through
		/// the start point it lies on. Returns false only when the projection is null, leaving
		/// newSpace at the current spacing.
		/// </summary>
		private bool AdjustSpaceDuringHotspotRotation(IxtadorPoint cursorPosition, out float newSpace)
		{
			bool isSpaceChanged = false;
			newSpace = this.pathText.PathTextSpace;
			this.startPointOnAxisLine = this.CalculateStartPointOnAxisLine(cursorPosition);
			if (this.startPointOnAxisLine != null)
			{
				isSpaceChanged = true;

				// This short line runs through the start point at textHotspotAngle plus 90
				// degrees. After transformation it splits the plane into the side where the
				// indicator points and the opposite side.
				IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
				line.StartPoint.X = this.pathTextStartPoint.X + (float)Math.Cos(this.textHotspotAngle + Math.PI / 2.0);
				line.StartPoint.Y = this.pathTextStartPoint.Y + (float)Math.Sin(this.textHotspotAngle + Math.PI / 2.0);
				line.EndPoint.X = this.pathTextStartPoint.X - (float)Math.Cos(this.textHotspotAngle + Math.PI / 2.0);
				line.EndPoint.Y = this.pathTextStartPoint.Y - (float)Math.Sin(this.textHotspotAngle + Math.PI / 2.0);
				LineEquation offsetLine = new LineEquation((IxtadorLine)line.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy));

				float substitutedX = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.textHotspotAngle);
				float substitutedY = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.textHotspotAngle);
				IxtadorPoint substitutedPoint = new IxtadorPoint(substitutedX, substitutedY);
				substitutedPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);

				// Putting a point into the line equation gives a value whose sign shows its side.
				// The indicator tip and the projected cursor are compared this way.
				float onLineSubstitutedResult1 = (float)offsetLine.SubstitutePoint(substitutedPoint.X, substitutedPoint.Y);
				float onLineSubstitutedResult2 = (float)offsetLine.SubstitutePoint(this.startPointOnAxisLine);

				IxtadorPoint transformedStartPoint = this.pathTextStartPoint.Clone();
				transformedStartPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
				float deltaOfTransformations = transformedStartPoint.DistanceTo(this.startPointOnAxisLine);

				// Example with an identity matrix, start (0,0) and angle 0: the dividing line is
				// x=0 and the tip lies on +x. A cursor projected to (3,0) gives space 3, and one
				// projected to (-3,0) gives -3.
				if (onLineSubstitutedResult1 * onLineSubstitutedResult2 > 0f)
				{
					newSpace = deltaOfTransformations;
				}
				else
				{
					newSpace = -deltaOfTransformations;
				}
			}
			return isSpaceChanged;
		}
		/// <summary>
		/// Point on the text hotspot axis at the current spacing. Example: start (10,5), angle 0,
		/// spacing 2 gives (12,5) before the transform. MouseDown moves the cursor here so the drag
		/// starts at the current value.
		/// </summary>
		private IxtadorPoint GetSpaceIndicatorAnchorPoint()
		{
			float offsetX = default(float);

			IxtadorPoint ixtadorPoint = new IxtadorPoint();
			offsetX = this.pathText.PathTextSpace;
			ixtadorPoint.X = this.pathTextStartPoint.X + offsetX * (float)Math.Cos(this.textHotspotAngle);
			ixtadorPoint.Y = this.pathTextStartPoint.Y + offsetX * (float)Math.Sin(this.textHotspotAngle);
			ixtadorPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
			return ixtadorPoint;
		}
		/// <summary>
		/// Cursor coordinates are in the transformed frame. The inverse matrix brings them into the
		/// location shape's local frame before the closest point is found.
		/// </summary>
		private IxtadorPoint GetProjectedPoint(IxtadorPolyline locationShape, IxtadorPoint point)
		{
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);

			ixtadorPoint = point.Clone();
			ixtadorPoint.Transform(this.pathText.InverseTransformationMatrix);
			return locationShape.ClosestPointTo(ixtadorPoint);
		}
		/// <summary>
		/// Draws the text and spacing hotspot as a line from the transformed start point to a tip
		/// indicatorLength along textHotspotAngle. The arrow angle is taken from the transformed
		/// endpoints, so it follows any rotation or skew in the matrix.
		/// </summary>
		private void DrawTextValueAssocIndicator(IShapeDraw graphics, int color)
		{
			float hotspotSize = default(float);
			IxtadorPoint startPointOfTextValueAssocIndicatorLine = default(IxtadorPoint);
			float offsetX = default(float);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			float angle = default(float);

			hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
			graphics.SetDrawingColor(color);
			startPointOfTextValueAssocIndicatorLine = this.pathTextStartPoint.Clone();
			startPointOfTextValueAssocIndicatorLine.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
			offsetX = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.textHotspotAngle);
			float offsetY = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.textHotspotAngle);
			ixtadorPoint = new IxtadorPoint(offsetX, offsetY);
			ixtadorPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
			angle = (float)Math.Atan2(ixtadorPoint.Y - startPointOfTextValueAssocIndicatorLine.Y, ixtadorPoint.X - startPointOfTextValueAssocIndicatorLine.X);
			graphics.DrawLine(startPointOfTextValueAssocIndicatorLine.X, startPointOfTextValueAssocIndicatorLine.Y, ixtadorPoint.X, ixtadorPoint.Y);
			graphics.DrawHotspotArrow(ixtadorPoint.X, ixtadorPoint.Y, angle, hotspotSize, color);
		}
		/// <summary>
		/// Same as the text indicator but along positionHotspotAngle; this arrow is the handle for
		/// dragging the start offset.
		/// </summary>
		private void DrawPositionAssocIndicator(IShapeDraw graphics, int color)
		{
			float hotspotSize = default(float);
			IxtadorPoint anchorOfPositionAssocIndicatorLine = default(IxtadorPoint);
			float offsetX = default(float);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			float angle = default(float);

			hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
			graphics.SetDrawingColor(color);
			anchorOfPositionAssocIndicatorLine = this.pathTextStartPoint.Clone();
			anchorOfPositionAssocIndicatorLine.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
			offsetX = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.positionHotspotAngle);
			float offsetY = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.positionHotspotAngle);
			ixtadorPoint = new IxtadorPoint(offsetX, offsetY);
			ixtadorPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
			angle = (float)Math.Atan2(ixtadorPoint.Y - anchorOfPositionAssocIndicatorLine.Y, ixtadorPoint.X - anchorOfPositionAssocIndicatorLine.X);
			graphics.DrawLine(anchorOfPositionAssocIndicatorLine.X, anchorOfPositionAssocIndicatorLine.Y, ixtadorPoint.X, ixtadorPoint.Y);
			graphics.DrawHotspotArrow(ixtadorPoint.X, ixtadorPoint.Y, angle, hotspotSize, color);
		}
		/// <summary>
		/// Shows the location polyline dashed, after applying the mp transform, and only for text
		/// that is not associated with a path shape.
		/// </summary>
		private void DrawPathTextLocationShape(IShapeDraw graphics)
		{
			IxtadorShape transformedShape = default(IxtadorShape);

			if (!this.pathText.Associativity)
			{
				graphics.EnableDashMode();
				graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
				transformedShape = this.pathTextLocationShape.Clone().Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
				graphics.DrawShapes(transformedShape);
				graphics.DisableDashMode();
			}
		}
		/// <summary>
		/// Separates the text from its path shape as one undo step. The unregister commands and the
		/// path removal command share one token.
		/// </summary>
		private void RemoveAssociation_Click(object sender, EventArgs e)
		{
			ActionToken token = default(ActionToken);
			IxtadorShape pathShape = default(IxtadorShape);
			IList<ICommand> assocRemovalCommands = default(IList<ICommand>);
			ICommand pathAssocRemoveCmd = default(ICommand);

			this.pathText.Associativity = Convert.ToBoolean(0);
			token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "$StringTable|PathTextAssociation32text");
			// The path text gets its own clone of the path, and the former instance is kept so the
			// removal command receives both the old and the new path objects.
			pathShape = this.pathText.Path;
			this.pathText.Path = pathShape.Clone();
			// Unregistering returns a list of commands; they are added to the token before the
			// path removal command.
			assocRemovalCommands = base.IActionReceiver.Document.ShapeAssociations.UnregisterAssociatedShape(this.pathText, base.IActionReceiver.UndoRedoTargetDocumentId);
			pathAssocRemoveCmd = new PathTextAssociationRemoveCmd(base.IActionReceiver.UndoRedoTargetDocumentId, base.IActionReceiver.Document, this.pathText, pathShape, this.pathText.Path);
			token.AddCommand(assocRemovalCommands);
			token.AddCommand(pathAssocRemoveCmd);
			base.PerformActionCompleted(new ActionResultEventArgs(Convert.ToBoolean(1), Convert.ToBoolean(0)));
			base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
			base.IActionReceiver.ShapePropertyChanged(this.pathText);
			base.IActionReceiver.UndoRedoStack.ReturnToken(token);
		}
		/// <summary>
		/// The change-direction menu item opens the same text dialog, where reversal is offered
		/// when the path allows it.
		/// </summary>
		private void ChangeTextDirection_Click(object sender, EventArgs e)
		{
			this.ShowTextEditingDialog();
		}
		/// <summary>
		/// Builds the undo command that swaps oldPathText for newPathText. It throws when the shape
		/// is not in the document or when the active editor is not an ScanImageVM. Serial-number variable
		/// states are refreshed first.
		/// </summary>
		private ICommand CreateTextChangeCmds(IxtadorPathText oldPathText, IxtadorPathText newPathText)
		{
			ScanImageVM editor = default(ScanImageVM);

			// FindShapeIndex returning null means newPathText is not in the receiver's document,
			// and no command is built.
			if (base.IActionReceiver.FindShapeIndex(newPathText) == null)
			{
				throw new ArgumentException("$StringTable|InvalidType", "$StringTable|TargetShapeDoesNotNeedUpdateYet1text");
			}
			editor = (this.host.ProjectEditorVM.ActiveEditor as ScanImageVM);
			if (editor != null)
			{
				editor.CanvasHelper.SerialNumberServices.UpdateSerializationVariableStates();
				return editor.CanvasHelper.XE(oldPathText, newPathText);
			}
			throw new ArgumentException("$StringTable|CreateShapeCommands", "$StringTable|BrokenInternaldataType2text");
		}
		/// <summary>
		/// Works on a clone of the path, and the direction is read from pathText.TextDirection.
		/// </summary>
		private IxtadorPolyline GetPathTextLocationShape(IxtadorPathText pathText, PathTextDirection textDirection)
		{
			IxtadorPolyline ixtadorPolyline = PathTextUtil.FindPolylineOfTheShapeAlongTextDirection(pathText.Path.Clone(), pathText.TextDirection);
			return ixtadorPolyline;
		}
		/// <summary>
		/// The indicator length is set before base initialisation, using this receiver's hotspot
		/// size.
		/// </summary>
		public override void Initialize(IActionReceiver actReceiver)
		{
			float hotspotSize = default(float);

			hotspotSize = actReceiver.DistanceToReal(actReceiver.Environment.HotspotPixelSize);
			this.indicatorLength = 5f * hotspotSize;
			base.Initialize(actReceiver);
		}
		/// <summary>
		/// Draws the committed shape or the preview, depending on actionState, plus the hotspot
		/// indicators for that state.
		/// </summary>
		public override void Draw(IShapeDraw graphics)
		{
			int hotspotColor = default(int);
			int selectedHotspotColor = default(int);
			float hotspotSize = default(float);
			IxtadorShape transformedShape = default(IxtadorShape);
			PathTextEditAction.InternalState state = default(PathTextEditAction.InternalState);

			hotspotColor = base.IActionReceiver.Environment.EditableHotspotColor;
			selectedHotspotColor = base.IActionReceiver.Environment.EditingSelectedHotspotColor;
			hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
			// Recomputed on every draw, so the indicators stay five hotspots long on screen as the
			// view scale changes.
			this.indicatorLength = 5f * hotspotSize;
			// The idle indicators are skipped in Default and while the spacing is being dragged;
			// in every other state both indicators are drawn in the normal hotspot colour.
			if (this.actionState != PathTextEditAction.InternalState.Default && this.actionState != PathTextEditAction.InternalState.AdjustingPathTextSpace)
			{
				if (this.allowShowingTextHotspot)
				{
					this.DrawTextValueAssocIndicator(graphics, hotspotColor);
				}
				this.DrawPositionAssocIndicator(graphics, hotspotColor);
				if (!this.pathText.Associativity)
				{
					this.DrawPathTextLocationShape(graphics);
				}
			}
			graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
			state = this.actionState;
			switch (state)
			{
			// During rotation the preview is drawn and the position indicator is drawn again in
			// the selected colour.
			case PathTextEditAction.InternalState.ChangingShapeRotation:
				graphics.DrawShapes(this.pathTextTemp);
				this.DrawPositionAssocIndicator(graphics, selectedHotspotColor);
				break;
			case PathTextEditAction.InternalState.ChangingStartOffset:
				graphics.DrawShapes(this.pathTextTemp);
				graphics.SetDrawingColor(IxtadorColor.Red);
				// The red axis line is drawn only when one has been built.
				if (this.axisLine != null)
				{
					graphics.DrawLine(this.axisLine);
				}
				if (this.startPointOnAxisLine != null)
				{
					this.DrawTextValueAssocIndicator(graphics, selectedHotspotColor);
				}
				break;
			// During a spacing drag the preview text is drawn with its path dashed; the indicators
			// are left out.
			case PathTextEditAction.InternalState.AdjustingPathTextSpace:
				graphics.DrawShapes(this.pathTextTemp);
				graphics.EnableDashMode();
				transformedShape = this.pathTextTemp.Path.Clone().Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
				graphics.DrawShapes(transformedShape);
				graphics.DisableDashMode();
				break;
			// When idle the committed shape is drawn, and rotation hotspots are added only for
			// text that is not associated with a path shape.
			case PathTextEditAction.InternalState.Default:
				graphics.DrawShapes(this.pathText);
				if (!this.pathText.Associativity)
				{
					base.DrawRotationSupportedHotspots(graphics, Convert.ToBoolean(1));
				}
				break;
			case PathTextEditAction.InternalState.EditingText:
				base.DrawRotationSupportedHotspots(graphics, Convert.ToBoolean(0));
				break;
			case PathTextEditAction.InternalState.Moving:
			case PathTextEditAction.InternalState.MovingShapePosition:
				break;
			default:
				break;
			}
		}
		/// <summary>
		/// The menu items are created once and reused. Nothing is added while the spacing is being
		/// dragged or when the shape is not editable, and "remove association" only appears for
		/// associated text.
		/// </summary>
		public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
			base.AppendToContextMenu(menus);
			if (menus == null)
			{
				// Checked after the base class has already run with the same list.
				throw new ArgumentNullException("$StringTable|ListOfContextMenuItemsText");
			}
			if (this.pathText.Associativity && this.removeAssociationMenu == null)
			{
				this.removeAssociationMenu = new ContextMenuItemInfo("$StringTable|RemoveAssociationtext", "$StringTable|InvalidType", this.RemoveAssociation_Click);
			}
			if (base.IsShapeEditable(this.pathText) && this.actionState != PathTextEditAction.InternalState.AdjustingPathTextSpace)
			{
				if (this.changeTextDirectionMenu == null)
				{
					this.changeTextDirectionMenu = new ContextMenuItemInfo("$StringTable|ChangeTextDirectiontext", "$StringTable|ChangeTextDirection_Click3text", this.ChangeTextDirection_Click);
				}
				menus.Add(this.changeTextDirectionMenu);
				if (this.pathText.Associativity)
				{
					menus.Add(this.removeAssociationMenu);
				}
			}
		}
		/// <summary>
		/// Escape cancels any interaction in progress and closes the dialog if it is open; other
		/// keys nudge the shape.
		/// </summary>
		public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException("$StringTable|PathTextEditActionKeyDown3text");
			}
			if (keyEventArgs.KeyCode == CanvasKeys.Escape)
			{
				// In Default, Escape does nothing and Handled stays unset, so other handlers can
				// act on it.
				if (this.actionState != 0)
				{
					if (this.actionState == PathTextEditAction.InternalState.EditingText)
					{
						this.textEditingDialog.CloseForm();
					}
					this.actionState = PathTextEditAction.InternalState.Default;
					base.PerformActionCompleted(new ActionResultEventArgs(Convert.ToBoolean(0)));
					base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
					base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
					keyEventArgs.Handled = Convert.ToBoolean(1);
				}
			}
			else
			{
				this.Nudge(keyEventArgs, this.pathText);
			}
		}
		public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}
		/// <summary>
		/// A left press while idle chooses one mode, in this order: double click opens the dialog,
		/// then rotation, then the text and spacing hotspot, then the position hotspot, then a
		/// press on the shape body.
		/// </summary>
		public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			float cosOfStartPointHotspotAngle = default(float);
			float sinOfStartPointHotspotAngle = default(float);
			float offsetX = default(float);
			IxtadorPoint startPointHotspotPosition = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint startPointIndicatorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			IxtadorPoint startPointOfTextValueAssocIndicatorLine = default(IxtadorPoint);
			IxtadorPoint intersectPoint = default(IxtadorPoint);
			IxtadorPoint intersectPoint2 = default(IxtadorPoint);

			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("$StringTable|JUHTKBHAUDTPLPUHtext");
			}
			if (base.IsShapeEditable(this.pathText))
			{
				if (mouseEventArgs.Button == MouseButtons.Left)
				{
					if (this.actionState == PathTextEditAction.InternalState.Default)
					{
						if (mouseEventArgs.Clicks > 1)
						{
							this.ShowTextEditingDialog();
							base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
						}
						else
						{
							// The two tip positions are computed in the local frame and then
							// transformed, so they can be compared with the mouse coordinates.
							cosOfStartPointHotspotAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.textHotspotAngle);
							sinOfStartPointHotspotAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.textHotspotAngle);
							offsetX = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.positionHotspotAngle);
							float offsetY = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.positionHotspotAngle);
							startPointHotspotPosition = new IxtadorPoint(cosOfStartPointHotspotAngle, sinOfStartPointHotspotAngle);
							startPointHotspotPosition.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
							ixtadorPoint = new IxtadorPoint(offsetX, offsetY);
							ixtadorPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
							// Rotation is checked first, so for text not associated with a path, a
							// press where the base class allows rotation starts rotating even if
							// it is also on a hotspot.
							if (!this.pathText.Associativity && base.CanRotate(mouseEventArgs))
							{
								this.actionState = PathTextEditAction.InternalState.ChangingShapeRotation;
								mouseEventArgs.Handled = Convert.ToBoolean(1);
							}
							else
							{
								if (this.allowShowingTextHotspot && base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, startPointHotspotPosition.X, startPointHotspotPosition.Y))
								{
									this.actionState = PathTextEditAction.InternalState.AdjustingPathTextSpace;
									this.InitializeRotationJig(this.textHotspotAngle);
									startPointIndicatorPoint = this.GetSpaceIndicatorAnchorPoint();
									base.IActionReceiver.SetCursorPosition(startPointIndicatorPoint.X, startPointIndicatorPoint.Y);
									mouseEventArgs.Handled = Convert.ToBoolean(1);
								}
								else if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, ixtadorPoint.X, ixtadorPoint.Y))
								{
									this.actionState = PathTextEditAction.InternalState.ChangingStartOffset;
									ixtadorPoint2 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
									// The grab offset is stored so MouseMove applies only the
									// change from this point. If the projection is null, the
									// previous startPointOffset is kept.
									startPointOfTextValueAssocIndicatorLine = this.GetProjectedPoint(this.pathTextLocationShape, ixtadorPoint2);
									if (startPointOfTextValueAssocIndicatorLine != null)
									{
										this.startPointOffset = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.pathTextLocationShape, startPointOfTextValueAssocIndicatorLine);
									}
									mouseEventArgs.Handled = Convert.ToBoolean(1);
									base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
								}
								else
								{
									// A press on the body with no Ctrl, Shift or Alt starts a
									// drag. Text not associated with a path moves its path, and
									// associated text slides along its path instead.
									if ((Control.ModifierKeys & (Keys.Control | Keys.Shift | Keys.Alt)) == Keys.None && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
									{
										if (!this.pathText.Associativity)
										{
											this.actionState = PathTextEditAction.InternalState.MovingShapePosition;
											this.firstMovingStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
											// The anchor goes through the same transform as later
											// cursor positions, so only differences are used. With
											// a pure translation matrix the translation cancels:
											// moving from (1,1) to (4,3) gives (3,2).
											this.firstMovingStartPoint.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
											mouseEventArgs.Handled = Convert.ToBoolean(1);
										}
										else
										{
											this.actionState = PathTextEditAction.InternalState.ChangingStartOffset;
											intersectPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
											intersectPoint2 = this.GetProjectedPoint(this.pathTextLocationShape, intersectPoint);
											if (intersectPoint2 != null)
											{
												this.startPointOffset = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.pathTextLocationShape, intersectPoint2);
											}
											mouseEventArgs.Handled = Convert.ToBoolean(1);
											base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
										}
									}
								}
							}
						}
					}

					// This replaces the Handled values set above: the event counts as handled
					// exactly when a mode other than Default was entered.
					mouseEventArgs.Handled = (this.actionState != 0);
				}
			}
			base.MouseDown(mouseEventArgs);
		}
		/// <summary>
		/// Updates the preview for the active drag and sets the cursor shape. The committed shape
		/// is only changed in MouseUp.
		/// </summary>
		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			IxtadorPoint cursorPosition = default(IxtadorPoint);
			IxtadorPoint projectedPoint = default(IxtadorPoint);
			float offsetChange = default(float);
			IxtadorEllipticalArc ellipticalArc = default(IxtadorEllipticalArc);
			float startOffsetCandidate = default(float);
			IxtadorPoint cursorPosition2 = default(IxtadorPoint);
			float pathTextSpaceCandidate = default(float);
			IxtadorPoint cursorPosition3 = default(IxtadorPoint);
			float differenceXOfCursorPositions = default(float);
			float differenceYOfCursorPositions = default(float);

			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("$StringTable|JUHTKBHAUDTPLPUHtext");
			}
			if (this.actionState == PathTextEditAction.InternalState.ChangingStartOffset)
			{
				cursorPosition = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				projectedPoint = this.GetProjectedPoint(this.pathTextLocationShape, cursorPosition);
				if (projectedPoint != null)
				{
					// The preview is re-cloned from the committed shape each time, so offsets are
					// not added up over several moves.
					this.pathTextTemp = (IxtadorPathText)this.pathText.Clone();
					offsetChange = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.pathTextLocationShape, projectedPoint) - this.startPointOffset;
					ellipticalArc = (this.pathText.Path as IxtadorEllipticalArc);
					if (ellipticalArc != null)
					{
						if (ellipticalArc.Manipulator.ManipulatorType == ShapeManipulatorType.Internal || ellipticalArc.Manipulator.ManipulatorType == ShapeManipulatorType.Anchor)
						{
							if (ellipticalArc.Clockwise)
							{
								// For clockwise arcs with Internal or Anchor manipulators the
								// offset change is reversed.
								offsetChange *= -1f;
							}
						}
					}
					startOffsetCandidate = this.pathTextTemp.StartOffset + offsetChange;
					// Example with length 100: StartOffset 90 plus a change of 25 gives 115, which
					// wraps to 15. A candidate of -20 is shown as 0 here.
					while (startOffsetCandidate >= this.pathTextLocationShapeLength)
					{
						startOffsetCandidate -= this.pathTextLocationShapeLength;
					}
					if (startOffsetCandidate >= 0f)
					{
						this.pathTextTemp.StartOffset = startOffsetCandidate;
					}
					else
					{
						this.pathTextTemp.StartOffset = 0f;
					}
				}
			}
			else if (this.actionState == PathTextEditAction.InternalState.AdjustingPathTextSpace)
			{
				cursorPosition2 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				// The preview spacing changes only when the cursor projects onto the axis.
				if (this.AdjustSpaceDuringHotspotRotation(cursorPosition2, out pathTextSpaceCandidate))
				{
					this.pathTextTemp.PathTextSpace = pathTextSpaceCandidate;
				}
			}
			else if (this.actionState == PathTextEditAction.InternalState.MovingShapePosition)
			{
				cursorPosition3 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				cursorPosition3.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
				differenceXOfCursorPositions = cursorPosition3.X - this.firstMovingStartPoint.X;
				differenceYOfCursorPositions = cursorPosition3.Y - this.firstMovingStartPoint.Y;
				// No re-clone or move when the cursor has not moved in the transformed frame.
				if (differenceXOfCursorPositions != 0f || differenceYOfCursorPositions != 0f)
				{
					this.pathTextTemp = (IxtadorPathText)this.pathText.Clone();
					this.pathTextTemp.Path.Move(differenceXOfCursorPositions, differenceYOfCursorPositions);
				}
				base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
			}
			// Move cursor over the shape body when editing is allowed and no hotspot is under the
			// cursor, and always while the spacing is being dragged.
			if (base.IActionReceiver.Environment.AllowEditing && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) || this.actionState == PathTextEditAction.InternalState.AdjustingPathTextSpace)
			{
				base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Move);
			}
			else
			{
				base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
			}
			mouseEventArgs.Handled = Convert.ToBoolean(1);
			base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
		}
		/// <summary>
		/// Commits the active drag as one undo step: clone first, then a token, then the change,
		/// then a command built from the clone and the changed shape.
		/// </summary>
		public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			IxtadorPoint cursorPosition = default(IxtadorPoint);
			IxtadorPoint projectedPoint = default(IxtadorPoint);
			IxtadorShape pathTextShape = default(IxtadorShape);
			ActionToken token = default(ActionToken);
			float offsetChange = default(float);
			IxtadorEllipticalArc ellipticalArc = default(IxtadorEllipticalArc);
			float startOffsetCandidate = default(float);
			ICommand startOffsetChangeCmd = default(ICommand);
			IxtadorPoint cursorPosition2 = default(IxtadorPoint);
			float pathTextSpaceCandidate = default(float);
			IxtadorShape pathTextShape2 = default(IxtadorShape);
			ActionToken token2 = default(ActionToken);
			ICommand textValueAssocSpaceChangeCmd = default(ICommand);
			float differenceXOfCursorPositions = default(float);
			float differenceYOfCursorPositions = default(float);
			IxtadorShape pathTextShape3 = default(IxtadorShape);
			ActionToken token3 = default(ActionToken);
			ICommand shapePositionChangeCmd = default(ICommand);

			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("$StringTable|JUHTKBHAUDTPLPUHtext");
			}
			if (this.actionState == PathTextEditAction.InternalState.ChangingStartOffset)
			{
				cursorPosition = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				projectedPoint = this.GetProjectedPoint(this.pathTextLocationShape, cursorPosition);
				if (projectedPoint != null)
				{
					// The state is reset before the command is built. If the projection is null
					// the action completes without a change and the state is left as it was.
					this.actionState = PathTextEditAction.InternalState.Default;
					pathTextShape = this.pathText.Clone();
					token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "$StringTable|PathTextStartOffsetChangetext2text");
					offsetChange = PathTextUtil.FindOffsetOfTheGivenPointAlongThePolyline(this.pathTextLocationShape, projectedPoint) - this.startPointOffset;
					ellipticalArc = (this.pathText.Path as IxtadorEllipticalArc);
					if (ellipticalArc != null)
					{
						if (ellipticalArc.Manipulator.ManipulatorType == ShapeManipulatorType.Internal || ellipticalArc.Manipulator.ManipulatorType == ShapeManipulatorType.Anchor)
						{
							if (ellipticalArc.Clockwise)
							{
								offsetChange *= -1f;
							}
						}
					}
					startOffsetCandidate = this.pathText.StartOffset + offsetChange;
					// Candidates at or above the polyline length are wrapped, the same as in the
					// preview.
					while (startOffsetCandidate >= this.pathTextLocationShapeLength)
					{
						startOffsetCandidate -= this.pathTextLocationShapeLength;
					}
					this.pathText.StartOffset = startOffsetCandidate;
					base.PerformActionCompleted();
					base.IActionReceiver.ShapePropertyChanged(this.pathText);
					startOffsetChangeCmd = this.CreateTextChangeCmds((IxtadorPathText)pathTextShape, this.pathText);
					token.AddCommand(startOffsetChangeCmd);
					base.IActionReceiver.UndoRedoStack.ReturnToken(token);
				}
				else
				{
					base.PerformActionCompleted();
				}
			}
			else if (this.actionState == PathTextEditAction.InternalState.AdjustingPathTextSpace)
			{
				cursorPosition2 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				pathTextSpaceCandidate = this.pathText.PathTextSpace;
				// The spacing computed from the release point is stored, which may differ from the
				// last preview value.
				if (this.AdjustSpaceDuringHotspotRotation(cursorPosition2, out pathTextSpaceCandidate))
				{
					this.actionState = PathTextEditAction.InternalState.Default;
					pathTextShape2 = this.pathText.Clone();
					token2 = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "$StringTable|PathTextStartOffsetChangetext2text");
					this.pathText.PathTextSpace = pathTextSpaceCandidate;
					base.PerformActionCompleted();
					base.IActionReceiver.ShapePropertyChanged(this.pathText);
					textValueAssocSpaceChangeCmd = this.CreateTextChangeCmds((IxtadorPathText)pathTextShape2, this.pathText);
					token2.AddCommand(textValueAssocSpaceChangeCmd);
					base.IActionReceiver.UndoRedoStack.ReturnToken(token2);
				}
				else
				{
					base.PerformActionCompleted();
				}
			}
			// Checked with a separate if, so it runs after the branches above. Those branches
			// never leave the state at MovingShapePosition.
			if (this.actionState == PathTextEditAction.InternalState.MovingShapePosition)
			{
				this.actionState = PathTextEditAction.InternalState.Default;
				IxtadorPoint cursorPosition3 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				cursorPosition3.Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
				differenceXOfCursorPositions = cursorPosition3.X - this.firstMovingStartPoint.X;
				differenceYOfCursorPositions = cursorPosition3.Y - this.firstMovingStartPoint.Y;
				// A release without any movement clears the state and records no undo step.
				if (differenceXOfCursorPositions != 0f || differenceYOfCursorPositions != 0f)
				{
					pathTextShape3 = this.pathText.Clone();
					token3 = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "$StringTable|PathTextStartOffsetChangetext2text");
					// Only the path is moved; InvalidateLoadedData is then called on the path text
					// after its path has changed.
					this.pathText.Path.Move(differenceXOfCursorPositions, differenceYOfCursorPositions);
					this.pathText.InvalidateLoadedData();
					base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
					base.PerformActionCompleted();
					base.IActionReceiver.ShapePropertyChanged(this.pathText);
					shapePositionChangeCmd = this.CreateTextChangeCmds((IxtadorPathText)pathTextShape3, this.pathText);
					token3.AddCommand(shapePositionChangeCmd);
					base.IActionReceiver.UndoRedoStack.ReturnToken(token3);
				}
			}
			mouseEventArgs.Handled = Convert.ToBoolean(1);
			base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
		}
		public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}
		/// <summary>
		/// Closes the dialog if it is open and resets to Default before signalling completion with
		/// the second result flag set.
		/// </summary>
		public override void Terminate()
		{
			if (this.actionState == PathTextEditAction.InternalState.EditingText)
			{
				this.textEditingDialog.CloseForm();
			}
			this.actionState = PathTextEditAction.InternalState.Default;
			base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
			base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
			base.PerformActionCompleted(new ActionResultEventArgs(Convert.ToBoolean(0), Convert.ToBoolean(1)));
		}
		public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
		{
		}
		/// <summary>
		/// Hotspot id 0 is the text and spacing tip, and id 1 is the position tip. With none
		/// selected, the first one hit is toggled, text before position. With one selected, only
		/// that same hotspot can be toggled off.
		/// </summary>
		public override bool ToggleHotspotsSelections(float x, float y)
		{
			bool toggled = default(bool);
			float cosOfStartPointHotspotAngle = default(float);
			float sinOfStartPointHotspotAngle = default(float);
			float cosOfRotationHotspotOfTheOtherSideAngle = default(float);
			float rotationHotspotOfTheOtherSideAngle = default(float);

			toggled = Convert.ToBoolean(0);
			cosOfStartPointHotspotAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.textHotspotAngle);
			sinOfStartPointHotspotAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.textHotspotAngle);
			cosOfRotationHotspotOfTheOtherSideAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.positionHotspotAngle);
			rotationHotspotOfTheOtherSideAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.positionHotspotAngle);
			if (base.IsShapeEditable(this.pathText))
			{
				if (base.SelectedHotspots.Count == 0)
				{
					if (base.OnHotspot(x, y, cosOfStartPointHotspotAngle, sinOfStartPointHotspotAngle))
					{
						base.ToggleHotspot(0);
						toggled = Convert.ToBoolean(1);
					}
					else if (base.OnHotspot(x, y, cosOfRotationHotspotOfTheOtherSideAngle, rotationHotspotOfTheOtherSideAngle))
					{
						base.ToggleHotspot(1);
						toggled = Convert.ToBoolean(1);
					}
				}
				else if (base.SelectedHotspots.Count == 1)
				{
					if (base.OnHotspot(x, y, cosOfStartPointHotspotAngle, sinOfStartPointHotspotAngle))
					{
						if (base.SelectedHotspots[0].HotspotId == 0)
						{
							base.ToggleHotspot(0);
							toggled = Convert.ToBoolean(1);
						}
					}
					else if (base.OnHotspot(x, y, cosOfRotationHotspotOfTheOtherSideAngle, rotationHotspotOfTheOtherSideAngle) && base.SelectedHotspots[0].HotspotId == 1)
					{
						base.ToggleHotspot(1);
						toggled = Convert.ToBoolean(1);
					}
				}
			}
			return toggled;
		}
		/// <summary>
		/// Same hit order as ToggleHotspotsSelections. With one hotspot selected, a hit on that
		/// same hotspot returns true without adding it again.
		/// </summary>
		public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
		{
			bool toggled = default(bool);
			float cosOfStartPointHotspotAngle = default(float);
			float sinOfStartPointHotspotAngle = default(float);
			float cosOfRotationHotspotOfTheOtherSideAngle = default(float);
			float rotationHotspotOfTheOtherSideAngle = default(float);

			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("$StringTable|JUHTKBHAUDTPLPUHtext");
			}
			toggled = Convert.ToBoolean(0);
			if (base.IsShapeEditable(this.pathText))
			{
				cosOfStartPointHotspotAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.textHotspotAngle);
				sinOfStartPointHotspotAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.textHotspotAngle);
				cosOfRotationHotspotOfTheOtherSideAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.positionHotspotAngle);
				rotationHotspotOfTheOtherSideAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.positionHotspotAngle);
				if (base.SelectedHotspots.Count == 0)
				{
					if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, cosOfStartPointHotspotAngle, sinOfStartPointHotspotAngle))
					{
						base.AddHotspot(0);
						toggled = Convert.ToBoolean(1);
					}
					else if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, cosOfRotationHotspotOfTheOtherSideAngle, rotationHotspotOfTheOtherSideAngle))
					{
						base.AddHotspot(1);
						toggled = Convert.ToBoolean(1);
					}
				}
				else if (base.SelectedHotspots.Count == 1)
				{
					if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, cosOfStartPointHotspotAngle, sinOfStartPointHotspotAngle))
					{
						if (base.SelectedHotspots[0].HotspotId == 0)
						{
							toggled = Convert.ToBoolean(1);
						}
					}
					else if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, cosOfRotationHotspotOfTheOtherSideAngle, rotationHotspotOfTheOtherSideAngle) && base.SelectedHotspots[0].HotspotId == 1)
					{
						toggled = Convert.ToBoolean(1);
					}
				}
			}
			return toggled;
		}
		public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
		{
		}
		public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
		{
		}
		/// <summary>
		/// A negative distance counts as a miss, while a distance of 0 is treated as on the
		/// shape. Otherwise the tolerance is half the selection pixel distance,
		/// converted to world units.
		/// </summary>
		public override bool OnShape(float x, float y)
		{
			float distance = default(float);

			distance = this.pathText.ShortestDistanceFromPoint(new IxtadorPoint(x, y));
			if (distance < 0f)
			{
				return Convert.ToBoolean(0);
			}
			return distance <= base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.SelectionPixelDistance) / 2f;
		}
		/// <summary>
		/// True if either indicator tip is hit, testing the text tip first; MouseMove uses this to
		/// keep the move cursor off the hotspots.
		/// </summary>
		public override bool OnHotspots(float x, float y)
		{
			float cosOfStartPointHotspotAngle = default(float);
			float sinOfStartPointHotspotAngle = default(float);
			float cosOfRotationHotspotOfTheOtherSideAngle = default(float);
			float rotationHotspotOfTheOtherSideAngle = default(float);

			cosOfStartPointHotspotAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.textHotspotAngle);
			sinOfStartPointHotspotAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.textHotspotAngle);
			cosOfRotationHotspotOfTheOtherSideAngle = this.pathTextStartPoint.X + this.indicatorLength * (float)Math.Cos(this.positionHotspotAngle);
			rotationHotspotOfTheOtherSideAngle = this.pathTextStartPoint.Y + this.indicatorLength * (float)Math.Sin(this.positionHotspotAngle);
			if (base.OnHotspot(x, y, cosOfStartPointHotspotAngle, sinOfStartPointHotspotAngle))
			{
				return Convert.ToBoolean(1);
			}
			if (base.OnHotspot(x, y, cosOfRotationHotspotOfTheOtherSideAngle, rotationHotspotOfTheOtherSideAngle))
			{
				return Convert.ToBoolean(1);
			}
			return Convert.ToBoolean(0);
		}
		/// <summary>
		/// Moves the whole path text, only when it is editable and not associated with a path. The
		/// command goes into the caller's list, and the caller manages the undo token.
		/// </summary>
		public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
		{
			IxtadorShape pathTextShape = default(IxtadorShape);
			ICommand shapePositionChangeCmd = default(ICommand);

			if (base.IsShapeEditable(this.pathText))
			{
				if (!this.pathText.Associativity)
				{
					pathTextShape = this.pathText.Clone();
					this.pathText.Move(dx, dy);
					shapePositionChangeCmd = this.CreateTextChangeCmds((IxtadorPathText)pathTextShape, this.pathText);
					undoCommands.Add(shapePositionChangeCmd);
				}
			}
		}
		/// <summary>
		/// Preview of a group move: a moved clone is drawn and the shape itself is left unchanged.
		/// </summary>
		public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
		{
			IxtadorPathText pathTextShape = default(IxtadorPathText);

			if (base.IsShapeEditable(this.pathText))
			{
				if (!this.pathText.Associativity)
				{
					graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
					pathTextShape = (IxtadorPathText)this.pathText.Clone();
					pathTextShape.Move(dx, dy);
					graphics.DrawShapes(pathTextShape);
				}
			}
		}
		/// <summary>
		/// Called by the base class when a rotation drag ends; applies the whole angle to the
		/// committed shape as one undo step.
		/// </summary>
		protected override void RotationCompleted(float rotationAngle)
		{
			ActionToken token = default(ActionToken);
			IxtadorPathText pathTextShape = default(IxtadorPathText);
			IxtadorPoint rotationRefPointClone = default(IxtadorPoint);
			ICommand rotationChangeCmds = default(ICommand);

			this.actionState = PathTextEditAction.InternalState.Default;
			token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "$StringTable|PathTextAngleChangetext");
			pathTextShape = (IxtadorPathText)this.pathText.Clone();
			rotationRefPointClone = this.RotationRefPoint.Clone();
			// The reference point is mapped into the path text's local frame before Rotate is
			// called.
			rotationRefPointClone.Transform(this.pathText.InverseTransformationMatrix);
			this.pathText.Rotate(rotationAngle, rotationRefPointClone);
			base.IActionReceiver.InvalidateView(InvalidateViewLevels.VirtualScreen);
			base.PerformActionCompleted();
			base.IActionReceiver.ShapePropertyChanged(this.pathText);
			rotationChangeCmds = this.CreateTextChangeCmds(pathTextShape, this.pathText);
			token.AddCommand(rotationChangeCmds);
			base.IActionReceiver.UndoRedoStack.ReturnToken(token);
		}
		/// <summary>
		/// Rotates the preview only by the change since the last call. Example: calls at 10 and
		/// then 25 degrees rotate it by 10 and then by 15.
		/// </summary>
		public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
		{
			int rotationShapeColor = default(int);
			IxtadorPoint rotationRefPointClone = default(IxtadorPoint);
			IxtadorShape transformedShape = default(IxtadorShape);

			if (!this.pathText.Associativity)
			{
				rotationShapeColor = base.IActionReceiver.Environment.EditingShapeColor;
				rotationRefPointClone = rotationRefPoint.Clone();
				rotationRefPointClone.Transform(this.pathText.InverseTransformationMatrix);
				this.pathTextTemp.Rotate(rotationAngle - this.previousRotationAngle, rotationRefPointClone);
				graphics.SetDrawingColor(rotationShapeColor);
				graphics.DrawShapes(this.pathTextTemp);
				graphics.EnableDashMode();
				transformedShape = this.pathTextTemp.Path.Clone().Transform(this.mp11, this.mp12, this.mp21, this.mp22, this.mdx, this.mdy);
				graphics.DrawShapes(transformedShape);
				graphics.DisableDashMode();
				this.previousRotationAngle = rotationAngle;
			}
		}
		/// <summary>
		/// Rotation from the caller, allowed only when the shape is editable and ShapeRotatable is
		/// true; the undo command goes into the caller's list.
		/// </summary>
		public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
		{
			IxtadorPathText pathTextShape = default(IxtadorPathText);
			IxtadorPoint rotationRefPointClone = default(IxtadorPoint);
			ICommand rotationChangeCmds = default(ICommand);

			if (base.IsShapeEditable(this.pathText) && this.ShapeRotatable)
			{
				if (!this.pathText.Associativity)
				{
					pathTextShape = (IxtadorPathText)this.pathText.Clone();
					rotationRefPointClone = rotationRefPoint.Clone();
					rotationRefPointClone.Transform(this.pathText.InverseTransformationMatrix);
					this.pathText.Rotate(rotationAngle, rotationRefPointClone);
					rotationChangeCmds = this.CreateTextChangeCmds(pathTextShape, this.pathText);
					undoCommands.Add(rotationChangeCmds);
				}
			}
		}
		/// <summary>
		/// Interaction modes for this action. Default must stay 0, because several checks compare
		/// actionState with 0.
		/// </summary>
		private enum InternalState : int
		{
			Default = 0,
			Moving = 1,
			ChangingStartOffset = 2,
			ChangingShapeRotation = 3,
			AdjustingPathTextSpace = 4,
			MovingShapePosition = 5,
			EditingText = 6
		}
	}
}

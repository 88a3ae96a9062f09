/*
 * Reshapes one arc with a single radius by mouse, keyboard or multi-shape moves, and records each
 * committed change as an undoable shape-property command. A left press on a hotspot sets the state
 * and pushes a point- or angle-getting child action. While that child runs, Draw previews the arc
 * from the getter's current value on local copies. The getter's completion handler then writes the
 * new geometry into the arc, puts a command built from a prior clone on one undo token and sets
 * Landed. End-point and midpoint edits rebuild the arc through three points via a circumcenter,
 * angle edits keep one end fixed, and the shared scratch points must be refreshed from the arc
 * before each of these computations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Edit
{
	/// <summary>
	/// Edits one IxtadorEllipticalArc through handles for center, end points, midpoint, start/end
	/// angle and radius, plus move and rotate. Interactive drags go through a point or angle getter
	/// and land as one undo action. Keyboard and multi-selection moves go through MoveHotspots.
	/// </summary>
	public class ArcEditingAction : ShapeEditingAction
	{
		/// <summary>
		/// The arc being edited. Every hotspot position and preview is computed from it, and the
		/// completion handlers write results straight into it after cloning the old shape for undo.
		/// </summary>
		private IxtadorEllipticalArc editingArc;
		/// <summary>
		/// Current interaction. Drag states double as hotspot ids, Landed follows a committed edit,
		/// DragDelta is a drag of the arc body, and GluePointSelected is a rotation grab.
		/// </summary>
		private ArcEditingState state;
		/// <summary>
		/// Child action pushed on the receiver for center, end-point, midpoint and radius drags.
		/// Its Point drives the preview in Draw and the commit in HandleHotspotPointObtained.
		/// </summary>
		private PointGettingAction pointGetter;
		/// <summary>
		/// Child action pushed for the two angle handles. Its AcquiredAngle feeds SetStartAngle or
		/// SetSweepAngle, both in Draw and in HandleAngleObtained.
		/// </summary>
		private AngleGettingAction angleGetter;
		/// <summary>
		/// Cached by the EditingArc setter from IsEditArcShape. When false, the end-point, midpoint
		/// and angle handles use the non-editable color, and the hit tests that check this flag
		/// skip them.
		/// </summary>
		private bool allEditsEnabled;
		/// <summary>
		/// When true, a full turn is added to or removed from the angle result, so the same two
		/// ends bound the complementary arc. MouseDown resets it when an angle drag starts, and
		/// Shift toggles it.
		/// </summary>
		private bool flipAngleDirection = false;
		/// <summary>
		/// Pointer positions of a body drag. Draw previews current minus start, and MouseUp moves
		/// the arc by release minus start.
		/// </summary>
		private IxtadorPoint dragStartPoint;
		private IxtadorPoint dragCurrentPoint;
		/// <summary>
		/// Scratch points for the first end, last end and midpoint. Draw, MoveHotspots,
		/// DrawMultipleEditing and both handlers overwrite them before use. SetStartAngle reads
		/// secondPoint, so it must be set before that call.
		/// </summary>
		private IxtadorPoint firstPoint = new IxtadorPoint();
		private IxtadorPoint secondPoint = new IxtadorPoint();
		private IxtadorPoint thirdPoint = new IxtadorPoint();

		public ArcEditingAction()
		{
			// Starts idle. The arc must be assigned through EditingArc before any drawing or mouse
			// handling, because those paths dereference it.
			state = ArcEditingState.Normal;
		}

		public ArcEditingAction(IxtadorEllipticalArc arc) : this()
		{
			// Goes through the property so allEditsEnabled is computed for this arc.
			EditingArc = arc;
		}

		/// <summary>
		/// Returns the world position of the hotspot for a state, for hit testing. Directions are
		/// StartAngle plus the arc's own Angle, so a point on the arc is Center + Radius·(cos, sin)
		/// of that sum. The angle handles sit just past each end, outside the arc body, and swap
		/// sides with the sign of the sweep. The radius handle lies on the mid direction, one
		/// hotspot size beyond the arc. A state that has no hotspot returns a newly constructed
		/// point.
		/// </summary>
		private IxtadorPoint GetHotspotLocation(ArcEditingState state)
		{
			float alpha = 0.0f;
			float angularDisplacement = this.GetAngularDisplacement();
			IxtadorPoint point = new IxtadorPoint();

			switch (state)
			{
				case ArcEditingState.CenterDrag:
					point.SetLocation(this.editingArc.CenterPoint);
					break;

				case ArcEditingState.FirstPointDrag:
					// Example: center (0,0), radius 10, StartAngle 0 and Angle π/2 put the first
					// end at (0,10).
					point.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(this.editingArc.StartAngle + this.editingArc.Angle)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(this.editingArc.StartAngle + this.editingArc.Angle)));
					break;

				case ArcEditingState.StartAngleHotspotDrag:
					// For a positive sweep the handle moves backwards from the start. Example:
					// start 0, Angle 0 and displacement 0.28 place it at −0.28 rad, just before
					// the arc begins.
					alpha = this.editingArc.SweepAngle < 0.0f ? this.editingArc.StartAngle + this.editingArc.Angle + angularDisplacement : this.editingArc.StartAngle + this.editingArc.Angle - angularDisplacement;
					point.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha)));
					break;

				case ArcEditingState.LastPointDrag:
					point.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle)));
					break;

				case ArcEditingState.EndAngleHotspotDrag:
					// Mirror of the start handle: for a positive sweep it lies the displacement
					// past the last end, and for a negative sweep before it.
					alpha = this.editingArc.SweepAngle < 0.0f ? this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle - angularDisplacement : this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle + angularDisplacement;
					point.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha)));
					break;

				case ArcEditingState.MidPointDrag:
					// Half the sweep past the start. Example: start 0 and sweep π give the
					// direction π/2.
					alpha = this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle / 2.0f;
					point.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha)));
					break;

				case ArcEditingState.RadiusHotspotDrag:
					// The hotspot pixel size is converted to world units and added to the radius,
					// so the handle stays a fixed screen distance outside the arc.
					float distance = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) + this.editingArc.Radius;
					alpha = this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle / 2.0f;
					point.SetLocation((float)(this.editingArc.CenterPoint.X + distance * Math.Cos(alpha)), (float)(this.editingArc.CenterPoint.Y + distance * Math.Sin(alpha)));
					break;
			}

			return point;
		}

		/// <summary>
		/// Setting the arc also recomputes allEditsEnabled. Later changes to the arc's sweep do not
		/// refresh that flag.
		/// </summary>
		public IxtadorEllipticalArc EditingArc
		{
			get
			{
				return editingArc;
			}
			set
			{
				editingArc = value;
				allEditsEnabled = IsEditArcShape(editingArc);
			}
		}

		/// <summary>
		/// Both rotation points are the arc center, so RotationCompleted turns the arc about its
		/// own center.
		/// </summary>
		protected override IxtadorPoint RotationRefPoint
		{
			get
			{
				return new IxtadorPoint(this.editingArc.CenterPoint);
			}
		}
		public override IxtadorPoint RotationPoint
		{
			get
			{
				return new IxtadorPoint(this.editingArc.CenterPoint);
			}
		}

		/// <summary>
		/// Always true, so the ShapeRotatable check in RotateShape never blocks a rotation.
		/// </summary>
		public override bool ShapeRotatable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Converts the hotspot size to an angle at this radius (arc length divided by radius) and
		/// widens it by 1.4. This keeps the angle handles about the same screen distance from the
		/// ends at any zoom or radius. Example: a hotspot size of 2 world units at radius 10 gives
		/// 0.2 × 1.4 = 0.28 rad.
		/// </summary>
		private float GetAngularDisplacement()
		{
			float distance = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
			return (distance / this.editingArc.Radius) * 1.4f;
		}

		/// <summary>
		/// Completion handler of the angle getter. The getter is removed in every case, and a
		/// canceled result changes nothing. Otherwise the acquired angle becomes a new start angle
		/// with the last end fixed, or a new sweep with the start fixed. The flip is applied if
		/// set, and the change is recorded on one undo token. If the angle cannot be applied, a
		/// fresh getter is pushed so the drag continues.
		/// </summary>
		private void HandleAngleObtained(object sender, ActionResultEventArgs args)
		{
			this.IActionReceiver.RemoveAction(this.angleGetter);
			// Cloned before any change, so the undo command holds the previous geometry.
			IxtadorShape oldShape = this.editingArc.Clone();

			if (args.IsCanceled == false)
			{
				ActionToken actionToken = null;

				float startAngle = this.editingArc.StartAngle;
				float sweepAngle = this.editingArc.SweepAngle;
				float angle = this.editingArc.Angle;

				firstPoint.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(startAngle + angle)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(startAngle + angle)));
				// SetStartAngle reads secondPoint as the fixed end, so it must be rebuilt here
				// from the current arc before that call.
				secondPoint.SetLocation((float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(startAngle + angle + sweepAngle)), (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(startAngle + angle + sweepAngle)));

				bool ok = false;
				if (this.state == ArcEditingState.StartAngleHotspotDrag)
				{
					ok = this.SetStartAngle(this.angleGetter.AcquiredAngle, ref startAngle, ref sweepAngle, ref angle);
					if (ok)
					{
						// The token is issued only after a valid result, so a rejected angle
						// leaves no undo entry.
						actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
						// Example: a sweep of 1.0 becomes 1.0 − 2π ≈ −5.283. Both ends stay in
						// place, but the arc now runs the long way in the opposite direction.
						if (this.flipAngleDirection)
						{
							if (sweepAngle >= 0)
							{
								sweepAngle -= (float)(Math.PI * 2);
							}
							else
							{
								sweepAngle += (float)(Math.PI * 2);
							}
						}
						this.editingArc.StartAngle = startAngle;
						this.editingArc.SweepAngle = sweepAngle;
					}
				}
				else
				{
					// The start stays fixed. Only the sweep to the acquired direction changes, and
					// it keeps its sign.
					ok = ArcEditingAction.SetSweepAngle(this.angleGetter.AcquiredAngle, startAngle, ref sweepAngle, ref angle);
					if (ok)
					{
						actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
						if (this.flipAngleDirection)
						{
							if (sweepAngle >= 0)
							{
								sweepAngle -= (float)(Math.PI * 2);
							}
							else
							{
								sweepAngle += (float)(Math.PI * 2);
							}
						}
						this.editingArc.SweepAngle = sweepAngle;
					}
				}

				if (ok && actionToken != null)
				{
					// The shape is rebuilt and the receiver notified before the command is built
					// from the clone and the edited arc.
					this.editingArc.InvalidateShape();
					this.IActionReceiver.ShapePropertyChanged(this.editingArc);

					ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
					actionToken.AddCommand(updateShape);
					this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
					// Landed draws the plain arc again. MouseDown, KeyDown on Escape and Terminate
					// are the paths back to Normal.
					this.state = ArcEditingState.Landed;
					this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				}
				else
				{
					// Same setup as in MouseDown: a new getter anchored at the center, with a
					// reference point one unit along +X, subscribed again to this handler.
					IxtadorPoint lastPoint = new IxtadorPoint(this.editingArc.CenterPoint.X, this.editingArc.CenterPoint.Y);
					this.angleGetter = this.IActionReceiver.CreateAngleGettingAction();
					this.angleGetter.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.HandleAngleObtained);
					this.IActionReceiver.PushAction(this.angleGetter);
					this.angleGetter.Initialize(this.IActionReceiver, lastPoint, new IxtadorPoint(lastPoint.X + 1, lastPoint.Y));
				}
			}
		}

		/// <summary>
		/// Completion handler of the point getter for center, end-point, midpoint and radius drags.
		/// Like HandleAngleObtained, it removes the getter, ignores a cancel, clones the old shape,
		/// and on success writes the geometry and one undo token. A point that yields no valid arc
		/// pushes a new getter so the drag continues. The scratch points are taken from the arc
		/// before the change, so the points that did not move stay exact.
		/// </summary>
		private void HandleHotspotPointObtained(object sender, ActionResultEventArgs args)
		{
			this.IActionReceiver.RemoveAction(this.pointGetter);
			IxtadorShape oldShape = this.editingArc.Clone();

			if (args.IsCanceled == false)
			{
				ActionToken actionToken = null;

				float radius = editingArc.Radius;
				float cx = editingArc.CenterPoint.X;
				float cy = editingArc.CenterPoint.Y;
				float startAngle = editingArc.StartAngle;
				float sweepAngle = editingArc.SweepAngle;
				float angle = editingArc.Angle;

				firstPoint.SetLocation((float)(cx + radius * Math.Cos(startAngle + angle)), (float)(cy + radius * Math.Sin(startAngle + angle)));
				secondPoint.SetLocation((float)(cx + radius * Math.Cos(startAngle + angle + sweepAngle)), (float)(cy + radius * Math.Sin(startAngle + angle + sweepAngle)));
				thirdPoint.SetLocation((float)(cx + radius * Math.Cos(startAngle + angle + sweepAngle / 2f)), (float)(cy + radius * Math.Sin(startAngle + angle + sweepAngle / 2f)));

				bool ok = false;
				switch (this.state)
				{
					//dragging the center point
					case ArcEditingState.CenterDrag:
						{
							actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
							// Radius and angles are kept, so the whole arc translates with its
							// center.
							editingArc.CenterPoint.SetLocation(this.pointGetter.Point.X, this.pointGetter.Point.Y);
							ok = true;
						}
						break;

					case ArcEditingState.FirstPointDrag:
						{
							// Argument order matters here: the fixed last end and midpoint come
							// first and the new first end last, so the start angle is measured
							// from the new point.
							ok = SetThreePointArc(secondPoint, thirdPoint, this.pointGetter.Point, ref cx, ref cy, ref radius, ref startAngle, ref sweepAngle, ref angle);
							if (ok)
							{
								actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
								editingArc.CenterPoint.SetLocation(cx, cy);
								editingArc.Radius = radius;
								editingArc.StartAngle = startAngle;
								editingArc.SweepAngle = sweepAngle;
								editingArc.Angle = angle;
							}
						}
						break;

					case ArcEditingState.LastPointDrag:
						{
							// Keeps the first end and the midpoint. The new point becomes the last
							// end, and the start stays at the first end.
							ok = SetFirstPointArc(firstPoint, thirdPoint, this.pointGetter.Point, ref cx, ref cy, ref radius, ref startAngle, ref sweepAngle, ref angle);
							if (ok)
							{
								actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
								editingArc.CenterPoint.SetLocation(cx, cy);
								editingArc.Radius = radius;
								editingArc.StartAngle = startAngle;
								editingArc.SweepAngle = sweepAngle;
							}
						}
						break;

					case ArcEditingState.MidPointDrag:
						{
							// Keeps both ends and rebuilds the arc through the new midpoint.
							ok = SetSecondPointArc(firstPoint, secondPoint, this.pointGetter.Point, ref cx, ref cy, ref radius, ref startAngle, ref sweepAngle, ref angle);
							if (ok)
							{
								actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
								editingArc.CenterPoint.SetLocation(cx, cy);
								editingArc.Radius = radius;
								editingArc.StartAngle = startAngle;
								editingArc.SweepAngle = sweepAngle;
							}
						}
						break;

					case ArcEditingState.RadiusHotspotDrag:
						{
							// The new radius is the distance from the unchanged center to the
							// pointer. A zero distance is rejected, and the drag continues with a
							// new getter.
							float newRadius = IxtadorMath.PointDistance(editingArc.CenterPoint, pointGetter.Point);

							if (newRadius != 0)
							{
								actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32166));
								editingArc.Radius = newRadius;
								ok = true;
							}
						}
						break;
				}
				if (ok && actionToken != null)
				{
					this.state = ArcEditingState.Landed;
					this.editingArc.InvalidateShape();
					this.IActionReceiver.ShapePropertyChanged(this.editingArc);

					ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
					actionToken.AddCommand(updateShape);
					this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
					this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				}
				else
				{
					// The replacement getter is anchored at the center, as in MouseDown.
					this.pointGetter = this.IActionReceiver.CreatePointGettingAction();
					this.pointGetter.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.HandleHotspotPointObtained);
					this.IActionReceiver.PushAction(this.pointGetter);
					this.pointGetter.Initialize(this.IActionReceiver, new IxtadorPoint(this.editingArc.CenterPoint));
				}
			}
		}

		/// <summary>
		/// Draws all seven handles at the stored geometry: squares for the center, ends and
		/// midpoint, and arrows for the angle and radius handles. The handle being dragged uses the
		/// selected color. The end, midpoint and angle handles switch to the non-editable color
		/// when allEditsEnabled is false, while the center and radius handles do not.
		/// </summary>
		private void DrawHotspots(IShapeDraw graphics)
		{
			float centerX, centerY, radius;
			float alpha = 0.0f;
			int penId;

			// Three pen ids come from the environment: editable, selected and non-editable.
			int directionalPenId = this.IActionReceiver.Environment.EditableHotspotColor;
			int highlightedDirectionalPenId = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
			int cornerPenId = this.IActionReceiver.Environment.NonEditableHotspotColor;
			int hotspotsPenId = this.allEditsEnabled ? directionalPenId : cornerPenId;

			// The pixel hotspot size in world units, used as the drawn handle size.
			float handleThickness = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
			float angularDisplacement = this.GetAngularDisplacement();

			// center
			centerX = this.editingArc.CenterPoint.X;
			centerY = this.editingArc.CenterPoint.Y;
			penId = this.state == ArcEditingState.CenterDrag ? highlightedDirectionalPenId : directionalPenId;
			graphics.DrawHotspot(centerX, centerY, handleThickness, penId);

			// first end point
			centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(this.editingArc.StartAngle + this.editingArc.Angle));
			centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(this.editingArc.StartAngle + this.editingArc.Angle));
			penId = this.state == ArcEditingState.FirstPointDrag ? highlightedDirectionalPenId : hotspotsPenId;
			graphics.DrawHotspot(centerX, centerY, handleThickness, penId);

			// last end point
			centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle));
			centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle));
			penId = this.state == ArcEditingState.LastPointDrag ? highlightedDirectionalPenId : hotspotsPenId;
			graphics.DrawHotspot(centerX, centerY, handleThickness, penId);

			// middle point
			alpha = this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle / 2f;
			centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha));
			centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha));
			penId = this.state == ArcEditingState.MidPointDrag ? highlightedDirectionalPenId : hotspotsPenId;
			graphics.DrawHotspot(centerX, centerY, handleThickness, penId);

			// start angle handle
			alpha = this.editingArc.SweepAngle < 0.0f ? this.editingArc.StartAngle + this.editingArc.Angle + angularDisplacement : this.editingArc.StartAngle + this.editingArc.Angle - angularDisplacement;
			centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha));
			centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha));
			penId = this.state == ArcEditingState.StartAngleHotspotDrag ? highlightedDirectionalPenId : hotspotsPenId;
			// Turns the arrow a quarter turn from the radial direction so it points along the
			// tangent, away from the arc body. A negative sweep uses the opposite quarter turn.
			alpha = this.editingArc.SweepAngle < 0.0f ? alpha + (float)(Math.PI / 2) : alpha - (float)(Math.PI / 2);
			graphics.DrawHotspotArrow(centerX, centerY, alpha, handleThickness, penId);

			// end angle handle
			alpha = this.editingArc.SweepAngle < 0.0f ? this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle - angularDisplacement : this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle + angularDisplacement;
			centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha));
			centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha));
			penId = this.state == ArcEditingState.EndAngleHotspotDrag ? highlightedDirectionalPenId : hotspotsPenId;
			// Mirror of the start handle, so this arrow points past the last end.
			alpha = this.editingArc.SweepAngle < 0.0f ? alpha - (float)(Math.PI / 2) : alpha + (float)(Math.PI / 2);
			graphics.DrawHotspotArrow(centerX, centerY, alpha, handleThickness, penId);

			// radius hotspot position handle
			radius = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) * 1.4f + this.editingArc.Radius;
			alpha = this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle / 2f;
			centerX = (float)(this.editingArc.CenterPoint.X + radius * Math.Cos(alpha));
			centerY = (float)(this.editingArc.CenterPoint.Y + radius * Math.Sin(alpha));
			penId = this.state == ArcEditingState.RadiusHotspotDrag ? highlightedDirectionalPenId : directionalPenId;
			graphics.DrawHotspotArrow(centerX, centerY, alpha, handleThickness, penId);
		}

		/// <summary>
		/// Finds the center of the circle through three points as the intersection of two
		/// perpendicular bisectors, written as y = B1·x + P1 and y = C1·x + P2. Each slope is
		/// −Δx/Δy of a side, so the branches pick two sides whose Δy is nonzero. Returns null if
		/// all three Y or all three X values match, or if the slopes are equal. Example: (1,0),
		/// (0,1), (−1,0) give slopes 1 and −1, both intercepts 0, and the center (0,0).
		/// </summary>
		private static IxtadorPoint GetTriangleCircumcenter(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C)
		{
			double a, b, c, d, e, f;
			double x, y;
			double B1, C1, P1, P2;

			a = A.X;
			d = A.Y;
			b = B.X;
			e = B.Y;
			c = C.X;
			f = C.Y;

			// Three points on one horizontal or vertical line have no finite circumcenter.
			if ((d == e && d == f) || (a == b && a == c))
			{
				return null;
			}

			if (e == d)
			{
				// A and B share Y here, so the AB bisector is vertical. Sides AC and BC are used
				// instead, and both have a nonzero Δy because the all-equal case already returned.
				B1 = -(c - a) / (f - d);
				C1 = -(b - c) / (e - f);

				P1 = ((d + f) / 2) - B1 * (a + c) / 2;
				P2 = ((e + f) / 2) - C1 * (b + c) / 2;
			}
			else if (e == f)
			{
				// B and C share Y here, so sides AB and AC are used. In this branch d differs from
				// both e and f.
				B1 = -(b - a) / (e - d);
				C1 = -(a - c) / (d - f);

				P1 = ((d + e) / 2) - B1 * (a + b) / 2;
				P2 = ((d + f) / 2) - C1 * (a + c) / 2;
			}
			else
			{
				// General case: sides AB and BC, both with a nonzero Δy.
				B1 = -(b - a) / (e - d);
				C1 = -(b - c) / (e - f);

				P1 = ((d + e) / 2) - B1 * (a + b) / 2;
				P2 = ((e + f) / 2) - C1 * (b + c) / 2;
			}

			if (B1 != C1)
			{
				// Solves B1·x + P1 = C1·x + P2, then substitutes x back to get y.
				x = (P2 - P1) / (B1 - C1);
				y = (B1 * P2 - C1 * P1) / (B1 - C1);
			}
			else
			{
				return null;
			}

			return new IxtadorPoint((float)x, (float)y);
		}

		/// <summary>
		/// Returns the interior angle of triangle ABC at vertex B by the law of cosines, with a =
		/// |BC|, b = |AC| and c = |AB|. If B coincides with A or C, the result stays 0. Example: A
		/// (1,0), B (0,1), C (−1,0) give a = c = √2 and b = 2, so the cosine is (2 + 2 − 4)/4 = 0
		/// and the angle is π/2.
		/// </summary>
		private static float GetThreePointArcSpan(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C)
		{
			float a = IxtadorMath.PointDistance(B, C);
			float b = IxtadorMath.PointDistance(A, C);
			float c = IxtadorMath.PointDistance(A, B);
			float span = 0.0f;

			if (a != 0)
			{
				if (c != 0)
				{
					float cosC = ((a * a) + (c * c) - (b * b)) / (2 * a * c);
					// Rounding can push the ratio slightly outside [−1, 1]. Clamping keeps Acos
					// from returning NaN.
					if (cosC < -1)
					{
						cosC = -1;
					}
					else if (cosC > 1)
					{
						cosC = 1;
					}

					span = (float)Math.Acos(cosC);
				}
			}

			return span;
		}

		/// <summary>
		/// Rebuilds the arc through A, B and C, with C as the new first end and B as the point it
		/// must pass through. The sweep is 2(π − angle at B): the inscribed angle at B is half the
		/// arc AC that excludes B, so the arc through B is the rest of the circle. Results are
		/// written only when a center exists and both radius and sweep are nonzero. Otherwise the
		/// ref values keep what the caller passed. Example: C (1,0), B (0,1), A (−1,0) give radius
		/// 1, start 0 before subtracting Angle, and sweep π.
		/// </summary>
		private static bool SetThreePointArc(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, ref float cx, ref float cy, ref float radius, ref float startAngle, ref float sweepAngle, ref float angle)
		{
			bool ok = false;
			IxtadorPoint circumCenter = GetTriangleCircumcenter(A, B, C);

			if (circumCenter != null)
			{
				float r = radius;
				float s = startAngle;
				float sp = sweepAngle;

				r = IxtadorMath.PointDistance(circumCenter, C);
				s = (float)Math.Atan2(C.Y - circumCenter.Y, C.X - circumCenter.X);
				// Atan2 returns a value in (−π, π]. Adding 2π to negative results maps it into [0,
				// 2π).
				s = s < 0.0f ? (float)(Math.PI * 2 + s) : s;
				// StartAngle is stored relative to the arc's Angle, which these rebuild functions
				// never change.
				s = s - angle;
				sp = (float)(2.0 * (Math.PI - GetThreePointArcSpan(C, B, A)));

				// The sign of the cross product of C, B, A decides the direction: a negative value
				// makes the sweep negative.
				sp = MathUtil.CrossProduct(C, B, A) < 0.0f ? -sp : sp;

				// A zero radius or zero sweep is rejected, and the caller keeps its previous
				// values.
				if (r != 0.0f && sp != 0.0f)
				{
					ok = true;
					cx = circumCenter.X;
					cy = circumCenter.Y;
					radius = r;
					startAngle = s;
					sweepAngle = sp;
				}
			}

			return ok;
		}

		/// <summary>
		/// Same construction, with A as the kept first end, B as the midpoint and C as the new last
		/// end. The start angle is measured from A, the sweep is 2(π − angle at B), and its sign
		/// comes from the cross product of A, B, C.
		/// </summary>
		private static bool SetFirstPointArc(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, ref float cx, ref float cy, ref float radius, ref float startAngle, ref float sweepAngle, ref float angle)
		{
			bool ok = false;
			IxtadorPoint circumCenter = GetTriangleCircumcenter(A, B, C);

			if (circumCenter != null)
			{
				float r = radius;
				float s = startAngle;
				float sp = sweepAngle;

				r = IxtadorMath.PointDistance(circumCenter, C);
				s = (float)Math.Atan2(A.Y - circumCenter.Y, A.X - circumCenter.X);
				s = s < 0.0f ? (float)(Math.PI * 2 + s) : s;
				s = s - angle;
				sp = (float)(2.0 * (Math.PI - GetThreePointArcSpan(A, B, C)));

				sp = MathUtil.CrossProduct(A, B, C) < 0.0f ? -sp : sp;

				if (r != 0.0f && sp != 0.0f)
				{
					ok = true;
					cx = circumCenter.X;
					cy = circumCenter.Y;
					radius = r;
					startAngle = s;
					sweepAngle = sp;
				}
			}

			return ok;
		}

		/// <summary>
		/// Same construction, with A and B as the two ends and C as the new midpoint. C is
		/// therefore the middle vertex for both the span and the cross product, and the start angle
		/// is measured from A.
		/// </summary>
		private static bool SetSecondPointArc(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, ref float cx, ref float cy, ref float radius, ref float startAngle, ref float sweepAngle, ref float angle)
		{
			bool ok = false;
			IxtadorPoint circumCenter = GetTriangleCircumcenter(A, B, C);

			if (circumCenter != null)
			{
				float r = radius;
				float s = startAngle;
				float sp = sweepAngle;

				r = IxtadorMath.PointDistance(circumCenter, C);
				s = (float)Math.Atan2(A.Y - circumCenter.Y, A.X - circumCenter.X);
				s = s < 0.0f ? (float)(Math.PI * 2 + s) : s;
				s = s - angle;
				sp = (float)(2.0 * (Math.PI - GetThreePointArcSpan(A, C, B)));

				sp = MathUtil.CrossProduct(A, C, B) < 0.0f ? -sp : sp;

				if (r != 0.0f && sp != 0.0f)
				{
					ok = true;
					cx = circumCenter.X;
					cy = circumCenter.Y;
					radius = r;
					startAngle = s;
					sweepAngle = sp;
				}
			}

			return ok;
		}

		/// <summary>
		/// Moves the start to a new absolute direction while the last end, read from secondPoint,
		/// stays put. The pointer angle is reduced into [−π, π], and both directions are made
		/// relative to the arc's Angle. The new start is then shifted by whole turns to the side of
		/// the end that keeps the sweep's sign. Returns false and leaves the ref values untouched
		/// when the sweep would be zero. Example: Angle 0, positive sweep, end at π/2, new
		/// direction π: the start π becomes −π, and the sweep is π/2 − (−π) = 3π/2.
		/// </summary>
		private bool SetStartAngle(float angle, ref float startAngle, ref float sweepAngle, ref float arcAngle)
		{
			bool ok = false;
			float newStartAngle = startAngle;
			float newSweepAngle = sweepAngle;
			float lastAngle = IxtadorMath.LineAngle(this.editingArc.CenterPoint, this.secondPoint);

			// Only whole turns above π are removed from the end's direction. There is no lower
			// bound.
			while (lastAngle > Math.PI)
			{
				lastAngle = (float)(lastAngle - Math.PI * 2);
			}

			while (angle > Math.PI)
			{
				angle = (float)(angle - Math.PI * 2);
			}

			while (angle < -Math.PI)
			{
				angle = (float)(angle + Math.PI * 2);
			}

			if (newSweepAngle >= 0)
			{
				newStartAngle = angle - arcAngle;
				lastAngle -= arcAngle;

				while (newStartAngle > lastAngle)
				{
					newStartAngle -= (float)(Math.PI * 2);
				}
				// newStart ≤ lastAngle after the loop, so this sweep is never negative.
				newSweepAngle = lastAngle - newStartAngle;
			}
			else
			{
				newStartAngle = angle - arcAngle;
				lastAngle -= arcAngle;

				while (newStartAngle < lastAngle)
				{
					newStartAngle += (float)(Math.PI * 2);
				}
				// Mirror case: newStart ≥ lastAngle, so this sweep is never positive.
				newSweepAngle = lastAngle - newStartAngle;
			}

			if (newSweepAngle != 0)
			{
				ok = true;
				startAngle = newStartAngle;
				sweepAngle = newSweepAngle;
			}
			return ok;
		}

		/// <summary>
		/// Keeps the start fixed and sets the sweep so the arc ends at the given absolute
		/// direction, without changing the sweep's sign. Unlike SetStartAngle, it reads no scratch
		/// point. Example: absolute start 0.5, positive sweep, pointer at 0.2: the pointer angle is
		/// raised to 0.2 + 2π ≈ 6.483, giving a sweep of about 5.983.
		/// </summary>
		private static bool SetSweepAngle(float angle, float startAngle, ref float sweepAngle, ref float arcAngle)
		{
			bool ok = false;
			float baseAngle = startAngle;
			float newSweepAngle = sweepAngle;

			while (angle > Math.PI)
			{
				angle = (float)(angle - Math.PI * 2);
			}
			while (angle < -Math.PI)
			{
				angle = (float)(angle + Math.PI * 2);
			}

			// The start is turned into an absolute direction, comparable with the pointer angle,
			// by adding the arc's Angle.
			baseAngle += arcAngle;
			baseAngle = IxtadorMath.NormalizeAngle(baseAngle);
			if (newSweepAngle >= 0)
			{
				// Whole turns are added until the target lies at or past the start, so a positive
				// sweep stays non-negative.
				while (angle < baseAngle)
				{
					angle += (float)(Math.PI * 2);
				}
				newSweepAngle = angle - baseAngle;
			}
			else
			{
				// Mirror for a negative sweep: whole turns are removed until the target lies at or
				// before the start.
				while (angle > baseAngle)
				{
					angle -= (float)(Math.PI * 2);
				}
				newSweepAngle = angle - baseAngle;
			}

			// A target exactly on the start would give a zero sweep and is rejected.
			if (newSweepAngle != 0)
			{
				ok = true;
				sweepAngle = newSweepAngle;
			}
			return ok;
		}

		/// <summary>
		/// Returns true unless the shape is an arc whose sweep goes beyond one full turn in either
		/// direction. A null or non-arc shape counts as fully editable.
		/// </summary>
		private static bool IsEditArcShape(IxtadorShape shape)
		{
			bool allEditEnabled = true;
			IxtadorEllipticalArc arc = shape as IxtadorEllipticalArc;

			if (arc != null)
			{
				float maxSweepAngle = (float)(Math.PI * 2);
				if (arc.SweepAngle < -maxSweepAngle || arc.SweepAngle > maxSweepAngle)
				{
					allEditEnabled = false;
				}
			}

			return allEditEnabled;
		}

		/// <summary>
		/// Moves the selected hotspots by the given displacement
		/// </summary>
		/// <param name="dx">Delta X</param>
		/// <param name="dy">Delta Y</param>
		/// <returns>Success status</returns>
		private bool MoveHotspots(float dx, float dy)
		{
			// Works on local copies of the geometry and writes them back only when the chosen edit
			// succeeds. The arc's Angle is never written here.
			bool result = false;
			if (this.IsShapeEditable(this.editingArc))
			{
				float radius = this.editingArc.Radius;
				float centerX = this.editingArc.CenterPoint.X;
				float centerY = this.editingArc.CenterPoint.Y;
				float startAngle = this.editingArc.StartAngle;
				float sweepAngle = this.editingArc.SweepAngle;
				float angle = this.editingArc.Angle;

				ArcEditingState hotspotSelectionMask = ArcEditingState.Normal;
				bool success;
				for (int i = 0; i < this.SelectedHotspots.Count; i++)
				{
					// Hotspot ids are ArcEditingState bit values, so OR-ing them gives one mask.
					// Example: center plus first end gives 1 | 2 = 3.
					hotspotSelectionMask |= (ArcEditingState)this.SelectedHotspots[i].Id;
				}

				success = false;
				// add displacement (dx, dy) to center if selected
				if (((int)hotspotSelectionMask & (int)ArcEditingState.CenterDrag) > 0)
				{
					centerX += dx;
					centerY += dy;

					success = true;
				}
				else
				{
					// The scratch points are refreshed from the local copies before one of them is
					// displaced.
					firstPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle)), (float)(centerY + radius * Math.Sin(startAngle + angle)));
					secondPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle + sweepAngle)), (float)(centerY + radius * Math.Sin(startAngle + angle + sweepAngle)));
					thirdPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle + sweepAngle / 2f)), (float)(centerY + radius * Math.Sin(startAngle + angle + sweepAngle / 2f)));

					//move start point selected
					if ((hotspotSelectionMask ^ ArcEditingState.FirstPointDrag) == 0)
					{
						firstPoint.Offset(dx, dy);
						success = SetThreePointArc(secondPoint, thirdPoint, firstPoint, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
					}
					//move end point selected
					else if ((hotspotSelectionMask ^ ArcEditingState.LastPointDrag) == 0)
					{
						secondPoint.Offset(dx, dy);
						success = SetFirstPointArc(firstPoint, thirdPoint, secondPoint, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
					}
					//move middle point selected
					else if ((hotspotSelectionMask ^ ArcEditingState.MidPointDrag) == 0)
					{
						thirdPoint.Offset(dx, dy);
						success = SetSecondPointArc(firstPoint, secondPoint, thirdPoint, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
					}
					//move start angle handle selected
					else if ((hotspotSelectionMask ^ ArcEditingState.StartAngleHotspotDrag) == 0)
					{
						// The displaced first end's direction from the center becomes the new
						// start. SetStartAngle reads the secondPoint set just above.
						float newAngle = (float)Math.Atan2(firstPoint.Y + dy - centerY, firstPoint.X + dx - centerX);
						success = this.SetStartAngle(newAngle, ref startAngle, ref sweepAngle, ref angle);
					}
					//move end angle handle selected
					else if ((hotspotSelectionMask ^ ArcEditingState.EndAngleHotspotDrag) == 0)
					{
						// Same idea for the last end, with the start kept fixed.
						success = ArcEditingAction.SetSweepAngle((float)Math.Atan2(secondPoint.Y + dy - centerY, secondPoint.X + dx - centerX), startAngle, ref sweepAngle, ref angle);
					}
					//move radius hotspot handle selected
					else if ((hotspotSelectionMask ^ ArcEditingState.RadiusHotspotDrag) == 0)
					{
						thirdPoint.Offset(dx, dy);
						// The midpoint moved by the delta sets the new radius as its distance from
						// the stored center. The center and angles stay.
						radius = IxtadorMath.PointDistance(this.editingArc.CenterPoint, thirdPoint);
						success = true;
					}
				}

				if (success)
				{
					// Only these five values are written. No invalidation or notification happens
					// here, so callers must arrange the redraw.
					this.editingArc.Radius = radius;
					this.editingArc.CenterPoint.X = centerX;
					this.editingArc.CenterPoint.Y = centerY;
					this.editingArc.StartAngle = startAngle;
					this.editingArc.SweepAngle = sweepAngle;
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Runs MoveHotspots and, only if it changed the arc, appends one command built from a
		/// prior clone. Issuing an undo token is left to whoever owns the list.
		/// </summary>
		public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
		{
			IxtadorShape oldShape = this.editingArc.Clone();
			if (this.MoveHotspots(dx, dy))
			{
				ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
				undoCommands.Add(updateShape);
			}
		}

		/// <summary>
		/// Same move, with no undo recording.
		/// </summary>
		public override void MoveSelectedHotspots(float dx, float dy)
		{
			this.MoveHotspots(dx, dy);
		}

		/// <summary>
		/// Toggles the first hotspot hit at (x, y), tested in this order: center, first end, last
		/// end, midpoint, start angle, end angle, radius. The end, midpoint and angle handles count
		/// only when allEditsEnabled is true.
		/// </summary>
		public override bool ToggleHotspotsSelections(float x, float y)
		{
			bool success = false;
			if (this.IsShapeEditable(this.editingArc))
			{
				if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.CenterDrag)))
				{
					this.ToggleHotspot((int)ArcEditingState.CenterDrag);
					success = true;
				}
				else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.FirstPointDrag)) && this.allEditsEnabled)
				{
					this.ToggleHotspot((int)ArcEditingState.FirstPointDrag);
					success = true;
				}
				else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.LastPointDrag)) && this.allEditsEnabled)
				{
					this.ToggleHotspot((int)ArcEditingState.LastPointDrag);
					success = true;
				}
				else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.MidPointDrag)) && this.allEditsEnabled)
				{
					this.ToggleHotspot((int)ArcEditingState.MidPointDrag);
					success = true;
				}
				else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.StartAngleHotspotDrag)) && this.allEditsEnabled)
				{
					this.ToggleHotspot((int)ArcEditingState.StartAngleHotspotDrag);
					success = true;
				}
				else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.EndAngleHotspotDrag)) && this.allEditsEnabled)
				{
					this.ToggleHotspot((int)ArcEditingState.EndAngleHotspotDrag);
					success = true;
				}
				else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.RadiusHotspotDrag)))
				{
					this.ToggleHotspot((int)ArcEditingState.RadiusHotspotDrag);
					success = true;
				}

				// Entries are removed from the end of the list until at most one remains selected.
				while (this.SelectedHotspotCount > 1)
				{
					this.SelectedHotspots.RemoveAt(this.SelectedHotspots.Count - 1);
				}
			}

			return success;
		}

		/// <summary>
		/// Selection hit test for the first click of a multi-shape edit. Null arguments throw, and
		/// a non-editable arc returns false.
		/// </summary>
		public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(nameof(mouseEventArgs));
			}

			bool success = false;
			if (this.IsShapeEditable(this.editingArc))
			{
				// With no selection, the first hotspot hit, in the same order as
				// ToggleHotspotsSelections, is added.
				if (this.SelectedHotspots.Count == 0)
				{
					if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.CenterDrag)))
					{
						this.AddHotspot((int)ArcEditingState.CenterDrag);
						success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.FirstPointDrag)) && this.allEditsEnabled)
					{
						this.AddHotspot((int)ArcEditingState.FirstPointDrag);
						success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.LastPointDrag)) && this.allEditsEnabled)
					{
						this.AddHotspot((int)ArcEditingState.LastPointDrag);
						success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.MidPointDrag)) && this.allEditsEnabled)
					{
						this.AddHotspot((int)ArcEditingState.MidPointDrag);
						success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.StartAngleHotspotDrag)) && this.allEditsEnabled)
					{
						this.AddHotspot((int)ArcEditingState.StartAngleHotspotDrag);
						success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.EndAngleHotspotDrag)) && this.allEditsEnabled)
					{
						this.AddHotspot((int)ArcEditingState.EndAngleHotspotDrag);
						success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.RadiusHotspotDrag)))
					{
						this.AddHotspot((int)ArcEditingState.RadiusHotspotDrag);
						success = true;
					}

					while (this.SelectedHotspotCount > 1)
					{
						this.SelectedHotspots.RemoveAt(this.SelectedHotspots.Count - 1);
					}
				}
				else if (this.SelectedHotspots.Count == 1)
				{
					// With exactly one selected, nothing changes. The result is true only if the
					// first hit is that same hotspot; with more than one selected, the result is
					// false.
					if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.CenterDrag)))
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.CenterDrag)
							success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.FirstPointDrag)) && this.allEditsEnabled)
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.FirstPointDrag)
							success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.LastPointDrag)) && this.allEditsEnabled)
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.LastPointDrag)
							success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.MidPointDrag)) && this.allEditsEnabled)
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.MidPointDrag)
							success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.StartAngleHotspotDrag)) && this.allEditsEnabled)
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.StartAngleHotspotDrag)
							success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.EndAngleHotspotDrag)) && this.allEditsEnabled)
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.EndAngleHotspotDrag)
							success = true;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.RadiusHotspotDrag)))
					{
						if (this.SelectedHotspots[0].Id == (int)ArcEditingState.RadiusHotspotDrag)
							success = true;
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Draws what MoveHotspots would do for (dx, dy), using local copies so the arc itself is
		/// unchanged. The mask rules match MoveHotspots. The Set helpers' return values are
		/// ignored: when one fails, its ref values keep the current geometry and the arc is drawn
		/// as it is. Handles are still drawn at their stored positions.
		/// </summary>
		public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
		{
			float tempX, tempY;

			float radius = this.editingArc.Radius;
			float centerX = this.editingArc.CenterPoint.X;
			float centerY = this.editingArc.CenterPoint.Y;
			float startAngle = this.editingArc.StartAngle;
			float sweepAngle = this.editingArc.SweepAngle;
			float angle = this.editingArc.Angle;

			ArcEditingState hotspotSelectionMask = ArcEditingState.Normal;
			for (int i = 0; i < this.SelectedHotspots.Count; i++)
			{
				hotspotSelectionMask |= (ArcEditingState)this.SelectedHotspots[i].Id;
			}

			// With no selection, the arc and handles are drawn unchanged.
			if (hotspotSelectionMask == 0)
			{
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
				graphics.DrawEllipticalArc(centerX, centerY, radius, 1f, angle, startAngle, sweepAngle);
				this.DrawHotspots(graphics);
				return;
			}

			// add displacement (dx, dy) to center if selected
			if (((int)hotspotSelectionMask & (int)ArcEditingState.CenterDrag) > 0)
			{
				centerX += dx;
				centerY += dy;
			}
			else
			{
				// The scratch points are refreshed before one of them is displaced, exactly as in
				// MoveHotspots.
				firstPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle)), (float)(centerY + radius * Math.Sin(startAngle + angle)));
				secondPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle + sweepAngle)), (float)(centerY + radius * Math.Sin(startAngle + angle + sweepAngle)));
				thirdPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle + sweepAngle / 2f)), (float)(centerY + radius * Math.Sin(startAngle + angle + sweepAngle / 2f)));

				// drag start point
				if ((hotspotSelectionMask ^ ArcEditingState.FirstPointDrag) == 0)
				{
					this.firstPoint.Offset(dx, dy);
					ArcEditingAction.SetThreePointArc(secondPoint, thirdPoint, firstPoint, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
				}
				// drag end point
				else if ((hotspotSelectionMask ^ ArcEditingState.LastPointDrag) == 0)
				{
					this.secondPoint.Offset(dx, dy);
					ArcEditingAction.SetFirstPointArc(firstPoint, thirdPoint, secondPoint, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
				}
				// drag middle point
				else if ((hotspotSelectionMask ^ ArcEditingState.MidPointDrag) == 0)
				{
					this.thirdPoint.Offset(dx, dy);
					ArcEditingAction.SetSecondPointArc(firstPoint, secondPoint, thirdPoint, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
				}
				// drag start angle pivot
				else if ((hotspotSelectionMask ^ ArcEditingState.StartAngleHotspotDrag) == 0)
				{
					float newAngle = (float)Math.Atan2(this.firstPoint.Y + dy - centerY, this.firstPoint.X + dx - centerX);
					this.SetStartAngle(newAngle, ref startAngle, ref sweepAngle, ref angle);
					tempX = centerX + (float)(radius * Math.Cos(startAngle + angle));
					tempY = centerY + (float)(radius * Math.Sin(startAngle + angle));

					// For angle handles, a line from the center to the new end is drawn as a
					// guide.
					graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
					graphics.DrawLine(centerX, centerY, tempX, tempY);
				}
				// drag end angle pivot
				else if ((hotspotSelectionMask ^ ArcEditingState.EndAngleHotspotDrag) == 0)
				{
					ArcEditingAction.SetSweepAngle((float)Math.Atan2(this.secondPoint.Y + dy - centerY, this.secondPoint.X + dx - centerX), startAngle, ref sweepAngle, ref angle);
					tempX = centerX + (float)(radius * Math.Cos(startAngle + angle + sweepAngle));
					tempY = centerY + (float)(radius * Math.Sin(startAngle + angle + sweepAngle));

					graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
					graphics.DrawLine(centerX, centerY, tempX, tempY);
				}
				else if ((hotspotSelectionMask ^ ArcEditingState.RadiusHotspotDrag) == 0)
				{
					this.thirdPoint.Offset(dx, dy);

					// The new radius is measured from the stored center, as in MoveHotspots.
					radius = IxtadorMath.PointDistance(this.editingArc.CenterPoint, this.thirdPoint);
				}
			}

			graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
			graphics.DrawEllipticalArc(centerX, centerY, radius, 1f, angle, startAngle, sweepAngle);
			this.DrawHotspots(graphics);
		}

		/// <summary>
		/// Highlights each selected hotspot by testing every bit of the mask on its own, unlike the
		/// single-selection rule in MoveHotspots. Shapes and positions match DrawHotspots,
		/// including the 1.4 factor on the radius arrow.
		/// </summary>
		public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
		{
			int hotspotsPenId = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
			float halfHotspotLength = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
			float angularDisplacement = this.GetAngularDisplacement();
			float alpha, centerX, centerY;
			IxtadorPoint hotspot = null;

			ArcEditingState hotspotSelectionMask = ArcEditingState.Normal;
			for (int i = 0; i < this.SelectedHotspots.Count; i++)
			{
				hotspotSelectionMask |= (ArcEditingState)this.SelectedHotspots[i].Id;
			}

			if (((int)hotspotSelectionMask & (int)ArcEditingState.CenterDrag) > 0)
			{
				hotspot = this.GetHotspotLocation(ArcEditingState.CenterDrag);
				graphics.DrawHotspot(hotspot.X, hotspot.Y, halfHotspotLength, hotspotsPenId);
			}

			if (((int)hotspotSelectionMask & (int)ArcEditingState.FirstPointDrag) > 0)
			{
				hotspot = this.GetHotspotLocation(ArcEditingState.FirstPointDrag);
				graphics.DrawHotspot(hotspot.X, hotspot.Y, halfHotspotLength, hotspotsPenId);
			}

			if (((int)hotspotSelectionMask & (int)ArcEditingState.LastPointDrag) > 0)
			{
				hotspot = this.GetHotspotLocation(ArcEditingState.LastPointDrag);
				graphics.DrawHotspot(hotspot.X, hotspot.Y, halfHotspotLength, hotspotsPenId);
			}

			if (((int)hotspotSelectionMask & (int)ArcEditingState.MidPointDrag) > 0)
			{
				hotspot = this.GetHotspotLocation(ArcEditingState.MidPointDrag);
				graphics.DrawHotspot(hotspot.X, hotspot.Y, halfHotspotLength, hotspotsPenId);
			}

			// draw triangle shape for start angle handle
			if (((int)hotspotSelectionMask & (int)ArcEditingState.StartAngleHotspotDrag) > 0)
			{
				// Same position and tangent rule as the start handle in DrawHotspots.
				alpha = this.editingArc.SweepAngle < 0.0f ? this.editingArc.StartAngle + this.editingArc.Angle + angularDisplacement : this.editingArc.StartAngle + this.editingArc.Angle - angularDisplacement;
				centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha));
				centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha));

				alpha = this.editingArc.SweepAngle < 0.0f ? alpha + (float)(Math.PI / 2) : alpha - (float)(Math.PI / 2);
				graphics.DrawHotspotArrow(centerX, centerY, alpha, halfHotspotLength, hotspotsPenId);
			}

			// draw triangle shape for end angle handle
			if (((int)hotspotSelectionMask & (int)ArcEditingState.EndAngleHotspotDrag) > 0)
			{
				alpha = this.editingArc.SweepAngle < 0.0f ? this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle - angularDisplacement : this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle + angularDisplacement;
				centerX = (float)(this.editingArc.CenterPoint.X + this.editingArc.Radius * Math.Cos(alpha));
				centerY = (float)(this.editingArc.CenterPoint.Y + this.editingArc.Radius * Math.Sin(alpha));

				alpha = this.editingArc.SweepAngle < 0.0f ? alpha - (float)(Math.PI / 2) : alpha + (float)(Math.PI / 2);
				graphics.DrawHotspotArrow(centerX, centerY, alpha, halfHotspotLength, hotspotsPenId);
			}

			// draw triangle shape for radius handle
			if (((int)hotspotSelectionMask & (int)ArcEditingState.RadiusHotspotDrag) > 0)
			{
				float radius = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) * 1.4f + this.editingArc.Radius;
				alpha = this.editingArc.StartAngle + this.editingArc.Angle + this.editingArc.SweepAngle / 2;
				centerX = (float)(this.editingArc.CenterPoint.X + radius * Math.Cos(alpha));
				centerY = (float)(this.editingArc.CenterPoint.Y + radius * Math.Sin(alpha));

				graphics.DrawHotspotArrow(centerX, centerY, alpha, halfHotspotLength, hotspotsPenId);
			}
		}

		/// <summary>
		/// The arc is hit when its shortest distance to the point is within the selection pixel
		/// distance, converted to world units.
		/// </summary>
		public override bool OnShape(float x, float y)
		{
			return this.editingArc.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance);
		}

		/// <summary>
		/// Returns true when any of the seven hotspots is under the point. Unlike the selection and
		/// press paths, it ignores allEditsEnabled. MouseMove uses it to keep the move cursor off
		/// the handles.
		/// </summary>
		public override bool OnHotspots(float x, float y)
		{
			bool onHotspot = false;
			if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.CenterDrag)))
			{
				onHotspot = true;
			}
			else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.FirstPointDrag)))
			{
				onHotspot = true;
			}
			else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.LastPointDrag)))
			{
				onHotspot = true;
			}
			else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.MidPointDrag)))
			{
				onHotspot = true;
			}
			else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.StartAngleHotspotDrag)))
			{
				onHotspot = true;
			}
			else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.EndAngleHotspotDrag)))
			{
				onHotspot = true;
			}
			else if (this.OnHotspot(x, y, this.GetHotspotLocation(ArcEditingState.RadiusHotspotDrag)))
			{
				onHotspot = true;
			}

			return onHotspot;
		}

		/// <summary>
		/// Translates the arc and appends one undo command. The token and the redraw are left to
		/// the caller.
		/// </summary>
		public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
		{
			IxtadorShape oldShape;
			if (this.IsShapeEditable(this.editingArc))
			{
				oldShape = this.editingArc.Clone();
				this.editingArc.Move(dx, dy);

				ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
				undoCommands.Add(updateShape);
			}
		}

		/// <summary>
		/// Preview of MoveShape: only the center is offset, and radius, minor radius and angles are
		/// kept.
		/// </summary>
		public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
		{
			if (this.IsShapeEditable(this.editingArc))
			{
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
				graphics.DrawEllipticalArc((this.editingArc.CenterPoint.X + dx), (this.editingArc.CenterPoint.Y + dy), this.editingArc.Radius, this.editingArc.MinorRadius, this.editingArc.Angle, this.editingArc.StartAngle, this.editingArc.SweepAngle);
			}
		}

		/// <summary>
		/// Finishes a rotation driven by the base class: the arc is rotated about its center by the
		/// final angle and recorded under its own token. The clone is taken before Rotate, so undo
		/// restores the unrotated arc.
		/// </summary>
		protected override void RotationCompleted(float rotationAngle)
		{
			state = ArcEditingState.Landed;
			ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32205));
			IxtadorShape oldShape = this.editingArc.Clone();
			this.editingArc.Rotate(rotationAngle, this.RotationRefPoint);

			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			this.editingArc.InvalidateShape();
			this.IActionReceiver.ShapePropertyChanged(this.editingArc);

			ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
			actionToken.AddCommand(updateShape);
			this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
		}

		/// <summary>
		/// Rotation preview. The center is rotated about the reference point with x' = (x − rx)cosθ
		/// − (y − ry)sinθ + rx and the matching y', and the arc's Angle grows by θ. Start and sweep
		/// stay relative to Angle, so they need no change. Example: center (2,0) turned π/2 about
		/// (0,0) lands at (0,2).
		/// </summary>
		public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
		{
			int changedPenId = this.IActionReceiver.Environment.EditingShapeColor;
			float cosAngle = (float)Math.Cos(rotationAngle);
			float sinAngle = (float)Math.Sin(rotationAngle);
			float x = this.editingArc.CenterPoint.X;
			float y = this.editingArc.CenterPoint.Y;
			float translationX = x * cosAngle - y * sinAngle + rotationRefPoint.X * (1 - cosAngle) + rotationRefPoint.Y * sinAngle;
			float translationY = y * cosAngle + x * sinAngle + rotationRefPoint.Y * (1 - cosAngle) - rotationRefPoint.X * sinAngle;

			graphics.SetDrawingColor(changedPenId);
			graphics.DrawEllipticalArc(translationX, translationY, this.editingArc.Radius, this.editingArc.MinorRadius, this.editingArc.Angle + rotationAngle, this.editingArc.StartAngle, this.editingArc.SweepAngle);
		}

		/// <summary>
		/// Rotates the arc and appends an undo command only when it is editable.
		/// </summary>
		public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
		{
			if (this.IsShapeEditable(this.editingArc))
			{
				if (this.ShapeRotatable)
				{
					IxtadorShape oldShape = this.editingArc.Clone();

					this.editingArc.Rotate(rotationAngle, rotationRefPoint);
					ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
					undoCommands.Add(updateShape);
				}
			}
		}

		/// <summary>
		/// Paints according to the state. Every state other than Normal, Landed and
		/// GluePointSelected draws a preview from the active getter, computed on local copies; the
		/// arc itself changes only in the completion handlers.
		/// </summary>
		public override void Draw(IShapeDraw graphics)
		{
			if (this.state == ArcEditingState.Normal || this.state == ArcEditingState.Landed)
			{
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
				graphics.DrawEllipticalArc(this.editingArc);
				this.DrawHotspots(graphics);
				this.DrawRotationSupportedHotspots(graphics, false);
				this.DrawEditingShapeBoundary(graphics, this.editingArc);
				return;
			}

			// During a rotation grab, only the active rotation handles are drawn.
			if (this.state == ArcEditingState.GluePointSelected)
			{
				this.DrawRotationSupportedHotspots(graphics, true);
				return;
			}

			float tempX, tempY;

			float radius = this.editingArc.Radius;
			float centerX = this.editingArc.CenterPoint.X;
			float centerY = this.editingArc.CenterPoint.Y;
			float startAngle = this.editingArc.StartAngle;
			float sweepAngle = this.editingArc.SweepAngle;
			float angle = this.editingArc.Angle;

			// The scratch points are refreshed from the stored arc on every paint. The preview
			// therefore always builds from the unedited geometry, and SetStartAngle sees the
			// current last end.
			firstPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle)), (float)(centerY + radius * Math.Sin(startAngle + angle)));
			secondPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle + sweepAngle)), (float)(centerY + radius * Math.Sin(startAngle + angle + sweepAngle)));
			thirdPoint.SetLocation((float)(centerX + radius * Math.Cos(startAngle + angle + sweepAngle / 2f)), (float)(centerY + radius * Math.Sin(startAngle + angle + sweepAngle / 2f)));

			if (this.state == ArcEditingState.CenterDrag)
			{
				// A center drag shows the arc at the pointer, with radius and angles unchanged.
				centerX = this.pointGetter.Point.X;
				centerY = this.pointGetter.Point.Y;
			}
			else if (this.state == ArcEditingState.FirstPointDrag)
			{
				ArcEditingAction.SetThreePointArc(this.secondPoint, this.thirdPoint, this.pointGetter.Point, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
			}
			else if (this.state == ArcEditingState.LastPointDrag)
			{
				ArcEditingAction.SetFirstPointArc(this.firstPoint, this.thirdPoint, this.pointGetter.Point, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
			}
			else if (this.state == ArcEditingState.MidPointDrag)
			{
				ArcEditingAction.SetSecondPointArc(this.firstPoint, this.secondPoint, this.pointGetter.Point, ref centerX, ref centerY, ref radius, ref startAngle, ref sweepAngle, ref angle);
			}
			else if (this.state == ArcEditingState.StartAngleHotspotDrag)
			{
				this.SetStartAngle(this.angleGetter.AcquiredAngle, ref startAngle, ref sweepAngle, ref angle);
				// The flip is applied exactly as in HandleAngleObtained, so the preview matches
				// the result that will be committed.
				if (this.flipAngleDirection)
				{
					if (sweepAngle >= 0)
					{
						sweepAngle -= (float)(Math.PI * 2);
					}
					else
					{
						sweepAngle += (float)(Math.PI * 2);
					}
				}

				// A guide line from the center to the moving end shows the direction being set.
				tempX = centerX + (float)(radius * Math.Cos(startAngle + angle));
				tempY = centerY + (float)(radius * Math.Sin(startAngle + angle));
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
				graphics.DrawLine(centerX, centerY, tempX, tempY);
			}
			else if (this.state == ArcEditingState.EndAngleHotspotDrag)
			{
				ArcEditingAction.SetSweepAngle(this.angleGetter.AcquiredAngle, startAngle, ref sweepAngle, ref angle);
				if (this.flipAngleDirection)
				{
					if (sweepAngle >= 0)
					{
						sweepAngle -= (float)(Math.PI * 2);
					}
					else
					{
						sweepAngle += (float)(Math.PI * 2);
					}
				}

				tempX = centerX + (float)(radius * Math.Cos(startAngle + angle + sweepAngle));
				tempY = centerY + (float)(radius * Math.Sin(startAngle + angle + sweepAngle));
				graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
				graphics.DrawLine(centerX, centerY, tempX, tempY);
			}
			else if (this.state == ArcEditingState.RadiusHotspotDrag)
			{
				// The radius preview is measured from the unchanged center.
				radius = IxtadorMath.PointDistance(this.editingArc.CenterPoint, this.pointGetter.Point);
			}
			else if (this.state == ArcEditingState.DragDelta)
			{
				// DragDelta previews a translation by the pointer's travel since the press.
				centerX += this.dragCurrentPoint.X - this.dragStartPoint.X;
				centerY += this.dragCurrentPoint.Y - this.dragStartPoint.Y;
			}

			graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

			graphics.DrawEllipticalArc(centerX, centerY, radius, 1f, angle, startAngle, sweepAngle);

			this.DrawHotspots(graphics);
		}

		/// <summary>
		/// Adds no arc-specific entries.
		/// </summary>
		public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
			base.AppendToContextMenu(menus);
		}

		/// <summary>
		/// Escape cancels any active drag: it ends the child getter, signals a canceled completion,
		/// and in every state returns to Normal with the selecting cursor. Shift toggles
		/// flipAngleDirection. Because MouseDown resets that flag when an angle drag starts, Shift
		/// only matters during such a drag. Null arguments throw.
		/// </summary>
		public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException(nameof(keyEventArgs));
			}

			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				if (this.state == ArcEditingState.StartAngleHotspotDrag || this.state == ArcEditingState.EndAngleHotspotDrag)
				{
					this.angleGetter.Terminate();
					this.PerformActionCompleted(new ActionResultEventArgs(true));
					keyEventArgs.Handled = true;
				}
				else if (this.state == ArcEditingState.FirstPointDrag || this.state == ArcEditingState.LastPointDrag || this.state == ArcEditingState.CenterDrag || this.state == ArcEditingState.MidPointDrag || this.state == ArcEditingState.RadiusHotspotDrag)
				{
					this.pointGetter.Terminate();
					this.PerformActionCompleted(new ActionResultEventArgs(true));
					keyEventArgs.Handled = true;
				}
				else if (this.state == ArcEditingState.DragDelta)
				{
					this.PerformActionCompleted(new ActionResultEventArgs(true));
					keyEventArgs.Handled = true;
				}

				// Reached on Escape in any state, including Landed, so the next press starts from
				// Normal.
				this.state = ArcEditingState.Normal;
				this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
				this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
				return;
			}
			else if (keyEventArgs.KeyCode == Keys.ShiftKey)
			{
				this.flipAngleDirection = !this.flipAngleDirection;
				this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
				keyEventArgs.Handled = true;
				return;
			}

			// Remaining keys are offered to Nudge, which the base class provides.
			if (this.Nudge(keyEventArgs, this.editingArc) == true)
			{
				return;
			}
		}

		public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{ }

		/// <summary>
		/// Only a left press on an editable arc in Normal can start an interaction. Hit tests run
		/// rotation grab first, then center, first end, start-angle handle, last end, end-angle
		/// handle, midpoint, radius handle and finally the arc body; the first hit sets the state.
		/// This order differs from OnHotspots, so overlapping handles resolve by it.
		/// </summary>
		public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(nameof(mouseEventArgs));
			}

			IxtadorPoint startingGluePoint = null;

			if (this.IsShapeEditable(this.editingArc) && mouseEventArgs.Button == MouseButtons.Left)
			{
				if (this.state == ArcEditingState.Normal)
				{
					if (this.CanRotate(mouseEventArgs))
					{
						this.state = ArcEditingState.GluePointSelected;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.CenterDrag)))
					{
						this.state = ArcEditingState.CenterDrag;
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.CenterDrag);
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.FirstPointDrag)) && this.allEditsEnabled)
					{
						this.state = ArcEditingState.FirstPointDrag;
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.FirstPointDrag);
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.StartAngleHotspotDrag)) && this.allEditsEnabled)
					{
						this.state = ArcEditingState.StartAngleHotspotDrag;
						// The cursor is placed on the first end itself, not on the offset handle,
						// and the flip is cleared for the new drag.
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.FirstPointDrag);
						this.flipAngleDirection = false;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.LastPointDrag)) && this.allEditsEnabled)
					{
						this.state = ArcEditingState.LastPointDrag;
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.LastPointDrag);
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.EndAngleHotspotDrag)) && this.allEditsEnabled)
					{
						this.state = ArcEditingState.EndAngleHotspotDrag;
						// Same for the end-angle drag: the cursor goes to the last end, and the
						// flip is cleared.
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.LastPointDrag);
						this.flipAngleDirection = false;
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.MidPointDrag)) && this.allEditsEnabled)
					{
						this.state = ArcEditingState.MidPointDrag;
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.MidPointDrag);
					}
					else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetHotspotLocation(ArcEditingState.RadiusHotspotDrag)))
					{
						this.state = ArcEditingState.RadiusHotspotDrag;
						// The radius drag places the cursor on the midpoint on the arc, not on the
						// outer handle.
						startingGluePoint = this.GetHotspotLocation(ArcEditingState.MidPointDrag);
					}
					else if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
					{
						this.state = ArcEditingState.DragDelta;
						// Body drag: both points start at the press, and MouseMove updates the
						// current one.
						this.dragStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
						this.dragCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
					}
					else
					{
						this.state = ArcEditingState.Normal;
					}

					// Only hotspot drags get a cursor warp and a getter. startingGluePoint is
					// non-null in exactly these states.
					if (this.state != ArcEditingState.Normal && this.state != ArcEditingState.DragDelta && this.state != ArcEditingState.GluePointSelected)
					{
						this.IActionReceiver.SetCursorPosition(startingGluePoint.X, startingGluePoint.Y);

						switch (this.state)
						{
							case ArcEditingState.StartAngleHotspotDrag:
								{
									IxtadorPoint lastPoint = new IxtadorPoint(this.editingArc.CenterPoint.X, this.editingArc.CenterPoint.Y);

									this.angleGetter = this.IActionReceiver.CreateAngleGettingAction();
									this.angleGetter.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.HandleAngleObtained);
									this.IActionReceiver.PushAction(this.angleGetter);
									// The getter receives the center and a point one unit along +X
									// as its two reference points. Its completion goes to
									// HandleAngleObtained.
									this.angleGetter.Initialize(this.IActionReceiver, lastPoint, new IxtadorPoint(lastPoint.X + 1, lastPoint.Y));
								}
								break;

							case ArcEditingState.EndAngleHotspotDrag:
								{
									IxtadorPoint lastPoint = new IxtadorPoint(this.editingArc.CenterPoint.X, this.editingArc.CenterPoint.Y);

									this.angleGetter = this.IActionReceiver.CreateAngleGettingAction();
									this.angleGetter.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.HandleAngleObtained);
									this.IActionReceiver.PushAction(this.angleGetter);
									this.angleGetter.Initialize(this.IActionReceiver, lastPoint, new IxtadorPoint(lastPoint.X + 1, lastPoint.Y));
								}
								break;

							default:
								this.pointGetter = this.IActionReceiver.CreatePointGettingAction();
								this.pointGetter.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.HandleHotspotPointObtained);
								this.IActionReceiver.PushAction(this.pointGetter);
								// The point getter starts at the center.
								// HandleHotspotPointObtained commits its result.
								this.pointGetter.Initialize(this.IActionReceiver, new IxtadorPoint(this.editingArc.CenterPoint));
								break;
						}
					}
				}

				// Any qualifying press that leaves the state other than Normal is marked handled.
				// In Landed, a left press starts nothing but is still consumed.
				mouseEventArgs.Handled = this.state != ArcEditingState.Normal;
			}
			else if (this.state == ArcEditingState.Landed)
			{
				// Reached for other buttons or a non-editable arc. After a committed edit, such a
				// press returns to Normal and is consumed.
				this.state = ArcEditingState.Normal;
				mouseEventArgs.Handled = true;
			}

			// The base class sees every press after the arc-specific handling.
			base.MouseDown(mouseEventArgs);
		}

		/// <summary>
		/// On every move, tracks the body drag, picks the cursor and repaints the action layer so
		/// the preview follows the pointer. Null arguments throw.
		/// </summary>
		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(nameof(mouseEventArgs));
			}

			if (this.state == ArcEditingState.DragDelta)
			{
				this.dragCurrentPoint.SetLocation(mouseEventArgs.X, mouseEventArgs.Y);
			}

			// && binds tighter than ||. The move cursor shows while dragging the body, or when
			// editing is allowed, the state is Normal and the pointer is on the arc but not on a
			// hotspot.
			if (this.IActionReceiver.Environment.AllowEditing && this.state == ArcEditingState.Normal && (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)) || this.state == ArcEditingState.DragDelta)
			{
				this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
			}
			else
			{
				this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
			}

			mouseEventArgs.Handled = true;

			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Commits a body drag, recorded under its own token. Hotspot drags are not committed here
		/// but by the getters' completion handlers. Null arguments throw.
		/// </summary>
		public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(nameof(mouseEventArgs));
			}
			if (this.state == ArcEditingState.DragDelta)
			{
				this.state = ArcEditingState.Normal;

				// The translation uses the release position rather than the last tracked move, so
				// the result matches where the button came up.
				float dx = mouseEventArgs.X - this.dragStartPoint.X;
				float dy = mouseEventArgs.Y - this.dragStartPoint.Y;

				IxtadorShape oldShape = this.editingArc.Clone();
				ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32234));

				this.editingArc.Move(dx, dy);

				this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				this.editingArc.InvalidateShape();
				this.IActionReceiver.ShapePropertyChanged(this.editingArc);

				ICommand updateShape = this.CreateShapePropertyChangedCmd(oldShape, this.editingArc);
				actionToken.AddCommand(updateShape);
				this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
			}
		}

		public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// Ends whichever getter is active, returns to Normal, reports completion and repaints the
		/// shape layers.
		/// </summary>
		public override void Terminate()
		{
			if (this.state == ArcEditingState.StartAngleHotspotDrag || this.state == ArcEditingState.EndAngleHotspotDrag)
			{
				this.angleGetter.Terminate();
			}
			else if (this.state == ArcEditingState.FirstPointDrag || this.state == ArcEditingState.LastPointDrag || this.state == ArcEditingState.CenterDrag || this.state == ArcEditingState.MidPointDrag || this.state == ArcEditingState.RadiusHotspotDrag)
			{
				this.pointGetter.Terminate();
			}

			this.state = ArcEditingState.Normal;

			this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
			this.PerformActionCompleted(new ActionResultEventArgs(true, false));
			this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
			this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}

		/// <summary>
		/// Each hotspot state is a distinct bit. The same numbers therefore serve as hotspot ids
		/// and as mask bits in MoveHotspots, DrawMultipleEditing and DrawMultipleSelectedHotspots.
		/// </summary>
		private enum ArcEditingState
		{
			Normal = 0,
			CenterDrag = 1,
			FirstPointDrag = 2,
			StartAngleHotspotDrag = 4,
			LastPointDrag = 8,
			EndAngleHotspotDrag = 16,
			MidPointDrag = 32,
			RadiusHotspotDrag = 64,
			DragDelta = 128,
			Landed = 256,
			/// <summary>
			/// 257 equals Landed | CenterDrag. This class compares it only by equality and never
			/// uses it as a hotspot id.
			/// </summary>
			GluePointSelected = 257
		}
	}
}

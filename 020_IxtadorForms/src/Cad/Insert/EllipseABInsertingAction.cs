/*
 * Builds a full ellipse from the two ends of its major axis and then a minor semi-axis length, as
 * a three-stage interactive action. Each stage is handed to a child getter action that the
 * receiver creates and is added to the receiver. That child's ActionCompleted handler removes it,
 * creates the next child and advances step. Draw reads the live values of whichever child is
 * current to preview either a circle on the axis or the rotated ellipse. Accepting the last length
 * adds and selects the ellipse under one undo/redo token. Escape or Terminate stops the current
 * child and raises ActionCompleted with a true argument.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
	public class EllipseABInsertingAction : IAction
	{
		/// <summary>
		/// Stages in the order they run; Draw, KeyDown and Terminate switch on this value to find
		/// the child that is live.
		/// </summary>
		private enum Step
		{
			FirstPoint,
			SecondPoint,
			MinorAxis,
			Done
		}

		private IActionReceiver receiver;

		/// <summary>
		/// Holds the first axis end; it stays referenced after its stage ends because later stages
		/// and Draw read its Point.
		/// </summary>
		private PointGettingAction pointGetting;

		/// <summary>
		/// Measured from the first point; its AcquiredLength is the whole major axis, so every use
		/// halves it to get the radius.
		/// </summary>
		private LengthAndAngleGettingAction axisGetting;

		/// <summary>
		/// Its AcquiredLength is used directly as the minor semi-axis, measured from the axis
		/// midpoint.
		/// </summary>
		private LengthGettingAction minorAxisGetting;

		private Step step;

		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		public void Draw(IShapeDraw graphics)
		{
			int lineColor = this.receiver.Environment.InsertingShapeColor;
			// Axis stage preview: a circle whose diameter is the dragged axis, e.g. first point
			// (0,0) and cursor (10,0) give center (5,0) and radius 5.
			if (this.step == Step.SecondPoint)
			{
				graphics.SetDrawingColor(lineColor);
				IxtadorPoint firstPoint = new IxtadorPoint(this.pointGetting.Point);
				IxtadorPoint endPoint = new IxtadorPoint(this.axisGetting.AcquiredPoint);
				float radius = this.axisGetting.AcquiredLength / 2f;
				IxtadorPoint center = IxtadorPoint.MidPoint(firstPoint, endPoint);
				graphics.DrawLine(firstPoint, endPoint);
				graphics.DrawCircle(center.x, center.y, radius);
			}
			else
			{
				if (this.step != Step.MinorAxis)
				{
					return;
				}
				graphics.SetDrawingColor(lineColor);
				IxtadorPoint firstPoint = new IxtadorPoint(this.pointGetting.Point);
				IxtadorPoint endPoint = new IxtadorPoint(this.axisGetting.AcquiredPoint);
				float radius = this.axisGetting.AcquiredLength / 2f;
				float angle = this.axisGetting.AcquiredAngle;
				float length = this.minorAxisGetting.AcquiredLength;
				IxtadorPoint center = IxtadorPoint.MidPoint(firstPoint, endPoint);
				// The ellipse is previewed only for a positive minor length, but the guide line
				// from the center is drawn in every case.
				if (length > 0f && length > 0f)
				{
					IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
					ellipse.RotationAngle = angle;
					ellipse.StartAngle = 0f;
					// A sweep of 2π from angle 0 makes the arc a closed ellipse.
					ellipse.SweepAngle = 6.2831855f;
					ellipse.Center = center;
					ellipse.Radius = radius;
					// Ratio of minor to major semi-axis, e.g. axis 10 (radius 5) and minor length
					// 2 give 0.4.
					ellipse.RatioMinorMajor = length / radius;
					graphics.DrawShape(ellipse);
				}
				graphics.DrawLine(center, this.minorAxisGetting.EndPoint);
			}
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				// Checked before storing because every later member dereferences receiver.
				throw new ArgumentNullException(global::A.VH.A(14074));
			}
			this.receiver = actReceiver;
			this.pointGetting = this.receiver.CreatePointGettingAction();
			this.pointGetting.Tooltip = this.receiver.GetLocalizeString(global::A.VH.A(2157));
			// The child is registered with the receiver before it is wired and initialized; its
			// completion handler unregisters it.
			this.receiver.AddAction(this.pointGetting);
			this.pointGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnPointGettingCompleted);
			this.pointGetting.Initialize(this.receiver);
			this.step = Step.FirstPoint;
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(27359));
			}
			// Only the child for the current step is terminated; in Done there is none to stop.
			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				switch (this.step)
				{
				case Step.FirstPoint:
					this.pointGetting.Terminate();
					break;
				case Step.SecondPoint:
					this.axisGetting.Terminate();
					break;
				case Step.MinorAxis:
					this.minorAxisGetting.Terminate();
					break;
				}
				// Signals the end to the owner, then redraws the action layers so the preview
				// disappears.
				this.ActionCompleted(this, new ActionResultEventArgs(true));
				this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
				keyEventArgs.Handled = true;
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(14097));
			}
			// Left presses are only marked handled here; no state changes.
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				mouseEventArgs.Handled = true;
			}
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(14097));
			}
			// Redrawing on each move lets Draw's preview follow the child's live values.
			this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
			mouseEventArgs.Handled = true;
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void Terminate()
		{
			switch (this.step)
			{
			case Step.FirstPoint:
				this.pointGetting.Terminate();
				break;
			case Step.SecondPoint:
				this.axisGetting.Terminate();
				break;
			case Step.MinorAxis:
				this.minorAxisGetting.Terminate();
				break;
			}
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
			this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
		}

		private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
		{
			// The finished child is removed whether or not it was cancelled; on cancel no next
			// stage is created.
			this.receiver.RemoveAction(this.pointGetting);
			if (e.Cancelled)
			{
				return;
			}
			IxtadorPoint firstPoint = new IxtadorPoint(this.pointGetting.Point);
			this.axisGetting = this.receiver.CreateLengthAndAngleGettingAction();
			this.axisGetting.LengthAndAngleTooltip = this.receiver.GetLocalizeString(global::A.VH.A(2100));
			this.receiver.AddAction(this.axisGetting);
			this.axisGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnAxisGettingCompleted);
			EventHandler<LengthValidationEventArgs> validation = this.ValidatePositiveLength;
			// ValidatePositiveLength makes the axis getter reject zero or negative lengths.
			this.axisGetting.Initialize(this.receiver, firstPoint, true, validation);
			this.step = Step.SecondPoint;
		}

		private void OnAxisGettingCompleted(object sender, ActionResultEventArgs e)
		{
			this.receiver.RemoveAction(this.axisGetting);
			if (e.Cancelled)
			{
				return;
			}
			// A non-zero axis moves on to the minor stage; a zero one restarts the axis stage from
			// the same first point.
			if (this.axisGetting.AcquiredLength != 0f)
			{
				float angle = this.axisGetting.AcquiredAngle;
				IxtadorPoint firstPoint = new IxtadorPoint(this.pointGetting.Point);
				IxtadorPoint endPoint = new IxtadorPoint(this.axisGetting.AcquiredPoint);
				IxtadorPoint center = IxtadorPoint.MidPoint(firstPoint, endPoint);
				this.minorAxisGetting = this.receiver.CreateLengthGettingAction();
				this.minorAxisGetting.EndPointTooltip = this.receiver.GetLocalizeString(global::A.VH.A(2293));
				this.receiver.AddAction(this.minorAxisGetting);
				this.minorAxisGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnMinorAxisGettingCompleted);
				EventHandler<LengthValidationEventArgs> validation = this.ValidateMinorAxis;
				// Adding π/2 to the axis angle makes the minor length be taken perpendicular to
				// the major axis, starting at its midpoint.
				this.minorAxisGetting.Initialize(this.receiver, center, angle + 1.5707964f, true, validation);
				this.step = Step.MinorAxis;
				return;
			}
			// Zero-length axis: a fresh axis getter repeats the SecondPoint stage.
			IxtadorPoint startPoint = new IxtadorPoint(this.pointGetting.Point);
			this.axisGetting = this.receiver.CreateLengthAndAngleGettingAction();
			this.axisGetting.LengthAndAngleTooltip = this.receiver.GetLocalizeString(global::A.VH.A(2100));
			this.receiver.AddAction(this.axisGetting);
			this.axisGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnAxisGettingCompleted);
			EventHandler<LengthValidationEventArgs> positiveValidation = this.ValidatePositiveLength;
			this.axisGetting.Initialize(this.receiver, startPoint, true, positiveValidation);
			this.step = Step.SecondPoint;
		}

		private void OnMinorAxisGettingCompleted(object sender, ActionResultEventArgs e)
		{
			this.receiver.RemoveAction(this.minorAxisGetting);
			IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
			if (e.Cancelled)
			{
				return;
			}
			// A non-zero minor length finishes the ellipse; zero starts a new minor getter
			// instead.
			if (this.minorAxisGetting.AcquiredLength != 0f)
			{
				IxtadorPoint firstPoint = new IxtadorPoint(this.pointGetting.Point);
				IxtadorPoint endPoint = new IxtadorPoint(this.axisGetting.AcquiredPoint);
				IxtadorPoint center = IxtadorPoint.MidPoint(firstPoint, endPoint);
				float radius = this.axisGetting.AcquiredLength / 2f;
				float length = this.minorAxisGetting.AcquiredLength;
				float angle = this.axisGetting.AcquiredAngle;
				ellipse.RotationAngle = angle;
				ellipse.StartAngle = 0f;
				ellipse.SweepAngle = 6.2831855f;
				ellipse.Center = center;
				ellipse.Radius = radius;
				ellipse.RatioMinorMajor = length / radius;
				ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
				// The token is issued before AddNewShapes and returned after it, so the insertion
				// is recorded under this token.
				ActionToken token = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, global::A.VH.A(29237));
				this.receiver.AddNewShapes(ellipse);
				this.receiver.UndoRedoStack.ReturnToken(token);
				this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				this.receiver.AddToSelectedShapes(ellipse);
				// Set before the event so a later Escape or Terminate has no child to stop.
				this.step = Step.Done;
				if (this.ActionCompleted != null)
				{
					this.ActionCompleted(this, new ActionResultEventArgs());
					return;
				}
			}
			else
			{
				// Zero minor length: the minor stage is rebuilt with the same center and
				// perpendicular angle, this time without setting EndPointTooltip.
				float angle = this.axisGetting.AcquiredAngle;
				IxtadorPoint firstPoint = new IxtadorPoint(this.pointGetting.Point);
				IxtadorPoint endPoint = new IxtadorPoint(this.axisGetting.AcquiredPoint);
				IxtadorPoint center = IxtadorPoint.MidPoint(firstPoint, endPoint);
				this.minorAxisGetting = this.receiver.CreateLengthGettingAction();
				this.receiver.AddAction(this.minorAxisGetting);
				this.minorAxisGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnMinorAxisGettingCompleted);
				EventHandler<LengthValidationEventArgs> validation = this.ValidateMinorAxis;
				this.minorAxisGetting.Initialize(this.receiver, center, angle + 1.5707964f, true, validation);
				this.step = Step.MinorAxis;
			}
		}

		/// <summary>
		/// Rejects zero and any length not above one ten-thousandth of the full axis length, e.g.
		/// an axis of 50 rejects lengths up to 0.005.
		/// </summary>
		private void ValidateMinorAxis(object sender, LengthValidationEventArgs e)
		{
			if (e.Length == 0f)
			{
				e.ErrorMessage = global::A.VH.A(29266);
				e.LengthIsValid = false;
			}
			else if (e.Length <= this.axisGetting.AcquiredLength / 10000f)
			{
				e.ErrorMessage = global::A.VH.A(29347);
				e.LengthIsValid = false;
			}
			else
			{
				e.LengthIsValid = true;
			}
		}

		/// <summary>
		/// Rejects zero and negative lengths; any positive length passes.
		/// </summary>
		private void ValidatePositiveLength(object sender, LengthValidationEventArgs e)
		{
			if (e.Length <= 0f)
			{
				e.ErrorMessage = global::A.VH.A(29446);
				e.LengthIsValid = false;
			}
			else
			{
				e.LengthIsValid = true;
			}
		}
	}
}

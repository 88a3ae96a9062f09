/*
 * Builds a full ellipse from a center point, a major radius with its angle, and then a minor
 * radius, as a three-stage interactive action. Each stage is a child getter action that the
 * receiver creates and is added to the receiver. Its completion handler removes it, creates the
 * next getter and advances step. Draw previews a circle while the major radius is dragged and the
 * rotated ellipse while the minor radius is dragged. The accepted minor radius produces an ellipse
 * added under an undo/redo token and selected. Escape or Terminate stops the live child and raises
 * ActionCompleted with a true argument.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using System.Windows.Forms;
using Ixtador.Framework;

namespace Ixtador.Forms.Cad.Insert
{
	public class EllipseCABInsertingAction : IAction
	{
		/// <summary>
		/// Done is the first member, so it is the field's default value before Initialize sets
		/// Center.
		/// </summary>
		private enum Step
		{
			Done,
			Center,
			MajorRadius,
			MinorRadius
		}

		private PointGettingAction centerGetting;

		/// <summary>
		/// The length from the center is the major semi-axis itself, not halved; its angle becomes
		/// the ellipse rotation.
		/// </summary>
		private LengthAndAngleGettingAction majorRadiusGetting;

		/// <summary>
		/// Measured from the center, perpendicular to the major radius; its length is the minor
		/// semi-axis.
		/// </summary>
		private LengthGettingAction minorRadiusGetting;

		private Step step;

		private IActionReceiver receiver;

		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		public void Draw(IShapeDraw graphics)
		{
			int lineColor = this.receiver.Environment.InsertingShapeColor;
			// Major radius preview: a circle of the dragged radius around the center, plus the
			// radius line to the cursor.
			if (this.step == Step.MajorRadius)
			{
				graphics.SetDrawingColor(lineColor);
				IxtadorPoint center = this.centerGetting.Point.Clone();
				float length = this.majorRadiusGetting.AcquiredLength;
				graphics.DrawCircle(center.x, center.y, length);
				graphics.DrawLine(center, this.majorRadiusGetting.AcquiredPoint);
			}
			else if (this.step == Step.MinorRadius)
			{
				graphics.SetDrawingColor(lineColor);
				IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
				IxtadorPoint center = new IxtadorPoint(this.centerGetting.Point);
				float majorLength = this.majorRadiusGetting.AcquiredLength;
				float angle = this.majorRadiusGetting.AcquiredAngle;
				float minorLength = this.minorRadiusGetting.AcquiredLength;
				// Drawn only when both radii are positive, e.g. major 8 and minor 2 give ratio
				// 0.25; the guide line is drawn either way.
				if (majorLength > 0f && minorLength > 0f)
				{
					ellipse.Center = center;
					ellipse.Radius = majorLength;
					ellipse.RatioMinorMajor = minorLength / majorLength;
					ellipse.RotationAngle = angle;
					ellipse.StartAngle = 0f;
					ellipse.SweepAngle = 6.2831855f;
					graphics.DrawShape(ellipse);
				}
				graphics.DrawLine(center, this.minorRadiusGetting.EndPoint);
			}
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				throw new ArgumentNullException(global::A.VH.A(14074));
			}
			this.receiver = actReceiver;
			this.centerGetting = this.receiver.CreatePointGettingAction();
			// Registers and wires the first child before initializing it, then marks the Center
			// stage.
			this.centerGetting.Tooltip = this.receiver.GetLocalizeString(global::A.VH.A(2049));
			this.receiver.AddAction(this.centerGetting);
			this.centerGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnCenterGettingCompleted);
			this.centerGetting.Initialize(this.receiver);
			this.step = Step.Center;
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(27359));
			}
			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				// Stops only the child belonging to the current stage; in Done there is none.
				if (this.step == Step.Center)
				{
					this.centerGetting.Terminate();
				}
				else if (this.step == Step.MajorRadius)
				{
					this.majorRadiusGetting.Terminate();
				}
				else if (this.step == Step.MinorRadius)
				{
					this.minorRadiusGetting.Terminate();
				}
				// Signals the end to the owner, then redraws the action layers to clear the
				// preview.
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
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				mouseEventArgs.Handled = true;
			}
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			// Redrawing on each move lets Draw follow the child's live values.
			this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void Terminate()
		{
			if (this.step == Step.Center)
			{
				this.centerGetting.Terminate();
			}
			else if (this.step == Step.MajorRadius)
			{
				this.majorRadiusGetting.Terminate();
			}
			else if (this.step == Step.MinorRadius)
			{
				this.minorRadiusGetting.Terminate();
			}
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
			this.receiver.Invalidate(InvalidateViewLevels.ActionLayers);
		}

		private void OnCenterGettingCompleted(object sender, ActionResultEventArgs e)
		{
			this.receiver.RemoveAction(this.centerGetting);
			// On cancel the child is removed and no major radius stage is started.
			if (!e.Cancelled)
			{
				IxtadorPoint center = new IxtadorPoint(this.centerGetting.Point);
				this.majorRadiusGetting = this.receiver.CreateLengthAndAngleGettingAction();
				this.majorRadiusGetting.LengthAndAngleTooltip = this.receiver.GetLocalizeString(global::A.VH.A(2100));
				this.receiver.AddAction(this.majorRadiusGetting);
				this.majorRadiusGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnMajorRadiusGettingCompleted);
				EventHandler<LengthValidationEventArgs> validation = this.ValidatePositiveLength;
				this.majorRadiusGetting.Initialize(this.receiver, center, true, validation);
				this.step = Step.MajorRadius;
			}
		}

		private void OnMajorRadiusGettingCompleted(object sender, ActionResultEventArgs e)
		{
			this.receiver.RemoveAction(this.majorRadiusGetting);
			if (e.Cancelled)
			{
				return;
			}
			// A non-zero major radius moves on to the minor stage; zero restarts the major stage
			// from the same center.
			if (this.majorRadiusGetting.AcquiredLength != 0f)
			{
				IxtadorPoint center = new IxtadorPoint(this.centerGetting.Point);
				this.minorRadiusGetting = this.receiver.CreateLengthGettingAction();
				this.minorRadiusGetting.EndPointTooltip = this.receiver.GetLocalizeString(global::A.VH.A(2293));
				this.receiver.AddAction(this.minorRadiusGetting);
				this.minorRadiusGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnMinorRadiusGettingCompleted);
				EventHandler<LengthValidationEventArgs> validation = this.ValidateMinorRadius;
				// π/2 added to the major angle so the minor radius is taken perpendicular to it.
				this.minorRadiusGetting.Initialize(this.receiver, center, this.majorRadiusGetting.AcquiredAngle + 1.5707964f, true, validation);
				this.step = Step.MinorRadius;
				return;
			}
			// Zero major radius: a new getter repeats the stage, this time without setting a
			// tooltip.
			IxtadorPoint startPoint = new IxtadorPoint(this.centerGetting.Point);
			this.majorRadiusGetting = this.receiver.CreateLengthAndAngleGettingAction();
			this.receiver.AddAction(this.majorRadiusGetting);
			this.majorRadiusGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnMajorRadiusGettingCompleted);
			EventHandler<LengthValidationEventArgs> positiveValidation = this.ValidatePositiveLength;
			this.majorRadiusGetting.Initialize(this.receiver, startPoint, true, positiveValidation);
			this.step = Step.MajorRadius;
		}

		private void OnMinorRadiusGettingCompleted(object sender, ActionResultEventArgs e)
		{
			this.receiver.RemoveAction(this.minorRadiusGetting);
			IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
			if (e.Cancelled)
			{
				return;
			}
			if (this.minorRadiusGetting.AcquiredLength != 0f)
			{
				// Set first so a later Escape or Terminate has no child to stop.
				this.step = Step.Done;
				IxtadorPoint center = new IxtadorPoint(this.centerGetting.Point);
				float majorLength = this.majorRadiusGetting.AcquiredLength;
				float minorLength = this.minorRadiusGetting.AcquiredLength;
				float angle = this.majorRadiusGetting.AcquiredAngle;
				ellipse.Center = center;
				ellipse.Radius = majorLength;
				// Math.Abs keeps the ratio positive, e.g. major 8 and minor −2 give 0.25.
				ellipse.RatioMinorMajor = Math.Abs(minorLength) / majorLength;
				ellipse.RotationAngle = angle;
				ellipse.StartAngle = 0f;
				ellipse.SweepAngle = 6.2831855f;
				ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
				// The token brackets AddNewShapes so the insertion is recorded under it.
				ActionToken token = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, global::A.VH.A(29237));
				this.receiver.AddNewShapes(ellipse);
				this.receiver.UndoRedoStack.ReturnToken(token);
				this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				this.receiver.AddToSelectedShapes(ellipse);
				if (this.ActionCompleted != null)
				{
					this.ActionCompleted(this, new ActionResultEventArgs());
				}
			}
			else
			{
				// Zero minor radius: the minor stage is rebuilt with the same center and angle,
				// without EndPointTooltip.
				IxtadorPoint center = new IxtadorPoint(this.centerGetting.Point);
				this.minorRadiusGetting = this.receiver.CreateLengthGettingAction();
				this.receiver.AddAction(this.minorRadiusGetting);
				this.minorRadiusGetting.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnMinorRadiusGettingCompleted);
				EventHandler<LengthValidationEventArgs> validation = this.ValidateMinorRadius;
				this.minorRadiusGetting.Initialize(this.receiver, center, this.majorRadiusGetting.AcquiredAngle + 1.5707964f, true, validation);
				this.step = Step.MinorRadius;
			}
		}

		/// <summary>
		/// Rejects zero and any length not above one ten-thousandth of the major radius, e.g.
		/// radius 50 rejects lengths up to 0.005.
		/// </summary>
		private void ValidateMinorRadius(object sender, LengthValidationEventArgs e)
		{
			if (e.Length == 0f)
			{
				e.ErrorMessage = global::A.VH.A(29266);
				e.LengthIsValid = false;
			}
			else if (e.Length <= this.majorRadiusGetting.AcquiredLength / 10000f)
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

/*
 * Abstract base for canvas shape-editing actions. It holds the state that derived editors share:
 * the action receiver, the list of selected hotspot ids, and the multiple-editing and forced-start
 * flags. Initialize must run first, because nearly every member reads the receiver without a null
 * check. Arrow-key nudges clone the shape before moving it, so the undo command records both the
 * old and the new state. Hitting the rotation handle pushes a RotationEditingAction onto the
 * receiver. When that action finishes, it is removed and RotationCompleted receives the angle
 * unless the rotation was cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ixtador.Framework.Shapes;
using System.Windows.Forms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Edit
{
	/// <summary>
	/// Derived classes supply hit testing, moving and drawing. This base class gives the defaults
	/// for rotation and key or mouse handling.
	/// </summary>
	public abstract class ShapeEditingAction : IAction
	{
		protected ShapeEditingAction()
		{
			// Created once here, so SelectedHotspots and SelectedHotspotCount never see null
			// before any hotspot is selected.
			this.selectedHotspots = new List<HotspotDescription>();
		}

		/// <summary>
		/// Set by Initialize. Nudge, the hit tests, drawing and the context menu all dereference
		/// it, so those members fail if it is still unset.
		/// </summary>
		protected internal IActionReceiver IActionReceiver { get => actionReceiver; set => actionReceiver = value; }

		IActionReceiver actionReceiver;

		#region multiple editing

		/// <summary>
		/// Returns the live list, not a copy. ToggleHotspot and AddHotspot both check ids before
		/// adding, so they never add a duplicate.
		/// </summary>
		public List<HotspotDescription> SelectedHotspots { get => selectedHotspots; }
		List<HotspotDescription> selectedHotspots;

		public abstract void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands);

		public abstract bool ToggleHotspotsSelections(float x, float y);

		public abstract bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs);

		public abstract void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy);

		public abstract void DrawMultipleSelectedHotspots(IShapeDraw graphics);

		#endregion

		public abstract bool OnShape(float x, float y);
		public abstract bool OnHotspots(float x, float y);
		public abstract void MoveShape(float dx, float dy, IList<ICommand> undoCommands);

		/// <summary>
		/// Default overload with no undo list does nothing; only derived classes give it behaviour.
		/// </summary>
		public virtual void MoveSelectedHotspots(float dx, float dy)
		{
		}

		public abstract void DrawMovingShapes(IShapeDraw graphics, float dx, float dy);

		public int SelectedHotspotCount { get => selectedHotspots.Count; }

		/// <summary>
		/// Copied into the completion event arguments and checked by MouseDown in bounding-box
		/// mode.
		/// </summary>
		bool specificEditingActionStartForcefully;

		public bool SpecificEditingActionStartForcefully { get => this.specificEditingActionStartForcefully; set => this.specificEditingActionStartForcefully = value; }

		/// <summary>
		/// Raises ActionCompleted only when there are subscribers, using fresh arguments that carry
		/// the forced-start flag.
		/// </summary>
		protected internal void PerformActionCompleted()
		{
			if (ActionCompleted != null)
			{
				ActionResultEventArgs args = new ActionResultEventArgs();
				args.SpecificEditingActionStartForcefully = this.SpecificEditingActionStartForcefully;
				ActionCompleted(this, args);
			}

		}

		/// <summary>
		/// Cancelled arguments are passed on untouched. Only a non-cancelled result gets the
		/// forced-start flag copied into it.
		/// </summary>
		protected internal void PerformActionCompleted(ActionResultEventArgs args)
		{
			if (ActionCompleted != null)
			{
				if (!args.Cancelled)
				{
					args.SpecificEditingActionStartForcefully = this.SpecificEditingActionStartForcefully;
				}
				ActionCompleted(this, args);
			}

		}

		#region Nudge

		/// <summary>
		/// Both defaults return a new origin point on each call. Derived classes that support
		/// rotation override them.
		/// </summary>
		protected virtual IxtadorPoint RotationRefPoint { get => new IxtadorPoint(); }

		public virtual IxtadorPoint RotationPoint { get => new IxtadorPoint(); }

		/// <summary>
		/// Reads the step in real units, or in pixels when the mode is Pixel. Shift multiplies it
		/// by 8 and Control divides it by 4. A pixel result is converted to real units at the end.
		/// Example: pixel mode with a 4 px step and Control held gives 1 px, which DistanceToReal
		/// then converts.
		/// </summary>
		private float GetNudgeDistance()
		{
			NudgeMode nudgeMode = this.IActionReceiver.Environment.NudgeMode;
			float nudgeDistance = this.IActionReceiver.Environment.NudgeDistanceInReal;

			if (nudgeMode == NudgeMode.Pixel)
			{
				nudgeDistance = this.IActionReceiver.Environment.NudgeDistanceInPixels;
			}

			// Shift is tested first, so holding both Shift and Control gives the ×8 step.
			if ((Control.ModifierKeys & Keys.Shift) > 0)
			{
				nudgeDistance = nudgeDistance * 8;
			}
			else if ((Control.ModifierKeys & Keys.Control) > 0)
			{
				nudgeDistance = nudgeDistance / 4;
			}

			if (nudgeMode == NudgeMode.Pixel)
			{
				nudgeDistance = this.IActionReceiver.DistanceToReal(nudgeDistance);
			}

			return nudgeDistance;
		}

		/// <summary>
		/// Works only when editing is allowed and the shape is not the document itself. Keys other
		/// than the four arrows issue no token and return false. Up moves by +y and Down by −y.
		/// Returns true only when the shape was moved.
		/// </summary>
		protected internal virtual bool Nudge(CanvasKeyEventArgs keyEventArgs, IxtadorShape shape)
		{
			float nudgeDistance;
			ActionToken token = null;
			IxtadorShape shapeClone = null;
			bool isNudgeWasDone = false;
			if (this.IActionReceiver.Environment.AllowEditing)
			{
				if (!shape.Equals(this.actionReceiver.Document))
				{
					if (keyEventArgs.KeyCode == Keys.Left)
					{
						token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ShapeNudge);
						// The clone is taken before Move, so the undo command can restore the
						// position from before the nudge.
						shapeClone = shape.Clone();
						nudgeDistance = GetNudgeDistance();
						shape.Move(-nudgeDistance, 0);
						isNudgeWasDone = true;
					}
					else if (keyEventArgs.KeyCode == Keys.Right)
					{
						token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ShapeNudge);
						shapeClone = shape.Clone();
						nudgeDistance = GetNudgeDistance();
						shape.Move(nudgeDistance, 0);
						isNudgeWasDone = true;
					}
					else if (keyEventArgs.KeyCode == Keys.Up)
					{
						token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ShapeNudge);
						shapeClone = shape.Clone();
						nudgeDistance = GetNudgeDistance();
						shape.Move(0, nudgeDistance);
						isNudgeWasDone = true;
					}
					else if (keyEventArgs.KeyCode == Keys.Down)
					{
						token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ShapeNudge);
						shapeClone = shape.Clone();
						nudgeDistance = GetNudgeDistance();
						shape.Move(0, -nudgeDistance);
						isNudgeWasDone = true;
					}

					// After a move, the shape layers are invalidated, listeners are told the shape
					// changed, and the undo command is added to the token before the token goes
					// back to the stack.
					if (isNudgeWasDone == true)
					{
						this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
						this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
						this.IActionReceiver.ShapePropertyChanged(shape);
						ICommand cmd = CreateShapePropertyChangedCmd(shapeClone, shape);
						token.AddCommand(cmd);
						this.IActionReceiver.UndoRedoStack.ReturnToken(token);
					}
				}
			}

			return isNudgeWasDone;
		}
		#endregion

		#region Rotation support

		bool multipleEditingEnabled;

		public bool MultipleEditingEnabled { get => this.multipleEditingEnabled; set => this.multipleEditingEnabled = value; }

		/// <summary>
		/// Returns false if editing is disabled, if the shape has the Locked flag, or if any locked
		/// layer contains the shape. Otherwise it returns true.
		/// </summary>
		protected internal bool IsShapeEditable(IxtadorShape shape)
		{
			if (!this.IActionReceiver.Environment.AllowEditing)
			{
				return false;
			}

			if ((shape.ShapeFlag & IxtadorShapeFlags.Locked) > 0)
			{
				return false;
			}

			foreach (IxtadorLayer layer in this.IActionReceiver.Document.Layers)
			{
				if ((layer.LayerFlag & IxtadorLayerFlags.Locked) > 0)
				{
					if (layer.Shapes.Contains(shape))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// A null collection counts as editable. The first barcode whose settings give the MaxiCode
		/// type makes the result false. Barcodes with no settings are ignored.
		/// </summary>
		private bool AreShapesBoundaryEditable(ReadOnlyCollection<IxtadorShape> shapes)
		{
			bool editable = true;
			if (shapes != null)
			{
				foreach (IxtadorShape shape in shapes)
				{
					if (shape.ShapeType == IxtadorShapeType.Barcode && ((IxtadorBarcode)shape).BarcodeSettings != null)
					{
						if (((IxtadorBarcode)shape).BarcodeSettings.BarcodeType == BarcodeType.MaxiCode)
						{
							editable = false;
							break;
						}
					}
				}
			}

			return editable;
		}

		/// <summary>
		/// Rotation defaults to allowed in multiple editing but not for a single shape; derived
		/// classes override these two.
		/// </summary>
		public virtual bool ShapeRotatableInMultipleEditing { get => true; }

		public virtual bool ShapeRotatable { get => false; }

		RotationEditingAction rotationEditing;

		/// <summary>
		/// The handle sits two hotspot sizes to the right of RotationPoint. A press counts when it
		/// falls within the selection distance of that spot. Example: a hotspot size of 4 real
		/// units and a rotation point of (10,10) put the handle at (18,10). On a hit, the rotation
		/// action is subscribed, pushed and initialized, in that order, and the method returns
		/// true.
		/// </summary>
		protected bool CanRotate(CanvasMouseEventArgs mouseEventArgs)
		{
			bool canRotate = false;
			if (this.ShapeRotatable)
			{
				float rotationHandleSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
				float rotationHandlesExtraDistance = 2 * rotationHandleSize;
				float rx = this.RotationPoint.X + rotationHandlesExtraDistance;
				float ry = this.RotationPoint.Y;
				float rr = actionReceiver.DistanceToReal(actionReceiver.Environment.SelectionPixelDistance);
				if (new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y).Distance(rx, ry) <= rr)
				{
					// Passes clones of both points to the new rotation action.
					this.rotationEditing = new RotationEditingAction(this.RotationRefPoint.Clone(), this.RotationPoint.Clone());
					this.rotationEditing.PreviewRequested += RotationEditing_RotationChanged;
					this.rotationEditing.ActionCompleted += ShapeRotationEdit_ActionCompleted;
					this.actionReceiver.PushAction(this.rotationEditing);
					this.rotationEditing.Initialize(this.IActionReceiver);
					canRotate = true;
				}
			}

			return canRotate;
		}

		private void RotationEditing_RotationChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Removes the finished rotation action from the receiver. The rotationEditing field keeps
		/// its reference afterwards.
		/// </summary>
		private void ShapeRotationEdit_ActionCompleted(object sender, ActionResultEventArgs e)
		{
			this.IActionReceiver.RemoveAction(this.rotationEditing);
			if (!e.Cancelled)
			{
				this.RotationCompleted(rotationEditing.RotationAngle);
			}
		}

		protected virtual void RotationCompleted(float rotationAngle)
		{
		}


		/// <summary>
		/// Draws only in single editing with a rotatable shape. It draws a circle at RotationPoint
		/// and an arc of radius two hotspot sizes spanning −3π/8 to 3π/8 (±67.5°). It then draws an
		/// arrow at the same spot that CanRotate hit-tests. While a rotation is running, it also
		/// marks the reference point and previews the current angle through DrawRotation.
		/// </summary>
		protected internal void DrawRotationSupportedHotspots(IShapeDraw graphics, bool rotationInProgress)
        {
            if (!this.multipleEditingEnabled)
            {
                if (this.ShapeRotatable)
                {
                    int hotspotColor = this.IActionReceiver.Environment.EditableHotspotColor;
                    int editHotspotColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
                    float hotspotSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
                    int selectionLineColor = this.IActionReceiver.Environment.EditingShapeColor;

                    int shapNodeColor = rotationInProgress ? editHotspotColor : hotspotColor;

                    float angle = (float)Math.PI; // 180 Deg
                    float radius = 2 * hotspotSize;

                    graphics.SetDrawingColor(selectionLineColor);
                    graphics.SetDrawingColor(shapNodeColor);
                    graphics.DrawCircle(this.RotationPoint.X, this.RotationPoint.Y, hotspotSize / 2);
                    graphics.SetDrawingColor(selectionLineColor);
                    graphics.DrawEllipticalArc(this.RotationPoint.X, this.RotationPoint.Y, radius, 1.0f, 0.0f, (float)(-3.0f * angle / 8.0f), (float)(3.0f * angle / 8.0f));
                    angle = (float)(Math.PI / 2);	// 90 Deg

                    // Matches the handle position used by CanRotate: RotationPoint.X plus twice
                    // the hotspot size.
                    float x = this.RotationPoint.X + radius;
                    float y = this.RotationPoint.Y;

                    graphics.DrawHotspotArrow(x, y, angle, (float)((3.0f * hotspotSize) / 4.0f), shapNodeColor);

                    if (rotationInProgress && this.rotationEditing != null)
                    {
                        float rotationRefPointSize = hotspotSize / 2;
                        graphics.SetDrawingColor(editHotspotColor);
                        graphics.DrawCircle(this.RotationRefPoint.X, this.RotationRefPoint.Y, rotationRefPointSize / 5);
                        graphics.DrawCircle(this.RotationRefPoint.X, this.RotationRefPoint.Y, rotationRefPointSize);
                        this.DrawRotation(graphics, this.rotationEditing.RotationAngle, this.RotationRefPoint);
                    }
                }
            }
        }

		public virtual void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
		{
		}

		public virtual void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
		{
		}

		#endregion

		#region editing shape boundary

		/// <summary>
		/// Only the outline of the boundary is drawn, so the shape under it stays
		/// visible.
		/// </summary>
		protected void DrawEditingShapeBoundary(IShapeDraw graphics, IxtadorShape editingShape)
        {
            // no need to draw when there are more then 1 shapes selected
            if (!this.multipleEditingEnabled)
            {
                // The rectangle is drawn only when Boundary reports success for the shape.
                if (editingShape != null)
                {
                    int selectionLineColor = this.IActionReceiver.Environment.EditableHotspotColor;
                    IxtadorRectangle boundary = new IxtadorRectangle();
                    if (editingShape.Boundary(boundary) == true)
                    {
                        graphics.SetDrawingColor(selectionLineColor);
                        graphics.DrawRectangle(boundary);
                    }
                }
            }
        }
        #endregion

        #region hotspots and hit testing

        public void ClearHotspotsSelections()
		{
            this.SelectedHotspots.Clear();
		}

        /// <summary>
        /// Square hit test with half the hotspot size as its half-width. The boundaries are
        /// excluded here, while the IxtadorPoint overload below includes them.
        /// </summary>
        protected internal bool OnHotspot(float x, float y, float hotspotX, float hotspotY)
		{
            // Example: if the hotspot size converts to 4 real units, the radius is 2. A point
            // exactly 2 units away misses here but hits in the IxtadorPoint overload.
            float radius = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) / 2;

            if (Math.Abs(x - hotspotX) < radius)
            {
                if (Math.Abs(y - hotspotY) < radius)
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Throws ArgumentNullException for a null hotspot instead of failing on hotspot.X.
		/// </summary>
		protected bool OnHotspot(float x, float y, IxtadorPoint hotspot)
		{
			if (hotspot == null)
			{
				throw new ArgumentNullException(@"hotspot");
			}

			float radius = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) / 2;

			if (Math.Abs(x - hotspot.X) <= radius)
			{
				if (Math.Abs(y - hotspot.Y) <= radius)
				{
                    return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Removes the first entry with the matching id and stops there. If no entry matches, the
        /// id is appended. Example: with [3,5], toggling 5 gives [3], and toggling 7 gives [3,7].
        /// </summary>
        protected internal void ToggleHotspot(int hotspotId)
        {
            bool isHotpotIsAlreadySelected = false;

            for (int cnt = 0; cnt < this.SelectedHotspots.Count; cnt++)
            {
                if (this.SelectedHotspots[cnt].HotspotId == hotspotId)
                {
                    this.SelectedHotspots.RemoveAt(cnt);
                    isHotpotIsAlreadySelected = true;
                    break;
                }
            }

            if (!isHotpotIsAlreadySelected)
            {
                this.SelectedHotspots.Add(new HotspotDescription(hotspotId));
            }
        }

        /// <summary>
        /// Appends the id only if it is absent and never removes one. Repeated clicks therefore
        /// leave the selection unchanged.
        /// </summary>
        protected internal void AddHotspot(int hotspotId)
        {
            bool isHotpotIsAlreadySelected = false;

            for (int cnt = 0; cnt < this.SelectedHotspots.Count; cnt++)
            {
                if (this.SelectedHotspots[cnt].HotspotId == hotspotId)
                {
                    isHotpotIsAlreadySelected = true;
                    break;
                }
            }

            if (!isHotpotIsAlreadySelected)
            {
                this.SelectedHotspots.Add(new HotspotDescription(hotspotId));
            }
        }
        #endregion

        /// <summary>
        /// Looks up the changed shape's layer and shape indices. If the shape is not on any layer,
        /// it throws ArgumentNullException. The command stores the target document id, the changed
        /// shape, the snapshot and both indices.
        /// </summary>
        protected internal ICommand CreateShapePropertyChangedCmd(IxtadorShape snapshotOfShapeBeforeChange, IxtadorShape changedShape)
        {
            CompositeIndex ci = this.IActionReceiver.FindShapeIndex(changedShape);

            if (ci == null)
            {
                throw new ArgumentNullException(@"compositeLayerIndices", @"Shape is not on the layer");
            }

            return new ShapePropertyChangeCmd(this.IActionReceiver.UndoRedoTargetDocumentId, changedShape, snapshotOfShapeBeforeChange, ci.ShapeIndex, ci.LayerIndex);
        }

        #region events

        /// <summary>
        /// Raised by PerformActionCompleted. The handler on rotationEditing listens to the same
        /// kind of event on the rotation action.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        #endregion

        #region IAction

        /// <summary>
        /// Holds the most recent Property menu item built by AppendToContextMenu.
        /// </summary>
        ContextMenuItemInfo contextMenuItem;

        public virtual void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Throws if menus is null. It adds the Property item only when editing is allowed and no
        /// selected shape is a MaxiCode barcode.
        /// </summary>
        public virtual void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException(@"menus");
            }

            if (this.IActionReceiver.Environment.AllowEditing)
            {
                if (this.AreShapesBoundaryEditable(this.IActionReceiver.SelectedShapes))
                {
                    this.contextMenuItem = new ContextMenuItemInfo(Strings.PropertyText, Strings.PropertyText, new EventHandler(PropertiesMenuClick));
                    this.contextMenuItem.Image = Properties.Resources.EditBoundingBoxIcon;
                    menus.Add(this.contextMenuItem);
                }
            }
        }

        /// <summary>
        /// Ends any rotation action created by CanRotate before switching the canvas to
        /// bounding-box editing.
        /// </summary>
        private void PropertiesMenuClick(object sender, EventArgs e)
        {
            if (this.rotationEditing != null)
            {
                this.rotationEditing.Terminate();
            }

            this.actionReceiver.StartOperation(CanvasOperation.ShapeBoundaryBoxEdit);
        }

        /// <summary>
        /// Overrides that do not call this leave the receiver unset for every member that relies on
        /// it.
        /// </summary>
        public virtual void Initialize(IActionReceiver actReceiver)
        {
            this.IActionReceiver = actReceiver;
        }

        /// <summary>
        /// The key handlers here and the mouse, wheel and terminate handlers below are empty by
        /// default, for derived classes to override.
        /// </summary>
        public virtual void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            //do nothing
        }

        public virtual void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            //do nothing
        }

        /// <summary>
        /// Throws on null arguments. When the forced-start flag is set in bounding-box mode,
        /// left-button presses are marked Handled. Other buttons and states leave Handled
        /// unchanged.
        /// </summary>
        public virtual void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(@"mouseEventArgs");
            }

            if (this.SpecificEditingActionStartForcefully && this.IActionReceiver.ShapeEditingMode == ShapeEditingStyle.BoundingBoxEditing)
            {
                if ((mouseEventArgs.Button == MouseButtons.Left))
                {
                    mouseEventArgs.Handled = true;
                }
            }
        }

        public virtual void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            //do nothing
        }

        public virtual void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            //do nothing
        }

        public virtual void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            //do nothing
        }

        public virtual void Terminate()
        {
            //do nothing
        }

        #endregion

    }
}

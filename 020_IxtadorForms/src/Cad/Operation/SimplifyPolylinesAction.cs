namespace Ixtador.Forms.Cad.Operation
{
	using Ixtador.Forms;
	using Ixtador.Framework;
	using Ixtador.Framework.Algorithms;
	using Ixtador.Framework.Factory;
	using Ixtador.Framework.Shapes;
	using Ixtador.Framework.Shapes.Manipulator;
	using Ixtador.Framework.UndoRedo;
	using Ixtador.Forms.Cad.Dialog;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Implements the action of simplifying polylines
	/// </summary>
	public class SimplifyPolylinesAction :
		IAction,
		IDisposable
	{
		#region Private members

		/// <summary>
		/// The pick tolerance in pixels.
		/// </summary>
		float _toleranceInPixels = 15;

		/// <summary>
		/// The canvas
		/// </summary>
		IActionReceiver _canvas;

		/// <summary>
		/// The original polyline lines
		/// </summary>
		List<IxtadorPolyline> _originalPolylineLines;

		/// <summary>
		/// The original vertex status
		/// </summary>
		List<List<int>> _originalVertexStatus;

		/// <summary>
		/// The result of the simplification
		/// </summary>
		List<IxtadorPolyline> _result;

		/// <summary>
		/// The dialog
		/// </summary>
		ISimplifyPolylinesDialog _dialog;

		/// <summary>
		/// The mode
		/// </summary>
		Mode _mode = Mode.Normal;

		/// <summary>
		/// The mouse current position
		/// </summary>
		IxtadorPoint _mouseCurrentPosition;

		/// <summary>
		/// The canvas tooltip
		/// </summary>
		CanvasTooltip _canvasTooltip;

		/// <summary>
		/// Has the object been disposed?
		/// </summary>
		private bool _isDisposed = false;

		/// <summary>
		/// MODE enumeration
		/// </summary>
		enum Mode
		{
			/// <summary>
			/// The normal mode
			/// </summary>
			Normal,

			/// <summary>
			/// The selection mode
			/// </summary>
			Select,

			/// <summary>
			/// The deselection mode
			/// </summary>
			Deselect
		}

		/// <summary>
		/// Handles the Clicked event of the Ok control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void Ok_Clicked(object sender, EventArgs e)
		{
			// Ok has an effect only while marking is active. In Normal mode the click is ignored
			// and no completion is raised.
			if (_mode == Mode.Select || _mode == Mode.Deselect)
			{
				_mode = Mode.Normal;
				_canvas.InvalidateView(InvalidateViewLevels.ShapeLayers);

				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs(true));
				}
			}
		}

		/// <summary>
		/// Handles the SelectEvent event of the _dialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void Dialog_SelectEvent(object sender, EventArgs e)
		{
			_mode = Mode.Select;
			_canvasTooltip.Text = _canvas.GetLocalizeString(global::A.VH.A(5547));
			_canvasTooltip.Visible = true;
		}

		/// <summary>
		/// Handles the DeselectEvent event of the _dialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void Dialog_DeselectEvent(object sender, EventArgs e)
		{
			_mode = Mode.Deselect;
			_canvasTooltip.Text = _canvas.GetLocalizeString(global::A.VH.A(5468));
			_canvasTooltip.Visible = true;
		}

		/// <summary>
		/// Handles the Cancelled event of the _dialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void Dialog_Cancelled(object sender, EventArgs e)
		{
			// The original shapes are restored before the dialog closes, because
			// RestoreOriginalShapes reads _dialog.SimplifyTolerance.
			RestoreOriginalShapes();
			if (ActionCompleted != null)
			{
				// Cancelling reports a result of (false, true). Confirming through Dialog_Clicked
				// reports (true, true).
				ActionCompleted(this, new ActionResultEventArgs(false, true));
			}
			_mode = Mode.Normal;
			_dialog.CloseForm();
			_canvas.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Restores the original shapes.
		/// </summary>
		private void RestoreOriginalShapes()
		{
			// Restore original shapes
			_canvas.ClearSelectedShapes();

			// Builds one replacement per original polyline and collects both lists, so the canvas
			// change goes through as a single undoable step.
			var _oldShapes = new List<IxtadorShape>();
			var _newShapes = new List<IxtadorShape>();

			for (int i = 0; i < _originalPolylineLines.Count; i++)
			{
				IxtadorPolyline _originalPolyline = _originalPolylineLines[i];
				List<int> _originalPolylineStatus = _originalVertexStatus[i];
				int beginIndex = 0;
				if (_originalPolylineStatus.Count > 0)
				{
					// The clone keeps the style and other properties, and its point list is
					// refilled below.
					IxtadorPolyline _newPolyline = (IxtadorPolyline)_originalPolyline.Clone();
					_newPolyline.Points.Clear();

					// The runs between marked vertices and the marked vertices themselves are
					// appended in index order, so every original point is added back once. For
					// example, with 5 points and marked {2}: 0,1, then 2, then 3,4.
					for (int j = 0; j < _originalPolylineStatus.Count; j++)
					{
						int index = _originalPolylineStatus[j];
						if (index != beginIndex)
						{
							IxtadorPolyline glSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							for (int k = beginIndex; k < index; k++)
							{
								glSegment.Points.Add(_originalPolyline.Points[k].Clone());
							}
							PolylineSimplifier.SimplifyPolyline(glSegment, _dialog.SimplifyTolerance);
							_newPolyline.Points.AddRange(glSegment.Points);
							// beginIndex is set again at line 194 in every iteration, so this
							// assignment has no separate effect on the result.
							beginIndex = index + 1;
						}
						_newPolyline.Points.Add(_originalPolyline.Points[index].Clone());
						beginIndex = index + 1;
					}
					// Appends the points after the last marked index, up to the end of the
					// original polyline.
					IxtadorPolyline finalSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
					for (int k = beginIndex; k < _originalPolyline.Points.Count; k++)
					{
						finalSegment.Points.Add(_originalPolyline.Points[k].Clone());
					}
					PolylineSimplifier.SimplifyPolyline(finalSegment, _dialog.SimplifyTolerance);
					_newPolyline.Points.AddRange(finalSegment.Points);

					// Rectangles and regular polygons get a plain polyline manipulator only when
					// their point count differs from the original.
					if (_newPolyline.Manipulator.ManipulatorType == IxtadorManipulatorType.Rectangle || _newPolyline.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon)
					{
						if (_newPolyline.Points.Count != _originalPolyline.Points.Count)
						{
							_newPolyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
						}
					}
					_oldShapes.Add(_originalPolyline);
					_newShapes.Add(_newPolyline);
				}
				else
				{
					IxtadorPolyline _newPolyline = (IxtadorPolyline)_originalPolyline.Clone();
					PolylineSimplifier.SimplifyPolyline(_newPolyline, _dialog.SimplifyTolerance);
					if (_newPolyline.Manipulator.ManipulatorType == IxtadorManipulatorType.Rectangle || _newPolyline.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon)
					{
						if (_newPolyline.Points.Count != _originalPolyline.Points.Count)
						{
							_newPolyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
						}
					}
					_oldShapes.Add(_originalPolyline);
					_newShapes.Add(_newPolyline);
				}
			}

			// replace shapes
			if (_newShapes.Count > 0 || _oldShapes.Count > 0)
			{
				// Everything between issuing and returning the token is recorded as one undo step
				// named "Replace shapes".
				ActionToken undo = _canvas.UndoRedoStack.IssueNewToken(_canvas.CanvasId, "Replace shapes");
				_canvas.DeleteShapes(_oldShapes);
				_canvas.AddNewShapes(_newShapes);
				_canvas.SelectShapes(_newShapes);

				_canvas.UndoRedoStack.ReturnToken(undo);
			}
		}

		/// <summary>
		/// Handles the Clicked event of the _dialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void Dialog_Clicked(object sender, EventArgs e)
		{
			_mode = Mode.Normal;
			_dialog.CloseForm();
			if (ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs(true, true));
			}

			_canvas.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Handles the ShowOriginalChangedCLicked event of the _dialog control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void _dialog_ShowOriginalChangedCLicked(object sender, EventArgs e)
		{
			ToggleDisplayOfOriginalLineSegments();
		}

		/// <summary>
		/// Toggles the display of original line segments.
		/// </summary>
		private void ToggleDisplayOfOriginalLineSegments()
		{
			// Builds the preview from scratch on every call. Marked vertices split a polyline and
			// are left out of the preview. For example, with 6 points and marked {2}, the segments
			// are [0,1] and [3,4,5]. An unmarked polyline yields one segment holding all its
			// points.
			var _results = new List<IxtadorPolyline>();

			for (int i = 0; i < _originalPolylineLines.Count; i++)
			{
				IxtadorPolyline _originalPolyline = _originalPolylineLines[i];
				List<int> _originalPolylineStatus = _originalVertexStatus[i];
				int beginIndex = 0;
				// This walk relies on the status list being sorted ascending, which Select keeps
				// by sorting after each add. With unsorted indices the k loop would skip ranges or
				// produce empty segments.
				for (int j = 0; j < _originalPolylineStatus.Count; j++)
				{
					int index = _originalPolylineStatus[j];
					// Adjacent marked vertices, such as {2,3}, produce no empty segment between
					// them. beginIndex just moves past each one.
					if (index != beginIndex)
					{
						IxtadorPolyline glSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						for (int k = beginIndex; k < index; k++)
						{
							// Preview segments hold the original point objects rather than clones.
							// Anything that moves these points also moves the original polylines.
							glSegment.Points.Add(_originalPolyline.Points[k]);
						}
						_results.Add(glSegment);

						beginIndex = index + 1;
					}

					beginIndex = index + 1;
				}
				if (_originalPolyline.Closed)
				{
					// A closed polyline gets its closing edge from the last point back to the
					// first only when neither endpoint is marked. If either endpoint is marked,
					// that edge is dropped with it.
					if (!_originalPolylineStatus.Contains(0) && !_originalPolylineStatus.Contains(_originalPolyline.Points.Count - 1))
					{
						IxtadorPolyline glSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						glSegment.Points.Add(_originalPolyline.Points[0]);
						glSegment.Points.Add(_originalPolyline.Points[_originalPolyline.Points.Count - 1]);
						_results.Add(glSegment);
					}
				}

				// Adds the points after the last marked vertex. When the last point itself is
				// marked, beginIndex equals Count and no tail is added.
				if (beginIndex != _originalPolyline.Points.Count)
				{
					IxtadorPolyline glSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
					for (int k = beginIndex; k < _originalPolyline.Points.Count; k++)
					{
						glSegment.Points.Add(_originalPolyline.Points[k]);
					}
					_results.Add(glSegment);
				}
			}

			// The tolerance is taken from the dialog each time, so a tolerance change shows on the
			// next rebuild of the preview.
			SetLineWidth(_results, _dialog.SimplifyTolerance);
			_result = _results;
			_canvas.InvalidateView(InvalidateViewLevels.ActionLayers, true);
		}

		/// <summary>
		/// Simplifies each line with the tolerance.
		/// </summary>
		/// <param name="glLines">The gl lines.</param>
		/// <param name="width">The tolerance.</param>
		private static void SetLineWidth(List<IxtadorPolyline> glLines, float width)
		{
			foreach (var line in glLines)
			{
				PolylineSimplifier.SimplifyPolyline(line, width);
			}
		}

		/// <summary>
		/// Deselects this instance.
		/// </summary>
		/// <param name="p">The PNT.</param>
		private void Deselect(IxtadorPoint p)
		{
			// The tolerance is converted from screen pixels to drawing units on each call, so the
			// pick radius stays 15 pixels at any zoom.
			float tolerance = _canvas.DistanceToReal(_toleranceInPixels);
			bool foundAny = false;
			for (int i = 0; i < _originalPolylineLines.Count; i++)
			{
				IxtadorPolyline _originalPolyline = _originalPolylineLines[i];
				for (int j = 0; j < _originalPolyline.Points.Count; j++)
				{
					// The distance test is strict, so a vertex exactly at the tolerance is not
					// picked. Every vertex inside the circle, on every polyline, is affected by a
					// single click.
					if (_originalPolyline.Points[j].DistanceTo(p) < tolerance)
					{
						if (_originalVertexStatus[i].Contains(j))
						{
							_originalVertexStatus[i].Remove(j);
							foundAny = true;
						}
					}
				}
			}

			if (foundAny)
			{
				// The preview is rebuilt only when a mark actually changed, which avoids a rebuild
				// on every mouse move over empty space.
				ToggleDisplayOfOriginalLineSegments();
			}
		}

		/// <summary>
		/// Selects this instance.
		/// </summary>
		/// <param name="p">The point.</param>
		private void Select(IxtadorPoint p)
		{
			float tolerance = _canvas.DistanceToReal(_toleranceInPixels);
			bool foundAny = false;
			for (int i = 0; i < _originalPolylineLines.Count; i++)
			{
				IxtadorPolyline _originalPolyline = _originalPolylineLines[i];
				for (int j = 0; j < _originalPolyline.Points.Count; j++)
				{
					if (_originalPolyline.Points[j].DistanceTo(p) < tolerance)
					{
						// The Contains check stops a vertex from being listed twice when the mouse
						// is dragged over it again.
						if (!_originalVertexStatus[i].Contains(j))
						{
							_originalVertexStatus[i].Add(j);
							// Keeps the index list ascending, which the segment walks in
							// ToggleDisplayOfOriginalLineSegments and RestoreOriginalShapes depend
							// on.
							_originalVertexStatus[i].Sort();
							foundAny = true;
						}
					}
				}
			}

			if (foundAny)
			{
				ToggleDisplayOfOriginalLineSegments();
			}
		}


		/// <summary>
		/// Handles the ToleranceChanged event of the canvas.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ActionDialogEventArgs"/> instance containing the event data.</param>
		void _dialog_ToleranceChanged(object sender, ActionDialogEventArgs e)
		{
			if (_dialog != null)
			{
				// Tolerance notifications are handled only while marking. MovedOnly shows the
				// dialog again, and any other change re-enables tolerance updates.
				if (_mode == Mode.Select || _mode == Mode.Deselect)
				{
					if (e.ShowDialog)
					{
						_dialog.ShowForm();
					}
					else
					{
						_dialog.HideForm();
					}
				}
			}
		}

		#endregion Private members

		#region Constructors and Finalizers

		/// <summary>
		/// Initializes a new instance of the <see cref="SimplifyPolylinesAction"/> class.
		/// </summary>
		public SimplifyPolylinesAction()
		{
		}

		#endregion Constructors and Finalizers

		#region Public Events

		/// <summary>
		/// Triggered when this action is terminated
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		#endregion Public Events

		#region Public Methods and Operators

		/// <summary>
		/// Call back to draw the action specific user interface.
		/// </summary>
		/// <param name="graphics">The graphics</param>
		public void Draw(IShapeDraw graphics)
		{
			graphics.SetDrawingColor(IxtadorColor.Red);
			// The manipulator width is given in pixels and converted to drawing units, so the
			// vertex markers keep the same screen size at any zoom.
			float manipulatorLineWidth = _canvas.DistanceToReal(_canvas.Environment.HotspotPixelSize);
			if (_result != null)
			{
				foreach (IxtadorPolyline _line in _result)
				{
					graphics.DrawPolyline(_line);
				}

				foreach (IxtadorPolyline _modifiedPolygon in _result)
				{
					foreach (IxtadorPoint _ixtadorPoint in _modifiedPolygon.Points)
					{
						// A marker is drawn on every point of the preview. Marked vertices are not
						// part of the preview, so they get no marker.
						graphics.DrawNonEditableHotspot(_ixtadorPoint.X, _ixtadorPoint.Y, manipulatorLineWidth, _canvas.Environment.NonEditableHotspotColor);
					}
				}
			}

			if (_mouseCurrentPosition != null)
			{
				float tolerance = _canvas.DistanceToReal(_toleranceInPixels);
				// The filled circle has the pick radius, so it shows exactly which vertices a
				// click would reach.
				graphics.DrawCircle(_mouseCurrentPosition.X, _mouseCurrentPosition.Y, tolerance);
				if (_mode == Mode.Select || _mode == Mode.Deselect)
				{
					// A single offset of 10 pixels puts the tooltip to the right of the cursor and
					// up by the same amount.
					float yOffset = _canvas.DistanceToReal(10);
					_canvasTooltip.Draw(
						graphics,
						_mouseCurrentPosition.X + yOffset,
						_mouseCurrentPosition.Y - yOffset);
				}
			}
		}

		/// <summary>
		/// Append to context menu
		/// </summary>
		/// <param name="menus">The menu list</param>
		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}


		/// <summary>
		/// Initialize the active action
		/// </summary>
		/// <param name="actReceiver">The canvas receiver</param>
		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				throw new ArgumentNullException(global::A.VH.A(14074));
			}

			_canvas = actReceiver;
			_canvas.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(this._dialog_ToleranceChanged);

			_originalPolylineLines = new List<IxtadorPolyline>();
			_originalVertexStatus = new List<List<int>>();

			_canvasTooltip = new CanvasTooltip();
			_canvasTooltip.Text = _canvas.GetLocalizeString(global::A.VH.A(5547));
			_canvasTooltip.Initialize(actReceiver);

			// Only selected polylines are collected. Every other shape type is ignored by
			// this action.
			PagedList<IxtadorShape> _originalShapeList = new PagedList<IxtadorShape>();
			foreach (IxtadorShape _shape in _canvas.SelectedShapes)
			{
				if (_shape.ShapeType == IxtadorShapeType.Polyline)
				{
					_originalShapeList.Add(_shape);
				}
			}
			bool _nothingSelected = false;

			if (_originalShapeList.Count > 0)
			{
				// The action only runs when none of the collected shapes is locked. In every
				// other case, including a selection with no polylines, _nothingSelected stays false
				// and the action completes at once.
				if (!CanvasUtil.IsLockedShapeInShapeList(_originalShapeList, _canvas))
				{
					_nothingSelected = true;
					foreach (IxtadorShape _polyline in _originalShapeList)
					{
						_originalPolylineLines.Add((IxtadorPolyline)_polyline);
						// Each polyline gets its own list of marked vertex indices at the same
						// position, so _originalPolylineLines[i] and _originalVertexStatus[i] must
						// always be added and read together.
						_originalVertexStatus.Add(new List<int>());
					}
					_mode = Mode.Select;

					_dialog = (ISimplifyPolylinesDialog)_canvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.SimplifyPolylinesTolerance);
					_dialog.Initialize(_canvas);
					_dialog.ValuesEntered += new EventHandler(this.Dialog_Clicked);
					_dialog.SegmentAddBrushSelected += new EventHandler(this.Dialog_SelectEvent);
					_dialog.SegmentRemoveBrushSelected += new EventHandler(this.Dialog_DeselectEvent);
					_dialog.Terminated += new EventHandler(this.Dialog_Cancelled);
					_dialog.DialogClosed += new EventHandler(this.Ok_Clicked);
					_dialog.PreviewRequested += new EventHandler(this._dialog_ShowOriginalChangedCLicked);
					// The dialog must exist before the first preview is built, because
					// ToggleDisplayOfOriginalLineSegments reads _dialog.SimplifyTolerance.
					_dialog.ShowForm();

					ToggleDisplayOfOriginalLineSegments();
				}
			}
			if (!_nothingSelected)
			{
				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs(true));
				}
			}
		}

		#region Input captures

		/// <summary>
		/// Captures the keyboard press down event
		/// Use this instead of ContainsControl and set the msg.Handled to true if you don't want the control to pick up the event missed
		/// in: keyEventArgs = KeyEventArgs
		/// </summary>
		/// <param name="keyEventArgs">The key event args</param>
		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(27359));
			}

			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				// The dialog is shown only in Select or Deselect mode, so it is closed only then.
				// Escape does not restore the original shapes.
				if (_mode == Mode.Select || _mode == Mode.Deselect)
				{
					_dialog.CloseForm();
				}
				_mode = Mode.Normal;

				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs());
				}

				_canvas.InvalidateView(InvalidateViewLevels.ActionLayers);
				keyEventArgs.Handled = true;
			}
		}

		/// <summary>
		/// Key up
		/// in: keyEventArgs = KeyEventArgs
		/// </summary>
		/// <param name="keyEventArgs">The key event args</param>
		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}


		/// <summary>
		/// Capture the mouse down event
		/// Use this instead of ContainsControl and set the msg.Handled to true if you don't want the control to pick up the event missed
		/// in: mouseEventArgs = Mouse event arguments
		/// </summary>
		/// <param name="mouseEventArgs">The mouse event args</param>
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(14097));
			}

			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				if (_mouseCurrentPosition == null)
				{
					_mouseCurrentPosition = new IxtadorPoint();
				}
				// The world position is stored before marking, so the pick circle in Draw and the
				// pick itself use the same point.
				_mouseCurrentPosition.SetXY(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
				if (_mode == Mode.Deselect)
				{
					Deselect(_mouseCurrentPosition);
				}
				else if (_mode == Mode.Select)
				{
					Select(_mouseCurrentPosition);
				}
			}
			// The mouse-down is marked handled for every button, not just the left one, so the
			// canvas does not act on it.
			mouseEventArgs.Handled = true;
		}


		/// <summary>
		/// The mouse move event capture
		/// Use this instead of ContainsControl and set the msg.Handled to true if you don't want the control to pick up the event missed
		/// in: mouseEventArgs = Mouse event arguments
		/// </summary>
		/// <param name="mouseEventArgs">The mouse event args</param>
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException(global::A.VH.A(14097));
			}

			if (_mouseCurrentPosition == null)
			{
				_mouseCurrentPosition = new IxtadorPoint();
			}
			_mouseCurrentPosition.SetXY(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
			// Holding the left button while moving marks or unmarks continuously, like a brush.
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				if (_mode == Mode.Deselect)
				{
					Deselect(_mouseCurrentPosition);
				}
				else if (_mode == Mode.Select)
				{
					Select(_mouseCurrentPosition);
				}
			}

			mouseEventArgs.Handled = true;
			// Redraws on every move so the pick circle follows the cursor.
			_canvas.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// The mouse up event capture
		/// Use this instead of ContainsControl and set the msg.Handled to true if you don't want the control to pick up the event missed
		/// in: mouseEventArgs = Mouse event arguments
		/// </summary>
		/// <param name="mouseEventArgs">The mouse event args</param>
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// The mouse wheel event capture
		/// Use this instead of ContainsControl and set the msg.Handled to true if you don't want the control to pick up the event missed
		/// in: mouseEventArgs = Mouse event arguments
		/// </summary>
		/// <param name="mouseEventArgs">The mouse event args</param>
		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		#endregion Input captures

		/// <summary>
		/// Terminate the action
		/// </summary>
		public void Terminate()
		{
			// Terminate closes the dialog and completes with (true, false), and it does not
			// restore the originals.
			if (_mode == Mode.Select || _mode == Mode.Deselect)
			{
				_dialog.CloseForm();
			}
			_mode = Mode.Normal;
			if (ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs(true, false));
			}
			_canvas.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(isDisposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the specified is disposing.
		/// </summary>
		/// <param name="isDisposing">if set to <c>true</c> [is disposing].</param>
		private void Dispose(bool isDisposing)
		{
			if (!_isDisposed)
			{
				if (isDisposing)
				{
					if (_canvasTooltip != null)
					{
						_canvasTooltip.Dispose();
					}
				}
			}
			// This flag is set on every call, so a second Dispose does nothing.
			_isDisposed = true;
		}

		#endregion Public Methods and Operators
	}
}

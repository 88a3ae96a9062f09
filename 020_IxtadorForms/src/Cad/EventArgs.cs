using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Ixtador.Framework.Shapes;


namespace Ixtador.Forms.Cad
{
	/// <summary>
	/// This class defines the event argument object passed to handlers 
	/// of a CustomAction's CompletedActionResult event.
	/// </summary>
	public class ActionResultEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the outcome of a completed action. terminationOccurred and keepSelectedShapes
		/// are copied as given.
		/// </summary>
		public ActionResultEventArgs(
			bool terminationOccurred,
			bool keepSelectedShapes)
		{
			this.terminationOccurred = terminationOccurred;
			this.keepSelectedShapes = keepSelectedShapes;
		}

		/// <summary>
		/// Selected shapes are kept unless the caller says otherwise.
		/// </summary>
		public ActionResultEventArgs(bool terminationOccurred)
		{
			this.terminationOccurred = terminationOccurred;
			this.keepSelectedShapes = true;
		}

		/// <summary>
		/// With no arguments, TerminationOccurred is false and KeepSelectedShapes is true, matching
		/// the one-argument form.
		/// </summary>
		public ActionResultEventArgs()
		{
			this.keepSelectedShapes = true;
		}

		public bool TerminationOccurred
		{
			get
			{
				return this.terminationOccurred;
			}
			set
			{
				this.terminationOccurred = value;
			}
		}

		public bool Cancelled { get { return TerminationOccurred; } set { TerminationOccurred = value; } }

		public bool Canceled { get { return TerminationOccurred; } set { TerminationOccurred = value; } }

		public bool IsCanceled { get { return TerminationOccurred; } set { TerminationOccurred = value; } }

		public bool Cancel { get { return TerminationOccurred; } set { TerminationOccurred = value; } }

		/// <summary>
		/// The completing editing action's flag of the same name (ShapeEditingAction.PerformActionCompleted).
		/// </summary>
		public bool SpecificEditingActionStartForcefully { get; set; }

		public bool BoundaryEditingActionStartForcefully { get; set; }

		/// <summary>
		/// Set by an editing action whose result needs the view drawn again.
		/// </summary>
		public bool RefreshView { get; set; }

		public bool KeepSelectedShapes
		{
			get
			{
				return this.keepSelectedShapes;
			}
			set
			{
				this.keepSelectedShapes = value;
			}
		}

		/// <summary>
		/// Internal only, so these two flags can be set just within this assembly.
		/// </summary>
		internal bool CommandAndControlButtonMode
		{
			get
			{
				return this.commandAndControlButtonOperation;
			}
			set
			{
				this.commandAndControlButtonOperation = value;
			}
		}

		internal bool MakeCursorVisible
		{
			get
			{
				return this.makeCursorVisible;
			}
			set
			{
				this.makeCursorVisible = value;
			}
		}

		private bool terminationOccurred;
		private bool keepSelectedShapes;
		private bool commandAndControlButtonOperation;
		private bool makeCursorVisible;
	}


	/// <summary>
	/// This class defines the object passed by the CustomEvent method when 
	/// a key is pressed when it is pressed when the canvas has focus.
	/// </summary>
	public class CanvasKeyEventArgs
	{
		/// <summary>
		/// The arguments arrive in the order control, alt, shift, and the assignments below set
		/// each property to its like-named argument. Handled starts false.
		/// </summary>
		public CanvasKeyEventArgs(
			Keys keyCode, bool control, bool alt, bool shift)
		{
			this.KeyCode = keyCode;
			this.Alt = alt;
			this.Control = control;
			this.Shift = shift;
		}

		public bool Alt
		{
			get
			{
				return this.alt;
			}
			set
			{
				this.alt = value;
			}
		}

		public bool Control
		{
			get
			{
				return this.control;
			}
			set
			{
				this.control = value;
			}
		}

		/// <summary>
		/// A handler sets this to mark the key as consumed. It is never set by this class.
		/// </summary>
		public bool Handled
		{
			get
			{
				return this.handled;
			}
			set
			{
				this.handled = value;
			}
		}

		public Keys KeyCode
		{
			get
			{
				return this.keyCode;
			}
			set
			{
				this.keyCode = value;
			}
		}

		public bool Shift
		{
			get
			{
				return this.shift;
			}
			set
			{
				this.shift = value;
			}
		}

		bool alt;
		bool control;
		bool handled;
		Keys keyCode;
		bool shift;
	}


	/// <summary>
	/// This class defines the object passed by the CustomEvent method when a mouse 
	/// button is clicked. The event handles a mouse click event fired from the DrawArea control.
	/// </summary>
	public class CanvasMouseEventArgs
	{
		/// <summary>
		/// The point's coordinates are copied into X and Y, and the point itself is not kept. Later
		/// changes to it do not affect these args.
		/// </summary>
		public CanvasMouseEventArgs(
			MouseButtons mouseButton,
			int noOfClicks,
			int deltaValue,
			IxtadorPoint point,
			Keys keyModifiers)
		{
			// A null point is rejected at once instead of failing on the coordinate reads below.
			if (point == null) throw new ArgumentNullException("point");
			this.button = mouseButton;
			this.clicks = noOfClicks;
			this.delta = deltaValue;
			this.x = point.X;
			this.y = point.Y;
			this.keyModifiers = keyModifiers;
		}

		public MouseButtons Button
		{
			set
			{ this.button = value; }
			get
			{ return this.button; }
		}

		public int Clicks
		{
			set
			{ this.clicks = value; }
			get
			{ return this.clicks; }
		}

		/// <summary>
		/// Delta is stored as passed, with no scaling or sign change.
		/// </summary>
		public int Delta
		{
			set
			{ this.delta = value; }
			get
			{ return this.delta; }
		}

		public bool Handled
		{
			set
			{ this.handled = value; }
			get
			{ return this.handled; }
		}

		public float WorldX { get { return X; } set { X = value; } }

		public float WorldY { get { return Y; } set { Y = value; } }

		public bool IsHandled { get { return Handled; } set { Handled = value; } }

		public bool Cancel { get { return Handled; } set { Handled = value; } }

		/// <summary>
		/// Where an action that hit a hotspot wants the tooltip shown (drawing units).
		/// </summary>
		public float ToolTipLocationX { get; set; }

		public float ToolTipLocationY { get; set; }

		public float X
		{
			set
			{ this.x = value; }
			get
			{ return this.x; }
		}

		public float Y
		{
			set
			{ this.y = value; }
			get
			{ return this.y; }
		}

		public Keys KeyModifiers
		{
			set { keyModifiers = value; }
			get { return keyModifiers; }
		}

		/// <summary>
		/// Coordinates use the invariant culture, so the decimal separator is always a period
		/// whatever the user's locale. For example, x 1.5 and y 2 with the left button give " (1.5,
		/// 2)  Button=Left".
		/// </summary>
		public override string ToString()
		{
			return " (" + this.x.ToString(CultureInfo.InvariantCulture) + ", "
				+ this.y.ToString(CultureInfo.InvariantCulture) + ") "
				+ " Button=" + this.button;
		}

		MouseButtons button;
		int clicks;
		int delta;
		bool handled;
		float x;
		float y;
		Keys keyModifiers;
	}



	/// <summary>
	/// This class defines the event arguments passed to handlers 
	/// of a a canvas's PointValidation event.
	/// </summary>
	public class PointValidationEventArgs : EventArgs
	{
		/// <summary>
		/// Carries a candidate point. PointIsValid starts false and ErrorString null until a
		/// handler sets them.
		/// </summary>
		public PointValidationEventArgs(float pointX, float pointY)
		{
			this.XValueOfPoint = pointX;
			this.YValueOfPoint = pointY;
		}

		/// <summary>
		/// Leaves both coordinates at 0.
		/// </summary>
		public PointValidationEventArgs()
		{
		}

		public float XValueOfPoint
		{
			get
			{
				return this.XValue;
			}
			set
			{
				this.XValue = value;
			}
		}

		public float YValueOfPoint
		{
			get
			{
				return this.YValue;
			}
			set
			{
				this.YValue = value;
			}
		}

		public bool PointIsValid
		{
			get
			{
				return this.pointIsValid;
			}
			set
			{
				this.pointIsValid = value;
			}
		}

		public string ErrorString
		{
			get
			{
				return this.errorString;
			}
			set
			{
				this.errorString = value;
			}
		}

		private float XValue;
		private float YValue;
		private bool pointIsValid;
		private string errorString;
	}


	/// <summary>
	/// This class defines the event arguments object passed to handles of a shape event.
	/// </summary>
	public class ShapeEventArgs : EventArgs
	{
		/// <summary>
		/// Instantiate an object of this type, used to communicate the 
		/// type of event that occured.
		/// </summary>
		public ShapeEventArgs()
		{
			// The list is always created, so Shapes is empty, never null, when no shapes are
			// given.
			this.shapeList = new List<IxtadorShape>();
		}

		public ShapeEventArgs(IxtadorShape shape)
		{
			this.shapeList = new List<IxtadorShape>();
			// A null shape is still added as an entry.
			this.shapeList.Add(shape);
		}

		public ShapeEventArgs(IEnumerable<IxtadorShape> shapeList)
		{
			this.shapeList = new List<IxtadorShape>();
			// The items are copied into a new list, so later changes to the caller's collection do
			// not show here. A null sequence makes AddRange throw.
			this.shapeList.AddRange(shapeList);
		}

		public IxtadorLayer Layer
		{
			set
			{ this.layer = value; }
			get
			{ return this.layer; }
		}

		/// <summary>
		/// The internal List is exposed as IEnumerable, but callers could still cast it and change
		/// it.
		/// </summary>
		public IEnumerable<IxtadorShape> Shapes
		{
			get { return shapeList; }
		}

		private IxtadorLayer layer;
		private List<IxtadorShape> shapeList;
	}

	/// <summary>
	/// This class defines the event arguments passed to handlers for an event
	/// associated with a specific layer.
	/// </summary>
	public class LayerEventArgs : EventArgs
	{
		public LayerEventArgs(IxtadorLayer layer)
		{
			this.layer = layer;
		}

		public IxtadorLayer Layer
		{
			get
			{
				return this.layer;
			}
			set
			{
				this.layer = value;
			}
		}

		private IxtadorLayer layer;
	}


	/// <summary>
	/// This class defines the object passed by the SelectedShapesChanged event.
	/// </summary>
	public class ShapeValidationEventArgs : EventArgs
	{
		/// <summary>
		/// Instantiate an object of this type, used to communicate the 
		/// type of event that occured.
		/// </summary>
		public ShapeValidationEventArgs()
		{
		}

		/// <summary>
		/// The caller's list is stored as is, not copied, so handlers see and can change that same
		/// list.
		/// </summary>
		public ShapeValidationEventArgs(
			IList<IxtadorShape> newlySelectedShapes,
			SelectionMethodInfo info)
		{
			this.selectedShapeList = newlySelectedShapes;
			this.selectInfo = info;
		}

		/// <summary>
		/// Read-only, and null when the parameterless constructor was used.
		/// </summary>
		public IList<IxtadorShape> SelectedShapeList
		{
			get
			{
				return this.selectedShapeList;
			}
		}

		/// <summary>
		/// Get or set the event args parameter that includes information
		/// like how the selection was made, and what mouse button and 
		/// key modifiers were active at the time.
		/// </summary>
		public SelectionMethodInfo SelectionMethodInfo
		{
			// Unlike the shape list, this can be replaced after construction.
			set
			{
				this.selectInfo = value;
			}
			get
			{ return this.selectInfo; }
		}


		SelectionMethodInfo selectInfo;
		IList<IxtadorShape> selectedShapeList;
	}
}

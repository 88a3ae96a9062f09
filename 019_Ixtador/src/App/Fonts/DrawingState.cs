namespace App.Fonts
{
	using Ixtador.Conversion.Files.Readers.Gcm;
	using Ixtador.Framework.Shapes;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a state of the GCM reader regarding the reader options and
	/// GCM tags.
	/// </summary>
	internal class DrawingState
	{
		/// <summary>
		/// All of this state is static and shared by every instance and caller.
		/// </summary>
		private static IxtadorPoint basePoint;
		private static IxtadorPoint anchorPoint;
		private static IxtadorPoint currentPoint;
		private static IxtadorPoint rotationOrigin;
		private static float scaleX;
		private static float scaleY;
		private static float rotation;
		private static float skew;
		private static float zoom;
		private static bool isInclinationAngleSet;
		private static float thickness;
		private static bool isArbitraryPointshapePlotted;
		private static GcmTextMode textOrientation;
		private static List<ValuePair> points;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public DrawingState()
		{
			// Each construction resets the shared points, scale, zoom, text mode, plot list and
			// ring text defaults for everyone. Rotation, skew, thickness and the flags keep their
			// values.
			basePoint = new IxtadorPoint();
			anchorPoint = new IxtadorPoint();
			currentPoint = new IxtadorPoint();
			rotationOrigin = new IxtadorPoint();
			scaleX = 1;
			scaleY = 1;
			zoom = 1;
			textOrientation = GcmTextMode.Normal;
			points = new List<ValuePair>();
			// Ring text defaults are reset together with the drawing state, so a new reading
			// starts from left alignment and 360.
			TextDefaults.ResetDefaults();
		}

		/// <summary>
		/// Gets a default/first point.
		/// </summary>
		public static IxtadorPoint BasePoint
		{
			get
			{
				return basePoint;
			}
		}

		/// <summary>
		/// Gets the point that plotted points are relative to.
		/// </summary>
		public static IxtadorPoint AnchorPoint
		{
			get
			{
				return anchorPoint;
			}
		}

		/// <summary>
		/// Gets the current point.
		/// </summary>
		public static IxtadorPoint CurrentPoint
		{
			get
			{
				return currentPoint;
			}
		}

		/// <summary>
		/// Gets the origin of the current rotation.
		/// </summary>
		public static IxtadorPoint RotationOrigin
		{
			get
			{
				return rotationOrigin;
			}
		}

		/// <summary>
		/// Gets/sets scale factor in X-axis.
		/// </summary>
		public static float ScaleX
		{
			get
			{
				return scaleX;
			}
			set
			{
				scaleX = value;
			}
		}

		/// <summary>
		/// Gets/sets scale factor in Y-axis.
		/// </summary>
		public static float ScaleY
		{
			get
			{
				return scaleY;
			}
			set
			{
				scaleY = value;
			}
		}

		/// <summary>
		/// Gets/sets current accumulated object rotation.
		/// [deg].
		/// </summary>
		public static float Rotation
		{
			get
			{
				return rotation;
			}
			set
			{
				rotation = value;
			}
		}

		/// <summary>
		/// Gets/sets current tag object rotation.
		/// [deg].
		/// </summary>
		public static float Skew
		{
			get
			{
				return skew;
			}
			set
			{
				skew = value;
			}
		}

		/// <summary>
		/// Gets/sets Z ordering factor.
		/// </summary>
		public static float Zoom
		{
			get
			{
				return zoom;
			}
			set
			{
				zoom = value;
			}
		}

		/// <summary>
		/// Gets/sets flag indicating whether inclination angle has been explicitly specified for current tag.
		/// </summary>
		public static bool IsInclinationAngleSet
		{
			get
			{
				return isInclinationAngleSet;
			}
			set
			{
				isInclinationAngleSet = value;
			}
		}

		/// <summary>
		/// Gets/sets current inclination angle.
		/// [deg].
		/// </summary>
		public static float Thickness
		{
			get
			{
				return thickness;
			}
			set
			{
				thickness = value;
			}
		}

		/// <summary>
		/// Gets/sets text orientation type.
		/// </summary>
		public static GcmTextMode TextOrientation
		{
			get
			{
				return textOrientation;
			}
			set
			{
				textOrientation = value;
			}
		}

		/// <summary>
		/// Gets collection of plot points.
		/// </summary>
		public static List<ValuePair> Points
		{
			get
			{
				return points;
			}
		}

		/// <summary>
		/// Gets/sets flag indicating whether the arbitrary pointshape has been plotted in current tag.
		/// </summary>
		public static bool IsArbitraryPointshapePlotted
		{
			get
			{
				return isArbitraryPointshapePlotted;
			}
			set
			{
				isArbitraryPointshapePlotted = value;
			}
		}

		/// <summary>
		/// Sets a default/first point.
		/// If polyline or arc plotting is active then the previous 
		/// data point becomes the common initial point for the next plotting operation.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public static void ResetPoints(double x, double y)
		{
			// All four points start at the same position, and all rotation is cleared.
			DrawingState.AnchorPoint.X = (float)x;
			DrawingState.AnchorPoint.Y = (float)y;

			DrawingState.BasePoint.X = (float)x;
			DrawingState.BasePoint.Y = (float)y;

			DrawingState.CurrentPoint.X = (float)x;
			DrawingState.CurrentPoint.Y = (float)y;

			DrawingState.RotationOrigin.X = (float)x;
			DrawingState.RotationOrigin.Y = (float)y;

			DrawingState.Rotation = 0;
			DrawingState.Skew = 0;
		}

		/// <summary>
		/// Transforms point relative to rotation.
		/// </summary>
		/// <param name="point">Point to transform.</param>
		/// <param name="origin">Origin.</param>
		private static void RotateAround(ref IxtadorPoint point, IxtadorPoint origin)
		{
			if (0 == DrawingState.Rotation)
			{
				// no rotation to do
				return;
			}

			// The point is moved so the origin is at zero, rotated, then moved back. This rotates
			// it about the origin.
			DrawingState.AddPoint(ref point, new IxtadorPoint(-origin.X, -origin.Y));
			DrawingState.Rotate(ref point);
			DrawingState.AddPoint(ref point, origin);
		}

		/// <summary>
		/// Transforms point relative to rotation.
		/// </summary>
		/// <param name="point">Point to transform.</param>
		private static void Rotate(ref IxtadorPoint point)
		{
			double angle = 0;
			IxtadorPoint result = new IxtadorPoint();
			angle = DrawingState.Rotation * System.Math.PI / 180;
			// A positive angle turns clockwise when Y points up. For example, 90 degrees turns (1,
			// 0) into (0, -1).
			result.X = (float)(point.X * System.Math.Cos(angle) + point.Y * System.Math.Sin(angle));
			result.Y = (float)(-point.X * System.Math.Sin(angle) + point.Y * System.Math.Cos(angle));
			// The reference is pointed at a new object. A static point rotated here becomes a
			// different instance from the one callers read before.
			point = result;
		}

		/// <summary>
		/// Adds one point with another.
		/// </summary>
		/// <param name="point1">First point.</param>
		/// <param name="point2">Second point.</param>
		private static void AddPoint(ref IxtadorPoint point1, IxtadorPoint point2)
		{
			IxtadorPoint result = new IxtadorPoint();
			result.X = point1.X + point2.X;
			result.Y = point1.Y + point2.Y;
			point1 = result;
		}

		/// <summary>
		/// Sets both the tag rotation and the accumulated rotation.
		/// </summary>
		/// <param name="ctrlPointValue">Ctrl point value.</param>
		public static void SetSize(double ctrlPointValue)
		{
			DrawingState.Skew = (float)ctrlPointValue;
			DrawingState.Rotation = (float)ctrlPointValue;
		}

		/// <summary>
		/// Plots a point and/or draw to a point.
		/// Previous data point becomes initial point for draw mode.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public static void MoveAnchor(double x, double y)
		{
			// The accumulated rotation is set back to the tag rotation before the new point is
			// placed.
			DrawingState.Rotation = DrawingState.Skew;

			// Getting a plot point
			DrawingState.BasePoint.X = DrawingState.AnchorPoint.X + (float)x;
			DrawingState.BasePoint.Y = DrawingState.AnchorPoint.Y + (float)y;
			DrawingState.RotateAround(ref DrawingState.basePoint, DrawingState.AnchorPoint);

			DrawingState.CurrentPoint.X = DrawingState.BasePoint.X;
			DrawingState.CurrentPoint.Y = DrawingState.BasePoint.Y;

			// Later translations and rotations turn about this new point.
			DrawingState.RotationOrigin.X = DrawingState.CurrentPoint.X;
			DrawingState.RotationOrigin.Y = DrawingState.CurrentPoint.Y;
		}

		/// <summary>
		/// Accumulates rotation angle.
		/// </summary>
		/// <param name="value">Rotation angle [deg] relative to current rotation position.</param>
		public static void AddRotation(double value)
		{
			DrawingState.Rotation += (float)value;
		}

		/// <summary>
		/// Sets new object origin.
		/// </summary>
		/// <param name="x">X coordinate of new origin.</param>
		/// <param name="y">Y coordinate of new origin.</param>
		public static void TranslateCurrent(double x, double y)
		{
			DrawingState.CurrentPoint.X += (float)x;
			DrawingState.CurrentPoint.Y += (float)y;

			// The move is rotated about the previous origin before the origin advances to the
			// result.
			DrawingState.RotateAround(ref DrawingState.currentPoint, DrawingState.RotationOrigin);

			DrawingState.RotationOrigin.X = DrawingState.CurrentPoint.X;
			DrawingState.RotationOrigin.Y = DrawingState.CurrentPoint.Y;
		}

		/// <summary>
		/// Sets new object origin.
		/// </summary>
		/// <param name="point">The new origin.</param>
		public static void TranslateCurrentBy(IxtadorPoint point)
		{
			DrawingState.TranslateCurrent(point.X, point.Y);
		}

		/// <summary>
		/// Deep point copy.
		/// </summary>
		/// <param name="point">Object to copy.</param>
		/// <returns><see cref="IxtadorPoint"/> Result copy.</returns>
		public static IxtadorPoint ClonePoint(IxtadorPoint point)
		{
			// This is a new object, so later changes to the source point do not affect the copy.
			IxtadorPoint retval = new IxtadorPoint();
			retval.X = point.X;
			retval.Y = point.Y;
			return retval;
		}
	}
}

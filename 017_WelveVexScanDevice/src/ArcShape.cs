namespace WelveVex.ScanDevice
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml.Serialization;

	using WelveVex.ScanDevice.Base;

	/// <summary>
	/// Represents an arc that is described by a center point, radius, start angle and sweep angle.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class ArcShape : ScanShape
	{
		/// <summary>
		/// Variable to hold center point of arc
		/// </summary>
		private Point3D centerPoint;

		/// <summary>
		/// Variable to hold start angle of arc
		/// </summary>
		private float startAngle;

		/// <summary>
		/// Variable to hold sweep angle of arc
		/// </summary>
		private float sweepAngle;

		/// <summary>
		/// Variable to hold radius of arc
		/// </summary>
		private float radius;

		/// <summary>
		/// Variable to hold maximum segmentation error of arc
		/// </summary>
		private float maximumSegmentationError;

		/// <summary>
		/// Variable to hold cutter compensation width of arc
		/// </summary>
		private float cutterCompensationWidth;

		/// <summary>
		/// Variable to hold cutter compensation direction of arc
		/// </summary>
		private CutterCompensationDirection cutterCompensationDirection;

		/// <summary>
		/// Variable to hold cutter compensation extension style of arc
		/// </summary>
		private CutterCompensationExtensionStyle cutterCompensationExtensionStyle;

		/// <summary>
		/// Variable to hold number of turns of arc
		/// </summary>
		private float numberOfTurns;

		/// <summary>
		/// Gets the value of shape type of arc.
		/// </summary>
		[SmapiCppIgnoredAttribute]
		public override ScanShapeType ShapeType
		{
			get
			{
				return ScanShapeType.Arc;
			}
		}

		/// <summary>
		/// Gets or sets the CenterPoint of the arc.
		/// </summary>
		/// <value>Center point of the arc as Point3D</value>
		public Point3D CenterPoint
		{
			get
			{
				return this.centerPoint;
			}

			set
			{
				this.centerPoint = value;
			}
		}

		/// <summary>
		/// Gets or sets the arc's sweep angle in radians.
		/// </summary>
		/// <remarks>Positive values are counter clockwise arcs, negative values are clockwise.</remarks>
		[SmapiCppIncludedAttribute]
		public float SweepAngle
		{
			get
			{
				return this.sweepAngle;
			}

			set
			{
				this.sweepAngle = value;
				// Keeps numberOfTurns in step with the sweep and never negative. For example, a
				// sweep of -3π gives 1.5 turns.
				this.numberOfTurns = (float)Math.Abs(this.sweepAngle / (2.0 * Math.PI));
			}
		}

		/// <summary>
		/// Gets or sets the radius of the arc.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float Radius
		{
			get
			{
				return this.radius;
			}

			set
			{
				this.radius = value;
			}
		}

		/// <summary>
		///  Gets or sets the arc's start angle in radians measured from the X axis.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float StartAngle
		{
			get
			{
				return this.startAngle;
			}

			set
			{
				this.startAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum allowable segmentation error (in meters) when generating lines for a
		/// particular arc. When the line approximation is produced for an arc is calculated, error of the approximation should not
		/// exceed the value for maximumSegmentationError property.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float MaximumSegmentationError
		{
			get
			{
				return this.maximumSegmentationError;
			}

			set
			{
				this.maximumSegmentationError = value;
			}
		}

		/// <summary>
		/// Gets or sets the cutter compensation width (in meters) for a given shape. The value must be positive.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float CutterCompensationWidth
		{
			get
			{
				return this.cutterCompensationWidth;
			}

			set
			{
				this.cutterCompensationWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the direction of the cutter compensation for a given shape.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public CutterCompensationDirection CutterCompensationDirection
		{
			get
			{
				return this.cutterCompensationDirection;
			}

			set
			{
				this.cutterCompensationDirection = value;
			}
		}

		/// <summary>
		/// Gets or sets the cutter compensation direction for a given shape.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public CutterCompensationExtensionStyle CutterCompensationExtensionStyle
		{
			get
			{
				return this.cutterCompensationExtensionStyle;
			}

			set
			{
				this.cutterCompensationExtensionStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of turns of arc
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float NumberOfTurns
		{
			get
			{
				return this.numberOfTurns;
			}

			set
			{
				// The sign of the value is dropped. Direction comes from the current sweep, so the
				// existing clockwise sense is kept. For example, 0.5 turns on a clockwise arc
				// gives a sweep of -π.
				this.numberOfTurns = Math.Abs(value);
				float sweepAngle = (float)Math.Abs(this.numberOfTurns * 2 * Math.PI);
				float newSweepAngle = this.IsClockwise ? -sweepAngle : sweepAngle;
				this.sweepAngle = newSweepAngle;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value representing the arc rotation direction.
		/// </summary>
		public bool IsClockwise
		{
			get
			{
				// Clockwise is encoded only by a negative sweep. A zero sweep counts as
				// counter-clockwise.
				return this.SweepAngle < 0.0f;
			}

			set
			{
				// Getting the angle value to change the direction of the arc to clockwise or counter clockwise
				float angle = Math.Abs(this.sweepAngle);
				// Only the sign changes and the magnitude is kept. With a zero sweep there is
				// nothing to flip, so setting true has no visible effect.
				float newSweepAngle = value ? -angle : angle;
				this.sweepAngle = newSweepAngle;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArcShape"/> class.
		/// </summary>
		public ArcShape()
		{
			// Created here because CopyShape writes into the existing point in place instead of
			// replacing it.
			this.centerPoint = new Point3D();
			((IScanShape)this).ShapeName = "Arc";
		}

		/// <summary>
		/// Returns a deep copy clone of this shape object including all properties and shape attributes.
		/// </summary>
		/// <returns>Clone of this shape object.</returns>
		[SmapiCppIncludedAttribute]
		public override ScanShape Clone()
		{
			ArcShape arc = new ArcShape();
			arc.Copy(this);

			return arc;
		}

		/// <summary>
		/// Copy the properties of the object of type ScanShape to the object.
		/// </summary>
		/// <param name="sourceShape">ScanShape object</param>
		[SmapiCppIncludedAttribute]
		protected override void CopyShape(ScanShape sourceShape)
		{
			ArcShape copyShape = (ArcShape)sourceShape;

			this.CenterPoint.Copy(
					copyShape.CenterPoint.X,
					copyShape.CenterPoint.Y,
					copyShape.CenterPoint.Z);
			this.Radius = copyShape.Radius;
			this.StartAngle = copyShape.StartAngle;
			// Assigning the sweep through the property also recomputes numberOfTurns. The next
			// line then overwrites it with the source's stored value.
			this.SweepAngle = copyShape.sweepAngle;
			this.numberOfTurns = copyShape.NumberOfTurns;
			this.CutterCompensationDirection = copyShape.CutterCompensationDirection;
			this.CutterCompensationExtensionStyle = copyShape.CutterCompensationExtensionStyle;
			this.CutterCompensationWidth = copyShape.CutterCompensationWidth;
			this.MaximumSegmentationError = copyShape.MaximumSegmentationError;
		}
	}
}

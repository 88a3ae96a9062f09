/*
 * Describes a spiral around a center point. Its settings are pitch, inner and outer radius, inner
 * and outer rotations, direction flags, a return-to-start flag and an angle. The property setters
 * reject out-of-range values: a null center, pitch or outer radius of zero or less, and negative
 * inner radius or rotations. Clone makes a new spiral and passes it to the inherited Copy.
 * CopyShape copies a same-typed source, partly through the checked setters and partly by writing
 * fields directly.
 */
using System;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
	[global::System.Runtime.InteropServices.ComVisible(true)]
	[global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class SpiralShape : ScanShape
	{
		private Point3D centerPoint;

		private float pitch;

		private float innerRadius;

		private float outerRadius;

		private float innerRotations;

		private float outerRotations;

		private bool clockwise;

		private bool outwards;

		private bool returnToStart;

		private float angle;

		[SmapiCppIgnored]
		public override ScanShapeType ShapeType => ScanShapeType.Spiral;

		[SmapiCppIncluded]
		public Point3D CenterPoint
		{
			get
			{
				return centerPoint;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value, LocalizingResources.ErrorMsg_SpiralShape_CenterPointCannotBeNull);
				}
				centerPoint = value;
			}
		}

		[SmapiCppIncluded]
		public float Pitch
		{
			get
			{
				return pitch;
			}
			set
			{
				// Zero is rejected as well as negatives. This matches the 0.1 default set by the
				// constructor.
				if (value <= 0f)
				{
					throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value, LocalizingResources.ErrorMsg_SpiralShape_PitchShouldBeGreaterThanZero);
				}
				pitch = value;
			}
		}

		[SmapiCppIncluded]
		public float InnerRadius
		{
			get
			{
				return innerRadius;
			}
			set
			{
				// Unlike OuterRadius, zero is allowed here, so the spiral may start at the center
				// point.
				if (value < 0f)
				{
					throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value, LocalizingResources.ErrorMsg_SpiralShape_InnerRadiusGreaterEqualToZero);
				}
				innerRadius = value;
			}
		}

		[SmapiCppIncluded]
		public float OuterRadius
		{
			get
			{
				return outerRadius;
			}
			set
			{
				// The constructor leaves this at its default of zero, which this setter would
				// reject. A new spiral therefore has an outer radius the property itself cannot
				// assign.
				if (value <= 0f)
				{
					throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value, LocalizingResources.ErrorMsg_SpiralShape_OuterRadiusGreaterThanZero);
				}
				outerRadius = value;
			}
		}

		[SmapiCppIncluded]
		public float Angle
		{
			get
			{
				return angle;
			}
			// The angle is stored without any range check.
			set
			{
				angle = value;
			}
		}

		[SmapiCppIncluded]
		public float InnerRotations
		{
			get
			{
				return innerRotations;
			}
			set
			{
				if (value < 0f)
				{
					throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value, LocalizingResources.ErrorMsg_SpiralShape_InnerRotationsGreaterOrEqualToZero);
				}
				innerRotations = value;
			}
		}

		[SmapiCppIncluded]
		public float OuterRotations
		{
			get
			{
				return outerRotations;
			}
			set
			{
				if (value < 0f)
				{
					throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value, LocalizingResources.ErrorMsg_SpiralShape_OuterRotationsGreaterOrEqualZero);
				}
				outerRotations = value;
			}
		}

		[SmapiCppIncluded]
		public bool Clockwise
		{
			get
			{
				return clockwise;
			}
			set
			{
				clockwise = value;
			}
		}

		[SmapiCppIncluded]
		public bool Outwards
		{
			get
			{
				return outwards;
			}
			set
			{
				outwards = value;
			}
		}

		[SmapiCppIncluded]
		public bool ReturnToStart
		{
			get
			{
				return returnToStart;
			}
			set
			{
				returnToStart = value;
			}
		}

		/// <summary>
		/// Apart from the center point, outwards (true) and pitch (0.1), every setting keeps its
		/// type default: zero radii and rotations and false flags.
		/// </summary>
		public SpiralShape()
		{
			centerPoint = new Point3D();
			outwards = true;
			pitch = 0.1f;
			((IScanShape)this).ShapeName = "Spiral";
		}

		[SmapiCppIncluded]
		public override ScanShape Clone()
		{
			SpiralShape spiralShape = new SpiralShape();
			spiralShape.Copy(this);
			return spiralShape;
		}

		[SmapiCppIncluded]
		protected override void CopyShape(ScanShape sourceShape)
		{
			SpiralShape spiralShape = (SpiralShape)(object)sourceShape;
			// Copies the coordinates into this shape's existing center point, so the two spirals
			// do not share one Point3D.
			CenterPoint.Copy(spiralShape.CenterPoint);
			// These go through the checked setters. The source values already passed the same
			// checks or are constructor defaults, so they are accepted.
			Pitch = spiralShape.Pitch;
			// Written directly to the field, skipping the setter's check that the value is not
			// negative.
			innerRadius = spiralShape.InnerRadius;
			// Writes the field directly, so a source whose outer radius is still the default zero
			// copies without the setter check.
			outerRadius = spiralShape.OuterRadius;
			InnerRotations = spiralShape.InnerRotations;
			OuterRotations = spiralShape.OuterRotations;
			Clockwise = spiralShape.Clockwise;
			Outwards = spiralShape.Outwards;
			ReturnToStart = spiralShape.ReturnToStart;
			Angle = spiralShape.Angle;
		}
	}
}

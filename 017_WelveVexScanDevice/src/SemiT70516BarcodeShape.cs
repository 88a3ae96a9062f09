/*
 * Describes a barcode shape whose data text, location, angle, inversion, quiet zone, flips and
 * hatch directions are editable. Its matrix size, height, format, hatch pattern, auto-expand and
 * marking order are fixed by read-only properties. Clone creates a fresh instance and passes it to
 * the inherited Copy. CopyShape copies the editable values from another shape of this same type.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
	[global::System.Runtime.InteropServices.ComVisible(true)]
	[global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class SemiT70516BarcodeShape : ScanShape
	{
		private string text;

		private float angle;

		private bool invertImage;

		private Point3D location;

		private bool flipHorizontally;

		private bool flipVertically;

		private bool quietZone;

		private BarcodeScanDirection hatchLineDirection;

		private BarcodeScanDirection hatchingDirection;

		public override ScanShapeType ShapeType => ScanShapeType.SemiT70516Barcode;

		[SmapiCppIncluded]
		public Point3D Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		/// <summary>
		/// Fixed values: the size is always S8x32, the height is always 1 and the format is always
		/// Default.
		/// </summary>
		[SmapiCppIncluded]
		public DataMatrixSize DataMatrixSize => DataMatrixSize.S8x32;

		[SmapiCppIncluded]
		public float Height => 1f;

		[SmapiCppIncluded]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		/// <summary>
		/// Builds a new dot hatch pattern on every read, so callers do not share one pattern
		/// instance.
		/// </summary>
		public BarcodeHatchPattern HatchPattern => BarcodeHatchPattern.CreateDotHatchPattern(1);

		[SmapiCppIncluded]
		public float Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
			}
		}

		[SmapiCppIncluded]
		public bool InvertImage
		{
			get
			{
				return invertImage;
			}
			set
			{
				invertImage = value;
			}
		}

		[SmapiCppIncluded]
		public bool QuietZone
		{
			get
			{
				return quietZone;
			}
			set
			{
				quietZone = value;
			}
		}

		[SmapiCppIncluded]
		public DataMatrixFormat DataMatrixFormat => DataMatrixFormat.Default;

		/// <summary>
		/// Auto-expand is always off and the marking order is always HeadToTail. Neither can be
		/// changed.
		/// </summary>
		[SmapiCppIncluded]
		public bool AutoExpand => false;

		[SmapiCppIncluded]
		public bool FlipHorizontally
		{
			get
			{
				return flipHorizontally;
			}
			set
			{
				flipHorizontally = value;
			}
		}

		[SmapiCppIncluded]
		public bool FlipVertically
		{
			get
			{
				return flipVertically;
			}
			set
			{
				flipVertically = value;
			}
		}

		[SmapiCppIncluded]
		public MarkingOrder MarkingOrder => MarkingOrder.HeadToTail;

		[SmapiCppIncluded]
		public BarcodeScanDirection HatchLineDirection
		{
			get
			{
				return hatchLineDirection;
			}
			set
			{
				hatchLineDirection = value;
			}
		}

		[SmapiCppIncluded]
		public BarcodeScanDirection HatchingDirection
		{
			get
			{
				return hatchingDirection;
			}
			set
			{
				hatchingDirection = value;
			}
		}

		/// <summary>
		/// The text starts empty rather than null. The shape name is set through the explicit
		/// IScanShape interface.
		/// </summary>
		public SemiT70516BarcodeShape()
		{
			location = new Point3D();
			Text = string.Empty;
			((IScanShape)this).ShapeName = "SemiT70516 Barcode";
		}

		[SmapiCppIncluded]
		public override ScanShape Clone()
		{
			SemiT70516BarcodeShape semiT70516BarcodeShape = new SemiT70516BarcodeShape();
			semiT70516BarcodeShape.Copy(this);
			return semiT70516BarcodeShape;
		}

		[SmapiCppIncluded]
		protected override void CopyShape(ScanShape sourceShape)
		{
			// The cast throws InvalidCastException if the source is some other ScanShape type.
			SemiT70516BarcodeShape semiT70516BarcodeShape = (SemiT70516BarcodeShape)(object)sourceShape;
			// Builds a new Point3D from the source coordinates, so the two shapes never share one
			// location object.
			Location = new Point3D(semiT70516BarcodeShape.Location.X, semiT70516BarcodeShape.Location.Y, semiT70516BarcodeShape.Location.Z);
			Text = semiT70516BarcodeShape.Text;
			Angle = semiT70516BarcodeShape.Angle;
			FlipHorizontally = semiT70516BarcodeShape.FlipHorizontally;
			FlipVertically = semiT70516BarcodeShape.FlipVertically;
			HatchingDirection = semiT70516BarcodeShape.HatchingDirection;
			HatchLineDirection = semiT70516BarcodeShape.HatchLineDirection;
			InvertImage = semiT70516BarcodeShape.InvertImage;
			QuietZone = semiT70516BarcodeShape.QuietZone;
		}
	}
}

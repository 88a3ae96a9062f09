/*
 * Defines the fill ("hatch") settings for a barcode as an abstract base with five concrete kinds,
 * each holding only its own numeric or flag values. Callers build an instance through the static
 * Create methods or a constructor, then persist it with Serialize and restore it with Deserialize
 * on a fresh instance of the same class. The binary form carries no type marker, so the reader
 * must already know which subclass to create; the BarcodeHatchPatternType property supplies that
 * tag. Clone yields an independent copy.
 */
using System.IO;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.Base
{
	/// <summary>
	/// Members take implicit values 0 to 4 in declaration order, so inserting or reordering members
	/// changes the stored numbers.
	/// </summary>
	[ComVisible(true)]
	public enum BarcodeHatchPatternType
	{
		Line,
		Helix,
		Dot,
		Circle,
		DotCircle
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public abstract class BarcodeHatchPattern
	{
		/// <summary>
		/// Each subclass returns one fixed constant, so callers can branch on kind without type
		/// checks.
		/// </summary>
		public abstract BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get;
		}

		/// <summary>
		/// Implementations write fields in a fixed order with fixed widths and nothing else, not
		/// even the pattern kind.
		/// </summary>
		public abstract void Serialize(BinaryWriter writer);
		/// <summary>
		/// Must read exactly what Serialize wrote, in the same order; reading with the wrong
		/// subclass misaligns every later value in the stream.
		/// </summary>
		public abstract void Deserialize(BinaryReader reader);
		/// <summary>
		/// Every field is a value type, so the copy shares no state with the source.
		/// </summary>
		public abstract BarcodeHatchPattern Clone();

		/// <summary>
		/// All three properties are set here, replacing the constructor's default line spacing.
		/// </summary>
		public static BarcodeHatchPattern CreateLineHatchPattern(float lineSpace, bool vertical, bool serpentine)
		{
			return new LineBarcodeHatchPattern()
			{
				LineSpace = lineSpace,
				Serpentine = serpentine,
				Vertical = vertical,
			};
		}

		public static BarcodeHatchPattern CreateHelixHatchPattern(float lineSpace)
		{
			return new HelixBarcodeHatchPattern()
			{
				LineSpace = lineSpace
			};
		}

		public static BarcodeHatchPattern CreateDotHatchPattern(int dotDuration)
		{
			return new DotBarcodeHatchPattern()
			{
				DotDuration = dotDuration
			};
		}

		public static BarcodeHatchPattern CreateCircleHatchPattern(float circleRadius)
		{
			return new CircleBarcodeHatchPattern()
			{
				CircleRadius = circleRadius
			};
		}

		public static BarcodeHatchPattern CreateDotCircleHatchPattern(float circleRadius, int dotsPerCircle, int dotDuration)
		{
			return new DotCircleBarcodeHatchPattern()
			{
				CircleRadius = circleRadius,
				DotsPerCircle = dotsPerCircle,
				DotDuration = dotDuration
			};
		}

		/// <summary>
		/// Only derived classes or code in this assembly can call this constructor.
		/// </summary>
		protected internal BarcodeHatchPattern()
		{
		}
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class LineBarcodeHatchPattern : BarcodeHatchPattern
	{
		private float lineSpace;
		private bool serpentine;
		private bool vertical;
		
		public float LineSpace
		{
			get { return lineSpace; }
			set { lineSpace = value; }
		}

		public bool Serpentine
		{
			get { return serpentine; }
			set { serpentine = value; }
		}

		public bool Vertical
		{
			get { return vertical; }
			set { vertical = value; }
		}

		public LineBarcodeHatchPattern()
		{
			// This default applies when an instance is created directly, such as before
			// Deserialize overwrites it.
			lineSpace = 0.01f;
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Line; }
		}

		/// <summary>
		/// Layout is a 4-byte float followed by two 1-byte booleans, 6 bytes in total.
		/// </summary>
		public override void Deserialize(BinaryReader reader)
		{
			lineSpace = reader.ReadSingle();
			serpentine = reader.ReadBoolean();
			vertical = reader.ReadBoolean();
		}

		public override void Serialize(BinaryWriter writer)
		{
			writer.Write(lineSpace);
			writer.Write(serpentine);
			writer.Write(vertical);
		}

		public override BarcodeHatchPattern Clone()
		{
			return new LineBarcodeHatchPattern()
			{
				LineSpace = LineSpace,
				Serpentine = Serpentine,
				Vertical = Vertical,
			};
		}
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class HelixBarcodeHatchPattern : BarcodeHatchPattern
	{
		private float lineSpace;
		
		public float LineSpace
		{
			get { return lineSpace; }
			set { lineSpace = value; }
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Helix; }
		}

		public HelixBarcodeHatchPattern()
		{
			// Same default spacing as the line pattern.
			lineSpace = 0.01f;
		}

		public override void Deserialize(BinaryReader reader)
		{
			lineSpace = reader.ReadSingle();
		}

		public override void Serialize(BinaryWriter writer)
		{
			writer.Write(lineSpace);
		}

		public override BarcodeHatchPattern Clone()
		{
			return new HelixBarcodeHatchPattern()
			{
				LineSpace = LineSpace,
			};
		}
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class DotBarcodeHatchPattern : BarcodeHatchPattern
	{
		private int dotDuration;

		public int DotDuration
		{
			get { return dotDuration; }
			set { dotDuration = value; }
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Dot; }
		}

		public DotBarcodeHatchPattern()
		{
			// The default duration is 100; the factory and Deserialize replace it.
			dotDuration = 100;
		}

		public override void Deserialize(BinaryReader reader)
		{
			// The whole record is one 4-byte integer.
			dotDuration = reader.ReadInt32();
		}

		public override void Serialize(BinaryWriter writer)
		{
			writer.Write(dotDuration);
		}

		public override BarcodeHatchPattern Clone()
		{
			return new DotBarcodeHatchPattern()
			{
				DotDuration = DotDuration
			};
		}
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class CircleBarcodeHatchPattern : BarcodeHatchPattern
	{
		private float circleRadius;
		
		public float CircleRadius
		{
			get { return circleRadius; }
			set { circleRadius = value;	}
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Circle; }
		}

		public CircleBarcodeHatchPattern()
		{
			// The default radius is half the default line spacing used by the line and helix
			// patterns.
			circleRadius = 0.005f;
		}

		public override void Deserialize(BinaryReader reader)
		{
			circleRadius = reader.ReadSingle();
		}

		public override void Serialize(BinaryWriter writer)
		{
			writer.Write(circleRadius);
		}

		public override BarcodeHatchPattern Clone()
		{
			return new CircleBarcodeHatchPattern()
			{
				CircleRadius = CircleRadius
			};
		}
	}

	/// <summary>
	/// Combines the circle radius with the dot settings; its record is 12 bytes: one float, then
	/// two ints.
	/// </summary>
	public class DotCircleBarcodeHatchPattern : BarcodeHatchPattern
	{
		private float circleRadius;
		private int dotsPerCircle;
		private int dotDuration;

		public int DotDuration
		{
			get { return dotDuration; }
			set { dotDuration = value; }
		}

		public int DotsPerCircle
		{
			get { return dotsPerCircle; }
			set { dotsPerCircle = value; }
		}

		public float CircleRadius
		{
			get { return circleRadius; }
			set { circleRadius = value; }
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.DotCircle; }
		}

		/// <summary>
		/// The duration is not set here, so a directly constructed instance has 0, unlike the 100
		/// default of the dot pattern.
		/// </summary>
		public DotCircleBarcodeHatchPattern()
		{
			circleRadius = 0.005f;
			dotsPerCircle = 10;
		}

		/// <summary>
		/// Reads radius as a float and then dots per circle and dot duration as ints, matching Serialize.
		/// </summary>
		public override void Deserialize(BinaryReader reader)
		{
			circleRadius = reader.ReadSingle();
			dotsPerCircle = reader.ReadInt32();
			dotDuration = reader.ReadInt32();
		}

		public override void Serialize(BinaryWriter writer)
		{
			writer.Write(circleRadius);
			writer.Write(dotsPerCircle);
			writer.Write(dotDuration);
		}

		public override BarcodeHatchPattern Clone()
		{
			// The copy goes through the property setters, which store values unchanged.
			return new DotCircleBarcodeHatchPattern()
			{
				CircleRadius = CircleRadius,
				DotsPerCircle = DotsPerCircle,
				DotDuration = DotDuration
			};
		}
	}
}

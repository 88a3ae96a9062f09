using System;
using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Fills the modules of a barcode with concentric circles.
	/// </summary>
	public class CircleBarcodeHatchPattern : BarcodeHatchPattern
	{
		public CircleBarcodeHatchPattern()
		{
		}

		/// <summary>
		/// Circles of the given radius, as the barcode dialog builds them.
		/// </summary>
		public CircleBarcodeHatchPattern(float circleRadius)
		{
			CircleRadius = circleRadius;
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Circle; }
		}

		/// <summary>
		/// Gets or sets the spacing between the circles, in inches.
		/// </summary>
		public float Spacing { get; set; }

		// member the scan device API sets
		public float CircleRadius { get; set; }

		/// <summary>
		/// Gets the spacing in the generator's points, at the 300 points per inch it is
		/// initialised with.
		/// </summary>
		public int ToGapPoints()
		{
			return (int)Math.Round(Spacing * 300f);
		}

		public override BarcodeHatchPattern Clone()
		{
			return (BarcodeHatchPattern)MemberwiseClone();
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write(Spacing);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			Spacing = reader.ReadSingle();
		}
	}
}

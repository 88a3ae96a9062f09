using System;
using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Fills the modules of a barcode with circles of dots.
	/// </summary>
	public class DotCircleBarcodeHatchPattern : BarcodeHatchPattern
	{
		public DotCircleBarcodeHatchPattern()
		{
		}

		/// <summary>
		/// Circles of dots of the given radius and count, as the barcode dialog builds them.
		/// </summary>
		public DotCircleBarcodeHatchPattern(float circleRadius, int dotsPerCircle)
		{
			CircleRadius = circleRadius;
			DotsPerCircle = dotsPerCircle;
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.DotCircle; }
		}

		/// <summary>
		/// Gets or sets the spacing between the circles, in inches.
		/// </summary>
		public float Spacing { get; set; }

		/// <summary>
		/// Gets or sets the spacing between the dots of a circle, in inches.
		/// </summary>
		public float DotSpacing { get; set; }

		// members the scan device API sets
		public float CircleRadius { get; set; }
		public int DotsPerCircle { get; set; }

		/// <summary>
		/// Gets the circle spacing in the generator's points, at the 300 points per inch it is
		/// initialised with.
		/// </summary>
		public int ToCircleGapPoints()
		{
			return (int)Math.Round(Spacing * 300f);
		}

		/// <summary>
		/// Gets the dot spacing in the generator's points.
		/// </summary>
		public int ToDotGapPoints()
		{
			return (int)Math.Round(DotSpacing * 300f);
		}

		public override BarcodeHatchPattern Clone()
		{
			return (BarcodeHatchPattern)MemberwiseClone();
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write(Spacing);
			writer.Write(DotSpacing);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			Spacing = reader.ReadSingle();
			DotSpacing = reader.ReadSingle();
		}
	}
}

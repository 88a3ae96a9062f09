using System;
using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Fills the modules of a barcode with a helix of the given pitch.
	/// </summary>
	public class HelixBarcodeHatchPattern : BarcodeHatchPattern
	{
		public HelixBarcodeHatchPattern()
		{
		}

		/// <summary>
		/// A helix of the given pitch, as the barcode dialog builds it.
		/// </summary>
		public HelixBarcodeHatchPattern(float pitch)
		{
			Pitch = pitch;
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Helix; }
		}

		/// <summary>
		/// Gets or sets the distance between the turns of the helix, in inches.
		/// </summary>
		public float Pitch { get; set; }

		/// <summary>
		/// Gets the pitch in the generator's points, at the 300 points per inch it is initialised
		/// with.
		/// </summary>
		public int ToGapPoints()
		{
			return (int)Math.Round(Pitch * 300f);
		}

		public override BarcodeHatchPattern Clone()
		{
			return (BarcodeHatchPattern)MemberwiseClone();
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write(Pitch);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			Pitch = reader.ReadSingle();
		}
	}
}

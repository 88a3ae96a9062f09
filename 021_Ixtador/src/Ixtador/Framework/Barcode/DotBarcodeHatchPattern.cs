using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Marks each module of a barcode as one dot; the pattern holds no settings.
	/// </summary>
	public class DotBarcodeHatchPattern : BarcodeHatchPattern
	{
		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Dot; }
		}

		public override BarcodeHatchPattern Clone()
		{
			return new DotBarcodeHatchPattern();
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
		}
	}
}

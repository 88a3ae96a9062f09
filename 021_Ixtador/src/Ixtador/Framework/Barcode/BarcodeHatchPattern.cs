using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Base class of the patterns that fill the modules of a barcode. IsDirty tells the barcode
	/// settings that the pattern changed since the barcode data was generated.
	/// </summary>
	public abstract class BarcodeHatchPattern
	{
		protected BarcodeHatchPattern()
		{
		}

		public abstract BarcodeHatchPatternType BarcodeHatchPatternType { get; }

		public bool IsDirty { get; set; }

		public abstract BarcodeHatchPattern Clone();

		public abstract void Serialize(BinaryWriter writer, float serializeVersion);

		public abstract void Deserialize(BinaryReader reader, float deserializeVersion);
	}
}

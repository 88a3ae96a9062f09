using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of one Macro PDF417 barcode: a PDF417 barcode that is a segment of a file.
	/// </summary>
	public class MacroPDF417BarcodeSetting : PDF417BarcodeSetting
	{
		public MacroPDF417BarcodeSetting()
		{
			BarcodeType = BarcodeType.MacroPDF417;
		}

		public int SegmentIndex { get; set; }

		public int FileId { get; set; }

		public string FileName { get; set; }

		public string Sender { get; set; }

		public string Addressee { get; set; }

		public int FileSize { get; set; }

		public int Timestamp { get; set; }

		public int Checksum { get; set; }

		public string OptionalDataFile { get; set; }

		public bool Segmented { get; set; }

		/// <summary>
		/// Writes the base settings, then the fields of this kind in declaration order.
		/// </summary>
		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			base.Serialize(writer, serializeVersion);
			writer.Write(SegmentIndex);
			writer.Write(FileId);
			writer.Write(FileName ?? string.Empty);
			writer.Write(Sender ?? string.Empty);
			writer.Write(Addressee ?? string.Empty);
			writer.Write(FileSize);
			writer.Write(Timestamp);
			writer.Write(Checksum);
			writer.Write(OptionalDataFile ?? string.Empty);
			writer.Write(Segmented);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize(reader, deserializeVersion);
			SegmentIndex = reader.ReadInt32();
			FileId = reader.ReadInt32();
			FileName = reader.ReadString();
			Sender = reader.ReadString();
			Addressee = reader.ReadString();
			FileSize = reader.ReadInt32();
			Timestamp = reader.ReadInt32();
			Checksum = reader.ReadInt32();
			OptionalDataFile = reader.ReadString();
			Segmented = reader.ReadBoolean();
		}
	}
}

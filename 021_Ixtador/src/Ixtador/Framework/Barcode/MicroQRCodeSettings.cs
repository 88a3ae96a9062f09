using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a Micro QR code.
	/// </summary>
	public class MicroQRCodeSettings : BarcodeSettings
	{
		public MicroQRCodeSettings()
		{
			BarcodeType = BarcodeType.MicroQRCode;
		}

		public int Version { get; set; }

		public int EncodeMode { get; set; }

		public int Mask { get; set; }

		public int KanjiSubmode { get; set; }

		public int AIIdentifier { get; set; }

		public int DataProcessor { get; set; }

		public int StringEncoding { get; set; }

		public int ReadableTextPlacement { get; set; }

		public int ReadableTextJustification { get; set; }

		// member the barcode manipulator uses: the stored width of the symbol
		public float Width { get; set; }

		// members the scan device API sets: auto expansion and the directions of the hatch
		public bool AutoExpand { get; set; }
		public BarcodeScanDirection HatchingDirection { get; set; }
		public BarcodeScanDirection HatchLineDirection { get; set; }
		public QRCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

		/// <summary>
		/// Writes the base settings, then the fields of this kind in declaration order.
		/// </summary>
		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			base.Serialize(writer, serializeVersion);
			writer.Write(Version);
			writer.Write(EncodeMode);
			writer.Write(Mask);
			writer.Write(KanjiSubmode);
			writer.Write(AIIdentifier);
			writer.Write(DataProcessor);
			writer.Write(StringEncoding);
			writer.Write(ReadableTextPlacement);
			writer.Write(ReadableTextJustification);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize(reader, deserializeVersion);
			Version = reader.ReadInt32();
			EncodeMode = reader.ReadInt32();
			Mask = reader.ReadInt32();
			KanjiSubmode = reader.ReadInt32();
			AIIdentifier = reader.ReadInt32();
			DataProcessor = reader.ReadInt32();
			StringEncoding = reader.ReadInt32();
			ReadableTextPlacement = reader.ReadInt32();
			ReadableTextJustification = reader.ReadInt32();
		}
	}
}

using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a PDF417 barcode.
	/// </summary>
	public class PDF417BarcodeSetting : BarcodeSettings
	{
		public PDF417BarcodeSetting()
		{
			BarcodeType = BarcodeType.PDF417;
		}

		public int Columns { get; set; }

		public int Rows { get; set; }

		public int ErrorCorrectionLevel { get; set; }

		public int StringEncoding { get; set; }

		public int ReadingDirection { get; set; }

		public string ByteCompactionFile { get; set; }

		public float HorizontalScale { get; set; }

		public float VerticalScale { get; set; }

		public float HorizontalModuleSize { get; set; }

		public float VerticalModuleSize { get; set; }

		public bool ApplyModuleRatio { get; set; }

		// members the barcode manipulator uses: the stored width and the length along the rows
		public float Width { get; set; }
		public float LineHeight { get; set; }

		// members the scan device API sets: auto expansion and the directions of the hatch
		public bool AutoExpand { get; set; }
		public BarcodeScanDirection HatchingDirection { get; set; }
		public BarcodeScanDirection HatchLineDirection { get; set; }
		public int CompactMode { get; set; }

		/// <summary>
		/// Writes the base settings, then the fields of this kind in declaration order.
		/// </summary>
		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			base.Serialize(writer, serializeVersion);
			writer.Write(Columns);
			writer.Write(Rows);
			writer.Write(ErrorCorrectionLevel);
			writer.Write(StringEncoding);
			writer.Write(ReadingDirection);
			writer.Write(ByteCompactionFile ?? string.Empty);
			writer.Write(HorizontalScale);
			writer.Write(VerticalScale);
			writer.Write(HorizontalModuleSize);
			writer.Write(VerticalModuleSize);
			writer.Write(ApplyModuleRatio);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize(reader, deserializeVersion);
			Columns = reader.ReadInt32();
			Rows = reader.ReadInt32();
			ErrorCorrectionLevel = reader.ReadInt32();
			StringEncoding = reader.ReadInt32();
			ReadingDirection = reader.ReadInt32();
			ByteCompactionFile = reader.ReadString();
			HorizontalScale = reader.ReadSingle();
			VerticalScale = reader.ReadSingle();
			HorizontalModuleSize = reader.ReadSingle();
			VerticalModuleSize = reader.ReadSingle();
			ApplyModuleRatio = reader.ReadBoolean();
		}
	}
}

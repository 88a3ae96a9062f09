using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a Data Matrix barcode.
	/// </summary>
	public class DataMatrixSettings : BarcodeSettings
	{
		public DataMatrixSettings()
		{
			BarcodeType = BarcodeType.DataMatrix;
		}

		public int Size { get; set; }

		public bool EnableAngles { get; set; }
		/// <summary>
		/// Whether these are the settings of a SEMI T7-0516 code (a Data Matrix subtype).
		/// </summary>
		public bool IsSEMI_T7_0516
		{
			get { return BarcodeType == BarcodeType.SEMI_T7_0516; }
		}

		public int DataFormat { get; set; }

		// member the barcode manipulator uses: the stored width of the symbol
		public float Width { get; set; }

		// members the scan device API sets: auto expansion and the directions of the hatch
		public bool AutoExpand { get; set; }
		public BarcodeScanDirection HatchingDirection { get; set; }
		public BarcodeScanDirection HatchLineDirection { get; set; }

		/// <summary>
		/// Writes the base settings, then the fields of this kind in declaration order.
		/// </summary>
		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			base.Serialize(writer, serializeVersion);
			writer.Write(Size);
			writer.Write(EnableAngles);
			writer.Write(DataFormat);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize(reader, deserializeVersion);
			Size = reader.ReadInt32();
			EnableAngles = reader.ReadBoolean();
			DataFormat = reader.ReadInt32();
		}
	}
}

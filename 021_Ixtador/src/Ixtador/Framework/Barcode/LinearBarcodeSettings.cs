using System;
using System.IO;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The settings of a linear (one-dimensional) barcode.
	/// </summary>
	public class LinearBarcodeSettings : BarcodeSettings
	{
		public LinearBarcodeSettings()
		{
			LinearBarcode = new LinearBarcode();
		}

		public LinearBarcode LinearBarcode { get; set; }

		/// <summary>
		/// Gets or sets the colour and human-readable text; null leaves both at the generator's
		/// defaults.
		/// </summary>
		public BarcodeForeground Foreground { get; set; }

		public float XDimensionInPixel { get; set; }

		public float YDimensionInPixel { get; set; }

		public bool IsCaseSensitive { get; set; }

		public bool AskFontForWidth { get; set; }

		public bool AllowLowerCaseCharacters { get; set; }

		public bool CaseInvalidCharacters { get; set; }

		public bool LineBreakDecodeFlag { get; set; }

		public int CheckDigit { get; set; }

		public bool IsAppendCheckDigitToHumanReadable { get; set; }

		public bool SendNumberSystemCharacter { get; set; }

		public int FixedSide { get; set; }

		public bool ExternalChecksumFlag { get; set; }

		// members the barcode manipulator uses: the stored widths of the bars and the readable
		// text, and the length along the bars
		public float Width { get; set; }
		public float TextWidth { get; set; }
		public float LineHeight { get; set; }
		public float PrintRatio { get; set; }
		/// <summary>
		/// The factors the bar height and width are drawn with against the stored Height and
		/// Width; 1 draws them as stored.
		/// </summary>
		public float HeightRatio { get; set; } = 1f;
		public float WidthRatio { get; set; } = 1f;
		public HumanReadableTextInfo HumanReadableTextData { get; set; } = new HumanReadableTextInfo();

		/// <summary>
		/// The lengths of the bars and the readable text of the barcode data last generated, or
		/// null before any.
		/// </summary>
		public LinearBarcodeData LinearBarcodeDataHolder { get; set; }

		/// <summary>
		/// Generates the barcode data and keeps the lengths of its parts in LinearBarcodeDataHolder.
		/// </summary>
		public override BarcodeData GetBarcodeData(out int errorIndex)
		{
			LinearBarcodeData linearBarcodeDataHolder;
			BarcodeData barcodeData = Native.BarcodeNativeMethods.GenerateBarcodeData(this, out errorIndex, out linearBarcodeDataHolder);
			LinearBarcodeDataHolder = linearBarcodeDataHolder;
			return barcodeData;
		}

		/// <summary>
		/// Builds the native specification block of this barcode, or IntPtr.Zero for a type that
		/// is not linear. The caller frees the block.
		/// </summary>
		public IntPtr ToLinearBarcodeData()
		{
			return LinearBarcodeFactory.CreateLinearBarcodeInfo(this);
		}

		/// <summary>
		/// Writes the base settings, then the fields of this kind in declaration order.
		/// </summary>
		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			base.Serialize(writer, serializeVersion);
			writer.Write(XDimensionInPixel);
			writer.Write(YDimensionInPixel);
			writer.Write(IsCaseSensitive);
			writer.Write(AskFontForWidth);
			writer.Write(AllowLowerCaseCharacters);
			writer.Write(CaseInvalidCharacters);
			writer.Write(LineBreakDecodeFlag);
			writer.Write(CheckDigit);
			writer.Write(IsAppendCheckDigitToHumanReadable);
			writer.Write(SendNumberSystemCharacter);
			writer.Write(FixedSide);
			writer.Write(ExternalChecksumFlag);
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize(reader, deserializeVersion);
			XDimensionInPixel = reader.ReadSingle();
			YDimensionInPixel = reader.ReadSingle();
			IsCaseSensitive = reader.ReadBoolean();
			AskFontForWidth = reader.ReadBoolean();
			AllowLowerCaseCharacters = reader.ReadBoolean();
			CaseInvalidCharacters = reader.ReadBoolean();
			LineBreakDecodeFlag = reader.ReadBoolean();
			CheckDigit = reader.ReadInt32();
			IsAppendCheckDigitToHumanReadable = reader.ReadBoolean();
			SendNumberSystemCharacter = reader.ReadBoolean();
			FixedSide = reader.ReadInt32();
			ExternalChecksumFlag = reader.ReadBoolean();
		}
	}
}

using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The fields that every linear barcode specification block passed to the native renderer
	/// starts with. The blocks are classes so that the builders can fill them through plain
	/// parameters; the field order is the layout handed to the renderer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class LinearBarcodeSpec
	{
		public BarcodeType type;
		public float horizontalSpacing;
		public float verticalSpacing;
		public BarcodeHatchStyle iSHP1GridStyle;
		public int iSHP1GridWeight;
		public uint foregroundColorARGB;
		public bool isCaseSensitive;
		public bool askFontForWidth;
		public bool allowLowerCaseCharacters;
		public bool upperCaseInvalidCharacters;
		public bool lineBreakDecodeFlag;
		public byte fillZerosFlag;
	}

	/// <summary>
	/// A linear barcode specification block that links a human-readable text block.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class HumanReadableBarcodeSpec : LinearBarcodeSpec
	{
		public IntPtr humanReadableSpec;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class CodabarSpec : HumanReadableBarcodeSpec
	{
		public CodabarCheckDigit fixedSide;
		public bool externalChecksumFlag;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class Code39Spec : HumanReadableBarcodeSpec
	{
		public Code39CheckDigit checkDigit;
		public bool isAppendCheckDigitToHumanReadable;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class Code93Spec : HumanReadableBarcodeSpec
	{
		public Code93SubType sub;
		public Code93CheckDigit checkDigit;
		public bool isAppendCheckDigitToHumanReadable;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class EAN13Spec : HumanReadableBarcodeSpec
	{
		public EAN13SubType sub;
		public bool sendNumberSystemCharacter;
		public EAN13CheckDigit checkDigit;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class MSISpec : HumanReadableBarcodeSpec
	{
		public MSICheckDigit checkDigit;
		public bool isAppendCheckDigitToHumanReadable;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class Code128Spec : HumanReadableBarcodeSpec
	{
		public Code128SubType sub;
		public Code128CheckDigit checkDigit;
		public bool isAppendCheckDigitToHumanReadable;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class UPCASpec : HumanReadableBarcodeSpec
	{
		public UPCASubType sub;
		public bool sendNumberSystemCharacter;
		public UPCACheckDigit checkDigit;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class UPCESpec : HumanReadableBarcodeSpec
	{
		public UPCESubType sub;
		public bool sendNumberSystemCharacter;
		public UPCECheckDigit checkDigit;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class Code11Spec : HumanReadableBarcodeSpec
	{
		public Code11CheckDigit checkDigit;
		public bool isAppendCheckDigitToHumanReadable;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class EAN8Spec : HumanReadableBarcodeSpec
	{
		public EAN8SubType sub;
		public bool sendNumberSystemCharacter;
		public EAN8CheckDigit checkDigit;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class Code2Of5Spec : HumanReadableBarcodeSpec
	{
		public Code2Of5CheckDigit checkDigit;
		public bool isAppendCheckDigitToHumanReadable;
	}

	/// <summary>
	/// The SEMI T1-95 specification block; it links no human-readable text block.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class SemiT195 : LinearBarcodeSpec
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum CodabarCheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum Code39CheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum Code93CheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum EAN13CheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum MSICheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum Code128CheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum UPCACheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum UPCECheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum Code11CheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum EAN8CheckDigit
	{
	}

	/// <summary>
	/// The check digit mode of the symbology, passed on by value from the settings.
	/// </summary>
	public enum Code2Of5CheckDigit
	{
	}

	public enum Code93SubType
	{
		Standard,
		FullAscii,
	}

	public enum Code128SubType
	{
		Auto,
		SetA,
		SetB,
		SetC,
	}

	public enum EAN13SubType
	{
		None,
		Supplement2,
		Supplement5,
	}

	public enum EAN8SubType
	{
		None,
		Supplement2,
		Supplement5,
	}

	public enum UPCASubType
	{
		None,
		Supplement2,
		Supplement5,
	}

	public enum UPCESubType
	{
		None,
		Supplement2,
		Supplement5,
	}
}

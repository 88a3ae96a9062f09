/*
 * Turns one LinearBarcodeSettings object into a native, unmanaged description of a linear barcode
 * and returns a pointer to it. CreateLinearBarcodeInfo reads BarcodeType and hands off to one
 * private builder per symbology family. Each builder fills a spec object with spacing, case and
 * decode flags, hatch style, human-readable text settings and the family's check-digit options,
 * then copies it into unmanaged memory. The human-readable settings go into their own block first,
 * and that block's pointer is stored in the spec before the spec itself is copied. The builders
 * share no state; the only shared logic is the SetThickness overloads and GetPreloadedLogo.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Stateless and static: each call builds fresh unmanaged blocks from the settings it is given,
	/// so calls with different settings do not affect each other.
	/// </summary>
	public static class LinearBarcodeFactory
	{
		/// <summary>
		/// Returns a pointer to a marshalled spec whose layout depends on BarcodeType, or
		/// IntPtr.Zero when the type has no case below. Callers must check for zero before handing
		/// the pointer on. Every non-zero result is a new unmanaged block, and the caller owns it.
		/// </summary>
		public static IntPtr CreateLinearBarcodeInfo(LinearBarcodeSettings barcodeSettings)
		{
			// Stays zero for any BarcodeType that none of the cases name, so an unsupported
			// symbology comes back as IntPtr.Zero instead of throwing.
			IntPtr result = IntPtr.Zero;
			// Several enum values share one builder. The builder reads BarcodeType again to pick a
			// sub-type, so this switch only selects the spec layout.
			switch (barcodeSettings.BarcodeType)
			{
			case BarcodeType.Codabar:
				result = CreateCodabarSpec(barcodeSettings);
				break;
			case BarcodeType.Code39:
				result = CreateCode39Spec(barcodeSettings);
				break;
			case BarcodeType.Code93:
			// Both Code93 values build a Code93Spec. CreateCode93Spec tells them apart through its
			// sub field, not through type.
			case BarcodeType.Code93FullAscii:
				result = CreateCode93Spec(barcodeSettings);
				break;
			case BarcodeType.Ean13:
			// The P2 and P5 values are the same symbology with a supplement. For example, Ean13P5
			// reaches CreateEan13Spec and comes out as type Ean13 with sub Supplement5.
			case BarcodeType.Ean13P2:
			case BarcodeType.Ean13P5:
				result = CreateEan13Spec(barcodeSettings);
				break;
			case BarcodeType.Msi:
				result = CreateMsiSpec(barcodeSettings);
				break;
			case BarcodeType.Code128:
			// Code128 with no suffix maps to the Auto sub-type, and the A, B and C values each map
			// to a fixed set in CreateCode128Spec.
			case BarcodeType.Code128A:
			case BarcodeType.Code128B:
			case BarcodeType.Code128C:
				result = CreateCode128Spec(barcodeSettings);
				break;
			case BarcodeType.Upca:
			case BarcodeType.UpcaP2:
			case BarcodeType.UpcaP5:
				result = CreateUpcASpec(barcodeSettings);
				break;
			case BarcodeType.Upce:
			case BarcodeType.UpceP2:
			case BarcodeType.UpceP5:
				result = CreateUpcESpec(barcodeSettings);
				break;
			case BarcodeType.Code11:
				result = CreateCode11Spec(barcodeSettings);
				break;
			case BarcodeType.Ean8:
			case BarcodeType.Ean8P2:
			case BarcodeType.Ean8P5:
				result = CreateEan8Spec(barcodeSettings);
				break;
			case BarcodeType.Code2Of5Interleaved:
				result = CreateCode2Of5Spec(barcodeSettings);
				break;
			case BarcodeType.SemiT195:
				result = CreateSemiT195Spec(barcodeSettings);
				break;
			}
			// For a matched type this is the block from the chosen builder. Nothing in this class
			// frees it or the human-readable block it points to.
			return result;
		}

		/// <summary>
		/// Builds a CodabarSpec. It fills the same common fields as the other builders, plus the
		/// fixed-side and external-checksum options. Codabar takes no check-digit cast and no
		/// append-to-human-readable flag.
		/// </summary>
		private static IntPtr CreateCodabarSpec(LinearBarcodeSettings barcodeSettings)
		{
			CodabarSpec path = new CodabarSpec();
			// Bar spacing is the magnification factor times the X dimension in pixels. For
			// example, a factor of 2 with XDimensionInPixel of 3 gives a horizontalSpacing of 6.
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			// Vertical spacing scales the barcode's Dimension.Height by the Y dimension in pixels.
			// For example, a height of 50 with YDimensionInPixel of 2 gives 100.
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			path.type = BarcodeType.Codabar;
			// Overload resolution on the spec type picks the matching SetThickness below, which
			// sets iSHP1GridStyle and, for line and helix patterns, iSHP1GridWeight from the hatch
			// pattern.
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			// The byte is the inverse of the setting. FillZerosFlag true stores 0 and false stores
			// 1, so a reader of the native struct must not treat 1 as "fill zeros on".
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			// Starts from the default value, so when Foreground is null every human-readable field
			// stays at its default and the block below is still allocated and filled.
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			// With no Foreground, foregroundColorARGB also keeps the value the new spec started
			// with.
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				// The logo string comes from GetPreloadedLogo. That method returns a full path for
				// the standard logos when their folder exists, and otherwise the logo text
				// unchanged.
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				// FontSize is converted explicitly to float because the native struct stores the
				// point size as a float.
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			// The human-readable block must be allocated and filled before the spec is marshalled.
			// StructureToPtr copies the pointer value held in humanReadableSpec at that moment, so
			// setting it afterwards would leave the native copy pointing nowhere.
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			// The block is freshly allocated and holds no earlier structure. Passing true would
			// make StructureToPtr treat whatever bytes the block holds as an old structure and try
			// to release it.
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// A plain enum cast keeps the numeric value of FixedSide. No range check happens, so a
			// value with no named CodabarCheckDigit member still reaches the native struct.
			path.fixedSide = (CodabarCheckDigit)barcodeSettings.FixedSide;
			path.externalChecksumFlag = barcodeSettings.ExternalChecksumFlag;
			// The spec block is sized from the spec's marshalled layout, so each symbology gets a
			// block that matches its own struct.
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			// As with the human-readable block, fDeleteOld is false because the new block has no
			// earlier contents to release.
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a Code39Spec. It uses the common field sequence, then adds a check-digit mode and
		/// whether that digit is shown in the human-readable text.
		/// </summary>
		private static IntPtr CreateCode39Spec(LinearBarcodeSettings barcodeSettings)
		{
			Code39Spec path = new Code39Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// Code39 has no sub-types here, so type is set directly with no branching on
			// BarcodeType.
			path.type = BarcodeType.Code39;
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// The shared CheckDigit value is reinterpreted as this symbology's enum. Each builder
			// casts the same number to its own enum, so one number can mean a different mode per
			// symbology.
			path.checkDigit = (Code39CheckDigit)barcodeSettings.CheckDigit;
			// Only the families whose spec takes an append flag copy this setting. The EAN, UPC
			// and Codabar builders never read it.
			path.isAppendCheckDigitToHumanReadable = barcodeSettings.IsAppendCheckDigitToHumanReadable;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a Code93Spec for both Code93 and Code93FullAscii. The two differ only in the sub
		/// field; type is Code93 either way.
		/// </summary>
		private static IntPtr CreateCode93Spec(LinearBarcodeSettings barcodeSettings)
		{
			Code93Spec path = new Code93Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// This method is reached only from the dispatcher's two Code93 cases, so exactly one
			// of these branches runs.
			if (barcodeSettings.BarcodeType == BarcodeType.Code93)
			{
				path.type = BarcodeType.Code93;
				path.sub = Code93SubType.Standard;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Code93FullAscii)
			{
				// The full ASCII variant keeps type Code93 and is told apart only by sub, so
				// native code has to read sub to tell the two apart.
				path.type = BarcodeType.Code93;
				path.sub = Code93SubType.FullAscii;
			}
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// The check-digit and append settings follow the human-readable block, in the same
			// order as the Code39 builder.
			path.checkDigit = (Code93CheckDigit)barcodeSettings.CheckDigit;
			path.isAppendCheckDigitToHumanReadable = barcodeSettings.IsAppendCheckDigitToHumanReadable;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds an EAN13Spec. EAN13 and its two supplement variants share this layout. Instead of
		/// the append flag, it carries a number-system-character option.
		/// </summary>
		private static IntPtr CreateEan13Spec(LinearBarcodeSettings barcodeSettings)
		{
			EAN13Spec path = new EAN13Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// The supplement variants are tested before plain Ean13, but the order does not change
			// the result because each BarcodeType value matches one branch only.
			if (barcodeSettings.BarcodeType == BarcodeType.Ean13P2)
			{
				path.type = BarcodeType.Ean13;
				path.sub = EAN13SubType.Supplement2;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Ean13P5)
			{
				path.type = BarcodeType.Ean13;
				path.sub = EAN13SubType.Supplement5;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Ean13)
			{
				path.type = BarcodeType.Ean13;
				// Plain Ean13 sets sub to None explicitly rather than relying on the spec's
				// starting value.
				path.sub = EAN13SubType.None;
			}
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// sendNumberSystemCharacter is copied only by the EAN13, EAN8, UPC-A and UPC-E
			// builders.
			path.sendNumberSystemCharacter = barcodeSettings.SendNumberSystemCharacter;
			// The EAN13 check-digit option is cast from the shared CheckDigit value with no
			// validation, like the other families.
			path.checkDigit = (EAN13CheckDigit)barcodeSettings.CheckDigit;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds an MSISpec. It follows the same sequence as Code39, ending with a check-digit
		/// mode and the append-to-human-readable flag.
		/// </summary>
		private static IntPtr CreateMsiSpec(LinearBarcodeSettings barcodeSettings)
		{
			MSISpec path = new MSISpec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			path.type = BarcodeType.Msi;
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// The MSI check-digit enum receives the raw CheckDigit number, so its meaning depends
			// on MSICheckDigit's numbering.
			path.checkDigit = (MSICheckDigit)barcodeSettings.CheckDigit;
			path.isAppendCheckDigitToHumanReadable = barcodeSettings.IsAppendCheckDigitToHumanReadable;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a Code128Spec for the four Code128 values. type is always Code128, and sub
		/// records whether the code set is chosen automatically or fixed to A, B or C.
		/// </summary>
		private static IntPtr CreateCode128Spec(LinearBarcodeSettings barcodeSettings)
		{
			Code128Spec path = new Code128Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// Plain Code128 becomes the Auto sub-type. For example, BarcodeType.Code128B instead
			// reaches the third branch and gets SetB.
			if (barcodeSettings.BarcodeType == BarcodeType.Code128)
			{
				path.type = BarcodeType.Code128;
				path.sub = Code128SubType.Auto;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Code128A)
			{
				path.type = BarcodeType.Code128;
				path.sub = Code128SubType.SetA;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Code128B)
			{
				path.type = BarcodeType.Code128;
				path.sub = Code128SubType.SetB;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Code128C)
			{
				path.type = BarcodeType.Code128;
				path.sub = Code128SubType.SetC;
			}
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// Code128 takes both the check-digit mode and the append flag, in the same order as
			// the Code39 and Code93 builders.
			path.checkDigit = (Code128CheckDigit)barcodeSettings.CheckDigit;
			path.isAppendCheckDigitToHumanReadable = barcodeSettings.IsAppendCheckDigitToHumanReadable;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a UPCASpec for Upca and its 2- and 5-digit supplement variants. It mirrors the
		/// EAN13 builder's fields.
		/// </summary>
		private static IntPtr CreateUpcASpec(LinearBarcodeSettings barcodeSettings)
		{
			UPCASpec path = new UPCASpec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// As with EAN13, each supplement value maps to a sub-type while type stays Upca. For
			// example, UpcaP2 gives type Upca, sub Supplement2.
			if (barcodeSettings.BarcodeType == BarcodeType.UpcaP2)
			{
				path.type = BarcodeType.Upca;
				path.sub = UPCASubType.Supplement2;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.UpcaP5)
			{
				path.type = BarcodeType.Upca;
				path.sub = UPCASubType.Supplement5;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Upca)
			{
				path.type = BarcodeType.Upca;
				path.sub = UPCASubType.None;
			}
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// Like EAN13, UPC-A carries the number-system-character option and has no append flag.
			path.sendNumberSystemCharacter = barcodeSettings.SendNumberSystemCharacter;
			path.checkDigit = (UPCACheckDigit)barcodeSettings.CheckDigit;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a UPCESpec. Its structure is the same as the UPC-A builder, with the UPC-E types
		/// and enums.
		/// </summary>
		private static IntPtr CreateUpcESpec(LinearBarcodeSettings barcodeSettings)
		{
			UPCESpec path = new UPCESpec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// Exactly one branch runs, because the dispatcher sends only Upce, UpceP2 and UpceP5
			// here.
			if (barcodeSettings.BarcodeType == BarcodeType.UpceP2)
			{
				path.type = BarcodeType.Upce;
				path.sub = UPCESubType.Supplement2;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.UpceP5)
			{
				path.type = BarcodeType.Upce;
				path.sub = UPCESubType.Supplement5;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Upce)
			{
				path.type = BarcodeType.Upce;
				path.sub = UPCESubType.None;
			}
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			path.sendNumberSystemCharacter = barcodeSettings.SendNumberSystemCharacter;
			// The raw CheckDigit number is cast to UPCECheckDigit without validation.
			path.checkDigit = (UPCECheckDigit)barcodeSettings.CheckDigit;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a Code11Spec. It uses the common sequence plus check-digit mode and append flag,
		/// and has no sub-types.
		/// </summary>
		private static IntPtr CreateCode11Spec(LinearBarcodeSettings barcodeSettings)
		{
			Code11Spec path = new Code11Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			path.type = BarcodeType.Code11;
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// The same CheckDigit number that selects a Code39 mode selects a Code11 mode here, so
			// the two can mean different things.
			path.checkDigit = (Code11CheckDigit)barcodeSettings.CheckDigit;
			path.isAppendCheckDigitToHumanReadable = barcodeSettings.IsAppendCheckDigitToHumanReadable;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds an EAN8Spec for Ean8 and its supplement variants. It carries the
		/// number-system-character option like the other EAN and UPC builders.
		/// </summary>
		private static IntPtr CreateEan8Spec(LinearBarcodeSettings barcodeSettings)
		{
			EAN8Spec path = new EAN8Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			// Ean8P2 and Ean8P5 keep type Ean8 and differ only in sub, matching how EAN13 and the
			// UPC builders encode supplements.
			if (barcodeSettings.BarcodeType == BarcodeType.Ean8P2)
			{
				path.type = BarcodeType.Ean8;
				path.sub = EAN8SubType.Supplement2;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Ean8P5)
			{
				path.type = BarcodeType.Ean8;
				path.sub = EAN8SubType.Supplement5;
			}
			else if (barcodeSettings.BarcodeType == BarcodeType.Ean8)
			{
				path.type = BarcodeType.Ean8;
				path.sub = EAN8SubType.None;
			}
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			path.sendNumberSystemCharacter = barcodeSettings.SendNumberSystemCharacter;
			// EAN8 gets no append flag. Only the check-digit mode follows
			// sendNumberSystemCharacter.
			path.checkDigit = (EAN8CheckDigit)barcodeSettings.CheckDigit;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a Code2Of5Spec for interleaved 2 of 5. The type value is the same enum member the
		/// dispatcher matched, and the check-digit mode and append flag are added.
		/// </summary>
		private static IntPtr CreateCode2Of5Spec(LinearBarcodeSettings barcodeSettings)
		{
			Code2Of5Spec path = new Code2Of5Spec();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			path.type = BarcodeType.Code2Of5Interleaved;
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			HumanReadableSettings hrSettings = default(HumanReadableSettings);
			if (barcodeSettings.Foreground != null)
			{
				path.foregroundColorARGB = barcodeSettings.Foreground.ToUint();
				hrSettings.humanReadableXDim = barcodeSettings.Foreground.HumanReadableXDim;
				hrSettings.humanReadableYDim = barcodeSettings.Foreground.HumanReadableYDim;
				hrSettings.humanReadableXOffset = barcodeSettings.Foreground.HumanReadableXOffset;
				hrSettings.logoPath = GetPreloadedLogo(barcodeSettings);
				hrSettings.humanReadableYOffset = barcodeSettings.Foreground.HumanReadableYOffset;
				hrSettings.fontName = barcodeSettings.Foreground.FontProperties.FamilyName;
				hrSettings.fontSizeInPoint = (float)barcodeSettings.Foreground.FontProperties.FontSize;
				hrSettings.fontBold = barcodeSettings.Foreground.FontProperties.Bold;
				hrSettings.fontItalic = barcodeSettings.Foreground.FontProperties.Italic;
				hrSettings.fontUnderline = barcodeSettings.Foreground.FontProperties.Underlined;
				hrSettings.fontStrikeout = barcodeSettings.Foreground.FontProperties.Strikeout;
			}
			int size = Marshal.SizeOf(hrSettings);
			path.humanReadableSpec = NativeMethods.LocalAlloc(size);
			Marshal.StructureToPtr(hrSettings, path.humanReadableSpec, fDeleteOld: false);
			// The Code2Of5 check-digit enum receives the shared CheckDigit number unchanged.
			path.checkDigit = (Code2Of5CheckDigit)barcodeSettings.CheckDigit;
			path.isAppendCheckDigitToHumanReadable = barcodeSettings.IsAppendCheckDigitToHumanReadable;
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Builds a SemiT195 spec with only the common spacing, hatch, case, decode and fill-zero
		/// fields. It reads no Foreground, allocates no human-readable block and sets no check
		/// digit, so it produces one unmanaged block instead of two.
		/// </summary>
		private static IntPtr CreateSemiT195Spec(LinearBarcodeSettings barcodeSettings)
		{
			SemiT195 path = new SemiT195();
			path.horizontalSpacing = barcodeSettings.LinearBarcode.GetMagnificationFactor() * barcodeSettings.XDimensionInPixel;
			path.verticalSpacing = barcodeSettings.LinearBarcode.Dimension.Height * barcodeSettings.YDimensionInPixel;
			path.type = BarcodeType.SemiT195;
			SetThickness(barcodeSettings, path);
			path.isCaseSensitive = barcodeSettings.IsCaseSensitive;
			path.askFontForWidth = barcodeSettings.AskFontForWidth;
			path.allowLowerCaseCharacters = barcodeSettings.AllowLowerCaseCharacters;
			path.upperCaseInvalidCharacters = barcodeSettings.CaseInvalidCharacters;
			path.lineBreakDecodeFlag = barcodeSettings.LineBreakDecodeFlag;
			path.fillZerosFlag = (byte)((!barcodeSettings.LinearBarcode.FillZerosFlag) ? 1u : 0u);
			// Because nothing above allocates a human-readable block, this is the only allocation
			// for SemiT195, and the returned pointer is the whole result.
			IntPtr intPtr = NativeMethods.LocalAlloc(Marshal.SizeOf(path));
			Marshal.StructureToPtr(path, intPtr, fDeleteOld: false);
			return intPtr;
		}

		/// <summary>
		/// Maps the settings' hatch pattern to a grid style and, for line and helix patterns, a
		/// weight. Dot gives SingleGap. A line pattern gives SingleWideGap if sparse and
		/// IsDositioned, SingleGap if sparse only, SingleWideGapSlanted if IsDositioned only, and
		/// otherwise SingleGapSlanted. Helix gives Helix. A pattern type outside these three cases
		/// leaves both fields at the spec's starting values.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, CodabarSpec codabarSpec)
		{
			// The switch runs on the type reported by CustomHatchDrawer.GetHatchPatternType, not
			// on the runtime class of HatchPattern. The as casts below rely on that report
			// matching the object's actual class.
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			// Dot patterns set only the style. iSHP1GridWeight is not written, so it keeps the
			// spec's starting value.
			case BarcodeHatchPatternType.Dot:
				codabarSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				// The as cast yields null if HatchPattern is not a LineBarcodeHatchPattern. The
				// CustomHatchDrawer helpers then receive that null.
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						codabarSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						codabarSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					// Trace: a line pattern that IsSparseLine rejects but IsDositioned accepts
					// lands here as SingleWideGapSlanted. If both reject it, the next branch gives
					// SingleGapSlanted.
					codabarSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					codabarSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				// The weight is set once for all four line styles, after the style has been
				// chosen, so every line pattern gets a grid weight whichever style applies.
				codabarSpec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			// Helix takes its weight from GetLineWeight on the helix pattern rather than from
			// GetGridWeight.
			case BarcodeHatchPatternType.Helix:
				codabarSpec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				codabarSpec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// Same mapping as the Codabar overload, applied to a Code11Spec. Any change to the style
		/// rules has to be made in every overload, because each spec type has its own copy.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, Code11Spec code11Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				code11Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						code11Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						code11Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					code11Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					code11Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				code11Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				code11Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				code11Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// Code2Of5Spec version of the hatch mapping. Dot sets only the style; line and helix also
		/// set the weight.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, Code2Of5Spec code2Of5Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				code2Of5Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						code2Of5Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						code2Of5Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					code2Of5Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					code2Of5Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				code2Of5Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				code2Of5Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				code2Of5Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// Code39Spec version. The nested checks give the same four line styles as the Codabar
		/// overload.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, Code39Spec code39Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				code39Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						code39Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						code39Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					code39Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					code39Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				code39Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				code39Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				code39Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// MSISpec version of the same hatch-to-style table.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, MSISpec msiSpec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				msiSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						msiSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						msiSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					msiSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					msiSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				msiSpec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				msiSpec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				msiSpec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// Code128Spec version. It serves all four Code128 sub-types, since they share one spec
		/// layout.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, Code128Spec code128Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				code128Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						code128Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						code128Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					code128Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					code128Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				code128Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				code128Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				code128Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// Code93Spec version. It is used for both the standard and full ASCII sub-types.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, Code93Spec code93Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				code93Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						code93Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						code93Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					code93Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					code93Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				code93Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				code93Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				code93Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// EAN13Spec version. It is used for plain EAN13 and both supplement variants.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, EAN13Spec ean13Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				ean13Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						ean13Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						ean13Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					ean13Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					ean13Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				ean13Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				ean13Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				ean13Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// EAN8Spec version of the hatch mapping.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, EAN8Spec ean8Spec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				ean8Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						ean8Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						ean8Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					ean8Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					ean8Spec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				ean8Spec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				ean8Spec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				ean8Spec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// UPCASpec version of the hatch mapping.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, UPCASpec upcaSpec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				upcaSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						upcaSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						upcaSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					upcaSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					upcaSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				upcaSpec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				upcaSpec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				upcaSpec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// UPCESpec version of the hatch mapping.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, UPCESpec upceSpec)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				upceSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						upceSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						upceSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					upceSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					upceSpec.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				upceSpec.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				upceSpec.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				upceSpec.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// SemiT195 version. The spec gets the same style and weight fields as the others even
		/// though it carries no human-readable block.
		/// </summary>
		private static void SetThickness(LinearBarcodeSettings barcodeSettings, SemiT195 semiT195)
		{
			switch (CustomHatchDrawer.GetHatchPatternType(barcodeSettings.HatchPattern))
			{
			case BarcodeHatchPatternType.Dot:
				semiT195.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
				break;
			case BarcodeHatchPatternType.Line:
				if (CustomHatchDrawer.IsSparseLine(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
					{
						semiT195.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGap;
					}
					else
					{
						semiT195.iSHP1GridStyle = BarcodeHatchStyle.SingleGap;
					}
				}
				else if (CustomHatchDrawer.IsDositioned(barcodeSettings.HatchPattern as LineBarcodeHatchPattern))
				{
					semiT195.iSHP1GridStyle = BarcodeHatchStyle.SingleWideGapSlanted;
				}
				else
				{
					semiT195.iSHP1GridStyle = BarcodeHatchStyle.SingleGapSlanted;
				}
				semiT195.iSHP1GridWeight = CustomHatchDrawer.GetGridWeight(barcodeSettings.HatchPattern as LineBarcodeHatchPattern);
				break;
			case BarcodeHatchPatternType.Helix:
				semiT195.iSHP1GridStyle = BarcodeHatchStyle.Helix;
				semiT195.iSHP1GridWeight = CustomHatchDrawer.GetLineWeight(barcodeSettings.HatchPattern as HelixBarcodeHatchPattern);
				break;
			}
		}

		/// <summary>
		/// Returns the logo text from Foreground. For the two standard logos, when the logo folder
		/// exists, it returns a full path instead. For example, text that matches the GSOneLogoPath
		/// file name without extension, ignoring whitespace and case, becomes LogoFolderPath
		/// combined with that path's file name. Any other text is returned as GetLogo gave it.
		/// </summary>
		private static string GetPreloadedLogo(LinearBarcodeSettings barcodeSettings)
		{
			// Starts empty, so a null Foreground yields an empty string.
			string text = string.Empty;
			if (barcodeSettings.Foreground != null)
			{
				text = barcodeSettings.Foreground.GetLogo();
				// Empty text skips the matching. It is returned exactly as GetLogo produced it.
				if (!text.IsNullOrEmpty())
				{
					// The comparison strips whitespace from the logo text and ignores case. It
					// compares against the standard logo file names without their extensions, so a
					// name with or without spaces matches either logo.
					if (string.Equals(text.RemoveWhiteSpace(), Path.GetFileNameWithoutExtension(Logo.GSOneLogoPath), StringComparison.OrdinalIgnoreCase) || string.Equals(text.RemoveWhiteSpace(), Path.GetFileNameWithoutExtension(Logo.TradeShareLogoPath), StringComparison.OrdinalIgnoreCase))
					{
						// If the folder is missing, the bare logo text is kept even when it names
						// a standard logo.
						if (Directory.Exists(Logo.LogoFolderPath))
						{
							// The combined path uses the file name of the matched standard logo,
							// extension included, rather than the text as given.
							text = Path.Combine(Logo.LogoFolderPath, string.Equals(text.RemoveWhiteSpace(), Path.GetFileNameWithoutExtension(Logo.GSOneLogoPath), StringComparison.OrdinalIgnoreCase) ? Path.GetFileName(Logo.GSOneLogoPath) : Path.GetFileName(Logo.TradeShareLogoPath));
						}
					}
				}
			}
			// The result is either the text from GetLogo or, for the two standard logos with the
			// folder present, a path inside LogoFolderPath.
			return text;
		}
	}
}

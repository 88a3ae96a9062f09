using System;
using System.Runtime.InteropServices;
using Ixtador.Framework.Barcode;

namespace Ixtador.Framework.Native
{
  /// <summary>
  /// The fields that every two-dimensional barcode information block passed to the native
  /// generator starts with: the value text, the module hatch and whether readable text is drawn.
  /// The blocks are classes so that the hatch settings can be filled in through plain parameters.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class BarcodeInfo
  {
    public IntPtr value;
    public BarcodeHatchStyle HatchStyle;
    public int SpaceWidth;
    public int DisplayReadableText;
    public uint ForegroundColor;
    public uint ReadableTextColor;
    public uint BackgroundColor;
    public uint BarColor;
    public uint ModuleColor;
    public int Rotation;
    public int SizingMode;
    public int GapPoints;
  }

  /// <summary>
  /// The information block of a Data Matrix barcode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class DataMatrixBarcodeInfo : BarcodeInfo
  {
    public int Size;
    public int EnableAngles;
    public int DataFormatMode;
    public int CirclesGapPoints;
    public int DotGapPoints;
  }

  /// <summary>
  /// The information block of a QR code barcode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class QRCodeInfo : BarcodeInfo
  {
    public int Version;
    public int ECCMode;
    public int EncodeMode;
    public int EncodeModeForKanaKanji;
    public int KanjiSubMode;
    public int CharacterSet;
    public int ModuleDataRowCnt;
    public int ModuleDataColCnt;
  }

  /// <summary>
  /// The information block of a Micro QR code barcode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class MicroQRCodeInfo : BarcodeInfo
  {
    public int Version;
    public int EncodeMode;
    public int Mask;
    public int KanjiSubmode;
    public int AIIdentifier;
    public int DataProcessor;
    public int StringEncoding;
    public int ReadableTextPlacement;
    public int ReadableTextJustification;
  }

  /// <summary>
  /// The information block of a PDF417 barcode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class PDF417BarcodeInfo : BarcodeInfo
  {
    public int Columns;
    public int Rows;
    public int ECCLevel;
    public int StringEncoding;
    public int ReadingDirectionOption;
    public string ByteCompactionFileName;
    public float HorizontalScalingFactor;
    public float VerticalScalingFactor;
    public float HorizontalModuleSize;
    public float VerticalModuleSize;
    public bool ApplyModuleRatio;
  }

  /// <summary>
  /// The information block of a Macro PDF417 barcode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public class MacroPDF417BarcodeInfo : PDF417BarcodeInfo
  {
    public int SegmentIndex;
    public int FileIDValue;
    public string FileNameValue;
    public string SenderValue;
    public string AddresseeValue;
    public int FileSize;
    public int TimeStamp;
    public int ChecksumValue;
    public string OptionalDataFile;
    public bool Segmented;
  }

  /// <summary>
  /// The buffer that the native generator returns: the width and height of the barcode and
  /// pointers to arrays of doubles with their lengths in doubles. It stays owned by the
  /// generator and is released with FreeBarcodeData.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct FillBufferInfo
  {
    public float barcodeWidth;
    public double barcodeHeight;
    public IntPtr moduleRects;
    public int moduleRectsSize;
    public IntPtr readableTextRects;
    public int readableTextRectsSize;
    public IntPtr groupRects;
    public int groupRectsSize;
    public IntPtr humanReadableRects;
    public int humanReadableRectsSize;
    public IntPtr humanReadableRects2;
    public int humanReadableRectsSize2;
  }
}

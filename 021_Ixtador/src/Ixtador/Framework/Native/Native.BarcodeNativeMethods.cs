/*
 * Produces barcode geometry by driving a native barcode engine through P/Invoke and turning its
 * results into float rectangle lists. GenerateBarcodeData branches on BarcodeType. Each
 * two-dimensional branch creates and initializes an engine handle and fills a per-symbology info
 * structure, whose hatch fields come from the matching SetHatchPatternInfo overload. It copies
 * that structure and the padded text into unmanaged memory and calls the matching Generate
 * function; the linear branch instead passes the block built by
 * LinearBarcodeSettings.ToLinearBarcodeData. On success the returned FillBufferInfo arrays are
 * copied out and narrowed through ConvertTo32BitRects before FreeBarcodeData; on failure
 * errorIndex takes GetLastBarcodeError. The second overload also reports, for linear barcodes,
 * where the first part of each concatenated list ends.
 */
using Ixtador.Framework.Barcode;
using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Native
{
  /// <summary>
  /// Static with no fields but a constant, so nothing is shared between calls on the managed side.
  /// Each generation builds its own engine handle and unmanaged buffers inside one
  /// GenerateBarcodeData call and releases them at the end of the same branch.
  /// </summary>
  public static class BarcodeNativeMethods
  {
    /// <summary>
    /// Holds the same library file name that every DllImport attribute below spells out as a
    /// literal.
    /// </summary>
    private const string DynamicLibFile = "Ixtador.Barcode.dll";

    /// <summary>
    /// Receives the block from LinearBarcodeSettings.ToLinearBarcodeData and the padded UTF-16 text
    /// buffer. CharSet only governs string and char marshaling, so Unicode here and Ansi on the
    /// other imports make no difference to these IntPtr arguments. The caller treats IntPtr.Zero as
    /// failure and any other value as a pointer to a FillBufferInfo.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr GenerateLinearBarcode(
      IntPtr barcodeHandle,
      IntPtr linearBarcodeData,
      IntPtr barcodeData);

    /// <summary>
    /// Takes a pointer to an unmanaged copy of DataMatrixBarcodeInfo and is called by both the
    /// DataMatrix and SEMI_T7_0516 branches. A non-zero result is read as FillBufferInfo and later
    /// handed back through FreeBarcodeData on the same handle.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr GenerateDataMatrixBarcode(
      IntPtr barcodeHandle,
      IntPtr barcodeInfo);

    /// <summary>
    /// QR counterpart, fed an unmanaged QRCodeInfo, with the same result contract: zero for
    /// failure, otherwise a FillBufferInfo pointer that goes back to FreeBarcodeData.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr GenerateQRCode(
      IntPtr barcodeHandle,
      IntPtr barcodeInfo);

    /// <summary>
    /// Fed an unmanaged MicroQRCodeInfo; its result is handled exactly like the QR result.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr GenerateMicroQRCode(
      IntPtr barcodeHandle,
      IntPtr barcodeInfo);

    /// <summary>
    /// Fed an unmanaged PDF417BarcodeInfo; the caller reads width and rectangle lists but no height
    /// from its result.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr GeneratePdf417Barcode(
      IntPtr barcodeHandle,
      IntPtr barcodeInfo);

    /// <summary>
    /// Fed an unmanaged MacroPDF417BarcodeInfo, which carries the PDF417 fields plus the segment
    /// and file fields.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr GenerateMacroPdf417Barcode(
      IntPtr barcodeHandle,
      IntPtr barcodeInfo);

    /// <summary>
    /// Called right after CreateBarcodeHandle in every two-dimensional branch, each time with 300.0
    /// as the resolution argument. The linear branches never call it.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern void InitBarcode(IntPtr barcodeHandle, double resolution);

    /// <summary>
    /// Returns a Generate result to the engine. Pointers inside that FillBufferInfo can't be read
    /// afterwards, which is why every branch copies all arrays out before this call.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern void FreeBarcodeData(
      IntPtr barcodeHandle,
      IntPtr fillBufferInfo);

    /// <summary>
    /// Called once per generation. The handle is released at the end of the same branch, not cached
    /// for later calls.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CreateBarcodeHandle();

    /// <summary>
    /// Last call made on a handle, so GetLastBarcodeError and FreeBarcodeData have to come before
    /// it.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern void ReleaseBarcodeHandle(IntPtr barcodeHandle);

    /// <summary>
    /// Read only after a Generate call has returned IntPtr.Zero, and its value is stored in
    /// errorIndex before the handle is released.
    /// </summary>
    [DllImport("Ixtador.Barcode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern int GetLastBarcodeError(IntPtr barcodeHandle);

    /// <summary>
    /// Builds the text buffer that every Generate call receives by pointer. Callers allocate Length
    /// * 2 bytes because Marshal.Copy writes each char as one UTF-16 code unit, so the 96-char
    /// minimum needs at least 192 bytes.
    /// </summary>
    private static char[] GetValueChars(string value)
    {
      // Pads to at least 96 chars and forces the last one to NUL so the engine always sees a
      // terminator. "ABC" becomes 3 chars, 92 spaces and a NUL (96 in all). A value of 95 or more
      // chars keeps all its chars and is followed by the NUL. A null value throws
      // here.
      string str = value.PadRight(95) + "\0";
      char[] charArray = str.ToCharArray();
      // Index str.Length - 1 is the terminator slot, so the final array element is NUL whatever
      // value was passed in.
      charArray[str.Length - 1] = char.MinValue;
      return charArray;
    }

    /// <summary>
    /// Narrows each double to float one for one, so the output length equals the input length. 0.1
    /// becomes the nearest float, about 0.10000000149, and magnitudes beyond float range become
    /// infinity. A null array throws at the Length read.
    /// </summary>
    private static float[] ConvertTo32BitRects(double[] moduleRects)
    {
      float[] numArray = new float[moduleRects.Length];
      for (int index = 0; index < moduleRects.Length; ++index)
        numArray[index] = (float) moduleRects[index];
      return numArray;
    }

    /// <summary>
    /// Concatenates two double arrays into one float array, first array then second, treating a
    /// null array as empty. [1, 2] and [3] give [1, 2, 3]; null and [3] give [3]; two nulls give an
    /// empty array.
    /// </summary>
    private static float[] ConvertTo32BitRects(double[] moduleRects1, double[] moduleRects2)
    {
      // Lengths are taken up front so the output can be allocated once at the combined size.
      int num1 = moduleRects1 != null ? moduleRects1.Length : 0;
      int length = moduleRects2 != null ? moduleRects2.Length : 0;
      float[] numArray1 = new float[num1 + length];
      // index1 is also the write position for the second loop. After the first loop it equals
      // moduleRects1.Length, and it stays 0 when the first array is null, so the second array is
      // written right after the first.
      int index1 = 0;
      if (moduleRects1 != null)
      {
        for (index1 = 0; index1 < moduleRects1.Length; ++index1)
          numArray1[index1] = (float) moduleRects1[index1];
      }
      if (moduleRects2 != null)
      {
        for (int index2 = 0; index2 < moduleRects2.Length; ++index2)
          numArray1[index1++] = (float) moduleRects2[index2];
      }
      return numArray1;
    }

    /// <summary>
    /// Handles the two-dimensional symbologies by name, and through the final else every other
    /// BarcodeType as linear. errorIndex starts at -1 and changes only when a Generate call returns
    /// IntPtr.Zero. The returned BarcodeData is a new object each time; after a failed Generate
    /// call its ModuleRectFloats is an empty array rather than null.
    /// </summary>
    public static BarcodeData GenerateBarcodeData(
      BarcodeSettings barcodeSettings,
      out int errorIndex)
    {
      errorIndex = -1;
      BarcodeData data = new BarcodeData();
      // The branch is picked by BarcodeType, and the as-cast that follows assumes the runtime
      // settings type matches it. A mismatched pair gives null from as and a
      // NullReferenceException at the first member read.
      if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix)
      {
        DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
        // Engine state for this one barcode. It is created before the structure is filled and
        // released only after the result has been copied and freed.
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        DataMatrixBarcodeInfo structure = new DataMatrixBarcodeInfo();
        // The text pointer is stored in structure.value, so this buffer has to stay allocated
        // until GenerateDataMatrixBarcode returns. It is freed last, at the end of the branch.
        char[] valueChars = BarcodeNativeMethods.GetValueChars(dataMatrixSettings.Text);
        IntPtr num1 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num1, valueChars.Length);
        structure.value = num1;
        structure.Size = dataMatrixSettings.Size;
        // The native structure takes this flag as an int: 1 for true, 0 for false.
        structure.EnableAngles = dataMatrixSettings.EnableAngles ? 1 : 0;
        // Runs before StructureToPtr so the hatch fields are in place when the structure is copied
        // to unmanaged memory. The mapping itself is in the DataMatrixSettings overload below.
        BarcodeNativeMethods.SetHatchPatternInfo(dataMatrixSettings, structure);
        structure.BackgroundColor = dataMatrixSettings.BackgroundColor;
        structure.BarColor = dataMatrixSettings.BarColor;
        structure.ModuleColor = dataMatrixSettings.ModuleColor;
        structure.DataFormatMode = dataMatrixSettings.DataFormat;
        structure.Rotation = dataMatrixSettings.Rotation;
        structure.SizingMode = dataMatrixSettings.SizingMode;
        // Readable text is switched on regardless of the settings, and both the foreground and the
        // readable-text colors come from the single ForeColor setting.
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = dataMatrixSettings.ForeColor;
        structure.ReadableTextColor = dataMatrixSettings.ForeColor;
        // Marshal.SizeOf gives the unmanaged layout size of DataMatrixBarcodeInfo. StructureToPtr
        // then writes into this fresh block, so there is nothing already there for the false
        // fDeleteOld argument to release.
        IntPtr num2 = Marshal.AllocHGlobal(Marshal.SizeOf<DataMatrixBarcodeInfo>(structure));
        Marshal.StructureToPtr<DataMatrixBarcodeInfo>(structure, num2, false);
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateDataMatrixBarcode(barcodeHandle, num2);
        if (barcodeInfo != IntPtr.Zero)
        {
          // Copies the engine's result into a managed FillBufferInfo. Its size fields count
          // doubles, not bytes: they size double arrays and serve as element counts for
          // Marshal.Copy.
          FillBufferInfo structure1 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          data.BarcodeWidth = structure1.barcodeWidth;
          // Only the DataMatrix-style branches copy barcodeHeight. The other branches leave
          // BarcodeHeight as BarcodeData's constructor set it.
          data.BarcodeHeight = (float) structure1.barcodeHeight;
          double[] destination1 = new double[structure1.moduleRectsSize];
          // A moduleRectsSize of 0 gives an empty array and a zero-length copy, so
          // ModuleRectFloats ends up empty rather than null.
          Marshal.Copy(structure1.moduleRects, destination1, 0, structure1.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination1);
          // With no readable-text rectangles, ReadableTextRectFloats keeps its constructor value
          // instead of becoming an empty array.
          if (structure1.readableTextRectsSize > 0)
          {
            double[] destination2 = new double[structure1.readableTextRectsSize];
            Marshal.Copy(structure1.readableTextRects, destination2, 0, structure1.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination2);
          }
          // The engine's result is freed only after every array it points to has been copied into
          // managed memory.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          // On failure callers get an empty module list. The error is read here, before
          // ReleaseBarcodeHandle, because it is queried through the handle.
          data.ModuleRectFloats = new float[0];
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Release order is engine handle, then the structure block, then the text buffer that the
        // structure pointed to.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num2);
        Marshal.FreeHGlobal(num1);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.SEMI_T7_0516)
      {
        // SEMI_T7_0516 follows the DataMatrix path step for step: DataMatrixBarcodeInfo, the same
        // fields, GenerateDataMatrixBarcode and height copying. Only the settings type cast here
        // differs.
        SEMI_T7_0516Settings semiT70516Settings = barcodeSettings as SEMI_T7_0516Settings;
        // Gets its own handle; nothing is reused from any other branch.
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        DataMatrixBarcodeInfo structure = new DataMatrixBarcodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(semiT70516Settings.Text);
        IntPtr num3 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num3, valueChars.Length);
        structure.value = num3;
        structure.Size = semiT70516Settings.Size;
        structure.EnableAngles = semiT70516Settings.EnableAngles ? 1 : 0;
        // Resolves to the DataMatrixSettings overload, the only one that accepts a
        // DataMatrixBarcodeInfo. SEMI settings therefore get the full DataMatrix hatch mapping,
        // including Circle and DotCircle.
        BarcodeNativeMethods.SetHatchPatternInfo(semiT70516Settings, structure);
        structure.BackgroundColor = semiT70516Settings.BackgroundColor;
        structure.BarColor = semiT70516Settings.BarColor;
        structure.ModuleColor = semiT70516Settings.ModuleColor;
        structure.DataFormatMode = semiT70516Settings.DataFormat;
        structure.Rotation = semiT70516Settings.Rotation;
        structure.SizingMode = semiT70516Settings.SizingMode;
        // As in the DataMatrix branch, readable text is forced on and both color fields take
        // ForeColor.
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = semiT70516Settings.ForeColor;
        structure.ReadableTextColor = semiT70516Settings.ForeColor;
        IntPtr num4 = Marshal.AllocHGlobal(Marshal.SizeOf<DataMatrixBarcodeInfo>(structure));
        Marshal.StructureToPtr<DataMatrixBarcodeInfo>(structure, num4, false);
        // Same native entry point as DataMatrix; only the text and option values differ.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateDataMatrixBarcode(barcodeHandle, num4);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure2 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          data.BarcodeWidth = structure2.barcodeWidth;
          // Height is copied here too, just as in the DataMatrix branch.
          data.BarcodeHeight = (float) structure2.barcodeHeight;
          double[] destination3 = new double[structure2.moduleRectsSize];
          Marshal.Copy(structure2.moduleRects, destination3, 0, structure2.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination3);
          if (structure2.readableTextRectsSize > 0)
          {
            double[] destination4 = new double[structure2.readableTextRectsSize];
            Marshal.Copy(structure2.readableTextRects, destination4, 0, structure2.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination4);
          }
          // Frees the result after both rectangle lists have been copied.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          // The failure value goes to errorIndex while the handle is still alive.
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Same release order as the DataMatrix branch: handle, structure block, text buffer.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num4);
        Marshal.FreeHGlobal(num3);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
      {
        // The QR-specific fields are Version, the ECC and encode modes, the Kanji settings, the
        // character set, and the module data row and column counts.
        QRCodeSettings qrCodeSettings = barcodeSettings as QRCodeSettings;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        // Filled field by field and copied to unmanaged memory only after every assignment,
        // including the hatch fields.
        QRCodeInfo structure = new QRCodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(qrCodeSettings.Text);
        IntPtr num5 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num5, valueChars.Length);
        structure.value = num5;
        structure.Version = qrCodeSettings.Version;
        // The QRCodeSettings overload maps only Dot, Line and Helix; Circle, DotCircle and any
        // other type leave the hatch fields as they are.
        BarcodeNativeMethods.SetHatchPatternInfo(qrCodeSettings, structure);
        structure.BackgroundColor = qrCodeSettings.BackgroundColor;
        structure.BarColor = qrCodeSettings.BarColor;
        structure.ECCMode = qrCodeSettings.ECCMode;
        structure.EncodeMode = qrCodeSettings.EncodeMode;
        structure.EncodeModeForKanaKanji = qrCodeSettings.EncodeModeKanaKanji;
        structure.KanjiSubMode = qrCodeSettings.KanjiSubMode;
        structure.CharacterSet = qrCodeSettings.CharacterSet;
        structure.Rotation = qrCodeSettings.Rotation;
        structure.ModuleColor = qrCodeSettings.ModuleColor;
        structure.SizingMode = qrCodeSettings.SizingMode;
        // Readable text is forced on here as in the other branches, whatever the settings say.
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = qrCodeSettings.ForeColor;
        structure.ReadableTextColor = qrCodeSettings.ForeColor;
        // Row and column counts pass through unchanged; no range check is made here.
        structure.ModuleDataRowCnt = qrCodeSettings.ModuleDataRowCnt;
        structure.ModuleDataColCnt = qrCodeSettings.ModuleDataColCnt;
        IntPtr num6 = Marshal.AllocHGlobal(Marshal.SizeOf<QRCodeInfo>(structure));
        Marshal.StructureToPtr<QRCodeInfo>(structure, num6, false);
        // The structure block and the text buffer both stay allocated across this call and are
        // freed only after the handle is released.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateQRCode(barcodeHandle, num6);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure3 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          // No height is read in this branch; only width and the rectangle lists reach the caller.
          data.BarcodeWidth = structure3.barcodeWidth;
          double[] destination5 = new double[structure3.moduleRectsSize];
          Marshal.Copy(structure3.moduleRects, destination5, 0, structure3.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination5);
          // Readable-text rectangles are optional, and with none the ReadableTextRectFloats
          // property is not assigned.
          if (structure3.readableTextRectsSize > 0)
          {
            double[] destination6 = new double[structure3.readableTextRectsSize];
            Marshal.Copy(structure3.readableTextRects, destination6, 0, structure3.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination6);
          }
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          // errorIndex is set only on this path, so a successful QR generation leaves it at -1.
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Handle first, then the QRCodeInfo block, then the text it referenced.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num6);
        Marshal.FreeHGlobal(num5);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
      {
        // MicroQR adds Mask, AIIdentifier, DataProcessor, StringEncoding, and readable-text
        // placement and justification to the fields the branches share.
        MicroQRCodeSettings microQrCodeSettings = barcodeSettings as MicroQRCodeSettings;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        MicroQRCodeInfo structure = new MicroQRCodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(microQrCodeSettings.Text);
        IntPtr num7 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num7, valueChars.Length);
        structure.value = num7;
        structure.Version = microQrCodeSettings.Version;
        // The MicroQRCodeSettings overload uses the same mapping as the QR one: Dot, Line with
        // eight styles, and Helix.
        BarcodeNativeMethods.SetHatchPatternInfo(microQrCodeSettings, structure);
        structure.BackgroundColor = microQrCodeSettings.BackgroundColor;
        structure.BarColor = microQrCodeSettings.BarColor;
        structure.EncodeMode = microQrCodeSettings.EncodeMode;
        structure.Mask = microQrCodeSettings.Mask;
        structure.KanjiSubmode = microQrCodeSettings.KanjiSubmode;
        structure.AIIdentifier = microQrCodeSettings.AIIdentifier;
        structure.DataProcessor = microQrCodeSettings.DataProcessor;
        structure.StringEncoding = microQrCodeSettings.StringEncoding;
        structure.Rotation = microQrCodeSettings.Rotation;
        structure.ModuleColor = microQrCodeSettings.ModuleColor;
        structure.SizingMode = microQrCodeSettings.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = microQrCodeSettings.ForeColor;
        structure.ReadableTextColor = microQrCodeSettings.ForeColor;
        // Among the structures filled in this method, only MicroQRCodeInfo receives placement and
        // justification values.
        structure.ReadableTextPlacement = microQrCodeSettings.ReadableTextPlacement;
        structure.ReadableTextJustification = microQrCodeSettings.ReadableTextJustification;
        IntPtr num8 = Marshal.AllocHGlobal(Marshal.SizeOf<MicroQRCodeInfo>(structure));
        Marshal.StructureToPtr<MicroQRCodeInfo>(structure, num8, false);
        // The result goes through the same FillBufferInfo reading as every other two-dimensional
        // branch.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateMicroQRCode(barcodeHandle, num8);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure4 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          // Width only; BarcodeHeight keeps its constructor value for MicroQR.
          data.BarcodeWidth = structure4.barcodeWidth;
          double[] destination7 = new double[structure4.moduleRectsSize];
          Marshal.Copy(structure4.moduleRects, destination7, 0, structure4.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination7);
          if (structure4.readableTextRectsSize > 0)
          {
            double[] destination8 = new double[structure4.readableTextRectsSize];
            Marshal.Copy(structure4.readableTextRects, destination8, 0, structure4.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination8);
          }
          // Frees the result only once the copies are complete.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Releases the handle before freeing the structure block and text buffer.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num8);
        Marshal.FreeHGlobal(num7);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
      {
        // PDF417 passes rows and columns, the error correction level, string encoding, a byte
        // compaction file name, scaling factors, module sizes, reading direction and the module
        // ratio flag.
        PDF417BarcodeSetting pdF417BarcodeSetting = barcodeSettings as PDF417BarcodeSetting;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        PDF417BarcodeInfo structure = new PDF417BarcodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(pdF417BarcodeSetting.Text);
        IntPtr num9 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num9, valueChars.Length);
        structure.value = num9;
        structure.Columns = pdF417BarcodeSetting.Columns;
        structure.Rows = pdF417BarcodeSetting.Rows;
        // The PDF417 overload maps Line patterns to only four styles and doesn't read UseSpacing.
        BarcodeNativeMethods.SetHatchPatternInfo(pdF417BarcodeSetting, structure);
        structure.BackgroundColor = pdF417BarcodeSetting.BackgroundColor;
        structure.BarColor = pdF417BarcodeSetting.BarColor;
        structure.ECCLevel = pdF417BarcodeSetting.ErrorCorrectionLevel;
        structure.StringEncoding = pdF417BarcodeSetting.StringEncoding;
        structure.Rotation = pdF417BarcodeSetting.Rotation;
        structure.ModuleColor = pdF417BarcodeSetting.ModuleColor;
        structure.SizingMode = pdF417BarcodeSetting.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = pdF417BarcodeSetting.ForeColor;
        structure.ReadableTextColor = pdF417BarcodeSetting.ForeColor;
        // Passed as given. Unlike the MacroPDF417 file name, sender and addressee, it gets no
        // null-to-empty replacement.
        structure.ByteCompactionFileName = pdF417BarcodeSetting.ByteCompactionFile;
        structure.HorizontalScalingFactor = pdF417BarcodeSetting.HorizontalScale;
        structure.VerticalScalingFactor = pdF417BarcodeSetting.VerticalScale;
        structure.HorizontalModuleSize = pdF417BarcodeSetting.HorizontalModuleSize;
        structure.VerticalModuleSize = pdF417BarcodeSetting.VerticalModuleSize;
        structure.ReadingDirectionOption = pdF417BarcodeSetting.ReadingDirection;
        structure.ApplyModuleRatio = pdF417BarcodeSetting.ApplyModuleRatio;
        IntPtr num10 = Marshal.AllocHGlobal(Marshal.SizeOf<PDF417BarcodeInfo>(structure));
        Marshal.StructureToPtr<PDF417BarcodeInfo>(structure, num10, false);
        // Same pattern as the other branches: a zero result means failure, and anything else is
        // read as FillBufferInfo.
        IntPtr barcodeInfo = BarcodeNativeMethods.GeneratePdf417Barcode(barcodeHandle, num10);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure5 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          // Width is copied, and BarcodeHeight is left untouched for PDF417.
          data.BarcodeWidth = structure5.barcodeWidth;
          double[] destination9 = new double[structure5.moduleRectsSize];
          Marshal.Copy(structure5.moduleRects, destination9, 0, structure5.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination9);
          if (structure5.readableTextRectsSize > 0)
          {
            double[] destination10 = new double[structure5.readableTextRectsSize];
            Marshal.Copy(structure5.readableTextRects, destination10, 0, structure5.readableTextRectsSize);
            // Readable-text rectangles are converted only when the engine returned some.
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination10);
          }
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          // Failure path: empty module list plus the handle's last error.
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Handle, then structure block, then text buffer.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num10);
        Marshal.FreeHGlobal(num9);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
      {
        // MacroPDF417 fills every PDF417 field, then segment index, file id, file name, sender,
        // addressee, file size, timestamp, checksum, optional data file and the segmented flag.
        MacroPDF417BarcodeSetting pdF417BarcodeSetting = barcodeSettings as MacroPDF417BarcodeSetting;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        MacroPDF417BarcodeInfo structure = new MacroPDF417BarcodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(pdF417BarcodeSetting.Text);
        IntPtr num11 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num11, valueChars.Length);
        structure.value = num11;
        structure.Columns = pdF417BarcodeSetting.Columns;
        structure.Rows = pdF417BarcodeSetting.Rows;
        // Resolves to the MacroPDF417BarcodeSetting overload, which mirrors the PDF417 mapping.
        BarcodeNativeMethods.SetHatchPatternInfo(pdF417BarcodeSetting, structure);
        structure.BackgroundColor = pdF417BarcodeSetting.BackgroundColor;
        structure.BarColor = pdF417BarcodeSetting.BarColor;
        structure.ECCLevel = pdF417BarcodeSetting.ErrorCorrectionLevel;
        structure.StringEncoding = pdF417BarcodeSetting.StringEncoding;
        structure.Rotation = pdF417BarcodeSetting.Rotation;
        structure.ModuleColor = pdF417BarcodeSetting.ModuleColor;
        structure.SizingMode = pdF417BarcodeSetting.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = pdF417BarcodeSetting.ForeColor;
        structure.ReadableTextColor = pdF417BarcodeSetting.ForeColor;
        structure.ByteCompactionFileName = pdF417BarcodeSetting.ByteCompactionFile;
        structure.HorizontalScalingFactor = pdF417BarcodeSetting.HorizontalScale;
        structure.VerticalScalingFactor = pdF417BarcodeSetting.VerticalScale;
        structure.HorizontalModuleSize = pdF417BarcodeSetting.HorizontalModuleSize;
        structure.VerticalModuleSize = pdF417BarcodeSetting.VerticalModuleSize;
        structure.ReadingDirectionOption = pdF417BarcodeSetting.ReadingDirection;
        structure.ApplyModuleRatio = pdF417BarcodeSetting.ApplyModuleRatio;
        // Segment and file fields follow the shared PDF417 fields and are passed through without
        // checks.
        structure.SegmentIndex = pdF417BarcodeSetting.SegmentIndex;
        structure.FileIDValue = pdF417BarcodeSetting.FileId;
        // Null file name, sender and addressee become empty strings, so the structure never holds
        // null for these three.
        structure.FileNameValue = pdF417BarcodeSetting.FileName ?? "";
        structure.SenderValue = pdF417BarcodeSetting.Sender ?? "";
        structure.AddresseeValue = pdF417BarcodeSetting.Addressee ?? "";
        structure.FileSize = pdF417BarcodeSetting.FileSize;
        structure.TimeStamp = pdF417BarcodeSetting.Timestamp;
        structure.ChecksumValue = pdF417BarcodeSetting.Checksum;
        structure.OptionalDataFile = pdF417BarcodeSetting.OptionalDataFile;
        structure.Segmented = pdF417BarcodeSetting.Segmented;
        IntPtr num12 = Marshal.AllocHGlobal(Marshal.SizeOf<MacroPDF417BarcodeInfo>(structure));
        Marshal.StructureToPtr<MacroPDF417BarcodeInfo>(structure, num12, false);
        // Called with the fully filled structure, after all the null replacements above.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateMacroPdf417Barcode(barcodeHandle, num12);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure6 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          // Width only, as in the PDF417 branch.
          data.BarcodeWidth = structure6.barcodeWidth;
          double[] destination11 = new double[structure6.moduleRectsSize];
          Marshal.Copy(structure6.moduleRects, destination11, 0, structure6.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination11);
          if (structure6.readableTextRectsSize > 0)
          {
            double[] destination12 = new double[structure6.readableTextRectsSize];
            Marshal.Copy(structure6.readableTextRects, destination12, 0, structure6.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination12);
          }
          // Frees the engine result after both lists have been copied.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Same release order as the other two-dimensional branches.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num12);
        Marshal.FreeHGlobal(num11);
      }
      else
      {
        // Every BarcodeType not matched above lands here and is cast to LinearBarcodeSettings. The
        // options travel in the unmanaged block from ToLinearBarcodeData instead of a structure
        // built in this method.
        LinearBarcodeSettings barcodeSettings1 = barcodeSettings as LinearBarcodeSettings;
        IntPtr linearBarcodeData = barcodeSettings1.ToLinearBarcodeData();
        // A zero block skips generation entirely: no handle is created, errorIndex stays -1, and
        // data keeps its constructor values, ModuleRectFloats included.
        if (linearBarcodeData != IntPtr.Zero)
        {
          char[] valueChars = BarcodeNativeMethods.GetValueChars(barcodeSettings1.Text);
          IntPtr num = Marshal.AllocHGlobal(valueChars.Length * 2);
          Marshal.Copy(valueChars, 0, num, valueChars.Length);
          // Here the handle is created after the text buffer, and InitBarcode is not called on it.
          IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
          // The text goes as its own argument rather than inside a structure.
          IntPtr barcodeInfo = BarcodeNativeMethods.GenerateLinearBarcode(barcodeHandle, linearBarcodeData, num);
          if (barcodeInfo != IntPtr.Zero)
          {
            FillBufferInfo structure = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
            data.BarcodeWidth = structure.barcodeWidth;
            double[] destination = new double[structure.moduleRectsSize];
            Marshal.Copy(structure.moduleRects, destination, 0, structure.moduleRectsSize);
            // Group rectangles are optional, so the array starts empty. ConvertTo32BitRects then
            // gets a non-null second part even when groupRectsSize is 0.
            double[] numArray = new double[0];
            if (structure.groupRectsSize > 0)
            {
              numArray = new double[structure.groupRectsSize];
              Marshal.Copy(structure.groupRects, numArray, 0, structure.groupRectsSize);
            }
            // Module rectangles come first with group rectangles appended: 40 module doubles and 8
            // group doubles give one float array of 48.
            data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination, numArray);
            // Two readable-text sets are possible. Each stays null unless its size is positive,
            // and the two-array ConvertTo32BitRects skips a null part.
            double[] moduleRects2 = null;
            double[] moduleRects3 = null;
            if (structure.humanReadableRectsSize > 0)
            {
              moduleRects2 = new double[structure.humanReadableRectsSize];
              Marshal.Copy(structure.humanReadableRects, moduleRects2, 0, structure.humanReadableRectsSize);
            }
            // The second readable-text set is copied in full when its size is positive.
            if (structure.humanReadableRectsSize2 > 0)
            {
              moduleRects3 = new double[0];
              if (structure.humanReadableRectsSize2 > 0)
              {
                moduleRects3 = new double[structure.humanReadableRectsSize2];
                Marshal.Copy(structure.humanReadableRects2, moduleRects3, 0, structure.humanReadableRectsSize2);
              }
            }
            // ReadableTextRectFloats is assigned only when at least one set exists, first set then
            // second: 12 and 4 doubles give 16 floats.
            if (moduleRects2 != null || moduleRects3 != null)
              data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(moduleRects2, moduleRects3);
            // Frees the engine's result after all four possible arrays have been copied.
            BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
          }
          else
          {
            data.ModuleRectFloats = new float[0];
            // Linear failures report through errorIndex just like the two-dimensional branches.
            errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
          }
          BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
          // The ToLinearBarcodeData block is released here with FreeHGlobal, which requires that
          // it was allocated with AllocHGlobal.
          Marshal.FreeHGlobal(linearBarcodeData);
          Marshal.FreeHGlobal(num);
        }
      }
      // Returned on every path. Callers see a failed Generate call through errorIndex and the
      // empty ModuleRectFloats.
      return data;
    }

    /// <summary>
    /// Same generation as the two-argument overload, with two differences: DataMatrix and
    /// SEMI_T7_0516 share one branch, and the linear branch reports where module data ends and how
    /// long the first readable-text set is. linearBarcodeDataHolder is always a new
    /// LinearBarcodeData. SetLengths is called on it only after a successful linear generation.
    /// </summary>
    public static BarcodeData GenerateBarcodeData(
      BarcodeSettings barcodeSettings,
      out int errorIndex,
      out LinearBarcodeData linearBarcodeDataHolder)
    {
      errorIndex = -1;
      BarcodeData data = new BarcodeData();
      linearBarcodeDataHolder = new LinearBarcodeData();
      // Both types are cast to DataMatrixSettings, so a SEMI_T7_0516 request works here only when
      // its settings object is a DataMatrixSettings. Otherwise as gives null and the Text read
      // throws.
      if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix || barcodeSettings.BarcodeType == BarcodeType.SEMI_T7_0516)
      {
        DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        // Every two-dimensional branch here also initializes with 300.0 as the resolution
        // argument.
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        DataMatrixBarcodeInfo structure = new DataMatrixBarcodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(dataMatrixSettings.Text);
        IntPtr num1 = Marshal.AllocHGlobal(valueChars.Length * 2);
        // The text buffer is allocated before the structure block and freed after it, so it
        // outlives the pointer stored in structure.value.
        Marshal.Copy(valueChars, 0, num1, valueChars.Length);
        structure.value = num1;
        structure.Size = dataMatrixSettings.Size;
        structure.EnableAngles = dataMatrixSettings.EnableAngles ? 1 : 0;
        // Hatch fields are filled before the StructureToPtr copy below, as in the first overload.
        BarcodeNativeMethods.SetHatchPatternInfo(dataMatrixSettings, structure);
        structure.BackgroundColor = dataMatrixSettings.BackgroundColor;
        structure.BarColor = dataMatrixSettings.BarColor;
        structure.ModuleColor = dataMatrixSettings.ModuleColor;
        structure.DataFormatMode = dataMatrixSettings.DataFormat;
        structure.Rotation = dataMatrixSettings.Rotation;
        structure.SizingMode = dataMatrixSettings.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = dataMatrixSettings.ForeColor;
        structure.ReadableTextColor = dataMatrixSettings.ForeColor;
        IntPtr num2 = Marshal.AllocHGlobal(Marshal.SizeOf<DataMatrixBarcodeInfo>(structure));
        // Writes into a fresh block from AllocHGlobal, so there is no previous content to delete.
        Marshal.StructureToPtr<DataMatrixBarcodeInfo>(structure, num2, false);
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateDataMatrixBarcode(barcodeHandle, num2);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure1 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          data.BarcodeWidth = structure1.barcodeWidth;
          // Height is copied for both DataMatrix and SEMI_T7_0516 requests.
          data.BarcodeHeight = (float) structure1.barcodeHeight;
          double[] destination1 = new double[structure1.moduleRectsSize];
          Marshal.Copy(structure1.moduleRects, destination1, 0, structure1.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination1);
          if (structure1.readableTextRectsSize > 0)
          {
            double[] destination2 = new double[structure1.readableTextRectsSize];
            Marshal.Copy(structure1.readableTextRects, destination2, 0, structure1.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination2);
          }
          // The result is freed only after module and readable-text arrays are in managed memory.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          // This overload records the engine error exactly as the first one does.
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Handle, then structure block, then text buffer.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num2);
        Marshal.FreeHGlobal(num1);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
      {
        // Identical to the QR branch of the first overload; the holder is not touched for QR.
        QRCodeSettings qrCodeSettings = barcodeSettings as QRCodeSettings;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        QRCodeInfo structure = new QRCodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(qrCodeSettings.Text);
        IntPtr num3 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num3, valueChars.Length);
        structure.value = num3;
        structure.Version = qrCodeSettings.Version;
        // Only Dot, Line and Helix patterns change the QR hatch fields.
        BarcodeNativeMethods.SetHatchPatternInfo(qrCodeSettings, structure);
        structure.BackgroundColor = qrCodeSettings.BackgroundColor;
        structure.BarColor = qrCodeSettings.BarColor;
        structure.ECCMode = qrCodeSettings.ECCMode;
        structure.EncodeMode = qrCodeSettings.EncodeMode;
        structure.EncodeModeForKanaKanji = qrCodeSettings.EncodeModeKanaKanji;
        structure.KanjiSubMode = qrCodeSettings.KanjiSubMode;
        structure.CharacterSet = qrCodeSettings.CharacterSet;
        structure.Rotation = qrCodeSettings.Rotation;
        structure.ModuleColor = qrCodeSettings.ModuleColor;
        structure.SizingMode = qrCodeSettings.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = qrCodeSettings.ForeColor;
        structure.ReadableTextColor = qrCodeSettings.ForeColor;
        structure.ModuleDataRowCnt = qrCodeSettings.ModuleDataRowCnt;
        structure.ModuleDataColCnt = qrCodeSettings.ModuleDataColCnt;
        IntPtr num4 = Marshal.AllocHGlobal(Marshal.SizeOf<QRCodeInfo>(structure));
        Marshal.StructureToPtr<QRCodeInfo>(structure, num4, false);
        // The text buffer and the QRCodeInfo block stay allocated across this call.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateQRCode(barcodeHandle, num4);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure1 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          // No height for QR, here as in the first overload.
          data.BarcodeWidth = structure1.barcodeWidth;
          double[] destination1 = new double[structure1.moduleRectsSize];
          Marshal.Copy(structure1.moduleRects, destination1, 0, structure1.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination1);
          if (structure1.readableTextRectsSize > 0)
          {
            double[] destination2 = new double[structure1.readableTextRectsSize];
            Marshal.Copy(structure1.readableTextRects, destination2, 0, structure1.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination2);
          }
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          // The failure path leaves linearBarcodeDataHolder as constructed.
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Release order matches every other branch.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num4);
        Marshal.FreeHGlobal(num3);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
      {
        // Identical to the MicroQR branch of the first overload.
        MicroQRCodeSettings microQrCodeSettings = barcodeSettings as MicroQRCodeSettings;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        MicroQRCodeInfo structure = new MicroQRCodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(microQrCodeSettings.Text);
        IntPtr num5 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num5, valueChars.Length);
        structure.value = num5;
        structure.Version = microQrCodeSettings.Version;
        // The MicroQR mapping matches the QR one: the same eight Line styles and the same
        // SpaceWidth rule.
        BarcodeNativeMethods.SetHatchPatternInfo(microQrCodeSettings, structure);
        structure.BackgroundColor = microQrCodeSettings.BackgroundColor;
        structure.BarColor = microQrCodeSettings.BarColor;
        structure.EncodeMode = microQrCodeSettings.EncodeMode;
        structure.Mask = microQrCodeSettings.Mask;
        structure.KanjiSubmode = microQrCodeSettings.KanjiSubmode;
        structure.AIIdentifier = microQrCodeSettings.AIIdentifier;
        structure.DataProcessor = microQrCodeSettings.DataProcessor;
        structure.StringEncoding = microQrCodeSettings.StringEncoding;
        structure.Rotation = microQrCodeSettings.Rotation;
        structure.ModuleColor = microQrCodeSettings.ModuleColor;
        structure.SizingMode = microQrCodeSettings.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = microQrCodeSettings.ForeColor;
        structure.ReadableTextColor = microQrCodeSettings.ForeColor;
        structure.ReadableTextPlacement = microQrCodeSettings.ReadableTextPlacement;
        structure.ReadableTextJustification = microQrCodeSettings.ReadableTextJustification;
        IntPtr num6 = Marshal.AllocHGlobal(Marshal.SizeOf<MicroQRCodeInfo>(structure));
        Marshal.StructureToPtr<MicroQRCodeInfo>(structure, num6, false);
        // A zero result sends control to the error branch below.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateMicroQRCode(barcodeHandle, num6);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure1 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          data.BarcodeWidth = structure1.barcodeWidth;
          double[] destination1 = new double[structure1.moduleRectsSize];
          Marshal.Copy(structure1.moduleRects, destination1, 0, structure1.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination1);
          if (structure1.readableTextRectsSize > 0)
          {
            double[] destination2 = new double[structure1.readableTextRectsSize];
            Marshal.Copy(structure1.readableTextRects, destination2, 0, structure1.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination2);
          }
          // Copies are complete before the engine's result is freed.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Handle, then structure block, then text buffer.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num6);
        Marshal.FreeHGlobal(num5);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
      {
        // Identical to the PDF417 branch of the first overload.
        PDF417BarcodeSetting pdF417BarcodeSetting = barcodeSettings as PDF417BarcodeSetting;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        PDF417BarcodeInfo structure = new PDF417BarcodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(pdF417BarcodeSetting.Text);
        IntPtr num7 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num7, valueChars.Length);
        structure.value = num7;
        structure.Columns = pdF417BarcodeSetting.Columns;
        structure.Rows = pdF417BarcodeSetting.Rows;
        // Line patterns map to four styles only; UseSpacing is not consulted.
        BarcodeNativeMethods.SetHatchPatternInfo(pdF417BarcodeSetting, structure);
        structure.BackgroundColor = pdF417BarcodeSetting.BackgroundColor;
        structure.BarColor = pdF417BarcodeSetting.BarColor;
        structure.ECCLevel = pdF417BarcodeSetting.ErrorCorrectionLevel;
        structure.StringEncoding = pdF417BarcodeSetting.StringEncoding;
        structure.Rotation = pdF417BarcodeSetting.Rotation;
        structure.ModuleColor = pdF417BarcodeSetting.ModuleColor;
        structure.SizingMode = pdF417BarcodeSetting.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = pdF417BarcodeSetting.ForeColor;
        structure.ReadableTextColor = pdF417BarcodeSetting.ForeColor;
        structure.ByteCompactionFileName = pdF417BarcodeSetting.ByteCompactionFile;
        structure.HorizontalScalingFactor = pdF417BarcodeSetting.HorizontalScale;
        structure.VerticalScalingFactor = pdF417BarcodeSetting.VerticalScale;
        structure.HorizontalModuleSize = pdF417BarcodeSetting.HorizontalModuleSize;
        structure.VerticalModuleSize = pdF417BarcodeSetting.VerticalModuleSize;
        structure.ReadingDirectionOption = pdF417BarcodeSetting.ReadingDirection;
        structure.ApplyModuleRatio = pdF417BarcodeSetting.ApplyModuleRatio;
        IntPtr num8 = Marshal.AllocHGlobal(Marshal.SizeOf<PDF417BarcodeInfo>(structure));
        Marshal.StructureToPtr<PDF417BarcodeInfo>(structure, num8, false);
        // The result is checked for zero before anything is read from it.
        IntPtr barcodeInfo = BarcodeNativeMethods.GeneratePdf417Barcode(barcodeHandle, num8);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure1 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          data.BarcodeWidth = structure1.barcodeWidth;
          double[] destination1 = new double[structure1.moduleRectsSize];
          Marshal.Copy(structure1.moduleRects, destination1, 0, structure1.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination1);
          if (structure1.readableTextRectsSize > 0)
          {
            double[] destination2 = new double[structure1.readableTextRectsSize];
            Marshal.Copy(structure1.readableTextRects, destination2, 0, structure1.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination2);
          }
          // Frees the result after copying.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Same release order.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num8);
        Marshal.FreeHGlobal(num7);
      }
      else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
      {
        // Identical to the MacroPDF417 branch of the first overload, with the same null-to-empty
        // replacement for the three text fields.
        MacroPDF417BarcodeSetting pdF417BarcodeSetting = barcodeSettings as MacroPDF417BarcodeSetting;
        IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
        BarcodeNativeMethods.InitBarcode(barcodeHandle, 300.0);
        MacroPDF417BarcodeInfo structure = new MacroPDF417BarcodeInfo();
        char[] valueChars = BarcodeNativeMethods.GetValueChars(pdF417BarcodeSetting.Text);
        IntPtr num9 = Marshal.AllocHGlobal(valueChars.Length * 2);
        Marshal.Copy(valueChars, 0, num9, valueChars.Length);
        structure.value = num9;
        structure.Columns = pdF417BarcodeSetting.Columns;
        structure.Rows = pdF417BarcodeSetting.Rows;
        BarcodeNativeMethods.SetHatchPatternInfo(pdF417BarcodeSetting, structure);
        structure.BackgroundColor = pdF417BarcodeSetting.BackgroundColor;
        structure.BarColor = pdF417BarcodeSetting.BarColor;
        structure.ECCLevel = pdF417BarcodeSetting.ErrorCorrectionLevel;
        structure.StringEncoding = pdF417BarcodeSetting.StringEncoding;
        structure.Rotation = pdF417BarcodeSetting.Rotation;
        structure.ModuleColor = pdF417BarcodeSetting.ModuleColor;
        structure.SizingMode = pdF417BarcodeSetting.SizingMode;
        structure.DisplayReadableText = 1;
        structure.ForegroundColor = pdF417BarcodeSetting.ForeColor;
        structure.ReadableTextColor = pdF417BarcodeSetting.ForeColor;
        structure.ByteCompactionFileName = pdF417BarcodeSetting.ByteCompactionFile;
        structure.HorizontalScalingFactor = pdF417BarcodeSetting.HorizontalScale;
        structure.VerticalScalingFactor = pdF417BarcodeSetting.VerticalScale;
        structure.HorizontalModuleSize = pdF417BarcodeSetting.HorizontalModuleSize;
        structure.VerticalModuleSize = pdF417BarcodeSetting.VerticalModuleSize;
        structure.ReadingDirectionOption = pdF417BarcodeSetting.ReadingDirection;
        structure.ApplyModuleRatio = pdF417BarcodeSetting.ApplyModuleRatio;
        structure.SegmentIndex = pdF417BarcodeSetting.SegmentIndex;
        structure.FileIDValue = pdF417BarcodeSetting.FileId;
        // Empty strings stand in for null file name, sender and addressee.
        structure.FileNameValue = pdF417BarcodeSetting.FileName ?? "";
        structure.SenderValue = pdF417BarcodeSetting.Sender ?? "";
        structure.AddresseeValue = pdF417BarcodeSetting.Addressee ?? "";
        structure.FileSize = pdF417BarcodeSetting.FileSize;
        structure.TimeStamp = pdF417BarcodeSetting.Timestamp;
        structure.ChecksumValue = pdF417BarcodeSetting.Checksum;
        structure.OptionalDataFile = pdF417BarcodeSetting.OptionalDataFile;
        structure.Segmented = pdF417BarcodeSetting.Segmented;
        IntPtr num10 = Marshal.AllocHGlobal(Marshal.SizeOf<MacroPDF417BarcodeInfo>(structure));
        Marshal.StructureToPtr<MacroPDF417BarcodeInfo>(structure, num10, false);
        // The result is handled like every other two-dimensional result.
        IntPtr barcodeInfo = BarcodeNativeMethods.GenerateMacroPdf417Barcode(barcodeHandle, num10);
        if (barcodeInfo != IntPtr.Zero)
        {
          FillBufferInfo structure1 = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
          data.BarcodeWidth = structure1.barcodeWidth;
          double[] destination1 = new double[structure1.moduleRectsSize];
          Marshal.Copy(structure1.moduleRects, destination1, 0, structure1.moduleRectsSize);
          data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination1);
          if (structure1.readableTextRectsSize > 0)
          {
            double[] destination2 = new double[structure1.readableTextRectsSize];
            Marshal.Copy(structure1.readableTextRects, destination2, 0, structure1.readableTextRectsSize);
            data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination2);
          }
          // Frees the engine result after copying.
          BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
        }
        else
        {
          data.ModuleRectFloats = new float[0];
          errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
        }
        // Handle, structure block, text buffer.
        BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
        Marshal.FreeHGlobal(num10);
        Marshal.FreeHGlobal(num9);
      }
      else
      {
        // Same linear path as the first overload, plus the length bookkeeping for
        // linearBarcodeDataHolder.
        LinearBarcodeSettings barcodeSettings1 = barcodeSettings as LinearBarcodeSettings;
        IntPtr linearBarcodeData = barcodeSettings1.ToLinearBarcodeData();
        // A zero block skips everything, including SetLengths, so the holder keeps its constructed
        // values.
        if (linearBarcodeData != IntPtr.Zero)
        {
          char[] valueChars = BarcodeNativeMethods.GetValueChars(barcodeSettings1.Text);
          IntPtr num = Marshal.AllocHGlobal(valueChars.Length * 2);
          Marshal.Copy(valueChars, 0, num, valueChars.Length);
          IntPtr barcodeHandle = BarcodeNativeMethods.CreateBarcodeHandle();
          IntPtr barcodeInfo = BarcodeNativeMethods.GenerateLinearBarcode(barcodeHandle, linearBarcodeData, num);
          if (barcodeInfo != IntPtr.Zero)
          {
            FillBufferInfo structure = (FillBufferInfo) Marshal.PtrToStructure(barcodeInfo, typeof (FillBufferInfo));
            data.BarcodeWidth = structure.barcodeWidth;
            double[] destination = new double[structure.moduleRectsSize];
            Marshal.Copy(structure.moduleRects, destination, 0, structure.moduleRectsSize);
            // Starts empty so the concatenation below always gets a non-null second array.
            double[] numArray = new double[0];
            if (structure.groupRectsSize > 0)
            {
              numArray = new double[structure.groupRectsSize];
              Marshal.Copy(structure.groupRects, numArray, 0, structure.groupRectsSize);
            }
            // Stays 0 when the first readable-text set is absent.
            int integerLength = 0;
            // Taken before the group rectangles are appended, so it is the count of module
            // doubles, where group data begins in ModuleRectFloats. With 40 module and 8 group
            // doubles it is 40, while ModuleRectFloats holds 48.
            int integerLength2 = destination.Length;
            data.ModuleRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(destination, numArray);
            double[] numArray2 = null;
            double[] numArray3 = null;
            if (structure.humanReadableRectsSize > 0)
            {
              numArray2 = new double[structure.humanReadableRectsSize];
              Marshal.Copy(structure.humanReadableRects, numArray2, 0, structure.humanReadableRectsSize);
              // Where the second set begins in ReadableTextRectFloats: with 12 and 4 doubles it is
              // 12 of 16.
              integerLength = numArray2.Length;
            }
            if (structure.humanReadableRectsSize2 > 0)
            {
              numArray3 = new double[0];
              if (structure.humanReadableRectsSize2 > 0)
              {
                numArray3 = new double[structure.humanReadableRectsSize2];
                Marshal.Copy(structure.humanReadableRects2, numArray3, 0, structure.humanReadableRectsSize2);
              }
            }
            if (numArray2 != null || numArray3 != null)
              data.ReadableTextRectFloats = BarcodeNativeMethods.ConvertTo32BitRects(numArray2, numArray3);
            // Called only on success and before FreeBarcodeData. The module count is passed first
            // and the first readable-text count second.
            linearBarcodeDataHolder.SetLengths(integerLength2, integerLength);
            BarcodeNativeMethods.FreeBarcodeData(barcodeHandle, barcodeInfo);
          }
          else
          {
            data.ModuleRectFloats = new float[0];
            // On failure SetLengths is skipped and the holder keeps its constructed values.
            errorIndex = BarcodeNativeMethods.GetLastBarcodeError(barcodeHandle);
          }
          BarcodeNativeMethods.ReleaseBarcodeHandle(barcodeHandle);
          // Frees the ToLinearBarcodeData block after the handle is released.
          Marshal.FreeHGlobal(linearBarcodeData);
          Marshal.FreeHGlobal(num);
        }
      }
      return data;
    }

    /// <summary>
    /// Maps the settings' hatch pattern onto DataMatrixBarcodeInfo's HatchStyle and gap fields. It
    /// handles five pattern types, more than any other overload: Dot, Line, Helix, Circle and
    /// DotCircle. Any other type leaves the structure unchanged, and settings.HatchPattern is read
    /// without a null check.
    /// </summary>
    private static void SetHatchPatternInfo(
      DataMatrixSettings settings,
      DataMatrixBarcodeInfo dataMatrixBarcodeInfo)
    {
      // Each case casts HatchPattern with as to the subclass matching its type tag. The tag and
      // the runtime type must agree, or the member access after the cast throws.
      switch (settings.HatchPattern.BarcodeHatchPatternType)
      {
        // Dot sets only the style; no gap fields are filled.
        case BarcodeHatchPatternType.Dot:
          dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Dot;
          break;
        case BarcodeHatchPatternType.Line:
          // Line styles follow one rule: start at 1, add 2 for StartPoint and 1 for EndPoint, then
          // add 4 for UseSpacing. Start only with spacing gives 1 + 2 + 4 = Line_7; end only
          // without spacing gives Line_2.
          LineBarcodeHatchPattern displayPattern = settings.HatchPattern as LineBarcodeHatchPattern;
          if (displayPattern.StartPoint)
          {
            if (displayPattern.EndPoint)
            {
              if (displayPattern.UseSpacing)
              {
                dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_8;
                // SpaceWidth is set to 4 only for Line_7 and Line_8, the spaced styles that have
                // StartPoint. Line_5 and Line_6 leave it untouched.
                dataMatrixBarcodeInfo.SpaceWidth = 4;
              }
              else
                dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_4;
            }
            else if (displayPattern.UseSpacing)
            {
              dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_7;
              dataMatrixBarcodeInfo.SpaceWidth = 4;
            }
            else
              dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_3;
          }
          else if (displayPattern.EndPoint)
          {
            if (displayPattern.UseSpacing)
              dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_6;
            else
              dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_2;
          }
          else if (displayPattern.UseSpacing)
            dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_5;
          else
            dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Line_1;
          // Every Line style receives the gap points from ToGapPoints, whatever its flags.
          dataMatrixBarcodeInfo.GapPoints = (settings.HatchPattern as LineBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.Helix:
          dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Helix;
          // Helix shares the GapPoints field with Line but uses the helix pattern's own
          // ToGapPoints.
          dataMatrixBarcodeInfo.GapPoints = (settings.HatchPattern as HelixBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.Circle:
          dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Circle;
          // Circle fills CirclesGapPoints rather than GapPoints.
          dataMatrixBarcodeInfo.CirclesGapPoints = (settings.HatchPattern as CircleBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.DotCircle:
          dataMatrixBarcodeInfo.HatchStyle = BarcodeHatchStyle.Dot_Circle;
          // DotCircle fills two lists, circle gaps and dot gaps, from separate methods on the same
          // pattern object.
          dataMatrixBarcodeInfo.CirclesGapPoints = (settings.HatchPattern as DotCircleBarcodeHatchPattern).ToCircleGapPoints();
          dataMatrixBarcodeInfo.DotGapPoints = (settings.HatchPattern as DotCircleBarcodeHatchPattern).ToDotGapPoints();
          break;
      }
    }

    /// <summary>
    /// QR mapping: Dot, Line and Helix only, with the same eight Line styles and SpaceWidth rule as
    /// the DataMatrix overload. Circle, DotCircle and any other type leave the structure unchanged.
    /// </summary>
    private static void SetHatchPatternInfo(
      QRCodeSettings settings,
      QRCodeInfo qrCodeInfo)
    {
      switch (settings.HatchPattern.BarcodeHatchPatternType)
      {
        case BarcodeHatchPatternType.Dot:
          qrCodeInfo.HatchStyle = BarcodeHatchStyle.Dot;
          break;
        case BarcodeHatchPatternType.Line:
          LineBarcodeHatchPattern displayPattern = settings.HatchPattern as LineBarcodeHatchPattern;
          // StartPoint and EndPoint without spacing give Line_4; with UseSpacing they give Line_8
          // and a SpaceWidth of 4.
          if (displayPattern.StartPoint)
          {
            if (displayPattern.EndPoint)
            {
              if (displayPattern.UseSpacing)
              {
                qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_8;
                qrCodeInfo.SpaceWidth = 4;
              }
              else
                qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_4;
            }
            else if (displayPattern.UseSpacing)
            {
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_7;
              qrCodeInfo.SpaceWidth = 4;
            }
            else
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_3;
          }
          else if (displayPattern.EndPoint)
          {
            // End only: Line_6 with spacing, Line_2 without, and SpaceWidth is left as it was in
            // both cases.
            if (displayPattern.UseSpacing)
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_6;
            else
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_2;
          }
          else if (displayPattern.UseSpacing)
            qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_5;
          else
            qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_1;
          // Gap points are assigned after the style for every Line combination.
          qrCodeInfo.GapPoints = (settings.HatchPattern as LineBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.Helix:
          qrCodeInfo.HatchStyle = BarcodeHatchStyle.Helix;
          qrCodeInfo.GapPoints = (settings.HatchPattern as HelixBarcodeHatchPattern).ToGapPoints();
          break;
      }
    }

    /// <summary>
    /// Same field-for-field mapping as the QR overload, applied to MicroQRCodeInfo.
    /// </summary>
    private static void SetHatchPatternInfo(
      MicroQRCodeSettings settings,
      MicroQRCodeInfo qrCodeInfo)
    {
      switch (settings.HatchPattern.BarcodeHatchPatternType)
      {
        case BarcodeHatchPatternType.Dot:
          qrCodeInfo.HatchStyle = BarcodeHatchStyle.Dot;
          break;
        case BarcodeHatchPatternType.Line:
          LineBarcodeHatchPattern displayPattern = settings.HatchPattern as LineBarcodeHatchPattern;
          // Neither endpoint but spacing gives Line_5, with SpaceWidth left untouched.
          if (displayPattern.StartPoint)
          {
            if (displayPattern.EndPoint)
            {
              if (displayPattern.UseSpacing)
              {
                qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_8;
                qrCodeInfo.SpaceWidth = 4;
              }
              else
                qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_4;
            }
            else if (displayPattern.UseSpacing)
            {
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_7;
              qrCodeInfo.SpaceWidth = 4;
            }
            else
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_3;
          }
          else if (displayPattern.EndPoint)
          {
            if (displayPattern.UseSpacing)
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_6;
            else
              qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_2;
          }
          else if (displayPattern.UseSpacing)
            qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_5;
          else
            qrCodeInfo.HatchStyle = BarcodeHatchStyle.Line_1;
          // As with QR, each Line style also receives ToGapPoints.
          qrCodeInfo.GapPoints = (settings.HatchPattern as LineBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.Helix:
          qrCodeInfo.HatchStyle = BarcodeHatchStyle.Helix;
          // Helix gap points come from the helix pattern object.
          qrCodeInfo.GapPoints = (settings.HatchPattern as HelixBarcodeHatchPattern).ToGapPoints();
          break;
      }
    }

    /// <summary>
    /// PDF417 mapping covers Dot, Line and Helix. Line patterns get only Line_1 to Line_4 from
    /// StartPoint and EndPoint; UseSpacing is not read and SpaceWidth is never set.
    /// </summary>
    private static void SetHatchPatternInfo(
      PDF417BarcodeSetting settings,
      PDF417BarcodeInfo pdf417Info)
    {
      switch (settings.HatchPattern.BarcodeHatchPatternType)
      {
        case BarcodeHatchPatternType.Dot:
          pdf417Info.HatchStyle = BarcodeHatchStyle.Dot;
          break;
        case BarcodeHatchPatternType.Line:
          // Start and end together give Line_4, start only Line_3, end only Line_2, and neither
          // Line_1. This is the 1 + 2·Start + End rule without the spacing step.
          if ((settings.HatchPattern as LineBarcodeHatchPattern).StartPoint)
          {
            if ((settings.HatchPattern as LineBarcodeHatchPattern).EndPoint)
              pdf417Info.HatchStyle = BarcodeHatchStyle.Line_4;
            else
              pdf417Info.HatchStyle = BarcodeHatchStyle.Line_3;
          }
          else if ((settings.HatchPattern as LineBarcodeHatchPattern).EndPoint)
            pdf417Info.HatchStyle = BarcodeHatchStyle.Line_2;
          else
            pdf417Info.HatchStyle = BarcodeHatchStyle.Line_1;
          // Line gap points are filled whichever of the four styles was picked.
          pdf417Info.GapPoints = (settings.HatchPattern as LineBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.Helix:
          pdf417Info.HatchStyle = BarcodeHatchStyle.Helix;
          pdf417Info.GapPoints = (settings.HatchPattern as HelixBarcodeHatchPattern).ToGapPoints();
          break;
      }
    }

    /// <summary>
    /// Mirrors the PDF417 mapping on MacroPDF417BarcodeInfo: the same four Line styles and Helix
    /// gap points.
    /// </summary>
    private static void SetHatchPatternInfo(
      MacroPDF417BarcodeSetting settings,
      MacroPDF417BarcodeInfo macroPdf417Info)
    {
      switch (settings.HatchPattern.BarcodeHatchPatternType)
      {
        case BarcodeHatchPatternType.Dot:
          macroPdf417Info.HatchStyle = BarcodeHatchStyle.Dot;
          break;
        case BarcodeHatchPatternType.Line:
          // With StartPoint and no EndPoint this yields Line_3, matching the PDF417 overload.
          if ((settings.HatchPattern as LineBarcodeHatchPattern).StartPoint)
          {
            if ((settings.HatchPattern as LineBarcodeHatchPattern).EndPoint)
              macroPdf417Info.HatchStyle = BarcodeHatchStyle.Line_4;
            else
              macroPdf417Info.HatchStyle = BarcodeHatchStyle.Line_3;
          }
          else if ((settings.HatchPattern as LineBarcodeHatchPattern).EndPoint)
            macroPdf417Info.HatchStyle = BarcodeHatchStyle.Line_2;
          else
            macroPdf417Info.HatchStyle = BarcodeHatchStyle.Line_1;
          // Gap points follow the style for every Line case.
          macroPdf417Info.GapPoints = (settings.HatchPattern as LineBarcodeHatchPattern).ToGapPoints();
          break;
        case BarcodeHatchPatternType.Helix:
          macroPdf417Info.HatchStyle = BarcodeHatchStyle.Helix;
          // Helix uses the same GapPoints field as Line.
          macroPdf417Info.GapPoints = (settings.HatchPattern as HelixBarcodeHatchPattern).ToGapPoints();
          break;
      }
    }
  }
}

/*
 * Reads and writes a versioned binary scan-job document, and defines small result and
 * event-argument types used around scan devices. ScanningInformation holds job-wide settings,
 * scripts, fonts, variables and an ordered list of ScanningImage objects, and each image holds its
 * own ScanCommandSet list. Serialize writes a magic number, the latest format version and then
 * each section in a fixed order, passing the same BinaryWriter down to nested objects. Deserialize
 * reads the same sections in the same order from one BinaryReader and uses the stored version to
 * decide which later fields exist. It passes that version on to images, command sets and variables
 * so they can do the same.
 */
using WelveVex.ScanDevice.Base;
using Lorderia.Hardware.ScanDevice.ScanInterface;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface
{
  /// <summary>
  /// This object contains all information required to perform a scan, included rastering information, jumping, video, etc.
  /// Information about each Scan Image is stored in this object, and the scanning methods are used to determine what at
  /// any particular time is being scanned.
  /// </summary>
  public class ScanningInformation
  {
    /// <summary>
    /// Static, so it is shared by every instance in the process; Serialize ORs it with the
    /// per-instance flag when writing the designer byte.
    /// </summary>
    private static bool isScanMasterDesignerRunning;
    /// <summary>
    /// Set from the stream for files at version 12.00 or later, otherwise left false.
    /// </summary>
    private bool createdUsingScanMasterDesigner = false;
    private List<ScanningImage> scanningImages;
    private List<ScanningScriptChunk> scripts;
    /// <summary>
    /// Stored and read as a plain Int32 cast of the enum value.
    /// </summary>
    private DistanceUnit distanceUnitType;
    private PreviewInfo previewInfo;
    private DocumentTransformMatrix transformMatrix;
    private List<EmbeddedFont> embeddedFonts;
    /// <summary>
    /// Held as an IEnumerable so EmbedLaserParameterVariables can store a caller's sequence
    /// directly; Serialize counts it and then enumerates it.
    /// </summary>
    private IEnumerable<LaserVariable> laserVariables;
    private ScanningCompletionState afterCompletion;
    private ScanningStartingState beforeStart;
    /// <summary>
    /// Must be the first UInt32 of every document; Deserialize rejects any stream whose first four
    /// bytes differ.
    /// </summary>
    private const uint MagicNumber = 0xFDA2749C;

    /// <summary>
    /// Format versions, compared as floats against the value read after the magic number. Each one
    /// gates a field in Deserialize; for example, at 20.00 the script section changes from one
    /// legacy string to a counted list of chunks.
    /// </summary>
    public const float Version1000 = 10.00f;
    public const float Version1001 = 10.01f;
    public const float Version1200 = 12.00f;
    public const float Version1300 = 13.00f;
    public const float Version1301 = 13.01f;
    public const float Version1302 = 13.02f;
    public const float Version1307 = 13.07f;
    public const float Version1308 = 13.08f;
    public const float Version1500 = 15.00f;
    public const float Version2000 = 20.00f;
    public const float Version2001 = 20.01f;
    public const float Version2002 = 20.02f;
    public const float Version2003 = 20.03f;
    public const float Version2004 = 20.04f;
    public const float Version2100 = 21.00f;
    public const float Version2300 = 23.00f;
    public const float Version2301 = 23.01f;
    public const float Version2400 = 24.00f;
    public const float Version2401 = 24.01f;
    public const float Version2402 = 24.02f;
    public const float Version2403 = 24.03f;
    public const float Version2404 = 24.04f;
    public const float Version2500 = 25.00f;
    public const float Version2501 = 25.01f;
    public const float Version2502 = 25.02f;
    public const float Version2503 = 25.03f;
    public const float Version2504 = 25.04f;
    public const float Version2505 = 25.05f;
    public const float Version2506 = 25.06f;
    public const float Version2600 = 26.00f;
    public const float Version3000 = 30.00f;
    public const float Version3100 = 31.00f;
    public const float Version3101 = 31.01f;
    public const float Version3102 = 31.02f;
    public const float Version3103 = 31.03f;
    public const float Version3104 = 31.04f;
    public const float Version3105 = 31.05f;
    public const float Version3106 = 31.06f;
    public const float Version3107 = 31.07f;
    public const float Version3200 = 32.00f;
    public const float Version3201 = 32.01f;
    public const float Version3202 = 32.02f;
    public const float Version3203 = 32.03f;
    public const float Version4000 = 40.00f;
    public const float Version4001 = 40.01f;
    public const float Version4002 = 40.02f;
    public const float Version4003 = 40.03f;
    public const float Version4004 = 40.04f;
    public const float Version4005 = 40.05f;

    private static void ScanMasterDesignerPresence()
    {
      isScanMasterDesignerRunning = true;
    }

    public ScanningCompletionState AfterCompletion
    {
      get
      {
        return afterCompletion;
      }
      set
      {
        afterCompletion = value;
      }
    }

    public ScanningStartingState BeforeStart
    {
      get
      {
        return beforeStart;
      }
      set
      {
        beforeStart = value;
      }
    }

    public DocumentTransformMatrix TransformMatrix
    {
      get
      {
        return transformMatrix;
      }
      set
      {
        transformMatrix = value;
      }
    }

    /// <summary>
    /// Collection of ScanningImages used for this scan
    /// </summary>
    public IList<ScanningImage> ScanningImages
    {
      get { return scanningImages; }
    }

    public DistanceUnit DistanceUnitType
    {
      get { return distanceUnitType; }
      set { distanceUnitType = value; }
    }

    public PreviewInfo PreviewInfo
    {
      get { return previewInfo; }
      set { previewInfo = value; }
    }

    public IEnumerable<EmbeddedFont> EmbeddedFonts
    {
      get { return embeddedFonts; }
    }

    public ICollection<ScanningScriptChunk> Scripts
    {
      get { return scripts; }
    }

    public IEnumerable<LaserVariable> LaserVariables
    {
      get { return laserVariables; }
    }
    /// <summary>
    /// Replaced as a whole by EmbedSerialNumberVariables or by Deserialize for files at 24.02 or
    /// later.
    /// </summary>
    public IEnumerable<SerialNumber> SerialNumberVariables { get; private set; }

    /// <summary>
    /// Get the version format for this ScanningInformation
    /// </summary>
    public static float LatestVersion { get { return Version4005; } }

    /// <summary>
    /// Key/value strings stored per document from format 20.01; Deserialize adds to this dictionary
    /// rather than replacing it.
    /// </summary>
    private Dictionary<string, string> metaData;
    private Dictionary<string, string> MetaData
    {
      get { return metaData; }
      set { metaData = value; }
    }

    /// <summary>
    /// Files older than 23.00 carry no iteration count, so they keep this default of 1.
    /// </summary>
    private int iterations = 1;
    public int Iterations
    {
      get { return iterations; }
      set { iterations = value; }
    }

    private  string userName;
    public string UserName { get => userName; set => userName = value; }
    public float SerailNumberStateSaveDataExpirationTime { get; set; }
    public bool IsSaveAndUseSerailNumberState { get; set; }
    public string ScanDocumentName { get; set; }

    private Converter<uint, byte[]> smdPresentValueConverter;

    #region Constructors
    /// <summary>
    /// Creates empty collections and default start and completion states so that a document can be
    /// deserialized into, or built up and saved. PreviewInfo is not created here, so it must be set
    /// before Serialize, which calls into it directly.
    /// </summary>
    public ScanningInformation()
    {
      this.transformMatrix = new DocumentTransformMatrix();
      scanningImages = new List<ScanningImage>();
      embeddedFonts = new List<EmbeddedFont>();
      laserVariables = new Collection<LaserVariable>();
      scripts = new List<ScanningScriptChunk>();
      afterCompletion = new ScanningCompletionState();
      beforeStart = new ScanningStartingState();
      SerialNumberVariables = new Collection<SerialNumber>();

      // Stays null for files whose version has no trace-align block, and Serialize then writes
      // only a false flag.
      traceAlignLaserParameters = null;

      smdPresentValueConverter = delegate (uint checkNumber)
      {
        if (isScanMasterDesignerRunning || createdUsingScanMasterDesigner)
        {
          checkNumber = checkNumber | 0x80000000; //Set the MSB to 1
        }
        else
        {
          checkNumber = checkNumber & 0x7FFFFFFF; //Set the MSB to 0;
        }

        int randomNumber = (new Random()).Next();
        ushort alpha = (ushort)(47764);
        ushort beta = (ushort)(9677);
        ushort upperXOR = (ushort)((randomNumber & 0xFFFF0000) >> 16);
        ushort lowerXOR = (ushort)(randomNumber & 0xFFFF);
        ushort upperCheckNumber = (ushort)((checkNumber & 0xFFFF0000) >> 16);
        ushort lowerCheckNumber = (ushort)(checkNumber & 0xFFFF);

        List<byte> outputSet = new List<byte>();

        outputSet.AddRange(BitConverter.GetBytes((ushort)(upperXOR ^ alpha)));
        outputSet.AddRange(BitConverter.GetBytes((ushort)(upperXOR ^ lowerXOR ^ beta)));
        outputSet.AddRange(BitConverter.GetBytes((ushort)(lowerXOR ^ upperCheckNumber ^ alpha)));
        outputSet.AddRange(BitConverter.GetBytes((ushort)(lowerXOR ^ lowerCheckNumber ^ beta)));
        return outputSet.ToArray();
      };

      metaData = new Dictionary<string, string>();
    }


    #endregion


    #region Embed
    /// <summary>
    /// Embed fonts into the scanning information so that it's associated with the scanning information files.
    /// </summary>
    /// <param name="embeddedFonts">The collection of fonts to embed</param>
    public void EmbedFonts(IEnumerable<EmbeddedFont> embeddedFonts)
    {
      // Appends to the current fonts, so repeated calls add up; Deserialize later replaces the
      // whole list.
      this.embeddedFonts.AddRange(embeddedFonts);
    }
    /// <summary>
    /// Embed LaserParameter variables into the scanning information so that it's associated with the scanning information folder.
    /// </summary>
    /// <param name="laserVariables">The collection of laser variables to embed</param>
    public void EmbedLaserParameterVariables(IEnumerable<LaserVariable> laserVariables)
    {
      // Replaces any earlier variables with the given sequence rather than adding to them.
      this.laserVariables = laserVariables;
    }

    /// <summary>
    /// Replaces the serial number variables, like the laser variable method above.
    /// </summary>
    public void EmbedSerialNumberVariables(IEnumerable<SerialNumber> serialNumberVariables)
    {
      SerialNumberVariables = serialNumberVariables;
    }

    #endregion Embed

    #region Serialization and Deserialization
    /// <summary>
    /// Deserialize the bytes obtained from a file stream.
    /// </summary>
    /// <param name="data">Array of bytes from a file</param>
    /// <returns>The status of the deserialization.</returns>
    public ScanningInformationDeserializingStatus Deserialize(byte[] data)
    {
      // Disposing the reader also closes the MemoryStream; the status comes from the BinaryReader
      // overload.
      using (MemoryStream ms = new MemoryStream(data))
      {
        using (BinaryReader reader = new BinaryReader(ms))
        {
          return Deserialize(reader);
        }
      }
    }

    /// <summary>
    /// Fills this instance from the reader and returns a status for wrong file type or too-new
    /// version. Truncated data is not reported by status: BinaryReader and ReadByteBlock throw
    /// EndOfStreamException instead. Scripts and metadata are added to the existing collections,
    /// while fonts, laser variables, images and serial numbers are replaced, so a freshly
    /// constructed instance gives a clean result.
    /// </summary>
    public ScanningInformationDeserializingStatus Deserialize(BinaryReader reader)
    {
      // Needs more than four bytes left: with Length 4 and Position 0, 0 >= 0 holds and the stream
      // is rejected before the magic number is read.
      if (reader.BaseStream.Position >= reader.BaseStream.Length - 4)
      {
        return ScanningInformationDeserializingStatus.FileTypeMismatch;
      }

      if (reader.ReadUInt32() != MagicNumber)
      {
        return ScanningInformationDeserializingStatus.FileTypeMismatch;
      }

      // Any version up to LatestVersion is accepted, including values between the named constants;
      // only larger ones stop the read.
      float version = reader.ReadSingle();
      if (version > LatestVersion)
      {
        //too new
        return ScanningInformationDeserializingStatus.NewerVersion;
      }

      distanceUnitType = (DistanceUnit)reader.ReadInt32();

      // Preview info and transform matrix come first in every version and have no version gate of
      // their own.
      previewInfo = new PreviewInfo();
      previewInfo.Deserialize(reader);

      transformMatrix = new DocumentTransformMatrix();
      transformMatrix.Deserialize(reader);

      // From 20.00 the script section is a count followed by that many self-describing chunks.
      if (version >= Version2000)
      {
        int scriptsCnt = reader.ReadInt32();
        for (int i = 0; i < scriptsCnt; i++)
        {
          ScanningScriptChunk scriptChunk = new ScanningScriptChunk();
          scriptChunk.Deserialize(reader);
          scripts.Add(scriptChunk);
        }
      }
      else
      {
        // Older files store one script as a byte count plus UTF-16 bytes; it becomes a single
        // chunk named "UserScript", and a count of 0 adds no chunk at all.
        int scriptLength = reader.ReadInt32();
        if (scriptLength > 0)
        {
          byte[] scriptChunkBytes = ReadByteBlock(reader, scriptLength);
          string scriptChunkString = System.Text.Encoding.Unicode.GetString(scriptChunkBytes);
          ScanningScriptChunk scriptChunk = new ScanningScriptChunk("UserScript", scriptChunkString);
          scripts.Add(scriptChunk);
        }
      }

      // Fonts are present in every version as a count followed by each font's own data.
      int embeddedFontsCnt = reader.ReadInt32();
      embeddedFonts = new List<EmbeddedFont>();

      for (int i = 0; i < embeddedFontsCnt; i++)
      {
        EmbeddedFont embeddedFont = new EmbeddedFont();
        embeddedFont.Deserialize(reader);
        embeddedFonts.Add(embeddedFont);
      }

      // Files before 20.00 have no laser variable section, so the empty collection from the
      // constructor is kept.
      if (version >= Version2000)
      {
        int number = reader.ReadInt32();
        Collection<LaserVariable> localLaserVariables = new Collection<LaserVariable>();
        for (int i = 0; i < number; i++)
        {
          LaserVariable lp = new LaserVariable();
          lp.Deserialize(reader, version);
          localLaserVariables.Add(lp);
        }
        laserVariables = localLaserVariables;
      }

      // Each image receives the document version so that it can skip fields its format lacks.
      int imageCount = reader.ReadInt32();
      scanningImages = new List<ScanningImage>();
      for (int i = 0; i < imageCount; i++)
      {
        ScanningImage image = new ScanningImage();
        image.Deserialize(reader, version);
        scanningImages.Add(image);
      }

      // Completion state is read before starting state, matching the order in Serialize.
      DeserializeAfterCompletionState(reader, version);

      DeserializeStartScanningState(reader, version);

      if (version >= Version1200)
      {
        createdUsingScanMasterDesigner = reader.ReadBoolean();
      }

      // Dictionary.Add throws ArgumentException if a key is repeated, including a key already
      // present before this call.
      if (version >= Version2001)
      {
        int metaDataCount = reader.ReadInt32();

        for (int i = 0; i < metaDataCount; i++)
        {
          metaData.Add(reader.ReadString(), reader.ReadString());
        }
      }


      if (version >= Version2300)
      {
        iterations = reader.ReadInt32();
      }

      // From 24.02 one block holds serial number variables, the user name, the document name and
      // the two serial-state settings, in that order.
      if (version >= Version2402)
      {
        var listCount =reader.ReadInt32();
        var localNumberVariables = new Collection<SerialNumber>();
        for (int i = 0; i < listCount; i++)
        {
          // Each variable is constructed with the literal name shown and then filled by its own
          // Deserialize.
          var numberMarker = new SerialNumber("_TempName_");
          numberMarker.Deserialize(reader, version);
          localNumberVariables.Add(numberMarker);
        }
        SerialNumberVariables = localNumberVariables;
        // Strings here are a byte count then UTF-16 bytes, so "Ab" is stored as 4 followed by four
        // bytes; a count of 0 gives an empty string.
        var size = reader.ReadInt32();
        if (size == 0)
          userName = string.Empty;
        else
        {
          var bytes = ReadByteBlock(reader, size);
          userName = Encoding.Unicode.GetString(bytes);
        }
        var readLength = reader.ReadInt32();
        if (readLength == 0)
          ScanDocumentName = string.Empty;
        else
        {
           byte[] bytes = ReadByteBlock(reader, readLength);
            ScanDocumentName = Encoding.Unicode.GetString(bytes);
        }
        IsSaveAndUseSerailNumberState = reader.ReadBoolean();
        SerailNumberStateSaveDataExpirationTime = reader.ReadSingle();
      }

      // The trace-align flag exists from 31.05 up to but not including 32.00, and again from
      // 32.02. A 32.01 file therefore reads no flag and keeps the null set in the constructor.
      if ((version >= Version3105 && version < Version3200) || version >= Version3202)
      {
        if (reader.ReadBoolean())
        {
          TraceAlignLaserParameters = new LaserParameters();
          TraceAlignLaserParameters.Deserialize(reader);
        }
        else
        {
          TraceAlignLaserParameters = null;
        }
      }

      return ScanningInformationDeserializingStatus.Success;
    }

    /// <summary>
    /// Checks a length before reading it. A negative length, or on a seekable stream one longer
    /// than what is left, throws EndOfStreamException; with Length 100 and Position 90, a length of
    /// 20 throws. BinaryReader.ReadBytes would otherwise just return a shorter array at end of
    /// stream.
    /// </summary>
    private static byte[] ReadByteBlock(BinaryReader reader, int length)
    {
      Stream stream = reader.BaseStream;
      if (length < 0 || (stream.CanSeek && length > stream.Length - stream.Position))
      {
        throw new EndOfStreamException();
      }
      return reader.ReadBytes(length);
    }

    /// <summary>
    /// Serialize this object and all contents using the binary writer.
    /// </summary>
    /// <param name="writer">Binary writer to use to write into.</param>
    public void Serialize(BinaryWriter writer)
    {
      // Always writes LatestVersion, so a document loaded from an older file is saved in the
      // newest layout. Every write below must stay in the same order as the reads in Deserialize
      // on its latest-version path.
      writer.Write(MagicNumber);
      writer.Write(LatestVersion);

      writer.Write((int)distanceUnitType);

      // Throws if PreviewInfo was never assigned, since the constructor leaves it null.
      previewInfo.Serialize(writer);
      transformMatrix.Serialize(writer);

      // Unlike old files, scripts are always written as a counted chunk list.
      writer.Write(scripts.Count);
      foreach (ScanningScriptChunk scriptChunk in scripts)
      {
        scriptChunk.SerializeScriptChunk(writer);
      }

      writer.Write(embeddedFonts.Count);
      foreach (EmbeddedFont embeddedFont in embeddedFonts)
      {
        embeddedFont.Serialize(writer);
      }

      // Count() is used because the field is an IEnumerable; the sequence is enumerated once to
      // count and again to write.
      writer.Write(laserVariables.Count());
      foreach (LaserVariable lp in laserVariables)
      {
        lp.Serialize(writer);
      }

      writer.Write(scanningImages.Count);
      foreach (ScanningImage image in scanningImages)
      {
        image.Serialize(writer);
      }

      SerializeAfterCompletionState(writer);

      SerializeScanningStartingState(writer);
      
      // Written as true if either this document was loaded with the flag set or the static
      // process-wide flag is on.
      writer.Write(createdUsingScanMasterDesigner || isScanMasterDesignerRunning);
      // Each key and value is written with BinaryWriter.Write(string), which is length-prefixed
      // and matches ReadString in Deserialize.
      writer.Write(metaData.Count);

      foreach (KeyValuePair<string, string> kvp in metaData)
      {
        writer.Write(kvp.Key);
        writer.Write(kvp.Value);
      }
      writer.Write(iterations);
      writer.Write(SerialNumberVariables.Count());
      foreach (var variable in SerialNumberVariables)
      {
        variable.Serialize(writer);
      }

      // Null and empty user names both write a zero count, which reads back as an empty string.
      if (string.IsNullOrEmpty(userName))
      {
        writer.Write(0);
      }
      else
      {
        byte[] buffer = Encoding.Unicode.GetBytes(userName);
        writer.Write(buffer.Length);
        writer.Write(buffer);
      }
      
      // Only null writes a zero here; an empty name encodes to zero bytes, which writes a count of
      // 0 and reads back as empty all the same.
      if (ScanDocumentName == null)
      {
        writer.Write(0);
      }
      else
      {
        byte[] buffer = Encoding.Unicode.GetBytes(ScanDocumentName);
        writer.Write(buffer.Length);
        writer.Write(buffer);
      }

      writer.Write(IsSaveAndUseSerailNumberState);
      writer.Write(SerailNumberStateSaveDataExpirationTime);

      // The presence flag lets Deserialize tell an absent parameter set from one that is present.
      if (traceAlignLaserParameters != null)
      {
        writer.Write(true);
        traceAlignLaserParameters.Serialize(writer);
      }
      else
      {
        writer.Write(false);
      }
    }

    /// <summary>
    /// Writes six values in a fixed order that DeserializeAfterCompletionState reads back.
    /// </summary>
    private void SerializeAfterCompletionState(BinaryWriter writer)
    {
      writer.Write(afterCompletion.DisableLaser);

      writer.Write(afterCompletion.BeamHomeEnabled);
      writer.Write(afterCompletion.BeamHomePosition.X);
      writer.Write(afterCompletion.BeamHomePosition.Y);
      writer.Write(afterCompletion.BeamHomePosition.Z);
      writer.Write(afterCompletion.SetLaserOn);
    }

    /// <summary>
    /// Files before 10.01 carry no completion state and files before 13.01 have no SetLaserOn byte;
    /// in both cases the values from the constructor's ScanningCompletionState remain.
    /// </summary>
    private void DeserializeAfterCompletionState(BinaryReader reader, float version)
    {
      if (version >= Version1001)
      {
        afterCompletion.DisableLaser = reader.ReadBoolean();

        afterCompletion.BeamHomeEnabled = reader.ReadBoolean();
        afterCompletion.BeamHomePosition.X = reader.ReadSingle();
        afterCompletion.BeamHomePosition.Y = reader.ReadSingle();
        afterCompletion.BeamHomePosition.Z = reader.ReadSingle();
      }
      if (version >= Version1301)
      {
        afterCompletion.SetLaserOn = reader.ReadBoolean();
      }
    }

    /// <summary>
    /// One boolean, read back only for files at 13.01 or later.
    /// </summary>
    private void SerializeScanningStartingState(BinaryWriter writer)
    {
      writer.Write(beforeStart.ResetLaserOn);
    }

    private void DeserializeStartScanningState(BinaryReader reader, float version)
    {
      if (version >= Version1301)
      {
        beforeStart.ResetLaserOn = reader.ReadBoolean();
      }
    }

    #endregion Serialization and Deserialization

    /// <summary>
    /// Add this scanning image to the current scanning image list.
    /// </summary>
    /// <param name="scanningImage">Scanning image to add to the scanning scriptChunk scanning image list.</param>
    public void AddScanningImage(ScanningImage scanningImage)
    {
      // Appends at the end, so images keep the order in which they were added, and Serialize
      // writes them in that order.
      scanningImages.Add(scanningImage);
    }

    /// <summary>
    /// Written after every other field in Serialize and read last in Deserialize for the versions
    /// that carry it.
    /// </summary>
    private LaserParameters traceAlignLaserParameters;
    public LaserParameters TraceAlignLaserParameters
    {
      get { return traceAlignLaserParameters; }
      set { traceAlignLaserParameters = value; }
    }
  }

  /// <summary>
  /// This information is only used for certain fly cutter system configurations and is ignored by normal systems.
  /// </summary>
  public class DocumentTransformMatrix
  {
    /// <summary>
    /// Leaves all seven values at zero until they are set or deserialized.
    /// </summary>
    public DocumentTransformMatrix()
    {
    }
    private float offsetX;
    /// <summary>
    /// Matrix Offset, only used for fly cutter, otherwise ignored
    /// </summary>
    public float OffsetX
    {
      get
      {
        return offsetX;
      }

      set
      {
        offsetX = value;
      }
    }

    private float offsetY;
    /// <summary>
    /// Matrix Offset, only used for fly cutter, otherwise ignored
    /// </summary>
    public float OffsetY
    {
      get
      {
        return offsetY;
      }

      set
      {
        offsetY = value;
      }
    }

    private float offsetZ;
    /// <summary>
    /// Matrix Offset, only used for fly cutter, otherwise ignored
    /// </summary>
    public float OffsetZ
    {
      get
      {
        return offsetZ;
      }

      set
      {
        offsetZ = value;
      }
    }

    private float transformElement00;
    /// <summary>
    /// Matrix Element, only used for fly cutter, otherwise ignored
    /// </summary>
    public float TransformElement00
    {
      get
      {
        return transformElement00;
      }

      set
      {
        transformElement00 = value;
      }
    }

    private float transformElement01;
    /// <summary>
    /// Matrix Element, only used for fly cutter, otherwise ignored
    /// </summary>
    public float TransformElement01
    {
      get
      {
        return transformElement01;
      }

      set
      {
        transformElement01 = value;
      }
    }

    private float transformElement10;
    /// <summary>
    /// Matrix Element, only used for fly cutter, otherwise ignored
    /// </summary>
    public float TransformElement10
    {
      get
      {
        return transformElement10;
      }

      set
      {
        transformElement10 = value;
      }
    }

    private float transformElement11;
    /// <summary>
    /// Matrix Element, only used for fly cutter, otherwise ignored
    /// </summary>
    public float TransformElement11
    {
      get
      {
        return transformElement11;
      }

      set
      {
        transformElement11 = value;
      }
    }

    /// <summary>
    /// Reads seven floats (28 bytes) in the fixed order offsets X, Y, Z and then elements 00, 01,
    /// 10 and 11, with no version check.
    /// </summary>
    public void Deserialize(BinaryReader reader)
    {
      offsetX = reader.ReadSingle();
      offsetY = reader.ReadSingle();
      offsetZ = reader.ReadSingle();
      transformElement00 = reader.ReadSingle();
      transformElement01 = reader.ReadSingle();
      transformElement10 = reader.ReadSingle();
      transformElement11 = reader.ReadSingle();
    }

    /// <summary>
    /// Writes the seven floats in the same order that Deserialize reads them.
    /// </summary>
    public void Serialize(BinaryWriter writer)
    {
      writer.Write(offsetX);
      writer.Write(offsetY);
      writer.Write(offsetZ);

      writer.Write(transformElement00);
      writer.Write(transformElement01);
      writer.Write(transformElement10);
      writer.Write(transformElement11);
    }
  }

  /// <summary>
  /// An image that will be drawn in scanning.
  /// </summary>
  public class ScanningImage
  {
    /// <summary>
    /// Null after the parameterless constructor until Deserialize fills it; Serialize needs it to
    /// be set.
    /// </summary>
    private ICollection<ScanCommandSet> scanCommandSets;
    private DistanceUnit distanceUnitType;
    private bool variablePolyDelayEnabled;
    private bool isStreamed;
    private Dictionary<string, string> metaData;
    private IxtadorRectangle boundingBox;
    private bool simulatedSkyWritingEnabled;
    private float? nickPowerPercentage;
    private string name;

    /// <summary>
    /// Only creates the metadata dictionary; name, command sets and bounding box stay null until
    /// Deserialize runs.
    /// </summary>
    public ScanningImage()
    {
      metaData = new Dictionary<string, string>();
      isProcessedImage = false;
    }

    /// <summary>
    /// Builds an image to be saved; boundingBox starts as an empty rectangle, so Serialize writes
    /// it with the presence flag set.
    /// </summary>
    public ScanningImage(string name, ICollection<ScanCommandSet> localMarkingShapes, DistanceUnit localDistanceUnitType,
                                bool localVariablePolyDelayEnabled, bool isStreamed, bool localVariableSimulatedSkyWritingEnabled)
    {
      this.name = name;
      // A null collection is not stored, which leaves scanCommandSets null and makes Serialize
      // fail when it reads Count.
      if (localMarkingShapes != null)
        scanCommandSets = localMarkingShapes;
      distanceUnitType = localDistanceUnitType;
      variablePolyDelayEnabled = localVariablePolyDelayEnabled;
      IsStreamed = isStreamed;
      metaData = new Dictionary<string, string>();
      boundingBox = new IxtadorRectangle();
      simulatedSkyWritingEnabled = localVariableSimulatedSkyWritingEnabled;
      isProcessedImage = false;
    }
    /// <summary>
    /// The name of the Image as defined in the Calibration software to be scanned.
    /// </summary>
    public string Name
    {
      get
      {
        return name;
      }
    }

    /// <summary>
    /// The markingShapes as defined in the Calibration software to be scanned.
    /// </summary>
    public IEnumerable<ScanCommandSet> ScanCommandSets
    {
      get
      {
        return scanCommandSets;
      }
    }

    public DistanceUnit DistanceUnitType
    {
      get
      {
        return distanceUnitType;
      }
    }

    public bool VariablePolyDelayEnabled
    {
      get
      {
        return variablePolyDelayEnabled;
      }
    }

    /// <summary>
    /// Indicates whether or not the calibration software wants this image
    /// to be treated as a streaming image
    /// </summary>
    public bool IsStreamed
    {
      get
      {
        return isStreamed;
      }

      set
      {
        isStreamed = value;
      }
    }
    private Dictionary<string, string> MetaData
    {
      get { return metaData; }
      set { metaData = value; }
    }

    public IxtadorRectangle BoundingBox
    {
      get { return boundingBox; }
      set { boundingBox = value; }
    }

    /// <summary>
    /// This is a Read-Only value that indicates whether or not the calibration software
    /// wants this image be treated as having been produced using Simulated SkyWriting.
    /// </summary>
    public bool SimulatedSkyWritingEnabled
    {
      get
      {
        return this.simulatedSkyWritingEnabled;
      }
    }

    private bool isProcessedImage;
    public bool IsProcessedImage { get => isProcessedImage; set => isProcessedImage = value; }

    /// <summary>
    /// Reads one image in the layout that Serialize writes, skipping fields that the given document
    /// version does not have. Skipped fields keep the values set by the constructor.
    /// </summary>
    public void Deserialize(BinaryReader reader, float version)
    {
      // Name is a byte count then UTF-16 bytes; a count of 0 gives an empty string rather than
      // null.
      int stringLength = reader.ReadInt32();
      if (stringLength == 0)
      {
        name = string.Empty;
      }
      else
      {
        byte[] imageNameBytes = ReadByteBlock(reader, stringLength);
        name = System.Text.Encoding.Unicode.GetString(imageNameBytes);
      }
      distanceUnitType = (DistanceUnit)reader.ReadInt32();
      variablePolyDelayEnabled = reader.ReadBoolean();

      int scanCommandSetsCnt = reader.ReadInt32();
      // Replaces any earlier command sets; each set is passed the document version for its own
      // gated fields.
      scanCommandSets = new List<ScanCommandSet>();
      for (int i = 0; i < scanCommandSetsCnt; i++)
      {
        ScanCommandSet set = new ScanCommandSet();
        set.Deserialize(reader, version);
        scanCommandSets.Add(set);
      }

      // Before 15.00 the stream has no streaming flag and the image is read as not streamed.
      if (version >= ScanningInformation.Version1500)
      {
        isStreamed = reader.ReadBoolean();
      }

      // Like the document metadata, entries are added, and a repeated key throws.
      if (version >= ScanningInformation.Version2001)
      {
        int metaDataCount = reader.ReadInt32();
        for (int i = 0; i < metaDataCount; i++)
        {
          metaData.Add(reader.ReadString(), reader.ReadString());
        }
      }

      // Files before 31.01 leave simulated sky-writing off.
      if (version >= ScanningInformation.Version3101)
      {
        simulatedSkyWritingEnabled = reader.ReadBoolean();
      }

      // The bounding box is preceded by a presence flag and its own format version, so
      // IxtadorRectangle can change format independently of this file version.
      if ((version >= ScanningInformation.Version3105 && version < ScanningInformation.Version3200) || version >= ScanningInformation.Version3202)
      {
        if (reader.ReadBoolean())
        {
          float boundingBoxVersion = reader.ReadSingle();
          BoundingBox = new IxtadorRectangle();
          BoundingBox.Deserialize(reader, boundingBoxVersion);
        }
        else
        {
          BoundingBox = null;
        }
      }
    }

    /// <summary>
    /// Same length check as ScanningInformation.ReadByteBlock, which is private to that class and
    /// so not reachable here.
    /// </summary>
    private static byte[] ReadByteBlock(BinaryReader reader, int length)
    {
      Stream stream = reader.BaseStream;
      if (length < 0 || (stream.CanSeek && length > stream.Length - stream.Position))
      {
        throw new EndOfStreamException();
      }
      return reader.ReadBytes(length);
    }

    /// <summary>
    /// Writes the fields in Deserialize's order for the latest version; the document's
    /// LatestVersion written by ScanningInformation.Serialize tells readers that every gated field
    /// is present.
    /// </summary>
    public void Serialize(BinaryWriter writer)
    {
      // Null and empty names both become a zero count and read back as an empty string.
      if (string.IsNullOrEmpty(name))
      {
        writer.Write(0);
      }
      else
      {
        byte[] scriptNameBytes = System.Text.Encoding.Unicode.GetBytes(name);
        writer.Write(scriptNameBytes.Length);
        writer.Write(scriptNameBytes);
      }

      writer.Write((int)distanceUnitType);
      writer.Write(variablePolyDelayEnabled);

      // Throws if scanCommandSets is null, as it is after the parameterless constructor with no
      // Deserialize.
      writer.Write(scanCommandSets.Count);
      foreach (ScanCommandSet set in scanCommandSets)
      {
        set.Serialize(writer);
      }
      // From here on, fields are written unconditionally because the file always claims the latest
      // version.
      writer.Write(IsStreamed);

      writer.Write(metaData.Count);
      foreach (KeyValuePair<string, string> kvp in metaData)
      {
        writer.Write(kvp.Key);
        writer.Write(kvp.Value);
      }
      writer.Write(simulatedSkyWritingEnabled);

      if (BoundingBox != null)
      {
        writer.Write(true);
        // The rectangle is written with IxtadorVersion.LatestVersion, and that value is stored so a
        // later reader can pass it back to IxtadorRectangle.Deserialize.
        float boundingBoxVersion = IxtadorVersion.LatestVersion;
        writer.Write(boundingBoxVersion);
        BoundingBox.Serialize(writer, boundingBoxVersion);
      }
      else
      {
        writer.Write(false);
      }
    }
  }

  /// <summary>
  /// Carries only the unique name of the device whose status changed, set once in the constructor.
  /// </summary>
  public class StatusChangedEventArgs : EventArgs
  {
    private string deviceUniqueName;
    /// <summary>
    /// Specifies the device unique name of the device whose status has changed.
    /// </summary>
    public string DeviceUniqueName
    {
      get
      {
        return deviceUniqueName;
      }
    }

    public StatusChangedEventArgs(string deviceUniqueName)
    {
      this.deviceUniqueName = deviceUniqueName;
    }
  }


  /// <summary>
  /// Status information used to determine whether or not connecting to a device has succeeded.
  /// </summary>
  public class DeviceConnectStatus
  {
    /// <summary>
    /// Stays null for Success and DeviceAlreadyInUse; only the two failure factories set it.
    /// </summary>
    string failureMessage;
    
    public string Message
    {
      get
      {
        return failureMessage;
      }
    }

    private ConnectCallStatus connectionStatus;

    public ConnectCallStatus ConnectionStatus
    {
      get { return connectionStatus; }
    }


    /// <summary>
    /// Private, so instances come only from the static members below, each of which pairs a
    /// ConnectCallStatus with an optional message.
    /// </summary>
    private DeviceConnectStatus()
    {

    }

    /// <summary>
    /// Each access builds a new instance, so results can't be compared by reference.
    /// </summary>
    public static DeviceConnectStatus Success
    {
      get { return new DeviceConnectStatus() { connectionStatus = ConnectCallStatus.Success }; }
    }

    public static DeviceConnectStatus DeviceAlreadyInUse
    {
      get { return new DeviceConnectStatus() { connectionStatus = ConnectCallStatus.DeviceAlreadyInUse }; }
    }

    /// <summary>
    /// Failure factories take a message that callers read back through Message.
    /// </summary>
    public static DeviceConnectStatus DeviceCommunicationFailed(string message)
    {
      return new DeviceConnectStatus() { connectionStatus = ConnectCallStatus.DeviceCommunicationFailure, failureMessage = message };
    }

    public static DeviceConnectStatus DeviceConnectionFailed(string message)
    {
      return new DeviceConnectStatus() { connectionStatus = ConnectCallStatus.DeviceConnectionFailure, failureMessage = message };
    }
  }


  /// <summary>
  /// Result of initializing a scan device manager: a success flag plus, on failure, a message,
  /// stack frame and exception.
  /// </summary>
  public class ScanDeviceManagerInitializeStatus
  {
    private bool success;
    private string message;
    private System.Diagnostics.StackFrame stackFrame;

    public System.Exception Exception { get; private set; }

    public System.Diagnostics.StackFrame StackFrame
    {
      get { return stackFrame; }
    }

    public string Message
    {
      get { return message; }
    }

    public bool IsSuccess
    {
      get { return success; }
    }

    private ScanDeviceManagerInitializeStatus()
    {

    }

    /// <summary>
    /// Returns a new instance each time with message, stack frame and exception left null.
    /// </summary>
    public static ScanDeviceManagerInitializeStatus Success
    {
      get
      {
        return new ScanDeviceManagerInitializeStatus()
               {
                 success = true,
               };
      }
    }

    /// <summary>
    /// Stores all three arguments as given, including nulls, with success set to false.
    /// </summary>
    public static ScanDeviceManagerInitializeStatus Failed(string message, System.Diagnostics.StackFrame stackFrame, System.Exception exception)
    {
      return new ScanDeviceManagerInitializeStatus()
             {
               success = false,
               message = message,
               stackFrame = stackFrame,
               Exception = exception
             };
    }
  }
}

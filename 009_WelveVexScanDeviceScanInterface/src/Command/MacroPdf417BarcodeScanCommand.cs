using System.IO;
using System.Xml.Serialization;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command {

  /// <summary>
  /// Comand to mark a MacroPdf417 barcode
  /// </summary>
  public class MacroPdf417BarcodeScanCommand : ScanCommand {

    /// <summary>
    /// Represents the height of the barcode.
    /// </summary>
    /// <value>The height of the barcode.</value>
    public float Height { get; set; }

    /// <summary>
    /// Represents the width of the barcode.
    /// </summary>
    /// <value>The width of the barcode.</value>
    public float Width { get; set; }

    /// <summary>
    /// Represents the angle rotation of the barcode.
    /// </summary>
    /// <value>The angle rotation of the barcode.</value>
    public float Angle { get; set; }

    /// <summary>
    ///  Represents the location of the barcode.
    /// </summary>
    /// <value>The location of the barcode.</value>
    public Point3D Location { get; set; }

    /// <summary>
    /// Represents the barcode hatch pattern to use.
    /// </summary>
    /// <value>The barcode hatch pattern to use.</value>
    public SciBarcodeHatchPattern HatchPattern { get; set; }

    /// <summary>
    /// Represents the text for the barcode.
    /// </summary>
    /// <value>The text for the barcode.</value>
    public string Text { get; set; }

    /// <summary>
    /// Indicates whether to invert the barcode image.
    /// </summary>
    /// <value>Inverts the barcode image when <c>true</c>; otherwise
    /// it does not invert the barcode image.</value>
    public bool InvertImage { get; set; }

    /// <summary>
    /// Gets or sets the print ratio for the barcode. 
    /// The print ratio represents the multiplier applied 
    /// to the laser marking time for each module. 
    /// It is used to compensate for the over-burning of 
    /// adjacent black modules when two or more are marked contiguously.
    /// </summary>
    public float PrintRatio { get; set; }

    /// <summary>
    /// Represents the number of rows to use when encoding the barcode.
    /// </summary>
    /// <value>The number of rows to use when encoding the barcode.</value>
    public int NumberOfRows { get; set; }

    /// <summary>
    /// Represents the number of columns to use when encoding the barcode.
    /// </summary>
    /// <value>The number of columns to use when encoding the barcode.</value>
    public int NumberOfColumns { get; set; }

    /// <summary>
    /// Represents the quiet zone width for the barcode.
    /// </summary>
    /// <value>The quiet zone width for the barcode.</value>
    public int QuietZoneWidth { get; set; }

    /// <summary>
    /// Indicates whether to use the quiet zone feature.
    /// </summary>
    /// <value>Uses the quiet zone feature when <c>true</c>; otherwise
    /// it does not use the quiet zone feature.</value>
    public bool QuietZone { get; set; }

    /// <summary>
    /// Indicates whether to use auto-expand.
    /// Increases the number of rows and columns as required by the text.
    /// </summary>
    /// <value>Uses auto expand when <c>true</c>; otherwise
    /// it does not use auto expand.</value>
    public bool AutoExpand { get; set; }

    /// <summary>
    /// Indicates whether the exterior boundary defined
    /// by the nominal dimensions as described by the <see cref="Height"/>
    /// and <see cref="Width"/> should be marked.
    /// </summary>
    /// <value>Marks the exterior boundary when <c>true</c>; otherwise
    /// it doesn't mark the exterior boundary.</value>
    public bool IncludeOutline { get; set; }

    /// <summary>
    /// Represents the allowable values for the compaction mode of the barcode.
    /// </summary>
    /// <value>The compaction mode of the barcode.</value>
    public MacroPdf417CompactionMode CompactionMode { get; set; }

    /// <summary>
    /// Represents the allowable values for the error correction level of the barcode.
    /// </summary>
    /// <value>The error correction level of the barcode.</value>
    public MacroPdf417ErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

    /// <summary>
    /// Represents the order for the scan phases when the scan command
    /// includes multiple data elements and multiple scan phases.  The
    /// default is the current scanhead configuration.
    /// </summary>
    /// <value>The order for the scan phases.</value>
    public MarkingOrder MarkingOrder { get; set; }

    /// <summary>
    /// Represents the variable name for the barcode.
    /// </summary>
    /// <value>The variable name for the barcode.</value>
    public string VariableName { get; set; }

    /// <summary>
    /// Represents the direction of the hatch line of the barcode.
    /// </summary>
    /// <value>The direction of the hatch line of the barcode.</value>
    public BarcodeScanDirection HatchLineDirection { get; set; }

    /// <summary>
    /// Represents the direction of hatching of the barcode.
    /// </summary>
    /// <value>The direction of hatching of the barcode.</value>
    public BarcodeScanDirection HatchingDirection { get; set; }

    /// <summary>
    /// Represents the serial number variable name for the barcode.
    /// </summary>
    /// <value>The serial number variable name for the barcode.</value>
    public string SerialNumberVariableName { get; set; }

    /// <summary>
    /// Indicates whether to ignore the new line character.
    /// </summary>
    /// <value>Ignores the new line character when <c>true</c>; otherwise
    /// it does not ignore the new line character.</value>
    public bool IgnoreNewLineCharacter { get; set; }

    /// <summary>
    /// Gets an enumerator value that represents a unique scan command.
    /// </summary>
    public override ScanCommandType ScanCommandType
    {
      get
      {
        return ScanCommandType.MacroPdf417;
      }
    }

    /// <summary>
    /// Writes this scan command to a <see cref="BinaryWriter"/> stream.
    /// </summary>
    /// <param name="writer">A <see cref="BinaryWriter"/> stream to write this object to</param>
    public override void Serialize(BinaryWriter writer)
    {
      // Every field is written in a fixed order that Deserialize reads back in the same order, so
      // a field that is added, removed or reordered here has to change there too, with a version
      // check for streams that are already stored.
      writer.Write(Height);
      writer.Write(Width);
      writer.Write(Angle);
      // Location is written as three floats, X, Y and Z. A null Location throws here, before
      // anything after it is written.
      writer.Write(Location.X);
      writer.Write(Location.Y);
      writer.Write(Location.Z);
      // The hatch pattern type id is written ahead of the pattern data, so the reader can pick the
      // concrete class before it reads that class's fields.
      writer.Write((int)HatchPattern.BarcodeHatchPatternType);
      HatchPattern.Serialize(writer);
      // A null or empty string is written as a zero length with no bytes, so it reads back as
      // string.Empty and never as null.
      if (string.IsNullOrEmpty(Text))
      {
        writer.Write(0);
      }
      else
      {
        // Strings are written as a byte count followed by UTF-16 bytes, two bytes per char. For
        // example, "AB" is written as the int 4 followed by 4 bytes.
        byte[] data = System.Text.Encoding.Unicode.GetBytes(Text);
        writer.Write(data.Length);
        writer.Write(data);
      }
      writer.Write(InvertImage);
      writer.Write(PrintRatio);
      writer.Write(NumberOfRows);
      writer.Write(NumberOfColumns);
      writer.Write(QuietZoneWidth);
      writer.Write(QuietZone);
      writer.Write(AutoExpand);
      writer.Write(IncludeOutline);
      writer.Write((int)CompactionMode);
      writer.Write((int)ErrorCorrectionLevel);
      writer.Write((int)MarkingOrder);
      if (string.IsNullOrEmpty(VariableName))
      {
        writer.Write(0);
      }
      else
      {
        byte[] data = System.Text.Encoding.Unicode.GetBytes(VariableName);
        writer.Write(data.Length);
        writer.Write(data);
      }
      // HatchingDirection is written before HatchLineDirection, which is the reverse of the order
      // in which the properties are declared. Deserialize reads them in this same order.
      writer.Write((int)HatchingDirection);
      writer.Write((int)HatchLineDirection);
      if (string.IsNullOrEmpty(SerialNumberVariableName))
      {
        writer.Write(0);
      }
      else
      {
        byte[] data = System.Text.Encoding.Unicode.GetBytes(SerialNumberVariableName);
        writer.Write(data.Length);
        writer.Write(data);
      }
      // Writing always produces the newest layout. Older streams differ only in what Deserialize
      // skips or leaves at its default.
      writer.Write(IgnoreNewLineCharacter);
    }

    /// <summary>
    /// Reads this scan command from a <see cref="BinaryReader"/> stream.
    /// </summary>
    /// <param name="reader">A <see cref="BinaryReader"/> stream to read this object from</param>
    /// <param name="version">A version stamp to indicate how to read data from the stream</param>
    public override void Deserialize(BinaryReader reader, float version)
    {
      // Streams at version 20.02 or lower carry an extra int, which is a hatch pattern class type
      // id. It is read here and thrown away so that the fields after it line up.
      if (version <= 20.02f)
      {
        // class hatch pattern type id
        reader.ReadInt32();
      }
      Height = reader.ReadSingle();
      Width = reader.ReadSingle();
      Angle = reader.ReadSingle();
      Location = new Point3D(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
      SciBarcodeHatchPatternType hatchPatternType = (SciBarcodeHatchPatternType)reader.ReadInt32();
      // When the type id is unknown, CreateBarcodeHatchPattern returns null, and the Deserialize
      // call on the next line then throws.
      HatchPattern = CreateBarcodeHatchPattern(hatchPatternType);
      // The version is passed down so the hatch pattern can read its own older layouts.
      HatchPattern.Deserialize(reader, version);
      // A length of zero gives string.Empty. Any other value is a byte count, not a char count.
      int dataLength = reader.ReadInt32();
      if (dataLength == 0)
      {
        Text = string.Empty;
      }
      else
      {
        // ReadBytes can return fewer bytes than asked for when the stream ends early, and the
        // string is decoded from whatever bytes actually came back.
        byte[] data = reader.ReadBytes(dataLength);
        Text = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
      }
      InvertImage = reader.ReadBoolean();
      PrintRatio = reader.ReadSingle();
      NumberOfRows = reader.ReadInt32();
      NumberOfColumns = reader.ReadInt32();
      QuietZoneWidth = reader.ReadInt32();
      QuietZone = reader.ReadBoolean();
      AutoExpand = reader.ReadBoolean();
      IncludeOutline = reader.ReadBoolean();
      CompactionMode = (MacroPdf417CompactionMode)reader.ReadInt32();
      ErrorCorrectionLevel = (MacroPdf417ErrorCorrectionLevel)reader.ReadInt32();
      MarkingOrder = (MarkingOrder)reader.ReadInt32();
      int variableNameLength = reader.ReadInt32();
      if (variableNameLength == 0)
      {
        VariableName = string.Empty;
      }
      else
      {
        byte[] data = reader.ReadBytes(variableNameLength);
        VariableName = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
      }
      // Streams older than version 24 do not have the two hatch direction ints, so both properties
      // keep their current values.
      if (version >= 24f)
      {
        HatchingDirection = (BarcodeScanDirection)reader.ReadInt32();
        HatchLineDirection = (BarcodeScanDirection)reader.ReadInt32();
      }
      // The serial number variable name and the newline flag first appear at version 24.02. Older
      // streams leave them unchanged.
      if (version >= 24.02f)
      {
        int dataLengthSerial = reader.ReadInt32();
        if (dataLengthSerial == 0)
        {
          SerialNumberVariableName = string.Empty;
        }
        else
        {
          byte[] data = reader.ReadBytes(dataLengthSerial);
          SerialNumberVariableName = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
        }
        IgnoreNewLineCharacter = reader.ReadBoolean();
      }
    }

    /// <summary>
    /// This maps a stored hatch pattern type onto a new, empty instance that is filled in by the
    /// caller. Any type not listed here gives null.
    /// </summary>
    private static SciBarcodeHatchPattern CreateBarcodeHatchPattern(SciBarcodeHatchPatternType hatchPatternType)
    {
      switch (hatchPatternType)
      {
        case SciBarcodeHatchPatternType.Dot:
          {
            return new SciDotBarcodeHatchPattern();
          }

        case SciBarcodeHatchPatternType.Helix:
          {
            return new SciHelixBarcodeHatchPattern();
          }

        case SciBarcodeHatchPatternType.Line:
          {
            return new SciLineBarcodeHatchPattern();
          }

        case SciBarcodeHatchPatternType.Circle:
          {
            return new SciCircleBarcodeHatchPattern();
          }

        default:
          {
            return null;
          }
      }
    }
  }
}

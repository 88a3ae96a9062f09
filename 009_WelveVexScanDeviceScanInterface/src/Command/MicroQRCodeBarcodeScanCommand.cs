using System.IO;
using System.Xml.Serialization;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command {
  /// <summary>
  /// Comand to mark a MicroQRCode barcode
  /// </summary>
  public class MicroQRCodeBarcodeScanCommand : ScanCommand {

    /// <summary>
    /// The fields behind the properties are written and read directly by Serialize and Deserialize.
    /// The setters contain no logic, so reading into the fields has the same effect as going
    /// through the properties.
    /// </summary>
    private float height;
    private string text;
    private SciBarcodeHatchPattern hatchPattern;
    private float angle;
    private bool invertImage;

    private Point3D location;
    private MicroQRCodeErrorCorrectionLevel errorCorrectionLevel;
    private MicroQRCodeSize codeSize;
    private MicroQRCodeEncodingMode encodingMode;
    private MicroQRCodeMaskPattern maskPattern;
    private bool quietZone;
    private bool autoExpand;
    private MarkingOrder markingOrder;
    private BarcodeScanDirection hatchLineDirection;
    private BarcodeScanDirection hatchingDirection;

    private string variableName;

    /// <summary>
    /// Represents the location of the barcode.
    /// </summary>
    /// <value>The location of the barcode.</value>
    public Point3D Location
    {
      get
      {
        return location;
      }
      set
      {
        location = value;
      }
    }

    /// <summary>
    /// Represents the variable name for the barcode.
    /// </summary>
    /// <value>The variable name for the barcode.</value>
    public string VariableName
    {
      get
      {
        return variableName;
      }
      set
      {
        variableName = value;
      }
    }
    #region Properties

    /// <summary>
    /// Represents the height of the barcode.
    /// </summary>
    /// <value>The height of the barcode.</value>
    public float Height
    {
      get
      {
        return height;
      }
      set
      {
        height = value;
      }
    }

    /// <summary>
    /// Represents the text for the barcode.
    /// </summary>
    /// <value>The text for the barcode.</value>
    public string Text
    {
      get
      {
        return text;
      }
      set
      {
        text = value;
      }
    }

    /// <summary>
    /// Represents the barcode hatch pattern to use.
    /// </summary>
    /// <value>The barcode hatch pattern to use.</value>
    public SciBarcodeHatchPattern HatchPattern
    {
      get
      {
        return hatchPattern;
      }
      set
      {
        hatchPattern = value;
      }
    }

    /// <summary>
    /// Represents the angle rotation of the barcode.
    /// </summary>
    /// <value>The angle rotation of the barcode.</value>
    public float Angle
    {
      get
      {
        return angle;
      }
      set
      {
        angle = value;
      }
    }

    /// <summary>
    /// Indicates whether to invert the barcode image.
    /// </summary>
    /// <value>Inverts the barcode image when <c>true</c>; otherwise
    /// it does not invert the barcode image.</value>
    public bool InvertImage
    {
      get
      {
        return invertImage;
      }
      set
      {
        invertImage = value;
      }
    }

    /// <summary>
    /// Indicates whether to use the quiet zone feature.
    /// </summary>
    /// <value>Uses the quiet zone feature when <c>true</c>; otherwise
    /// it does not use the quiet zone feature.</value>
    public bool QuietZone
    {
      get
      {
        return quietZone;
      }
      set
      {
        quietZone = value;
      }
    }

    /// <summary>
    /// Indicates whether to use auto-expand.
    /// Increases the number of rows and columns as required by the text.
    /// </summary>
    /// <value>Uses auto expand when <c>true</c>; otherwise
    /// it does not use auto expand.</value>
    public bool AutoExpand
    {
      get
      {
        return autoExpand;
      }
      set
      {
        autoExpand = value;
      }
    }

    /// <summary>
    /// Represents the allowable values for the error correction level of the barcode.
    /// </summary>
    /// <value>The error correction level of the barcode.</value>
    public MicroQRCodeErrorCorrectionLevel ErrorCorrectionLevel
    {
      get
      {
        return errorCorrectionLevel;
      }
      set
      {
        errorCorrectionLevel = value;
      }
    }

    /// <summary>
    /// Represents the allowable values for the code size of the barcode.
    /// </summary>
    /// <value>The code size of the barcode.</value>
    public MicroQRCodeSize CodeSize
    {
      get
      {
        return codeSize;
      }
      set
      {
        codeSize = value;
      }
    }

    /// <summary>
    /// Represents the allowable values for the coding mode of the barcode.
    /// </summary>
    /// <value>The coding mode of the barcode.</value>
    public MicroQRCodeEncodingMode Mode
    {
      get
      {
        return encodingMode;
      }
      set
      {
        encodingMode = value;
      }
    }

    /// <summary>
    /// Represents the masking pattern for the center portion of the barcode.
    /// </summary>
    /// <value>The masking pattern for the center portion of the barcode.</value>
    public MicroQRCodeMaskPattern Mask
    {
      get
      {
        return maskPattern;
      }
      set
      {
        maskPattern = value;
      }
    }

    /// <summary>
    /// Represents the order for the scan phases when the scan command
    /// includes multiple data elements and multiple scan phases.  The
    /// default is the current scanhead configuration.
    /// </summary>
    /// <value>The order for the scan phases.</value>
    public MarkingOrder MarkingOrder
    {
      get
      {
        return markingOrder;
      }
      set
      {
        markingOrder = value;
      }
    }

    /// <summary>
    /// Represents the direction of the hatch line of the barcode.
    /// </summary>
    /// <value>The direction of the hatch line of the barcode.</value>
    public BarcodeScanDirection HatchLineDirection
    {
      get
      {
        return hatchLineDirection;
      }
      set
      {
        hatchLineDirection = value;
      }
    }

    /// <summary>
    /// Represents the direction of hatching of the barcode.
    /// </summary>
    /// <value>The direction of hatching of the barcode.</value>
    public BarcodeScanDirection HatchingDirection
    {
      get
      {
        return hatchingDirection;
      }
      set
      {
        hatchingDirection = value;
      }
    }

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
    #endregion

    /// <summary>
    /// Gets an enumerator value that represents a unique scan command.
    /// </summary>
    public override ScanCommandType ScanCommandType
    {
      get
      {
        return ScanCommandType.MicroQRCode;
      }
    }

    /// <summary>
    /// This maps a stored hatch pattern type onto a new, empty instance that is filled in by the
    /// caller. Any type not listed here gives null, and the Deserialize call then throws when it
    /// reaches it.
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

      // The field order here differs from the MacroPdf417 command: there is no width, the invert
      // flag follows the angle, and the hatch pattern comes after the encoding options. This order
      // has to match Serialize exactly.
      height = reader.ReadSingle();
      angle = reader.ReadSingle();
      invertImage = reader.ReadBoolean();

      // A new Point3D is created before its coordinates are assigned, so any previous Location is
      // replaced and not changed in place.
      location = new Point3D();
      location.X = reader.ReadSingle();
      location.Y = reader.ReadSingle();
      location.Z = reader.ReadSingle();

      errorCorrectionLevel = (MicroQRCodeErrorCorrectionLevel)reader.ReadInt32();
      codeSize = (MicroQRCodeSize)reader.ReadInt32();
      encodingMode = (MicroQRCodeEncodingMode)reader.ReadInt32();
      maskPattern = (MicroQRCodeMaskPattern)reader.ReadInt32();
      quietZone = reader.ReadBoolean();
      autoExpand = reader.ReadBoolean();

      SciBarcodeHatchPatternType hatchPatternType = (SciBarcodeHatchPatternType)reader.ReadInt32();
      hatchPattern = CreateBarcodeHatchPattern(hatchPatternType);
      // The version is passed down so the hatch pattern can read its own older layouts.
      hatchPattern.Deserialize(reader, version);

      // A length of zero gives string.Empty. Any other value is a count of UTF-16 bytes, not of
      // chars.
      int dataLength = reader.ReadInt32();
      if (dataLength == 0)
      {
        text = string.Empty;
      }
      else
      {
        byte[] data = reader.ReadBytes(dataLength);
        text = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
      }

      // The variable name is present in every version and comes straight after the text.
      int variableNameLength = reader.ReadInt32();
      if (variableNameLength == 0)
      {
        variableName = string.Empty;
      }
      else
      {
        byte[] data = reader.ReadBytes(variableNameLength);
        variableName = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
      }

      // The marking order is stored only from version 13.08 on. Older streams leave the field
      // unchanged, so it keeps its default unless it was set before this call.
      if (version >= 13.08f)
      {
        markingOrder = (MarkingOrder)reader.ReadInt32();
      }

      // Streams older than version 24 do not have the two hatch direction ints. The hatching
      // direction is read first, then the hatch line direction.
      if (version >= 24f)
      {
        hatchingDirection = (BarcodeScanDirection)reader.ReadInt32();
        hatchLineDirection = (BarcodeScanDirection)reader.ReadInt32();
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
    /// Writes this scan command to a <see cref="BinaryWriter"/> stream.
   /// </summary>
    /// <param name="writer">A <see cref="BinaryWriter"/> stream to write this object to</param>
    public override void Serialize(BinaryWriter writer)
    {
      // This writes the newest layout, with the marking order, both hatch directions, the serial
      // name and the newline flag always included. Deserialize reads these fields in this same
      // order.
      writer.Write(height);
      writer.Write(angle);
      writer.Write(invertImage);
      // A null location throws here, before anything after it is written.
      writer.Write(location.X);
      writer.Write(location.Y);
      writer.Write(location.Z);
      writer.Write((int)errorCorrectionLevel);
      writer.Write((int)codeSize);
      writer.Write((int)encodingMode);
      writer.Write((int)maskPattern);
      writer.Write(quietZone);
      writer.Write(autoExpand);
      // The hatch pattern type id is written ahead of the pattern data so the reader can create
      // the right class. A null hatchPattern throws here.
      writer.Write((int)hatchPattern.BarcodeHatchPatternType);
      hatchPattern.Serialize(writer);

      // A null or empty string is written as a zero length with no bytes, so it reads back as
      // string.Empty.
      if (string.IsNullOrEmpty(text))
      {
        writer.Write(0);
      }
      else
      {
        byte[] data = System.Text.Encoding.Unicode.GetBytes(text);
        writer.Write(data.Length);
        writer.Write(data);
      }

      if (string.IsNullOrEmpty(variableName))
      {
        writer.Write(0);
      }
      else
      {
        byte[] data = System.Text.Encoding.Unicode.GetBytes(variableName);
        writer.Write(data.Length);
        writer.Write(data);
      }

      // The marking order goes after the variable name, which is where streams at version 13.08
      // and later expect it.
      writer.Write((int)markingOrder);
      writer.Write((int)hatchingDirection);
      writer.Write((int)hatchLineDirection);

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
      writer.Write(IgnoreNewLineCharacter);
    }
  }
}

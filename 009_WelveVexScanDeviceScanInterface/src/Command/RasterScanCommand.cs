/*
 * Holds the settings for one raster-image scan: placement, size, angle, laser timing, resolution,
 * energy profile, pixel layout and an ImageMagick image. It reads and writes them as a binary
 * record. Deserialize reads fields in a fixed order and gates each later group on a numeric format
 * version, so older streams fall back to defaults or take a conversion path. Serialize writes one
 * layout, matching what Deserialize reads for version 32 and above. Below 31.02 the image comes as
 * raw bitmap bytes, which are rebuilt into a GDI+ Bitmap and converted to a MagickImage; from
 * 31.02 on it comes as an encoded image blob.
 */
using WelveVex.ScanDevice.Base;
using ImageMagick;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Dispose(bool) is an empty virtual hook that subclasses can override, so calling Dispose on
    /// this class does not dispose MagickImageData.
    /// </summary>
    public class RasterScanCommand : ScanCommand, IDisposable
    {
        /// <summary>
        /// Stays null until a caller sets Location or Deserialize runs, and Serialize reads X, Y
        /// and Z from it directly, so it must be set before serializing.
        /// </summary>
        private Point3D location = null;
        private float rasterLineOffsetX = 0.0F;
        private float rasterLineOffsetY = 0.0F;
        private float height = 0.0f;
        private float width = 0.0f;
        private float angle = 0.0f;
        private PixelModulation pixelModulation;
        private float laserOnTime = 0.0f;
        private float pulsePeriod = 0.0f;
        private float dotsPerUnitLengthHorizontal = 0.0f;  // [dots per unit length]
        private float dotsPerUnitLengthVertical = 0.0f;  // [dots per unit length]
        private PowerPort port;
        private float leadIn = 0.0f;
        private float leadOut = 0.0f;
        private int leadPixelsColor;
        private float settlingTime = 0.0f;
        private float laserOffDelay = 0.0f;
        private string functionName;
        private bool enableNonProgressiveMode;
        private int lineCount;
        /// <summary>
        /// Only stored and returned through RawImageData; neither Serialize nor Deserialize reads
        /// or writes this field.
        /// </summary>
        private byte[] rawImageData;
        private float[] pixelPositions;
        private int pixelSkippingCount;
        private RasterInterpolationAlgorithm interpolationAlgorithm;
        private float[] energyProfile;
        /// <summary>
        /// Created once in the constructor and only appended to, so deserializing twice into the
        /// same instance accumulates ranges from both streams; Serialize does not write these
        /// ranges.
        /// </summary>
        private Collection<SkippingColorRange> skippingColorRanges;
        private RasterScanningDirection scanningDirection;
        private PixelScanningDirection pixelScanningDirection;
        private bool isPolygonRaster = false;

        public bool PolygonRasterEnable
        {
            get
            {
                return isPolygonRaster;
            }
            set
            {
                isPolygonRaster = value;
            }
        }

        public PowerPort Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        public byte[] RawImageData
        {
            get
            {
                return rawImageData;
            }

            set
            {
                rawImageData = value;
            }
        }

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

        public float RasterLineOffsetX
        {
            get
            {
                return rasterLineOffsetX;
            }

            set
            {
                rasterLineOffsetX = value;
            }
        }

        public float RasterLineOffsetY
        {
            get
            {
                return rasterLineOffsetY;
            }

            set
            {
                rasterLineOffsetY = value;
            }
        }

        public float Height
        {
            get
            {
                return height;
            }

            // Zero and negative heights are rejected here, while Width below accepts zero;
            // Deserialize assigns the fields directly and skips both checks.
            set
            {
                if (value <= 0.0f)
                {
                    throw new ArgumentOutOfRangeException(
                        LocalizingResources.ErrorMsg_RasterScanCommand_ExceptionMsgValue,
                        LocalizingResources.ErrorMsg_RasterScanCommand_InvalidImageHeight);
                }

                height = value;
            }
        }

        public float Width
        {
            get
            {
                return width;
            }

            set
            {
                if (value < 0.0f)
                {
                    throw new ArgumentOutOfRangeException(
                        LocalizingResources.ErrorMsg_RasterScanCommand_ExceptionMsgValue,
                        LocalizingResources.ErrorMsg_RasterScanCommand_InvalidImageWidth);
                }

                width = value;
            }
        }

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
        /// Returns the stored array itself, so changes a caller makes to it change this command's
        /// profile.
        /// </summary>
        public float[] GetEnergyProfile()
        {
            return this.energyProfile;
        }

        /// <summary>
        /// Copies the caller's values one by one so later edits to the passed array do not reach
        /// this command; the length is kept as given rather than fixed at 256, though Deserialize
        /// accepts at most 256 entries.
        /// </summary>
        public void SetEnergyProfile(float[] energyProfile)
        {
            List<float> profile = new List<float>();
            foreach (float eng in energyProfile)
            {
                profile.Add(eng);
            }
            this.energyProfile = profile.ToArray();
        }

        public float DotsPerUnitLengthHorizontal
        {
            get
            {
                return dotsPerUnitLengthHorizontal;
            }

            set
            {
                dotsPerUnitLengthHorizontal = value;
            }
        }

        public float DotsPerUnitLengthVertical
        {
            get
            {
                return dotsPerUnitLengthVertical;
            }

            set
            {
                dotsPerUnitLengthVertical = value;
            }
        }

        public float LaserOnTime
        {
            get { return laserOnTime; }
            set { laserOnTime = value; }
        }

        public float PulsePeriod
        {
            get { return pulsePeriod; }
            set { pulsePeriod = value; }
        }

        public PixelModulation PixelModulation
        {
            get
            {
                return pixelModulation;
            }

            set
            {
                pixelModulation = value;
            }
        }

        public RasterScanningDirection RasterScanningDirection
        {
            get
            {
                return scanningDirection;
            }

            set
            {
                scanningDirection = value;
            }
        }

        public PixelScanningDirection PixelScanningDirection
        {
            get
            {
                return pixelScanningDirection;
            }

            set
            {
                pixelScanningDirection = value;
            }
        }

        public float LeadIn
        {
            get
            {
                return leadIn;
            }

            set
            {
                leadIn = value;
            }
        }

        public float LeadOut
        {
            get
            {
                return leadOut;
            }

            set
            {
                leadOut = value;
            }
        }

        public int LeadPixelsColor
        {
            get
            {
                return this.leadPixelsColor;
            }

            set
            {
                leadPixelsColor = value;
            }
        }

        public float SettlingTime
        {
            get
            {
                return settlingTime;
            }

            set
            {
                settlingTime = value;
            }
        }

        public float LaserOffDelay
        {
            get
            {
                return laserOffDelay;
            }
            set
            {
                laserOffDelay = value;
            }
        }

        /// <summary>
        /// No setter: callers add or remove ranges on the returned collection, which is the
        /// instance created in the constructor.
        /// </summary>
        public ICollection<SkippingColorRange> SkippingColorRanges
        {
            get
            {
                return skippingColorRanges;
            }
        }

        public string FunctionName
        {
            get
            {
                return functionName;
            }

            set
            {
                functionName = value;
            }
        }

        public bool EnableNonProgressiveMode
        {
            get
            {
                return enableNonProgressiveMode;
            }

            set
            {
                enableNonProgressiveMode = value;
            }
        }

        public int LineCount
        {
            get
            {
                return lineCount;
            }

            set
            {
                lineCount = value;
            }
        }

        /// <summary>
        /// Null means no per-pixel positions; Serialize then writes a false flag and Deserialize
        /// reads that back as null.
        /// </summary>
        public float[] PixelPositions
        {
            get
            {
                return pixelPositions;
            }

            set
            {
                pixelPositions = value;
            }
        }

        public int PixelSkippingCount
        {
            get
            {
                return pixelSkippingCount;
            }

            set
            {
                pixelSkippingCount = value;
            }
        }

        public RasterInterpolationAlgorithm InterpolationAlgorithm
        {
            get
            {
                return interpolationAlgorithm;
            }

            set
            {
                interpolationAlgorithm = value;
            }
        }

        /// <summary>
        /// An empty path and a zero length prefix are equivalent on the wire, since Serialize
        /// writes 0 for null or empty and Deserialize maps 0 back to string.Empty.
        /// </summary>
        public string RasterImagePath { get; set; } = string.Empty;
        public bool OverrideSourceImageResolution { get; set; } = false;
        public MagickImage MagickImageData { get; set; } = null;
        public OutputImageColorDepthStyle OutputImageColorDepth { get; set; } = OutputImageColorDepthStyle.EightBpp;
        public bool AdjustPercPixelAlignment { get; set; } = false;

        /// <summary>
        /// Sets defaults that Deserialize relies on when a field is absent from older streams: a
        /// 256-entry all-zero energy profile, a pixel skipping count of 1 and bilinear
        /// interpolation. Location remains null.
        /// </summary>
        public RasterScanCommand()
        {
            this.energyProfile = new float[256];
            this.skippingColorRanges = new Collection<SkippingColorRange>();
            this.pixelSkippingCount = 1;
            this.InterpolationAlgorithm = RasterInterpolationAlgorithm.Bilinear;
        }

        /// <summary>
        /// Fixed for this class, so code that dispatches on the command type always sees
        /// RasterImage here.
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.RasterImage;
            }
        }

        /// <summary>
        /// Field order must match Serialize exactly. Each version check decides whether a group is
        /// present, and skipping a read would shift every later field; for example, a 25.02 stream
        /// carries pixel positions but no skipping count, so PixelSkippingCount keeps its prior
        /// value.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            location = new Point3D();
            location.X = reader.ReadSingle();
            location.Y = reader.ReadSingle();
            location.Z = reader.ReadSingle();
            height = reader.ReadSingle();
            width = reader.ReadSingle();
            angle = reader.ReadSingle();
            pixelModulation = (PixelModulation)reader.ReadInt32();
            // Streams below version 13 store the two laser times as 32-bit integers, which convert
            // implicitly to float here; a stored 20 becomes 20.0f.
            if (version >= 13)
            {
                laserOnTime = reader.ReadSingle();
                pulsePeriod = reader.ReadSingle();
            }
            else
            {
                laserOnTime = reader.ReadInt32();
                pulsePeriod = reader.ReadInt32();
            }
            dotsPerUnitLengthHorizontal = reader.ReadSingle();
            dotsPerUnitLengthVertical = reader.ReadSingle();
            port = (PowerPort)reader.ReadInt32();
            scanningDirection = (RasterScanningDirection)reader.ReadInt32();
            pixelScanningDirection = (PixelScanningDirection)reader.ReadInt32();
            // A fresh 256-entry array is allocated each time, so a shorter stored profile leaves
            // the tail zero; a count of 3 fills indexes 0 to 2 and leaves 3 to 255 at 0.
            energyProfile = new float[256];
            int count = ReadLength(reader, sizeof(float));
            if (count > energyProfile.Length)
            {
                throw new InvalidDataException();
            }
            for (int i = 0; i < count; i++)
            {
                energyProfile[i] = reader.ReadSingle();
            }

            // Raw Image data
            if (version < 31.02f)
            {
                // Legacy path: the image is stored as raw pixel rows plus an optional palette,
                // rebuilt into a Bitmap over unmanaged memory and then converted to a MagickImage.
                Bitmap image = null;
                IntPtr scan0 = IntPtr.Zero;
                // Presence flag; when false no bitmap fields follow, image stays null and the null
                // is passed on to the converter.
                if (reader.ReadBoolean())
                {
                    int paletteCount = 0;
                    byte[] colors = null;
                    int width = reader.ReadInt32();
                    int height = reader.ReadInt32();
                    bool existPalette = reader.ReadBoolean();
                    if (existPalette)
                    {
                        // Each palette entry takes 4 bytes, passed to Color.FromArgb in the stored
                        // order as alpha, red, green, blue.
                        paletteCount = ReadLength(reader, 4);
                        colors = reader.ReadBytes(4 * paletteCount);
                        if (colors.Length != 4 * paletteCount)
                        {
                            throw new EndOfStreamException();
                        }
                    }
                    int stride = reader.ReadInt32();
                    System.Drawing.Imaging.PixelFormat pixelFormat = (System.Drawing.Imaging.PixelFormat)reader.ReadInt32();
                    int bitsPerPixel = System.Drawing.Image.GetPixelFormatSize(pixelFormat);
                    // Computed as long so that a large stride times height cannot wrap around
                    // before the range checks below.
                    long dataLength = (long)stride * height;
                    Stream baseStream = reader.BaseStream;
                    // A row must fit in the stride: for width 10 at 24 bits per pixel, (240 + 7) /
                    // 8 = 30 bytes, so stride 28 is rejected and stride 32 is accepted. The total
                    // must also fit an int and, on a seekable stream, not exceed the bytes left.
                    if (width <= 0 || height <= 0 || stride <= 0 || bitsPerPixel <= 0
                        || ((long)width * bitsPerPixel + 7) / 8 > stride
                        || dataLength > int.MaxValue
                        || (baseStream.CanSeek && dataLength > baseStream.Length - baseStream.Position))
                    {
                        throw new InvalidDataException();
                    }
                    int sizeOfData = (int)dataLength;
                    byte[] pixelData = reader.ReadBytes(sizeOfData);
                    if (pixelData.Length != sizeOfData)
                    {
                        throw new EndOfStreamException();
                    }
                    // This Bitmap constructor uses the given pointer as its pixel memory without
                    // taking ownership, so the unmanaged buffer has to stay alive until the Bitmap
                    // is disposed, which is why it is freed only after image.Dispose below.
                    scan0 = Marshal.AllocHGlobal(sizeOfData);
                    Marshal.Copy(pixelData, 0, scan0, sizeOfData);

                    image = new Bitmap(width, height, stride, pixelFormat, scan0);
                    if (existPalette)
                    {
                        System.Drawing.Imaging.ColorPalette palette = image.Palette;
                        // The palette size is fixed by the pixel format, so a stored palette
                        // longer than the format allows is rejected before any entry is written.
                        if (paletteCount > palette.Entries.Length)
                        {
                            throw new InvalidDataException();
                        }
                        // i steps through the color bytes four at a time, and i / 4 gives the
                        // entry index; bytes 8 to 11 fill entry 2.
                        for (int i = 0; i < 4 * paletteCount; i = i + 4)
                        {
                            int index = i / 4;
                            palette.Entries[index] =
                                Color.FromArgb(colors[i], colors[i + 1], colors[i + 2], colors[i + 3]);
                        }
                        // The Palette getter hands back a copy, so the edited palette only takes
                        // effect once it is assigned back.
                        image.Palette = palette;
                    }

                    // skip color info
                    if (version >= 13)
                    {
                        // Each range is two 32-bit ints, 8 bytes, which is the element size passed
                        // for the length check. Ranges exist only when a bitmap was present and
                        // the version is at least 13.
                        int skippingColorRangesCount = ReadLength(reader, 2 * sizeof(int));
                        for (int i = 0; i < skippingColorRangesCount; i++)
                        {
                            SkippingColorRange range = new SkippingColorRange();
                            range.LowValue = reader.ReadInt32();
                            range.HighValue = reader.ReadInt32();

                            this.skippingColorRanges.Add(range);
                        }
                    }
                }
                else
                {
                    image = null;
                }

                // The Bitmap is only an intermediate form; once converted, both the Bitmap and its
                // unmanaged pixel buffer are released.
                MagickImageData = Ixtador.Framework.Util.ImageUtil.GetMagickImage(image);
                if (image != null)
                {
                    image.Dispose();
                }
                if (scan0 != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(scan0);
                }
            }

            if (version >= 13.02f)
            {
                // The length is in bytes of UTF-16 text, not characters, so the check uses an
                // element size of 1; a name of two characters is stored as 4 bytes.
                int commandLength = ReadLength(reader, 1);
                if (commandLength == 0)
                {
                    this.functionName = string.Empty;
                }
                else
                {
                    byte[] buffCommandStr = reader.ReadBytes(commandLength);
                    this.functionName = Encoding.Unicode.GetString(buffCommandStr);
                }

                this.enableNonProgressiveMode = reader.ReadBoolean();
            }
            else
            {
                // Streams older than 13.02 carry no name or mode flag; they get an empty name, and
                // non-progressive mode is switched on.
                this.functionName = string.Empty;
                this.enableNonProgressiveMode = true;
            }

            if (version >= 21)
            {
                // Absent before version 21, leaving lineCount at its prior value, 0 on a new
                // instance.
                this.lineCount = reader.ReadInt32();
            }

            if (version >= 25.02f)
            {
                // Flag-then-count layout: a false flag means no positions follow and
                // PixelPositions becomes null.
                if (reader.ReadBoolean())
                {
                    int pixelPositionCount = ReadLength(reader, sizeof(float));
                    this.PixelPositions = new float[pixelPositionCount];
                    for (int i = 0; i < pixelPositionCount; i++)
                    {
                        this.PixelPositions[i] = reader.ReadSingle();
                    }
                }
                else
                {
                    this.PixelPositions = null;
                }
            }

            if (version >= 25.03f)
            {
                // Older streams keep the constructor default of 1.
                this.PixelSkippingCount = reader.ReadInt32();
            }

            if (version >= 31)
            {
                // Older streams keep the constructor default of Bilinear.
                this.InterpolationAlgorithm = (RasterInterpolationAlgorithm)reader.ReadInt32();
            }

            if (version >= 31.01f)
            {
                // Same byte-length UTF-16 encoding as the function name above.
                int commandLength = ReadLength(reader, 1);
                if (commandLength == 0)
                {
                    RasterImagePath = string.Empty;
                }
                else
                {
                    byte[] buffCommandStr = reader.ReadBytes(commandLength);
                    RasterImagePath = Encoding.Unicode.GetString(buffCommandStr);
                }

                // Version 31.01 streams carry one extra boolean at this point; it is read and
                // discarded so that OverrideSourceImageResolution lines up with the right byte.
                if (version < 31.02f)
                {
                    reader.ReadBoolean();
                }

                OverrideSourceImageResolution = reader.ReadBoolean();

            }

            if (version >= 31.02f)
            {
                // From 31.02 the image is a length-prefixed encoded blob decoded by ImageMagick; a
                // length of 0 means no image and sets MagickImageData to null.
                int imageDataLength = ReadLength(reader, 1);
                if (imageDataLength > 0)
                {
                    byte[] buff = reader.ReadBytes(imageDataLength);
                    MemoryStream buffStream = new MemoryStream(buff);
                    buffStream.Seek(0, SeekOrigin.Begin);
                    MagickImageData = new MagickImage(buffStream);
                }
                else
                {
                    MagickImageData = null;
                }
            }

            if (version >= 31.03f)
            {
                // Older streams keep the EightBpp default.
                OutputImageColorDepth = (OutputImageColorDepthStyle)reader.ReadInt32();
            }

            if (version >= 32.00f)
            {
                this.AdjustPercPixelAlignment = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Writes laser times as floats, no raw bitmap block and no skipping ranges, which is the
        /// layout Deserialize expects from version 32 on. It throws if Location was never set,
        /// because location is dereferenced first.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(location.X);
            writer.Write(location.Y);
            writer.Write(location.Z);
            writer.Write(height);
            writer.Write(width);
            writer.Write(angle);
            writer.Write((int)pixelModulation);
            writer.Write(laserOnTime);
            writer.Write(pulsePeriod);
            writer.Write(dotsPerUnitLengthHorizontal);
            writer.Write(dotsPerUnitLengthVertical);
            writer.Write((int)port);
            writer.Write((int)scanningDirection);
            writer.Write((int)pixelScanningDirection);
            // Count then values, which Deserialize reads back through ReadLength with a 4-byte
            // element size.
            writer.Write(energyProfile.Length);
            foreach (float e in energyProfile)
            {
                writer.Write(e);
            }
            // Null and empty names both become a zero length, so a null name comes back as
            // string.Empty after a round trip.
            if (string.IsNullOrEmpty(this.functionName))
            {
                writer.Write(0);
            }
            else
            {
                byte[] buffCommand = System.Text.Encoding.Unicode.GetBytes(this.functionName);
                writer.Write(buffCommand.Length);
                writer.Write(buffCommand);
            }

            // These two are written unconditionally, matching the version 13.02 and version 21
            // groups on the read side.
            writer.Write(this.enableNonProgressiveMode);
            writer.Write(this.lineCount);

            // Null positions are written as a single false flag, with no count.
            if (this.PixelPositions != null)
            {
                writer.Write(true);
                writer.Write(this.PixelPositions.Length);
                for (int i = 0; i < this.PixelPositions.Length; i++)
                {
                    writer.Write(this.PixelPositions[i]);
                }
            }
            else
            {
                writer.Write(false);
            }
            writer.Write(PixelSkippingCount);
            writer.Write((int)this.interpolationAlgorithm);
            // Encoded the same way as the function name: UTF-16 bytes behind a byte-count prefix.
            if (string.IsNullOrEmpty(RasterImagePath))
            {
                writer.Write(0);
            }
            else
            {
                byte[] buffCommand = System.Text.Encoding.Unicode.GetBytes(RasterImagePath);
                writer.Write(buffCommand.Length);
                writer.Write(buffCommand);
            }
            writer.Write(OverrideSourceImageResolution);

            // The image is encoded into memory with the given MagickFormat value and then emitted
            // as a length prefix followed by the bytes, which Deserialize reads back with
            // ReadBytes and decodes.
            if (MagickImageData != null)
            {
                MemoryStream magickImageDataBuildStream = new MemoryStream();
                MagickImageData.Write(magickImageDataBuildStream, (MagickFormat)172);
                magickImageDataBuildStream.Seek(0, SeekOrigin.Begin);
                byte[] buff = magickImageDataBuildStream.GetBuffer();
                if (buff != null)
                {
                    writer.Write(buff.Length);
                    foreach (byte b in buff)
                    {
                        writer.Write(b);
                    }
                }
                else
                {
                    writer.Write(0);
                }

            }
            else
            {
                // A zero length marks the absence of an image, which Deserialize turns back into a
                // null MagickImageData.
                writer.Write(0);
            }
            // The last two fields close the record and line up with the 31.03 and 32.00 groups in
            // Deserialize.
            writer.Write((int)OutputImageColorDepth);
            writer.Write(AdjustPercPixelAlignment);
        }

        /// <summary>
        /// Reads a 32-bit count and, when it is positive and the stream can seek, rejects it if
        /// count times elementSize exceeds the bytes left. Asking for 10 floats needs 40 bytes, so
        /// with 30 remaining this throws InvalidDataException. Zero always passes, and non-seekable
        /// streams skip the check, so a short read then shows up only in the later reads.
        /// </summary>
        private static int ReadLength(BinaryReader reader, int elementSize)
        {
            int count = reader.ReadInt32();
            Stream stream = reader.BaseStream;
            if (count > 0 && stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
            {
                throw new InvalidDataException();
            }
            return count;
        }

        /// <summary>
        /// Empty virtual hook in the standard dispose pattern; overrides release their own
        /// resources when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }

        /// <summary>
        /// Calls the hook with true and suppresses finalization, so only overrides of Dispose(bool)
        /// add any cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Util;
using System.Drawing;
using ImageMagick;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Command class for dynamic scan image.
    /// </summary>
    public class DynamicRasterImageScanCommand : ScanCommand, IDisposable
    {
        /// <summary>
        /// top-left corner of the image
        /// </summary>
        Point3D location;

        /// <summary>
        /// the horizontal offset of two neighboring raster line. This is a relative offset.
        /// </summary>
        float rasterLineOffsetX;

        /// <summary>
        /// the vertical offset of two neighboring raster line. This is a relative offset.
        /// </summary>
        float rasterLineOffsetY;

        /// <summary>
        /// size of the raster image in height with length unit
        /// </summary>
        float height;

        /// <summary>
        /// size of the raster image in width with length unit
        /// </summary>
        float width;

        /// <summary>
        /// angle for rotation of target drawing
        /// </summary>
        float angle;

        PixelModulation pixelModulation;

        /// <summary>
        /// effective width of the laser for each dot
        /// </summary>
        float laserOnTime;

        float pulsePeriod;

        /// <summary>
        /// resolution of horizontal direction with dot/length unit. 
        /// Not concerning with pixel in # of line
        /// </summary>
        float dotsPerUnitLengthHorizontal;

        /// <summary>
        /// resolution of vertical direction with dot/length unit.
        /// Not concerning with pixel in # of line
        /// </summary>
        float dotsPerUnitLengthVertical;

        /// <summary>
        /// power port
        /// </summary>
        PowerPort port;

        /// <summary>
        /// lead in length
        /// </summary>
        float leadIn;

        float leadOut;

        int leadPixelsColor;

        float settlingTime;

        float laserOffDelay;

        string functionName;

        bool enableNonProgressiveMode;

        int lineCount;

        /// <summary>
        /// Gets or sets laser power port,
        /// </summary>
        public PowerPort Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// data for image
        /// </summary>
        byte[] rawImageData;
        public byte[] RawImageData
        {
            get { return rawImageData; }
            set { rawImageData = value; }
        }

        float[] energyProfile;

        Collection<SkippingColorRange> skippingColorRanges;

        RasterScanningDirection scanningDirection;

        PixelScanningDirection pixelScanningDirection;

        string variableName;

        /// <summary>
        /// Gets or sets top-left corner of image.
        /// </summary>
        public Point3D Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Gets or sets the move extent in X direction along each raster line (the fist raster line we calculate in our program).
        /// </summary>
        public float RasterLineOffsetX
        {
            get { return rasterLineOffsetX; }
            set { rasterLineOffsetX = value; }
        }

        /// <summary>
        /// Gets or sets the move extent in Y direction along each raster line (the fist raster line we calculate in our program).
        /// </summary>
        public float RasterLineOffsetY
        {
            get { return rasterLineOffsetY; }
            set { rasterLineOffsetY = value; }
        }

        /// <summary>
        /// Gets or sets the height of raster image with length unit.
        /// </summary>
        public float Height
        {
            get { return height; }
            set
            {
                // Height must be strictly positive, while Width below also accepts zero.
                // Deserialize assigns the field directly and skips this check.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_RasterScanCommand_ExceptionMsgValue, LocalizingResources.ErrorMsg_RasterScanCommand_InvalidImageHeight);
                }

                height = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of raster image with length unit.
        /// </summary>
        public float Width
        {
            get { return width; }
            set
            {
                // Zero is accepted here, unlike Height.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_RasterScanCommand_ExceptionMsgValue, LocalizingResources.ErrorMsg_RasterScanCommand_InvalidImageWidth);
                }

                width = value;
            }
        }

        /// <summary>
        /// Gets or sets an angle for rotation of the image.
        /// </summary>
        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Returns the internal array itself, so changes made by the caller are seen by this
        /// command and by Serialize.
        /// </summary>
        public float[] GetEnergyProfile()
        {
            return energyProfile;
        }

        /// <summary>
        /// Copies the values, so later changes to the caller's array do not reach this command. A
        /// null argument throws when enumerated.
        /// </summary>
        public void SetEnergyProfile(float[] energyProfile)
        {
            List<float> list = new List<float>();
            foreach (float value in energyProfile)
            {
                list.Add(value);
            }

            this.energyProfile = list.ToArray();
        }

        /// <summary>
        /// Gets or sets the horizontal resolution with consideration for the dwell time of beam on each spot.
        /// </summary>
        public float DotsPerUnitLengthHorizontal
        {
            get { return dotsPerUnitLengthHorizontal; }
            set { dotsPerUnitLengthHorizontal = value; }
        }

        /// <summary>
        /// Gets or sets the vertical resolution with consideration for the dwell time of beam on each spot.
        /// </summary>
        public float DotsPerUnitLengthVertical
        {
            get { return dotsPerUnitLengthVertical; }
            set { dotsPerUnitLengthVertical = value; }
        }

        /// <summary>
        /// Gets or sets the laser on time.
        /// </summary>
        public float LaserOnTime
        {
            get { return laserOnTime; }
            set { laserOnTime = value; }
        }

        /// <summary>
        /// Gets or sets the pulse period time.
        /// </summary>
        public float PulsePeriod
        {
            get { return pulsePeriod; }
            set { pulsePeriod = value; }
        }

        /// <summary>
        /// Gets or sets pixel modulation.
        /// </summary>
        public PixelModulation PixelModulation
        {
            get { return pixelModulation; }
            set { pixelModulation = value; }
        }

        public RasterScanningDirection RasterScanningDirection
        {
            get { return scanningDirection; }
            set { scanningDirection = value; }
        }

        public PixelScanningDirection PixelScanningDirection
        {
            get { return pixelScanningDirection; }
            set { pixelScanningDirection = value; }
        }

        /// <summary>
        /// Gets or sets lead in length. Length Unit
        /// </summary>
        public float LeadIn
        {
            get { return leadIn; }
            set { leadIn = value; }
        }

        /// <summary>
        /// Gets or sets lead out length. Length Unit
        /// </summary>
        public float LeadOut
        {
            get { return leadOut; }
            set { leadOut = value; }
        }

        public int LeadPixelsColor
        {
            get { return leadPixelsColor; }
            set { leadPixelsColor = value; }
        }

        public float SettlingTime
        {
            get { return settlingTime; }
            set { settlingTime = value; }
        }

        public float LaserOffDelay
        {
            get { return laserOffDelay; }
            set { laserOffDelay = value; }
        }

        /// <summary>
        /// There is no setter; callers change the ranges through the returned collection, which is
        /// the same instance Deserialize fills.
        /// </summary>
        public ICollection<SkippingColorRange> SkippingColorRanges
        {
            get { return skippingColorRanges; }
        }

        public string FunctionName
        {
            get { return functionName; }
            set { functionName = value; }
        }

        public bool EnableNonProgressiveMode
        {
            get { return enableNonProgressiveMode; }
            set { enableNonProgressiveMode = value; }
        }

        public int LineCount
        {
            get { return lineCount; }
            set { lineCount = value; }
        }

        public MagickImage MagickImageData { get; set; }

        /// <summary>
        /// Starts with a 256-entry energy profile of zeros and an empty skipping range collection,
        /// so Serialize never meets a null profile.
        /// </summary>
        public DynamicRasterImageScanCommand()
        {
            energyProfile = new float[256];
            skippingColorRanges = new Collection<SkippingColorRange>();
        }

        public string VariableName
        {
            get{return variableName;}
            set{variableName = value;}
        }

        public override ScanCommandType ScanCommandType
        {
            get { return ScanCommandType.DynamicRasterImage; }
        }

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them, so both methods must change
        /// together. The version selects the layout: before 31.02 a bitmap block sits between the
        /// energy profile and the function name, while from 31.02 on an encoded image follows the
        /// variable name instead.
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
            laserOnTime = reader.ReadSingle();
            pulsePeriod = reader.ReadSingle();
            dotsPerUnitLengthHorizontal = reader.ReadSingle();
            dotsPerUnitLengthVertical = reader.ReadSingle();
            port = (PowerPort)reader.ReadInt32();

            scanningDirection = (RasterScanningDirection)reader.ReadInt32();
            pixelScanningDirection = (PixelScanningDirection)reader.ReadInt32();

            // Deserialize replaces any existing profile with a fresh 256-entry array before
            // filling it from the stream.
            energyProfile = new float[256];
            int energyProfileCount = reader.ReadInt32();
            for (int i = 0; i < energyProfileCount; ++i)
            {
                energyProfile[i] = reader.ReadSingle();
            }

            if (version < 31.02f)
            {

                // Deserialize resource bitmap
                Bitmap bitmapWrapper = null;
                IntPtr dataPtrStore = IntPtr.Zero;
                // When no resource is present, bitmapWrapper stays null and is still passed to the
                // conversion below.
                bool hasResource = reader.ReadBoolean();
                if (hasResource)
                {
                    // Deserialize bitmap base data
                    int numOfPaletteEntries = 0;
                    byte[] paletteEntriesArrayBytes = null;

                    int bitmapWidth = reader.ReadInt32();
                    int bitmapHeight = reader.ReadInt32();

                    bool includesPalette = reader.ReadBoolean();
                    if (includesPalette)
                    {
                        numOfPaletteEntries = reader.ReadInt32();
                        paletteEntriesArrayBytes = reader.ReadBytes(4 * numOfPaletteEntries);
                    }

                    int stridewidth = reader.ReadInt32();
                    System.Drawing.Imaging.PixelFormat pixelFormat = (System.Drawing.Imaging.PixelFormat)reader.ReadInt32();
                    // Smallest row size in bytes that can hold one row of pixels, rounded up to
                    // whole bytes, e.g. 100 pixels at 24 bits gives (2400 + 7) / 8 = 300 and 10
                    // pixels at 1 bit gives 2. The arithmetic is done in long so large widths
                    // cannot overflow int.
                    long minimumStride = ((long)bitmapWidth * Image.GetPixelFormatSize(pixelFormat) + 7) / 8;
                    // Computed in long and compared against int.MaxValue below, because ReadBytes
                    // and the allocation take an int length.
                    long totalImageLength = (long)stridewidth * bitmapHeight;
                    // Rejects non-positive sizes, rows too short for the pixel format, and totals
                    // that would not fit in an int before any memory is allocated.
                    if (bitmapWidth <= 0 || bitmapHeight <= 0 || stridewidth <= 0 || stridewidth < minimumStride || totalImageLength > int.MaxValue)
                    {
                        throw new InvalidDataException("Invalid bitmap dimensions.");
                    }
                    int imageArrayLength = (int)totalImageLength;

                    byte[] imageBytes = reader.ReadBytes(imageArrayLength);
                    // ReadBytes returns a shorter array at end of stream instead of throwing, so
                    // truncation has to be detected here.
                    if (imageBytes.Length != imageArrayLength)
                    {
                        throw new InvalidDataException("Incomplete bitmap data.");
                    }

                    // The Bitmap constructor that takes a scan0 pointer uses this memory without
                    // copying it, so the pixels are copied into an unmanaged block that must stay
                    // alive until the bitmap is no longer used.
                    dataPtrStore = System.Runtime.InteropServices.Marshal.AllocHGlobal(imageArrayLength);
                    System.Runtime.InteropServices.Marshal.Copy(imageBytes, 0, dataPtrStore, imageArrayLength);

                    // The bitmap is only a view over dataPtrStore; it is released in the finally
                    // block below.
                    bitmapWrapper = new Bitmap(bitmapWidth, bitmapHeight, stridewidth, pixelFormat, dataPtrStore);

                    if (includesPalette)
                    {
                        System.Drawing.Imaging.ColorPalette bitmapPalette = bitmapWrapper.Palette;
                        // Each palette entry takes four bytes, passed in order as alpha, red,
                        // green, blue, e.g. entry 2 is built from bytes 8 to 11.
                        for (int i = 0; i < numOfPaletteEntries * 4; i += 4)
                        {
                            int entryOffset = i / 4;
                            bitmapPalette.Entries[entryOffset] = Color.FromArgb(paletteEntriesArrayBytes[i], paletteEntriesArrayBytes[i + 1], paletteEntriesArrayBytes[i + 2], paletteEntriesArrayBytes[i + 3]);
                        }
                        // Bitmap.Palette returns a copy, so the edited palette has to be assigned
                        // back to take effect.
                        bitmapWrapper.Palette = bitmapPalette;
                    }

                    // Skipping colour ranges are read only inside the resource block of the
                    // layouts from 13.0 up to before 31.02.
                    if (version >= 13.0f)
                    {
                        int rangesCount = reader.ReadInt32();
                        for (int i = 0; i < rangesCount; ++i)
                        {
                            SkippingColorRange range = new SkippingColorRange();
                            range.LowValue = reader.ReadInt32();
                            range.HighValue = reader.ReadInt32();
                            skippingColorRanges.Add(range);
                        }
                    }
                }
                else
                {
                    bitmapWrapper = null;
                }

                try
                {
                    MagickImageData = ImageUtil.GetMagickImage(bitmapWrapper);
                }
                finally
                {
                    // The pointer is non-zero only when a bitmap was built over it. The bitmap is
                    // disposed before its memory is freed, and this runs even if the conversion
                    // throws.
                    if (dataPtrStore != IntPtr.Zero)
                    {
                        bitmapWrapper.Dispose();
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(dataPtrStore);
                    }
                }
            }

            // Names are stored as a byte count followed by UTF-16 bytes; a count of zero gives an
            // empty string.
            int functionNameLength = reader.ReadInt32();
            if (functionNameLength == 0)
            {
                functionName = String.Empty;
            }
            else
            {
                byte[] functionNameBytes = reader.ReadBytes(functionNameLength);
                // The length is in bytes, not characters, e.g. "ab" is stored with length 4.
                functionName = System.Text.Encoding.Unicode.GetString(functionNameBytes);
            }

            enableNonProgressiveMode = reader.ReadBoolean();

            lineCount = reader.ReadInt32();

            int variableNameLength = reader.ReadInt32();
            if (variableNameLength == 0)
            {
                variableName = String.Empty;
            }
            else
            {
                byte[] variableNameBytes = reader.ReadBytes(variableNameLength);
                variableName = System.Text.Encoding.Unicode.GetString(variableNameBytes);
            }

            // From 31.02 on the image is stored last as a length-prefixed encoded stream; a length
            // of zero or less leaves MagickImageData null.
            if (version >= 31.02f)
            {
                int byteLength = reader.ReadInt32();
                if (byteLength > 0)
                {
                    var myStream = new MemoryStream(reader.ReadBytes(byteLength));
                    myStream.Seek(0, SeekOrigin.Begin);
                    MagickImageData = new MagickImage(myStream);
                }
                else
                {
                    MagickImageData = null;
                }
            }
        }

        /// <summary>
        /// Always writes the 31.02-and-later layout: no bitmap block, and the image is appended
        /// last as encoded bytes. Field order must match Deserialize.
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

            // The length prefix tells Deserialize how many values follow.
            writer.Write(energyProfile.Length);
            foreach (float value in energyProfile)
            {
                writer.Write(value);
            }

            // Null and empty both write a zero length, so a null name reads back as String.Empty.
            if (String.IsNullOrEmpty(functionName))
            {
                writer.Write(0);
            }
            else
            {
                byte[] functionNameBytes = System.Text.Encoding.Unicode.GetBytes(functionName);
                writer.Write(functionNameBytes.Length);
                writer.Write(functionNameBytes);
            }

            writer.Write(enableNonProgressiveMode);

            writer.Write(lineCount);

            if (String.IsNullOrEmpty(variableName))
            {
                writer.Write(0);
            }
            else
            {
                byte[] variableNameBytes = System.Text.Encoding.Unicode.GetBytes(variableName);
                writer.Write(variableNameBytes.Length);
                writer.Write(variableNameBytes);
            }

            // A missing image is written as length zero, which Deserialize reads back as null.
            if (MagickImageData != null)
            {
                var myStream = new MemoryStream();
                // Stored as QOI; the reader takes the format from the stream contents, not from a
                // stored tag.
                MagickImageData.Write(myStream, MagickFormat.Qoi);
                myStream.Seek(0, SeekOrigin.Begin);
                byte[] dataArray = myStream.ToArray();
                if (dataArray != null)
                {
                    writer.Write(dataArray.Length);
                    foreach (byte value in dataArray)
                    {
                        writer.Write(value);
                    }
                }
                else
                {
                    writer.Write(0);
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        #region IDisposable Members

        private bool disposed = false;

        /// <summary>
        /// Frees the resources occupied by this model.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the resources occupied by this model.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        /// <summary>
        /// DynamicRasterImageScanCommand class finalizer.
        /// </summary>
        ~DynamicRasterImageScanCommand()
        {
            //Do not re-create Dispose clean-up code here.
            //Calling Dispose( false ) is optimal in terms of
            //readability and maintainability.
            Dispose(false);
        }

        #endregion
    }
}

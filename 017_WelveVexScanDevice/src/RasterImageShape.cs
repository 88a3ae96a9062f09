using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Globalization;
using WelveVex.ScanDevice.Base;
using ImageMagick;
using Ixtador.Framework;
using Ixtador.Framework.Util;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// This class represents a Raster Image and it inherits Scan Shape
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class RasterImageShape : ScanShape
    {
        #region Fields

        /// <summary>
        /// Represents the location.
        /// </summary>
        private Point3D location;

        /// <summary>
        /// Represents the raster line offset for deflection x.
        /// </summary>
        private float rasterLineOffsetX;
        
        /// <summary>
        /// Represents the raster line offset for deflection y.
        /// </summary>
        private float rasterLineOffsetY;

        /// <summary>
        ///  Represents the height.
        /// </summary>
        private float height;

        /// <summary>
        ///  Represents the width.
        /// </summary>
        private float width;

        /// <summary>
        /// Represents the angle.
        /// </summary>
        private float angle;

        /// <summary>
        /// Represents the pixel modulation.
        /// </summary>
        private PixelModulation pixelModulation;

        /// <summary>
        /// Represents the laser on time.
        /// </summary>
        private float laserOnTime;

        /// <summary>
        /// Represents the laser pulse period in micro seconds.
        /// </summary>
        private float pulsePeriod;
        
        /// <summary>
        /// Represents the DotsPerUnitLengthHorizontal.
        /// </summary>
        private float dotsPerUnitLengthHorizontal;

        /// <summary>
        /// Represents the DotsPerUnitLengthVertical.
        /// </summary>
        private float dotsPerUnitLengthVertical;

        /// <summary>
        /// Represents the port.
        /// </summary>
        private PowerPort port;

        /// <summary>
        /// Represents lead in.
        /// </summary>
        private float leadIn;

        /// <summary>
        /// Represents lead out.
        /// </summary>
        private float leadOut;

        /// <summary>
        /// Represents color of lead pixels
        /// </summary>
        private int? leadPixelsColor;

        /// <summary>
        /// Represents settling time.
        /// </summary>
        private float settlingTime;

        /// <summary>
        /// Represents laser off delay.
        /// </summary>
        private float laserOffDelay;

        /// <summary>
        /// Represents functional name.
        /// </summary>
        private string functionName;

        /// <summary>
        /// Represents enabling non-progressive scan mode.
        /// </summary>
        private bool enableNonProgressiveMode;

        /// <summary>
        /// Represents line count of raster parameters.
        /// </summary>
        private int lineCount;

        /// <summary>
        /// Represents raw image data;
        /// </summary>
        private byte[] rawImageData;

        /// <summary>
        /// Represents spot positions for individually positioned spots.
        /// </summary>
        private float[] pixelPositions;


        /// <summary>
        /// Represents the pixel skipping count.
        /// </summary>
        private int pixelSkippingCount;

        /// <summary>
        /// This represents List of energy values that forms a profile curve, by mapping 
        /// values to each of the 256 bitmap image pixel values.        
        /// </summary>
        private float[] energyProfile;

        /// <summary>
        /// Color ranges to skip while scanning.
        /// </summary>
        private Collection<SkippingColorRange> skippingColorRanges;

        /// <summary>
        /// Represents the RasterScanningDirection.
        /// </summary>
        private RasterScanningDirection scanningDirection;


        /// <summary>
        /// Pixel scanning direction.
        /// </summary>
        private PixelScanningDirection pixelScanningDirection;

        /// <summary>
        /// Represents the RasterInterploationAlgorithm.
        /// </summary>
        private RasterInterpolationAlgorithm interpolationAlgorithm;
        #endregion
        /// <summary>
        /// Gets the ScanShapeType.
        /// </summary>
        [SmapiCppIgnored()]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.RasterImage; }
        }

        /// <summary>
        /// Gets the Variable name.
        /// </summary>
        [SmapiCppIncluded()]
        public string VariableName { get; set; }

        #region Properties
        /// <summary>
        /// Gets or sets the RawImageData.
        /// </summary>
        [SmapiCppIncluded()]
        public byte[] RawImageData
        {
            get { return rawImageData; }
            set { rawImageData = value; }
        }
        /// <summary>
        /// Gets or sets the PowerPort.
        /// </summary>
        [SmapiCppIncluded()]
        public PowerPort Port
        {
            get { return port; }
            set { port = value; }
        }
        /// <summary>
        /// Gets or sets the ImageData.
        /// </summary>
        [SmapiCppIncluded()]
        public Bitmap ImageData
        {
            get
            {
                // The image is converted on each read. With no Magick image loaded, the result
                // depends on ImageUtil.
                return ImageUtil.GetBitmap(MagickImageData);

            }
            set
            {
                // Assigning a Bitmap replaces MagickImageData. The Bitmap itself is not kept.
                MagickImageData = ImageUtil.GetMagickImage(value);

            }
        }

        /// <summary>
        /// Gets or sets a Location.
        /// </summary>
        [SmapiCppIncluded()]
        public Point3D Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        /// <summary>
        /// Gets or sets a RasterLineOffsetX.
        /// </summary>
        [SmapiCppIncluded()]
        public float RasterLineOffsetX
        {
            get { return this.rasterLineOffsetX; }
            set { this.rasterLineOffsetX = value; }
        }

        /// <summary>
        /// Gets or sets a RasterLineOffsetY.
        /// </summary>
        [SmapiCppIncluded()]
        public float RasterLineOffsetY
        {
            get { return this.rasterLineOffsetY; }
            set { this.rasterLineOffsetY = value; }
        }

        /// <summary>
        /// Gets or sets a Height.
        /// </summary>
        [SmapiCppIncluded()]
        public float Height
        {
            get { return this.height; }
            set
            {
                // Zero and negative heights are rejected, so the size stays positive. The
                // constructor starts it at 1.
                if (value <= 0)
                {
                    string message = string.Format(CultureInfo.CurrentCulture,
                        "{0}\n"
                        + "'value' = {1}", LocalizingResources.ErrorMsg_RasterImageShape_invalidImageHeight, value);
                    throw new ArgumentOutOfRangeException(
                        LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value,
                        message);
                }

                height = value;
            }
        }

        /// <summary>
        /// Gets or sets a Width.
        /// </summary>
        [SmapiCppIncluded()]
        public float Width
        {
            get { return this.width; }
            set
            {
                // Zero and negative widths are rejected in the same way as Height.
                if (value <= 0)
                {
                    string message = string.Format(CultureInfo.CurrentCulture,
                        "{0}\n"
                        + "'value' = {1}", LocalizingResources.ErrorMsg_RasterImageShape_invalidImageWidth, value);
                    throw new ArgumentOutOfRangeException(
                        LocalizingResources.ErrorMsg_Reason_RasterImageShape_Value,
                        message);
                }

                width = value;
            }
        }

        /// <summary>
        /// Gets or sets an angle.
        /// </summary>
        [SmapiCppIncluded()]
        public float Angle
        {
            get { return this.angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Gets or sets a leadIn.
        /// </summary>
        [SmapiCppIncluded()]
        public float LeadIn
        {
            get { return this.leadIn; }
            set { leadIn = value; }
        }

        /// <summary>
        /// Gets or sets a LeadOut.
        /// </summary>
        [SmapiCppIncluded()]
        public float LeadOut
        {
            get { return this.leadOut; }
            set { leadOut = value; }
        }

        /// <summary>
        /// Gets or sets a LeadPixelsColor.
        /// </summary>
        [ComVisible(false), SmapiCppIncluded()]
        public int? LeadPixelsColor
        {
            // This is hidden from COM because a nullable int cannot be exposed there. Null means
            // no lead pixel colour is set.
            get { return leadPixelsColor; }
            set { leadPixelsColor = value; }
        }

        /// <summary>
        /// Sets a leadPixelColor.
        /// </summary>
        [ComVisible(true)]
        public void SetLeadPixelsColor(int leadPixelColor)
        {
            // This is the COM way to set the colour. It cannot clear it back to null.
            LeadPixelsColor = leadPixelColor;
        }

        [SmapiCppIncluded()]
        public float[] GetEnergyProfile()
        {
            // This returns the stored array itself, so writes into it change this shape directly
            // and skip the checks in SetEnergyProfile.
            return energyProfile;
        }

        [SmapiCppIncluded()]
        public void SetEnergyProfile(float[] energyProfile)
        {
            // Only an array of exactly 256 entries is accepted, one per 8-bit pixel value. A null
            // argument fails here with NullReferenceException, before any check.
            if (energyProfile.Length != 256)
            {
                throw new ArgumentException(LocalizingResources.ErrorMsg_RasterImageShape_EnergyProfileNotHave256Entries,
                    LocalizingResources.ExecptionHeader_RasterImageShape_EnergyProfile);
            }
            for (int index = 0; index < 256; index++)
            {
                // Both ends are allowed, so 0.0 and 1.0 pass. The whole array is checked before
                // anything is stored, so one bad entry leaves the current profile unchanged.
                if ((energyProfile[index] > 1.0f) || (energyProfile[index] < 0.0))
                {
                    throw new ArgumentOutOfRangeException(LocalizingResources.ErrorMsg_RasterImageShape_EnergyProfileValuesOutOfRange,
                        LocalizingResources.ExecptionHeader_RasterImageShape_EnergyProfile);
                }
            }
            // The values go into a new array, so later writes to the caller's array cannot bypass
            // the range check above.
            List<float> profile = new List<float>();
            foreach (float value in energyProfile)
            {
                profile.Add(value);
            }
            this.energyProfile = profile.ToArray();
        }

        /// <summary>
        /// Gets or sets a DotsPerUnitLengthHorizontal.
        /// </summary>
        [SmapiCppIncluded()]
        public float DotsPerUnitLengthHorizontal
        {
            get { return this.dotsPerUnitLengthHorizontal; }
            set { this.dotsPerUnitLengthHorizontal = value; }
        }

        /// <summary>
        /// Gets or sets a DotsPerUnitLengthVertical.
        /// </summary>
        [SmapiCppIncluded()]
        public float DotsPerUnitLengthVertical
        {
            get { return this.dotsPerUnitLengthVertical; }
            set { this.dotsPerUnitLengthVertical = value; }
        }

        /// <summary>
        /// Gets or Sets the laserOnTime.
        /// </summary>
        [SmapiCppIncluded()]
        public float LaserOnTime
        {
            get { return this.laserOnTime; }
            set { this.laserOnTime = value; }
        }
        /// <summary>
        /// Gets or sets the pulsePeriod.
        /// </summary>
        [SmapiCppIncluded()]
        public float PulsePeriod
        {
            get { return this.pulsePeriod; }
            set { this.pulsePeriod = value; }
        }
        /// <summary>
        /// Gets or sets a pixelModulation.
        /// </summary>
        [SmapiCppIncluded()]
        public PixelModulation PixelModulation
        {
            get { return this.pixelModulation; }
            set { this.pixelModulation = value; }
        }
        /// <summary>
        /// Gets or sets a RasterScanningDirection.
        /// </summary>
        [SmapiCppIncluded()]
        public RasterScanningDirection RasterScanningDirection
        {
            get { return this.scanningDirection; }
            set { this.scanningDirection = value; }
        }
        /// <summary>
        /// Gets or sets the PixelScanningDirection
        /// </summary>
        [SmapiCppIncluded()]
        public PixelScanningDirection PixelScanningDirection
        {
            get { return this.pixelScanningDirection; }
            set { this.pixelScanningDirection = value; }
        }
        /// <summary>
        /// Gets or sets a settlingTime.
        /// </summary>
        [SmapiCppIncluded()]
        public float SettlingTime
        {
            get { return this.settlingTime; }
            set { this.settlingTime = value; }
        }

        /// <summary>
        /// Gets or sets a laser off delay.
        /// </summary>
        [SmapiCppIncluded()]
        public float LaserOffDelay
        {
            get { return this.laserOffDelay; }
            set { this.laserOffDelay = value; }
        }
        /// <summary>
        /// Gets the skippingColor ranges.
        /// </summary>
        [ComVisible(false), SmapiCppIncluded()]
        public ICollection<SkippingColorRange> SkippingColorRanges
        {
            // There is no setter, and the collection is created once in the constructor, so
            // callers edit it in place. It is hidden from COM because a generic interface cannot
            // be exposed there.
            get { return this.skippingColorRanges; }
        }

        /// <summary>
        /// Gets or sets a FunctionName.
        /// </summary>
        [SmapiCppIncluded()]
        public string FunctionName
        {
            get { return this.functionName; }
            set { this.functionName = value; }
        }

        /// <summary>
        /// Gets or sets a EnableNonProgressiveMode.
        /// </summary>
        public bool EnableNonProgressiveMode
        {
            get { return this.enableNonProgressiveMode; }
            set { this.enableNonProgressiveMode = value; }
        }

        /// <summary>
        /// Gets or sets a LineCount.
        /// </summary>
        [SmapiCppIncluded()]
        public int LineCount
        {
            get { return this.lineCount; }
            set { this.lineCount = value; }
        }

        /// <summary>
        /// Gets or sets a PixelPositions.
        /// </summary>
        [SmapiCppIncluded()]
        public float[] PixelPositions
        {
            get
            {
                return this.pixelPositions;
            }
            set
            {
                this.pixelPositions = value;
            }
        }

        /// <summary>
        /// Gets or sets a SkippingCount.
        /// </summary>
        [SmapiCppIncluded()]
        public int PixelSkippingCount
        {
            get { return this.pixelSkippingCount; }
            set { this.pixelSkippingCount = value; }
        }

        /// <summary>
        /// Gets or sets a RasterInterpolationAlgorithm
        /// </summary>
        [SmapiCppIncluded()]
        public RasterInterpolationAlgorithm InterpolationAlgorithm
        {
            get { return interpolationAlgorithm; }
            set { this.interpolationAlgorithm = value; }
        }

        /// <summary>
        /// Gets or sets the RasterImagePath.
        /// </summary>
        [SmapiCppIncluded()]
        public string RasterImagePath { get; set; }

        /// <summary>
        /// Gets or sets the OverrideImageResolution.
        /// </summary>
        [SmapiCppIncluded()]
        public bool OverrideSourceImageResolution { get; set; }

        /// <summary>
        /// Gets or sets the image data as a Magick image.
        /// </summary>
        public ImageMagick.MagickImage MagickImageData { get; set; }

        /// <summary>
        /// Gets or sets the OutputImageColorDepth.
        /// </summary>
        [SmapiCppIncluded()]
        public OutputImageColorDepthStyle OutputImageColorDepth { get; set; }

        /// <summary>
        /// Gets or sets a value to indicate whether or not the 
        /// raster image's vectors have to be aligned to SPI's PERC Delimiter Firmware.
        /// </summary>
        [SmapiCppIncluded()]
        public bool AdjustPercPixelAlignment { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a RasterImageShape.
        /// </summary>
        public RasterImageShape()
        {
            this.location = new Point3D();

            // Initialize energy values with linear mapping for 256 bitmap value pixels.            
            energyProfile = new float[256];
            for (int index = 0; index < 256; index++)
            {
                // Linear default: pixel value 0 maps to 0.0, 128 to about 0.502, and 255 to 1.0.
                energyProfile[index] = (float)index / 255;
            }

            this.height = 1;
            this.width = 1;

            // Default resolution is 300 dots per unit length in both directions.
            this.dotsPerUnitLengthHorizontal = 300;
            this.dotsPerUnitLengthVertical = 300;
            this.laserOnTime = 100;

            this.skippingColorRanges = new Collection<SkippingColorRange>();
            this.lineCount = 1;
            this.pixelPositions = null;
            // The line count and pixel skipping count both start at 1, not 0.
            this.pixelSkippingCount = 1;

            this.InterpolationAlgorithm = RasterInterpolationAlgorithm.Area;

            RasterImagePath = string.Empty;
            OverrideSourceImageResolution = false;
            OutputImageColorDepth = OutputImageColorDepthStyle.Original;
            this.leadPixelsColor = null;

            AdjustPercPixelAlignment = false;


            ((IScanShape)this).ShapeName = "Raster Image";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a clone of this RasterImageShape.
        /// </summary>
        /// <returns>The cloned RasterImageShape.</returns>
        [SmapiCppIncluded()]
        public override ScanShape Clone()
        {
            // The new shape starts from the constructor defaults. Copy then overwrites from this
            // shape, and anything it leaves alone keeps those defaults.
            RasterImageShape clone = new RasterImageShape();

            clone.Copy(this);

            return clone;
        }

        [SmapiCppIncluded()]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // This throws InvalidCastException when the source is any other ScanShape type.
            var sourceRasterImageShape = (RasterImageShape)sourceShape;
            // A new Point3D is built so the two shapes never share one location object.
            this.Location = new Point3D(sourceRasterImageShape.Location.X,
                                        sourceRasterImageShape.Location.Y,
                                        sourceRasterImageShape.Location.Z);

            this.energyProfile = new float[256];
            // Every path that assigns energyProfile makes it 256 long, so the source always has
            // 256 entries to read.
            for (int index = 0; index < 256; index++)
            {
                this.energyProfile[index] = sourceRasterImageShape.energyProfile[index];
            }

            this.Angle = sourceRasterImageShape.Angle;
            // These go through the property setters, so the positive-size checks run again. Any
            // value read from a valid source passes them.
            this.Height = sourceRasterImageShape.Height;
            this.Width = sourceRasterImageShape.Width;
            this.DotsPerUnitLengthHorizontal = sourceRasterImageShape.DotsPerUnitLengthHorizontal;
            this.DotsPerUnitLengthVertical = sourceRasterImageShape.DotsPerUnitLengthVertical;

            this.LaserOnTime = sourceRasterImageShape.LaserOnTime;
            this.LaserOffDelay = sourceRasterImageShape.LaserOffDelay;
            this.SettlingTime = sourceRasterImageShape.SettlingTime;
            this.PulsePeriod = sourceRasterImageShape.PulsePeriod;
            this.LeadIn = sourceRasterImageShape.LeadIn;
            this.LeadOut = sourceRasterImageShape.LeadOut;
            this.Port = sourceRasterImageShape.Port;
            this.RasterLineOffsetX = sourceRasterImageShape.RasterLineOffsetX;
            this.RasterLineOffsetY = sourceRasterImageShape.RasterLineOffsetY;

            // The existing collection is cleared and refilled rather than replaced, so a reference
            // taken earlier from SkippingColorRanges stays live. The elements are taken from the
            // source as they are.
            this.SkippingColorRanges.Clear();
            foreach (var skippingColorRange in sourceRasterImageShape.SkippingColorRanges)
            {
                this.SkippingColorRanges.Add(skippingColorRange);
            }

            this.LineCount = sourceRasterImageShape.LineCount;
            this.EnableNonProgressiveMode = sourceRasterImageShape.EnableNonProgressiveMode;
            this.FunctionName = sourceRasterImageShape.FunctionName;

            this.PixelScanningDirection = sourceRasterImageShape.PixelScanningDirection;
            this.RasterScanningDirection = sourceRasterImageShape.RasterScanningDirection;
            this.PixelModulation = sourceRasterImageShape.PixelModulation;
            // When the source has no image, this shape keeps whatever image it already held.
            if (sourceRasterImageShape.MagickImageData != null)
            {
                // The image is cloned so each shape owns its own Magick image and can change or
                // dispose it on its own.
                this.MagickImageData = (ImageMagick.MagickImage)sourceRasterImageShape.MagickImageData.Clone();

            }
            if (sourceRasterImageShape.RawImageData != null)
            {
                // This is an element-by-element copy, so the two shapes never share one pixel
                // buffer.
                this.RawImageData = new byte[sourceRasterImageShape.RawImageData.Length];

                for (int index = 0; index < sourceRasterImageShape.RawImageData.Length; index++)
                {
                    this.RawImageData[index] = sourceRasterImageShape.RawImageData[index];
                }
            }
            else
            {
                this.RawImageData = null;
            }
            if (sourceRasterImageShape.PixelPositions != null)
            {
                this.PixelPositions = new float[sourceRasterImageShape.PixelPositions.Length];

                for (int index = 0; index < sourceRasterImageShape.PixelPositions.Length; index++)
                {
                    this.PixelPositions[index] = sourceRasterImageShape.PixelPositions[index];
                }
            }
            else
            {
                this.PixelPositions = null;
            }
            this.PixelSkippingCount = sourceRasterImageShape.PixelSkippingCount;
            this.InterpolationAlgorithm = sourceRasterImageShape.InterpolationAlgorithm;
            this.RasterImagePath = sourceRasterImageShape.RasterImagePath;
            this.LeadPixelsColor = sourceRasterImageShape.LeadPixelsColor;
            this.OverrideSourceImageResolution = sourceRasterImageShape.OverrideSourceImageResolution;
            this.OutputImageColorDepth = sourceRasterImageShape.OutputImageColorDepth;
            this.AdjustPercPixelAlignment = sourceRasterImageShape.AdjustPercPixelAlignment;
        }

        /// <summary>
        /// Sets the Raster Properties.
        /// </summary>
        [SmapiCppIncluded()]
        public void SetRasterProperties(string fileName, WelveVex.ScanDevice.Base.DistanceUnit unit)
        {
            // The file is read into a RasterParameters object and then applied through the
            // overload below.
            RasterParameters rasterParameters = RasterParameters.CreateRasterParameters(fileName);
            SetRasterProperties(rasterParameters, unit);
            
        }

        /// <summary>
        /// Sets the Raster Properties.
        /// </summary>
        [SmapiCppIncluded()]
        public void SetRasterProperties(RasterParameters rasterParameters, DistanceUnit unit)
        {
            // A null parameter set changes nothing and raises no error.
            if (rasterParameters != null)
            {
                // The unit is set first because the switch below reads
                // rasterParameters.DistanceUnit. Reading it earlier would pick the old unit.
                rasterParameters.SetDistanceUnit(unit);

                Unit mmOrInch = Unit.Millimeters;
                switch (rasterParameters.DistanceUnit)
                {
                    case DistanceUnit.Inches:
                        mmOrInch = Unit.Inches;
                        break;

                    case DistanceUnit.Millimeters:
                        mmOrInch = Unit.Millimeters;
                        break;

                    // Any unit other than inch falls back to millimetres.
                    default:
                        mmOrInch = Unit.Millimeters;
                        break;
                }

                // Dots per unit length is dots per inch, so convert from the current distance unit to inch
                this.DotsPerUnitLengthHorizontal = (float)Unit.ConvertToUnits(mmOrInch, Unit.Inches, rasterParameters.DpiHorizontal);
                this.DotsPerUnitLengthVertical = (float)Unit.ConvertToUnits(mmOrInch, Unit.Inches, rasterParameters.DpiVertical);                

                this.PixelModulation = rasterParameters.PixelModulation.ModulationType;

                this.RasterScanningDirection = rasterParameters.RasterScanningDirection;
                this.PixelScanningDirection = rasterParameters.PixelScanningDirection;
                
                this.LeadIn = rasterParameters.PixelModulation.LeadIn;
                this.LeadOut = rasterParameters.PixelModulation.LeadOut;

                // Only the fields that belong to the chosen modulation type are overwritten. All
                // others keep their previous values.
                switch (rasterParameters.PixelModulation.ModulationType)
                {
                    case PixelModulation.Power:
                        // The cast relies on ModulationType matching the object's real type. A
                        // mismatch throws InvalidCastException.
                        PowerPixelModulation powerPixelModulation = (PowerPixelModulation)rasterParameters.PixelModulation;
                        this.Port = powerPixelModulation.Port;
                        break;

                    case PixelModulation.LaserOnTime:
                        LaserOnTimePixelModulation laserOnTimePixelModulation = (LaserOnTimePixelModulation)rasterParameters.PixelModulation;
                        this.LaserOnTime = laserOnTimePixelModulation.LaserOnTime;
                        this.SettlingTime = laserOnTimePixelModulation.SettlingTime;
                        break;

                    case PixelModulation.JumpAndFire:
                        JumpAndFirePixelModulation jumpAndFirePixelModulation = (JumpAndFirePixelModulation)rasterParameters.PixelModulation;
                        this.PulsePeriod = jumpAndFirePixelModulation.PulsePeriod;
                        this.SettlingTime = jumpAndFirePixelModulation.SettlingTime;
                        this.Port = jumpAndFirePixelModulation.Port;
                        this.LaserOnTime = jumpAndFirePixelModulation.LaserOnTime;
                        break;

                    case PixelModulation.None:
                        break;
                }
                this.LaserOffDelay = rasterParameters.LaserOffDelay;

                // A new 256-entry array is built. This needs EnergyValues to hold at least 256
                // values, or indexing throws.
                this.energyProfile = new float[256];
                for (int index = 0; index < 256; index++)
                {
                    this.energyProfile[index] = rasterParameters.EnergyValues[index];
                }

                // The collection is cleared and refilled for the same reason as in CopyShape:
                // outside references stay valid.
                this.SkippingColorRanges.Clear();
                foreach (SkippingColorRange skippingColorRange in rasterParameters.SkippingColorRanges)
                {
                    this.SkippingColorRanges.Add(skippingColorRange);
                }
                this.LeadPixelsColor = rasterParameters.LeadPixelsColor;
                this.InterpolationAlgorithm = rasterParameters.InterpolationAlgorithm;
                this.OverrideSourceImageResolution = rasterParameters.OverrideSourceImageResolution;
                this.OutputImageColorDepth = rasterParameters.OutputImageColorDepth;
                this.AdjustPercPixelAlignment = rasterParameters.AdjustPercPixelAlignment;
            }
        }

        /// <summary>
        /// Sets the image data from an 8 bit greyscale buffer.
        /// </summary>
        [SmapiCppIncluded()]
        public void SetImageData(byte[] imageDataArray, int noOfPixelsPerRow)
        {
            // The buffer must split into whole rows. For example, 12 bytes with 4 per row gives 3
            // rows, while 10 bytes with 4 per row throws. A zero row width throws
            // DivideByZeroException instead.
            if (imageDataArray.Length % noOfPixelsPerRow != 0)
            {
                throw new ArgumentOutOfRangeException("ImageHeight", "ImageHeight is invalid");
            }
            // The Gray format stores one byte per pixel, so the row count equals the byte count
            // divided by the row width.
            int noOfPixelsPerCoulumn = imageDataArray.Length / noOfPixelsPerRow;
            MagickReadSettings magicReadSettings = new MagickReadSettings();
            magicReadSettings.Height = (uint)noOfPixelsPerCoulumn;
            magicReadSettings.Width = (uint)noOfPixelsPerRow;
            magicReadSettings.ColorSpace = ColorSpace.Gray;
            magicReadSettings.Format = MagickFormat.Gray;
            // This replaces the current image. RawImageData is not touched.
            MagickImageData = new MagickImage(imageDataArray, magicReadSettings);
        }

        /// <summary>
        /// Sets the image data raster image shape given the image raw data buffer.
        /// </summary>
        /// <param name="imageDataArray">The raw buffer data.</param>
        /// <param name="noOfPixelsPerRow">Number of pixels per row of the raw buffer data which determines the width of the image.</param>
        /// <param name="pixelSize">Number of bits per pixel of the image.</param>
        [SmapiCppIncluded()]
        public void SetImageData(byte[] imageDataArray, int noOfPixelsPerRow, PixelSize pixelSize)
        {

            // The check is on byte count for both pixel sizes. A 16-bit buffer with 4 pixels per
            // row therefore only needs its byte length to be a multiple of 4.
            if (imageDataArray.Length % noOfPixelsPerRow != 0)
            {
                throw new ArgumentOutOfRangeException("ImageHeight", "ImageHeight is invalid");
            }

            // An 8-bit buffer becomes the Magick image and leaves RawImageData as it was.
            if (pixelSize == PixelSize.EightBit)
            {
                int heigth = imageDataArray.Length / noOfPixelsPerRow;
                MagickReadSettings magicReadSettings = new MagickReadSettings();
                magicReadSettings.Height = (uint)heigth;
                magicReadSettings.Width = (uint)noOfPixelsPerRow;
                magicReadSettings.ColorSpace = ColorSpace.Gray;
                magicReadSettings.Format = MagickFormat.Gray;
                MagickImageData = new MagickImage(imageDataArray, magicReadSettings);
            }
            else if (pixelSize == PixelSize.SixteenBit)
            {
                // A 16-bit buffer is kept as-is, without a copy, so later writes by the caller
                // show up here. MagickImageData is left unchanged. Any other PixelSize changes
                // neither.
                rawImageData = imageDataArray;
            }
        }
        #endregion
    }
}

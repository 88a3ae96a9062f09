/*
 * Holds the raster settings that are read from and written to JSON, and keeps an IsDirty flag that
 * the tracked setters raise. CreateRasterParameters and CreateRasterParametersFromJsonString leave
 * parsing to JsonFileSupporter. SaveRasterProfile writes only while IsDirty is set, and what it
 * writes is a copy renamed after the target file. Copy rebuilds the pixel modulation and the
 * energy profile as new objects of the source's runtime types. SetDistanceUnit passes the object
 * to UnitSupporter before it records the new unit.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.IO;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// With OptOut, public members without JsonProperty, such as DistanceUnit and IsDirty, are
    /// written under their own names as well. On reading, the unit is restored through
    /// distance_unit_name.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class RasterParameters
    {
        #region Private Member

        /// <summary>
        /// These back the tracked properties. Assigning a field directly, as the constructor and
        /// Copy do for some of them, leaves IsDirty unchanged.
        /// </summary>
        private string name;
        private DistanceUnit distanceUnit;
        private float dpiHorizontal;
        private float dpiVertical;
        private RasterScanningDirection rasterScanningDirection;
        private PixelScanningDirection pixelScanningDirection;
        private PixelModulationBase pixelModulation;
        private float[] energyValues;
        private IList<SkippingColorRange> skippingColorRanges;
        private int leadPixelsColor;
        private float laserOffDelay;
        private RasterInterpolationAlgorithm interpolationAlgorithm;
        private bool adjustPercPixelAlignment;
        private RasterParameterEnergyProfile energyProfile;

        const float VersionOnePointZero = 1.0f;
        const float VersionOnePointOne = 1.1f;

        #endregion Private Member

        #region Property

        [JsonProperty(PropertyName = "version")]
        public float Version { get; set; }

        [JsonProperty(PropertyName = "name")]
        [SmapiCppIncluded]
        public string Name
        {
            get
            {
                return name;
            }
            set { name = value; IsDirty = true; }
        }

        /// <summary>
        /// This property is private but is still serialized because it carries JsonProperty. It
        /// stores the unit as the enum's name.
        /// </summary>
        [JsonProperty(PropertyName = "distance_unit_name")]
        [SmapiCppIncluded]
        private string DistanceUnitName
        {
            get
            {
                return distanceUnit.ToString();
            }
            set
            {
                // A null or empty value, or a name that matches neither unit, leaves the current
                // unit as it is. The match ignores case, so "inches" selects Inches.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals(DistanceUnit.Millimeters.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = DistanceUnit.Millimeters;
                    }
                    else if (value.Equals(DistanceUnit.Inches.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = DistanceUnit.Inches;
                    }
                }
            }
        }

        /// <summary>
        /// This setter does not raise IsDirty. The unit is changed from outside only through
        /// SetDistanceUnit, through Copy, or through distance_unit_name when JSON is read.
        /// </summary>
        public DistanceUnit DistanceUnit
        {
            get
            {
                return distanceUnit;
            }
            private set
            {
                distanceUnit = value;
            }
        }

        [JsonProperty(PropertyName = "dpi_horizontal")]
        [SmapiCppIncluded]
        public float DpiHorizontal
        {
            get { return dpiHorizontal; }
            set { dpiHorizontal = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "dpi_vertical")]
        [SmapiCppIncluded]
        public float DpiVertical
        {
            get { return dpiVertical; }
            set { dpiVertical = value; IsDirty = true; }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "raster_scanning_direction")]
        [SmapiCppIncluded]
        public RasterScanningDirection RasterScanningDirection
        {
            get { return rasterScanningDirection; }
            set { rasterScanningDirection = value; IsDirty = true; }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "pixel_scanning_direction")]
        [SmapiCppIncluded]
        public PixelScanningDirection PixelScanningDirection
        {
            get { return pixelScanningDirection; }
            set { pixelScanningDirection = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "pixel_modulation")]
        public PixelModulationBase PixelModulation
        {
            get { return pixelModulation; }
            set { pixelModulation = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "skipping_color_ranges")]
        public IList<SkippingColorRange> SkippingColorRanges
        {
            get { return skippingColorRanges; }
            set { skippingColorRanges = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "lead_pixels_color")]
        [SmapiCppIncluded]
        public int LeadPixelsColor
        {
            get { return leadPixelsColor; }
            set { leadPixelsColor = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "laser_off_delay")]
        [SmapiCppIncluded]
        public float LaserOffDelay
        {
            get { return laserOffDelay; }
            set { laserOffDelay = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "energy_values")]
        public float[] EnergyValues
        {
            get { return energyValues; }
            set { energyValues = value; IsDirty = true; }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "interpolation_algorithm")]
        public RasterInterpolationAlgorithm InterpolationAlgorithm
        {
            get { return interpolationAlgorithm; }
            set { interpolationAlgorithm = value; IsDirty = true; }
        }

        /// <summary>
        /// This property and OutputImageColorDepth are plain auto-properties and do not raise
        /// IsDirty.
        /// </summary>
        [JsonProperty(PropertyName = "override_source_image_resolution")]
        public bool OverrideSourceImageResolution { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "output_image_color_depth")]
        public OutputImageColorDepthStyle OutputImageColorDepth { get; set; }

        [JsonProperty(PropertyName = "adjust_perc_pixel_alignment")]
        public bool AdjustPercPixelAlignment
        {
            get { return adjustPercPixelAlignment; }
            set { adjustPercPixelAlignment = value; IsDirty = true; }
        }

        [JsonProperty(PropertyName = "energy_profile")]
        public RasterParameterEnergyProfile EnergyProfile
        {
            get { return energyProfile; }
            set { energyProfile = value; IsDirty = true; }
        }

        /// <summary>
        /// Tracked setters raise this flag, and only SetDirtyFlag lowers it again.
        /// </summary>
        public bool IsDirty { get; private set; }

        #endregion Property




        #region Method

        /// <summary>
        /// Checks whether the parameters have been changed
        /// </summary>
        /// <returns>true if property has been changed </returns>
        private bool IsNeedToSave()
        {
            return IsDirty;
        }

        /// <summary>
        /// Provides the default values for the energy profile for exposure
        /// </summary>        
        /// <returns> Returns the energy profile of default values </returns>
        private static float[] GetInitialEnergyProfile()
        {
            float[] profile = new float[256];
            int toValue = 255;
            int fromValue = 0;
            // Default value of Emin and Emax are different
            float EMinValue = 1f;
            float EMaxValue = 0f;
            for (int i = profile.Length - 1; i >= 0; i--)
            {
                // With fromValue 0, toValue 255, EMaxValue 0 and EMinValue 1, each entry becomes i
                // / 255: index 0 gives 0, index 51 gives 0.2 and index 255 gives 1. The direction
                // of the loop does not change the result.
                profile[i] = EMaxValue + (i - fromValue) * (EMinValue - EMaxValue) / (toValue - fromValue);
            }
            return profile;
        }

        /// <summary>
        /// This is constructor to set the default values
        /// </summary>
        public RasterParameters()
        {
            // Several of the setters called below raise IsDirty, so a newly built instance reports
            // IsDirty as true. Name is assigned through its field.
            Version = VersionOnePointOne;
            name = string.Empty;
            dpiHorizontal = 300.0f;
            dpiVertical = 300.0f;
            PixelModulation = new JumpAndFirePixelModulation();
            rasterScanningDirection = RasterScanningDirection.BottomToTop;
            pixelScanningDirection = PixelScanningDirection.Forward;
            DistanceUnit = DistanceUnit.Millimeters;
            laserOffDelay = 0.0f;
            energyValues = GetInitialEnergyProfile();
            SkippingColorRanges = new List<SkippingColorRange>();
            OverrideSourceImageResolution = false;
            OutputImageColorDepth = OutputImageColorDepthStyle.EightBpp;
            InterpolationAlgorithm = RasterInterpolationAlgorithm.HighQualityBicubic;
            AdjustPercPixelAlignment = false;

            // All four default points lie on the line y = x, with Z at 0.
            RasterParameterBezierEnergyProfile defaultProfile = new RasterParameterBezierEnergyProfile();
            defaultProfile.EnergyProfile.Add(new Point3D(0.0f, 0.0f, 0.0f));
            defaultProfile.EnergyProfile.Add(new Point3D(0.2f, 0.2f, 0.0f));
            defaultProfile.EnergyProfile.Add(new Point3D(0.8f, 0.8f, 0.0f));
            defaultProfile.EnergyProfile.Add(new Point3D(1.0f, 1.0f, 0.0f));
            EnergyProfile = defaultProfile;
        }

        /// <summary>
        /// Copy the raster parameter object from another raster parameter object
        /// </summary>
        /// <param name="source"></param>
        public void Copy(RasterParameters source)
        {
            // Every value is assigned through the tracked setters, so IsDirty ends up true. source
            // needs a PixelModulation, at least 256 energy values and a SkippingColorRanges list,
            // and this object needs its own list to be non-null.
            Name = source.Name;
            DpiHorizontal = source.DpiHorizontal;
            DpiVertical = source.DpiVertical;
            // This needs a parameterless constructor on the source modulation's type. Building a
            // new instance means this object does not share its modulation with source.
            PixelModulation = (PixelModulationBase)Activator.CreateInstance(source.PixelModulation.GetType());
            // The modulations' own Copy leaves lead-in and lead-out out, so they are taken here.
            PixelModulation.LeadIn = source.PixelModulation.LeadIn;
            PixelModulation.LeadOut = source.PixelModulation.LeadOut;
            RasterScanningDirection = source.RasterScanningDirection;
            PixelScanningDirection = source.PixelScanningDirection;
            LaserOffDelay = source.LaserOffDelay;
            DistanceUnit = source.DistanceUnit;
            // Exactly the first 256 entries are copied into a new array, whatever the length of
            // the source array. A shorter source array throws IndexOutOfRangeException.
            energyValues = new float[256];
            for (int i = 0; i < 256; i++)
            {
                energyValues[i] = source.energyValues[i];
            }
            // The list this object already holds is cleared and refilled rather than replaced, and
            // the entries are added as source holds them.
            SkippingColorRanges.Clear();
            foreach (SkippingColorRange item in source.SkippingColorRanges)
            {
                SkippingColorRanges.Add(item);
            }
            LeadPixelsColor = source.LeadPixelsColor;
            PixelModulation.Copy(source.PixelModulation);
            InterpolationAlgorithm = source.InterpolationAlgorithm;
            OverrideSourceImageResolution = source.OverrideSourceImageResolution;
            OutputImageColorDepth = source.OutputImageColorDepth;
            AdjustPercPixelAlignment = source.AdjustPercPixelAlignment;
            if (source.EnergyProfile != null)
            {
                // A new profile of the source's type keeps the two objects from sharing a profile.
                // For any other tag, for example "None", the switch creates nothing and Copy runs
                // on the profile this object already holds.
                switch (source.EnergyProfile.EnergyProfileType)
                {
                    case "Bar":
                        EnergyProfile = new RasterParameterBarEnergyProfile();
                        break;
                    case "Bezier":
                        EnergyProfile = new RasterParameterBezierEnergyProfile();
                        break;
                }
                EnergyProfile.Copy(source.EnergyProfile);
            }
            else
            {
                // A null source profile leaves this object with a null profile as well.
                EnergyProfile = null;
            }
        }

        /// <summary>
        /// Save the raster profile on given file name
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveRasterProfile(string fileName)
        {
            // Nothing is written unless IsDirty is set, and this method does not lower the flag
            // afterwards.
            if (IsNeedToSave())
            {
                // Working on a copy means renaming to the file name does not change this
                // instance's Name. For example, saving to Logo.rpf stores the name "Logo".
                RasterParameters rasterParameters = new RasterParameters();
                rasterParameters.Copy(this);
                rasterParameters.Name = Path.GetFileNameWithoutExtension(fileName);
                JsonFileSupporter.SaveRasterParameters(rasterParameters, fileName);
            }
        }

        /// <summary>
        /// Create raster parameter object by input path of file name.
        /// </summary>
        /// <param name="fileName">The raster parameter full path or the raster parameter file name</param>
        /// <returns>Returns the raster parameter object is found and is parsed, otherwise returns null.</returns>
        public static RasterParameters CreateRasterParameters(string fileName)
        {
            RasterParameters rasterParameters = null;
            // A null or empty name throws ArgumentNullException. A rooted path is used exactly as
            // given and must exist.
            if (!string.IsNullOrEmpty(fileName))
            {
                if (Path.IsPathRooted(fileName))
                {
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            // The version read from the file is discarded, and parse errors are
                            // rethrown unchanged.
                            string version = string.Empty;
                            rasterParameters = JsonFileSupporter.GetRasterParametersFromFile(fileName, out version);
                        }
                        catch (JsonSerializationException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw new FileNotFoundException();
                    }
                }
                else
                {   // Only a file name is given, look it up in the raster recipe folder
                    // Any directory and extension are dropped, so both "Logo.json" and "old\Logo"
                    // become "Logo.rpf" under ProfileFolder\Raster\Recipe. A missing file throws
                    // FileNotFoundException.
                    string rasterFile = Path.GetFileNameWithoutExtension(fileName) + ".rpf";
                    string rasterParameterFile = Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ProfileFolder, "Raster\\Recipe", rasterFile);
                    if (File.Exists(rasterParameterFile))
                    {
                        try
                        {
                            string version = string.Empty;
                            rasterParameters = JsonFileSupporter.GetRasterParametersFromFile(rasterParameterFile, out version);
                        }
                        catch (JsonSerializationException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw new FileNotFoundException();
                    }
                }
            }
            else
            {
                throw new ArgumentNullException();
            }
            return rasterParameters;
        }

        /// <summary>
        /// Create raster parameter from the input json string
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns>Returns the raster parameter object is found and is parsed, otherwise returns null.</returns>
        public static RasterParameters CreateRasterParametersFromJsonString(string jsonString)
        {
            try
            {
                string version = string.Empty;
                // The parsed version is discarded, and any exception reaches the caller unchanged.
                return JsonFileSupporter.GetRasterParametersFromJsonText(jsonString, out version);
            }
            catch (JsonSerializationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// set the dirty flag to true or false
        /// </summary>
        /// <param name="dirty"></param>
        public void SetDirtyFlag(bool dirty)
        {
            // This is the only way to lower IsDirty, for example after the profile has been saved.
            IsDirty = dirty;
        }

        /// <summary>
        /// Updates the RasterParameters to a new unit. If you change units, all unit dependent parameters are updated.
        /// </summary>
        /// <param name="distanceUnit">the new unit</param>
        public void SetDistanceUnit(DistanceUnit distanceUnit)
        {
            // ConvertToUnits runs while DistanceUnit still holds the old unit, and the new unit is
            // recorded only afterwards. Assigning the unit directly does not raise IsDirty.
            UnitSupporter.ConvertToUnits(this, distanceUnit);
            this.DistanceUnit = distanceUnit;
        }

        #endregion Method
    }
}

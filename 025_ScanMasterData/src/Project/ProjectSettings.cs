/*
 * Holds a project's numeric, boolean, string and unit settings, fills them with defaults on
 * construction, and moves them between instances and a binary stream. Copy transfers every
 * persisted value and clones the nested polygon-head settings and the unit, and Clone is simply a
 * default instance passed through Copy. Serialize always writes the newest field layout in a fixed
 * order. Deserialize reads the same order but takes a version number and skips, discards or
 * converts fields according to which layout that version used. Properties marked XmlIgnore are
 * left out of XmlSerializer output, yet they still travel through Copy and the binary format.
 */
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Project
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class ProjectSettings
    {
        /// <summary>
        /// Has no property; only Deserialize assigns it (files from 10.05 on) and Serialize writes
        /// it back, so the binary stream keeps its value through a load and save. Copy does not
        /// transfer it, so a Clone starts with false.
        /// </summary>
        private bool enableUserScript;

        public float XFactor
        {
            get;
            set;
        }

        public float YFactor
        {
            get;
            set;
        }

        public float ZFactor
        {
            get;
            set;
        }

        public float ZPlusMarginMM
        {
            get;
            set;
        }

        public float ZMinusMarginMM
        {
            get;
            set;
        }

        public float KXTopSurface
        {
            get;
            set;
        }

        public float KYTopSurface
        {
            get;
            set;
        }

        public float KXBottomSurface
        {
            get;
            set;
        }

        public float KYBottomSurface
        {
            get;
            set;
        }

        public bool TransformEnabled
        {
            get;
            set;
        }

        public bool VariablePolyDelayEnabled
        {
            get;
            set;
        }

        public float OffsetX
        {
            get;
            set;
        }

        public float OffsetY
        {
            get;
            set;
        }

        public float OffsetZ
        {
            get;
            set;
        }

        public bool InvertX
        {
            get;
            set;
        }

        public bool InvertY
        {
            get;
            set;
        }

        public float Angle
        {
            get;
            set;
        }

        public float RotationReferenceX
        {
            get;
            set;
        }

        public float RotationReferenceY
        {
            get;
            set;
        }


        public Unit DefaultUnit
        {
            get;
            set;
        }

        /// <summary>
        /// XmlIgnore hides this property from XmlSerializer only; it is still written by Serialize,
        /// read by Deserialize and transferred by Copy. The same holds for every other XmlIgnore
        /// property in this class.
        /// </summary>
        [XmlIgnore]
        public bool ShowModulationAsFrequency
        {
            get;
            set;
        }

        [XmlIgnore]
        public float SimmerCurrentDefault
        {
            get;
            set;
        }

        [XmlIgnore]
        public string LaserType
        {
            get;
            set;
        }

        /// <summary>
        /// Stored in DefaultUnit rather than fixed millimeters; Deserialize converts values from
        /// files older than 20.1 to keep that rule.
        /// </summary>
        public float MaximumSegmentationError
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Prescript
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Postscript
        {
            get;
            set;
        }

        [XmlIgnore]
        public string DefaultUserScript
        {
            get;
            set;
        }

        public bool EnableImageStreamingByDefault
        {
            get;
            set;
        }

        public float LaserModulationDelay
        {
            get;
            set;
        }

        public float LaserPulseSkew
        {
            get;
            set;
        }

        public float LaserOffLag
        {
            get;
            set;
        }

        /// <summary>
        /// Only persisted from version 24.04 on, always together with
        /// IsSaveAndUseSerailizationState, which is read just before it.
        /// </summary>
        public float SerailizationStateSaveDataExpirationTime
        {
            get;
            set;
        }

        public bool IsSaveAndUseSerailizationState
        {
            get;
            set;
        }

        public bool SimulatedSkyWritingEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor always creates an instance, but callers may replace it with null.
        /// Serialize copes with null through a presence flag, while Copy needs a non-null value on
        /// the source.
        /// </summary>
        public PolygonScanningHeadSettings PolygonScanningHeadSupportData
        { get; set; }

        public float LaserBeamWidth
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignMarkingSpeed
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignMarkingCount
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignJumpSpeed
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignLaserOnDelay
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignLaserOffDelay
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignPolyDelay
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignPipelineDelay
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignMarkDelay
        {
            get;
            set;
        }

        [XmlIgnore]
        public float TraceAlignJumpDelay
        {
            get;
            set;
        }

        public bool UseTraceAlignApplicationSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Sets defaults for a new instance. Deserialize only overwrites the fields an older file
        /// contains, so the values here remain in effect for the rest.
        /// </summary>
        public ProjectSettings()
        {
            ZPlusMarginMM = 28.0f;
            ZMinusMarginMM = -28.0f;
            KXTopSurface = 0.9f;
            KYTopSurface = 0.9f;
            KXBottomSurface = 1.1f;
            KYBottomSurface = 1.1f;
            XFactor = 500.0f;
            YFactor = 500.0f;
            ZFactor = 500.0f;
            ShowModulationAsFrequency = true;
            SimmerCurrentDefault = -1.0f;
            // Must be assigned before LaserBeamWidth below, because that default is converted into
            // this unit.
            DefaultUnit = new Unit(UnitType.Micrometer);
            LaserType = NonLocalizingResources.GeneralLaserName;	// Default to standard lasers... Others are specialty options
            MaximumSegmentationError = 0.02f;
            TraceAlignMarkingSpeed = 1000.0f;
            TraceAlignJumpSpeed = 4000.0f;
            TraceAlignMarkingCount = 20.0f;
            TraceAlignMarkDelay = 200.0f;
            TraceAlignJumpDelay = 200.0f;
            TraceAlignPolyDelay = 50.0f;
            TraceAlignLaserOnDelay = 0.0f;
            TraceAlignLaserOffDelay = 0.0f;
            TraceAlignPipelineDelay = 0.0f;
            UseTraceAlignApplicationSettings = false;

            LaserModulationDelay = 0.02f;
            LaserPulseSkew = 0.02f;
            LaserOffLag = 0.02f;
            // 0.02 mm converted into DefaultUnit, so the stored width is in the same unit as the
            // project rather than in millimeters.
            LaserBeamWidth = Unit.ConvertToUnits(Unit.Millimeters, DefaultUnit, 0.02f); ;

            SerailizationStateSaveDataExpirationTime = 1.0f;

            // Created eagerly, so Copy and Serialize find a value on any freshly constructed
            // instance.
            PolygonScanningHeadSupportData = new PolygonScanningHeadSettings();
        }

        /// <summary>
        /// Overwrites this instance field by field from source, which must not be null. Nested
        /// reference values are rebuilt or cloned, so later edits to source do not reach this
        /// object.
        /// </summary>
        public void Copy(ProjectSettings source)
        {
            XFactor = source.XFactor;
            YFactor = source.YFactor;
            ZFactor = source.ZFactor;

            ShowModulationAsFrequency = source.ShowModulationAsFrequency;
            SimmerCurrentDefault = source.SimmerCurrentDefault;

            VariablePolyDelayEnabled = source.VariablePolyDelayEnabled;
            TransformEnabled = source.TransformEnabled;
            OffsetX = source.OffsetX;
            OffsetY = source.OffsetY;
            OffsetZ = source.OffsetZ;
            InvertX = source.InvertX;
            InvertY = source.InvertY;
            Angle = source.Angle;

            RotationReferenceX = source.RotationReferenceX;
            RotationReferenceY = source.RotationReferenceY;

            ZPlusMarginMM = source.ZPlusMarginMM;
            ZMinusMarginMM = source.ZMinusMarginMM;
            KXTopSurface = source.KXTopSurface;
            KYTopSurface = source.KYTopSurface;
            KXBottomSurface = source.KXBottomSurface;
            KYBottomSurface = source.KYBottomSurface;

            // Builds a new Unit from the source's type, units per inch and name instead of
            // assigning source.DefaultUnit, so the two settings objects do not share one unit
            // instance.
            var copyUnit = new Unit(source.DefaultUnit.UnitType, source.DefaultUnit.CustomUnitsPerInch, source.DefaultUnit.UnitName);
            DefaultUnit = copyUnit;

            LaserType = source.LaserType;
            MaximumSegmentationError = source.MaximumSegmentationError;

            Prescript = source.Prescript;
            Postscript = source.Postscript;
            DefaultUserScript = source.DefaultUserScript;

            EnableImageStreamingByDefault = source.EnableImageStreamingByDefault;

            TraceAlignMarkingSpeed = source.TraceAlignMarkingSpeed;
            TraceAlignJumpSpeed = source.TraceAlignJumpSpeed;
            TraceAlignMarkingCount = source.TraceAlignMarkingCount;
            TraceAlignMarkDelay = source.TraceAlignMarkDelay;
            TraceAlignJumpDelay = source.TraceAlignJumpDelay;
            TraceAlignLaserOnDelay = source.TraceAlignLaserOnDelay;
            TraceAlignLaserOffDelay = source.TraceAlignLaserOffDelay;
            TraceAlignPolyDelay = source.TraceAlignPolyDelay;
            TraceAlignPipelineDelay = source.TraceAlignPipelineDelay;
            UseTraceAlignApplicationSettings = source.UseTraceAlignApplicationSettings;

            LaserModulationDelay = source.LaserModulationDelay;
            LaserPulseSkew = source.LaserPulseSkew;
            LaserOffLag = source.LaserOffLag;
            LaserBeamWidth = source.LaserBeamWidth;

            IsSaveAndUseSerailizationState = source.IsSaveAndUseSerailizationState;
            SerailizationStateSaveDataExpirationTime = source.SerailizationStateSaveDataExpirationTime;

            SimulatedSkyWritingEnabled = source.SimulatedSkyWritingEnabled;

            // Throws if the source's PolygonScanningHeadSupportData is null. The cast relies on
            // Clone returning a PolygonScanningHeadSettings.
            PolygonScanningHeadSupportData = (PolygonScanningHeadSettings)source.PolygonScanningHeadSupportData.Clone();
        }

        /// <summary>
        /// The defaults set by the constructor are all replaced by Copy, so the result matches this
        /// instance in every value Copy transfers.
        /// </summary>
        public ProjectSettings Clone()
        {
            var retValue = new ProjectSettings();
            retValue.Copy(this);
            return retValue;
        }

        /// <summary>
        /// Writes the current layout with no version marker, so the caller must record the version
        /// that Deserialize will later need. The field order here must match the newest branch of
        /// every version check in Deserialize.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(XFactor);
            writer.Write(YFactor);
            writer.Write(ZFactor);
            writer.Write(ZPlusMarginMM);
            writer.Write(ZMinusMarginMM);
            writer.Write(KXTopSurface);
            writer.Write(KYTopSurface);
            writer.Write(KXBottomSurface);
            writer.Write(KYBottomSurface);
            writer.Write(Angle);
            writer.Write(OffsetX);
            writer.Write(OffsetY);
            writer.Write(OffsetZ);
            writer.Write(InvertX);
            writer.Write(InvertY);
            writer.Write(RotationReferenceX);
            writer.Write(RotationReferenceY);
            writer.Write(TransformEnabled);
            writer.Write(VariablePolyDelayEnabled);
            writer.Write(ShowModulationAsFrequency);
            // Strings go through SerializeHelper rather than BinaryWriter.Write(string), so
            // Deserialize must read them back with the matching helper.
            SerializeHelper.SerializeStringAsBytes(writer, LaserType);
            // Only the unit type is written; CustomUnitsPerInch and UnitName are not, so after a
            // reload DefaultUnit is rebuilt from the type alone.
            writer.Write((int)DefaultUnit.UnitType);
            writer.Write(MaximumSegmentationError);
            // Written between MaximumSegmentationError and the scripts, matching the group that
            // Deserialize reads from version 10.05 on.
            writer.Write(enableUserScript);
            SerializeHelper.SerializeStringAsBytes(writer, Prescript);
            SerializeHelper.SerializeStringAsBytes(writer, Postscript);
            SerializeHelper.SerializeStringAsBytes(writer, DefaultUserScript);
            writer.Write(EnableImageStreamingByDefault);
            writer.Write(TraceAlignMarkingSpeed);
            writer.Write(TraceAlignMarkingCount);
            writer.Write(TraceAlignJumpSpeed);
            writer.Write(TraceAlignMarkDelay);
            writer.Write(TraceAlignJumpDelay);
            writer.Write(TraceAlignLaserOnDelay);
            writer.Write(TraceAlignLaserOffDelay);
            writer.Write(TraceAlignPolyDelay);
            writer.Write(TraceAlignPipelineDelay);
            writer.Write(SimmerCurrentDefault);
            writer.Write(LaserModulationDelay);
            writer.Write(LaserPulseSkew);
            writer.Write(LaserOffLag);
            writer.Write(IsSaveAndUseSerailizationState);
            writer.Write(SerailizationStateSaveDataExpirationTime);
            writer.Write(UseTraceAlignApplicationSettings);
            writer.Write(SimulatedSkyWritingEnabled);
            // A presence flag precedes the optional object, so a null value costs one byte and
            // Deserialize knows whether an object body follows.
            if (PolygonScanningHeadSupportData != null)
            {
                writer.Write(true);
                PolygonScanningHeadSupportData.Serialize(writer);
            }
            else
            {
                writer.Write(false);
            }
            // Written last; Deserialize only reads it for version 40 and above.
            writer.Write(LaserBeamWidth);
        }

        /// <summary>
        /// Reads the fields in the same order Serialize writes them. Each version check either
        /// reads a field that only later layouts contain or consumes bytes that only earlier
        /// layouts wrote. Versions are compared as floats, so 20.1 means 20.10 and is greater than
        /// 20.06. Fields a given version lacks keep their current values, which are the constructor
        /// defaults on a new instance.
        /// </summary>
        public void Deserialize(BinaryReader reader, float version)
        {
            XFactor = reader.ReadSingle();
            YFactor = reader.ReadSingle();
            ZFactor = reader.ReadSingle();
            // The Z margins and the four K factors exist only from 20.06 on; with an older version
            // the next value read is Angle.
            if (version >= 20.06f)
            {
                ZPlusMarginMM = reader.ReadSingle();
                ZMinusMarginMM = reader.ReadSingle();
                KXTopSurface = reader.ReadSingle();
                KYTopSurface = reader.ReadSingle();
                KXBottomSurface = reader.ReadSingle();
                KYBottomSurface = reader.ReadSingle();
            }
            Angle = reader.ReadSingle();
            OffsetX = reader.ReadSingle();
            OffsetY = reader.ReadSingle();
            OffsetZ = reader.ReadSingle();
            // Before 10.06 the two invert flags were not written, so RotationReferenceX follows
            // OffsetZ directly.
            if (version >= 10.06f)
            {
                InvertX = reader.ReadBoolean();
                InvertY = reader.ReadBoolean();
            }
            RotationReferenceX = reader.ReadSingle();
            RotationReferenceY = reader.ReadSingle();
            TransformEnabled = reader.ReadBoolean();
            VariablePolyDelayEnabled = reader.ReadBoolean();
            ShowModulationAsFrequency = reader.ReadBoolean();
            // Files before 20.01 hold two extra booleans at this point. They must still be read so
            // that the following fields line up, but their values are dropped.
            if (version < 20.01f)
            {
                reader.ReadBoolean(); // EnableModPowerControl and ModPowerUsesLowerDAC are no longer stored in Project settings...
                reader.ReadBoolean();
            }

            // Before 10.01 the laser type was a single boolean mapped to one of two fixed names;
            // later versions store the name as a string.
            if (version < 10.01f)
            {
                bool isSpiLaser = reader.ReadBoolean();
                if (isSpiLaser)
                {
                    LaserType = NonLocalizingResources.SPILaserName;
                }
                else
                {
                    LaserType = NonLocalizingResources.GeneralLaserName;
                }
            }
            else
            {
                LaserType = SerializeHelper.DeserializeStringAsBytes(reader);
            }

            // The stored integer becomes a fresh Unit through CreateUnits.
            DefaultUnit = CreateUnits((UnitType)reader.ReadInt32());
            // Files before 20.1 carry an extra float after the unit type, which is read only to
            // skip it. For example, a 20.06 file satisfies 20.06 < 20.1 and loses these four bytes
            // here.
            if (version < 20.1f)
            {
                var ignoreScaleFactor = reader.ReadSingle();
            }

            if (version >= 10.02f)
            {
                MaximumSegmentationError = reader.ReadSingle();
                // For files from 10.02 up to but not including 20.1, the stored value is taken as
                // millimeters and converted into DefaultUnit. The conversion is skipped when
                // DefaultUnit already compares equal to Unit.Millimeters.
                if (version < 20.1f)
                {
                    // deal with changing how maximum segmentation error is interpreted
                    if (DefaultUnit != Unit.Millimeters)
                    {
                        MaximumSegmentationError = Unit.ConvertToUnits(Unit.Millimeters, DefaultUnit, MaximumSegmentationError);
                    }
                }
            }

            // The private user-script flag and the pre and post scripts appear together from 10.05
            // on.
            if (version >= 10.05f)
            {
                enableUserScript = reader.ReadBoolean();
                Prescript = SerializeHelper.DeserializeStringAsBytes(reader);
                Postscript = SerializeHelper.DeserializeStringAsBytes(reader);
            }

            if (version >= 14.0f)
            {
                DefaultUserScript = SerializeHelper.DeserializeStringAsBytes(reader);
            }

            // Two ranges carry this flag: 15.x through 19.x, and 20.04 onward. A 20.02 file lacks
            // it and keeps the current value.
            if ((version >= 15.0f && version < 20.0f) || version >= 20.04f)
            {
                EnableImageStreamingByDefault = reader.ReadBoolean();
            }
            // Files up to and including 20.01 embed a laser properties block here. It is
            // deserialized into a throwaway object, passing 0 as its version, only to advance the
            // reader past it.
            if (version <= 20.01f) // version 20.01 and older wrote laser properties here
            {
                var dummy = new LaserProperties(); // but we no longer have to keep them here...
                dummy.Deserialize(reader, 0);
            }
            // Only the 20.18 layout wrote these two trace-align values; from 20.19 the full set of
            // nine is read below instead.
            if (version >= 20.18f && version < 20.19f)
            {
                TraceAlignMarkingSpeed = reader.ReadSingle();
                TraceAlignMarkingCount = reader.ReadSingle();
            }
            // Same order as Serialize: marking speed, count, jump speed, mark and jump delays,
            // laser on and off delays, poly delay, then pipeline delay.
            if (version >= 20.19f)
            {
                TraceAlignMarkingSpeed = reader.ReadSingle();
                TraceAlignMarkingCount = reader.ReadSingle();
                TraceAlignJumpSpeed = reader.ReadSingle();
                TraceAlignMarkDelay = reader.ReadSingle();
                TraceAlignJumpDelay = reader.ReadSingle();
                TraceAlignLaserOnDelay = reader.ReadSingle();
                TraceAlignLaserOffDelay = reader.ReadSingle();
                TraceAlignPolyDelay = reader.ReadSingle();
                TraceAlignPipelineDelay = reader.ReadSingle();
            }
            if (version >= 23.01f)
            {
                SimmerCurrentDefault = reader.ReadSingle();
            }
            // The three laser timing values exist in 23.03 through 23.04 and from 24.00 on. A
            // 23.05 file skips them and keeps the 0.02 defaults on a new instance.
            if ((version >= 23.03f && version <= 23.04f) || version >= 24.00f)
            {
                LaserModulationDelay = reader.ReadSingle();
                LaserPulseSkew = reader.ReadSingle();
                LaserOffLag = reader.ReadSingle();
            }
            // The flag and the expiration time were added together, so they are read as a pair.
            if (version >= 24.04f)
            {
                IsSaveAndUseSerailizationState = reader.ReadBoolean();
                SerailizationStateSaveDataExpirationTime = reader.ReadSingle();
            }
            if (version >= 25.03f)
            {
                UseTraceAlignApplicationSettings = reader.ReadBoolean();
            }
            if (version >= 31f)
            {
                SimulatedSkyWritingEnabled = reader.ReadBoolean();
            }
            // The && short-circuits, so for versions before 31.01 no presence byte is consumed.
            // When the flag is false the existing object is kept, which on a new instance is the
            // one the constructor created.
            if (version >= 31.01f && reader.ReadBoolean()) // a bool precedes each optional object to tell whether it was written
            {
                PolygonScanningHeadSupportData = new PolygonScanningHeadSettings();
                PolygonScanningHeadSupportData.Deserialize(reader, version);
            }
            // LaserBeamWidth is the last field in the stream, so any older version ends before it
            // and keeps the default converted in the constructor.
            if (version >= 40f)
            {
                LaserBeamWidth = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Builds a Unit from its type alone, which is all the binary format stores.
        /// </summary>
        private static Unit CreateUnits(UnitType unitType)
        {
            return new Unit(unitType);
        }
    } // class ProjectSettings
} // namespace ScanMaster.Data.Project

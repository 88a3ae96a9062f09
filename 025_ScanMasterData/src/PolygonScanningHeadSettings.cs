/*
 * Holds the settings of a polygon scanning head. The constructor sets defaults, Clone copies every
 * property through Copy, and Serialize and Deserialize write and read one binary layout in a fixed
 * order. Three placeholder values sit between MarkingSpeed and XFactor. Deserialize takes the
 * version of the data, and its last three fields are read only for version 31.03 or later.
 * PolygonSpeedControlMode holds the values of SpeedControlMode.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using Ixtador.Framework.Serialize;
using ScanMaster.Data.Project;

namespace ScanMaster.Data
{
    public class PolygonScanningHeadSettings : ICloneable
    {
        public Boolean PolygonScanningEnabled { get; set; }

        /// <summary>
        /// Indicates if polygon scanning head is enabled in control board configuration.
        /// Used for automatically enabling polygon scanning head if configuration is loaded
        /// </summary>
        public Boolean IsPolygonFileUsedInControlConfig { get; set; }

        public float MarkingSpeed { get; set; }
        public int DiscreteSpeedSelection { get; set; }
        /// <summary>
        /// A comma-separated text list, "150,300,600,800" by default.
        /// </summary>
        public string DiscreteSpeedsInLinesPerSec { get; set; }
        public int NumFacets { get; set; }
        public float ScanFieldInDegrees { get; set; }
        public float XFactor { get; set; }
        public float YFactor { get; set; }

        /// <summary>
        /// 0 selects discrete speeds and 1 selects the variable set point (see
        /// PolygonSpeedControlMode); the default is 0.
        /// </summary>
        public int SpeedControlMode { get; set; }
        public float VariableSpeedSetPoint { get; set; }
        /// <summary>
        /// A comma-separated text pair, "100,1000" by default.
        /// </summary>
        public String VariableSpeedRange { get; set; }

        /// <summary>
        /// Assigns all twelve properties. The strings are immutable, so sharing their references is
        /// enough for a full copy. Any new property must also be added here and in Serialize and
        /// Deserialize.
        /// </summary>
        private void Copy(PolygonScanningHeadSettings source)
        {
            this.PolygonScanningEnabled = source.PolygonScanningEnabled;
            this.MarkingSpeed = source.MarkingSpeed;
            this.XFactor = source.XFactor;
            this.YFactor = source.YFactor;
            this.IsPolygonFileUsedInControlConfig = source.IsPolygonFileUsedInControlConfig;
            this.DiscreteSpeedSelection = source.DiscreteSpeedSelection;
            this.DiscreteSpeedsInLinesPerSec = source.DiscreteSpeedsInLinesPerSec;
            this.NumFacets = source.NumFacets;
            this.ScanFieldInDegrees = source.ScanFieldInDegrees;
            this.SpeedControlMode = source.SpeedControlMode;
            this.VariableSpeedSetPoint = source.VariableSpeedSetPoint;
            this.VariableSpeedRange = source.VariableSpeedRange;
        }

        /// <summary>
        /// These defaults also stay in effect for the 31.03 fields when older data is read into a
        /// new instance.
        /// </summary>
        public PolygonScanningHeadSettings()
        {
            this.PolygonScanningEnabled = false;
            this.MarkingSpeed = 1000;
            this.XFactor = 136543;
            this.YFactor = 136543;
            this.IsPolygonFileUsedInControlConfig = false;
            this.DiscreteSpeedSelection = 0;
            this.DiscreteSpeedsInLinesPerSec = "150,300,600,800";
            this.NumFacets = 10;
            this.ScanFieldInDegrees = 12.34f;
            this.SpeedControlMode = 0;
            this.VariableSpeedSetPoint = 100;
            this.VariableSpeedRange = "100,1000";
        }

        /// <summary>
        /// The write order must match Deserialize field for field, or every later value is read
        /// from the wrong bytes.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(this.PolygonScanningEnabled);
            writer.Write(this.MarkingSpeed);
            //re-archived for the old PolyScanTopJump, PolyScanTopJumpDelay and FiberTopJumpDelay
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(this.XFactor);
            writer.Write(this.YFactor);

            writer.Write(this.IsPolygonFileUsedInControlConfig);
            writer.Write(this.DiscreteSpeedSelection);
            // Deserialize reads this back with SerializeHelper.DeserializeStringAsBytes.
            SerializeHelper.SerializeStringAsBytes(writer, this.DiscreteSpeedsInLinesPerSec);
            writer.Write(this.NumFacets);
            writer.Write(this.ScanFieldInDegrees);

            // version 31.03 added:
            writer.Write(this.SpeedControlMode);
            writer.Write(this.VariableSpeedSetPoint);
            SerializeHelper.SerializeStringAsBytes(writer, this.VariableSpeedRange);
        }

        /// <summary>
        /// Version is that of the data being read, not of the running code.
        /// </summary>
        public void Deserialize(BinaryReader reader, float version)
        {
            this.PolygonScanningEnabled = reader.ReadBoolean();
            this.MarkingSpeed = reader.ReadSingle();
            //re-archived for the old PolyScanTopJump, PolyScanTopJumpDelay and FiberTopJumpDelay
            reader.ReadSingle();
            reader.ReadSingle();
            reader.ReadSingle();
            this.XFactor = reader.ReadSingle();
            this.YFactor = reader.ReadSingle();

            this.IsPolygonFileUsedInControlConfig = reader.ReadBoolean();
            this.DiscreteSpeedSelection = reader.ReadInt32();
            this.DiscreteSpeedsInLinesPerSec = SerializeHelper.DeserializeStringAsBytes(reader);
            this.NumFacets = reader.ReadInt32();
            this.ScanFieldInDegrees = reader.ReadSingle();

            // version 31.03 added:
            if (version >= 31.03f)
            {
                this.SpeedControlMode = reader.ReadInt32();
                this.VariableSpeedSetPoint = reader.ReadSingle();
                this.VariableSpeedRange = SerializeHelper.DeserializeStringAsBytes(reader);
            }
        }

        /// <summary>
        /// The constructor's defaults are all overwritten by Copy.
        /// </summary>
        public object Clone()
        {
            PolygonScanningHeadSettings ret = new PolygonScanningHeadSettings();
            ret.Copy(this);
            return ret;
        }
    }


    /// <summary>
    /// The values of PolygonScanningHeadSettings.SpeedControlMode: the head turns at one of its
    /// discrete speeds, or at its variable speed set point (read for mode 1 when a raster is laid
    /// out, RasterShapeSupportiveUtil).
    /// </summary>
    public static class PolygonSpeedControlMode
    {
        public const int DiscreteSpeed = 0;

        public const int VariableSpeed = 1;
    }
}

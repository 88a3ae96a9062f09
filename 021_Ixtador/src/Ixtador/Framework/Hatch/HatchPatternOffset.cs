/*
 * Holds the settings of an offset hatch and carries them through JSON, copying, comparison,
 * scaling and a versioned binary stream. A new instance sets fixed defaults and then copies the
 * first Offset pattern from HatchPatternFactory.DefaultPatterns when one exists. Clone creates its
 * copy through the same factory and overwrites the pattern fields. Serialize and Deserialize share
 * one layout chosen by version, so a field added to one must be added to the other at the same
 * position and under the same version test.
 */
using System;
using System.IO;
using System.Linq;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Only members marked JsonProperty reach JSON; OffsetAlgorithm, Angle and the rtf values
    /// declared here are left out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternOffset : HatchPattern
    {
        #region Constant

        private const float MIN_GAP_TO_SUPPORT_SMALL_EXTERNAL_HOLE = 1.0f;

        #endregion

        /// <summary>
        /// EnableRandomStartings is not taken from the default pattern and stays false. If
        /// DefaultPatterns is null or holds no HatchPatternOffset with Style Offset, only the fixed
        /// defaults above apply.
        /// </summary>
        public HatchPatternOffset()
        {
            RepeatWorkPlaneHatches = false;
            IndividualHatchLineRepeatCount = 1;
            HatchPatternVersion = 1f;
            EnableRandomStartings = false;

            if (HatchPatternFactory.DefaultPatterns != null)
            {
                if (HatchPatternFactory.DefaultPatterns.Where(m => m.Style == HatchingStyle.Offset).FirstOrDefault() is HatchPatternOffset offsetPattern)
                {
                    OffsetGap = offsetPattern.OffsetGap;
                    OffsetStyle = offsetPattern.OffsetStyle;
                    CornerStyle = offsetPattern.CornerStyle;
                    OffsetAlgorithm = offsetPattern.OffsetAlgorithm;
                    RepeatWorkPlaneHatches = offsetPattern.RepeatWorkPlaneHatches;
                    // Assigned after OffsetAlgorithm, matching the order the line pattern needs
                    // for its checked setter.
                    IndividualHatchLineRepeatCount = offsetPattern.IndividualHatchLineRepeatCount;

                    if (offsetPattern.Extender != null)
                        Extender = offsetPattern.Extender.Clone();
                    else
                        Extender = null;
                }
            }
        }

        protected override float HatchPatternVersion { get; set; }

        public HatchOffsetAlgorithm OffsetAlgorithm { get; set; }

        [JsonProperty(PropertyName = "corner_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchCornerStyle CornerStyle { get; set; }

        [JsonProperty(PropertyName = "offset_gap")]
        public float OffsetGap { get; set; }

        [JsonProperty(PropertyName = "style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchOffsetStyle OffsetStyle { get; set; }

        /// <summary>
        /// Alias for OffsetGap with no storage of its own; Scale and serialization act on the same
        /// value.
        /// </summary>
        public float PatternSpacing { get { return OffsetGap; } set { OffsetGap = value; } }

        /// <summary>
        /// Not serialized, copied, compared or scaled by this class.
        /// </summary>
        public float Angle { get; set; }

        public override HatchingStyle Style => HatchingStyle.Offset;

        public override IPropertyExtender Extender { get; set; }

        [JsonProperty(PropertyName = "enable_random_startings")]
        public bool EnableRandomStartings { get; set; }

        /// <summary>
        /// Values the rtf generator writes in its hatch table.
        /// </summary>
        public int OffsetDirection { get; set; }

        public int OffsetStart { get; set; }

        public bool HideBoundaryLoops { get; set; }

        /// <summary>
        /// Value an rtf hatch definition gives for an offset hatch.
        /// </summary>
        public bool Inward { get; set; }

        /// <summary>
        /// The factory result must be a HatchPatternOffset or the cast throws. Angle and the rtf
        /// values are not copied and keep whatever the new instance holds; the extender is taken
        /// through its own Clone method.
        /// </summary>
        public override HatchPattern Clone()
        {
            var hatchPattern = (HatchPatternOffset)HatchPatternFactory.Create(HatchingStyle.Offset);
            hatchPattern.OffsetGap = OffsetGap;
            hatchPattern.OffsetStyle = OffsetStyle;
            hatchPattern.CornerStyle = CornerStyle;
            hatchPattern.OffsetAlgorithm = OffsetAlgorithm;
            hatchPattern.RepeatWorkPlaneHatches = RepeatWorkPlaneHatches;
            hatchPattern.IndividualHatchLineRepeatCount = IndividualHatchLineRepeatCount;
            hatchPattern.EnableRandomStartings = EnableRandomStartings;

            if (Extender != null)
                hatchPattern.Extender = Extender.Clone();
            else
                hatchPattern.Extender = null;

            hatchPattern.TaskDescription = TaskDescription;

            return hatchPattern;
        }

        /// <summary>
        /// Returns false for any other Style before the cast. OffsetGap is compared with exact
        /// float equality; Extender and TaskDescription are not compared.
        /// </summary>
        public override bool IsPatternEqual(HatchPattern hatchPattern)
        {
            if (hatchPattern.Style != HatchingStyle.Offset)
                return false;

            var pattern = (HatchPatternOffset)hatchPattern;

            if (pattern.OffsetStyle != OffsetStyle)
                return false;

            if (pattern.CornerStyle != CornerStyle)
                return false;

            if (pattern.OffsetGap != OffsetGap)
                return false;

            if (pattern.OffsetAlgorithm != OffsetAlgorithm)
                return false;

            if (pattern.RepeatWorkPlaneHatches != RepeatWorkPlaneHatches)
                return false;

            if (pattern.IndividualHatchLineRepeatCount != IndividualHatchLineRepeatCount)
                return false;

            if (pattern.EnableRandomStartings != EnableRandomStartings)
                return false;

            return true;
        }

        /// <summary>
        /// OffsetGap is the only length scaled here; for example 0.4 scaled by 2.5 becomes 1.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            OffsetGap = OffsetGap * scaleFactor;
        }

        /// <summary>
        /// Up to 0.76 the gap and three enums are written; above 0.76 and below 0.77
        /// RepeatWorkPlaneHatches follows them; from 0.77 RepeatWorkPlaneHatches, the extender flag
        /// and the extender follow. From 0.78 the repeat count and TaskDescription are appended,
        /// and from 0.79 one bool for EnableRandomStartings. For example, 0.785 writes everything
        /// except the random-start flag.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            if (serializeVersion <= 0.76f)
            {
                writer.Write(OffsetGap);
                writer.Write((int)OffsetStyle);
                writer.Write((int)CornerStyle);
                // Enums are written as their Int32 values, so renumbering enum members changes
                // what stored streams decode to.
                writer.Write((int)OffsetAlgorithm);
            }
            else if (serializeVersion < 0.77f)
            {
                writer.Write(OffsetGap);
                writer.Write((int)OffsetStyle);
                writer.Write((int)CornerStyle);
                writer.Write((int)OffsetAlgorithm);

                if (serializeVersion >= 0.73f)
                {
                    writer.Write(RepeatWorkPlaneHatches);
                }
                else if (Extender == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    Extender.Serialize(writer, serializeVersion);
                }
            }
            else if (serializeVersion >= 0.77f)
            {
                writer.Write(OffsetGap);
                writer.Write((int)OffsetStyle);
                writer.Write((int)CornerStyle);
                writer.Write((int)OffsetAlgorithm);
                writer.Write(RepeatWorkPlaneHatches);

                // The bool tells the reader whether extender data follows.
                if (Extender == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    Extender.Serialize(writer, serializeVersion);
                }
            }

            if (serializeVersion >= 0.78f)
            {
                writer.Write(IndividualHatchLineRepeatCount);

                // BinaryWriter.Write(string) rejects null, so an empty string is written instead;
                // this also changes TaskDescription on the instance.
                if (TaskDescription == null)
                {
                    TaskDescription = string.Empty;
                }

                writer.Write(TaskDescription);

                if(serializeVersion >= 0.79f)
                {
                    // Writes one byte equal to the flag's value.
                    if(EnableRandomStartings == false)
                    {
                        writer.Write(false); // not enabled. 
                    }
                    else
                    {
                        writer.Write(true);  // enabled.
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Serialize field for field; the reader must sit at the start of this pattern's
        /// data, and each version test must match the one in Serialize.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            if (deserializeVersion <= 0.76f)
            {
                OffsetGap = reader.ReadSingle();
                OffsetStyle = (HatchOffsetStyle)reader.ReadInt32();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
            }
            else if (deserializeVersion < 0.77f)
            {
                OffsetGap = reader.ReadSingle();
                OffsetStyle = (HatchOffsetStyle)reader.ReadInt32();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();

                if (deserializeVersion >= 0.73f)
                {
                    RepeatWorkPlaneHatches = reader.ReadBoolean();
                }
                else if (reader.ReadBoolean())
                {
                    if (Extender == null)
                        Extender = new PropertyExtender();

                    Extender.Deserialize(reader, deserializeVersion);
                }
            }
            else if (deserializeVersion >= 0.77f)
            {
                OffsetGap = reader.ReadSingle();
                OffsetStyle = (HatchOffsetStyle)reader.ReadInt32();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
                RepeatWorkPlaneHatches = reader.ReadBoolean();

                if (reader.ReadBoolean())
                {
                    // A missing extender is created as a PropertyExtender before its data is read;
                    // an existing one is filled in place.
                    if (Extender == null)
                        Extender = new PropertyExtender();

                    Extender.Deserialize(reader, deserializeVersion);
                }
            }

            if (deserializeVersion >= 0.78f)
            {
                // A NotImplementedException raised while reading or assigning the count is
                // swallowed, so the count keeps its prior value and reading goes on with the
                // description.
                try
                {
                    IndividualHatchLineRepeatCount = reader.ReadInt32();
                }
                catch (NotImplementedException)
                {
                }

                TaskDescription = reader.ReadString();

                // Streams before 0.79 leave EnableRandomStartings as the constructor set it,
                // false.
                if(deserializeVersion >= 0.79f)
                {
                    EnableRandomStartings = reader.ReadBoolean();
                }
            }
        }
    }
}

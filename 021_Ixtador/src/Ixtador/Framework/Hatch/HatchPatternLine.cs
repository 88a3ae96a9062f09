/*
 * Holds the settings of a parallel-line hatch and moves them between memory, JSON and a versioned
 * binary stream. A new instance starts from fixed defaults and then copies the first Line pattern
 * in HatchPatternFactory.DefaultPatterns, if that list exists and has one. Clone builds its copy
 * through the same factory and then overwrites the line settings. Only members marked JsonProperty
 * reach JSON, while Serialize and Deserialize share one binary layout chosen by version number.
 * OffsetAlgorithm must be assigned before IndividualHatchLineRepeatCount and
 * IsIncrementalRotationEnabled, because their setters reject some values under offset algorithms
 * Type_2 and Type_3.
 */
using System.Linq;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// With opt-in serialization, Json.NET writes only the members marked JsonProperty below,
    /// including the private BasePoint; every property without that attribute is left out of JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternLine : HatchPattern
    {
        #region Constant

        private const float HATCH_PATTERN_VERSION_1_0 = 1f;
        /// <summary>
        /// Given to HatchPatternVersion by the constructor.
        /// </summary>
        private const float HATCH_PATTERN_VERSION = 1.1f;

        #endregion

        /// <summary>
        /// Backing fields for the two setters that check OffsetAlgorithm before storing a value.
        /// </summary>
        private int _IndividualHatchLineRepeatCount;
        private bool _IsIncrementalRotationEnabled;

        /// <summary>
        /// The fixed defaults come first so they still hold when no default Line pattern exists. In
        /// the copy, OffsetAlgorithm is assigned before the repeat count and the rotation flag, so
        /// those checked setters test the algorithm already taken from the default.
        /// </summary>
        public HatchPatternLine()
        {
            WithOffset = true;
            RepeatWorkPlaneHatches = false;
            IndividualHatchLineRepeatCount = 1;
            HatchPatternVersion = HATCH_PATTERN_VERSION;
            IncrementalStepCount = 1;

            // If DefaultPatterns is null or holds no HatchPatternLine with Style Line, only the
            // fixed defaults above apply and every other property keeps its type default.
            if (HatchPatternFactory.DefaultPatterns != null)
            {
                if (HatchPatternFactory.DefaultPatterns.FirstOrDefault(m => m.Style == HatchingStyle.Line) is HatchPatternLine patternLine)
                {
                    BorderGapDirection = patternLine.BorderGapDirection;
                    CornerStyle = patternLine.CornerStyle;
                    BorderGap = patternLine.BorderGap;
                    Spacing = patternLine.Spacing;
                    Angle = patternLine.Angle;
                    BaseX = patternLine.BaseX;
                    BaseY = patternLine.BaseY;
                    LineStyle = patternLine.LineStyle;
                    WithOffset = patternLine.WithOffset;
                    OffsetAlgorithm = patternLine.OffsetAlgorithm;
                    RepeatWorkPlaneHatches = patternLine.RepeatWorkPlaneHatches;
                    IndividualHatchLineRepeatCount = patternLine.IndividualHatchLineRepeatCount;
                    IsIncrementalRotationEnabled = patternLine.IsIncrementalRotationEnabled;
                    IncrementalStartAngle = patternLine.IncrementalStartAngle;
                    IncrementalStepAngle = patternLine.IncrementalStepAngle;
                    IncrementalStepCount = patternLine.IncrementalStepCount;

                    // The extender is taken through its own Clone method rather than by reference.
                    if (patternLine.Extender != null)
                        Extender = patternLine.Extender.Clone();
                    else
                        Extender = null;
                }
            }
        }

        [JsonProperty(PropertyName = "border_gap")]
        public float BorderGap { get; set; }

        /// <summary>
        /// StringEnumConverter writes and reads the enum by member name rather than by number, so
        /// renaming an enum member changes what the JSON must contain.
        /// </summary>
        [JsonProperty(PropertyName = "hatch_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchLineStyle LineStyle { get; set; }

        [JsonProperty(PropertyName = "with_offset")]
        public bool WithOffset { get; set; }

        [JsonProperty(PropertyName = "border_gap_direction")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchLineBorderGapDirection BorderGapDirection { get; set; }

        [JsonProperty(PropertyName = "corner_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchCornerStyle CornerStyle { get; set; }

        /// <summary>
        /// Stored under the JSON key line_gap; Scale multiplies it.
        /// </summary>
        [JsonProperty(PropertyName = "line_gap")]
        public float Spacing { get; set; }

        [JsonProperty(PropertyName = "line_angle")]
        public float Angle { get; set; }

        public override HatchingStyle Style => HatchingStyle.Line;

        /// <summary>
        /// Alias with no storage of its own: setting PatternSpacing changes Spacing and therefore
        /// the line_gap JSON value.
        /// </summary>
        public float PatternSpacing { get { return Spacing; } set { Spacing = value; } }

        /// <summary>
        /// Values of the native engine's line pattern block.
        /// </summary>
        public bool Invisible { get; set; }

        public float OffsetX { get; set; }

        public float OffsetY { get; set; }

        public float PatternLength { get; set; }

        public HatchPatternType Type { get; set; }

        public ushort ComponentCount { get; set; }

        public float LinetypeScale { get; set; }

        public float LineWidth { get; set; }

        /// <summary>
        /// Values the rtf generator writes in its hatch table.
        /// </summary>
        public int HatchLineType { get; set; }

        public int PatternFileName { get; set; }

        public float PatternAngle { get; set; }

        public float PatternRotationAngle { get; set; }

        public float PatternLineAngle { get; set; }

        public float PatternFaceSize { get; set; }

        public int MaximumNumberOfLines { get; set; }

        public int MinimumLineSpacing { get; set; }

        public int MinimumNumberOfSegmentsPerLine { get; set; }

        public bool IsSolidFill { get; set; }

        public int BackgroundColor { get; set; }

        public int HatchColor { get; set; }

        public int HatchTransparency { get; set; }

        public bool ApplyForXref { get; set; }

        /// <summary>
        /// Values an rtf hatch definition gives for a line hatch.
        /// </summary>
        public float OffsetStartX { get; set; }

        public float OffsetStartY { get; set; }

        public bool DrawUsingPixels { get; set; }

        public bool DrawBorder { get; set; }

        public int LineCount { get; set; }

        /// <summary>
        /// Any int is cast to HatchPatternType without a range check, so a number outside the enum
        /// is stored as is.
        /// </summary>
        public override void ApplyParam(int param)
        {
            Type = (HatchPatternType)param;
        }

        /// <summary>
        /// Set to 1.1 by the constructor.
        /// </summary>
        protected override float HatchPatternVersion { get; set; }

        /// <summary>
        /// The JSON key base holds the two-element array [BaseX, BaseY]. The setter leaves the old
        /// base in place for an array of length 0 or 1 and ignores entries after the second; for
        /// example [3, 4, 5] sets BaseX 3 and BaseY 4.
        /// </summary>
        [JsonProperty(PropertyName = "base")]
        private float[] BasePoint
        {
            get => new[] { BaseX, BaseY };
            set
            {
                if (value.Length <= 1)
                    return;

                BaseX = value[0];
                BaseY = value[1];
            }
        }

        public float BaseX { get; set; }

        public float BaseY { get; set; }

        /// <summary>
        /// Values the hatch dialogs edit and show; the engine does not read them and they are not
        /// saved.
        /// </summary>
        public bool Relative { get; set; }

        public float LineStartRadius { get; set; }

        public float LineEndRadius { get; set; }

        public float LineLength { get; set; }

        public float LineOffset { get; set; }

        public bool LineIsReversed { get; set; }

        /// <summary>
        /// The value 1 is always accepted. Any other value throws ArgumentOutOfRangeException while
        /// OffsetAlgorithm is Type_2 or Type_3, judged by OffsetAlgorithm at the moment of
        /// assignment, so code that loads or copies a pattern must set the algorithm first. For
        /// example, with Type_2 set, assigning 2 throws and the stored count stays unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "individual_hatch_line_repeat_count")]
        public override int IndividualHatchLineRepeatCount
        {
            get => _IndividualHatchLineRepeatCount;

            set
            {
                if (value == 1)
                {
                    _IndividualHatchLineRepeatCount = value;
                }
                else if (OffsetAlgorithm == HatchOffsetAlgorithm.Type_2 || OffsetAlgorithm == HatchOffsetAlgorithm.Type_3)
                {
                    throw new ArgumentOutOfRangeException("Hatch ",
                                        "Offset Algorithm 2 and 3 does not support any " + "Repeat Count other than 1.");
                }
                else
                {
                    _IndividualHatchLineRepeatCount = value;
                }
            }
        }

        public HatchOffsetAlgorithm OffsetAlgorithm { get; set; }

        public override IPropertyExtender Extender { get; set; }

        /// <summary>
        /// Turning the flag on throws ArgumentOutOfRangeException under Type_2 or Type_3; turning
        /// it off always succeeds, whatever the algorithm.
        /// </summary>
        [JsonProperty(PropertyName = "is_incremental_rotation_enabled")]
        public bool IsIncrementalRotationEnabled
        {
            get => _IsIncrementalRotationEnabled;

            set
            {
                if (value)
                {
                    if (OffsetAlgorithm == HatchOffsetAlgorithm.Type_2 || OffsetAlgorithm == HatchOffsetAlgorithm.Type_3)
                    {
                        throw new ArgumentOutOfRangeException("Hatch ",
                                            "Offset Algorithm 2 and 3 does not support any " +
                                            "incremental rotation feature.");
                    }
                    else
                    {
                        _IsIncrementalRotationEnabled = value;
                    }
                }
                else
                {
                    _IsIncrementalRotationEnabled = value;
                }
            }
        }

        /// <summary>
        /// Json.NET matches keys by name, so the double underscore is part of the key the JSON must
        /// contain for this angle and the next one to load.
        /// </summary>
        [JsonProperty(PropertyName = "incremental__start_angle")]
        public float IncrementalStartAngle { get; set; }

        [JsonProperty(PropertyName = "incremental__step_angle")]
        public float IncrementalStepAngle { get; set; }

        [JsonProperty(PropertyName = "incremental_step_count")]
        public int IncrementalStepCount { get; set; }

        /// <summary>
        /// The factory result must be a HatchPatternLine or the cast throws. OffsetAlgorithm is
        /// assigned before the repeat count and rotation flag so their setter checks see this
        /// pattern's algorithm. The native-engine, rtf and dialog properties are not copied and
        /// keep whatever the new instance holds.
        /// </summary>
        public override HatchPattern Clone()
        {
            var hatchPattern = (HatchPatternLine)HatchPatternFactory.Create(HatchingStyle.Line);
            hatchPattern.BorderGapDirection = BorderGapDirection;
            hatchPattern.CornerStyle = CornerStyle;
            hatchPattern.BorderGap = BorderGap;
            hatchPattern.Spacing = Spacing;
            hatchPattern.Angle = Angle;
            hatchPattern.BaseX = BaseX;
            hatchPattern.BaseY = BaseY;
            hatchPattern.LineStyle = LineStyle;
            hatchPattern.WithOffset = WithOffset;
            hatchPattern.OffsetAlgorithm = OffsetAlgorithm;
            hatchPattern.RepeatWorkPlaneHatches = RepeatWorkPlaneHatches;
            hatchPattern.IndividualHatchLineRepeatCount = IndividualHatchLineRepeatCount;
            hatchPattern.IsIncrementalRotationEnabled = IsIncrementalRotationEnabled;
            hatchPattern.IncrementalStartAngle = IncrementalStartAngle;
            hatchPattern.IncrementalStepAngle = IncrementalStepAngle;
            hatchPattern.IncrementalStepCount = IncrementalStepCount;
            hatchPattern.TaskDescription = TaskDescription;

            if (Extender != null)
                hatchPattern.Extender = Extender.Clone();
            else
                hatchPattern.Extender = null;

            return hatchPattern;
        }

        /// <summary>
        /// Returns false for any other Style before the cast, so the cast assumes Style Line always
        /// means a HatchPatternLine. Floats are compared with exact equality, so 0.1 and 0.1000001
        /// count as different. Extender, TaskDescription and the unserialized properties are not
        /// compared.
        /// </summary>
        public override bool IsPatternEqual(HatchPattern hatchPattern)
        {
            if (hatchPattern.Style != HatchingStyle.Line)
                return false;

            var pattern = (HatchPatternLine)hatchPattern;

            if (pattern.IndividualHatchLineRepeatCount != IndividualHatchLineRepeatCount)
                return false;

            if (pattern.BorderGapDirection != BorderGapDirection)
                return false;

            if (pattern.CornerStyle != CornerStyle)
                return false;

            if (pattern.BorderGap != BorderGap)
                return false;

            if (pattern.Spacing != Spacing)
                return false;

            if (pattern.Angle != Angle)
                return false;

            if (pattern.BaseX != BaseX)
                return false;

            if (pattern.BaseY != BaseY)
                return false;

            if (pattern.LineStyle != LineStyle)
                return false;

            if (pattern.WithOffset != WithOffset)
                return false;

            if (pattern.OffsetAlgorithm != OffsetAlgorithm)
                return false;

            if (pattern.RepeatWorkPlaneHatches != RepeatWorkPlaneHatches)
                return false;

            if (pattern.IsIncrementalRotationEnabled != IsIncrementalRotationEnabled)
                return false;

            if (pattern.IncrementalStartAngle != IncrementalStartAngle)
                return false;

            if (pattern.IncrementalStepAngle != IncrementalStepAngle)
                return false;

            if (pattern.IncrementalStepCount != IncrementalStepCount)
                return false;

            return true;
        }

        /// <summary>
        /// Multiplies the length values and the base point by the factor; Angle and the incremental
        /// angles stay unchanged. For example, factor 2 turns Spacing 0.5 and BaseX 10 into 1 and
        /// 20.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            Spacing *= scaleFactor;
            BorderGap *= scaleFactor;
            BaseX *= scaleFactor;
            BaseY *= scaleFactor;
        }

        /// <summary>
        /// Fields go out in a fixed order per version range, and Deserialize must read them in the
        /// same order. Up to 0.7 nine values are written; up to 0.71 WithOffset is added; up to
        /// 0.72 an extender presence flag and the extender follow; from 0.73 RepeatWorkPlaneHatches
        /// precedes the extender flag. From 0.77 the repeat count is appended, and from 0.781 the
        /// rotation fields and TaskDescription. For example, at 0.78 the data ends with the repeat
        /// count.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            if (serializeVersion <= 0.7f)
            {
                writer.Write(BorderGap);
                writer.Write(Spacing);
                writer.Write(Angle);
                writer.Write(BaseX);
                writer.Write(BaseY);
                // Enums are stored as their Int32 values, so renumbering enum members changes what
                // stored streams decode to.
                writer.Write((int)CornerStyle);
                writer.Write((int)BorderGapDirection);
                writer.Write((int)LineStyle);
                writer.Write((int)OffsetAlgorithm);
            }
            else if (serializeVersion <= 0.71f)
            {
                writer.Write(BorderGap);
                writer.Write(Spacing);
                writer.Write(Angle);
                writer.Write(BaseX);
                writer.Write(BaseY);
                writer.Write((int)CornerStyle);
                writer.Write((int)BorderGapDirection);
                writer.Write((int)LineStyle);
                writer.Write((int)OffsetAlgorithm);
                writer.Write(WithOffset);
            }
            else if (serializeVersion <= 0.72f)
            {
                writer.Write(BorderGap);
                writer.Write(Spacing);
                writer.Write(Angle);
                writer.Write(BaseX);
                writer.Write(BaseY);
                writer.Write((int)CornerStyle);
                writer.Write((int)BorderGapDirection);
                writer.Write((int)LineStyle);
                writer.Write((int)OffsetAlgorithm);
                writer.Write(WithOffset);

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
            else if (serializeVersion >= 0.73f)
            {
                writer.Write(BorderGap);
                writer.Write(Spacing);
                writer.Write(Angle);
                writer.Write(BaseX);
                writer.Write(BaseY);
                writer.Write((int)CornerStyle);
                writer.Write((int)BorderGapDirection);
                writer.Write((int)LineStyle);
                writer.Write((int)OffsetAlgorithm);
                writer.Write(WithOffset);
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

            if (serializeVersion >= 0.77f)
                writer.Write(IndividualHatchLineRepeatCount);

            if (serializeVersion >= 0.781f)
            {
                writer.Write(IsIncrementalRotationEnabled);
                writer.Write((float)IncrementalStartAngle);
                writer.Write((float)IncrementalStepAngle);
                writer.Write(IncrementalStepCount);

                // BinaryWriter.Write(string) rejects null, so a missing description is replaced by
                // an empty string; this also changes TaskDescription on the instance itself.
                if (TaskDescription == null)
                {
                    TaskDescription = string.Empty;
                }                   

                // Written length-prefixed by BinaryWriter, matching ReadString in Deserialize.
                writer.Write(TaskDescription);
            }
        }

        /// <summary>
        /// Reads the layout Serialize writes for the same version. OffsetAlgorithm is read before
        /// the repeat count and rotation flag, so a stream holding Type_2 or Type_3 together with a
        /// count other than 1, or with rotation on, makes those setters throw.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            if (deserializeVersion <= 0.7f)
            {
                BorderGap = reader.ReadSingle();
                Spacing = reader.ReadSingle();
                Angle = reader.ReadSingle();
                BaseX = reader.ReadSingle();
                BaseY = reader.ReadSingle();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
                LineStyle = (HatchLineStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
                // Streams this old carry no WithOffset value, so it is set to true.
                WithOffset = true;
            }
            else if (deserializeVersion <= 0.71f)
            {
                BorderGap = reader.ReadSingle();
                Spacing = reader.ReadSingle();
                Angle = reader.ReadSingle();
                BaseX = reader.ReadSingle();
                BaseY = reader.ReadSingle();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
                LineStyle = (HatchLineStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
                WithOffset = reader.ReadBoolean();
            }
            else if (deserializeVersion <= 0.72f)
            {
                BorderGap = reader.ReadSingle();
                Spacing = reader.ReadSingle();
                Angle = reader.ReadSingle();
                BaseX = reader.ReadSingle();
                BaseY = reader.ReadSingle();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
                LineStyle = (HatchLineStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
                WithOffset = reader.ReadBoolean();

                if (deserializeVersion >= 0.73f)
                {
                    RepeatWorkPlaneHatches = reader.ReadBoolean();
                }
                else if (reader.ReadBoolean())
                {
                    // A missing extender is created as a PropertyExtender before its data is read;
                    // an existing one is filled in place.
                    if (Extender == null)
                        Extender = new PropertyExtender();

                    Extender.Deserialize(reader, deserializeVersion);
                }
            }
            else if (deserializeVersion >= 0.73f)
            {
                BorderGap = reader.ReadSingle();
                Spacing = reader.ReadSingle();
                Angle = reader.ReadSingle();
                BaseX = reader.ReadSingle();
                BaseY = reader.ReadSingle();
                CornerStyle = (HatchCornerStyle)reader.ReadInt32();
                BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
                LineStyle = (HatchLineStyle)reader.ReadInt32();
                OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
                WithOffset = reader.ReadBoolean();
                RepeatWorkPlaneHatches = reader.ReadBoolean();

                if (reader.ReadBoolean())
                {
                    if (Extender == null)
                        Extender = new PropertyExtender();

                    Extender.Deserialize(reader, deserializeVersion);
                }
            }

            // Streams before 0.77 leave the repeat count at its current value, 1 after
            // construction unless the default pattern supplied another.
            if (deserializeVersion >= 0.77f)
                IndividualHatchLineRepeatCount = reader.ReadInt32();

            if (deserializeVersion >= 0.781f)
            {
                IsIncrementalRotationEnabled = reader.ReadBoolean();
                IncrementalStartAngle = Convert.ToSingle(reader.ReadSingle());
                IncrementalStepAngle = Convert.ToSingle(reader.ReadSingle());
                IncrementalStepCount = Convert.ToInt32(reader.ReadInt32());
                // Read last because Serialize writes it last.
                TaskDescription = reader.ReadString();
            }
        }
    }
}

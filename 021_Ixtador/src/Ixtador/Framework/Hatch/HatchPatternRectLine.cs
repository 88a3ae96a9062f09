using System.IO;
using Newtonsoft.Json;

namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// A line hatch for rectangles: a line hatch with offsets at the start and the end of the
    /// lines, a reduction of the line length and the option to equalize the line distance.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternRectLine : HatchPatternLine
    {
        public HatchPatternRectLine()
        {
        }

        [JsonProperty(PropertyName = "start_offset")]
        public float StartOffset { get; set; }

        [JsonProperty(PropertyName = "end_offset")]
        public float EndOffset { get; set; }

        [JsonProperty(PropertyName = "line_reduction")]
        public float LineReduction { get; set; }

        [JsonProperty(PropertyName = "equalize_distance")]
        public bool EqualizeDistance { get; set; }

        /// <summary>
        /// Gets or sets how far the rectangle is widened below and above, and whether the lines
        /// are centred in its height.
        /// </summary>
        public float OffsetMin { get; set; }

        public float OffsetMax { get; set; }

        public float CenterOffset { get; set; }

        public bool CenterOffsetEnable { get; set; }

        public override HatchingStyle Style => HatchingStyle.RectLine;

        /// <summary>
        /// OffsetAlgorithm is copied before the repeat count and the rotation flag, whose setters
        /// check it.
        /// </summary>
        public override HatchPattern Clone()
        {
            var hatchPattern = new HatchPatternRectLine();
            hatchPattern.ReferenceId = ReferenceId;
            hatchPattern.IsShapeLevelHatch = IsShapeLevelHatch;
            hatchPattern.ApplySmoothing = ApplySmoothing;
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
            hatchPattern.IndividualHatchLineRepeatCount = IndividualHatchLineRepeatCount;
            hatchPattern.IsIncrementalRotationEnabled = IsIncrementalRotationEnabled;
            hatchPattern.IncrementalStartAngle = IncrementalStartAngle;
            hatchPattern.IncrementalStepAngle = IncrementalStepAngle;
            hatchPattern.IncrementalStepCount = IncrementalStepCount;
            hatchPattern.StartOffset = StartOffset;
            hatchPattern.EndOffset = EndOffset;
            hatchPattern.LineReduction = LineReduction;
            hatchPattern.EqualizeDistance = EqualizeDistance;
            hatchPattern.Extender = Extender != null ? Extender.Clone() : null;
            return hatchPattern;
        }

        public override bool IsPatternEqual(HatchPattern hatchPattern)
        {
            var pattern = hatchPattern as HatchPatternRectLine;
            if (pattern == null)
                return false;

            return pattern.StartOffset == StartOffset
                && pattern.EndOffset == EndOffset
                && pattern.LineReduction == LineReduction
                && pattern.EqualizeDistance == EqualizeDistance
                && pattern.IndividualHatchLineRepeatCount == IndividualHatchLineRepeatCount
                && pattern.BorderGapDirection == BorderGapDirection
                && pattern.CornerStyle == CornerStyle
                && pattern.BorderGap == BorderGap
                && pattern.Spacing == Spacing
                && pattern.Angle == Angle
                && pattern.BaseX == BaseX
                && pattern.BaseY == BaseY
                && pattern.LineStyle == LineStyle
                && pattern.WithOffset == WithOffset
                && pattern.OffsetAlgorithm == OffsetAlgorithm
                && pattern.IsIncrementalRotationEnabled == IsIncrementalRotationEnabled
                && pattern.IncrementalStartAngle == IncrementalStartAngle
                && pattern.IncrementalStepAngle == IncrementalStepAngle
                && pattern.IncrementalStepCount == IncrementalStepCount;
        }

        public override void Scale(float scaleFactor)
        {
            base.Scale(scaleFactor);
            StartOffset *= scaleFactor;
            EndOffset *= scaleFactor;
            LineReduction *= scaleFactor;
        }

        /// <summary>
        /// The line hatch fields come first, then the start and end offsets, the line reduction
        /// and the equalize flag.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            writer.Write(StartOffset);
            writer.Write(EndOffset);
            writer.Write(LineReduction);
            writer.Write(EqualizeDistance);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            StartOffset = reader.ReadSingle();
            EndOffset = reader.ReadSingle();
            LineReduction = reader.ReadSingle();
            EqualizeDistance = reader.ReadBoolean();
        }
    }
}

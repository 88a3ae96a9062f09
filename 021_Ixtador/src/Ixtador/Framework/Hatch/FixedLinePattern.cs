using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Base of the fixed patterns that CustomHatchPatternFactory hands out as shared singletons
    /// for the styles after RectLine: a line pattern (spacing and the other values from the line
    /// template) at a fixed angle in radians, hatched as plain line patterns at that angle and at
    /// each further turn.
    /// </summary>
    public abstract class FixedLinePattern : HatchPatternLine
    {
        private readonly HatchingStyle style;

        private readonly float[] turns;

        protected FixedLinePattern(HatchingStyle style, float angle, params float[] turns)
        {
            this.style = style;
            this.turns = turns;
            Angle = angle;
        }

        public override HatchingStyle Style => style;

        public override HatchPattern Clone()
        {
            FixedLinePattern copy = (FixedLinePattern)MemberwiseClone();
            copy.Extender = Extender?.Clone();
            return copy;
        }

        public override bool IsPatternEqual(HatchPattern hatchPattern)
        {
            return hatchPattern.Style == Style && AsLine(0f).IsPatternEqual(((FixedLinePattern)hatchPattern).AsLine(0f));
        }

        protected override float[] GenerateHatchData(IEnumerable<IxtadorShape> boundaryShapes)
        {
            List<HatchPattern> lines = new List<HatchPattern> { AsLine(0f) };
            foreach (float turn in turns)
            {
                lines.Add(AsLine(turn));
            }
            return HatchUtil.GetHatchedData(boundaryShapes, lines);
        }

        private HatchPatternLine AsLine(float turn)
        {
            HatchPatternLine line = (HatchPatternLine)base.Clone();
            line.Angle += turn;
            return line;
        }
    }

    public sealed class HorizontalLinePattern : FixedLinePattern
    {
        public static readonly HorizontalLinePattern Instance = new HorizontalLinePattern();

        private HorizontalLinePattern() : base(HatchingStyle.Horizontal, 0f) { }
    }

    public sealed class VerticalLinePattern : FixedLinePattern
    {
        public static readonly VerticalLinePattern Instance = new VerticalLinePattern();

        private VerticalLinePattern() : base(HatchingStyle.Vertical, (float)(Math.PI / 2)) { }
    }

    /// <summary>
    /// Lines from upper left to lower right.
    /// </summary>
    public sealed class ForwardDiagonalLinePattern : FixedLinePattern
    {
        public static readonly ForwardDiagonalLinePattern Instance = new ForwardDiagonalLinePattern();

        private ForwardDiagonalLinePattern() : base(HatchingStyle.ForwardDiagonal, (float)(-Math.PI / 4)) { }
    }

    /// <summary>
    /// Horizontal and vertical lines.
    /// </summary>
    public sealed class CrossLinePattern : FixedLinePattern
    {
        public static readonly CrossLinePattern Instance = new CrossLinePattern();

        private CrossLinePattern() : base(HatchingStyle.Cross, 0f, (float)(Math.PI / 2)) { }
    }

    /// <summary>
    /// With no background only the edges of the checker squares are marked: horizontal and
    /// vertical lines.
    /// </summary>
    public sealed class SmallCheckerNoBackgroundPattern : FixedLinePattern
    {
        public static readonly SmallCheckerNoBackgroundPattern Instance = new SmallCheckerNoBackgroundPattern();

        private SmallCheckerNoBackgroundPattern() : base(HatchingStyle.SmallCheckerBoard, 0f, (float)(Math.PI / 2)) { }
    }
}

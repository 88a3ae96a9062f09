using Ixtador.Framework.Hatch;

namespace Ixtador.Framework.Factory
{
    public class CustomHatchPatternFactory
    {
        public CustomHatchPatternFactory()
        {
        }

        /// <summary>
        /// Returns a new pattern for each editable style and a shared singleton pattern for each
        /// fixed style; any style not listed returns null.
        /// </summary>
        public virtual HatchPattern Create(HatchingStyle hatchingStyle)
        {
            HatchPattern pattern = null;

            switch (hatchingStyle)
            {
                case HatchingStyle.Line: pattern = new HatchPatternLine(); break;
                case HatchingStyle.Offset: pattern = new HatchPatternOffset(); break;
                case HatchingStyle.OffsetInOut: pattern = new HatchPatternOffsetInOut(); break;
                case HatchingStyle.Helix: pattern = new HatchPatternHelix(); break;
                case HatchingStyle.RectLine: pattern = new HatchPatternRectLine(); break;

                case HatchingStyle.Vertical:
                    pattern = VerticalLinePattern.Instance;
                    break;

                case HatchingStyle.ForwardDiagonal:
                    pattern = ForwardDiagonalLinePattern.Instance;
                    break;

                case HatchingStyle.Cross:
                    pattern = CrossLinePattern.Instance;
                    break;

                case HatchingStyle.SmallCheckerBoard:
                    pattern = SmallCheckerNoBackgroundPattern.Instance;
                    break;

                case HatchingStyle.Horizontal:
                    pattern = HorizontalLinePattern.Instance;
                    break;
            }

            return pattern;
        }
    }
}

using Ixtador.Framework.Hatch;

namespace Ixtador.Framework.Factory
{
    public class CustomHatchPatternFactory
    {
        public CustomHatchPatternFactory()
        {
        }

        /// <summary>
        /// Returns a shared singleton pattern for each known style; any style not listed returns
        /// null.
        /// </summary>
        public virtual HatchPattern Create(HatchingStyle hatchingStyle)
        {
            HatchPattern pattern = null;

            switch (hatchingStyle)
            {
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

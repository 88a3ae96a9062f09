/*
 * Builds hatch patterns through the base factory and then attaches extra properties by hatching
 * style. The line, offset fill, helix and rect line styles get a fresh extender holding gap
 * properties. Offset in-out gets offset in/out properties instead, and every other style is
 * returned as the base made it.
 */
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Shapes
{
    public class ExtendedHatchPatternFactory : CustomHatchPatternFactory
    {
        public ExtendedHatchPatternFactory()
            : base()
        {
        }

        public override HatchPattern Create(HatchingStyle hatchingStyle)
        {
            HatchPattern result = base.Create(hatchingStyle);

            if (hatchingStyle == HatchingStyle.Line || hatchingStyle == HatchingStyle.OffsetFill || hatchingStyle == HatchingStyle.Helix || hatchingStyle == HatchingStyle.RectLine)
            {
                result.Extender = new PropertyExtender();
                result.Extender.RegisterProperty("HatchPatternGapProperties", new HatchPatternGapProperties());
            }
            else if (hatchingStyle == HatchingStyle.OffsetInOut)
            {
                result.Extender = new PropertyExtender();
                // The same key is used as for gap properties, so a lookup by that name finds the
                // offset in/out properties for this style.
                result.Extender.RegisterProperty("HatchPatternGapProperties", new HatchPatternOffsetInOutProperties());
            }
            return result;
        }
    }
}

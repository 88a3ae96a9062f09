/*
 * Five sealed classes with static readonly fields of their own types, where BI counts the points
 * in a list and BID assigns a hatch pattern list to a CharacterSetting.
 */
namespace A
{
    internal sealed class BI
    {
        protected internal static readonly BI bas;

        /// <summary>
        /// Returns points.Count, which BezierFitHelper uses to size its coordinate arrays and to
        /// bound loops over a polyline's points, and a null list throws NullReferenceException.
        /// </summary>
        internal static int A(System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points)
        {
            return points.Count;
        }
    }

    internal sealed class BIB
    {
        protected internal static readonly BIB bat;
    }

    internal sealed class BIC
    {
        protected internal static readonly BIC bau;
    }

    internal sealed class BID
    {
        protected internal static readonly BID bav;

        /// <summary>
        /// Assigns value to setting.HatchPatternList as given, passing a null list on to the setter
        /// unchanged.
        /// </summary>
        internal static void A(Ixtador.Framework.Text.CharacterSetting setting, System.Collections.Generic.List<Ixtador.Framework.Hatch.HatchPattern> value)
        {
            setting.HatchPatternList = value;
        }
    }

    internal sealed class BIE
    {
        protected internal static readonly BIE baw;
    }
}

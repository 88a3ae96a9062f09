/*
 * Five sealed classes with static readonly fields of their own types, where ADD also forwards a
 * hatch-export call to the framework helper.
 */
namespace A
{
    internal sealed class ADD
    {
        internal static readonly ADD ats;

        /// <summary>
        /// Passes all three arguments unchanged to HatchingCbnHelper.ExportHatchResultToBuffer and
        /// returns nothing, so any writing into buffer, null handling or exceptions come from that
        /// helper.
        /// </summary>
        internal static void A(System.Collections.Generic.List<double> buffer, System.Collections.Generic.List<Ixtador.Framework.Hatching.HatchResultShape> shapes, Ixtador.Framework.Hatching.HatchPoint currentPosition)
        {
            Ixtador.Framework.Hatching.HatchingCbnHelper.ExportHatchResultToBuffer(buffer, shapes, currentPosition);
        }
    }

    internal sealed class ADE
    {
        internal static readonly ADE att;
    }

    internal sealed class ADF
    {
        protected internal static readonly ADF atu;
    }

    internal sealed class AE
    {
        internal static readonly AE atv;
    }

    internal sealed class AEB
    {
        internal static readonly AEB atw;
    }
}

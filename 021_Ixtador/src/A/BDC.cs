/*
 * Five sealed classes with static readonly fields of their own types, where BE declares two and
 * BDD also builds a new HatchPoint.
 */
namespace A
{
    internal sealed class BDC
    {
        protected internal static readonly BDC azo;
    }

    internal sealed class BDD
    {
        internal static readonly BDD azp;

        /// <summary>
        /// Returns new HatchPoint() built by its parameterless constructor, so each call yields a
        /// separate value whose coordinates are whatever that constructor sets.
        /// </summary>
        internal static Ixtador.Framework.Hatching.HatchPoint A()
        {
            return new Ixtador.Framework.Hatching.HatchPoint();
        }
    }

    internal sealed class BDE
    {
        internal static readonly BDE azq;
    }

    internal sealed class BDF
    {
        protected internal static readonly BDF azr;
    }

    internal sealed class BE
    {
        internal static readonly BE azs;
        protected internal static readonly BE azt;
    }
}

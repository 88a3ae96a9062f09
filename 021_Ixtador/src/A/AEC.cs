/*
 * Five sealed classes, each with a static readonly field of its own type, where AED adds a wrapper
 * that reverses a point list.
 */
namespace A
{
    internal sealed class AEC
    {
        internal static readonly AEC atx;
    }

    internal sealed class AED
    {
        protected internal static readonly AED aty;

        /// <summary>
        /// Reverses the caller's list in place via List.Reverse, leaving an empty list as it is,
        /// while a null list throws NullReferenceException.
        /// </summary>
        internal static void A(System.Collections.Generic.List<Ixtador.Framework.Hatching.HatchPoint> points)
        {
            points.Reverse();
        }
    }

    internal sealed class AEE
    {
        internal static readonly AEE atz;
    }

    internal sealed class AEF
    {
        protected internal static readonly AEF aua;
    }

    internal sealed class AF
    {
        protected internal static readonly AF aub;
    }
}

/*
 * Five sealed classes with static readonly fields of their own types, where AYD and AZ hold two
 * each, and AYE also reads the end point of a path-optimizer shape detail.
 */
namespace A
{
    internal sealed class AYB
    {
        protected internal static readonly AYB aym;
    }

    internal sealed class AYC
    {
        internal static readonly AYC ayn;
    }

    internal sealed class AYD
    {
        protected internal static readonly AYD ayo;
        /// <summary>
        /// Same type as ayo at internal access, and since neither is initialized, both are null.
        /// </summary>
        internal static readonly AYD ayp;
    }

    internal sealed class AYE
    {
        protected internal static readonly AYE ayq;

        /// <summary>
        /// Returns shapeDetail.EndPoint as the property yields it, and a null shapeDetail throws
        /// NullReferenceException.
        /// </summary>
        internal static Ixtador.Framework.Shapes.IxtadorPoint A(Ixtador.Framework.Algorithms.PathOptimizerShapeDetail shapeDetail)
        {
            return shapeDetail.EndPoint;
        }
    }

    internal sealed class AZ
    {
        protected internal static readonly AZ ayr;
        internal static readonly AZ ays;
    }
}

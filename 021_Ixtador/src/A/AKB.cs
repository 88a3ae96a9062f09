/*
 * Six sealed classes with static readonly fields of their own types, where AL also wraps the shape
 * clone call.
 */
namespace A
{
    internal sealed class AKB
    {
        internal static readonly AKB avl;
    }

    internal sealed class AKC
    {
        internal static readonly AKC avm;
    }

    internal sealed class AKD
    {
        protected internal static readonly AKD avn;
    }

    internal sealed class AKE
    {
        protected internal static readonly AKE avo;
    }

    internal sealed class AKF
    {
        protected internal static readonly AKF avp;
    }

    internal sealed class AL
    {
        protected internal static readonly AL avq;

        /// <summary>
        /// Returns shape.Clone(), so the input stays with the caller and the copy holds whatever
        /// IxtadorShape.Clone produces, while a null shape throws NullReferenceException.
        /// </summary>
        internal static Ixtador.Framework.Shapes.IxtadorShape A(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            return shape.Clone();
        }
    }
}

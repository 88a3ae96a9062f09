/*
 * Six sealed classes, each with a static readonly field of its own type, where AFD also appends to
 * offset-loop lists.
 */
namespace A
{
    internal sealed class AFB
    {
        internal static readonly AFB auc;
    }

    internal sealed class AFC
    {
        internal static readonly AFC aud;
    }

    internal sealed class AFD
    {
        protected internal static readonly AFD aue;

        /// <summary>
        /// Appends loop to the end of loops via List.Add and does not check for duplicates, while a
        /// null list throws NullReferenceException. BFD.A creates such a list.
        /// </summary>
        internal static void A(System.Collections.Generic.List<OffsetLoop> loops, OffsetLoop loop)
        {
            loops.Add(loop);
        }
    }

    internal sealed class AFE
    {
        protected internal static readonly AFE auf;
    }

    internal sealed class AFF
    {
        protected internal static readonly AFF aug;
    }

    internal sealed class AG
    {
        protected internal static readonly AG auh;
    }
}

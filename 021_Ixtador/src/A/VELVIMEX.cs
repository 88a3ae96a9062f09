/*
 * Six sealed classes with static readonly fields of their own types, where AMD and AN each declare
 * two.
 */
namespace A
{
    internal sealed class VELVIMEX
    {
        /// <summary>
        /// No initializer or static constructor exists for this readonly field, so it reads null.
        /// </summary>
        internal static readonly VELVIMEX avx;
    }

    internal sealed class AMC
    {
        protected internal static readonly AMC avy;
    }

    internal sealed class AMD
    {
        protected internal static readonly AMD avz;
        internal static readonly AMD awa;
    }

    internal sealed class AME
    {
        protected internal static readonly AME awb;
    }

    internal sealed class AMF
    {
        internal static readonly AMF awc;
    }

    internal sealed class AN
    {
        protected internal static readonly AN awd;
        internal static readonly AN awe;
    }
}

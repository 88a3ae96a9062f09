/*
 * Five sealed classes with static readonly fields of their own types, where AW also sets the real
 * part of a complex number.
 */
namespace A
{
    internal sealed class AVB
    {
        protected internal static readonly AVB axw;
    }

    internal sealed class AVC
    {
        internal static readonly AVC axx;
    }

    internal sealed class AVD
    {
        protected internal static readonly AVD axy;
    }

    internal sealed class AVE
    {
        protected internal static readonly AVE axz;
    }

    internal sealed class AW
    {
        internal static readonly AW aya;

        /// <summary>
        /// Takes number by ref so that the RealNumber assignment reaches the caller's variable even
        /// when ComplexNumber is a struct.
        /// </summary>
        internal static void A(ref Ixtador.Framework.Util.ComplexNumber number, double value)
        {
            number.RealNumber = value;
        }
    }
}

/*
 * Five sealed classes with static readonly fields of their own types, where BDB also creates a
 * fresh CharacterSetting.
 */
namespace A
{
    internal sealed class BCC
    {
        protected internal static readonly BCC azj;
    }

    internal sealed class BCD
    {
        protected internal static readonly BCD azk;
    }

    internal sealed class BCE
    {
        internal static readonly BCE azl;
    }

    internal sealed class BCF
    {
        protected internal static readonly BCF azm;
    }

    internal sealed class BDB
    {
        internal static readonly BDB azn;

        /// <summary>
        /// Returns a new CharacterSetting from its parameterless constructor on every call, so two
        /// calls never hand out the same instance.
        /// </summary>
        internal static Ixtador.Framework.Text.CharacterSetting A()
        {
            return new Ixtador.Framework.Text.CharacterSetting();
        }
    }
}

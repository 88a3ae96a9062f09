/*
 * Five sealed classes with static readonly fields of their own types, where BJB and BJD declare
 * two, and BJD also reads a CharacterSetting's character.
 */
namespace A
{
    internal sealed class BIF
    {
        protected internal static readonly BIF bax;
    }

    internal sealed class BJ
    {
        protected internal static readonly BJ bay;
    }

    internal sealed class BJB
    {
        protected internal static readonly BJB baz;
        internal static readonly BJB bba;
    }

    internal sealed class BJC
    {
        protected internal static readonly BJC bbb;
    }

    internal sealed class BJD
    {
        internal static readonly BJD bbc;
        protected internal static readonly BJD bbd;

        /// <summary>
        /// Returns setting.Character, with AJD.A as the matching setter, and a null setting throws
        /// NullReferenceException.
        /// </summary>
        internal static char A(Ixtador.Framework.Text.CharacterSetting setting)
        {
            return setting.Character;
        }
    }
}

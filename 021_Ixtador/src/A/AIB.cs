/*
 * Six sealed classes with static readonly fields of their own types, where AID and AJ each hold
 * two, and AID also reads the link from one CharacterSetting to the next.
 */
namespace A
{
    internal sealed class AIB
    {
        protected internal static readonly AIB auv;
    }

    internal sealed class AIC
    {
        protected internal static readonly AIC auw;
    }

    internal sealed class AID
    {
        internal static readonly AID aux;
        protected internal static readonly AID auy;

        /// <summary>
        /// Returns setting.NextCharacterSetting as is, letting callers step from one setting to the
        /// next, and a null setting throws NullReferenceException.
        /// </summary>
        internal static Ixtador.Framework.Text.CharacterSetting A(Ixtador.Framework.Text.CharacterSetting setting)
        {
            return setting.NextCharacterSetting;
        }
    }

    internal sealed class AIE
    {
        protected internal static readonly AIE auz;
    }

    internal sealed class AIF
    {
        internal static readonly AIF ava;
    }

    internal sealed class AJ
    {
        protected internal static readonly AJ avb;
        internal static readonly AJ avc;
    }
}

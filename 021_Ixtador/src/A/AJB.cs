/*
 * Six sealed classes with static readonly fields of their own types, where AJD writes a character
 * into a CharacterSetting and AK reads an elliptical arc's center point.
 */
namespace A
{
    internal sealed class AJB
    {
        protected internal static readonly AJB avd;
    }

    internal sealed class AJC
    {
        protected internal static readonly AJC ave;
        internal static readonly AJC avf;
    }

    internal sealed class AJD
    {
        protected internal static readonly AJD avg;

        /// <summary>
        /// Sets setting.Character to value, with BJD.A as the matching getter, and a null setting
        /// throws NullReferenceException.
        /// </summary>
        internal static void A(Ixtador.Framework.Text.CharacterSetting setting, char value)
        {
            setting.Character = value;
        }
    }

    internal sealed class AJE
    {
        internal static readonly AJE avh;
    }

    internal sealed class AJF
    {
        internal static readonly AJF avi;
    }

    internal sealed class AK
    {
        protected internal static readonly AK avj;
        internal static readonly AK avk;

        /// <summary>
        /// Returns arc.CenterPoint as the property yields it, and a null arc throws
        /// NullReferenceException.
        /// </summary>
        internal static Ixtador.Framework.Shapes.IxtadorPoint A(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc)
        {
            return arc.CenterPoint;
        }
    }
}

using System.Collections.Generic;
using Ixtador.Framework;
using System.Drawing;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Hatching;
using Ixtador.Framework.QuicklyFont;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class FJD
    {
        internal static string A(CharacterSetting setting)
        {
            return setting.FontFaceName;
        }
    }

    internal sealed class EJD
    {
        internal static void A(CharacterSetting setting, string value)
        {
            setting.FontFaceName = value;
        }
    }

    internal sealed class DJD
    {
        internal static float A(CharacterSetting setting)
        {
            return setting.TextHeight;
        }
    }

    internal sealed class CJD
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.TextHeight = value;
        }
    }

    internal sealed class ZID
    {
        internal static string A(CharacterSetting setting)
        {
            return setting.VariableName;
        }
    }

    internal sealed class YID
    {
        internal static void A(CharacterSetting setting, string value)
        {
            setting.VariableName = value;
        }
    }

    internal sealed class XID
    {
        internal static bool A(CharacterSetting setting)
        {
            return setting.IsVariable;
        }
    }

    internal sealed class WID
    {
        internal static void A(CharacterSetting setting, bool value)
        {
            setting.IsVariable = value;
        }
    }

    internal sealed class IHB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.SuperscriptScale;
        }
    }

    internal sealed class JHB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.SuperscriptScale = value;
        }
    }

    internal sealed class JGB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.SuperscriptOffsetScale;
        }
    }

    internal sealed class KGB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.SuperscriptOffsetScale = value;
        }
    }

    internal sealed class IGB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.SubscriptScale;
        }
    }

    internal sealed class LGB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.SubscriptScale = value;
        }
    }

    internal sealed class OGB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.SubscriptOffsetScale;
        }
    }

    internal sealed class PGB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.SubscriptOffsetScale = value;
        }
    }

    internal sealed class NGB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.CharacterRotation;
        }
    }

    internal sealed class QGB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.CharacterRotation = value;
        }
    }

    internal sealed class VID
    {
        internal static float A(CharacterSetting setting)
        {
            return setting.CharacterScaleX;
        }
    }

    internal sealed class UID
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.CharacterScaleX = value;
        }
    }

    internal sealed class WGB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.CharacterScaleY;
        }
    }

    internal sealed class YGB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.CharacterScaleY = value;
        }
    }

    internal sealed class VGB
    {
        internal static float B(CharacterSetting setting)
        {
            return setting.CharacterObliqueAngle;
        }
    }

    internal sealed class XGB
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.CharacterObliqueAngle = value;
        }
    }

    internal sealed class TID
    {
        internal static float A(CharacterSetting setting)
        {
            return setting.HorizontalCharGap;
        }
    }

    internal sealed class SID
    {
        internal static void A(CharacterSetting setting, float value)
        {
            setting.HorizontalCharGap = value;
        }
    }

    internal sealed class RID
    {
        internal static bool A(CharacterSetting setting)
        {
            return setting.BackwardCharacter;
        }
    }

    internal sealed class QID
    {
        internal static void A(CharacterSetting setting, bool value)
        {
            setting.BackwardCharacter = value;
        }
    }

    internal sealed class PID
    {
        internal static bool A(CharacterSetting setting)
        {
            return setting.UpsideDownCharacter;
        }
    }

    internal sealed class OID
    {
        internal static void A(CharacterSetting setting, bool value)
        {
            setting.UpsideDownCharacter = value;
        }
    }

    internal sealed class NID
    {
        internal static bool A(CharacterSetting setting)
        {
            return setting.AutoKerning;
        }
    }

    internal sealed class MID
    {
        internal static void A(CharacterSetting setting, bool value)
        {
            setting.AutoKerning = value;
        }
    }

    internal sealed class LID
    {
        internal static TextScript A(CharacterSetting setting)
        {
            return setting.ScriptMode;
        }
    }

    internal sealed class KID
    {
        internal static void A(CharacterSetting setting, TextScript value)
        {
            setting.ScriptMode = value;
        }
    }

    internal sealed class JID
    {
        internal static FontStyle A(CharacterSetting setting)
        {
            return setting.FontStyle;
        }
    }

    internal sealed class IID
    {
        internal static void A(CharacterSetting setting, FontStyle value)
        {
            setting.FontStyle = value;
        }
    }

    internal sealed class HID
    {
        internal static MarkingOrder A(CharacterSetting setting)
        {
            return setting.MarkingOrder;
        }
    }

    internal sealed class GID
    {
        internal static void A(CharacterSetting setting, MarkingOrder value)
        {
            setting.MarkingOrder = value;
        }
    }

    internal sealed class FID
    {
        internal static IPropertyExtender A(CharacterSetting setting)
        {
            return setting.Extender;
        }
    }

    internal sealed class EID
    {
        internal static void A(CharacterSetting setting, IPropertyExtender value)
        {
            setting.Extender = value;
        }
    }

    internal sealed class DID
    {
        internal static List<HatchPattern> A(CharacterSetting setting)
        {
            return setting.HatchPatternList;
        }
    }

    internal sealed class YHD
    {
        internal static void A(CharacterSetting setting, CharacterSetting value)
        {
            setting.NextCharacterSetting = value;
        }
    }

    internal sealed class UIC
    {
        internal static IPropertyExtender A(IPropertyExtender extender)
        {
            return extender.Clone();
        }
    }

    internal sealed class CID
    {
        internal static List<HatchPattern> A(IEnumerable<HatchPattern> collection)
        {
            return new List<HatchPattern>(collection);
        }
    }

    internal sealed class HJD
    {
        internal static void A(List<HatchPattern> patterns)
        {
            patterns.Clear();
        }
    }

    internal sealed class ZHD
    {
        internal static CharacterSetting A(CharacterSetting setting)
        {
            return setting.Clone();
        }
    }

    internal sealed class WHD
    {
        internal static void A(FontOutline outline, List<HatchPoint> value)
        {
            outline.Vertices = value;
        }
    }

    internal sealed class MGD
    {
        internal static List<HatchPoint> B(FontOutline outline)
        {
            return outline.Vertices;
        }
    }

    internal sealed class CHD
    {
        internal static void B(FontOutline outline, double value)
        {
            outline.Angle = value;
        }
    }

    internal sealed class XHD
    {
        internal static double A(FontOutline outline)
        {
            return outline.Angle;
        }
    }
}

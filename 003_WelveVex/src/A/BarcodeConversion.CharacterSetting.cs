/*
 * Builds a CharacterSetting from a WelveVex.ScanDevice.Character. A new setting comes from ALB.A,
 * and then values read from the character are passed, each paired with the setting, to further
 * calls. Some of these values are read through KD accessors that wrap the character and the
 * setting, keyed by QI.A results, and cast to TextScript or float. Hatch patterns are converted
 * one by one into a new list, but only when the character supplies a List<HatchPattern>. Any
 * exception is handed to QJ.G together with every local and then rethrown.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

using System;
using System.Collections.Generic;

namespace A
{
    internal static partial class BarcodeConversion
        {
            internal static CharacterSetting ToCharacterSetting(WelveVex.ScanDevice.Character character)
            {
                // Every local is declared up front with a default value so the catch block can
                // pass all of them to QJ.G, including those not yet assigned when the failure
                // happened.
                KD characterAccessor = default(KD);
                CharacterSetting setting = default(CharacterSetting);
                KD settingAccessor = default(KD);
                List<HatchPattern> sourcePatterns = default(List<HatchPattern>), convertedPatterns = default(List<HatchPattern>);
                List<HatchPattern>.Enumerator enumerator = default(List<HatchPattern>.Enumerator);
                HatchPattern pattern = default(HatchPattern);
                try
                {
                    characterAccessor = new KD(character);
                    setting = ALB.A();
                    settingAccessor = new KD(setting);
                    YKB.A(setting, ZKB.A(character));
                    WKB.A(setting, XKB.A(character));
                    UKB.A(setting, VKB.A(character));
                    SKB.A(setting, TKB.A(character));
                    QKB.A(setting, RKB.A(character));
                    OKB.A(setting, PKB.A(character));
                    MKB.A(setting, NKB.A(character));
                    settingAccessor.A(QI.A(3641), (object)LKB.A(character));
                    // The as cast gives null when the looked-up value is absent or is not a
                    // List<HatchPattern>. In that case the conversion loop and EKB.A are skipped,
                    // and the setting keeps whatever patterns ALB.A gave it.
                    sourcePatterns = characterAccessor.A(QI.A(3660)) as List<HatchPattern>;
                    if (sourcePatterns != null)
                    {
                        convertedPatterns = KKB.A();
                        enumerator = JKB.A(sourcePatterns);
                        try
                        {
                            // Each source pattern goes through HKB.A and is added to
                            // convertedPatterns, so the converted list keeps the source order.
                            while (FKB.A(ref enumerator))
                            {
                                pattern = IKB.A(ref enumerator);
                                GKB.A(convertedPatterns, HKB.A(pattern));
                            }
                        }
                        finally { enumerator.Dispose(); }
                        // Reached only after every pattern converts. If HKB.A throws, the finally
                        // still disposes the enumerator and the exception reaches the outer catch.
                        EKB.A(setting, convertedPatterns);
                    }
                    CKB.A(setting, DKB.A(character));
                    BKB.A(setting, (TextScript)characterAccessor.A(QI.A(3709)));
                    // These casts unbox directly. A stored boxed double, for example, throws
                    // InvalidCastException, and a null value throws NullReferenceException.
                    AKB.A(setting, (float)characterAccessor.A(QI.A(3730)));
                    ZJB.A(setting, (float)characterAccessor.A(QI.A(3771)));
                    YJB.A(setting, (float)characterAccessor.A(QI.A(3800)));
                    XJB.A(setting, (float)characterAccessor.A(QI.A(3845)));
                    VJB.A(setting, WJB.A(character));
                    TJB.A(setting, UJB.A(character));
                    RJB.A(setting, SJB.A(character));
                    return setting;
                }
                catch (Exception ex)
                {
                    QJ.G(ex, (object)character, (object)characterAccessor, (object)setting, (object)settingAccessor, (object)sourcePatterns, (object)convertedPatterns, (object)enumerator, (object)pattern);
                    // A bare throw rethrows the same exception with its original stack trace.
                    throw;
                }
            }
        }
}

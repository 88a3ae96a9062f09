/*
 * Converts a BarcodeHumanReadableData into a new HumanReadableTextInfo, and returns null when the
 * input is null. Ten values read from data are passed, each paired with the new object, to further
 * calls. Four more values, taken from the object TU.A returns for data, are then passed with the
 * object SU.A returns for the info. Failures go to QJ.D along with the input and the partial
 * result, and are then rethrown.
 */
using WelveVex.ScanDevice.Base;

using Ixtador.Framework.Barcode;

using System;

namespace A
{
    internal static partial class BarcodeConversion
        {
            internal static HumanReadableTextInfo ToHumanReadableTextInfo(BarcodeHumanReadableData data)
            {
                HumanReadableTextInfo info = default(HumanReadableTextInfo);
                try
                {
                    info = null;
                    if (data != null)
                    {
                        HumanReadableTextInfo created = YCC.A();
                        WCC.A(created, XCC.A(data));
                        OCC.A(created, PCC.A(data));
                        QCC.A(created, RCC.A(data));
                        SCC.A(created, TCC.A(data));
                        MCC.A(created, NCC.A(data));
                        UCC.A(created, VCC.A(data));
                        KCC.A(created, LCC.A(data));
                        ICC.A(created, JCC.A(data));
                        ECC.A(created, FCC.A(data));
                        GCC.A(created, HCC.A(data));
                        // info is assigned before the four trailing calls, so if one of them
                        // throws, QJ.D receives the built object rather than null.
                        info = created;
                        CCC.A(SU.A(info), DCC.A(TU.A(data)));
                        ACC.A(SU.A(info), BCC.A(TU.A(data)));
                        YBC.A(SU.A(info), ZBC.A(TU.A(data)));
                        VBC.A(SU.A(info), WBC.A(TU.A(data)));
                    }
                    return info;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, (object)data, (object)info);
                    throw;
                }
            }
        }
}

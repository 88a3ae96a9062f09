/*
 * Hashes a string into a 32-bit value by folding its characters into a running total with XOR and
 * then multiply, using seed, start, multiplier and step values read from NAL.A.
 */
using System;
using ScanMasterDesigner.Framework;
#pragma warning disable 66
#pragma warning disable 169

namespace A
{
    sealed class StringHash
    {
        internal static uint Compute(string text)
        {
            uint hash = default; int index = default;
            try
            {
                // A null string skips the loop and returns 0.
                if (text != null) {
                    hash = (uint)(NAL.A(21328));
                    index = (int)(NAL.A(21332));
                    while (index < text.Length)
                    {
                        hash = (((uint)(text[index])) ^ hash) * (uint)(NAL.A(21336));
                        index += NAL.A(21340);
                    }
                }
                return hash;
            }
            catch (Exception y)
            {
                // Passes the input and the partial hash state to MBL.B, and then throw rethrows
                // with the original stack trace.
                MBL.B(y, (object)text, (object)hash, (object)index);
                throw;
            }
        }
    }
}

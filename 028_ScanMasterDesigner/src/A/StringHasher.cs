/*
 * Computes a 32-bit unsigned hash of a string by folding its characters into a running value with
 * XOR and then multiply. It starts at index DAL.A(10016) and steps by DAL.A(10024). A null string
 * returns zero.
 */
using System;
namespace A
{
    internal sealed class StringHasher
    {
        internal static uint ComputeHash(string text)
        {
            uint hash = default(uint);
            int index = default(int);
            try
            {
                if (text != null)
                {
                    hash = (uint)DAL.A(10012);
                    index = DAL.A(10016);
                    while (index < text.Length)
                    {
                        // The uint multiply wraps around in an unchecked context rather than
                        // throwing, so long strings keep producing a value.
                        hash = (text[index] ^ hash) * (uint)DAL.A(10020);
                        index += DAL.A(10024);
                    }
                }
                return hash;
            }
            catch (Exception ex)
            {
                CBL.B(ex, (object)text, (object)hash, (object)index);
                throw;
            }
        }
    }
}

/*
 * Hashes a string to a uint by repeated XOR and multiply over its characters; null input gives 0.
 */
using System;

namespace A
{
    internal sealed class StringHasher
    {
        internal static uint ComputeHash(string text)
        {
            uint hash=0;int index=0;

            try
            {
                if (text != null)
                {
                    hash = (uint)ROK.A(165841);
                    index = ROK.A(165845);
                    while (index < text.Length)
                    {
                        // The uint product wraps modulo 2^32 unless the build turns on overflow
                        // checking.
                        hash = (text[index] ^ hash) * (uint)ROK.A(165849);
                        index += ROK.A(165853);
                    }
                }
                return hash;


            }catch(Exception ex)
            {
                QPK.B(ex,text,hash,index);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}

/*
 * Computes a 32-bit hash over a string's UTF-16 characters.
 */
namespace WelveVex.Extension
{
    internal sealed class Hashing
    {
        /// <summary>
        /// FNV-1a 32bit hashing algorithm.
        /// </summary>
        internal static uint GetHash(string text)
        {
            uint hash = 0x811C9DC5;
            // For both null and empty input, the loop never runs and the offset basis is returned.
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    // Each 16-bit char is XORed in whole, not byte by byte. The multiplication
                    // wraps modulo 2^32.
                    hash = ((uint)text[i] ^ hash) * 0x01000193;
                }
            }
            return hash;
        }
    }
}

/*
 * Computes a 32-bit hash of a string by XORing each visited character into it and multiplying by a
 * constant. Null input yields zero.
 */
using System;

namespace A;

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
				// The seed, the start index, the step and the multiplier all come from PJK.A.
				for (hash = (uint)PJK.A(14884), index = PJK.A(14888); index < text.Length; index += PJK.A(14896))
				{
					hash = (text[index] ^ hash) * (uint)PJK.A(14892);
				}
			}
			return hash;
		}
		catch (Exception ex)
		{
			// The text, the partial hash and the index reached go to OKK.B before the exception is
			// rethrown.
			OKK.B(ex, text, hash, index);
			throw;
		}
	}
}

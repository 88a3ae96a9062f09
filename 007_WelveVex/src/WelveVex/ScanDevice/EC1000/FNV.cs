/*
 * Computes a 32-bit FNV-1a hash of a string, XORing each UTF-16 character into the hash before
 * multiplying by the FNV prime.
 */
using System;
using System.Windows.Forms;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.EC1000.Properties;

namespace WelveVex.ScanDevice.EC1000
{
    internal sealed class FNV
    {
        internal static UInt32 ComputeHashValue(string input)
        {
            const UInt32 FNVBasis = 2166136261;
            const UInt32 FNVPrime = 16777619;
            UInt32 hash = 0;

            // Null yields 0, while an empty string yields the offset basis unchanged.
            if (input != null)
            {
                hash = FNVBasis;
                for (int i = 0; i < input.Length; i++)
                {
                    hash = (input[i] ^ hash) * FNVPrime;
                }
            }

            return hash;
        }
    }
}

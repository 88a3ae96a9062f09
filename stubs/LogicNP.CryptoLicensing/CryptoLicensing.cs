// Stand-in for LogicNP.CryptoLicensing (a licensing library; not served by NuGet here): only the
// members that 004_WelveVex calls. As a licensing stand-in it licenses nothing: it makes no
// licence code and builds no licensed methods.
using System;
using System.Text;

namespace LogicNP.CryptoLicensing
{
    public class CryptoLicense
    {
        /// <summary>The bytes as upper-case hexadecimal, two digits a byte.</summary>
        public string HexStringEncode(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            StringBuilder text = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
            {
                text.Append(b.ToString("X2"));
            }
            return text.ToString();
        }
    }

    public static class LicenseCodeGenerator
    {
        /// <summary>Always refuses: the stand-in builds no licensed methods from any code.</summary>
        public static void CreateCryptographyMethods(string code, bool flag)
        {
            throw new NotSupportedException("Not licensed: the licensing stand-in builds no licensed methods.");
        }
    }
}

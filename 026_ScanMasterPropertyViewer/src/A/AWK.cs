using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset from the part's own constant resource;
    /// without the resource, data stays null and every read throws.
    /// </summary>
    internal static class AWK
    {
        internal static readonly byte[] data;

        static AWK()
        {
            if (data == null)
            {
                var resourceName = "U2Nhbk1hc3Rlci5Qcm9wZXJ0eVZpZXdlciU=";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = YVK.A(0, manifestResourceStream);
            }
        }

        internal static int A(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static float aex(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static double aey(int offset)
        {
            return BitConverter.ToDouble(data, offset);
        }
    }
}
